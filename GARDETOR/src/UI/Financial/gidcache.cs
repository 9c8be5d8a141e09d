using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;

using GARDETOR.Data;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.Systems.Common;
using GARDETOR.Systems.System32;

namespace GARDETOR.UI.Financial
{
	#region GidCache
    /// <summary>
    /// Per-egalmeza cache of ticker .gid price files, the counterstat.gid summary bin and the fund
    /// profile list, all resolved against the current egalmeza folder.
    /// </summary>
    [Serializable]
    public sealed class GidCache : CacheBase, ICache, IGidCache, IDisposable
    {
		private delegate System.Collections.Generic.List<CounterStatInfo> GetDelegate(string[] Tickers, List<CounterStatInfo> CounterList, EgalmezaSummary[] es, int UserWeekHiLo, int MaxList);
		private delegate List<CounterStatInfo> GetSearchDelegate(List<CounterStatInfo> CounterList, string Search, bool isDescription, bool isExact, DashbFindOption FindOpt, int WeekHiLo);
		private delegate List<CounterStatInfo> GetQuoteDelegate(List<CounterStatInfo> CounterList, string QuoteInitial, int WeekHiLo);
		private delegate bool UpdateDelegate(List<ImportInfo> data, string TickerFolder, int WeekHiLoUser, out CounterStatInfo cinfo);

        #region DashboardInfoBin
        private CounterStatInfoBin
			cstatinfobin_ = null;

		/// <summary>
		/// Loaded lazily from counterstat.gid on first read. Assigning any value, null included,
		/// disposes the loaded bin so the next read reloads it from disk; the assigned value itself
		/// is discarded.
		/// </summary>
		private CounterStatInfoBin CounterStatInfoBinList
		{
			get
			{
				if(cstatinfobin_ == null)
				{
					cstatinfobin_ = getCounterStatInfoBin_(CounterStatInfoBinFile);

					// The import wizard (the component GidCache) writes its quotes to summary.xml:
					// a ticker there that is newer than its bin entry, or not in the bin, joins it.
					string summary = exchfolder_ + Path.DirectorySeparatorChar + "summary.xml";
					string xml = File.Exists(summary) ? FileEx.Read(summary) : string.Empty;
					if(ConfigHandler.isValid(xml))
					{
						foreach(CounterInfo info in new CounterInfoList(Config.general.UserEmail, xml).List)
						{
							CounterStatInfo stat = cstatinfobin_[info.Counter];
							if(stat == null) cstatinfobin_.Add(stat = new CounterStatInfo(folderid_, info.Counter));
							if(stat.Date <= info.Date)
							{
								// The text holds no custom-week values, so they are copied on their own.
								stat.ToProperties(info.Text);
								stat.CustomWeekHi = info.CustomWeekHi;
								stat.CustomWeekLo = info.CustomWeekLo;
							}
						}
					}
				}
				return cstatinfobin_;
			}
			set
			{
				if(cstatinfobin_ != null)
				{
					cstatinfobin_.Dispose();
					cstatinfobin_ = null;
				}
			}
		}

		private string
			CounterStatInfoBinFile
		{
			get
			{
				// The summary bin sits in the egalmeza folder, apart from the per-ticker .gid
				// files.
				string siPath = exchfolder_ + Path.DirectorySeparatorChar + "counterstat.gid";

				return siPath;
			}
		}
        #endregion

        #region Fund
        private Dictionary<string, CounterFundInfo>
			fundlist_ = null;

