/*
 * Rolls daily price bars into weekly bars (dfWeek) or, for any other period value, monthly bars.
 * Each Add either extends the open bar or, once a bar dated past the current period end arrives,
 * closes it with finalize_ and starts a new one keyed to the period end from getDate_. Closed bars
 * carry their change and percent change against the previous closed bar. Reading Data closes the
 * bar still open and returns the list.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Component
{
    [Serializable]
    sealed class DataFilter : IDisposable
    {
        List<_HLOCInfo> data_;
        
        /// <summary>
        /// End date of the open period, a Friday or a month's last day; bars dated up to it join
        /// the open bar.
        /// </summary>
        DateTime	date_;
        double		open_;
        double		high_;
        double		low_;
        double		close_;
        double		change_;
        double		changeperc_;
        double		volume_;
        double		openInt_;
        /// <summary>
        /// True when the next Add must start a new bar rather than extend the open one.
        /// </summary>
        bool		isreset_;
        DataFilterPeriod	dfperiod_;
        public DataFilter(DataFilterPeriod dfPeriod)
        {
            data_ = new List<_HLOCInfo>();
            isreset_ = true;
            dfperiod_ = dfPeriod;
        }

        public void Dispose()
        {
            if (data_ != null)
                data_.Clear();
            data_ = null;
        }

        public void Add(_HLOCInfo info)
        {
            // A bar dated after the period end closes the open bar first, so the reset branch
            // below opens the next one.
            if (!isreset_ && info.Date > date_)
            {
                finalize_();
                isreset_ = true;
            }
            if (isreset_)
            {
                date_ = getDate_(info.Date);
                open_ = info.Open;
                high_ = info.High;
                low_ = info.Low;
                change_ = 0;
                changeperc_ = 0;
                volume_ = 0;
                openInt_ = 0;
                isreset_ = false;
            }
            else
            {
                high_ = Math.Max(high_, info.High);
                low_ = Math.Min(low_, info.Low);
            }
            close_ = info.Close;
            volume_ += info.Volume;
            // Open interest is reset for each bar, so it adds up within the period only.
            openInt_ += info.Open_int;
        }
        private DateTime getDate_(DateTime date)
        {
            DateTime dt = date;
            if(dfperiod_==DataFilterPeriod.dfWeek)
            {
                // DayOfWeek counts Sunday as 0, so a Wednesday (3) moves 2 days ahead to Friday, a
                // Sunday moves 5 days ahead, and a Saturday (6) moves back one day to the Friday
                // before.
                int delta = 5 - (int)date.DayOfWeek;
                if(delta!=0)
                    dt = date.AddDays(delta);
            }
            else
            {
                // Month path gives the month's last day as the day before the first of the next
                // month; December is set to the 31st directly, since month+1 would be 13.
                int month = dt.Month;
                int year = dt.Year;
                if(month== 12)
                    dt = new DateTime(year, month, 31);
                else
                    dt = new DateTime(year, month+1, 1).AddDays(-1);
            }
            return dt;
        }
        private double getChange_(double close)
        {
            // Change is measured against the last closed bar; the first bar gets 0.
            int index = data_.Count;
            if (index == 0) return 0;
            return close - data_[index-1].Close;
        }
        private void finalize_()
        {
            change_ = getChange_(close_);
            changeperc_ = 0;
            // close_ - change_ is the previous close: previous 40 and close 42 give change 2 and
            // 5.00 percent. A previous close of zero or less leaves the percent at 0 rather than
            // dividing by it.
            if (close_ - change_ > 0)
                changeperc_ = Math.Round((100 * change_ / (close_ - change_)), 2);
            _HLOCInfo info = new _HLOCInfo(date_, open_, high_, low_, close_, volume_,
                openInt_, change_, changeperc_);
            data_.Add(info);
        }
        public List<_HLOCInfo> Data
        {
            get
            {
                finalize_();
                return data_;
            }
        }
    }
}
