/*
 * Holds the shared plumbing that concrete price caches build on: sign-on and sign-off against the
 * local configuration, a cache of daily, weekly and monthly price bars keyed by ticker, and lazy
 * loading of the exchange list from an XML file. Price series flow through assignDataPool_, which
 * fills gaps, computes daily changes and detects the largest split or merge jump, then feeds the
 * shared week and month filters. Those two filters are instance state reset at the start of each
 * series pass, so WeekData_ and MonthData_ only reflect the most recent pass. Most public members
 * are virtual with inert defaults for subclasses to override.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using System.Windows.Forms;

using System.Data;
using System.Data.SqlClient;

using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.Common;
using GARDETOR.Systems.System32;

using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;

using System.Web;

using GARDETOR.Systems.Security;

namespace GARDETOR.UI.Financial {
    [Serializable]
    public class CacheBase {
        /// <summary>
        /// Reads the server URL from the static config and signs on before anything else; a Notes
        /// store for the folder is created only when isWithNotes is true, otherwise Notes stays
        /// null.
        /// </summary>
        public CacheBase(string ExchFolder, bool isWithNotes) {
            serverurl_ = config_.general.ServerUrl;
            signon_();

            if (isWithNotes) {
                this.Notes = new Notes(ExchFolder);
            }
        }

        /// <summary>
        /// Repeats the constructor's sign-on and URL read without touching Notes, so it can
        /// re-establish state on an existing instance.
        /// </summary>
        public void Init() {
            serverurl_ = config_.general.ServerUrl;
            signon_();
        }

        public void Dispose() {
            for (int i = datapool.Count - 1; i >= 0; i--) {
                datapool.Remove(i);
            }

            datapool = null;
        }

        public LocalConfig Config { get { return config_; } }

        /// <summary>
        /// Loads lazily: the file is read only while the dictionary is empty, so a missing or
        /// invalid file yields an empty result and the load is retried on the next access.
        /// </summary>
        public Dictionary<string, CustomEgalmezaInfo> EgalmezaList {
            get {
                if (exchlist_ == null || exchlist_.Count == 0) {
                    if (exchlist_ == null)
                        exchlist_ = new Dictionary<string, CustomEgalmezaInfo>();

                    // The path is built as DataFolder, then the fund data subfolder, then
                    // egalmeza.xml.
                    string directory = Config.folder.DataFolder + Path.DirectorySeparatorChar + AppInfo.Fund_DataFolder;
                    string filename = directory + Path.DirectorySeparatorChar + "egalmeza.xml";

                    if (File.Exists(filename)) {
                        string xml = FileEx.Read(filename);

                        if (ConfigHandler.isValid(xml)) {
                            RfEgalmezaList list = new RfEgalmezaList(Config.general.UserEmail, xml);
                            
                            foreach (CustomEgalmezaInfo info in list.List) {
                                // Keys are lowercased so GetExchId can match case-insensitively;
                                // Dictionary.Add throws if two entries share an ExCode that
                                // differs only by case.
                                exchlist_.Add(info.ExCode.ToLower(), info);
                            }
                        }
                    }
                }

                return exchlist_;
            }

            set {
                exchlist_ = value;
            }
        }

        /// <summary>
        /// Encrypts a fixed sign-on marker and hands the cipher to LocalConfig.Validate; signoff_
        /// does the same with a different marker.
        /// </summary>
        protected void signon_() {
            Encryption64 encrytion = new Encryption64();
            string cipher = encrytion.Encrypt("_connect_ok$_", "ENCRYPTION_KEY_PLACEHOLDER");
            LocalConfig.Validate(cipher);
        }

        protected void signoff_() {
            Encryption64 encrytion = new Encryption64();
            string cipher = encrytion.Encrypt("_disconnect_ok$_", "ENCRYPTION_KEY_PLACEHOLDER");
            LocalConfig.Validate(cipher);
        }

        //key == folderid_ + "." + Ticker
        protected string GetKey_(string Ticker) {
            return folderid_ + "." + Ticker;
        }

        /// <summary>
        /// Same key shape as the overload above but with an explicit folder, e.g. folder 3 and
        /// ticker "ABC" give "3.ABC".
        /// </summary>
        protected string GetKey_(int FolderId, string Ticker) {
            return FolderId + "." + Ticker;
        }

        /// <summary>
        /// Stores the list under the current folder's key and the given period; any exception is
        /// written to the console and reported as false rather than thrown.
        /// </summary>
        protected bool AddScan_(string Ticker, DataPeriod dp, List<_HLOCInfo> list) {
            bool bOk = true;
            try {
                string key = GetKey_(Ticker);
                datapool[key, dp] = list;
            } catch (Exception exp) {
                Console.WriteLine(exp.Message.ToString());
                bOk = false;
            }

            return bOk;
        }

        /// <summary>
        /// Must run before addDataFilter_, since both filters start null; it disposes the previous
        /// filters so each series pass starts from an empty week and month aggregation.
        /// </summary>
        protected void resetDataFilter_() {
            if (weekf != null)
                weekf.Dispose();

            if (monthf != null)
                monthf.Dispose();

            weekf = new DataFilter(DataFilterPeriod.dfWeek);
            monthf = new DataFilter(DataFilterPeriod.dfMonth);
        }

        /// <summary>
        /// Every bar goes to both filters, so month data is always built alongside week data even
        /// when only one is read.
        /// </summary>
        protected void addDataFilter_(_HLOCInfo info) {
            weekf.Add(info);
            monthf.Add(info);
        }

        protected List<_HLOCInfo> WeekData_ { get { return weekf.Data; } }
        protected List<_HLOCInfo> MonthData_ { get { return monthf.Data; } }

        /// <summary>
        /// check for 10:1, 20:1; 1:10; 5:1, 10:1 split\merge; "previous" parameter is not nul.
        /// remark: "split" is refered to multiply, while "merge" is referred to divide.
        /// </summary>
        protected PriceLogarithm getLogarithm_(PriceLogarithm pricelog, _HLOCInfo current, _HLOCInfo previous) {
            // A zero close on either side would make the ratio undefined, so the earlier result is
            // passed through unchanged.
            if (current.Close == 0 || previous.Close == 0)
                return pricelog;

            PriceLogarithm log = new PriceLogarithm();

            // A falling close is treated as a split and a rising one as a merge; the ratio is
            // always the larger close over the smaller, so it is at least 1.
            bool isSplit = previous.Close > current.Close;
            decimal temp = isSplit ? Convert.ToDecimal(previous.Close / current.Close) : Convert.ToDecimal(current.Close / previous.Close);

            // The threshold is 1.99, so only jumps of about double or more count, and only when
            // larger than the ratio already found; thus the biggest jump in the series wins.
            // Example: previous 100, current 10 gives 10, recorded as a Split with ratio 10 dated
            // at the current bar.
            if (temp > new Decimal(199, 0, 0, false, 2) && (decimal)pricelog.PriceRatio < temp) {
                log.PriceAction = isSplit ? PriceAction.Split : PriceAction.Merge;
                log.PriceDate = current.Date;
                // Rounded to the nearest whole number, so 2.4 is stored as 2.
                log.PriceRatio = (int)Math.Round(temp, 0);
            } else {
                log = pricelog;
            }

            return log;
        }

        /// <summary>
        /// calculate logarithm of one data sources.
        /// "current value" is "current price"; "previous value" is "previous price".
        /// the point is the boundary of "previous value" to "current value".
        /// </summary>
        protected List<_HLOCInfo> getLogarithm_(PriceLogarithm logarithm, DataPeriod dp, List<_HLOCInfo> daylist) {
            // With no detected jump the caller's list is returned as is, not a copy, and the
            // filters are not reset.
            if (logarithm.PriceAction == PriceAction.None) {
                return daylist;
            }

            List<_HLOCInfo> list = new List<_HLOCInfo>();

            //data filter.
            resetDataFilter_();

            foreach (_HLOCInfo day in daylist) {
                // Bars on or after the jump date are copied unchanged; only earlier bars are
                // rescaled to the new price level.
                if (day.Date >= logarithm.PriceDate) {
                    _HLOCInfo info = new _HLOCInfo(day);

                    list.Add(info);
                    addDataFilter_(info);
                } else {
                    int decimals = AppInfo.PriceDecimal;
                    int pr = logarithm.PriceRatio;
                    // Split: earlier prices are divided and volume multiplied by the ratio. With
                    // ratio 10 a close of 100 becomes 10 and a volume of 500 becomes 5000.
                    if (logarithm.PriceAction == PriceAction.Split) {
                        _HLOCInfo info = new _HLOCInfo();
                        info.Date = day.Date;
                        info.Open = Math.Round(day.Open / pr, decimals);
                        info.High = Math.Round(day.High / pr, decimals);
                        info.Low = Math.Round(day.Low / pr, decimals);
                        info.Close = Math.Round(day.Close / pr, decimals);
                        info.Volume = day.Volume * pr;
                        info.Open_int = day.Open_int;

                        list.Add(info);
                        addDataFilter_(info);
                    } else {
                        _HLOCInfo info = new _HLOCInfo();
                        info.Date = day.Date;
                        info.Open = Math.Round(day.Open * pr, decimals);
                        info.High = Math.Round(day.High * pr, decimals);
                        info.Low = Math.Round(day.Low * pr, decimals);
                        info.Close = Math.Round(day.Close * pr, decimals);
                        info.Volume = Math.Round((day.Volume / pr), 0);
                        info.Open_int = day.Open_int;

                        list.Add(info);
                        addDataFilter_(info);
                    }
                }
            }

            // Weekly and monthly results come from the filters fed in the loop above, so they
            // reflect the rescaled bars.
            if (dp == DataPeriod.dpDaily) return list;
            if (dp == DataPeriod.dpWeekly) return WeekData_;

            return MonthData_;
        }

        /// <summary>
        /// Returns an empty table with three string columns for ticker listings.
        /// </summary>
        protected DataTable newTickerTable_() {
            DataTable table = new DataTable();
            table.Columns.Add("cntr_code", typeof (string));
            table.Columns.Add("desc", typeof (string));
            table.Columns.Add("category", typeof (string));

            return table;
        }

        /// <summary>
        /// The virtual members from here on return inert defaults (false, zero, now, empty) until a
        /// subclass overrides them.
        /// </summary>
        public virtual bool isOnline { get { return false; } }

        public virtual bool Logoff(ConnectType ct) {
            signoff_();
            return true;
        }

        public virtual bool isExist(string Ticker) {
            return false;
        }

        public bool isLogarithm { get { return islogarithm_; } set { islogarithm_ = value; } }
        public virtual int Max_day_load { get { return 0; } }
        public virtual DateTime DateTime { get { return DateTime.Now; } }
        public virtual DateTime Lastupdate { get { return DateTime.Now; } }

        public string ExchFolder { get { return exchfolder_; } set { exchfolder_ = value; } }

        public virtual void Refresh() {
        }

        /// <summary>
        /// The offline marker is returned as is; otherwise a missing or nonexistent folder gives an
        /// empty string, and an existing one gives its last path segment.
        /// </summary>
        public virtual string ExchFolderShortName {
            get {
                if (exchfolder_ == _OFFLINE_EXCH_SN_)
                    return _OFFLINE_EXCH_SN_;

                if (String.IsNullOrEmpty(exchfolder_))
                    return String.Empty;

                if (!Directory.Exists(exchfolder_))
                    return String.Empty;

                return new DirectoryInfo(exchfolder_).Name;
            }
        }

        public INotes Notes { get { return notes_; } set { notes_ = value; } }

        public virtual bool Delete(string Ticker) { return false; }

        /// <summary>
        /// Matches the signature of exportTicker_, so that method can be passed where this delegate
        /// is expected.
        /// </summary>
        protected delegate bool ExportTickerDelegate(string Ticker, string Name, string Filename, List<_HLOCInfo> list);

        ///
        /// Protected
        /// 
        protected CounterStatInfoBin getCounterStatInfoBin_(string file) {
            // A fresh empty object is returned whenever the file is absent or fails to load; load
            // errors are logged, not thrown.
            CounterStatInfoBin counter_stat = new CounterStatInfoBin();

            try {
                if (File.Exists(file))
                    counter_stat = (CounterStatInfoBin)counter_stat.Load(file);
            } catch (Exception exp) {
                DebugSystem.Log(typeof(GidCache), "getCounterStatInfoBin_", string.Format("[Deserialize]CounterStatInfoBin error: {0}", exp.Message), EventType.EventLog);
            }

            return counter_stat;
        }

        /// <summary>
        /// Builds a DataPool for one id from raw daily bars, returning it and, when isCache is
        /// true, also copying it into the shared datapool.
        /// </summary>
        protected DataPool assignDataPool_(string Ticker, string uniqueid, DataPeriod dp, bool isCache, List<_HLOCInfo> source) {
            DataPool dp_temp = new DataPool();
            PriceLogarithm pricelog = new PriceLogarithm();
            List<_HLOCInfo> temp = new List<_HLOCInfo>();

            try {
                // Resets the shared filters so the week and month data stored below come only from
                // this series.
                resetDataFilter_();
                int len = source.Count;

                if (len > 0) {

                    int start = 0;
                    // Evaluation users keep only the newest bars: with 500 bars and a limit of
                    // 250, start is 250 and bars 250 to 499 are processed.
                    if (ut_ == UserType.EvalUser && len > Config.prop.FreeDailyTicker) {
                        start = len - Config.prop.FreeDailyTicker;
                    }

                    _HLOCInfo copy = null;
                    //datafilter start index change due to app restriction!!!!!
                    for (int i = start; i < len; i++) {
                        _HLOCInfo info = new _HLOCInfo(source[i]);
                        // Gap filling needs the last bar with a positive close, so nothing is
                        // filled before the first such bar.
                        if (copy != null && copy.Close > 0) {
                            // A bar with zero open and close becomes a flat bar at the last good
                            // close with zero volume and open interest.
                            if (info.Open == 0 && info.Close == 0) {
                                info = new _HLOCInfo(info.Date, copy.Close, copy.Close, copy.Close, copy.Close, 0, 0);
                            } else if (info.Open >= 0 && info.Close == 0) {
                                info = new _HLOCInfo(info.Date, info.Open, info.Open, info.Open, info.Open, 0, 0);
                            }
                        }

                        // Change is measured against the raw previous source bar, not the
                        // gap-filled one; e.g. 50 to 55 gives a change of 5 and 10 percent, and a
                        // zero previous close gives 0 percent.
                        if (i > start) {
                            double dChange = info.Close - source[i - 1].Close;
                            double dChangePerc = source[i - 1].Close == 0 ? 0 : Math.Round(100 * dChange / source[i - 1].Close, 2);
                            info.Change = dChange;
                            info.Change_perc = dChangePerc;

                            pricelog = getLogarithm_(pricelog, info, source[i - 1]);
                        }

                        temp.Add(info);
                        // Daily-only requests skip the filters, so the week data stored below
                        // contains no bars from this call.
                        if (dp == DataPeriod.dpWeekly || dp == DataPeriod.dpMonthly) {
                            addDataFilter_(info);
                        }

                        if (info.Close > 0) {
                            copy = info;
                        }
                    }
                }
            } finally {
                // Runs in finally so whatever was built before an exception is still stored and
                // returned.
                dp_temp[uniqueid, DataPeriod.dpDaily] = temp;
                dp_temp[uniqueid, DataPeriod.dpWeekly] = WeekData_;
                dp_temp.AssignLog(uniqueid, pricelog);
                dp_temp.AssignWeekHiLo(uniqueid, Config.chart.WeekHiLoUser);

                // Monthly data is only stored for monthly requests, while weekly is always stored.
                if (dp == DataPeriod.dpMonthly) {
                    dp_temp[uniqueid, DataPeriod.dpMonthly] = MonthData_;
                }

                //add to offinestore or cache...
                if (isCache) {
                    // The cache copy skips weekly and monthly lists that were not requested, so
                    // earlier cached ones for those periods are left as they were.
                    datapool[uniqueid] = dp_temp[uniqueid];
                    datapool.AssignLog(uniqueid, pricelog);
                    datapool[uniqueid, DataPeriod.dpDaily] = dp_temp[uniqueid, DataPeriod.dpDaily];
                    if (dp == DataPeriod.dpWeekly || dp == DataPeriod.dpMonthly) {
                        datapool[uniqueid, DataPeriod.dpWeekly] = dp_temp[uniqueid, DataPeriod.dpWeekly];
                    }
                    if (dp == DataPeriod.dpMonthly) {
                        datapool[uniqueid, DataPeriod.dpMonthly] = dp_temp[uniqueid, DataPeriod.dpMonthly];
                    }
                }
            }

            return dp_temp;
        }

        /// <summary>
        /// Appends the tickers subfolder to the current exchange folder; the overload below does
        /// the same for a given folder.
        /// </summary>
        protected string getTickerFolder_() {
            return exchfolder_ + Path.DirectorySeparatorChar + "tickers";
        }

        protected string getTickerFolder_(string ExchFolder) {
            return ExchFolder + Path.DirectorySeparatorChar + "tickers";
        }

        /// <summary>
        /// Same fallback as getCounterStatInfoBin_: an empty object on a missing file or a failed
        /// load.
        /// </summary>
        protected CounterShortInfoBin getCounterShortInfoBin_(string file) {
            CounterShortInfoBin counter_short = new CounterShortInfoBin();

            try {
                if (File.Exists(file))
                    counter_short = (CounterShortInfoBin)counter_short.Load(file);
            } catch (Exception exp) {
                DebugSystem.Log(typeof(GidCache), "getCounterShortInfoBin_", string.Format("[Deserialize]CounterShortInfoBin error: {0}", exp.Message), EventType.EventLog);
            }

            return counter_short;
        }

        public virtual ArrayList GetFilters() { return new ArrayList(); }

        protected string serverurl_ = String.Empty;
        protected bool islogarithm_ = false;
        private DataFilter weekf = null;
        private DataFilter monthf = null;
        private Dictionary<string, CustomEgalmezaInfo> exchlist_ = new Dictionary<string, CustomEgalmezaInfo>();

        protected int userid_ = 0;
        protected UserType ut_ = UserType.NormalUser;
        protected int folderid_ = 0;
        protected DataPool datapool = new DataPool();
        /// <summary>
        /// Defaults to the configured data folder, or the working directory when that setting is
        /// empty.
        /// </summary>
        protected string exchfolder_ = String.IsNullOrEmpty(config_.folder.DataFolder) ? Directory.GetCurrentDirectory() : config_.folder.DataFolder;
        private INotes notes_ = null;

        public virtual Dictionary<string, CounterFundInfo> FundList { get { return null; } set { } }
        /// <summary>
        /// Trims and lowercases to match the keys built in EgalmezaList; an unknown name gives -1.
        /// </summary>
        public int GetExchId(string Egalmeza) {
            string exch = Egalmeza.Trim().ToLower();
            int id = -1;
            if (EgalmezaList.ContainsKey(exch)) {
                id = EgalmezaList[exch].Id;
            }
            return id;
        }
        public virtual CounterFundInfo GetFund(string Ticker) { return null; }
        public virtual string[] Favorites { get { return new string[0]; } }
        public virtual bool Export(string Ticker, string Name, string ExportPath) { return false; }

        /// <summary>
        /// Writes a CSV-style file: a header of ticker, name and the bar's title, then one line per
        /// bar prefixed with ticker and name.
        /// </summary>
        protected virtual bool exportTicker_(string Ticker, string Name, string Filename, List<_HLOCInfo> list) {
            StreamWriter sw = null;
            bool bOk = true;

            try {
                sw = new StreamWriter(Filename);
                sw.WriteLine("<ticker>,<name>," + new _HLOCInfo().Title);

                foreach (_HLOCInfo hlc in list) {
                    sw.WriteLine(string.Format("{0},{1},{2}", Ticker, Name, hlc.Text));
                }
            } catch {
                // Any write failure is swallowed and reported only through the false result.
                bOk = false;
            } finally {
                // The writer is null when opening the file failed, so flushing and closing happen
                // only for a writer that was created.
                if (sw != null) {
                    sw.Flush();
                    sw.Close();
                    sw = null;
                }
            }

            return bOk;
        }
        /// <summary>
        /// no logarithm calculation.
        /// </summary>
        public virtual List<_HLOCInfo> GetDataRaw(string Ticker) { return new List<_HLOCInfo>(); }
        public virtual void Flush() { }
        public virtual bool UpdateEod(List<ImportInfo> data, int WeekHiLoUser, bool isUpdateSummary) { return false; }
        /// <summary>
        /// The default stores the list through AddScan_, while GetScan's default returns an empty
        /// list and does not read it back.
        /// </summary>
        public virtual bool AddScan(string Ticker, DataPeriod dp, List<_HLOCInfo> list) { return AddScan_(Ticker, dp, list); }
        public virtual List<_HLOCInfo> GetScan(string Ticker, DataPeriod dp) { return new List<_HLOCInfo>(); }

        public const int _OFFLINE_FILE_ = -99;
        /// <summary>
        /// Compared against exchfolder_ in ExchFolderShortName, which returns it unchanged.
        /// </summary>
        public const string _OFFLINE_EXCH_SN_ = "file";

        /// <summary>
        /// Shared by all instances and initialised before any instance field, which lets the
        /// exchfolder_ initializer read it.
        /// </summary>
        private static LocalConfig config_ = new LocalConfig();

        /// <summary>
        /// Messages are joined with no separator and logged as a System event under this type.
        /// </summary>
        protected void verbose_(params string[] messages) {
            DebugSystem.Log(
                typeof(CacheBase),
                "verbose_",
                String.Concat(messages),
                EventType.System
                );
        }
    }
}
