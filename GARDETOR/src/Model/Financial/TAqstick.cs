/*
 * Computes Qstick, the average gap between closing and opening prices over a lookback, and charts
 * it around a zero line. Initialize pads the output and creates the SMA helper, Calculate appends
 * one value per bar from numdays onward, and Finalize_ disposes the helper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Qstick
    /// Book - Page 63
    /// </summary>
    public sealed class TAqstick : ChartModel, IChartModel, IChartBase, IDisposable
    {
        /// <summary>
        /// Last published value, reused when a bar's difference rounds to exactly zero; starts at
        /// 0.
        /// </summary>
        private double lastDiff;
        private IMAvgModel sma_;

        public TAqstick()
        {
            indicatortype_ = IndicatorType.itQstick;
        }

        #region IXChart Implementation
        public override void Initialize()
        {
            int numdays = (int)indicator_.Param1;
            // Pads numdays zeros so that bar i's value lands at index i when bars are calculated
            // in order from numdays.
            for (int i = numdays, loop = 0; loop < i; loop++)
                modelinfo_.Values[0].Add(0);

            modelinfo_.EndValue[0] = 0;
            sma_ = new TASma();
            sma_.Field = TAfield.tfClose;
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            int numdays = (int)indicator_.Param1;
            if (i == numdays && trigger_ == false)
                trigger_ = true;

            if (!trigger_)
                return;

            // Fresh scratch lists on each call: opens go into outp and closes into outp_.
            TAmodelInfo outp = new TAmodelInfo();
            TAmodelInfo outp_ = new TAmodelInfo();
            _HLOCInfo item;
            // The window is the numdays bars before i and does not include bar i.
            for (int loop = i - numdays; loop < i; loop++)
            {
                item = data_[loop];
                outp.Values[0].Add(item.Open);
                outp_.Values[0].Add(item.Close);
            }
            double upp = sma_.GetEndValue(outp.Values[0].List, numdays)[0];
            double upp_ = sma_.GetEndValue(outp_.Values[0].List, numdays)[0];
            // Mean close minus mean open. For example, opens 10 and 12 with closes 11 and 14 over
            // numdays 2 give 12.5 - 11 = 1.5, which is positive when bars closed above their opens
            // on average.
            double val = Math.Round(upp_ - upp, TAFactory.Decimal);
            // A zero result repeats the previous value instead of dropping to zero.
            if (val == 0)
                val = lastDiff;
            lastDiff = val;
            modelinfo_.EndValue[0] = val;
            modelinfo_.Values[0].Add(val);
        }

        #endregion

        #region Finnalize
        public override void Finalize_()
        {
            // sma_ is created in Initialize, so it is null if Initialize never ran.
            if (sma_ != null)
                sma_.Dispose();
        }
        #endregion

        #region ChartFactoryManager Implementation
        public override GARDETOR.Chart.Windows.FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            //intialize all the general parameters
            Initialize(data, indicator, Width, Height, BgColor, isGrid);
            chart.isAutoScaleYAxis = true;

            FiLinePlot item = this.CreateLine(0, indicator, BgColor, Color.Orange, Color.Orange);
            item.isPrimary = true;
            item.LabelFormat = ChartLabel.Get(indicator);

            string log = string.Empty;
            chart = this.AddOverlays(chart, overlays, data, ref log);

            //add and manage yaxis param

            chart.Add(item);
            chart.YAxis2 = item.SuggestYAxis();

            AddHorizLine(0, Color.LightSteelBlue);

            //finanlizing chart
            Finalize(BgColor);
            chart.YAxis2.AutoScaleTicks = true;
            return chart;

        }
        #endregion
    }
}
