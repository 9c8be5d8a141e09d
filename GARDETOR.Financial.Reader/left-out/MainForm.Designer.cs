using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;

namespace GARDETOR.Financial.Reader
{
	public partial class MainForm : System.Windows.Forms.Form
	{
      // Required designer variable.
      private System.Windows.Forms.MenuItem DailyMenuItem;
      private System.Windows.Forms.MenuItem WeeklyMenuItem;
      private System.Windows.Forms.MenuItem MonthlyMenuItem;
      private System.Windows.Forms.MenuItem Sep1MenuItem;
      private System.Windows.Forms.MenuItem ProfileNoteMenuItem;
      private System.Windows.Forms.MenuItem Sep2MenuItem;
      private System.Drawing.Printing.PrintDocument PrintDocument;
      private System.Windows.Forms.PrintDialog PrintDialog;
      /// <summary>
      /// Item Index values run 0 to 5 in the order given to AddRange and must follow it. Day starts
      /// checked. "Profiles below" is disabled so it acts only as a heading between the two "-"
      /// separators.
      /// </summary>
      private System.Windows.Forms.ContextMenu PopupMenu;
      private System.ComponentModel.IContainer components;
      /// <summary>
      /// Created with the components container, so it is disposed together with that container.
      /// </summary>
      private System.Windows.Forms.NotifyIcon notifyIcon;
      /// <summary>
      /// Its Index values 0 to 4 follow the AddRange order; the "-" entry at index 3 is the
      /// separator before Exit.
      /// </summary>
      private System.Windows.Forms.ContextMenu NotifyPopupMenu;
      private System.Windows.Forms.MenuItem NotifyRestoreMenuItem;
      private System.Windows.Forms.MenuItem NotifyWatchlistMenuItem;
      private System.Windows.Forms.MenuItem NotifyAboutMenuItem;
      private System.Windows.Forms.MenuItem menuItem6;
      private System.Windows.Forms.MenuItem NotifyExitMenuItem;
      private System.Windows.Forms.ContextMenu floatContextMenu;
      /// <summary>
      /// Starts hidden, so the float menu shows no items until code makes this one visible.
      /// </summary>
      private System.Windows.Forms.MenuItem FloatCounterMenuItem;
      /// <summary>
      /// Docked to the bottom with a height of 28. It holds the status bar, which fills the space
      /// left of the 280-pixel BottomToolPanel docked on the right.
      /// </summary>
      private Panel BottomPanel;
      private StatusBar statusBar1;
      private StatusBarPanel UserInfoBarPanel;
      private StatusBarPanel PackageBarPanel;
      private StatusBarPanel StatusBarPanel;
      private Panel BottomToolPanel;
      private ToolStripSeparator toolStripSeparator1;
      private ToolStripSeparator toolStripSeparator2;
      private MenuStrip mainMenu1;
      private ToolStripMenuItem SystemMenuItem;
      private ToolStripMenuItem ConnectMenuItem;
      private ToolStripMenuItem DisconnectMenuItem;
      private ToolStripMenuItem ClosePageMenuItem;
      private ToolStripMenuItem CloseAllMenuItem;
      private ToolStripMenuItem OpenMenuItem;
      private ToolStripMenuItem SaveChartMenuItem;
      private ToolStripMenuItem ExitMenuItem;
      private ToolStripMenuItem ViewMenuItem;
      private ToolStripMenuItem PropertyMenuItem;
      private ToolStripMenuItem ChartDetailsMenuItem;
      private ToolStripMenuItem LogarithmMenuItem;
      private ToolStripMenuItem QuotesMenuItem;
      private ToolStripMenuItem ChatboardMenuItem;
      private ToolStripMenuItem PrintMenuItem;
      private ToolStripMenuItem PreviewMenuItem;
      private ToolStripSeparator ViewSep2MenuItem;
      private ToolStripMenuItem MultiChartMenuItem;
      private ToolStripMenuItem ToolMenuItem;
      private ToolStripMenuItem CrosshairMenuItem;
      private ToolStripMenuItem ConstHorizLineMenuItem;
      private ToolStripMenuItem DragIndicatorMenuItem;
      private ToolStripMenuItem TrendlineMenuItem;
      private ToolStripMenuItem FiboRetMenuItem;
      private ToolStripMenuItem FiboExtMenuItem;
      private ToolStripMenuItem ClearLineMenuItem;
      private ToolStripMenuItem OptionMenuItem;
      private ToolStripMenuItem WindowsMenuItem;
      private ToolStripMenuItem HelpMenuItem;
      private ToolStripMenuItem SaveEnvMenuItem;
      private ToolStripMenuItem SettingMenuItem;
      private ToolStripMenuItem FullScreenMenuItem;
      private ToolStripSeparator WindowSep1MenuItem;
      private ToolStripMenuItem ZoomInMenuItem;
      private ToolStripMenuItem ZoomOutMenuItem;
      private ToolStripMenuItem ZoomResetMenuItem;
      private ToolStripMenuItem CompressViewMenuItem;
      private ToolStripContainer ToolStripPanel;
      private ToolStrip DrawToolStrip;
      private ToolStrip ChartToolStrip;
      private ToolStrip SelectionToolStrip;
      private ToolStripButton PointerStripButton;
      private ToolStripButton CrosshairStripButton;
      private ToolStripButton ConstHorizLineButton;
      private ToolStripButton TrendLineButton;
      private ToolStripButton DragIndicatorButton;
      private ToolStripSeparator toolStripSeparator7;
      private ToolStripButton FiboRetStripButton;
      private ToolStripButton FiboExtStripButton;
      private ToolStripSeparator toolStripSeparator6;
      private ToolStripButton UndoLineStripButton;
      private ToolStripButton ClearAllLineStripButton;
      private ToolStripButton SaveEnvStripButton;
      private ToolStripButton SettingStripButton;
      private ToolStripButton ChartPropStripButton;
      private ToolStripButton ChartInfoStripButton;
      private ToolStripButton LogarithmStripButton;
      private ToolStripSeparator toolStripSeparator3;
      private ToolStripButton PreviewStripButton;
      private ToolStripButton PeriodStripButton;
      private ToolStripSeparator toolStripSeparator4;
      private ToolStripButton ChartTypeStripButton;
      private ToolStripSeparator toolStripSeparator8;
      private ToolStripButton IndicatorStripButton;
      private ToolStripSeparator toolStripSeparator5;
      private ToolStripButton ButtonProfiles;
      private ToolStripButton ButtonCompare;
      /// <summary>
      /// Set up with Maximum 50, SmallChange 3 and Value 45. User scrolling can reach at most
      /// Maximum - LargeChange + 1, which is 41 with the default LargeChange of 10. The starting
      /// value of 45 is set in code.
      /// </summary>
      private HScrollBar hScrollBar1;
      private ToolStrip ZoomToolStrip;
      private ToolStripButton ZoomInStripButton;
      private ToolStripButton ZoomOutStripButton;
      private ToolStripButton ZoomResetStripButton;
      private ToolStripButton CompressStripButton;
      private ToolStripButton ButtonPeriodRange;
      private Splitter splitter1;
      /// <summary>
      /// Holds the charts in Panel1 and the notes in Panel2. FixedPanel is Panel1, so a resize of
      /// the form changes only the notes height. SplitterDistance 408 must stay at least
      /// Panel1MinSize 400, and Panel2 keeps at least 6 pixels.
      /// </summary>
      private SplitContainer ChartSplitContainer;
      /// <summary>
      /// Fills Panel1 above the 3-pixel NotesTPanel docked at its bottom, giving 408 - 3 = 405
      /// pixels of height.
      /// </summary>
      private GARDETOR.UI.Component.CustomEx.TabControlEx MainTabControl;
      private Panel NotesTPanel;
      private Panel NotesPanel;
      private Panel LeftPanel;
      private Panel LMainPanel;
      private Panel LRightPanel;
      private Panel BackgroundPanel;
      private ToolStripMenuItem FredMenuItem;
      private ToolStripMenuItem ImportMenuItem;
      private ToolStripMenuItem FredSyncMenuItem;
      private ToolStripSeparator FileSep1MenuItem;
      private ToolStripSeparator FileSep2MenuItem;
      private ToolStripSeparator FileSep3MenuItem;
      private ToolStripSeparator ViewSep1MenuItem;
      private ToolStripMenuItem MenuDashboard;
      private ToolStripMenuItem PortfolioMenuItem;
      private ToolStripMenuItem TickerMenuItem;
      private ToolStripMenuItem EditNotesMenuItem;
      private ToolStripMenuItem PointerMenuItem;
      private ToolStripSeparator ToolsSep1MenuItem;
      private ToolStripSeparator ToolsSep2MenuItem;
      private ToolStripMenuItem UndoLineMenuItem;
      private ToolStripMenuItem BasicScanMenuItem;
      private ToolStripMenuItem AdvScanMenuItem;
      private ToolStripSeparator OptionSep1MenuItem;
      private ToolStripMenuItem PluginMenuItem;
      private ToolStripMenuItem IndicatorBuilderMenuItem;
      private ToolStripMenuItem CheckUpgradeMenuItem;
      private ToolStripMenuItem FinancialUpdateMenuItem;
      private ToolStripSeparator toolStripMenuItem1;
      private ToolStripMenuItem EgalmezaMenuItem;
      private ToolStripMenuItem ForexMenuItem;
      private ToolStripSeparator HelpSep1MenuItem;
      private ToolStripMenuItem ResetSettingsMenuItem;
      private ToolStripMenuItem LicenseMenuItem;
      private ToolStripMenuItem QuicktipMenuItem;
      private ToolStripMenuItem FAQMenuItem;
      private ToolStripMenuItem MenuBuyNow;
      private ToolStripMenuItem AboutMenuItem;
      private ToolStripSeparator toolStripSeparator9;

