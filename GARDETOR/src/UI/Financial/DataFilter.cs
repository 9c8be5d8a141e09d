/*
 * Merges a sequence of bars into one bar per week or month. Add accumulates bars until one arrives
 * dated after the current period's end. finalize_ then stores that period as a bar, and Data
 * stores the period still open and returns the list.
 */
namespace GARDETOR.UI.Financial
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using GARDETOR.Proxy.Financial;
    using GARDETOR.Data.Financial;
    using GARDETOR.Systems;
    using GARDETOR.Systems.System32;
    using GARDETOR.Data.Metabase;
    
    [Serializable()]
    internal sealed class DataFilter : IDisposable
    {
        private List<_HLOCInfo> data_;
        /// <summary>
        /// date_ is the current period's end date, not the date of its first bar, and Add compares
        /// each new bar against it.
        /// </summary>
        private DateTime date_;
        private double open_, high_, low_, close_;
        private double change_, changeperc_;
        private double volume_, openInt_;
        private bool isreset_;
        private DataFilterPeriod dfperiod_;

        public DataFilter(DataFilterPeriod dfPeriod) 
        { data_ = new List<_HLOCInfo>(); isreset_ = true; dfperiod_ = dfPeriod; }

        public void Dispose() { if ( data_ != null ) { data_.Clear(); } data_ = null; }

        public void Add(_HLOCInfo info)
        {
            // A bar dated on or before date_ is merged into the current period.
            if ((!isreset_) && (info.Date > date_))
                { finalize_(); isreset_ = true; }

            if (isreset_)
            {
                date_ = getDate_(info.Date);
                open_ = info.Open;
                high_ = info.High;
                low_ = info.Low;
                change_ = 0.0;
                changeperc_ = 0.0;
                volume_ = 0.0;
                openInt_ = 0.0;
                isreset_ = false;
            }
            else
            {
                high_ = Math.Max(high_, info.High);
                low_ = Math.Min(low_, info.Low);
            }

            close_ = info.Close;
            volume_ += info.Volume;
            // openInt_ is reset for each period, so open interest adds up within the period only.
            openInt_ += info.Open_int;
        }

        private DateTime getDate_(DateTime date)
        {
            DateTime d = date;
            if (dfperiod_ == DataFilterPeriod.dfWeek)
            {
                // DayOfWeek counts Sunday as 0 and Friday as 5, so each date moves to the Friday
                // of its Sunday-to-Saturday week. Wednesday (3) moves forward 2 days, and Saturday
                // (6) moves back 1.
                int weekday = (int)DayOfWeek.Friday - (int)date.DayOfWeek;
                if (weekday != 0) { d = date.AddDays(weekday); }
            }
            else
            {
                // Any period other than week ends on the month's last day, the day before the 1st
                // of the next month. December is handled separately because month + 1 would be 13.
                int month = d.Month;
                int year = d.Year;
                if (month == 12)
                    { d = new DateTime(year, month, 31); }
                else
                    { d = new DateTime(year, month + 1, 1).AddDays(-1); }
            }
            return d;
        }

        private double getChange_(double close)
        {
            int count = data_.Count;
            // The first stored period has no earlier bar, so its change is 0.
            if (count == 0) { return 0.0; }
            return close - data_[count - 1].Close;
        }

        private void finalize_()
        {
            change_ = getChange_(close_);
            changeperc_ = 0.0;
            // The percentage is taken relative to the previous bar's close, e.g. a change of 5 from a
            // close of 100 gives 5.
            if ((close_ - change_) > 0.0)
                { changeperc_ = Math.Round(100 * change_ / (close_ - change_), 2); }
            // open_ comes from the period's first bar and close_ from its last; volume and open
            // interest are sums.
            _HLOCInfo info = new _HLOCInfo(date_, open_, high_, low_, close_, volume_, openInt_, change_, changeperc_);
            data_.Add(info);
        }

        public List<_HLOCInfo> Data { get { finalize_(); return data_; } }
    }
}
