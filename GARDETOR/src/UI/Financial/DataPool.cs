/*
 * Keeps price data in memory per unique id: each id maps to a cache holding day, week and month
 * bar lists, a counter summary and a price logarithm. Bars enter through the string-and-period
 * indexer, which copies them and, for daily data, refreshes the counter summary from the last bar.
 * GetWeekData can build week bars from day bars. AssignWeekHiLo then writes 52-week and
 * user-chosen-week highs and lows into the counter, so week data must be stored before it is
 * called. The integer indexers and Remove(int) find entries by their position in the dictionary's
 * enumeration.
 */
namespace GARDETOR.UI.Financial {
  using System;
  using System.Collections;
  using System.Collections.Generic;

  using GARDETOR.Data.Financial;
  using GARDETOR.Systems.System32;

  // 가격 데이터풀 ----------------------------------------------------------
  [Serializable]
  public sealed class DataPool {
    /// <summary>
    /// Maps each unique id to its cache; several members add an entry on first use, so even reads
    /// can grow this map.
    /// </summary>
    Dictionary<string, DataCache> index = new Dictionary<string, DataCache>();

    /// <summary>
    /// Run length of consecutive zero-volume day bars seen by GetWeekData; it is not reset between
    /// calls, so a run carries over from one call to the next.
    /// </summary>
    int blackout_ = 0;

    // wrapper for day, week and month data

    public List<_HLOCInfo> this[string UniqueId, DataPeriod dp] {
      // Returns the stored list itself, not a copy, so edits by the caller change the pool; an
      // unknown id gives a new empty list and adds nothing.
      get {
        List<_HLOCInfo> rtn = new List<_HLOCInfo>();

        if (index.ContainsKey(UniqueId) == false) {
          return rtn;
        }

        if (dp == DataPeriod.dpDaily) {
          rtn = index[UniqueId].DayData;
        } else if (dp == DataPeriod.dpWeekly) {
          rtn = index[UniqueId].WeekData;
        } else {
          rtn = index[UniqueId].MthData;
        }

        return rtn;
      }
      set {
        if (index.ContainsKey(UniqueId) == false) {
          index.Add(UniqueId, new DataCache(UniqueId));
        }

        // deep copy list to prevent a reference issue

        // copy only a day data
        // copy the latest day information to counter info, as well ...
        if (dp == DataPeriod.dpDaily) {
          List<_HLOCInfo> list = new List<_HLOCInfo>();

          foreach (_HLOCInfo src in value) {
            list.Add(new _HLOCInfo(src));
          }

          index[UniqueId].DayData = list;

          // An empty list still replaces DayData but leaves the counter info untouched, since
          // iLatest is then -1.
          int iLatest = value.Count - 1;
          if (iLatest >= 0) {
            double pcntChange = 0;

            // Needs more than two bars and a positive previous close. Otherwise the change stays 0.
            // The change is taken against the previous close, so closes 100 then 110 give
            // (110-100)/100 = 0.10, which is stored as 0.1.
            if (value.Count > 2 && value[iLatest - 1].Close > 0) {
              pcntChange = Convert.ToDouble((value[iLatest].Close - value[iLatest - 1].Close) / value[iLatest - 1].Close);
            }

            index[UniqueId].CounterInfo.Open_val = value[iLatest].Open;
            index[UniqueId].CounterInfo.High_val = value[iLatest].High;
            index[UniqueId].CounterInfo.Low_val = value[iLatest].Low;
            index[UniqueId].CounterInfo.Last_val = value[iLatest].Close;
            index[UniqueId].CounterInfo.Volume_val = value[iLatest].Volume;
            // Change is taken from the bar itself, rounded to the app's price decimals, while
            // Change_perc is computed here.
            index[UniqueId].CounterInfo.Change_val = Math.Round(value[iLatest].Change, AppInfo.PriceDecimal);
            // The fraction is rounded, not turned into a percentage: 0.1234 is stored as 0.12.
            index[UniqueId].CounterInfo.Change_perc = Math.Round(pcntChange, 2);
            index[UniqueId].CounterInfo.Open_int = value[iLatest].Open_int;
          }
        } else
        if (dp == DataPeriod.dpWeekly) {
          List<_HLOCInfo> list = new List<_HLOCInfo>();

          foreach (_HLOCInfo src in value) {
            list.Add(new _HLOCInfo(src));
          }

          index[UniqueId].WeekData = list;
        } else {
          List<_HLOCInfo> list = new List<_HLOCInfo>();

          foreach (_HLOCInfo src in value) {
            list.Add(new _HLOCInfo(src));
          }

          index[UniqueId].MthData = list;
        }
      }
    }

