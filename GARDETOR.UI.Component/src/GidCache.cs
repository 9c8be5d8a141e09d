#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Windows.Forms;
using GARDETOR.Controls;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.Systems.Common;

#endregion


namespace GARDETOR.UI.Component
{
	/// <summary>
	/// The GidCache defines a Cache operation over the GARDETOR proprietary GID format.
	/// </summary>
	[Serializable]
	public sealed class GidCache : CacheBase, ICache
	{

		#region Methods :=:

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="UserId"></param>
		/// <param name="ut"></param>
		/// <param name="FolderId"></param>
		/// <param name="exchFolder"></param>
		public GidCache(int UserId, UserType ut, int FolderId, string exchFolder) :
		base(exchFolder)
		{
			userid_ = UserId;
			ut_ = ut;
			folderid_ = FolderId;
			exchfolder_ = exchFolder;
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="FolderId"></param>
		/// <param name="exchFolder"></param>
		public GidCache(int FolderId, string exchFolder) :
		base(exchFolder)
		{
			folderid_ = FolderId;
			exchfolder_ = exchFolder;
		}

		#endregion


		#region Properties :=:

		/// <summary>
		/// This indicates if the cache is operating Online/Offline
		/// </summary>
		public bool isOnline
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// This indicates if the ticker is the very first one to be loaded - that is, its data stream is not populated.
		/// </summary>
		/// <param name="Ticker"></param>
		/// <returns></returns>
		public bool isNewTicker(string Ticker)
		{
			bool b = false;
			// The 2048-byte check is a cheap filter so large histories are never loaded just to
			// count bars.
			if (isExist(Ticker) && new FileInfo(getFilename_(Ticker)).Length <= 2048)
			{
					var dh = get_(Ticker, DataPeriod.dpDaily, false);
					// New means at most Config.chart.TickerNewPeriod daily bars; loaded without
					// caching so the check leaves the pool untouched.
					if (dh[0, DataPeriod.dpDaily].Count <= Config.chart.TickerNewPeriod)
						b = true;
			}
			return b;
		}

		
		public bool isExist(string Ticker)
		{
			return File.Exists(getFilename_(Ticker));
		}
		
		private string getFilename_(string Ticker)
		{
			// Tickers are lower-cased so lookups match files regardless of the caller's casing.
			return StringEx.Add(getTickerFolder_(), Path.DirectorySeparatorChar, Ticker.ToLower(), ".gid");
		}
		
		private string getFilename_(string Ticker, string ExchFolder)
		{
			return StringEx.Add(getTickerFolder_(ExchFolder), Path.DirectorySeparatorChar, Ticker.ToLower(), ".gid");
		}


		/// <summary>
		/// The specific Egalmeza Folder location, via fully qualifying full path name is being set.
		/// </summary>
		/// If the Value is invalid, or does not exist anymore, the action will be ignored.
		/// This specific Egalmeza Folder becomes the active repository for this caching engine until it is changed.
		public string ExchFolder
		{
			get
			{
				return exchfolder_;
			}
			set
			{
				exchfolder_ = value;
			}
		}


		/// <summary>
		/// Retrieves the Egalmeza Folder name.
		/// </summary>
		public string ExchFolderShortName
		{
			get
			{
				// The offline marker is returned as-is because it is not a real directory.
				if (exchfolder_ == _OFFLINE_EXCH_SN_) return _OFFLINE_EXCH_SN_;
				else if (!Directory.Exists(exchfolder_)) return String.Empty;
				else return new DirectoryInfo(exchfolder_).Name;
			}
		}

		
		/// <summary>
		/// 0(Zero) - default to maximum days (per Config.cs:prop.LoadingHouseKeep).
		/// </summary>
		public int Max_day_load
		{
			get
			{
				return 0;
			}
		}

		
		/// <summary>
		/// Current Date-Time timing.
		/// </summary>
		public DateTime DateTime
		{
			get
			{
				return DateTime.Now;
			}
		}


		/// <summary>
		/// The last updated date-time - usually recorded by the file Last-updated Date-time.
		/// </summary>
		public DateTime Lastupdate
		{
			get
			{
				return DateTime.Now;
			}
		}


		/// <summary>
		/// The folder id associated with user based upon the plaintext of items in the CMS egalmezas table.
		/// </summary>
		public int FolderId
		{
			get
			{
				return folderid_;
			}
			set
			{
				// Recorded before assignment so the data pool is cleared only when the folder
				// actually changes.
				bool b = folderid_ != value;
				folderid_ = value;

				ExchFolder = GetExchFolder_(folderid_);				// Internal reference location for this user.
				// An unresolvable folder falls back to id 0 while ExchFolder stays empty.
				folderid_ = String.IsNullOrEmpty(ExchFolder) ? 0 : folderid_;

				if (b)
					datapool.Clear();

				// Per-folder lists are nulled so their lazy getters reload from the new folder.
				SummaryList = null;
				FundList = null;
				EgalmezaList = null;

				this.Notes = new Notes(ExchFolder);
			}
		}


		/// <summary>
		/// The ShortName based upon the passed in FolderId.
		/// </summary>
		/// <param name="FolderId"></param>
		/// <returns></returns>
		public string GetFolderShortName(int FolderId)
		{
			string RetVal = GetExchFolder_(FolderId);
			if (!String.IsNullOrEmpty(RetVal)) RetVal = new DirectoryInfo(RetVal).Name;
			return RetVal;
		}


		/// <summary>
		/// The egalmeza folder for the given FolderId, or an empty string if none exists.
		/// </summary>
		/// <returns>Egalmeza folder.</returns>
		protected string GetExchFolder_(int folderid)
		{
			string RetVal = String.Empty;
			string dataFolder = Config.folder.DataFolder;
			// -99 selects the offline marker; RetVal stays empty for it, so the FolderId setter
			// then overwrites ExchFolder with that empty value.
			if (folderid == -99)
			{
				ExchFolder = _OFFLINE_EXCH_SN_;
			}
			else if (Directory.Exists(dataFolder))
			{
				List<string> allfolders = CacheFactory.NamedDirectories;
				// Ids outside the NamedDirectories range, or whose directory is gone, yield an
				// empty string.
				if (folderid >= 0 && folderid < allfolders.Count)
				{
					RetVal = allfolders[folderid];
					RetVal = Directory.Exists(RetVal) ? RetVal : String.Empty;
				}
			}
			return RetVal;
		}


		/// <summary>
		/// Deletion of Tickers in the Exhcnage Folder.
		/// </summary>
		/// <param name="Ticker"></param>
		public bool Delete(string Ticker)
		{
			try
			{
				// The summary entry is removed before the file, so it is gone even if the file
				// delete is refused.
				delSummaryList_(Ticker);
				string FullFileName = getFilename_(Ticker);
				// A file held open elsewhere is skipped and false is returned without a message.
				if (File.Exists(FullFileName) && FileEx.isExclusive(FullFileName))
				{
					File.Delete(FullFileName);
					return true;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(StringEx.Add("Deletion of Ticker [", Ticker, "] failed.\nState: ", e.Message), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return false;
		}


		private bool delSummaryList_(string Ticker)
		{
			// Forces a fresh read from disk so the rewrite starts from the saved summary, not
			// stale memory.
			SummaryList = null;
			try
			{
				CounterInfoList cil = new CounterInfoList(Config.general.UserEmail);
				foreach (KeyValuePair<string, CounterInfo> kvp in SummaryList)
				{
					// Case-insensitive match drops every summary entry for the ticker.
					if (kvp.Value.Counter.ToLower() == Ticker.ToLower()) continue;
					else cil.Add(kvp.Value);
				}
				FileEx.Write(SummaryCounterInfoFile, cil.Value);
			}
			finally
			{
				// Reset again so the next access rereads the rewritten file.
				SummaryList = null;
			}
			return true;
		}

		
		/// <summary>
		/// Log off / termination from the caching engine.
		/// </summary>
		/// <param name="ct"></param>
		/// <returns></returns>
		public bool Logoff(ConnectType ct)
		{
			signoff_();
			return true;
		}


		/// <summary>
		/// Filters by FolderId.
		/// </summary>
		/// <returns></returns>
		public ArrayList GetFilters()
		{
			return new ArrayList();
		}


		/// <summary>
		/// Retrieve all indexes in the list.
		/// </summary>
		/// <returns></returns>
		public List<CounterInfo> GetIndexes()
		{
			return new List<CounterInfo>();
		}


		/// <summary>
		/// The summary list of selected Tickers.
		/// </summary>
		Dictionary<string, CounterInfo> summarylist_;
		public Dictionary<string, CounterInfo> SummaryList
		{
			get
			{
				if (summarylist_ == null)
				{
					summarylist_ = new Dictionary<string, CounterInfo>(StringComparer.OrdinalIgnoreCase);
					string fullfilename = StringEx.Add(ExchFolder, Path.DirectorySeparatorChar, "summary.xml");
					if (File.Exists(fullfilename))
					{
						string content = FileEx.Read(fullfilename);
						if (ConfigHandler.isValid(content))
						{
							CounterInfoList cil = new CounterInfoList(Config.general.UserEmail, content);
							foreach (CounterInfo ci in cil.List)
							{
								// Percent change against the previous price, e.g. change 0.5 on last 10.5
								// gives 5.00; a zero previous price leaves it unset.
								if (ci.Last_val - ci.Change_val > 0) ci.Change_perc = Math.Round(100 * ci.Change_val / (ci.Last_val - ci.Change_val), 2);		// adding Change_perc
								// Duplicate counters in the file would throw here, unlike FundList
								// which skips duplicates.
								summarylist_.Add(ci.Counter, ci);
							}
						}
					}
				}
				return summarylist_;
			}
			set
			{
				summarylist_ = value;
			}
		}


		/// <summary>
		/// Creates a summary list of funds - futures.
		/// </summary>
		Dictionary<string, CounterFundInfo> fundlist_;
		public Dictionary<string, CounterFundInfo> FundList
		{
			get
			{
				if (fundlist_ == null)
				{
					// Codes match in any case, so the lower-case ticker file names find them.
					fundlist_ = new Dictionary<string, CounterFundInfo>(StringComparer.OrdinalIgnoreCase);

					string basedir = StringEx.Add(Config.folder.DataFolder, Path.DirectorySeparatorChar, AppInfo.Fund_DataFolder);

					// Lower-cased short name here, whereas FundFile keeps the original casing.
					string fullfilename = StringEx.Add(basedir, Path.DirectorySeparatorChar, ExchFolderShortName.ToLower(), ".xml");
					if (File.Exists(fullfilename))
					{
						string content = FileEx.Read(fullfilename);
						if (ConfigHandler.isValid(content))
						{
							CounterFundList cil = new CounterFundList(Config.general.UserEmail, content);
							foreach (CounterFundInfo cfi in cil.List)
							{
								cfi.Sources = String.Empty;
								// Profiles over 65 characters are cut to 65 plus "...".
								if (cfi.Profile.Length > 65) cfi.Profile = cfi.Profile.Substring(0, 65) + "...";
								// First entry wins for a duplicated code.
								if (!fundlist_.ContainsKey(cfi.Cntr_code))
									fundlist_.Add(cfi.Cntr_code, cfi);
							}
						}
					}
				}
				return fundlist_;
			}
			set
			{
				fundlist_ = value;
			}
		}

		
		private string FundFile
		{
			get
			{
				return StringEx.Add(Config.folder.DataFolder, Path.DirectorySeparatorChar, AppInfo.Fund_DataFolder, Path.DirectorySeparatorChar, ExchFolderShortName, ".xml");
			}
		}


		/// <summary>
		/// Gets the fundamental data of the ticker from the loaded xml file on the system.
		/// </summary>
		/// <param name="Ticker">Used to find the corresponding fundamental data in the xml file.</param>
		/// <returns></returns>
		public CounterFundInfo GetFund(string Ticker)
		{
			CounterFundInfo cfi = new CounterFundInfo();
			string fullfilename = FundFile;
			// A missing or invalid file yields an empty info object, never null.
			if (!File.Exists(fullfilename)) return cfi;
			string content = FileEx.Read(fullfilename);
			if(ConfigHandler.isValid(content))
			{
				CounterFundList cfl = new CounterFundList(Config.general.UserEmail, content);
				foreach (CounterFundInfo info in cfl.List)
				{
					// Linear search rereads the whole file on every call; nothing is cached here.
					if (info.Cntr_code.ToLower() == Ticker.ToLower())
					{
						cfi = info;
						break;
					}
				}
			}

			return cfi;
		}
		
		
		/// <summary>
		/// Load up data from *.gid arrays.
		/// </summary>
		public List<CounterInfo> Tickers
		{
			get
			{
				List<CounterInfo> l = new List<CounterInfo>();

				if (Directory.Exists(getTickerFolder_()))
				{
					string[] data_files = Directory.GetFiles(getTickerFolder_(), "*.gid");
					// Sorted so ticker order is stable, by full path.
					Array.Sort(data_files);
					
					foreach (string d in data_files)
					{
						// File names come back lower-cased since files are written with
						// lower-cased tickers.
						string c = new FileInfo(d).Name.Replace(".gid", String.Empty);
						l.Add(new CounterInfo(folderid_, c));
					}
				}
				return l;
			}
		}
		
		
		/// <summary>
		/// Load up data from *.gid arrays - DataTable format
		/// </summary>
		public DataTable TickersByTable
		{
			get
			{
				DataTable dt = new DataTable();
				
				dt.Columns.Add("cntr_code", typeof(string));
				dt.Columns.Add("desc", typeof(string));
				dt.Columns.Add("category", typeof(string));

				if (Directory.Exists(getTickerFolder_()))
				{
					string[] data_files = Directory.GetFiles(getTickerFolder_(), "*.gid");
					Array.Sort(data_files);
					
					foreach (string d in data_files)
					{
						string c = new FileInfo(d).Name.Replace(".gid", String.Empty);
						string tdesc = "(unavailable)";
						string tcat = "(unavailable)";
						if (FundList.ContainsKey(c))
						{
							tdesc = FundList[c].Cntr_desc;
							tcat = FundList[c].Market_cat;
						}
						dt.Rows.Add(c, tdesc, tcat);
					}
				}
				return dt;
			}
		}
		
		
		/// <summary>
		/// Favorites.
		/// </summary>
		public string[] Favorites
		{
			get
			{
				string dl = new AScanSettings().GetData(ExchFolderShortName, "Watchlist");
				// An empty watchlist yields one empty-string element, not an empty array.
				return dl.Split(';');
			}
		}


		/// <summary>
		/// Get data - Direct shortcut without Caching.
		/// </summary>
		/// <param name="Ticker"></param>
		/// <param name="dp"></param>
		/// <returns></returns>
		public DataPool GetDataDirect(string Ticker, DataPeriod dp)
		{
			string uniqueId = GetKey_(Ticker);

			DataPool dpl = get_(Ticker, dp, false);
			PriceLogarithm pl = dpl.GetLog(uniqueId);
			// The log view is built from the daily series of the pool just read.
			if (islogarithm_ && pl.PriceAction != PriceAction.None)
			{
				List<_HLOCInfo> l = getLogarithm_(pl, dp, dpl[uniqueId, DataPeriod.dpDaily]);
				dpl[uniqueId, dp] = l;
			}
			return dpl;
		}


		public List<_HLOCInfo> GetDataRaw(string Ticker)
		{
			// Called for its side effect of registering the ticker key.
			GetKey_(Ticker);		// must call for mini-scan directly.
			DataPool dpl = get_(Ticker, DataPeriod.dpDaily, false);
			// Reads key 0, the first entry in the freshly built pool.
			return dpl[0, DataPeriod.dpDaily];
		}


		public DataPool AssignData(string Ticker, DataPeriod dp, List<_HLOCInfo> source)
		{
			string uniqueId = GetKey_(Ticker);
			return assignDataCache_(Ticker, uniqueId, dp, true, source);
		}
		
		
		private DataPool get_(string Ticker, DataPeriod dp, bool isCache)
		{
			string uniqueId = GetKey_(Ticker);
			return get_(getFilename_(Ticker), Ticker, uniqueId, dp, isCache);
		}
		
		
		private DataPool get_(string Filename, string Ticker, string UniqueId, DataPeriod dp, bool isCache)
		{
			DataPool dpl = new DataPool();
			CounterBin cfile = new CounterBin();

			try
			{
				if (!File.Exists(Filename))
					throw new UserException(String.Format("Invalid file specified: {0}", Filename));

				cfile = (CounterBin) cfile.Load(Filename);
				dpl = assignDataCache_(Ticker, UniqueId, dp, isCache, cfile.Data);
			}
			finally
			{
				cfile.Dispose();
			}
			return dpl;
		}
		
		
		private DataPool assignDataCache_(string Ticker, string uniqueid, DataPeriod dp, bool isCache, List<_HLOCInfo> source)
		{
			DataPool dpl = new DataPool();
			PriceLogarithm pl = new PriceLogarithm();

			List<_HLOCInfo> dheap = new List<_HLOCInfo>();
			try
			{
				// Clears the weekly and monthly accumulators filled by addDataFilter_ below.
				resetDataFilter_();
				// Fix Close - no-trading with Open data info
				int s_count = source.Count;
				if (s_count > 0)
				{
					int i = 0;
					// Free users get only the last FreeDailyTicker bars, e.g. 1000 bars and a
					// limit of 250 start at index 750.
					if (ut_ == UserType.utEDFree && s_count > Config.prop.FreeDailyTicker)			// Free users are limited to the most recent days
					{
						i = s_count - Config.prop.FreeDailyTicker;
					}

					_HLOCInfo hl0 = null;
					for (int j = i; j < s_count; j++)
					{
						_HLOCInfo hl1 = new _HLOCInfo(source[j]);

						#region fix OHLC parts based upon data Integrity of hl0's 0 Close item - i.e. missing Open & Close values.
						// A bar with no close is filled flat from the previous valid close, or
						// from its own open when it has one.
						if (hl0 != null && hl0.Close > 0)
						{
							if (hl1.Open == 0 && hl1.Close == 0)
								hl1 = new _HLOCInfo(hl1.Date, hl0.Close, hl0.Close, hl0.Close, hl0.Close, 0, 0);
							else if (hl1.Open >= 0 && hl1.Close == 0)
								hl1 = new _HLOCInfo(hl1.Date, hl1.Open, hl1.Open, hl1.Open, hl1.Open, 0, 0);
						}
						#endregion

						#region Begin logarithmic copy now, creating change - requiring 2 entries to start..
						// Change needs a previous bar, so the first kept bar has none.
						if (j > i)		// begin setting change ...
						{
							// Change is against the raw previous source close, not the repaired
							// one, so a repaired bar after a gap can show a large jump.
							double change = hl1.Close - source[j - 1].Close;
							// Percent is relative to the previous close, e.g. 10 to 11 gives 10.
							double changeperc = (source[j - 1].Close == 0) ? 0 : Math.Round((100 * change / source[j - 1].Close), 2);
							
							hl1.Change = change;						// initialize with close change
							hl1.Change_perc = changeperc;			// initialize with close change - in percent

							pl = getLogarithm_(pl, hl1, source[j - 1]);
						}
						#endregion
		
						dheap.Add(hl1);

						if ((dp == DataPeriod.dpWeekly) || (dp == DataPeriod.dpMonthly)) addDataFilter_(hl1);

						// Only bars with a close advance the reference, so runs of empty bars all
						// copy the last valid close.
						if (hl1.Close > 0) hl0 = hl1;						// add some forward projection integrity - only if Close data is available
					}
				}
			}
			finally
			{
				// Done in finally so the pool always gets entries, even empty ones, if loading
				// throws.
				dpl[uniqueid, DataPeriod.dpDaily] = dheap;
				dpl[uniqueid, DataPeriod.dpWeekly] = WeekData_;
				dpl.AssignLog(uniqueid, pl);
				dpl.AssignWeekHiLo(uniqueid, Config.chart.WeekHiLoUser);
				// The weekly series is stored even for daily requests and may be empty then.
				if (dp == DataPeriod.dpMonthly) dpl[uniqueid, DataPeriod.dpMonthly] = MonthData_;

				if (isCache)
				{
					datapool[uniqueid] = dpl[uniqueid];
					datapool.AssignLog(uniqueid, pl);
					datapool[uniqueid, DataPeriod.dpDaily] = dpl[uniqueid, DataPeriod.dpDaily];
					if ((dp == DataPeriod.dpWeekly) || (dp == DataPeriod.dpMonthly)) datapool[uniqueid, DataPeriod.dpWeekly] = dpl[uniqueid, DataPeriod.dpWeekly];
					if (dp == DataPeriod.dpMonthly) datapool[uniqueid, DataPeriod.dpMonthly] = dpl[uniqueid, DataPeriod.dpMonthly];
				}
			}
			return dpl;
		}

		
		/// <summary>
		/// This is the generic function to retrieve data.
		/// </summary>
		/// <param name="Ticker">The ticker for this function.</param>
		/// <param name="dp">Data Period.</param>
		/// <returns>List of HLOCs as per request parameters.</returns>
		public List<_HLOCInfo> GetData(string Ticker, DataPeriod dp)
		{
			List<_HLOCInfo> RetVal = new List<_HLOCInfo>();
			PriceLogarithm pl = new PriceLogarithm();

			string uniqueId = GetKey_(Ticker);
			if (!datapool.ContainsKey(uniqueId) && dp == DataPeriod.dpDaily)
			{
				// A daily miss loads with weekly accumulation so one file read fills both daily
				// and weekly cache.
				DataPool dpx = get_(Ticker, DataPeriod.dpWeekly, true);
				RetVal = dpx[uniqueId, dp];
				pl = dpx.GetLog(uniqueId);
			}
			else
			{
				// Loading as monthly fills all three periods at once.
				if (!datapool.ContainsKey(uniqueId)) get_(Ticker, DataPeriod.dpMonthly, true);		// prime the pump

				RetVal = datapool[uniqueId, dp];
				// An empty monthly series means the ticker was cached from a daily or weekly load;
				// reload to build it.
				if (RetVal.Count == 0 && dp == DataPeriod.dpMonthly)
				{
					get_(Ticker, DataPeriod.dpMonthly, true);
					RetVal = datapool[uniqueId, dp];
				}
				pl = datapool.GetLog(uniqueId);
			}

			if (islogarithm_ && pl.PriceAction != PriceAction.None)
				RetVal = getLogarithm_(pl, dp, datapool[uniqueId, DataPeriod.dpDaily]);

			return RetVal;
		}


		/// <summary>
		/// This is the generic function to retrieve data for a specific stock info list. It is usually used in conjunction with foreign HLOC Compare.
		/// </summary>
		/// <param name="info">This specifies the counterinfo properties, i.e. ticker, foldertype, datafolder</param>
		/// <param name="dp">Data Period.</param>
		/// <returns>List of HLOCs as per request parameters.</returns>
		public List<_HLOCInfo> GetData(CounterInfo info, DataPeriod dp)
		{
			string uniqueId = GetKey_(info.FolderId, info.Counter);
			string exchFolder = GetExchFolder_(info.FolderId);

			List<_HLOCInfo> RetVal = new List<_HLOCInfo>();
			if (String.IsNullOrEmpty(exchFolder))
				return RetVal;

			// Stored under info.UniqueId but read back with the key built from FolderId and
			// Counter; if they differ the result is empty.
			var dh = get_(getFilename_(info.Counter, exchFolder), info.Counter, info.UniqueId, dp, false);
			if (dh.ContainsKey(uniqueId))
				RetVal = dh[uniqueId, dp];

			return RetVal;
		}


		public CounterInfo GetCounterInfo(string Ticker)
		{
			string uniqueId = GetKey_(Ticker);			// Get datapool...
			if (!datapool.ContainsKey(uniqueId))
			{
				// Loads and caches the ticker first so the pool lookup succeeds.
				GetData(Ticker, DataPeriod.dpDaily);
				return datapool[uniqueId];
			}
			return datapool[uniqueId];
		}


		private delegate List<CounterInfo> GetDelegate(int FolderId, string TickerFolder, string[] Tickers, string SummaryCounterInfoFile, EgalmezaSummary[] es, int UserWeekHiLo);
		/// <summary>
		/// Specific Get function on its respective engine instance.
		/// </summary>
		/// <param name="es">The list of stock-tickers collection</param>
		/// <param name="WeekHiLo"></param>
		/// <returns></returns>
		public List<CounterInfo> Get(EgalmezaSummary[] es, int WeekHiLo)
		{
			List<CounterInfo> retList = new List<CounterInfo>();
			string[] favorites = this.Favorites;

			GidCacheAsync gc = new GidCacheAsync();
			GetDelegate dlg = new GetDelegate(gc.Get);
			// Favorites are passed as the ticker list, so only watchlist tickers are summarised.
			IAsyncResult ar1 = dlg.BeginInvoke(folderid_, getTickerFolder_(), favorites, SummaryCounterInfoFile, es, WeekHiLo, null, null);
			// Blocks until done, so the call is synchronous despite BeginInvoke.
			ar1.AsyncWaitHandle.WaitOne();
			if (ar1.IsCompleted)
			{
				retList = dlg.EndInvoke(ar1);
			}
			return retList;
		}


		private delegate bool UpdateDelegate(List<ImportInfo> data, string TickerFolder, int WeekHiLoUser, out CounterInfo cinfo);
		/// <summary>
		/// Specific Get function on its respective engine instance.
		/// </summary>
		/// <param name="data"></param>
		/// <param name="WeekHiLoUser"></param>
		/// <returns></returns>
		public bool Import(List<ImportInfo> data, int WeekHiLoUser)
		{
			CounterInfo ci;
			bool isImport = true;

			GidCacheAsync gc = new GidCacheAsync();
			UpdateDelegate dlg = new UpdateDelegate(gc.Update);
			IAsyncResult ar1 = dlg.BeginInvoke(data, getTickerFolder_(), WeekHiLoUser, out ci, null, null);
			ar1.AsyncWaitHandle.WaitOne();
			if (ar1.IsCompleted)
			{
				isImport = dlg.EndInvoke(out ci, ar1);
			}

			// Summary values come from the last import row, taken as the latest bar.
			if (isImport && data.Count > 0)
			{
				bool existed = false;
				ImportInfo il = data[data.Count - 1];
				// Recorded so Flush can tell which tickers this batch updated.
				tempintickers_.Add(il.Counter);

				// Create new CounterInfo if not existing
				CounterInfo oc;

				if (tempsummary_.ContainsKey(il.Counter))
				{
					existed = true;
					oc = tempsummary_[il.Counter];
					// Clears any earlier status; new tickers get "[new]" instead.
					oc.Status = String.Empty;
				}
				else
				{
					oc = new CounterInfo();
					oc.Status = "[new]";
				}

				oc.Date = il.Date;
				oc.Counter = il.Counter;
				oc.Open_val = il.Open;
				oc.High_val = il.High;
				oc.Low_val = il.Low;
				oc.Last_val = il.Close;
				oc.Volume_val = il.Volume;
				oc.Change_val = ci.Change_val;
				oc.WeekHi = ci.WeekHi;
				oc.WeekLo = ci.WeekLo;
				oc.CustomWeekHi = ci.CustomWeekHi;
				oc.CustomWeekLo = ci.CustomWeekLo;

				if (!existed) tempsummary_.Add(il.Counter, oc);
			}
			return isImport;
		}
		
		
		Dictionary<string,CounterInfo> tempsummary_;		// reserved to capture tickers - caching summary list
		List<string> tempintickers_;
		public void InitImport()
		{
			SummaryList = null;
			// Takes the freshly loaded summary dictionary itself, so edits change that object
			// until Flush resets it.
			tempsummary_ = SummaryList;
			tempintickers_ = new List<string>();
		}
		
		
		public void Flush()
		{
			if (tempsummary_ == null) return;
			// An empty summary is never written, so a batch that imported nothing leaves the file
			// as it was.
			if (tempsummary_.Count == 0) return;
			
			try
			{
				foreach (KeyValuePair<string, CounterInfo> kvp in tempsummary_)
				{
					// Tickers not in this batch stay in the file but are marked "[no update]".
					if (tempintickers_.IndexOf(kvp.Value.Counter) < 0)
						kvp.Value.Status = "[no update]";
				}

				// Save Summary Data...
				CounterInfoList ccol = new CounterInfoList(Config.general.UserEmail);
				foreach (KeyValuePair<string, CounterInfo> kvp in tempsummary_)
					ccol.Add(kvp.Value);
				FileEx.Write(SummaryCounterInfoFile, ccol.Value);
			}
			finally
			{
				// Reset so the next access reloads the file just written.
				SummaryList = null;
			}
		}
		
		
		private string SummaryCounterInfoFile
		{
			get
			{
				return StringEx.Add(exchfolder_, Path.DirectorySeparatorChar, "summary.xml");
			}
		}


		#region ScanBar implementation
		/// <summary>
		/// Adds the scan information to the datapool. It disassembles existing Data in DataPool and reassemble them to retain integrity.<br/>
		/// Old Method inefficiency is maintained with the mini-scan - based upon current holdings characteristics - which requires that
		/// all Weekly / Monthly cache are to be constantly re-instated when Daily data is changed for ONE ticker.
		/// </summary>
		public bool AddScan(string Ticker, DataPeriod dp, List<_HLOCInfo> list)
		{
			return AddScan_(Ticker, dp, list);
		}
		
		
		public List<_HLOCInfo> GetScan(string Ticker, DataPeriod dp)				// Immediate - not in BeginInvoke mode...
		{
			List<_HLOCInfo> list = new List<_HLOCInfo>();
			string uniqueId = GetKey_(Ticker);
			// A miss loads the ticker through GetData and, as a hit, returns the raw bars cached
			// for the period, not GetData's log view.
			if (!datapool.ContainsKey(uniqueId))
			{
				GetData(Ticker, dp);
				list = datapool[uniqueId, dp];
				datapool[uniqueId, dp] = list;
				return list;
			}
			return datapool[uniqueId, dp];
		}
		#endregion

		#endregion

	}
}
