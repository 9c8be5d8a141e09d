/*
 * Hosts a stack of chart panes for one counter (ticker) inside a WinForms user control that is
 * exposed to COM. Chart() drives the flow: it pulls the bars for the profile's period from the
 * cache and runs the TA model on them. It then fills the title strip, sizes the panes and either
 * rebuilds every FiChart2D pane or refills the existing ones in place. Finally it resets or
 * restores the horizontal window. One pane is built for the price and one for each non-overlay
 * indicator, and overlays are drawn inside their parent pane. Position, WindowRange and the zoom
 * methods put the same X-axis window on every pane, using the shared worldpos_, windowrange_ and
 * lastscale_ state. Mouse handlers let the user drag panes into a new order, which re-sorts the
 * profile's indicator list, and Save/Open persist the profile and drawn shapes as XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel; 
using System.Drawing.Printing;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; 
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Model.Financial;
using GARDETOR.UI.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.Common;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// ClassInterfaceType.None gives COM clients no generated class interface, so they reach the
    /// control only through the interfaces it implements, such as IChartWin, and receive events
    /// through the ChartWinEvents source interface.
    /// </summary>
    [Guid("017FA454-F7C4-4643-B62F-1C7D8D362DE9"),
    ClassInterface(ClassInterfaceType.None),
    ProgId("GARDETOR.Financial.Component.ChartWin"),
    ComSourceInterfaces(typeof(ChartWinEvents))]
    public class ChartWin : UserControl, IChartWin
    {
        #region Constant & Enumerations

        private const int CHART_RIGHT_GAP = 5;
        /// <summary>
        /// Used by createChart_ as the width of the visible X window, in bar units, the first time
        /// a price pane is built, while worldpos_.Length and windowrange_ are still 0.
        /// </summary>
        private const int CHART_MAX_WIDTH = 270;     //default to 270 for performance issues

        /// <summary>
        /// Threshold for isModified: a series with fewer bars than this always causes a full
        /// rebuild of the panes instead of reuse.
        /// </summary>
        private const int MAXCOUNT_ = 220; //after 220 its much faster to generate new  
        /// <summary>
        /// Top of the Position scale, where 50 means the right end of the data. scaleXAxis_ maps a
        /// position p to the bar p * DataWorldMax / 50, pins the window to the left edge at 5 or
        /// below and to the right edge at 41 or above.
        /// </summary>
        private const int _SCROLLBAR_MAX_ = 50;

        /// <summary>
        /// Result of isReuseChart_. isFound means an existing pane was moved and refilled.
        /// isNotFound means no pane matched, so createChart_ builds one. isDrop means a pane
        /// matched but its data dimension changed, so it was removed and must be rebuilt at the
        /// same index.
        /// </summary>
        private enum IndIndexState : byte
        {
            isFound = 0,
            isNotFound = 1,
            isDrop = 2
        }

        /// <summary>
        /// Filter passed to getIndicatorList_. idAll keeps every entry, idOverlay keeps overlays
        /// only, and idIndicator keeps the entries that get their own pane. The price entry is
        /// included for every filter except idOverlay.
        /// </summary>
        private enum IndicatorDisplay : byte
        {
            idAll = 0,
            idOverlay = 1,
            idIndicator = 2
        }

        #endregion

        #region Properties

        #region Data
        /// <summary>
        /// Static, so every ChartWin instance shares it, and each call to initialize_ overwrites it
        /// with the session passed last.
        /// </summary>
        private static GARDETOR.Data.Metabase.UserSession us = null;
        /// <summary>
        /// Profile string that was last charted; isModified compares profile_.Profile against it to
        /// decide whether the panes must be rebuilt.
        /// </summary>
        private string lastprofile_ = ProfileInfo.DefaultProfile;
        /// <summary>
        /// Collects the display names of indicators with too few bars, each followed by ';'.
        /// createChart_ appends to it and Chart turns it into one message box.
        /// </summary>
        private string errormsg_ = string.Empty;
        /// <summary>
        /// Counter text set by createTitle_ and handed to CounterPointInfo subscribers on every
        /// mouse move.
        /// </summary>
        private string CounterDesc = string.Empty;
        private string YrHighLow = string.Empty;
        /// <summary>
        /// Set in Chart to the cache's Max_day_load minus one, then passed to createChart_.
        /// </summary>
        private int day_range_ = 0;
        /// <summary>
        /// Current ChartPanel width. OnResize updates it, and the pane factories receive it as the
        /// width of a new pane.
        /// </summary>
        private int	width_ = 0;

        //chart
        private List<FiChart2D> chartPool_ = new List<FiChart2D>();
        /// <summary>
        /// Holds the indicator list, period and chart type. The reference given to the constructor
        /// or the ProfileInfo setter is kept, so Add, Remove, Sort and IndicatorList changes made
        /// here act on the caller's object.
        /// </summary>
        private ProfileInfo profile_ = null;
        /// <summary>
        /// Bars and TA model of the current counter. Every pane gets delegates to its GetDate and
        /// GetDateList, so it has to live as long as the panes; it is disposed in Dispose.
        /// </summary>
        private ChartData chartdata_ = new ChartData();
        /// <summary>
        /// Supplies the default pane heights, background colour, grid and fixed-label flags; Reload
        /// re-reads it before applying them.
        /// </summary>
        private LocalConfig config = new LocalConfig();

        private double worldmin_ = 0;
        private double worldmax_ = 0;
        /// <summary>
        /// Starts at the right end of the scale, so a fresh chart shows the latest bars.
        /// </summary>
        private int position_ = _SCROLLBAR_MAX_;
        /// <summary>
        /// X window of the price pane after the latest scaleXAxis_. When Chart is called with
        /// isResetPos false, ApplyLastScale puts this window back, so editing an indicator keeps
        /// the view where it was.
        /// </summary>
        private ChartMinMax lastscale_ = new ChartMinMax();

        /// <summary>
        /// Set by createChart_ from isModified. While it is true, Chart re-docks the control after
        /// drawing and then clears it.
        /// </summary>
        private bool modified_ = false;
        private bool lastmodified_ = false;
        /// <summary>
        /// Set by the ProfileInfo setter when a different profile string arrives; isModified clears
        /// it when it triggers a rebuild.
        /// </summary>
        private bool profilechanged_ = false;

        /// <summary>
        /// -1 means the height has not been read yet; the HeightPrice getter loads it from config
        /// on first use.
        /// </summary>
        private int	heightprice_  = -1;
        private int heightindicator_ = -1;

        /// <summary>
        /// Print sets this on page 0 to the index of the last printable pane. The title line is
        /// printed while this equals that index, and only panes with a lower index are printed.
        /// </summary>
        private int	lastPrintIndex_ = -1;

        /// <summary>
        /// DataWorldMax is the bar count of the price pane, Ldate its first visible date, and
        /// Length the window width last set by a zoom.
        /// </summary>
        private WorldPos worldpos_ = new WorldPos();

        /// <summary>
        /// Pixel height actually applied to the price pane. It starts from config and is
        /// recalculated by compressview_. indicatorheight_ below does the same for each indicator
        /// pane.
        /// </summary>
        private int height_ = -1; 	//height for each particular chart
        private int indicatorheight_ = -1; 

        private PluginManager pmanager_ = null;
        
        /// <summary>
        /// Turns the unique-id strings of the profile into IndicatorInfo records. Every list
        /// builder here depends on it, so it must be created in initialize_ before any Chart call.
        /// </summary>
        private IndicatorEx indicatorEx_ = null;

        /// <summary>
        /// When true, compressview_ squeezes all panes into the panel height and turns off
        /// scrolling; when false, panes keep their configured heights and the panel scrolls.
        /// </summary>
        private bool iscompress_ = true;

        private string data_;
        private ICache cache_;
        private int userid_;
        private string title_;
        private CounterInfo counterinfo_;
        /// <summary>
        /// The pane for the price series, set each time createChart_ builds one. Compare and the
        /// compare branch of isReuseChart_ work on it.
        /// </summary>
        private FiChart2D pricechart_;

        //Events
        private CounterPointInfoDelegate counterPointInfo_;
        /// <summary>
        /// Backing delegates for the four public events. Each is invoked only after a null check,
        /// so an event with no subscriber is skipped.
        /// </summary>
        private OnChartLoadedDelegate onChartLoaded_;
        private ChartDoubleClickDelegate chartDoubleClick_;
        private ChartFundInfoClickDelegate chartFundInfoClick_;

        private bool isWindowAssigned_ = false;
        /// <summary>
        /// Width of the visible X window in bar units; 0 means not set yet. A zoom changes it
        /// through saveAllWorldPos_, and scaleXAxis_ reads it on every scroll.
        /// </summary>
        private double windowrange_ = 0;

        private PlotMode plotmode_;
        /// <summary>
        /// These three are reset in Chart and then filled by the OnChartLoaded handler through ref
        /// arguments; FundButton is shown from isfundinfo_.
        /// </summary>
        private bool issupportedexch_ = false;
        private bool isfundinfo_ = false;
        private CounterFundInfo cfundinfo_ = null;

        /// <summary>
        /// Pane and shape from the latest ShapeSelected event, kept so DeleteShape can remove that
        /// shape later.
        /// </summary>
        private FiChart2D chartselected_ = null;
        private IShape shapeselected_ = null;
        /// <summary>
        /// Pane under the mouse at MouseDown. During a drag it is the pane being moved, and MouseUp
        /// sets it back to null.
        /// </summary>
        private FiChart2D selected_ = null;

        /// <summary>
        /// isdrag_ is true only between a left press in pmDragIndicator mode and the release.
        /// mdown_point_ holds the press in screen coordinates, so MouseMove can tell whether the
        /// drag goes up or down.
        /// </summary>
        private bool isdrag_ = false; 
        private Point mdown_point_ = new Point(-1, -1);
        //marker
        private PictureBox picturebox_ = null;
        #endregion

        #region Design
        /// <summary>
        /// Designer-created controls. BasePanel holds TopPanel, the title strip docked at the top,
        /// and ChartPanel, which fills the rest and holds only the chart panes plus the drag
        /// marker.
        /// </summary>
        private System.Windows.Forms.ContextMenu PopupMenu;
        private System.Windows.Forms.MenuItem DailyMenuItem;
        private System.Windows.Forms.MenuItem WeeklyMenuItem;
        private System.Windows.Forms.MenuItem MonthlyMenuItem;
        private System.Windows.Forms.MenuItem ProfileNoteMenuItem;
        private System.Windows.Forms.MenuItem Sep1MenuItem;
        private System.Windows.Forms.MenuItem Sep2MenuItem;
        private System.Windows.Forms.Panel BasePanel;
        private System.Windows.Forms.Panel TopPanel;
        private System.Windows.Forms.Panel InnerTopPanel;
        private System.Windows.Forms.Label YrHighLowLabel;
        private System.Windows.Forms.Panel ChartPanel;
        private System.Windows.Forms.Panel InnerBottomPanel;
        private System.Windows.Forms.LinkLabel Cntr_priurlLinkLabel;
        private System.Windows.Forms.Label TodayHighLowLabel;
        private Button FundButton;
        #endregion

        /// <summary>
        /// Copied to existing panes only by ApplyChanges and passed to the factories when panes are
        /// built, so setting isGrid alone does not repaint the current panes.
        /// </summary>
        private bool isgrid_ = false; //plot point line like excel
        /// <summary>
        /// Pushed into cache_.isLogarithm at the start of each Chart call, so a change takes effect
        /// on the next redraw.
        /// </summary>
        private bool islogarithm_ = false;
        private bool isdrawfixedlabel_ = false;

        /// <summary>
        /// MethodImplOptions.Synchronized makes each add and remove accessor lock on this instance,
        /// so subscriptions from different threads do not overwrite each other's combined delegate.
        /// </summary>
        [Category("Event")]
        public event CounterPointInfoDelegate CounterPointInfo
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                counterPointInfo_ += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                counterPointInfo_ -= value;
            }
        }

        [Category("Event")]
        public event OnChartLoadedDelegate OnChartLoaded
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                onChartLoaded_ += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                onChartLoaded_ -= value;
            }
        }

        [Category("Event")]  
        public event ChartDoubleClickDelegate ChartDoubleClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                chartDoubleClick_ += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                chartDoubleClick_ -= value;
            }
        }

        [Category("Event")]
        public event ChartFundInfoClickDelegate ChartFundInfoClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                chartFundInfoClick_ += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                chartFundInfoClick_ -= value;
            }
        }
        #region Property

        #region Scrollable & Scalable
        /// <summary>
        /// Setting Position stores the value and re-applies the X window to every pane through
        /// scaleXAxis_(0), which moves the window without changing its width.
        /// </summary>
        public int Position
        {
            get
            {
                return position_;
            }
            set
            {
                Panel panel = ChartPanel;
                // SuspendLayout calls nest, and scaleXAxis_ suspends the same panel again; layout
                // resumes only after both matching ResumeLayout calls.
                panel.SuspendLayout();
                try
                {
                    position_ = value;
                    scaleXAxis_(0);
                }
                finally
                {
                    panel.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Runs over every pane in ChartPanel. It optionally zooms the first pane, which changes
        /// windowrange_, and then places each pane's X window from position_ and windowrange_. The
        /// first pane's start date and the price pane's final window are remembered for later use.
        /// </summary>
        private void scaleXAxis_(int ZoomPercent)
        {//0 = no inc or dec (positive) = decrease from from right (negative) = increase from left
            Panel panel = this.ChartPanel;
            panel.SuspendLayout();
            try
            {
                ChartBase chartbase = new ChartBase();
                for (int i = 0; i < panel.Controls.Count; i++)
                {
                    Control control = panel.Controls[i];
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = control as FiChart2D;
                        // For the first pane zoomby_ changes windowrange_ through
                        // saveAllWorldPos_. For other panes it writes WorldMin = 0, which the
                        // position branch below overwrites at once.
                        if (ZoomPercent != 0)
                        {
                            this.zoomby_(chart, i, ZoomPercent);
                        }
                        
                        // Worked example with DataWorldMax 500 and windowrange_ 270. Position 3
                        // gives the window -5..265. Position 45 gives 230..505. The 5-bar margin
                        // keeps the first or last bar away from the pane edge.
                        if (position_ <= 5)
                        {
                            chart.XAxis1.WorldMin = -5;
                            chart.XAxis1.WorldMax = -5 + windowrange_;
                        }
                        else if (position_ >= 41)
                        {
                            chart.XAxis1.WorldMin = worldpos_.DataWorldMax - windowrange_;
                            chart.XAxis1.WorldMax = worldpos_.DataWorldMax + 5;
                        }
                        else
                        {
                            // Worked example with position 30, DataWorldMax 500 and windowrange_
                            // 270: width = 30 * 500 / 50 = 300, so the window is 30..305.
                            double width = (position_ * worldpos_.DataWorldMax) / _SCROLLBAR_MAX_;
                            chart.XAxis1.WorldMin = width - windowrange_;
                            chart.XAxis1.WorldMax = width + 5;
                        }
                        // Only the first pane in control order supplies the left date kept in
                        // worldpos_.
                        if (i == 0)
                        {
                            this.worldpos_.Ldate = chart.MinXdate;
                        }
                        // Hidden panes keep their new X window, but their Y axis is not re-fitted,
                        // which saves work for panes that are not shown.
                        if (control.Visible)
                        {
                            if (chart.isAutoScaleYAxis)
                            {
                                chart.AutoScaleYAxis();
                                chartbase.ApplyAxisProperties(chart, this.BackColor);
                            }
                            // Only the price pane's window is kept in lastscale_, and
                            // ApplyLastScale later copies it onto every pane.
                            if (chart.IndicatorId == (byte)IndicatorType.itPrice)
                            {
                                this.lastscale_.Min = chart.XAxis1.WorldMin;
                                this.lastscale_.Max = chart.XAxis1.WorldMax;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors show a message box instead of propagating. The finally block still
                // resumes layout and repaints, so a failing pane does not leave the panel
                // suspended.
                this.verbose_("Scale issue(1)",ex.Message,MessageBoxIcon.Stop);
            }
            finally
            {
                panel.Invalidate(true);
                panel.ResumeLayout();
            }
        }

        /// <summary>
        /// Copies the saved price-pane window onto every pane and re-fits the Y axis of visible
        /// auto-scaled panes. Chart uses it instead of ZoomReset when isResetPos is false.
        /// </summary>
        private void ApplyLastScale()
        {
            Panel panel = this.ChartPanel;
            panel.SuspendLayout();
            try
            {
                ChartBase chartbase = new ChartBase();
                foreach (Control control in panel.Controls)
                {
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = control as FiChart2D;
                        chart.XAxis1.WorldMin = lastscale_.Min;
                        chart.XAxis1.WorldMax = lastscale_.Max;
                        if ((control.Visible) && (chart.isAutoScaleYAxis))
                        {
                            chart.AutoScaleYAxis();
                            chartbase.ApplyAxisProperties(chart, this.BackColor);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.verbose_("Scale issue(2)", ex.Message, MessageBoxIcon.Stop);
            }
            finally
            {
                panel.Invalidate(true);
                panel.ResumeLayout();
            }
        }

        /// <summary>
        /// Moves the left edge of the first pane by a percentage of its current width and keeps the
        /// right edge. Example: a window 230..505 has width 275. +10 moves WorldMin by 27.5 to
        /// 257.5. -10 moves it to 202.5. A shift that would reach WorldMax, such as +100, is
        /// refused with a message.
        /// </summary>
        private void zoomby_(FiChart2D chart, int i, int percent)
        {
            double width = 0;
            if (i == 0 && chart.XAxis1 != null)
            {
                width = ((chart.XAxis1.WorldMax - chart.XAxis1.WorldMin) * percent) / 100;
                width = chart.XAxis1.WorldMin + width;

                if (width < chart.XAxis1.WorldMax)
                {
                    chart.XAxis1.WorldMin = width;
                    // Records the new width in worldpos_ and windowrange_, so the following
                    // position step in scaleXAxis_ keeps the zoomed width.
                    this.saveAllWorldPos_(chart);
                }
                else
                {
                    this.verbose_("Can not zoom in further.", MessageBoxIcon.Stop);
                }

                if (isWindowAssigned_ == false)
                {
                    isWindowAssigned_ = true;
                }
            }
            else
            {
                // Writes 0 because width is only computed for the first pane; scaleXAxis_ replaces
                // this value right after the call.
                chart.XAxis1.WorldMin = width;
            }
        }

        /// <summary>
        /// Chart window range (e.g. 90 = 90 days and etc.)
        /// </summary>
        public double WindowRange
        {
            get
            {
                return windowrange_;
            }

            // A value of 0 means "show everything": the bar count of the first pane is used
            // instead. Assigning Position afterwards re-applies the window to every pane at once.
            set
            {
                Panel panel = this.ChartPanel;

                double datamin = 0;
                for (int i = 0; i < panel.Controls.Count; i++)
                {
                    Control control = panel.Controls[i];
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = control as FiChart2D;
                        // Only the first FiChart2D in control order is read. With no panes datamin
                        // stays 0, so a zero value leaves windowrange_ at 0.
                        datamin = chart.AbscissaData.Count;
                        break;
                    }
                }
                this.windowrange_ = (value == 0) ? datamin : value;
                this.Position = position_;
            }
        }

        #endregion Scrollable & Scalable

        #region Chart Dimensions
        /// <summary>
        /// Loaded from config on first read. Setting it does not re-layout; compressview_ reads it
        /// on the next Refresh or Chart.
        /// </summary>
        public int HeightPrice
        {
            get 
            {
                if (heightprice_ == -1)
                {
                    heightprice_ = config.chart.PrcHeight;
                }
                return heightprice_;
            }
            set
            {
                heightprice_ = value;
            }
        }

        public int HeightIndicator
        {
                get
                {
                      if (heightindicator_ == -1)
                      {
                        heightindicator_ = config.chart.IndHeight;
                      }
                      return heightindicator_;
                }
                set 
                {
                    heightindicator_ = value;
                }
        }

        //precalculated dim
        public int TopMargin
        {
            // These four fixed margins place the printed header, title and panes; Print also uses
            // BottomMargin to decide when a page is full.
            get
            {
                return 35; 
            }
        }

        public int LeftMargin
        {
            get
            {
                return 35;
            }
        }

        public int BottomMargin
        {
            get
            {
                return 35;
            }
        }

        public int RightMargin
        {
            get
            {
                return 35;
            }
        }
        #endregion Chart Dimensions

        #region Chart Display mode
        [Description("Draw mode support")]
        [Category("Property")]
        public PlotMode PlotMode
        {
            get
            {
                return plotmode_;
            }
            // Pushes the mode to every pane and picks a matching cursor. pmDragIndicator is also
            // the mode that IndicatorDrag_MouseDown checks before it starts reordering panes.
            set
            {
                Panel panel = this.ChartPanel;

                plotmode_ = value;
                
                for (int i = 0; i < panel.Controls.Count; i++)
                {
                    Control control = panel.Controls[i];
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = (FiChart2D)control;
                        chart.PlotMode = plotmode_;
                        if (plotmode_ == PlotMode.pmTrendline || plotmode_ == PlotMode.pmConsHorizLine || plotmode_ == PlotMode.pmFibonacciRet || plotmode_ == PlotMode.pmFibonacciExt)
                        {
                            chart.ActiveCursor = Cursors.Cross;
                        }
                        else if (plotmode_ == PlotMode.pmCrosshair)
                        {
                            chart.ActiveCursor = Cursors.HSplit;
                        }
                        else if (plotmode_ == PlotMode.pmDragIndicator)
                        {
                            chart.ActiveCursor = Cursors.Hand;
                        }
                        else
                        {
                            chart.ActiveCursor = Cursors.Default;
                        }
                    }
                }
            }
        }
        #endregion Chart Display mode
        #endregion Property

        #region Backup & Retrieve
        /// <summary>
        /// Serialises the counter, scroll position, a copy of the profile and every drawn shape to
        /// XML, and with isWithData also the cached daily bars. Any exception is swallowed and
        /// reported as false.
        /// </summary>
        public bool Save(string Filename, bool isWithData)
        {
            bool retval = false;
            try
            {
                XmlChartInfo info = new XmlChartInfo(this.CounterInfo.Counter, cache_.ExchFolderShortName);
                info.Header.Position = this.Position;
                ProfileInfo profile = new ProfileInfo(this.ProfileInfo);
                // The copy has its Profile string cleared before it is stored, and the live
                // profile_ is left untouched.
                profile.Profile = string.Empty; //remove user inputs
                info.Header.ProfileInfo = profile;

                info.DrawItems = this.DrawItems;

                if (isWithData == true)
                {
                    // The daily series is always stored, whatever period the profile is showing.
                    info.HLOC = cache_.GetData(this.CounterInfo.Counter, DataPeriod.dpDaily);
                }

                info.ToXmlValue();
                // A comment line is written ahead of the XML payload; Open hands the whole file
                // content to ConfigHandler.isValid and XmlChartInfo.
                FileEx.Write(Filename, string.Format("<!-- Do not manipulate content herein, otherwise NFR may not open the intended file successfully. -->\n{0}", info.Value));
                retval = true;
            }
            catch (Exception)
            {
            }
            return retval;
        }

        /// <summary>
        /// Returns false only when the file does not exist; any other failure is rethrown as
        /// UserException. The order matters: counter and cache folder first, then profile and bars,
        /// then the panes, and only then the shapes and position, because shapes attach to panes by
        /// name.
        /// </summary>
        public bool Open(string Filename, bool isWithData, bool isReadOnly)
        {
            bool retval = true;
            if (File.Exists(Filename) == false)
            {
                return false;
            }
            try
            {
                string content = FileEx.Read(Filename);
                if (ConfigHandler.isValid(content)==false) { throw new UserException("Invalid data format.");  }
                XmlChartInfo info = new XmlChartInfo(content);

                // Assigning CounterInfo also sets cache_.FolderId, so the data requests that
                // follow go to the stored ticker's folder.
                this.CounterInfo = new CounterInfo(cache_.FolderId, info.Header.Ticker);
                this.ProfileInfo = info.Header.ProfileInfo;
                this.ProfileInfo.Profile = string.Empty;
                if (isWithData == true && info.HLOC.Count > 0)
                {
                    // The stored bars are handed to the cache before charting; with isWithData
                    // false or no stored bars the cache's own data is used.
                    cache_.AssignData(info.Header.Ticker, DataPeriod.dpMonthly, info.HLOC);
                }
                this.Chart(this.CounterInfo, false, true);
                this.Invalidate(true);
                // Lets queued layout and paint messages run, so the new panes are fully set up
                // before the shapes are added to them.
                Application.DoEvents();
                this.DrawItems = info.DrawItems;
                this.Position = info.Header.Position;
            }
            catch (UserException)
            {
                retval = false;
                throw;
            }
            catch (Exception ex)
            {
                retval = false;
                // Any failure other than UserException is wrapped in a UserException carrying the
                // full exception text, so callers need to catch only that type.
                throw new UserException(ex.ToString());
            }
            return retval;
        }

        /// <summary>
        /// The getter collects the shapes of all panes and stamps each with its pane's Name. The
        /// setter recreates each shape only on the pane whose name matches case-insensitively, so
        /// shapes for panes that no longer exist are dropped.
        /// </summary>
        private List<DrawItemInfo> DrawItems
        {
            get
            {
                Panel panel = ChartPanel;
                List<DrawItemInfo> list = new List<DrawItemInfo>();
                foreach (Control control in panel.Controls)
                {
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = control as FiChart2D;
                        foreach (DrawItemInfo d in chart.DrawItems)
                        {
                            d.ParentName = chart.Name;
                            list.Add(d);
                        }
                    }
                }
                return list;
            }
            set
            {
                Panel panel = ChartPanel;

                foreach (Control control in panel.Controls)
                {
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = control as FiChart2D;
                        foreach (DrawItemInfo d in value)
                        {
                            if (d.ParentName.ToLower() == control.Name.ToLower()) //only match
                            {
                                // An instance is created from the stored type name in
                                // DrawItemInfo's assembly only to obtain its Type, which chart.Add
                                // then uses to build the shape.
                                object newcontrol = typeof(DrawItemInfo).Assembly.CreateInstance(d.Type.ToString());
                                chart.Add(newcontrol.GetType(), d.XYvalues, d.EnumId, d.zOrder);
                            }
                        }
                    }
                }
            }
        }
        #endregion Backup & Retrieve

        #region Compare
        /// <summary>
        /// Brings the price pane's compare series in line with the given ticker list: series
        /// missing from the list are removed, and tickers not yet on the pane are loaded and added.
        /// An empty list also clears all compares at once.
        /// </summary>
        public void Compare(List<string> CompareList)
        {
            if (CompareList.Count == 0)
            {
                this.PriceChart.ClearCompare();
            }
            #region .Take action for removed items.
            List<string> compares = this.PriceChart.CompareList;
            foreach (string c in compares)
            {
                if (CompareList.IndexOf(c) == -1)
                {
                    this.PriceChart.RemoveCompare(c);
                }
            }
            #endregion .Take action for removed items.

            #region .Take action for newly added item.
            CounterInfo counterInfo;
            string egalmeza;
            IndicatorInfo IndInfo;
            ChartData cdata;
            IConnect connect;
            List<string> newdata;
            bool isClose = false;

            try
            {
                TAPrice tp = new TAPrice();
                foreach (string ticker in CompareList)
                {
                    counterInfo = new CounterInfo(ticker);
                    // Folder short name of the ticker's folder, passed to AddCompare along with
                    // the data.
                    egalmeza = cache_.GetFolderShortName(counterInfo.FolderId);
                    if (this.PriceChart.HasTicker(ticker) == false)
                    {//add
                        IndInfo = IndicatorProp.Get(IndicatorType.itPrice);
                        // Bars for the compare ticker, aligned to the main series by
                        // getCompareData_ so each value sits on the same X index as the main bars.
                        cdata = getCompareData_(new CounterInfo(ticker), IndInfo); //new count
                        if (cdata.HLOC.Count > 0)
                        {
                            connect = ConnectFactory.Create(IndInfo);
                            newdata = connect.Get(cdata, IndInfo)[0].HLOC;
                            // AddCompare returning false stops the loop, and tickers later in the
                            // list are not added.
                            isClose = tp.AddCompare(this.PriceChart, counterInfo, egalmeza, IndInfo, cdata.Count, newdata, this.getCompareColor_());
                            if (isClose == false)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (UserException uex)
            {
                this.verbose_("Invalid ticker selected.\nState: " + uex.Message, MessageBoxIcon.Information);
            }
            finally
            {
                // Whatever happens, the view jumps to the right end afterwards, so newly added
                // series are shown at their latest values.
                this.Position = _SCROLLBAR_MAX_;
            }
            #endregion .Take action for newly added item.
        }

        private Color getCompareColor_()
        {
            Color[] colors = {Color.LightPink,Color.Azure,Color.BurlyWood,Color.Crimson,Color.Orchid,Color.PaleGreen,Color.GreenYellow,Color.Indigo,Color.Moccasin};
            Random random = new Random();
            return colors[random.Next(0,colors.Length-1)];
        }

        /// <summary>
        /// Loads the ticker's bars for the profile's current period and calls Synchronize against
        /// the main bars, so compare values line up index for index with chartdata_.
        /// </summary>
        private ChartData getCompareData_(CounterInfo info,IndicatorInfo IndInfo)
        {
            List<_HLOCInfo> data = null;
            data = cache_.GetData(info, profile_.Period);
            ChartData d = new ChartData();
            d.HLOC = data;
            d.Model = new TAmodeler();
            d.Synchronize(chartdata_.HLOC);
            return d;
        }

        public List<string> CompareList
        {
            get
            {
                return this.PriceChart.CompareList;
            }
        }
        #endregion Compare 

        #region Control
        /// <summary>
        /// Pushes the control's back colour, grid and fixed-label flags to every existing pane.
        /// Setting isGrid or isDrawFixedLabel only takes effect on current panes after this call.
        /// </summary>
        [Category("Method")]
        [Description("ApplyChanges to chart")]
        public void ApplyChanges()
        {
            Panel panel = this.ChartPanel;
            panel.SuspendLayout();
            try
            {
                panel.BackColor = this.BackColor;
                for (int i = 0; i < panel.Controls.Count; i++)
                {
                    Control control = panel.Controls[i];
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = (FiChart2D)control;
                        chart.PlotBgColor = this.BackColor;
                        chart.isGrid = this.isgrid_;
                        chart.isDrawFixedLabel = this.isdrawfixedlabel_;
                    }
                }
            }
            finally
            {
                panel.ResumeLayout(false);
                panel.Invalidate(true);
            }
        }

        /// <summary>
        /// Dock user control to parent size
        /// </summary>
        [Category("Method")]
        [Description("Dock user control to parent size")]
        public void DockControl()
        {
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Get current IndicatorInfo by IndicatorId (exclude Overlay)
        /// </summary>
        [Category("Method")]
        [Description("Get current IndicatorInfo by IndicatorId (exclude Overlay)")]
        public IndicatorInfo GetIndicator(int IndicatorId)
        {
            // When no non-overlay indicator has this id, the result is a default IndicatorInfo,
            // not null.
            IndicatorInfo info = new IndicatorInfo();

            List<IndicatorInfo> list = this.getIndicatorList_(profile_.IndicatorList, IndicatorDisplay.idIndicator);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Id == IndicatorId)
                {
                    info = new IndicatorInfo(list[i]);
                    break;
                }
            }
            return info;
        }

        /// <summary>
        /// Edit current IndicatorInfo
        /// </summary>
        [Category("Method")]
        [Description("Edit current IndicatorInfo")]
        public bool EditIndicator(IndicatorInfo Indicator)
        {
            // Copies the three parameters into the first entry with the same id, writes the list
            // back to the profile and redraws while keeping the current X window. When no entry
            // matches it returns false and nothing is redrawn.
            bool retval = false;
            List<IndicatorInfo> list = this.getIndicatorList_(profile_.IndicatorList, IndicatorDisplay.idAll);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Id == Indicator.Id)
                {
                    list[i].Param1 = Indicator.Param1;
                    list[i].Param2 = Indicator.Param2;
                    list[i].Param3 = Indicator.Param3;
                    retval = true;
                    break;
                }
            }
            if (retval == true)
            {
                profile_.IndicatorList = indicatorEx_.ToStringList(list);
                this.Chart(this.counterinfo_, false, false);
            }
            return retval;
        }

        /// <summary>
        /// Delete (drop) selected indicator
        /// </summary>
        [Category("Method")]
        [Description("Delete (drop) selected indicator")]
        public void DeleteIndicator(int IndicatorId)
        {
            // Removes the first entry with this id, writes the list back and redraws with the
            // current scale. The redraw happens even when nothing matched.
            List<IndicatorInfo> list = this.getIndicatorList_(profile_.IndicatorList, IndicatorDisplay.idAll);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Id == IndicatorId)
                {
                    list.RemoveAt(i);
                    break;
                }
            }
            profile_.IndicatorList = indicatorEx_.ToStringList(list);
            // Clearing the flag lets createChart_ reuse the existing panes unless isModified finds
            // another reason to rebuild; offsetChartVisibility_ then hides the pane of the removed
            // indicator.
            profile_.isModified = false;
            this.Chart(this.counterinfo_, false, false);
        }

        /// <summary>
        /// Delete selected shape
        /// </summary>
        [Category("Method")]
        [Description("Delete selected shape")]
        public bool DeleteShape()
        {
            // Returns false when no shape has been selected yet; otherwise the selected pane's
            // DeleteShape decides the result.
            if (this.chartselected_ == null) return false;
            if (this.shapeselected_ == null) return false;
            return this.chartselected_.DeleteShape(shapeselected_);
        }

        /// <summary>
        /// Delete all shape(s)
        /// </summary>
        [Category("Method")]
        [Description("Delete all shape(s)")]
        public void DeleteAll()
        {
            Panel panel = this.ChartPanel;
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                Control control = panel.Controls[i];
                if (control is FiChart2D)
                {
                    FiChart2D chart = control as FiChart2D;
                    chart.DeleteAll();
                }
            }
        }

        /// <summary>
        /// Delete last drawn shape
        /// </summary>
        [Category("Method")]
        [Description("Delete last drawn shape")]
        public void UndoLastDraw()
        {
            // chartPool_ holds panes in the order they finished a drawing, one entry per drawing.
            // The latest entry is taken, its last drawing is undone if the pane still has one, and
            // the entry is removed either way.
            if (chartPool_.Count == 0)
            {
                this.verbose_("No trend line available for undo", MessageBoxIcon.Information);
                return;
            }
            int index = chartPool_.Count - 1;
            FiChart2D chart = chartPool_[index];
            if (chart.HasDraw == true)
            {
                chart.UndoLastDraw();
            }
            chartPool_.RemoveAt(index);
        }
        #endregion Control

        #region Print

        /// <summary>
        /// Print Chart Option
        /// </summary>
        [Category("Method")]
        [Description("Print Chart Option")]
        public void Print(ref int chartindex, int Page, PrintPageEventArgs ev, Graphics graphics, bool ToastImages)
        {
            // Prints one page per call. chartindex carries, between pages, the index of the next
            // pane to print. Each page gets the header and footer, then the title line while
            // lastPrintIndex_ is the last pane index, then as many visible panes as fit.
            FiChart2D[] charts = this.Printables;
            if (charts == null)
            {
                return;
            }
            if (Page == 0)
            {
                this.lastPrintIndex_ = charts.Length - 1;
            }
            int topMargin = this.TopMargin;
            printHeaderFooter_(ev, LeftMargin);
            if (this.lastPrintIndex_ == charts.Length - 1)
            {
                SolidBrush blackBrush = new SolidBrush(Color.Black);
                Font f = null;
                string s = string.Empty;

                // Builds the title from the non-empty labels inside TopPanel's sub-panels, joined
                // with two spaces; the font of the last such label is used to draw it.
                for (int i = 0; i < this.TopPanel.Controls.Count; i++)
                {
                    if (TopPanel.Controls[i] is Panel)
                    {
                        for (int j = 0; j < TopPanel.Controls[i].Controls.Count; j++)
                        {
                            Control c = TopPanel.Controls[i].Controls[j];
                            if (c is Label)
                            {
                                Label l = (Label)c;
                                if (string.IsNullOrEmpty(l.Text) == false)
                                {
                                    f = l.Font;
                                    s = StringEx.Add(s, l.Text, "  ");
                                }
                            }
                        }
                    }
                }
                s = StringEx.Add("[", this.counterinfo_.Counter, "] ", s); //title
                
                ev.Graphics.DrawString(s, f, blackBrush, this.LeftMargin, topMargin, new StringFormat());
                // Panes start below the title line: its font height plus 15 pixels.
                topMargin += f.Height + 15;
                blackBrush.Dispose();
            }
            int from = chartindex;
            for (int i = from; i < charts.Length; i++)
            {
                if (i < this.lastPrintIndex_ && charts[i].Visible == true)
                {
                    // When the next pane would start below MarginBounds.Height minus BottomMargin,
                    // the page is marked as continuing and the loop stops, so chartindex still
                    // points at this pane for the next page.
                    if (topMargin > ev.MarginBounds.Height - this.BottomMargin)
                    {                        
                        ev.HasMorePages = true;
                        topMargin = this.TopMargin;
                        break;
                    }
                    ev.HasMorePages = false;
                    Rectangle rect = new Rectangle(LeftMargin, topMargin, charts[i].Width, charts[i].Height);
                    // With ToastImages false, panes are counted and the page layout advances, but
                    // nothing is drawn.
                    if (ToastImages == true)
                    {
                        printToastImages_(charts[i], graphics, rect); 
                    }
                    topMargin += charts[i].Height;
                    chartindex = i + 1;
                }
            }
        }

        /// <summary>
        /// Draws one pane for paper. The background is set to white and white line plots are turned
        /// dark blue so they show on it, then the pane is drawn and the colours are put back. Lines
        /// are turned white again only when the saved background is black.
        /// </summary>
        private void printToastImages_(FiChart2D plot, Graphics g, Rectangle r)
        {
            ((Control)plot).SuspendLayout();
            Color savebg = plot.BackColor;
            plot.PlotBgColor = Color.White;
            for (int i = 0; i < plot.Drawables.Count; i++)
            {
                if (plot.Drawables[i] is FiLinePricePlot)
                {
                    FiLinePricePlot lp = (FiLinePricePlot)plot.Drawables[i];
                    if (lp.Color == Color.White)
                    {
                        lp.Color = Color.DarkBlue;
                        lp.LabelColor = Color.DarkBlue;
                    }
                }
                else if (plot.Drawables[i] is FiLinePlot)
                {
                    FiLinePlot l = (FiLinePlot)plot.Drawables[i];
                    if (l.Color == Color.White)
                    {
                        l.Color = Color.DarkBlue;
                        l.LabelColor = Color.DarkBlue;
                    }
                }
            }
            plot.Draw(g, r);
            plot.PlotBgColor = savebg;
            for (int i = 0; i < plot.Drawables.Count; i++)
            {
                if (plot.Drawables[i] is FiLinePricePlot)
                {
                    FiLinePricePlot lp = (FiLinePricePlot)plot.Drawables[i];
                    if (lp.Color == Color.DarkBlue && savebg.Equals(Color.Black))
                    {
                        lp.Color = Color.White;
                        lp.LabelColor = Color.White;
                    }
                }
                else if (plot.Drawables[i] is FiLinePlot)
                {
                    FiLinePlot l = (FiLinePlot)plot.Drawables[i];
                    if (l.Color == Color.DarkBlue && savebg.Equals(Color.Black))
                    {
                        l.Color = Color.White;
                        l.LabelColor = Color.White;
                    }
                }
            }
            ((Control)plot).ResumeLayout(true);
        }
        #endregion .Print

        #region .Indicator
        /// <summary>
        /// Get current selected IndicatorId
        /// </summary>
        public int SelectedIndicatorId
        {
            // Returns the IndicatorId of the first visible pane that reports Selected, or -1 when
            // none does.
            get
            {
                Panel panel = this.ChartPanel;
                int retval = -1;
                foreach (Control control in panel.Controls)
                {
                    if (control.Visible == false) continue;
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = control as FiChart2D;
                        if (chart.Selected == true)
                        {
                            retval = chart.IndicatorId;
                            break;
                        }
                    }
                }
                return retval;
            }
        }
        #endregion .Indicator

        private void printHeaderFooter_(PrintPageEventArgs ev, int LeftMargin)
        {
            DateTime date = DateTime.Now;
            try
            {
                date = cache_.DateTime;
            }
            catch (Exception x)
            {
                this.verbose_("PrintHeader",x.Message,MessageBoxIcon.Stop);
            }
            SolidBrush blackBrush = new SolidBrush(Color.Black);
            // Print the header 
            Font F = new Font("Arial", 8);
            ev.Graphics.DrawString(LocalConfig.ProductName + " - " + LocalConfig.CompanyUrl, F, blackBrush, this.LeftMargin, 10, new StringFormat());
            // Print the footer from bottom
            F = new Font("Arial", 8);
            ev.Graphics.DrawString(LocalConfig.CompanyCopyright, F, blackBrush, this.LeftMargin, ev.PageBounds.Height - ev.MarginBounds.Top + 15, new StringFormat());
            blackBrush.Dispose();
        }
        #endregion Properties


        #region Constructor & Destructor

        #region Constructor

        #region .Use by Swap Tabs/Counters
        /// <summary>
        /// Full constructor. Pane heights come from config before InitializeComponent runs.
        /// construct_ can return early, leaving the cache and profile unset.
        /// </summary>
        public ChartWin(Control parent, GARDETOR.Data.Metabase.UserSession session,ProfileInfo profile, ICache cache,PluginManager pmanager)
        {
            this.height_ = this.config.chart.PrcHeight;
            this.indicatorheight_ = this.config.chart.IndHeight;
            InitializeComponent();
            this.DockControl();
            this.construct_(parent, session, profile, cache, pmanager);
        }

        #endregion .Use by Swap Tabs/Counters

        #region .Use by ChartWin, AssetWin, ForexWin
        /// <summary>
        /// Constructor without a cache. cache_ stays null until the Cache property is set, so Chart
        /// cannot run before that.
        /// </summary>
        public ChartWin(Control parent,GARDETOR.Data.Metabase.UserSession session, GARDETOR.Model.Financial.PluginManager pmanager)
        {
            this.height_ = this.config.chart.PrcHeight;
            this.indicatorheight_ = this.config.chart.IndHeight;
            InitializeComponent();
            this.DockControl();
            this.profile_ = new ProfileInfo();
            this.initialize_(parent, session, pmanager);
        }

        /// <summary>
        /// Shared setup for both constructors: paint styles, initial width, optional parent sizing,
        /// session and plugin manager. indicatorEx_ is created from the plugin manager here.
        /// </summary>
        private void initialize_(Control parent, GARDETOR.Data.Metabase.UserSession session, GARDETOR.Model.Financial.PluginManager pmanager)
        {
            // The double-buffering flags also make painting go to an off-screen buffer, which
            // avoids flicker when panes repaint on every mouse move.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true); //COM Interop requires this
            Panel panel = this.ChartPanel;
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
            // Records the panel width from the designer layout; OnResize keeps it current
            // afterwards.
            this.width_ = panel.Width;

            if (parent != null)
            {
                this.Parent = parent;
                this.Height = parent.Height;
                this.TopPanel.Width = parent.Width;
            }
            us = session;
            pmanager_ = pmanager;
            indicatorEx_ = new IndicatorEx(pmanager_);
        }
        #endregion .Use by ChartWin, AssetWin

        private void construct_(Control parent, GARDETOR.Data.Metabase.UserSession session, 
                                ProfileInfo profile, ICache cache, 
                                GARDETOR.Model.Financial.PluginManager pmanager)
        {
            // When validation failed and offline data is not enabled, the warning is shown and
            // construction stops before initialize_. The session, cache, profile and resize
            // handler are then never set.
            if (LocalConfig.isValidated == false)
            {
                if (config.prop.isOfflineData == false)
                {
                    verbose_("Construct", "Connection to our servers was not proper.\nIP is logged and will be automatically reported.", MessageBoxIcon.Warning);
                    return;
                }
            }

            initialize_(parent, session, pmanager);
            cache_ = cache;
            profile_ = profile;
            // Marks the profile as changed so the first Chart call builds all panes from scratch
            // instead of trying to reuse any.
            profile_.isModified = true;
            this.lastprofile_ = profile.Profile;
            this.isgrid_ = config.chart.isGrid;
            // Every resize goes through Refresh, which recomputes pane heights for the new panel
            // size.
            this.Resize += new System.EventHandler(this.ChartWin_Resize);
        }

        #endregion Constructor

        private void ChartWin_Resize(object sender, EventArgs e)
        {
            this.Refresh();
        }

        #region Destructor

        /// <summary>
        /// Clears the undo pool and disposes the chart data before the panes, then disposes the
        /// panes with their event handlers unhooked.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (chartPool_ != null)
                {
                    chartPool_.Clear();
                    chartPool_ = null;
                }

                if (chartdata_ != null)
                {
                    chartdata_.Dispose();
                    chartdata_ = null;
                }
                this.disposeCharts_();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The controls are copied into an ArrayList first, because disposing a control removes it
        /// from panel.Controls and would disturb a loop over the live collection. Clear in finally
        /// empties the panel even if one Dispose throws.
        /// </summary>
        private void disposeCharts_()
        {
            Panel panel = this.ChartPanel;
            try
            {
                foreach (Control control in new System.Collections.ArrayList(panel.Controls))
                {
                    if (control is FiChart2D)
                    {
                        this.attachChartEvent_(false, control as FiChart2D);
                        this.attachMouseDrag_(false, control); 
                        (control as FiChart2D).Dispose();
                    }
                }
            }
            finally
            {
                panel.Controls.Clear();
            }
        }
        #endregion Destructor

        #endregion Constructor & Destructor

        /// <summary>
        /// Recomputes pane heights when in compressed mode, then gives the pane named after itPrice
        /// the price height and every other pane the indicator height.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            this.TopPanel.Refresh();
            Panel panel = this.ChartPanel;
            panel.SuspendLayout();
            try
            {
                if (iscompress_ == true)
                {
                    compressview_();
                }
                for (int i = 0; i < panel.Controls.Count; i++)
                {
                    Control control = panel.Controls[i];
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = control as FiChart2D;
                        if (chart.Name == IndicatorType.itPrice.ToString())
                        {
                            chart.Height = this.height_;
                        }
                        else
                        {
                            chart.Height = this.indicatorheight_;
                        }
                    }
                }
            }
            finally
            {
                panel.ResumeLayout();
            }
            // Calls this class's own Focus, which repaints ChartPanel and focuses it.
            this.Focus();
        }

        #region Chart

        #region Constructor

        /// <summary>
        /// Short form: keeps the cache and resets the view to the right end.
        /// </summary>
        public bool Chart(CounterInfo counterinfo)
        {
            return this.Chart(counterinfo, false, true);
        }

        /// <summary>
        /// Main redraw. It loads the bars, builds the model and title, then builds or reuses the
        /// panes. In finally it restores the scale, raises OnChartLoaded and reports indicators
        /// without enough bars. isResetPos chooses between jumping to the right end and keeping
        /// lastscale_. The isNewCache argument is not read here.
        /// </summary>
        public bool Chart(CounterInfo counterinfo, bool isNewCache, bool isResetPos)
        {
            bool result = true;
            this.Title = counterinfo.Counter;
            int count = 0;
            this.errormsg_ = string.Empty;
            // Every bar the cache holds is charted. Subtracting one turns the count into a last
            // index, since counting starts at 1 (for example, 1000 loaded bars give 999).
            this.day_range_ = this.cache_.Max_day_load; //render all historical data
            this.day_range_--; //start from 1 ... end     
            Panel panel = this.ChartPanel;
            counterinfo_ = counterinfo;
            if (isResetPos == true) 
            {
                position_ = _SCROLLBAR_MAX_;
            }
            // Lets pending paint messages run before the panel is suspended, so the old view is
            // repainted first.
            Application.DoEvents();
            panel.SuspendLayout();
            try
            {
                List<_HLOCInfo> data;
                // Set before GetData, so the bars come back in the requested scale.
                cache_.isLogarithm = islogarithm_;
                data = cache_.GetData(counterinfo.Counter, profile_.Period);
                // Replaced with the cache's full record for the counter; createTitle_ reads its
                // Url and week high/low values from it.
                this.counterinfo_ = cache_.GetCounterInfo(counterinfo.Counter);
                chartdata_.HLOC = data;
                // The model gets every profile entry (idAll), including overlays, and Generate
                // computes all series before any pane is built.
                chartdata_.Model = new TAmodeler(pmanager_,  //plugin
                                                 this.getIndicatorList_(profile_.IndicatorList, IndicatorDisplay.idAll), //indexes
                                                 data);  //hloc
                chartdata_.Model.Generate();
                count = chartdata_.HLOC.Count;
                // With no bars the panes are removed and count stays 0, so the finally block skips
                // the scaling step.
                if (count <= 0)
                {
                    this.verbose_("No data available for selected period", MessageBoxIcon.Information);
                    this.disposeCharts_();
                }
                else
                {
                    // Monitor locks on the panel objects. They only exclude other code that locks
                    // the same objects; they do not stop the UI thread from painting.
                    lock (TopPanel)
                    {
                        int totaldayload = this.cache_.Max_day_load;
                        this.TopPanel.SuspendLayout();
                        this.createTitle_(data, totaldayload, this.profile_.Period);
                        this.TopPanel.ResumeLayout();
                    }
                    lock (panel)
                    {
                        panel.Invalidate();

                        // Pane heights must be known before createChart_ passes height_ and
                        // indicatorheight_ to the factories.
                        if (this.isCompress == true)
                        {
                            compressview_();
                        }
                        createChart_(UserId, chartdata_, this.profile_.ChartType, day_range_, ref errormsg_);
                    }
                }
            }
            catch (Exception ex)
            {
                this.verbose_(string.Format("Construct\nSource: {0}\nException: {1}", ex.Source, ex.ToString()), MessageBoxIcon.Stop);
                result = false;
            }
            finally
            {
                // Runs after a failure too, so the panel is always made visible and resumed, and
                // OnChartLoaded is raised either way.
                panel.BackColor = this.BackColor;
                if (panel.Visible == false)
                {
                    panel.Visible = true;
                }
                if (modified_ == true)
                {
                    this.DockControl();
                    this.modified_ = false;
                }
                // ZoomReset jumps to the right end, while ApplyLastScale keeps the window the user
                // had before an indicator edit.
                if (count != 0)
                {
                    if (isResetPos == true)
                    {
                        this.ZoomReset();
                    }
                    else
                    {
                        this.ApplyLastScale();
                    }
                }
                panel.ResumeLayout(true);
                // Reset before the event so a handler that does not set them leaves "unsupported"
                // and "no fund info"; FundButton follows isfundinfo_.
                this.issupportedexch_ = false;
                this.isfundinfo_ = false;
                this.cfundinfo_ = new CounterFundInfo();
                if (this.onChartLoaded_ != null)
                {
                    this.onChartLoaded_(this,CounterInfo.Counter,this.ProfileInfo,ref this.issupportedexch_, ref this.isfundinfo_, ref this.cfundinfo_);
                }

                FundButton.Visible = this.isFundInfo;
                // The names come as "A;B;C;D;E;"; splitting gives a trailing empty element, so the
                // last name sits at a.Length - 2. Every fourth non-empty name starts a new line
                // and the counter restarts, which gives "A, B, C" then "D" on a new line. The last
                // name is added with StringEx.Add's plain form.
                if (string.IsNullOrEmpty(errormsg_) == false)
                {
                    int j = 0;
                    string lastrow = string.Empty;
                    string[] a = errormsg_.Split(';');
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (string.IsNullOrEmpty(a[i].Trim()) == false)
                        {
                            if (i == a.Length - 2) //last comma seperator
                            {
                                lastrow = StringEx.Add(lastrow, a[i]);
                            }
                            else if (++j > 3)
                            {
                                lastrow = StringEx.Add(lastrow, a[i],"\n");
                                j = 0;
                            }
                            else
                            {
                                lastrow = StringEx.Add(lastrow, a[i], ", ");
                            }
                        }
                    }
                    this.verbose_("Insufficient values to chart below:-\n" + lastrow, MessageBoxIcon.Information);
                }
            }
            return result;
        }

        /// <summary>
        /// Valid only after Chart has run; it reports what the OnChartLoaded handler returned for
        /// the current counter.
        /// </summary>
        public bool isSupportedExch
        {
            get
            {
                return this.issupportedexch_;
            }
        }

        public bool isFundInfo
        {
            get
            {
                return this.isfundinfo_;
            }
        }

        public CounterFundInfo CounterFundInfo
        {
            get
            {
                return this.cfundinfo_;
            }
        }

        private void verbose_(string Message, MessageBoxIcon icon)
        {
            MessageBox.Show(Message, LocalConfig.ProductName, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Variant that adds the component name and an error source line ahead of the message.
        /// </summary>
        private void verbose_(string ErrorSource, string ErrorMsg, MessageBoxIcon icon)
        {
            MessageBox.Show("Component: ChartWin\nSource: " + ErrorSource + "\nState: " + ErrorMsg, LocalConfig.ProductName, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Called after a zoom on the first pane. It records the start date and the new window
        /// width, rounded to three decimals, and makes that width the windowrange_ that every later
        /// scroll uses.
        /// </summary>
        private void saveAllWorldPos_(FiChart2D chart)
        {
            worldpos_.Ldate = chart.MinXdate;
            worldpos_.Length = Math.Round(chart.XAxis1.WorldLength, 3); //precision 3
            windowrange_ = worldpos_.Length;
        }
        #endregion Constructor

        #region Method

        #region .ChartPanel

        /// <summary>
        /// +10 moves the left edge right by 10% of the width, so fewer bars are shown; ZoomOut's
        /// -10 moves it left.
        /// </summary>
        public void ZoomIn()
        {
            this.scaleXAxis_(+10);
        }

        public void ZoomOut()
        {
            this.scaleXAxis_(-10);
        }

        public void ZoomBy(int Range)
        {
            this.scaleXAxis_(Range);
        }

        /// <summary>
        /// Reset position to initial state
        /// </summary>
        public void ZoomReset()
        {
            // position_ is set to 50 only so that Position 45 is applied next. 45 is in the branch
            // for 41 and above, so the window ends 5 bars past the last bar and spans
            // windowrange_.
            position_ = _SCROLLBAR_MAX_;
            this.Position = position_ - 5;
        }
        #endregion .ChartPanel

        #region .TopPanel
        //sort and update profile
        private void sortIndicators_()
        {
            // Collects the IndicatorId of each visible control in ChartPanel order and lets the
            // profile reorder its indicator list to match. Every visible control is cast to
            // FiChart2D, so the drag marker must already be gone when this runs.
            List<int> l = new List<int>();

            Panel panel = this.ChartPanel;

            foreach (Control control in panel.Controls)
            {
                if (control.Visible == true)
                {
                    l.Add(((FiChart2D)control).IndicatorId);
                }
            }
            this.profile_.Sort(l);
        }
        #endregion .TopPanel

        #region Misc.
        /// <summary>
        /// Re-reads config and applies colour, grid and fixed-label settings. It clears compare
        /// series unless the chart type is compare, then redraws from the right end.
        /// </summary>
        public void Reload()
        {
            Title = this.counterinfo_.Counter;
            config.Reload();
            this.BackColor = Color.FromArgb(this.config.chart.ColorBg);
            this.isGrid = config.chart.isGrid;
            this.isDrawFixedLabel = config.chart.DrawFixedLabel;
            // A chart first opened on a ticker with no bars has no price pane yet.
            if (this.ProfileInfo.ChartType != ChartType.ctCompare && this.PriceChart != null)
            {
                this.PriceChart.ClearCompare();
            }
            this.Chart(counterinfo_, false, true);
        }

        /// <summary>
        /// Adds or removes one indicator in the profile, then redraws while keeping the X window.
        /// Clearing isModified lets existing panes be reused where possible.
        /// </summary>
        public void Reload(IndicatorInfo selected, bool isCheck)
        {
            Title = this.counterinfo_.Counter;
            if (isCheck == true)
            {
                this.profile_.Add(selected);
            }
            else
            {
                this.profile_.Remove(selected);
            }
            this.profile_.isModified = false;
            this.Chart(this.counterinfo_, false, false);
        }

        /// <summary>
        /// Declared without override, so it hides Control.Focus. Calls made through a Control
        /// reference still run the base method, not this one.
        /// </summary>
        public void Focus()
        {
            this.ChartPanel.Invalidate(true);
            this.ChartPanel.Focus();
        }
        #endregion .Misc.

        #endregion Method

        #region Private Method

        #region .Create Chart
        /// <summary>
        /// Picks the indicator whose pane shows the X axis. It walks the profile list from the end
        /// down to index 1, skipping "pchart", blanks, undefined entries and overlays. The first
        /// remaining entry is returned, and the price indicator is returned when none qualifies.
        /// </summary>
        private IndicatorInfo LastIndicator
        {
            get
            {
                IndicatorInfo retval = indicatorEx_.Get((int)IndicatorType.itPrice);
                for (int i = this.profile_.IndicatorList.Length - 1; i > 0 ; i--)
                {
                    string uniqueid = profile_.IndicatorList[i];
                    if (uniqueid == "pchart" || string.IsNullOrEmpty(uniqueid)){continue;}
                    IndicatorInfo info = new IndicatorInfo();
                    info.UniqueId = uniqueid;
                    info = indicatorEx_.Translate(info);
                    if (info.Type == IndicatorType.itUndefined) { continue; }
                    if (info.isOverlay == true) { continue;}
                    retval = info;
                    break; //normal indicator
                }
                return retval;
            }
        }

        /// <summary>
        /// Shows the price pane and every pane whose name matches an indicator in the list, and
        /// hides the rest, such as panes of removed indicators. The price check sits inside the
        /// inner loop, so with an empty list every pane is hidden.
        /// </summary>
        private void offsetChartVisibility_(List<IndicatorInfo> list)
        {
            Panel panel = ChartPanel;
            bool isVisible = false;
            foreach(Control c in panel.Controls)
            {
                isVisible = false;
                foreach(IndicatorInfo ii in list)
                {
                    if (c.Name == IndicatorType.itPrice.ToString())
                    {
                        isVisible = true;
                        break;
                    }
                    if (this.isChartExist(c.Name,ii))
                    {
                        isVisible = true;
                        break;
                    }
                }
                c.Visible = isVisible;
            }
        }

        /// <summary>
        /// Custom indicators are matched by DisplayName and built-in ones by their enum name,
        /// ignoring case; pane names follow the same rule.
        /// </summary>
        private bool isChartExist(string ChartName, IndicatorInfo indicator)
        {
            string name = (indicator.Type == IndicatorType.itCustom) ? indicator.DisplayName : indicator.Type.ToString();
            return (ChartName.ToLower() == name.ToLower());
        }

        /// <summary>
        /// Looks for an existing pane for this indicator. It moves the pane to the requested index,
        /// reapplies height and axis visibility, and refills its main series, overlays or compare
        /// series from the new data. isDrop is returned when the pane's data dimension changed, and
        /// the pane is then removed.
        /// </summary>
        private IndIndexState isReuseChart_(int position, IndicatorInfo indicator, IndicatorInfo lastIndicator, OverlaysController overlaysctrl, ChartData data, DateTime Dateend, int Day_range)
        {
            Panel panel = this.ChartPanel;
            DataPeriod period = profile_.Period;
            ChartType ct = profile_.ChartType;
            string ErrorMsg = string.Empty;
            IndIndexState retval = IndIndexState.isNotFound;
            // With an empty panel, after a full rebuild for example, nothing can be reused, so
            // every indicator is reported as not found.
            if (panel.Controls.Count == 0)
            {
                return retval;
            }

            ChartBase chart = new ChartBase();
            //move control
            int i = 0;
            // Only the first visible matching pane is moved. Bottom docking stacks panes by their
            // order in panel.Controls, so SetChildIndex is what changes the vertical order.
            foreach (Control control in panel.Controls)
            {
                if (isChartExist(control.Name, indicator) && control.Visible == true)
                {
                    if (position == i) { break; }
                    panel.Controls.SetChildIndex(control, position);
                    break;
                }
                i++;
            }

            bool hide;
            bool isReplace = false;
            List<IndicatorInfo> overlays;
            for (i = 0; i < panel.Controls.Count ;i++)
            {
                Control control = panel.Controls[i];
                if (this.isChartExist(control.Name, indicator) == true)
                {
                    // True when this is the last non-overlay indicator; only that pane shows its X
                    // axis and tick text.
                    hide = lastIndicator.Id == indicator.Id;

                    //special handling
                    if (control.Name == IndicatorType.itPrice.ToString())
                    {
                        // The price pane also refreshes DataWorldMax and the left date, which
                        // scaleXAxis_ uses to map Position to bars.
                        worldpos_.DataWorldMax = ((FiChart2D)control).AbscissaData.Count;
                        worldpos_.Ldate = ((FiChart2D)control).MinXdate;
                        ((FiChart2D)control).XAxis1.Hidden = false;
                        ((FiChart2D)control).XAxis1.HideTickText = false;
                        control.Height = this.height_;
                    }
                    else
                    {
                        ((FiChart2D)control).XAxis1.Hidden = !hide;
                        ((FiChart2D)control).XAxis1.HideTickText = !hide;
                        control.Height = this.indicatorheight_;
                    }
                    ((FiChart2D)control).AssignDataCompleted += new FiChart2D.AssignDataDelegate(chart_AssignDataCompleted);
                    try
                    {
                        chart.ChartType = profile_.ChartType;
                        chart.Initialize(data, indicator);
                        overlays = overlaysctrl[indicator.Id];
                        retval = IndIndexState.isFound; //reuse start here

                        // When the dimension differs, the loop stops with i at this pane's index;
                        // the pane is removed after the loop and createChart_ builds a fresh one
                        // at the same position.
                        isReplace = isDropIndicator_(control.Name, ((FiChart2D)control).ChartDataDimension, chart.ChartData.Length);
                        if (isReplace == true)
                        {
                            retval = IndIndexState.isDrop;
                            break;
                        }

                        // In compare mode each compare ticker still on the price pane is reloaded,
                        // aligned to the new bars and assigned under its own key, next to the main
                        // series assigned under "0".
                        if (ct == ChartType.ctCompare)
                        {
                            foreach (string key in this.CompareList)
                            {
                                CounterInfo counterInfo = new CounterInfo(key); //new count
                                if (this.PriceChart.HasTicker(key))
                                {
                                    IndicatorInfo IndInfo = IndicatorProp.Get(IndicatorType.itPrice);
                                    ChartData cdata = getCompareData_(counterInfo, IndInfo); //new count
                                    IConnect connect = ConnectFactory.Create(IndInfo);
                                    ((FiChart2D)control).Assign(key, connect.Get(cdata, IndInfo), (byte)indicator.Type, ChartLabel.Get(indicator),
                                                                                new GetDateDelegate(this.chartdata_.GetDate),
                                                                                new GetDateListDelegate(this.chartdata_.GetDateList));
                                }
                            }
                        }
                        else if (overlays.Count > 0)
                        {
                            // Overlay series are computed into data before their plots are built.
                            // When there are no overlays, an empty plot array clears the ones left
                            // from the previous profile.
                            chart.GetOverlayData(overlays, data, ct);
                            IPlot[] plots = chart.GetOverlays(overlays, data, ref ErrorMsg);
                            ((FiChart2D)control).Assign(plots);
                        }
                        else
                        {
                            ((FiChart2D)control).Assign(new IPlot[] { });
                        }
                        ((FiChart2D)control).Assign("0", chart.ChartData, (byte)indicator.Type, ChartLabel.Get(indicator), 
                                                                                new GetDateDelegate(this.chartdata_.GetDate),
                                                                                new GetDateListDelegate(this.chartdata_.GetDateList));
                    }
                    finally
                    {
                        ((FiChart2D)control).AssignDataCompleted -= new FiChart2D.AssignDataDelegate(chart_AssignDataCompleted);
                    }
                    retval = IndIndexState.isFound;
                    break; //found chart
                }
            }
            if (isReplace == true)
            {
                panel.Controls.RemoveAt(i);
                panel.Invalidate();
            }
            return retval;
        }

        private void chart_AssignDataCompleted(FiChart2D control, Axis XAxis)
        {
            ChartBase chart = new ChartBase();
            chart.ApplyAxisProperties(control, this.BackColor);
        }

        /// <summary>
        /// Only ADX, MACD and STO panes have a dimension that can change. Example: a MACD pane
        /// holding 3 series that receives new data with 2 returns true, so the pane is rebuilt;
        /// every other pane returns false.
        /// </summary>
        private bool isDropIndicator_(string ChartName, int CurrentDim, int NewDim)
        {
            bool retval = false;
            if (ChartName == IndicatorType.itADX.ToString() || ChartName == IndicatorType.itMACD.ToString() || ChartName == IndicatorType.itSTO.ToString())
            {//dimensional
                if (CurrentDim != NewDim)
                {
                    retval = true;
                }
            }
            return retval;
        }

        /// <summary>
        /// Computes height_ and indicatorheight_ from the panel height. Example: panel 400, price
        /// 300, indicator 100, two indicator panes (indindex 2). total is 500, which is more than
        /// 400. The price gets 300 * 400 / 500 = 240, minus 3 border pixels = 237, and each
        /// indicator gets (400 - 237) / 2 = 81.
        /// </summary>
        private void compressview_()
        {
            Panel panel = this.ChartPanel;
            int chtpanelheight= panel.Height; //let's get panel height
            // The idIndicator list includes the price entry, so subtracting one leaves the number
            // of separate indicator panes.
            int indindex = this.getIndicatorList_(profile_.IndicatorList, IndicatorDisplay.idIndicator).Count - 1;
            // With no entries at all the heights are left unchanged. With the price pane alone
            // (indindex 0) the indicator height is left as it is, as there is no pane to divide for.
            if ( indindex == -1) { return; }
            int indHeight = indindex * this.HeightIndicator; 
            int total = this.HeightPrice + indHeight;
            if (this.isCompress == true)
            {
                if (total > chtpanelheight)
                {
                    height_  = Math.Abs((this.HeightPrice * chtpanelheight) / (indHeight + this.HeightPrice));
                    height_ -= (indindex + 1); //as WindowsControls need 1 pixel to plot it border
                }
                else
                {
                    // When everything fits, the spare space goes to the price pane; for example,
                    // panel 600 with total 500 gives the price 400.
                    height_ = this.HeightPrice + (chtpanelheight - total);
                }
                if (indindex > 0) indicatorheight_ = (chtpanelheight - height_) / indindex;
                panel.AutoScrollMinSize = new Size(0, 0);
                panel.AutoScroll = false;
            }
            else
            {
                // Uncompressed: the price pane takes the leftover space only when everything fits;
                // otherwise panes keep their configured heights and the panel scrolls.
                if (total < chtpanelheight)
                { 
                    height_ = (chtpanelheight - (this.HeightIndicator * indindex));
                }
                else
                {
                    height_ = this.HeightPrice;
                }
                indicatorheight_ = this.HeightIndicator;
                panel.AutoScrollMinSize = new Size(0, (20)); //small Add
                panel.AutoScroll = true;
            }
        }

        /// <summary>
        /// Turns the profile's unique-id strings into IndicatorInfo records and filters them by id.
        /// Blank and undefined entries are skipped, and the price entry is replaced by
        /// indicatorEx_'s standard price record.
        /// </summary>
        private List<IndicatorInfo> getIndicatorList_(string[] Indicators, IndicatorDisplay id)
        {
            List<IndicatorInfo> indicators = new List<IndicatorInfo>();
            for (int i = 0; i < Indicators.Length; i++)
            {
                if (string.IsNullOrEmpty(Indicators[i].Trim())) { continue; }
                string uniqueid = Indicators[i];
                IndicatorInfo info = new IndicatorInfo();
                info.UniqueId = uniqueid;
                info = indicatorEx_.Translate(info);
                if (info.Type == IndicatorType.itUndefined) { continue; }
                if (id != IndicatorDisplay.idOverlay && info.Type == IndicatorType.itPrice)
                {//only chart
                    indicators.Add(indicatorEx_.Get((int)IndicatorType.itPrice));
                }
                else if (id == IndicatorDisplay.idOverlay && info.isOverlay == true)
                {//selective
                    info = this.mapdefault_(info);
                    indicators.Add(info);
                }
                else if (id == IndicatorDisplay.idIndicator && info.isOverlay == false)
                {
                    indicators.Add(info);
                }
                else if (id == IndicatorDisplay.idAll)
                {
                    info = this.mapdefault_(info);
                    indicators.Add(info);
                }
            }
            return indicators;
        }

        /// <summary>
        /// For Bollinger and SAR overlays of EMA type, a missing parent (-1) becomes the price
        /// pane, and a price parent with no child picks child 4. OverlaysController repeats the
        /// same rule, so the model and the panes agree on where these overlays belong.
        /// </summary>
        private IndicatorInfo mapdefault_(IndicatorInfo indicator)
        {
            IndicatorInfo retval = indicator;
            if (retval.isOverlay == true && retval.OverlayType == OverlayType.otEMA)
            {
                if (retval.Type == IndicatorType.itBollinger || retval.Type == IndicatorType.itSAR) 
                { //special case
                    if (retval.ParentId == -1)
                    { 
                        retval.ParentId = (int)IndicatorType.itPrice; 
                    }

                    if (retval.ChildId == 0 && retval.ParentId == (int)IndicatorType.itPrice) 
                    { 
                        retval.ChildId = 4; //Close
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Decides whether panes must be rebuilt, in this order. A series below MAXCOUNT_ always
        /// rebuilds. A changed profile string is recorded and rebuilds. A set isModified flag is
        /// cleared and rebuilds. Otherwise the panes are reused. The flags are cleared as a side
        /// effect.
        /// </summary>
        private bool isModified(List<_HLOCInfo> Data)
        {
            if (Data.Count < MAXCOUNT_)
            {
                return true;
            }
            else if (this.profile_.Profile != this.lastprofile_)
            {
                this.lastprofile_ = this.profile_.Profile;
                this.profilechanged_ = false;
                return true;
            }
            else if (this.profile_.isModified == true)
            {
                this.profilechanged_ = false;
                this.profile_.isModified = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the pane set for the current profile. After an optional full teardown, each
        /// indicator either reuses its pane or gets a new one: the price pane from TAPrice, others
        /// from ChartFactory. New panes are added at once, or all together at the end after a
        /// teardown.
        /// </summary>
        private void createChart_(int UserId, ChartData data, ChartType ct, int Day_range,ref string errormsg_)
        {
            List<string> comparelist = new List<string>();
            DateTime date = DateTime.Now;
            Panel panel = ChartPanel;
            bool isClear = false;
            List<FiChart2D> charts = new List<FiChart2D>();
            // Includes the price entry as well as every non-overlay indicator, in profile order;
            // this order decides where each pane is placed.
            List<IndicatorInfo> indicators = this.getIndicatorList_(profile_.IndicatorList,IndicatorDisplay.idIndicator);
            IndicatorInfo lastindicator = this.LastIndicator;
            OverlaysController overlaysctrl = new OverlaysController(this.indicatorEx_, this.profile_.IndicatorList);
            try
            {
                // The fund button handler is detached during teardown and reattached in finally by
                // attachMainEvent_(true), which removes before adding, so it stays subscribed
                // exactly once.
                attachMainEvent_(false);
                modified_ = this.isModified(data.HLOC);
                if (modified_ == true || lastmodified_ == true)
                {
                    if (ct == ChartType.ctCompare)
                    {
                        // The compare tickers are read before the panes are disposed, because the
                        // list lives on the old price pane; the new price pane gets them back
                        // through Compare.
                        comparelist = this.PriceChart.CompareList;
                    }
                    this.disposeCharts_(); 
                    isClear = true;
                }
            }
            finally
            {
                //position swap: because of DragDrop design, it involves alot of work-around to get fast action time
                this.offsetChartVisibility_(indicators);
                attachMainEvent_(true);
            }
            for (int i = 0; i < indicators.Count ; i++)            
            {
                IndicatorInfo indicator = indicators[i];
                IndIndexState retval = isReuseChart_(i, indicator, lastindicator, overlaysctrl, data, date, Day_range);
                // Overlays get no pane of their own; they are drawn inside their parent pane
                // through overlaysctrl.
                if (retval == IndIndexState.isFound || indicator.isOverlay == true) { continue; }
                if (indicator.Type == IndicatorType.itPrice)
                {
                    #region Plot Price
                    // The price pane is built with the overlays listed under the price id and with
                    // the current chart type; problems found while building are added to
                    // errormsg_.
                    FiChart2D plot = new TAPrice().Create(data, this.height_, this.width_, overlaysctrl[(byte)IndicatorType.itPrice], 
                                                          this.CounterInfo.Counter, ct, this.BackColor,
                                                          this.isGrid, ref errormsg_);
                    plot.SuspendLayout();
                    plot.GetDate = new GetDateDelegate(this.chartdata_.GetDate);
                    plot.GetDateList = new GetDateListDelegate(this.chartdata_.GetDateList);
                    plot.Height = this.height_;
                    attachChartEvent_(true, plot);
                    attachMouseDrag_(true, plot);
                    worldmax_ = plot.XAxis1.WorldMax + 5; //more space
                    worldmin_ = plot.XAxis1.WorldMax - CHART_MAX_WIDTH;
                    worldpos_.DataWorldMax = plot.AbscissaData.Count;
                    // These run only while no window width has been set yet, so later rebuilds
                    // keep the user's zoom width.
                    if (this.worldpos_.Length == 0) worldpos_.Length = CHART_MAX_WIDTH; //first time running
                    if (this.windowrange_ == 0) windowrange_ = CHART_MAX_WIDTH;
                    
                    // All panes are docked to the bottom, so their order in panel.Controls decides
                    // how they stack.
                    plot.Dock = DockStyle.Bottom;
                    plot.ResumeLayout();
                    plot.isDrawFixedLabel = isDrawFixedLabel;
                    plot.PlotBgColor = this.BackColor;
                    charts.Add(plot);
                    // Without a full clear the new pane goes in at once, as a new indicator pane does.
                    if (isClear == false) panel.Controls.Add(plot);
                    // PriceChart must point at the new pane before Compare runs, because Compare
                    // adds its series to PriceChart.
                    this.PriceChart = plot;
                    if (ct == ChartType.ctCompare)
                    {
                        this.Compare(comparelist);
                    }
                    #endregion Plot Price
                }                
                else if (data.HLOC.Count > Math.Max(indicator.Param1, indicator.Param2)) //MACD consist of 26
                {
                    #region Plot Indicator
                    // The pane of the last indicator keeps its X axis and tick text visible; every
                    // other indicator pane hides them.
                    bool hide = lastindicator.Id == indicator.Id;
                    ChartFactory factory = new ChartFactory();
                    FiChart2D plot = factory.Create(pmanager_, data,
                                                    hide == true ? this.indicatorheight_ + 10 : this.indicatorheight_,
                                                    this.width_, indicator,
                                                    overlaysctrl[indicator.Id], this.BackColor, 
                                                    this.isGrid);
                    plot.SuspendLayout();
                    plot.GetDate = new GetDateDelegate(this.chartdata_.GetDate);
                    plot.GetDateList = new GetDateListDelegate(this.chartdata_.GetDateList);
                    plot.Height = this.indicatorheight_;
                    attachChartEvent_(true,plot);
                    attachMouseDrag_(true,plot);
                    plot.DateToolTip = true;
                    plot.XAxis1.Hidden = (hide == true) ? false : true;
                    plot.XAxis1.HideTickText = (hide == true) ? false : true;
                    plot.Dock = DockStyle.Bottom;
                    plot.isDrawFixedLabel = isDrawFixedLabel;
                    plot.PlotBgColor = this.BackColor;
                    plot.ResumeLayout();
                    charts.Add(plot);
                    // A rebuilt pane after isDrop goes back to index i, where the dropped pane
                    // was; a brand-new pane is placed last.
                    if (retval == IndIndexState.isDrop && isClear == false)
                    {
                        panel.Controls.Add(plot);
                        panel.Controls.SetChildIndex(plot,i);
                    }
                    else if (isClear == false)
                    {
                        panel.Controls.Add(plot);
                        panel.Controls.SetChildIndex(plot,panel.Controls.Count-1); //last
                    }
                    #endregion Plot Indicator
                }
                else
                {
                    // Not enough bars for the indicator's longer period (for example Param2 26
                    // needs more than 26 bars); its name is reported through Chart's message.
                    errormsg_ += indicator.DisplayName + ";";
                }
            }
            // After a full teardown all new panes are added in one AddRange, in indicator order,
            // which avoids a layout pass for each pane.
            if (isClear == true)
            {
                Control[] acontrol = new Control[charts.Count];
                for (int i = 0; i < charts.Count; i++)
                {
                    acontrol[i] = charts[i];
                    acontrol[i].Invalidate();
                }
                panel.Controls.AddRange(acontrol);
            }
        }

        /// <summary>
        /// Removing before adding means repeated calls with true never subscribe the handler twice.
        /// </summary>
        private void attachMainEvent_(bool isAttach)
        {
            if (isAttach == true)
            {
                this.FundButton.Click -= this.FundButton_Click;
                this.FundButton.Click += this.FundButton_Click;
            }
            else
            {
                this.FundButton.Click -= this.FundButton_Click;
            }
        }

        #region .MouseMove

        /// <summary>
        /// Asks the host, through ChartFundInfoClick, for the fund details of the current counter.
        /// A null answer shows a message; otherwise a TickerEdit dialog is run with them and
        /// disposed afterwards. Nothing happens without a subscriber.
        /// </summary>
        private void FundButton_Click(object sender, EventArgs e)
        {
            if (chartFundInfoClick_ != null)
            {
                string exchname = cache_.GetFolderShortName(this.CounterInfo.FolderId);
                CounterFundInfo cfundinfo = chartFundInfoClick_(this.CounterInfo, exchname);
                if (cfundinfo == null)
                {
                    this.verbose_("Ticker details unavailable", MessageBoxIcon.Information);
                    return;
                }
                TickerEdit te = new TickerEdit();
                try
                {
                    te.Execute("V", cfundinfo.Exch_id, exchname, this.CounterInfo.Counter, cfundinfo);
                }
                finally
                {
                    te.Dispose();
                }
            }
        }
        #endregion .MouseMove

        //attaching events
        private void attachChartEvent_(bool isAttach, FiChart2D chart)
        {
            if (isAttach == true)
            {
                chart.MouseMoved += new FiChart2D.MouseMovedDelegate(this.chart_MouseMoved);
                chart.ShapeSelected += new FiChart2D.ShapeSelectedDelegate(this.chart_ShapeSelected);
                chart.DoubleClick += new System.EventHandler(this.chart_DoubleClick);
                chart.DrawCompleted += new FiChart2D.DrawCompletedDelegate(chart_DrawCompleted);
            }
            else
            {
                chart.MouseMoved -= new FiChart2D.MouseMovedDelegate(this.chart_MouseMoved);
                chart.ShapeSelected -= new FiChart2D.ShapeSelectedDelegate(this.chart_ShapeSelected);
                chart.DoubleClick -= new EventHandler(this.chart_DoubleClick);
                chart.DrawCompleted -= new FiChart2D.DrawCompletedDelegate(chart_DrawCompleted);
            }
        }

        //after selection, undo act as delete
        private void chart_ShapeSelected(FiChart2D control,IShape shape)
        {
            // Also remembers the pane, since DeleteShape has to call DeleteShape on the pane that
            // owns the shape.
            this.chartselected_ = control;
            this.shapeselected_ = shape;
        }

        private void chart_DoubleClick(object sender, EventArgs e)
        {
            if (chartDoubleClick_ != null)
            {
                chartDoubleClick_(this.profile_);
            }
        }

        /// <summary>
        /// Only panes that actually hold a drawing are pushed; one pane can appear several times,
        /// once per drawing, which is what UndoLastDraw relies on.
        /// </summary>
        private void chart_DrawCompleted(FiChart2D chart)
        {
            if (chart.HasDraw == true)
            {
                chartPool_.Add(chart);
            }
        }

        /// <summary>
        /// Fills the title strip from the last bar (close, change, open, high, low, volume, open
        /// interest) and the counter's week ranges, and shows the URL row only when the counter has
        /// a Url. Needs at least one bar; Chart calls it only when the count is positive.
        /// </summary>
        private string createTitle_(List<_HLOCInfo> raw, int Day_range, DataPeriod dp)
        {
            DateTime today = DateTime.Now;

            string x = string.Empty;
            string format = UIInfo.PriceFormat;

            int last = raw.Count - 1;
            DateTime dBegin = raw[0].Date;
            DateTime dEnd = raw[last].Date;            
            double C, Chg, Chg_perc, O, H, L, V, OI;
            C = raw[last].Close;
            H = raw[last].High;
            L = raw[last].Low;
            O = raw[last].Open;
            Chg = raw[last].Change;
            Chg_perc = raw[last].Change_perc;
            V = raw[last].Volume;
            OI = raw[last].Open_int;

            string s = string.Format("C:{0} Chg:{1} Chg%:{2} O:{3} Hi:{4} Lo:{5} V:{6} OI:{7}",
                                      C.ToString(format), Chg.ToString(format), Chg_perc.ToString(format),
                                      O.ToString(format), H.ToString(format), L.ToString(format),
                                      V.ToString(format), OI.ToString(format));

            try
            {
                CounterDesc = counterinfo_.Counter;
                // Any period other than daily or monthly is labelled as weekly.
                string period = (dp == DataPeriod.dpDaily) ? "-day" : "-week";
                period = (dp == DataPeriod.dpMonthly) ? "-month" : period;
                // last + 1 is the number of bars, shown between the first and last dates with the
                // period suffix.
                string title = StringEx.Add(dBegin.ToShortDateString()," to ",
                                                      dEnd.ToShortDateString(), " (", (last+1).ToString(),
                                                      period, ") ", s);
                YrHighLow = StringEx.Add(config.chart.WeekHiLoUser, "-week:",
                                        counterinfo_.CustomWeekLo.ToString(format), " to ", counterinfo_.CustomWeekHi.ToString(format),
                                        " | ",
                                        "52-week:", counterinfo_.WeekLo.ToString(format), " to ", counterinfo_.WeekHi.ToString(format));
                TodayHighLowLabel.Text = title;
                this.YrHighLowLabel.Text = YrHighLow;
                // Without a URL the second row is hidden and TopPanel shrinks to the top row plus
                // one pixel; with one, both rows are shown.
                if (string.IsNullOrEmpty(counterinfo_.Url))
                {
                    this.Cntr_priurlLinkLabel.Enabled = false;
                    Cntr_priurlLinkLabel.Text = string.Empty;
                    Cntr_priurlLinkLabel.Click -= new System.EventHandler(this.Cntr_priurlLinkLabel_Click);

                    this.InnerBottomPanel.Visible = false;
                    this.TopPanel.Height = InnerTopPanel.Height + 1;
                }
                else
                {
                    // The click handler is removed before being added so repeated Chart calls do
                    // not open the link several times per click.
                    Cntr_priurlLinkLabel.Click -= new System.EventHandler(this.Cntr_priurlLinkLabel_Click);
                    this.Cntr_priurlLinkLabel.Enabled = true;
                    Cntr_priurlLinkLabel.Text = " http://" + counterinfo_.Url;
                    Cntr_priurlLinkLabel.Click += new System.EventHandler(this.Cntr_priurlLinkLabel_Click);

                    this.InnerBottomPanel.Visible = true;
                    this.TopPanel.Height = InnerTopPanel.Height + InnerBottomPanel.Height + 1;
                }

                for (int i = 0; i < this.TopPanel.Controls.Count; i++)
                {
                    if (this.TopPanel.Controls[i] is Label)
                    {
                        Label l = (Label)this.TopPanel.Controls[i];
                        if (l.Name == "CounterDesc")
                        {
                            l.Text = CounterDesc;
                        }
                        else if (l.Name == "TodayHighLow")
                        {
                            l.Text = title;
                        }
                        else if (l.Name == "YrHighLow")
                        {
                            l.Text = YrHighLow;
                        }
                        l.Refresh();
                    }
                }

                if (dp == DataPeriod.dpDaily)
                {
                    today.AddDays(-Day_range);
                }
                else
                {
                    TAmodelEx.GetDate(raw);
                }
                if (this.TopPanel.Visible == false)
                {
                    this.TopPanel.Visible = true;
                }
            }
            catch (Exception ex)
            {
                this.verbose_("CreateTitle Error\nState: " + ex.Message, MessageBoxIcon.Stop);
            }
            return x;
        }

        private void Cntr_priurlLinkLabel_Click(object sender, EventArgs e)
        {
            string s = (sender as LinkLabel).Text.Trim();
            System.Diagnostics.Process.Start(s);
        }

        //affect resize of Y
        private void alignChart_(FiChart2D control)
        {
            Panel panel = this.ChartPanel;
            panel.SuspendLayout();
            try{
            ChartBase chartbase = new ChartBase();
            for (int i = panel.Controls.Count - 1; i >= 0; i--)
            {
                Control c = panel.Controls[i];
                if (c is FiChart2D)
                {
                    FiChart2D chart = (FiChart2D)c;
                    chart.Reset();
                    if ((control.Name == chart.Name) == false)
                    {
                        chart.XAxis1.WorldMin = control.XAxis1.WorldMin;
                        chart.XAxis1.WorldMax = control.XAxis1.WorldMax;
                    }
                    if (chart.isAutoScaleYAxis)
                    {
                        chart.AutoScaleYAxis();
                        chartbase.ApplyAxisProperties(chart, this.BackColor);
                    }
                }
            }
            }finally
            {
                panel.Invalidate(true);
                panel.ResumeLayout();
            }
        }

        /// <summary>
        /// Runs when the pointer moves over a pane. The other visible panes are moved to the same X
        /// value, the title label shows the price pane's legend, and the legends of all visible
        /// panes are collected from the last control to the first. Without a CounterPointInfo
        /// subscriber it returns at once, and the title does not update either.
        /// </summary>
        private void chart_MouseMoved(double WorldX, double WorldY, string ChartName, string Hint, DateTime dt)
        {
            if (counterPointInfo_ == null)
            {
                return;
            }
            Panel panel = this.ChartPanel;

            // Any period other than daily or monthly is labelled "Week".
            string period = (profile_.Period == DataPeriod.dpDaily) ? "Day" : "Week";
            period = (profile_.Period == DataPeriod.dpMonthly) ? "Month" : period;
            
            List<Dictionary<string, LegendInfo>> ilegends = new List<Dictionary<string, LegendInfo>>();
            panel.SuspendLayout();
            try
            {
                for (int j = panel.Controls.Count - 1; j >= 0; j--)
                {
                    Control control = panel.Controls[j];
                    if (control is FiChart2D)
                    {
                        FiChart2D chart = (FiChart2D)control;

                        if (chart.Visible == true)
                        {
                            if (control.Name == ChartName)
                            {
                                string key = IndicatorType.itPrice.ToString();
                                
                                if (control.Name == key && chart.Legends.ContainsKey(key))
                                {
                                    this.TodayHighLowLabel.Text = this.getTitleBarText_(control.Name, dt.ToShortDateString() + " " + chart.Legends[key].Label, period);
                                }
                            }
                            else
                            {
                                // Only the X value matters for syncing the other panes; Y is
                                // passed as 0.
                                chart.GetPointInfo(WorldX, 0);
                                
                                string key = IndicatorType.itPrice.ToString();
                                if (control.Name == key && chart.Legends.ContainsKey(key))
                                {
                                    this.TodayHighLowLabel.Text = this.getTitleBarText_(control.Name, dt.ToShortDateString() + " " + chart.Legends[key].Label, period);
                                }
                            }
                            ilegends.Add(chart.Legends);
                            control.Refresh();
                        }
                    }
                }
                this.TodayHighLowLabel.Refresh();
            }
            catch (Exception ex)
            {
                this.verbose_("MouseMotion Error\nState: " + ex.Message, MessageBoxIcon.Stop);
            }
            finally
            {
                panel.ResumeLayout();
            }
            
            // Raised after layout resumes and outside the try, so subscribers get the collected
            // legends even when an error was reported.
            counterPointInfo_(CounterDesc, dt, ilegends);
        }

        /// <summary>
        /// Builds the title text from a multi-line hint. With three or more lines, the price pane
        /// keeps the lines StringEx.In matches against "C:", "Close:" or "O:", and other panes keep
        /// their first two lines; with fewer lines only the first is used. The period word always
        /// comes first.
        /// </summary>
        private string getTitleBarText_(string ChartName, string Hint, string period)
        {
            string[] hints = Hint.Split(new char[] { '\n' });
            string rhs = period + " ";
            if (hints.Length >= 3)
            {
                if (ChartName == IndicatorType.itPrice.ToString())
                {
                    for (int i = 0; i < hints.Length; i++)
                    {
                        if (StringEx.In(hints[i], "C:", "Close:", "O:"))
                        {
                            rhs = StringEx.Add(rhs, hints[i], " ");
                        }
                    }
                }
                else
                {
                    rhs = StringEx.Add(rhs, hints[0], " ", hints[1]);
                }
            }
            else
            {
                rhs = StringEx.Add(rhs, hints[0]);
            }
            return rhs;
        }

        /// <summary>
        /// width_ is updated before base.OnResize raises Resize, so the Refresh in ChartWin_Resize
        /// already sees the new panel width.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            this.width_ = ChartPanel.Width;
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (this.Controls[i].GetType() == typeof(Label))
                {
                    Label l = (Label)this.Controls[i];
                    l.Width = this.Width;
                }
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Attached to every pane so that reordering by drag works on any pane; disposeCharts_
        /// detaches them before disposal.
        /// </summary>
        private void attachMouseDrag_(bool isAttach, Control ctrl)
        {
            if (isAttach == true)
            {
                ctrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IndicatorDrag_MouseDown);
                ctrl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.IndicatorDrag_MouseMove);
                ctrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.IndicatorDrag_MouseUp);
            }
            else
            {
                ctrl.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.IndicatorDrag_MouseDown);
                ctrl.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.IndicatorDrag_MouseMove);
                ctrl.MouseUp   -= new System.Windows.Forms.MouseEventHandler(this.IndicatorDrag_MouseUp);
            }
        }

        /// <summary>
        /// Returns the first pane, other than current, whose screen rectangle touches a 2x2 box at
        /// the point, or null when the point is over no other pane.
        /// </summary>
        private FiChart2D getActivePanel_(FiChart2D current, Point point)
        {
            FiChart2D retval = null;
            for (int i = 0; i < ChartPanel.Controls.Count; i++)
            {
                Control ctrl = ChartPanel.Controls[i];
                if (ctrl is FiChart2D && (FiChart2D)ctrl != current)
                {
                    FiChart2D fictrl = ctrl as FiChart2D;
                    Rectangle panelrect = fictrl.RectangleToScreen(fictrl.ClientRectangle);
                    Rectangle miracle = new Rectangle(point, new Size(2, 2));
                    if (panelrect.IntersectsWith(miracle))
                    {
                        retval = fictrl;
                        break;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Turns a Y inside ctrl into a Y from the top of ChartPanel by adding the heights of all
        /// controls before it; for example, with panes of 300 and 100 and Y 40 in the second, the
        /// result is 340.
        /// </summary>
        private int getHeight_(Control ctrl, int Y) 
        {
            int retval = 0;
            for (int i = 0 ; i < this.ChartPanel.Controls.Count ; i++)
            {
                Control c = this.ChartPanel.Controls[i];
                if (c == ctrl) {  break; }
                retval += c.Height;
            }
            retval += Y;
            return retval; 
        }

        /// <summary>
        /// selected_ is recorded on any press, but a drag starts only with the left button in
        /// pmDragIndicator mode; MouseUp ignores the release otherwise.
        /// </summary>
        private void IndicatorDrag_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            selected_ = sender as FiChart2D;
            if (e.Button == MouseButtons.Left && selected_.PlotMode == PlotMode.pmDragIndicator)
            {
                this.mdown_point_ = this.PointToScreen(new Point(e.X, e.Y));
                this.Cursor = Cursors.Hand;
                isdrag_ = true;
            }
        }

        /// <summary>
        /// During a drag it finds the pane under the pointer and shows a pointer marker on its
        /// edge. The bottom edge is used when the pointer is below the press point and the top edge
        /// otherwise; for example, a press at screen Y 400 and a pointer at 450 marks the bottom.
        /// </summary>
        private void IndicatorDrag_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            FiChart2D fi = sender as FiChart2D;
            System.Drawing.Point screen_point = this.PointToScreen(new Point(e.X, e.Y));
            System.Drawing.Point mo_point = this.PointToScreen(new Point(e.X, getHeight_(fi, e.Y)));
            
            if (isdrag_ == false || selected_ == null)
            {
                FiChart2D current = this.getActivePanel_(null, mo_point);
                System.Drawing.Rectangle panelrect = fi.RectangleToScreen(fi.ClientRectangle);
            }
            else
            {//Drag led
                FiChart2D current = this.getActivePanel_(selected_, mo_point);
                if (current != null)
                {
                    System.Drawing.Point loc = current.Location;
                    int y = mdown_point_.Y < screen_point.Y ? loc.Y + current.Height : loc.Y;
                        
                    System.Drawing.Point p = new Point(loc.X, y);
                    System.Drawing.Point q = new Point(loc.X + current.Width, y);

                    this.ChartPanel.Refresh(); //fast so that old mark wont be collapsed by new mark

                    // The marker image is an embedded resource named after the executing assembly;
                    // when it is missing no marker is shown and the drag still works.
                    System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".images.left_pointer.gif");
                    
                    if (stream != null)
                    {
                        System.Drawing.Image image = new Bitmap(System.Drawing.Image.FromStream(stream));
                        this.initMarker_(image, p);
                        this.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Reuses one PictureBox while it is alive. Its parent is ChartPanel, so it sits among the
        /// panes until disposeMarker_ removes it.
        /// </summary>
        private void initMarker_(Image image,Point p)
        {
            if (picturebox_ == null || picturebox_.IsDisposed == true)
            {
                picturebox_ = new PictureBox();
            }
            picturebox_.Parent = this.ChartPanel;
            picturebox_.Image = image;
            picturebox_.Width = image.Width;
            picturebox_.Height = image.Height;
            picturebox_.Location = p;
            picturebox_.Refresh();
            picturebox_.Show();
            picturebox_.BringToFront();
        }

        /// <summary>
        /// Detaches the marker from ChartPanel before disposing it and always clears the reference,
        /// so the next drag creates a new one.
        /// </summary>
        private void disposeMarker_()
        {
            try
            {
                if (picturebox_ != null)
                {
                    picturebox_.Parent = null;
                    picturebox_.Dispose();
                }
            }
            finally
            {
                picturebox_ = null;
            }
        }

        /// <summary>
        /// Completes a drag: the dragged pane takes the index of the pane it was dropped on. The
        /// visible X axis is handed over so the last control in the panel keeps showing it, and the
        /// price pane always shows its own axis.
        /// </summary>
        private void IndicatorDrag_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Panel panel = this.ChartPanel;
            FiChart2D fi = sender as FiChart2D;
            if (isdrag_ == true && selected_ != null)
            {
                System.Drawing.Point mo_point = this.PointToScreen(new System.Drawing.Point(e.X, this.getHeight_(fi, e.Y)));
                try
                {
                    FiChart2D current = this.getActivePanel_(this.selected_, mo_point);
                    panel.SuspendLayout();
                    try
                    {
                        if (current != null)
                        {
                            bool is_last_control = false;
                            // When the drop target is currently last, it gives its X axis to the
                            // pane that moves into its place.
                            if (panel.Controls.IndexOf(current) == panel.Controls.Count - 1)
                            {//switching axis
                                current.XAxis1.Hidden = true;
                                current.XAxis1.HideTickText = true;
                                selected_.XAxis1.Hidden = false;
                                selected_.XAxis1.HideTickText = false;
                            }
                            else if (selected_.XAxis1.Hidden == false && panel.Controls.IndexOf(selected_) == panel.Controls.Count - 1)
                            {
                                selected_.XAxis1.Hidden = true;
                                selected_.XAxis1.HideTickText = true;
                                is_last_control = true;
                            }
                            panel.Controls.SetChildIndex(selected_, panel.Controls.IndexOf(current));

                            if (is_last_control == true)
                            {
                                FiChart2D f = panel.Controls[panel.Controls.Count - 1] as FiChart2D;
                                f.XAxis1.Hidden = false;
                                f.XAxis1.HideTickText = false;
                            }

                            if (selected_.IndicatorId == (int)IndicatorType.itPrice)
                            {
                                selected_.XAxis1.Hidden = false;
                                selected_.XAxis1.HideTickText = false;
                            }
                        }
                    }
                    finally
                    {
                        panel.ResumeLayout(true);
                    }
                }
                finally
                {
                    // Drag state is reset in every case. The marker is removed before
                    // sortIndicators_ because that method casts every visible ChartPanel control
                    // to FiChart2D; the profile then records the new pane order.
                    this.isdrag_ = false;
                    this.selected_ = null;
                    panel.Invalidate(true);
                    this.disposeMarker_();
                    this.sortIndicators_();
                    this.Cursor = Cursors.Default;
                    this.Refresh();
                }
            }
        }
        #endregion .Create Chart       
        #endregion Private Method
        #endregion Chart

        #region Design
        /// <summary>
        /// Designer layout. ChartPanel fills BasePanel under TopPanel, which starts hidden until
        /// createTitle_ shows it. TopPanel holds the price and week-range row and the URL row,
        /// which starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.PopupMenu = new System.Windows.Forms.ContextMenu();
            this.DailyMenuItem = new System.Windows.Forms.MenuItem();
            this.WeeklyMenuItem = new System.Windows.Forms.MenuItem();
            this.MonthlyMenuItem = new System.Windows.Forms.MenuItem();
            this.Sep1MenuItem = new System.Windows.Forms.MenuItem();
            this.ProfileNoteMenuItem = new System.Windows.Forms.MenuItem();
            this.Sep2MenuItem = new System.Windows.Forms.MenuItem();
            this.BasePanel = new System.Windows.Forms.Panel();
            this.ChartPanel = new System.Windows.Forms.Panel();
            this.TopPanel = new System.Windows.Forms.Panel();
            this.InnerBottomPanel = new System.Windows.Forms.Panel();
            this.Cntr_priurlLinkLabel = new System.Windows.Forms.LinkLabel();
            this.InnerTopPanel = new System.Windows.Forms.Panel();
            this.TodayHighLowLabel = new System.Windows.Forms.Label();
            this.FundButton = new System.Windows.Forms.Button();
            this.YrHighLowLabel = new System.Windows.Forms.Label();
            this.BasePanel.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.InnerBottomPanel.SuspendLayout();
            this.InnerTopPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // PopupMenu
            // 
            this.PopupMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.DailyMenuItem,
            this.WeeklyMenuItem,
            this.MonthlyMenuItem,
            this.Sep1MenuItem,
            this.ProfileNoteMenuItem,
            this.Sep2MenuItem});
            // 
            // DailyMenuItem
            // 
            this.DailyMenuItem.Checked = true;
            this.DailyMenuItem.Index = 0;
            this.DailyMenuItem.Text = "Day";
            // 
            // WeeklyMenuItem
            // 
            this.WeeklyMenuItem.Index = 1;
            this.WeeklyMenuItem.Text = "Week";
            //
            // MonthlyMenuItem
            // 
            this.MonthlyMenuItem.Index = 2;
            this.MonthlyMenuItem.Text = "Month";
            // 
            // Sep1MenuItem
            // 
            this.Sep1MenuItem.Index = 3;
            this.Sep1MenuItem.Text = "-";
            // 
            // ProfileNoteMenuItem
            // 
            this.ProfileNoteMenuItem.Enabled = false;
            this.ProfileNoteMenuItem.Index = 4;
            this.ProfileNoteMenuItem.Text = "Profiles below";
            // 
            // Sep2MenuItem
            // 
            this.Sep2MenuItem.Index = 5;
            this.Sep2MenuItem.Text = "-";
            // 
            // BasePanel
            // 
            this.BasePanel.Controls.Add(this.ChartPanel);
            this.BasePanel.Controls.Add(this.TopPanel);
            this.BasePanel.Dock = DockStyle.Fill;
            this.BasePanel.Location = new System.Drawing.Point(0, 0);
            this.BasePanel.Name = "BasePanel";
            this.BasePanel.Size = new System.Drawing.Size(800, 550);
            this.BasePanel.TabIndex = 10;
            // 
            // ChartPanel
            // 
            this.ChartPanel.Dock = DockStyle.Fill;
            this.ChartPanel.Location = new System.Drawing.Point(0, 34);
            this.ChartPanel.Name = "ChartPanel";
            this.ChartPanel.Size = new System.Drawing.Size(800, 516);
            this.ChartPanel.TabIndex = 8;
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.InnerBottomPanel);
            this.TopPanel.Controls.Add(this.InnerTopPanel);
            this.TopPanel.Dock = DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(800, 34);
            this.TopPanel.TabIndex = 7;
            this.TopPanel.Visible = false;
            // 
            // InnerBottomPanel
            // 
            this.InnerBottomPanel.BackColor = System.Drawing.SystemColors.Info;
            this.InnerBottomPanel.Controls.Add(this.Cntr_priurlLinkLabel);
            this.InnerBottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InnerBottomPanel.Location = new System.Drawing.Point(0, 20);
            this.InnerBottomPanel.Name = "InnerBottomPanel";
            this.InnerBottomPanel.Size = new System.Drawing.Size(800, 14);
            this.InnerBottomPanel.TabIndex = 5;
            this.InnerBottomPanel.Visible = false;
            // 
            // Cntr_priurlLinkLabel
            // 
            this.Cntr_priurlLinkLabel.AutoSize = true;
            this.Cntr_priurlLinkLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.Cntr_priurlLinkLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cntr_priurlLinkLabel.Location = new System.Drawing.Point(700, 0);
            this.Cntr_priurlLinkLabel.Name = "Cntr_priurlLinkLabel";
            this.Cntr_priurlLinkLabel.Size = new System.Drawing.Size(100, 13);
            this.Cntr_priurlLinkLabel.TabIndex = 9;
            this.Cntr_priurlLinkLabel.TabStop = true;
            this.Cntr_priurlLinkLabel.Text = "Cntr_priurlLinkLabel";
            this.Cntr_priurlLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // InnerTopPanel
            // 
            this.InnerTopPanel.BackColor = System.Drawing.SystemColors.Info;
            this.InnerTopPanel.Controls.Add(this.TodayHighLowLabel);
            this.InnerTopPanel.Controls.Add(this.FundButton);
            this.InnerTopPanel.Controls.Add(this.YrHighLowLabel);
            this.InnerTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.InnerTopPanel.Location = new System.Drawing.Point(0, 0);
            this.InnerTopPanel.Name = "InnerTopPanel";
            this.InnerTopPanel.Size = new System.Drawing.Size(800, 20);
            this.InnerTopPanel.TabIndex = 3;
            // 
            // TodayHighLowLabel
            //             
            this.TodayHighLowLabel.AutoSize = true;
            this.TodayHighLowLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.TodayHighLowLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TodayHighLowLabel.ForeColor = System.Drawing.Color.Navy;
            this.TodayHighLowLabel.Location = new System.Drawing.Point(25, 0);
            this.TodayHighLowLabel.Name = "TodayHighLowLabel";
            this.TodayHighLowLabel.Size = new System.Drawing.Size(105, 13);
            this.TodayHighLowLabel.TabIndex = 12;
            this.TodayHighLowLabel.Text = "TodayHighLowLabel";
            this.TodayHighLowLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FundButton
            // 
            this.FundButton.BackColor = System.Drawing.Color.Gold;
            this.FundButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.FundButton.FlatAppearance.BorderSize = 0;
            this.FundButton.Font = new System.Drawing.Font("Courier New", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FundButton.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.FundButton.Location = new System.Drawing.Point(0, 0);
            this.FundButton.Name = "FundButton";
            this.FundButton.Size = new System.Drawing.Size(25, 20);
            this.FundButton.TabIndex = 11;
            this.FundButton.Text = "i";
            this.FundButton.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.FundButton.UseCompatibleTextRendering = true;
            this.FundButton.UseVisualStyleBackColor = false;
            // 
            // YrHighLowLabel
            // 
            this.YrHighLowLabel.AutoSize = true;
            this.YrHighLowLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.YrHighLowLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.YrHighLowLabel.ForeColor = System.Drawing.Color.Navy;
            this.YrHighLowLabel.Location = new System.Drawing.Point(715, 0);
            this.YrHighLowLabel.Name = "YrHighLowLabel";
            this.YrHighLowLabel.Size = new System.Drawing.Size(85, 13);
            this.YrHighLowLabel.TabIndex = 8;
            this.YrHighLowLabel.Text = "YrHighLowLabel";
            this.YrHighLowLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ChartWin
            //
            this.AutoScroll = true;
            this.Controls.Add(this.BasePanel);            
            this.Name = "ChartWin";
            this.Size = new System.Drawing.Size(800, 550);
            this.BasePanel.ResumeLayout(false);
            this.TopPanel.ResumeLayout(false);
            this.InnerBottomPanel.ResumeLayout(false);
            this.InnerBottomPanel.PerformLayout();
            this.InnerTopPanel.ResumeLayout(false);
            this.InnerTopPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion Design

        #region Inherit IChartWin

        /// <summary>
        /// Stores the given reference. When its profile string differs from the current one, it is
        /// marked modified so the next Chart rebuilds every pane.
        /// </summary>
        [Category("Property")]
        [Description("Profile information")]
        public ProfileInfo ProfileInfo
        {
            get
            {
                return profile_;
            }
            set
            { 
                this.profilechanged_ = (this.profile_.Profile == value.Profile) ? false : true;
                profile_ = value;
                if(profilechanged_==true)
                {
                    this.profile_.isModified = true;
                }
            }
        }

        /// <summary>
        /// Reads the panel's colour, which ApplyChanges and Chart set from BackColor.
        /// </summary>
        [Category("Property")]
        [Description("Black chart background")]        
        public bool isBlack
        {//checking chart bg
            get
            {
                return this.ChartPanel.BackColor == Color.Black ? true : false;
            }
        }

        [Category("Property")]
        [Description("Grid line support")]
        public bool isGrid
        {
            get
            {
                return this.isgrid_;
            }
            set
            {
                this.isgrid_ = value;
            }
        }

        /// <summary>
        /// Takes effect immediately: heights are recomputed and the control is refreshed.
        /// </summary>
        [Category("Property")]
        [Description("Compressed view")]
        public bool isCompress
        {
            get
            {
                return iscompress_;
            }
            set
            {
                iscompress_ = value;
                this.compressview_();
                this.Refresh();
            }
        }

        /// <summary>
        /// Read only by Chart, so a new value applies on the next redraw.
        /// </summary>
        [Category("Property")]
        [Description("Logarithm data")]
        public bool isLogarithm
        {
            get
            {
                return islogarithm_;
            }
            set
            {
                islogarithm_ = value;
            }
        }

        [Category("Property")]
        [Description("Draw fixed label")]
        public bool isDrawFixedLabel
        {
            get
            {
                return isdrawfixedlabel_;
            }
            set
            {
                isdrawfixedlabel_ = value;
            }
        }

        [Category("Property")]
        [Description("The Chart Data.")]
        public string Data
        {
            get
            {
                return this.data_;
            }
            set
            {
                this.data_ = value;
            }
        }
        
        [Category("Property")]
        [Description("Cache")]
        public ICache Cache
        {
            get
            {
                return this.cache_;
            }
            set
            {
                this.cache_ = value;
            }
        }

        /// <summary>
        /// Passed to createChart_ on each Chart call.
        /// </summary>
        [Category("Property")]
        [Description("UserId")]
        public int UserId
        {
            get
            {
                return this.userid_;
            }
            set
            {
                this.userid_ = value;
            }
        }


        [Category("Property")]
        [Description("Title")]
        public string Title
        {
            get
            {
                return this.title_;
            }
            set
            {
                this.title_ = value;
            }
        }

        [Category("Property")]
        [Description("Counter's Property Bag Format")]
        public CounterInfo CounterInfo
        {
            get
            {
                return this.counterinfo_;
            }
            // Also points the cache at the counter's folder, so later cache reads use that
            // egalmeza.
            set
            {
                this.counterinfo_ = value;
                this.cache_.FolderId = this.counterinfo_.FolderId;
            }
        }

        /// <summary>
        /// Print walks this array from chartindex and uses its length to find the last printable
        /// pane.
        /// </summary>
        [Category("Property")]
        [Description("Return Complete Chart Plot list in its Origin for Printing Purpose")]
        public FiChart2D[] Printables
        {
            get
            {
                Panel panel = this.ChartPanel;
                int j = 0;
                for (int i = 0; i < panel.Controls.Count; i++)
                {
                    if (panel.Controls[i] is FiChart2D)
                    {
                        j++;
                    }
                }
                j++;
                FiChart2D[] charts = new FiChart2D[j];
                for (int i = 0; i < panel.Controls.Count; i++)
                {
                    if (panel.Controls[i] is FiChart2D)
                    {
                        charts[i] = (FiChart2D)panel.Controls[i];
                    }
                }
                return charts;
            }
        }

        /// <summary>
        /// Set by createChart_ when it builds the price pane; Compare, CompareList and Reload work
        /// on this pane.
        /// </summary>
        [Browsable(false)]
        [Category("Property")]
        [Description("Return Complete Chart Plot list in its Origin for Printing Purpose")]
        public FiChart2D PriceChart
        {
            get
            {
                return this.pricechart_;
            }
            set
            {
                pricechart_ = value;
            }
        }

        #region InterfaceImplementation_IChartWin
        /// <summary>
        /// Explicit IChartWin members that pass straight through to the Control properties, so COM
        /// clients can size, show and raise the control.
        /// </summary>
        int IChartWin.Width
        {
            get 
            { 
                return this.Width; 
            }
            set 
            { 
                this.Width = value; 
            }
        }
        int IChartWin.Height
        {
            get 
            { 
                return this.Height; 
            }
            set 
            { 
                this.Height = value; 
            }
        }
        bool IChartWin.Visible
        {
            get 
            { 
                return this.Visible; 
            }
            set 
            { 
                this.Visible = value; 
            }
        }
        void IChartWin.BringToFront()
        {
            this.BringToFront();
        }
        #endregion InterfaceImplementation_IChartWin


        #endregion

        #region Declaration 
        /// <summary>
        /// Groups overlay indicators by the id of the pane they are drawn on. Overlays with the
        /// price as parent, shape lines and overlays without a parent go under the price id. A
        /// lookup for an id with no overlays returns a new empty list, never null.
        /// </summary>
        private sealed class OverlaysController
        {
            private IndicatorEx indicatorEx_ = null;
            private Dictionary<int, List<IndicatorInfo>> overlaysIndex_;

            public OverlaysController(IndicatorEx indicatorEx, string[] Indicators)
            {
                indicatorEx_ = indicatorEx;
                overlaysIndex_ = initOverlays_(Indicators);
            }

            private Dictionary<int, List<IndicatorInfo>> initOverlays_(string[] Indicators)
            {
                Dictionary<int, List<IndicatorInfo>> retval = new Dictionary<int, List<IndicatorInfo>>();
                for (int i = 0; i < Indicators.Length; i++)
                {
                    if (string.IsNullOrEmpty(Indicators[i].Trim())) { continue; }
                    string uniqueid = Indicators[i];                    
                    IndicatorInfo ind = new IndicatorInfo();
                    ind.UniqueId = uniqueid;
                    ind = indicatorEx_.Translate(ind);
                    if (ind.Type != IndicatorType.itUndefined)
                    {
                        if (ind.isOverlay == true)
                        {
                            // Same default as mapdefault_: Bollinger and SAR without a parent
                            // attach to the price pane with child 4, so the model and the panes
                            // place these overlays alike.
                            if (ind.Type == IndicatorType.itBollinger || ind.Type == IndicatorType.itSAR) 
                            { //special case
                                if (ind.ParentId == -1)
                                { 
                                    ind.ParentId = (int)IndicatorType.itPrice; 
                                }
                                if (ind.ChildId == 0 && ind.ParentId == (int)IndicatorType.itPrice)
                                {
                                    ind.ChildId = 4; //Close
                                }
                            }
                            if (ind.ParentId == (int)IndicatorType.itPrice || ind.OverlayType == OverlayType.otShapeLine || 
                                ind.ParentId == -1)
                            {
                                int key = (int)IndicatorType.itPrice;
                                if (!retval.ContainsKey(key))
                                {
                                    retval.Add(key,new List<IndicatorInfo>());
                                }
                                retval[key].Add(ind);
                            }
                            else
                            {
                                if (retval.ContainsKey(ind.ParentId) == false)
                                {
                                    retval.Add(ind.ParentId, new List<IndicatorInfo>());
                                }
                                retval[ind.ParentId].Add(ind);
                            }
                        }
                    }
                }
                return retval;
            }

            /// <summary>
            /// Callers may add to the returned list; for an unknown id the empty list is a fresh
            /// one that is not stored back.
            /// </summary>
            public List<IndicatorInfo> this[int Id]
            {
                get
                {
                    if (overlaysIndex_.ContainsKey(Id))
                    {
                        return overlaysIndex_[Id];
                    }
                    else
                    {
                        return new List<IndicatorInfo>();
                    }
                }
            }
           
        }

        /// <summary>
        /// Price-pane X window saved by scaleXAxis_ and restored by ApplyLastScale.
        /// </summary>
        private struct ChartMinMax
        {
            public double Min;
            public double Max;
        }
        /// <summary>
        /// Mutable struct kept in a field, so statements such as worldpos_.Length = ... change it
        /// in place; a copy held in a local variable would not update the field.
        /// </summary>
        private struct WorldPos
        {
            public double DataWorldMax;
            public DateTime Ldate;
            public double Length;
        }

        #endregion Declaration
    }
}
