/*
 * Builds the main reader window and keeps its menus, chart controller, ticker view and status bar
 * in step with one shared state: the session, the cache of the current folder and the isConnected
 * flag. The constructor calls initEnvironment_, which sets the menus for the connection state,
 * replaces cache_ through NewCache, rebuilds the chart controller and rewires the ticker view's
 * events. When offline, initSession_ replaces the session with a local one; its package depends on
 * whether the stored register key matches a code computed for this machine. cache_ must be
 * assigned before NewFinancialCache, initTickerViewEvent_ or the status-bar helpers run, since
 * each of them reads it.
 */
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Model.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.Systems.Security;
using GARDETOR.Systems.System32;
using GARDETOR.UI.Component;
using GARDETOR.UI.Component.CustomEx;
using GARDETOR.UI.Financial;
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ICache = GARDETOR.UI.Component.ICache;
using CacheFactory = GARDETOR.UI.Component.CacheFactory;

namespace GARDETOR.Financial.Reader
{
    public partial class MainForm : BaseUIForm
    {
        private const string title = "N Financial Reader";
        private UserSession session_;
        /// <summary>
        /// User configuration passed to the constructor; it is stored here, while layout values
        /// below are read from Config.
        /// </summary>
        private RfUserConfInfo usconf;

        private ChartInfoWindow chartInfoWindow = new ChartInfoWindow();

        private ProfileDialog chartProp;
        private DashboardNew dashboard_;
        private TickerView tickerview_;
        private StockScanAdv scanadv_;

        /// <summary>
        /// Not read by the members shown here.
        /// </summary>
        private bool activated_;

        private PluginManager pmanager_;

        private ICache cache_;
        private ChartController controller_;

        private PeriodMenu periodmenu_;
        private PeriodRangeMenu periodrangemenu_;
        private ChartTypeMenu charttypemenu_;
        private ProfileMenu profilemenu_;
        private IndicatorMenu indicatormenu_;
        private QuickMenu editindmenu_;
        private QuickMenu closeindmenu_;

        private ExchCache exchcache_ = new ExchCache();

        private bool isConnected;
        private DrawStyle drawMode_;

        /// <summary>
        /// Starts at -1; no shown member changes it.
        /// </summary>
        private int folderid_ = -1;

        private IndicatorBuilder builder;

        private NotesView notesview_ = new NotesView();

        /// <summary>
        /// Print state fields; the shown members neither read nor write them.
        /// </summary>
        private int printpage_;
        private int printindex_;

        private DataViewer egalmezav_;
        private DataViewer forexv_;
        private DataViewer tickerfund_;

        private bool fullscreen_;

