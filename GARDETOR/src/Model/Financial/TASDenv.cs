namespace GARDETOR.Model.Financial {
    using GARDETOR.Chart;
    using GARDETOR.Data.Financial;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    /// <summary>
    /// Standard-deviation envelope: lines one standard deviation of the last period closes above
    /// and below their simple average, drawn over the price chart.
    /// </summary>
    public sealed class TASDenv : ChartModel, ITrendModel, IChartBase, IDisposable, ITrend {
        private List<double> toplist = new List<double>();
        private List<double> bottomlist = new List<double>();

        public TASDenv() {
            this.indicatortype_ = IndicatorType.itSDenv;
            this.modelinfo_ = new TAmodelInfo(2);
        }

        /// <summary>
        /// Same window as TABollinger: the period bars before i. Closes 1, 2, 3 give an average of
        /// 2 and a deviation of about 0.8165.
        /// </summary>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next) {
            int period = (int)this.indicator_.Param1;
            // The window is complete from bar period on; once set, trigger_ stays true for every
            // later bar.
            if (i == period && !this.trigger_) {
                this.trigger_ = true;
            }
            if (this.trigger_) {
                double sum = 0;
                // The window covers bars i-period to i-1, so bar i itself is excluded.
                for (int k = i - period; k < i; k++) {
                    sum += this.data_[k].Close;
                }
                double sma = Math.Round(sum / period, TAFactory.Decimal);
                sum = 0;
                for (int k = i - period; k < i; k++) {
                    double d = this.data_[k].Close - sma;
                    // Each squared difference is rounded before summing, so sd can differ slightly
                    // from an unrounded deviation.
                    sum += Math.Round(d * d, TAFactory.Decimal);
                }
                // Divides by period, not period-1, which gives the population deviation.
                double sd = Math.Round(Math.Sqrt(sum / period), TAFactory.Decimal);
                this.modelinfo_.EndValue[0] = sma + sd;
                this.modelinfo_.EndValue[1] = sma - sd;
                this.toplist.Add(this.modelinfo_.EndValue[0]);
                this.bottomlist.Add(this.modelinfo_.EndValue[1]);
            }
        }

        public IPlot[] Create(ChartData data, IndicatorInfo indicator) {
            this.Initialize(data, indicator);
            FiLinePlot top = CreateLine(0, indicator, Color.Transparent, Color.SteelBlue, Color.SteelBlue);
            top.ID = indicator.UniqueId;
            top.LabelFormat = ChartLabel.Get(indicator);
            top.isGroupLegend = true;
            top.isPrimary = true;
            top.isOverlay = true;
            // DrawZeroValue false hides the leading zeros added in Initialize.
            top.DrawZeroValue = false;
            FiLinePlot bottom = CreateLine(1, indicator, Color.Transparent, Color.SteelBlue, Color.SteelBlue);
            // Same ID and group as the top line, but ShowInLegend keeps it out of the legend.
            bottom.ID = indicator.UniqueId;
            bottom.isGroupLegend = true;
            bottom.ShowInLegend = false;
            bottom.DrawZeroValue = false;
            return new FiLinePlot[] { top, bottom };
        }

        public override void Finalize_() {
            this.modelinfo_.Clear();
            this.modelinfo_.Add(this.toplist);
            this.modelinfo_.Add(this.bottomlist);
        }

        /// <summary>
        /// Period zeros per line, for the bars before the first full window.
        /// </summary>
        public override void Initialize() {
            int period = (int)this.indicator_.Param1;
            // Padding makes list index i match bar i, because Calculate starts appending at bar
            // period.
            for (int i = 0; i < period; i++) {
                this.toplist.Add(0);
                this.bottomlist.Add(0);
            }
        }
    }
}
