/*
 * Holds one watch-list entry for a user: the counter's identity and categories, a mark value and a
 * chart flag. It also carries a day's price figures, the last recorded high and low with their
 * dates, and an alert count. Counter code, description, categories, mark value, chart flag and
 * user id are fixed by the constructor. The price figures, the high and low records, the alert
 * count and Stock_noVR have setters, so an entry can be refreshed in place. Compare, from
 * IMemInfoComparer, orders entries by any of seventeen fields, ascending or descending, and falls
 * back to ascending Stock_noVR.
 */
#region "Using..."
using System;
using GARDETOR.Data.Metabase;
#endregion

namespace GARDETOR.Data.Financial
{
    #region "Class..."
    [Serializable()]
    public sealed class WatchListInfo : IMemInfoComparer
    {
        #region "private"
        /// <summary>
        /// Id and the other read-only values can only come from the constructor. The parameterless
        /// constructor leaves them at their defaults for good.
        /// </summary>
        private int id = 0;
        /// <summary>
        /// Stock_noVR is a string, so Compare orders it as text, and it is also the fallback sort
        /// key.
        /// </summary>
        private string stock_novr = string.Empty;
        private string cntr_code = string.Empty;
        private string cntr_descvr = string.Empty;
        private string market_cat = string.Empty;
        private string board_cat = string.Empty;
        /// <summary>
        /// A string flag rather than a boolean; its content is not checked here.
        /// </summary>
        private string isshowchart = string.Empty;
        /// <summary>
        /// Both dates default to the construction moment minus one hundred years. An entry with no
        /// recorded high or low therefore sorts first on these dates in ascending order and last in
        /// descending order.
        /// </summary>
        private DateTime lasthighdatevr = DateTime.Now.AddYears(-100);
        private DateTime lastlowdatevr = DateTime.Now.AddYears(-100);
        /// <summary>
        /// Numeric values default to zero, so a default entry sorts among zero-valued entries on
        /// any numeric field.
        /// </summary>
        private Decimal mark_val = 0;
        private int userid = 0;
        private Decimal novr = 0;
        private Decimal openvr = 0;
        private Decimal highvr = 0;
        private Decimal lowvr = 0;
        private Decimal closevr = 0;
        private Decimal volumevr = 0;
        private Decimal changevr = 0;
        private Decimal change_percvr = 0;
        private Decimal lasthighvalvr = 0;
        private Decimal lastlowvalvr = 0;
        /// <summary>
        /// An int count with no range check. It is neither used in Compare nor derived from other
        /// fields here.
        /// </summary>
        private int alertcntvr = 0;
        #endregion

        public WatchListInfo() { }

