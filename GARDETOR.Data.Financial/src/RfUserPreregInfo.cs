/*
 * Holds one pending user registration as a serializable record covering names, contact details,
 * credential strings, user types, service dates and status flags. The credential, roles,
 * service-date, status and rank properties have setters, so those parts can be updated after the
 * record is built. Compare implements the shared comparer interface. It casts both objects to this
 * type and compares one of five columns, chosen by a lower-cased name. It uses numeric, string or
 * date comparison to suit that column's type.
 */
using System;
				
namespace GARDETOR.Data.Financial
{
	using GARDETOR.Data.Metabase;
	using GARDETOR.Systems;

	/// <summary>
	/// Serializable record of one pending user sign-up. Compare sorts by user id, alias, first
	/// name, service expiry or rank.
	/// </summary>
	[Serializable]
	public sealed class RfUserPreregInfo : IMemInfoComparer
	{
		#region Private Members
			private int id;
			/// <summary>
			/// Read back through UserIdVR, which is both a sort column and the fallback key in
			/// Compare.
			/// </summary>
			private int useridvr;
			private string useralias = string.Empty;
			private string firstname = string.Empty;
			private string lastname = string.Empty;
			/// <summary>
			/// Passwordraw, Passwordhash and Salt are stored independently. Nothing in this class
			/// computes one from the others.
			/// </summary>
			private string passwordraw = string.Empty;
			private string passwordhash = string.Empty;
			private string salt = string.Empty;
			private string roles = string.Empty;
			private int usertype;
			private int tousertype;
			private string address1 = string.Empty;
			private string address2 = string.Empty;
			private string address3 = string.Empty;
			private string address4 = string.Empty;
			private string postcode = string.Empty;
			private string state = string.Empty;
			private string countrycode = string.Empty;
			private string mobile_no1 = string.Empty;
			private string tel_no1 = string.Empty;
			/// <summary>
			/// Both service dates default to one hundred years before construction, so an unset
			/// expiry sorts before every real one.
			/// </summary>
			private DateTime servicebegin = DateTime.Now.AddYears(-100);
			private DateTime serviceexpiry = DateTime.Now.AddYears(-100);
			private string email = string.Empty;
			private string reg_status = string.Empty;
			private string user_rank = string.Empty;
			private string is_payment = string.Empty;
			private string is_renew = string.Empty;
			private int activate_lic;
			private string remarks = string.Empty;
		#endregion

		/// <summary>
		/// Leaves every field at its initializer default. Since 21 properties have no setter, a
		/// record built this way keeps those values empty or zero.
		/// </summary>
		public RfUserPreregInfo()
		{
		}

		/// <summary>
		/// All 29 values are stored as given. Most have no setter, so this is the only way to set
		/// them.
		/// </summary>
		public RfUserPreregInfo(
			int Id,
			int UserIdVR,
			string Useralias,
			string Firstname,
			string Lastname,
			string Passwordraw,
			string Passwordhash,
			string Salt,
			string Roles,
			int Usertype,
			int Tousertype,
			string Address1,
			string Address2,
			string Address3,
			string Address4,
			string Postcode,
			string State,
			string Countrycode,
			string Mobile_no1,
			string Tel_no1,
			DateTime Servicebegin,
			DateTime Serviceexpiry,
			string Email,
			string Reg_status,
			string User_rank,
			string Is_payment,
			string Is_renew,
			int Activate_lic,
			string Remarks)
		{
			// No argument is validated. Null strings replace the empty defaults, and any DateTime
			// is accepted as given.
			id = Id;
			useridvr = UserIdVR;
			useralias = Useralias;
			firstname = Firstname;
			lastname = Lastname;
			passwordraw = Passwordraw;
			passwordhash = Passwordhash;
			salt = Salt;
			roles = Roles;
			usertype = Usertype;
			tousertype = Tousertype;
			address1 = Address1;
			address2 = Address2;
			address3 = Address3;
			address4 = Address4;
			postcode = Postcode;
			state = State;
			countrycode = Countrycode;
			mobile_no1 = Mobile_no1;
			tel_no1 = Tel_no1;
			servicebegin = Servicebegin;
			serviceexpiry = Serviceexpiry;
			email = Email;
			reg_status = Reg_status;
			user_rank = User_rank;
			is_payment = Is_payment;
			is_renew = Is_renew;
			activate_lic = Activate_lic;
			remarks = Remarks;
		}

        #region Public Properties
		public int Id
		{ 
			get{ return id; }
		}

		public int UserIdVR
		{ 
			get{ return useridvr; }
		}

		public string Useralias
		{ 
			get{ return useralias; }
		}

		public string Firstname
		{ 
			get{ return firstname; }
		}

		public string Lastname
		{ 
			get{ return lastname; }
		}

		/// <summary>
		/// Password, hash, salt, roles, service dates, status and rank stay settable after
		/// construction. Identity and contact fields do not.
		/// </summary>
		public string Passwordraw
		{ 
			get{ return passwordraw; }
			set{ passwordraw = value; }
		}

