/*
 * Holds one bar of price history in _HLOCInfo, which can be built from values, copied, or parsed
 * from a comma-separated line, and written as a MetaStock-style line through Text with Title as
 * the matching header. TAmodelInfo groups ModelValues series, each a wrapper around a list of
 * doubles, with an EndValue array and a Dimension count that its constructors, Add and Clear
 * maintain. The text forms read and write numbers in the invariant culture.
 */
using System;

namespace GARDETOR.Data.Financial
{
    [Serializable]
    public sealed class _HLOCInfo
    {
        #region Private members

        /// <summary>
        /// Computed when each instance is created, so an unset date is 100 years before that moment
        /// rather than a fixed value.
        /// </summary>
        private DateTime dt = DateTime.Now.AddYears(-100);
        private double open = 0;
        private double high = 0;
        private double low = 0;
        private double close = 0;
        private double volume = 0;
        private double change = 0;
        private double change_perc = 0;
        private double open_int = 0;

        #endregion

        #region Constructors
        public _HLOCInfo()
        {
        }

        /// <summary>
        /// Copies every field through info's properties; a null info throws.
        /// </summary>
        public _HLOCInfo(_HLOCInfo info)
        {
            dt = info.Date;
            open = info.Open;
            high = info.High;
            low = info.Low;
            close = info.Close;
            volume = info.Volume;
            change = info.Change;
            change_perc = info.Change_perc;
            open_int = info.Open_int;
        }

        /// <summary>
        /// Open_int comes before Change and Change_perc in the parameter list. Change_perc is
        /// stored as given, not derived.
        /// </summary>
        public _HLOCInfo(DateTime Datetime, double Open, double High, double Low, double Close, double Volume, double Open_int, double Change, double Change_perc)
        {
            dt = Datetime;
            open = Open;
            high = High;
            low = Low;
            close = Close;
            volume = Volume;
            change = Change;
            change_perc = Change_perc;
            open_int = Open_int;
        }

        /// <summary>
        /// Derives the change percentage from close, e.g. close 20 and change -1 give -5; a close
        /// of zero or below gives 0. Open interest is 0.
        /// </summary>
        public _HLOCInfo(DateTime Datetime, double Open, double High, double Low, double Close, double Volume, double Change)
        {
            dt = Datetime;
            open = Open;
            high = High;
            low = Low;
            close = Close;
            volume = Volume;
            change = Change;
            change_perc = close > 0 ? 100 * change / close : 0;
            open_int = 0;
        }