		/// <summary>
		/// Loads the downloaded Fund list of the egalmeza from its single xml file;
		/// </summary>
		public override Dictionary<string, CounterFundInfo>
			FundList
		{
			get
			{
				//
				// CAUTION: please remember to null fundlist to refresh its contents
				//
				if(fundlist_ == null)
				{
					// The dictionary is created before the file checks, so a missing or invalid
					// file leaves an empty list that stays cached until FundList is set to null.
					// Codes match in any case, so the lower-case ticker file names find them.
					fundlist_ = new Dictionary<string, CounterFundInfo>(StringComparer.OrdinalIgnoreCase);

					string 
						fpath = Config.folder.DataFolder + Path.DirectorySeparatorChar + AppInfo.Fund_DataFolder,
                        fname = fpath + Path.DirectorySeparatorChar + ExchFolderShortName.ToLower() + ".xml",
						data;

					CounterFundList
						list;

					if(File.Exists(fname))
					{
						data = FileEx.Read(fname);
						if(ConfigHandler.isValid(data))
						{
							list = new CounterFundList(Config.general.UserEmail, data);

							foreach(CounterFundInfo info in list.List)
							{
								// Sources are cleared and profiles cut to 65 characters plus
								// "...", so a 100-character profile is kept as 68 characters.
								info.Sources = string.Empty;
								if(info.Profile.Length > 65)
								{
									info.Profile = info.Profile.Substring(0, 65) + "...";
								}
								// The first entry for a code wins; later duplicates are dropped
								// instead of throwing on Add.
								if( ! fundlist_.ContainsKey(info.Cntr_code))
								{
									fundlist_.Add(info.Cntr_code, info);
								}
							} // foreach
						}
					}
				} // if
				return fundlist_;
			}
			set
			{
				fundlist_ = value;
			}
		}

		private string
			FundFile
		{
			get
			{
				// Unlike FundList, this path keeps the short name's case as it stands.
				return Config.folder.DataFolder + Path.DirectorySeparatorChar + AppInfo.Fund_DataFolder + Path.DirectorySeparatorChar + ExchFolderShortName + ".xml";
			}
		}

		public override CounterFundInfo 
			GetFund(string Ticker)
		{
			CounterFundInfo
				info = new CounterFundInfo();
			string
				fpath = FundFile,
				data;
			CounterFundList
				list;

			// A missing or invalid file yields an empty CounterFundInfo, never null.
			if( ! File.Exists(fpath)) return info;

			data = FileEx.Read(fpath);
			if(ConfigHandler.isValid(data))
			{
				list = new CounterFundList(Config.general.UserEmail, data);

				foreach(CounterFundInfo _info in list.List)
				{
					// Codes are compared case-insensitively; the first match wins. The whole file
					// is re-read on every call.
					if(_info.Cntr_code.ToLower() == Ticker.ToLower())
					{
						info = _info;
						break;
					}
				}
			}
			return info;
		}
        #endregion

        #region CONSTRUCTORS
        public GidCache(int UserId, UserType ut, int FolderId, string exchFolder) : base(exchFolder, true)
        {
            userid_ = UserId;
            ut_ = ut;
            folderid_ = FolderId;
            exchfolder_ = exchFolder;
            // Assigning null drops any summary bin, so the first read loads from this egalmeza
            // folder.
            CounterStatInfoBinList = null;
        }

        /// <summary>
        /// Constructor to create a temporary dashboard data to avoid
        /// login user's dashboard
        /// </summary>
        /// <param name="FolderId"></param>
        /// <param name="exchFolder"></param>
        public GidCache(int FolderId, string exchFolder) : base(exchFolder, true)
        {
            folderid_ = FolderId;
            exchfolder_ = exchFolder;
            // No user id or user type is set here.
            CounterStatInfoBinList = null;
        }
        #endregion

		#region PROPERTIES
		/// <summary>
		/// Checks the target Ticker file if exists
		/// </summary>
		/// <param name="Ticker"></param>
		/// <returns></returns>
		public override bool isExist(string Ticker)
        {
            return File.Exists(getFilename_(Ticker));
        }

        public override void Refresh()
        {
            // Re-assigning the same id reruns the setter, which reloads the summary bin, fund
            // list, egalmeza list and notes, but keeps the data pool.
            FolderId = folderid_;
        }

		public int FolderId
        {
            set
            {
                bool isfolderchg = (folderid_ != value);

                folderid_ = value;
				// The id is stored before the folder is resolved. An id that resolves to no folder
				// is then reset to 0.
				ExchFolder = GetExchFolder_(folderid_);

				folderid_ = string.IsNullOrEmpty(ExchFolder) ? 0 : folderid_;

				// The price pool is cleared only when the id really changes, so Refresh keeps the
				// loaded series.
				if(isfolderchg) datapool.Clear();

				CounterStatInfoBinList = null;
				FundList = null; // forced to retrieve Fund List, if exists
				EgalmezaList = null;
				Notes = new Notes(ExchFolder);
            }
			get
			{
				return folderid_;
			}
        }

