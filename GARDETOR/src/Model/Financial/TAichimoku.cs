/*
 * Computes the Ichimoku lines and returns them as chart plots. From bar Param3 on, Calculate
 * appends the midpoint of the highest High and lowest Low over the preceding Param1, Param2 and
 * Param3 bars (conversion, base, span B). It also appends the mean of conversion and base (span A)
 * and the bar's close (lagging). Initialize pads conversion, base and lagging with Param3 zeros,
 * and Finalize_ pads and shifts the spans and shifts the lagging line, so all five series end with
 * equal length.
 */
namespace GARDETOR.Model.Financial
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using GARDETOR.Chart;
    using GARDETOR.Data.Financial;
    using GARDETOR.Systems;
    using GARDETOR.Chart.Windows;

    public sealed class TAIchimoku : GARDETOR.Model.Financial.ChartModel, ITrendModel
    {
        /// <summary>
        /// Slot indices into the five modelinfo_ series; Create reads ChartData through the same
        /// indices.
        /// </summary>
        private const byte _CONVERT_ = 0;
        private const byte _BASE_ = 1;
        private const byte _LAGGING_ = 2;
        private const byte _LSA_ = 3;
        private const byte _LSB_ = 4;

        public TAIchimoku() { indicatortype_ = IndicatorType.itIchimoku; modelinfo_ = new TAmodelInfo(5); }

        /// <summary> Initialize </summary>
        public override void Initialize() {
            // Adds one zero for each bar before Param3, where Calculate records nothing; the spans
            // get their padding in Finalize_ instead.
            for (int p = 0; p < indicator_.Param3; p++) {
                modelinfo_.Values[_CONVERT_].Add(0.0);
                modelinfo_.Values[_BASE_].Add(0.0);
                modelinfo_.Values[_LAGGING_].Add(0.0);
            }
        }

        /// <summary> Calculate  </summary>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next) {
            int s = (int)indicator_.Param1;
            int f = (int)indicator_.Param2;
            int l = (int)indicator_.Param3;

            // The windows read data_[i - length] through data_[i - 1], so bar i itself is
            // excluded. They stay in range only when Param1 and Param2 are no larger than Param3.
            if ((i == l) && (trigger_ == false)) trigger_ = true;
            if (trigger_ == false) return;

            double h = 0;
            // h starts at 0 and d at 999999.99, so the window's first bar replaces both. Example:
            // highs up to 12 and lows down to 8 give a midpoint of 10.
            double d = 999999.99;
            for (int j = i - s; j < i; j++) {
                h = Math.Max(data_[j].High, h);
                d = Math.Min(data_[j].Low, d);
            }
            double cv = Math.Round((h + d) / 2, TAFactory.Decimal);
            modelinfo_.Values[_CONVERT_].Add(cv);

            h = 0;
            d = 999999.99;
            for (int j = i - f; j < i; j++) {
                h = Math.Max(data_[j].High, h);
                d = Math.Min(data_[j].Low, d);
            }
            double bs = Math.Round((h + d) / 2, TAFactory.Decimal);
            modelinfo_.Values[_BASE_].Add(bs);

            // The lagging value is the current close; Finalize_ moves it back by Param2 bars.
            modelinfo_.Values[_LAGGING_].Add(data_[i].Close);

            // Span A is the mean of this bar's conversion and base values; for example, 10 and 11
            // give 10.5.
            modelinfo_.Values[_LSA_].Add(Math.Round((cv + bs) / 2, TAFactory.Decimal));

            h = 0;
            d = 999999.99;
            for (int j = i - l; j < i; j++) {
                h = Math.Max(data_[j].High, h);
                d = Math.Min(data_[j].Low, d);
            }
            modelinfo_.Values[_LSB_].Add(Math.Round((h + d) / 2, TAFactory.Decimal));
        }

        /// <summary> Finalize </summary>
        public override void Finalize_() {
            int shift = (int)indicator_.Param2;
            // Drops the last Param2 span values (or all, if fewer) and puts Param3 plus that many zeros at the front. This
            // shifts both spans forward by Param2 bars while keeping their length equal to the
            // other series.
            int removed = Math.Min(shift, modelinfo_.Values[_LSA_].List.Count);
            // Each Calculate call appends to both spans, so the start and count taken from span A
            // also fit span B. Example: 100 calls with Param2 26 and Param3 52 leave conversion
            // with 152 entries. Each span goes from 100 entries to 74, then gains 78 zeros, also
            // ending at 152.
            int start = modelinfo_.Values[_LSA_].List.Count - removed;
            modelinfo_.Values[_LSA_].List.RemoveRange(start, removed);
            modelinfo_.Values[_LSB_].List.RemoveRange(start, removed);
            
            for (int i = 0; i < (indicator_.Param3 + removed); i++) {
                modelinfo_.Values[_LSA_].List.Insert(0, 0.0);
                modelinfo_.Values[_LSB_].List.Insert(0, 0.0);
            }

            // Removing the first Param2 values moves each close back Param2 bars; with Param2 26,
            // the value at position 30 ends at position 4. The appended zeros keep the length
            // unchanged, and RemoveRange throws if fewer than Param2 entries exist.
            modelinfo_.Values[_LAGGING_].List.RemoveRange(0, shift);
            for (int i = 0; i < shift; i++) {
                modelinfo_.Values[_LAGGING_].List.Add(0.0);
            }
        }

        /// <summary>
        /// Builds five lines that share the indicator's UniqueId. Only the conversion line is
        /// primary and overlay, and only it carries all three parameters in its label. All five set
        /// DrawZeroValue to false, and the padding from Initialize and Finalize_ is zeros.
        /// </summary>
        public IPlot[] Create(ChartData data, IndicatorInfo indicator)
        {
            /* Data Input */
            Initialize(data, indicator);
            
            FiLinePlot convertline = new FiLinePlot();
            convertline.ID = indicator.UniqueId;
            convertline.isPrimary = true;
            convertline.isOverlay = true;
            convertline.DrawZeroValue = false;
            convertline.Color = Color.DeepSkyBlue;
            convertline.LabelColor = Color.DeepSkyBlue;
            convertline.Pen.Width = 0.8f;
            convertline.Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            convertline.Label = indicator.Type.ToString();
            convertline.LabelFormat = "" + indicator.DisplayName + "(" + indicator.Param1 + "," + indicator.Param2 + "," + indicator.Param3 + "): Convert {0}";
            convertline.Name = this.ChartData[_CONVERT_].Name;
            convertline.OrdinateData = this.ChartData[_CONVERT_].OrdinateData;

            FiLinePlot baseline = new FiLinePlot();
            baseline.ID = indicator.UniqueId;
            baseline.DrawZeroValue = false;
            baseline.Color = Color.Red;
            baseline.LabelColor = Color.Red;
            baseline.Pen.Width = 0.8f;
            baseline.Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            baseline.Name = this.ChartData[_BASE_].Name;
            baseline.OrdinateData = this.ChartData[_BASE_].OrdinateData;
            baseline.Label = indicator.Type.ToString();
            baseline.LabelFormat = "Base: {0}";
            
            FiLinePlot lag = new FiLinePlot();
            lag.ID = indicator.UniqueId;
            lag.DrawZeroValue = false;
            lag.Color = Color.Cyan;
            lag.LabelColor = Color.Cyan;
            lag.Pen.Width = 0.8f;
            lag.Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            lag.Name = this.ChartData[_LAGGING_].Name;
            lag.OrdinateData = this.ChartData[_LAGGING_].OrdinateData;
            lag.LabelFormat = "Lagging: {0}";
            
            FiLinePlot lsa = new FiLinePlot();
            lsa.ID = indicator.UniqueId;
            lsa.DrawZeroValue = false;
            lsa.Color = Color.YellowGreen;
            lsa.LabelColor = Color.YellowGreen;
            lsa.Pen.Width = 1.5f;
            lsa.Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            lsa.Name = this.ChartData[_LSA_].Name;
            lsa.OrdinateData = this.ChartData[_LSA_].OrdinateData;
            lsa.LabelFormat = "LSA: {0}";

            FiLinePlot lsb = new FiLinePlot();
            lsb.ID = indicator.UniqueId;
            lsb.DrawZeroValue = false;
            lsb.Color = Color.Gold;
            lsb.LabelColor = Color.Gold;
            lsb.Pen.Width = 1.5f;
            lsb.Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            lsb.Name = this.ChartData[_LSB_].Name;
            lsb.OrdinateData = this.ChartData[_LSB_].OrdinateData;
            lsb.LabelFormat = "LSB: {0}";

            FilledRegion resistance = new FilledRegion(lsa, lsb);
            resistance.RectangleBrush = new RectangleBrushes.Vertical(Color.Transparent, Color.Transparent);

            // The lines are returned in slot order, conversion first and span B last.
            return new FiLinePlot[] { convertline, baseline, lag, lsa, lsb };
        }



    }
}
