/*
 * Serves the ICounterLast contract to remote callers as a MarshalByRefObject, so clients hold a
 * proxy and each call runs in the server's application domain. Every query builds its result
 * locally and reads no shared state. Lookups give a freshly constructed info object, list queries
 * give zero-length arrays and HTML queries give an empty string, while GetLatestInfo and GetLast
 * give null. The class has no field that a call changes, so its methods need no particular calling
 * order.
 */
using System;
using System.Data.SqlClient;

using System.EnterpriseServices;

using GARDETOR.Data.Financial;
using GARDETOR.Systems;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for CounterLast.
	/// </summary>
	public class CounterLastSvr : MarshalByRefObject, ICounterLast, System.IDisposable
	{
		private const int const_width = 205;

		public CounterLastSvr()
		{ }

		public void Dispose() 
		{ }

		/// <summary>
		/// Returns a new EgalmezaSummaryInfo on each call, so two callers never receive the same
		/// instance.
		/// </summary>
		[AutoComplete(true)]
		public EgalmezaSummaryInfo Get() 
		{
			EgalmezaSummaryInfo ret = new EgalmezaSummaryInfo();

			return ret;
		}

		[AutoComplete(true)]
		public CounterInfo GetCounterInfo(EgalmezaId exid, string stock_no_cntr_code) 
		{
			CounterInfo ret = new CounterInfo();

			return ret;
		}

		/// <summary>
		/// Both overloads return a zero-length array rather than null, so callers can iterate the
		/// result without a null check; Limit does not change the result.
		/// </summary>
		[AutoComplete(true)]
		public CounterStatInfo[] GetCounterStatInfo(EgalmezaId exid, EgalmezaSummary[] es, int UserId) 
		{
			CounterStatInfo[] ret = new CounterStatInfo[0];

			return ret;
		}

		[AutoComplete(true)]
		public CounterStatInfo[] GetCounterStatInfo(EgalmezaId exid, EgalmezaSummary[] es, int UserId, int Limit) 
		{
			CounterStatInfo[] ret = new CounterStatInfo[0];

			return ret;
		}

		[AutoComplete(true)]
		public string GetHtmlMarketSummary(EgalmezaId exid) 
		{
			string HtmlReport = string.Empty;
			
			return HtmlReport;
		}

		/// <summary>
		/// Marked AutoComplete(false), unlike the public members; it returns an empty ticker array
		/// whatever field is named.
		/// </summary>
		[AutoComplete(false)]
		private string[] loadTopList_(EgalmezaId exid, string field) 
		{
			string[] TickerList = new string[0];

			return TickerList;
		}

		[AutoComplete(true)]
		public string[] GetHtmlTopActive(EgalmezaId exid) 
		{ return new string[0]; }

		[AutoComplete(true)]
		public string[] GetHtmlTopGainers(EgalmezaId exid) 
		{ return new string[0]; }

		[AutoComplete(true)]
		public string[] GetHtmlTopLosers(EgalmezaId exid) 
		{ return new string[0]; }

		[AutoComplete(true)]
		public string[] GetHtmlTopUptrend(int Usertype)
		{ return new string[0]; }

		[AutoComplete(true)]
		public string[] GetHtmlTopDowntrend(int Usertype) 
		{ return new string[0]; }

		[AutoComplete(true)]
		public CounterListInfo[] GetLastIndices(int UserId, EgalmezaId exid) 
		{ return new CounterListInfo[0]; }

		#region ICntrLast Members

		/// <summary>
		/// Returns null for every counter and market category, so callers must null-check the
		/// result before using it.
		/// </summary>
		[AutoComplete(true)]
		public _HLOCInfo GetLatestInfo(EgalmezaId exid, string cntr_code, string market_cat) 
		{ 
			_HLOCInfo ret = null;

			return ret;
		}

		/// <summary>
		/// Reports fifteen minutes before the current server time, whatever egalmeza is passed.
		/// </summary>
		public DateTime GetLastDate(EgalmezaId exid) 
		{
			// Uses local time from DateTime.Now; at 10:05 the result is 09:50 the same day, and at
			// 00:10 it rolls back to 23:55 of the previous day.
			DateTime ret = DateTime.Now.AddMinutes(-15);

			return ret;
		}

		[AutoComplete(true)]
		public _HLOCInfo GetLast(EgalmezaId exid, string cntr_code) 
		{
			_HLOCInfo ret;

			// Builds a key from the egalmeza's byte value, a dot and the counter code; for an
			// egalmeza value of 3 and code ABC it gives "3.ABC". The result is discarded.
			StringEx.Add(new string[] { ((byte) exid).ToString(), ".", cntr_code });

			// Whatever key is built above, the method returns null.
			ret = null;

			return ret;
		}

		[AutoComplete(true)]
		public string[] GetLastUpdate(int UserId, EgalmezaId exid) 
		{ return new string[0]; }

		#endregion

		#region ICounterLast Members

		/// <summary>
		/// Returns an empty string; neither local is filled from a file.
		/// </summary>
		[AutoComplete(true)]
		public string ListEodLog()
		{ 
			string FileContents = string.Empty;

			string FileName = string.Empty;

			return FileContents; 
		}

		[AutoComplete(true)]
		public void SendEodBulkUpdate(string file, string content) 
		{ }

		#endregion
	}
}