		public string
			GetFolderShortName(int FolderId)
		{
			string
				path = GetExchFolder_(FolderId),
				exch = string.Empty;

			if( ! string.IsNullOrEmpty(path))
			{
				exch = new DirectoryInfo(path).Name;
			}

			return exch;
		}

		private string
			getFilename_(string Ticker)
		{
			// Ticker file names are always lower case, so lookups do not depend on the ticker's
			// case.
			return getTickerFolder_() + Path.DirectorySeparatorChar + Ticker.ToLower() + ".gid";
		}

		private string
			getFilename_(string Ticker, string ExchFolder)
		{
			return getTickerFolder_(ExchFolder) + Path.DirectorySeparatorChar + Ticker.ToLower() + ".gid";
		}

		protected string
			GetExchFolder_(int folderid)
		{
			string 
				exch = string.Empty,
				df = Config.folder.DataFolder;

			// -99 selects the offline egalmeza. This branch sets ExchFolder but returns an empty
			// string.
			if(folderid == _OFFLINE_FILE_) // special ID for offline user
			{
				ExchFolder = _OFFLINE_EXCH_SN_;
			}
			else if(Directory.Exists(df))
			{
				List<string>
					exchNamedlist = CacheFactory.NamedDirectories;

				// A negative id is not range-checked here. A listed directory that no longer
				// exists maps to an empty string.
				if(folderid < exchNamedlist.Count)
				{
					exch = exchNamedlist[folderid];
					exch = Directory.Exists(exch) ? exch : string.Empty;
				}
			}
			return exch;
		}

        #endregion

