/*
 * Computes a rate-of-change indicator: each bar's close as a percentage change against the close
 * Param1 bars earlier, stored in series 0. Initialize pads the series with Param1 zeros so values
 * line up with bar indices, Calculate then runs once per bar, and Create draws the series as an
 * auto-scaled line with any overlays.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;

namespace GARDETOR.Model.Financial
{
    public sealed class TARoc : ChartModel
    {
        double last_mo;
        public TARoc() { indicatortype_ = IndicatorType.itROC; }

        public override void Initialize()
        {
            int p = (int)indicator_.Param1;
            // One zero per warm-up bar, since those bars have no close Param1 bars back.
            for (int i = 0; i < p; i++)
                modelinfo_.Values[0].Add(0);
            modelinfo_.EndValue[0] = 0;
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            int p = (int)indicator_.Param1;
            // Until trigger_ is set, bars return without output; it is set at i == p, the first
            // bar with a close p bars back.
            if (i == p)
                if (!trigger_) trigger_ = true;

            if (!trigger_) return;

            _HLOCInfo previous_p = data_[i - p];
            // Example: close 110 against 100 p bars earlier gives 100 * 10 / 100 = 10.
            double current_mo = Math.Round(100 * (current.Close - previous_p.Close) / previous_p.Close, TAFactory.Decimal);
            // A zero change repeats the previous value, which is 0 before any non-zero one.
            if (current_mo == 0) current_mo = last_mo;
            last_mo = current_mo;
            modelinfo_.EndValue[0] = current_mo;
            modelinfo_.Values[0].Add(current_mo);
        }

        public override void Finalize_()
        {
        }

        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, Boolean isGrid)
        {
            Initialize(data, indicator, Width, Height, BgColor, isGrid);
            chart.isAutoScaleYAxis = true;
            FiLinePlot line1 = CreateLine(0, indicator, BgColor, Color.White, Color.Black);
            line1.isPrimary = true;
            line1.LabelFormat = ChartLabel.Get(indicator);

            string pri_name = string.Empty;
            chart = AddOverlays(chart, overlays, data, ref pri_name);
            chart.Add(line1);
            chart.YAxis2 = line1.SuggestYAxis();
            Finalize(BgColor);
            chart.YAxis2.MinPhysicalLargeTickStep = 15;
            return chart;
        }
    }
}
