/*
 * Handles the main window's menus, toolbar, tray icon and form events. Most handlers look up the
 * active chart with controller_.Get(ParentId), act on it, and then push its state back into the
 * window: the title, the scrollbar, the menu checks and the notes view. A tab page holds a chart,
 * a Quotes view or a chat control. Closing pages disposes their charts and stops quote threads,
 * and createEmptyPage adds an "[Empty]" placeholder when no page is left. Shutdown goes through
 * MainForm_Closing, which asks for confirmation once, saves UI state into config, then tears down
 * the pages, menus, connection and cache in that order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using GARDETOR.Chart;
using GARDETOR.Controls;
using GARDETOR.Data.Financial;
using GARDETOR.Model.Financial;
using GARDETOR.Nodes.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.Systems.COM;
using GARDETOR.UI.Component;
using GARDETOR.UI.Component.CustomEx;
using GARDETOR.UI.Financial.AddIN;

namespace GARDETOR.Financial.Reader
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads and writes go straight to periodmenu_.Selected, so the menu object is the only
        /// store of the chosen period. AboutMenuItem_Click relies on this to save the period and
        /// put it back.
        /// </summary>
        private Data.Financial.DataPeriod UIDataPeriod
        {
            get {
                return periodmenu_.Selected;
            }
             set {
                periodmenu_.Selected = value;
            }
        }
       
        /// <summary>
        /// Backed by charttypemenu_.Selected. Like UIDataPeriod, it is saved before the About
        /// dialog and restored after it.
        /// </summary>
        private Data.Financial.ChartType UIChartType
        {
            get
            {
                return charttypemenu_.Selected;
            }
            set
            {
               charttypemenu_.Selected = value;
            }
        }

        /// <summary>
        /// Backed by periodrangemenu_.Selected. MainForm_Closing copies it into
        /// config.chart.WindowRange.
        /// </summary>
        private int UIWindowRange
        {
            get
            {
                return periodrangemenu_.Selected;
            }
            set
            {
                periodrangemenu_.Selected = value;
            }
        }

        /// <summary>
        /// Maps straight to hScrollBar1.Value. A WinForms ScrollBar throws
        /// ArgumentOutOfRangeException for a value outside Minimum..Maximum, so callers such as
        /// createEmptyPage (50) and OpenMenuItem_Click (chart.Position) must stay inside that
        /// range.
        /// </summary>
        private int UIScrollBar
        {
            get
            {
                return hScrollBar1.Value;
            }
            set
            {
                hScrollBar1.Value = value;
            }
        }

        #region Main Menu & Toolbar

        /// <summary>
        /// Dispatches on the item's trimmed caption rather than on the item object. An item whose
        /// text is neither "Restore" nor "Exit" falls through to the "not supported" message. The
        /// sender must be a MenuItem, because the cast result is used without a check.
        /// </summary>
        protected void NotifyMenu_Clicked(Object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            string Caption = item.Text.Trim();

            switch (Caption) 
            {
                case "Restore":
                    notifyIcon_DoubleClick(sender, e);
                    break;
                case "Exit":
                    ExitMenuItem_Click(sender, e);
                    break;
                default:
                    verbose_("Selected function not supported", MessageBoxIcon.Information);
                    break;
            }
        }

        private void NotifyMenu_Popup(Object sender, EventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            for (int i = 0; i < menu.MenuItems.Count; i++)
            {
                MenuItem item = menu.MenuItems[i];                
            }
        }

        /// <summary>
        /// Process.Start hands LocalConfig.CompanyUrl to the shell, which opens it with the default
        /// handler.
        /// </summary>
        private void MenuBuyNow_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(LocalConfig.CompanyUrl);
        }

        /// <summary>
        /// Takes snapshots of controller_, the period and the chart type before the dialog. The
        /// finally block reloads config and reruns initEnvironment_ and only then writes the
        /// snapshots back. Whatever those two calls set for the controller and the two menus is
        /// replaced by the values from before the dialog.
        /// </summary>
        private void AboutMenuItem_Click(object sender, EventArgs e)
        {
            ChartController cc_buffer = controller_;
            Data.Financial.DataPeriod uidataperiod_buffer = UIDataPeriod;
            Data.Financial.ChartType uichart_buffer = UIChartType;

            About dialog = new About();
            try
            {
                dialog.Execute(us);
            }
            finally
            {
                dialog.Dispose();
                config.Reload();
                initEnvironment_();

                controller_ = cc_buffer;
                UIDataPeriod = uidataperiod_buffer;
                UIChartType = uichart_buffer;
            }
        }

        /// <summary>
        /// Set once the user confirms closing. A repeated Closing event, such as one raised while
        /// Application.Exit closes the forms, returns at once instead of prompting and tearing down
        /// a second time.
        /// </summary>
        private bool exitConfirmed_;

        /// <summary>
        /// The prompt says "Disconnect and close" when cache_ reports online, and plain "Close"
        /// otherwise. The method returns true only for OK; Cancel or dismissing the box returns
        /// false.
        /// </summary>
        private bool isCloseWindow()
        {
            string ShowMsg = (cache_.isOnline) ?
                "Disconnect and close application now ?" :
                "Close application now ?";

            bool isClose = 
                (MessageBox.Show(ShowMsg, LocalConfig.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK);
            return isClose;
        }

        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            // Closing asks for confirmation, saves settings and shuts menus and connection down
            // before the cache is disposed, since both may still use it.
            Close();
        }

        /// <summary>
        /// Closes the selected tab. SelectedIndex is -1 when no tab exists, which gives the "no
        /// page" message. Either way createEmptyPage runs at the end, so the control is never left
        /// with no page.
        /// </summary>
        private void ClosePageMenuItem_Click(object sender, EventArgs e)
        {
            int tabindex = MainTabControl.SelectedIndex;
            if (tabindex > -1)
            {
                // Releases the controller's entry for the active chart before the page's controls
                // are disposed.
                controller_.Dispose(ParentId);
                foreach (Control cc in MainTabControl.TabPages[tabindex].Controls)
                {
                    // Quotes threads are stopped before the page is disposed, so the controls torn
                    // down next are not still in use by a running thread.
                    if (cc is Quotes)
                        (cc as Quotes).KillThread();
                    if (cc is IChartWin)
                    {
                        IChartWin chart = cc as IChartWin;
                        chart.Dispose();
                    }
                }
                // Disposing the TabPage removes it from the TabControl, so TabCount already
                // reflects the removal in the next check.
                MainTabControl.TabPages[tabindex].Dispose();
                if (MainTabControl.TabCount == 0)
                {
                    // Once the last page is gone, the plugin manager is stopped and nulled.
                    // OpenMenuItem_Click then creates and starts a fresh one on the next open.
                    if (pmanager_ != null)
                    {
                        pmanager_.Stop();
                        pmanager_ = null;
                    }
                }
            }
            else
            {
                verbose_("There is no page(s) to remove.",
                 MessageBoxIcon.Information);
            }

            createEmptyPage();
        }

        /// <summary>
        /// If there are no tabs, adds an "[Empty]" placeholder page and clears the notes. Otherwise
        /// it refreshes the notes and the caption from the active chart, or clears the notes if
        /// there is none. The finally block always resets the title and scrollbar and repaints
        /// every page in the configured background colour.
        /// </summary>
        private void createEmptyPage()
        {
            string caption = string.Empty;
            try
            {
                if (MainTabControl.TabCount == 0)
                {
                    caption = "[Empty]";
                    TabPageEx tabpage = new TabPageEx(caption);
                    // At 14:05:09 the name becomes "140509". DisposeAll, however, recognises
                    // placeholder pages by their "[Empty]" text, not by this name.
                    tabpage.Name = DateTime.Now.ToString("HHmmss"); //mark to be empty tabpage
                    MainTabControl.TabPages.Add(tabpage);

                    //reset like initial but do not dispose controller
                    if (config.chart.NotesIsSupport)
                        notesview_.Clear();
                }
                else
                {
                    // With pages present but no chart registered for ParentId, the caption stays
                    // empty, so the title is reset with an empty counter.
                    IChartWin chart = controller_.Get(ParentId);
                    if (chart == null)
                    {
                        notesview_.Clear();
                    }
                    else
                    {
                        caption = chart.CounterInfo.Counter;
                        notesview_.Refresh(chart.Cache, caption);
                    }

                }
            }
            finally
            {
                initUIAppTitle_(caption, string.Empty);
                UIScrollBar = 50;

                if (MainTabControl.TabPages.Count > 0)
                {
                    // Every page is cast to TabPageEx, so any page added to this control must be a
                    // TabPageEx or the loop throws InvalidCastException.
                    foreach (TabPageEx tabpage in MainTabControl.TabPages)
                    {
                        tabpage.BackColor =
                           Color.FromArgb(config.chart.ColorBg);
                    }
                }//if count > 0
            }
        }

        /// <summary>
        /// Walks the tabs from last to first so that RemoveAt(i) never shifts a page that is still
        /// to be visited. For example, pages [Chart, Empty, Quotes] go: i=2 removed, i=1 kept, i=0
        /// removed, leaving [Empty]. Floating forms are hidden first. After the pages, the whole
        /// controller is disposed and the plugin manager is stopped and cleared.
        /// </summary>
        private void DisposeAll()
        {
            TabControlEx tabex = MainTabControl;
            tabex.HideFloatForms();

            for (int i = tabex.TabPages.Count - 1; i >= 0; i--)
            {
                TabPage tabpage = tabex.TabPages[i];
                // A Quotes thread is stopped only when the Quotes control is the page's single
                // control.
                if (tabpage.Controls.Count == 1 && tabpage.Controls[0] is Quotes)
                {
                    Quotes quotes = (Quotes)tabex.TabPages[i].Controls[0];
                    quotes.KillThread();
                }
                foreach (Control cc in tabpage.Controls)
                {
                    if (cc is IChartWin)
                        (cc as IChartWin).Dispose();
                }
                // Placeholder pages survive, so a following createEmptyPage does not add a second
                // placeholder.
                if (tabpage.Text.Trim() != "[Empty]")
                    tabex.TabPages.RemoveAt(i);
            }
            if (controller_ != null)
                controller_.Dispose();

            if (pmanager_ != null)
            {
                pmanager_.Stop();
                pmanager_ = null;
            }
        }

        /// <summary>
        /// DisposeAll keeps any "[Empty]" page, and createEmptyPage adds one only when nothing
        /// survived, so exactly one placeholder results when none existed before.
        /// </summary>
        private void CloseAllMenuItem_Click(object sender, EventArgs e)
        {
            DisposeAll();
            createEmptyPage();
        }

        /// <summary>
        /// Only the first control of each page is examined. A ChartWin is redocked to the new size,
        /// a ChatControl is refreshed, and anything else, such as Quotes, is left alone. Pages with
        /// no controls are skipped.
        /// </summary>
        private void resizeControl_(TabControlEx ctrl)
        {
            if (ctrl.TabPages.Count == 0) return;
            for (int index = 0; index < ctrl.TabPages.Count; index++)
            {
                if (ctrl.TabPages[index].Controls.Count == 0) continue;
                if (ctrl.TabPages[index].Controls[0] is ChartWin)
                {
                    IChartWin chart = (IChartWin)ctrl.TabPages[index].Controls[0];
                    chart.DockControl();
                }
                else if (ctrl.TabPages[index].Controls[0] is ChatControl)
                {
                    ChatControl chat = (ChatControl)ctrl.TabPages[index].Controls[0];
                    chat.RefreshControl();
                }
            }
        }

        /// <summary>
        /// Reloads the chart on every chart page. The type test uses the concrete ChartWin, but the
        /// call goes through IChartWin, so other IChartWin implementations are not reloaded here.
        /// </summary>
        private void refreshControl_(TabControlEx ctrl)
        {
            if (ctrl.TabPages.Count == 0) return;
            for (int index = 0; index < ctrl.TabPages.Count; index++)
            {
                if (ctrl.TabPages[index].Controls.Count == 0) continue;
                if (ctrl.TabPages[index].Controls[0] is ChartWin)
                {
                    IChartWin chart = (IChartWin)ctrl.TabPages[index].Controls[0];
                    chart.Reload();
                }
            }

        }

        /// <summary>
        /// Brings the window back from the tray by hiding the tray icon, showing the form in the
        /// Normal state and raising it. The tray Restore entries route here as well.
        /// </summary>
        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            notifyIcon.Visible = false;
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            this.BringToFront();
        }

        private void NotifyRestoreMenuItem_Click(object sender, EventArgs e)
        {
            notifyIcon_DoubleClick(sender, e);
        }

        private void NotifyAboutMenuItem_Click(object sender, EventArgs e)
        {
            AboutMenuItem_Click(sender, e);
        }

        private void NotifyExitMenuItem_Click(object sender, EventArgs e)
        {
            ExitMenuItem_Click(sender, e);
        }
        #endregion

        #region MainForm Events

        private void MainForm_Resize(object sender, EventArgs e)
        {
            resizeControl_(MainTabControl);
        }

        /// <summary>
        /// loadEnvironment_ runs first so that config is ready before ChartInfoHide is read. The
        /// info window is reused unless it is null or has been disposed.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            loadEnvironment_();

            if (!config.chart.ChartInfoHide)
            {
                if (chartInfoWindow == null || chartInfoWindow.IsDisposed)
                    chartInfoWindow = new GARDETOR.UI.Component.ChartInfoWindow();
                chartInfoWindow.ShowMe();
            }
        }

        /// <summary>
        /// activated_ makes the message pump run only on the first activation; later activations do
        /// nothing.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            if (!activated_)
            {
                activated_ = true;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Settings are read from the controls while they still exist, before DisposeAll tears the
        /// pages down. If the user cancels, e.Cancel keeps the form open and nothing is saved.
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            if (exitConfirmed_)
                return;
            if (isCloseWindow())
            {
                exitConfirmed_ = true;
                config.chart.isMulti = MultiChartMenuItem.Checked;
                config.chart.isCrosshair = CrosshairStripButton.Checked;

                config.chart.isCompress = UICompressed;
                config.chart.isLogarithm = UILogarithm;
                config.chart.WindowRange = UIWindowRange;

                // Stored as "X;Y;Width;Height". A window at 100,50 sized 1024x768 is saved as
                // "100;50;1024;768".
                config.prop.AppPosition = Location.X + ";" + Location.Y + ";" + Width + ";" + Height;
                config.chart.NotesIsMinimize = ChartSplitContainer.Panel2Collapsed;
                // Stores the height below the splitter. A container 600 high with the splitter at
                // 450 gives 150.
                config.chart.NotesHeight = ChartSplitContainer.Height - ChartSplitContainer.SplitterDistance;
                // The history view is kept only when it is enabled and clear-on-exit is off; in
                // every other case it is saved as an empty string.
                if (config.general.isHistoryVw)
                {
                    if (config.general.isClearHistoryVwOnExit)
                    {
                        config.general.HistoryVwValue = string.Empty;
                    }
                    else
                    {
                        config.general.HistoryVwValue = tickerview_.HistoryView.ViewToString();
                    }
                }
                else
                {
                    config.general.HistoryVwValue = string.Empty;
                }

                DisposeAll();
                initMenu_(false);
                initConnection_(false);
                cache_.Dispose();

                Application.Exit();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A missing active chart is ignored. Any exception from deleting the shape is shown as an
        /// error box and does not propagate out of the key handler.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 46) //delete key
            {
                try
                {
                    IChartWin chart = controller_.Get(ParentId);
                    if (chart == null) return;
                    chart.DeleteShape();
                }
                catch (Exception ex)
                {
                    string Message = "Error delete selected shape.\nState: " + ex.Message;
                    verbose_(StringEx.Add(Message), MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Forwards the counter chosen in the tab control's search to CurrentSearch.
        /// </summary>
        private void MainTabControl_SearchCounterClick(CounterFundInfo cinfo)
        {
            CurrentSearch(cinfo);
        }

        /// <summary>
        /// Returns without changes when there is no chart for ParentId or no tab is selected. The
        /// plot-mode menu checks are set so that at most one matches the chart's mode. The finally
        /// block pushes the chart's settings to the UI and the title even if the notes refresh
        /// throws.
        /// </summary>
        private void MainTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
                return;

            int index = MainTabControl.SelectedIndex;
            if (index < 0)
                return;

            TabPageEx tabpage = MainTabControl.TabPages[index] as TabPageEx;

            try
            {
                CrosshairMenuItem.Checked = (chart.PlotMode == PlotMode.Crosshair);
                TrendlineMenuItem.Checked = (chart.PlotMode == PlotMode.Trendline);
                FiboRetMenuItem.Checked = (chart.PlotMode == PlotMode.Retracement);

                notesview_.Refresh(chart.Cache, chart.CounterInfo.Counter);

                // Re-registers the chart under ParentId so that later Get calls return this page's
                // chart.
                controller_.Set(ParentId, chart);
            }
            finally
            {
                chartToUIsettings_(chart);
                initUIAppTitle_(chart.CounterInfo.Counter, tabpage.ExchFolderShortName);

                Application.DoEvents();
            }
        }
        #endregion

        #region Master Menu Events

        /// <summary>
        /// Execute returns false when the logon is cancelled, so the connection steps run only
        /// after a completed logon. They are: take ServerUrl from config, register the client
        /// channel with the configured default protocol, mark the form online and rebuild the
        /// environment. Any exception shows an error box and leaves the form in its current state.
        /// </summary>
        private void ConnectMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                LogonForm logon = new LogonForm();
                bool isLoginProgCancel = !logon.Execute(ref us, ref usconf);
                logon.Dispose();

                if (!isLoginProgCancel)
                {
                    ServerUrl = config.general.ServerUrl;
                    new ComObject().RegisterClientChannel(config.general.DefaultProtocol);
                    isOnline = true;
                    initEnvironment_();
                }
            }
            catch (Exception ex)
            {
                string Message = "Error connecting to server.\nState: " + ex.Message;
                verbose_(StringEx.Add(Message), MessageBoxIcon.Error);
            }            
        }

        /// <summary>
        /// Only logs off and disposes the cache when it reports online; cache_ is then set to null.
        /// The pages are cleared, a placeholder is added, the form is marked offline and the
        /// environment is rebuilt whether or not a logoff happened.
        /// </summary>
        private void DisconnectMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (cache_.isOnline)
                {
                    cache_.Logoff(ConnectType.Exit);
                    initConnection_(false);
                    cache_.Dispose();
                    cache_ = null;
                }

                DisposeAll();
                createEmptyPage();
                isOnline = false;
                initEnvironment_();
            }
            catch (Exception ex)
            {
                string Message = "Error disconnecting from server.\nState: " + ex.Message;
                verbose_(StringEx.Add(Message), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts the plugin manager lazily. It uses the active chart, or builds a new one on the
        /// selected tab from a new cache, counter and profile.
        /// </summary>
        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            Cursor cursor = Cursor.Current;
            CustomFileDialog form = new CustomFileDialog();
            
            try
            {
                if (pmanager_ == null)
                {
                    pmanager_ = new PluginManager();
                    pmanager_.Start();
                }

                IChartWin chart = controller_.Get(ParentId);
                TabPage tabpage = MainTabControl.SelectedTab;
                if (chart == null)
                    chart = NewChart(NewCache(), new CounterInfo(), new ProfileInfo(), tabpage);

                form.StartLocation = AddonWindowLocation.CenterScreen;
                form.isOpen = true;
                form.Dialog.InitialDirectory = Path.GetFullPath(Application.ExecutablePath);

                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    this.BringToFront();
                    this.Refresh();
                    // FolderId is set to -99 before Open. After a successful open, the tab is
                    // assigned whatever FolderId the cache then holds.
                    chart.Cache.FolderId = -99;
                    string fname = form.Dialog.FileName;
                    // When Open returns false, nothing is updated and no message is shown. On
                    // success the tab, the controller entry, the title and the scrollbar position
                    // all take the loaded chart's values.
                    if (chart.Open(fname, form.isWithData, form.isReadOnly))
                    {
                        (tabpage as TabPageEx).Assign(chart.Cache.FolderId, chart.Cache.ExchFolderShortName, chart.CounterInfo.Counter);
                        controller_.Set(ParentId, chart);
                        initUIAppTitle_(chart.CounterInfo.Counter, chart.Cache.ExchFolderShortName);
                        UIScrollBar = chart.Position;
                    }
                }//if
            }
            catch (Exception ex)
            {
                verbose_(string.Format("Error opening chart settings.\nState: {0}", ex.Message),
                    MessageBoxIcon.Error);
            }
            finally
            {
                // Restores the cursor captured before the dialog, whether the open succeeded,
                // failed or was cancelled.
                form.Dispose();
                this.Cursor = cursor;
                this.BringToFront();
                this.Refresh();
            }
        }

        /// <summary>
        /// Needs an active chart. The same dialog class is used with isOpen false, and its data
        /// option decides whether data is written along with the chart.
        /// </summary>
        private void SaveChartMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("No active chart available to perform this function.",
                                    MessageBoxIcon.Information);
                return;
            }

            Cursor cursor = Cursor.Current;
            CustomFileDialog form = new CustomFileDialog();
            try
            {
                form.StartLocation = AddonWindowLocation.CenterScreen;
                form.isOpen = false;
                form.Dialog.InitialDirectory = Path.GetFullPath(Application.ExecutablePath);

                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    this.BringToFront();
                    this.Refresh();       
                    string fname = form.Dialog.FileName;
                    if (chart.Save(fname, form.isWithData))
                    {
                        if (form.isReadOnly)
                        {
                            // File.SetAttributes replaces all of the file's attributes with
                            // ReadOnly, and this happens only after Save reports success.
                            System.IO.File.SetAttributes(fname, System.IO.FileAttributes.ReadOnly);
                            verbose_(string.Format("Data successfully saved as {0} (readonly).", fname),
                                        MessageBoxIcon.Information);
                        }
                        else
                        {
                            verbose_(string.Format("Data successfully saved as {0}.", fname),
                                    MessageBoxIcon.Information);
                        }
                    }//chart.save()
                }//if show dialog()
            }
            catch (Exception ex)
            {
                verbose_(string.Format("Error saving chart settings.\nState: {0}", ex.Message),
                    MessageBoxIcon.Error);
            }
            finally
            {
                form.Dispose();
                this.Cursor = cursor;
                this.BringToFront();
                this.Refresh();
            }
        }

        private void CheckUpgradeMenuItem_Click(object sender, EventArgs e)
        {
            string dotnetversion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string caller = config.general.HttpUrl + "/portfolio/opened/checkupdate.aspx?id=1&ver=" + dotnetversion;
            System.Diagnostics.Process.Start(caller);
        }

        /// <summary>
        /// Refuses to open the update dialog until a user email is configured. The dialog is modal
        /// and is disposed even if it throws.
        /// </summary>
        private void FinancialUpdateMenuItem_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(config.general.UserEmail))
            {
                MessageBox.Show("Please setup Options|Settings|User Account|Email before proceed.",
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            CheckDataUpdate box = new CheckDataUpdate();
            try
            {
                box.ShowDialog();
            }
            finally
            {
                box.Dispose();
            }
        }

        /// <summary>
        /// Keeps a single Quotes page. It searches the tab control's pages for one whose first
        /// control is Quotes and selects it. Only when none is found does it create one, wire its
        /// double-click, add it last and select it.
        /// </summary>
        private void QuotesMenuItem_Click(object sender, EventArgs e)
        {
            bool isFound = false;

            for (int index = 0; index < MainTabControl.Controls.Count; index++)
            {
                if (MainTabControl.Controls[index].Controls.Count == 0)
                    continue;

                if (MainTabControl.Controls[index].Controls[0] is Quotes)
                {
                    MainTabControl.SelectedIndex = index;
                    isFound = true;
                    break;
                }
            }

            if (!isFound)
            {
                Quotes quotes = new Quotes();
                quotes.Initialize(us.UserId, us.UserType, cache_);
                quotes.DoubleClicked += new Quotes.DoubleClickedEventHandler(control_DoubleClicked);

                TabPageEx tabpage = new GARDETOR.UI.Component.CustomEx.TabPageEx("Quotes");
                tabpage.Controls.Add(quotes);

                MainTabControl.TabPages.Add(tabpage);
                MainTabControl.SelectedIndex = MainTabControl.TabPages.Count - 1;
            }
        }

        /// <summary>
        /// The chart is built from UICounterInfo and the current UIDataPeriod after
        /// SwapNonChartPage runs.
        /// </summary>
        void control_DoubleClicked(string Cntr_code)
        {
            SwapNonChartPage();
            chartNew_(UICounterInfo, UIDataPeriod);
        }

        /// <summary>
        /// Moves the window to 0,0 and sizes it to the primary screen's full bounds. WindowState is
        /// left unchanged, and the taskbar area is included.
        /// </summary>
        private void FullScreenItem_Click(object sender, EventArgs e)
        {
            this.Top = 0;
            this.Left = 0;

            this.Width = Screen.PrimaryScreen.Bounds.Width;
            this.Height = Screen.PrimaryScreen.Bounds.Height;
        }

        /// <summary>
        /// The ticker view is re-initialised from cache_ in finally, even when the scan throws.
        /// </summary>
        private void BasicScanMenuItem_Click(object sender, EventArgs e)
        {
            StockScanBasic scan = new StockScanBasic();
            try
            {
                scan.Execute(us.UserId, us.UserType, cache_);
            }
            finally
            {
                scan.Dispose();
                tickerview_.Init(cache_);
            }
        }

        /// <summary>
        /// Called once per printed page. printpage_ is post-incremented on each call, and
        /// printindex_ is passed by reference so the chart can carry its position over to the next
        /// page. initPrintDoc_ in PrintMenuItem_Click sets the print job up beforehand.
        /// </summary>
        private void PrintDocument_PrintPage(Object sender, PrintPageEventArgs ev)
        {
            IChartWin chart = controller_.Get(ParentId);
            chart.Print(ref printindex_, printpage_++, ev, ev.Graphics, true);
        }

        /// <summary>
        /// PrintDocument.Print raises PrintPage for each page after initPrintDoc_ has prepared the
        /// document for the active counter.
        /// </summary>
        private void PrintMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                verbose_("No active chart available to perform this function.",
                                    MessageBoxIcon.Information);
                return;
            }

            if (PrintDialog.ShowDialog() == DialogResult.OK)
            {
                initPrintDoc_(chart.CounterInfo.Counter, true);
                PrintDocument.Print();
            }
        }

        #endregion

        #region Settings Events

        /// <summary>
        /// Reuses the profile dialog unless it is null or disposed. The handler is removed before
        /// it is added, so repeated calls never attach it twice. The UserType value is converted
        /// through byte and int into this library's UserType enum.
        /// </summary>
        private void invokeChartProp_(ProfileInfo info)
        {
            if (chartProp == null || chartProp.IsDisposed)
            {
                chartProp = new ProfileDialog();
            }
            chartProp.ChartPropertiesChanged -= chartProp_ChartPropertiesChanged;
            chartProp.ChartPropertiesChanged +=
                        new ProfileDialog.ChartPropertiesChangedDelegate(chartProp_ChartPropertiesChanged);
            chartProp.Execute(pmanager_, (UserType)(int)(byte)us.UserType, ref info, config.prop.FreeProfileSize);
            chartProp.BringToFront();
        }

        /// <summary>
        /// A profile with the same description reloads the current chart in place. A different
        /// profile opens a new chart for the same counter, but only when a counter is set. The
        /// finally block reapplies the draw mode and detaches the handler, so only the first change
        /// after each invokeChartProp_ is applied.
        /// </summary>
        private void chartProp_ChartPropertiesChanged(ProfileInfo info)
        {
            IChartWin chart = controller_.Get(ParentId);
            if (chart == null)
            {
                chartProp.ChartPropertiesChanged -= chartProp_ChartPropertiesChanged;
                return;
            }
            try
            {
                if (chart.ProfileInfo.Description == info.Description)
                {
                    chart.ProfileInfo = info;
                    chart.Reload();
                }
                else if (!string.IsNullOrEmpty(chart.CounterInfo.Counter))
                {
                    chartNew_(chart.Cache, chart.CounterInfo, chart.ProfileInfo.Period, info, false);
                }

                
                chart.BackColor = Color.FromArgb(config.chart.ColorBg);
                chart.isGrid = config.chart.isGrid;
                ChartSplitContainer.Panel1.BackColor = (config.chart.isBlack) ? Color.Black : Color.White;

                // Detaches the old profile menu's handler before the menu is replaced, so the
                // discarded menu can no longer raise ProfileMenuClick_.
                if (profilemenu_ != null)
                    profilemenu_.ProfileMenuClick -= ProfileMenuClick_;

                profilemenu_ = new ProfileMenu((UserType)(int)(byte)us.UserType, info.Description);
                profilemenu_.ProfileMenuClick += ProfileMenuClick_;
                controller_.Add("Profiles", profilemenu_);

                initIndicatorMenu_(info.Description);
                initUIAppTitle_(chart.CounterInfo.Counter, chart.Cache.ExchFolderShortName);
            }
            finally
            {
                setDrawMode_(chart, drawMode_);
                chartProp.ChartPropertiesChanged -= chartProp_ChartPropertiesChanged;
            }
        }

        #endregion

        #region Tools Events

        /// <summary>
        /// Wires the completion event before Execute, so a conversion that finishes during Execute
        /// still reports back through conversion_ProcessCompleteEvent.
        /// </summary>
        private void ThreadedConversion()
        {
            ConvertRawData conversion = new ConvertRawData();
            lock(conversion)
            {
                conversion.ProcessCompleteEvent += new ConvertRawData.ProcessCompleteDelegate(conversion_ProcessCompleteEvent);
                conversion.Execute(us.UserAlias);
            }

        }

        /// <summary>
        /// Shows a message box owned by this form when it is visible; otherwise it reports through
        /// verbose_.
        /// </summary>
        private void conversion_ProcessCompleteEvent(string Message)
        {
            if (this.Visible)
            {
                MessageBox.Show(this, Message,  LocalConfig.ProductName, 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                verbose_(Message, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The download window is disposed in finally, whether Execute returns or throws.
        /// </summary>
        private void FredSyncMenuItem_Click(object sender, EventArgs e)
        {
            FredDownload download = new FredDownload();
            try
            {
                download.Execute(us.UserId, us.UserAlias);
            }
            finally
            {
                download.Dispose();
            }            
        }

        /// <summary>
        /// After the wizard, and only if the ticker view exists, cache_ is rebuilt through
        /// CacheFactory. The exchange fund list is then reloaded for the new cache's short name,
        /// and the ticker view events are re-wired to it.
        /// </summary>
        private void ImportMenuItem_Click(object sender, EventArgs e)
        {
            ImportWiz wiz = new ImportWiz();
            try
            {
                wiz.Execute(us.UserId, (Data.Financial.UserType)(byte)us.UserType);

                if (tickerview_ != null)
                {
                    cache_ = CacheFactory.Create(us.UserId, (UserType)(int)(byte)us.UserType, 0);
                    exchcache_.GetFundList(cache_.ExchFolderShortName);
                    initTickerViewEvent_();
                }
            }
            finally
            {
                wiz.Close();
            }
        }

        /// <summary>
        /// The advanced scan window is created once and reused until it is disposed. Each call
        /// passes the current ticker view and cache_.
        /// </summary>
        private void AdvScanMenuItem_Click(object sender, EventArgs e)
        {
            if (scanadv_ == null || scanadv_.IsDisposed)
                scanadv_ = new StockScanAdv();
            scanadv_.Execute(us.UserId,(Data.Financial.UserType)(byte)us.UserType, tickerview_, cache_);            
        }

        /// <summary>
        /// The check state is toggled by hand and written to config at once. MainForm_Closing
        /// writes the same value again from MultiChartMenuItem.
        /// </summary>
        private void MultiChartMenuItem_Click(object sender, EventArgs e)
        {
            (sender as ToolStripMenuItem).Checked = !(sender as ToolStripMenuItem).Checked;
            config.chart.isMulti = (sender as ToolStripMenuItem).Checked;
        }
        #endregion

        #region Window Events

        /// <summary>
        /// Creates the dashboard once. Later clicks hand it the current cache_ before raising it,
        /// because cache_ can be replaced, for example by an import or a disconnect.
        /// </summary>
        private void WatchlistMenuItem_Click(object sender, EventArgs e)
        {
            if (watchlist_ == null || watchlist_.IsDisposed)
            {
                watchlist_ = new Dashboard(us.UserId, cache_);
                watchlist_.QViewExChartButton_Click += watchlist__QViewExChartButton_Click; 
                watchlist_.Execute();
            }
            else
            {
                watchlist_.Cache = this.cache_;
                watchlist_.BringToFront();
            }
        }

        /// <summary>
        /// Opens a chart for the counter the dashboard passes, using the current UIDataPeriod,
        /// after SwapNonChartPage runs. The Egalmeza argument is not used here.
        /// </summary>
        void watchlist__QViewExChartButton_Click(string Egalmeza, CounterInfo cinfo)
        {
            SwapNonChartPage();
            chartNew_(cinfo, UIDataPeriod);
        }

        /// <summary>
        /// Created once and reused until it is disposed. Execute gets cache_ and false, unlike the
        /// ticker viewer, which passes true.
        /// </summary>
        private void EgalmezaMenuItem_Click(object sender, EventArgs e)
        {
            if (egalmezav_ == null || egalmezav_.IsDisposed)
            {
                egalmezav_ = new DataViewer(new EgalmezaViewer());
                egalmezav_.Execute(cache_, false);                
            }
            else egalmezav_.BringToFront();
        }

        /// <summary>
        /// Same create-once pattern as the Egalmeza viewer, with a forex viewer inside the same
        /// DataViewer host.
        /// </summary>
        private void ForexMenuItem_Click(object sender, EventArgs e)
        {
            if (forexv_ == null || forexv_.IsDisposed)
            {
                forexv_ = new DataViewer(new ForexViewer());
                forexv_.Execute(cache_, false);
            }
            else forexv_.BringToFront();
        }

        /// <summary>
        /// The ticker viewer is the only DataViewer here with add, delete and edit switched on, and
        /// the only one executed with true.
        /// </summary>
        private void TickerMenuItem_Click(object sender, EventArgs e)
        {
            if (tickerfund_ == null || tickerfund_.IsDisposed)
            {
                tickerfund_ = new DataViewer(new CounterFundViewer());
                tickerfund_.isAdd = true;
                tickerfund_.isDelete = true;
                tickerfund_.isEdit = true;
                tickerfund_.Execute(cache_, true);
            }
            else tickerfund_.BringToFront();
        }

        /// <summary>
        /// The ticker view's menu is rebuilt in finally, so portfolio changes made in the dialog
        /// show up even if it throws.
        /// </summary>
        private void PortfolioMenuItem_Click(object sender, EventArgs e)
        {
            PortfolioCentral p = new PortfolioCentral();
            try
            {
                p.Execute(us);
            }
            finally
            {
                p.Dispose();
                tickerview_.InitMenu(us);
            }
        }

        /// <summary>
        /// Opens the notes editor modally on the current cache_ and disposes it afterwards.
        /// </summary>
        private void EditNotesMenuItem_Click(object sender, EventArgs e)
        {
            NotesCentral n = new NotesCentral();
            try
            {
                n.Execute(cache_);
            }
            finally
            {
                n.Dispose();
            }
        }
        #endregion

        #region Help Events

        /// <summary>
        /// Readme.Execute takes a window title and a file name; this one shows the license text.
        /// </summary>
        private void LicenseMenuItem_Click(object sender, EventArgs e)
        {
            Readme readme = new Readme();
            try
            {
                readme.Execute("License Agreement", "FR_license.txt");
            }
            finally
            {
                readme.Dispose();
            }
        }

        private void ReadmeMenuItem_Click(object sender, EventArgs e)
        {
            Readme readme = new Readme();
            try
            {
                readme.Execute("Quick Tips", "Readme.txt");
            }
            finally
            {
                readme.Dispose();
            }
        }

        /// <summary>
        /// Builds the FAQ path under LocalConfig.PhysicalUrl and opens it with the shell.
        /// </summary>
        private void FAQMenuItem_Click(object sender, EventArgs e)
        {
            string caller = LocalConfig.PhysicalUrl + "/faq/default.htm";
            System.Diagnostics.Process.Start(caller);
        }

        /// <summary>
        /// Acts only on Yes. The email, password, register key and register type are read before
        /// Reset and passed to it, so they carry over into the new settings. config.Reload runs
        /// even when Reset throws, and the success box appears only when Reset returned normally.
        /// </summary>
        private void ResetSettingsMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("IMPORTANT: Reset all program settings back to default settings ?\n" +
                "(User login and license will be automatically backup.)", 
                LocalConfig.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                bool isReset = false;
                try
                {
                    string Email = config.general.UserEmail;
                    string Pass = config.general.UserPassword;
                    string RegKey = config.prop.AppRegisterKey;
                    string RegType = config.prop.AppRegUserType;
                    DefaultSettings defset = new DefaultSettings();
                    defset.Reset(Email, Pass, RegKey, RegType);
                    isReset = true;
                }
                catch (Exception ex)
                {
                    string Message = "Error resetting settings.\nState: " + ex.Message;
                    verbose_(StringEx.Add(Message), MessageBoxIcon.Error);
                }
                finally
                {
                    config.Reload();
                    if (isReset)
                        MessageBox.Show("Program reset to default settings.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        #endregion
    }
}
