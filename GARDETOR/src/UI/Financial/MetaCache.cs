/*
 * Caches end-of-day price data for one data folder, read through a MetaHandler, along with a list
 * of per-ticker summaries that is saved to metastat.gid in that folder. The constructor stores the
 * user and folder settings and calls Refresh, which disposes the current handler and summaries and
 * opens a new handler on exchfolder_. Most reads, and UpdateEod, return empty results or false
 * while there is no handler. UpdateEod adds imported rows to the handler and can recompute the
 * change, week high/low and blackout for one ticker, merging the result into the summary list;
 * Flush and Delete write that list back. Dashboard, search and quote queries run
 * DashboardAsync.Get through delegate BeginInvoke, and the caller blocks until they finish.
 */
namespace GARDETOR.UI.Financial
{
    using GARDETOR.Data.Financial;
    using GARDETOR.Proxy.Financial;
    using GARDETOR.Proxy.Metabase;
    using GARDETOR.Systems;
    using GARDETOR.Systems.System32;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;

    [Serializable]
    public sealed class MetaCache : CacheBase, ICache, IDisposable
    {
        /// <summary>
        /// FolderId always returns this value. The FolderId argument passed to the constructor goes
        /// into folderid_ and does not change what FolderId reports.
        /// </summary>
        private const int _FolderId_ = -1;
        /// <summary>
        /// Price data reader. It is null until Refresh finds a non-empty exchfolder_, and Dispose
        /// sets it back to null, so most members check it before use.
        /// </summary>
        private MetaHandler mhandler_;
        /// <summary>
        /// Backing field for CounterStatInfoBinList. It is loaded from MetaGidFile on first access
        /// and released when that property is assigned.
        /// </summary>
        private CounterStatInfoBin cstatinfobin_;
        /// <summary>
        /// Name set through Egalmeza and returned as ExchFolderShortName. Favorites also uses it as
        /// the key for the watchlist setting.
        /// </summary>
        private string egalmeza_ = "";

        /// <summary>
        /// Refresh has to run after exchfolder_ is assigned, because it opens the handler on that
        /// folder. An empty dataFolder leaves the cache with no handler.
        /// </summary>
        public MetaCache(int UserId, UserType ut, int FolderId, string dataFolder) : base(dataFolder, false)
        {
            this.userid_ = UserId;
            this.ut_ = ut;
            this.folderid_ = FolderId;
            this.exchfolder_ = dataFolder;
            this.Refresh();
        }

        /// <summary>
        /// Releases the handler, empties the datapool of cached periods and, through the property
        /// setter, disposes the summary list so that the next access reloads it from disk. Refresh
        /// calls this before opening a new handler.
        /// </summary>
        public void Dispose()
        {
            if (this.mhandler_ != null)
            {
                this.mhandler_.Dispose();
                this.mhandler_ = null;
            }
            if (this.datapool != null)
            {
                this.datapool.Clear();
            }
            // The setter ignores the assigned value. It only disposes and clears the backing
            // field.
            this.CounterStatInfoBinList = null;
        }

