/*
 * Serializable user account record that implements IMemInfoComparer. Identity and activation
 * values are fixed at construction, while office count, both password fields, roles and salt can
 * be changed later. Compare returns 0 for any pair without reading its arguments, so sorting users
 * with it leaves their order undefined.
 */
using System;

namespace GARDETOR.Data.Metabase
{
	[Serializable]
	public sealed class UsersInfo:IMemInfoComparer
	{
		private int userid;
		private string useralias=String.Empty;
		private string firstname=String.Empty;
		private string lastname=String.Empty;
		private int officecount;
		private string passwordraw=String.Empty;
		private string passwordhash=String.Empty;
		/// <summary>
		/// Roles here is a plain string with no parsing, unlike UserSession, which splits on "|"
		/// when its roles change.
		/// </summary>
		private string roles=String.Empty;
		private string salt=String.Empty;

		private string activate_code=String.Empty;
		private int activate_lic=0;
		private string is_activate=String.Empty;

		public UsersInfo()
		{
		}

		public UsersInfo(	int	Userid,
			string Useralias,
			string   Firstname,
			string   Lastname,
			int      Officecount,
			string   Passwordraw,
			string   Passwordhash,
			string   Roles,
			string   Salt,
			string Activate_code,
			int Activate_lic,
			string Is_activate)
		{
			// Each argument is stored as given: nulls replace the empty-string defaults, and
			// nothing is checked against the other fields.
			userid=Userid;
			useralias=Useralias;
			firstname=Firstname;
			lastname=Lastname;
			officecount=Officecount;
			passwordraw=Passwordraw;
			passwordhash=Passwordhash;
			roles=Roles;
			salt=Salt;
			activate_code=Activate_code;
			activate_lic=Activate_lic;
			is_activate=Is_activate;
		}

		public int Userid
		{
			get
			{
				return userid;
			}
		}

		public string Useralias
		{
			get
			{
				return useralias;
			}
		}

		public string Firstname
		{
			get
			{
				return firstname;
			}
		}

		public string Lastname
		{
			get
			{
				return lastname;
			}
		}

		/// <summary>
		/// Officecount is one of the few writable values, so it can be updated without rebuilding
		/// the record.
		/// </summary>
		public int Officecount
		{
			get
			{
				return officecount;
			}
			set
			{
				officecount=value;
			}
		}

		public string Passwordraw
		{
			get
			{
				return passwordraw;
			}
			set
			{
				passwordraw=value;
			}
		}

		public string Passwordhash
		{
			get
			{
				return passwordhash;
			}
			set
			{
				passwordhash=value;
			}
		}

		public string Roles
		{
			get
			{
				return roles;
			}
			set
			{
				roles=value;
			}
		}

		public string Salt
		{
			get 
			{
				return salt;
			}
			set
			{
				salt=value;
			}
		}

		public string Activate_code
		{
			get
			{
				return activate_code;
			}
		}

		public int Activate_lic
		{
			get
			{
				return activate_lic;
			}
		}

		public string Is_activate
		{
			get
			{
				return is_activate;
			}
		}

		public int Compare(string SortField,string SortOrder,object x,object y)
		{
			return 0;
		}
	}
	
}
