/*
 * Computes a simple moving average, in which the value for a bar is the mean of one price field
 * over the day bars before it. TASma works in two ways. As a chart model, Initialize writes
 * leading zeros and Calculate appends one average per bar once a full window exists. As a helper,
 * each of its four methods runs an SmaAsync.Get overload through a private delegate's BeginInvoke,
 * blocks on the wait handle and reads the result with EndInvoke. Exceptions reaching these helpers
 * are logged through EventSystem and the helper returns its empty default. SmaAsync holds the
 * averaging loops for bar lists and for plain number lists.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using GARDETOR.Chart;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    ///  Chart Model: 
    ///  CLASS: Simple Moving Average
    /// </summary>         
    public sealed class TASma : MAvgModel, IMAvgModel
    {
        /// <summary>
        /// Simple Moving Average for any end price.
        /// </summary>
        public TASma()
        {            
            // Close is the default field. The bar-list helpers pass field_ to SmaAsync, which
            // picks the price to average from it.
            field_ = TAfield.tfClose;
            indicatortype_ = IndicatorType.itSMA;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            // Param1 is the averaging length in bars and is truncated to int.
            int day = (int)indicator_.Param1;
            // When the length equals the bar count there is exactly one full window, so the whole
            // series is averaged once and that value is the only output. Otherwise day zero
            // placeholders are written, one per bar without a full window. For example, 20 days
            // over 100 bars gives 20 zeros, and Calculate supplies the other 80 values.
            if (day == data_.Count)
            {
                double total = 0;
                for (int i = 0; i < day; i++)
                    total += getData_(i);

                double value = total / day;
                
                // Here EndValue is rounded, while Calculate stores EndValue unrounded and rounds
                // only the Values entry.
                modelinfo_.EndValue[0] = Math.Round(value, TAFactory.Decimal);
                modelinfo_.Values[0].Add(Math.Round(value,TAFactory.Decimal));
            }
            else
                for (int i = 0; i < day; i++)
                    modelinfo_.Values[0].Add(0d);                    
        }

       
        #region IModel Members

        /// <summary>
        /// Simple Moving Average Calculate Formula
        /// </summary>
        /// <param name="i">number's arrangement, count from the first</param>
        /// <param name="previous">HLOC information of previous date count</param>
        /// <param name="current">HLOC info of the date count</param>
        /// <param name="next">HLOC information of next date count</param>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {                        
            int day = (int)indicator_.Param1;
            // trigger_ switches on once i reaches day and is not reset in this class, so every
            // later bar is computed. Earlier bars are skipped, which lines up with the zeros
            // Initialize already wrote.
            if (i == day && !trigger_) trigger_ = true;

            if (!trigger_) return;

            double total = 0;
            // The window is bars i-day through i-1 and excludes bar i itself; for day 3 and i 5 it
            // averages bars 2, 3 and 4.
            for (int index = i - day; index < i; index++)
                total += getData_(index);
            
            double value = total / day;

            #region Model Output

            modelinfo_.EndValue[0] = value;
            modelinfo_.Values[0].Add(Math.Round(value, TAFactory.Decimal));

            #endregion
        }

        /// <summary>
        /// Finalize = run after calculation
        /// </summary>
        public override void Finalize_()
        {                       
            
        }

        #endregion

        #region IMAvgModel members
        /// <summary>
        /// Get Model Information
        /// </summary>
        /// <param name="HLOCInfoList">list of HLOC information to calculate</param>
        /// <param name="Param1">the day of moving average</param>
        /// <param name="isZoom">restrict generated values to the period range in zoom mode</param>
        /// <returns>TAmodelInfo</returns>
        public override TAmodelInfo GetModelInfo(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            // This fresh, empty model info is what comes back if the asynchronous call fails.
            TAmodelInfo info = new TAmodelInfo();
            try
            {
                SmaAsync sa = new SmaAsync();
                GetDelegate2 del = sa.Get;

                // Param2 and Param3 are not used. generate is true, so the result carries a full
                // Values series, filtered by the date range when isZoom is set.
                IAsyncResult iar = del.BeginInvoke(field_, HLOCInfoList, (int)Param1, true, Dateend, Period_range,dp, isZoom, null, null);
                // The caller blocks until the worker finishes, so the call behaves synchronously.
                // An exception thrown inside Get resurfaces from EndInvoke and is logged below.
                iar.AsyncWaitHandle.WaitOne();
                if(iar.IsCompleted)
                    info = del.EndInvoke(iar);
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            return info;
        }

        /// <summary>
        /// Get price values in modelinfo by Trend (Moving Average)
        /// </summary>
        /// <param name="HLOCInfoList">list of HLOC information to calculate</param>
        /// <param name="Param1">the day of moving average</param>
        /// <returns>double[]</returns>
        public override double[] GetEndValue(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3)
        {
            #region GetFund2 Asynchronous with Asyncresult
            double[] endvalue = new double[0];
            try
            {
                TAmodelInfo info = new TAmodelInfo();
                SmaAsync sa = new SmaAsync();
                GetDelegate2 del = sa.Get;

                // generate is false, so only EndValue is filled. Because isZoom is false, the
                // current time and the range of 0 have no effect on the result.
                IAsyncResult iar = del.BeginInvoke(field_, HLOCInfoList, (int)Param1, false, DateTime.Now, 0, DataPeriod.dpDaily, false, null, null);
                iar.AsyncWaitHandle.WaitOne();
                if (iar.IsCompleted)
                {
                    info = del.EndInvoke(iar);
                    // EndValue is the average of the last full window. That is the bars just
                    // before the final one, unless the length equals the bar count; for 10 bars
                    // and day 3 it covers bars 6 to 8.
                    endvalue = info.EndValue;
                }
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            #endregion            
            return endvalue;
        }

        /// <summary>
        /// Get price values in modelinfo by Trend (Moving Average)
        /// </summary>
        /// <param name="valuelist">list of value to calculate</param>
        /// <param name="day">the day of moving average (SMA, WMA, EMA, Trga, MMA)</param>
        /// <returns>double[]</returns>
        public double[] GetEndValue(List<double> valuelist, int day)
        {
            #region GetFund2 Asynchronous with Asyncresult
            double[] endvalue = new double[0];
            try
            {
                TAmodelInfo info = new TAmodelInfo();
                SmaAsync sa = new SmaAsync();
                GetDelegate del = sa.Get;

                // This overload averages a plain list of numbers. generate is false, so only the
                // last window's rounded average comes back, or an empty array on failure.
                IAsyncResult iar = del.BeginInvoke(valuelist, day, false, null, null);
                iar.AsyncWaitHandle.WaitOne();
                if (iar.IsCompleted)
                {
                    info = del.EndInvoke(iar);
                    endvalue = info.EndValue;
                }
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            #endregion            

            return endvalue;
        }

        /// <summary>
        /// Get Model Information
        /// </summary>
        /// <param name="valuelist">list of value to calculate</param>
        /// <param name="day">the day of moving average (SMA, WMA, EMA, Trga, MMA)</param>
        /// <returns>TAmodelInfo</returns>
        public TAmodelInfo GetModelInfo(List<double> valuelist, int day)
        {
            TAmodelInfo info = new TAmodelInfo();
            try
            {
                SmaAsync sa = new SmaAsync();
                GetDelegate3 del = sa.Get;

                // GetDelegate3 binds to the same SmaAsync overload as GetDelegate. generate is
                // true, so Values holds one rounded average per full window and, unlike the bar
                // version, no leading zeros.
                IAsyncResult iar = del.BeginInvoke(valuelist, day, true, null, null);
                iar.AsyncWaitHandle.WaitOne();
                if(iar.IsCompleted)
                    info = del.EndInvoke(iar);
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            return info;
        }

        #endregion

        #region IChartModel Members

        /// <summary>
        /// Create Chart
        /// </summary>
        /// <param name="data">ChartData</param>
        /// <param name="indicator">Chart Indicator</param>
        public IPlot[] Create(ChartData data, IndicatorInfo indicator)
        {
            Initialize(data, indicator);

            // The configured SMA colour is the default. ChildId values 1 to 4 replace it with
            // fixed colours, and any other ChildId keeps the configured one.
            Color color = Color.FromArgb(new LocalConfig().chart.ColorSMA);
            if (indicator.ChildId == 1)
                color = Color.Wheat;
            else if (indicator.ChildId == 2)
                color = Color.SlateBlue;
            else if (indicator.ChildId == 3)
                color = Color.PaleVioletRed;
            else if (indicator.ChildId == 4)
                color = Color.MediumPurple;

            FiLinePlot plot = new FiLinePlot();
            plot.ID = indicator.UniqueId;
            plot.isPrimary = true;
            plot.isOverlay = true;            
            // DrawZeroValue is turned off, which bears on this series because it starts with zero
            // placeholders.
            plot.DrawZeroValue = false;
            plot.Color = color;
            plot.Pen.Width = 1.2f;
            plot.LabelColor = color;
            plot.Label = indicator.Type.ToString();            
            plot.LabelFormat = ChartLabel.Get(indicator);
            plot.Name = ChartData[0].Name;
            // This second assignment replaces the Label set from the indicator type above, so the
            // label shown comes from ChartData[0].
            plot.Label = ChartData[0].Label;            
            plot.OrdinateData = ChartData[0].OrdinateData;
            return new FiLinePlot[] { plot };
        }

        #endregion

        #region GetParameterHandler Members
        /// <summary>
        /// Each delegate matches one SmaAsync.Get overload and is used only for BeginInvoke and
        /// EndInvoke. GetDelegate and GetDelegate3 have identical signatures.
        /// </summary>
        private delegate TAmodelInfo GetDelegate(List<double> valuelist, int day, bool generate);
        private delegate TAmodelInfo GetDelegate2(TAfield field, List<_HLOCInfo> list, int day, bool generate,DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom);
        private delegate TAmodelInfo GetDelegate3(List<double> valuelist, int day, bool generate);
        #endregion
    }

    /// <summary>
    /// CLASS: Simple Moving Average
    /// This class is serializable for performance improvement
    /// </summary>
    [Serializable]
    sealed class SmaAsync
    {
        /// <summary>
        /// Get Model Information by Asynchronous
        /// </summary>
        /// <param name="list">list of _HLOCInfo</param>
        /// <param name="day">the day of moving average (SMA, WMA, EMA, Trga, MMA)</param>
        /// <param name="generate">generate in model information</param>
        /// <param name="isZoom">restrict generated values to the period range in zoom mode</param>
        /// <returns>TAmodelInfo</returns>
        public TAmodelInfo Get(TAfield field, List<_HLOCInfo> list, int day, bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            #region Remove current date data which is not in the period range
            // Datebegin is the lower bound of the zoom window and matters only when generate and
            // isZoom are both set.
            DateTime Datebegin;

            // For daily data the window starts Period_range days before Dateend, so a range of 30
            // starts it 30 days earlier. Other periods take the start from TAmodelEx.GetDate over
            // the list.
            if (dp == DataPeriod.dpDaily)
                Datebegin = Dateend.AddDays(-Period_range);
            else
                Datebegin = TAmodelEx.GetDate(list);
            #endregion

            TAmodelInfo info = new TAmodelInfo();            
            // With exactly day bars there is one window covering every bar, including the last,
            // and at most one value is written.
            if (day == list.Count)
            {
                double total = 0;
                for (int i = 0; i < day; i++)
                {
                    _HLOCInfo hloc = list[i];

                    // HiLoAvg sums the rounded midpoint of high and low, so 10.5 and 10.0 add
                    // 10.25. Any field not listed here falls to the default branch and sums
                    // Volume.
                    switch (field)
                    {
                        case TAfield.tfOpen:
                            total += hloc.Open;
                            break;
                        case TAfield.tfHigh:
                            total += hloc.High;
                            break;
                        case TAfield.tfLow:
                            total += hloc.Low;
                            break;
                        case TAfield.tfClose:
                            total += hloc.Close;
                            break;
                        case TAfield.tfHiLoAvg:
                            total += Math.Round(((hloc.High + hloc.Low) / (double)2), TAFactory.Decimal);                            
                            break;
                        default:
                            total += hloc.Volume;
                            break;
                    }
                }
                
                double value = total / day;

                // EndValue is left unrounded in this overload, while the number-list overload
                // rounds it.
                info.EndValue[0] = value;
                if (generate)
                    info.Values[0].Add(value);
            }
            else
            {
                // The first day bars have no full window and get zero placeholders. Under zoom,
                // bars outside Datebegin to Dateend are dropped, so Values can be shorter than the
                // bar list.
                if (generate)
                    for (int i = 0; i < day; i++)
                    {
                        System.DateTime date = list[i].Date;

                        if (!isZoom || (date >= Datebegin && date <= Dateend))
                            info.Values[0].Add(0d);
                    }                                        

                // Bar i uses bars i-day through i-1. For 10 bars and day 3 the loop runs i from 3
                // to 9, and the last window is bars 6 to 8.
                for (int i = day; i < list.Count; i++)
                {
                    double total = 0;
                    for (int j = i - day; j < i; j++)
                    {
                        _HLOCInfo hloc = list[j];

                        switch (field)
                        {
                            case TAfield.tfOpen:
                                total += hloc.Open;
                                break;
                            case TAfield.tfHigh:
                                total += hloc.High;
                                break;
                            case TAfield.tfLow:
                                total += hloc.Low;
                                break;
                            case TAfield.tfClose:
                                total += hloc.Close;
                                break;
                            case TAfield.tfHiLoAvg:
                                total += Math.Round(((hloc.High + hloc.Low) / (double)2), TAFactory.Decimal);
                                break;
                            default:
                                total += hloc.Volume;
                                break;
                        }
                    }
                    
                    double value = total / day;
                    
                    // EndValue is overwritten on each pass, so after the loop it holds the average
                    // for the final bar.
                    info.EndValue[0] = value;
                    if (generate)
                    {
                        System.DateTime date = list[i].Date;

                        // Zoom only filters what is stored in Values; bars outside the range still
                        // feed the windows of later bars.
                        if (!isZoom || (date >= Datebegin && date <= Dateend))
                            info.Values[0].Add(value);
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Get Model Information by Asynchronous
        /// </summary>
        /// <param name="valuelist">list of values</param>
        /// <param name="day">the day of moving average (SMA, WMA, EMA, Trga, MMA)</param>
        /// <param name="generate">generate in model information</param>
        /// <returns>TAmodelInfo</returns>
        public TAmodelInfo Get(List<double> valuelist, int day, bool generate)
        {
            TAmodelInfo info = new TAmodelInfo();
            // A list exactly day long gives one rounded average of every element.
            if (day == valuelist.Count)
            {
                double total = 0;
                for (int i = 0; i < valuelist.Count; i++)                
                    total += valuelist[i];
                
                double value = Math.Round(total / day, TAFactory.Decimal);

                info.EndValue[0] = value;
                if (generate)
                    info.Values[0].Add(value);
            }
            else
            {
                // Unlike the bar overload this writes no leading zeros, so Values has Count minus
                // day entries. For the list 1, 2, 3, 4 and day 2 it yields 1.5 and 2.5, and
                // EndValue ends at 2.5.
                for (int i = day; i < valuelist.Count; i++)
                {
                    double total = 0;
                    for (int j = i - day; j < i; j++)                    
                        total += valuelist[j];                    

                    double value = Math.Round(total / day, TAFactory.Decimal);

                    info.EndValue[0] = value;
                    if (generate)
                        info.Values[0].Add(value);
                }
            }
            return info;
        }
    }
}