    // day, week and month data
    public List<_HLOCInfo> this[int id, DataPeriod dp] {
      // Walks the dictionary enumeration to the id-th entry; a negative id, or one not below
      // Count, leaves key empty and yields a new empty list.
      get {
        List<_HLOCInfo> rtn = new List<_HLOCInfo>();

        // find an id
        string key = string.Empty;
        int i = 0;
        IEnumerator iter = index.GetEnumerator();

        while (iter.MoveNext()) {
          if (i == id) {
            key = ((KeyValuePair<string, DataCache>)iter.Current).Key;
            break;
          }

          i++;
        }

        // go ...
        if (string.IsNullOrEmpty(key) == false) {
          if (dp == DataPeriod.dpDaily) {
            rtn = index[key].DayData;
          } else if (dp == DataPeriod.dpWeekly) {
            rtn = index[key].WeekData;
          } else {
            rtn = index[key].MthData;
          }
        }

        return rtn;
      }
    }

    // counter info
    public CounterInfo this[string UniqueId] {
      // Unlike the list indexer, reading an unknown id here adds a fresh cache, which changes
      // Count and the positions used by the integer members.
      get {
        if (index.ContainsKey(UniqueId) == false) {
          index.Add(UniqueId, new DataCache(UniqueId));
        }

        return index[UniqueId].CounterInfo;
      }
      set {
        if (index.ContainsKey(UniqueId) == false) {
          index.Add(UniqueId, new DataCache(UniqueId));
        }

        index[UniqueId].CounterInfo = value;
      }
    }

    // index - unique id
    public CounterInfo this[int id] {
      // Same positional walk as the list indexer; an out-of-range id returns null rather than an
      // empty object.
      get {
        CounterInfo rtn = null;

        // find an id
        string key = string.Empty;
        int i = 0;
        IEnumerator iter = index.GetEnumerator();

        while (iter.MoveNext()) {
          if (i == id) {
            key = ((KeyValuePair<string, DataCache>)iter.Current).Key;
            break;
          }

          i++;
        }

        // go ...
        if (string.IsNullOrEmpty(key) == false) {
          rtn = index[key].CounterInfo;
        }

        return rtn;
      }
    }

    // 블랙아웃 -----------------------------------------------------------------

    public int Blackout {
      get { return blackout_; }
    }

    // log assignment function --------------------------------------------------

    public void AssignLog(string UniqueId, PriceLogarithm logarithm) {
      // Adds a cache for a new id before storing the logarithm, as the counter setter does.
      if (index.ContainsKey(UniqueId) == false) {
        index.Add(UniqueId, new DataCache(UniqueId));
      }

      index[UniqueId].Logarithm = logarithm;
    }

    public PriceLogarithm GetLog(string UniqueId) {
      // An unknown id gets a new PriceLogarithm that is not stored, so the pool is not changed.
      if (index.ContainsKey(UniqueId) == false) {
        return new PriceLogarithm();
      }

      // For a cache made with the four-argument constructor this is null, since that constructor
      // sets no logarithm.
      return index[UniqueId].Logarithm;
    }

    // -------------------------------------------------------------------------

    public List<_HLOCInfo> GetWeekData(List<_HLOCInfo> day) {
      // Each day bar goes to a DataFilter set for weeks, and its Data is returned; the result is
      // not stored, so callers assign it through the list indexer.
      DataFilter filter = new DataFilter(DataFilterPeriod.dfWeek);

      foreach (_HLOCInfo hl in day) {
        filter.Add(hl);

        // Example: starting from 0, volumes 5, 0, 0 leave blackout_ at 2, and a later nonzero
        // volume resets it to 0.
        if (hl.Volume == 0) {
          blackout_++;
        } else {
          blackout_ = 0;
        }
      }

      return filter.Data;
    }

    public void AssignWeekHiLo(string UniqueId, int WeekHiLoUser) {
      // Throws KeyNotFoundException for an id with no cache, since the dictionary indexer is used
      // directly.
      List<_HLOCInfo> week = index[UniqueId].WeekData;
      CounterStatInfo sInfo = AssignWeekHiLo(week, WeekHiLoUser);

      // assign
      index[UniqueId].CounterInfo.WeekHi = sInfo.WeekHi;
      index[UniqueId].CounterInfo.WeekLo = sInfo.WeekLo;

      index[UniqueId].CounterInfo.CustomWeekHi = sInfo.CustomWeekHi;
      index[UniqueId].CounterInfo.CustomWeekLo = sInfo.CustomWeekLo;
    }

