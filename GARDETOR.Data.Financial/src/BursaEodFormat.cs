/*
 * Holds one end-of-day price bar for a counter and converts it to and from comma-separated text.
 * The single-string constructor parses an eight-field line of date, stock number, counter, four
 * prices and volume. The Text property writes a nine-field line in the column order given by
 * HeaderInfo. The field-by-field constructor stores a bar as given, and the price and volume
 * setters let callers adjust it afterwards.
 */
using System;
using System.Globalization;
using GARDETOR.Systems;
#pragma warning disable 1591

namespace GARDETOR.Data.Financial
{
    [Serializable]
    public sealed class BursaEodFormat
    {
        /// <summary>
        /// Four-decimal pattern that Text uses for every price, so 1.5 is written as 1.5000.
        /// </summary>
        const string format = "0.0000";
        string stockno_ = string.Empty, counter_ = string.Empty, desc_ = string.Empty;
        string period_ = string.Empty;DateTime dt_;
        double open_, high_, low_, close_, vol_, open_int_;
        /// <summary>
        /// Set only by the parsing constructor when the input has exactly eight fields; the other
        /// constructors leave it false.
        /// </summary>
        bool isvalid_;
        
        public string Counter { get { return counter_; } }
        public string Desc { get { return desc_; } }
        public string Period { get { return period_; } }
        public DateTime DateTimePeriod { get { return dt_; } }
        public double Open { get { return open_; } set { open_ = value; } }
        public double High { get { return high_; } set { high_ = value; } }
        public double Low { get { return low_; } set { low_ = value; } }
        public double Close { get { return close_; } set { close_ = value; } }
        public double Volume { get { return vol_; } set { vol_ = value; } }
        public double OpenInt { get { return open_int_; } set { open_int_ = value; } }
        public bool isValid { get { return isvalid_; } }

        public BursaEodFormat() { }

        //  <TICKER>,<PER>,<DTYYYYMMDD>,<OPEN>,<HIGH>,<LOW>,<CLOSE>,<VOL>,<OPENINT>
        public string Text { get { return counter_+","+period_+","+ 
            dt_.ToString("yyyyMMdd")+","+open_.ToString(BursaEodFormat.format, CultureInfo.InvariantCulture)+","+ 
            high_.ToString(BursaEodFormat.format, CultureInfo.InvariantCulture)+","+low_.ToString(BursaEodFormat.format, CultureInfo.InvariantCulture)+","+ 
            close_.ToString(BursaEodFormat.format, CultureInfo.InvariantCulture)+","+vol_.ToString("0")+","+open_int_.ToString("0"); } }
        
        /// <summary>
        /// Same column order as Text, for use as a header line above rows built from Text.
        /// </summary>
        public static string HeaderInfo { get { return "<TICKER>,<PER>,<DTYYYYMMDD>,<OPEN>,<HIGH>,<LOW>,<CLOSE>,<VOL>,<OPENINT>"; } }

        public BursaEodFormat(string Format) 
        {
            string[] s = Format.Split(',');
            open_int_ = 0;
            isvalid_ = false;

            // Any other field count leaves the bar empty with isValid false instead of throwing.
            if (s.Length == 8)
            {
                isvalid_ = true;
                string date = s[0];
                stockno_ = s[1];
                counter_ = s[2];
                open_ = Convert.ToDouble(s[3], CultureInfo.InvariantCulture);
                high_ = Convert.ToDouble(s[4], CultureInfo.InvariantCulture);
                low_ = Convert.ToDouble(s[5], CultureInfo.InvariantCulture);
                close_ = Convert.ToDouble(s[6], CultureInfo.InvariantCulture);
                vol_ = Convert.ToDouble(s[7], CultureInfo.InvariantCulture);
                open_int_ = 0;
                // A zero high, low or close falls back to the open, so open 1.5 with high 0 gives
                // high 1.5.
                high_ = high_ == 0 ? open_ : high_;
                low_ = low_ == 0 ? open_ : low_;
                close_ = close_ == 0 ? open_ : close_;
                
                // The date field is read as yyyyMMdd, with characters 0-3 as the year, 4-5 as the
                // month and 6-7 as the day.
                Int16 yy = Convert.ToInt16(date.Substring(0, 4));
                Int16 mm = Convert.ToInt16(date.Substring(4, 2));
                Int16 dd = Convert.ToInt16(date.Substring(6, 2));
                
                dt_ = new DateTime(yy,mm,dd);
                // The input has no description or period field, so the description repeats the
                // counter and the period is fixed to "D".
                desc_ = counter_;
                period_ = "D";
            }
        }
        
        /// <summary>
        /// Values are kept exactly as passed, with no zero fallback, and isValid stays false.
        /// </summary>
        public BursaEodFormat(string Counter, string Desc, string Period,DateTime dt, 
            double Open, double High, double Low, double Close, double Volume, double Open_int)
        {
            counter_ = Counter;
            desc_ = Desc;
            period_ = Period;
            dt_ = dt;
            open_ = Open;
            high_ = High;
            low_ = Low;
            close_ = Close;
            vol_ = Volume;
            open_int_ = Open_int;
        }
    }
}
