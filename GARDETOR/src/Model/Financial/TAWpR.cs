/*
 * Computes Williams %R for each bar from the highest high and lowest low over a trailing window of
 * Param1 bars, and draws it on a fixed -100 to 0 scale. Initialize pads the bars before the first
 * full window with zeros. Calculate then adds one value per bar, and it falls back on the previous
 * EndValue when the window is flat.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;

namespace GARDETOR.Model.Financial {
    public sealed class TAWpR : ChartModel, IChartModel {
        public TAWpR() {
            indicatortype_ = IndicatorType.itWpR;
        }

        /// <summary>
        /// With a period of 14, this adds 13 zeros for bars 0..12, so the first real value at bar
        /// 13 lines up by index. EndValue starts at 0, which is the value a flat first window
        /// repeats.
        /// </summary>
        public override void Initialize() {
            int period = (int)indicator_.Param1;
            for (int i = 0; i < period - 1; i++) {
                modelinfo_.Values[(int)Analysis.Line].Add(0.0d);
            }

            modelinfo_.EndValue[(int)Analysis.Line] = 0.0d;
        }

        /// <summary>
        /// Once i reaches period-1 the window x = i-period+1..i is fully inside data_. The trigger
        /// stays set, so every later bar is computed.
        /// </summary>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next) {
            int period = (int)indicator_.Param1;
            if (i == period - 1) {
                trigger_ = true;
            }

            if (!trigger_) {
                return;
            }

            // The high search starts at 0, so it assumes nonnegative highs. The low starts at
            // double.MaxValue so that any real low replaces it.
            double highestHigh = 0.0d;
            double lowestLow = double.MaxValue;
            for (int x = i - period + 1; x <= i; x++) {
                highestHigh = data_[x].High > highestHigh ? data_[x].High : highestHigh;
                lowestLow = data_[x].Low < lowestLow ? data_[x].Low : lowestLow;
            }

            // Example: high 50, low 40, close 45 gives (50-45)/(50-40)*-100 = -50. A flat window
            // (high equals low) has no range and repeats the previous value.
            double wpr = highestHigh == lowestLow ? modelinfo_.EndValue[(int)Analysis.Line] : Math.Round(((highestHigh - data_[i].Close) / (highestHigh - lowestLow)) * -100.0d, TAFactory.Decimal);
            modelinfo_.EndValue[(int)Analysis.Line] = wpr;
            modelinfo_.Values[(int)Analysis.Line].Add(wpr);
        }

        public override void Finalize_() {
        }

        /// <summary>
        /// Autoscaling is turned off and both Y axes are pinned to -100..0, so the -20 and -80
        /// reference lines always stay in view.
        /// </summary>
        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid) {
            Initialize(data, indicator, Width, Height, BgColor, isGrid);
            chart.isAutoScaleYAxis = false;

            FiLinePlot h0 = CreateLine((int)Analysis.Line, indicator, BgColor, Color.OliveDrab, Color.OliveDrab);
            h0.isPrimary = true;
            h0.LabelFormat = ChartLabel.Get(indicator);

            string labels = string.Empty;
            chart = AddOverlays(chart, overlays, data, ref labels);
            chart.Add(h0, 1);
            chart.YAxis1 = new LinearAxis(-100, 0);
            chart.YAxis2 = new LinearAxis(-100, 0);

            AddHorizLine(-20, Color.LightSteelBlue);
            AddHorizLine(-80, Color.LightSteelBlue);

            Finalize(BgColor);
            chart.YAxis2.MinPhysicalLargeTickStep = 20;
            return chart;
        }
    }
}
