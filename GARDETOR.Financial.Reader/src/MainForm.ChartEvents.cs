/*
 * Handles chart events and the toolbar and menu commands of the main window, and applies each one
 * to the chart on the active page. Nearly every handler first fetches that chart with
 * controller_.Get(ParentId), reports through verbose_ when there is none, then changes the chart
 * and keeps the paired toolbar button and menu item in step. initFilterEvents_ must run before any
 * toolbar does anything, since it enables the strips and attaches their click handlers. The
 * drawMode_ field carries the current draw style into charts as they finish loading, and the
 * exchange cache exchcache_ supplies fundamental data for the loaded or clicked ticker.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Controls;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.Systems;
using GARDETOR.UI.Component;
using GARDETOR.UI.Component.CustomEx;

namespace GARDETOR.Financial.Reader
{
    public partial class MainForm
    {
        #region Chart Event Implementation

        /// <summary>
        /// Looks up fund info for the clicked counter on the given egalmeza. Returns null when the
        /// ticker is not in the egalmeza cache.
        /// </summary>
        private CounterFundInfo chartFundInfoClick(CounterInfo counterInfo, string Egalmeza)
        {
            // The ticker string is the cache key for the lookups below.
            string Ticker = counterInfo.Counter;
            //
            //if we have change folder group we want to change the last used id
            //
            if (folderid_ != counterInfo.FolderId)
            {
                // Remembers the clicked counter's folder as the last used one, so later work
                // follows the folder group the user is now in.
                folderid_ = counterInfo.FolderId;
            }
            // Loads the fund list for the egalmeza before isFound is asked, so the lookup runs on
            // that egalmeza's list.
            exchcache_.GetFundList(Egalmeza);
            // GetExchId returns -1 for an egalmeza it does not know, which marks the egalmeza as
            // unsupported.
            exchcache_.isSupported = (cache_.GetExchId(Egalmeza) != -1);
            // Only a ticker found in the freshly loaded list is returned; any other ticker,
            // including one on an unsupported egalmeza, gives null.
            if (exchcache_.isFound(Ticker))
            {
                return exchcache_[Ticker];
            }
            return null;
        }

        /// <summary>
        /// chart page load complete event.
        /// </summary>
        private void chart_OnChartLoaded(IChartWin chart, string Ticker, ProfileInfo profile, ref bool isSupportedExch, ref bool isFundInfo, ref CounterFundInfo cfundinfo)
        {
            //
            //set the draw style
            //
            setDrawMode_(chart, drawMode_);
            // The draw style is applied before the chart's settings are copied to the UI, so a
            // freshly loaded chart starts in the mode held by drawMode_ (for example dsCrosshair
            // when initFilterEvents_ set it).
            chartToUIsettings_(chart);
            // The support flag is recomputed from the loaded chart's own exchange folder, not from
            // the last egalmeza clicked, so a page switch to another exchange updates it.
            exchcache_.isSupported = (cache_.GetExchId(chart.Cache.ExchFolderShortName) != -1);
            // The ref outputs report back to the chart whether fundamentals can be shown for this
            // page.
            isSupportedExch = exchcache_.isSupported;
            // The tab control shows fundamental features only for an exchange the cache knows.
            MainTabControl.IsFundamental = isSupportedExch;
            if (isSupportedExch)
            {
                // isFundInfo is true only when the ticker is in the exchange's fund list; when it
                // is false, cfundinfo keeps the value the caller passed in.
                isFundInfo = exchcache_.isFound(Ticker);
                if (isFundInfo)
                {
                    cfundinfo = exchcache_[Ticker];
                    // With the FundIsSearch setting on, the found fund info also starts a search
                    // right away.
                    if (Config.general.FundIsSearch)
                    {
                        CurrentSearch(cfundinfo);
                    }
                }
            }
            else
            {
                // An unsupported exchange always reports no fund info, whatever the ticker.
                isFundInfo = false;
            }
        }

        /// <summary>
        /// Receives the data under the chart pointer: a counter description, the point's date and
        /// one dictionary of legend entries per chart pane.
        /// </summary>
        private void chart_CounterPointInfo(string CounterDesc, DateTime dt, List<Dictionary<string, LegendInfo>> legendlist)
        { 
            // The info window is only filled while it exists and is shown; a hidden or closed
            // window drops the update, so no data piles up for it.
            if (chartInfoWindow != null && chartInfoWindow.Visible == true)
            {
                chartInfoWindow.Text = CounterDesc;
                chartInfoWindow.VerboseInfo(dt, legendlist);
            }
        }
        #endregion

        #region ToolbarEvents

        /// <summary>
        /// Shows or hides the draw and chart toolbars from the chart configuration; the zoom strip
        /// is not affected here.
        /// </summary>
        private void initFilterToolbar_()
        {
            //
            // filter builtin toolbars
            //
            DrawToolStrip.Visible = Config.chart.ToolBarDraw;
            ChartToolStrip.Visible = Config.chart.ToolBarChart;
        }

        /// <summary>
        /// isConnect tells whether a connection is up; the tools stay usable offline only when the
        /// configuration allows offline data.
        /// </summary>
        private void initFilterEvents_(bool isConnect)
        {
            //
            // filter menu item events
            //
            ZoomToolStrip.Enabled = (isConnect || Config.prop.isOfflineData) ? true : false;
            // Each strip and button follows the same test: enabled when connected or when offline
            // data is allowed, otherwise disabled.
            ChartToolStrip.Enabled = (isConnect || Config.prop.isOfflineData) ? true : false;
            DrawToolStrip.Enabled = (isConnect || Config.prop.isOfflineData) ? true : false;
            ChartPropStripButton.Enabled = (isConnect || Config.prop.isOfflineData) ? true : false;
            CrosshairStripButton.Enabled = (isConnect || Config.prop.isOfflineData) ? true : false;
            DragIndicatorButton.Enabled = (isConnect || Config.prop.isOfflineData) ? true : false;
            // The crosshair default from the configuration is applied only when its button is
            // usable, and it also sets drawMode_ so the next loaded chart starts in crosshair
            // mode.
            if (CrosshairStripButton.Enabled && Config.chart.isCrosshair)
            {
                CrosshairStripButton.Checked = true;
                drawMode_ = DrawStyle.dsCrosshair;
            }
            ChartInfoStripButton.Enabled = (isConnect || Config.prop.isOfflineData) ? true : false;
            PreviewStripButton.Enabled = (isConnect || Config.prop.isOfflineData) ? true : false;
            //
            // init toolbar event
            //
            DrawTool_InitEvent(false);
            // All handlers are detached first so a repeated call cannot attach the same handler
            // twice, which would run each click more than once. A delegate built with new for the
            // same method and target counts as equal, so -= removes the earlier subscription.
            ZoomTool_InitEvent(false);
            ChartTool_InitEvent(false);
            // After the detach, handlers are attached again only when connected; when not
            // connected the toolbars end up with no click handlers even if they are enabled for
            // offline data.
            if (isConnect)
            {
                DrawTool_InitEvent(true);
                ZoomTool_InitEvent(true);
                ChartTool_InitEvent(true);
            }
            else
            {
                DrawTool_InitEvent(false);
                ZoomTool_InitEvent(false);
                ChartTool_InitEvent(false);
            }
        }

        /// <summary>
        /// isInit true attaches the chart tool click handlers and false detaches them; the two
        /// branches must list the same pairs, or a detach would leave a handler behind.
        /// </summary>
        private void ChartTool_InitEvent(bool isInit)
        {
            if (isInit)
            {
                //
                // view ie "reader" chart tools
                //
                ChartPropStripButton.Click += new EventHandler(PropertyMenuItem_Click);
                LogarithmStripButton.Click += new EventHandler(LogarithmMenuItem_Click);
                ChartDetailsMenuItem.Click += new EventHandler(ChartDetailsMenuItem_Click);
                // The chart info strip button and the chart details menu item share one handler,
                // so both run the same toggle.
                ChartInfoStripButton.Click += new EventHandler(ChartDetailsMenuItem_Click);
                PreviewStripButton.Click += new EventHandler(PreviewMenuItem_Click);
                SaveEnvStripButton.Click += new EventHandler(SaveEnvMenuItem_Click);
                SettingStripButton.Click += new EventHandler(SettingMenuItem_Click);
            }
            else
            {
                //
                // view ie "reader" chart tools
                //
                ChartPropStripButton.Click -= new EventHandler(PropertyMenuItem_Click);
                LogarithmStripButton.Click -= new EventHandler(LogarithmMenuItem_Click);
                ChartDetailsMenuItem.Click -= new EventHandler(ChartDetailsMenuItem_Click);
                ChartInfoStripButton.Click -= new EventHandler(ChartDetailsMenuItem_Click);
                PreviewStripButton.Click -= new EventHandler(PreviewMenuItem_Click);
                SaveEnvStripButton.Click -= new EventHandler(SaveEnvMenuItem_Click);
                SettingStripButton.Click -= new EventHandler(SettingMenuItem_Click);
            }
        }

        private void SaveSettingStripButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the chart property dialog for the profile of the active chart, or tells the user
        /// that there is none.
        /// </summary>
        private void PropertyMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("No chart property to show.", MessageBoxIcon.Asterisk);
                return;
            }
            invokeChartProp_(chart.ProfileInfo);
        }

        private void LogarithmMenuItem_Click(object sender, EventArgs e)
        {
            // The button's state is flipped here by hand rather than left to the button, and the
            // menu item copies it. The check marks change even when no chart is open, while the
            // chart itself is only changed when one exists.
            LogarithmStripButton.CheckState = LogarithmStripButton.Checked ? CheckState.Unchecked : CheckState.Checked;
            LogarithmMenuItem.Checked = LogarithmStripButton.Checked;
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null) { return; }
            chart.isLogarithm = LogarithmStripButton.Checked;
            // Reload is needed so the chart is redrawn on the new scale.
            chart.Reload();
        }

        private void ChartDetailsMenuItem_Click(object sender, EventArgs e)
        {
            // The button's check mark is the source of the on/off state; the menu item only
            // mirrors it.
            ChartInfoStripButton.Checked = !ChartInfoStripButton.Checked;
            ChartDetailsMenuItem.Checked = ChartInfoStripButton.Checked;
            if (chartInfoWindow != null && chartInfoWindow.Visible == true)
            {
                // brings to foreground
                chartInfoWindow.BringToFront();
            }
            else
            {
                // A new info window is created whenever the old one is missing or not visible, so
                // a hidden window is replaced rather than shown again.
                chartInfoWindow = new ChartInfoWindow();
                // show the pop-up window
                chartInfoWindow.ShowMe();
            }
            // The hide setting is stored as the inverse of the button. For example, turning the
            // button on stores ChartInfoHide false and shows the window; turning it off stores
            // true and hides it.
            Config.chart.ChartInfoHide = !ChartInfoStripButton.Checked;
            if (!Config.chart.ChartInfoHide) { chartInfoWindow.ShowMe(); }
            else { chartInfoWindow.Hide(); }
        }

        /// <summary>
        /// Shows a full-screen print preview of the active chart; any failure while setting up or
        /// showing it is reported in a message box and not thrown.
        /// </summary>
        private void PreviewMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("No active chart available to perform this function.", MessageBoxIcon.Asterisk);
                return;
            }

            try
            {
                PrintPreviewDialog preview = new PrintPreviewDialog();
                // The shared PrintDocument is set up before the dialog gets it, which resets the
                // page counters so each preview starts at the first page.
                initPrintDoc_(chart.CounterInfo.Counter, true);
                //
                //setup print preview dialog
                //
                preview.DesktopLocation = Screen.PrimaryScreen.Bounds.Location;
                // The preview dialog is sized to the whole primary screen, starting at its
                // top-left corner.
                preview.Width = Screen.PrimaryScreen.Bounds.Width;
                preview.Height = Screen.PrimaryScreen.Bounds.Height;
                preview.Document = PrintDocument;
                preview.ShowDialog();
            }
            catch (Exception error)
            {
                verbose_("Unexpected print preview issue.\nState: " + error.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prepares the shared PrintDocument for the active chart. The caller must make sure a
        /// chart exists and that its Printables array has at least one entry, since both are used
        /// without checks.
        /// </summary>
        private void initPrintDoc_(string Ticker, bool Portrait)
        {
            IChartWin ichart = controller_.Get(ParentId);
            FiChart2D[] charts = ichart.Printables;
            // Orientation is chosen from the first printable chart's width: a width of 900 prints
            // landscape, while 805 or less, such as 800, prints portrait.
            PrintDocument.DefaultPageSettings.Landscape = charts[0].Width > 805 ? true : false;
            // printpage_ and printindex_ are reset so printing starts again from the first page
            // and the first printable chart.
            printpage_ = 0;
            printindex_ = 0;
            PrintDocument.DocumentName = LocalConfig.ProductName + " - Print " + Ticker;
            //
            // set portrait; margin
            //
            if (Portrait)
            {
                // Margins are copied from the chart only when Portrait is true; otherwise the
                // document keeps its current margins.
                PrintDocument.DefaultPageSettings.Margins.Top = ichart.TopMargin;
                PrintDocument.DefaultPageSettings.Margins.Left = ichart.LeftMargin;
                PrintDocument.DefaultPageSettings.Margins.Right = ichart.RightMargin;
                PrintDocument.DefaultPageSettings.Margins.Bottom = ichart.BottomMargin;
            }
        }

        /// <summary>
        /// Saves the tab page order to the configuration and, when a chart is open, also stores its
        /// profile.
        /// </summary>
        private void SaveEnvMenuItem_Click(object sender, EventArgs e)
        {
            string emsg = "Views setting saved.";
            //
            //save profile
            //
            Config.general.PageVwOrder = tickerview_.PageVwOrder;
            // The page order is stored before the chart check, so it is saved even when there is
            // no chart; the user then sees only the views message.
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_(emsg, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                Profiler profiler = new Profiler();
                // The profile is written through a new Profiler, and any exception it raises is
                // shown to the user instead of being passed on.
                profiler.Update(chart.ProfileInfo);
                verbose_(emsg + "\nProfile [" + chart.ProfileInfo.Description + "] saved.", MessageBoxIcon.Asterisk);
            }
            catch (Exception error)
            {
                verbose_("Save Profile Error\nState: " + error.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs the settings dialog and, when it reports success, reloads the configuration and
        /// applies it to the menus, toolbars, notes panel, ticker view and every chart. The dialog
        /// is always disposed in the finally block, whatever the outcome.
        /// </summary>
        private void SettingMenuItem_Click(object sender, EventArgs e)
        {
            Settings settings = new Settings();
            try
            {
                // The dialog is given the ticker view's current tab names, tab texts and history
                // as strings, and may change them through the ref argument.
                SettingsInfo sinfo = new SettingsInfo();
                sinfo.pageNameString = tickerview_.TabNameString;
                sinfo.pageTextString = tickerview_.TabTextString;
                sinfo.HistoryVwValue = tickerview_.HistoryView.ViewToString();
                // Execute returns false when the user does not confirm, and then nothing is
                // applied.
                if (settings.Execute(UIUserType, ref sinfo))
                {
                    // The configuration is reloaded first, so every line below reads the newly
                    // saved values.
                    Config.Reload();
                    AdvScanMenuItem.Visible = Config.general.isStockScan;
                    OptionSep1MenuItem.Visible = Config.general.isStockScan;
                    PortfolioMenuItem.Visible = Config.general.isPortfolio;
                    DrawToolStrip.Visible = Config.chart.ToolBarDraw;
                    ChartToolStrip.Visible = Config.chart.ToolBarChart;
                    ChartSplitContainer.Panel2Collapsed = Config.chart.NotesIsMinimize;
                    EditNotesMenuItem.Enabled = Config.chart.NotesIsSupport;
                    NotesTPanel.Visible = Config.chart.NotesIsSupport;
                    MultiChartMenuItem.Checked = Config.chart.isMulti;
                    // Without notes support the notes panel is forced closed and NotesIsMinimize
                    // is set to false, the NotesIsSupport value, overriding what was assigned to
                    // the panel two lines above.
                    if (Config.chart.NotesIsSupport == false)
                    {
                        ChartSplitContainer.Panel2Collapsed = true;
                        Config.chart.NotesIsMinimize = Config.chart.NotesIsSupport;
                    }
                    if (tickerview_ != null)
                    {
                        tickerview_.IsHistoryVw = Config.general.isHistoryVw;
                        // History is cleared when the user asked for it or when the history view
                        // has been turned off.
                        if ((sinfo.isClearHistory) || !tickerview_.IsHistoryVw)
                        {
                            tickerview_.HistoryView.Clear();
                        }
                        tickerview_.IsPortfolio = Config.general.isPortfolio;
                        tickerview_.IsStockScan = Config.general.isStockScan;
                        // The ticker view menu is rebuilt with the current session so it matches
                        // the new portfolio and stock scan flags.
                        tickerview_.InitMenu(session_);
                        tickerview_.PageVwOrder = Config.general.PageVwOrder;
                    }
                    // A visible info window is shown again so it takes the new settings.
                    if (chartInfoWindow != null && chartInfoWindow.Visible == true)
                    {
                        chartInfoWindow.ShowMe();
                    }
                    IChartWin chart = controller_.Get(ParentId);
                    // With no active chart a blank page is created and the method stops, so the
                    // charts on other tab pages are not updated in that case.
                    if (chart == null)
                    {
                        createEmptyPage();
                        return;
                    }
                    // The selected page is remembered so the loop can skip it; its chart is
                    // updated after the loop through the IChartWin interface.
                    int index = MainTabControl.SelectedIndex;
                    if (MainTabControl.TabPages.Count > 0)
                    {
                        foreach (TabPageEx page in MainTabControl.TabPages)
                        {
                            // Every page, including the selected one, gets the new background
                            // color.
                            page.BackColor = Color.FromArgb(Config.chart.ColorBg);
                            //
                            // set back-color, grid and size of the charts on the other pages
                            //
                            if (page != MainTabControl.TabPages[index] && page.Controls.Count > 0)
                            {
                                foreach (Control c in page.Controls)
                                {
                                    // Only ChartWin controls on the other pages get the grid, pane
                                    // heights, fixed label flag and color, followed by
                                    // ApplyChanges so the new values take effect.
                                    if (c is ChartWin)
                                    {
                                        ((c as ChartWin) as Control).BackColor = Color.FromArgb(Config.chart.ColorBg);
                                        ((c as ChartWin)).isGrid = Config.chart.isGrid;
                                        ((c as ChartWin)).HeightPrice = Config.chart.PrcHeight;
                                        ((c as ChartWin)).HeightIndicator = Config.chart.IndHeight;
                                        ((c as ChartWin)).isDrawFixedLabel = Config.chart.DrawFixedLabel;
                                        ((c as ChartWin)).ApplyChanges();
                                    }
                                }
                            }
                        }
                    }
                    // The active chart gets the same set of values as the charts on the other
                    // pages, then ApplyChanges.
                    chart.BackColor = Color.FromArgb(Config.chart.ColorBg);
                    chart.isGrid = Config.chart.isGrid;
                    chart.HeightPrice = Config.chart.PrcHeight;
                    chart.HeightIndicator = Config.chart.IndHeight;
                    chart.isDrawFixedLabel = Config.chart.DrawFixedLabel;
                    chart.ApplyChanges();
                }
            }
            finally
            {
                settings.Dispose();
            }
        }

        /// <summary>
        /// Keeps a single indicator builder window: a new one is made only when none exists or the
        /// old one was disposed, otherwise the open one is brought to the front.
        /// </summary>
        private void IndicatorBuilderMenuItem_Click(object sender, EventArgs e)
        {
            if (builder == null || builder.IsDisposed == true)
            {
                builder = new IndicatorBuilder();
                builder.Execute();
            }
            else
            {
                builder.BringToFront();
            }
        }

        /// <summary>
        /// isInit true attaches the drawing and menu button handlers and false detaches them, in
        /// the same pattern as ChartTool_InitEvent.
        /// </summary>
        private void DrawTool_InitEvent(bool isInit)
        {
            if (isInit)
            {
                //
                // view ie "reader" chart tools
                //
                PeriodStripButton.Click += new EventHandler(PeriodStripButton_Click);
                ChartTypeStripButton.Click += new EventHandler(ChartTypeStripButton_Click);
                IndicatorStripButton.Click += new EventHandler(IndicatorStripButton_Click);
                ButtonProfiles.Click += new EventHandler(ButtonProfiles_Click);
                ButtonCompare.Click += new EventHandler(ButtonCompare_Click);
                PointerStripButton.Click += new EventHandler(PointerMenuItem_Click);
                TrendLineButton.Click += new EventHandler(TrendlineMenuItem_Click);
                ConstHorizLineButton.Click += new EventHandler(ConstHorizLineMenuItem_Click);
                FiboRetStripButton.Click += new EventHandler(FiboRetMenuItem_Click);
                FiboExtStripButton.Click += new EventHandler(FiboExtMenuItem_Click);
                UndoLineStripButton.Click += new EventHandler(UndoLineMenuItem_Click);
                ClearAllLineStripButton.Click += new EventHandler(ClearLineMenuItem_Click);
                CrosshairStripButton.Click += new EventHandler(CrosshairMenuItem_Click);
                DragIndicatorButton.Click += new EventHandler(DragIndicatorMenuItem_Click);
            }
            else
            {
                //
                // view ie "reader" chart tools
                //
                PeriodStripButton.Click -= new EventHandler(PeriodStripButton_Click);
                ChartTypeStripButton.Click -= new EventHandler(ChartTypeStripButton_Click);
                IndicatorStripButton.Click -= new EventHandler(IndicatorStripButton_Click);
                ButtonProfiles.Click -= new EventHandler(ButtonProfiles_Click);
                ButtonCompare.Click -= new EventHandler(ButtonCompare_Click);
                PointerStripButton.Click -= new EventHandler(PointerMenuItem_Click);
                TrendLineButton.Click -= new EventHandler(TrendlineMenuItem_Click);
                ConstHorizLineButton.Click -= new EventHandler(ConstHorizLineMenuItem_Click);
                FiboRetStripButton.Click -= new EventHandler(FiboRetMenuItem_Click);
                FiboExtStripButton.Click -= new EventHandler(FiboExtMenuItem_Click);
                UndoLineStripButton.Click -= new EventHandler(UndoLineMenuItem_Click);
                ClearAllLineStripButton.Click -= new EventHandler(ClearLineMenuItem_Click);
                CrosshairStripButton.Click -= new EventHandler(CrosshairMenuItem_Click);
                DragIndicatorButton.Click -= new EventHandler(DragIndicatorMenuItem_Click);
            }
        }

        /// <summary>
        /// Opens the period context menu at the cursor; the screen position is converted to form
        /// client coordinates because Show places the menu relative to the form.
        /// </summary>
        private void PeriodStripButton_Click(object sender, EventArgs e)
        {
            ContextMenu menu = (ContextMenu)periodmenu_.Menu;
            menu.Show(this, this.PointToClient(Cursor.Position));
        }

        private void ChartTypeStripButton_Click(object sender, EventArgs e)
        {
            ContextMenu menu = (ContextMenu)charttypemenu_.Menu;
            menu.Show(this, this.PointToClient(Cursor.Position));
        }

        private void IndicatorStripButton_Click(object sender, EventArgs e)
        {
            ContextMenu menu = (ContextMenu)indicatormenu_.Menu;
            menu.Show(this, this.PointToClient(Cursor.Position));
        }

        private void ButtonProfiles_Click(object sender, EventArgs e)
        {
            ContextMenu menu = (ContextMenu)profilemenu_.Menu;
            menu.Show(this, this.PointToClient(Cursor.Position));
        }

        /// <summary>
        /// Lets the user pick tickers to compare with the active chart's counter, and switches the
        /// chart to compare mode when the dialog succeeds.
        /// </summary>
        private void ButtonCompare_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not compare chart (no chart surface).", MessageBoxIcon.Asterisk);
                return;
            }

            bool isgood = false;
            // The chart's current compare list is passed by reference, so the dialog can edit it
            // and the result is then handed to Compare.
            List<string> clist = chart.CompareList;
            CompareTicker comp = new CompareTicker();
            try
            {
                isgood = comp.Execute(UIUserType, chart.CounterInfo.Counter, cache_, cache_.TickersByTable, ref clist);
            }
            finally
            {
                // The dialog is disposed even when Execute throws; the exception still propagates.
                comp.Dispose();
            }
            if (isgood)
            {
                // The chart type is set and the chart reloaded before Compare is called, so the
                // list is applied to a chart already in compare mode.
                chart.ProfileInfo.ChartType = ChartType.ctCompare;
                chart.Reload();
                chart.Compare(clist);
            }
        }

        private void PointerMenuItem_Click(object sender, EventArgs e)
        {
            // Picking the pointer always checks both the menu item and the strip button; the draw
            // mode is only changed when a chart exists.
            PointerMenuItem.Checked = true;
            PointerStripButton.Checked = true;
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null) { return; }
            setDrawMode_(chart, DrawStyle.dsCursor);
        }

        private void CrosshairMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not show crosshair (no chart surface).", MessageBoxIcon.Asterisk);
                return;
            }
            // The menu item's check mark is the toggle state: checked gives crosshair mode,
            // unchecked returns to the plain cursor.
            CrosshairMenuItem.Checked = !CrosshairMenuItem.Checked;
            if (CrosshairMenuItem.Checked)
            {
                setDrawMode_(chart, DrawStyle.dsCrosshair);
            }
            else
            {
                setDrawMode_(chart, DrawStyle.dsCursor);
            }
        }

        private void TrendlineMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not add trend line (no chart surface).", MessageBoxIcon.Asterisk);
                return;
            }
            // Clicking toggles between trend line mode and no plot mode. For example, from
            // pmTrendline a click gives pmNone and the pointer button takes the result of
            // switching to the cursor; from any other mode it gives pmTrendline and the trend line
            // button takes the result of setDrawMode_.
            chart.PlotMode = chart.PlotMode == PlotMode.pmTrendline ? PlotMode.pmNone : PlotMode.pmTrendline;
            if (chart.PlotMode != PlotMode.pmTrendline)
            {
                PointerStripButton.Checked = setDrawMode_(chart, DrawStyle.dsCursor);
            }
            else
            {
                TrendLineButton.Checked = setDrawMode_(chart, DrawStyle.dsTrendLine);
            }
            // The menu item copies the trend line button's check state as it stands after the
            // toggle.
            TrendlineMenuItem.Checked = TrendLineButton.Checked;
        }

        private void ConstHorizLineMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not add constant horizontal line (no chart surface).", MessageBoxIcon.Asterisk);
                return;
            }
            // Same toggle as the trend line handler, for constant horizontal lines: a second click
            // returns to pmNone and the cursor.
            chart.PlotMode = chart.PlotMode == PlotMode.pmConsHorizLine ? PlotMode.pmNone : PlotMode.pmConsHorizLine;
            if (chart.PlotMode != PlotMode.pmConsHorizLine)
            {
                PointerStripButton.Checked = setDrawMode_(chart, DrawStyle.dsCursor);
            }
            else
            {
                ConstHorizLineButton.Checked = setDrawMode_(chart, DrawStyle.dsConstHorizLine);
            }
            ConstHorizLineMenuItem.Checked = ConstHorizLineButton.Checked;
        }

        private void DragIndicatorMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not drag indicator (no chart surface).", MessageBoxIcon.Asterisk);
                return;
            }
            // Same toggle, for dragging indicators between panes.
            chart.PlotMode = chart.PlotMode == PlotMode.pmDragIndicator ? PlotMode.pmNone : PlotMode.pmDragIndicator;
            if (chart.PlotMode != PlotMode.pmDragIndicator)
            {
                PointerStripButton.Checked = setDrawMode_(chart, DrawStyle.dsCursor);
            }
            else
            {
                DragIndicatorButton.Checked = setDrawMode_(chart, DrawStyle.dsDragIndicator);
            }
            DragIndicatorMenuItem.Checked = DragIndicatorButton.Checked;
            //
            // activate fixed scales
            //
            if (DragIndicatorButton.Checked)
            {
                CompressViewMenuItem.Checked = true;
                CompressStripButton.Checked = true;
                chart.isCompress = true;
            }
        }

        private void FiboRetMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not add fibonacci (no chart surface).", MessageBoxIcon.Asterisk);
                return;
            }
            // Same toggle as the trend line handler, for Fibonacci retracement.
            chart.PlotMode = chart.PlotMode == PlotMode.pmFibonacciRet ? PlotMode.pmNone : PlotMode.pmFibonacciRet;
            if (chart.PlotMode != PlotMode.pmFibonacciRet)
            {
                PointerStripButton.Checked = setDrawMode_(chart, DrawStyle.dsCursor);
            }
            else
            {
                FiboRetStripButton.Checked = setDrawMode_(chart, DrawStyle.dsFibonacciRet);
            }
            FiboRetMenuItem.Checked = FiboRetStripButton.Checked;
        }

        private void FiboExtMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not add fibonacci (no chart surface).", MessageBoxIcon.Asterisk);
                return;
            }
            // Same toggle as the trend line handler, for Fibonacci extension.
            chart.PlotMode = chart.PlotMode == PlotMode.pmFibonacciExt ? PlotMode.pmNone : PlotMode.pmFibonacciExt;
            if (chart.PlotMode != PlotMode.pmFibonacciExt)
            {
                PointerStripButton.Checked = setDrawMode_(chart, DrawStyle.dsCursor);
            }
            else
            {
                FiboExtStripButton.Checked = setDrawMode_(chart, DrawStyle.dsFibonacciExt);
            }
            FiboExtMenuItem.Checked = FiboExtStripButton.Checked;
        }

        private void ClearLineMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("No draw item(s) to clear (no chart surface).", MessageBoxIcon.Asterisk);
                return;
            }
            // Removes every drawn item from the active chart at once, while UndoLineMenuItem_Click
            // removes only the most recent one.
            chart.DeleteAll();
        }

        private void UndoLineMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not undo lines (no chart surface).", MessageBoxIcon.Asterisk);
                return;
            }
            chart.UndoLastDraw();
        }

        /// <summary>
        /// isInit true attaches the zoom, compress and period range handlers and false detaches
        /// them, in the same pattern as the other toolbars.
        /// </summary>
        private void ZoomTool_InitEvent(bool isInit)
        {
            if (isInit)
            {
                ZoomInStripButton.Click += new EventHandler(ZoomInMenuItem_Click);
                ZoomOutStripButton.Click += new EventHandler(ZoomOutMenuItem_Click);
                ZoomResetStripButton.Click += new EventHandler(ZoomResetMenuItem_Click);
                CompressStripButton.Click += new EventHandler(CompressViewMenuItem_Click);
                ButtonPeriodRange.Click += new EventHandler(ButtonPeriodRange_Click);
            }
            else
            {
                ZoomInStripButton.Click -= new EventHandler(ZoomInMenuItem_Click);
                ZoomOutStripButton.Click -= new EventHandler(ZoomOutMenuItem_Click);
                ZoomResetStripButton.Click -= new EventHandler(ZoomResetMenuItem_Click);
                CompressStripButton.Click -= new EventHandler(CompressViewMenuItem_Click);
                ButtonPeriodRange.Click -= new EventHandler(ButtonPeriodRange_Click);
            }
        }

        private void ZoomInMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not zoom in non-chart surface.", MessageBoxIcon.Asterisk);
                return;
            }
            chart.ZoomIn();
            // After zooming, the chart's window range is copied back to the UI control, truncated
            // to an int.
            UIWindowRange = (int)chart.WindowRange;
        }

        private void ZoomOutMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not zoom out non chart surface.", MessageBoxIcon.Asterisk);
                return;
            }
            chart.ZoomOut();
            UIWindowRange = (int)chart.WindowRange;
            // Zooming out also moves the scroll bar position to 50.
            UIScrollBar = 50;
        }

        private void ZoomResetMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not reset non chart surface.", MessageBoxIcon.Asterisk);
                return;
            }
            // A reset leaves UIWindowRange as it was and only sets the scroll bar position to 50.
            chart.ZoomReset();
            UIScrollBar = 50;
        }

        private void CompressViewMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("Can not change compress view on non chart surface.", MessageBoxIcon.Asterisk);
                return;
            }
            // The button's state is flipped by hand as in the logarithm handler; the menu item and
            // the chart's compress flag follow it.
            CompressStripButton.CheckState = CompressStripButton.Checked ? CheckState.Unchecked : CheckState.Checked;
            CompressViewMenuItem.Checked = CompressStripButton.Checked;
            chart.isCompress = CompressStripButton.Checked;
            // Changing the compressed view while in drag indicator mode drops back to the cursor,
            // since drag mode relies on the compressed view it turned on.
            if (drawMode_ == DrawStyle.dsDragIndicator)
            {
                setDrawMode_(chart, DrawStyle.dsCursor);
            }
        }

        private void ButtonPeriodRange_Click(object sender, EventArgs e)
        {
            ContextMenu menu = (ContextMenu)periodrangemenu_.Menu;
            menu.Show(this, this.PointToClient(Cursor.Position));
        }

        #endregion

        #region UIComponent

        private void Stock_noTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Acts only on the Enter key; every other key falls through to the text box unchanged.
            if (e.KeyChar == '\r')
            {
                // Switches away from a non-chart page before reading the counter, so the new chart
                // opens on a chart page.
                SwapNonChartPage();
                //
                // create stock info from the selected page
                //
                CounterInfo cinfo = UICounterInfo;
                // An empty or null counter makes the Enter key do nothing.
                if (string.IsNullOrEmpty(cinfo.Counter))
                {
                    return;
                }
                chartNew_(cinfo, UIDataPeriod);
            }
        }

        private void CheckUpgradeMenuItem_Click(object sender, EventArgs e)
        {
            // The running assembly's version is sent in the query so the update check can compare
            // it with the current release.
            string dotnetversion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string caller = Config.general.HttpUrl + "/portfolio/opened/checkupdate.aspx?id=1&ver=" + dotnetversion;
            // Process.Start with a URL hands it to the system's default handler, normally the
            // browser.
            System.Diagnostics.Process.Start(caller);
        }

        #endregion
    }
}
