/*
 * Handles the main window's menu, toolbar, tray and tab events for a chart reader whose tab pages
 * each hold a chart window or another view such as Quotes. The selected page's Name acts as
 * ParentId, the key under which controller_ stores that page's IChartWin. Most handlers therefore
 * fetch the current chart with controller_.Get(ParentId), act on it, and then refresh the title,
 * notes view and menu checks. Closing pages goes through DisposeAll and createEmptyPage, which
 * adds an "[Empty]" placeholder whenever no tab remains. MainForm_Closing saves UI state into
 * base.Config first, then disposes charts, menus, connection and cache in that order.
 */
#region Imports

using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing.Printing;

using GARDETOR.Controls;
using GARDETOR.Chart;
using GARDETOR.Systems;
using GARDETOR.Systems.COM;
using GARDETOR.Systems.System32;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Model.Financial;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.UI.Financial;
using GARDETOR.UI.Component;
using GARDETOR.UI.Component.CustomEx;


#endregion

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// MainForm representing the software application
    /// </summary>
    public partial class MainForm : BaseUIForm
    {
        #region Helper Methods

        /// <summary>
        /// Key of the current chart in controller_: the selected tab page's Name. With no selection
        /// (SelectedIndex is -1) the getter returns an empty string and the setter does nothing.
        /// Any handler that disposes or removes a page must read it first, because the selection
        /// moves afterwards.
        /// </summary>
        private string ParentId
        {
            get
            {
                int SelIndex = MainTabControl.SelectedIndex;
                if (SelIndex >= 0) return MainTabControl.TabPages[SelIndex].Name;
                return string.Empty;
            }
            set
            {
                int SelIndex = MainTabControl.SelectedIndex;
                if (SelIndex >= 0) MainTabControl.TabPages[SelIndex].Name = value;
            }
        }

        /// <summary>
        /// Two overloads with different effects: this one shows a modal OK box titled with the
        /// product name, while the params overload below only writes the joined strings to the
        /// debug log. A call passing a MessageBoxIcon always reaches this one.
        /// </summary>
        private void verbose_(string Message, MessageBoxIcon icon)
        {
            MessageBox.Show(Message, LocalConfig.ProductName, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Concatenates the parts with no separator and logs them as Information; nothing is shown
        /// to the user.
        /// </summary>
        private void verbose_(params string[] messages)
        {
            DebugSystem.Log(typeof(MainForm), "verbose_", string.Concat(messages), EventType.Information);
        }


        /// <summary>
        /// Builds the counter of the selected tab. A tab with no controls gives a default
        /// CounterInfo and a search page gives (0, ""); otherwise the info comes from the page's
        /// FolderId and Ticker. An empty ticker shows a message, but the empty info is still
        /// returned, so callers such as control_DoubleClicked receive it unchanged.
        /// </summary>
        private CounterInfo UICounterInfo
        {
            get
            {
                CounterInfo cinfo = new CounterInfo();

                if (MainTabControl.SelectedTab.Controls.Count == 0) return cinfo;

                TabPageEx Page = MainTabControl.SelectedTab as TabPageEx;

                if (Page.IsSearchPage) return new CounterInfo(0, string.Empty);

                cinfo = new CounterInfo(Page.FolderId, Page.Ticker);

                if (string.IsNullOrEmpty(cinfo.Counter))
                {
                    verbose_("Invalid counter/stock no.", MessageBoxIcon.Information);
                    return cinfo;
                }

                return cinfo;
            }
        }

        /// <summary>
        /// Title is getCounterText_(exchange, ticker) + " [profile] - " + title. When controller_
        /// has no chart for ParentId, or the profile description is empty, the bracket reads
        /// "[none]".
        /// </summary>
        private void initUIAppTitle_(string ticker, string exchShortName)
        {
            string name = string.Empty;
            string desc = string.Empty;

            IChartWin win = controller_.Get(ParentId);
            
            if(win != null) name = win.ProfileInfo.Description;

            this.Text = getCounterText_(exchShortName, ticker) + " [" + (name == string.Empty ? "none" : name) + "]" + " - " + title;
        }

        /// <summary>
        /// A new Package is created and asked for the session's user type on every read, so each
        /// use repeats the lookup.
        /// </summary>
        private UserType UIUserType
        {
            get { return new Package().GetUserType(session_); }
        }

        /// <summary>
        /// The setter moves the toolbar button and the View menu item together so they never
        /// disagree; the getter reads only the button.
        /// </summary>
        private bool UICompressed
        {
            get { return CompressStripButton.Checked; }
            set 
            {
                CompressStripButton.CheckState = value ? CheckState.Checked : CheckState.Unchecked;
                CompressViewMenuItem.Checked = value;
            }
        }

        /// <summary>
        /// Same pairing as UICompressed, for the logarithm button and menu item.
        /// </summary>
        private bool UILogarithm
        {
            get { return LogarithmStripButton.Checked; }
            set 
            {
                LogarithmStripButton.CheckState = value ? CheckState.Checked : CheckState.Unchecked;
                LogarithmMenuItem.Checked = value;
            }
        }

        /// <summary>
        /// Period, chart type and window range are held by their menu helper objects; these
        /// properties only pass Selected through.
        /// </summary>
        private DataPeriod UIDataPeriod
        {
            get { return periodmenu_.Selected; }
            set { periodmenu_.Selected = value; }
        }

        private ChartType UIChartType
        {
            get { return charttypemenu_.Selected; }
            set { charttypemenu_.Selected = value; }
        }

        private int UIWindowRange
        {
            get { return periodrangemenu_.Selected; }
            set { periodrangemenu_.Selected = value; }
        }

        /// <summary>
        /// Setting a value outside the scrollbar's Minimum..Maximum throws
        /// ArgumentOutOfRangeException, so callers such as createEmptyPage (50) and
        /// OpenMenuItem_Click (win.Position) depend on the configured range.
        /// </summary>
        private int UIScrollBar
        {
            get { return hScrollBar1.Value; }
            set { hScrollBar1.Value = value; }
        }

        #endregion

        #region System Tray Event Methods

        /// <summary>
        /// Dispatches on the trimmed menu text: "Restore" and "Exit" reuse the window handlers and
        /// any other text reports it is unsupported. The sender must be a MenuItem, otherwise item
        /// is null.
        /// </summary>
        protected void NotifyMenu_Clicked(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;

            string action = item.Text.Trim();
            string coname = string.Empty;
            string codesc = string.Empty;
            string cntr_code = string.Empty;

            if (action == "Restore")
            {
                notifyIcon_DoubleClick(sender, e);
                return;
            }

            if (action == "Exit")
            {
                ExitMenuItem_Click(sender, e);
                return;
            }

            verbose_("Selected function not supported", MessageBoxIcon.Information);
        }

        private void NotifyMenu_Popup(object sender, EventArgs e)
        {
            ContextMenu cmenu = sender as ContextMenu;

            for (int i = 0; i < cmenu.MenuItems.Count; i++)
            {
                MenuItem item = cmenu.MenuItems[i];
            }
        }

        #endregion

        #region MainForm Event Methods

        private void MenuBuyNow_Click(object sender, EventArgs e)
        {
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            // Hands LocalConfig.CompanyUrl to the shell through Process.Start.
            Process.Start(LocalConfig.CompanyUrl);
        }

        /// <summary>
        /// Period, chart type and controller_ are captured before the About dialog runs. The
        /// finally block reloads base.Config and then puts those three back, so the reload cannot
        /// change them, even when Execute throws.
        /// </summary>
        private void AboutMenuItem_Click(object sender, EventArgs e)
        {
            ChartController controller = controller_;

            DataPeriod period = UIDataPeriod;
            ChartType type = UIChartType;

            About about = new About();

            try
            {
                about.Execute(session_, isConnected);
            }
            finally
            {
                about.Dispose();
                base.Config.Reload();
                controller_ = controller;
                UIDataPeriod = period;
                UIChartType = type;
            }
        }

        /// <summary>
        /// Returns true only for OK; the wording mentions disconnecting only while cache_ reports
        /// online.
        /// </summary>
        private bool isCloseWindow()
        {
            string message = cache_.isOnline ? "Disconnect and close application now ?" : "Close application now ?";

            bool ok = MessageBox.Show(message, LocalConfig.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;

            return ok;
        }

        /// <summary>
        /// MainForm_Closing asks, keeps the settings and shuts the menus, connection and cache down.
        /// </summary>
        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Order: the controller's entry for this page is disposed first, then every IChartWin on
        /// the page, then the page itself. Disposing a TabPage also removes it from the TabControl.
        /// </summary>
        private void ClosePageMenuItem_Click(object sender, EventArgs e)
        {
            int SelIndex = MainTabControl.SelectedIndex;
            if (SelIndex > -1)
            {
                controller_.Dispose(ParentId);

                foreach (Control ctrl in MainTabControl.TabPages[SelIndex].Controls)
                {
                    if (ctrl is IChartWin)
                    {
                        IChartWin win = ctrl as IChartWin;

                        win.Dispose();
                    }
                }

                MainTabControl.TabPages[SelIndex].Dispose();

                // Once the last page is gone the plugin manager is stopped and nulled, so the next
                // OpenMenuItem_Click starts a fresh one.
                if (MainTabControl.TabCount == 0)
                {
                    if (pmanager_ != null)
                    {
                        pmanager_.Stop();
                        pmanager_ = null;
                    }
                }
            }
            else
            {
                // Nothing is selected here; createEmptyPage below still runs, and with no tabs it
                // adds the placeholder.
                verbose_("There is no page(s) to remove.", MessageBoxIcon.Information);
            }

            createEmptyPage();
        }

        private void createEmptyPage()
        {
            string ticker = string.Empty;

            try
            {
                // With no tabs left, a "[Empty]" placeholder is added and named by the current
                // time as HHmmssfff, e.g. 14:05:09.250 gives "140509250", and that name becomes
                // ParentId for the next chart.
                if (MainTabControl.TabCount == 0)
                {
                    ticker = "[Empty]";

                    TabPageEx page = new TabPageEx(ticker);

                    page.Name = DateTime.Now.ToString("HHmmssfff");
                    MainTabControl.TabPages.Add(page);
                    if (base.Config.chart.NotesIsSupport) notesview_.Clear();
                }
                else
                {
                    // With tabs left, the notes view follows the chart of the page now selected,
                    // or is cleared when that page has no chart.
                    IChartWin win = controller_.Get(ParentId);
                    if (win == null)
                    {
                        notesview_.Clear();
                    }
                    else
                    {
                        ticker = win.CounterInfo.Counter;
                        notesview_.Refresh(win.Cache, ticker);
                    }
                }
            }
            finally
            {
                // Runs even when the try block throws. The title gets "[Empty]", the remaining
                // chart's counter, or an empty ticker.
                initUIAppTitle_(ticker, string.Empty);

                // scrollbar
                UIScrollBar = 50;

                if (MainTabControl.TabPages.Count > 0)
                {
                    // The foreach casts every page to TabPageEx, so all pages in MainTabControl
                    // are expected to be of that type.
                    foreach (TabPageEx tabpage in MainTabControl.TabPages) tabpage.BackColor = Color.FromArgb(base.Config.chart.ColorBg);
                }
            }
        }

        /// <summary>
        /// Tears down every page's content while keeping "[Empty]" placeholders. Pages are walked
        /// from last to first so RemoveAt(i) never shifts an index not yet visited. For tabs
        /// [Empty, A, Quotes]: i=2 removes Quotes, i=1 removes A, and i=0 keeps Empty.
        /// </summary>
        private void DisposeAll()
        {
            TabControlEx tabControl = MainTabControl;

            tabControl.HideFloatForms();

            for (int i = tabControl.TabPages.Count - 1; i >= 0; i--)
            {
                TabPage tabPage = tabControl.TabPages[i];
                // Only a page whose single control is a Quotes view has its background thread
                // stopped before the page is dropped.
                if (tabPage.Controls.Count == 1 && tabPage.Controls[0] is Quotes) ((Quotes)tabControl.TabPages[i].Controls[0]).KillThread();
                foreach (Control ctrl in tabPage.Controls)
                {
                    if (ctrl is IChartWin) (ctrl as IChartWin).Dispose();
                }
                if (tabPage.Text.Trim() != "[Empty]") tabControl.TabPages.RemoveAt(i);
            }

            // The controller and plugin manager go last, after every chart window has been
            // disposed.
            if (controller_ != null) controller_.Dispose();

            if (pmanager_ != null)
            {
                pmanager_.Stop();
                pmanager_ = null;
            }
        }

        private void CloseAllMenuItem_Click(object sender, EventArgs e)
        {
            // After DisposeAll only "[Empty]" pages can remain; createEmptyPage adds one if none
            // are left and resets title, scrollbar and colours.
            DisposeAll();

            createEmptyPage();
        }

        /// <summary>
        /// Only the first control of each page is examined: a ChartWin is re-docked and a
        /// ChatControl refreshed, and any other page is skipped. MainForm_Resize calls this on
        /// every size change, including minimising.
        /// </summary>
        private void resizeControl_(TabControlEx ctrl)
        {
            if (ctrl.TabPages.Count == 0) return;

            for (int index = 0; index < ctrl.TabPages.Count; index++)
            {
                if (ctrl.TabPages[index].Controls.Count == 0) continue;

                if (ctrl.TabPages[index].Controls[0] is ChartWin)
                {
                    IChartWin win = (IChartWin)ctrl.TabPages[index].Controls[0];

                    win.DockControl();
                }
                else if (ctrl.TabPages[index].Controls[0] is ChatControl)
                {
                    ChatControl chat = (ChatControl)ctrl.TabPages[index].Controls[0];

                    chat.RefreshControl();
                }
            }
        }

        /// <summary>
        /// Reloads every page whose first control is a ChartWin; other pages are left alone.
        /// </summary>
        private void refreshControl_(TabControlEx ctrl)
        {
            if (ctrl.TabPages.Count == 0) return;

            for (int index = 0; index < ctrl.TabPages.Count; index++)
            {
                if (ctrl.TabPages[index].Controls.Count == 0) continue;

                if (ctrl.TabPages[index].Controls[0] is ChartWin)
                {
                    IChartWin win = (IChartWin)ctrl.TabPages[index].Controls[0];
                    win.Reload();
                }
            }
        }

        #endregion

        #region SysTray Click Methods

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            // the icon goes last: the window shown still minimised resizes, which must not send it back to the tray
            this.Visible = true;

            this.WindowState = FormWindowState.Normal;
            this.BringToFront();
            notifyIcon.Visible = false;
        }

        /// <summary>
        /// The tray menu items forward to the main handlers, so tray Exit still passes through the
        /// MainForm_Closing prompt.
        /// </summary>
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

        #region EventHandlers

        
        /// <summary>
        /// MainForm resized
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            // Pages are re-laid out before the tray check, so this also runs when the window is
            // being minimised.
            resizeControl_(MainTabControl);

            // minimised, the program goes to the tray (Restore brings it back)
            if (WindowState == FormWindowState.Minimized && !notifyIcon.Visible)
            {
                notifyIcon.Visible = true;
                Hide();
            }

        }
        

        /// <summary>
        /// MainForm loaded in memory
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // The environment is loaded before the info window so it can use the loaded settings.
            // The window is made again only if it is missing or disposed, and its toolbar button
            // and menu item are checked together.
            loadEnvironment_();

            if (!base.Config.chart.ChartInfoHide)
            {
                if (chartInfoWindow == null || chartInfoWindow.IsDisposed) chartInfoWindow = new ChartInfoWindow();
                chartInfoWindow.ShowMe();
                ChartInfoStripButton.Checked = ChartDetailsMenuItem.Checked = true;
            }
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            // activated_ limits the DoEvents pump to the first activation; later activations do
            // nothing.
            if (!activated_)
            {
                activated_ = true;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// MainForm terminated
        /// </summary>
        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            // Settings are written only when the user confirms. NotesHeight is the container
            // height minus the splitter distance, so 600 - 450 stores 150.
            if (isCloseWindow())
            {
                base.Config.chart.isMulti = MultiChartMenuItem.Checked;                
                base.Config.chart.isCrosshair = CrosshairStripButton.Checked;
                base.Config.chart.isCompress = UICompressed;
                base.Config.chart.isLogarithm = UILogarithm;
                base.Config.chart.WindowRange = UIWindowRange;
                base.SetLocation(this);
                base.Config.chart.NotesIsMinimize = ChartSplitContainer.Panel2Collapsed;
                base.Config.chart.NotesHeight = ChartSplitContainer.Height - ChartSplitContainer.SplitterDistance;

                // The history view text is kept only when history is enabled and not set to clear
                // on exit; every other case stores an empty string.
                if (base.Config.general.isHistoryVw)
                {
                    if (base.Config.general.isClearHistoryVwOnExit)
                    {
                        base.Config.general.HistoryVwValue = string.Empty;
                    }
                    else
                    {
                        base.Config.general.HistoryVwValue = tickerview_.HistoryView.ViewToString();
                    }
                }
                else
                {
                    base.Config.general.HistoryVwValue = string.Empty;
                }

                /* release all object buffers loaded in memory */
                DisposeAll();

                // Menus and connection are shut after DisposeAll has released the charts, and
                // cache_ is disposed last.
                initMenu_(false);
                initConnection_(false);

                cache_.Dispose();

                return;
            }

            // Cancelling keeps the form open, with all pages and the connection untouched.
            e.Cancel = true;
        }

        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 46) // Delete Key
            {
                try
                {
                    // Delete acts only on the current chart's selected shape; with no chart it
                    // does nothing, and failures are reported rather than thrown.
                    IChartWin win = controller_.Get(ParentId);
                    if (win == null) return;
                    win.DeleteShape();
                }
                catch(Exception exc)
                {
                    verbose_("Error delete selected shape.\nState: " + exc.Message, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Forwards the searched counter to CurrentSearch.
        /// </summary>
        private void MainTabControl_SearchCounterClick(CounterFundInfo cinfo)
        {
            CurrentSearch(cinfo);
        }

        private void MainTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Pages without a chart (Quotes, for example) return here, so the menu checks and
            // title keep their previous values.
            IChartWin win = controller_.Get(ParentId);
            if (win == null) return;

            int SelIndex = MainTabControl.SelectedIndex;
            if (SelIndex < 0) return;

            // The page's egalmeza short name goes into the title; a page that is not a TabPageEx
            // gives null here and throws in the finally block.
            TabPageEx page = MainTabControl.TabPages[SelIndex] as TabPageEx;

            try
            {
                // Each of the three items is checked only when the chart's PlotMode matches it, so
                // at most one is checked.
                CrosshairMenuItem.Checked = win.PlotMode == PlotMode.pmCrosshair;
                TrendlineMenuItem.Checked = win.PlotMode == PlotMode.pmTrendline;
                FiboRetMenuItem.Checked = win.PlotMode == PlotMode.pmFibonacciRet;

                notesview_.Refresh(win.Cache, win.CounterInfo.Counter);

                // Re-registers the chart under the current ParentId.
                controller_.Set(ParentId, win);
            }
            finally
            {
                // Chart settings and the title are applied even if the notes refresh or Set
                // throws.
                chartToUIsettings_(win);
                initUIAppTitle_(win.CounterInfo.Counter, page.ExchFolderShortName);

                Application.DoEvents();
            }
        }

        #endregion

        #region File Menu Event Handlers

        /// <summary>
        /// The logon dialog fills session_ and usconf by reference and is disposed before they are
        /// used. isConnected is set only after RegisterClientChannel succeeds, and then the
        /// environment is rebuilt for the new session.
        /// </summary>
        private void ConnectMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                LogonForm logon = new LogonForm();

                bool isLogon = logon.Execute(ref session_, ref usconf);
                logon.Dispose();

                if (isLogon)
                {
                    ComObject com = new ComObject();

                    com.RegisterClientChannel(Config.general.DefaultProtocol);
                    isConnected = true;

                    initEnvironment_();
                }
            }
            catch (Exception exc)
            {
                verbose_("Error connecting to server.\nState: " + exc.Message, MessageBoxIcon.Error);
            }
        }

        private void DisconnectMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an online cache is logged off, shut and nulled. In either case charts are
                // disposed, a placeholder is added, and the environment is rebuilt as
                // disconnected.
                if (cache_.isOnline)
                {
                    cache_.Logoff(ConnectType.ctWin);
                    initConnection_(false);
                    cache_.Dispose();
                    cache_ = null;
                }

                DisposeAll();
                createEmptyPage();

                isConnected = false;
                initEnvironment_();
            }
            catch (Exception exc)
            {
                verbose_("Error disconnecting from server.\nState: " + exc.Message, MessageBoxIcon.Error);
            }
        }

        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            Cursor cursor = Cursor.Current;
            CustomFileDialog dialog = new CustomFileDialog();

            try
            {
                // The plugin manager is started on first use, before the chart and dialog need it.
                if (pmanager_ == null)
                {
                    pmanager_ = new PluginManager();
                    pmanager_.Start();
                }

                IChartWin win = controller_.Get(ParentId);
                TabPage page = MainTabControl.SelectedTab;
                
                // A page without a chart gets a new one with an empty cache, counter and profile,
                // so Open always has a window to load into.
                if (win == null) win = NewChart(NewCache(), new CounterInfo(), new ProfileInfo(), page); // create a single object only

                dialog.StartLocation = AddonWindowLocation.CenterParent; // position of modelessdialog parent
                dialog.isOpen = true; // prompt dialog box

                dialog.Dialog.InitialDirectory = Path.GetFullPath(Application.ExecutablePath);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Cursor = Cursors.WaitCursor;
                    BringToFront();
                    Refresh();

                    // FolderId is set to -99 before Open; Open may replace it, and the value read
                    // afterwards is the one assigned to the page.
                    win.Cache.FolderId = -99;

                    string FileName = dialog.Dialog.FileName;

                    // On success the page takes the folder, exchange and counter of the loaded
                    // chart. The chart is registered, the title updated and the scrollbar moved to
                    // the chart's position.
                    if (win.Open(FileName, dialog.isWithData, dialog.isReadOnly))
                    {
                        TabPageEx NewPage = page as TabPageEx;
                        NewPage.Assign(win.Cache.FolderId, win.Cache.ExchFolderShortName, win.CounterInfo.Counter);

                        controller_.Set(ParentId, win);
                        initUIAppTitle_(win.CounterInfo.Counter, win.Cache.ExchFolderShortName);
                        UIScrollBar = win.Position;
                    }
                }
            }
            catch (Exception exc)
            {
                verbose_(string.Format("Error opening chart settings.\nState: {0}", exc.Message), MessageBoxIcon.Error);
            }
            finally
            {
                // The dialog is disposed and the cursor restored whether the open succeeded, was
                // cancelled or threw.
                dialog.Dispose();
                Cursor = cursor;
                BringToFront();
                Refresh();
            }
        }

        private void SaveChartMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin win = controller_.Get(ParentId);

            if (win == null)
            {
                verbose_("No active chart available to perform this function.", MessageBoxIcon.Information);
                return;
            }

            Cursor cursor = Cursor.Current;
            CustomFileDialog dialog = new CustomFileDialog();

            try
            {
                dialog.StartLocation = AddonWindowLocation.CenterParent; // position of modelessdialog parent
                dialog.isOpen = false; // prompt dialog box

                dialog.Dialog.InitialDirectory = Path.GetFullPath(Application.ExecutablePath);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Cursor = Cursors.WaitCursor;
                    BringToFront();
                    Refresh();

                    string FileName = dialog.Dialog.FileName;

                    // The read-only attribute is applied only after a successful save.
                    // SetAttributes replaces the file's attributes with ReadOnly alone.
                    if (win.Save(FileName, dialog.isWithData))
                    {
                        if (dialog.isReadOnly)
                        {
                            System.IO.File.SetAttributes(FileName, System.IO.FileAttributes.ReadOnly);
                            verbose_(string.Format("Data successfully saved as {0} (readonly).", FileName), MessageBoxIcon.Information);
                        }
                        else
                        {
                            verbose_(string.Format("Data successfully saved as {0}.", FileName), MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                verbose_(string.Format("Error saving chart settings.\nState: {0}", exc.Message), MessageBoxIcon.Error);
            }
            finally
            {
                dialog.Dispose();
                Cursor = cursor;
                BringToFront();
                Refresh();
            }
        }

        /// <summary>
        /// Download/Sync Financial Data Dialog
        /// </summary>
        private void FinancialUpdateMenuItem_Click(object sender, EventArgs e)
        {
            // The update dialog is not shown until a user email is configured.
            if (string.IsNullOrEmpty(base.Config.general.UserEmail))
            {
                MessageBox.Show("Please setup Options|Settings|User Account|Email before proceed.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            CheckDataUpdate update = new CheckDataUpdate();

            try
            {
                update.ShowDialog();
            }
            finally
            {
                update.Dispose();
            }
        }

        /// <summary>
        /// Keeps a single Quotes tab. The tab control's child controls are its pages, so IndexOf
        /// gives the page index. Without an existing Quotes page, a new one is created, wired for
        /// double-clicks, appended and selected.
        /// </summary>
        private void QuotesMenuItem_Click(object sender, EventArgs e)
        {
            bool found = false;
            foreach (Control Ctrl in MainTabControl.Controls)
            {
                if (Ctrl.Controls.Count > 0 && Ctrl.Controls[0] is Quotes)
                {
                    MainTabControl.SelectedIndex = MainTabControl.Controls.IndexOf(Ctrl);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                Quotes control = new Quotes();
                control.Initialize(session_.UserId, (int)UIUserType, cache_);
                control.DoubleClicked += control_DoubleClicked;

                TabPageEx tabpage = new TabPageEx("Quotes");
                tabpage.Controls.Add(control);

                MainTabControl.TabPages.Add(tabpage);
                MainTabControl.SelectedIndex = MainTabControl.TabPages.Count - 1;
            }
        }

        /// <summary>
        /// SwapNonChartPage must run first, because UICounterInfo and UIDataPeriod are read from
        /// the page selected afterwards.
        /// </summary>
        void control_DoubleClicked(string Cntr_code)
        {
            SwapNonChartPage();
            chartNew_(UICounterInfo, UIDataPeriod);
        }

        #endregion

        #region View Menu Handlers

        /// <summary>
        /// Only position and size change: the window covers the primary screen's bounds, while
        /// WindowState stays as it was.
        /// </summary>
        private void FullScreenItem_Click(object sender, EventArgs e)
        {
            Top = 0;
            Left = 0;
            Width = Screen.PrimaryScreen.Bounds.Width;
            Height = Screen.PrimaryScreen.Bounds.Height;
        }

        #endregion

        #region Tools Menu Handlers

        private void BasicScanMenuItem_Click(object sender, EventArgs e)
        {
            StockScanBasic basciscan = new StockScanBasic();

            try
            {
                basciscan.Execute(session_.UserId, (int)UIUserType, cache_);
            }
            finally
            {
                basciscan.Dispose();
                // The ticker view is rebuilt from cache_ and session_ even if the scan throws.
                tickerview_.Init(cache_, session_);
            }
        }

        private void PrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            // No null check here; printing starts only from PrintMenuItem_Click after it has
            // confirmed a chart exists.
            IChartWin win = controller_.Get(ParentId);

            Rectangle rect = ev.MarginBounds;

            int u = rect.Left;
            int v = ev.MarginBounds.Top;

            // printindex_ is passed by reference so the chart can advance it across pages, and
            // printpage_ counts up by one for each printed page.
            win.Print(ref printindex_, printpage_++, ev, ev.Graphics, true);
        }

        private void PrintMenuItem_Click(object sender, EventArgs e)
        {
            IChartWin win = controller_.Get(ParentId);
            if (win == null)
            {
                verbose_("No active chart available to perform this function.", MessageBoxIcon.Information);
                return;
            }

            if (PrintDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // initPrintDoc_ prepares the document for this counter before Print; errors
                    // while printing are shown, not thrown.
                    initPrintDoc_(win.CounterInfo.Counter, true);

                    PrintDocument.Print();
                }
                catch (Exception error)
                {
                    verbose_("Unexpected print issue.\nState: " + error.Message, MessageBoxIcon.Error);
                }
            }
        }

        private void invokeChartProp_(ProfileInfo info)
        {
            // One properties dialog is reused while it is alive; the handler is detached before it
            // is attached, so it runs once for each change (Apply or OK) however often the dialog
            // is shown.
            if (chartProp == null || chartProp.IsDisposed)
            {
                chartProp = new ProfileDialog();
            }
            chartProp.ChartPropertiesChanged -= chartProp_ChartPropertiesChanged;
            chartProp.ChartPropertiesChanged += chartProp_ChartPropertiesChanged;

            // before showing modeless dialog
            chartProp.Execute(pmanager_, UIUserType, ref info, base.Config.prop.FreeProfileSize);

            chartProp.BringToFront();
        }

        void chartProp_ChartPropertiesChanged(ProfileInfo info)
        {
            // With no current chart the handler detaches itself, so later changes from the dialog
            // are ignored.
            IChartWin win = controller_.Get(ParentId);
            if (win == null)
            {
                chartProp.ChartPropertiesChanged -= chartProp_ChartPropertiesChanged;
                return;
            }

            try
            {
                // update only the chart settings
                if (win.ProfileInfo.Description == info.Description)
                {
                    win.ProfileInfo = info; // overwrite profile info
                    win.Reload(); // reprocess data
                }
                else
                {
                    // close chart of last profile
                    if (!string.IsNullOrEmpty(win.CounterInfo.Counter))
                        chartNew_(win.Cache, win.CounterInfo, win.ProfileInfo.Period, info, false);
                }

                win.BackColor = Color.FromArgb(base.Config.chart.ColorBg);
                win.isGrid = base.Config.chart.isGrid;
                ChartSplitContainer.Panel1.BackColor = base.Config.chart.isBlack ? Color.Black : Color.White;

                // update chart profile menu items
                if (profilemenu_ != null) profilemenu_.ProfileMenuClick -= ProfileMenuClick_;
                profilemenu_ = new ProfileMenu(UIUserType, info.Description);
                profilemenu_.ProfileMenuClick += ProfileMenuClick_;

                controller_.Add("Profiles", profilemenu_);

                // update chart indicator menu items
                initIndicatorMenu_(info.Description);

                initUIAppTitle_(win.CounterInfo.Counter, win.Cache.ExchFolderShortName);
            }
            finally
            {
                // The draw mode is re-applied even when the update throws.
                setDrawMode_(win, drawMode_);
            }
        }

        private void ThreadedConversion()
        {
            // The completion handler is attached before Execute so the completion message is
            // reported.
            ConvertRawData convert = new ConvertRawData();

            lock (convert)
            {
                convert.ProcessCompleteEvent += conversion_ProcessCompleteEvent;
                convert.Execute(session_.UserAlias);
            }
        }

        /// <summary>
        /// Both branches show a message box. When visible it is owned by this form; otherwise
        /// verbose_ shows it without an owner.
        /// </summary>
        private void conversion_ProcessCompleteEvent(string Message)
        {
            if (this.Visible)
            {
                MessageBox.Show(this, Message, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                verbose_(Message, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Fred Central Updation
        /// </summary>
        private void FredSyncMenuItem_Click(object sender, EventArgs e)
        {
            // The download window is disposed when Execute returns.
            using(FredDownload central = new FredDownload())
            {
                central.Execute(session_.UserId, session_.UserAlias);
            }
        }

        #endregion

        #region Manager Menu Handlers

        private void MenuEodDownload_Click(object sender, EventArgs e)
        {
            AppMode mode = AppMode.Mannual;            

            // The dialog gets a new financial cache, and the ticker view events are re-initialised
            // only when it reports success.
            using (UI.Financial.EodDownload dlg = new UI.Financial.EodDownload(session_, NewFinancialCache(), isConnected))
            {
                bool isDone = dlg.Execute(mode);

                if (isDone)
                {
                    this.initTickerViewEvent_();
                }
            }
        }

        private void MenuEodImport_Click(object sender, EventArgs e)
        {
            UserType usertype = UIUserType;
            
            ImportWiz wiz = new ImportWiz();

            try
            {
                bool isImport = wiz.Execute(session_.UserId, usertype);
                if (isImport)
                {
                    // A successful import replaces cache_ with a new one from CacheFactory. The
                    // fund list of its exchange folder is then reloaded before the ticker view
                    // events are re-initialised.
                    cache_ = GARDETOR.UI.Component.CacheFactory.Create(session_.UserId, usertype, 0);
                    // refresh ticker-egalmeza list from loaded lookup file
                    exchcache_.GetFundList(cache_.ExchFolderShortName);
                    initTickerViewEvent_();
                }
            }
            finally
            {
                // The wizard is closed whether or not the import succeeded.
                wiz.Close();
            }
        }

        private void AdvScanMenuItem_Click(object sender, EventArgs e)
        {
            // One advanced scan window is reused, and made again only after it has been disposed.
            if (scanadv_ == null || scanadv_.IsDisposed)
            {
                scanadv_ = new StockScanAdv();
            }

            scanadv_.Execute(session_, cache_, tickerview_);
        }

        #endregion

        #region Window Menu Handlers

        private void MultiChartMenuItem_Click(object sender, EventArgs e)
        {
            (sender as ToolStripMenuItem).Checked = !(sender as ToolStripMenuItem).Checked;
            base.Config.chart.isMulti = (sender as ToolStripMenuItem).Checked;
        }

        private void MenuDashboard_Click(object sender, EventArgs e)
        {
            // One dashboard is kept. An existing one gets a fresh financial cache and is brought
            // forward; its chart button handler is attached only at creation, so it is never
            // attached twice.
            if (dashboard_ == null || dashboard_.IsDisposed)
            {
                dashboard_ = new GARDETOR.UI.Financial.DashboardNew(session_.UserId, NewFinancialCache());
                dashboard_.QViewExChartButton_Click += dashboard__QViewExChartButton_Click;
                dashboard_.Execute(AppMode.Mannual);
            }
            else
            {
                dashboard_.Cache = NewFinancialCache();
                dashboard_.BringToFront();
            }
        }

        void dashboard__QViewExChartButton_Click(string Egalmeza, CounterInfo cinfo)
        {
            // Follows the same path as a Quotes double-click: swap to a chart page, then open the
            // dashboard's counter with the current period.
            SwapNonChartPage();
            chartNew_(cinfo, UIDataPeriod);
        }

        private void EgalmezaMenuItem_Click(object sender, EventArgs e)
        {
            // The egalmeza, forex and ticker viewers are each kept as a single window, made again
            // only after it has been disposed.
            if (egalmezav_ == null || egalmezav_.IsDisposed)
            {
                egalmezav_ = new DataViewer(new EgalmezaViewer());
                egalmezav_.Execute(cache_, false);
            }
            else
            {
                egalmezav_.BringToFront();
            }
        }

        private void ForexMenuItem_Click(object sender, EventArgs e)
        {
            if (forexv_ == null || forexv_.IsDisposed)
            {
                forexv_ = new DataViewer(new ForexViewer());
                forexv_.Execute(cache_, false);
            }
            else
            {
                forexv_.BringToFront();
            }
        }

        private void TickerMenuItem_Click(object sender, EventArgs e)
        {
            if (tickerfund_ == null || tickerfund_.IsDisposed)
            {
                tickerfund_ = new DataViewer(new CounterFundViewer());
                // All three permissions are set before Execute.
                tickerfund_.isAdd = true;
                tickerfund_.isDelete = true;
                tickerfund_.isEdit = true;

                // Only the ticker list is opened with add, edit and delete enabled; the egalmeza
                // and forex lists are opened with false.
                tickerfund_.Execute(cache_, true);
            }
            else
            {
                tickerfund_.BringToFront();
            }
        }

        #endregion
    }
}
