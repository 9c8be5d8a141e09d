/*
 * Declares the contracts of the financial data layer. ICache holds ticker lists, price bars,
 * notes, exchange folders and fund data, and it answers dashboard queries. INotes keeps one note
 * text per ticker. IFundamental serves forex, exchange and fund records with their last update
 * times, IGidCache loads or assigns price data for a ticker and period, and IEodDownloadAgent
 * prepares the last end-of-day set. The ICache query overloads take the same summary, search and
 * initial filters as the Get methods of DashboardAsync.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;

using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;
using GARDETOR.Proxy.Financial;

namespace GARDETOR.UI.Financial
{
    public enum CacheGet : byte {cgAll=0, cgDay=1, cgWeek=2}
    public enum CacheFormat : byte {cfLive=0, cfGid=1, cfMeta=2}
    
	/// <summary>
	/// Ticker limits a search to the ticker text and Description limits it to the description text,
	/// while All checks both; this is how the find method of DashboardAsync applies it.
	/// </summary>
	public enum DashbFindOption : byte {All=0, Ticker=1, Description=2}
	
	public interface ICache : IDisposable
	{
        bool isOnline { get; }
        bool Logoff(ConnectType ct);
        
        bool isExist(String Ticker);
        bool isLogarithm { get; set; }
		int Max_day_load { get; }
        DateTime DateTime { get; }
        DateTime Lastupdate { get; }
		
        void Refresh();
        int FolderId { get; set; }
        String GetFolderShortName(int FolderId);
        String ExchFolder { get; set; }
        String ExchFolderShortName { get; }
        INotes Notes { get; }

		bool Delete(String Ticker);
		
		bool isIndex(String Ticker);
		CounterStatInfo this[String Ticker] { get; }
        ArrayList GetFilters();
        Dictionary<String, CustomEgalmezaInfo> EgalmezaList { get; set; }
        int GetExchId(String Egalmeza);
        
        Dictionary<String, CounterFundInfo> FundList { get; set; }
        CounterFundInfo GetFund(String Ticker);
        List<CounterStatInfo> Indices { get; }
		List<CounterInfo> Tickers { get; }
        DataTable TickersTable { get; }
        /// <summary>
        /// Ticker list used as the watchlist for EgalmezaSummary.esWatchlist.
        /// </summary>
        String[] Favorites { get; }
        
        bool Export(String Ticker, String Name, String ExportPath);
		
		List<_HLOCInfo> GetDataRaw(String Ticker);
		List<_HLOCInfo> GetData(String Ticker, DataPeriod dp);
		List<_HLOCInfo> GetData(CounterInfo info, DataPeriod dp);
		CounterInfo Get(String Ticker);
        
        /// <summary>
        /// UserWeekHiLo picks the high/low basis. In DashboardAsync a value of 52 uses the 52-week
        /// fields and any other value uses the custom pair, and a ListLimit of 0 means no limit.
        /// </summary>
        List<CounterStatInfo> Get(EgalmezaSummary[] es,
                                  int UserWeekHiLo,
                                  int ListLimit);
        List<CounterStatInfo> Get(String Search,
                                  bool isDescription,
                                  bool isExact,
                                  DashbFindOption FindOpt,
                                  int UserWeekHiLo);
        List<CounterStatInfo> Get(String QuoteInitial,
                                  int UserWeekHiLo);

		bool UpdateEod(List<ImportInfo> data,
                       int WeekHiLoUser,
                       bool isUpdateSummary);
        void Flush();
        
        bool AddScan(String Ticker, DataPeriod dp, List<_HLOCInfo> list);
		List<_HLOCInfo> GetScan(String Ticker, DataPeriod dp);
	}
    
    public interface IEodDownloadAgent : IDisposable
    {
        bool PrepEodLast(int WeekHiLoUser);
    }
    
    public interface INotes
    {
        bool isExist(String Ticker);
        bool Add(String Ticker, String Notes);
        /// <summary>
        /// Edit takes the old ticker, the new ticker and the text, while Rename takes no text.
        /// </summary>
        bool Edit(String OldTicker, String NewTicker, String Notes);
        bool Rename(String Ticker, String NewTicker);
        bool Delete(String Ticker);
        String this[String Ticker] { get; set; }
        List<TickerNotesInfo> DataList { get; }
        int Count { get; }

        bool Load();
        bool Flush();
    }
    
    public interface IFundamental : IDisposable
    {
        DateTime ForexLastUpdate { get; }
        RfForexInfo[] Forexes { get; }
        
        DateTime EgalmezaLastUpdate { get; }
        CustomEgalmezaInfo[] Egalmezas { get; }
        
        /// <summary>
        /// Ticker update times and lists are kept per exchange id, unlike the single forex and
        /// exchange timestamps above.
        /// </summary>
        DateTime GetTickerLastUpdate(int Exch_Id);
        CounterFundList GetTickers(int Exch_Id);
        bool Update(CounterFundInfo info);
    }
    
    public interface IGidCache : IDisposable
    {
        /// <summary>
        /// GetDataDirect takes only a ticker and a period, while AssignData also receives a source
        /// bar list.
        /// </summary>
        DataPool GetDataDirect(String Ticker, DataPeriod dp);
        DataPool AssignData(String Ticker, DataPeriod dp, List<_HLOCInfo> source);
        bool UpdateProfile(List<CounterShortInfo> list);
    }
}
