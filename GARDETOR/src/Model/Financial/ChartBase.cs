/*
 * Builds the data and chart window for one technical indicator panel and styles it. A caller sets
 * ChartType, then calls an Initialize overload. Initialize stores the indicator and fetches its
 * series into arr_pinfo_: through Priceconnect for prices, or through a ConnectFactory connector
 * for other types. The protected overloads also create the FiChart2D held in chart. GetOverlayData
 * appends overlay series to that same array, CreateLine turns one of its entries into a line plot,
 * and Finalize adds the legend, the date axis format and the axis styling to the window.
 * GetOverlays and AddOverlays build overlay plots through TrendFactory and do not use the stored
 * state.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Systems;
using GARDETOR.Systems.Common;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FiChart2D = GARDETOR.Chart.Windows.FiChart2D;

namespace GARDETOR.Model.Financial
{
    [Serializable]
    public class ChartBase:MarshalByRefObject
    {
        /// <summary>
        /// Window created by the protected Initialize. Finalize and AddHorizLine dereference it, so
        /// that Initialize must have reached window creation before they run.
        /// </summary>
        protected FiChart2D chart;
        protected IndicatorType indicatortype_;
        private IndicatorInfo indicatorInfo_;
        private ChartType ct_ = ChartType.Endofday;
        /// <summary>
        /// Series for the current indicator plus any appended overlays, one entry per series.
        /// CreateLine reads it by index, and the protected Initialize takes bars from its first
        /// entry for price and volume charts.
        /// </summary>
        private PriceMemInfo[] arr_pinfo_;
        private Color bgcolor_ = Color.Transparent;

        public ChartBase()
        {
        }

        /// <summary>
        /// Returns a new window of width by height with zero padding. The protected Initialize
        /// stores it in the chart field and then names and fills it.
        /// </summary>
        public FiChart2D CreateWindows(int width, int height, Color BgColor, bool isGrid )
        {
            FiChart2D chart = new FiChart2D();
            chart.Width = width;
            chart.Height = height;
            chart.Padding = 0;

            return chart;
        }

        public IndicatorType Indicator
        {
            get
            {
                return this.indicatortype_;
            }
        }

        /// <summary>
        /// Private, so only the Initialize overloads change the current indicator.
        /// </summary>
        private IndicatorInfo IndInfo
        {
            set
            {
                indicatorInfo_ = value;
                ConnectFactory.Create(indicatorInfo_);
            }

            get
            {
                return indicatorInfo_;
            }

        }

        public ChartType ChartType
        {
            get
            {
                return ct_;
            }
            set
            {
                ct_ = value;
            }
        }

        public PriceMemInfo[] ChartData
        {
            get
            {
                return arr_pinfo_;
            }
        }

        /// <summary>
        /// Fetches the series of one more indicator and returns a new array holding current's
        /// entries followed by the fetched ones. current must not be null, so an Initialize
        /// overload has to have filled arr_pinfo_ first. Price connectors receive ct, the same way
        /// Initialize passes ct_. Example: 2 existing series and 3 fetched give 5 entries, with the
        /// new ones at indices 2 to 4.
        /// </summary>
        private PriceMemInfo[] appendChartData_(PriceMemInfo[] current, IndicatorInfo indicator, ChartData data, ChartType ct)
        {
            PriceMemInfo[] result = current;
            IConnect c = ConnectFactory.Create(indicator);

            if (indicator.Type == IndicatorType.itPrice)
            {
                ((Priceconnect)c).ChartType = ct;
            }

            PriceMemInfo[] appended = c.Get(data, indicator);
            int d = result.Length;
            result = (PriceMemInfo[])ArrayUtil.Resize(result, result.Length + appended.Length);
            int j = 0;

            // Copies the fetched series into the slots past the old length d, so the original
            // entries stay in front in their order.
            for (int i = d; i < result.Length; i++)
            {
                result[i] = appended[j++];
            }

            return result;
        }

        protected void Initialize(ChartData data, IndicatorInfo indicator, int Width, int Height, Color BgColor, bool isGrid)
        {
            Initialize(string.Empty, data, indicator, Width, Height, BgColor, isGrid);
        }

        /// <summary>
        /// Fills arr_pinfo_ the same way the public overload does, then creates and labels the
        /// window. BaseId names the slot on the window under which price or volume bars are stored.
        /// </summary>
        protected void Initialize(string BaseId, ChartData data, IndicatorInfo indicator, int Width, int Height, Color BgColor, bool isGrid)
        {
            IndInfo = indicator;

            bgcolor_ = BgColor;

            // Price series are built with the current ct_, so ChartType must be set before this
            // call.
            if (IndInfo.Type == IndicatorType.itPrice)
            {
                Priceconnect pr = new Priceconnect();
                pr.ChartType = ct_;
                arr_pinfo_ = pr.Get(data, IndInfo);
            }
            else
            {
                // Too few bars for the longer of the two periods. The method returns before any
                // window is created, leaving chart and arr_pinfo_ as they were. Example: Param1 14
                // and Param2 3 need at least 14 bars.
                if (data.HLOC.Count < Math.Max(IndInfo.Param1, IndInfo.Param2))
                {
                    return;
                }

                //Use Factory method to process IIndicator
                IConnect gp = ConnectFactory.Create(IndInfo);
                arr_pinfo_ = gp.Get(data, IndInfo);
            }

            //Only one plot allow each indicator
            chart = CreateWindows(Width, Height, BgColor, isGrid);
            chart.BaseId = BaseId;
            // ApplyAxisProperties later compares this name with indicator type names, so
            // non-custom charts rely on the type name being stored here.
            chart.Name = indicator.Type == IndicatorType.itCustom ? indicator.DisplayName : indicator.Type.ToString();
            chart.IndicatorId = indicator.Id;
            // Dimension is the number of series fetched, not the number of bars.
            chart.ChartDataDimension = arr_pinfo_.Length;
            chart.AbscissaData = data.Count;

            // Only price and volume charts get raw bars, taken from the first series and stored
            // under BaseId. Without a BaseId a message box is shown and no bars are stored.
            if (IndInfo.Type == IndicatorType.itPrice || IndInfo.Type==IndicatorType.itVolume)
            {
                if (!string.IsNullOrEmpty(BaseId))
                {
                    chart[BaseId] = arr_pinfo_[0].HLOC;
                }
                else
                {
                    MessageBox.Show(string.Format("Empty BaseId assigned HLOC list in chart (IndicatorType: {0})", chart.Name));
                }
            }

            chart.Padding = 0;
        }

        protected Color BgColor
        {
            get
            {
                return bgcolor_;
            }
        }

        /// <summary>
        /// Fills arr_pinfo_ exactly as the protected overloads do but creates no window, so chart
        /// is left untouched. The same too-few-bars check returns early.
        /// </summary>
        public void Initialize(ChartData data, IndicatorInfo indicator)
        {
            IndInfo = indicator;

            //HLOC data are  here

            if (IndInfo.Type == IndicatorType.itPrice)
            {
                Priceconnect pr = new Priceconnect();
                pr.ChartType = ct_;
                arr_pinfo_ = pr.Get(data, IndInfo);
            }
            else
            {
                if (data.HLOC.Count < Math.Max(IndInfo.Param1, IndInfo.Param2))
                {
                    return;
                }

                //Use Factory method to process IIndicator
                IConnect gp = ConnectFactory.Create(IndInfo);
                arr_pinfo_ = gp.Get(data, IndInfo);
            }
        }

        /// <summary>
        /// Appends each overlay's series to arr_pinfo_ in list order. An overlay with fewer bars
        /// than its longer period is skipped without notice, which shifts the ChartData indices of
        /// every overlay after it.
        /// </summary>
        public void GetOverlayData( List<IndicatorInfo> overlays, ChartData data, ChartType ct)
        {
            foreach (IndicatorInfo overlay in overlays)
            {
                if (data.HLOC.Count<Math.Max(overlay.Param1,overlay.Param2))
                {
                    continue;
                }

                arr_pinfo_ = appendChartData_(arr_pinfo_, overlay, data, ct);
            }
        }

        /// <summary>
        /// Builds trend plots for each overlay that is flagged isOverlay and is not a price
        /// indicator. Unlike the other checks, this one needs strictly more points than the longer
        /// period: Param1 20 needs at least 21. Each overlay that is too short adds its display
        /// name followed by ';' to Error_msg instead.
        /// </summary>
        public IPlot[] GetOverlays(List<IndicatorInfo> overlays, ChartData data, ref string Error_msg)
        {

            int dataamount = data.Count.Count;

            IPlot[] outplot = new IPlot[0];

            for (int ind = 0; ind < overlays.Count; ind++)
            {
                IndicatorInfo ovl = overlays[ind];

                if (ovl.Type != IndicatorType.itPrice && ovl.isOverlay)
                {
                    if (dataamount > Math.Max(ovl.Param1, ovl.Param2))
                    {
                        ITrend tr = new TrendFactory();
                        IPlot[] ips = tr.Create(data, ovl);

                        int index = outplot.Length;

                        // Grows the result by the new plots and copies them after those already
                        // collected, keeping overlay order.
                        System.Array.Resize(ref outplot, ips.Length + outplot.Length);

                        for (int i = 0; i < ips.Length; i++)
                        {
                            outplot[i+index] = ips[i];
                        }
                    }
                    else
                    {
                        Error_msg = Error_msg + ovl.DisplayName + ";";
                    }
                }
            }

            return outplot;
        }

        /// <summary>
        /// Adds every plot returned by GetOverlays to the given window and returns that same
        /// window. An empty overlay list returns it at once, without touching Error_msg.
        /// </summary>
        public FiChart2D AddOverlays(FiChart2D chart, List<IndicatorInfo> overlays, ChartData data, ref string Error_msg)
        {
            if (overlays.Count == 0)
            {
                return chart;
            }

            IPlot[] plots = GetOverlays(overlays, data, ref Error_msg);

            for (int i = 0; i < plots.Length; i++)
            {
                chart.Add(plots[i], 5);
            }

            return chart;
        }
        
        /// <summary>
        /// Builds a line plot for series LineNo of ChartData. Both the line and its label use
        /// ColorIfBlack on an opaque black background and AlternateColor on any other background.
        /// If LineNo is past the end of ChartData, the line gets no name, label or data.
        /// </summary>
        protected FiLinePlot CreateLine(int LineNo, IndicatorInfo indicator, Color BgColor, Color ColorIfBlack, Color AlternateColor)
        {
            FiLinePlot line = new FiLinePlot();
            line.ID = indicator.UniqueId;
            line.DrawZeroValue = false;
            line.Pen.Width = 1.1f;

            bool isblack = isBlack_(BgColor);

            if (isblack)
            {
                line.Color = ColorIfBlack;
            }
            else
            {
                line.Color = AlternateColor;
            }

            if (isblack)
            {
                line.LabelColor = ColorIfBlack;
            }
            else
            {
                line.LabelColor = AlternateColor;
            }

            if (this.ChartData.Length > LineNo)
            {
                line.Name = this.ChartData[LineNo].Name;
                line.Label = this.ChartData[LineNo].Label;
                line.OrdinateData = this.ChartData[LineNo].OrdinateData;
            }

            return line;
        }

        /// <summary>
        /// True only for fully opaque pure black. The default transparent background has alpha 0,
        /// so it counts as not black.
        /// </summary>
        private bool isBlack_(Color c)
        {
            if (c.A == 255 && c.R == 0 && c.G == 0 && c.B == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Styles the window created by the protected Initialize, so it must run after that call.
        /// </summary>
        protected virtual void Finalize(Color BgColor)
        {
            Legend l = new Legend();
            l.NumberItemsHorizontally = 2;
            l.AttachTo(GARDETOR.Chart.Windows.FiChart2D.XAxisPosition.Top, GARDETOR.Chart.Windows.FiChart2D.YAxisPosition.Right);
            l.HorizontalEdgePlacement = Legend.Placement.Inside;
            l.VerticalEdgePlacement = Legend.Placement.Far;
            l.XOffset = 2;
            l.YOffset = 18;
            l.BackgroundColor = Color.LightYellow;
            l.Font = new Font("Arial", 8, FontStyle.Regular);
            l.BorderStyle = LegendBase.BorderType.None;

            chart.Legend = l;
            chart.LegendZOrder = 1;
            chart.AutoScaleTitle = false;

            chart.TitleFont = new Font("Arial", 9);

            chart.XAxis1.AutoScaleTicks = false;
            chart.XAxis1.MinPhysicalLargeTickStep = 60;
            
            // Shortens the system short-date pattern for the tick labels, so dd/MM/yyyy becomes
            // d/M/yy.
            string df = EnvironInfo.ShortDateFormat;
            df = df.Replace("yyyy", "yy").Replace("MM", "M").Replace("dd", "d");
                
            chart.XAxis1.NumberFormat = df;

            ApplyAxisProperties(chart, BgColor);                
        }

        /// <summary>
        /// Adds a thin dotted horizontal line at OrdinateValue and keeps it out of the legend.
        /// </summary>
        protected virtual void AddHorizLine(double OrdinateValue, Color color)
        {
            Pen p1 = new Pen(color, 0.2f);
            p1.DashStyle = DashStyle.Dot;
            HorizontalLine l1 = new HorizontalLine(OrdinateValue, p1);
            l1.Name = "line$dummy" + DateTime.Now.Second.ToString();
            l1.LengthScale = 0.98f;
            l1.ShowInLegend = false;
            
            chart.Add(l1, 0);

        }

        /// <summary>
        /// Charts named after the itSTO, itRSI and itWpR types get both Y axes fixed to 0–100,
        /// while other charts keep their axes. After that, YAxis1 is hidden, YAxis2 shows the tick
        /// text, and the plot background takes BgColor.
        /// </summary>
        public void ApplyAxisProperties(FiChart2D chart ,Color BgColor)
        {
            if (chart.Name == IndicatorType.itSTO.ToString() || chart.Name == IndicatorType.itRSI.ToString()
                || chart.Name == IndicatorType.itWpR.ToString())
            {
                chart.YAxis1 = new LinearAxis(0, 100);
                chart.YAxis2 = new LinearAxis(0, 100);
            }
            
            chart.AutoScaleAutoGeneratedAxes = false;
            
            chart.YAxis1.Label = " ";
            chart.YAxis1.LabelFont = new Font("Arial", 8);
            chart.YAxis1.LabelOffsetAbsolute = true;
            chart.YAxis1.LabelOffset = 40;
            chart.YAxis1.AutoScaleText = false;
            chart.YAxis1.HideTickText=true;
            chart.YAxis1.Hidden = true;
            
            chart.YAxis2.Label = " \n";
            chart.YAxis2.LabelFont = new Font("Arial", 8);
            chart.YAxis2.LabelOffsetAbsolute = true;
            chart.YAxis2.LabelOffset = 50;
            chart.YAxis2.AutoScaleText = false;
            chart.YAxis2.HideTickText = false;
            chart.YAxis2.TickTextNextToAxis = false;
            
            chart.PlotBgColor = BgColor;
           
        }

        /// <summary>
        /// Returns valuelist itself unless isZoom is set and Dateend is found in datelist. In that
        /// case it returns a new list of the values at and before Dateend's position, at most
        /// Day_range of them. valuelist and datelist are read with the same index.
        /// </summary>
        public virtual List<double> Filter(List<double> valuelist, List<DateTime> datelist, DateTime Dateend, int Day_range, bool isZoom)
        {
            //General Function process Indicator that yield 2D result;
            List<double> RealData = valuelist;

            // After the decrement, rd is the number of earlier points taken besides Dateend's own,
            // capped at valuelist.Count - 1. Example: Day_range 20 with 100 values gives rd 19, a
            // window of 20 values ending at Dateend. With 10 values, rd is 9.
            Day_range--;

            int rd;

            if ((valuelist.Count - 1) >= Day_range)
            {
                rd = Day_range;
            }
            else
            {
                rd = valuelist.Count - 1;
            }

            if (isZoom)
            {
                List<double> windowValues = new List<double>();

                bool found = false;
                // Only the first date equal to Dateend is used.
                for (int i = 0; i < datelist.Count; i++)
                {
                    DateTime dt = datelist[i];

                    if (dt == Dateend)
                    {
                        // If Dateend falls fewer than rd positions from the start, y starts at the
                        // first index instead.
                        for (int y = Math.Max(0, i - rd); y <= i; y++)
                        {
                            windowValues.Add(valuelist[y]);
                        }

                        found = true;
                        break;
                    }

                }

                // When Dateend is not in datelist, the full list is returned even though zoom was
                // requested.
                if (found)
                {
                    RealData = windowValues;
                }
            }

            return RealData;
        }
    }
}
