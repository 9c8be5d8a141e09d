/*
 * Builds the plot series for a chart's trend indicators and holds the price bars those series are
 * drawn from. TrendFactory picks one trend model from the indicator's type, then hands it the
 * ChartData and the indicator and returns that model's plots. ChartData keeps the bars plus three
 * lists kept in step with them, one entry per bar: its index, a compact text form and its date.
 * Every assignment to HLOC, including the one Synchronize makes, rebuilds those lists and resets
 * the date cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using GARDETOR.Systems;
using GARDETOR.Chart;
using GARDETOR.Data;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Model.Financial;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.Model.Financial
{
    #region Indicator plot trend.
    /// <summary>
    /// Factory class for Technical event.
    /// </summary>
    [Serializable]
    public sealed class 
		TrendFactory : ITrend
    {
        public TrendFactory()
        {
        }

        /// <summary>
        /// Create trend.
        /// </summary>
        /// <returns>IPlot interface representing trend.</returns>
        public IPlot[] 
			Create(ChartData data, IndicatorInfo indicator)
        {
            // The indicator type selects one model, and any type not tested here falls back to the
            // simple moving average in the last branch.
            ITrendModel trendPlot;

            if (indicator.Type == IndicatorType.itBollinger)
            {
                trendPlot = new TABollinger();
            }
            else if (indicator.Type == IndicatorType.itChannel)
            {
                trendPlot = new TAChannel();
            }
            else if (indicator.Type == IndicatorType.itSMA)
            {
                trendPlot = new TASma();
            }
            else if (indicator.Type == IndicatorType.itEMA)
            {
                trendPlot = new TAEma();
            }
            else if (indicator.Type == IndicatorType.itSDenv)
            {
                trendPlot = new TASDenv();
            }
            else if (indicator.Type == IndicatorType.itSAR)
            {
                trendPlot = new TASar();
            }
            else if (indicator.Type == IndicatorType.itIchimoku)
            {
                trendPlot = new TAIchimoku();
            }
            else
            {
                trendPlot = new TASma();
            }
            return trendPlot.Create(data, indicator);
        }
    } // class TrendFactory
    #endregion

    #region ChartData
    /// <summary>
    /// This class is designed to maintain all TA indicator output plot.
    /// </summary>
    [Serializable]
    public sealed class 
		ChartData : IDisposable
    {
        private List<DateTime> 
			xaxisvalue_ = new List<DateTime>();
        private List<_HLOCInfo>
            hloc_;
        private List<short> 
			count_ = new List<short>();
		private List<string>
			hloccomp_ = new List<string>();
        private TAmodeler 
			model_;
        private DateTime
			lastdate_ = DateTime.MinValue;
        private int
			lastindex_ = -1;

		public List<_HLOCInfo>
            HLOC
        {
            get
            {
                return hloc_;
            }
            set
            {
                double 
                    prevclose = 0;

                // An empty list leaves the bars already held, and their derived lists, untouched;
                // an empty list is taken only when no bars are held yet.
                if (hloc_ != null && value.Count == 0) // do not delete existing data if no data is present
                {
                    return;
                }

                hloc_ = value;
				hloccomp_.Clear();

				count_.Clear();
                xaxisvalue_.Clear();
                lastindex_ = -1;

                for (int i = 0; i < hloc_.Count; i++)
                {
					_HLOCInfo o = hloc_[i];

					// Indexes are cast to short, so past 32767 bars they wrap to negative values
					// under the default unchecked context.
					count_.Add((short) i);

					// Change is measured from the previous bar's close, and prevclose starts at 0,
					// so the first bar's change is its whole close: closes 10.5 then 11.0 give
					// changes 10.5 and 0.5, rounded to TAFactory.Decimal places.
					double 
						change = Math.Round(o.Close - prevclose, TAFactory.Decimal);

					// Seven comma-separated fields in the order open, high, low, close, volume,
					// change and open interest. A zero volume, change or open interest becomes an
					// empty field, and the volume text is further shortened by compress_.
					hloccomp_.Add(o.Open.ToString("#0.####") + ',' + 
									o.High.ToString("#0.####") + ',' + 
									o.Low.ToString("#0.####") + "," +
									o.Close.ToString("#0.####") + "," +
									(o.Volume == 0 ? string.Empty : compress_(o.Volume.ToString("#0"))) + "," +
									(change == 0 ? string.Empty : change.ToString("#0.###")) + "," + 
									(o.Open_int == 0 ? string.Empty : o.Open_int.ToString("#0.##")));

                    xaxisvalue_.Add(hloc_[i].Date);

                    prevclose = o.Close;
                }
            }
        } // HLOC()

        private string 
			compress_(string value)
        {
            string
                _val = value;

            // Runs of three zeros are replaced before runs of two, so a long run becomes "t"
            // rather than "h" plus a leftover zero: "1500000" becomes "15t00" here and then
            // "15th".
            if (_val.IndexOf("000") > -1)
            {
                _val = _val.Replace("000", "t");
            }
            if (_val.IndexOf("00") > -1)
            {
                _val = _val.Replace("00", "h");
            }
            if (_val.IndexOf("0.0") > -1)
            {
                _val = _val.Replace("0.0", "d");
            }
            return _val;
        }

        public TAmodeler 
			Model
        {
            set
            {
				model_ = value;
            }
			get
			{
				return model_;
			}
        }

        public List<short>
            Count
        {
            get
            {
                return count_;
            }

			set
			{
				count_ = value;
			}
        }

		public List<string>
			HLOCcomp
		{
			get
			{
				return hloccomp_;
			}
			set
			{
				hloccomp_ = value;
			}
		}

        public DateTime GetDate(int index)
        {
            // Caches only the last index looked up, which helps repeated reads of the same bar.
            // The cache is reset when HLOC changes.
            if (lastindex_ != -1 && index == lastindex_)
            {
                return lastdate_;
            }
            lastindex_ = index;
            lastdate_ = xaxisvalue_[index];

            return lastdate_;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so the next HLOC assignment clears and refills
        /// what the caller holds.
        /// </summary>
        public List<DateTime> GetDateList()
        {
            return xaxisvalue_;
        }
        
        public void Synchronize(List<_HLOCInfo> master)
        {
			// The merged bars go through the HLOC setter so the index, text and date lists follow
			// them, and Model must be set first.
			HLOC = model_.Synchronize(master, hloc_);
        }

        public void Dispose()
        {
            if (model_ != null)
            {
                model_.Dispose();
                model_ = null;
            }
            if (count_ != null)
            {
                count_.Clear();
                count_ = null;
            }
            if (xaxisvalue_ != null)
            {
                xaxisvalue_.Clear();
                xaxisvalue_ = null;
            }
            if (hloc_ != null)
            {
                hloc_.Clear();
                hloc_ = null;
            }
        }
    } // class ChartData
    #endregion
} // namespace GARDETOR.Model.Financial
