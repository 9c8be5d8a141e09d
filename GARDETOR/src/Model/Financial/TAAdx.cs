/*
 * Computes the ADX indicator together with its +DI and -DI lines, and draws them. Initialize seeds
 * one zero per scratch series for bar 0. Calculate then appends one +DM, one -DM and one
 * true-range value per bar from bar 1 on. Finalize_ smooths these with TAEma over Param1 bars,
 * turns DM into percentages of true range, derives DX and smooths it into ADX. The results land in
 * modelinfo_ in the order ADX, +DI, -DI, and Create draws each line from its position.
 */
namespace GARDETOR.Model.Financial
{
    using System;
    using System.Collections.Generic;
    using GARDETOR.Chart;
    using GARDETOR.Chart.Windows;
    using GARDETOR.Data.Financial;
    using GARDETOR.Systems;

    using System.Drawing;

    public sealed class TAAdx : GARDETOR.Model.Financial.ChartModel, IChartModel
    {
        #region Indicator Initialize

        /// <summary>
        /// Scratch series for +DM, -DM and true range; Finalize_ replaces each with its smoothed
        /// copy before building the outputs.
        /// </summary>
        private TAmodelInfo DMpos = new TAmodelInfo();
        private TAmodelInfo DMneg = new TAmodelInfo();
        private TAmodelInfo TrueRange = new TAmodelInfo();

        public TAAdx() { indicatortype_ = IndicatorType.itADX; modelinfo_ = new TAmodelInfo(3); }

        /// <summary> Initialize </summary>
        public override void Initialize() {
            DMpos.Values[0].Add(0.0);
            DMneg.Values[0].Add(0.0);
            TrueRange.Values[0].Add(0.0);
        }

        #endregion

        /// <summary> Calculate  </summary>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next) {
            // Bar 0 has no previous bar, so nothing is recorded until i reaches 1; this method
            // only ever sets trigger_, so each later call records a value.
            if ((i == 1) && (trigger_ == false)) trigger_ = true;
            if (trigger_ == false) return;

            double dmP = current.High - previous.High;
            double dmN = previous.Low - current.Low;

            // Only the larger of the up and down moves counts, and when both are positive and
            // equal the move goes to -DM. Example: High up 3 and Low down 1 gives +DM 3, -DM 0.
            if ((dmP > 0.0) && (dmN > 0.0)) {
                if (dmP > dmN) {
                    DMpos.Values[0].Add(dmP);
                    DMneg.Values[0].Add(0.0);
                } else {
                    DMpos.Values[0].Add(0.0);
                    DMneg.Values[0].Add(dmN);
                }
            } else if ((dmP > 0.0) && (dmN <= 0.0)) {
                DMpos.Values[0].Add(dmP);
                DMneg.Values[0].Add(0.0);

            } else if ((dmP <= 0.0) && (dmN > 0.0)) {
                DMpos.Values[0].Add(0.0);
                DMneg.Values[0].Add(dmN);
            } else {
                DMpos.Values[0].Add(0.0);
                DMneg.Values[0].Add(0.0);
            }

            // TR = [Max=max(DM)ofHighminusLow, abs(High – precClose), abs(Low – precClose)] 
            //get max of High - Low, abs(High – precClose), abs(Low – precClose)
            double maxHL = current.High - current.Low;
            // Signed differences suffice. When the previous close is above High, prevClose - Low
            // is the larger gap; when it is below Low, High - prevClose is. Example: High 10, Low
            // 8 and previous close 12 give 2, -2 and 4, so TR is 4.
            double maxprecClose = current.High - previous.Close;
            double precCloseLow = previous.Close - current.Low;
            double Max = (maxHL > maxprecClose) ? maxHL : maxprecClose;
            Max = (Max > precCloseLow) ? Max : precCloseLow;
            TrueRange.Values[0].Add(Max);
        }

