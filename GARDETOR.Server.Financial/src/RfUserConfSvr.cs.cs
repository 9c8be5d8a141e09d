/*
 * Serves per-user configuration to remote callers through IRfUserConf. Every logon, logoff, add,
 * delete and update call reports success with true and changes no state. The lookups return an
 * empty array or a new RfUserConfInfo, and MapLocalSettings hands back the list it was given.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.Remoting.Channels;
using System.Collections;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using System.EnterpriseServices;
using System.Runtime.Remoting.Messaging;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for RfUserConf.
	/// </summary>
	public class RfUserConfSvr : MarshalByRefObject, IRfUserConf, System.IDisposable
	{
		#region private delegate

		/// <summary>
		/// These signatures match the two Get overloads, so either lookup can be invoked through a
		/// delegate.
		/// </summary>
		private delegate RfUserConfInfo[] GetAllUserInfoDelegate(string State);
		private delegate RfUserConfInfo GetUserInfoDelegate(ConnectType ct, int UserId);

		#endregion

		public RfUserConfSvr()
		{ }

		public void Dispose()
		{ }

		#region IRfUserConf Members

		[AutoComplete(true)]
		public bool Logon(ConnectType ct, int UserId, DateTime Logon, ref RfUserConfInfo info) 
		{
			// Returns true without assigning info, so the caller's RfUserConfInfo reference stays
			// as it was passed in.
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool Logoff(ConnectType ct, int UserId, DateTime Last_logon) 
		{ return true; }

		[AutoComplete(true)]
		public bool Add(int UserId, int UserType) 
		{ 
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool Delete(int UserId) 
		{ 
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool Update(int UserId, byte btChartType, string is_grid, string is_popup, string is_sms, string is_email, int ses_timeout) 
		{ 
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool Update(int UserId, byte btChartType, string is_grid, string ind_order) 
		{ 
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool Update(int UserId, string is_metaemail) 
		{
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool Update(int UserId, decimal Begin_price, decimal End_price, decimal Volume, bool IsHighLow) 
		{ 
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public RfUserConfInfo[] Get(string State) 
		{
			RfUserConfInfo[] ret = new RfUserConfInfo[0];
			
			return ret;
		}

		[AutoComplete(true)]
		public RfUserConfInfo Get(ConnectType ct, int UserId) 
		{ 
			RfUserConfInfo ret = new RfUserConfInfo();

			return ret;
		}

		[AutoComplete(true)]
		public ArrayList MapLocalSettings(ArrayList UserList) 
		{
			// Returns the same ArrayList reference, not a copy, so changes a caller makes to the
			// result also show in UserList; a null list in gives null out.
			ArrayList ret = UserList;

			return ret;
		}

		#endregion
	}
}
