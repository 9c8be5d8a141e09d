/*
 * Holds market quote data for traded counters in three serializable classes. CounterInfo and
 * CounterStatInfo carry identity, price, volume, change and week high/low figures, while
 * CounterShortInfo carries company figures such as market cap, shares, P/E, EPS and dividend
 * yield. The two quote classes keep UniqueId as folder id, a dot and the counter, and rebuild it
 * whenever FolderId or Counter is set. Each quote class writes itself as one comma-separated line
 * through Text and reads such a line back through ToProperties, which recomputes the change
 * percentage. The static comparison methods take two instances and return a sign, matching the
 * Comparison delegate used by List.Sort.
 */
using System;
using System.Linq;

namespace GARDETOR.Data.Financial
{
    /// <summary>
    /// One quote for a counter: prices, volume, change, week high and low, and a change percentage
    /// that some constructors and ToProperties derive from change and last value. Every field
    /// starts at zero or empty except the date and percoff_wkhilo.
    /// </summary>
    [Serializable]
    public sealed class CounterInfo
    {
        #region Private members
        private int id;
        private int folderid_ = 0;
        /// <summary>
        /// Built as folder id, a dot and the counter, e.g. 12.ABC. Only the UniqueId and (int,
        /// string) constructors and the FolderId and Counter setters write it, so the other
        /// constructors leave it empty.
        /// </summary>
        private string uniqueid_ = String.Empty;
        private string counter_ = String.Empty;
        private string market_ = String.Empty;
        /// <summary>
        /// Stays DateTime.MinValue until a constructor, Date or ToProperties sets it; Text then
        /// writes it as 00010101000000.
        /// </summary>
        private DateTime dt = DateTime.MinValue;
        private string stock_no = String.Empty;
        private string description_ = String.Empty;
        private string url_ = String.Empty;
        private double open_val = 0;
        private double high_val = 0;
        private double low_val = 0;
        private double last_val = 0;
        private double volume_val = 0;
        private double open_int = 0;
        private double change_val = 0;
        /// <summary>
        /// Percent of change_val against last_val. Some constructors and ToProperties derive it,
        /// one constructor takes it as given, and the rest leave it at 0.
        /// </summary>
        private double change_perc = 0;
        private double weekhi = 0, weeklo = 0;
        private double customweekhi = 0, customweeklo = 0;
        /// <summary>
        /// Starts at -99, which is at or below zero, so an instance that never receives a value is
        /// placed after the positive ones by SortWeekHigh.
        /// </summary>
        private double percoff_wkhilo = -99;
        private string status = String.Empty;
        #endregion

        #region Constructors
        public CounterInfo()
        {
        }

        /// <summary>
        /// Splits the id on dots, so "12.ABC" gives folder 12, counter ABC and description ABC. Any
        /// other number of parts, such as a counter that itself contains a dot, sets only UniqueId.
        /// </summary>
        public CounterInfo(string UniqueId)
        {
            uniqueid_ = UniqueId;
            string[] str = uniqueid_.Split('.');
            if (str.Length == 2)
            {
                // int.Parse throws FormatException when the part before the dot is not a whole
                // number.
                folderid_ = int.Parse(str[0]);
                counter_ = str[1];
                description_ = str[1];
            }
        }

        /// <summary>
        /// Builds the id from both arguments, so folder 3 and counter XYZ give the id 3.XYZ.
        /// </summary>
        public CounterInfo(int FolderId, string Counter)
        {
            counter_ = Counter;
            folderid_ = FolderId;
            uniqueid_ = folderid_ + "." + Counter;
        }

        /// <summary>
        /// Sets listing details only. UniqueId stays empty because counter_ is written directly
        /// rather than through the Counter setter.
        /// </summary>
        public CounterInfo(string Counter, string Market, string Stock_no, string Description, string Url)
        {
            counter_ = Counter;
            market_ = Market;
            stock_no = Stock_no;
            description_ = Description;
            url_ = Url;
        }

        public CounterInfo(string Counter, double WeekHi, double WeekLo)
        {
            counter_ = Counter;
            description_ = Description;
            url_ = Url;
            this.weekhi = WeekHi;
            this.weeklo = WeekLo;
        }

