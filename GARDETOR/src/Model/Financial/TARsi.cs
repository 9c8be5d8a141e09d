/*
 * Computes a relative strength index from closing prices and draws it as one line on a 0 to 100
 * chart. The chart model path goes through Initialize, which seeds the averages from the first
 * day+1 bars, and then through Calculate for each later bar, with ave_gain and ave_loss carried
 * between the calls. GetModelInfo and GetEndValue instead hand the whole list to RsiAsync.Get,
 * which repeats the same seed-then-smooth steps in one pass. Get waits for that work to finish
 * before it returns.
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
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.Model.Financial {
    public sealed class TARsi : ChartModel, IChartModel {
        /// <summary>
        /// These hold the running average gain and loss shared by Initialize and Calculate. They
        /// start at zero on a new instance, and Initialize adds onto whatever they hold, so it must
        /// run once and before any Calculate.
        /// </summary>
        private double ave_gain;
        private double ave_loss;

        public TARsi() {
            indicatortype_ = IndicatorType.itRSI;
        }

        /// <summary>
        /// Seeds the line from bars 0..day, so data_ must hold at least day+1 bars. With day 14,
        /// range is 15: one zero for bar 0, then zeros for bars 1..13, and the first real value
        /// lands at index 14, lined up with bar 14.
        /// </summary>
        public override void Initialize() {
            int day = (int)indicator_.Param1;
            int range = day + 1;

            modelinfo_.Values[(int)Analysis.Line].Add(0.0d);
            for (int i = 1; i < range; i++) {
                _HLOCInfo previous = data_[i - 1];
                _HLOCInfo current = data_[i];

                double RCL = current.Close - previous.Close;
                if (RCL >= 0.0d) {
                    ave_gain += RCL;
                }
                else {
                    ave_loss += -RCL;
                }

                // The last seed bar, i == range-1, gets no zero here because the computed value is
                // appended for it after the loop.
                if (i < range - 1) {
                    modelinfo_.Values[(int)Analysis.Line].Add(0.0d);
                }
            }

            // The seed is a plain mean of the first day close-to-close changes, with gains and
            // losses summed apart.
            ave_gain /= day;
            ave_loss /= day;

            // If no close fell in the window, ave_loss is 0, RS becomes positive infinity in
            // double arithmetic, and the value comes out as 100.
            double RS = ave_gain / ave_loss;

            // Example: ave_gain 1.0 and ave_loss 0.5 give RS 2, so 100 - 100/3 = 66.67, rounded to
            // TAFactory.Decimal places.
            modelinfo_.EndValue[(int)Analysis.Line] = Math.Round(100.0d - (100.0d / (1.0d + RS)), TAFactory.Decimal);
            modelinfo_.Values[(int)Analysis.Line].Add(modelinfo_.EndValue[(int)Analysis.Line]);
        }

        /// <summary>
        /// Handles bars after the seed window. Bars up to day were already covered by Initialize,
        /// so work only starts once i reaches range.
        /// </summary>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next) {
            int day = (int)indicator_.Param1;
            int range = day + 1;

            if (i == range && !trigger_) {
                trigger_ = true;
            }

            if (!trigger_) {
                return;
            }

            double gain = 0;
            double loss = 0;
            if (current.Close - previous.Close >= 0.0d) {
                gain = current.Close - previous.Close;
            }
            else {
                loss = -(current.Close - previous.Close);
            }

            // Each new change is blended in with weight 1/day. With day 14, an ave_gain of 1.0 and
            // a gain of 2.0 give (1.0*13 + 2.0)/14 = 1.0714.
            ave_gain = ((ave_gain * (day - 1)) + gain) / day;
            ave_loss = ((ave_loss * (day - 1)) + loss) / day;

            double RS = ave_gain / ave_loss;

            modelinfo_.EndValue[(int)Analysis.Line] = Math.Round(100.0d - (100.0d / (1.0d + RS)), TAFactory.Decimal);
            modelinfo_.Values[(int)Analysis.Line].Add(modelinfo_.EndValue[(int)Analysis.Line]);
        }

        public override void Finalize_() {
        }

        private delegate TAmodelInfo GetDelegate(List<_HLOCInfo> list, int day, bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom);

        /// <summary>
        /// Runs RsiAsync.Get with generate true, so the full value series is built. Any exception
        /// raised inside Get comes out at EndInvoke, is logged, and an empty TAmodelInfo is
        /// returned.
        /// </summary>
        public override TAmodelInfo GetModelInfo(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom) {
            TAmodelInfo modelinfo = new TAmodelInfo();

            try {
                RsiAsync asyncClass = new RsiAsync();
                GetDelegate getDelegate = new GetDelegate(asyncClass.Get);

                IAsyncResult result = getDelegate.BeginInvoke(HLOCInfoList, (int)Param1, true, Dateend, Period_range, dp, isZoom, null, null);
                // Blocks the calling thread until Get finishes, so the call is synchronous even
                // though it runs through BeginInvoke.
                result.AsyncWaitHandle.WaitOne();
                if (result.IsCompleted) {
                    modelinfo = getDelegate.EndInvoke(result);
                    // modelinfo_ is replaced only on success, so a failed call leaves the previous
                    // model in place.
                    modelinfo_ = modelinfo;
                }
            }
            catch (Exception e) {
                EventSystem.Log(AppInfo.LogEventName, this.GetType(), EventType.Error, StringEx.Add("User(0)\nMessage: ", e.Message));
            }

            return modelinfo;
        }

        /// <summary>
        /// Asks only for the latest value. Date, period and zoom arguments are filler, since with
        /// generate false no series is collected. Returns an empty array if Get throws.
        /// </summary>
        public override double[] GetEndValue(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3) {
            double[] endvalue = new double[0];

            try {
                TAmodelInfo modelinfo = null;
                RsiAsync asyncClass = new RsiAsync();
                GetDelegate getDelegate = new GetDelegate(asyncClass.Get);

                IAsyncResult result = getDelegate.BeginInvoke(HLOCInfoList, (int)Param1, false, DateTime.Now, 0, DataPeriod.dpDaily, false, null, null);
                result.AsyncWaitHandle.WaitOne();
                if (result.IsCompleted) {
                    modelinfo = getDelegate.EndInvoke(result);
                    endvalue = modelinfo.EndValue;
                }
            }
            catch (Exception e) {
                EventSystem.Log(AppInfo.LogEventName, this.GetType(), EventType.Error, StringEx.Add("User(0)\nMessage: ", e.Message));
            }

            return endvalue;
        }

        /// <summary>
        /// Builds the chart after the base Initialize, adding overlays before the RSI line. The
        /// line is made primary and drawn against the secondary Y axis, which is fixed at 0 to 100
        /// with reference lines at 70 and 30.
        /// </summary>
        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid) {
            Initialize(data, indicator, Width, Height, BgColor, isGrid);

            FiLinePlot hMax = CreateLine((int)Analysis.Line, indicator, BgColor, Color.Magenta, Color.Magenta);
            hMax.isPrimary = true;
            hMax.LabelFormat = ChartLabel.Get(indicator);

            string labels = string.Empty;
            chart = AddOverlays(chart, overlays, data, ref labels);
            chart.Add(hMax, 1);
            chart.YAxis2 = new LinearAxis(0, 100);

            AddHorizLine(70, Color.LightSteelBlue);
            AddHorizLine(30, Color.LightSteelBlue);

            Finalize(BgColor);
            chart.YAxis2.MinPhysicalLargeTickStep = 20;
            return chart;
        }
    }

    [Serializable]
    internal sealed class RsiAsync {
        /// <summary>
        /// Performs the same seed-then-smooth computation as the chart model path, but over the
        /// whole list in one call. EndValue ends up holding the value for the last bar. With
        /// generate false, Values stays empty. The list must hold at least day+1 bars, or indexing
        /// throws.
        /// </summary>
        public TAmodelInfo Get(List<_HLOCInfo> list, int day, bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom) {
            DateTime dDateend;
            // Sets the start of the zoom window: for daily data it is Period_range days before
            // Dateend, otherwise the date comes from TAmodelEx.GetDate.
            if (dp == DataPeriod.dpDaily) {
                dDateend = Dateend.AddDays(-Period_range);
            }
            else {
                dDateend = TAmodelEx.GetDate(list);
            }

            TAmodelInfo modelinfo = new TAmodelInfo();
            int range = day + 1;
            double ave_gain = 0;
            double ave_loss = 0;

            DateTime dt;

            if (generate) {
                dt = list[0].Date;
                // When zoomed, only bars dated inside [dDateend, Dateend] add a point, so Values
                // can be shorter than the list. Without zoom there is one point per bar.
                if (!isZoom || (dt >= dDateend && dt <= Dateend)) {
                    modelinfo.Values[(int)Analysis.Line].Add(0.0d);
                }
            }

            for (int i = 1; i < range; i++) {
                _HLOCInfo previous = list[i - 1];
                _HLOCInfo current = list[i];

                double RCL = current.Close - previous.Close;
                if (RCL >= 0.0d) {
                    ave_gain += RCL;
                }
                else {
                    ave_loss += -RCL;
                }

                if (generate && i < range - 1) {
                    dt = list[i].Date;
                    if (!isZoom || (dt >= dDateend && dt <= Dateend)) {
                        modelinfo.Values[(int)Analysis.Line].Add(0.0d);
                    }
                }
            }

            ave_gain /= day;
            ave_loss /= day;

            double RS = ave_gain / ave_loss;

            modelinfo.EndValue[(int)Analysis.Line] = Math.Round(100.0d - (100.0d / (1.0d + RS)), TAFactory.Decimal);

            if (generate) {
                dt = list[range - 1].Date;
                if (!isZoom || (dt >= dDateend && dt <= Dateend)) {
                    modelinfo.Values[(int)Analysis.Line].Add(modelinfo.EndValue[(int)Analysis.Line]);
                }
            }

            // The smoothing loop matches TARsi.Calculate, starting at bar range and running to the
            // end of the list.
            for (int i = range; i < list.Count; i++) {
                _HLOCInfo previous = list[i - 1];
                _HLOCInfo current = list[i];

                double gain = 0;
                double loss = 0;
                if (current.Close - previous.Close >= 0.0d) {
                    gain = current.Close - previous.Close;
                }
                else {
                    loss = -(current.Close - previous.Close);
                }

                ave_gain = ((ave_gain * (day - 1)) + gain) / day;
                ave_loss = ((ave_loss * (day - 1)) + loss) / day;

                RS = ave_gain / ave_loss;

                modelinfo.EndValue[(int)Analysis.Line] = Math.Round(100.0d - (100.0d / (1.0d + RS)), TAFactory.Decimal);
                if (generate) {
                    dt = list[i].Date;
                    if (!isZoom || (dt >= dDateend && dt <= Dateend)) {
                        modelinfo.Values[(int)Analysis.Line].Add(modelinfo.EndValue[(int)Analysis.Line]);
                    }
                }
            }

            return modelinfo;
        }
    }
}
