/*
 * Computes an Aroon oscillator bar by bar and draws it as a line chart. Initialize pads valuelist
 * with Param1 zeros. Calculate then appends one value per bar once the look-back window is full
 * and keeps the latest in EndValue. Finalize_ replaces the model contents with valuelist. When
 * Calculate runs once per index in order, each value lines up with its bar index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.Services.Protocols;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;
using GARDETOR.Proxy.Financial;

namespace GARDETOR.Model.Financial
{
    public sealed class TAAroonOsc : ChartModel
    {
        public override void Initialize()
        {
            int day = (int)indicator_.Param1;

            for (int counter = 0; counter < day; counter++)
            {
                valuelist.Add(0);
            }
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            int day = (int)indicator_.Param1;

            // For i below Param1, Calculate does nothing, since the window data_[i - day] ..
            // data_[i - 1] would start before the first bar.
            if (i == day && trigger_ == false)
            {
                trigger_ = true;
            }
            if (trigger_ == false)
                return;

            double hh = 0;
            double ll = 999999.99;
            int hhindex = 0;
            int llindex = 0;

            // The window holds the day bars before i, not bar i itself, and the strict comparisons
            // keep the earliest bar when a high or low repeats.
            for (int j = i - day; j < i; j++)
            {
                _HLOCInfo hloc = data_[j];
                if (hloc.High > hh)
                {
                    hh = hloc.High;
                    hhindex = j;
                }
                if (hloc.Low < ll)
                {
                    ll = hloc.Low;
                    llindex = j;
                }
            }

            // Bars since the high or low within the window, as a percentage of the window length.
            double d1 = Math.Round(100.0 * (double)(day - (i - hhindex)) / (double)day, TAFactory.Decimal);
            // Example with day 14 and i 20: a high at bar 18 gives d1 = 100 * 12 / 14 = 85.71, and
            // a low at bar 7 gives d2 = 100 * 1 / 14 = 7.14, so the oscillator is about 78.57.
            // Because i minus an index runs from 1 to day, each part lies between 0 and 100 * (day
            // - 1) / day.
            double d2 = Math.Round(100.0 * (double)(day - (i - llindex)) / (double)day, TAFactory.Decimal);
            double newclose = Math.Round(d1 - d2, TAFactory.Decimal);

            modelinfo_.EndValue[0] = newclose;
            valuelist.Add(newclose);
        }

        public override void Finalize_()
        {
            modelinfo_.Clear();
            modelinfo_.Add(valuelist);
        }

        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            Initialize(data, indicator, Width, Height, BgColor, isGrid);
            chart.isAutoScaleYAxis = true;

            FiLinePlot aroonOsc = CreateLine(0, indicator, BgColor, Color.Maroon, Color.Maroon);
			aroonOsc.isPrimary = true;
            aroonOsc.LabelFormat = ChartLabel.Get(indicator);

            string expMessage = string.Empty;
            chart = AddOverlays(chart, overlays, data, ref expMessage);

            chart.Add(aroonOsc, 1);

            chart.YAxis2 = aroonOsc.SuggestYAxis();

            // Zero line, around which the oscillator swings between positive and negative.
            AddHorizLine(0, System.Drawing.Color.LightSteelBlue);
            
            Finalize(BgColor);

            chart.YAxis2.MinPhysicalLargeTickStep = 20;
            return chart;
        }

        private List<double> valuelist = new List<double>();
        
        #region constructor|destructor

        public TAAroonOsc()
        {
            indicatortype_ = IndicatorType.itAroonOsc;
        }

        #endregion
    }
}