        /// <summary>
        /// Full snapshot with a derived, rounded change percentage. For example, last 40 and change
        /// 2 give 100*2/40 = 5, while last 3 and change 1 give 33.3333. A last value of zero or
        /// below gives 0 instead of a division.
        /// </summary>
        public CounterInfo(string Counter, DateTime Datetime, double Open_val, double High_val, double Low_val, double Last_val, double Volume_val, double Change_val, double Open_int, double WeekHi, double WeekLo, double PercOff_WeekHiLo)
        {
            counter_ = Counter;
            dt = Datetime;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            volume_val = Volume_val;
            change_val = Change_val;
            change_perc = Math.Round(last_val > 0 ? 100 * change_val / last_val : 0, 4);
            open_int = Open_int;
            weekhi = WeekHi;
            weeklo = WeekLo;
            percoff_wkhilo = PercOff_WeekHiLo;
        }

        /// <summary>
        /// The change percentage is not derived here and stays 0, as do open, high, low and open
        /// interest.
        /// </summary>
        public CounterInfo(string Counter, double Last_val, double Volume_val, double Change_val, double WeekHi, double WeekLo)
        {
            counter_ = Counter;
            last_val = Last_val;
            volume_val = Volume_val;
            change_val = Change_val;
            weekhi = WeekHi;
            weeklo = WeekLo;
        }

        /// <summary>
        /// Stores Change_perc exactly as passed, with no check against Change_val and Last_val.
        /// </summary>
        public CounterInfo(string Counter, double Open_val, double High_val, double Low_val, double Last_val, double Volume_val, double Change_val, double Change_perc, double WeekHi, double WeekLo)
        {
            counter_ = Counter;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            volume_val = Volume_val;
            change_val = Change_val;
            change_perc = Change_perc;
            weekhi = WeekHi;
            weeklo = WeekLo;
        }

        /// <summary>
        /// Derives and rounds the change percentage the same way as the full snapshot constructor,
        /// but leaves the date and open interest at their defaults.
        /// </summary>
        public CounterInfo(string Counter, double Open_val, double High_val, double Low_val, double Last_val, double Volume_val, double Change_val, double WeekHi, double WeekLo)
        {
            counter_ = Counter;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            volume_val = Volume_val;
            change_val = Change_val;
            change_perc = Math.Round(last_val > 0 ? 100 * change_val / last_val : 0, 4);
            weekhi = WeekHi;
            weeklo = WeekLo;
        }
        #endregion

