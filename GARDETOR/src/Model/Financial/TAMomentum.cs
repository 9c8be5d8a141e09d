/*
 * Computes momentum, the change in closing price over a fixed number of bars, and plots it as one
 * line. A change that rounds to zero is replaced by the previous value, so flat stretches repeat
 * the last nonzero reading. get_ serves GetModelInfo and GetEndValue in one pass, with optional
 * date filtering when zooming. Initialize and per-bar Calculate calls build the same series in
 * modelinfo_, carrying the previous value in last_mo.
 */
namespace GARDETOR.Model.Financial
{
    using GARDETOR.Data.Financial;
    using GARDETOR.Systems;
    using GARDETOR.Systems.System32;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public sealed class TAMomentum : ChartModel, IChartModel, IChartBase, IDisposable
    {
        /// <summary>
        /// Last momentum from Calculate, reused when the next change is zero; it starts at 0 as a
        /// field default.
        /// </summary>
        private double last_mo;

        public TAMomentum()
        {
            this.indicatortype_ = IndicatorType.itMomentum;
        }

        private TAmodelInfo get_(List<_HLOCInfo> list, int day, bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            DateTime datePlot;
            // The zoom window runs from Period_range days before Dateend up to Dateend for daily
            // data, otherwise from the date TAmodelEx.GetDate takes from the list.
            if (dp == DataPeriod.dpDaily)
            {
                datePlot = Dateend.AddDays((double)-Period_range);
            }
            else
            {
                datePlot = TAmodelEx.GetDate(list);
            }
            TAmodelInfo ti = new TAmodelInfo();
            // Zero placeholders for the first day bars, which have no earlier close to compare
            // with; this reads list[0..day−1], so a day larger than the list count throws here and
            // the caller logs it.
            if (generate)
            {
                for (int i = 0; i < day; i++)
                {
                    DateTime _date = list[i].Date;
                    if (!isZoom || ((_date >= datePlot) && (_date <= Dateend)))
                    {
                        ti.Values[0].Add(0.0);
                    }
                }
            }
            ti.EndValue[0] = 0.0;
            // Example with day 2 and closes 10, 12, 11, 15: bar 2 gives 11 − 10 = 1 and bar 3
            // gives 15 − 12 = 3; had bar 3 closed at 12, its zero would be replaced by 1.
            for (int j = day; j < list.Count; j++)
            {
                _HLOCInfo info = list[j - day];
                _HLOCInfo current = list[j];
                double last = ti.EndValue[0];
                ti.EndValue[0] = Math.Round(current.Close - info.Close, TAFactory.Decimal);
                if (ti.EndValue[0] == 0.0)
                {
                    ti.EndValue[0] = last;
                }
                if (generate)
                {
                    DateTime _date = list[j].Date;
                    // When zooming, only bars dated inside the window add values, so Values[0] can
                    // be shorter than the list.
                    if (!isZoom || ((_date >= datePlot) && (_date <= Dateend)))
                    {
                        ti.Values[0].Add(ti.EndValue[0]);
                    }
                }
            }
            return ti;
        }

        public override void Initialize()
        {
            for (int i = (int)this.indicator_.Param1; i > 0; i--)
            {
                this.modelinfo_.Values[0].Add(0.0);
            }
            this.modelinfo_.EndValue[0] = 0.0;
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            int day = (int)this.indicator_.Param1;
            // trigger_ turns on only when i equals day exactly and then stays on for later calls.
            if ((i == day) && !this.trigger_)
            {
                this.trigger_ = true;
            }
            if (this.trigger_)
            {
                _HLOCInfo info = this.data_[i - day];
                double momentum = Math.Round(current.Close - info.Close, TAFactory.Decimal);
                if (momentum == 0.0)
                {
                    momentum = this.last_mo;
                }
                this.last_mo = momentum;
                this.modelinfo_.EndValue[0] = momentum;
                this.modelinfo_.Values[0].Add(momentum);
            }
        }

        public override void Finalize_()
        {
        }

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
            double[] endValue = new double[0];
            try
            {
                DateTime now = DateTime.Now;
                // With generate false the placeholder loop is skipped, so a list shorter than day
                // returns an EndValue of 0 rather than throwing.
                endValue = this.get_(HLOCInfoList, (int)Param1, false, now, 0, DataPeriod.dpDaily, false).EndValue;
            }
            catch (Exception exception)
            {
                EventSystem.Log(AppInfo.LogEventName, base.GetType(), EventType.Error, StringEx.Add(new string[] { "User(0)\nMessage: ", exception.Message }));
            }
            return endValue;
        }

        public override GARDETOR.Chart.Windows.FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            this.Initialize(data, indicator, Width, Height, BgColor, isGrid);
            this.chart.isAutoScaleYAxis = true;
            GARDETOR.Chart.FiLinePlot overlayMin = base.CreateLine(0, indicator, BgColor, Color.White, Color.Black);
            overlayMin.isPrimary = true;
            overlayMin.LabelFormat = ChartLabel.Get(indicator);
            string title = string.Empty;
            this.chart = base.AddOverlays(this.chart, overlays, data, ref title);
            this.chart.Add(overlayMin);
            this.chart.YAxis2 = overlayMin.SuggestYAxis();
            this.Finalize(BgColor);
            // Set on the axis suggested by the momentum line, after Finalize has run.
            this.chart.YAxis2.MinPhysicalLargeTickStep = 20;
            return this.chart;
        }
    }
}
