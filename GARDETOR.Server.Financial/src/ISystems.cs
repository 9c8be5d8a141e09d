using System;

using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for ISystems.
	/// </summary>
	public interface ISystems : System.IDisposable
	{
		RfSystemsInfo Get(EgalmezaId exid);

		int Max_Day_Load(EgalmezaId exid);

		string NTrade_Days(EgalmezaId exid);

		DateTime Last_Dupdate(EgalmezaId exid);

		string Index_Tick(EgalmezaId exid);

		bool IsTradeDays(EgalmezaId exid);

		/// <summary>
		/// Values read as properties rather than per-egalmeza methods.
		/// </summary>
		bool IsTradeHours { get; }

		bool IsLocalInquiry { get; }

		DateTime ServerDateTime { get; }

		string AppReaderRelease { get; }

		string AppActiveSyncRelease { get; }

		bool Update(EgalmezaId exid, DateTime last_dupdate);

		bool DefaultEodHist(EgalmezaId exid);

		/// <summary>
		/// Declares IDisposable, so implementations must provide Dispose.
		/// </summary>
		bool Delete(int UserId);
	}
}
