/*
 * Computes the average true range bar by bar and draws it as a line chart. Initialize puts Param1
 * - 1 zeros into the first value series. From index Param1 - 1 on, Calculate appends one average
 * per bar, so values line up with bar indexes when it is called once per index in order. The first
 * average is a plain mean and later ones are smoothed from lastATR, so the calls depend on each
 * other. Finalize_ has nothing left to do.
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
    public sealed class TAAtr : ChartModel
    {
        public override void Initialize()
        {
            int length = (int)indicator_.Param1;

            // Skipping for the Initialize
            for (int i = 0; i < length - 1; i++)
            {
                modelinfo_.Values[0].Add(0);
            }
            modelinfo_.EndValue[0] = 0;
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            int length = (int)indicator_.Param1;

            // Skipping for Calculate()
            if (i == length - 1 && trigger_ == false)
            {
                trigger_ = true;
            }
            if (trigger_ == false)
                return;

            double atr = 0;

            double total = 0;
            double tr = 0;

            // On the seed bar this averages the true ranges of bars 0 .. length - 2, the length -
            // 1 bars before i. Bar 0 has no prior close, so its range is just High - Low.
            if (i - (length - 1) == 0)
            {
                for (int j = 0; j < (length - 1); j++)
                {
                    _HLOCInfo lastitem_ = j == 0 ?
                        data_[j] : data_[j - 1];
                    _HLOCInfo item_ = data_[j];

                    double tr1 = item_.High - item_.Low;
                    if (j == 0)
                    {
                        tr = tr1;
                    }
                    else
                    {
                        double tr2 = Math.Abs(item_.High - lastitem_.Close);
                        double tr3 = Math.Abs(lastitem_.Close - item_.Low);

                        tr = Math.Max(tr1, tr2);
                        tr = Math.Max(tr, tr3);
                    }

                    total += tr;
                }
                atr = Math.Round(total / ((double)length - 1), TAFactory.Decimal);
            }
            else
            {
                // True range is the largest of the bar's span and the gaps from the previous close
                // to its high and to its low.
                double tr1 = current.High - current.Low;
                double tr2 = Math.Abs(current.High - previous.Close);
                double tr3 = Math.Abs(previous.Close - current.Low);

                tr = Math.Max(tr1, tr2);
                tr = Math.Max(tr, tr3);

                // Each later value weights the previous average by length - 1 and the new true
                // range by 1. For example, length 14, lastATR 2.0 and tr 3.4 give (26 + 3.4) / 14
                // = 2.1.
                atr = Math.Round((lastATR * ((double)length - 1) + tr) / length, TAFactory.Decimal);
            }

            lastATR = atr;
            modelinfo_.EndValue[0] = atr;
            modelinfo_.Values[0].Add(atr);
        }

        public override void Finalize_()
        {
        }

        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            Initialize(data, indicator, Width, Height, BgColor, isGrid);

            chart.isAutoScaleYAxis = true;

            FiLinePlot atrline = CreateLine(0, indicator, BgColor, Color.OrangeRed, Color.OrangeRed);
			atrline.isPrimary = true;
            atrline.LabelFormat = ChartLabel.Get(indicator);

            string expMessage = string.Empty;
            chart = AddOverlays(chart, overlays, data, ref expMessage);

            chart.Add(atrline);

            chart.YAxis2 = atrline.SuggestYAxis();
            
            Finalize(BgColor);

            chart.YAxis2.MinPhysicalLargeTickStep = 20;

            return chart;
        }

        /// <summary>
        /// Average from the previous call, read by the smoothing step; it only holds a meaningful
        /// value from the seed bar onward.
        /// </summary>
        private double lastATR;

        #region constructor

        public TAAtr()
        {
            indicatortype_ = IndicatorType.itATR;
        }

        #endregion
    }
}