        /// <summary>
        /// Parameter order differs from the field declarations: Mark_val comes before Isshowchart,
        /// and each last high or low value is followed by its date. Values are stored without
        /// checks, so null strings stay null. For the four string sort keys, String.Compare treats
        /// null as less than any string.
        /// </summary>
        public WatchListInfo(int Id,
            string Stock_noVR,
            string Cntr_code,
            string Cntr_DescVR,
            string Market_cat,
            string Board_cat,
            Decimal Mark_val,
            string Isshowchart,
            int Userid,
            Decimal NoVR,
            Decimal OpenVR,
            Decimal HighVR,
            Decimal LowVR,
            Decimal CloseVR,
            Decimal VolumeVR,
            Decimal ChangeVR,
            Decimal Change_percVR,
            Decimal LastHighValVR,
            DateTime LastHighDateVR,
            Decimal LastLowValVR,
            DateTime LastLowDateVR,
            int AlertCntVR)
        {
            id = Id;
            stock_novr = Stock_noVR;
            cntr_code = Cntr_code;
            cntr_descvr = Cntr_DescVR;
            market_cat = Market_cat;
            board_cat = Board_cat;
            mark_val = Mark_val;
            isshowchart = Isshowchart;
            userid = Userid;
            novr = NoVR;
            openvr = OpenVR;
            highvr = HighVR;
            lowvr = LowVR;
            closevr = CloseVR;
            volumevr = VolumeVR;
            changevr = ChangeVR;
            change_percvr = Change_percVR;
            lasthighvalvr = LastHighValVR;
            lasthighdatevr = LastHighDateVR;
            lastlowvalvr = LastLowValVR;
            lastlowdatevr = LastLowDateVR;
            alertcntvr = AlertCntVR;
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
        /// Stock_noVR property.
        /// </summary>
        public string Stock_noVR
        {
            get
            {
                return stock_novr;
            }
            // Stock_noVR is the only string with a setter. Changing it also changes where the
            // entry falls under the default sort.
            set
            {
                stock_novr = value;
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
        /// Market_cat property.
        /// </summary>
        public string Market_cat
        {
            get
            {
                return market_cat;
            }
        }

        /// <summary>
        /// Board_cat property.
        /// </summary>
        public string Board_cat
        {
            get
            {
                return board_cat;
            }
        }

        /// <summary>
        /// Mark_val property.
        /// </summary>
        public Decimal Mark_val
        {
            get
            {
                return mark_val;
            }
        }

        /// <summary>
        /// Isshowchart property.
        /// </summary>
        public string Isshowchart
        {
            get
            {
                return isshowchart;
            }
        }

        /// <summary>
        /// Userid property.
        /// </summary>
        public int Userid
        {
            get
            {
                return userid;
            }
        }

        /// <summary>
        /// NoVR property.
        /// </summary>
        public Decimal NoVR
        {
            // Setting NoVR through AlertCntVR rewrites the stored figure with no check against the
            // others. For example, HighVR may be set below LowVR.
            get
            {
                return novr;
            }
            set
            {
                novr = value;
            }
        }

        /// <summary>
        /// OpenVR property.
        /// </summary>
        public Decimal OpenVR
        {
            get
            {
                return openvr;
            }
            set
            {
                openvr = value;
            }
        }

        /// <summary>
        /// HighVR property.
        /// </summary>
        public Decimal HighVR
        {
            get
            {
                return highvr;
            }
            set
            {
                highvr = value;
            }
        }

        /// <summary>
        /// LowVR property.
        /// </summary>
        public Decimal LowVR
        {
            get
            {
                return lowvr;
            }
            set
            {
                lowvr = value;
            }
        }

        /// <summary>
        /// CloseVR property.
        /// </summary>
        public Decimal CloseVR
        {
            get
            {
                return closevr;
            }
            set
            {
                closevr = value;
            }
        }

        /// <summary>
        /// VolumeVR property.
        /// </summary>
        public Decimal VolumeVR
        {
            get
            {
                return volumevr;
            }
            set
            {
                volumevr = value;
            }
        }

        /// <summary>
        /// ChangeVR property.
        /// </summary>
        public Decimal ChangeVR
        {
            get
            {
                return changevr;
            }
            set
            {
                changevr = value;
            }
        }

        /// <summary>
        /// Change_percVR property.
        /// </summary>
        public Decimal Change_percVR
        {
            get
            {
                return change_percvr;
            }
            set
            {
                change_percvr = value;
            }
        }

        /// <summary>
        /// LastHighValVR property.
        /// </summary>
        public Decimal LastHighValVR
        {
            get
            {
                return lasthighvalvr;
            }
            set
            {
                lasthighvalvr = value;
            }
        }

        /// <summary>
        /// LastHighDateVR property.
        /// </summary>
        public DateTime LastHighDateVR
        {
            get
            {
                return lasthighdatevr;
            }
            // The date and value of the last high have separate setters, and nothing here keeps
            // them in step; the same holds for the last low.
            set
            {
                lasthighdatevr = value;
            }
        }

        /// <summary>
        /// LastLowValVR property.
        /// </summary>
        public Decimal LastLowValVR
        {
            get
            {
                return lastlowvalvr;
            }
            set
            {
                lastlowvalvr = value;
            }
        }

        /// <summary>
        /// LastLowDateVR property.
        /// </summary>
        public DateTime LastLowDateVR
        {
            get
            {
                return lastlowdatevr;
            }
            set
            {
                lastlowdatevr = value;
            }
        }

        /// <summary>
        /// AlertCntVR property.
        /// </summary>
        public int AlertCntVR
        {
            get
            {
                return alertcntvr;
            }
            set
            {
                alertcntvr = value;
            }
        }
        #endregion

        /// <summary>
        /// SortField is tested in the order below against lower-cased column names from a fresh
        /// Twatchlist built on every call. It must therefore arrive in lower case, and the first
        /// match wins. SortOrder must be exactly "ASC" for ascending; any other value swaps the
        /// arguments for descending. Id, Cntr_DescVR, Isshowchart, Userid and AlertCntVR have no
        /// branch and fall through to the default.
        /// </summary>
        public int Compare(string SortField, string SortOrder, object x, object y)
        {
            Twatchlist _columns = new Twatchlist();
            // Both objects are cast directly, so each must be a WatchListInfo; another type throws
            // InvalidCastException.
            WatchListInfo _x = (WatchListInfo)x;
            WatchListInfo _y = (WatchListInfo)y;

            //Sort by Stock_noVR
            if (SortField == _columns.Stock_noVR.ToLower())
            {
                // String.Compare with two strings compares by the current culture and is
                // case-sensitive. So "A10" sorts before "A9", because codes are ordered as text,
                // not as numbers.
                if (SortOrder == "ASC")
                    return String.Compare(_x.Stock_noVR, _y.Stock_noVR);
                else
                    return String.Compare(_y.Stock_noVR, _x.Stock_noVR);
            }

            //Sort by Cntr_code
            if (SortField == _columns.cntr_code.ToLower())
            {
                // Cntr_code, Market_cat and Board_cat use the same text comparison, so their order
                // also depends on the current culture.
                if (SortOrder == "ASC")
                    return String.Compare(_x.Cntr_code, _y.Cntr_code);
                else
                    return String.Compare(_y.Cntr_code, _x.Cntr_code);
            }

            //Sort by Market_cat
            if (SortField == _columns.market_cat.ToLower())
            {
                if (SortOrder == "ASC")
                    return String.Compare(_x.Market_cat, _y.Market_cat);
                else
                    return String.Compare(_y.Market_cat, _x.Market_cat);
            }

            //Sort by Board_cat
            if (SortField == _columns.board_cat.ToLower())
            {
                if (SortOrder == "ASC")
                    return String.Compare(_x.Board_cat, _y.Board_cat);
                else
                    return String.Compare(_y.Board_cat, _x.Board_cat);
            }

            //Sort by Mark_val
            if (SortField == _columns.mark_val.ToLower())
            {
                // Decimal fields compare by value. For example, Mark_val 1.20 against 1.35 gives a
                // negative result under "ASC" and a positive one otherwise.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Mark_val, _y.Mark_val);
                else
                    return Decimal.Compare(_y.Mark_val, _x.Mark_val);
            }

            //Sort by NoVR
            if (SortField == _columns.NoVR.ToLower())
            {
                // NoVR is a Decimal, unlike Stock_noVR, so it sorts by numeric value rather than
                // as text.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.NoVR, _y.NoVR);
                else
                    return Decimal.Compare(_y.NoVR, _x.NoVR);
            }

            //Sort by OpenVR
            if (SortField == _columns.OpenVR.ToLower())
            {
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.OpenVR, _y.OpenVR);
                else
                    return Decimal.Compare(_y.OpenVR, _x.OpenVR);
            }

            //Sort by HighVR
            if (SortField == _columns.HighVR.ToLower())
            {
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.HighVR, _y.HighVR);
                else
                    return Decimal.Compare(_y.HighVR, _x.HighVR);
            }

            //Sort by LowVR
            if (SortField == _columns.LowVR.ToLower())
            {
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.LowVR, _y.LowVR);
                else
                    return Decimal.Compare(_y.LowVR, _x.LowVR);
            }

            //Sort by CloseVR
            if (SortField == _columns.CloseVR.ToLower())
            {
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.CloseVR, _y.CloseVR);
                else
                    return Decimal.Compare(_y.CloseVR, _x.CloseVR);
            }

