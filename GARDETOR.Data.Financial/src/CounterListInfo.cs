/*
 * Holds one counter's price line for a trading day, built through one of three constructors and
 * read afterwards through getters only. The three filled forms set the price figures, year range
 * and basic codes, and differ in how many rank and descriptive fields they add; whatever a form
 * skips keeps its field default. Compare lets a list of these records be ordered by one of four
 * price columns. It picks the column by matching the caller's sort key against lower-cased names
 * read from a fresh Tcounterlist, and falls back to last price ascending when no column matches.
 */
#region "Using..."
using System;
using GARDETOR.Data.Metabase;
#endregion

namespace GARDETOR.Data.Financial
{
    #region "Class..."

    /// <summary>
    /// One counter's price line for a trading day, read-only after construction and sortable by
    /// last price, change, change percentage or volume.
    /// </summary>
    [Serializable()]
    public sealed class CounterListInfo : IMemInfoComparer
    {
        #region "private"

        /// <summary>
        /// Every field has a default so fields a constructor leaves unset read as zero, empty
        /// string or DateTime.MinValue rather than null.
        /// </summary>
        private int id = 0;
        /// <summary>
        /// The trade date defaults to DateTime.MinValue, a fixed value, so every record built with
        /// the parameterless constructor holds the same date.
        /// </summary>
        private DateTime trandate = DateTime.MinValue;
        /// <summary>
        /// Only the two longer constructors set the trade time; a record from the short form keeps
        /// DateTime.MinValue here even though its trade date is real.
        /// </summary>
        private DateTime trantime = DateTime.MinValue;
        /// <summary>
        /// The four rank fields are kept as strings and are not sort keys in Compare, so a
        /// numeric-looking rank would be ordered as text by any outside sort, not by value.
        /// </summary>
        private string rank_active = string.Empty;
        private string rank_gainer = string.Empty;
        private string rank_loser = string.Empty;
        private string rank_trend = string.Empty;
        /// <summary>
        /// The counter code is set by all three filled constructors, along with the market and
        /// board categories below it.
        /// </summary>
        private string cntr_code = string.Empty;
        private string market_cat = string.Empty;
        private string board_cat = string.Empty;
        /// <summary>
        /// Stock number through the active flag are filled only by the full constructor; the other
        /// two forms leave them as empty strings.
        /// </summary>
        private string stock_no = string.Empty;
        private string reuter_code = string.Empty;
        private string cntr_desc = string.Empty;
        private string cntr_marketurl = string.Empty;
        private string cntr_priurl = string.Empty;
        private string cntr_remarks = string.Empty;
        /// <summary>
        /// The active flag is a string, not a bool, so callers compare it as text.
        /// </summary>
        private string is_active = string.Empty;
        /// <summary>
        /// The price figures are stored exactly as passed. With a reference of 10 and a last price
        /// of 10.5, the change and change percentage are whatever the caller supplied; the class
        /// does not work out 0.5 or 5 itself.
        /// </summary>
        private Decimal ref_val = 0;
        private Decimal open_val = 0;
        private Decimal high_val = 0;
        private Decimal low_val = 0;
        private Decimal last_val = 0;
        private Decimal change_val = 0;
        private Decimal change_perc = 0;
        private Decimal volume_val = 0;
        private Decimal open_int = 0;
        /// <summary>
        /// The year high and low are set by every filled constructor and are never sort keys.
        /// </summary>
        private Decimal year_high = 0;
        private Decimal year_low = 0;

        #endregion

        /// <summary>
        /// Leaves every field at its default; used where an empty record is needed.
        /// </summary>
        public CounterListInfo()
        {
        }

        /// <summary>
        /// Short form without trade time, ranks or descriptive fields; those stay at their
        /// defaults.
        /// </summary>
        public CounterListInfo(int Id,
            DateTime Trandate,
            string Cntr_code,
            string Market_cat,
            string Board_cat,
            Decimal Ref_val,
            Decimal Open_val,
            Decimal High_val,
            Decimal Low_val,
            Decimal Last_val,
            Decimal Change_val,
            Decimal Change_perc,
            Decimal Volume_val,
            Decimal Open_int,
            Decimal Year_high,
            Decimal Year_low)
        {
            // Fields not named here keep their defaults: trade time stays MinValue and the ranks
            // and descriptive strings stay empty.
            id = Id;
            trandate = Trandate;
            cntr_code = Cntr_code;
            market_cat = Market_cat;
            board_cat = Board_cat;
            ref_val = Ref_val;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            change_val = Change_val;
            change_perc = Change_perc;
            volume_val = Volume_val;
            open_int = Open_int;
            year_high = Year_high;
            year_low = Year_low;
        }

