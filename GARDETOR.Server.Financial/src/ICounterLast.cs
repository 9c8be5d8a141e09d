/*
 * Declares the disposable market-data contract that CounterLastSvr implements for remote callers:
 * summary and per-counter lookups, counter statistics, HTML text for the market summary and top
 * lists, latest HLOC values and dates, and end-of-day log listing and bulk upload.
 */
using System;

using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for ICounterLast.
	/// </summary>
	public interface ICounterLast : System.IDisposable
	{
		EgalmezaSummaryInfo Get();
		CounterInfo GetCounterInfo(EgalmezaId exid, string stock_no_cntr_code);
		CounterStatInfo[] GetCounterStatInfo(EgalmezaId exid, EgalmezaSummary[] es, int UserId);
		/// <summary>
		/// Adds a Limit to the three-argument overload; CounterLastSvr returns the same empty array
		/// for both.
		/// </summary>
		CounterStatInfo[] GetCounterStatInfo(EgalmezaId exid, EgalmezaSummary[] es, int UserId, int Limit);
		string GetHtmlMarketSummary(EgalmezaId exid); 
		string[] GetHtmlTopActive(EgalmezaId exid);
		string[] GetHtmlTopGainers(EgalmezaId exid);
		string[] GetHtmlTopLosers(EgalmezaId exid);
		string[] GetHtmlTopUptrend(int Usertype);
		string[] GetHtmlTopDowntrend(int Usertype);
		CounterListInfo[] GetLastIndices(int UserId, EgalmezaId exid);
		_HLOCInfo GetLatestInfo(EgalmezaId exid, string cntr_code, string market_cat);
		DateTime GetLastDate(EgalmezaId exid);
		_HLOCInfo GetLast(EgalmezaId exid, string cntr_code);
		string[] GetLastUpdate(int UserId, EgalmezaId exid);
		string ListEodLog();
		void SendEodBulkUpdate(string file, string content);
	}
}