        /// <summary>
        /// Window controls, menus and toolbars used by the handlers below; the constructor calls
        /// InitializeComponent before any of them is touched.
        /// </summary>
        private IContainer components;
        private PrintDocument PrintDocument;
        private PrintDialog PrintDialog;
        private NotifyIcon notifyIcon;
        private ContextMenu NotifyPopupMenu;
        private MenuItem NotifyRestoreMenuItem;
        private MenuItem NotifyExitMenuItem;
        private MenuItem menuItem6;
        private MenuItem NotifyAboutMenuItem;
        private MenuItem NotifyWatchlistMenuItem;
        private ContextMenu floatContextMenu;
        private MenuItem FloatCounterMenuItem;
        private ContextMenu PopupMenu;
        private MenuItem DailyMenuItem;
        private MenuItem WeeklyMenuItem;
        private MenuItem MonthlyMenuItem;
        private MenuItem Sep1MenuItem;
        private MenuItem ProfileNoteMenuItem;
        private MenuItem Sep2MenuItem;
        private Panel BottomPanel;
        private StatusBar statusBar1;
        private StatusBarPanel UserInfoBarPanel;
        private StatusBarPanel PackageBarPanel;
        private StatusBarPanel StatusBarPanel;
        private Panel BottomToolPanel;
        private HScrollBar hScrollBar1;
        private MenuStrip mainMenu1;
        private ToolStripMenuItem SystemMenuItem;
        private ToolStripMenuItem ConnectMenuItem;
        private ToolStripMenuItem DisconnectMenuItem;
        private ToolStripMenuItem FredMenuItem;
        private ToolStripMenuItem FredSyncMenuItem;
        private ToolStripSeparator FileSep3MenuItem;
        private ToolStripMenuItem ExitMenuItem;
        private ToolStripMenuItem ViewMenuItem;
        private ToolStripMenuItem PropertyMenuItem;
        private ToolStripMenuItem QuotesMenuItem;
        private ToolStripMenuItem ChatboardMenuItem;
        private ToolStripSeparator ViewSep2MenuItem;
        private ToolStripMenuItem PrintMenuItem;
        private ToolStripMenuItem PreviewMenuItem;
        private ToolStripMenuItem ToolMenuItem;
        private ToolStripMenuItem CrosshairMenuItem;
        private ToolStripMenuItem TrendlineMenuItem;
        private ToolStripMenuItem UndoLineMenuItem;
        private ToolStripMenuItem ClearLineMenuItem;
        private ToolStripMenuItem OptionMenuItem;
        private ToolStripMenuItem BasicScanMenuItem;
        private ToolStripMenuItem AdvScanMenuItem;
        private ToolStripMenuItem SettingMenuItem;
        private ToolStripMenuItem WindowsMenuItem;
        private ToolStripMenuItem FullScreenMenuItem;
        private ToolStripMenuItem ZoomInMenuItem;
        private ToolStripMenuItem ZoomOutMenuItem;
        private ToolStripMenuItem ZoomResetMenuItem;
        private ToolStripMenuItem HelpMenuItem;
        private ToolStripSeparator HelpSep1MenuItem;
        private ToolStripMenuItem ResetSettingsMenuItem;
        private ToolStripMenuItem QuicktipMenuItem;
        private ToolStripMenuItem AboutMenuItem;
        private ToolStripSeparator ToolsSep2MenuItem;
        private ToolStripSeparator OptionSep1MenuItem;
        private ToolStripSeparator WindowSep1MenuItem;
        private ToolStripMenuItem FAQMenuItem;
        private ToolStripMenuItem CheckUpgradeMenuItem;
        private ToolStrip ZoomToolStrip;
        private ToolStripButton ZoomInStripButton;
        private ToolStripButton ZoomOutStripButton;
        private ToolStripButton ZoomResetStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton CompressStripButton;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton ButtonPeriodRange;
        private ToolStripContainer ToolStripPanel;
        private Panel BackgroundPanel;
        private ToolStrip ChartToolStrip;
        private ToolStripButton ChartPropStripButton;
        private ToolStripButton ChartInfoStripButton;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton PreviewStripButton;
        private ToolStripButton SettingStripButton;
        private ToolStrip DrawToolStrip;
        private ToolStripButton PointerStripButton;
        private ToolStripButton TrendLineButton;
        private ToolStripButton UndoLineStripButton;
        private ToolStripButton ClearAllLineStripButton;
        private ToolStripButton CrosshairStripButton;
        private ToolStrip SelectionToolStrip;
        private ToolStripButton PeriodStripButton;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton ChartTypeStripButton;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton IndicatorStripButton;
        private ToolStripMenuItem ChartDetailsMenuItem;
        private ToolStripMenuItem CompressViewMenuItem;
        private ToolStripMenuItem LogarithmMenuItem;
        private ToolStripButton LogarithmStripButton;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton FiboRetStripButton;
        private ToolStripMenuItem FiboRetMenuItem;
        private ToolStripButton FiboExtStripButton;
        private ToolStripMenuItem FiboExtMenuItem;
        private Panel LeftPanel;
        private Panel LMainPanel;
        private Panel LRightPanel;
        private SplitContainer ChartSplitContainer;
        private Panel NotesPanel;
        private TabControlEx MainTabControl;
        private Panel NotesTPanel;
        private ToolStripMenuItem PluginMenuItem;
        private ToolStripMenuItem IndicatorBuilderMenuItem;
        private ToolStripMenuItem LicenseMenuItem;
        private ToolStripButton SaveEnvStripButton;
        private ToolStripButton DragIndicatorButton;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem DragIndicatorMenuItem;
        private ToolStripMenuItem PointerMenuItem;
        private ToolStripSeparator ToolsSep1MenuItem;
        private ToolStripMenuItem FinancialUpdateMenuItem;
        private ToolStripMenuItem MenuDashboard;
        private ToolStripSeparator ViewSep1MenuItem;
        private ToolStripMenuItem TickerMenuItem;
        private ToolStripMenuItem EditNotesMenuItem;
        private Splitter splitter1;
        private ToolStripMenuItem PortfolioMenuItem;
        private ToolStripButton ButtonProfiles;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator FileSep2MenuItem;
        private ToolStripMenuItem SaveChartMenuItem;
        private ToolStripMenuItem SaveEnvMenuItem;
        private ToolStripMenuItem OpenMenuItem;
        private ToolStripButton ConstHorizLineButton;
        private ToolStripMenuItem ConstHorizLineMenuItem;
        private ToolStripSeparator FileSep1MenuItem;
        private ToolStripMenuItem ClosePageMenuItem;
        private ToolStripMenuItem CloseAllMenuItem;
        private ToolStripMenuItem EgalmezaMenuItem;
        private ToolStripMenuItem ForexMenuItem;
        private ToolStripMenuItem MultiChartMenuItem;
        private ToolStripMenuItem MenuBuyNow;
        private ToolStripButton ButtonCompare;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem MenuEodDownload;
        private ToolStripMenuItem MenuEodImport;

