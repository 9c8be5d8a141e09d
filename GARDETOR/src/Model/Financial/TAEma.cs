/*
 * Computes an exponential moving average of one price field and shows it as a chart overlay. In
 * the bar-by-bar path, Initialize pads the series with zeros and seeds it with the simple mean of
 * the first Param1 values. Calculate then extends the series with smoothing factor 2/(Param1+1),
 * carrying the running value in lastMA from call to call. The GetModelInfo and GetEndValue
 * overloads instead hand the work to EmaAsync.Get through a delegate's BeginInvoke and block until
 * it finishes, so callers get the result synchronously; failures are logged and an empty result is
 * returned.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Chart;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Exponential movng average
    /// </summary>
    public sealed class TAEma : MAvgModel, IMAvgModel
    {
        /// <summary>
        /// Unrounded previous average. Only the stored outputs are rounded, so rounding error does
        /// not build up from bar to bar.
        /// </summary>
        double lastMA;

        public TAEma()
            : base()
        {
            this.field_ = TAfield.tfClose;
            this.indicatortype_ = IndicatorType.itEMA;
        }

        public override void Initialize()
        {
            // The cast truncates the period, so 12.7 becomes 12. A period of 0 makes the seed 0.0
            // / 0, which stores NaN.
            int day = (int)indicator_.Param1;
            // Day-1 zero placeholders put the seed at index day-1, next to the last bar it
            // averages. For day 3 the series starts 0, 0, seed.
            for (int i = 0; i < day - 1; i++)
                modelinfo_.Values[0].Add(0.0);

            double sum = 0.0;
            for (int i = 0; i < day; i++)
                sum += getData_(i);

            // The seed is the plain mean of values 0 to day-1 read through getData_.
            lastMA = sum / day;
            modelinfo_.EndValue[0] = Math.Round(lastMA, TAFactory.Decimal);
            modelinfo_.Values[0].Add(Math.Round(lastMA, TAFactory.Decimal));
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            int day = (int)indicator_.Param1;
            // Indices below day are already covered by the seed, so nothing is added until i
            // reaches day. This method never clears trigger_, so every later call adds exactly one
            // value.
            if (i == day && !trigger_)
            {
                trigger_ = true;
            }

            if (!trigger_) return;

            double day1 = day + 1;
            // Worked example: day 3 gives h = 0.5. With lastMA 10 and a new value of 12, ma = (12
            // - 10) * 0.5 + 10 = 11.
            double h = 2.0 / day1;
            double data = getData_(i);
            double ma = (data - lastMA) * h + lastMA;

            modelinfo_.EndValue[0] = Math.Round(ma, TAFactory.Decimal);
            modelinfo_.Values[0].Add(Math.Round(ma, TAFactory.Decimal));
            lastMA = ma;
        }

        public override void Finalize_()
        {
        }

        /// <summary>
        /// Unlike the list overload, this stores its result in modelinfo_, so each call replaces
        /// the instance's previous series. If the call fails, a new empty TAmodelInfo is returned
        /// and modelinfo_ keeps its old value.
        /// </summary>
        public override TAmodelInfo GetModelInfo(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            TAmodelInfo TAmodelInfo = new TAmodelInfo();
            try
            {
                EmaAsync cbA = new EmaAsync();
                GetDelegate2 fi = new GetDelegate2(cbA.Get);
                IAsyncResult ar = fi.BeginInvoke(this.field_, HLOCInfoList, (int)Param1, true, Dateend, Period_range, dp, isZoom, null, null);
                
                // Blocking on the handle makes the call effectively synchronous. EndInvoke
                // rethrows any exception raised inside Get, and the catch below logs it.
                ar.AsyncWaitHandle.WaitOne();
                if (ar.IsCompleted)
                {
                    TAmodelInfo = fi.EndInvoke(ar);
                    this.modelinfo_ = TAmodelInfo;
                }
            }
            catch (Exception e)
            {
                EventSystem.Log(AppInfo.LogEventName, this.GetType(), EventType.Error, StringEx.Add("User(0)\nMessage: ", e.Message));
            }
            return TAmodelInfo;
        }

        public override double[] GetEndValue(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3)
        {
            double[] endvalue = new double[0];
            try
            {
                TAmodelInfo modelinfo = new TAmodelInfo();
                EmaAsync cbA = new EmaAsync();
                GetDelegate2 fi = new GetDelegate2(cbA.Get);
                // Passes generate false with fixed date, range, period and zoom arguments and
                // keeps only EndValue. On failure the caller gets an empty array, not null.
                IAsyncResult ar = fi.BeginInvoke(this.field_, HLOCInfoList, (int)Param1, false, DateTime.Now, 0, DataPeriod.dpDaily, false, null, null);

                ar.AsyncWaitHandle.WaitOne();
                if (ar.IsCompleted)
                {
                    modelinfo = fi.EndInvoke(ar);
                    endvalue = modelinfo.EndValue;
                }
            }
            catch (Exception e)
            {
                EventSystem.Log(AppInfo.LogEventName, this.GetType(), EventType.Error, StringEx.Add("User(0)\nMessage: ", e.Message));
            }
            return endvalue;
        }

        /// <summary>
        /// Exponential movng average for MACD
        /// </summary>
        /// <param name="valuelist"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        public TAmodelInfo GetModelInfo(List<double> valuelist, int day)
        {
            // TAMacd uses this to build its trigger line from the MACD differences. The result is
            // returned without touching modelinfo_.
            TAmodelInfo TAmodelInfo = new TAmodelInfo();
            try
            {
                EmaAsync cbA = new EmaAsync();
                GetDelegate3 fi = new GetDelegate3(cbA.Get);
                IAsyncResult ar = fi.BeginInvoke(valuelist, day, true, null, null);

                ar.AsyncWaitHandle.WaitOne();
                if (ar.IsCompleted)
                {
                    TAmodelInfo = fi.EndInvoke(ar);
                }
            }
            catch (Exception e)
            {
                EventSystem.Log(AppInfo.LogEventName, this.GetType(), EventType.Error, StringEx.Add("User(0)\nMessage: ", e.Message));
            }
            return TAmodelInfo;
        }

        public double[] GetEndValue(List<double> valuelist, int day)
        {
            double[] endvalue = new double[0];
            try
            {
                TAmodelInfo TAmodelInfo = new TAmodelInfo();
                EmaAsync cbA = new EmaAsync();
                GetDelegate cb = new GetDelegate(cbA.Get);
                IAsyncResult ar = cb.BeginInvoke(valuelist, day, false, null, null);

                ar.AsyncWaitHandle.WaitOne();
                if (ar.IsCompleted)
                {
                    TAmodelInfo = cb.EndInvoke(ar);
                    endvalue = TAmodelInfo.EndValue;
                }
            }
            catch (Exception e)
            {
                EventSystem.Log(AppInfo.LogEventName, this.GetType(), EventType.Error, StringEx.Add("User(0)\nMessage: ", e.Message));
            }
            return endvalue;
        }

        #region IChart interface

        public IPlot[] Create(ChartData data, IndicatorInfo indicator)
        {
            this.Initialize(data, indicator);

            GARDETOR.Proxy.Metabase.LocalConfig localconfig = new GARDETOR.Proxy.Metabase.LocalConfig();
            // The color comes from the local chart settings unless ChildId is 1 to 4, each of
            // which picks a fixed color.
            System.Drawing.Color color = System.Drawing.Color.FromArgb(localconfig.chart.ColorEMA);
            if (indicator.ChildId == 1)
                color = System.Drawing.Color.Chartreuse;
            else if (indicator.ChildId == 2)
                color = System.Drawing.Color.BlueViolet;
            else if (indicator.ChildId == 3)
                color = System.Drawing.Color.Orchid;
            else if (indicator.ChildId == 4)
                color = System.Drawing.Color.MediumTurquoise;

            FiLinePlot fiLinePlot0 = new FiLinePlot();
            fiLinePlot0.ID = indicator.UniqueId;
            fiLinePlot0.isPrimary = true;
            fiLinePlot0.isOverlay = true;
            fiLinePlot0.DrawZeroValue = false;
            fiLinePlot0.Color = color;
            fiLinePlot0.Pen.Width = 1.2f;
            fiLinePlot0.LabelColor = color;
            fiLinePlot0.Label = indicator.Type.ToString();
            fiLinePlot0.LabelFormat = ChartLabel.Get(indicator);
            fiLinePlot0.Name = this.ChartData[0].Name;
            fiLinePlot0.Label = this.ChartData[0].Label;
            fiLinePlot0.OrdinateData = this.ChartData[0].OrdinateData;

            return new FiLinePlot[] { fiLinePlot0 };
        }

        #endregion

        #region Delegate

        /// <summary>
        /// These signatures match the EmaAsync.Get overloads so the calls can go through
        /// BeginInvoke and EndInvoke. GetDelegate and GetDelegate3 have the same shape.
        /// </summary>
        delegate TAmodelInfo GetDelegate2(TAfield field, List<_HLOCInfo> list, int day, bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom);
        delegate TAmodelInfo GetDelegate(List<double> valuelist, int day, bool generate);
        delegate TAmodelInfo GetDelegate3(List<double> valuelist, int day, bool generate);

        #endregion
    }
}