        /// <summary> Finalize </summary>
        public override void Finalize_() {
            // n is the smoothing length from Param1, and N is the bar count passed to
            // TAmodelEx.Fill before the loops below index all three series by the same position.
            int n = (int)indicator_.Param1;
            int N = data_.Count;
            // One TAEma instance smooths +DM, -DM, true range and later DX, and it is disposed
            // only after that last use.
            IMAvgModel model = new TAEma();
            model.Field = TAfield.tfClose;
            DMpos = model.GetModelInfo(DMpos.Values[0].List, n);
            DMneg = model.GetModelInfo(DMneg.Values[0].List, n);
            TrueRange = model.GetModelInfo(TrueRange.Values[0].List, n);
            DMpos = TAmodelEx.Fill(N, DMpos, 0);
            DMneg = TAmodelEx.Fill(N, DMneg, 0);
            TrueRange = TAmodelEx.Fill(N, TrueRange, 0);

            // Dilate TR
            for (int i = 0; i < TrueRange.Values[0].Count; i++) {
                double Max = TrueRange.Values[0][i];
                // Where true range is 0, the DM values are left as they are instead of being
                // divided. Otherwise element i is replaced in place: +DM 1.5 over TR 5 becomes 30.
                if (Max != 0) {
                    double pos = Math.Round((100 * DMpos.Values[0][i]) / Max, TAFactory.Decimal);
                    DMpos.Values[0].List.RemoveAt(i);
                    DMpos.Values[0].List.Insert(i, pos);
                    double neg = Math.Round((100 * DMneg.Values[0][i]) / Max, TAFactory.Decimal);
                    DMneg.Values[0].List.RemoveAt(i);
                    DMneg.Values[0].List.Insert(i, neg);
                }
            }

            // Dilate DX by: DX = abs((+directional movement) – (-directional movement))/ 
            //               summation((+directional movement)+(-directional movement))
            TAmodelInfo DX = new TAmodelInfo();
            for (int i = 0; i < DMneg.Values[0].Count; i++) {
                double pos = DMpos.Values[0][i];
                double neg = DMneg.Values[0][i];
                // Two zero DI values give DX 0, which keeps pos + neg from being a zero divisor.
                // Example: +DI 30 and -DI 10 give 100 * 20 / 40 = 50.
                if (pos == 0 && neg == 0) DX.Values[0].Add(0.0);
                else {
                    double delta = pos - neg;
                    delta = (delta < 0) ? -delta : delta;
                    double x = Math.Round((100 * delta) / (pos + neg), TAFactory.Decimal);
                    DX.Values[0].Add(x);
                }
            }

            //Dilate adx by MA(DX, n)
            GARDETOR.Data.Financial.TAmodelInfo adx = model.GetModelInfo(DX.Values[0].List, n);
            model.Dispose();
            adx = TAmodelEx.Fill(N, adx, 0);
            DMpos = TAmodelEx.Fill(N, DMpos, 0);
            DMneg = TAmodelEx.Fill(N, DMneg, 0);

            // The order of these Add calls fixes the indices that Create passes to CreateLine.
            // EndValue keeps each series' last value.
            modelinfo_.Clear();
            modelinfo_.Add(adx.Values[0].List);
            modelinfo_.Add(DMpos.Values[0].List);
            modelinfo_.Add(DMneg.Values[0].List);

            modelinfo_.EndValue[0] = adx.Values[0][adx.Values[0].Count - 1];
            modelinfo_.EndValue[1] = DMpos.Values[0][DMpos.Values[0].Count - 1];
            modelinfo_.EndValue[2] = DMneg.Values[0][DMneg.Values[0].Count - 1];
        }

        /// <summary>
        /// Draws ADX on the first Y axis and both DI lines on the second. Both axes are fixed at 0
        /// to 100 because all three series are percentages, with guide lines at 20 and 40.
        /// </summary>
        public override FiChart2D Create(ChartData data, int Height, int Width,
                IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            /* Data Input */
            Initialize(data, indicator, Width, Height, BgColor, isGrid);
            chart.isAutoScaleYAxis = false;
            FiLinePlot adx = CreateLine(0, indicator, BgColor, Color.SlateGray, Color.SlateGray);
            adx.isPrimary = true;
            adx.LabelFormat = ChartLabel.Get(indicator);
            chart.Add(adx, 1);

            FiLinePlot DMpos = CreateLine(1, indicator, BgColor, Color.LawnGreen, Color.Green);
            DMpos.LabelFormat = "+DI {0}";
            chart.Add(DMpos, 2);

            FiLinePlot DMneg = CreateLine(2, indicator, BgColor, Color.Red, Color.Red);
            DMneg.LabelFormat = "-DI {0}";
            chart.Add(DMneg, 2);

            chart.YAxis1 = new LinearAxis(0, 100);
            chart.YAxis2 = new LinearAxis(0, 100);
            AddHorizLine(40, Color.LightSteelBlue);
            AddHorizLine(20, Color.LightSteelBlue);

            Finalize(BgColor);
            chart.YAxis2.MinPhysicalLargeTickStep = 20;
            return chart;
        }
    }
}
