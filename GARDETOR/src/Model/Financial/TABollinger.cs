/*
 * Computes Bollinger bands over closing prices and turns them into three chart lines. Initialize
 * pads three lists with one zero per period bar. Calculate then appends the upper band, middle
 * average and lower band for each bar once enough history exists. Finalize_ moves those lists into
 * modelinfo_ in that order, while Create sets up the indicator and builds one plot per band.
 */
namespace GARDETOR.Model.Financial {
    using GARDETOR.Chart;
    using GARDETOR.Data.Financial;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    public sealed class TABollinger : ChartModel, ITrendModel, IChartBase, IDisposable, ITrend {
        private List<double> toplist = new List<double>();
        private List<double> smalist = new List<double>();
        private List<double> bottomlist = new List<double>();

        public TABollinger() {
            this.indicatortype_ = IndicatorType.itBollinger;
            this.modelinfo_ = new TAmodelInfo(3);
        }

        /// <summary>
        /// The trigger turns on when i first equals period and then stays on. Each later call works
        /// on the period closes just before bar i (data_[i-period] to data_[i-1]), not on bar i
        /// itself.
        /// </summary>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next) {
            int k;
            int period = ((int)this.indicator_.Param1);
            // Both parameters are truncated to whole numbers by these casts.
            int deviation = ((int)this.indicator_.Param2);
            if ((i == period) && !this.trigger_) {
                this.trigger_ = true;
            }
            if (this.trigger_) {
                double sum = 0;
                for (k = (i - period); (k < i); k = (k + 1)) {
                    _HLOCInfo info = this.data_[k];
                    sum = (sum + info.Close);
                }
                double sma = Math.Round((sum / ((double)period)), TAFactory.Decimal);
                sum = 0;
                for (k = (i - period); (k < i); k = (k + 1)) {
                    _HLOCInfo info = this.data_[k];
                    sum = (sum + Math.Round(((info.Close - sma) * (info.Close - sma)), TAFactory.Decimal));
                }
                // Population standard deviation (divided by period, not period-1), scaled by the
                // multiplier. With period 3, deviation 2 and closes 1, 2, 3, the mean is 2,
                // variance 2/3 and band width about 1.633, giving about 3.633 and 0.367 before
                // rounding.
                sum = (sum / ((double)period));
                sum = Math.Round((((double)deviation) * Math.Sqrt(sum)), TAFactory.Decimal);
                this.modelinfo_.EndValue[0] = (sma + sum);
                this.modelinfo_.EndValue[1] = sma;
                this.modelinfo_.EndValue[2] = (sma - sum);
                this.toplist.Add(this.modelinfo_.EndValue[0]);
                this.smalist.Add(this.modelinfo_.EndValue[1]);
                this.bottomlist.Add(this.modelinfo_.EndValue[2]);
            }
        }

        public IPlot[] Create(ChartData data, IndicatorInfo indicator) {
            this.Initialize(data, indicator);
            FiLinePlot top = CreateLine(0, indicator, Color.Transparent, Color.LightCoral, Color.LightCoral);
            top.ID = indicator.UniqueId;
            top.LabelFormat = ChartLabel.Get(indicator);
            top.isGroupLegend = true;
            top.isPrimary = true;
            top.isOverlay = true;
            // Zero values are not drawn, which hides the zero padding Initialize puts before the
            // first full period.
            top.DrawZeroValue = false;
            FiLinePlot middle = CreateLine(1, indicator, Color.Transparent, Color.LightCoral, Color.LightCoral);
            middle.ID = indicator.UniqueId;
            middle.isGroupLegend = true;
            // Only the upper line appears in the legend; the other two share its ID and group
            // legend.
            middle.ShowInLegend = false;
            middle.Pen.DashStyle = DashStyle.DashDot;
            middle.DrawZeroValue = false;
            FiLinePlot bottom = CreateLine(2, indicator, Color.Transparent, Color.LightCoral, Color.LightCoral);
            bottom.ID = indicator.UniqueId;
            bottom.isGroupLegend = true;
            bottom.ShowInLegend = false;
            bottom.DrawZeroValue = false;
            FiLinePlot[] rv = new FiLinePlot[3];
            rv[0] = top;
            rv[1] = middle;
            rv[2] = bottom;
            return rv;
        }

        public override void Finalize_() {
            this.modelinfo_.Clear();
            this.modelinfo_.Add(this.toplist);
            this.modelinfo_.Add(this.smalist);
            this.modelinfo_.Add(this.bottomlist);
        }

        public override void Initialize() {
            int period = ((int)this.indicator_.Param1);
            int i = 0;
            // One zero per warm-up bar in each list keeps the first computed band, added when i
            // equals period, at index period.
            while ((i < period)) {
                this.toplist.Add(0);
                this.smalist.Add(0);
                this.bottomlist.Add(0);
                i = (i + 1);
            }
        }
    }
}
