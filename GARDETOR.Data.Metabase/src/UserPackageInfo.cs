/*
 * Serializable user package record that also serves as a sort strategy through IMemInfoComparer.
 * Id, user and type are fixed at construction, while the description and three dates are writable;
 * the dates default to a hundred years before the instance was made. Compare ignores the instance
 * it is called on and compares the two objects it is passed, so any instance can act as the
 * comparer inside MemInfoComparer.
 */
using System;

namespace GARDETOR.Data.Metabase
{
	[Serializable]
	public sealed class UserPackageInfo:IMemInfoComparer
	{
		private int id;
		private int userid;
		private int usertype;
		private string typedesc=String.Empty;
		private DateTime lastexpiry=DateTime.Now.AddYears(-100);
		private DateTime servicebegin=DateTime.Now.AddYears(-100);
		private DateTime serviceexpiry=DateTime.Now.AddYears(-100);

		public UserPackageInfo()
		{
		}

		public UserPackageInfo(	int	Id,
			int   Userid,
			int   Usertype,
			string TypeDesc,
			DateTime Lastexpiry,
			DateTime Servicebegin,
			DateTime Serviceexpiry)
		{
			id=Id;
			userid=Userid;
			usertype=Usertype;
			typedesc=TypeDesc;
			lastexpiry=Lastexpiry;
			servicebegin=Servicebegin;
			serviceexpiry=Serviceexpiry;
		}


		#region Property Get Set
		public int Id
		{
			get
			{
				return id;
			}
		}

		public int Userid
		{
			get
			{
				return userid;
			}
		}

		public int Usertype
		{
			get
			{
				return usertype;
			}
		}

		public string TypeDesc
		{
			get
			{
				return typedesc;
			}
			set
			{
				typedesc=value;
			}
		}

		public DateTime Lastexpiry
		{
			get
			{
				return lastexpiry;
			}
			set
			{
				lastexpiry=value;
			}
		}

		public DateTime Servicebegin
		{
			get
			{
				return servicebegin;
			}
			set
			{
				servicebegin=value;
			}
		}

		public DateTime Serviceexpiry
		{
			get
			{
				return serviceexpiry;
			}
			set
			{
				serviceexpiry=value;
			}
		}
		#endregion

		public int Compare(string SortField,string SortOrder,object x,object y)
		{
			Tuserpackage t1_=new Tuserpackage();

			// Both arguments are cast directly, so anything other than a UserPackageInfo throws
			// InvalidCastException.
			UserPackageInfo mi1=(UserPackageInfo)x;
			UserPackageInfo mi2=(UserPackageInfo)y;

			// SortField must already be lowercase to match, as MemInfoComparer supplies it. Only
			// the exact string "ASC" sorts ascending; anything else descends. For example,
			// "ServiceExpiry" and "desc" arrive as "serviceexpiry" and "DESC", so y's date is
			// compared with x's.
			if (SortField==t1_.TypeDesc.ToLower())
			{
				if (SortOrder=="ASC")
				{
					return String.Compare(mi1.TypeDesc,mi2.TypeDesc);
				}
				else
				{
					return String.Compare(mi2.TypeDesc,mi1.TypeDesc);
				}
			}
			else if (SortField==t1_.lastexpiry.ToLower())
			{
				if (SortOrder=="ASC")
				{
					return DateTime.Compare(mi1.Lastexpiry,mi2.Lastexpiry);
				}
				else
				{
					return DateTime.Compare(mi2.Lastexpiry,mi1.Lastexpiry);
				}
			}
			else if (SortField==t1_.servicebegin.ToLower())
			{
				if (SortOrder=="ASC")
				{
					return DateTime.Compare(mi1.Servicebegin,mi2.Servicebegin);
				}
				else
				{
					return DateTime.Compare(mi2.Servicebegin,mi1.Servicebegin);
				}
			}
			else if (SortField==t1_.serviceexpiry.ToLower())
			{
				if (SortOrder=="ASC")
				{
					return DateTime.Compare(mi1.Serviceexpiry,mi2.Serviceexpiry);
				}
				else
				{
					return DateTime.Compare(mi2.Serviceexpiry,mi1.Serviceexpiry);
				}
			}
			else
			{
				// An unrecognised field falls back to ascending TypeDesc, whatever the order.
				return String.Compare(mi1.TypeDesc,mi2.TypeDesc);
			}
		}
	}
}
