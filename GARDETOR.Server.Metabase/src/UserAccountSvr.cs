/*
 * Holds password data in WebUserAuthInfo and implements IUserAccount in UserAccountSvr, a
 * MarshalByRefObject reachable across application domains. The two short Add overloads forward to
 * the full Add with default office, type, role and expiry values. Every other method returns a
 * fixed value: true for writes, false for authentication and alias checks, zero, empty or new
 * objects for lookups, and "failed" for roles. None of the methods writes to the ref Message or
 * error strings.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.EnterpriseServices;
using GARDETOR.Data;
using GARDETOR.Data.Metabase;
using GARDETOR.Systems;

namespace GARDETOR.Server.Metabase
{
	#region Class WebUserAuthInfo
	/// <summary>
	/// Serializable, so it can be copied across a remoting boundary; the constructor sets the hash,
	/// salt and roles together, and each property reads or replaces one of them.
	/// </summary>
	[Serializable]
	public sealed class WebUserAuthInfo
	{
		string pwdhash_ = string.Empty;
		string salt_ = string.Empty;
		string roles_ = string.Empty;

		public string PwdHash { get{ return pwdhash_;} set{pwdhash_ = value;} }
		public string Salt { get{ return salt_;} set{salt_ = value;} }
		public string Roles { get{ return roles_;} set{roles_ = value;} }

		public WebUserAuthInfo(string PwdHash, string Salt, string Roles)
		{
			pwdhash_ = PwdHash;
			salt_ = Salt;
			roles_ = Roles;
		}
	}
	#endregion

	#region Class UserAccountSvr
	public class UserAccountSvr : MarshalByRefObject, IUserAccount, IDisposable
	{
		public UserAccountSvr() {}
		public void Dispose() {}

		[AutoComplete(true)]
		public ActivateStatus Activate(string Activate_code)
		{
			// asInvalidCode is returned for any code, including null or empty.
			ActivateStatus status = ActivateStatus.asInvalidCode;

			return status;
		}

		/// <summary>
		/// The message parts are combined by StringEx.Add and written to the console.
		/// </summary>
		void verbose_(params string[] message)
		{
			Console.WriteLine(StringEx.Add(message));
		}

		[AutoComplete(true)]
		public void Add(string UserAlias, string Password, bool DefaultCompanyIdToUserId, ref string Message)
		{
			// The expiry is the current time minus 100 years, so it is always in the past when it
			// reaches the full Add, with AutoActivate false.
			DateTime expiry = DateTime.Now.AddYears(-100);

			// The alias is also used as the first name, and the last name is empty. The bool
			// result of the full Add is dropped, so only Message can carry an outcome back to the
			// caller.
			Add(1, string.Empty, string.Empty, 0, UserAlias, UserAlias, string.Empty, Password, "User", expiry, false, DefaultCompanyIdToUserId, ref Message);
		}
		[AutoComplete(true)]
		public void Add(string UserAlias, string FirstName, string Password, bool DefaultCompanyIdToUserId, ref string Message)
		{
			DateTime expiry = DateTime.Now.AddYears(-100);

			// The defaults match the overload above, except that the caller's FirstName is passed
			// instead of the alias.
			Add(1, string.Empty, string.Empty, 0, UserAlias, FirstName, string.Empty, Password, "User", expiry, false, DefaultCompanyIdToUserId, ref Message);
		}
		[AutoComplete(true)]
		public bool Add(int OfficeId, string SystemId, int UserType, UsersInfo userinfo, UserCompanyInfo usercompanyinfo, DateTime Expiry, bool DefaultCompanyIdToUserId, ref string Message)
		{
			bool ret = true;

			return ret;
		}
		[AutoComplete(true)]
		public bool Add(int OfficeId, string SystemId, string CompanyId, int UserType, string UserAlias, string FirstName, string LastName, string Password, string Roles, DateTime Expiry, bool AutoActivate, bool DefaultCompanyIdToUserId, ref string Message)
		{
			// Returns true for any arguments and leaves Message as it was.
			bool ret = true;

			return ret;
		}

		/// <summary>
		/// Both profile Update overloads return true for any input.
		/// </summary>
		[AutoComplete(true)]
		public bool Update(int UserId, string UserAlias, string FirstName, string LastName, string Password, string Roles, ref string Message) { return true; }
		[AutoComplete(true)]
		public bool Update(string UserAlias, string FirstName, string LastName, string Password, string Roles, ref string Message) { return true; }
		[AutoComplete(true)]
		public bool Update(int UserId, string CurrentPassword, string NewPassword, ref string Message)
		{
			bool ret = true;

			return ret;
		}
		[AutoComplete(true)]
		public bool Update(int UserId, int FromUserType, int ToUserType, DateTime LastExpiry, DateTime Expiry, string Roles, string Activate_code)
		{
			// Returns true for any type change, expiry or activation code.
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool Delete(int OfficeId, int UserId, string CompanyId)
		{
			// Returns true for any office, user and company.
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public int GetId(string UserAlias)
		{
			// Returns 0 for every alias, so callers cannot tell a missing alias from user id 0.
			int UserId = 0;

			return UserId;
		}

		[AutoComplete(true)]
		public ArrayList Get(string SystemId)
		{
			ArrayList al = new ArrayList();
			SqlParser sp = new SqlParser();

			return al;
		}

		[AutoComplete(true)]
		public UserVerboseInfo[] Get() 
		{ 
			// A zero-length array is returned instead of null, so callers can loop over it without
			// a null check.
			UserVerboseInfo[] users__ = new UserVerboseInfo[0];

			return users__;
		}

		#region User Package (Office Permission)
		[AutoComplete(true)]
		public bool AddPackage(UserPackageInfo info)
		{
			// Both AddPackage and UpdatePackage return true for any info, including null.
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool UpdatePackage(UserPackageInfo info)
		{
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public UserPackageInfo GetPackage(int Id, int UserId, int UserType) 
		{
			// Both single-package lookups return a new UserPackageInfo and never null.
			return new UserPackageInfo(); 
		}
		[AutoComplete(true)]
		public UserPackageInfo GetPackage(string UserAlias, int UserType) 
		{ 
			return new UserPackageInfo(); 
		}

		[AutoComplete(true)]
		public ArrayList GetPackage(int UserId)
		{
			// Returns an empty list for any user id; GetPackageList below likewise returns a
			// zero-length array.
			ArrayList al = new ArrayList();

			return al;
		}
		[AutoComplete(true)]
		public CustomUserPackageInfo[] GetPackageList(int UserId) 
		{
			return new CustomUserPackageInfo[0];
		}

		[AutoComplete(true)]
		public bool DeletePackage(int Id)
		{
			// Returns true for any Id.
			bool status = true;

			return status;
		}
		#endregion

		[AutoComplete(true)]
		public bool IsAuthenticate(string UserAlias, string UserPassword, int SystemId, byte[] Package, out UserSession session)
		{
			// The out session must be assigned before returning, so a new UserSession is handed
			// back even though status stays false.
			session = new UserSession();
			bool status = false;

			return status;
		}
		[AutoComplete(true)]
		public bool IsAuthenticate(string UserAlias, string UserPassword, int OfficeId)
		{
			// Returns false for any alias, password and office.
			bool status = false;

			return status;
		}

		[AutoComplete(true)]
		public bool IsUniqueAlias(string UserAlias) 
		{ 
			// Returns false for every alias, so a caller that checks this before adding a user
			// always sees the alias as taken.
			bool status = false;

			return status;
		}
		[AutoComplete(true)]
		public bool EmailResetPassword(string UserAlias, ref string Message)
		{
			// Returns true and leaves Message unchanged, whatever the alias is.
			bool status = true;

			return status;
		}

		[AutoComplete(true)]
		public string ProcessRoles(int UserId, ref string error)
		{
			// Returns "failed" for any user id and leaves error unchanged.
			string roles = "failed";

			return roles;
		}
	}
	#endregion
}