		#region METHODS
		/// <summary>
		/// Deletes target Ticker
		/// </summary>
		/// <param name="Ticker"></param>
		/// <returns></returns>
		public override bool 
			Delete(string Ticker)
		{
			bool
				isDeleted = false;

			try
			{
				// The summary entry is removed and saved before the file is touched, so it is gone
				// even when the file stays locked.
				CounterStatInfoBinList.Delete(Ticker);
				CounterStatInfoBinList.Save(CounterStatInfoBinFile);

				string
					fname = getFilename_(Ticker);

				// A file that is already missing counts as deleted. A file held open elsewhere is
				// left in place and reported as not deleted.
				if( ! File.Exists(fname))
				{
					isDeleted = true;
				}
				else if(FileEx.isExclusive(fname))
				{
					File.Delete(fname);
					isDeleted = true;
				}

				if(isDeleted)
				{
					// The watchlist entry is removed only once the file is gone.
					LWatchlist
						wl = new LWatchlist(this);

					wl.Delete(Ticker);
				}
			}
			catch(Exception _e)
			{
				// Errors are shown to the user and the method returns false instead of throwing.
				MessageBox.Show("Deletion of Ticker [" + Ticker + "] failed.\nState: " + _e.Message, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return isDeleted;
		}

		public bool
			isIndex(string Ticker)
		{
			if(CounterStatInfoBinList == null) return false;
			return CounterStatInfoBinList.ContainsKey(Ticker);
		}

		public CounterStatInfo
			this[string Ticker]
		{
			get
			{
				return CounterStatInfoBinList[Ticker];
			}
		}

        public List<CounterStatInfo>
            Indices
        {
            get
            {
                List<CounterStatInfo>
                    list = new List<CounterStatInfo>();

                List<CounterStatInfo>
                    _list = CounterStatInfoBinList.Data;

                foreach (CounterStatInfo info in _list)
                {
                    // Index tickers start with '^'. An empty counter string would throw here.
                    if (info.Counter[0] == '^')
                    {
                        list.Add(info);
                    }
                }
                return list;
            }
        }

        public List<CounterInfo>
			Tickers
		{
			get
			{
				List<CounterInfo>
					tickerlist = new List<CounterInfo>();

				if(Directory.Exists(getTickerFolder_()))
				{
					string[]
						files = Directory.GetFiles(getTickerFolder_(), "*.gid");

					Array.Sort(files);

					foreach(string f in files)
					{
						string
							ticker = new FileInfo(f).Name.Replace(".gid", string.Empty);

						tickerlist.Add(new CounterInfo(folderid_, ticker));
					}
				}
				return tickerlist;
			}
		}

		public DataTable
			TickersTable
		{
			get
			{
				DataTable
					table = newTickerTable_();

				if(Directory.Exists(getTickerFolder_()))
				{
					string[]
						files = Directory.GetFiles(getTickerFolder_(), "*.gid");

					Array.Sort(files);

					foreach(string f in files)
					{
						string
							ticker = new FileInfo(f).Name.Replace(".gid", string.Empty),
                            desc = "(unavailable)",
                            marketcategory = "(unavailable)";

                        // File names are lower case; the fund list matches codes in any case.
                        if (FundList.ContainsKey(ticker))
                        {
                            desc = FundList[ticker].Cntr_desc;
                            marketcategory = FundList[ticker].Market_cat;
                        }

						table.Rows.Add(ticker, desc, marketcategory);
					}
				}
				return table;
			}
		}

        /// <summary>
        /// Returns an array of string gotten from the AScanSetting whether favorites exist
        /// or not. It reloaded during each call.
        /// </summary>
        public override string[]
            Favorites
        {
            get
            {
				string
					csv = new AScanSettings().GetData(ExchFolderShortName, "Watchlist");

				// An empty setting still gives a single empty element, never an empty array.
				return csv.Split(';');
            }
        }

		public override bool
			Export(string Ticker, string Name, string ExportPath)
		{
			bool
				isSaved = false;
			try
			{
				if( ! Directory.Exists(ExportPath))
				{
					Directory.CreateDirectory(ExportPath);
				}

				string
					fname = ExportPath + Path.DirectorySeparatorChar + Ticker + ".txt";

				List<_HLOCInfo>
					data = GetDataRaw(Ticker);

				ExportTickerDelegate
					asyncfileMethod = new ExportTickerDelegate(this.exportTicker_);

				// The export runs on a pool thread, but this thread blocks until it finishes,
				// polling every 150 ms, so the caller always sees the final result.
				IAsyncResult
					res = asyncfileMethod.BeginInvoke(Ticker, Name, fname, data, null, null);

				while(!res.IsCompleted)  
				{
					// wait
					res.AsyncWaitHandle.WaitOne(150);
				}

				if(res.IsCompleted)
				{
					isSaved = asyncfileMethod.EndInvoke(res);
				}
			}
			catch
			{
				isSaved = false;
			}
			return isSaved;
		}

		public DataPool
			GetDataDirect(string Ticker, DataPeriod dp)
		{
			string
				key = GetKey_(Ticker);

			// This read bypasses the shared pool, so it does not replace cached series.
			DataPool
				dpool = get_(Ticker, dp, false); // cannot cache

			// assign its Log style from data pool
			PriceLogarithm
				_log = dpool.GetLog(key);

			if(islogarithm_ && _log.PriceAction != PriceAction.None)
			{
				// The log series is built from the Daily data of the pool just loaded.
				List<_HLOCInfo>
					list = getLogarithm_(_log, dp, dpool[key, DataPeriod.dpDaily]);
	
				// change to Log format
				dpool[key, dp] = list;
			}

			return dpool;
		}

		public override List<_HLOCInfo>
			GetDataRaw(string Ticker)
		{
			string
				key = GetKey_(Ticker);

			DataPool
				dpool = get_(Ticker, DataPeriod.dpDaily, false); // cannot cache

			// Takes the first series in the freshly loaded pool by index, not by key.
			return dpool[0, DataPeriod.dpDaily];
		}

		public DataPool 
			AssignData(string Ticker, DataPeriod dp, List<_HLOCInfo> source)
		{
			string
				key = GetKey_(Ticker);

			return assignDataPool_(Ticker, key, dp, true, source);
		}

		private DataPool get_(string Ticker, DataPeriod dp, bool isCache)
		{
			string
				key = GetKey_(Ticker);

			return get_(getFilename_(Ticker), Ticker, key, dp, isCache);
		}
        
		private DataPool 
			get_(string Filename, string Ticker, string UniqueId, DataPeriod dp, bool isCache)
		{
			DataPool
				datalist = new DataPool();

			CounterBin
				cinfo = new CounterBin();

			try
			{
				if( ! File.Exists(Filename))
				{
					// Because of this throw, callers get a UserException instead of an empty pool
					// for a missing file; the finally still disposes the bin.
					throw new UserException(string.Format("Invalid file specified: {0}", Filename));
				}

				cinfo = (CounterBin) cinfo.Load(Filename);
					
				datalist = assignDataPool_(Ticker, UniqueId, dp, isCache, cinfo.Data);
			}
			finally
			{
				cinfo.Dispose();
			}
			return datalist;
		}

		public List<_HLOCInfo> 
			GetData(string Ticker, DataPeriod dp)
		{
			List<_HLOCInfo>
				list = new List<_HLOCInfo>();
			PriceLogarithm
				_log = new PriceLogarithm();
			
			if( ! File.Exists(getFilename_(Ticker))) return list;

			//
			// Note: the same .gid memory shares the same pool
			// 
			string
				key = GetKey_(Ticker); 

			// On a first Daily request the file is loaded through the Monthly path and cached; the
			// Daily list is then taken from the returned pool.
			if( ! datapool.ContainsKey(key) && dp == DataPeriod.dpDaily)
			{
				// GetData using Monthly to make sure no empty Daily
				DataPool
					dpool = get_(Ticker, DataPeriod.dpMonthly, true);

				list = dpool[key, dp];

				// assign its Log style from data pool
				_log = dpool.GetLog(key);
			}
			else
			{
				//
				// original source is mined not using indicator
				//
				if( ! datapool.ContainsKey(key))
				{
					get_(Ticker, DataPeriod.dpWeekly, true); // stored in cache
				}
				list = datapool[key, dp];

				// An empty Weekly list forces a reload from the .gid file into the cache.
				if(list.Count == 0 && dp == DataPeriod.dpWeekly)
				{
					// in case no .wd file, can only get data from .gid
					get_(Ticker, DataPeriod.dpWeekly, true); // stored in cache
					list = datapool[key, dp];
				}

				// assign its Log style from datapool
				_log = datapool.GetLog(key);
			}

			// change to log, if required
			// is logarithm already specified in class?
			// is current log price the same as the raw daily format?
			// log price is not None?
			if(islogarithm_ && _log.PriceAction != PriceAction.None)
			{
				// The log series is always derived from the pool's Daily data, whatever period was
				// asked for.
				list = getLogarithm_(_log, dp, datapool[key, DataPeriod.dpDaily]);
			}

			return list;
		}

		public List<_HLOCInfo>
			GetData(CounterInfo info, DataPeriod dp)
		{
			string
				key = GetKey_(info.FolderId, info.Counter);
			string
				path = GetExchFolder_(info.FolderId);
			List<_HLOCInfo>
				list = new List<_HLOCInfo>();

			// A folder id that does not resolve gives an empty list instead of an error.
			if(string.IsNullOrEmpty(path)) return list;

			DataPool
				dpool = get_(getFilename_(info.Counter, path), info.Counter, info.UniqueId, dp, false);

			if(dpool.ContainsKey(key))
			{
				list = dpool[key, dp];
			}
			return list;
		}

		public CounterInfo
			Get(string Ticker)
		{
			string
				key = GetKey_(Ticker);

			if( ! datapool.ContainsKey(key))
			{
				// unable to get Ticker info with unique Id for cross user data
				GetData(Ticker, DataPeriod.dpDaily);
				// not logarithm

				// the correct UniqueId now returned
				return datapool[key];
			}
			else
			{
				return datapool[key];
			}
		}

		public List<CounterStatInfo>
			Get(EgalmezaSummary[] es, int WeekHiLo, int MaxList)
		{
			List<CounterStatInfo>
				results = new List<CounterStatInfo>();
			string[]
				fav = Favorites;
			DashboardAsync
                da = new DashboardAsync();

			GetDelegate
				delGetFav = new GetDelegate(da.Get);

			// The search runs on a pool thread over the summary list while this thread waits in
			// 500 ms steps, so the call is still synchronous.
			IAsyncResult
				res = delGetFav.BeginInvoke(fav, CounterStatInfoBinList.Data, es, WeekHiLo, MaxList, null, null);

            while (!res.IsCompleted)
            {
                // wait
                res.AsyncWaitHandle.WaitOne(500);
            }

            if (res.IsCompleted)
            {
                results = delGetFav.EndInvoke(res);
            }		
			return results;
		}

		public List<CounterStatInfo>
			Get(string Search, bool isDescription, bool isExact, DashbFindOption FindOpt, int UserWeekHiLo)
		{
			List<CounterStatInfo>
				results = new List<CounterStatInfo>();
			DashboardAsync
                da = new DashboardAsync();

			GetSearchDelegate
				delGetSearch = new GetSearchDelegate(da.Get);

			IAsyncResult
				res = delGetSearch.BeginInvoke(CounterStatInfoBinList.Data, Search, isDescription, isExact, FindOpt, UserWeekHiLo, null, null);

            while (!res.IsCompleted)
            {
                // wait
                res.AsyncWaitHandle.WaitOne(500);
            }

            if (res.IsCompleted)
			{
				results = delGetSearch.EndInvoke(res);
			}		
			return results;
		}

        public List<CounterStatInfo>
            Get(string QuoteInitial, int UserWeekHiLo)
        {
            List<CounterStatInfo>
                results = new List<CounterStatInfo>();
            DashboardAsync
                da = new DashboardAsync();

            GetQuoteDelegate
                del = new GetQuoteDelegate(da.Get);

            IAsyncResult
                res = del.BeginInvoke(CounterStatInfoBinList.Data, 
                                        QuoteInitial,
                                        UserWeekHiLo, null, null);

            while (!res.IsCompleted)
            {
                // wait
                res.AsyncWaitHandle.WaitOne(500);
            }

            if (res.IsCompleted)
            {
                results = del.EndInvoke(res);
            }
            return results;
        }

        /// <summary>
        /// Takes only profile data from the .xml - PROFILE IS NOT STORED IN THIS GID.
        /// 
        /// Only the profile in the big xml is used. No search is conducted at all.
        /// This is to copy profile in the xml to its respective bin in DASHBOARD.
        /// In normal operation no counter profile is stored in the bin from
        /// server except the default Stock_no.
        /// 
        /// Therefore we need to copy the counter profile to the bin from xml.
        /// In the process, no saving is done until this process is complete.
        /// 
        /// This is to avoid repeatedly loading and saving the same bin a
        /// thousand times during the process.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool
            UpdateProfile(List<CounterShortInfo> list)
        {
            try
            {
                bool
                    isfound;
                string
                    counter;

                CounterStatInfo
                    cdinfo;

                foreach (CounterShortInfo cinfo in list)
                {
                    isfound = false;

                    counter = cinfo.Counter.ToLower();

                    cdinfo = new CounterStatInfo();
                    // Keys are lower-cased for the lookup, but new entries keep the counter's
                    // original case.
                    if(CounterStatInfoBinList.ContainsKey(counter))
                    {
                        cdinfo = CounterStatInfoBinList[counter];
                        isfound = true;
                    }

                    // copy xml profile info into bin
                    if( ! string.IsNullOrEmpty(cinfo.Description))
                    {
                        // Empty fields in the xml never overwrite existing values.
                        cdinfo.Description = cinfo.Description;
                    }
                    if( ! string.IsNullOrEmpty(cinfo.Stock_no))
                    {
                        cdinfo.Stock_no = cinfo.Stock_no;
                    }
                    if (!string.IsNullOrEmpty(cinfo.Market_cat))
                    {
                        cdinfo.Market = cinfo.Market_cat;
                    }
                    if ( ! isfound)
                    {
                        cdinfo.Counter = cinfo.Counter;

                        CounterStatInfoBinList.Add(cdinfo);
                    }
                } // foreach
            } // try

            finally
            {
                // Saved once in finally, even when an item throws, so changes made before the
                // failure are kept.
                CounterStatInfoBinList.Save(CounterStatInfoBinFile);
            }
            return true;
        }

        public override bool
            UpdateEod(List<ImportInfo> data, int WeekHiLoUser, 
                        bool isUpdateSummary)
        {
			CounterStatInfo
				cinfo = null; // passed out parameter from Delegate UpdateDelegate

			bool
				success = true;

			DashboardAsync
                da = new DashboardAsync();

			UpdateDelegate
				delUpdate = new UpdateDelegate(da.Update);

			IAsyncResult
				res = delUpdate.BeginInvoke(data, 
											getTickerFolder_(),
											WeekHiLoUser,
											out cinfo, 
											null, null);

            while (!res.IsCompleted)
            {
                // wait
                res.AsyncWaitHandle.WaitOne(250);
            }

            if (res.IsCompleted)
            {
                // EndInvoke returns the out value calculated on the worker thread; the value
                // passed to BeginInvoke is not filled in.
                success = delUpdate.EndInvoke(out cinfo, res);
            }

			if(success)
			{
				// The summary is touched only on success, with at least one row, and when asked;
				// the bin is not saved here, see Flush.
				if(data.Count > 0)
				{
					if(isUpdateSummary)
					{
						updatecstatinfobin_(data, cinfo);
					}
				}
			}
			return success;
        }

        private void 
			updatecstatinfobin_(List<ImportInfo> data, CounterStatInfo calcInfo)
		{
			bool
				isfound = false;

			// Only the last imported row feeds the summary, so data must be in date order.
			ImportInfo
				idata = data[data.Count - 1];
				
			CounterStatInfo
				cinfo;
			
			if(CounterStatInfoBinList.ContainsKey(idata.Counter))
			{
				isfound = true;
				cinfo = CounterStatInfoBinList[idata.Counter];
				// A ticker whose blackout count drops to 0 is marked "Reopen"; any other update
				// clears the status.
				if(cinfo.Blackout > 0 && calcInfo.Blackout == 0)
				{
					cinfo.Status = "Reopen";
				}
				else
				{
					cinfo.Status = string.Empty;
				}
			}
			else // bin may not have info yet
			{
				cinfo = new CounterStatInfo();
				cinfo.Status = "[new]";
			}

			// only should overwrite with update data
			if(idata.Date.ToString("yyyyMMdd").CompareTo(cinfo.Date.ToString("yyyyMMdd")) >= 0)
			{
				verbose_(new string[] { string.Format("[GidCache]UpdateBinSummary, ticker {0}, close {1}, vol {2} blackout {3}", idata.Counter, idata.Close.ToString(), idata.Volume, calcInfo.Blackout) });

				cinfo.Date = idata.Date;
				cinfo.Counter = idata.Counter;
				
				cinfo.Open_val = idata.Open;
				cinfo.High_val = idata.High;
				cinfo.Low_val = idata.Low;
				cinfo.Last_val = idata.Close;
                cinfo.Volume_val = idata.Volume;

				cinfo.Open_int = calcInfo.Open_int;

				cinfo.Change_val = calcInfo.Change_val;
				cinfo.Change_perc = calcInfo.Change_perc;

				cinfo.Blackout = calcInfo.Blackout;
				cinfo.WeekHi = calcInfo.WeekHi;
				cinfo.WeekLo = calcInfo.WeekLo;
				cinfo.CustomWeekHi = calcInfo.CustomWeekHi;
				cinfo.CustomWeekLo = calcInfo.CustomWeekLo;
				
				if( ! isfound)
				{
					CounterStatInfoBinList.Add(cinfo);
				}
			}
		} // updatecstatinfobin_()

        public override void Flush()
        {
            try
            {
                // Saves only when the bin has been loaded, so Flush never loads it just to save
                // it. Errors are logged, not thrown.
                if (cstatinfobin_ != null)
                {
                    CounterStatInfoBinList.Save(CounterStatInfoBinFile);
                }
            }
            catch (Exception _e)
            {
				DebugSystem.Log(typeof(GidCache), "Flush", string.Format("GidCache.Flush error: {0}", _e.Message), EventType.Error);
            }
        }
		#endregion

		public override List<_HLOCInfo>
			GetScan(string Ticker, DataPeriod dp)
		{
			List<_HLOCInfo>
				list = new List<_HLOCInfo>();

			string 
				key = GetKey_(Ticker);

			// not loaded yet
			if( ! datapool.ContainsKey(key))
			{
				// GetData loads the ticker into the pool; the raw bars of the period are taken
				// from there, not GetData's log view, so later scans reuse them.
				GetData(Ticker, dp);
				list = datapool[key, dp];
				datapool[key, dp] = list;
				return list;
			}
			else // already loaded
			{
				return datapool[key, dp];
			}
		}
    } // clsGidCache
    #endregion

} // namespace Financial
