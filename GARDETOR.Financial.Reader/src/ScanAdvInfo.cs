using System;
using System.Collections.Generic;

using GARDETOR.Data.Financial;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// The settings of one advanced scan: the general filters (period, price band, average
    /// volume, minimum data size, yearly high/low) and the indicator conditions.
    /// </summary>
    [Serializable]
    public sealed class ScanAdvInfo
    {
        public UserType ut { get; set; }
        public DataPeriod Period { get; set; }
        /// <summary>
        /// Pause between tickers while scanning.
        /// </summary>
        public int Delay { get; set; }
        public int MinDataSize { get; set; }
        public double BeginPrice { get; set; }
        public double EndPrice { get; set; }
        public int AvgVolPeriod { get; set; }
        public int AvgVolume { get; set; }
        public bool isCheckYrHighLow { get; set; }
        public bool isCheckIndicator { get; set; }
        public bool isLogarithm { get; set; }

        private List<ScanIndParam> scanparams_ = new List<ScanIndParam>();
        public List<ScanIndParam> ScanParams
        {
            get { return scanparams_; }
            set { scanparams_ = value; }
        }
    }
}
