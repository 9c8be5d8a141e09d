/*
 * Declares two contracts and no implementation. ICache is a disposable store for ticker data:
 * listings, fund and index lookups, price bar series fetched by ticker and DataPeriod, imports,
 * scans, and folder and exchange settings. INotes is a store of per-ticker text notes, reached
 * through ICache.Notes. What any member returns, and in which order calls must come, depends on
 * the class that implements the contract.
 */
using System;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Inherits IDisposable, so the code that owns an instance can release it with a using block or
    /// Dispose.
    /// </summary>
    public interface ICache: IDisposable
    {
        bool isOnline { get; }
        bool isNewTicker(string Ticker);
        bool isExist(string Ticker);
        bool isLogarithm { get; set; }
        int Max_day_load { get; }
        DateTime DateTime { get; }
        DateTime Lastupdate { get; }
        int FolderId { get; set; }
        string GetFolderShortName(int FolderId);
        string ExchFolder { get; set; }
        string ExchFolderShortName { get; }

        GARDETOR.Data.Financial.CounterInfo GetCounterInfo(string Ticker);

        /// <summary>
        /// Gives the cache's single entry point to the note store declared below as INotes.
        /// </summary>
        INotes Notes { get; }


        bool Delete(string Ticker);
        bool Logoff(GARDETOR.Data.Financial.ConnectType ct);

        System.Collections.ArrayList GetFilters();
        System.Collections.Generic.List<GARDETOR.Data.Financial.CounterInfo> GetIndexes();

        /// <summary>
        /// These three dictionaries are settable, so a caller can replace a whole string-keyed map
        /// at once.
        /// </summary>
        System.Collections.Generic.Dictionary<string, GARDETOR.Data.Financial.CounterInfo> SummaryList { get; set; }
        System.Collections.Generic.Dictionary<string, GARDETOR.Data.Financial.CustomEgalmezaInfo> EgalmezaList { get; set; }
        int GetExchId(string Egalmeza);


        System.Collections.Generic.Dictionary<string, GARDETOR.Data.Financial.CounterFundInfo> FundList { get; set; }
        GARDETOR.Data.Financial.CounterFundInfo GetFund(string Ticker);

        System.Collections.Generic.List<GARDETOR.Data.Financial.CounterInfo> Tickers { get; }
        System.Data.DataTable TickersByTable { get; }

        string[] Favorites { get; }
        DataPool GetDataDirect(string Ticker, GARDETOR.Data.Financial.DataPeriod dp);

        System.Collections.Generic.List<GARDETOR.Data.Financial._HLOCInfo> GetDataRaw(string Ticker);

        /// <summary>
        /// Unlike GetDataDirect, this takes a caller-supplied bar list along with the ticker and
        /// period, and returns a DataPool built from that list.
        /// </summary>
        DataPool AssignData(string Ticker, GARDETOR.Data.Financial.DataPeriod dp, System.Collections.Generic.List<GARDETOR.Data.Financial._HLOCInfo> source);
        System.Collections.Generic.List<GARDETOR.Data.Financial._HLOCInfo> GetData(string Ticker, GARDETOR.Data.Financial.DataPeriod dp);
        /// <summary>
        /// This overload is keyed by a CounterInfo instead of a ticker string.
        /// </summary>
        System.Collections.Generic.List<GARDETOR.Data.Financial._HLOCInfo> GetData(GARDETOR.Data.Financial.CounterInfo info, GARDETOR.Data.Financial.DataPeriod dp);

        System.Collections.Generic.List<GARDETOR.Data.Financial.CounterInfo> Get(GARDETOR.Data.Financial.EgalmezaSummary[] es, int UserWeekHiLo);
        void InitImport();
        bool Import(System.Collections.Generic.List<ImportInfo> data, int WeekHiLoUser);

        void Flush();

        /// <summary>
        /// AddScan and GetScan use the same pair of keys, a ticker and a DataPeriod.
        /// </summary>
        bool AddScan(string Ticker, GARDETOR.Data.Financial.DataPeriod dp, System.Collections.Generic.List<GARDETOR.Data.Financial._HLOCInfo> list);

        System.Collections.Generic.List<GARDETOR.Data.Financial._HLOCInfo> GetScan(string Ticker, GARDETOR.Data.Financial.DataPeriod dp);
    }
    public interface INotes
    {
        bool isExist(string Ticker);
        bool Add(string Ticker, string Notes);
        /// <summary>
        /// Takes both the old and the new ticker, so one call can change a note's key and its text.
        /// Rename changes only the key.
        /// </summary>
        bool Edit(string OldTicker,string NewTicker, string Notes);
        bool Rename(string Ticker, string NewTicker);
        bool Delete(string Ticker);
        /// <summary>
        /// Offers indexed get and set by ticker alongside the bool-returning Add and Edit methods.
        /// </summary>
        string this[string Ticker] { get; set; }

        System.Collections.Generic.List<TickerNotesInfo> DataList { get; }
        int Count { get; }

        /// <summary>
        /// Load and Flush report the outcome as a bool and do not throw for it by contract.
        /// </summary>
        bool Load();
        bool Flush();
    }
}
