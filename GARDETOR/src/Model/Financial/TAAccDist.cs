/*
 * Computes a volume-weighted close-location indicator over a moving window of bars and plots it as
 * one line. Each bar's close location, ((C−L)−(H−C))/(H−L), lies between −1 and 1 and is weighted
 * by that bar's volume. The window result is the weighted sum divided by the window's total
 * volume. GetModelInfo and GetEndValue compute the whole list at once through get_, while
 * Initialize followed by per-bar Calculate calls builds the same series step by step in
 * modelinfo_.
 */
namespace GARDETOR.Model.Financial
{
    using GARDETOR.Data.Financial;
    using GARDETOR.Systems;
    using GARDETOR.Systems.System32;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public sealed class TAAccDist : ChartModel, IChartModel, IChartBase, IDisposable
    {
        public TAAccDist()
        {
            this.indicatortype_ = IndicatorType.itAccDist;
        }

        /// <summary>
        /// Yields one value for each bar index i from day to the end, taken from the day bars
        /// before i (i−day to i−1, so bar i is not in its own window); Values[0] thus gets
        /// list.Count − day entries, and with day 0 every window is empty and every value is 0.
        /// </summary>
        private TAmodelInfo get_(List<_HLOCInfo> list, int day, bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            if (dp == DataPeriod.dpDaily)
            {
                Dateend.AddDays((double)-Period_range);
            }
            else
            {
                TAmodelEx.GetDate(list);
            }
            TAmodelInfo ti = new TAmodelInfo();
            for (int i = day; i < list.Count; i++)
            {
                double flowSum = 0.0;
                double volumeSum = 0.0;
                for (int j = i - day; j < i; j++)
                {
                    _HLOCInfo info = list[j];
                    double clv = 0.0;
                    // A bar whose High equals its Low would divide by zero, so its location counts
                    // as 0 while its volume still enters the denominator.
                    if ((info.High - info.Low) != 0.0)
                    {
                        clv = ((info.Close - info.Low) - (info.High - info.Close)) / (info.High - info.Low);
                    }
                    flowSum += clv * info.Volume;
                    volumeSum += info.Volume;
                }
                // Example: bars at High 10, Low 8, Close 9.5 (location 0.5) with volume 100 and a
                // close at the low (−1) with volume 300 give (50 − 300) / 400 = −0.625; a window
                // with no volume yields 0.
                if (volumeSum == 0.0)
                {
                    ti.EndValue[0] = 0.0;
                }
                else
                {
                    ti.EndValue[0] = Math.Round(flowSum / volumeSum, TAFactory.Decimal);
                }
                if (generate)
                {
                    ti.Values[0].Add(ti.EndValue[0]);
                }
            }
            // The series goes with the bar list through TAmodelEx.FillDate, and its result is what
            // the caller gets.
            if (generate)
            {
                ti = TAmodelEx.FillDate(list, ti, 0);
            }
            return ti;
        }

        public override void Initialize()
        {
            // Pads Values[0] with Param1 zeros for the first bars Calculate skips, so value
            // positions match bar indexes once values start.
            for (int i = (int)this.indicator_.Param1; i > 0; i--)
            {
                this.modelinfo_.Values[0].Add(0.0);
            }
            this.modelinfo_.EndValue[0] = 0.0;
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            int period = (int)this.indicator_.Param1;
            // Starts at i equal to the period so i - period is never negative and lines up with the
            // Initialize padding.
            if ((i == period) && !this.trigger_)
            {
                this.trigger_ = true;
            }
            // trigger_ turns on only when a call arrives with i exactly equal to the period and
            // then stays on, so a run must pass through that index; each later call appends one
            // value.
            if (this.trigger_)
            {
                double flowSum = 0.0;
                double volumeSum = 0.0;
                for (int j = i - period; j < i; j++)
                {
                    _HLOCInfo info = this.data_[j];
                    double clv = 0.0;
                    if ((info.High - info.Low) != 0.0)
                    {
                        clv = ((info.Close - info.Low) - (info.High - info.Close)) / (info.High - info.Low);
                    }
                    flowSum += clv * info.Volume;
                    volumeSum += info.Volume;
                }
                if (volumeSum == 0.0)
                {
                    this.modelinfo_.EndValue[0] = 0.0;
                }
                else
                {
                    this.modelinfo_.EndValue[0] = Math.Round(flowSum / volumeSum, TAFactory.Decimal);
                }
                this.modelinfo_.Values[0].Add(this.modelinfo_.EndValue[0]);
            }
        }

        public override void Finalize_()
        {
        }

        /// <summary>
        /// Stores the full result in modelinfo_; if anything throws, the error is logged,
        /// modelinfo_ keeps its old contents and an empty TAmodelInfo is returned.
        /// </summary>
        public override TAmodelInfo GetModelInfo(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            TAmodelInfo ti = new TAmodelInfo();
            try
            {
                ti = this.get_(HLOCInfoList, (int)Param1, true, Dateend, Period_range, dp, isZoom);
                this.modelinfo_ = ti;
            }
            catch (Exception exception)
            {
                EventSystem.Log(AppInfo.LogEventName, base.GetType(), EventType.Error, StringEx.Add(new string[] { "User(0)\nMessage: ", exception.Message }));
            }
            return ti;
        }

        public override double[] GetEndValue(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3)
        {
            // Stays an empty array when get_ throws, so callers must check its length before
            // reading index 0.
            double[] endValue = new double[0];
            try
            {
                DateTime now = DateTime.Now;
                endValue = this.get_(HLOCInfoList, (int)Param1, false, now, (int)Param1, DataPeriod.dpDaily, false).EndValue;
            }
            catch (Exception exception)
            {
                EventSystem.Log(AppInfo.LogEventName, base.GetType(), EventType.Error, StringEx.Add(new string[] { "User(0)\nMessage: ", exception.Message }));
            }
            return endValue;
        }

        /// <summary>
        /// Overlays are added before the indicator line, and the right axis is sized from that line
        /// before Finalize applies the background.
        /// </summary>
        public override GARDETOR.Chart.Windows.FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            this.Initialize(data, indicator, Width, Height, BgColor, isGrid);
            this.chart.isAutoScaleYAxis = true;
            GARDETOR.Chart.FiLinePlot overlayMin = base.CreateLine(0, indicator, BgColor, Color.LightSteelBlue, Color.DodgerBlue);
            overlayMin.isPrimary = true;
            overlayMin.LabelFormat = ChartLabel.Get(indicator);
            string title = string.Empty;
            this.chart = base.AddOverlays(this.chart, overlays, data, ref title);
            this.chart.Add(overlayMin);
            this.chart.YAxis2 = overlayMin.SuggestYAxis();
            this.Finalize(BgColor);
            return this.chart;
        }
    }
}