        /// <summary>
        /// The Status argument is accepted but not stored, since this class has no status field;
        /// passing it has no effect.
        /// </summary>
        public CounterListInfo(int Id,
            DateTime Trandate,
            DateTime Trantime,
            string Rank_active,
            string Rank_gainer,
            string Rank_loser,
            string Rank_trend,
            string Cntr_code,
            string Market_cat,
            string Board_cat,
            Decimal Ref_val,
            Decimal Open_val,
            Decimal High_val,
            Decimal Low_val,
            Decimal Last_val,
            Decimal Change_val,
            Decimal Change_perc,
            Decimal Volume_val,
            Decimal Open_int,
            Decimal Year_high,
            Decimal Year_low,
            string Status)
        {
            // Matches the full form except that stock number, Reuters code, description, links,
            // remarks and active flag stay as empty strings.
            id = Id;
            trandate = Trandate;
            trantime = Trantime;
            rank_active = Rank_active;
            rank_gainer = Rank_gainer;
            rank_loser = Rank_loser;
            rank_trend = Rank_trend;
            cntr_code = Cntr_code;
            market_cat = Market_cat;
            board_cat = Board_cat;
            ref_val = Ref_val;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            change_val = Change_val;
            change_perc = Change_perc;
            volume_val = Volume_val;
            open_int = Open_int;
            year_high = Year_high;
            year_low = Year_low;
        }

        /// <summary>
        /// Full form that also fills the stock number, codes, description, links, remarks and
        /// active flag.
        /// </summary>
        public CounterListInfo(int Id,
            DateTime Trandate,
            DateTime Trantime,
            string Rank_active,
            string Rank_gainer,
            string Rank_loser,
            string Rank_trend,
            string Cntr_code,
            string Market_cat,
            string Board_cat,
            string Stock_no,
            string Reuter_code,
            string Cntr_desc,
            string Cntr_marketurl,
            string Cntr_priurl,
            string Cntr_remarks,
            string Is_active,
            Decimal Ref_val,
            Decimal Open_val,
            Decimal High_val,
            Decimal Low_val,
            Decimal Last_val,
            Decimal Change_val,
            Decimal Change_perc,
            Decimal Volume_val,
            Decimal Open_int,
            Decimal Year_high,
            Decimal Year_low)
        {
            // This is the only constructor that sets every field the class has.
            id = Id;
            trandate = Trandate;
            trantime = Trantime;
            rank_active = Rank_active;
            rank_gainer = Rank_gainer;
            rank_loser = Rank_loser;
            rank_trend = Rank_trend;
            cntr_code = Cntr_code;
            market_cat = Market_cat;
            board_cat = Board_cat;
            stock_no = Stock_no;
            reuter_code = Reuter_code;
            cntr_desc = Cntr_desc;
            cntr_marketurl = Cntr_marketurl;
            cntr_priurl = Cntr_priurl;
            cntr_remarks = Cntr_remarks;
            is_active = Is_active;
            ref_val = Ref_val;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            change_val = Change_val;
            change_perc = Change_perc;
            volume_val = Volume_val;
            open_int = Open_int;
            year_high = Year_high;
            year_low = Year_low;
        }

        #region Reader properties...
        /// <summary>
        /// No property in this class has a setter, so a changed price needs a new object rather
        /// than an update to an existing one.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
        }

        public DateTime Trandate
        {
            get
            {
                return trandate;
            }
        }

        /// <summary>
        /// Reads DateTime.MinValue for records built with the short constructor, so callers should
        /// not treat it as a real time without checking.
        /// </summary>
        public DateTime Trantime
        {
            get
            {
                return trantime;
            }
        }

        public string Rank_active
        {
            get
            {
                return rank_active;
            }
        }

        public string Rank_gainer
        {
            get
            {
                return rank_gainer;
            }
        }

        public string Rank_loser
        {
            get
            {
                return rank_loser;
            }
        }

        public string Rank_trend
        {
            get
            {
                return rank_trend;
            }
        }

        public string Cntr_code
        {
            get
            {
                return cntr_code;
            }
        }

