using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using GARDETOR.Data.Financial;

using GARDETOR.Chart.Common;

namespace GARDETOR.UI.Component
{
	/// <summary>
	/// The <see cref="ICache" /> interface provides the paradigm for all of the Cache/in-memory operations.
	/// </summary>
	/// <remarks>
	///	This interface may be used to extend for custom Cache operations.
	/// </remarks>
	public interface ICache : IDisposable
	{

		#region Properties :=:

		/// <summary>
		/// This indicates if the cache is operating Online/Offline
		/// </summary>
		bool isOnline
		{
			// Implementations return a fixed value here; the file-based GID engine always reports
			// offline.
			get;
		}


		/// <summary>
		/// This indicates if the ticker is the very first one to be loaded - that is, its data stream is not populated.
		/// </summary>
		/// <param name="Ticker"></param>
		/// <returns></returns>
		bool isNewTicker(string Ticker);


		/// <summary>
		/// The specific Egalmeza Folder location, via fully qualifying full path name is being set.
		/// </summary>
		/// If the Value is not valid, or does not exist anymore, the action will be ignored.
		/// This specific Txange Folder becomes the active repository for this caching engine until it is changed.
		string ExchFolder
		{
			// A getter that returns an empty string must be handled by callers before building
			// file paths from it.
			get;
			// Setting this does not validate the path; engines that derive it from FolderId decide
			// what an invalid folder becomes.
			set;
		}


		/// <summary>
		/// Retrieves the Egalmeza Folder name.
		/// </summary>
		string ExchFolderShortName
		{
			get;
		}


		/// <summary>
		/// 0(Zero) - default to maximum days (per Config.cs:prop.LoadingHouseKeep).
		/// </summary>
		int Max_day_load
		{
			// Zero is a sentinel meaning no engine-specific limit, not a request to load zero
			// days.
			get;
		}


		/// <summary>
		/// Current effective Date-Time - based upon the .zip filename.
		/// </summary>
		DateTime DateTime
		{
			get;
		}


		/// <summary>
		/// The last updated date-time - usually recorded by the file Last-updated Date-time.
		/// </summary>
		DateTime Lastupdate
		{
			get;
		}


		/// <summary>
		/// The index unique to each User's directories, i.e. FolderId, betwee 0 - 99.
		/// </summary>
		int FolderId
		{
			// Setting this is expected to re-resolve the egalmeza folder and drop per-folder
			// cached lists.
			get;
			set;
		}


		/// <summary>
		/// The summary list of selected Tickers.
		/// </summary>
		System.Collections.Generic.Dictionary<string, CounterInfo> SummaryList
		{
			get;
			// Assigning null is the reset signal; the getter rebuilds the list lazily on next
			// access.
			set;
		}


		/// <summary>
		/// The summary list of selected Tickers.
		/// </summary>
		System.Collections.Generic.Dictionary<string, CounterFundInfo> FundList
		{
			get;
			set;
		}


		/// <summary>
		/// Current Counter Information Fundamentals.
		/// </summary>
		CounterFundInfo GetFund(string Ticker);


		/// <summary>
		/// The list of tickers in the current Egalmeza Folder.
		/// </summary>
		List<CounterInfo> Tickers
		{
			get;
		}


		/// <summary>
		/// The list of tickers in the current Egalmeza Folder.
		/// </summary>
		DataTable TickersByTable
		{
			get;
		}


		/// <summary>
		/// The list of favorites Tickers in the current Egalmeza Folder.
		/// </summary>
		string[] Favorites
		{
			get;
		}

		#endregion


		#region Methods :=:

		/// <summary>
		/// Log off / termination from the caching engine.
		/// </summary>
		/// <param name="ct"></param>
		/// <returns>True or False, indicating the status of the operation.</returns>
		bool Logoff(ConnectType ct);


		/// <summary>
		/// The list of indexes in the current Egalmeza Folder.
		/// </summary>
		List<CounterInfo> GetIndexes();


		/// <summary>
		/// The list of filter Tickers in the current Egalmeza Folder.
		/// </summary>
		ArrayList GetFilters();


		/// <summary>
		/// Returning Data in DataPool format.
		/// </summary>
		/// <param name="Ticker"></param>
		/// <param name="dp"></param>
		/// <returns></returns>
		DataPool GetDataDirect(string Ticker, DataPeriod dp);


		/// <summary>
		/// Returning Data in its RAW form.
		/// </summary>
		/// <param name="Ticker"></param>
		/// <returns></returns>
		List<_HLOCInfo> GetDataRaw(string Ticker);


		/// <summary>
		/// Returning Data with Log Cache capability.
		/// </summary>
		/// <param name="Ticker"></param>
		/// <param name="dp"></param>
		/// <returns></returns>
		List<_HLOCInfo> GetData(string Ticker, DataPeriod dp);


		/// <summary>
		/// Returning Data with Log Cache capability for a specific Egalmeza.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="dp"></param>
		/// <returns></returns>
		List<_HLOCInfo> GetData(CounterInfo info, DataPeriod dp);


		/// <summary>
		/// Current Counter Information.
		/// </summary>
		CounterInfo GetCounterInfo(string Ticker);


		/// <summary>
		/// Specific Get function on its respective cache-engine.
		/// </summary>
		/// <param name="es">The list of selected Tickers</param>
		/// <param name="WeekHiLo"></param>
		/// <returns></returns>
		List<CounterInfo> Get(EgalmezaSummary[] es, int WeekHiLo);


		/// <summary>
		/// Specific Import update function on its respective cache-engine.
		/// </summary>
		/// <param name="data">Import Data.</param>
		/// <param name="WeekHiLoUser"></param>
		/// <returns></returns>
		bool Import(List<ImportInfo> data, int WeekHiLoUser);


		/// <summary>
		/// Specific function initialization function on its respective cache-engine.
		/// </summary>
		void InitImport();


		/// <summary>
		/// Specific function for flushing caches function on its respective cache-engine.
		/// </summary>
		void Flush();


		/// <summary>
		/// Specific Delete function on its respective cache-engine.
		/// </summary>
		/// <param name="Ticker"></param>
		bool Delete(string Ticker);


		/// <summary>
		/// Specific function on ScanBar cache-engine.
		/// </summary>
		/// <param name="Ticker"></param>
		/// <param name="dp"></param>
		/// <param name="list"></param>
		/// <returns></returns>
		bool AddScan(string Ticker, DataPeriod dp, List<_HLOCInfo> list);


		/// <summary>
		/// ScanBar specific function create for caching in the base module.
		/// </summary>
		/// <param name="Ticker"></param>
		/// <param name="dp"></param>
		List<_HLOCInfo> GetScan(string Ticker, DataPeriod dp);

		#endregion

	}
}
