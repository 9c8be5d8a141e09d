/*
 * Serves one market's counters, prices, filters and fund details by calling server proxies on
 * demand. Price series and counter info go into the inherited datapool under GetKey_(ticker), so
 * repeat calls reuse them. On each repeat daily request, the last cached bar is swapped for the
 * server's latest quote. Fund details come from a local klse.xml file. Most server reads are
 * skipped when LocalConfig.isValidated is false, and then empty results are returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems.Common;
using GARDETOR.Systems.System32;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// Cache for live prices of one egalmeza, read from the server on demand and kept in the
    /// inherited data pool.
    /// </summary>
    [Serializable]
    public sealed class LiveCacheKLSE : CacheBase, ICache, IDisposable
    {
        #region Constructor, Private Field, Properties

        /// <summary>
        /// Offset added to the egalmeza id to form the folder id. Every place that turns the folder
        /// id back into an egalmeza id subtracts it, so both sides must use this same constant.
        /// </summary>
        private const int saferange_ = 100;
        /// <summary>
        /// Used both as the folder short name and as the name isOnlineName matches.
        /// </summary>
        private const string EX_SHORT_NAME = "KLSE_live";
        /// <summary>
        /// Filled lazily by FundList; null means not loaded yet.
        /// </summary>
        private Dictionary<string, CounterFundInfo> fundlist_;

        /// <summary>
        /// Folder id is the egalmeza id plus saferange_; for example egalmeza 3 gives folder 103.
        /// </summary>
        public LiveCacheKLSE(int UserId, UserType ut, byte EgalmezaId)
            : base(EX_DATAFOLDER, true) { userid_ = UserId; ut_ = ut; folderid_ = EgalmezaId + saferange_; exchfolder_ = EX_DATAFOLDER; }

        public override bool isOnline { get { return true; } }

        /// <summary>
        /// The server logoff always uses ConnectType.ctWeb whatever ct is passed. signoff_ runs
        /// after the proxy is disposed, and the server's result is returned.
        /// </summary>
        public override bool Logoff(ConnectType ct)
        {
            bool result = false;
            using (RfUserConfPxy prox = new RfUserConfPxy(serverurl_))
            {
                result = prox.Logoff(ConnectType.ctWeb, userid_, DateTime.Now);
            }
            signoff_();
            return result;
        }

        public override string ExchFolderShortName { get { return EX_SHORT_NAME; } }

        public bool isIndex(string Ticker) { return false; }

        /// <summary>
        /// Builds a new CounterStatInfo on every read; nothing is fetched or cached.
        /// </summary>
        public CounterStatInfo this[string Ticker] { get { return new CounterStatInfo(FolderId, Ticker); } }

        /// <summary>
        /// Case-insensitive match against EX_SHORT_NAME; hides the base member of the same name.
        /// </summary>
        public static new bool isOnlineName(string Name) { if (Name.ToLower() == EX_SHORT_NAME.ToLower()) return true; else return false; }

        /// <summary>
        /// Asks the server on every read; 180 is replaced by the server's value whenever the call
        /// returns.
        /// </summary>
        public override int Max_day_load { get { int days = 180; using (GARDETOR.Proxy.Financial.SystemsPxy prox = new GARDETOR.Proxy.Financial.SystemsPxy(serverurl_)) { days = prox.Max_Day_Load(EgalmezaId.KLSE); } return days; } }

        public DateTime DateTime
        {
            get
            {
                DateTime result = DateTime.Now;
                // Server time is fetched on every read; the local DateTime.Now is only the initial
                // value.
                using (GARDETOR.Proxy.Financial.SystemsPxy prox = new GARDETOR.Proxy.Financial.SystemsPxy(serverurl_)) { result = prox.ServerDateTime; }
                return result;
            }
        }

        public DateTime Lastupdate
        {
            get
            {
                DateTime result = DateTime.Now;
                using (GARDETOR.Proxy.Financial.CounterLastPxy prox = new GARDETOR.Proxy.Financial.CounterLastPxy(serverurl_)) { result = prox.GetLastDate(EgalmezaId.KLSE); }
                return result;
            }
        }

        /// <summary>
        /// The setter ignores its value, so the folder id is fixed by the constructor.
        /// </summary>
        public int FolderId { get { return folderid_; } set { } }

        /// <summary>
        /// The FolderId argument is ignored; there is only one short name.
        /// </summary>
        public string GetFolderShortName(int FolderId) { return EX_SHORT_NAME; }

        #endregion

        #region Methods

        /// <summary>
        /// Builds "label;code," filter entries from MarketProp.KlseList, gated by the user's
        /// package flags. Then, for any user type except RTD, it adds watchlist and scan-result
        /// entries whether or not the config is validated.
        /// </summary>
        public override ArrayList GetFilters()
        {
            ArrayList al = new ArrayList();
            if (LocalConfig.isValidated)
            {
                RfPackageInfo rfpck = new RfPackageInfo();
                using (GARDETOR.Proxy.Financial.PackagePxy prox = new GARDETOR.Proxy.Financial.PackagePxy(serverurl_))
                {
                    rfpck = prox.Get(ut_);
                }

                for (int i = 0; i < MarketProp.KlseList.Length; i++)
                {
                    string[] addl = (MarketProp.KlseList[i] as string).Split(';');
                    // For user type 0, the KLSE-ALL entry gets an extra "(disabled)" label entry.
                    // The check below still adds the normal entry as well.
                    if ((byte)ut_ == 0)
                    {
                        if (addl[1].ToString() == "KLSE-ALL,") { al.Add(addl[0].ToString() + " (disabled);"); }
                    }
                    // && binds tighter than ||, so each market code pairs with its own package
                    // flag. A market whose flag is not "Y" falls into the empty branch and is left
                    // out.
                    if (addl[1] == "KLOFFE," && rfpck.Is_kloffe != "Y" || addl[1] == "WORLDIDX," && rfpck.Is_gindices != "Y" || addl[1] == "FOREX," && rfpck.Is_forex != "Y")
                    {
                    }
                    else
                    {
                        al.Add(addl[0].ToString() + ";" + addl[1].ToString());
                    }
                }
            }

            if (ut_ != UserType.RTD)
            {
                al.Add("Stock Watchlist;P,");
                al.Add("Scan Result(s);S,");
            }
            return al;
        }

        /// <summary>
        /// Loads klse.xml once and caches the result, clearing Sources and cutting Profile to 65
        /// characters plus "..." on each entry. A missing or invalid file caches an empty
        /// dictionary that is not retried until the setter assigns null.
        /// </summary>
        public Dictionary<string, CounterFundInfo> FundList
        {
            get
            {
                if (fundlist_ == null)
                {
                    fundlist_ = new Dictionary<string, CounterFundInfo>();
                    string dir, filepath;

                    dir = GARDETOR.Systems.StringEx.Add(Config.folder.DataFolder, Path.DirectorySeparatorChar, AppInfo.Fund_DataFolder);
                    filepath = GARDETOR.Systems.StringEx.Add(dir, Path.DirectorySeparatorChar, "klse.xml");
                    if (File.Exists(filepath))
                    {
                        string readfile = GARDETOR.Systems.FileEx.Read(filepath);
                        if (ConfigHandler.isValid(readfile))
                        {
                            CounterFundList list = new CounterFundList(Config.general.UserEmail, readfile);
                            foreach (CounterFundInfo info in list.List)
                            {
                                info.Sources = string.Empty;
                                if (info.Profile.Length > 65) info.Profile = info.Profile.Substring(0, 65) + "...";
                                // Keyed by Cntr_code; Dictionary.Add throws if the file lists the
                                // same code twice.
                                fundlist_.Add(info.Cntr_code, info);
                            }
                        }
                    }
                }
                return fundlist_;
            }
            set { fundlist_ = value; }
        }

        /// <summary>
        /// Re-reads and re-parses klse.xml on every call instead of using FundList. It matches
        /// codes case-insensitively, and the first match wins. When the file is missing, invalid or
        /// has no match, an empty CounterFundInfo is returned.
        /// </summary>
        public override CounterFundInfo GetFund(string Ticker)
        {
            CounterFundInfo info = new CounterFundInfo();
            string dir, filepath;
            dir = GARDETOR.Systems.StringEx.Add(Config.folder.DataFolder, Path.DirectorySeparatorChar, AppInfo.Fund_DataFolder);
            filepath = GARDETOR.Systems.StringEx.Add(dir, Path.DirectorySeparatorChar, "klse.xml");
            if (File.Exists(filepath))
            {
                string readfile = GARDETOR.Systems.FileEx.Read(filepath);
                if (ConfigHandler.isValid(readfile))
                {
                    CounterFundList list = new CounterFundList(Config.general.UserEmail, readfile);
                    foreach (CounterFundInfo x in list.List)
                        if (x.Cntr_code.ToLower() == Ticker.ToLower()) { info = x; break; }
                }
            }
            return info;
        }

        /// <summary>
        /// Fetched from the server on every read; empty when the config is not validated.
        /// </summary>
        public List<CounterStatInfo> Indices
        {
            get
            {
                List<CounterStatInfo> list = new List<CounterStatInfo>();
                if (LocalConfig.isValidated)
                {
                    // Index list for the egalmeza recovered from the folder id, using the "INDEX"
                    // category.
                    EgalmezaInfo ex = new EgalmezaInfo((EgalmezaId)(folderid_ - saferange_), EgalmezaId.KLSE.ToString(), "INDEX");
                    using (CounterTrxPxy prox = new CounterTrxPxy(serverurl_))
                    {
                        ArrayList al = new ArrayList();
                        al = prox.GetCounterList(userid_, ex, string.Empty);
                        foreach (string code in al) list.Add(new CounterStatInfo(folderid_, code));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Each code is wrapped with this cache's folderid_ so callers can route it back here.
        /// </summary>
        public List<CounterInfo> Tickers
        {
            get
            {
                List<CounterInfo> list = new List<CounterInfo>();
                if (LocalConfig.isValidated)
                {
                    ArrayList al = new ArrayList();
                    using (CounterTrxPxy prox = new CounterTrxPxy(serverurl_))
                    {
                        al = prox.GetCounterList(userid_, EgalmezaId.KLSE, string.Empty);
                    }
                    foreach (string code in al) list.Add(new CounterInfo(folderid_, code));
                }
                return list;
            }
        }

        /// <summary>
        /// Each row holds the code plus two empty strings; when the config is not validated, the
        /// table comes back with no rows.
        /// </summary>
        public DataTable TickersTable
        {
            get
            {
                DataTable dt = newTickerTable_();
                if (!LocalConfig.isValidated) return dt;
                ArrayList al = new ArrayList();
                using (CounterTrxPxy prox = new CounterTrxPxy(serverurl_))
                {
                    al = prox.GetCounterList(userid_, EgalmezaId.KLSE, string.Empty);
                }
                foreach (string code in al)
                {
                    dt.Rows.Add(new string[] { code, string.Empty, string.Empty });
                }
                return dt;
            }
        }

        /// <summary>
        /// Empty array rather than null when the config is not validated.
        /// </summary>
        public override string[] Favorites
        {
            get
            {
                string[] f = new string[0];
                if (LocalConfig.isValidated)
                {
                    using (GARDETOR.Proxy.Financial.WatchlistPxy prox = new GARDETOR.Proxy.Financial.WatchlistPxy(serverurl_))
                    {
                        f = prox.GetFTickers(userid_);
                    }
                }
                return f;
            }
        }

        /// <summary>
        /// On a key's first request, this downloads the bars, builds the price-logarithm state and
        /// the week high/low, and stores them all in datapool. Later calls read the pooled list,
        /// refetch it only if empty, and for daily data swap in the latest quote. When the config
        /// is not validated and the key is new, an empty list is returned and nothing is cached.
        /// </summary>
        public List<_HLOCInfo> GetData(string Ticker, DataPeriod dp)
        {
            List<_HLOCInfo> list = new List<_HLOCInfo>();

            PriceLogarithm logtemp = new PriceLogarithm();
            string key = GetKey_(Ticker);
            if (!datapool.ContainsKey(key)) //new
            {
                if (LocalConfig.isValidated)
                {
                    ArrayList al = new ArrayList();
                    using (CounterTrxPxy prox = new CounterTrxPxy(serverurl_))
                    {
                        al = prox.GetData(userid_, (EgalmezaId)(folderid_ - saferange_), Ticker, dp);
                    }

                    logtemp = new PriceLogarithm();
                    for (int i = 0; i < al.Count; i++)
                    {
                        _HLOCInfo tmp = (_HLOCInfo)al[i];
                        // The logarithm state is folded over each consecutive pair, starting from
                        // the second bar, because the first bar has no predecessor.
                        if (i > 0) logtemp = getLogarithm_(logtemp, (_HLOCInfo)al[i], (_HLOCInfo)al[i - 1]);
                        list.Add(tmp);
                    }

                    _HLOCInfo wkinfo = new _HLOCInfo();
                    using (CounterTrxPxy prox = new CounterTrxPxy(serverurl_))
                    {
                        wkinfo = prox.GetWeeksHighLow(EgalmezaId.KLSE, Ticker);
                    }
                    datapool[key].WeekHi = wkinfo.High; datapool[key].WeekLo = wkinfo.Low;

                    datapool[key, dp] = list;
                    datapool.AssignLog(key, logtemp);
                }
            }
            else //exist
            {
                list = datapool[key, dp];
                logtemp = datapool.GetLog(key);
                if (LocalConfig.isValidated)
                {
                    // A key can exist with no bars for this period, so the series is fetched and
                    // its logarithm state rebuilt from scratch.
                    if (list.Count == 0)//exist but no record
                    {
                        ArrayList al = new ArrayList();
                        using (CounterTrxPxy prox = new CounterTrxPxy(serverurl_))
                        {
                            al = prox.GetData(userid_, (EgalmezaId)(folderid_ - saferange_), Ticker, dp);
                        }
                        logtemp = new PriceLogarithm();
                        for (int i = 0; i < al.Count; i++)
                        {
                            _HLOCInfo tmp = (_HLOCInfo)al[i];
                            if (i > 0) logtemp = getLogarithm_(logtemp, (_HLOCInfo)al[i], (_HLOCInfo)al[i - 1]);
                            list.Add(tmp);
                        }
                        datapool[key, dp] = list;
                        datapool.AssignLog(key, logtemp);
                    }

                    // Keeps today's intraday bar current. Example: cached [d1, d2, d3] becomes
                    // [d1, d2, latest]. The logarithm state is stored again unchanged, so it does
                    // not reflect the new bar.
                    if (dp == DataPeriod.dpDaily)//exist, last update today intraday
                    {
                        _HLOCInfo last = new _HLOCInfo();
                        using (CounterLastPxy prox = new CounterLastPxy(serverurl_))
                        {
                            last = prox.GetLast((EgalmezaId)(folderid_ - saferange_), Ticker);
                        }
                        
                        // The last bar is dropped only when the list holds any bars.
                        if (list.Count > 0) list.RemoveAt(list.Count - 1);
                        list.Add(last);
                        datapool[key, dp] = list;
                        datapool.AssignLog(key, logtemp);
                    }
                }
            }

            // Only daily data with a logarithm state other than None is transformed; other periods
            // come back as stored.
            if (islogarithm_)
            {
                if (logtemp.PriceAction != PriceAction.None)
                    if (dp == DataPeriod.dpDaily)
                        list = getLogarithm_(logtemp, dp, datapool[key, DataPeriod.dpDaily]);
            }
            return list;
        }

        /// <summary>
        /// Lookup by CounterInfo returns an empty list here.
        /// </summary>
        public List<_HLOCInfo> GetData(CounterInfo info, DataPeriod dp)
        {
            return new List<_HLOCInfo>();
        }

        /// <summary>
        /// Caches counter info under the same GetKey_ key that GetData uses, so a key created by
        /// either is treated as existing by both. When the config is not validated and the key is
        /// new, an empty CounterInfo is returned.
        /// </summary>
        public CounterInfo Get(string Ticker)
        {
            CounterInfo list = new CounterInfo();
            string key = GetKey_(Ticker);
            if (!datapool.ContainsKey(key)) //new
            {
                if (LocalConfig.isValidated)
                {
                    using (CounterLastPxy prox = new CounterLastPxy(serverurl_))
                    {
                        list = prox.GetCounterInfo(EgalmezaId.KLSE, Ticker);
                    }
                    datapool[key] = list;
                }
            }
            else
            {
                list = datapool[key];
            }
            return list;
        }

        /// <summary>
        /// Not gated by LocalConfig.isValidated. It logs the user id and the returned count, then
        /// copies the server array into a list.
        /// </summary>
        public List<CounterStatInfo> Get(EgalmezaSummary[] es, int WeekHiLo, int ListLimit)
        {
            CounterStatInfo[] statarr = new CounterStatInfo[0];
            DebugSystem.Log(typeof(LiveCacheKLSE), "Get", "UserId: " + userid_.ToString(), EventType.Information);

            using (CounterLastPxy prox = new CounterLastPxy(serverurl_))
            {
                statarr = prox.GetCounterStatInfo(EgalmezaId.KLSE, es, userid_);
            }
            DebugSystem.Log(typeof(LiveCacheKLSE), "Get", "DataCount: " + statarr.Length.ToString(), EventType.Information);

            List<CounterStatInfo> list = new List<CounterStatInfo>();
            foreach (CounterStatInfo stat in statarr)
            {
                list.Add(stat);
            }
            return list;
        }

        /// <summary>
        /// Search is not served by this cache; always an empty list.
        /// </summary>
        public List<CounterStatInfo> Get(string Search, bool isDescription, bool isExact, DashbFindOption FindOpt, int UserWeekHiLo)
        {
            return new List<CounterStatInfo>();
        }

        /// <summary>
        /// Lookup by quote initial is not served by this cache; always an empty list.
        /// </summary>
        public List<CounterStatInfo> Get(string QuoteInitial, int WeekHiLo)
        {
            return new List<CounterStatInfo>();
        }

        /// <summary>
        /// Static, so it is set at type initialization before the constructor passes it to the base
        /// class; it is built from a fresh LocalConfig's data folder.
        /// </summary>
        private static string EX_DATAFOLDER = string.Concat(new GARDETOR.Proxy.Metabase.LocalConfig().folder.DataFolder, Path.DirectorySeparatorChar, "KLSE_live");

        /// <summary>
        /// Like GetData without the logarithm transform. A new key is filled through GetData, and
        /// an existing daily series gets its last bar replaced with the latest quote. An existing
        /// empty list is returned as is, not refetched.
        /// </summary>
        public override List<_HLOCInfo> GetScan(string Cntr_code, DataPeriod dp)
        {
            List<_HLOCInfo> list = new List<_HLOCInfo>();
            string key = GetKey_(Cntr_code);
            if (!datapool.ContainsKey(key)) //new
            {
                if (LocalConfig.isValidated)
                {
                    // GetData's return value is not used; the list is read back from the pool so
                    // the stored series is returned.
                    GetData(Cntr_code, dp);
                    list = datapool[key, dp];
                    datapool[key, dp] = list;
                }
            }
            else
            {
                list = datapool[key, dp];

                if (dp == DataPeriod.dpDaily)//exist, last update today intraday
                {
                    if (LocalConfig.isValidated)
                    {
                        _HLOCInfo last = new _HLOCInfo();
                        using (CounterLastPxy prox = new CounterLastPxy(serverurl_))
                        {
                            last = prox.GetLast((EgalmezaId)(folderid_ - saferange_), Cntr_code);
                        }
                        if (list.Count > 0) list.RemoveAt(list.Count - 1);
                        list.Add(last);
                        datapool[key, dp] = list;
                    }
                }
            }
            return list;
        }

        #endregion
    }
}