      /// <summary>
      /// Builds every control, menu and tool strip. Layout is suspended before any docking is set
      /// and resumed only at the end, so the docked panels are arranged once, after all sizes are
      /// known. Docking follows reverse order of the Controls.Add calls: the control added last
      /// docks first. On the form, BottomPanel docks to the bottom, then mainMenu1 to the top,
      /// ToolStripPanel under it, and BackgroundPanel fills what remains. Reordering those Add
      /// calls changes the layout. Inside BackgroundPanel the same rule lets LeftPanel take the
      /// left 210 pixels before ChartSplitContainer fills the rest.
      /// </summary>
      private void InitializeComponent()
      {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
          this.PopupMenu = new System.Windows.Forms.ContextMenu();
          this.DailyMenuItem = new System.Windows.Forms.MenuItem();
          this.WeeklyMenuItem = new System.Windows.Forms.MenuItem();
          this.MonthlyMenuItem = new System.Windows.Forms.MenuItem();
          this.Sep1MenuItem = new System.Windows.Forms.MenuItem();
          this.ProfileNoteMenuItem = new System.Windows.Forms.MenuItem();
          this.Sep2MenuItem = new System.Windows.Forms.MenuItem();
          this.PrintDocument = new System.Drawing.Printing.PrintDocument();
          this.PrintDialog = new System.Windows.Forms.PrintDialog();
          this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
          this.NotifyPopupMenu = new System.Windows.Forms.ContextMenu();
          this.NotifyRestoreMenuItem = new System.Windows.Forms.MenuItem();
          this.NotifyWatchlistMenuItem = new System.Windows.Forms.MenuItem();
          this.NotifyAboutMenuItem = new System.Windows.Forms.MenuItem();
          this.menuItem6 = new System.Windows.Forms.MenuItem();
          this.NotifyExitMenuItem = new System.Windows.Forms.MenuItem();
          this.floatContextMenu = new System.Windows.Forms.ContextMenu();
          this.FloatCounterMenuItem = new System.Windows.Forms.MenuItem();
          this.BottomPanel = new System.Windows.Forms.Panel();
          this.statusBar1 = new System.Windows.Forms.StatusBar();
          this.UserInfoBarPanel = new System.Windows.Forms.StatusBarPanel();
          this.PackageBarPanel = new System.Windows.Forms.StatusBarPanel();
          this.StatusBarPanel = new System.Windows.Forms.StatusBarPanel();
          this.BottomToolPanel = new System.Windows.Forms.Panel();
          this.ZoomToolStrip = new System.Windows.Forms.ToolStrip();
          this.ZoomInStripButton = new System.Windows.Forms.ToolStripButton();
          this.ZoomOutStripButton = new System.Windows.Forms.ToolStripButton();
          this.ZoomResetStripButton = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
          this.ButtonPeriodRange = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
          this.CompressStripButton = new System.Windows.Forms.ToolStripButton();
          this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
          this.mainMenu1 = new System.Windows.Forms.MenuStrip();
          this.SystemMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ConnectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.DisconnectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FredMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ImportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FredSyncMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FileSep1MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.ClosePageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.CloseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FileSep2MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.OpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.SaveChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FileSep3MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.ExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.PropertyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ChartDetailsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.LogarithmMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.QuotesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ChatboardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.MultiChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ViewSep1MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.MenuDashboard = new System.Windows.Forms.ToolStripMenuItem();
          this.PortfolioMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.TickerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.EditNotesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ViewSep2MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.PrintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.PreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ToolMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.PointerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ToolsSep1MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.CrosshairMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ConstHorizLineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.TrendlineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.DragIndicatorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FiboRetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FiboExtMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ToolsSep2MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.UndoLineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ClearLineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.OptionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.BasicScanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.AdvScanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.OptionSep1MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.SaveEnvMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.SettingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.PluginMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.IndicatorBuilderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.WindowsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FullScreenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.WindowSep1MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.ZoomInMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ZoomOutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ZoomResetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.CompressViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.HelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.CheckUpgradeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FinancialUpdateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
          this.EgalmezaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ForexMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.HelpSep1MenuItem = new System.Windows.Forms.ToolStripSeparator();
          this.ResetSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.LicenseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.QuicktipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.FAQMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.MenuBuyNow = new System.Windows.Forms.ToolStripMenuItem();
          this.AboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
          this.ToolStripPanel = new System.Windows.Forms.ToolStripContainer();
          this.DrawToolStrip = new System.Windows.Forms.ToolStrip();
          this.PointerStripButton = new System.Windows.Forms.ToolStripButton();
          this.CrosshairStripButton = new System.Windows.Forms.ToolStripButton();
          this.ConstHorizLineButton = new System.Windows.Forms.ToolStripButton();
          this.TrendLineButton = new System.Windows.Forms.ToolStripButton();
          this.DragIndicatorButton = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
          this.FiboRetStripButton = new System.Windows.Forms.ToolStripButton();
          this.FiboExtStripButton = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
          this.UndoLineStripButton = new System.Windows.Forms.ToolStripButton();
          this.ClearAllLineStripButton = new System.Windows.Forms.ToolStripButton();
          this.ChartToolStrip = new System.Windows.Forms.ToolStrip();
          this.SaveEnvStripButton = new System.Windows.Forms.ToolStripButton();
          this.SettingStripButton = new System.Windows.Forms.ToolStripButton();
          this.ChartPropStripButton = new System.Windows.Forms.ToolStripButton();
          this.ChartInfoStripButton = new System.Windows.Forms.ToolStripButton();
          this.LogarithmStripButton = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
          this.PreviewStripButton = new System.Windows.Forms.ToolStripButton();
          this.SelectionToolStrip = new System.Windows.Forms.ToolStrip();
          this.PeriodStripButton = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
          this.ChartTypeStripButton = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
          this.IndicatorStripButton = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
          this.ButtonProfiles = new System.Windows.Forms.ToolStripButton();
          this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
          this.ButtonCompare = new System.Windows.Forms.ToolStripButton();
          this.BackgroundPanel = new System.Windows.Forms.Panel();
          this.splitter1 = new System.Windows.Forms.Splitter();
          this.ChartSplitContainer = new System.Windows.Forms.SplitContainer();
          this.MainTabControl = new GARDETOR.UI.Component.CustomEx.TabControlEx();
          this.NotesTPanel = new System.Windows.Forms.Panel();
          this.NotesPanel = new System.Windows.Forms.Panel();
          this.LeftPanel = new System.Windows.Forms.Panel();
          this.LMainPanel = new System.Windows.Forms.Panel();
          this.LRightPanel = new System.Windows.Forms.Panel();
          this.BottomPanel.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.UserInfoBarPanel)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.PackageBarPanel)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel)).BeginInit();
          this.BottomToolPanel.SuspendLayout();
          this.ZoomToolStrip.SuspendLayout();
          this.mainMenu1.SuspendLayout();
          this.ToolStripPanel.TopToolStripPanel.SuspendLayout();
          this.ToolStripPanel.SuspendLayout();
          this.DrawToolStrip.SuspendLayout();
          this.ChartToolStrip.SuspendLayout();
          this.SelectionToolStrip.SuspendLayout();
          this.BackgroundPanel.SuspendLayout();
          this.ChartSplitContainer.Panel1.SuspendLayout();
          this.ChartSplitContainer.Panel2.SuspendLayout();
          this.ChartSplitContainer.SuspendLayout();
          this.LeftPanel.SuspendLayout();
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
          // PrintDocument
          // 
          this.PrintDocument.DocumentName = title;
          this.PrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrintDocument_PrintPage);
          // 
          // PrintDialog
          // 
          this.PrintDialog.Document = this.PrintDocument;
          // 
          // notifyIcon
          // 
          this.notifyIcon.ContextMenu = this.NotifyPopupMenu;
          this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
          this.notifyIcon.Text = title;
          // 
          // NotifyPopupMenu
          // 
          this.NotifyPopupMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.NotifyRestoreMenuItem,
            this.NotifyWatchlistMenuItem,
            this.NotifyAboutMenuItem,
            this.menuItem6,
            this.NotifyExitMenuItem});
          // 
          // NotifyRestoreMenuItem
          // 
          this.NotifyRestoreMenuItem.Index = 0;
          this.NotifyRestoreMenuItem.Text = "Restore";
          // 
          // NotifyWatchlistMenuItem
          // 
          this.NotifyWatchlistMenuItem.Index = 1;
          this.NotifyWatchlistMenuItem.Text = "Watchlist...";
          // 
          // NotifyAboutMenuItem
          // 
          this.NotifyAboutMenuItem.Index = 2;
          this.NotifyAboutMenuItem.Text = "About...";
          // 
          // menuItem6
          // 
          this.menuItem6.Index = 3;
          this.menuItem6.Text = "-";
          // 
          // NotifyExitMenuItem
          // 
          this.NotifyExitMenuItem.Index = 4;
          this.NotifyExitMenuItem.Text = "Exit";
          // 
          // floatContextMenu
          // 
          this.floatContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.FloatCounterMenuItem});
          // 
          // FloatCounterMenuItem
          // 
          this.FloatCounterMenuItem.Index = 0;
          this.FloatCounterMenuItem.Text = "Float";
          this.FloatCounterMenuItem.Visible = false;
          // 
          // BottomPanel
          // 
          this.BottomPanel.Controls.Add(this.statusBar1);
          this.BottomPanel.Controls.Add(this.BottomToolPanel);
          this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
          this.BottomPanel.Location = new System.Drawing.Point(0, 584);
          this.BottomPanel.Name = "BottomPanel";
          this.BottomPanel.Size = new System.Drawing.Size(894, 28);
          this.BottomPanel.TabIndex = 3;
          // 
          // statusBar1
          // 
          this.statusBar1.Dock = System.Windows.Forms.DockStyle.Fill;
          this.statusBar1.Location = new System.Drawing.Point(0, 0);
          this.statusBar1.Name = "statusBar1";
          this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.UserInfoBarPanel,
            this.PackageBarPanel,
            this.StatusBarPanel});
          this.statusBar1.ShowPanels = true;
          this.statusBar1.Size = new System.Drawing.Size(614, 28);
          this.statusBar1.TabIndex = 4;
          this.statusBar1.Text = "statusBar1";
          // 
          // UserInfoBarPanel
          // 
          this.UserInfoBarPanel.Name = "UserInfoBarPanel";
          this.UserInfoBarPanel.Text = "[Userid] ";
          this.UserInfoBarPanel.Width = 220;
          // 
          // PackageBarPanel
          // 
          this.PackageBarPanel.Name = "PackageBarPanel";
          this.PackageBarPanel.Text = "[Package][Expiry]";
          this.PackageBarPanel.Width = 190;
          // 
          // StatusBarPanel
          // 
          this.StatusBarPanel.Name = "StatusBarPanel";
          this.StatusBarPanel.Text = "[Status]";
          this.StatusBarPanel.Width = 180;
          // 
          // BottomToolPanel
          // 
          this.BottomToolPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
          this.BottomToolPanel.Controls.Add(this.ZoomToolStrip);
          this.BottomToolPanel.Controls.Add(this.hScrollBar1);
          this.BottomToolPanel.Dock = System.Windows.Forms.DockStyle.Right;
          this.BottomToolPanel.Location = new System.Drawing.Point(614, 0);
          this.BottomToolPanel.Name = "BottomToolPanel";
          this.BottomToolPanel.Size = new System.Drawing.Size(280, 28);
          this.BottomToolPanel.TabIndex = 3;
          // 
          // ZoomToolStrip
          // 
          this.ZoomToolStrip.Dock = System.Windows.Forms.DockStyle.None;
          this.ZoomToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ZoomInStripButton,
            this.ZoomOutStripButton,
            this.ZoomResetStripButton,
            this.toolStripSeparator1,
            this.ButtonPeriodRange,
            this.toolStripSeparator2,
            this.CompressStripButton});
          this.ZoomToolStrip.Location = new System.Drawing.Point(114, 3);
          this.ZoomToolStrip.Name = "ZoomToolStrip";
          this.ZoomToolStrip.Size = new System.Drawing.Size(156, 25);
          this.ZoomToolStrip.TabIndex = 5;
          this.ZoomToolStrip.Text = "Zoom tool box";
          // 
          // ZoomInStripButton
          // 
          this.ZoomInStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.ZoomInStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ZoomInStripButton.Image")));
          this.ZoomInStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ZoomInStripButton.Name = "ZoomInStripButton";
          this.ZoomInStripButton.Size = new System.Drawing.Size(23, 22);
          this.ZoomInStripButton.Text = "ZoomIn";
          // 
          // ZoomOutStripButton
          // 
          this.ZoomOutStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.ZoomOutStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ZoomOutStripButton.Image")));
          this.ZoomOutStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ZoomOutStripButton.Name = "ZoomOutStripButton";
          this.ZoomOutStripButton.Size = new System.Drawing.Size(23, 22);
          this.ZoomOutStripButton.Text = "ZoomOut";
          // 
          // ZoomResetStripButton
          // 
          this.ZoomResetStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.ZoomResetStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ZoomResetStripButton.Image")));
          this.ZoomResetStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ZoomResetStripButton.Name = "ZoomResetStripButton";
          this.ZoomResetStripButton.Size = new System.Drawing.Size(23, 22);
          this.ZoomResetStripButton.Text = "Reset";
          // 
          // toolStripSeparator1
          // 
          this.toolStripSeparator1.Name = "toolStripSeparator1";
          this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
          // 
          // ButtonPeriodRange
          // 
          this.ButtonPeriodRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
          this.ButtonPeriodRange.Image = ((System.Drawing.Image)(resources.GetObject("ButtonPeriodRange.Image")));
          this.ButtonPeriodRange.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ButtonPeriodRange.Name = "ButtonPeriodRange";
          this.ButtonPeriodRange.Size = new System.Drawing.Size(42, 22);
          this.ButtonPeriodRange.Text = "Range";
          // 
          // toolStripSeparator2
          // 
          this.toolStripSeparator2.Name = "toolStripSeparator2";
          this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
          // 
          // CompressStripButton
          // 
          this.CompressStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.CompressStripButton.Image = ((System.Drawing.Image)(resources.GetObject("CompressStripButton.Image")));
          this.CompressStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.CompressStripButton.Name = "CompressStripButton";
          this.CompressStripButton.Size = new System.Drawing.Size(23, 22);
          this.CompressStripButton.Text = "Compress";
          // 
          // hScrollBar1
          // 
          this.hScrollBar1.Location = new System.Drawing.Point(2, 3);
          this.hScrollBar1.Maximum = 50;
          this.hScrollBar1.Name = "hScrollBar1";
          this.hScrollBar1.Size = new System.Drawing.Size(112, 24);
          this.hScrollBar1.SmallChange = 3;
          this.hScrollBar1.TabIndex = 11;
          this.hScrollBar1.Value = 45;
          // 
          // mainMenu1
          // 
          this.mainMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SystemMenuItem,
            this.ViewMenuItem,
            this.ToolMenuItem,
            this.OptionMenuItem,
            this.PluginMenuItem,
            this.WindowsMenuItem,
            this.HelpMenuItem});
          this.mainMenu1.Location = new System.Drawing.Point(0, 0);
          this.mainMenu1.Name = "mainMenu1";
          this.mainMenu1.Size = new System.Drawing.Size(894, 24);
          this.mainMenu1.TabIndex = 21;
          this.mainMenu1.Text = "MainMenu";
          // 
          // SystemMenuItem
          // 
          this.SystemMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ConnectMenuItem,
            this.DisconnectMenuItem,
            this.FredMenuItem,
            this.FileSep1MenuItem,
            this.ClosePageMenuItem,
            this.CloseAllMenuItem,
            this.FileSep2MenuItem,
            this.OpenMenuItem,
            this.SaveChartMenuItem,
            this.FileSep3MenuItem,
            this.ExitMenuItem});
          this.SystemMenuItem.Name = "SystemMenuItem";
          this.SystemMenuItem.Size = new System.Drawing.Size(35, 20);
          this.SystemMenuItem.Text = "&File";
          // 
          // ConnectMenuItem
          // 
          this.ConnectMenuItem.Name = "ConnectMenuItem";
          this.ConnectMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
          this.ConnectMenuItem.Size = new System.Drawing.Size(165, 22);
          this.ConnectMenuItem.Text = "Co&nnect";
          this.ConnectMenuItem.Click += new System.EventHandler(this.ConnectMenuItem_Click);
          // 
          // DisconnectMenuItem
          // 
          this.DisconnectMenuItem.Name = "DisconnectMenuItem";
          this.DisconnectMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
          this.DisconnectMenuItem.Size = new System.Drawing.Size(165, 22);
          this.DisconnectMenuItem.Text = "Disconnect";
          this.DisconnectMenuItem.Click += new System.EventHandler(this.DisconnectMenuItem_Click);
          // 
          // FredMenuItem
          // 
          this.FredMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ImportMenuItem,
            this.FredSyncMenuItem});
          this.FredMenuItem.Name = "FredMenuItem";
          this.FredMenuItem.Size = new System.Drawing.Size(165, 22);
          this.FredMenuItem.Text = "End day data";
          // 
          // ImportMenuItem
          // 
          this.ImportMenuItem.Name = "ImportMenuItem";
          this.ImportMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
          this.ImportMenuItem.Size = new System.Drawing.Size(179, 22);
          this.ImportMenuItem.Text = "Import data...";
          this.ImportMenuItem.Click += new System.EventHandler(this.ImportMenuItem_Click);
          // 
          // FredSyncMenuItem
          // 
          this.FredSyncMenuItem.Name = "FredSyncMenuItem";
          this.FredSyncMenuItem.Size = new System.Drawing.Size(179, 22);
          this.FredSyncMenuItem.Text = "Synchronize ...";
          this.FredSyncMenuItem.Visible = false;
          this.FredSyncMenuItem.Click += new System.EventHandler(this.FredSyncMenuItem_Click);
          // 
          // FileSep1MenuItem
          // 
          this.FileSep1MenuItem.Name = "FileSep1MenuItem";
          this.FileSep1MenuItem.Size = new System.Drawing.Size(162, 6);
          // 
          // ClosePageMenuItem
          // 
          this.ClosePageMenuItem.Name = "ClosePageMenuItem";
          this.ClosePageMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
          this.ClosePageMenuItem.Size = new System.Drawing.Size(165, 22);
          this.ClosePageMenuItem.Text = "&Close";
          this.ClosePageMenuItem.Click += new System.EventHandler(this.ClosePageMenuItem_Click);
          // 
          // CloseAllMenuItem
          // 
          this.CloseAllMenuItem.Name = "CloseAllMenuItem";
          this.CloseAllMenuItem.Size = new System.Drawing.Size(165, 22);
          this.CloseAllMenuItem.Text = "Close &all";
          this.CloseAllMenuItem.Click += new System.EventHandler(this.CloseAllMenuItem_Click);
          // 
          // FileSep2MenuItem
          // 
          this.FileSep2MenuItem.Name = "FileSep2MenuItem";
          this.FileSep2MenuItem.Size = new System.Drawing.Size(162, 6);
          // 
          // OpenMenuItem
          // 
          this.OpenMenuItem.Image = global::GARDETOR.Financial.Reader.Properties.Resources.open;
          this.OpenMenuItem.Name = "OpenMenuItem";
          this.OpenMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
          this.OpenMenuItem.Size = new System.Drawing.Size(165, 22);
          this.OpenMenuItem.Text = "Open...";
          this.OpenMenuItem.ToolTipText = "Open saved chart snapshot";
          this.OpenMenuItem.Click += new System.EventHandler(this.OpenMenuItem_Click);
          // 
          // SaveChartMenuItem
          // 
          this.SaveChartMenuItem.Image = global::GARDETOR.Financial.Reader.Properties.Resources.save;
          this.SaveChartMenuItem.Name = "SaveChartMenuItem";
          this.SaveChartMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
          this.SaveChartMenuItem.Size = new System.Drawing.Size(165, 22);
          this.SaveChartMenuItem.Text = "&Save...";
          this.SaveChartMenuItem.ToolTipText = "Save chart snapshot and data";
          this.SaveChartMenuItem.Click += new System.EventHandler(this.SaveChartMenuItem_Click);
          // 
          // FileSep3MenuItem
          // 
          this.FileSep3MenuItem.Name = "FileSep3MenuItem";
          this.FileSep3MenuItem.Size = new System.Drawing.Size(162, 6);
          // 
          // ExitMenuItem
          // 
          this.ExitMenuItem.Name = "ExitMenuItem";
          this.ExitMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
          this.ExitMenuItem.Size = new System.Drawing.Size(165, 22);
          this.ExitMenuItem.Text = "E&xit";
          this.ExitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
          // 
          // ViewMenuItem
          // 
          this.ViewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PropertyMenuItem,
            this.ChartDetailsMenuItem,
            this.LogarithmMenuItem,
            this.QuotesMenuItem,
            this.ChatboardMenuItem,
            this.MultiChartMenuItem,
            this.ViewSep1MenuItem,
            this.MenuDashboard,
            this.PortfolioMenuItem,
            this.TickerMenuItem,
            this.EditNotesMenuItem,
            this.ViewSep2MenuItem,
            this.PrintMenuItem,
            this.PreviewMenuItem});
          this.ViewMenuItem.Name = "ViewMenuItem";
          this.ViewMenuItem.Size = new System.Drawing.Size(41, 20);
          this.ViewMenuItem.Text = "&View";
          // 
          // PropertyMenuItem
          // 
          this.PropertyMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("PropertyMenuItem.Image")));
          this.PropertyMenuItem.Name = "PropertyMenuItem";
          this.PropertyMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
          this.PropertyMenuItem.Size = new System.Drawing.Size(222, 22);
          this.PropertyMenuItem.Text = "Properties";
          this.PropertyMenuItem.Click += new System.EventHandler(this.PropertyMenuItem_Click);
          // 
          // ChartDetailsMenuItem
          // 
          this.ChartDetailsMenuItem.CheckOnClick = true;
          this.ChartDetailsMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ChartDetailsMenuItem.Image")));
          this.ChartDetailsMenuItem.Name = "ChartDetailsMenuItem";
          this.ChartDetailsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
          this.ChartDetailsMenuItem.Size = new System.Drawing.Size(222, 22);
          this.ChartDetailsMenuItem.Text = "Chart details...";
          this.ChartDetailsMenuItem.Click += new System.EventHandler(this.ChartDetailsMenuItem_Click);
          // 
          // LogarithmMenuItem
          // 
          this.LogarithmMenuItem.Name = "LogarithmMenuItem";
          this.LogarithmMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
          this.LogarithmMenuItem.Size = new System.Drawing.Size(222, 22);
          this.LogarithmMenuItem.Text = "Lo&garithm";
          this.LogarithmMenuItem.Click += new System.EventHandler(this.LogarithmMenuItem_Click);
          // 
          // QuotesMenuItem
          // 
          this.QuotesMenuItem.Name = "QuotesMenuItem";
          this.QuotesMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
          this.QuotesMenuItem.Size = new System.Drawing.Size(222, 22);
          this.QuotesMenuItem.Text = "&Quotes...";
          this.QuotesMenuItem.Click += new System.EventHandler(this.QuotesMenuItem_Click);
          // 
          // ChatboardMenuItem
          // 
          this.ChatboardMenuItem.Name = "ChatboardMenuItem";
          this.ChatboardMenuItem.Size = new System.Drawing.Size(222, 22);
          this.ChatboardMenuItem.Text = "Cha&tboard";
          this.ChatboardMenuItem.Visible = false;
          // 
          // MultiChartMenuItem
          // 
          this.MultiChartMenuItem.Name = "MultiChartMenuItem";
          this.MultiChartMenuItem.Size = new System.Drawing.Size(222, 22);
          this.MultiChartMenuItem.Text = "Multiple charts";
          this.MultiChartMenuItem.Click += new System.EventHandler(this.MultiChartMenuItem_Click);
          // 
          // ViewSep1MenuItem
          // 
          this.ViewSep1MenuItem.Name = "ViewSep1MenuItem";
          this.ViewSep1MenuItem.Size = new System.Drawing.Size(219, 6);
          // 
          // MenuDashboard
          // 
          this.MenuDashboard.Name = "MenuDashboard";
          this.MenuDashboard.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
          this.MenuDashboard.Size = new System.Drawing.Size(222, 22);
          this.MenuDashboard.Text = "Dashboard summary...";
          this.MenuDashboard.Click += new System.EventHandler(this.WatchlistMenuItem_Click);
          // 
          // PortfolioMenuItem
          // 
          this.PortfolioMenuItem.Name = "PortfolioMenuItem";
          this.PortfolioMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
          this.PortfolioMenuItem.Size = new System.Drawing.Size(222, 22);
          this.PortfolioMenuItem.Text = "Portfolio...";
          this.PortfolioMenuItem.ToolTipText = "Manage investment portfolio performance";
          this.PortfolioMenuItem.Click += new System.EventHandler(this.PortfolioMenuItem_Click);
          // 
          // TickerMenuItem
          // 
          this.TickerMenuItem.Name = "TickerMenuItem";
          this.TickerMenuItem.Size = new System.Drawing.Size(222, 22);
          this.TickerMenuItem.Text = "Ticker fundamental details...";
          this.TickerMenuItem.ToolTipText = "Manage ticker fundamental details (of multiple egalmezas)";
          this.TickerMenuItem.Click += new System.EventHandler(this.TickerMenuItem_Click);
          // 
          // EditNotesMenuItem
          // 
          this.EditNotesMenuItem.Name = "EditNotesMenuItem";
          this.EditNotesMenuItem.Size = new System.Drawing.Size(222, 22);
          this.EditNotesMenuItem.Text = "Ticker notes...";
          this.EditNotesMenuItem.ToolTipText = "Manage ticker notes of selected folder (egalmeza)";
          this.EditNotesMenuItem.Click += new System.EventHandler(this.EditNotesMenuItem_Click);
          // 
          // ViewSep2MenuItem
          // 
          this.ViewSep2MenuItem.Name = "ViewSep2MenuItem";
          this.ViewSep2MenuItem.Size = new System.Drawing.Size(219, 6);
          // 
          // PrintMenuItem
          // 
          this.PrintMenuItem.Name = "PrintMenuItem";
          this.PrintMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
          this.PrintMenuItem.Size = new System.Drawing.Size(222, 22);
          this.PrintMenuItem.Text = "Print...";
          this.PrintMenuItem.Click += new System.EventHandler(this.PrintMenuItem_Click);
          // 
          // PreviewMenuItem
          // 
          this.PreviewMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("PreviewMenuItem.Image")));
          this.PreviewMenuItem.Name = "PreviewMenuItem";
          this.PreviewMenuItem.Size = new System.Drawing.Size(222, 22);
          this.PreviewMenuItem.Text = "Print pre&view...";
          this.PreviewMenuItem.Click += new System.EventHandler(this.PreviewMenuItem_Click);
          // 
          // ToolMenuItem
          // 
          this.ToolMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PointerMenuItem,
            this.ToolsSep1MenuItem,
            this.CrosshairMenuItem,
            this.ConstHorizLineMenuItem,
            this.TrendlineMenuItem,
            this.DragIndicatorMenuItem,
            this.FiboRetMenuItem,
            this.FiboExtMenuItem,
            this.ToolsSep2MenuItem,
            this.UndoLineMenuItem,
            this.ClearLineMenuItem});
          this.ToolMenuItem.Name = "ToolMenuItem";
          this.ToolMenuItem.Size = new System.Drawing.Size(44, 20);
          this.ToolMenuItem.Text = "&Tools";
          // 
          // PointerMenuItem
          // 
          this.PointerMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("PointerMenuItem.Image")));
          this.PointerMenuItem.Name = "PointerMenuItem";
          this.PointerMenuItem.Size = new System.Drawing.Size(213, 22);
          this.PointerMenuItem.Text = "Pointer";
          this.PointerMenuItem.Click += new System.EventHandler(this.PointerMenuItem_Click);
          // 
          // ToolsSep1MenuItem
          // 
          this.ToolsSep1MenuItem.Name = "ToolsSep1MenuItem";
          this.ToolsSep1MenuItem.Size = new System.Drawing.Size(210, 6);
          // 
          // CrosshairMenuItem
          // 
          this.CrosshairMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("CrosshairMenuItem.Image")));
          this.CrosshairMenuItem.Name = "CrosshairMenuItem";
          this.CrosshairMenuItem.Size = new System.Drawing.Size(213, 22);
          this.CrosshairMenuItem.Text = "Enable crosshair";
          this.CrosshairMenuItem.Click += new System.EventHandler(this.CrosshairMenuItem_Click);
          // 
          // ConstHorizLineMenuItem
          // 
          this.ConstHorizLineMenuItem.Image = global::GARDETOR.Financial.Reader.Properties.Resources.horizontalline;
          this.ConstHorizLineMenuItem.Name = "ConstHorizLineMenuItem";
          this.ConstHorizLineMenuItem.Size = new System.Drawing.Size(213, 22);
          this.ConstHorizLineMenuItem.Text = "Draw constant horizontal line";
          this.ConstHorizLineMenuItem.Click += new System.EventHandler(this.ConstHorizLineMenuItem_Click);
          // 
          // TrendlineMenuItem
          // 
          this.TrendlineMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("TrendlineMenuItem.Image")));
          this.TrendlineMenuItem.Name = "TrendlineMenuItem";
          this.TrendlineMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
          this.TrendlineMenuItem.Size = new System.Drawing.Size(213, 22);
          this.TrendlineMenuItem.Text = "Draw trend l&ine";
          this.TrendlineMenuItem.Click += new System.EventHandler(this.TrendlineMenuItem_Click);
          // 
          // DragIndicatorMenuItem
          // 
          this.DragIndicatorMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("DragIndicatorMenuItem.Image")));
          this.DragIndicatorMenuItem.Name = "DragIndicatorMenuItem";
          this.DragIndicatorMenuItem.Size = new System.Drawing.Size(213, 22);
          this.DragIndicatorMenuItem.Text = "Re-position indicator";
          this.DragIndicatorMenuItem.Click += new System.EventHandler(this.DragIndicatorMenuItem_Click);
          // 
          // FiboRetMenuItem
          // 
          this.FiboRetMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("FiboRetMenuItem.Image")));
          this.FiboRetMenuItem.Name = "FiboRetMenuItem";
          this.FiboRetMenuItem.Size = new System.Drawing.Size(213, 22);
          this.FiboRetMenuItem.Text = "Fibonacci retracement";
          this.FiboRetMenuItem.Click += new System.EventHandler(this.FiboRetMenuItem_Click);
          // 
          // FiboExtMenuItem
          // 
          this.FiboExtMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("FiboExtMenuItem.Image")));
          this.FiboExtMenuItem.Name = "FiboExtMenuItem";
          this.FiboExtMenuItem.Size = new System.Drawing.Size(213, 22);
          this.FiboExtMenuItem.Text = "Fibonacci extension";
          this.FiboExtMenuItem.Click += new System.EventHandler(this.FiboExtMenuItem_Click);
          // 
          // ToolsSep2MenuItem
          // 
          this.ToolsSep2MenuItem.Name = "ToolsSep2MenuItem";
          this.ToolsSep2MenuItem.Size = new System.Drawing.Size(210, 6);
          // 
          // UndoLineMenuItem
          // 
          this.UndoLineMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("UndoLineMenuItem.Image")));
          this.UndoLineMenuItem.Name = "UndoLineMenuItem";
          this.UndoLineMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
          this.UndoLineMenuItem.Size = new System.Drawing.Size(213, 22);
          this.UndoLineMenuItem.Text = "Undo last draw";
          this.UndoLineMenuItem.Click += new System.EventHandler(this.UndoLineMenuItem_Click);
          // 
          // ClearLineMenuItem
          // 
          this.ClearLineMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ClearLineMenuItem.Image")));
          this.ClearLineMenuItem.Name = "ClearLineMenuItem";
          this.ClearLineMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
          this.ClearLineMenuItem.Size = new System.Drawing.Size(213, 22);
          this.ClearLineMenuItem.Text = "Clear a&ll trend line(s)";
          this.ClearLineMenuItem.Click += new System.EventHandler(this.ClearLineMenuItem_Click);
          // 
          // OptionMenuItem
          // 
          this.OptionMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BasicScanMenuItem,
            this.AdvScanMenuItem,
            this.OptionSep1MenuItem,
            this.SaveEnvMenuItem,
            this.SettingMenuItem});
          this.OptionMenuItem.Name = "OptionMenuItem";
          this.OptionMenuItem.Size = new System.Drawing.Size(56, 20);
          this.OptionMenuItem.Text = "&Options";
          // 
          // BasicScanMenuItem
          // 
          this.BasicScanMenuItem.Name = "BasicScanMenuItem";
          this.BasicScanMenuItem.Size = new System.Drawing.Size(230, 22);
          this.BasicScanMenuItem.Text = "Basic stocks scan...";
          this.BasicScanMenuItem.Visible = false;
          this.BasicScanMenuItem.Click += new System.EventHandler(this.BasicScanMenuItem_Click);
          // 
          // AdvScanMenuItem
          // 
          this.AdvScanMenuItem.Name = "AdvScanMenuItem";
          this.AdvScanMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
          this.AdvScanMenuItem.Size = new System.Drawing.Size(230, 22);
          this.AdvScanMenuItem.Text = "Advanced stocks scan...";
          this.AdvScanMenuItem.Click += new System.EventHandler(this.AdvScanMenuItem_Click);
          // 
          // OptionSep1MenuItem
          // 
          this.OptionSep1MenuItem.Name = "OptionSep1MenuItem";
          this.OptionSep1MenuItem.Size = new System.Drawing.Size(227, 6);
          // 
          // SaveEnvMenuItem
          // 
          this.SaveEnvMenuItem.Image = global::GARDETOR.Financial.Reader.Properties.Resources.save;
          this.SaveEnvMenuItem.Name = "SaveEnvMenuItem";
          this.SaveEnvMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F7;
          this.SaveEnvMenuItem.Size = new System.Drawing.Size(230, 22);
          this.SaveEnvMenuItem.Text = "Save environment";
          this.SaveEnvMenuItem.ToolTipText = "Save environment and profile settings";
          this.SaveEnvMenuItem.Click += new System.EventHandler(this.SaveEnvMenuItem_Click);
          // 
          // SettingMenuItem
          // 
          this.SettingMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("SettingMenuItem.Image")));
          this.SettingMenuItem.Name = "SettingMenuItem";
          this.SettingMenuItem.Size = new System.Drawing.Size(230, 22);
          this.SettingMenuItem.Text = "Settings...";
          this.SettingMenuItem.Click += new System.EventHandler(this.SettingMenuItem_Click);
          // 
          // PluginMenuItem
          // 
          this.PluginMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.IndicatorBuilderMenuItem});
          this.PluginMenuItem.Name = "PluginMenuItem";
          this.PluginMenuItem.Size = new System.Drawing.Size(51, 20);
          this.PluginMenuItem.Text = "Plug-in";
          // 
          // IndicatorBuilderMenuItem
          // 
          this.IndicatorBuilderMenuItem.Name = "IndicatorBuilderMenuItem";
          this.IndicatorBuilderMenuItem.Size = new System.Drawing.Size(152, 22);
          this.IndicatorBuilderMenuItem.Text = "Indicator builder";
          this.IndicatorBuilderMenuItem.Click += new System.EventHandler(this.IndicatorBuilderMenuItem_Click);
          // 
          // WindowsMenuItem
          // 
          this.WindowsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FullScreenMenuItem,
            this.WindowSep1MenuItem,
            this.ZoomInMenuItem,
            this.ZoomOutMenuItem,
            this.ZoomResetMenuItem,
            this.CompressViewMenuItem});
          this.WindowsMenuItem.Name = "WindowsMenuItem";
          this.WindowsMenuItem.Size = new System.Drawing.Size(62, 20);
          this.WindowsMenuItem.Text = "&Windows";
          // 
          // FullScreenMenuItem
          // 
          this.FullScreenMenuItem.Name = "FullScreenMenuItem";
          this.FullScreenMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F11;
          this.FullScreenMenuItem.Size = new System.Drawing.Size(158, 22);
          this.FullScreenMenuItem.Text = "Full screen";
          this.FullScreenMenuItem.Click += new System.EventHandler(this.FullScreenMenuItem_Click);
          // 
          // WindowSep1MenuItem
          // 
          this.WindowSep1MenuItem.Name = "WindowSep1MenuItem";
          this.WindowSep1MenuItem.Size = new System.Drawing.Size(155, 6);
          // 
          // ZoomInMenuItem
          // 
          this.ZoomInMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ZoomInMenuItem.Image")));
          this.ZoomInMenuItem.Name = "ZoomInMenuItem";
          this.ZoomInMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
          this.ZoomInMenuItem.Size = new System.Drawing.Size(158, 22);
          this.ZoomInMenuItem.Text = "Zoom &in";
          this.ZoomInMenuItem.Click += new System.EventHandler(this.ZoomInMenuItem_Click);
          // 
          // ZoomOutMenuItem
          // 
          this.ZoomOutMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ZoomOutMenuItem.Image")));
          this.ZoomOutMenuItem.Name = "ZoomOutMenuItem";
          this.ZoomOutMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
          this.ZoomOutMenuItem.Size = new System.Drawing.Size(158, 22);
          this.ZoomOutMenuItem.Text = "Zoom o&ut";
          this.ZoomOutMenuItem.Click += new System.EventHandler(this.ZoomOutMenuItem_Click);
          // 
          // ZoomResetMenuItem
          // 
          this.ZoomResetMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ZoomResetMenuItem.Image")));
          this.ZoomResetMenuItem.Name = "ZoomResetMenuItem";
          this.ZoomResetMenuItem.Size = new System.Drawing.Size(158, 22);
          this.ZoomResetMenuItem.Text = "Reset";
          this.ZoomResetMenuItem.Click += new System.EventHandler(this.ZoomResetMenuItem_Click);
          // 
          // CompressViewMenuItem
          // 
          this.CompressViewMenuItem.Checked = true;
          this.CompressViewMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
          this.CompressViewMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("CompressViewMenuItem.Image")));
          this.CompressViewMenuItem.Name = "CompressViewMenuItem";
          this.CompressViewMenuItem.Size = new System.Drawing.Size(158, 22);
          this.CompressViewMenuItem.Text = "Compressed view";
          this.CompressViewMenuItem.Click += new System.EventHandler(this.CompressViewMenuItem_Click);
          // 
          // HelpMenuItem
          // 
          this.HelpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CheckUpgradeMenuItem,
            this.FinancialUpdateMenuItem,
            this.toolStripMenuItem1,
            this.EgalmezaMenuItem,
            this.ForexMenuItem,
            this.HelpSep1MenuItem,
            this.ResetSettingsMenuItem,
            this.LicenseMenuItem,
            this.QuicktipMenuItem,
            this.FAQMenuItem,
            this.MenuBuyNow,
            this.AboutMenuItem});
          this.HelpMenuItem.Name = "HelpMenuItem";
          this.HelpMenuItem.Size = new System.Drawing.Size(40, 20);
          this.HelpMenuItem.Text = "&Help";
          // 
          // CheckUpgradeMenuItem
          // 
          this.CheckUpgradeMenuItem.Name = "CheckUpgradeMenuItem";
          this.CheckUpgradeMenuItem.Size = new System.Drawing.Size(239, 22);
          this.CheckUpgradeMenuItem.Text = "Check for version &upgrade...";
          this.CheckUpgradeMenuItem.Click += new System.EventHandler(this.CheckUpgradeMenuItem_Click);
          // 
          // FinancialUpdateMenuItem
          // 
          this.FinancialUpdateMenuItem.Name = "FinancialUpdateMenuItem";
          this.FinancialUpdateMenuItem.Size = new System.Drawing.Size(239, 22);
          this.FinancialUpdateMenuItem.Text = "Download financial updates...";
          this.FinancialUpdateMenuItem.Click += new System.EventHandler(this.FinancialUpdateMenuItem_Click);
          // 
          // toolStripMenuItem1
          // 
          this.toolStripMenuItem1.Name = "toolStripMenuItem1";
          this.toolStripMenuItem1.Size = new System.Drawing.Size(236, 6);
          // 
          // EgalmezaMenuItem
          // 
          this.EgalmezaMenuItem.Name = "EgalmezaMenuItem";
          this.EgalmezaMenuItem.Size = new System.Drawing.Size(239, 22);
          this.EgalmezaMenuItem.Text = "List of egalmeza... (public shared)";
          this.EgalmezaMenuItem.ToolTipText = "Egalmezas download via financial updates";
          this.EgalmezaMenuItem.Click += new System.EventHandler(this.EgalmezaMenuItem_Click);
          // 
          // ForexMenuItem
          // 
          this.ForexMenuItem.Name = "ForexMenuItem";
          this.ForexMenuItem.Size = new System.Drawing.Size(239, 22);
          this.ForexMenuItem.Text = "List of forex... (public shared)";
          this.ForexMenuItem.ToolTipText = "Forexes download via financial updates";
          this.ForexMenuItem.Click += new System.EventHandler(this.ForexMenuItem_Click);
          // 
          // HelpSep1MenuItem
          // 
          this.HelpSep1MenuItem.Name = "HelpSep1MenuItem";
          this.HelpSep1MenuItem.Size = new System.Drawing.Size(236, 6);
          // 
          // ResetSettingsMenuItem
          // 
          this.ResetSettingsMenuItem.Name = "ResetSettingsMenuItem";
          this.ResetSettingsMenuItem.Size = new System.Drawing.Size(239, 22);
          this.ResetSettingsMenuItem.Text = "Reset to original settings";
          this.ResetSettingsMenuItem.Click += new System.EventHandler(this.ResetSettingsMenuItem_Click);
          // 
          // LicenseMenuItem
          // 
          this.LicenseMenuItem.Name = "LicenseMenuItem";
          this.LicenseMenuItem.Size = new System.Drawing.Size(239, 22);
          this.LicenseMenuItem.Text = "License agreement";
          this.LicenseMenuItem.Click += new System.EventHandler(this.LicenseMenuItem_Click);
          // 
          // QuicktipMenuItem
          // 
          this.QuicktipMenuItem.Name = "QuicktipMenuItem";
          this.QuicktipMenuItem.Size = new System.Drawing.Size(239, 22);
          this.QuicktipMenuItem.Text = "Quick tips";
          this.QuicktipMenuItem.Click += new System.EventHandler(this.ReadmeMenuItem_Click);
          // 
          // FAQMenuItem
          // 
          this.FAQMenuItem.Name = "FAQMenuItem";
          this.FAQMenuItem.Size = new System.Drawing.Size(239, 22);
          this.FAQMenuItem.Text = "FAQ\'s";
          this.FAQMenuItem.Click += new System.EventHandler(this.FAQMenuItem_Click);
          // 
          // MenuBuyNow
          // 
          this.MenuBuyNow.Name = "MenuBuyNow";
          this.MenuBuyNow.Size = new System.Drawing.Size(239, 22);
          this.MenuBuyNow.Text = "Buy now";
          this.MenuBuyNow.Click += new System.EventHandler(this.MenuBuyNow_Click);
          // 
          // AboutMenuItem
          // 
          this.AboutMenuItem.Name = "AboutMenuItem";
          this.AboutMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
          this.AboutMenuItem.Size = new System.Drawing.Size(239, 22);
          this.AboutMenuItem.Text = "&About";
          this.AboutMenuItem.Click += new System.EventHandler(this.AboutMenuItem_Click);
          // 
          // ToolStripPanel
          // 
          // 
          // ToolStripPanel.BottomToolStripPanel
          // 
          this.ToolStripPanel.BottomToolStripPanelVisible = false;
          // 
          // ToolStripPanel.ContentPanel
          // 
          this.ToolStripPanel.ContentPanel.AllowDrop = true;
          this.ToolStripPanel.ContentPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
          this.ToolStripPanel.ContentPanel.Size = new System.Drawing.Size(894, 0);
          this.ToolStripPanel.Dock = System.Windows.Forms.DockStyle.Top;
          this.ToolStripPanel.LeftToolStripPanelVisible = false;
          this.ToolStripPanel.Location = new System.Drawing.Point(0, 24);
          this.ToolStripPanel.Name = "ToolStripPanel";
          this.ToolStripPanel.RightToolStripPanelVisible = false;
          this.ToolStripPanel.Size = new System.Drawing.Size(894, 25);
          this.ToolStripPanel.TabIndex = 24;
          this.ToolStripPanel.Text = "Main tools area";
          // 
          // ToolStripPanel.TopToolStripPanel
          // 
          this.ToolStripPanel.TopToolStripPanel.Controls.Add(this.DrawToolStrip);
          this.ToolStripPanel.TopToolStripPanel.MaximumSize = new System.Drawing.Size(0, 50);
          // 
          // DrawToolStrip
          // 
          this.DrawToolStrip.Dock = System.Windows.Forms.DockStyle.None;
          this.DrawToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PointerStripButton,
            this.CrosshairStripButton,
            this.ConstHorizLineButton,
            this.TrendLineButton,
            this.DragIndicatorButton,
            this.toolStripSeparator7,
            this.FiboRetStripButton,
            this.FiboExtStripButton,
            this.toolStripSeparator6,
            this.UndoLineStripButton,
            this.ClearAllLineStripButton});
          this.DrawToolStrip.Location = new System.Drawing.Point(3, 0);
          this.DrawToolStrip.Name = "DrawToolStrip";
          this.DrawToolStrip.Size = new System.Drawing.Size(229, 25);
          this.DrawToolStrip.TabIndex = 0;
          this.DrawToolStrip.Text = "toolStrip1";
          // 
          // PointerStripButton
          // 
          this.PointerStripButton.Checked = true;
          this.PointerStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
          this.PointerStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.PointerStripButton.Image = ((System.Drawing.Image)(resources.GetObject("PointerStripButton.Image")));
          this.PointerStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.PointerStripButton.Name = "PointerStripButton";
          this.PointerStripButton.Size = new System.Drawing.Size(23, 22);
          this.PointerStripButton.Text = "Cursor";
          // 
          // CrosshairStripButton
          // 
          this.CrosshairStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.CrosshairStripButton.Image = ((System.Drawing.Image)(resources.GetObject("CrosshairStripButton.Image")));
          this.CrosshairStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.CrosshairStripButton.Name = "CrosshairStripButton";
          this.CrosshairStripButton.Size = new System.Drawing.Size(23, 22);
          this.CrosshairStripButton.Text = "Crosshair";
          // 
          // ConstHorizLineButton
          // 
          this.ConstHorizLineButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.ConstHorizLineButton.Image = global::GARDETOR.Financial.Reader.Properties.Resources.horizontalline;
          this.ConstHorizLineButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ConstHorizLineButton.Name = "ConstHorizLineButton";
          this.ConstHorizLineButton.Size = new System.Drawing.Size(23, 22);
          this.ConstHorizLineButton.Text = "Constant horizontal line";
          // 
          // TrendLineButton
          // 
          this.TrendLineButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.TrendLineButton.Image = ((System.Drawing.Image)(resources.GetObject("TrendLineButton.Image")));
          this.TrendLineButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.TrendLineButton.Name = "TrendLineButton";
          this.TrendLineButton.Size = new System.Drawing.Size(23, 22);
          this.TrendLineButton.Text = "Draw trend line";
          // 
          // DragIndicatorButton
          // 
          this.DragIndicatorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.DragIndicatorButton.Image = global::GARDETOR.Financial.Reader.Properties.Resources.hand;
          this.DragIndicatorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.DragIndicatorButton.Name = "DragIndicatorButton";
          this.DragIndicatorButton.Size = new System.Drawing.Size(23, 22);
          this.DragIndicatorButton.Text = "Reposition indicator";
          // 
          // toolStripSeparator7
          // 
          this.toolStripSeparator7.Name = "toolStripSeparator7";
          this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
          // 
          // FiboRetStripButton
          // 
          this.FiboRetStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.FiboRetStripButton.Image = ((System.Drawing.Image)(resources.GetObject("FiboRetStripButton.Image")));
          this.FiboRetStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.FiboRetStripButton.Name = "FiboRetStripButton";
          this.FiboRetStripButton.Size = new System.Drawing.Size(23, 22);
          this.FiboRetStripButton.Text = "Fibonacci retracement";
          // 
          // FiboExtStripButton
          // 
          this.FiboExtStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.FiboExtStripButton.Image = ((System.Drawing.Image)(resources.GetObject("FiboExtStripButton.Image")));
          this.FiboExtStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.FiboExtStripButton.Name = "FiboExtStripButton";
          this.FiboExtStripButton.Size = new System.Drawing.Size(23, 22);
          this.FiboExtStripButton.Text = "Fibonacci extension";
          // 
          // toolStripSeparator6
          // 
          this.toolStripSeparator6.Name = "toolStripSeparator6";
          this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
          // 
          // UndoLineStripButton
          // 
          this.UndoLineStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.UndoLineStripButton.Image = ((System.Drawing.Image)(resources.GetObject("UndoLineStripButton.Image")));
          this.UndoLineStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.UndoLineStripButton.Name = "UndoLineStripButton";
          this.UndoLineStripButton.Size = new System.Drawing.Size(23, 22);
          this.UndoLineStripButton.Text = "Undo line";
          // 
          // ClearAllLineStripButton
          // 
          this.ClearAllLineStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.ClearAllLineStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ClearAllLineStripButton.Image")));
          this.ClearAllLineStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ClearAllLineStripButton.Name = "ClearAllLineStripButton";
          this.ClearAllLineStripButton.Size = new System.Drawing.Size(23, 22);
          this.ClearAllLineStripButton.Text = "Clear all line(s)";
          // 
          // ChartToolStrip
          // 
          this.ChartToolStrip.Dock = System.Windows.Forms.DockStyle.None;
          this.ChartToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveEnvStripButton,
            this.SettingStripButton,
            this.ChartPropStripButton,
            this.ChartInfoStripButton,
            this.LogarithmStripButton,
            this.toolStripSeparator3,
            this.PreviewStripButton});
          this.ChartToolStrip.Location = new System.Drawing.Point(205, 24);
          this.ChartToolStrip.Name = "ChartToolStrip";
          this.ChartToolStrip.Size = new System.Drawing.Size(159, 25);
          this.ChartToolStrip.TabIndex = 1;
          // 
          // SaveEnvStripButton
          // 
          this.SaveEnvStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.SaveEnvStripButton.Image = ((System.Drawing.Image)(resources.GetObject("SaveEnvStripButton.Image")));
          this.SaveEnvStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.SaveEnvStripButton.Name = "SaveEnvStripButton";
          this.SaveEnvStripButton.Size = new System.Drawing.Size(23, 22);
          this.SaveEnvStripButton.Text = "Save environment and profile settings";
          // 
          // SettingStripButton
          // 
          this.SettingStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.SettingStripButton.Image = ((System.Drawing.Image)(resources.GetObject("SettingStripButton.Image")));
          this.SettingStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.SettingStripButton.Name = "SettingStripButton";
          this.SettingStripButton.Size = new System.Drawing.Size(23, 22);
          this.SettingStripButton.Text = "Settings";
          // 
          // ChartPropStripButton
          // 
          this.ChartPropStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.ChartPropStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ChartPropStripButton.Image")));
          this.ChartPropStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ChartPropStripButton.Name = "ChartPropStripButton";
          this.ChartPropStripButton.Size = new System.Drawing.Size(23, 22);
          this.ChartPropStripButton.Text = "Chart\'s properties";
          // 
          // ChartInfoStripButton
          // 
          this.ChartInfoStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.ChartInfoStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ChartInfoStripButton.Image")));
          this.ChartInfoStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ChartInfoStripButton.Name = "ChartInfoStripButton";
          this.ChartInfoStripButton.Size = new System.Drawing.Size(23, 22);
          this.ChartInfoStripButton.Text = "Chart details";
          // 
          // LogarithmStripButton
          // 
          this.LogarithmStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
          this.LogarithmStripButton.Image = ((System.Drawing.Image)(resources.GetObject("LogarithmStripButton.Image")));
          this.LogarithmStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.LogarithmStripButton.Name = "LogarithmStripButton";
          this.LogarithmStripButton.Size = new System.Drawing.Size(28, 22);
          this.LogarithmStripButton.Text = "Log";
          this.LogarithmStripButton.ToolTipText = "Logarithm on|off";
          // 
          // toolStripSeparator3
          // 
          this.toolStripSeparator3.Name = "toolStripSeparator3";
          this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
          // 
          // PreviewStripButton
          // 
          this.PreviewStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
          this.PreviewStripButton.Image = ((System.Drawing.Image)(resources.GetObject("PreviewStripButton.Image")));
          this.PreviewStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.PreviewStripButton.Name = "PreviewStripButton";
          this.PreviewStripButton.Size = new System.Drawing.Size(23, 22);
          this.PreviewStripButton.Text = "Print preview";
          // 
          // SelectionToolStrip
          // 
          this.SelectionToolStrip.Dock = System.Windows.Forms.DockStyle.None;
          this.SelectionToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PeriodStripButton,
            this.toolStripSeparator4,
            this.ChartTypeStripButton,
            this.toolStripSeparator8,
            this.IndicatorStripButton,
            this.toolStripSeparator5,
            this.ButtonProfiles,
            this.toolStripSeparator9,
            this.ButtonCompare});
          this.SelectionToolStrip.Location = new System.Drawing.Point(364, 24);
          this.SelectionToolStrip.Name = "SelectionToolStrip";
          this.SelectionToolStrip.Size = new System.Drawing.Size(297, 25);
          this.SelectionToolStrip.TabIndex = 3;
          // 
          // PeriodStripButton
          // 
          this.PeriodStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
          this.PeriodStripButton.Image = ((System.Drawing.Image)(resources.GetObject("PeriodStripButton.Image")));
          this.PeriodStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.PeriodStripButton.Name = "PeriodStripButton";
          this.PeriodStripButton.Size = new System.Drawing.Size(41, 22);
          this.PeriodStripButton.Text = "Period";
          // 
          // toolStripSeparator4
          // 
          this.toolStripSeparator4.Name = "toolStripSeparator4";
          this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
          // 
          // ChartTypeStripButton
          // 
          this.ChartTypeStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
          this.ChartTypeStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ChartTypeStripButton.Image")));
          this.ChartTypeStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ChartTypeStripButton.Name = "ChartTypeStripButton";
          this.ChartTypeStripButton.Size = new System.Drawing.Size(63, 22);
          this.ChartTypeStripButton.Text = "Chart type";
          // 
          // toolStripSeparator8
          // 
          this.toolStripSeparator8.Name = "toolStripSeparator8";
          this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
          // 
          // IndicatorStripButton
          // 
          this.IndicatorStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
          this.IndicatorStripButton.Image = ((System.Drawing.Image)(resources.GetObject("IndicatorStripButton.Image")));
          this.IndicatorStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.IndicatorStripButton.Name = "IndicatorStripButton";
          this.IndicatorStripButton.Size = new System.Drawing.Size(59, 22);
          this.IndicatorStripButton.Text = "Indicators";
          // 
          // toolStripSeparator5
          // 
          this.toolStripSeparator5.Name = "toolStripSeparator5";
          this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
          // 
          // ButtonProfiles
          // 
          this.ButtonProfiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
          this.ButtonProfiles.Image = ((System.Drawing.Image)(resources.GetObject("ButtonProfiles.Image")));
          this.ButtonProfiles.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ButtonProfiles.Name = "ButtonProfiles";
          this.ButtonProfiles.Size = new System.Drawing.Size(46, 22);
          this.ButtonProfiles.Text = "Profiles";
          // 
          // toolStripSeparator9
          // 
          this.toolStripSeparator9.Name = "toolStripSeparator9";
          this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
          // 
          // ButtonCompare
          // 
          this.ButtonCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
          this.ButtonCompare.Image = ((System.Drawing.Image)(resources.GetObject("ButtonCompare.Image")));
          this.ButtonCompare.ImageTransparentColor = System.Drawing.Color.Magenta;
          this.ButtonCompare.Name = "ButtonCompare";
          this.ButtonCompare.Size = new System.Drawing.Size(54, 22);
          this.ButtonCompare.Text = "Compare";
          // 
          // BackgroundPanel
          // 
          this.BackgroundPanel.Controls.Add(this.splitter1);
          this.BackgroundPanel.Controls.Add(this.ChartSplitContainer);
          this.BackgroundPanel.Controls.Add(this.LeftPanel);
          this.BackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
          this.BackgroundPanel.Location = new System.Drawing.Point(0, 49);
          this.BackgroundPanel.Name = "BackgroundPanel";
          this.BackgroundPanel.Size = new System.Drawing.Size(894, 535);
          this.BackgroundPanel.TabIndex = 25;
          // 
          // splitter1
          // 
          this.splitter1.Location = new System.Drawing.Point(210, 0);
          this.splitter1.Name = "splitter1";
          this.splitter1.Size = new System.Drawing.Size(3, 535);
          this.splitter1.TabIndex = 23;
          this.splitter1.TabStop = false;
          // 
          // ChartSplitContainer
          // 
          this.ChartSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
          this.ChartSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
          this.ChartSplitContainer.Location = new System.Drawing.Point(210, 0);
          this.ChartSplitContainer.Name = "ChartSplitContainer";
          this.ChartSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
          // 
          // ChartSplitContainer.Panel1
          // 
          this.ChartSplitContainer.Panel1.AutoScroll = true;
          this.ChartSplitContainer.Panel1.Controls.Add(this.MainTabControl);
          this.ChartSplitContainer.Panel1.Controls.Add(this.NotesTPanel);
          this.ChartSplitContainer.Panel1MinSize = 400;
          // 
          // ChartSplitContainer.Panel2
          // 
          this.ChartSplitContainer.Panel2.Controls.Add(this.NotesPanel);
          this.ChartSplitContainer.Panel2MinSize = 6;
          this.ChartSplitContainer.Size = new System.Drawing.Size(684, 535);
          this.ChartSplitContainer.SplitterDistance = 408;
          this.ChartSplitContainer.TabIndex = 22;
          // 
          // MainTabControl
          // 
          this.MainTabControl.AllowDrop = true;
          this.MainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
          this.MainTabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
          this.MainTabControl.HotTrack = true;
          this.MainTabControl.IsFundamental = false;
          this.MainTabControl.ItemSize = new System.Drawing.Size(230, 24);
          this.MainTabControl.Location = new System.Drawing.Point(0, 0);
          this.MainTabControl.Multiline = true;
          this.MainTabControl.Name = "MainTabControl";
          this.MainTabControl.ShowToolTips = true;
          this.MainTabControl.Size = new System.Drawing.Size(684, 405);
          this.MainTabControl.TabIndex = 21;
          this.MainTabControl.TabSequence = "";
          // 
          // NotesTPanel
          // 
          this.NotesTPanel.BackColor = System.Drawing.SystemColors.Info;
          this.NotesTPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
          this.NotesTPanel.Cursor = System.Windows.Forms.Cursors.Hand;
          this.NotesTPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
          this.NotesTPanel.Location = new System.Drawing.Point(0, 405);
          this.NotesTPanel.Name = "NotesTPanel";
          this.NotesTPanel.Size = new System.Drawing.Size(684, 3);
          this.NotesTPanel.TabIndex = 20;
          // 
          // NotesPanel
          // 
          this.NotesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
          this.NotesPanel.Location = new System.Drawing.Point(0, 0);
          this.NotesPanel.Name = "NotesPanel";
          this.NotesPanel.Size = new System.Drawing.Size(684, 123);
          this.NotesPanel.TabIndex = 20;
          // 
          // LeftPanel
          // 
          this.LeftPanel.Controls.Add(this.LMainPanel);
          this.LeftPanel.Controls.Add(this.LRightPanel);
          this.LeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
          this.LeftPanel.Location = new System.Drawing.Point(0, 0);
          this.LeftPanel.Name = "LeftPanel";
          this.LeftPanel.Size = new System.Drawing.Size(210, 535);
          this.LeftPanel.TabIndex = 21;
          // 
          // LMainPanel
          // 
          this.LMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
          this.LMainPanel.Location = new System.Drawing.Point(0, 0);
          this.LMainPanel.Name = "LMainPanel";
          this.LMainPanel.Size = new System.Drawing.Size(207, 535);
          this.LMainPanel.TabIndex = 17;
          // 
          // LRightPanel
          // 
          this.LRightPanel.BackColor = System.Drawing.SystemColors.Info;
          this.LRightPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
          this.LRightPanel.Cursor = System.Windows.Forms.Cursors.Hand;
          this.LRightPanel.Dock = System.Windows.Forms.DockStyle.Right;
          this.LRightPanel.Location = new System.Drawing.Point(207, 0);
          this.LRightPanel.Name = "LRightPanel";
          this.LRightPanel.Size = new System.Drawing.Size(3, 535);
          this.LRightPanel.TabIndex = 16;
          // 
          // MainForm
          // 
          this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
          this.ClientSize = new System.Drawing.Size(894, 612);
          this.Controls.Add(this.ChartToolStrip);
          this.Controls.Add(this.SelectionToolStrip);
          this.Controls.Add(this.BackgroundPanel);
          this.Controls.Add(this.ToolStripPanel);
          this.Controls.Add(this.mainMenu1);
          this.Controls.Add(this.BottomPanel);
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.KeyPreview = true;
          this.Name = "MainForm";
          this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
          this.Text = title;
          this.BottomPanel.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.UserInfoBarPanel)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.PackageBarPanel)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel)).EndInit();
          this.BottomToolPanel.ResumeLayout(false);
          this.BottomToolPanel.PerformLayout();
          this.ZoomToolStrip.ResumeLayout(false);
          this.ZoomToolStrip.PerformLayout();
          this.mainMenu1.ResumeLayout(false);
          this.mainMenu1.PerformLayout();
          this.ToolStripPanel.TopToolStripPanel.ResumeLayout(false);
          this.ToolStripPanel.TopToolStripPanel.PerformLayout();
          this.ToolStripPanel.ResumeLayout(false);
          this.ToolStripPanel.PerformLayout();
          this.DrawToolStrip.ResumeLayout(false);
          this.DrawToolStrip.PerformLayout();
          this.ChartToolStrip.ResumeLayout(false);
          this.ChartToolStrip.PerformLayout();
          this.SelectionToolStrip.ResumeLayout(false);
          this.SelectionToolStrip.PerformLayout();
          this.BackgroundPanel.ResumeLayout(false);
          this.ChartSplitContainer.Panel1.ResumeLayout(false);
          this.ChartSplitContainer.Panel2.ResumeLayout(false);
          this.ChartSplitContainer.ResumeLayout(false);
          this.LeftPanel.ResumeLayout(false);
          this.ResumeLayout(false);
          this.PerformLayout();

      }

   }
}
