/*
 * Holds one counter's quote (week high and low, OHLC prices, volume, change and open interest) and
 * converts it to and from an eleven-field comma line. The detailed constructor derives the change
 * percentage from change and close. The text constructor parses a yyyyMMddHHmmss timestamp and
 * numbers in the current culture, and Text writes the same eleven fields back. The static Sort
 * methods take two quotes and return an int for use as comparisons; most of them first test a zero
 * or negative value and return -1 before comparing.
 */
using System;
using GARDETOR.Systems;

namespace GARDETOR.Data.Financial
{
    [Serializable]
    public sealed class QuoteInfo
    {
        string cntr_egalmeza = string.Empty;
        /// <summary>
        /// The default date is one hundred years before construction time and stays until a
        /// constructor or Date replaces it.
        /// </summary>
        DateTime dt = DateTime.Now.AddYears(-100);
        double weekhi,weeklo,open,high,low,close,volume,change,change_perc,open_int;
        /// <summary>
        /// Stays -99 until the detailed constructor or the property sets it; the text constructor
        /// leaves it at -99.
        /// </summary>
        double percoff_wkhilo = -99;

        /// <summary>
        /// No constructor assigns this, so it stays 0 until the Id property is set.
        /// </summary>
        int id;
        public QuoteInfo()
        {
        }
        /// <param name="Cntr_egalmeza"></param>
        /// <param name="Datetime"></param>
        public QuoteInfo(string Cntr_egalmeza, DateTime Datetime)
        {
            cntr_egalmeza = Cntr_egalmeza;
            dt = Datetime;
        }
        public QuoteInfo(string Cntr_egalmeza, DateTime Datetime, double WeekHi, double WeekLo, double PercOff_WeekHiLo, double Open, double High, double Low, double Close, double Volume, double Change, double Open_int)
		{
            cntr_egalmeza = Cntr_egalmeza;
			dt = Datetime;
			weekhi = WeekHi;
            weeklo = WeekLo;
            percoff_wkhilo = PercOff_WeekHiLo;
			open = Open;
			high = High;
			low = Low;
			close = Close;
			volume = Volume;
			change = Change;
			// The percentage is relative to close and rounded to four decimals; for example,
			// change 0.05 with close 2.00 gives 100*0.05/2.00 = 2.5. A close of zero or less
			// yields 0 instead of a division.
			change_perc = Math.Round((close > 0) ? (100 * change) / close : 0, 4);
			open_int = Open_int;
		}
		
		public QuoteInfo(string Text)
		{
			// Any field count other than eleven leaves every field at its default. Nothing is
			// caught, so malformed digits throw to the caller.
			string[] value = Text.Split(',');
			if (value.Length == 11)
			{
				cntr_egalmeza = value[0];
				// The timestamp needs fourteen digits, with year, month, day, hour, minute and
				// second at offsets 0, 4, 6, 8, 10 and 12.
				int dt_year = Convert.ToInt16(value[1].Substring(0,4));
				int dt_month = Convert.ToInt16(value[1].Substring(4,2));
				int dt_date = Convert.ToInt16(value[1].Substring(6,2));
				int dt_hour = Convert.ToInt16(value[1].Substring(8,2));
				int dt_min = Convert.ToInt16(value[1].Substring(10,2));
				int dt_sec = Convert.ToInt16(value[1].Substring(12,2));
				dt = new DateTime(dt_year,dt_month,dt_date,dt_hour,dt_min,dt_sec);
                weekhi = Convert.ToDouble(value[2]);
                weeklo = Convert.ToDouble(value[3]);
				open = Convert.ToDouble(value[4]);
				high = Convert.ToDouble(value[5]);
				low = Convert.ToDouble(value[6]);
				close = Convert.ToDouble(value[7]);
				volume = Convert.ToDouble(value[8]);
				change = Convert.ToDouble(value[9]);
				// Same formula as the detailed constructor but unrounded, so change 0.01 with
				// close 3.00 stays 0.3333… instead of 0.3333.
				change_perc = (close>0) ? (100*change)/close : 0;
				open_int = Convert.ToDouble(value[10]);
			}
		}
		
