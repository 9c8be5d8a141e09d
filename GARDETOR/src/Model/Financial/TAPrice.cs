/*
 * Builds the main price chart and supplies close-price series for the technical-analysis model
 * contract. get_ is the shared worker: it walks the bars and collects closes, optionally clipped
 * to a date window, and both GetModelInfo and GetEndValue call it. Create sets up a candle, bar or
 * single-line price plot, adds overlays and fixes the visible x and y range. AddCompare can later
 * add extra percentage-change lines to a chart Create returned.
 */
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GARDETOR.Model.Financial
{
    public sealed class TAPrice : ChartModel
    {
        public TAPrice()
        {
            indicatortype_ = IndicatorType.itPrice;
        }

        /// <summary>
        /// Computes the zoom start date dt. For daily data it is Dateend minus Period_range days,
        /// so a Period_range of 10 keeps closes dated from ten days before Dateend through Dateend,
        /// both ends inclusive. For other periods TAmodelEx derives it from the list.
        /// </summary>
        private TAmodelInfo get_(List<_HLOCInfo> list, bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            DateTime dt;
            if (dp == DataPeriod.dpDaily)
            {
                dt = Dateend.AddDays(-Period_range);
            }
            else
            {
                dt = TAmodelEx.GetDate(list);
            }

            TAmodelInfo info = new TAmodelInfo();
            for (int i = 0; i < list.Count; i++)
            {
                _HLOCInfo current = list[i];
                // Values are collected only when generate is true. The window test applies only
                // when isZoom is set; otherwise every close is kept.
                if (generate)
                {
                    if (!isZoom || (current.Date >= dt && current.Date <= Dateend))
                    {
                        info.Values[0].Add(current.Close);
                    }
                }
                // Set on every pass, so after the loop it holds the close of the last bar in the
                // list.
                info.EndValue[0] = current.Close;
            }

            return info;
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Incremental per-bar path: each call appends the current close to modelinfo_ and makes it
        /// the latest end value, so calls must come in bar order.
        /// </summary>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, 
                                       _HLOCInfo next)
        {
            modelinfo_.EndValue[0] = current.Close;
            modelinfo_.Values[0].Add(current.Close);
        }

        public override void Finalize_()
        {
        }

        /// <summary>
        /// modelinfo_ is replaced only when get_ succeeds. On an exception the error is logged and
        /// a new empty TAmodelInfo is returned instead.
        /// </summary>
        public override TAmodelInfo GetModelInfo(List<_HLOCInfo> HLOCInfoList, 
            float Param1, float Param2, float Param3, 
            DateTime Dateend, int Period_range,
            DataPeriod dp, bool isZoom)
        {   
            TAmodelInfo info = new TAmodelInfo();
            try { info = get_(HLOCInfoList, true, Dateend, Period_range, dp, isZoom); modelinfo_ = info; }
            catch(Exception ex) { EventSystem.Log(AppInfo.LogEventName, GetType(), EventType.Error, "User(0)\nMessage: " + ex.Message); }
            return info;
        }

        /// <summary>
        /// Passes generate = false, so no value list is built and only the last close is read. On
        /// failure the error is logged and a zero-length array is returned.
        /// </summary>
        public override double[] GetEndValue(List<_HLOCInfo> HLOCInfoList, 
            float Param1, float Param2, float Param3)
        {
            double[] value = new double[0];
            try { value = get_(HLOCInfoList, false, DateTime.Now, 0, DataPeriod.dpDaily, false).EndValue; }
            catch (Exception ex) { EventSystem.Log(AppInfo.LogEventName, GetType(), EventType.Error, "User(0)\nMessage: " + ex.Message); }
            return value;
        }

        /// <summary>
        /// Builds the chart in one of two branches. Candle and stick types get a CandlePlot; every
        /// other type gets a single price line. In both branches the overlays are added before the
        /// price plot, and the axes are set afterwards from the price plot. Any exception is
        /// rethrown as a plain Exception whose message is the full text of the original.
        /// </summary>
        public GARDETOR.Chart.Windows.FiChart2D Create(ChartData data,
                                int Height,
                                int Width,
                                List<IndicatorInfo> overlays,
                                string Ticker,
                                ChartType ct,
                                Color BgColor,
                                bool isGrid, ref string Error_msg)
        {
            try
            {
                ChartType = ct;
                // The price series is registered under HLOC id "0", the same id both plot branches
                // assign to their plot.
                Initialize("0", data, IndicatorProp.Get(IndicatorType.itPrice), Width, Height, BgColor, isGrid);
                chart.isAutoScaleYAxis = true;

                chart.Top = 50;

                if (ct == ChartType.ctCandle || ct == ChartType.ctStick)
                {
                    CandlePlot candle = new CandlePlot();
                    candle.HLOCId = "0";
                    candle.PriceType = ct;
                    candle.isPrimary = true;
                    candle.Centered = false;
                    candle.BullishColor = Color.LawnGreen;
                    candle.BearishColor = Color.Red;
                    candle.Color = Color.LightSlateGray;
                    // In candle style bullish bars are always LawnGreen. In bar style they are
                    // LawnGreen on a black background and Green otherwise.
                    if (ct == ChartType.ctCandle)
                    {
                        candle.Style = CandlePlot.Styles.Candle;
                        candle.BullishColor = Color.LawnGreen;
                    }
                    else
                    {
                        candle.Style = CandlePlot.Styles.Bar;
                        if (BgColor == Color.Black)
                            candle.BullishColor = Color.LawnGreen;
                        else
                            candle.BullishColor = Color.Green;
                    }
                    candle.LabelColor = Color.SlateGray;
                    candle.Label = "Price";
                    candle.LabelFormat = "{0}";
                    candle.ShowInLegend = true;
                    candle.Name = ChartData[0].Name;

                    chart = AddOverlays(chart, overlays, data, ref Error_msg);
                    chart.Add(candle);

                    // Pushes the right edge past the last bar by a fixed gap, then sets the left
                    // edge a fixed width back, so the visible window has constant width and ends
                    // just after the newest data.
                    chart.XAxis1.WorldMax += CandlePreset.CHART_RIGHT_GAP;
                    chart.XAxis1.WorldMin = chart.XAxis1.WorldMax - CandlePreset.CHART_MAX_WIDTH;

                    // The y range is suggested only from the visible x window. The second axis is
                    // a clone, so both sides show the same scale without sharing one Axis object.
                    Axis y_ax = candle.SuggestYAxis(chart.XAxis1.WorldMin, chart.XAxis1.WorldMax);
                    Axis y2_ax = (Axis)y_ax.Clone();
                    chart.YAxis1 = y_ax;
                    chart.YAxis2 = y2_ax;
                }
                else
                {
                    FiLinePricePlot line = getFiLine_(data, Ticker, ct, BgColor);
                    line.HLOCId = "0";

                    // A StrictOverlay chart is drawn without indicator overlays.
                    if (ct != ChartType.StrictOverlay)
                        chart = AddOverlays(chart, overlays, data, ref Error_msg);
                    chart.Add(line);

                    line.PriceType = ct;
                    // Runs after PriceType is set, since the type chosen here is applied before
                    // the ordinate data is prepared.
                    line.SetOrdinateData();

                    chart.XAxis1.WorldMax += CandlePreset.CHART_RIGHT_GAP;
                    chart.XAxis1.WorldMin = chart.XAxis1.WorldMax - CandlePreset.CHART_MAX_WIDTH;

                    Axis y_ax = line.SuggestYAxis(chart.XAxis1.WorldMin, chart.XAxis1.WorldMax);
                    Axis y2_ax = (Axis)y_ax.Clone();
                    chart.YAxis1 = y_ax;
                    chart.YAxis2 = y2_ax;
                }
            }
            catch (Exception ex){ throw new Exception(ex.ToString()); }
            
            chart.Legend = setLegend_();
            chart.LegendZOrder = 0;
            chart.AutoScaleTitle = true;
            chart.DateToolTip = true;

            // Legend and display options are set before base.Finalize(BgColor) is called.
            base.Finalize(BgColor);
            return chart;
        }

        /// <summary>
        /// Adds a comparison line named "Exch.Counter". The chart data slot and the line's HLOCId
        /// both use info.UniqueId, which ties the line to the HLOC list stored under that key. On
        /// any failure a UserException carrying the name and original message is thrown, so the
        /// method does not return false.
        /// </summary>
        public bool AddCompare(GARDETOR.Chart.Windows.FiChart2D chart, CounterInfo info, string Exch,
                               IndicatorInfo IndInfo, List<short> Count, 
                               List<string> HLOC, Color LineColor)
        {
            bool isSuccess = true;
            string full_cntr = string.Format("{0}.{1}", Exch, info.Counter);
            try
            {
                FiLinePricePlot line = getFiLine_(full_cntr, IndInfo.UniqueId, ChartType.StrictOverlay, Count, LineColor);
                line.HLOCId = info.UniqueId;
                line.Name = full_cntr;
                chart[info.UniqueId] = HLOC;
                chart.Add(line);

                line.PriceType = ChartType.StrictOverlay;
                line.SetOrdinateData();
            }
            catch (Exception ex) { isSuccess = false; throw new UserException(string.Format("Error adding compare ticker {0}.\nState: {1}",
                                                                                              full_cntr, ex.Message)); }
            return isSuccess;
        }

        /// <summary>
        /// Chooses label and color by chart type; any type not listed falls back to a red "Close
        /// Price" line. A StrictOverlay line is drawn with a 1.6 pen, every other type with 1.
        /// </summary>
        private FiLinePricePlot getFiLine_(ChartData data, string Ticker, ChartType ct, Color BgColor)
        {
            bool isblackbg = BgColor == Color.Black;
            string str = "Close Price";
            Color color = Color.Red;
            FiLinePricePlot trendLine;
            switch (ct)
            {
                case ChartType.StrictOverlay:
                    str = "%Change";
                    color = Color.DeepSkyBlue;
                    break;
                case ChartType.ctOpen:
                    str = "Open Price";
                    color = (isblackbg) ? Color.White : Color.DarkGray;
                    break;
                case ChartType.ctHigh:
                    str = "High Price";
                    color = Color.SkyBlue;
                    break;
                case ChartType.ctLow:
                    str = "Low Price";
                    color = Color.Pink;
                    break;
                default:
                    str = "Close Price";
                    color = Color.Red;
                    break;
            }

            trendLine = new FiLinePricePlot();
            trendLine.isPrimary = true;
            trendLine.Color = color;
            trendLine.Pen.Width = (ct == ChartType.StrictOverlay) ? 1.6f : 1f;
            trendLine.Name = ChartData[0].Name;
            trendLine.LabelColor = color;
            trendLine.Label = str;
            trendLine.LabelFormat = "{0}";
            trendLine.AbscissaData = data.Count;
            return trendLine;
        }

        /// <summary>
        /// Builds a compare line marked as overlay with zero values suppressed. Its name joins the
        /// UniqueId, "$", the ticker and "Line", so UniqueId "u1" and ticker "X.ABC" give
        /// "u1$X.ABCLine".
        /// </summary>
        private FiLinePricePlot getFiLine_(string Ticker, string UniqueId, ChartType ct, List<short> Count, Color LineColor)
        {
            string str = Ticker + "%Change";
            FiLinePricePlot trendLine = new FiLinePricePlot();
            trendLine.isPrimary = true;
            trendLine.isOverlay = true;
            trendLine.DrawZeroValue = false;
            trendLine.Pen.Width = (ct == ChartType.StrictOverlay) ? 1.5f : 1f;
            trendLine.Name = UniqueId + "$" + Ticker + "Line";
            trendLine.Color = LineColor;
            trendLine.LabelColor = LineColor;
            trendLine.Label = str;
            trendLine.LabelFormat = "{0}";
            trendLine.AbscissaData = Count;
            return trendLine;
        }

        /// <summary>
        /// The legend lists two items per column, is anchored to the bottom-left axes, and sits
        /// outside the plot horizontally but inside it vertically.
        /// </summary>
        private Legend setLegend_()
        {
            Legend legend = new Legend();
            legend.NumberItemsVertically = 2;
            legend.AttachTo(GARDETOR.Chart.Windows.FiChart2D.XAxisPosition.Bottom, GARDETOR.Chart.Windows.FiChart2D.YAxisPosition.Left);
            legend.HorizontalEdgePlacement = Legend.Placement.Outside;
            legend.VerticalEdgePlacement = Legend.Placement.Inside;
            legend.XOffset = 5;
            legend.YOffset = 15;
            legend.BackgroundColor = Color.PaleGoldenrod;
            legend.Font = new Font("Arial", (float)8);
            legend.BorderStyle = LegendBase.BorderType.Thin;
            return legend;
        }
    }
}