		public string Passwordhash
		{ 
			get{ return passwordhash; }
			set{ passwordhash = value; }
		}

		public string Salt
		{ 
			get{ return salt; }
			set{ salt = value; }
		}

		public string Roles
		{ 
			get{ return roles; }
			set{ roles = value; }
		}

		public int Usertype
		{ 
			get{ return usertype; }
		}

		public int Tousertype
		{ 
			get{ return tousertype; }
		}

		public string Address1
		{ 
			get{ return address1; }
		}

		public string Address2
		{ 
			get{ return address2; }
		}

		public string Address3
		{ 
			get{ return address3; }
		}

		public string Address4
		{ 
			get{ return address4; }
		}

		public string Postcode
		{ 
			get{ return postcode; }
		}

		public string State
		{ 
			get{ return state; }
		}

		public string Countrycode
		{ 
			get{ return countrycode; }
		}

		public string Mobile_no1
		{ 
			get{ return mobile_no1; }
		}

		public string Tel_no1
		{ 
			get{ return tel_no1; }
		}

		public DateTime Servicebegin
		{ 
			get{ return servicebegin; }
			set{ servicebegin = value; }
		}

		public DateTime Serviceexpiry
		{ 
			get{ return serviceexpiry; }
			set{ serviceexpiry = value; }
		}

		public string Email
		{ 
			get{ return email; }
		}

		public string Reg_status
		{ 
			get{ return reg_status; }
			set{ reg_status = value; }
		}

		public string User_rank
		{ 
			get{ return user_rank; }
			set{ user_rank = value; }
		}

		public string Is_payment
		{ 
			get{ return is_payment; }
		}

		public string Is_renew
		{ 
			get{ return is_renew; }
		}

		public int Activate_lic
		{ 
			get{ return activate_lic; }
		}

		public string Remarks
		{ 
			get{ return remarks; }
		}
		#endregion
		

		/// <summary>
		/// SortField must equal a column name from Trfuserprereg in lower case. Any other text
		/// falls through to the default.
		/// </summary>
		public int Compare(string SortField, string SortOrder, Object x, Object y)
		{
			// A new Trfuserprereg is created on each call to read its column-name strings. Each
			// name is lower-cased with the current culture before the exact, case-sensitive match
			// against SortField.
			Trfuserprereg OrderBy = new Trfuserprereg();
			
			// Direct casts throw InvalidCastException if either object is not a RfUserPreregInfo.
			RfUserPreregInfo Item_x = (RfUserPreregInfo) x;
			// A null item passes the cast and throws NullReferenceException at the first property
			// read.
			RfUserPreregInfo Item_y = (RfUserPreregInfo) y;

			// UserIdVR is an int widened to decimal for decimal.Compare. Example with SortOrder
			// "DESC": x 5 and y 12 give decimal.Compare(12, 5) = 1, so y sorts first. A SortField
			// matching no branch falls to the last return, which compares UserIdVR ascending
			// regardless of SortOrder.
			if (SortField == OrderBy.UserIdVR.ToLower()) 
			{
				// Only the exact text "ASC" sorts ascending. Any other SortOrder reverses the
				// operands and sorts descending.
				if (SortOrder == "ASC")
					return decimal.Compare(Item_x.UserIdVR, Item_y.UserIdVR);
				else
					return decimal.Compare(Item_y.UserIdVR, Item_x.UserIdVR);
			}

			else if (SortField == OrderBy.useralias.ToLower()) 
			{
				// String.Compare is culture-sensitive and case-sensitive, and it treats null as
				// smaller than any string. A record whose alias was set to null therefore sorts
				// first when ascending.
				if (SortOrder == "ASC")
					return String.Compare(Item_x.Useralias, Item_y.Useralias);
				else
					return String.Compare(Item_y.Useralias, Item_x.Useralias);
			}

			else if (SortField == OrderBy.firstname.ToLower()) 
			{
				// First names are compared the same way, so "anna" and "Anna" are ordered by
				// culture rules rather than treated as equal.
				if (SortOrder == "ASC")
					return String.Compare(Item_x.Firstname, Item_y.Firstname);
				else
					return String.Compare(Item_y.Firstname, Item_x.Firstname);
			}

			else if (SortField == OrderBy.serviceexpiry.ToLower()) 
			{
				// Unset expiries keep the hundred-year-old default, so they come first ascending
				// and last descending.
				if (SortOrder == "ASC")
					return DateTime.Compare(Item_x.Serviceexpiry, Item_y.Serviceexpiry);
				else
					return DateTime.Compare(Item_y.Serviceexpiry, Item_x.Serviceexpiry);
			}

			else if (SortField == OrderBy.user_rank.ToLower()) 
			{
				// Rank is a string, so it is ordered as text. Ascending, "10" sorts before "9"
				// because the first characters '1' and '9' decide the result.
				if (SortOrder == "ASC")
					return String.Compare(Item_x.User_rank, Item_y.User_rank);
				else
					return String.Compare(Item_y.User_rank, Item_x.User_rank);
			}

			else return decimal.Compare(Item_x.UserIdVR, Item_y.UserIdVR);
		}
	}
}