        /// <summary>
        /// Merges the last row of data with the computed figures in calcInfo into the summary entry
        /// for that row's ticker, so data must not be empty. Status is set to "Reopen" when a
        /// stored entry had a positive blackout and the new blackout is 0. It is "[new]" for an
        /// unlisted ticker and empty otherwise.
        /// </summary>
        private void updateCounterInfoBin_(List<ImportInfo> data, CounterStatInfo calcInfo)
        {
            bool isListed = false;
            ImportInfo info = data[data.Count - 1];
            CounterStatInfo summary = null;
            if (this.CounterStatInfoBinList.ContainsKey(info.Counter))
            {
                isListed = true;
                summary = this.CounterStatInfoBinList[info.Counter];
                if ((summary.Blackout > 0) && (calcInfo.Blackout == 0))
                {
                    summary.Status = "Reopen";
                }
                else
                {
                    summary.Status = "";
                }
            }
            else
            {
                summary = new CounterStatInfo();
                summary.Status = "[new]";
            }
            DateTime date = info.Date;
            // Dates are compared as yyyyMMdd strings, so the time of day is ignored. A row for the
            // same or a later day overwrites the entry, an older row leaves it unchanged, and an
            // unlisted ticker is only added when this test passes.
            if (date.ToString("yyyyMMdd").CompareTo(summary.Date.ToString("yyyyMMdd")) >= 0)
            {
                string[] messages = new string[] { string.Format("[MetaCache]UpdateBinSummary, ticker {0}, close {1}, vol {2}, blackout {3}", new object[] { info.Counter, info.Close.ToString(), info.Volume, calcInfo.Blackout }) };
                this.verbose_(messages);
                summary.Date = info.Date;
                summary.Counter = info.Counter;
                summary.Open_val = info.Open;
                summary.High_val = info.High;
                summary.Low_val = info.Low;
                summary.Last_val = info.Close;
                summary.Volume_val = info.Volume;
                summary.Open_int = calcInfo.Open_int;
                summary.Change_val = calcInfo.Change_val;
                summary.Change_perc = calcInfo.Change_perc;
                summary.Blackout = calcInfo.Blackout;
                summary.WeekHi = calcInfo.WeekHi;
                summary.WeekLo = calcInfo.WeekLo;
                summary.CustomWeekHi = calcInfo.CustomWeekHi;
                summary.CustomWeekLo = calcInfo.CustomWeekLo;
                // A listed entry was changed through the reference taken from the list, so only a
                // new entry needs adding.
                if (!isListed)
                {
                    this.CounterStatInfoBinList.Add(summary);
                }
            }
        }

