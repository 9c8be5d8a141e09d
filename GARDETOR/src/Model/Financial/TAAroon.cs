using System;
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Aroon
    /// Book
    /// </summary>
    public sealed class TAAroon : ChartModel, IChartModel, IChartBase, IDisposable
    {
        /// <summary>
        /// Aroon Up and Aroon Down values, one entry per bar including the leading zero padding;
        /// Finalize_ hands both lists to modelinfo_.
        /// </summary>
        private List<double> uplist = new List<double>(), downlist = new List<double>();
        public TAAroon()
        {
            indicatortype_ = IndicatorType.itAroon;
            this.modelinfo_ = new TAmodelInfo(2);
        }


        #region IXChart Implementation
        public override void Initialize()
        {
            // Pads both lists with numdays zeros so that, when Calculate runs for each bar in
            // ascending order from numdays, the value for bar i lands at list index i.
            int numdays = (int)indicator_.Param1;
            for (int i = numdays, loop = 0; loop < i; loop++)
            {
                uplist.Add(0);
                downlist.Add(0);
            }

        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {

            int numdays = (int)indicator_.Param1;
            // trigger_ latches only when i equals numdays exactly; earlier bars return with no
            // output because the window needs numdays prior bars.
            if (i == numdays && trigger_ == false)
                trigger_ = true;

            if (!trigger_)
                return;

            double high_ = 0;
            double low_ = 999999.99;
            int fromhigh_ = 0;
            int fromlow_ = 0;

            _HLOCInfo item;
            // The window is the numdays bars before i and leaves out bar i itself; the strict
            // comparisons keep the earliest bar when an extreme repeats.
            for (int loop = i - numdays; loop < i; loop++)
            {
                item = data_[loop];
                if (item.High > high_)
                {
                    high_ = item.High;
                    fromhigh_ = loop;
                }
                if (item.Low < low_)
                {
                    low_ = item.Low;
                    fromlow_ = loop;
                }
            }

            // (i - fromhigh_) is the bars since the extreme, so this is 100*(numdays - since)/numdays:
            // example fromhigh_ 45 at i 50 with numdays 25 gives 80. It is relative to the window.
            double aroonupp = Math.Round(100d * (numdays - (i - fromhigh_)) / numdays, TAFactory.Decimal);
            // Because fromhigh_ and fromlow_ lie between i-numdays and i-1, both values run from 0
            // (extreme is the oldest bar) up to 100*(numdays-1)/numdays, e.g. 96 for numdays 25.
            double aroondown = Math.Round(100d * (numdays - (i - fromlow_)) / numdays, TAFactory.Decimal);

            modelinfo_.EndValue[0] = aroonupp;
            modelinfo_.EndValue[1] = aroondown;            
            uplist.Add(aroonupp);
            downlist.Add(aroondown);
        }
        #endregion

        #region Finnalize
        public override void Finalize_()
        {
            // Replaces whatever modelinfo_ held with the two accumulated lists, Up first, so line
            // indexes 0 and 1 in Create refer to them.
            modelinfo_.Clear();
            modelinfo_.Add(uplist);
            modelinfo_.Add(downlist);
        }

        #endregion

        #region ChartFactoryManager Implementation
        public GARDETOR.Chart.Windows.FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            //intialize all the general parameters
            Initialize(data, indicator, Width, Height, BgColor, isGrid);
            chart.isAutoScaleYAxis = true;

            FiLinePlot item = this.CreateLine(0, indicator, BgColor, Color.Green, Color.Green);
            item.isPrimary = true;
            item.LabelFormat = ChartLabel.Get(indicator);
            chart.Add(item);

            FiLinePlot item_ = this.CreateLine(1, indicator, BgColor, Color.Maroon, Color.Maroon);
            item_.LabelFormat = "Down: {0}";
            // The Down line goes into chart slot 1, while the Up line is the primary plot.
            chart.Add(item_, 1);

            string log = string.Empty;
            chart = this.AddOverlays(chart, overlays, data, ref log);
            chart.YAxis2 = item.SuggestYAxis();

            AddHorizLine(30, Color.LightSteelBlue);
            AddHorizLine(70, Color.LightSteelBlue);

            //finanlizing chart
            Finalize(BgColor);
            chart.YAxis2.MinPhysicalLargeTickStep = 20;
            return chart;

        }
        #endregion
    }
}