		public string Text
		{
			get
			{
                // Writes eleven fields in the order the text constructor reads them. "0.####"
                // drops trailing zeros and keeps at most four decimals (1.50 becomes 1.5), while
                // volume and open interest round to whole numbers. PercOff_WeekHiLo and
                // Change_perc are not written.
                string val = StringEx.Append(cntr_egalmeza,
                                                   ",",dt.ToString("yyyyMMddHHmmss"),
								                   ",",
						                            WeekHi.ToString("0.####"),
						                            ",",
						                            WeekLo.ToString("0.####"),
						                            ",",
						                            Open.ToString("0.####"),
						                            ",",
						                            High.ToString("0.####"),
						                            ",",
						                            Low.ToString("0.####"),
						                            ",",
						                            Close.ToString("0.####"),
						                            ",",
						                            Volume.ToString("0"),
						                            ",",
						                            Change.ToString("0.####"),
                                                    ",",
                                                    Open_int.ToString("0")
						                            );
				return val;
			}
		}

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Cntr_egalmeza
        {
            get { return cntr_egalmeza; }
            set { cntr_egalmeza = value; }
        }
        public DateTime Date
        {
            get { return dt; }
            set { dt = value; }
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

        public double Open
        {
            get { return open; }
            set { open = value; }
        }
        public double High
        {
            get { return high; }
            set { high = value; }
        }
        public double Low
        {
            get { return low; }
            set { low = value; }
        }
        public double Close
        {
            get { return close; }
            set { close = value; }
        }
        public double Volume
        {
            get { return volume; }
            set { volume = value; }
        }
        public double Change
        {
            get { return change; }
            set { change = value; }
        }
        public double Change_perc
        {
            get { return change_perc; }
            set { change_perc = value; }
        }
        public double Open_int
        {
            get { return open_int; }
            set { open_int = value; }
        }
        /// <summary>
        /// Sort positive change by high to low
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int SortAdvances(QuoteInfo p1, QuoteInfo p2)
        {
            // Orders descending by change percent, except that a zero-change first argument always
            // compares as smaller.
            if (p1.Change_perc == 0) return -1; //always set zero to bottom
            // Orders descending: p1 at 2.5 and p2 at 1.0 give 1.0.CompareTo(2.5) = -1, so p1 comes
            // first.
            return ((p2.Change_perc).CompareTo(p1.Change_perc));
        }
        /// <summary>
        /// Sort negative change by high to low
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int SortDeclines(QuoteInfo p1, QuoteInfo p2)
        {
            // Returns -1 whenever the second argument has zero change, before any values are
            // compared.
            if (p2.Change_perc == 0) return -1; //always set zero to bottom
            // Uses the same descending order as SortAdvances, so among declines -0.5 sorts ahead
            // of -3.0.
            return ((p2.Change_perc).CompareTo(p1.Change_perc));
        }
        /// <summary>
        /// Sort most active by largest shares
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int SortActive(QuoteInfo p1, QuoteInfo p2)
        {
            // A zero volume on the second argument returns -1; otherwise larger volume comes
            // first, so 5000 precedes 200.
            if (p2.Volume == 0) return -1; //always set zero to bottom
            return ((p2.Volume).CompareTo(p1.Volume));
        }
        /// <summary>
        /// Sort Unchanged
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int SortUnchange(QuoteInfo p1, QuoteInfo p2)
        {
            //2014-09-02 added volume sorting. Both unchanged , sort the volume

            if (p1.Change == 0 && p2.Change == 0)
            {
                // When both are unchanged, orders ascending by volume, so 200 precedes 5000.
                return ((p1.Volume).CompareTo(p2.Volume));
            }
            // Any pair where either change is non-zero returns -1, whatever the argument order.
            return -1;
        }
        /// <summary>
        /// Sort Weekhigh
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int SortWeekHigh(QuoteInfo p1, QuoteInfo p2)
        {
            // A negative WeekHi on the first argument returns -1. Since -99 is negative, the next
            // test adds only the case of p2 holding -99.
            if (p1.WeekHi < 0) return -1;
            if (p1.WeekHi == -99 || p2.WeekHi == -99) return -1;
            // Orders ascending by WeekHi, so 1.5 precedes 3.0.
            return ((p1.WeekHi).CompareTo(p2.WeekHi));
        }
        /// <summary>
        /// Sort Weeklow
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static int SortWeekLow(QuoteInfo p1, QuoteInfo p2)
        {
            // A negative WeekLo on the second argument always compares as smaller, as a negative
            // WeekHi does in SortWeekHigh; otherwise ordering is descending by WeekLo.
            if (p2.WeekLo < 0) return -1;
            // Returns -1 if either argument's WeekHi is -99, before WeekLo is compared.
            if (p1.WeekHi == -99 || p2.WeekHi == -99) return -1;
            // Orders descending by WeekLo, so 3.0 precedes 1.5.
            return ((p2.WeekLo).CompareTo(p1.WeekLo));
        }

	}
}
