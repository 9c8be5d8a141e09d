/*
 * Declares the disposable contract for counter transaction data: high and low lookups, HLOC
 * series, ticker and counter lists, filter descriptors, counter descriptions, and several Get
 * overloads over dates, boards and watch-list entries. Most results are untyped ArrayLists or
 * arrays, so callers cast the elements themselves.
 */
using System;
using System.Collections;
using System.Data;

using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for ICounterTrx.
	/// </summary>
	public interface ICounterTrx : System.IDisposable
	{
		/// <summary>
		/// Returns its four results through ref parameters instead of a return value, so callers
		/// must initialise dtHigh, dHighVal, dtLow and dLowVal before the call, as C# requires for
		/// ref arguments.
		/// </summary>
		void GetLastHighLow(int UserId, string Cntr_code, string Market_cat, string Board_cat, ref DateTime dtHigh, ref decimal dHighVal, ref DateTime dtLow, ref decimal dLowVal);
		/// <summary>
		/// The overload with Weeks takes an explicit count; the two-argument form leaves the span
		/// to the implementation.
		/// </summary>
		_HLOCInfo GetWeeksHighLow(EgalmezaId exid, string Cntr_code, int Weeks);
		_HLOCInfo GetWeeksHighLow(EgalmezaId exid, string Cntr_code);
		int GetMaxDaysAllow(int UserId);
		System.Collections.ArrayList GetHLOC_Data(int UserId, string cntr_egalmeza, DataPeriod dp);
		System.Collections.ArrayList GetData(int UserId, EgalmezaId exid, string cntr_code, DataPeriod dp);
		System.Collections.ArrayList GetHLOC_Data(int UserId, string cntr_egalmeza, int LastDays);
		string GetHLOC_String(int UserId, string cntr_egalmeza, int LastDays);
		string[] GetTickerData(int UserId);
		CounterInfo[] GetCounters(int UserId, EgalmezaId exid, EgalmezaSummary exsummary, string Filter);
		/// <summary>
		/// Three GetCounterList overloads select the egalmeza by EgalmezaId, by name string or by
		/// EgalmezaInfo.
		/// </summary>
		System.Collections.ArrayList GetCounterList(int UserId, EgalmezaId exit, string Option);
		System.Collections.ArrayList GetCounterList(int UserId, string Egalmeza, string Option);
		System.Collections.ArrayList GetCounterList(int UserId, EgalmezaInfo format, string Option);
		GARDETOR.Data.Metabase.DescriptorCode[] GetFilterList(int UserId);
		GARDETOR.Data.Metabase.DescriptorCode[] GetFilterList(int UserId, EgalmezaInfo format, decimal Begin_price, decimal End_price, decimal Volume, bool IsHighLow);
		string GetCounterDesc(string cntr_egalmeza);
		string GetCntr_Egalmeza(string stock_no_cntr_code);
		ArrayList Get(System.DateTime date, string Cntr_code_like);
		ArrayList Get(DateTime date, string Board_cat, string Market_cat);
		/// <summary>
		/// The parameterless Get returns a DataTable instead of an ArrayList.
		/// </summary>
		System.Data.DataTable Get();
		WatchListInfo Get(string Stock_no);
	}
}
