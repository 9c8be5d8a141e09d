/*
 * Declares subscription handling keyed by user alias: existence, pre-registration Id and state
 * checks, and serial registration. Pre-registration records can be added, read, updated and
 * deleted. Payment records can be read by Id or PayStatus and updated.
 */
using System.Collections;
using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for ISubscription.
	/// </summary>
	public interface ISubscription
	{
		bool HasExist(string UserAlias);

		int GetUserPreregId(string UserAlias);

		RegStatus GetUserState(string UserAlias);

		string RegisterSerial(string UserAlias, string MachineSerial, string AppVersion);
				
		//prereg
		bool Add(RfUserPreregInfo reginfo, RfUserPaymentInfo payinfo, bool Is_renew);

		bool Add(RfUserPreregInfo reginfo);

		ArrayList GetPreRegistration();

		RfUserPreregInfo GetPreRegistration(int Id);

		RfUserPreregInfo GetPreRegistration(string UserAlias);

		ArrayList GetPreRegistration(RegStatus rs, UserRank ur);

		bool UpdatePreRegistration(int Id, RegStatus rs);

		bool UpdateUserRank(int Id, UserRank ur, string Remark);

		bool DeletePreRegistration(int Id);

		//payment
		ArrayList GetSubscription();

		RfUserPaymentInfo GetSubscription(int Id);

		ArrayList GetSubscription(PayStatus ps);

		bool UpdateSubscription(int Id, PayStatus ps);
	}
}