    public CounterStatInfo AssignWeekHiLo(List<_HLOCInfo> week, int WeekHiLoUser) {
      CounterStatInfo rtn = new CounterStatInfo();
     
      // calc.
      int count = week.Count - 1;

      double fiftytwo_h = 0;
      // 999999 marks that no low was seen and is turned into 0 in the finally block; highs start
      // at 0.
      double fiftytwo_l = 999999;

      double fdbk_h = 0;
      double fdbk_l = 999999;

      // cons. weeks from now
      int _cWeek = Math.Max(0, WeekHiLoUser);
      int maxWeeks = Math.Max(52, _cWeek);
      // An empty list gives count -1 and start_index 0, so the loop does not run and all results
      // come out 0.
      int start_index = count - Math.Min(count, maxWeeks);

      // When there are no more bars than the window, the flag starts true and every visited bar
      // counts.
      bool fiftyB = count <= 52;
      bool fdbkB = count <= _cWeek;

      try {
        for (int i = start_index ; i < count; i++) {
          double high = week[i].High;
          double low = week[i].Low;

          // 52 week h,l
          if (fiftyB == false) {
            // The bar that flips the flag is not itself counted: 60 bars give count 59 and
            // start_index 7, so bar 7 only sets the flag and bars 8 to 58 feed the range.
            if ((count - i) <= 52) {
              fiftyB = true;
            }
          } else {
            fiftytwo_h = Math.Max(fiftytwo_h, high);
            fiftytwo_l = Math.Min(fiftytwo_l, low);
          }

          // custom week h, l
          if (fdbkB == false) {
            if ((count - i) <= _cWeek) {
              fdbkB = true;
            }
          } else {
            fdbk_h = Math.Max(fdbk_h, high);
            fdbk_l = Math.Min(fdbk_l, low);
          }
        }
      } catch (Exception e) {
        // A failure inside the loop is logged as a warning, and the finally block still builds the
        // result from what was gathered; a null list throws earlier, at week.Count.
        DebugSystem.Log(typeof(DataPool), "AssignWeekHiLo", e.Message, EventType.Warning);
      } finally {
        // check for out of range ...
        if (count == 1) {
          rtn.WeekHi = 0;
          rtn.WeekLo = 0;

          rtn.CustomWeekHi = 0;
          rtn.CustomWeekLo = 0;
        } else {
          rtn.WeekHi = fiftytwo_h;
          rtn.WeekLo = fiftytwo_l;

          if (fiftytwo_l == 999999) {
            rtn.WeekLo = 0;
          }

          rtn.CustomWeekHi = fdbk_h;
          rtn.CustomWeekLo = fdbk_l;

          if (fdbk_l == 999999) {
            rtn.CustomWeekLo = 0;
          }
        }
      }

      return rtn;
    }

    // remove
    public bool Remove(int i) {
      bool rtn = false;

      // An out-of-range position returns false without walking the map.
      if (i < 0 || i > index.Count - 1) {
        return false;
      }

      // find an id
      string key = string.Empty;

      int j = 0;

      IEnumerator iter = index.GetEnumerator();

      while (iter.MoveNext()) {
        if (j == i) {
          key = ((KeyValuePair<string, DataCache>)iter.Current).Key;
          break;
        }

        j++;
      }

      // go ...
      if (string.IsNullOrEmpty(key) == false) {
        // Positions are recomputed on every call, so after a removal the same number can name a
        // different entry.
        rtn = index.Remove(key);
      }

      return rtn;
    }

    public bool Remove(string UniqueId) {
      bool rtn = false;

      if (index.ContainsKey(UniqueId)) {
        rtn = index.Remove(UniqueId);
      }

      return rtn;
    }

    public int Count {
      get { return index.Count; }
    }

    public bool ContainsKey(string Key) {
      return index.ContainsKey(Key);
    }

    public void Clear() {
      // Drops every cache, so Count becomes 0; blackout_ keeps its value.
      index.Clear();
    }
  }

  /// <summary>
  /// Holds one id's counter info, logarithm and three bar lists; the pool reads and replaces them
  /// through the properties below.
  /// </summary>
  [Serializable]
  sealed class DataCache {
    CounterInfo counter_;
    PriceLogarithm logarithm_;

    List<_HLOCInfo> daydata_;
    List<_HLOCInfo> weekdata_;
    List<_HLOCInfo> mthdata_;

    /// <summary>
    /// Starts with empty lists and a logarithm whose PriceAction is None, so a new entry can be
    /// read before any data arrives.
    /// </summary>
    public DataCache(string UniqueId) {
      counter_ = new CounterInfo(UniqueId);

      daydata_ = new List<_HLOCInfo>();
      weekdata_ = new List<_HLOCInfo>();
      mthdata_ = new List<_HLOCInfo>();

      logarithm_ = new PriceLogarithm();
      logarithm_.PriceAction = PriceAction.None;
    }

    /// <summary>
    /// Keeps the given counter and lists by reference without copying, and leaves the logarithm
    /// null.
    /// </summary>
    public DataCache(CounterInfo info, List<_HLOCInfo> DayData, List<_HLOCInfo> WeekData, List<_HLOCInfo> MthData) {
      counter_ = info;

      daydata_ = DayData;
      weekdata_ = WeekData;
      mthdata_ = MthData;
    }

    public CounterInfo CounterInfo {
      get { return counter_; }
      set { counter_ = value; }
    }

    public PriceLogarithm Logarithm {
      get { return logarithm_; }
      set { logarithm_ = value; }
    }

    public List<_HLOCInfo> DayData {
      get { return daydata_; }
      set { daydata_ = value; }
    }

    public List<_HLOCInfo> WeekData {
      get { return weekdata_; }
      set { weekdata_ = value; }
    }

    public List<_HLOCInfo> MthData {
      get { return mthdata_; }
      set { mthdata_ = value; }
    }
  }
}
