/*
 * Per-user session state that acts as an IPrincipal. Roles is a "|"-separated string;
 * ResetPrincipal splits it to set IsAdmin and builds a GenericPrincipal whose identity name is the
 * first name. Both constructors with arguments, Create and the Roles setter call ResetPrincipal.
 * The parameterless constructor does not, so Identity and Principal stay null and IsAdmin stays
 * false until Create runs or Roles is assigned. Dispose resets the user fields but leaves the
 * online flag, logout flag, message and package list as they were.
 */
using System;
using System.Security.Principal;

namespace GARDETOR.Data.Metabase
{
	/// <summary>
	/// User session
	/// </summary>
	[Serializable]
    public sealed class UserSession:IPrincipal
	{
		private int userid=0;
		private string useralias = String.Empty;
		private string firstName = String.Empty;
		private int officeid = 0;
		private string roles = String.Empty;
		private string mobile_no1 = String.Empty;
		private string email = String.Empty;
		private bool isAdmin = false;
		private bool isonline = false;
		private DateTime logon = DateTime.Now;
		private string islogout = "Y";
		private GenericIdentity identity;
		private GenericPrincipal principal;
		private string message = String.Empty;

		/// <summary>
		/// Starts as an empty array rather than null, so callers can enumerate it before one is
		/// assigned.
		/// </summary>
		private CustomUserExpiryInfo[] packagelist_=new CustomUserExpiryInfo[]{};

		public UserSession()
		{
		}

		public UserSession(int UserId,string UserAlias,string FirstName,string Roles,int OfficeId,string Mobile_No1,string Email)
		{
			userid=UserId;
			useralias=UserAlias;
			firstName=FirstName;
			roles=Roles;
			officeid=OfficeId;
			mobile_no1=Mobile_No1;
			email=Email;

			ResetPrincipal();
		}

		public UserSession(int UserId,string UserAlias,string FirstName,String Roles,int OfficeId)
		{
			userid=UserId;
			useralias=UserAlias;
			firstName=FirstName;
			roles=Roles;
			officeid=OfficeId;

			ResetPrincipal();
		}

		public void Create(int UserId,string UserAlias,string FirstName,string Roles,int OfficeId,string Mobile_No1,string Email)
		{
			userid=UserId;
			useralias=UserAlias;
			firstName=FirstName;
			roles=Roles;
			officeid=OfficeId;
			mobile_no1=Mobile_No1;
			email=Email;

			ResetPrincipal();
		}

		public void Dispose()
		{
			userid = 0;
			useralias = String.Empty;
			firstName = String.Empty;
			officeid = 0;
			roles = String.Empty;
			mobile_no1 = String.Empty;
			email = String.Empty;
			identity = null;
			principal = null;
			isAdmin = false;
			// The class does not implement IDisposable, so this runs only when called explicitly,
			// and logon is pushed a century back.
			logon = DateTime.Now.AddYears(-100);
		}

		public int UserId
		{
			get
			{
				return userid;
			}
			set
			{
				userid=value;
			}
		}

		public string UserAlias
		{
			get
			{
				return useralias;
			}
			set
			{
				useralias=value;
			}
		}

		public string FirstName
		{
			get
			{
				return firstName;
			}
			set
			{
				firstName=value;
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
				// Re-parsing keeps Principal and isAdmin in step with the new role list.
				ResetPrincipal();
			}
		} 

		public int OfficeId
		{
			get
			{
				return officeid;
			}
			set
			{
				officeid=value;
			}
		}

		public string Mobile_No1
		{
			get
			{
				return mobile_no1;
			}
			set
			{
				mobile_no1=value;
			}
		}
		
		public string Email
		{
			get
			{
				return email;
			}
			set
			{
				email=value;
			}
		}
		
		public DateTime Logon
		{
			get
			{
				return logon;
			}
			set
			{
				logon=value;
			}
		}

		public string IsLogout
		{
			get
			{
				return islogout;
			}
			set
			{
				islogout=value;
			}
		}

		public bool IsOnline
		{
			get
			{
				return isonline;
			}
			set
			{
				isonline=value;
			}
		}

		public bool IsAdmin
		{
			get
			{
				return isAdmin;
			}
		}

		/// <summary>
		/// This matches whole roles in the "|"-separated list, like the Principal's role list. An
		/// empty role never matches.
		/// </summary>
		public bool IsInRole(string role)
		{
			if (!String.IsNullOrEmpty(role) && Array.IndexOf(roles.Split('|'), role) >= 0) 
				return true;
			else
				return false;
		}

		private void ResetPrincipal()
		{
			// Splitting "" yields one empty role, so a session with no roles still gets a
			// principal, with IsAdmin false. A null roles string throws here.
			string[] allroles = roles.Split(Convert.ToChar("|"));
			isAdmin = false;
			foreach (string role in allroles)
			{
				// The match is exact and case-sensitive: "User|Admin" sets IsAdmin, but "admin" or
				// " Admin" does not.
				if (role == "Admin") 
					isAdmin = true;
			}

			// The identity takes firstName at this moment; setting FirstName later does not rename
			// it until ResetPrincipal runs again.
			identity = new GenericIdentity(firstName);
			principal = new GenericPrincipal(identity, allroles);
		}

		public IIdentity Identity
		{
			get
			{
				return identity;
			}
		}
        
		/// <summary>
		/// Principal is a separate object built at the last ResetPrincipal; this class's own
		/// IsInRole reads the current roles string instead.
		/// </summary>
		public IPrincipal Principal
		{
			get
			{
				return principal;
			}
		}

		public CustomUserExpiryInfo[] PackageList
		{
			get 
			{
				return packagelist_;
			}
			set
			{
				packagelist_=value;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}
			set
			{
				message=value;
			}
		}
	}
}
