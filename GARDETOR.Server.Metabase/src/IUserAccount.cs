/*
 * Declares the user account operations: activation, creating, updating and deleting users,
 * per-user packages, alias lookup, authentication, password-reset email and role processing.
 * Several operations report through a ref Message or error string alongside their return value.
 */
using System;
using System.Collections;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Server.Metabase
{
	public interface IUserAccount
	{
		ActivateStatus Activate(string Activate_code);
		/// <summary>
		/// UserAccountSvr passes both short Add overloads on to the thirteen-argument Add, filling
		/// in office 1, empty system and company ids, user type 0 and role "User".
		/// </summary>
		void Add(string UserAlias, string Password, bool DefaultCompanyIdToUserId, ref string Message);
		void Add(string UserAlias, string FirstName, string Password, bool DefaultCompanyIdToUserId, ref string Message);
		bool Add(int OfficeId, string SystemId, string CompanyId, int UserType, string UserAlias, string FirstName, string LastName, string Password, string Roles, DateTime Expiry, bool AutoActivate, bool DefaultCompanyIdToUserId, ref string Message);
		bool Add(int OfficeId, string SystemId, int UserType, UsersInfo userinfo, UserCompanyInfo usercompanyinfo, DateTime Expiry, bool DefaultCompanyIdToUserId, ref string Message);
		bool Update(int UserId, string UserAlias, string FirstName, string LastName, string Password, string Roles, ref string Message);
		bool Update(string UserAlias, string FirstName, string LastName, string Password, string Roles, ref string Message);
		bool Update(int UserId, string CurrentPassword, string NewPassword, ref string Message);
		bool Update(int UserId, int FromUserType, int ToUserType, DateTime LastExpiry, DateTime Expiry, string Roles, string Activate_code);
		bool Delete(int OfficeId, int UserId, string CompanyId);
		ArrayList Get(string SystemId);
		UserVerboseInfo[] Get();
		bool AddPackage(UserPackageInfo info);
		bool UpdatePackage(UserPackageInfo info);
		UserPackageInfo GetPackage(int Id, int UserId, int UserType);
		UserPackageInfo GetPackage(string UserAlias, int UserType);
		ArrayList GetPackage(int UserId);
		CustomUserPackageInfo[] GetPackageList(int UserId);
		bool DeletePackage(int Id);
		int GetId(string UserAlias);
		/// <summary>
		/// An implementation must assign the out session on every path, including when
		/// authentication fails.
		/// </summary>
		bool IsAuthenticate(string UserAlias, string UserPassword, int OfficeId, byte[] Package, out UserSession us);
		bool IsAuthenticate(string UserAlias, string UserPassword, int OfficeId);
		bool IsUniqueAlias(string UserAlias);
		bool EmailResetPassword(string UserAlias, ref string Message);
		/// <summary>
		/// The roles string is the return value, and any problem goes into the ref error string.
		/// </summary>
		string ProcessRoles(int UserId, ref string error);
	}
}
