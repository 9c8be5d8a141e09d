/*
 * Holds one end-of-day record for a counter: its id, code, description, trade date and status. It
 * also carries the reference, open, high, low, last, change, change-percentage, volume and
 * open-interest values. All values are set once through the constructor and exposed read-only.
 * Compare, from IMemInfoComparer, lets a list of records be ordered by last value, change, change
 * percentage or volume, each ascending or descending.
 */
#region "Using..."
using System;
using GARDETOR.Data.Metabase;
#endregion

namespace GARDETOR.Data.Financial
{
    #region "Class..."
    [Serializable()]
    public sealed class CounterEODInfo : IMemInfoComparer
    {
        #region "private"
        private int id = 0;
        /// <summary>
        /// Strings default to empty, so a default instance returns empty strings rather than null.
        /// </summary>
        private string cntr_code = string.Empty;
        private string cntr_descvr = string.Empty;
        private string status = string.Empty;
        /// <summary>
        /// Defaults to the construction moment minus one hundred years, so an instance from the
        /// parameterless constructor has a very old trade date.
        /// </summary>
        private DateTime trandate = DateTime.Now.AddYears(-100);
        /// <summary>
        /// All numeric values default to zero. They stay zero for an instance built without
        /// arguments, since no property has a setter.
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
        #endregion

        public CounterEODInfo() { }

        /// <summary>
        /// Parameters do not follow the field declaration order: Trandate comes second and Status
        /// last, so positional callers must match this list. Values are stored without checks, and
        /// null strings are kept as null.
        /// </summary>
        public CounterEODInfo(int Id,
            DateTime Trandate,
            string Cntr_code,
            string Cntr_DescVR,
            Decimal Ref_val,
            Decimal Open_val,
            Decimal High_val,
            Decimal Low_val,
            Decimal Last_val,
            Decimal Change_val,
            Decimal Change_perc,
            Decimal Volume_val,
            Decimal Open_int,
            string Status)
        {
            id = Id;
            trandate = Trandate;
            cntr_code = Cntr_code;
            cntr_descvr = Cntr_DescVR;
            ref_val = Ref_val;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            change_val = Change_val;
            change_perc = Change_perc;
            volume_val = Volume_val;
            open_int = Open_int;
            status = Status;
        }

        #region Reader properties...
        /// <summary>
        /// Id property.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Trandate property.
        /// </summary>
        public DateTime Trandate
        {
            get
            {
                return trandate;
            }
        }

        /// <summary>
        /// Cntr_code property.
        /// </summary>
        public string Cntr_code
        {
            get
            {
                return cntr_code;
            }
        }

        /// <summary>
        /// Cntr_DescVR property.
        /// </summary>
        public string Cntr_DescVR
        {
            get
            {
                return cntr_descvr;
            }
        }

        /// <summary>
        /// Ref_val property.
        /// </summary>
        public Decimal Ref_val
        {
            get
            {
                return ref_val;
            }
        }

        /// <summary>
        /// Open_val property.
        /// </summary>
        public Decimal Open_val
        {
            get
            {
                return open_val;
            }
        }

        /// <summary>
        /// High_val property.
        /// </summary>
        public Decimal High_val
        {
            get
            {
                return high_val;
            }
        }

        /// <summary>
        /// Low_val property.
        /// </summary>
        public Decimal Low_val
        {
            get
            {
                return low_val;
            }
        }

        /// <summary>
        /// Last_val property.
        /// </summary>
        public Decimal Last_val
        {
            get
            {
                return last_val;
            }
        }

        /// <summary>
        /// Change_val property.
        /// </summary>
        public Decimal Change_val
        {
            get
            {
                return change_val;
            }
        }

        /// <summary>
        /// Change_perc property.
        /// </summary>
        public Decimal Change_perc
        {
            get
            {
                return change_perc;
            }
        }

        /// <summary>
        /// Volume_val property.
        /// </summary>
        public Decimal Volume_val
        {
            get
            {
                return volume_val;
            }
        }

        /// <summary>
        /// Open_int property.
        /// </summary>
        public Decimal Open_int
        {
            get
            {
                return open_int;
            }
        }

        /// <summary>
        /// Status property.
        /// </summary>
        public string Status
        {
            get
            {
                return status;
            }
        }
        #endregion

        /// <summary>
        /// Each SortField test compares against a lower-cased column name from a fresh Tcountereod,
        /// so SortField must arrive in lower case. The tests run in the order below, and the first
        /// match returns. SortOrder must be exactly "ASC" for ascending; any other value reverses
        /// the arguments to sort descending. For example, Last_val 1.20 against 1.35 gives a
        /// negative result under "ASC" and a positive one otherwise.
        /// </summary>
        public int Compare(string SortField, string SortOrder, object x, object y)
        {
            Tcountereod _columns = new Tcountereod();
            // Both objects are cast directly, so each must be a CounterEODInfo; any other type
            // throws InvalidCastException before a comparison is made.
            CounterEODInfo _x = (CounterEODInfo)x;
            CounterEODInfo _y = (CounterEODInfo)y;

            //Sort by LastVal
            if (SortField == _columns.last_val.ToLower())
            {
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Last_val, _y.Last_val);
                else
                    return Decimal.Compare(_y.Last_val, _x.Last_val);
            }

            //Sort by ChangeVal
            if (SortField == _columns.change_val.ToLower())
            {
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Change_val, _y.Change_val);
                else
                    return Decimal.Compare(_y.Change_val, _x.Change_val);
            }

            //Sort by ChangePerc
            if (SortField == _columns.change_perc.ToLower())
            {
                // Change_perc is compared as the stored decimal value, whatever scale the caller
                // supplied.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Change_perc, _y.Change_perc);
                else
                    return Decimal.Compare(_y.Change_perc, _x.Change_perc);
            }

            //Sort by VolumeVal
            if (SortField == _columns.volume_val.ToLower())
            {
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Volume_val, _y.Volume_val);
                else
                    return Decimal.Compare(_y.Volume_val, _x.Volume_val);
            }

            // A SortField matching none of the four names falls back to ascending Last_val and
            // ignores SortOrder. So "DESC" with an unknown field still sorts low to high.
            return Decimal.Compare(_x.Last_val, _y.Last_val);
        }
    }
    #endregion
}
