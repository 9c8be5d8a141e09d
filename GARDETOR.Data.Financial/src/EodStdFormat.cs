/*
 * Parses one comma-separated end-of-day line of eight or nine fields into a price record and
 * writes it back as a nine-field line. The string constructor reads counter, period, a yyyyMMdd
 * date and invariant-culture prices, and fills a zero high, low or close with the open price. It
 * sets isValid only after every field has converted. Text emits fields in the order that
 * constructor reads them, so its output parses back through the nine-field case.
 */
using System;
using System.Globalization;
using GARDETOR.Systems;

namespace GARDETOR.Data.Financial
{
    /// <summary>
    /// End-of-day standard format record.
    /// </summary>
    [Serializable]
    public sealed class EodStdFormat
    {
        /// <summary>
        /// Prices are written with four fixed decimals, so 1.5 becomes 1.5000.
        /// </summary>
        const string format = "0.0000";
        string stockno_ = string.Empty;
        string counter_ = string.Empty;
        string desc_ = string.Empty;
        string period_ = string.Empty;
        DateTime dt_;
        double open_, high_, low_, close_, vol_, open_int_;
        /// <summary>
        /// Only the string constructor sets this flag, as its last step; records built from values
        /// keep it false.
        /// </summary>
        bool isvalid_;
        /// <summary>
        /// EODCounter.
        /// </summary>
        public string Counter
        {
            get
            {
                return counter_;
            }
        }

        /// <summary>
        /// StockDesc.
        /// </summary>
        public string Desc
        {
            get
            {
                return desc_;
            }
        }

        /// <summary>
        /// Time Period (Y,D,10, 5,1M,30,15)
        /// </summary>
        public string Period
        {
            get
            {
                return period_;
            }
        }
        /// <summary>
        /// Date of the Transaction
        /// </summary>
        public DateTime DateTimePeriod
        {
            get
            {
                return dt_;
            }
        }
        /// <summary>
        /// Open Price
        /// </summary>
        public double Open
        {
            get { return open_; }
            set { open_ = value; }
        }
        /// <summary>
        /// Hi Price
        /// </summary>
        public double High
        {
            get { return high_; }
            set { high_ = value; }
        }
        /// <summary>
        /// Lo Price
        /// </summary>
        public double Low
        {
            get { return low_; }
            set { low_ = value; }
        }
        /// <summary>
        /// Last Price
        /// </summary>
        public double Close
        {
            get { return close_; }
            set { close_ = value; }
        }
        /// <summary>
        /// Volume Trades
        /// </summary>
        public double Volume
        {
            get { return vol_; }
            set { vol_ = value; }
        }

        public double OpenInt
        {
            get { return open_int_; }
            set { open_int_ = value; }
        }

        public bool isValid
        {
            get { return isvalid_; }

        }

        /// <summary>
        /// Header Column Description
        /// </summary>
        public static string HeaderInfo
        {
            // Lists the nine columns in the same order Text writes them.
            get { return "<TICKER>,<PER>,<DTYYYYMMDD>,<OPEN>,<HIGH>,<LOW>,<CLOSE>,<VOL>,<OPENINT>"; }
        }

        #region class method

        /// <summary>
        /// Default Constructor
        /// </summary>
        public EodStdFormat()
        {
        }

