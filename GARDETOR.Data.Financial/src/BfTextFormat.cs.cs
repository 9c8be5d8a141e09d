/*
 * Parses one comma-separated end-of-day price line into a record and writes the record back out as
 * text. The string constructor chooses a layout by field count (eleven, nine or seven). It maps
 * some counter names through a fixed alias table, reads the date from the first eight characters
 * of a yyyyMMdd field, and reads prices with the invariant culture. OriginalText writes an
 * eleven-field line and Text a nine-field line, each in the order the matching constructor branch
 * reads. Any other field count leaves the record at its defaults.
 */
using System;
using System.Globalization;
using GARDETOR.Systems;

namespace GARDETOR.Data.Financial
{
    [Serializable]
	public sealed class BfTextFormat
	{
        /// <summary>
        /// Each entry is "name;replacement", split on ';' by _switchCounter, so a counter equal to
        /// the left part is replaced by the right part; for example KLCI becomes COMPOSITE.
        /// </summary>
        readonly string[] switchList = new string[] { "SECONDBOARD;2ND-BOARD", "TRADING;TRAD/SERV", "KLCI;COMPOSITE", "CONSTRUCTION;CONSTRUCTN", "INDPROD;IND-PROD" };
		/// <summary>
		/// Prices in both output properties get four fixed decimals, so 1.5 is written as 1.5000.
		/// </summary>
		const string format = "0.0000";
		string counter_ = string.Empty;
		string desc_ = string.Empty;
		string period_ = string.Empty;
		DateTime dt_;
		/// <summary>
		/// Prices have setters and can be adjusted after parsing, while counter, description,
		/// period and date are set only by the constructors.
		/// </summary>
		double open_,high_,low_,close_,vol_,open_int_;
        /// <summary>
        /// Gets the counter_pos.
        /// </summary>
        /// <value>The counter_pos.</value>
        public int Counter_pos
        {
            // Indexes 0 to 10 are read only by the eleven-field branch of the string constructor;
            // the nine- and seven-field branches use literal indexes instead.
            get { return 0; }
        }
        /// <summary>
        /// Gets the desc_pos.
        /// </summary>
        /// <value>The desc_pos.</value>
        public int Desc_pos
        {
            get { return 1; }
        }
        /// <summary>
        /// Gets the period_pos.
        /// </summary>
        /// <value>The period_pos.</value>
        public int Period_pos
        {
            get { return 2; }
        }
        /// <summary>
        /// Gets the date_pos.
        /// </summary>
        /// <value>The date_pos.</value>
        public int Date_pos
        {
            get { return 3; }
        }
        /// <summary>
        /// Gets the time_pos.
        /// </summary>
        /// <value>The time_pos.</value>
        public int Time_pos
        {
            // The parser never reads index 4, so no time of day reaches DateTimePeriod.
            get { return 4; }
        }
        /// <summary>
        /// Gets the open_pos.
        /// </summary>
        /// <value>The open_pos.</value>
        public int Open_pos
        {
            get { return 5; }
        }
        /// <summary>
        /// Gets the high_pos.
        /// </summary>
        /// <value>The high_pos.</value>
        public int High_pos
        {
            get { return 6; }
        }
        /// <summary>
        /// Gets the low_pos.
        /// </summary>
        /// <value>The low_pos.</value>
        public int Low_pos
        {
            get { return 7; }
        }
        /// <summary>
        /// Gets the close_pos.
        /// </summary>
        /// <value>The close_pos.</value>
        public int Close_pos
        {
            get { return 8; }
        }
        /// <summary>
        /// Gets the vol_pos.
        /// </summary>
        /// <value>The vol_pos.</value>
        public int Vol_pos
        {
            get { return 9; }
        }
        /// <summary>
        /// Gets the open int_pos.
        /// </summary>
        /// <value>The open int_pos.</value>
        public int OpenInt_pos
        {
            // Open interest is the last of the eleven fields.
            get { return 10; }
        }
        /// <summary>
        /// _switches the counter.
        /// </summary>
        /// <param name="Counter">The counter.</param>
        /// <returns>System.String.</returns>
        private string _switchCounter(string Counter)
        {
            // Starts as the input, so an unmatched counter comes back unchanged.
            string value = Counter;
            for (int i = 0; i < switchList.Length; i++)
            {
                // Each entry is split again on every call, and the break keeps only the first
                // match.
                string[] sw = switchList[i].Split(';');
                // The match is exact and case-sensitive, so "klci" is not mapped.
                if (Counter == sw[0])
                {
                    value = sw[1];
                    break;
                }
            }

            return value;
        }
        /// <summary>
		/// EODCounter.
		/// </summary>
        public string Counter
		{
			get
			{
				// Parsed counters are already mapped through the alias table; counters given to
				// the value constructor are stored as passed.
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
				// Comes from the description column in eleven-field lines; nine- and seven-field
				// lines set it to the mapped counter.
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
				// Stays empty for seven-field lines, which have no period column.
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
				// Parsed records hold a date with a midnight time, because only year, month and
				// day are read.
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
		
		public double Open_Int
		{
            // The eleven- and nine-field layouts set this; the seven-field layout leaves it at
            // zero.
            get { return open_int_; }
			set { open_int_ = value; }
		}
		/// <summary>
		/// Header Column Description
		/// </summary>
        public static string HeaderInfo
        {
            // These nine column names follow the order Text writes its fields; OriginalText adds
            // description and time columns, so it has eleven fields against this header's nine.
            get { return "<TICKER>,<PER>,<DTYYYYMMDD>,<OPEN>,<HIGH>,<LOW>,<CLOSE>,<VOL>,<OPENINT>"; }
        }
		/// <summary>
		/// Default Constructor
		/// </summary>
		public BfTextFormat()
		{
		}
		
		public BfTextFormat(string Format)
		{
            // No exception is caught in this constructor, so a malformed date or number propagates
            // to the caller.
            string[] value = Format.Split(',');
            // Reset so that layouts without an open-interest column leave it at zero.
            open_int_ = 0;
          
            // Eleven fields: counter, description, period, date, time, then open, high, low,
            // close, volume and open interest.
            if (value.Length == 11) //2014-09-29 new format 
            {
                counter_ = _switchCounter(value[Counter_pos]); //EOD counter
                desc_ = value[Desc_pos]; //Counter System Description
                //2014-09-06 added period col
                period_ = value[Period_pos];
                // The date field needs at least eight characters, with year, month and day at
                // offsets 0, 4 and 6; later characters are ignored, and an impossible month or day
                // makes the DateTime constructor throw.
                int dt_year = Convert.ToInt16(value[Date_pos].Substring(0, 4));
                int dt_month = Convert.ToInt16(value[Date_pos].Substring(4, 2));
                int dt_date = Convert.ToInt16(value[Date_pos].Substring(6, 2));
                dt_ = new DateTime(dt_year, dt_month, dt_date); //EOD Date
                // The invariant culture makes '.' the decimal separator whatever the machine's
                // locale.
                open_ = Convert.ToDouble(value[Open_pos], CultureInfo.InvariantCulture);
                high_ = Convert.ToDouble(value[High_pos], CultureInfo.InvariantCulture);
                low_ = Convert.ToDouble(value[Low_pos], CultureInfo.InvariantCulture);
                close_ = Convert.ToDouble(value[Close_pos], CultureInfo.InvariantCulture);
                vol_ = Convert.ToDouble(value[Vol_pos], CultureInfo.InvariantCulture);
                open_int_ = Convert.ToDouble(value[OpenInt_pos], CultureInfo.InvariantCulture);
            }
            else
            {
                //2013-10-09 added BonusEngine EOD.txt file format
                if (value.Length == 9)
                {
                    // Nine fields: counter, period, date, then open, high, low, close, volume and
                    // open interest. There is no description column, so the mapped counter doubles
                    // as the description.
                    counter_ = _switchCounter(value[Counter_pos]); //EOD counter
                    desc_ = counter_;
                    period_ = value[1];
                    int dt_year = Convert.ToInt16(value[2].Substring(0, 4));
                    int dt_month = Convert.ToInt16(value[2].Substring(4, 2));
                    int dt_date = Convert.ToInt16(value[2].Substring(6, 2));
                    dt_ = new DateTime(dt_year, dt_month, dt_date); //EOD Date
                    open_ = Convert.ToDouble(value[3], CultureInfo.InvariantCulture);
                    high_ = Convert.ToDouble(value[4], CultureInfo.InvariantCulture);
                    low_ = Convert.ToDouble(value[5], CultureInfo.InvariantCulture);
                    close_ = Convert.ToDouble(value[6], CultureInfo.InvariantCulture);
                    vol_ = Convert.ToDouble(value[7], CultureInfo.InvariantCulture);
                    open_int_ = Convert.ToDouble(value[8], CultureInfo.InvariantCulture);
                }
                else
                    //2013-08-07 opInt added New TC merger file
                    if (value.Length == 7)
                    {
                        // Seven fields: counter, date, open, high, low, close and volume, so the
                        // period stays empty and open interest stays zero.
                        counter_ = _switchCounter(value[Counter_pos]); //EOD counter
                        desc_ = counter_;
                        int dt_year = Convert.ToInt16(value[1].Substring(0, 4));
                        int dt_month = Convert.ToInt16(value[1].Substring(4, 2));
                        int dt_date = Convert.ToInt16(value[1].Substring(6, 2));
                        dt_ = new DateTime(dt_year, dt_month, dt_date); //EOD Date
                        open_ = Convert.ToDouble(value[2], CultureInfo.InvariantCulture);
                        high_ = Convert.ToDouble(value[3], CultureInfo.InvariantCulture);
                        low_ = Convert.ToDouble(value[4], CultureInfo.InvariantCulture);
                        close_ = Convert.ToDouble(value[5], CultureInfo.InvariantCulture);
                        vol_ = Convert.ToDouble(value[6], CultureInfo.InvariantCulture);
                    }
            }
		}
		/// <summary>
		/// Ticker,desc(format),day(1,5,10,15),date,time,open,hi,low,close,vol,openint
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
		public BfTextFormat(string Counter, string Desc, string Period,DateTime dt, double Open,double High,double Low,double Close, double Volume,double Open_int)
		{
			// Stores the values as given, with no alias mapping of the counter and no checks on
			// the prices.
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
		/// AMS Format
		/// </summary>
		public string OriginalText
		{
            // Writes eleven fields in the order the eleven-field branch reads them, with a
            // constant 000000 time column. Volume and open interest use format "0", which rounds
            // to a whole number, so 7140900.6 becomes 7140901.
            get
            {
				//<TICKER>,<PER>,<DATE>,<TIME>,<OPEN>,<HIGH>,<LOW>,<CLOSE>,<VOL>,<OPENINT>
				//260136,2,M,200609702520,265.0000,268.4000,265.0000,266.8000,7140900,0

				string value =
				    StringEx.Append(
						counter_,
						",",
                        desc_,
						",", 
						period_,
						",",
						dt_.ToString("yyyyMMdd"),
                        ",000000,",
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
			
		public string Text
		{
			// Writes nine fields in the order the nine-field branch reads them and leaves out the
			// description, so parsing this text back sets the description to the counter.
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
	}
}
