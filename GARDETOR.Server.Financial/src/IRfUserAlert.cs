/*
 * Declares user alert storage. Alerts can be added, updated and deleted, read by user,
 * transaction, Id or user list within a LogSource, and counted. The contract also renders HTML
 * alerts and message logs and logs a message record.
 */
using GARDETOR.Data.Financial;
using System.Collections;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for IRfUserAlert.
	/// </summary>
	public interface IRfUserAlert
	{
		bool Add(RfUserAlertInfo info, ref string Message);

		bool Update(RfUserAlertInfo info);
		
		ArrayList Get(int UserId, int TranId, LogSource ls);
		
		RfUserAlertInfo Get(int Id, LogSource ls);
		
		RfUserAlertInfo[] Get(LogSource ls, ArrayList UserList);
		
		int GetCount(int Id, LogSource ls);

		RfUserAlertInfo[] GetHtmlAlert(int UserId, LogSource ls);

		string GetHtmlMessageLog(int UserId);

		bool LogUserAlertInfo(RfMessageLogInfo info);

		bool Delete(int UserId, int Id);
	}
}