            //Sort by VolumeVR
            if (SortField == _columns.VolumeVR.ToLower())
            {
                // VolumeVR is a Decimal, so volumes beyond the range of int still compare by exact
                // value.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.VolumeVR, _y.VolumeVR);
                else
                    return Decimal.Compare(_y.VolumeVR, _x.VolumeVR);
            }

            //Sort by ChangeVR
            if (SortField == _columns.ChangeVR.ToLower())
            {
                // ChangeVR and Change_percVR are stored as given and never recomputed from OpenVR
                // or CloseVR here, so they can disagree with the price fields.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.ChangeVR, _y.ChangeVR);
                else
                    return Decimal.Compare(_y.ChangeVR, _x.ChangeVR);
            }

            //Sort by Change_percVR
            if (SortField == _columns.Change_percVR.ToLower())
            {
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.Change_percVR, _y.Change_percVR);
                else
                    return Decimal.Compare(_y.Change_percVR, _x.Change_percVR);
            }

            //Sort by LastHighValVR
            if (SortField == _columns.LastHighValVR.ToLower())
            {
                // LastHighValVR and LastLowValVR sort independently of their dates. Ties return
                // zero and leave the order to the sort routine.
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.LastHighValVR, _y.LastHighValVR);
                else
                    return Decimal.Compare(_y.LastHighValVR, _x.LastHighValVR);
            }

            //Sort by LastHighDateVR
            if (SortField == _columns.LastHighDateVR.ToLower())
            {
                // Dates compare by tick count, so two entries whose dates differ only by time of
                // day are still ordered.
                if (SortOrder == "ASC")
                    return DateTime.Compare(_x.LastHighDateVR, _y.LastHighDateVR);
                else
                    return DateTime.Compare(_y.LastHighDateVR, _x.LastHighDateVR);
            }

            //Sort by LastLowValVR
            if (SortField == _columns.LastLowValVR.ToLower())
            {
                if (SortOrder == "ASC")
                    return Decimal.Compare(_x.LastLowValVR, _y.LastLowValVR);
                else
                    return Decimal.Compare(_y.LastLowValVR, _x.LastLowValVR);
            }

            //Sort by LastLowDateVR
            if (SortField == _columns.LastLowDateVR.ToLower())
            {
                if (SortOrder == "ASC")
                    return DateTime.Compare(_x.LastLowDateVR, _y.LastLowDateVR);
                else
                    return DateTime.Compare(_y.LastLowDateVR, _x.LastLowDateVR);
            }

            // An unmatched SortField sorts ascending by Stock_noVR regardless of SortOrder.
            return String.Compare(_x.Stock_noVR, _y.Stock_noVR);
        }
        #endregion
    }
}
