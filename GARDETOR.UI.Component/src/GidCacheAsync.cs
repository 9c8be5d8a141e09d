/*
 * Serves two jobs for a ticker cache: Get turns a stored summary file into one flat list of
 * tickers grouped by the summaries asked for, and Update merges imported bars into a ticker's .gid
 * file and reports figures derived from it. Get parses the file once and stamps each entry with
 * the folder id. Then, for each summary, it filters with isCondition_, sets the distance from the
 * week bounds with percOff_, sorts with that summary's comparer and appends. Update loads the
 * stored bars, merges the new ones by date and saves, then computes the week high/low and last
 * change from the saved list. Errors inside their main work are logged: Get returns what it
 * gathered so far, and Update returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.Common;
using GARDETOR.Systems.System32;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// The work GidCache hands to a delegate: the summary lists of an egalmeza's tickers and the
    /// import of bars into a ticker's .gid file (as DashboardAsync does for the GARDETOR.UI.Financial caches).
    /// </summary>
    [Serializable]
    sealed class GidCacheAsync
    {
        /// <summary>
        /// Reads the summary file and returns, for each summary asked, its tickers: active,
        /// advancing (strongest last) and declining ones, unchanged, outdated (dated before the
        /// last weekday), the watchlist (Tickers) and those at their week high or low.
        /// </summary>
        public List<CounterInfo> Get(int FolderId, string TickerFolder, string[] Tickers,
                                     string SummaryCounterInfoFile, EgalmezaSummary[] es, int UserWeekHiLo)
        {
            // list holds every summary's entries back to back, in the order of es; counters stays
            // empty when the file is missing or fails isValid, so every summary then yields
            // nothing.
            List<CounterInfo> list = new List<CounterInfo>();
            List<CounterInfo> counters = new List<CounterInfo>();
            try
            {
                if (File.Exists(SummaryCounterInfoFile))
                {
                    string content = FileEx.Read(SummaryCounterInfoFile);
                    if (ConfigHandler.isValid(content))
                        counters = new CounterInfoList(new LocalConfig().general.UserEmail, content).List;
                }
                foreach (CounterInfo cinfo in counters)
                    cinfo.FolderId = FolderId;

                foreach (EgalmezaSummary summary in es)
                {
                    List<CounterInfo> part = new List<CounterInfo>();
                    // Matching ignores case, so msft finds MSFT; a ticker listed twice in Tickers
                    // adds its entry twice.
                    if (summary == EgalmezaSummary.esWatchlist)
                    {
                        foreach (string ticker in Tickers)
                        {
                            if (string.IsNullOrEmpty(ticker))
                                continue;
                            foreach (CounterInfo cinfo in counters)
                            {
                                if (cinfo.Counter.ToLower() == ticker.ToLower())
                                    part.Add(percOff_(cinfo, UserWeekHiLo));
                            }
                        }
                        part.Sort(CounterInfo.SortTicker);
                    }
                    else
                    {
                        // The same CounterInfo instances go into each part, so a ticker meeting
                        // several summaries appears once per summary, and percOff_ rewrites the
                        // same object each time.
                        foreach (CounterInfo cinfo in counters)
                        {
                            if (isCondition_(summary, cinfo))
                                part.Add(percOff_(cinfo, UserWeekHiLo));
                        }
                        switch (summary)
                        {
                            case EgalmezaSummary.esActive: part.Sort(CounterInfo.SortActive); break;
                            case EgalmezaSummary.esAdvances: part.Sort(CounterInfo.SortAdvances); break;
                            case EgalmezaSummary.esDeclines: part.Sort(CounterInfo.SortDeclines); break;
                            case EgalmezaSummary.esUnchanged: part.Sort(CounterInfo.SortUnchange); break;
                            case EgalmezaSummary.es52WeekHigh:
                            case EgalmezaSummary.esCustomWeekHigh: part.Sort(CounterInfo.SortWeekHigh); break;
                            case EgalmezaSummary.es52WeekLow:
                            case EgalmezaSummary.esCustomWeekLow: part.Sort(CounterInfo.SortWeekLow); break;
                            // Summaries without their own comparer, such as esOutdated, are sorted
                            // by ticker.
                            default: part.Sort(CounterInfo.SortTicker); break;
                        }
                    }
                    list.AddRange(part);
                }
            }
            catch (Exception ex)
            {
                // list keeps the parts appended before the failure; the part being built is
                // dropped.
                DebugSystem.Log(typeof(GidCacheAsync), "[ERROR]GidCacheAsync.Get", String.Format("EgalmezaSummary Error: {0}", ex.Message), EventType.Error);
            }
            return list;
        }

        private bool isCondition_(EgalmezaSummary es, CounterInfo cinfo)
        {
            switch (es)
            {
                // A counter that traded with zero change is only active: it is neither an advance,
                // a decline nor unchanged, since unchanged also needs zero volume.
                case EgalmezaSummary.esActive: return cinfo.Volume_val > 0;
                case EgalmezaSummary.esAdvances: return cinfo.Volume_val > 0 && cinfo.Change_val > 0;
                case EgalmezaSummary.esDeclines: return cinfo.Volume_val > 0 && cinfo.Change_val < 0;
                case EgalmezaSummary.esUnchanged: return cinfo.Volume_val == 0 && cinfo.Change_val == 0;
                // On a Sunday tradeDay_ gives Friday, so a Friday date is current and a Thursday
                // date is outdated.
                case EgalmezaSummary.esOutdated: return cinfo.Date.Date < tradeDay_();
                case EgalmezaSummary.es52WeekHigh: return cinfo.Last_val >= cinfo.WeekHi;
                case EgalmezaSummary.es52WeekLow: return cinfo.Last_val <= cinfo.WeekLo;
                case EgalmezaSummary.esCustomWeekHigh: return cinfo.Last_val >= cinfo.CustomWeekHi;
                case EgalmezaSummary.esCustomWeekLow: return cinfo.Last_val <= cinfo.CustomWeekLo;
            }
            // Summaries not listed above match every counter.
            return true;
        }

        // a weekend rolls back to Friday
        private DateTime tradeDay_()
        {
            DateTime dt = DateTime.Today;
            if (dt.DayOfWeek == DayOfWeek.Saturday)
                dt = dt.AddDays(-1);
            else if (dt.DayOfWeek == DayOfWeek.Sunday)
                dt = dt.AddDays(-2);
            return dt;
        }

        /// <summary>
        /// Sets PercOff_WeekHiLo: how far (%) the last price is beyond the week high or low, 0 at
        /// the bound, -99 within the range. 52 weeks uses the standard bounds, else the custom.
        /// </summary>
        private CounterInfo percOff_(CounterInfo cinfo, int UserWeekHiLo)
        {
            double last = cinfo.Last_val;
            // Only a value of exactly 52 picks the standard bounds; any other value, 0 included,
            // uses the custom ones.
            double hi = UserWeekHiLo == 52 ? cinfo.WeekHi : cinfo.CustomWeekHi;
            double lo = UserWeekHiLo == 52 ? cinfo.WeekLo : cinfo.CustomWeekLo;
            double percoff = -99;

            // Equality is tested first, so a price on a bound gives 0 without dividing, and hi and
            // lo both 0 also give 0. With hi 10 and last 11 the result is 10; with lo 5 and last 4
            // it is -20.
            if (last == hi || (hi == 0 && lo == 0) || last == lo)
                percoff = 0;
            else if (last > hi)
                percoff = Math.Round(100 * (last - hi) / hi, AppInfo.PercDecimal);
            else if (last < lo)
                percoff = Math.Round(100 * (last - lo) / lo, AppInfo.PercDecimal);

            // The passed instance is changed in place and returned as is.
            cinfo.PercOff_WeekHiLo = percoff;
            return cinfo;
        }

        /// <summary>
        /// Merges the imported bars of one ticker (data[0].Counter) into TickerFolder/ticker.gid,
        /// in date order (a bar of a date already there replaces it), and returns the week
        /// high/low and last change in cinfo. False when data is empty or the file cannot be read or
        /// merged.
        /// </summary>
        public bool Update(List<ImportInfo> data, string TickerFolder, int WeekHiLoUser, out CounterInfo cinfo)
        {
            cinfo = new CounterInfo();
            // Empty data returns before the folder is created or any file is touched.
            if (data.Count == 0)
                return false;

            if (!Directory.Exists(TickerFolder))
                Directory.CreateDirectory(TickerFolder);

            // lower case, as GidCache names the files it reads
            string filename = TickerFolder + Path.DirectorySeparatorChar + data[0].Counter.ToLower() + ".gid";
            // Starting with a fresh instance lets finally dispose it even when no file exists yet.
            CounterBin cbin = new CounterBin();
            try
            {
                List<_HLOCInfo> list = new List<_HLOCInfo>();
                if (File.Exists(filename))
                {
                    cbin = (CounterBin)cbin.Load(filename);
                    list = cbin.Data;
                }

                bool isSort = false;
                foreach (ImportInfo info in data)
                {
                    _HLOCInfo bar = new _HLOCInfo(info.Date, info.Open, info.High, info.Low, info.Close, info.Volume, info.Openint, 0, 0);
                    // Example: stored bars end on the 10th; an import of the 12th is appended, an
                    // import of the 10th replaces that bar, and an import of the 8th that is not
                    // stored is appended and marks the list for sorting.
                    int pos = list.Count - 1;
                    if (pos < 0 || list[pos].Date.Date < info.Date.Date)
                    {
                        list.Add(bar);
                    }
                    else
                    {
                        // When data holds two bars of one date, the later one wins, since it finds
                        // and replaces the earlier.
                        int found = list.FindIndex(delegate(_HLOCInfo h) { return h.Date.Date == info.Date.Date; });
                        if (found < 0)
                        {
                            list.Add(bar);
                            isSort = true;
                        }
                        else
                        {
                            list[found] = bar;
                        }
                    }
                }
                cbin.Data = list;
                // Only out-of-order appends need a sort; replacements keep their place.
                if (isSort)
                    cbin.Sort();
                cbin.Save(filename);

                // Read back from cbin so the figures come from the sorted, saved list.
                List<_HLOCInfo> bars = cbin.Data;
                if (bars.Count > 0)
                {
                    DataPool dp = new DataPool();
                    CounterInfo hilo = dp.AssignWeekHiLo(dp.GetWeekData(bars), WeekHiLoUser);
                    cinfo.WeekHi = hilo.WeekHi;
                    cinfo.WeekLo = hilo.WeekLo;
                    cinfo.CustomWeekHi = hilo.CustomWeekHi;
                    cinfo.CustomWeekLo = hilo.CustomWeekLo;

                    int i = bars.Count;
                    double last = bars[i - 1].Close;
                    // Example: closes 10 then 10.5 give change 0.5 and Change_perc 5; a single bar
                    // gives change 0.
                    double change = i > 1 ? Math.Round(last - bars[i - 2].Close, 3) : 0;
                    cinfo.Change_val = change;
                    // With one bar the change is 0, so the short-circuit stops before bars[i - 2]
                    // would be read out of range.
                    cinfo.Change_perc = change == 0 || bars[i - 2].Close == 0 ? 0 : Math.Round(100 * change / bars[i - 2].Close, 3);
                }
            }
            catch (Exception ex)
            {
                // A failure after Save, such as in the week computation, still returns false
                // although the file is already written.
                DebugSystem.Log(typeof(GidCacheAsync), "[ERR]", String.Format("Error updating {0}: {1}", filename, ex.Message));
                return false;
            }
            finally
            {
                // Load gives null for a file it cannot read, which then fails as above.
                if (cbin != null) cbin.Dispose();
            }
            return true;
        }
    }
}
