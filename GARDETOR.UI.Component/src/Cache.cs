/*
 * Caches per-ticker price data for a live KLSE market feed. CacheBase holds the shared state: the
 * server URL read from the static LocalConfig, the user and folder ids, and a DataPool keyed by
 * "folderId.ticker". It also detects a split or merge in a price series and rescales the series
 * through week and month DataFilter objects. LiveCacheKLSE fixes the data folder and folder id,
 * then serves ticker lists, filters, counter info and price series. Each server call creates and
 * disposes its own proxy, and results go into the DataPool so later calls reuse them. The
 * constructor runs signon_ before any proxy call, and many server-backed members skip their work
 * unless LocalConfig.isValidated is set.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Cache base class.
    /// </summary>
    /// 
    [Serializable]
    public class CacheBase
    {
        public const int _OFFLINE_FILE_ = -99;
        public const string _OFFLINE_EXCH_SN_ = "file";

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected int userid_;

        /// <summary>
        /// UserType - Trial or Member.
        /// </summary>
        protected GARDETOR.Data.Financial.UserType ut_;

        /// <summary>
        /// For internal use only.
        /// </summary>
        protected int folderid_;

        /// <summary>
        /// Week and month aggregators that resetDataFilter_ rebuilds each time getLogarithm_
        /// rewrites a series. They stay null until then, so addDataFilter_, WeekData_ and
        /// MonthData_ need resetDataFilter_ to have run first.
        /// </summary>
        private DataFilter weekf;
        private DataFilter monthf;

        /// <summary>
        /// Local configuration collection.
        /// </summary>
        private static GARDETOR.Proxy.Metabase.LocalConfig config_ = new GARDETOR.Proxy.Metabase.LocalConfig();

        /// <summary>
        /// The working directory where ticker(s) data are stored.
        /// </summary>
        /// 
        protected string getTickerFolder_()
        {
            // Joins the cache's folder and a fixed "tickers" subfolder with the platform
            // separator, so an exchfolder_ of "data/KLSE_live" on a '/' system gives
            // "data/KLSE_live/tickers".
            return exchfolder_ + System.IO.Path.DirectorySeparatorChar + "tickers";
        }

        /// <summary>
        /// Same join as the parameterless overload, but for a folder the caller supplies, so it
        /// does not depend on exchfolder_.
        /// </summary>
        protected string getTickerFolder_(string ExchFolder)
        {
            return ExchFolder + System.IO.Path.DirectorySeparatorChar + "tickers";
        }

        protected string serverurl_ = string.Empty;
        /// <summary>
        /// DataPool object.
        /// </summary>
        protected DataPool datapool = new DataPool();
        /// <summary>
        /// Keyed by lower-cased egalmeza code and filled lazily by the EgalmezaList getter.
        /// </summary>
        private Dictionary<string, GARDETOR.Data.Financial.CustomEgalmezaInfo> exchlist_ = new Dictionary<string, GARDETOR.Data.Financial.CustomEgalmezaInfo>();
        /// <summary>
        /// Set once per instance from the shared static config; an empty configured data folder
        /// falls back to the process's current directory. LiveCacheKLSE overwrites it in its
        /// constructor.
        /// </summary>
        protected string exchfolder_ = string.IsNullOrEmpty(config_.folder.DataFolder) ? System.IO.Directory.GetCurrentDirectory() : config_.folder.DataFolder;

        /// <summary>
        /// Initialize Cache object.
        /// </summary>
        /// <param name="ExchFolder">Egalmeza working directory.</param>
        /// 
        public CacheBase(string ExchFolder)
        {
            // The URL is copied once here and every proxy created later uses this copy, so a
            // config change after construction needs Init before it takes effect.
            serverurl_ = config_.general.ServerUrl;
            // Runs before any proxy call. It sends LocalConfig.Validate a token, and many
            // LiveCacheKLSE members do nothing on the server side unless LocalConfig.isValidated
            // is set.
            signon_();
            // Notes gets the folder passed in, not exchfolder_, so a subclass that later changes
            // exchfolder_ leaves Notes on the original folder.
            Notes = new Notes(ExchFolder);
        }

        /// <summary>
        /// Initialize Cache object after server log.
        /// </summary>
        public void Init()
        {
            // Repeats the constructor's URL read and sign-on without recreating Notes, so existing
            // notes and DataPool contents are kept.
            serverurl_ = config_.general.ServerUrl;
            signon_();
        }

        /// <summary>
        /// Dispose unmanaged object(s).
        /// </summary>
        public void Dispose()
        {
            // Walks indexes from Count - 1 down to 0, so a removal cannot shift an index that has
            // not been visited yet.
            for (int x = datapool.Count - 1; x >= 0; x--)
            {
                datapool.Remove(x);
            }
            // After this the cache cannot be used again, because every member that touches
            // datapool would hit a null reference.
            datapool = null;
        }

        /// <summary>
        /// GARDETOR Data Market configuration and connection file.
        /// </summary>
        /// 
        public LocalConfig Config
        {
            get { return config_; }
        }

        /// <summary>
        /// Customized notes key-value pair.
        /// </summary>
        /// 
        public INotes Notes { get; set; }

        public Dictionary<string, GARDETOR.Data.Financial.CustomEgalmezaInfo> EgalmezaList
        {
            get
            {
                // The list is loaded from egalmeza.xml only while it is empty. If the file is
                // missing or fails validation it stays empty, and every access tries the file
                // again.
                if (exchlist_ == null || exchlist_.Count == 0)
                {
                    // Assigning null through the setter is handled here: the next read makes a
                    // fresh dictionary and tries the file.
                    if (exchlist_ == null) exchlist_ = new Dictionary<string, GARDETOR.Data.Financial.CustomEgalmezaInfo>();
                    // The path is the configured DataFolder plus AppInfo.Fund_DataFolder; unlike
                    // exchfolder_, an empty DataFolder is not replaced by the current directory
                    // here.
                    string dir = Config.folder.DataFolder + System.IO.Path.DirectorySeparatorChar + AppInfo.Fund_DataFolder;
                    string file = dir + System.IO.Path.DirectorySeparatorChar + "egalmeza.xml";
                    if (System.IO.File.Exists(file))
                    {
                        string text = GARDETOR.Systems.FileEx.Read(file);
                        if (GARDETOR.Systems.Common.ConfigHandler.isValid(text))
                        {
                            // The list is parsed from the file text together with the configured
                            // user email.
                            GARDETOR.Data.Financial.RfEgalmezaList list = new GARDETOR.Data.Financial.RfEgalmezaList(Config.general.UserEmail, text);
                            foreach (GARDETOR.Data.Financial.CustomEgalmezaInfo excahnge in list.List)
                            {
                                // Keys are lower-cased egalmeza codes; GetExchId lower-cases its
                                // input to match. A duplicate code in the file throws on Add.
                                exchlist_.Add(excahnge.ExCode.ToLower(), excahnge);
                            }
                        }
                    }

                }
                return exchlist_;
            }
            set
            {
                // Assigning an empty dictionary also makes the next read try the file again, since
                // loading is keyed on Count == 0.
                exchlist_ = value;
            }
        }

        public int GetExchId(string Egalmeza)
        {
            // Returns -1 when the egalmeza code is unknown. Egalmeza must not be null.
            string ex = Egalmeza.Trim().ToLower();
            int id = -1;
            // Goes through the EgalmezaList getter twice; while the dictionary is empty, each
            // access re-reads egalmeza.xml.
            if (EgalmezaList.ContainsKey(ex)) id = EgalmezaList[ex].Id;
            return id;
        }

        /// <summary>
        /// Sign-on Gi Data Metabase client.
        /// </summary>
        /// 
        protected void signon_()
        {
            GARDETOR.Systems.Security.Encryption64 e = new GARDETOR.Systems.Security.Encryption64();
            // Builds an encrypted token from a fixed string and hands it to LocalConfig.Validate.
            // The result is not read here, so any effect stays inside LocalConfig.
            string v = e.Encrypt("_connect_ok$_", "<encryption-key>");
            LocalConfig.Validate(v);
        }

        /// <summary>
        /// Sign-off Gi Data Metabase client.
        /// </summary>
        /// 
        protected void signoff_()
        {
            GARDETOR.Systems.Security.Encryption64 e = new GARDETOR.Systems.Security.Encryption64();
            // Same steps as signon_ but with the disconnect string; Logoff calls it after the
            // server log-off.
            string v = e.Encrypt("_disconnect_ok$_", "<encryption-key>");
            LocalConfig.Validate(v);
        }

        /// <summary>
        /// Get ticker key name for dictionary.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <returns>Counter code.</returns>
        /// 
        protected string GetKey_(string Ticker)
        {
            // The key is the folder id, a dot, then the ticker as given, so folder 100 and "ABC"
            // give "100.ABC". There is no case folding, so "abc" would be a separate entry.
            return folderid_ + "." + Ticker;
        }

        /// <summary>
        /// Gte ticker key name for dictionary.
        /// </summary>
        /// <param name="FolderId">Folder identification number.</param>
        /// <param name="Ticker">Counter code.</param>
        /// <returns>Counter code.</returns>
        /// 
        protected string GetKey_(int FolderId, string Ticker)
        {
            // Same format with an explicit folder id, so a caller can address another folder's
            // entries in the shared DataPool.
            return FolderId + "." + Ticker;
        }

        /// <summary>
        /// For ticker that is scanned.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <param name="list">List of data.</param>
        /// 
        protected bool AddScan_(string Ticker, GARDETOR.Data.Financial.DataPeriod dp, List<GARDETOR.Data.Financial._HLOCInfo> list)
        {
            // Replaces whatever the DataPool held for this key and period. Any exception is
            // written to the console and reported as false instead of propagating.
            bool ok = true;
            try
            {
                string key = this.GetKey_(Ticker);
                this.datapool[key, dp] = list;
            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message.ToString());
                ok = false;
            }
            return ok;
        }

        #region ::log_correction::

        /// <summary>
        /// Disposes the previous filters before replacing them, so each rewrite starts with empty
        /// week and month filters.
        /// </summary>
        protected void resetDataFilter_()
        {
            if (weekf != null) weekf.Dispose();
            if (monthf != null) monthf.Dispose();
            weekf = new DataFilter(DataFilterPeriod.dfWeek);
            monthf = new DataFilter(DataFilterPeriod.dfMonth);
        }

        /// <summary>
        /// Every output bar goes to both filters, so after a full pass WeekData_ and MonthData_ are
        /// built from the same bars as the daily list.
        /// </summary>
        protected void addDataFilter_(GARDETOR.Data.Financial._HLOCInfo info)
        {
            weekf.Add(info);
            monthf.Add(info);
        }

        /// <summary>
        /// Only usable after resetDataFilter_ has run; before that weekf and monthf are null.
        /// </summary>
        protected List<_HLOCInfo> WeekData_ { get { return weekf.Data; } }
        protected List<_HLOCInfo> MonthData_ { get { return monthf.Data; } }

        /// <summary>
        /// Compares two consecutive bars and keeps the strongest price jump seen so far. A zero
        /// close on either bar returns the input unchanged, which avoids dividing by zero. The
        /// ratio is always the larger close over the smaller, so it is at least 1.
        /// </summary>
        protected PriceLogarithm getLogarithm_(PriceLogarithm pricelog, _HLOCInfo current, _HLOCInfo previous)
        {
            if (current.Close == 0 || previous.Close == 0)
                return pricelog;

            PriceLogarithm log;
            log = new PriceLogarithm();

            // bln true means the price fell, which is recorded as a Split; a rise is recorded as a
            // Merge.
            bool bln = previous.Close > current.Close;
            decimal ratio = bln ? Convert.ToDecimal(previous.Close / current.Close) : Convert.ToDecimal(current.Close / previous.Close);
            // decimal(199, 0, 0, false, 2) is 1.99, so only jumps above that count, and a new jump
            // replaces the stored one only if it beats its PriceRatio. Example: previous close 10
            // and current 5 give ratio 2, a Split dated on the current bar; a later move from 10
            // to 8 gives 1.25 and changes nothing.
            if (ratio > new decimal(199, 0, 0, false, 2) && (decimal)pricelog.PriceRatio < ratio)
            {
                log.PriceAction = bln ? PriceAction.Split : PriceAction.Merge;
                log.PriceDate = current.Date;
                // Rounded to a whole number, so a ratio of 2.6 is stored as 3; the next comparison
                // uses this rounded value.
                log.PriceRatio = (int)Math.Round(ratio, 0);
            }
            else log = pricelog;

            return log;
        }

        /// <summary>
        /// Rewrites a series so that bars before the recorded split or merge date are on the same
        /// scale as later bars. With no action the input list is returned as is. Otherwise a new
        /// list is built, the filters are reset and fed each output bar, and dp decides which
        /// result comes back.
        /// </summary>
        protected List<GARDETOR.Data.Financial._HLOCInfo> getLogarithm_(PriceLogarithm logarithm, GARDETOR.Data.Financial.DataPeriod dp, List<GARDETOR.Data.Financial._HLOCInfo> daylist)
        {
            List<GARDETOR.Data.Financial._HLOCInfo> list;
            if (logarithm.PriceAction == PriceAction.None) return daylist;

            list = new List<GARDETOR.Data.Financial._HLOCInfo>();

            resetDataFilter_();

            foreach (GARDETOR.Data.Financial._HLOCInfo item in daylist)
            {
                // Bars on or after the action date are copied unchanged into new objects, so the
                // input bars are not modified.
                if (item.Date >= logarithm.PriceDate)
                {
                    GARDETOR.Data.Financial._HLOCInfo info = new GARDETOR.Data.Financial._HLOCInfo(item);
                    list.Add(info);
                    addDataFilter_(info);
                    continue;
                }

                int decimals = AppInfo.PriceDecimal;
                int ratio = logarithm.PriceRatio;

                // Split example with ratio 2: an earlier bar with close 10 and volume 1000 becomes
                // close 5 and volume 2000. Prices are rounded to AppInfo.PriceDecimal places.
                if (logarithm.PriceAction == PriceAction.Split)
                {
                    GARDETOR.Data.Financial._HLOCInfo info = new GARDETOR.Data.Financial._HLOCInfo();
                    info.Date = item.Date;
                    info.Open = Math.Round(item.Open / ratio, decimals);
                    info.High = Math.Round(item.High / ratio, decimals);
                    info.Low = Math.Round(item.Low / ratio, decimals);
                    info.Close = Math.Round(item.Close / ratio, decimals);
                    info.Volume = item.Volume * ratio;
                    // Open interest is carried over unscaled in both branches.
                    info.Open_int = item.Open_int;
                    list.Add(info);
                    addDataFilter_(info);
                }
                else
                {
                    // Merge is the reverse: prices are multiplied by the ratio and volume divided
                    // by it, rounded to a whole number. With ratio 2, close 5 and volume 3000
                    // become 10 and 1500.
                    GARDETOR.Data.Financial._HLOCInfo info = new GARDETOR.Data.Financial._HLOCInfo();
                    info.Date = item.Date;
                    info.Open = Math.Round(item.Open * ratio, decimals);
                    info.High = Math.Round(item.High * ratio, decimals);
                    info.Low = Math.Round(item.Low * ratio, decimals);
                    info.Close = Math.Round(item.Close * ratio, decimals);
                    info.Volume = Math.Round(item.Volume / ratio, 0);
                    info.Open_int = item.Open_int;
                    list.Add(info);
                    addDataFilter_(info);
                }
            }

            // Daily requests get the rebuilt list; weekly and monthly requests get what the
            // filters accumulated from it.
            if (dp == DataPeriod.dpDaily) return list;
            if (dp == DataPeriod.dpWeekly) return WeekData_;
            return MonthData_;
        }

        /// <summary>
        /// When true, GetData returns the daily series rescaled across a detected split or merge;
        /// weekly and monthly requests are not affected.
        /// </summary>
        public bool isLogarithm
        {
            get { return islogarithm_; }
            set { islogarithm_ = value; }
        }

        protected bool islogarithm_ = false;

        #endregion
    }

    /// <summary>
    /// Online cache object.
    /// </summary>
    /// 
    [Serializable]
    public sealed class LiveCacheKLSE : CacheBase, ICache, IDisposable
    {
        /// <summary>
        /// Offset added to the egalmeza id to form folderid_; several members subtract it again
        /// before casting to byte.
        /// </summary>
        private const int saferange_ = 100;
        private const string EX_SHORT_NAME = "KLSE_live";
        /// <summary>
        /// Built once, when the type is first used, from a new LocalConfig instead of the base
        /// class's shared instance. It is the data folder plus "KLSE_live".
        /// </summary>
        private static string EX_DATAFOLDER = new GARDETOR.Proxy.Metabase.LocalConfig().folder.DataFolder + System.IO.Path.DirectorySeparatorChar + EX_SHORT_NAME;
        /// <summary>
        /// Counter summaries kept in memory; SummaryList creates it empty on first read.
        /// </summary>
        private Dictionary<string, GARDETOR.Data.Financial.CounterInfo> summarylist_;
        /// <summary>
        /// Fund profiles from klse.xml, loaded by the FundList getter.
        /// </summary>
        private Dictionary<string, GARDETOR.Data.Financial.CounterFundInfo> fundlist_;

        /// <summary>
        /// Initialize LiveCache object.
        /// </summary>
        /// <param name="UserId">User identification number.</param>
        /// <param name="ut">User type - Premium User or Trial User.</param>
        /// <param name="EgalmezaId">(KLSE = 0, NYSE = 1, NASDAQ = 2, NYMEX = 3).</param>
        /// 
        public LiveCacheKLSE(int UserId, GARDETOR.Data.Financial.UserType ut, byte EgalmezaId)
            : base(EX_DATAFOLDER)
        {
            this.userid_ = UserId;
            this.ut_ = ut;
            // The folder id is the egalmeza id offset by saferange_, which is 100, so egalmeza 0
            // gives 100. The egalmeza id is recovered elsewhere by subtracting 100 and casting to
            // byte, so the offset must stay in step with those casts.
            this.folderid_ = EgalmezaId + LiveCacheKLSE.saferange_;
            // Replaces the folder set by the base field initializer with the fixed live folder.
            this.exchfolder_ = LiveCacheKLSE.EX_DATAFOLDER;
        }

        /// <summary>
        /// Confirm is cache object online.
        /// </summary>
        /// 
        public bool isOnline
        {
            get { return true; }
        }

        /// <summary>
        /// For new ticker traps.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <returns>True, if new.</returns>
        /// 
        public bool isNewTicker(string Ticker)
        {
            return false;
        }

        public static bool isOnlineName(string Name)
        {
            // Case-insensitive match against "KLSE_live"; a null Name throws.
            if (Name.ToLower() == EX_SHORT_NAME.ToLower()) return true;
            return false;
        }

        /// <summary>
        /// Folder path.
        /// </summary>
        /// 
        public string ExchFolder
        {
            get { return this.exchfolder_; }
            set { this.exchfolder_ = value; }
        }

        public string ExchFolderShortName
        {
            get { return LiveCacheKLSE.EX_SHORT_NAME; }
        }

        /// <summary>
        /// Maximum day load from server.
        /// </summary>
        /// 
        public int Max_day_load
        {
            get 
            {
                // The 180 default is always replaced by the server's reply. If the call throws,
                // the proxy is still disposed and the exception reaches the caller.
                int day = 180;
                SystemsPxy proxy = new SystemsPxy(this.serverurl_);
                try
                {
                    day = proxy.Max_Day_Load(EgalmezaId.KLSE);
                }
                finally { proxy.Dispose(); }
                return day; 
            }
        }

        /// <summary>
        /// Server date & time.
        /// </summary>
        /// 
        public DateTime DateTime
        {
            get 
            {
                // Each read is a new server call; DateTime.Now is only the starting value and is
                // replaced by the server's reply.
                DateTime dt = DateTime.Now;
                SystemsPxy proxy = new SystemsPxy(this.serverurl_);
                try
                {
                    dt = proxy.ServerDateTime;
                }
                finally { proxy.Dispose(); }
                return dt;
            }
        }

        /// <summary>
        /// Last availability date & time of data.
        /// </summary>
        /// 
        public DateTime Lastupdate
        {
            get 
            {
                DateTime dt = DateTime.Now;
                CounterLastPxy proxy = new CounterLastPxy(this.serverurl_);
                try
                {
                    // Asks for the last data date of KLSE specifically, not of the egalmeza
                    // derived from folderid_.
                    dt = proxy.GetLastDate(EgalmezaId.KLSE);
                }
                finally { proxy.Dispose(); }
                return dt;
            }
        }

        /// <summary>
        /// Folder identification number.
        /// </summary>
        /// 
        public int FolderId
        {
            get { return this.folderid_; }
            // The setter discards its value; only the constructor sets the folder id.
            set { }
        }

        /// <summary>
        /// Returns the live short name whatever folder id is given.
        /// </summary>
        public string GetFolderShortName(int FolderId)
        {
            return LiveCacheKLSE.EX_SHORT_NAME;
        }

        /// <summary>
        /// Remove ticker in cache.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <returns>False, for not available operation.</returns>
        /// 
        public bool Delete(string Ticker)
        {
            return false;
        }

        /// <summary>
        /// Sign-off cache client from cache server.
        /// </summary>
        /// <param name="ct">Connection type.</param>
        /// <returns>True, if log-off.</returns>
        /// 
        public bool Logoff(GARDETOR.Data.Financial.ConnectType ct)
        {
            bool ok = false;
            RfUserConfPxy proxy = new RfUserConfPxy(this.serverurl_);
            try
            {
                // Sends ConnectType.Local whatever ct is, with the local clock as the log-off
                // time.
                ok = proxy.Logoff(ConnectType.Local, this.userid_, DateTime.Now);
            }
            finally { proxy.Dispose(); }

            // Reached only if the server call returned; an exception skips sign-off.
            this.signoff_();
            return ok;
        }

        /// <summary>
        /// Get all filters.
        /// </summary>
        /// 
        public ArrayList GetFilters()
        {
            ArrayList fc = new ArrayList();
            // Without validation no market filters are added, but non-members still get the
            // watchlist and scan entries below.
            if (LocalConfig.isValidated)
            {
                RfPackageInfo pi = new RfPackageInfo();
                PackagePxy p = new PackagePxy(this.serverurl_);
                pi = p.Get(this.ut_);
                p.Dispose();

                for (int i = 0; i < MarketProp.KlseList.Length; i++)
                {
                    string item = MarketProp.KlseList[i];
                    // Each KlseList entry is split on ';' into a display name and a code. The code
                    // keeps its trailing comma, and the comparisons below include it.
                    string[] sitem = item.Split( /*Define delimter*/ new char[] { ';' });

                    // For trial users the "KLSE-ALL," entry is added once with a " (disabled);"
                    // label. That code matches none of the package checks below, so the final else
                    // adds it again as usual.
                    if (this.ut_ == UserType.utEDTrial && sitem[1].ToString() == "KLSE-ALL,")
                    {
                        fc.Add(sitem[0].ToString() + " (disabled);");
                    }
                    // KLOFFE, world-index and forex codes are left out unless the package flag for
                    // each is "Y"; every other code is added as "name;code".
                    if (sitem[1] == "KLOFFE," && pi.Is_kloffe != "Y") { }
                    else if (sitem[1] == "WORLDIDX," && pi.Is_gindices != "Y") { }
                    else if (sitem[1] == "FOREX," && pi.Is_forex != "Y") { }
                    else fc.Add(sitem[0].ToString() + ";" + sitem[1].ToString());
                }
            }

            // Any user type other than Member gets these two extra entries, whether or not
            // validation passed.
            if (this.ut_ != UserType.Member)
            {
                fc.Add("Stock Watchlist;P,");
                fc.Add("Scan Result(s);S,");
            }

            return fc;
        }

        /// <summary>
        /// Get KLSE market indexes list.
        /// </summary>
        /// 
        public List<CounterInfo> GetIndexes()
        {
            List<CounterInfo> list = new List<CounterInfo>();
            if (LocalConfig.isValidated)
            {
                // Casts the folder id back to an egalmeza id by removing the saferange_ offset.
                EgalmezaInfo exch = new EgalmezaInfo((EgalmezaId)(byte)(this.folderid_ - LiveCacheKLSE.saferange_), EgalmezaId.KLSE.ToString(), "INDEX");

                CounterTrxPxy proxy = new CounterTrxPxy(this.serverurl_);
                ArrayList codelist = proxy.GetCounterList(this.userid_, exch, string.Empty);
                proxy.Dispose();

                // Each returned code becomes a CounterInfo tagged with this cache's folder id.
                foreach (string ticker in codelist)
                {
                    list.Add(new CounterInfo(this.folderid_, ticker));
                }
            }
            return list;
        }

        /// <summary>
        /// In memory summary info list.
        /// </summary>
        /// 
        public Dictionary<string, CounterInfo> SummaryList
        {
            get
            {
                // Created on demand, so even after a caller assigns null the next read returns an
                // empty dictionary.
                if (this.summarylist_ == null) this.summarylist_ = new Dictionary<string, CounterInfo>();
                return summarylist_;
            }
            set { this.summarylist_ = value; }
        }

        /// <summary>
        /// Fund info list.
        /// </summary>
        /// 
        public Dictionary<string, CounterFundInfo> FundList
        {
            get
            {
                // Loaded only while null. A missing or invalid file leaves an empty dictionary
                // that is not reloaded, whereas EgalmezaList retries while empty. Assigning null
                // forces a reload.
                if (this.fundlist_ == null)
                {
                    this.fundlist_ = new Dictionary<string, GARDETOR.Data.Financial.CounterFundInfo>();

                    string dir = Config.folder.DataFolder + System.IO.Path.DirectorySeparatorChar + AppInfo.Fund_DataFolder;
                    string file = dir + System.IO.Path.DirectorySeparatorChar + "klse.xml";
                    if (System.IO.File.Exists(file))
                    {
                        string text = GARDETOR.Systems.FileEx.Read(file);
                        if (GARDETOR.Systems.Common.ConfigHandler.isValid(text))
                        {
                            GARDETOR.Data.Financial.CounterFundList list = new GARDETOR.Data.Financial.CounterFundList(Config.general.UserEmail, text);
                            foreach (GARDETOR.Data.Financial.CounterFundInfo excahnge in list.List)
                            {
                                // Sources is cleared, and profiles longer than 65 characters are
                                // cut to 65 plus "...", so a 100-character profile becomes 68
                                // characters.
                                excahnge.Sources = string.Empty;
                                if (excahnge.Profile.Length > 65) excahnge.Profile = excahnge.Profile.Substring(0, 65) + "...";
                                // Keys are the counter codes as written in the file, with case
                                // preserved; a duplicate code throws on Add.
                                this.fundlist_.Add(excahnge.Cntr_code, excahnge);
                            }
                        }
                    }
                }
                return this.fundlist_;
            }
            set
            {
                this.fundlist_ = value;
            }
        }

        /// <summary>
        /// Get CounterFundInfo object.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <returns>CounterFundInfo object.</returns>
        /// 
        public CounterFundInfo GetFund(string Ticker)
        {
            // Reads and parses klse.xml on every call instead of using FundList. Matching ignores
            // case and the first match wins. A ticker not found, or a missing or invalid file,
            // yields a new empty CounterFundInfo. Ticker must not be null.
            CounterFundInfo info = new CounterFundInfo();
            string dir = Config.folder.DataFolder + System.IO.Path.DirectorySeparatorChar + AppInfo.Fund_DataFolder;
            string file = dir + System.IO.Path.DirectorySeparatorChar + "klse.xml";
            if (System.IO.File.Exists(file))
            {
                string text = GARDETOR.Systems.FileEx.Read(file);
                if (GARDETOR.Systems.Common.ConfigHandler.isValid(text))
                {
                    GARDETOR.Data.Financial.CounterFundList list = new GARDETOR.Data.Financial.CounterFundList(Config.general.UserEmail, text);
                    foreach (GARDETOR.Data.Financial.CounterFundInfo excahnge in list.List)
                    {
                        if (excahnge.Cntr_code.ToLower() == Ticker.ToLower())
                        {
                            info = excahnge;
                            break;
                        }
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Get list of tickers in this cache object.
        /// </summary>
        /// 
        public List<CounterInfo> Tickers
        {
            get
            {
                // Returns an empty list without a server call when not validated; otherwise every
                // read fetches the full KLSE counter list again.
                List<CounterInfo> list = new List<CounterInfo>();
                if (LocalConfig.isValidated)
                {
                    ArrayList codelist = new ArrayList();

                    CounterTrxPxy proxy = new CounterTrxPxy(this.serverurl_);
                    try
                    {
                        codelist = proxy.GetCounterList(this.userid_, EgalmezaId.KLSE, string.Empty);
                    }
                    finally { proxy.Dispose(); }
                    
                    foreach (string ticker in codelist)
                    {
                        list.Add(new CounterInfo(this.folderid_, ticker));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Get list of tickers in the form of DataTable.
        /// </summary>
        /// 
        public DataTable TickersByTable
        {
            get
            {
                DataTable summary = new DataTable();
                summary.Columns.Add("cntr_code", typeof(string));
                summary.Columns.Add("desc", typeof(string));
                summary.Columns.Add("category", typeof(string));

                if (LocalConfig.isValidated)
                {
                    ArrayList codelist = new ArrayList();
                            
                    CounterTrxPxy proxy = new CounterTrxPxy(this.serverurl_);
                    try
                    {
                        codelist = proxy.GetCounterList(this.userid_, EgalmezaId.KLSE, string.Empty);
                    }
                    finally { proxy.Dispose(); }
                    
                    foreach (string ticker in codelist)
                    {
                        // Only the code column is filled; desc and category are empty strings.
                        summary.Rows.Add(new string[] { ticker, string.Empty, string.Empty });
                    }
                }
                return summary;
            }
        }

        /// <summary>
        /// Counter(s) in favorites or in loaded watchlist.
        /// </summary>
        /// 
        public string[] Favorites
        {
            get 
            {
                // An empty array, not null, is returned when not validated.
                string[] ticker = new string[0];
                if (LocalConfig.isValidated)
                {
                    WatchlistPxy proxy = new WatchlistPxy(this.serverurl_);
                    try
                    {
                        ticker = proxy.GetFTickers(this.userid_);
                    }
                    finally { proxy.Dispose(); }
                }
                return ticker; 
            }
        }

        /// <summary>
        /// Is ticker in the cache.
        /// </summary>
        /// <param name="Ticker">Counter code</param>
        /// <returns>True, if ticker exists in the cache.</returns>
        /// 
        public bool isExist(string Ticker)
        {
            return true;
        }

        /// <summary>
        /// This information is used for anlysis view.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <param name="dp">Data period.</param>
        /// <returns></returns>
        /// 
        public DataPool GetDataDirect(string Ticker, DataPeriod dp)
        {
            return new DataPool();
        }

        /// <summary>
        /// Anonymous method raw data.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <returns>Raw data in list format.</returns>
        /// 
        public List<_HLOCInfo> GetDataRaw(string Ticker)
        {
            return new List<_HLOCInfo>();
        }

        /// <summary>
        /// Assign data to DataPool object.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <param name="dp">Data period.</param>
        /// <param name="source">Anonymous method raw data.</param>
        /// <returns>Data in DataPeriod format.</returns>
        /// 
        public DataPool AssignData(string Ticker, DataPeriod dp, List<_HLOCInfo> source)
        {
            return new DataPool();
        }

        /// <summary>
        /// Get data in list format. 
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <param name="dp">Data period.</param>
        /// <returns>Data in list format.</returns>
        /// 
        public List<_HLOCInfo> GetData(string Ticker, DataPeriod dp)
        {
            List<_HLOCInfo> list = new List<_HLOCInfo>();
            PriceLogarithm pricelog = new PriceLogarithm();

            // The pool is checked for the ticker's key, not for the period, so a ticker pooled for
            // one period takes the else branch for every period.
            string key = this.GetKey_(Ticker);
            // First request for this ticker. It fetches the period from the server, finds the
            // largest split or merge across consecutive bars, attaches the week high and low, and
            // stores the list and log in the pool.
            if (!this.datapool.ContainsKey(key))
            {
                if (LocalConfig.isValidated)
                {
                    ArrayList _datalist = new ArrayList();

                    CounterTrxPxy proxy = new CounterTrxPxy(this.serverurl_);
                    try
                    {
                        _datalist = proxy.GetData(this.userid_, (EgalmezaId)(byte)(this.folderid_ - LiveCacheKLSE.saferange_), Ticker, dp);
                    }
                    finally { proxy.Dispose(); }

                    pricelog = new PriceLogarithm();
                    for (int i = 0; i < _datalist.Count; i++)
                    {
                        _HLOCInfo v = (_HLOCInfo)_datalist[i];
                        // Starts at the second bar, because each step compares a bar with the one
                        // before it.
                        if (i > 0) pricelog = this.getLogarithm_(pricelog, v, (_HLOCInfo)_datalist[i - 1]);
                        list.Add(v);
                    }

                    _HLOCInfo weekhilo = new _HLOCInfo();
                    proxy = new CounterTrxPxy(this.serverurl_);
                    try
                    {
                        weekhilo = proxy.GetWeeksHighLow(EgalmezaId.KLSE, Ticker);
                    }
                    finally { proxy.Dispose(); }

                    // Week high and low are stored on the ticker's pool entry, which all periods
                    // share.
                    this.datapool[key].WeekHi = weekhilo.High;
                    this.datapool[key].WeekLo = weekhilo.Low;

                    this.datapool[key, dp] = list;
                    this.datapool.AssignLog(key, pricelog);
                }
            }
            else
            {
                // The ticker is already pooled, so its list for this period and its stored log are
                // reused.
                list = this.datapool[key, dp];
                pricelog = this.datapool.GetLog(key);

                if (LocalConfig.isValidated)
                {
                    // An empty list means this period has not been fetched yet, for example when
                    // only daily was loaded before. It is fetched and stored with a recomputed
                    // log, without the week high and low step.
                    if (list.Count == 0)
                    {
                        ArrayList _datalist = new ArrayList();

                        CounterTrxPxy proxy = new CounterTrxPxy(this.serverurl_);
                        try
                        {
                            _datalist = proxy.GetData(this.userid_, (EgalmezaId)(byte)(this.folderid_ - LiveCacheKLSE.saferange_), Ticker, dp);
                        }
                        finally { proxy.Dispose(); }

                        pricelog = new PriceLogarithm();
                        for (int i = 0; i < _datalist.Count; i++)
                        {
                            _HLOCInfo v = (_HLOCInfo)_datalist[i];
                            if (i > 0) pricelog = this.getLogarithm_(pricelog, v, (_HLOCInfo)_datalist[i - 1]);
                            list.Add(v);
                        }

                        this.datapool[key, dp] = list;
                        this.datapool.AssignLog(key, pricelog);
                    }

                    //Update with latest data
                    if (dp == DataPeriod.dpDaily)
                    {
                        // Cached daily reads are refreshed each time: the last bar is dropped and
                        // the server's latest bar appended, so a 120-bar list stays at 120 bars
                        // with a new final entry, and an empty list becomes one bar.
                        _HLOCInfo info = new _HLOCInfo();

                        CounterLastPxy proxy = new CounterLastPxy(this.serverurl_);
                        try
                        {
                            info = proxy.GetLast((EgalmezaId)(byte)(this.folderid_ - LiveCacheKLSE.saferange_), Ticker);
                        }
                        finally { proxy.Dispose(); }

                        if (list.Count > 0) list.RemoveAt(list.Count - 1);
                        list.Add(info);

                        this.datapool[key, dp] = list;
                        // The stored log is the one read or recomputed above; the newly appended
                        // bar is not checked for a split or merge.
                        this.datapool.AssignLog(key, pricelog);
                    }
                }
            }

            // Rescaling applies only to daily data, with isLogarithm on and a detected action. It
            // reads the pooled daily list and returns a new list, so pooled bars keep their
            // original prices.
            if (this.islogarithm_ && pricelog.PriceAction != PriceAction.None && dp == DataPeriod.dpDaily)
            {
                list = this.getLogarithm_(pricelog, dp, this.datapool[key, DataPeriod.dpDaily]);
            }

            return list;
        }

        /// <summary>
        /// Get data by CounterInfo object.
        /// </summary>
        /// <param name="info">CounterInfo object.</param>
        /// <param name="dp">Data period.</param>
        /// <returns>Data in list format.</returns>
        /// 
        public List<_HLOCInfo> GetData(CounterInfo info, DataPeriod dp)
        {
            return new List<_HLOCInfo>();
        }

        /// <summary>
        /// Get counter info by ticker code.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <returns>CounterInfo object.</returns>
        /// 
        public CounterInfo GetCounterInfo(string Ticker)
        {
            CounterInfo info = new CounterInfo();
            // Counter info is pooled under the same key as price data, so a ticker already loaded
            // by GetData is read from the pool here without a server call.
            string key = this.GetKey_(Ticker);
            if (!this.datapool.ContainsKey(key))
            {
                if (LocalConfig.isValidated)
                {
                    CounterLastPxy proxy = new CounterLastPxy(this.serverurl_);
                    try
                    {
                        // Fetches for KLSE directly, not for the egalmeza derived from folderid_.
                        info = proxy.GetCounterInfo(EgalmezaId.KLSE, Ticker);
                    }
                    finally { proxy.Dispose(); }

                    this.datapool[key] = info;
                }
            }
            else
            {
                info = this.datapool[key];
            }
            return info;
        }

        /// <summary>
        /// Get all tickers new and last data in list format.
        /// </summary>
        /// <param name="es">Egalmeza summary collection.</param>
        /// <returns>CounterInfo list.</returns>
        /// 
        public List<CounterInfo> Get(EgalmezaSummary[] es, int WeekHiLo)
        {
            CounterStatInfo[] list = new CounterStatInfo[0];

            // The user id is logged before the server call and the returned count after it.
            DebugSystem.Log(typeof(LiveCacheKLSE), "Get", "UserId: " + this.userid_.ToString(), EventType.Information);
            CounterLastPxy proxy = new CounterLastPxy(this.serverurl_);
            try
            {
                list = proxy.GetCounterStatInfo(EgalmezaId.KLSE, es, this.userid_);
            }
            finally { proxy.Dispose(); }
            DebugSystem.Log(typeof(LiveCacheKLSE), "Get", "DataCount: " + list.Length.ToString(), EventType.Information);

            List<CounterInfo> _list = new List<CounterInfo>();
            foreach (CounterStatInfo info in list)
            {
                // Each server record is copied field by field into a new CounterInfo, in the
                // server's order.
                _list.Add(new CounterInfo(info.Counter, info.Date, info.Open_val, info.High_val, info.Low_val, info.Last_val, info.Volume_val, info.Change_val, info.Open_int, info.WeekHi, info.WeekLo, info.PercOff_WeekHiLo));
            }

            return _list;
        }

        /// <summary>
        /// Import user data into cache.
        /// </summary>
        /// <param name="data">Raw data representation.</param>
        /// <returns>True, if valid.</returns>
        /// 
        public bool Import(List<ImportInfo> data, int WeekHiLoUser)
        {           
            return false;
        }

        public void InitImport()
        {
        }

        /// <summary>
        /// Writes import data into counter files.
        /// </summary>
        /// 
        public void Flush()
        {
        }

        /// <summary>
        /// For ticker that is scanned.
        /// </summary>
        /// <param name="Ticker">Counter code.</param>
        /// <param name="dp">Data period.</param>
        /// <param name="list">Data list.</param>
        /// <returns></returns>
        /// 
        public bool AddScan(string Ticker, DataPeriod dp, List<_HLOCInfo> list)
        {
            // Delegates to the base class, which returns false instead of throwing on a pool
            // error.
            return AddScan_(Ticker, dp, list);
        }
        
        /// <summary>
        /// For data that is scanned.
        /// </summary>
        /// <param name="Cntr_code">Counter code.</param>
        /// <param name="dp">Data period.</param>
        /// <returns></returns>
        /// 
        public List<_HLOCInfo> GetScan(string Cntr_code, DataPeriod dp)
        {
            List<_HLOCInfo> list = new List<_HLOCInfo>();

            string key = this.GetKey_(Cntr_code);
            // Uncached ticker: GetData fills the pool for this period, then the list is read back
            // from the pool.
            if (!this.datapool.ContainsKey(key))
            {
                if (LocalConfig.isValidated)
                {
                    // GetData's return value is not used, so any daily rescaling it applies does
                    // not reach this result.
                    this.GetData(Cntr_code, dp);
                    list = this.datapool[key, dp];
                    this.datapool[key, dp] = list;
                }
            }
            else
            {
                list = this.datapool[key, dp];
                // Cached daily data gets the same last-bar replacement as GetData, but the stored
                // log is not reassigned.
                if (dp == DataPeriod.dpDaily && LocalConfig.isValidated)
                {
                    _HLOCInfo info = new _HLOCInfo();

                    CounterLastPxy proxy = new CounterLastPxy(this.serverurl_);
                    try
                    {
                        info = proxy.GetLast((EgalmezaId)(byte)(this.folderid_ - LiveCacheKLSE.saferange_), Cntr_code);
                    }
                    finally { proxy.Dispose(); }

                    if (list.Count > 0) list.RemoveAt(list.Count - 1);
                    list.Add(info);
                    this.datapool[key, dp] = list;
                }
            }
            // The list is empty when the ticker was not cached and validation has not passed.
            return list;
        }
    }
}