        public MainForm(UserSession session, RfUserConfInfo userconfinfo)
        {
            // InitializeComponent must run first, because initEnvironment_ enables and hides menu
            // items created there.
            InitializeComponent();
            session_ = session;
            usconf = userconfinfo;

            // With isConnected false, initEnvironment_ takes the offline branch, so initSession_
            // replaces the session passed in with a locally built Registered or Free session.
            isConnected = false;

            initEnvironment_();
            initFilterToolbar_();
            initStandardEvents_();
        }

        /// <summary>
        /// Applies the saved window layout: location, left panel width, an empty first page, the
        /// notes pane height and state, and the ticker view's history and page order settings.
        /// </summary>
        private void loadEnvironment_()
        {
            try
            {
                GetLocation(this);
                LeftPanel.Width = Config.prop.LeftWindowWidth;
                createEmptyPage();
                createNotesView(Config.chart.NotesHeight);
                ChartSplitContainer.Panel2Collapsed = Config.chart.NotesIsMinimize;
                EditNotesMenuItem.Enabled = Config.chart.NotesIsSupport;
                NotesTPanel.Visible = Config.chart.NotesIsSupport;

                // The ticker view exists only when the side view was enabled in initEnvironment_,
                // so it can be null here.
                if (tickerview_ != null)
                {
                    tickerview_.IsHistoryVw = Config.general.isHistoryVw;
                    if (Config.general.isHistoryVw)
                        tickerview_.LoadHistoryView(Config.general.HistoryVwValue);
                    tickerview_.PageVwOrder = Config.general.PageVwOrder;
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user instead of being thrown, so settings applied
                // before the failing step stay applied.
                verbose_("Load Environment Error\nState: " + ex.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Counts tab pages that hold charts, skipping a page whose only child is an IQuotesView or
        /// IEUserControl. For example, three pages where one holds just a quotes view gives 2; a
        /// page with a quotes view plus another control still counts.
        /// </summary>
        private int ChartCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < MainTabControl.TabPages.Count; i++)
                {
                    if (!(MainTabControl.TabPages[i].Controls.Count == 1 && MainTabControl.TabPages[i].Controls[0] is IQuotesView) &&
                        !(MainTabControl.TabPages[i].Controls.Count == 1 && MainTabControl.TabPages[i].Controls[0] is IEUserControl))
                        count++;
                }

                return count;
            }
        }

        /// <summary>
        /// Moves the selection off a search page to the first page that is not one; if every page
        /// is a search page, the selection stays put. A page must be selected, and each page must
        /// be a TabPageEx.
        /// </summary>
        private void SwapNonChartPage()
        {
            var tabControl = MainTabControl;

            var it = tabControl.SelectedIndex;
            var page = tabControl.TabPages[it] as TabPageEx;

            if (page.IsSearchPage)
            {
                for (int i = 0; i < tabControl.TabPages.Count; i++)
                {
                    page = tabControl.TabPages[i] as TabPageEx;
                    if (!page.IsSearchPage)
                    {
                        tabControl.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the tab control's FocusPage once a search page exists and GetSearchPage reports
        /// success; the loop stops at the first such hit. It returns null when there is no search
        /// page or GetSearchPage returns false for all of them.
        /// </summary>
        private TabPageEx SearchPage
        {
            get
            {
                var tabControl = MainTabControl;

                TabPageEx page = null;
                for (int i = 0; i < tabControl.TabPages.Count; i++)
                {
                    var current = tabControl.TabPages[i] as TabPageEx;
                    if (current.IsSearchPage)
                    {
                        bool res = tabControl.GetSearchPage();
                        if (res)    // found
                        {
                            page = tabControl.FocusPage;
                            break;
                        }
                    }
                }

                return page;
            }
        }

        /// <summary>
        /// Computes the machine-bound registration code that initSession_ compares with the stored
        /// AppRegisterKey. The code is the MD5 registration code of the user email, the serial of
        /// disk 0 and the major.minor version.
        /// </summary>
        private string getLicense_()
        {
            string seed = new Cryptography().MD5Hash(@"gifireader");
            string sversion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string[] fversion = sversion.Split('.');
            string rversion = StringEx.Add(fversion[0], ".", fversion[1]);

            var info = new string[] { StringEx.Add(Config.general.UserEmail, Win32.GetHDDSerialNumber(0), rversion) };
            seed = DataUtil.GetMD5RegCode(info);

            return seed;
        }

        /// <summary>
        /// When connected with the utOnlineNFR package, the cache is created for that package with
        /// no folder argument. Otherwise it uses the UI user type and carries over the folder of
        /// the current cache. It falls back to folder 0 on the first call, when cache_ is still
        /// null.
        /// </summary>
        private ICache NewCache()
        {
            UserType type = UIUserType;

            if (isConnected && new Package(session_.PackageList).isFound(UserType.utOnlineNFR))
                return CacheFactory.Create(session_.UserId, UserType.utOnlineNFR);
            else
            {
                if (cache_ == null)
                    return CacheFactory.Create(session_.UserId, type, 0);

                return CacheFactory.Create(session_.UserId, type, cache_.FolderId);
            }
        }

        /// <summary>
        /// A cache of the current folder of the UI.Financial kind, which the forms of that part
        /// (EOD download, dashboard) take.
        /// </summary>
        private GARDETOR.UI.Financial.ICache NewFinancialCache()
        {
            // Reads cache_.FolderId, so it may only be called after cache_ has been assigned.
            return GARDETOR.UI.Financial.CacheFactory.Create(session_.UserId, UIUserType, cache_.FolderId);
        }

        /// <summary>
        /// Sets the notes pane to the given height and docks the notes view into it. Both handlers
        /// are removed before the change and added back afterwards. This keeps the programmatic
        /// splitter move from running the SplitterMoved handler and stops a repeat call from
        /// subscribing twice.
        /// </summary>
        private void createNotesView(int Height)
        {
            ChartSplitContainer.SplitterMoved -= new SplitterEventHandler(ChartSplitContainer_SplitterMoved);
            // The distance is measured from the top: a 600-pixel container with Height 150 puts
            // the splitter at 450, leaving 150 pixels for notes.
            ChartSplitContainer.SplitterDistance = ChartSplitContainer.Height - Height;
            notesview_.NotesUpdated -= new NotesView.NotesUpdatedDelegate(notesview__OnNotesUpdated);
            NotesPanel.Controls.Add(notesview_);
            notesview_.NotesUpdated += new NotesView.NotesUpdatedDelegate(notesview__OnNotesUpdated);
            notesview_.Dock = DockStyle.Fill;
            ChartSplitContainer.SplitterMoved += new SplitterEventHandler(ChartSplitContainer_SplitterMoved);
        }

        /// <summary>
        /// Reloads notes only when the update belongs to the folder currently shown. Folder short
        /// names are compared without regard to case.
        /// </summary>
        void notesview__OnNotesUpdated(ICache cache)
        {
            if (cache_.ExchFolderShortName.ToLower() == cache.ExchFolderShortName.ToLower())
            {
                cache_.Notes.Load();
            }
        }

        /// <summary>
        /// After the notes pane is resized, reapplies the compress setting to the current chart and
        /// redraws it; with no chart open it does nothing.
        /// </summary>
        void ChartSplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            IChartWin ichart = controller_.Get(ParentId);
            if (ichart == null) return;

            ichart.isCompress = Config.chart.isCompress;
            ichart.Refresh();
        }

        /// <summary>
        /// Can run again after the connection state changes. Each call recreates the cache and the
        /// chart controller, so handlers attached to the old ones are removed first.
        /// </summary>
        private void initEnvironment_()
        {
            // The ticker view is only created once, and only when the side view is enabled; later
            // calls reuse it.
            if (Config.general.isTickerSideView && tickerview_ == null)
                tickerview_ = new TickerView();

            if (isConnected)
            {
                ConnectMenuItem.Enabled = false;
                DisconnectMenuItem.Enabled = true;
                MenuEodDownload.Enabled = true;
                NotifyWatchlistMenuItem.Enabled = true;
                NotifyWatchlistMenuItem.Visible = true;
                BasicScanMenuItem.Visible = Config.general.isStockScan;
                AdvScanMenuItem.Visible = false;
                OptionSep1MenuItem.Visible = Config.general.isStockScan;
                FredMenuItem.Enabled = false;
                FredSyncMenuItem.Enabled = false;
                PortfolioMenuItem.Visible = false;

                if (tickerview_ != null)
                {
                    tickerview_.IsPortfolio = false;
                    tickerview_.IsStockScan = Config.general.isStockScan;
                }
            }
            else
            {
                initSession_();

                ConnectMenuItem.Enabled = true;
                DisconnectMenuItem.Enabled = false;
                MenuEodDownload.Enabled = false;
                NotifyWatchlistMenuItem.Enabled = false;
                NotifyWatchlistMenuItem.Visible = false;
                BasicScanMenuItem.Visible = false;
                AdvScanMenuItem.Visible = Config.general.isStockScan;
                OptionSep1MenuItem.Visible = Config.general.isStockScan;
                FredMenuItem.Enabled = true;
                FredSyncMenuItem.Enabled = true;
                PortfolioMenuItem.Visible = Config.general.isPortfolio;

                if (tickerview_ != null)
                {
                    tickerview_.IsPortfolio = Config.general.isPortfolio;
                    tickerview_.IsStockScan = Config.general.isStockScan;
                }
            }

            // NewCache reads the old cache_ for its folder id, so the new cache keeps the folder
            // selection across calls.
            cache_ = NewCache();

            UserType type = this.UIUserType;
            LocalConfig.LogonUserType = type;

            if (dashboard_ != null)
                dashboard_.Cache = NewFinancialCache();

            if (controller_ != null)
            {
                // Unsubscribe and dispose the old controller before creating one for the new user
                // type, so popup events are not handled twice.
                controller_.OnPopupMenu -= new ChartController.OnPopupMenuDelegate(OnPopupMenu_);
                controller_.Dispose();
                controller_ = null;
            }
            controller_ = new ChartController(MainTabControl, type);
            controller_.OnPopupMenu += new ChartController.OnPopupMenuDelegate(OnPopupMenu_);

            initTickerViewEvent_();
            initConnection_(isConnected);
            initMenu_(true);
        }

        /// <summary>
        /// Builds a local session when not connected. A matching register key gives a Registered
        /// session with the standard package; otherwise it gives a Free session with the free
        /// package. Either package expires one day after this call.
        /// </summary>
        private void initSession_()
        {
            if (!String.IsNullOrEmpty(Config.prop.AppRegisterKey) &&
                Config.prop.AppRegisterKey == getLicense_())
            {
                session_ = new UserSession(0, Config.prop.RegisteredId, "Registered", "user", 0);
                session_.PackageList = new CustomUserExpiryInfo[1];
                session_.PackageList[0] = new CustomUserExpiryInfo((int)UserType.utFRstandard, DateTime.Now.AddDays(1));

                LocalConfig.LogonUserType = UserType.utFRstandard;
                MenuBuyNow.Visible = false;
            }
            else
            {
                session_ = new UserSession(0, Config.prop.RegisteredId, "Free", "user", 0);
                session_.PackageList = new CustomUserExpiryInfo[1];
                session_.PackageList[0] = new CustomUserExpiryInfo((int)UserType.utEDFree, DateTime.Now.AddDays(1));

                LocalConfig.LogonUserType = UserType.utEDFree;
                // A non-empty key that does not match this machine's code is copied to
                // AppRegisterBak before being cleared, and the user is told about it.
                if (!String.IsNullOrEmpty(Config.prop.AppRegisterKey))
                {
                    MessageBox.Show("Logon using different account causes previous registered license being reset.\nYour previous license has been backup to setting file.",
                         LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Config.prop.AppRegisterBak = Config.prop.AppRegisterKey;
                }
                Config.prop.AppRegisterKey = String.Empty;
                MenuBuyNow.Visible = true;
            }

            // This final assignment decides the Buy Now item's visibility, whichever branch ran
            // above.
            MenuBuyNow.Visible = UIUserType == UserType.utEDFree;
        }

        private void initTickerViewEvent_()
        {
            // Does nothing when there is no ticker view or it has been disposed.
            if (tickerview_ == null || tickerview_.IsDisposed)
                return;

            // Handlers are removed before Init and added after it, so repeated calls leave one
            // subscription each. The view is then bound to the current cache and session.
            tickerview_.OnTicker_DoubleClick -= new TickerView.TickerDoubleClickHandler(tickerview__OnTicker_DoubleClick);
            tickerview_.OnFolderChanged -= new TickerView.FolderChangedDelegate(tickerview__OnFolderChanged);
            tickerview_.Init(cache_, session_);
            tickerview_.InitMenu(session_);
            tickerview_.OnFolderChanged +=new TickerView.FolderChangedDelegate(tickerview__OnFolderChanged);
            tickerview_.OnTicker_DoubleClick +=new TickerView.TickerDoubleClickHandler(tickerview__OnTicker_DoubleClick);
        }

        void tickerview__OnFolderChanged(int SelectedFolderId)
        {
            // FolderId must be set first, since ExchFolderShortName on the next line is read for
            // the newly selected folder.
            cache_.FolderId = SelectedFolderId;
            exchcache_.GetFundList(cache_.ExchFolderShortName);
        }

        void tickerview__OnTicker_DoubleClick(string Egalmeza, CounterInfo cinfo)
        {
            // Leaves any search page before opening the chart for the double-clicked counter with
            // the current period.
            SwapNonChartPage();
            chartNew_(cinfo, UIDataPeriod);
        }

        /// <summary>
        /// Called by the chart controller before it shows its popup menu. It returns the current
        /// chart id through Id and sets the edit and close indicator items for the selected
        /// indicator.
        /// </summary>
        private void OnPopupMenu_(out string Id)
        {
            Id = ParentId;

            IChartWin currentWin = controller_.Get(ParentId);
            // With no chart open, both items show "[-]" and are disabled.
            if (currentWin == null)
            {
                editindmenu_.MenuText = "Edit [-]";
                editindmenu_.Enabled = false;
                closeindmenu_.MenuText = "Close [-]";
                closeindmenu_.Enabled = false;
                return;
            }

            IndicatorInfo iinfo = new IndicatorInfo();

            PluginManager pmanager = null;
            IndicatorEx indEx;

            // A plugin manager is started only for this lookup and stopped in finally, even when
            // the lookup throws. The exception then still propagates to the caller.
            try
            {
                pmanager = new PluginManager();
                pmanager.Start();
                indEx = new IndicatorEx(pmanager);

                iinfo = indEx.Get(currentWin.SelectedIndicatorId);
                indEx.ToIndicatorList(currentWin.ProfileInfo.IndicatorList);
            }
            finally
            {
                if (pmanager != null)
                {
                    pmanager.Stop();
                    pmanager = null;
                }
            }

            // The price indicator cannot be closed, and an indicator with ParamRange 0 has nothing
            // to edit.
            bool enable = !(iinfo.Type == IndicatorType.itPrice);
            closeindmenu_.MenuText = String.Format(closeindmenu_.MenuFormat, iinfo.DisplayName);
            closeindmenu_.IndicatorId = iinfo.Id;
            closeindmenu_.Description = iinfo.Description;
            closeindmenu_.Enabled = enable;

            enable = !(iinfo.ParamRange == 0);
            editindmenu_.MenuText = String.Format(editindmenu_.MenuFormat, iinfo.DisplayName);
            editindmenu_.IndicatorId = iinfo.Id;
            editindmenu_.Description = iinfo.Description;
            editindmenu_.Enabled = enable;

            indicatormenu_.ParentId = iinfo.Id;
            indicatormenu_.Selected = currentWin.ProfileInfo.IndicatorList;
        }

        /// <summary>
        /// Fills the three status panels. When connected it shows the ID, the package expiry or
        /// trial note and the last update time. When disconnected it shows "not available" for an
        /// online cache and only "Offline Mode" for an offline one.
        /// </summary>
        private void initStatusBar_(bool isConnect)
        {
            if (isConnect)
            {
                Package uspackage = new Package();

                UserType type = uspackage.GetUserType(session_);
                // Starts at minus one day, so the days-left text stays empty unless a package is
                // found.
                TimeSpan lifespan = new TimeSpan(-1, 0, 0, 0);

                if (session_.PackageList.Length > 0 && uspackage.isFound(type))
                    lifespan = uspackage.Current.Serviceexpiry - cache_.DateTime;

                string isTrial = String.Empty;
                if (type == UserType.Unknown)
                    isTrial = StringEx.Append("(Trial - Expires on ", uspackage.Current.Serviceexpiry.ToShortDateString(), ")");
                else if (type == UserType.utEDFree)
                    isTrial = "(Free version)";

                // Days are shown only when more than one remains; expiry 10 days after
                // cache_.DateTime gives " Days left: 10", and 1 day gives nothing.
                string RemaingDays = (lifespan.Days > 1) ? StringEx.Add(" Days left: ", lifespan.Days) : String.Empty;
                string id = Config.general.UserEmail;
                statusBar1.Panels[0].Text = StringEx.Add("ID: ", String.IsNullOrEmpty(id) ? "[empty email]" : id);
                if (type == UserType.utEDFree)
                    statusBar1.Panels[1].Text = isTrial;
                else
                    statusBar1.Panels[1].Text = StringEx.Add("Expiry: ", uspackage.Current.Serviceexpiry.ToShortDateString(),
                        RemaingDays, " ", isTrial);

                displayLastupdate_();
            }
            else
            {
                if (cache_.isOnline)
                {
                    statusBar1.Panels[0].Text = "ID: [not available]";
                    statusBar1.Panels[1].Text = "Expiry: [not available]";
                    statusBar1.Panels[2].Text = "Status: Disconnected";
                }
                else
                    statusBar1.Panels[2].Text = "Status: Offline Mode";
            }

            // Lets the form repaint the new panel texts, then holds the UI thread for half a
            // second.
            Application.DoEvents();
            Thread.Sleep(500);
        }

        /// <summary>
        /// Writes the last update time of an online cache to the third panel, for instance "05/3
        /// 2:07 PM" in an English culture. An offline cache shows "Offline Mode".
        /// </summary>
        private void displayLastupdate_()
        {
            if (cache_.isOnline)
            {
                DateTime lastupdate = cache_.Lastupdate;
                statusBar1.Panels[2].Text = StringEx.Add("Status: Connected (", lastupdate.ToString("dd/M h:mm tt"), ")");
            }
            else
            {
                statusBar1.Panels[2].Text = "Status: Offline Mode";
            }
        }
    }
}
