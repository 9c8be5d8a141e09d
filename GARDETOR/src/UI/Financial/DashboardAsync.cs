/*
 * Builds the dashboard's ticker lists from an in-memory list of CounterStatInfo records, and
 * merges imported end-of-day bars into a ticker's .gid file. The summary Get walks the requested
 * summaries and filters the counters with isCondition1_ or isCondition2_. It then sorts each
 * section, trims it with parselist_ and puts the sections into one list. The find overloads match
 * on ticker, description or first character. Most filters pass each match through
 * GetPercOff_WeekHiLo, which writes onto the same object, so the caller's records change too; the
 * week high/low filters do not. Update works on disk and stands apart from the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// Has no fields, so each call depends only on its arguments, the current date,
    /// AppInfo.PercDecimal and, for Update, the files on disk.
    /// </summary>
    [Serializable]
    sealed class DashboardAsync
    {
        /// <summary>
        /// Returns an empty list when CounterList is empty. Sections are added in the order of
        /// eslist. An exception stops the loop and is logged, and whatever was built so far is
        /// returned.
        /// </summary>
        public List<CounterStatInfo> Get(String[] FTickers,
                                         List<CounterStatInfo> CounterList,
                                         EgalmezaSummary[] eslist,
                                         int WeekHiLo,
                                         int ListLimit)
        {
            List<CounterStatInfo> list = new List<CounterStatInfo>();
            if(CounterList.Count == 0)
                return list;
            try
            {
                foreach(EgalmezaSummary es in eslist)
                {
                    // parselist_ reads the sorted list from its end, so the entries the comparer
                    // puts last come first, cut to half of ListLimit.
                    if(es == EgalmezaSummary.esAdvances)
                    {
                        List<CounterStatInfo> ADlist = get_(es, CounterList, WeekHiLo);
                        ADlist.Sort(CounterStatInfo.SortAdvances);
                        list.AddRange(parselist_(es, ADlist, ListLimit));
                    }
                    if(es == EgalmezaSummary.esDeclines)
                    {
                        List<CounterStatInfo> DTlist = get_(es, CounterList, WeekHiLo);
                        DTlist.Sort(CounterStatInfo.SortDeclines);
                        list.AddRange(parselist_(es, DTlist, ListLimit));
                    }
                    
                    if(es == EgalmezaSummary.esActive)
                    {
                        List<CounterStatInfo> ACTlist = get_(es, CounterList, WeekHiLo);
                        list = parselist_(es, ACTlist, ListLimit);

                        list.Sort(CounterStatInfo.SortActive);

                    }
                    else if(es == EgalmezaSummary.esUnchanged)
                    {
                        // Unchanged means zero volume and zero change. These entries are added
                        // without a limit, and the sort that follows covers the whole list built
                        // so far.
                        List<CounterStatInfo> UClist = get_(es, CounterList, WeekHiLo);
                        foreach(CounterStatInfo cinfo in UClist)
                            list.Add(cinfo);

                        list.Sort(CounterStatInfo.SortUnchange);
                    }
                    else if(es == EgalmezaSummary.Update)
                    {
                        // Update collects the counters whose bar date is before the last weekday;
                        // see isCondition1_.
                        List<CounterStatInfo> UDlist = get_(es, CounterList, WeekHiLo);
                        foreach(CounterStatInfo cinfo in UDlist)
                            list.Add(cinfo);

                        list.Sort(CounterStatInfo.SortTicker);
                    }
                    else if(es == EgalmezaSummary.esWatchlist)
                    {
                        // Watchlist entries follow the order of FTickers, are matched
                        // case-insensitively and are not cut by ListLimit.
                        List<CounterStatInfo> WLlist = getWatchlist_(FTickers, CounterList, WeekHiLo);
                        foreach(CounterStatInfo cinfo in WLlist)
                            list.Add(cinfo);

                        list.Sort(CounterStatInfo.SortTicker);
                    }
                    
                    if(es == EgalmezaSummary.es52WeekHigh)
                    {
                        // getWeekHiLo_ does not call GetPercOff_WeekHiLo, so these entries keep
                        // whatever PercOff_WeekHiLo they already had.
                        List<CounterStatInfo> HIlist = getWeekHiLo_(es, CounterList, WeekHiLo);
                        HIlist.Sort(CounterStatInfo.Sort52WeekHigh);
                        list.AddRange(parselist_(es, HIlist, ListLimit));
                    }
                    if(es == EgalmezaSummary.esCustomWeekHigh)
                    {
                        List<CounterStatInfo> HICUSTlist = getWeekHiLo_(es, CounterList, WeekHiLo);
                        HICUSTlist.Sort(CounterStatInfo.SortCustomWeekHigh);
                        list.AddRange(parselist_(es, HICUSTlist, ListLimit));
                    }
                    if(es == EgalmezaSummary.es52WeekLow)
                    {
                        List<CounterStatInfo> LOlist = getWeekHiLo_(es, CounterList, WeekHiLo);
                        LOlist.Sort(CounterStatInfo.Sort52WeekLow);
                        list.AddRange(parselist_(es, LOlist, ListLimit));
                    }
                    if(es == EgalmezaSummary.esCustomWeekLow)
                    {
                        List<CounterStatInfo> LOCUSTlist = getWeekHiLo_(es, CounterList, WeekHiLo);
                        LOCUSTlist.Sort(CounterStatInfo.SortCustomWeekLow);
                        list.AddRange(parselist_(es, LOCUSTlist, ListLimit));
                    }
                }
            }
            catch(Exception ex)
            {
                DebugSystem.Log(typeof(DashboardAsync), "[ERROR]DashboardAsync.Get(1)", String.Format("EgalmezaSummary Error: {0}", ex.Message), EventType.Error);
            }
            
            return list;
        }
        private List<CounterStatInfo> parselist_(EgalmezaSummary es, List<CounterStatInfo> list, int ListLimit)
        {
            // A ListLimit of 0 returns the input list object itself, uncut.
            if(ListLimit == 0)
                return list;

            List<CounterStatInfo> tlist = new List<CounterStatInfo>();
            
            // For the six directional summaries the limit is halved by integer division and made
            // positive, so 10 gives 5, 7 gives 3 and -10 gives 5.
            int limit = ListLimit;
            if(es == EgalmezaSummary.esAdvances ||
               es == EgalmezaSummary.esDeclines ||
               es == EgalmezaSummary.es52WeekHigh ||
               es == EgalmezaSummary.es52WeekLow ||
               es == EgalmezaSummary.esCustomWeekHigh ||
               es == EgalmezaSummary.esCustomWeekLow)
            {
                limit = Math.Abs(limit/2);
            }

            int ctr = 0;
            if(es == EgalmezaSummary.esAdvances ||
               es == EgalmezaSummary.esDeclines ||
               es == EgalmezaSummary.es52WeekLow ||
               es == EgalmezaSummary.esCustomWeekLow ||
               es == EgalmezaSummary.es52WeekHigh ||
               es == EgalmezaSummary.esCustomWeekHigh)
            {
                // Directional lists are read from the tail backward, so the best-ranked items come
                // last in the sorted input and first in the output. With Count=10 and limit=5,
                // start is 4 and i runs from 9 down to 5, which gives 5 items; a shorter list is
                // taken whole.
                int start = list.Count-limit-1;
                start = (start < 0 ? -1 : start);

                for(int i=list.Count-1; i > start; --i)
                {
                    CounterStatInfo cinfo = list[i];
                    tlist.Add(cinfo);
                    if(limit > 0)
                    {
                        ctr++;
                        if(ctr > limit)
                            break;
                    }
                }
            }
            else
            {
                // Other summaries are copied from the front. With a negative limit the counter
                // never runs, so the whole list is copied.
                foreach(CounterStatInfo cinfo in list)
                {
                    tlist.Add(cinfo);
                    if(limit > 0)
                    {
                        ctr++;
                        if(ctr > limit)
                            break;
                    }
                }
            }

            return tlist;
        }
        #region ---------- Find methods
        /// <summary>
        /// Matches Search against each counter's ticker and, when isDescription is set, its
        /// description, lower-casing both sides. isExact asks for equality; otherwise a substring
        /// match is enough. An empty Search returns an empty list.
        /// </summary>
        public List<CounterStatInfo> Get(List<CounterStatInfo> CounterList,
                                         String Search,
                                         bool isDescription,
                                         bool isExact,
                                         DashbFindOption FindOpt,
                                         int WeekHiLo)
        {
            List<CounterStatInfo> list = new List<CounterStatInfo>();
            
            if(CounterList.Count == 0)
                return list;
            String search = Search.ToLower();
            if(String.IsNullOrEmpty(search))
                return list;
            
            // The returned list is not used. The call runs the All summary, which passes every
            // counter through GetPercOff_WeekHiLo and so sets PercOff_WeekHiLo on each record in
            // CounterList.
            get_(EgalmezaSummary.All, CounterList, WeekHiLo);
            foreach(CounterStatInfo cinfo in CounterList)
            {
                String counter = cinfo.Counter.ToLower();
                String desc = cinfo.Description.ToLower();
                //FindOpt switch off searches;
                if(FindOpt != DashbFindOption.All)
                {
                    // Ticker clears the description and turns isDescription off, so only the
                    // ticker is compared. Description blanks the ticker text, so only the
                    // description is compared.
                    if(FindOpt == DashbFindOption.Ticker)
                    {
                        desc = String.Empty;
                        isDescription = false;
                    }
                    else if(FindOpt == DashbFindOption.Description)
                        counter = String.Empty;
                }
                if((isExact && counter == Search.ToLower()) || 
                    (!isExact && counter.IndexOf(Search.ToLower()) > -1) ||
                    (isExact && isDescription == true && desc == Search.ToLower()) ||
                    (!isExact && isDescription == true && desc.IndexOf(Search.ToLower()) > -1))
                {
                    CounterStatInfo _cinfo = GetPercOff_WeekHiLo(cinfo, WeekHiLo);
                    list.Add(_cinfo);
                }

            }
            list.Sort(CounterStatInfo.SortTicker);

            return list;
        }
        /// <summary>
        /// Selects counters by the first character of the ticker. "all" takes every counter,
        /// "symbol" takes those starting with a Unicode symbol character, and "0-9" takes those
        /// StringEx.IsNumber accepts. Any other value is compared with the lower-cased first
        /// character, so "a" matches tickers starting with A or a.
        /// </summary>
        public List<CounterStatInfo> Get(List<CounterStatInfo> CounterList,
                                         String QuoteInitial,
                                         int WeekHiLo)
        {
            List<CounterStatInfo> list = new List<CounterStatInfo>();

            if(CounterList.Count == 0)
                return list;
            String initial = QuoteInitial.ToLower();
            
            get_(EgalmezaSummary.All, CounterList, WeekHiLo);
            foreach(CounterStatInfo cinfo in CounterList)
            {
                char c = cinfo.Counter[0];
                if(initial == "all" ||
                    (initial == "symbol" && Char.IsSymbol(c)) ||
                    (initial == "0-9" && StringEx.IsNumber(c.ToString())) ||
                    initial == c.ToString().ToLower())
                {
                    CounterStatInfo _cinfo = GetPercOff_WeekHiLo(cinfo, WeekHiLo);
                    list.Add(_cinfo);
                }
            }
            list.Sort(CounterStatInfo.SortTicker);

            return list;
        }
        #endregion ---------- Find methods
        #region ---------- private methods
        /// <summary>
        /// Keeps the counters that pass isCondition1_ for es, each after GetPercOff_WeekHiLo has
        /// set its percentage. The kept records are the same objects as those in CounterList.
        /// </summary>
        private List<CounterStatInfo> get_(EgalmezaSummary es,
                                           List<CounterStatInfo> CounterList,
                                           int WeekHiLo)
        {
            List<CounterStatInfo> list = new List<CounterStatInfo>();

            foreach(CounterStatInfo cinfo in CounterList)
            {
                if(isCondition1_(es, cinfo))
                {
                    CounterStatInfo _cinfo = GetPercOff_WeekHiLo(cinfo, WeekHiLo);
                    list.Add(_cinfo);
                }
            }
            return list;
        }
        /// <summary>
        /// Active needs volume, and Advances and Declines also need a positive or a negative
        /// change. Unchanged needs zero volume and zero change. Any other summary, All included,
        /// passes every counter.
        /// </summary>
        private bool isCondition1_(EgalmezaSummary es, CounterStatInfo cinfo)
        {
            if(es == EgalmezaSummary.esActive)
            {
                return cinfo.Volume_val > 0;
            }
            else if(es == EgalmezaSummary.esAdvances)
            {
                return cinfo.Volume_val > 0 && cinfo.Change_val > 0;
            }
            else if(es == EgalmezaSummary.esDeclines)
            {
                return cinfo.Volume_val > 0 && cinfo.Change_val < 0;
            }
            else if(es == EgalmezaSummary.esUnchanged)
            {
                return (cinfo.Volume_val == 0 && cinfo.Change_val == 0);
            }
            else if(es == EgalmezaSummary.Update)
            {
                DateTime dt = cinfo.Date;
                // The yyyyMMdd strings sort like dates and ignore the time of day. A bar dated
                // Thursday is stale on Friday, Saturday or Sunday, while a Friday bar is current
                // on Saturday.
                return dt.ToString("yyyyMMdd").CompareTo(getTradeDay_().ToString("yyyyMMdd")) < 0;
            }
            return true;
        }
        /// <summary>
        /// Maps Saturday and Sunday back to Friday and returns today on weekdays; holidays are not
        /// considered.
        /// </summary>
        private DateTime getTradeDay_()
        {
            DateTime dt = DateTime.Today;
            if(dt.DayOfWeek == DayOfWeek.Saturday)
                dt = dt.AddDays(-1);
            else if(dt.DayOfWeek == DayOfWeek.Sunday)
                dt = dt.AddDays(-2);
            return dt;
        }
        private List<CounterStatInfo> getWeekHiLo_(EgalmezaSummary es, 
                                                   List<CounterStatInfo> CounterList,
                                                   int WeekHiLo)
        {
            List<CounterStatInfo> list = new List<CounterStatInfo>();

            foreach(CounterStatInfo cinfo in CounterList)
            {
                if(isCondition2_(es, cinfo))
                    list.Add(cinfo);
            }
            return list;
        }
        /// <summary>
        /// A counter whose last price reaches or passes the chosen high or low matches, equality
        /// included; last 10 with WeekHi 10 is a 52-week high. Any other summary matches nothing.
        /// </summary>
        private bool isCondition2_(EgalmezaSummary es, CounterStatInfo cinfo)
        {
            if(es == EgalmezaSummary.es52WeekHigh)
            {
                return cinfo.Last_val >= cinfo.WeekHi;
            }
            else if(es == EgalmezaSummary.es52WeekLow)
            {
                return cinfo.Last_val <= cinfo.WeekLo;
            }
            else if(es == EgalmezaSummary.esCustomWeekHigh)
            {
                return cinfo.Last_val >= cinfo.CustomWeekHi;
            }
            else if(es == EgalmezaSummary.esCustomWeekLow)
            {
                return cinfo.Last_val <= cinfo.CustomWeekLo;
            }
            return false;
        }

        /// <summary>
        /// Loops over favorites first and then counters, so a ticker listed twice in FTickers is
        /// added twice. Blank entries are skipped.
        /// </summary>
        private List<CounterStatInfo> getWatchlist_(string[] FTickers, List<CounterStatInfo> CounterList, int WeekHiLo)
        {
            List<CounterStatInfo> list = new List<CounterStatInfo>();

            foreach(String ticker in FTickers)
            {
                if(String.IsNullOrEmpty(ticker))
                    continue;
                foreach(CounterStatInfo cinfo in CounterList)
                {
                    String counter = cinfo.Counter.ToLower();
                    if(counter == ticker.ToLower())
                    {
                        CounterStatInfo _cinfo = GetPercOff_WeekHiLo(cinfo, WeekHiLo);
                        list.Add(_cinfo);
                    }
                }
            }
            return list;
        }
        
        /// <summary>
        /// Writes onto cinfo itself how far the last price lies beyond its high or low, and returns
        /// that same object. A UserWeekHiLo of 52 uses WeekHi/WeekLo and any other value uses the
        /// custom pair. A price equal to a bound, or both bounds zero, gives 0. WeekHi 10 with last
        /// 11 gives 10, and WeekLo 10 with last 9 gives -10. A price between the bounds keeps -99.
        /// Results are rounded to AppInfo.PercDecimal places.
        /// </summary>
        public CounterStatInfo GetPercOff_WeekHiLo(CounterStatInfo cinfo, int UserWeekHiLo)
        {
            CounterStatInfo _cinfo = null;
            
            double iLast = iLast = cinfo.Last_val;
            double PercOff = -99;
            _cinfo = cinfo;

            if(UserWeekHiLo == 52)
            {
                if(iLast == cinfo.WeekHi)
                {
                    PercOff = 0;
                }
                else if(cinfo.WeekHi == 0 && cinfo.WeekLo == 0)
                {
                    PercOff = 0;
                }
                else if(iLast > cinfo.WeekHi)
                {
                    PercOff = Math.Round(100*(iLast-cinfo.WeekHi)/cinfo.WeekHi, AppInfo.PercDecimal);
                }
                else if(iLast == cinfo.WeekLo)
                {
                    PercOff = 0;
                }
                else if(iLast < cinfo.WeekLo)
                {
                    PercOff = Math.Round(100*(iLast-cinfo.WeekLo)/cinfo.WeekLo, AppInfo.PercDecimal);
                }
            }
            else
            {
                if(iLast == cinfo.CustomWeekHi)
                {
                    PercOff = 0;
                }
                else if(cinfo.CustomWeekHi == 0 && cinfo.CustomWeekLo == 0)
                {
                    PercOff = 0;
                }
                else if(iLast > cinfo.CustomWeekHi)
                {
                    PercOff = Math.Round(100*(iLast-cinfo.CustomWeekHi)/cinfo.CustomWeekHi, AppInfo.PercDecimal);
                }
                else if(iLast == cinfo.CustomWeekLo)
                {
                    PercOff = 0;
                }
                else if(iLast < cinfo.CustomWeekLo)
                {
                    PercOff = Math.Round(100*(iLast-cinfo.CustomWeekLo)/cinfo.CustomWeekLo, AppInfo.PercDecimal);
                }

            }
            _cinfo.PercOff_WeekHiLo = PercOff;
            return _cinfo;
        }
        #endregion ---------- private methods


            /// <summary>
            /// Merges imported bars for one ticker, taken from data[0].Counter, into
            /// TickerFolder/&lt;ticker&gt;.gid. It then returns fresh high/low and change figures
            /// in cinfo. It returns false when data is empty or the file cannot be read or merged;
            /// such a failure is logged.
            /// </summary>
            public bool Update(List<ImportInfo> data, string TickerFolder, 
                         int WeekHiLoUser, out CounterStatInfo cinfo)
        {
            cinfo = new CounterStatInfo();
            //检查数据是否均适用
            bool loadok = true;
            // An empty import list returns false before any folder is created.
            if(data.Count == 0)
                return false;

            if(!Directory.Exists(TickerFolder))
                Directory.CreateDirectory(TickerFolder);

            // The ticker comes from the first import only, so every row is written to that one
            // file. Ticker ABC in folder data gives data/abc.gid, using the platform's separator.
            String Ticker = data[0].Counter;
            String Path0 = TickerFolder+Path.DirectorySeparatorChar+Ticker.ToLower()+".gid";
            CounterBin cbin = new CounterBin();

            try
            {
                List<_HLOCInfo> list = new List<_HLOCInfo>();
                if(File.Exists(Path0))
                {
                    cbin = (CounterBin)cbin.Load(Path0);
                    list = cbin.Data;
                }
                else
                {
                    DebugSystem.Log(typeof(DashboardAsync), "Update", String.Format("GidFile not found {0}", Path0));
                }
                //判断是否需要排序并进行排序                
                bool isSort = false;
                // With no stored bars, as when the file is missing, the imports are taken in the
                // order given and are not sorted.
                if(list.Count == 0)
                {
                    foreach(ImportInfo info in data)
                    { 
                        list.Add(new _HLOCInfo(
                                    info.Date, info.Open, info.High, info.Low, info.Close,
                                    info.Volume, info.Openint, 0, 0));    
                    }
                    cbin.Data = list;
                }
                else
                {
                    foreach(ImportInfo info in data)
                    {
                        // Each import is compared with the current last bar. A later date appends,
                        // the same date overwrites that bar, and an earlier date is looked up by
                        // day.
                        int pos = list.Count-1;

                        if(list[pos].Date < info.Date) 
                        {
                            list.Add(new _HLOCInfo(
                                        info.Date, info.Open, info.High, info.Low, info.Close,
                                        info.Volume, info.Openint, 0, 0));    
                        }
                        else if(list[pos].Date == info.Date) 
                        {
                            list[pos] = new _HLOCInfo(
                                        info.Date, info.Open, info.High, info.Low, info.Close,
                                        info.Volume, info.Openint, 0, 0);    
                        }
                        else
                        {
                            //查询日期位置
                            int res = Search(list, info.Date);
                            // No bar exists for that day, so the new bar is appended out of order
                            // and isSort asks for a sort before saving.
                            if(res == -1)
                            {
                                isSort = true;
                                list.Add(new _HLOCInfo(
                                        info.Date, info.Open, info.High, info.Low, info.Close,
                                        info.Volume, info.Openint, 0, 0));    
                            }
                            else
                            {
                                list[res] = new _HLOCInfo(
                                        info.Date, info.Open, info.High, info.Low, info.Close,
                                        info.Volume, info.Openint, 0, 0);    
                            }
                        }
                    }
                    
                    cbin.Data = list;
                }

                if(isSort)
                    cbin.Sort();
                //存储最新数据
                cbin.Save(Path0);

                // The figures are taken from cbin.Data after the sort and the save, so they
                // reflect the merged bars.
                List<_HLOCInfo> ll = cbin.Data;
                if(ll.Count > 0)
                {
                    DataPool dp = new DataPool();
                    // DataPool derives the week-based high/low figures from the bars. Only those
                    // four values and Blackout are copied into cinfo.
                    CounterStatInfo _cinfo = dp.AssignWeekHiLo(dp.GetWeekData(ll), WeekHiLoUser);

                    cinfo.Blackout = dp.Blackout;
                    cinfo.WeekHi = _cinfo.WeekHi;
                    cinfo.WeekLo = _cinfo.WeekLo;
                    cinfo.CustomWeekHi = _cinfo.CustomWeekHi;
                    cinfo.CustomWeekLo = _cinfo.CustomWeekLo;
                    int i = ll.Count;
                    // Change is the last close minus the previous close, rounded to 3 places, and
                    // it is 0 with a single bar. The percentage is taken against the previous close:
                    // closes of 10 and then 11 give a change of 1 and a percentage of 10.
                    double lastClose = ll[i-1].Close, change = i > 1 ? Math.Round(lastClose - ll[i-2].Close, 3) : 0;
                    cinfo.Change_val = change;
                    cinfo.Change_perc = change == 0 ? 0 : Math.Round(100*change/ll[i-2].Close, 3);
                }
            }
            catch(Exception ex)
            {
                DebugSystem.Log(typeof(DashboardAsync), "[ERR]", String.Format("Error updating {0}: {1}",
                                Path0, ex.Message));
                loadok = false;
            }
            finally
            {
                // The bin is disposed on every path; a failed load has left no bin (null).
                if (cbin != null) cbin.Dispose();
            }
            
            return loadok;
        }
        /// <summary>
        /// Binary search over bars taken to be in ascending date order. It matches on the calendar
        /// day (yyyyMMdd), so the time of day is ignored, and returns the index or -1. Each probe
        /// is written to the console.
        /// </summary>
        private int Search(List<_HLOCInfo> data, DateTime date)
        {
            int first, last, mid;
            first = 0; 
            last  = data.Count; 
            int ctr = 0;

            while(last >= first) 
            {
                Console.WriteLine("Checking ... {0}", ++ctr);
                mid = (first + last) / 2;
                if(date.ToString("yyyyMMdd") == data[mid].Date.ToString("yyyyMMdd")) 
                    return mid;

                else if (date < data[mid].Date) 
                    last = mid - 1;
                else
                    first = mid+1;
            } 

            return -1;
        }
    }
}
