/*
 * Declares disposable per-user watch list access. It lists entries with or without chart data and
 * reads raw bytes, counters or tickers. Single entries can be fetched, counted, added, updated and
 * deleted.
 */
using System.Collections;

using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for IWatchList.
	/// </summary>
	public interface IWatchList : System.IDisposable
	{
		ArrayList GetWatchList(int UserId, bool isShowChart);

		byte[] GetString(int UserId);

		CounterInfo[] Get(int UserId);

		string[] GetFTickers(int UserId);

		WatchListInfo Get(int UserId, int Id);

		int Count(int UserId);

		bool Add(WatchListInfo info, ref string Message);

		bool Update(WatchListInfo info);

		bool Delete(int Id);
	}
}
