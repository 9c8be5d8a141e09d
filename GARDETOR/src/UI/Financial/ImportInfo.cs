/*
 * Holds one imported price bar as read-only values: ticker, optional name, date, open, high, low,
 * close, volume and open interest. Compare orders bars by date.
 */
using System;

namespace GARDETOR.UI.Financial
{
    #region ImportInfo
    /// <summary>
    /// ImportInfo class.
    /// </summary>
    [Serializable]
    public sealed class ImportInfo
    {
        #region Private Members
        /// <summary>
        /// Both text fields start empty, so the constructor without a name leaves Name as an empty
        /// string rather than null.
        /// </summary>
        private string counter_ = string.Empty;
        private string name_ = string.Empty;
        
        /// <summary>
        /// The numeric fields and the date are set only by the constructors; nothing changes them
        /// afterwards.
        /// </summary>
        private DateTime date_;
        private double open_;
        private double high_;
        private double low_;
        private double close_;
        private double volume_;
        private double openint_;
        #endregion

        #region Constructor
        /// <summary>
        /// Used when the source has no name column; Name keeps its empty default.
        /// </summary>
        public ImportInfo(string Counter, DateTime Date, double Open, double High, double Low, double Close, double Volume, double OpenInt)
        {
            this.counter_   = Counter;
            this.date_      = Date;
            this.open_      = Open;
            this.high_      = High;
            this.low_       = Low;
            this.close_     = Close;
            this.volume_    = Volume;
            this.openint_   = OpenInt;
        }
        /// <summary>
        /// Takes the same values as the other constructor plus the display name.
        /// </summary>
        public ImportInfo(string Counter, string Name, DateTime Date, double Open, double High, double Low, double Close, double Volume, double OpenInt)
        {
            this.counter_   = Counter;
            this.name_      = Name;
            this.date_      = Date;
            this.open_      = Open;
            this.high_      = High;
            this.low_       = Low;
            this.close_     = Close;
            this.volume_    = Volume;
            this.openint_   = OpenInt;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Get the counter.
        /// </summary>
        public string Counter
        {
            get { return this.counter_; }
        }
        /// <summary>
        /// Get the name.
        /// </summary>
        public string Name
        {
            get { return this.name_; }
        }
        /// <summary>
        /// Get the date.
        /// </summary>
        public DateTime Date
        {
            get { return this.date_; }
        }
        /// <summary>
        /// Get the open.
        /// </summary>
        public double Open
        {
            get { return this.open_; }
        }
        /// <summary>
        /// Get the high.
        /// </summary>
        public double High
        {
            get { return this.high_; }
        }
        /// <summary>
        /// Get the low.
        /// </summary>
        public double Low
        {
            get { return this.low_; }
        }
        /// <summary>
        /// Get the close.
        /// </summary>
        public double Close
        {
            get { return this.close_; }
        }
        /// <summary>
        /// Get the volume.
        /// </summary>
        public double Volume
        {
            get { return this.volume_; }
        }
        /// <summary>
        /// Get the open interest.
        /// </summary>
        public double Openint
        {
            get { return this.openint_; }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Matches the Comparison&lt;ImportInfo&gt; shape, so it can be passed to
        /// List&lt;ImportInfo&gt;.Sort to put bars in ascending date order. An earlier bar compared
        /// with a later one returns a negative number, and equal dates return 0. A null argument
        /// throws when its Date is read.
        /// </summary>
        public static int Compare(ImportInfo p1, ImportInfo p2)
        {
            return (p1.Date.CompareTo(p2.Date));
        }
        #endregion
    }
    #endregion
}