        public _HLOCInfo(string Text)
        {
            string[] temp = Text.Split(',');
            System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;

            // A seven-field line is date, open, high, low, close, volume and change; eight fields
            // add open interest last. Any other count leaves every field at its default.
            if (temp.Length == 7)
            {
                // Reads only the first eight characters as yyyyMMdd, so the time is midnight. A
                // shorter field or an impossible date throws.
                int _year = Convert.ToInt16(temp[0].Substring(0, 4));
                int _month = Convert.ToInt16(temp[0].Substring(4, 2));
                int _day = Convert.ToInt16(temp[0].Substring(6, 2));
                dt = new DateTime(_year, _month, _day);

                // Numbers are parsed in the invariant culture, as Text writes them.
                open = Convert.ToDouble(temp[1], inv);
                high = Convert.ToDouble(temp[2], inv);
                low = Convert.ToDouble(temp[3], inv);
                close = Convert.ToDouble(temp[4], inv);
                volume = Convert.ToDouble(temp[5], inv);
                change = Convert.ToDouble(temp[6], inv);
                // Close 50 and change 2 give 4; a close of zero or below gives 0.
                change_perc = close > 0 ? 100 * change / close : 0;
            }
            else if (temp.Length == 8)
            {
                int _year = Convert.ToInt16(temp[0].Substring(0, 4));
                int _month = Convert.ToInt16(temp[0].Substring(4, 2));
                int _day = Convert.ToInt16(temp[0].Substring(6, 2));
                dt = new DateTime(_year, _month, _day);

                open = Convert.ToDouble(temp[1], inv);
                high = Convert.ToDouble(temp[2], inv);
                low = Convert.ToDouble(temp[3], inv);
                close = Convert.ToDouble(temp[4], inv);
                volume = Convert.ToDouble(temp[5], inv);
                change = Convert.ToDouble(temp[6], inv);
                change_perc = close > 0 ? 100 * change / close : 0;
                // Only the eight-field form sets open interest; the seven-field form leaves it at
                // 0.
                open_int = Convert.ToDouble(temp[7], inv);
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// MetaStock format text: D,yyyyMMdd,O,H,L,C,V,OI
        /// </summary>
        public string Text
        {
            get
            {
                System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
                // "0.00###" keeps two to five decimals, so 12.5 becomes 12.50 and 1.234567 becomes
                // 1.23457. Volume is rounded to a whole number. Change and Change_perc are not
                // written.
                return "D," + dt.ToString("yyyyMMdd", inv) + "," + open.ToString("0.00###", inv) + "," + high.ToString("0.00###", inv) + "," + low.ToString("0.00###", inv) + "," + close.ToString("0.00###", inv) + "," + volume.ToString("0", inv) + "," + open_int.ToString("0.####", inv);
            }
        }

        /// <summary>
        /// returns the counter metastock formatted title
        /// </summary>
        public string Title
        {
            // Names the eight columns in the same order Text writes them.
            get { return "<period>,<date>,<open>,<high>,<low>,<close>,<vol>,<openint>"; }
        }

        public DateTime Date
        {
            get { return dt; }
            set { dt = value; }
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
        #endregion
    }

    /// <summary>
    /// Holds Dimension series of doubles plus an EndValue array. EndValue is sized by the
    /// constructors only.
    /// </summary>
    [Serializable]
    public sealed class TAmodelInfo
    {
        #region Private members

        private double[] endvalue = { 0 };
        private System.Collections.Generic.List<ModelValues> values_ = new System.Collections.Generic.List<ModelValues>();
        private int dimension = 1;

        #endregion

        #region Constructors
        /// <summary>
        /// empty list of model values
        /// </summary>
        public TAmodelInfo()
        {
            // Starts with one empty series, an EndValue of one zero, and Dimension 1 from the
            // field initializer.
            endvalue = new double[] { 0 };
            values_.Add(new ModelValues());
        }

        /// <summary>
        /// Wraps the passed list itself, so later changes to it show through Values; Dimension
        /// stays 1.
        /// </summary>
        public TAmodelInfo(System.Collections.Generic.List<double> values)
        {
            endvalue = new double[] { 0 };
            values_.Add(new ModelValues(values));
        }

        /// <summary>
        /// Creates that many empty series and an EndValue of that many zeros. Zero gives no series
        /// and an empty array, and a negative value skips the loop but makes the array allocation
        /// throw.
        /// </summary>
        public TAmodelInfo(int Dimension)
        {
            dimension = Dimension;
            for (int i = 0; i < dimension; i++)
                values_.Add(new ModelValues());

            endvalue = new double[dimension];
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Appends a series and increments Dimension without resizing EndValue. After the default
        /// constructor and one Add, Dimension is 2 while EndValue still has one element.
        /// </summary>
        public void Add(System.Collections.Generic.List<double> valuelist)
        {
            values_.Add(new ModelValues(valuelist));
            dimension++;
        }

        /// <summary>
        /// Removes all series and sets Dimension to 0; EndValue keeps its contents.
        /// </summary>
        public void Clear()
        {
            values_.Clear();
            dimension = 0;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// return list of model values
        /// </summary>
        public System.Collections.Generic.List<ModelValues> Values
        {
            get { return values_; }
            // Replacing the list leaves Dimension as it was; only the constructors, Add and Clear
            // change it.
            set { values_ = value; }
        }

        public int Dimension { get { return dimension; } }

        /// <summary>
        /// return final value of the model
        /// </summary>
        public double[] EndValue
        {
            // Returns and stores the array itself, so changes to its elements through either
            // reference are shared.
            get { return endvalue; }
            set { endvalue = value; }
        }
        #endregion Properties
    }

    /// <summary>
    /// A wrapper class for list of double values
    /// </summary>
    [Serializable]
    public sealed class ModelValues
    {
        #region Private members

        private System.Collections.Generic.List<double> list_ = null;

        #endregion

        #region Constructors
        public ModelValues()
        {
            // Gives each default series its own empty list.
            list_ = new System.Collections.Generic.List<double>();
        }

        public ModelValues(System.Collections.Generic.List<double> values)
        {
            // Keeps the passed reference, so the caller and this wrapper share one list; a null
            // list makes Add, Count and the indexer throw.
            list_ = values;
        }
        #endregion

        /// <summary>
        /// Index accessor
        /// </summary>
        public double this[int index]
        {
            // Indexes straight into the list, so an index outside 0 to Count-1 throws
            // ArgumentOutOfRangeException.
            get { return (list_[index]); }
            set { list_[index] = value; }
        }

        #region Public methods
        public void Add(double value)
        {
            list_.Add(value);
        }
        #endregion

        #region Public properties
        public int Count { get { return list_.Count; } }

        public System.Collections.Generic.List<double> List
        {
            // Exposes the underlying list, so changes through it also change this series.
            get { return (list_); }
            set { list_ = value; }
        }
        #endregion
    }
}
