/*
 * Keeps per-identifier market data in memory: each dictionary key maps to a DataCache holding a
 * counter snapshot, a price logarithm and daily, weekly and monthly bar lists. Callers store and
 * read bar lists through the two-argument indexers, and storing daily bars also refreshes the
 * counter's open, high, low, last, volume and change values from the newest bar. Positional
 * indexers and Remove(int) walk the dictionary in its enumeration order to turn a position into a
 * key. Weekly high/low figures are computed from the stored weekly list and written into the
 * counter, so weekly data must be stored for a key before AssignWeekHiLo(string, int) is called
 * for it.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Component
{
    [Serializable]
    internal sealed class DataCache
    {
        /// <summary>
        /// Snapshot of the latest quote; DataPool writes into it directly when daily bars are
        /// stored and when weekly highs and lows are assigned.
        /// </summary>
        CounterInfo counter_;
        PriceLogarithm logarithm_;
        /// <summary>
        /// Bar lists per period; DataPool's getters hand out these list objects themselves, so
        /// changes a caller makes to a returned list show up here.
        /// </summary>
        List<_HLOCInfo> daydata_, weekdata_, mthdata_;

        // Set up the Counter
        public DataCache(string UniqueId)
        {
            // Every cache DataPool creates for a missing key comes from this constructor, so new
            // entries start with empty lists and a logarithm whose PriceAction is None.
            counter_ = new CounterInfo(UniqueId);
            daydata_ = new List<_HLOCInfo>();
            weekdata_ = new List<_HLOCInfo>();
            mthdata_ = new List<_HLOCInfo>();

            logarithm_ = new PriceLogarithm();
            logarithm_.PriceAction = PriceAction.None;
        }

        /// <summary>
        /// Takes the given counter and lists as they are, without copying, and leaves logarithm_
        /// unset, so Logarithm reads null until it is assigned.
        /// </summary>
        public DataCache(CounterInfo info, List<_HLOCInfo> DayData, List<_HLOCInfo> WeekData, List<_HLOCInfo> MthData)
        {
            counter_ = info;
            daydata_ = DayData;
            weekdata_ = WeekData;
            mthdata_ = MthData;
        }

        public GARDETOR.Data.Financial.CounterInfo CounterInfo
        {
            get { return counter_; }
            set { counter_ = value; }
        }

        public PriceLogarithm Logarithm
        {
            get { return logarithm_; }
            set { logarithm_ = value; }
        }

        public List<_HLOCInfo> DayData
        {
            get { return daydata_; }
            set { daydata_ = value; }
        }

        public List<_HLOCInfo> WeekData
        {
            get { return weekdata_; }
            set { weekdata_ = value; }
        }

        public List<_HLOCInfo> MthData
        {
            get { return mthdata_; }
            set { mthdata_ = value; }
        }

    }

    [Serializable]
    public sealed class DataPool
    {
        /// <summary>
        /// Keyed by the unique identifier given to the string indexers; the positional members
        /// count entries in the order this dictionary enumerates them.
        /// </summary>
        Dictionary<string, DataCache> index = new Dictionary<string, DataCache>();

        /// <summary>
        /// Get & Set the value
        /// </summary>
        public List<_HLOCInfo> this[string UniqueId, DataPeriod dp]
        {
            get
            {
                List<_HLOCInfo> list = new List<_HLOCInfo>();

                // An unknown key yields a new empty list and adds no entry, unlike the setter.
                if (!index.ContainsKey(UniqueId))
                {
                    return list;
                }

                // Any period other than daily or weekly falls through to the monthly list.
                if (dp == DataPeriod.dpDaily)
                {
                    // Read the data
                    list = index[UniqueId].DayData;
                }
                else if (dp == DataPeriod.dpWeekly)
                {
                    list = index[UniqueId].WeekData;
                }
                else
                {
                    list = index[UniqueId].MthData;
                }

                // The stored list itself is returned, not a copy.
                return list;
            }
            set
            {
                // Storing data for a new key first creates its cache, so a later read finds it.
                if (!index.ContainsKey(UniqueId))
                {
                    index.Add(UniqueId, new DataCache(UniqueId));
                }

                // Set the data for the value
                if (dp == DataPeriod.dpDaily)
                {
                    // Each bar is rebuilt through the _HLOCInfo constructor that takes an entry,
                    // so the stored list is a different list object from value; value must not be
                    // null or the foreach throws.
                    List<_HLOCInfo> days = new List<_HLOCInfo>();
                    foreach (_HLOCInfo entry in value)
                    {
                        days.Add(new _HLOCInfo(entry));
                    }

                    // Remember all the days
                    index[UniqueId].DayData = days;

                    // Quick access for counter
                    int last = value.Count - 1;
                    // With no bars the daily list is still replaced by the empty one, but the
                    // counter keeps its previous values.
                    if (last < 0) return;

                    // Remember the last Counter info 
                    double pc = 0.0;
                    // Percent change needs at least three bars here, so with one or two bars it
                    // stays 0. It is a fraction of the previous close, e.g. closes 10 then 11 give
                    // (11-10)/10 = 0.1.
                    if (value.Count > 2 && value[last - 1].Close > 0)
                    {
                        pc = Convert.ToDouble((value[last].Close - value[last - 1].Close) / value[last - 1].Close);
                    }

                    // Only daily data updates the counter; weekly and monthly stores leave it
                    // unchanged.
                    index[UniqueId].CounterInfo.Open_val = value[last].Open;
                    index[UniqueId].CounterInfo.High_val = value[last].High;
                    index[UniqueId].CounterInfo.Low_val = value[last].Low;
                    index[UniqueId].CounterInfo.Last_val = value[last].Close;
                    index[UniqueId].CounterInfo.Volume_val = value[last].Volume;
                    // Change is taken from the newest bar and rounded to AppInfo.PriceDecimal
                    // places, while the percent fraction is rounded to two places, e.g. 0.1234
                    // becomes 0.12.
                    index[UniqueId].CounterInfo.Change_val = Math.Round(value[last].Change, AppInfo.PriceDecimal);
                    index[UniqueId].CounterInfo.Change_perc = Math.Round(pc, 2);
                    index[UniqueId].CounterInfo.Open_int = value[last].Open_int;
                    
                }
                else if (dp == DataPeriod.dpWeekly)
                {
                    // Weekly and monthly bars are stored the same way as daily ones, rebuilt one
                    // by one into a new list.
                    List<_HLOCInfo> weeks = new List<_HLOCInfo>();
                    foreach (_HLOCInfo entry in value)
                    {
                        weeks.Add(new _HLOCInfo(entry));
                    }

                    // Remember all the weeks
                    index[UniqueId].WeekData = weeks;
                }
                else
                {
                    List<_HLOCInfo> months = new List<_HLOCInfo>();
                    foreach (_HLOCInfo entry in value)
                    {
                        months.Add(new _HLOCInfo(entry));
                    }

                    // Remember all the months
                    index[UniqueId].MthData = months;
                }
            }
        }

        /// <summary>
        /// Read-only positional access: id 0 is the first key enumerated, and when no entry sits at
        /// position id an empty list is returned.
        /// </summary>
        public List<_HLOCInfo> this[int id, DataPeriod dp]
        {
            get
            {
                List<_HLOCInfo> list = new List<_HLOCInfo>();

                // Convert to Unique ID
                string result = string.Empty;
                int i = 0;
                foreach(KeyValuePair<string, DataCache> item in index)
                {
                    if (i == id)
                    {
                        result = item.Key;
                        break;
                    }

                    i++;
                }

                if (!string.IsNullOrEmpty(result))
                {
                    if (dp == DataPeriod.dpDaily)
                    {
                        // Read the data
                        list = index[result].DayData;
                    }
                    else if (dp == DataPeriod.dpWeekly)
                    {
                        list = index[result].WeekData;
                    }
                    else
                    {
                        list = index[result].MthData;
                    }
                }

                return list;
            }
        }


        // CounterInfo
        /// <summary>
        /// Get & Set the counter
        /// </summary>
        public CounterInfo this[string UniqueId]
        {
            get
            {
                // Reading a missing key creates and stores a fresh cache, so this getter can grow
                // the pool and never reports a key as absent.
                if (!index.ContainsKey(UniqueId))
                {
                    index.Add(UniqueId, new DataCache(UniqueId));
                }

                return index[UniqueId].CounterInfo;
            }
            set
            {
                if (!index.ContainsKey(UniqueId))
                {
                    index.Add(UniqueId, new DataCache(UniqueId));
                }

                index[UniqueId].CounterInfo = value;
            }
        }

        public CounterInfo this[int id]
        {
            get
            {
                // Unlike the string form, a position with no entry returns null and adds nothing.
                CounterInfo counter = null;
                string result = string.Empty;
                int i = 0;
                foreach (KeyValuePair<string, DataCache> item in index)
                {
                    if (i == id)
                    {
                        result = item.Key;
                        break;
                    }

                    i++;
                }

                if (!string.IsNullOrEmpty(result))
                {
                    counter = index[result].CounterInfo;
                }

                return counter;
            }
        }

        /// <summary>
        /// Data handling for logarithm value (incl days des).
        /// </summary>
        public void AssignLog(string UniqueId, PriceLogarithm logarithm)
        {
            if (!index.ContainsKey(UniqueId))
            {
                // Adds the key if needed, so the logarithm is kept even before any bars are
                // stored.
                index.Add(UniqueId, new DataCache(UniqueId));
            }

            index[UniqueId].Logarithm = logarithm;
        }

        public PriceLogarithm GetLog(string UniqueId)
        {
            if (!index.ContainsKey(UniqueId))
            {
                // A missing key gets a new PriceLogarithm that is not stored, so changes to it are
                // lost unless passed to AssignLog.
                return new PriceLogarithm();
            }

            return index[UniqueId].Logarithm;
        }

        /// <summary>
        /// Filter Daily data into weekly data
        /// </summary>
        /// <param name="day">daily data</param>
        /// <returns>weekly data</returns>
        public List<_HLOCInfo> GetWeekData(List<_HLOCInfo> day)
        {
            // Feeds every daily bar in list order into a weekly DataFilter and returns what it
            // gathered; the pool itself is neither read nor changed.
            DataFilter df = new DataFilter(DataFilterPeriod.dfWeek);
            foreach (_HLOCInfo value in day)
            {
                df.Add(value);
            }

            return df.Data;
        }

        /// <summary>
        /// Assign Hi Lo for week based on specific UnqiueId
        /// </summary>
        /// <param name="UniqueId">Unique Indentifier, Stock/Indices Code</param>
        public void AssignWeekHiLo(string UniqueId, int WeekHiLoUser)
        {
            // Getting the week data
            List<_HLOCInfo> week = index[UniqueId].WeekData;
            // The key must already exist, since indexing the dictionary with an unknown key throws
            // KeyNotFoundException; only the four high/low fields are copied and the other counter
            // values stay.
            CounterInfo hilo = AssignWeekHiLo(week, WeekHiLoUser);

            index[UniqueId].CounterInfo.WeekHi = hilo.WeekHi;
            index[UniqueId].CounterInfo.WeekLo = hilo.WeekLo;
            index[UniqueId].CounterInfo.CustomWeekHi = hilo.CustomWeekHi;
            index[UniqueId].CounterInfo.CustomWeekLo = hilo.CustomWeekLo;
        }

        /// <summary>
        /// Assign Hi Lo for week
        /// </summary>
        public CounterInfo AssignWeekHiLo(List<_HLOCInfo> week, int WeekHiLoUser)
        {
            CounterInfo hiLo = new CounterInfo();

            // weekSize is the index of the newest bar, and the loop stops before it, so the newest
            // bar is never scanned.
            int weekSize = week.Count - 1;

            // reseting the hi and low values
            double hi = 0.0;
            // Starting values: a window in which no bar is scanned reports high 0 and low 999999.
            double lo = 999999;
            double hi_user = 0.0;
            double lo_user = 999999;

            // Get all Default recs 
            int user = WeekHiLoUser <= 0 ? 0 : WeekHiLoUser;
            // The scan starts far enough back for the longer of the two windows, 52 weeks or the
            // user count; a zero or negative user count leaves the user window empty, because no
            // bar then lies within it.
            int Pfv_default = Math.Max(52, user);
            int start = weekSize - Math.Min(weekSize, Pfv_default);
            // With weekSize at most 52, start is 0 and the 52-week window is on from the start, so
            // every bar but the newest counts.
            bool isDefault = weekSize <= 52;
            bool isUser = weekSize <= user;

            // week must not be null, as week.Count is read before this try; any exception inside
            // the loop is swallowed and the extremes found so far are returned.
            try
            {
                // Assigning the Week Hi and Lo
                for (int i = start; i < weekSize; i++)
                {
                    double high = week[i].High;
                    double low = week[i].Low;

                    // With more bars, the bar exactly 52 back from weekSize only switches the
                    // window on and is not counted: 60 bars give weekSize 59 and start 7, i = 7
                    // switches it on, and bars 8 to 58, 51 in all, set WeekHi and WeekLo.
                    if (!isDefault && weekSize - i <= 52)
                    {
                        isDefault = true;
                    }
                    else if (isDefault)
                    {
                        hi = Math.Max(hi, high);
                        lo = Math.Min(lo, low);
                    }

                    // The user window works the same way: with user 104 and 201 bars, weekSize is
                    // 200 and start 96, bar 96 switches it on and bars 97 to 199 are counted.
                    if (!isUser && weekSize - i <= user)
                    {
                        isUser = true;
                        continue;
                    }
                    else if (isUser)
                    {
                        hi_user = Math.Max(hi_user, high);
                        lo_user = Math.Min(lo_user, low);
                    }
                }
            }
            catch (Exception)
            {
            }

            // Remembering it 
            hiLo.WeekHi = hi;
            hiLo.WeekLo = lo;
            hiLo.CustomWeekHi = hi_user;
            hiLo.CustomWeekLo = lo_user;

            return hiLo;
        }

        /// <summary>
        /// Remove the data for specific index
        /// </summary>
        public bool Remove(int i)
        {
            bool result = false;
            // A position outside 0..Count-1 returns false without walking the dictionary.
            if (i < 0 || i > index.Count - 1)
            {
                return false;
            }

            // Convert to Unique ID
            string id = string.Empty;
            int r = 0;
            // Finds the key at that position in enumeration order, the same order the positional
            // indexers use.
            foreach (KeyValuePair<string, DataCache> item in index)
            {
                if (r == i)
                {
                    id = item.Key;
                    break;
                }

                r++;
            }

            if (!string.IsNullOrEmpty(id))
            {
                result = index.Remove(id);
            }

            return result;
        }

        public bool Remove(string UniqueId)
        {
            // True only when the key was present and its cache was removed.
            return (index.ContainsKey(UniqueId) && index.Remove(UniqueId));
        }

        public int Count
        {
            get { return index.Count; }
        }

        // Check for existance
        public bool ContainsKey(string Key)
        {
            return index.ContainsKey(Key);
        }

        // Purge to save memory
        public void Clear()
        {
            // Drops every cache, counters and logarithms included, so later string-indexer reads
            // start from fresh entries.
            index.Clear();
        }
    }
}