        /// <summary>
        /// Removes the ticker from the summary list, saves the list to metastat.gid and removes the
        /// ticker from the watchlist. It returns false when there is no handler or when any step
        /// throws; steps that finished before the failure stay done. No call is made on the handler
        /// here.
        /// </summary>
        public override bool Delete(string Ticker)
        {
            bool result = false;
            if (this.mhandler_ != null)
            {
                try
                {
                    this.CounterStatInfoBinList.Delete(Ticker);
                    this.CounterStatInfoBinList.Save(this.MetaGidFile);
                    new LWatchlist(this).Delete(Ticker);
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the ticker's daily data to ExportPath plus separator plus Ticker plus ".txt",
        /// creating the folder first if it is missing. The base exportTicker_ runs through the
        /// delegate's BeginInvoke, and the loop waits in 150 ms steps until it completes, so the
        /// caller blocks. Any exception gives false.
        /// </summary>
        public override bool Export(string Ticker, string Name, string ExportPath)
        {
            bool result = true;
            try
            {
                if (!Directory.Exists(ExportPath))
                {
                    Directory.CreateDirectory(ExportPath);
                }
                object[] args = new object[] { ExportPath, Path.DirectorySeparatorChar, Ticker, ".txt" };
                string filePath = StringEx.Add(args);
                List<_HLOCInfo> dataList = this.GetDataRaw(Ticker);
                CacheBase.ExportTickerDelegate method = new CacheBase.ExportTickerDelegate(this.exportTicker_);
                IAsyncResult asyncResult = method.BeginInvoke(Ticker, Name, filePath, dataList, null, null);
                while (!asyncResult.IsCompleted)
                {
                    asyncResult.AsyncWaitHandle.WaitOne(150);
                }
                if (asyncResult.IsCompleted)
                {
                    result = method.EndInvoke(asyncResult);
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Builds a quote from the handler's last row. It returns a default CounterInfo when there
        /// is no handler or the ticker is unknown. A known ticker with no rows gets only the folder
        /// id, ticker and description.
        /// </summary>
        public CounterInfo Get(string Ticker)
        {
            CounterInfo info = new CounterInfo();
            if (this.mhandler_ == null)
            {
                return info;
            }
            if (this.mhandler_.isExist(Ticker))
            {
                MetaItem item = this.mhandler_.SymbolInfo(Ticker);
                List<MetaTicker> list = this.mhandler_.SymbolData(Ticker);
                int index = list.Count - 1;
                // FolderId is always -1 here.
                info = new CounterInfo(this.FolderId, Ticker);
                info.Description = item.Name;
                if (index > -1)
                {
                    double close = list[index][TickerDataType.Close];
                    double change = 0.0;
                    double changePerc = 0.0;
                    if (list.Count > 1)
                    {
                        // The change is rounded to the app's price precision, and the percent is
                        // taken against the previous close. With a single row, both values stay 0.
                        change = Math.Round(close - list[index - 1][TickerDataType.Close], AppInfo.PriceDecimal);
                        changePerc = Math.Round((100.0 * change) / list[index - 1][TickerDataType.Close], 2);
                    }
                    info.Date = list[index].Date;
                    info.Open_val = list[index][TickerDataType.Open];
                    info.High_val = list[index][TickerDataType.High];
                    info.Low_val = list[index][TickerDataType.Low];
                    info.Last_val = close;
                    info.Volume_val = list[index][TickerDataType.Volume];
                    info.Change_val = change;
                    info.Change_perc = changePerc;
                    // Open interest is always set to 0 for this data.
                    info.Open_int = 0.0;
                }
            }
            return info;
        }

        /// <summary>
        /// Sends the watchlist tickers and the whole summary list to DashboardAsync.Get on a
        /// thread-pool thread and waits in 800 ms steps, so the caller blocks for the entire run.
        /// How es, WeekHiLo and ListLimit are applied is decided in DashboardAsync.
        /// </summary>
        public List<CounterStatInfo> Get(EgalmezaSummary[] es, int WeekHiLo, int ListLimit)
        {
            List<CounterStatInfo> list = new List<CounterStatInfo>();
            string[] tickers = this.Favorites;
            GetDelegate method = new GetDelegate(new DashboardAsync().Get);
            // If the summary list has not been loaded yet, this first access reads metastat.gid.
            IAsyncResult asyncResult = method.BeginInvoke(tickers, this.CounterStatInfoBinList.Data, es, WeekHiLo, ListLimit, null, null);
            while (!asyncResult.IsCompleted)
            {
                asyncResult.AsyncWaitHandle.WaitOne(800);
            }
            if (asyncResult.IsCompleted)
            {
                list = method.EndInvoke(asyncResult);
            }
            return list;
        }

        /// <summary>
        /// Same blocking pattern as the dashboard query. All search options are passed to
        /// DashboardAsync.Get unchanged, along with the full summary list.
        /// </summary>
        public List<CounterStatInfo> Get(string Search, bool isDescription, bool isExact, DashbFindOption FindOpt, int UserWeekHiLo)
        {
            List<CounterStatInfo> list = new List<CounterStatInfo>();
            GetSearchDelegate method = new GetSearchDelegate(new DashboardAsync().Get);
            IAsyncResult asyncResult = method.BeginInvoke(this.CounterStatInfoBinList.Data, Search, isDescription, isExact, FindOpt, UserWeekHiLo, null, null);
            while (!asyncResult.IsCompleted)
            {
                asyncResult.AsyncWaitHandle.WaitOne(800);
            }
            if (asyncResult.IsCompleted)
            {
                list = method.EndInvoke(asyncResult);
            }
            return list;
        }

        /// <summary>
        /// Same blocking pattern, running a quote lookup by initial over the full summary list.
        /// </summary>
        public List<CounterStatInfo> Get(string QuoteInitial, int UserWeekHiLo)
        {
            List<CounterStatInfo> list = new List<CounterStatInfo>();
            GetQuoteDelegate method = new GetQuoteDelegate(new DashboardAsync().Get);
            IAsyncResult asyncResult = method.BeginInvoke(this.CounterStatInfoBinList.Data, QuoteInitial, UserWeekHiLo, null, null);
            while (!asyncResult.IsCompleted)
            {
                asyncResult.AsyncWaitHandle.WaitOne(800);
            }
            if (asyncResult.IsCompleted)
            {
                list = method.EndInvoke(asyncResult);
            }
            return list;
        }

        /// <summary>
        /// Converts the handler's rows to _HLOCInfo, giving each row its close minus the previous
        /// close, rounded to 2 places. prevClose starts at 0, so the first row's change equals its
        /// own close: closes of 10.0 and then 10.5 give changes of 10.0 and 0.5. It returns an
        /// empty list when there is no handler or no rows.
        /// </summary>
        public List<_HLOCInfo> GetData(string Ticker, DataPeriod dp)
        {
            List<_HLOCInfo> list = new List<_HLOCInfo>();
            if (this.mhandler_ != null)
            {
                List<MetaTicker> symbolData = this.mhandler_.SymbolData(Ticker);
                if ((symbolData != null) && (symbolData.Count > 0))
                {
                    double change = 0.0;
                    double prevClose = 0.0;
                    foreach (MetaTicker ticker in symbolData)
                    {
                        change = Math.Round(ticker[TickerDataType.Close] - prevClose, 2);
                        list.Add(new _HLOCInfo(ticker.Date, ticker[TickerDataType.Open], ticker[TickerDataType.High], ticker[TickerDataType.Low], ticker[TickerDataType.Close], ticker[TickerDataType.Volume], change));
                        prevClose = ticker[TickerDataType.Close];
                    }
                    string key = this.GetKey_(Ticker);
                    // The datapool is filled only when the key is missing or the requested period
                    // is empty. Otherwise the entry already cached under this key is kept.
                    if (!this.datapool.ContainsKey(key) || (this.datapool[key, dp].Count == 0))
                    {
                        this.assignDataPool_(Ticker, key, dp, true, list);
                    }
                    // The result comes from the pool for period dp, not from the list just built,
                    // so an existing cached entry takes precedence.
                    list = this.datapool[key, dp];
                }
            }
            return list;
        }

        /// <summary>
        /// Only info.Counter is used for the lookup.
        /// </summary>
        public List<_HLOCInfo> GetData(CounterInfo info, DataPeriod dp)
        {
            return this.GetData(info.Counter, dp);
        }

        /// <summary>
        /// Raw data means the daily period from GetData; Export relies on this.
        /// </summary>
        public override List<_HLOCInfo> GetDataRaw(string Ticker)
        {
            return this.GetData(Ticker, DataPeriod.dpDaily);
        }

        /// <summary>
        /// Saves the summary list only if it has already been loaded, so an untouched list is never
        /// written. Errors are logged as warnings and not rethrown.
        /// </summary>
        public override void Flush()
        {
            try
            {
                if (this.cstatinfobin_ != null)
                {
                    this.CounterStatInfoBinList.Save(this.MetaGidFile);
                }
            }
            catch (Exception exception)
            {
                DebugSystem.Log(typeof(MetaCache), "Flush", string.Format("MetaCache.Flush error: {0}", exception.Message), EventType.Warning);
            }
        }

        /// <summary>
        /// Unlike most members, this does not check for a handler, so calling it while mhandler_ is
        /// null throws NullReferenceException.
        /// </summary>
        public override bool isExist(string Ticker)
        {
            return this.mhandler_.isExist(Ticker);
        }

        /// <summary>
        /// Tests whether the ticker has a summary entry. It does not check the "^" prefix that
        /// Indices uses.
        /// </summary>
        public bool isIndex(string Ticker)
        {
            return this.CounterStatInfoBinList.ContainsKey(Ticker);
        }

        /// <summary>
        /// Disposing first lets a changed exchfolder_, for example one set through Egalmeza, take
        /// effect. The summary list then reloads lazily from the new folder's metastat.gid.
        /// </summary>
        public override void Refresh()
        {
            this.Dispose();
            if (!string.IsNullOrEmpty(this.exchfolder_))
            {
                this.mhandler_ = new MetaHandler(this.exchfolder_);
            }
        }

        /// <summary>
        /// Reads the stored rows through SymbolData2, lets a DataPool derive the blackout and the
        /// standard and custom week high/low (using WeekHiLoUser), computes the change between the
        /// last two rows and merges the result. Nothing changes when the handler has no rows for
        /// the ticker.
        /// </summary>
        private void updateSummaryBin_(string ticker, List<ImportInfo> data, int WeekHiLoUser)
        {
            List<_HLOCInfo> weekData = this.mhandler_.SymbolData2(ticker);
            CounterStatInfo calcInfo = new CounterStatInfo(-1, ticker);
            if (weekData.Count > 0)
            {
                int count = weekData.Count;
                _HLOCInfo info = weekData[count - 1];
                DataPool pool = new DataPool();
                CounterStatInfo weekHiLo = pool.AssignWeekHiLo(pool.GetWeekData(weekData), WeekHiLoUser);
                calcInfo.Blackout = pool.Blackout;
                calcInfo.WeekHi = weekHiLo.WeekHi;
                calcInfo.WeekLo = weekHiLo.WeekLo;
                calcInfo.CustomWeekHi = weekHiLo.CustomWeekHi;
                calcInfo.CustomWeekLo = weekHiLo.CustomWeekLo;
                // Uses the last two weekly or daily rows. With a single row, the change is 0.
                // Example: closes
                // 10.0 then 10.5 give a change of 0.5 and 100 * 0.5 / 10.0 = 5 percent, taken
                // against the prior close.
                double change = (count > 1) ? Math.Round(info.Close - weekData[count - 2].Close, 3) : 0.0;
                calcInfo.Change_val = change;
                // When the change is zero the division is skipped. The percent is rounded to 3
                // places here, while Get rounds it to 2.
                calcInfo.Change_perc = (change == 0.0) ? 0.0 : Math.Round((100.0 * change) / weekData[count - 2].Close, 3);
                this.updateCounterInfoBin_(data, calcInfo);
            }
        }

        /// <summary>
        /// Adds every imported row to the handler, using the ticker as its name when Name is empty.
        /// It returns false when there is no handler, when data is empty, or when any add throws;
        /// rows added before a failure stay added. The summary takes its ticker from the first row
        /// and its prices from the last row.
        /// </summary>
        public override bool UpdateEod(List<ImportInfo> data, int WeekHiLoUser, bool isUpdateSummary)
        {
            bool result = true;
            if (this.mhandler_ == null)
            {
                return false;
            }
            if (data.Count == 0)
            {
                return false;
            }
            try
            {
                foreach (ImportInfo info in data)
                {
                    // Prices and volume are narrowed to float, so they keep only about seven
                    // significant digits.
                    this.mhandler_.Add(info.Counter, string.IsNullOrEmpty(info.Name) ? info.Counter : info.Name, new MetaTicker(info.Date, (float) info.Open, (float) info.High, (float) info.Low, (float) info.Close, (float) info.Volume));
                }
                if (this.mhandler_.isExist(data[0].Counter) && isUpdateSummary)
                {
                    this.updateSummaryBin_(data[0].Counter, data, WeekHiLoUser);
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns the last segment of exchfolder_, for example "eod" for a folder path ending in
        /// "data/eod". The FolderId argument is ignored, and an unset folder gives an empty string.
        /// </summary>
        public string GetFolderShortName(int FolderId)
        {
            if (!string.IsNullOrEmpty(this.exchfolder_))
            {
                return new DirectoryInfo(this.exchfolder_).Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Always reports -1. The setter discards the value it is given.
        /// </summary>
        public int FolderId
        {
            get
            {
                return _FolderId_;
            }
            set
            {
            }
        }

        /// <summary>
        /// Write-only. It changes exchfolder_ but leaves the open handler and summary list as they
        /// are until Refresh is called. A null value throws at ToLower.
        /// </summary>
        public string Egalmeza
        {
            set
            {
                this.egalmeza_ = value;
                // The comparison ignores case. Values matching neither id keep the previous
                // folder, although the egalmeza name is still stored.
                if (value.ToLower() == EgalmezaId.MetaEod.ToString().ToLower())
                {
                    this.exchfolder_ = Config.folder.MetaEodFolder;
                }
                else if (value.ToLower() == EgalmezaId.MetaEodForex.ToString().ToLower())
                {
                    this.exchfolder_ = Config.folder.MetaEodForexFolder;
                }
            }
        }

        /// <summary>
        /// Returns the Egalmeza name rather than a folder name, and it stays empty until Egalmeza
        /// is set.
        /// </summary>
        public override string ExchFolderShortName
        {
            get
            {
                return this.egalmeza_;
            }
        }

        /// <summary>
        /// Reads the settings on every call, with no caching.
        /// </summary>
        public override string[] Favorites
        {
            get
            {
                char[] separator = new char[] { ';' };
                // The watchlist for this egalmeza is stored as one semicolon-separated string. An
                // empty setting yields a single empty entry.
                return new AScanSettings().GetData(this.ExchFolderShortName, "Watchlist").Split(separator);
            }
        }

        /// <summary>
        /// Looks the ticker up in the summary list. What happens for a missing ticker depends on
        /// CounterStatInfoBin.
        /// </summary>
        public CounterStatInfo this[string Ticker]
        {
            get
            {
                return this.CounterStatInfoBinList[Ticker];
            }
        }

        /// <summary>
        /// The getter loads from MetaGidFile on first use, so the exchfolder_ in effect at that
        /// moment decides which file is read. The setter ignores its value and disposes the list.
        /// </summary>
        private CounterStatInfoBin CounterStatInfoBinList
        {
            get
            {
                if (this.cstatinfobin_ == null)
                {
                    this.cstatinfobin_ = this.getCounterStatInfoBin_(this.MetaGidFile);
                }
                return this.cstatinfobin_;
            }
            set
            {
                if (this.cstatinfobin_ != null)
                {
                    this.cstatinfobin_.Dispose();
                    this.cstatinfobin_ = null;
                }
            }
        }

        /// <summary>
        /// Lists the symbols whose first character is '^'. Each entry carries only folder id -1 and
        /// the symbol, and an empty symbol would throw at index 0.
        /// </summary>
        public List<CounterStatInfo> Indices
        {
            get
            {
                List<CounterStatInfo> list = new List<CounterStatInfo>();
                if (this.mhandler_ != null)
                {
                    List<SymbolStatInfo> symbolStats = this.mhandler_.SymbolStats;
                    foreach (SymbolStatInfo info in symbolStats)
                    {
                        char ch = info.Symbol[0];
                        if (ch.ToString().Equals("^"))
                        {
                            list.Add(new CounterStatInfo(this.FolderId, info.Symbol));
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Joins exchfolder_, the platform separator and "metastat.gid". With '/' as the separator,
        /// "data/eod" gives "data/eod/metastat.gid".
        /// </summary>
        private string MetaGidFile
        {
            get
            {
                object[] args = new object[] { this.exchfolder_, Path.DirectorySeparatorChar, "metastat.gid" };
                return StringEx.Add(args);
            }
        }

        /// <summary>
        /// One CounterInfo per symbol, holding only folder id -1 and the symbol, with no prices.
        /// </summary>
        public List<CounterInfo> Tickers
        {
            get
            {
                List<CounterInfo> list = new List<CounterInfo>();
                if (this.mhandler_ != null)
                {
                    List<SymbolStatInfo> symbolStats = this.mhandler_.SymbolStats;
                    foreach (SymbolStatInfo info in symbolStats)
                    {
                        list.Add(new CounterInfo(this.FolderId, info.Symbol));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// One row per symbol holding the symbol, its name and an empty third value, in the column
        /// layout built by newTickerTable_.
        /// </summary>
        public DataTable TickersTable
        {
            get
            {
                DataTable table = this.newTickerTable_();
                if (this.mhandler_ != null)
                {
                    List<SymbolStatInfo> symbolStats = this.mhandler_.SymbolStats;
                    foreach (SymbolStatInfo info in symbolStats)
                    {
                        table.Rows.Add(new object[] { info.Symbol, info.Name, string.Empty });
                    }
                }
                return table;
            }
        }

        /// <summary>
        /// These delegate signatures match the DashboardAsync.Get overloads, so each query can run
        /// through BeginInvoke and EndInvoke.
        /// </summary>
        private delegate List<CounterStatInfo> GetDelegate(string[] Tickers, List<CounterStatInfo> CounterList, EgalmezaSummary[] es, int UserWeekHiLo, int ListLimit);

        private delegate List<CounterStatInfo> GetQuoteDelegate(List<CounterStatInfo> CounterList, string QuoteInitial, int WeekHiLo);

        private delegate List<CounterStatInfo> GetSearchDelegate(List<CounterStatInfo> CounterList, string Search, bool isDescription, bool isExact, DashbFindOption FindOpt, int WeekHiLo);
    }
}