        /// <summary>
        /// Constructor from parsing text
        /// </summary>
        /// <param name="Format"></param>
        public EodStdFormat(string Format)
        {
            // Any field count other than eight or nine leaves isValid false and every field at its
            // default.
            string[] value = Format.Split(',');
            open_int_ = 0;
            // Cleared first so that any exit before the final assignment reports an invalid
            // record.
            isvalid_ = false;
            try
            {
                // Eight fields omit open interest; nine fields carry it as the last one.
                if (value.Length == 8 || value.Length == 9) //2014-09-29 added FC (forward constructed) until 12 Dec 2008
                {
                    counter_ = value[0]; //EOD counter
                    //2014-09-06 added period col
                    period_ = value[1];
                    string dtstring = value[2];
                    // Year, month and day come from offsets 0, 4 and 6. A field shorter than eight
                    // characters, or an impossible month or day, raises
                    // ArgumentOutOfRangeException, which the FormatException handler below does
                    // not catch.
                    int dt_year = Convert.ToInt16(dtstring.Substring(0, 4));
                    int dt_month = Convert.ToInt16(dtstring.Substring(4, 2));
                    int dt_date = Convert.ToInt16(dtstring.Substring(6, 2));
                    dt_ = new DateTime(dt_year, dt_month, dt_date); //EOD Date
                    open_ = Convert.ToDouble(value[3], CultureInfo.InvariantCulture);
                    high_ = Convert.ToDouble(value[4], CultureInfo.InvariantCulture);
                    low_ = Convert.ToDouble(value[5], CultureInfo.InvariantCulture);
                    close_ = Convert.ToDouble(value[6], CultureInfo.InvariantCulture);
                    vol_ = Convert.ToDouble(value[7], CultureInfo.InvariantCulture);
                    if (value.Length == 8)
                    {
                        open_int_ = 0;
                    }
                    else if (value.Length == 9)
                    {
                        open_int_ = Convert.ToDouble(value[8], CultureInfo.InvariantCulture);
                    }
                    // A zero high, low or close takes the open price, so open 1.20 with high 0
                    // gives high 1.20; if open is also zero the value stays zero.
                    high_ = high_ == 0 ? open_ : high_; //2012-12-07 because CTOS has issues
                    low_ = low_ == 0 ? open_ : low_; //2012-12-07 because CTOS has issues
                    close_ = close_ == 0 ? open_ : close_; //2012-12-07 because CTOS has issues
                    // The line has no description column, so the counter stands in.
                    desc_ = counter_;
                    // Reached only when every conversion succeeded. A FormatException skips this
                    // line, leaving isValid false while fields assigned before the failure keep
                    // their parsed values.
                    isvalid_ = true; //2012-12-24
                }
            }
            catch (FormatException)
            {
            }
        }

        /// <summary>
        /// Constructor from object
        /// </summary>
        /// <param name="Counter"></param>
        /// <param name="Desc"></param>
        /// <param name="Period"></param>
        /// <param name="dt"></param>
        /// <param name="Open"></param>
        /// <param name="High"></param>
        /// <param name="Low"></param>
        /// <param name="Close"></param>
        /// <param name="Volume"></param>
        /// <param name="Open_int"></param>
        public EodStdFormat(string Counter, string Desc, string Period, DateTime dt, double Open, double High, double Low, double Close, double Volume, double Open_int)
        {
            // Stores values as given, with no zero filling, and leaves isvalid_ false.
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
        /// <summary>
        /// Actual EOD format as of 2012 07
        /// </summary>
        public string Text
        {
            // Nine fields in the order the string constructor reads them, with invariant-culture
            // prices to four decimals, volume and open interest rounded to whole numbers, and no
            // description.
            get
            {
                //<TICKER>,<PER>,<DATE>,<TIME>,<OPEN>,<HIGH>,<LOW>,<CLOSE>,<VOL>,<OPENINT>
                //260136,2,M,200609702520,265.0000,268.4000,265.0000,266.8000,7140900,0

                
                string value =
                    StringEx.Append(
                        counter_,
                        ",",
                        period_,
                        ",",
                        dt_.ToString("yyyyMMdd"),
                        ",",

                        open_.ToString(format, CultureInfo.InvariantCulture),
                        ",",
                        high_.ToString(format, CultureInfo.InvariantCulture),
                        ",",
                        low_.ToString(format, CultureInfo.InvariantCulture),
                        ",",
                        close_.ToString(format, CultureInfo.InvariantCulture),
                        ",",
                        vol_.ToString("0"),
                        ",",
                        open_int_.ToString("0")
                        );
                return value;
            }
        }

        #endregion
    }
}