        public string Market_cat
        {
            get
            {
                return market_cat;
            }
        }

        public string Board_cat
        {
            get
            {
                return board_cat;
            }
        }

        /// <summary>
        /// Empty for records built by either of the shorter constructors.
        /// </summary>
        public string Stock_no
        {
            get
            {
                return stock_no;
            }
        }

        public string Reuter_code
        {
            get
            {
                return reuter_code;
            }
        }

        public string Cntr_desc
        {
            get
            {
                return cntr_desc;
            }
        }

        public string Cntr_marketurl
        {
            get
            {
                return cntr_marketurl;
            }
        }

        public string Cntr_priurl
        {
            get
            {
                return cntr_priurl;
            }
        }

        public string Cntr_remarks
        {
            get
            {
                return cntr_remarks;
            }
        }

        public string Is_active
        {
            get
            {
                return is_active;
            }
        }

        public Decimal Ref_val
        {
            get
            {
                return ref_val;
            }
        }

        public Decimal Open_val
        {
            get
            {
                return open_val;
            }
        }

        public Decimal High_val
        {
            get
            {
                return high_val;
            }
        }

        public Decimal Low_val
        {
            get
            {
                return low_val;
            }
        }

        /// <summary>
        /// Last price is both one of the four sort columns and the key used when the sort key
        /// matches nothing.
        /// </summary>
        public Decimal Last_val
        {
            get
            {
                return last_val;
            }
        }

        public Decimal Change_val
        {
            get
            {
                return change_val;
            }
        }

        public Decimal Change_perc
        {
            get
            {
                return change_perc;
            }
        }

        public Decimal Volume_val
        {
            get
            {
                return volume_val;
            }
        }

        public Decimal Open_int
        {
            get
            {
                return open_int;
            }
        }

        /// <summary>
        /// The year high and low can be read but are not offered as sort columns.
        /// </summary>
        public Decimal Year_high
        {
            get
            {
                return year_high;
            }
        }

        public Decimal Year_low
        {
            get
            {
                return year_low;
            }
        }
        #endregion

        /// <summary>
        /// SortField is matched against lower-cased names from Tcounterlist, so the caller must
        /// pass the field name already in lower case or it falls through to the default.
        /// </summary>
        public int Compare(string SortField, string SortOrder, object x, object y)
        {
            // A new Tcounterlist is built on every comparison only to read its field names, so a
            // large sort creates one per call.
            Tcounterlist _columns = new Tcounterlist();
            // Both objects must be CounterListInfo; any other type throws an InvalidCastException
            // here.
            CounterListInfo _x = (CounterListInfo)x;
            // Both casts run before the sort key is checked, so a wrong object type throws even
            // when the key would have fallen through to the default.
            CounterListInfo _y = (CounterListInfo)y;

            //Sort by LastVal
            if (SortField == _columns.last_val.ToLower())
            {
                // Only the exact string "ASC" sorts ascending; "asc", null or any other value
                // sorts descending.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Last_val, _y.Last_val);
                else
                    return Decimal.Compare(_y.Last_val, _x.Last_val);
            }

            //Sort by ChangeVal
            if (SortField == _columns.change_val.ToLower())
            {
                // Descending swaps the arguments rather than negating the result. With changes of
                // -0.5 for x and 0.2 for y, Decimal.Compare(0.2, -0.5) returns 1, so x is placed
                // after y.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Change_val, _y.Change_val);
                else
                    return Decimal.Compare(_y.Change_val, _x.Change_val);
            }

            //Sort by ChangePerc
            if (SortField == _columns.change_perc.ToLower())
            {
                // There is no tie-breaker, so records with equal percentages return 0 and their
                // relative order is left to the sorting routine that calls this.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Change_perc, _y.Change_perc);
                else
                    return Decimal.Compare(_y.Change_perc, _x.Change_perc);
            }

            //Sort by VolumeVal
            if (SortField == _columns.volume_val.ToLower())
            {
                // Volume is a decimal like the price fields, so it is compared by value with no
                // rounding.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Volume_val, _y.Volume_val);
                else
                    return Decimal.Compare(_y.Volume_val, _x.Volume_val);
            }

            // An unknown or null SortField sorts by last price ascending, whatever SortOrder says.
            return Decimal.Compare(_x.Last_val, _y.Last_val);
        }
    }
    #endregion
}
