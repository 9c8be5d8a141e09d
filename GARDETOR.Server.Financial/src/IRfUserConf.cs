/*
 * Declares the disposable per-user configuration contract that RfUserConfSvr implements. It covers
 * logon and logoff by connection type, adding and deleting users, four Update overloads for
 * different groups of settings, and lookups for one user, for users in a State, or for mapping a
 * list.
 */
using System;

using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for IRfUserConf.
	/// </summary>
	public interface IRfUserConf : System.IDisposable
	{
		/// <summary>
		/// Logon returns the caller's RfUserConfInfo through a ref parameter alongside the bool
		/// result.
		/// </summary>
		bool Logon(ConnectType ct, int UserId, DateTime Logon, ref RfUserConfInfo info);

		bool Logoff(ConnectType ct, int UserId, DateTime Last_logon);

		bool Add(int UserId, int UserType);

		bool Delete(int UserId);

		bool Update(int UserId, byte btChartType, string is_grid, string is_popup, string is_sms, string is_email, int ses_timeout);

		bool Update(int UserId, byte btChartType, string is_grid, string ind_order);

		bool Update(int UserId, string is_metaemail);
		
		bool Update(int UserId, decimal Begin_price, decimal End_price, decimal Volume, bool IsHighLow);
		
		RfUserConfInfo[] Get(string State);

		RfUserConfInfo Get(ConnectType ct, int UserId);

		System.Collections.ArrayList MapLocalSettings(System.Collections.ArrayList UserList);
	}
}