        #region Functions
        /// <summary>
        /// set the counter bean properties from formatted text
        /// '<ticker>,<yyyyMMddHHmmss>,<weekhi>,<weeklo>,<open>,<high>,<low>,<last>,<volume>,<change>,<openint>'
        /// </summary>
        public void ToProperties(string Text)
        {
            // Splits on every comma, so the line must have exactly 11 fields. Any other count,
            // including a counter that contains a comma, leaves the instance unchanged without an
            // error.
            string[] temp = Text.Split(',');

            if (temp.Length == 11)
            {
                // Written straight to the field, so UniqueId is not rebuilt for the new counter.
                counter_ = temp[0];

                // The date field needs at least 14 digits laid out as yyyyMMddHHmmss. A shorter
                // field makes Substring throw, and an impossible value such as month 13 makes the
                // DateTime constructor throw, by which point counter_ has already changed.
                int _year = Convert.ToInt16(temp[1].Substring(0, 4));
                int _month = Convert.ToInt16(temp[1].Substring(4, 2));
                int _day = Convert.ToInt16(temp[1].Substring(6, 2));
                int _hour = Convert.ToInt16(temp[1].Substring(8, 2));
                int _min = Convert.ToInt16(temp[1].Substring(10, 2));
                int _sec = Convert.ToInt16(temp[1].Substring(12, 2));
                dt = new DateTime(_year, _month, _day, _hour, _min, _sec);

                weekhi = Convert.ToDouble(temp[2]);
                weeklo = Convert.ToDouble(temp[3]);
                open_val = Convert.ToDouble(temp[4]);
                high_val = Convert.ToDouble(temp[5]);
                low_val = Convert.ToDouble(temp[6]);
                last_val = Convert.ToDouble(temp[7]);
                volume_val = Convert.ToDouble(temp[8]);
                change_val = Convert.ToDouble(temp[9]);
                // Derived as in the constructors but without rounding to four places. For example,
                // last 3 and change 1 give 33.333...
                change_perc = last_val > 0 ? 100 * change_val / last_val : 0;
                open_int = Convert.ToDouble(temp[10]);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the counter as formatted text
        /// </summary>
        public string Text
        {
            get 
            { 
                // Writes the 11 fields in the order ToProperties reads them, using the current
                // culture. Volume and open interest are rounded to whole numbers, and other values
                // keep up to four decimals (12.34567 becomes 12.3457), so a round trip can lose
                // precision. Change_perc is not written; reading recomputes it.
                return counter_ + "," + dt.ToString("yyyyMMddHHmmss") + "," + weekhi.ToString("0.####") + "," + weeklo.ToString("0.####") + "," + open_val.ToString("0.####") + "," + high_val.ToString("0.####") + "," + low_val.ToString("0.####") + "," + last_val.ToString("0.####") + "," + volume_val.ToString("0") + "," + change_val.ToString("0.####") + "," + open_int.ToString("0");
            }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int FolderId
        {
            get { return folderid_; }
            set
            {
                // Rebuilds UniqueId from the new folder and the current Counter, so folder 7 with
                // counter ABC gives 7.ABC. Setting FolderId and Counter in either order ends with
                // the same id.
                folderid_ = value;
                uniqueid_ = folderid_ + "." + Counter;
            }
        }

        /// <summary>
        /// Read-only. It changes only through the two id-building constructors and the FolderId and
        /// Counter setters.
        /// </summary>
        public string UniqueId
        {
            get { return uniqueid_; }
        }

        public string Market
        {
            get { return market_; }
            set { market_ = value; }
        }

        public string Stock_no
        {
            get { return stock_no; }
            set { stock_no = value; }
        }

        public string Description
        {
            get { return description_; }
            set { description_ = value; }
        }

        public string Url
        {
            get { return url_; }
            set { url_ = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public DateTime Date
        {
            get { return dt; }
            set { dt = value; }
        }

        public string Counter
        {
            get { return counter_; }
            set
            {
                // Rebuilds UniqueId from the current folder id. An instance made without a folder
                // keeps folder 0, giving 0.ABC.
                counter_ = value;
                uniqueid_ = folderid_ + "." + Counter;
            }
        }

        public double Open_val
        {
            get { return open_val; }
            set { open_val = value; }
        }

        public double High_val
        {
            get { return high_val; }
            set { high_val = value; }
        }

        public double Low_val
        {
            get { return low_val; }
            set { low_val = value; }
        }

        public double Last_val
        {
            get { return last_val; }
            set { last_val = value; }
        }

        public double Volume_val
        {
            get { return volume_val; }
            set { volume_val = value; }
        }

        public double Open_int
        {
            get { return open_int; }
            set { open_int = value; }
        }

        public double Change_val
        {
            get { return change_val; }
            set { change_val = value; }
        }

        public double Change_perc
        {
            get { return change_perc; }
            set { change_perc = value; }
        }

        public double WeekHi
        {
            get { return weekhi; }
            set { weekhi = value; }
        }

        public double WeekLo
        {
            get { return weeklo; }
            set { weeklo = value; }
        }

        public double CustomWeekHi
        {
            get { return customweekhi; }
            set { customweekhi = value; }
        }

        public double CustomWeekLo
        {
            get { return customweeklo; }
            set { customweeklo = value; }
        }

        public double PercOff_WeekHiLo
        {
            get { return percoff_wkhilo; }
            set { percoff_wkhilo = value; }
        }
        #endregion

        #region Static sorting members

        /// <summary>
        /// Uses string.CompareTo, which compares with the current culture's rules; a null Counter
        /// on p1 throws.
        /// </summary>
        public static int SortTicker(CounterInfo p1, CounterInfo p2)
        {
            return p1.Counter.CompareTo(p2.Counter);
        }

        public static int SortDate(CounterInfo p1, CounterInfo p2)
        {
            // Compares the dates as text. The fixed-width year-first layout gives chronological
            // order, and times within the same second compare equal because fractions are dropped.
            string _sformat = @"yyyyMMddHHmmss";
            return p1.Date.ToString(_sformat).CompareTo(p2.Date.ToString(_sformat));
        }

        public static int SortAdvances(CounterInfo p1, CounterInfo p2)
        {
            // Orders by change percentage from lowest to highest, with zero changes sent
            // first.
            if (p1.Change_perc == 0)
                return p2.Change_perc == 0 ? 0 : -1;
            else if (p2.Change_perc == 0)
                return 1;
            else
                return p1.Change_perc.CompareTo(p2.Change_perc);
        }

        /// <summary>
        /// Orders by change percentage from highest to lowest. Whenever p2 has zero change, p1 is
        /// placed ahead of it.
        /// </summary>
        public static int SortDeclines(CounterInfo p1, CounterInfo p2)
        {
            if (p2.Change_perc == 0)
                return -1;
            else
                return p2.Change_perc.CompareTo(p1.Change_perc);
        }

        /// <summary>
        /// Orders by volume from highest to lowest. Whenever p2 has zero volume, p1 is placed ahead
        /// of it.
        /// </summary>
        public static int SortActive(CounterInfo p1, CounterInfo p2)
        {
            if (p2.Volume_val == 0)
                return -1;
            else
                return p2.Volume_val.CompareTo(p1.Volume_val);
        }

        /// <summary>
        /// Puts zero-change counters first, ordered among themselves by ascending volume. Any two
        /// counters that both changed compare equal, so their relative order is left to the sort.
        /// </summary>
        public static int SortUnchange(CounterInfo p1, CounterInfo p2)
        {
            if (p1.Change_val == 0 && p2.Change_val == 0)
                return p1.Volume_val.CompareTo(p2.Volume_val);
            else if (p1.Change_val == 0)
                return -1;
            else if (p2.Change_val == 0)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Puts positive PercOff_WeekHiLo values first in ascending order, e.g. 2 before 5. Zero
        /// and negative values, including the -99 default, follow as one equal group.
        /// </summary>
        public static int SortWeekHigh(CounterInfo p1, CounterInfo p2)
        {
            if (p1.percoff_wkhilo <= 0 && p2.percoff_wkhilo <= 0)
                return 0;
            else if (p1.percoff_wkhilo <= 0)
                return 1;
            else if (p2.percoff_wkhilo <= 0)
                return -1;
            else
                return p1.percoff_wkhilo.CompareTo(p2.percoff_wkhilo);
        }

        /// <summary>
        /// If either value is positive, p1 is placed first. When both are zero or below, they are
        /// ordered from highest to lowest, so -1 precedes -5.
        /// </summary>
        public static int SortWeekLow(CounterInfo p1, CounterInfo p2)
        {
            if (p1.percoff_wkhilo > 0 || p2.percoff_wkhilo > 0)
                return -1;
            else
                return p2.percoff_wkhilo.CompareTo(p1.percoff_wkhilo);
        }
        #endregion
    }

    /// <summary>
    /// Same quote fields, constructors and text format as CounterInfo, plus a Blackout integer. Its
    /// week comparisons use the raw WeekHi, WeekLo and custom values rather than PercOff_WeekHiLo.
    /// </summary>
    [Serializable]
    public sealed class CounterStatInfo
    {
        #region Private members
        private int id;
        private int folderid_ = 0;
        /// <summary>
        /// Set only by the UniqueId and (int, string) constructors and the FolderId and Counter
        /// setters; other constructors leave it empty.
        /// </summary>
        private string uniqueid_ = String.Empty;
        private string counter_ = String.Empty;
        private string market_ = String.Empty;
        private DateTime dt = DateTime.MinValue;
        private string stock_no = String.Empty;
        private string description_ = String.Empty;
        private string url_ = String.Empty;
        private double open_val = 0;
        private double high_val = 0;
        private double low_val = 0;
        private double last_val = 0;
        private double volume_val = 0;
        private double open_int = 0;
        private double change_val = 0;
        private double change_perc = 0;
        private double weekhi = 0, weeklo = 0;
        private double customweekhi = 0, customweeklo = 0;
        private int blackout_ = 0;
        private double percoff_wkhilo = -99;
        private string status = String.Empty;
        #endregion

        #region Constructors
        public CounterStatInfo()
        {
        }

        /// <summary>
        /// Parses folder.counter as CounterInfo does, so 5.XYZ gives folder 5, counter and
        /// description XYZ. int.Parse throws if the first part is not a whole number.
        /// </summary>
        public CounterStatInfo(string UniqueId)
        {
            uniqueid_ = UniqueId;
            string[] str = uniqueid_.Split('.');
            if (str.Length == 2)
            {
                folderid_ = int.Parse(str[0]);
                counter_ = str[1];
                description_ = str[1];
            }
        }

        /// <summary>
        /// Joins folder and counter with a dot, so 3 and XYZ give 3.XYZ.
        /// </summary>
        public CounterStatInfo(int FolderId, string Counter)
        {
            counter_ = Counter;
            folderid_ = FolderId;
            uniqueid_ = folderid_ + "." + Counter;
        }

        public CounterStatInfo(string Counter, string Market, string Stock_no, string Description, string Url)
        {
            counter_ = Counter;
            market_ = Market;
            stock_no = Stock_no;
            description_ = Description;
            url_ = Url;
        }

        public CounterStatInfo(string Counter, double WeekHi, double WeekLo)
        {
            counter_ = Counter;
            description_ = Description;
            url_ = Url;
            this.weekhi = WeekHi;
            this.weeklo = WeekLo;
        }

        public CounterStatInfo(string Counter, DateTime Datetime, double Open_val, double High_val, double Low_val, double Last_val, double Volume_val, double Change_val, double Open_int, double WeekHi, double WeekLo, double PercOff_WkHiLo)
        {
            counter_ = Counter;
            dt = Datetime;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            volume_val = Volume_val;
            change_val = Change_val;
            // Rounded to four places; last 3 and change 1 give 33.3333, and a last value of zero
            // or below gives 0.
            change_perc = Math.Round(last_val > 0 ? 100 * change_val / last_val : 0, 4);
            open_int = Open_int;
            weekhi = WeekHi;
            weeklo = WeekLo;
            percoff_wkhilo = PercOff_WkHiLo;
        }

        public CounterStatInfo(string Counter, double Last_val, double Volume_val, double Change_val, double WeekHi, double WeekLo)
        {
            counter_ = Counter;
            last_val = Last_val;
            volume_val = Volume_val;
            change_val = Change_val;
            weekhi = WeekHi;
            weeklo = WeekLo;
        }

        /// <summary>
        /// Takes Change_perc as given instead of deriving it.
        /// </summary>
        public CounterStatInfo(string Counter, double Open_val, double High_val, double Low_val, double Last_val, double Volume_val, double Change_val, double Change_perc, double WeekHi, double WeekLo)
        {
            counter_ = Counter;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            volume_val = Volume_val;
            change_val = Change_val;
            change_perc = Change_perc;
            weekhi = WeekHi;
            weeklo = WeekLo;
        }

        public CounterStatInfo(string Counter, double Open_val, double High_val, double Low_val, double Last_val, double Volume_val, double Change_val, double WeekHi, double WeekLo)
        {
            counter_ = Counter;
            open_val = Open_val;
            high_val = High_val;
            low_val = Low_val;
            last_val = Last_val;
            volume_val = Volume_val;
            change_val = Change_val;
            change_perc = Math.Round(last_val > 0 ? 100 * change_val / last_val : 0, 4);
            weekhi = WeekHi;
            weeklo = WeekLo;
        }
        #endregion

        #region Functions
        /// <summary>
        /// set the counter bean properties from formatted text
        /// '<ticker>,<yyyyMMddHHmmss>,<weekhi>,<weeklo>,<open>,<high>,<low>,<last>,<volume>,<change>,<openint>'
        /// </summary>
        public void ToProperties(string Text)
        {
            // Accepts only exactly 11 comma-separated fields; other counts leave the instance
            // unchanged.
            string[] temp = Text.Split(',');

            if (temp.Length == 11)
            {
                counter_ = temp[0];

                // Requires a yyyyMMddHHmmss date field; a short or impossible date throws after
                // counter_ has already been replaced.
                int _year = Convert.ToInt16(temp[1].Substring(0, 4));
                int _month = Convert.ToInt16(temp[1].Substring(4, 2));
                int _day = Convert.ToInt16(temp[1].Substring(6, 2));
                int _hour = Convert.ToInt16(temp[1].Substring(8, 2));
                int _min = Convert.ToInt16(temp[1].Substring(10, 2));
                int _sec = Convert.ToInt16(temp[1].Substring(12, 2));
                dt = new DateTime(_year, _month, _day, _hour, _min, _sec);

                weekhi = Convert.ToDouble(temp[2]);
                weeklo = Convert.ToDouble(temp[3]);
                open_val = Convert.ToDouble(temp[4]);
                high_val = Convert.ToDouble(temp[5]);
                low_val = Convert.ToDouble(temp[6]);
                last_val = Convert.ToDouble(temp[7]);
                volume_val = Convert.ToDouble(temp[8]);
                change_val = Convert.ToDouble(temp[9]);
                // Not rounded, unlike the constructor value.
                change_perc = last_val > 0 ? 100 * change_val / last_val : 0;
                open_int = Convert.ToDouble(temp[10]);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the counter as formatted text
        /// </summary>
        public string Text
        {
            get
            {
                // Produces the 11 fields ToProperties expects, in the current culture. Volume and
                // open interest are rounded to whole numbers, and Change_perc and Blackout are not
                // written.
                return counter_ + "," + dt.ToString("yyyyMMddHHmmss") + "," + weekhi.ToString("0.####") + "," + weeklo.ToString("0.####") + "," + open_val.ToString("0.####") + "," + high_val.ToString("0.####") + "," + low_val.ToString("0.####") + "," + last_val.ToString("0.####") + "," + volume_val.ToString("0") + "," + change_val.ToString("0.####") + "," + open_int.ToString("0");
            }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int FolderId
        {
            get { return folderid_; }
            set
            {
                // Rebuilds UniqueId with the current Counter.
                folderid_ = value;
                uniqueid_ = folderid_ + "." + Counter;
            }
        }

        public string UniqueId
        {
            get { return uniqueid_; }
        }

        public string Market
        {
            get { return market_; }
            set { market_ = value; }
        }

        public string Stock_no
        {
            get { return stock_no; }
            set { stock_no = value; }
        }

        public string Description
        {
            get { return description_; }
            set { description_ = value; }
        }

        public string Url
        {
            get { return url_; }
            set { url_ = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public int Blackout
        {
            get { return blackout_; }
            set { blackout_ = value; }
        }

        public DateTime Date
        {
            get { return dt; }
            set { dt = value; }
        }

        public string Counter
        {
            get { return counter_; }
            set
            {
                counter_ = value;
                // Rebuilds UniqueId with the current folder id.
                uniqueid_ = folderid_ + "." + Counter;
            }
        }

        public double Open_val
        {
            get { return open_val; }
            set { open_val = value; }
        }

        public double High_val
        {
            get { return high_val; }
            set { high_val = value; }
        }

        public double Low_val
        {
            get { return low_val; }
            set { low_val = value; }
        }

        public double Last_val
        {
            get { return last_val; }
            set { last_val = value; }
        }

        public double Volume_val
        {
            get { return volume_val; }
            set { volume_val = value; }
        }

        public double Open_int
        {
            get { return open_int; }
            set { open_int = value; }
        }

        public double Change_val
        {
            get { return change_val; }
            set { change_val = value; }
        }

        public double Change_perc
        {
            get { return change_perc; }
            set { change_perc = value; }
        }

        public double WeekHi
        {
            get { return weekhi; }
            set { weekhi = value; }
        }

        public double WeekLo
        {
            get { return weeklo; }
            set { weeklo = value; }
        }

        public double PercOff_WeekHiLo
        {
            get { return percoff_wkhilo; }
            set { percoff_wkhilo = value; }
        }

        public double CustomWeekHi
        {
            get { return customweekhi; }
            set { customweekhi = value; }
        }

        public double CustomWeekLo
        {
            get { return customweeklo; }
            set { customweeklo = value; }
        }
        #endregion

        #region Static sorting members

        public static int SortTicker(CounterStatInfo p1, CounterStatInfo p2)
        {
            return p1.Counter.CompareTo(p2.Counter);
        }

        public static int SortDate(CounterStatInfo p1, CounterStatInfo p2)
        {
            // Text comparison of a fixed-width year-first layout, which matches chronological
            // order to the second.
            string _sformat = @"yyyyMMddHHmmss";
            return p1.Date.ToString(_sformat).CompareTo(p2.Date.ToString(_sformat));
        }

        public static int SortAdvances(CounterStatInfo p1, CounterStatInfo p2)
        {
            // Zero-change counters come first, and the others follow in ascending change
            // percentage.
            if (p1.Change_perc == 0)
                return p2.Change_perc == 0 ? 0 : -1;
            else if (p2.Change_perc == 0)
                return 1;
            else
                return p1.Change_perc.CompareTo(p2.Change_perc);
        }

        public static int SortDeclines(CounterStatInfo p1, CounterStatInfo p2)
        {
            // Descending change percentage; whenever p2 has zero change, p1 goes ahead.
            if (p2.Change_perc == 0)
                return -1;
            else
                return p2.Change_perc.CompareTo(p1.Change_perc);
        }

        public static int SortActive(CounterStatInfo p1, CounterStatInfo p2)
        {
            // Descending volume; whenever p2 has zero volume, p1 goes ahead.
            if (p2.Volume_val == 0)
                return -1;
            else
                return p2.Volume_val.CompareTo(p1.Volume_val);
        }

        public static int SortUnchange(CounterStatInfo p1, CounterStatInfo p2)
        {
            // Zero-change counters first by ascending volume; the rest compare equal.
            if (p1.Change_val == 0 && p2.Change_val == 0)
                return p1.Volume_val.CompareTo(p2.Volume_val);
            else if (p1.Change_val == 0)
                return -1;
            else if (p2.Change_val == 0)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Highest WeekHi first.
        /// </summary>
        public static int Sort52WeekHigh(CounterStatInfo p1, CounterStatInfo p2)
        {
            return p2.WeekHi.CompareTo(p1.WeekHi);
        }

        /// <summary>
        /// Lowest WeekLo first.
        /// </summary>
        public static int Sort52WeekLow(CounterStatInfo p1, CounterStatInfo p2)
        {
            return p1.WeekLo.CompareTo(p2.WeekLo);
        }

        /// <summary>
        /// Highest CustomWeekHi first; both custom values stay 0 unless set through their
        /// properties.
        /// </summary>
        public static int SortCustomWeekHigh(CounterStatInfo p1, CounterStatInfo p2)
        {
            return p2.CustomWeekHi.CompareTo(p1.CustomWeekHi);
        }

        /// <summary>
        /// Lowest CustomWeekLo first, so unset zero values sort ahead of positive ones.
        /// </summary>
        public static int SortCustomWeekLow(CounterStatInfo p1, CounterStatInfo p2)
        {
            return p1.CustomWeekLo.CompareTo(p2.CustomWeekLo);
        }
        #endregion
    }

    /// <summary>
    /// Company figures for one counter, held as decimals. It has no derived values, id building or
    /// comparisons; the full constructor or the individual properties set every field.
    /// </summary>
    [Serializable]
    public sealed class CounterShortInfo
    {
        #region Private members
        private string counter = String.Empty;
        private string stock_no = String.Empty;
        private string description = String.Empty;
        private string market_cat = String.Empty;
        private string profile = String.Empty;
        private decimal market_cap = 0;
        private decimal shares = 0;
        private decimal pe = 0;
        private decimal eps = 0;
        private decimal div_yield = 0;
        #endregion

        #region Constructors
        public CounterShortInfo()
        {
        }

        public CounterShortInfo(string Counter, string Stock_no, string Description, string Market_cat, string Profile, decimal Market_cap, decimal Shares, decimal Pe, decimal Eps, decimal Div_yield)
        {
            counter = Counter;
            stock_no = Stock_no;
            description = Description;
            market_cat = Market_cat;
            profile = Profile;
            market_cap = Market_cap;
            shares = Shares;
            pe = Pe;
            eps = Eps;
            div_yield = Div_yield;
        }
        #endregion

        #region Properties
        public string Counter
        {
            get { return counter; }
            set { counter = value; }
        }

        public string Stock_no
        {
            get { return stock_no; }
            set { stock_no = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Market_cat
        {
            get { return market_cat; }
            set { market_cat = value; }
        }

        public string Profile
        {
            get { return profile; }
            set { profile = value; }
        }

        public decimal Market_cap
        {
            get { return market_cap; }
            set { market_cap = value; }
        }

        public decimal Shares
        {
            get { return shares; }
            set { shares = value; }
        }

        public decimal Pe
        {
            get { return pe; }
            set { pe = value; }
        }

        public decimal Eps
        {
            get { return eps; }
            set { eps = value; }
        }

        public decimal Div_yield
        {
            get { return div_yield; }
            set { div_yield = value; }
        }
        #endregion
    }
}
