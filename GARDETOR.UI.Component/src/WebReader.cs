/*
 * A Windows Forms user control, registered for COM, that hosts a single stock chart: the top panel
 * picks a filter and counter and holds the toolbars, the middle panel holds the chart, and the
 * bottom label shows status text. Initialize or Initialize2 must run after construction to set up
 * the remoting channel, cache and plugin manager, resolve the user session, and then create the
 * chart controller, menus, toolbar events and server logon. Every chart request goes through
 * UICounterInfo, which resolves a counter from the cache, and then through chartNew_, which builds
 * a ChartWin and registers it with the controller under the chart panel's name. Errors are written
 * to the status label and are not shown as dialogs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using GARDETOR.Systems;
using GARDETOR.Systems.COM;
using GARDETOR.Systems.Security;
using GARDETOR.Systems.Component;
using System.Web;
namespace GARDETOR.UI.Component
{
	/// <summary>
	/// The fixed GUID and ProgId let a host create the control by name, and ClassInterfaceType.None
	/// means COM clients see only the IWebReader interface.
	/// </summary>
	[System.Runtime.InteropServices.Guid("C6DD7A8A-6DEA-4c66-942F-0E50C887011B")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ProgId("GARDETOR.UI.Component.WebReader")]
	public class WebReader : System.Windows.Forms.UserControl, GARDETOR.UI.Component.IWebReader
	{
		private System.Windows.Forms.ImageList imglist;
		private System.Windows.Forms.Panel TopPanel;
		private System.Windows.Forms.ToolBar DrawToolBar;
		private System.Windows.Forms.ToolBarButton CursorToolButton;
		private System.Windows.Forms.ToolBarButton LineToolButton;
		private System.Windows.Forms.ToolBarButton UndoLineToolButton;
		private System.Windows.Forms.ToolBarButton ClearLineToolButton;
		private System.Windows.Forms.ToolBarButton CrosshairToolButton;
		private System.Windows.Forms.Panel CounterPanel;
		private System.Windows.Forms.TextBox Stock_noTextBox;
		private System.Windows.Forms.Label CounterStockLabel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox CounterComboBox;
		private System.Windows.Forms.Label CounterLabel;
		private System.Windows.Forms.ComboBox FilterComboBox;
		private System.Windows.Forms.Label FilterTypeLabel;
		private System.Windows.Forms.ToolBar ChartToolBar;
		private System.Windows.Forms.ToolBarButton ChartToolButton;
		private System.Windows.Forms.ToolBarButton ChartPropToolButton;
		private System.Windows.Forms.ToolBarButton ChartInfoToolButton;
		private System.Windows.Forms.ToolBarButton Sep1ToolButton;
		private System.Windows.Forms.ToolBarButton PreviewToolButton;
		private System.Windows.Forms.ToolBarButton SettingsToolButton;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel BottomPanel;
		private System.Windows.Forms.Label StatusLabel;
		private System.Windows.Forms.Panel ChartPanel;
		private System.Windows.Forms.Label CompanyLabel;
		private System.Windows.Forms.ToolBar ZoomToolBar;
		private System.Windows.Forms.ToolBarButton ZoomInToolButton;
		private System.Windows.Forms.ToolBarButton ZoomOutToolButton;
		private System.Windows.Forms.ToolBarButton SepBarButton;
		private System.Windows.Forms.ToolBarButton CompressToolButton;
		private System.Windows.Forms.ToolBar SelectionToolBar;
		private System.Windows.Forms.ToolBarButton PeriodToolbarButton;
		private System.Windows.Forms.ToolBarButton ChartTypeToolbarButton;
		private System.Windows.Forms.ToolBarButton IndicatorToolbarButton;

		/// <summary>
		/// The mouse mode chosen from the draw toolbar. It is stored in drawMode_ and applied again
		/// to each chart that is created or loaded, through setDrawMode_.
		/// </summary>
		enum DrawStyle : byte
		{
            dsCursor = 0, dsLine, dsCrosshair
		}

		/// <summary>
		/// Builds the designer layout with absolute positions, which loadEnvironment_ later
		/// adjusts. Only CompanyLabel.Click is wired here; toolbar clicks, filter changes and Enter
		/// in the stock box are subscribed in initFilterEvents_ once a connection is made.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebReader));
			this.imglist = new System.Windows.Forms.ImageList(this.components);
			this.TopPanel = new System.Windows.Forms.Panel();
			this.SelectionToolBar = new System.Windows.Forms.ToolBar();
			this.PeriodToolbarButton = new System.Windows.Forms.ToolBarButton();
			this.ChartTypeToolbarButton = new System.Windows.Forms.ToolBarButton();
			this.IndicatorToolbarButton = new System.Windows.Forms.ToolBarButton();
			this.ZoomToolBar = new System.Windows.Forms.ToolBar();
			this.ZoomInToolButton = new System.Windows.Forms.ToolBarButton();
			this.ZoomOutToolButton = new System.Windows.Forms.ToolBarButton();
			this.SepBarButton = new System.Windows.Forms.ToolBarButton();
			this.CompressToolButton = new System.Windows.Forms.ToolBarButton();
			this.DrawToolBar = new System.Windows.Forms.ToolBar();
			this.CursorToolButton = new System.Windows.Forms.ToolBarButton();
			this.LineToolButton = new System.Windows.Forms.ToolBarButton();
			this.UndoLineToolButton = new System.Windows.Forms.ToolBarButton();
			this.ClearLineToolButton = new System.Windows.Forms.ToolBarButton();
			this.CrosshairToolButton = new System.Windows.Forms.ToolBarButton();
			this.CounterPanel = new System.Windows.Forms.Panel();
			this.Stock_noTextBox = new System.Windows.Forms.TextBox();
			this.CounterStockLabel = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.CounterComboBox = new System.Windows.Forms.ComboBox();
			this.CounterLabel = new System.Windows.Forms.Label();
			this.FilterComboBox = new System.Windows.Forms.ComboBox();
			this.FilterTypeLabel = new System.Windows.Forms.Label();
			this.ChartToolBar = new System.Windows.Forms.ToolBar();
			this.ChartToolButton = new System.Windows.Forms.ToolBarButton();
			this.ChartPropToolButton = new System.Windows.Forms.ToolBarButton();
			this.ChartInfoToolButton = new System.Windows.Forms.ToolBarButton();
			this.Sep1ToolButton = new System.Windows.Forms.ToolBarButton();
			this.PreviewToolButton = new System.Windows.Forms.ToolBarButton();
			this.SettingsToolButton = new System.Windows.Forms.ToolBarButton();
			this.BottomPanel = new System.Windows.Forms.Panel();
			this.CompanyLabel = new System.Windows.Forms.Label();
			this.StatusLabel = new System.Windows.Forms.Label();
			this.ChartPanel = new System.Windows.Forms.Panel();
			this.TopPanel.SuspendLayout();
			this.CounterPanel.SuspendLayout();
			this.BottomPanel.SuspendLayout();
			this.SuspendLayout();

			this.imglist.ImageSize = new System.Drawing.Size(16, 16);
			this.imglist.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imglist.ImageStream")));
			this.imglist.TransparentColor = System.Drawing.Color.Transparent;

			this.TopPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                        this.SelectionToolBar,
                        this.ZoomToolBar,
                        this.DrawToolBar,
                        this.CounterPanel,
                        this.ChartToolBar});
			this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.TopPanel.Location = new System.Drawing.Point(0, 0);
			this.TopPanel.Name = "TopPanel";
			this.TopPanel.Size = new System.Drawing.Size(824, 64);
			this.TopPanel.TabIndex = 0;

			this.SelectionToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.SelectionToolBar.AutoSize = false;
			this.SelectionToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.PeriodToolbarButton,
                        this.ChartTypeToolbarButton,
                        this.IndicatorToolbarButton});
			this.SelectionToolBar.ButtonSize = new System.Drawing.Size(75, 22);
			this.SelectionToolBar.Divider = false;
			this.SelectionToolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.SelectionToolBar.DropDownArrows = true;
			this.SelectionToolBar.Location = new System.Drawing.Point(362, 32);
			this.SelectionToolBar.Name = "SelectionToolBar";
			this.SelectionToolBar.ShowToolTips = true;
			this.SelectionToolBar.Size = new System.Drawing.Size(300, 26);
			this.SelectionToolBar.TabIndex = 22;
			this.SelectionToolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;

			this.PeriodToolbarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.PeriodToolbarButton.Text = "Period";
			this.PeriodToolbarButton.ToolTipText = "Period";

			this.ChartTypeToolbarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.ChartTypeToolbarButton.Text = "Chart type";
			this.ChartTypeToolbarButton.ToolTipText = "Chart type";

			this.IndicatorToolbarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.IndicatorToolbarButton.Text = "Indicators";
			this.IndicatorToolbarButton.ToolTipText = "Indicators";

			this.ZoomToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ZoomToolBar.AutoSize = false;
			this.ZoomToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.ZoomInToolButton,
                        this.ZoomOutToolButton,
                        this.SepBarButton,
                        this.CompressToolButton});
			this.ZoomToolBar.Divider = false;
			this.ZoomToolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.ZoomToolBar.DropDownArrows = true;
			this.ZoomToolBar.ImageList = this.imglist;
			this.ZoomToolBar.Location = new System.Drawing.Point(280, 32);
			this.ZoomToolBar.Name = "ZoomToolBar";
			this.ZoomToolBar.ShowToolTips = true;
			this.ZoomToolBar.Size = new System.Drawing.Size(80, 28);
			this.ZoomToolBar.TabIndex = 21;

			this.ZoomInToolButton.ImageIndex = 3;
			this.ZoomInToolButton.ToolTipText = "Zoom in";

			this.ZoomOutToolButton.ImageIndex = 4;
			this.ZoomOutToolButton.ToolTipText = "Zoom out";

			this.SepBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			this.CompressToolButton.ImageIndex = 13;
			this.CompressToolButton.Pushed = true;
			this.CompressToolButton.ToolTipText = "Compressed view";

			this.DrawToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.DrawToolBar.AutoSize = false;
			this.DrawToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.CursorToolButton,           
                        this.LineToolButton,
                        this.UndoLineToolButton,
                        this.ClearLineToolButton,
                        this.CrosshairToolButton});
			this.DrawToolBar.Divider = false;
			this.DrawToolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.DrawToolBar.DropDownArrows = true;
			this.DrawToolBar.ImageList = this.imglist;
			this.DrawToolBar.Location = new System.Drawing.Point(144, 32);

			this.DrawToolBar.Name = "DrawToolBar";
			this.DrawToolBar.ShowToolTips = true;
			this.DrawToolBar.Size = new System.Drawing.Size(136, 28);
			this.DrawToolBar.TabIndex = 19;

			this.CursorToolButton.ImageIndex = 7;
			this.CursorToolButton.Pushed = true;
			this.CursorToolButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.CursorToolButton.ToolTipText = "Default cursor";

			this.LineToolButton.ImageIndex = 8;
			this.LineToolButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.LineToolButton.ToolTipText = "Draw trend line - Ctrl+L";

			this.UndoLineToolButton.ImageIndex = 12;
			this.UndoLineToolButton.ToolTipText = "Undo last drawn line - Ctrl+Z";

			this.ClearLineToolButton.ImageIndex = 9;
			this.ClearLineToolButton.ToolTipText = "Clear all trend lines - Ctrl+E";

			this.CrosshairToolButton.ImageIndex = 10;
			this.CrosshairToolButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.CrosshairToolButton.ToolTipText = "Crosshair line";

			this.CounterPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                        this.Stock_noTextBox,
                        this.CounterStockLabel,
                        this.label3,
                        this.CounterComboBox,
                        this.CounterLabel,
                        this.FilterComboBox,
                        this.FilterTypeLabel});
			this.CounterPanel.Location = new System.Drawing.Point(1, 0);
			this.CounterPanel.Name = "CounterPanel";
			this.CounterPanel.Size = new System.Drawing.Size(615, 28);
			this.CounterPanel.TabIndex = 17;

			this.Stock_noTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.Stock_noTextBox.Location = new System.Drawing.Point(504, 4);
			this.Stock_noTextBox.Name = "Stock_noTextBox";
			this.Stock_noTextBox.TabIndex = 11;
			this.Stock_noTextBox.Text = "";

			this.CounterStockLabel.AutoSize = true;
			this.CounterStockLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CounterStockLabel.Location = new System.Drawing.Point(400, 7);
			this.CounterStockLabel.Name = "CounterStockLabel";
			this.CounterStockLabel.Size = new System.Drawing.Size(97, 16);
			this.CounterStockLabel.TabIndex = 10;
			this.CounterStockLabel.Text = "Counter/Stock No.";

			this.label3.AutoSize = true;
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Location = new System.Drawing.Point(376, 7);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(21, 16);
			this.label3.TabIndex = 8;
			this.label3.Text = "OR";

			this.CounterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CounterComboBox.Location = new System.Drawing.Point(240, 4);
			this.CounterComboBox.MaxDropDownItems = 20;
			this.CounterComboBox.Name = "CounterComboBox";
			this.CounterComboBox.Size = new System.Drawing.Size(130, 21);
			this.CounterComboBox.TabIndex = 7;

			this.CounterLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CounterLabel.Location = new System.Drawing.Point(187, 7);
			this.CounterLabel.Name = "CounterLabel";
			this.CounterLabel.Size = new System.Drawing.Size(50, 16);
			this.CounterLabel.TabIndex = 6;
			this.CounterLabel.Text = "Counter";

			this.FilterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FilterComboBox.Items.AddRange(new object[] {
                        "All BURSA",
                        "BURSA MainBoard",
                        "BURSA 2ndBoard",
                        "MESDAQ"});
			this.FilterComboBox.Location = new System.Drawing.Point(64, 4);
			this.FilterComboBox.MaxDropDownItems = 20;
			this.FilterComboBox.Name = "FilterComboBox";
			this.FilterComboBox.Size = new System.Drawing.Size(121, 21);
			this.FilterComboBox.TabIndex = 3;

			this.FilterTypeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.FilterTypeLabel.Location = new System.Drawing.Point(8, 7);
			this.FilterTypeLabel.Name = "FilterTypeLabel";
			this.FilterTypeLabel.Size = new System.Drawing.Size(50, 15);
			this.FilterTypeLabel.TabIndex = 2;
			this.FilterTypeLabel.Text = "Filter";

			this.ChartToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.ChartToolBar.AutoSize = false;
			this.ChartToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                        this.ChartToolButton,
                        this.ChartPropToolButton,
                        this.ChartInfoToolButton,
                        this.Sep1ToolButton,
                        this.PreviewToolButton,
                        this.SettingsToolButton});
			this.ChartToolBar.ButtonSize = new System.Drawing.Size(25, 25);
			this.ChartToolBar.Divider = false;
			this.ChartToolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.ChartToolBar.DropDownArrows = true;
			this.ChartToolBar.ImageList = this.imglist;
			this.ChartToolBar.Location = new System.Drawing.Point(1, 32);
			this.ChartToolBar.Name = "ChartToolBar";
			this.ChartToolBar.ShowToolTips = true;
			this.ChartToolBar.Size = new System.Drawing.Size(136, 28);
			this.ChartToolBar.TabIndex = 16;

			this.ChartToolButton.ImageIndex = 0;
			this.ChartToolButton.ToolTipText = "Chart now";

			this.ChartPropToolButton.ImageIndex = 5;
			this.ChartPropToolButton.ToolTipText = "Chart properties";

			this.ChartInfoToolButton.ImageIndex = 6;
			this.ChartInfoToolButton.ToolTipText = "Chart details";

			this.Sep1ToolButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;

			this.PreviewToolButton.ImageIndex = 1;
			this.PreviewToolButton.ToolTipText = "Preview";

			this.SettingsToolButton.ImageIndex = 2;
			this.SettingsToolButton.ToolTipText = "Settings";

			this.BottomPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                        this.CompanyLabel,
                        this.StatusLabel});
			this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BottomPanel.Location = new System.Drawing.Point(0, 508);
			this.BottomPanel.Name = "BottomPanel";
			this.BottomPanel.Size = new System.Drawing.Size(824, 20);
			this.BottomPanel.TabIndex = 4;

			this.CompanyLabel.BackColor = System.Drawing.SystemColors.Window;
			this.CompanyLabel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CompanyLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CompanyLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.CompanyLabel.Location = new System.Drawing.Point(710, 3);
			this.CompanyLabel.Name = "CompanyLabel";
			this.CompanyLabel.Size = new System.Drawing.Size(110, 16);
			this.CompanyLabel.TabIndex = 1;
			this.CompanyLabel.Text = "chartvendor.example";
			this.CompanyLabel.Click += new System.EventHandler(this.CompanyLabel_Click);

			this.StatusLabel.BackColor = System.Drawing.SystemColors.Window;
			this.StatusLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.StatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
			this.StatusLabel.Location = new System.Drawing.Point(2, 2);
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new System.Drawing.Size(662, 16);
			this.StatusLabel.TabIndex = 0;
			this.StatusLabel.Text = "[Status]";


			this.ChartPanel.BackColor = System.Drawing.SystemColors.Window;
			this.ChartPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ChartPanel.Location = new System.Drawing.Point(0, 64);
			this.ChartPanel.Name = "ChartPanel";
			this.ChartPanel.Size = new System.Drawing.Size(824, 444);
			this.ChartPanel.TabIndex = 5;

			this.Controls.Add(this.ChartPanel);
			this.Controls.Add(this.BottomPanel);
			this.Controls.Add(this.TopPanel);

            this.Name = "WebReader";
            this.Size = new System.Drawing.Size(824, 528);

			this.TopPanel.ResumeLayout(false);
			this.CounterPanel.ResumeLayout(false);
			this.BottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region Members
		/// <summary>
		/// Session of the current user, set only in Initialize2: built locally for free users,
		/// otherwise taken from the web session. Menu setup, logon and status code all read it
		/// through Package.GetUserType.
		/// </summary>
		private GARDETOR.Data.Metabase.UserSession us = null;
		/// <summary>
		/// Limits filled by the server logon; free users get a local instance with both day limits
		/// set to 250.
		/// </summary>
		private GARDETOR.Data.Financial.RfUserConfInfo usconf = null;
		/// <summary>
		/// Local settings that supply chart colours, toolbar visibility, the crosshair default, the
		/// plugin folder and the server URL. setDrawMode_ writes the crosshair flag back into it.
		/// </summary>
		private GARDETOR.Proxy.Metabase.LocalConfig config = new GARDETOR.Proxy.Metabase.LocalConfig();
		/// <summary>
		/// The property dialog is kept between openings and is recreated only when it is null or
		/// has been disposed.
		/// </summary>
		private ProfileDialog chartProp = null;
		private GARDETOR.UI.Financial.GlacialListEx glaciallist_ = new GARDETOR.UI.Financial.GlacialListEx();
		/// <summary>
		/// Started in initEnvironment_ and stopped in Dispose. It is passed to every ChartWin and
		/// to the property dialog.
		/// </summary>
		private GARDETOR.Model.Financial.PluginManager pmanager_ = null;
		private System.Runtime.Remoting.Channels.IChannel channel_ = null;
		/// <summary>
		/// Created in initEnvironment_; when creation fails it stays null and Initialize2 returns
		/// early.
		/// </summary>
		private GARDETOR.UI.Financial.ICache cache_ = null;
		/// <summary>
		/// Maps a parent id, the chart panel's name, to the chart it hosts. Most handlers call
		/// controller_.Get without a null check, so they assume Initialize2 got past login.
		/// </summary>
		private ChartController controller_ = null;
		private GARDETOR.UI.Financial.GlacialViewEx quotesEx_ = null;
		/// <summary>
		/// The period and chart type menus back the UIDataPeriod and UIChartType properties, so
		/// both must exist before those properties are used.
		/// </summary>
		private PeriodMenu periodmenu_ = null;
		private ChartTypeMenu charttypemenu_ = null;
		private ProfileMenu profilemenu_ = null;
		private IndicatorMenu indicatormenu_ = null;

		/// <summary>
		/// Starts in cursor mode; initFilterEvents_ switches it to crosshair when the config asks
		/// for it.
		/// </summary>
		private WebReader.DrawStyle drawMode_ = WebReader.DrawStyle.dsCursor;

		/// <summary>
		/// Still 0 when initEnvironment_ first creates the cache, because login runs afterwards. It
		/// stays 0 for free users.
		/// </summary>
		private int userid_ = 0;
		private GARDETOR.Data.Financial.UserType usertype_;
		#endregion

		#region Construction
		/// <summary>
		/// Only builds the layout; Initialize must be called before any chart, menu or connection
		/// code can work.
		/// </summary>
		public WebReader()
		{
			InitializeComponent();
		}
		/// <summary>
		/// A width or height of 0 keeps the designer size of 824 by 528. The order matters: the
		/// environment comes first because the cache must exist, then login fills us, and only then
		/// can the controller, menus and logon use the session.
		/// </summary>
		public void Initialize2(int UserId, int usertype, int Width, int Height)
		{
			if (Width != 0) FWidth = Width;
			if (Height != 0) FHeight = Height;
			
			// The cast goes through byte, so only the low 8 bits of usertype are kept; for
			// example, 257 is read as 1.
			usertype_ = (GARDETOR.Data.Financial.UserType)(byte) usertype;
			this.initEnvironment_();
			// initEnvironment_ has already put the failure on the status label, so no controller
			// or menus are created.
			if (cache_ == null) return;


			//- login -//
			if (usertype_ == GARDETOR.Data.Financial.UserType.uiFree)
			{
				// A free user gets id 0 and one package that expires one day after now.
				this.userid_ = 0;
				this.us = new GARDETOR.Data.Metabase.UserSession(userid_, "", "Free", "User", 
					1, string.Empty, string.Empty);

				this.us.PackageList = new GARDETOR.Data.Metabase.CustomUserExpiryInfo[1];
				this.us.PackageList[0] = new GARDETOR.Data.Metabase.CustomUserExpiryInfo(1, DateTime.Now.AddDays(1));
			}
			else
			{
				// Other users need a "usersession" entry in the current web session.
				// HttpContext.Current is null outside a request, which also ends here.
				if (System.Web.HttpContext.Current == null || System.Web.HttpContext.Current.Session == null ||
					System.Web.HttpContext.Current.Session["usersession"] == null)
				{
					this.verbose_("Not access using correct account, please use free account or subscribe.", MessageBoxIcon.Asterisk);
					return;
				}

				GARDETOR.Data.Metabase.UserSession ssn =
					((GARDETOR.Data.Metabase.UserSession)System.Web.HttpContext.Current.Session["usersession"]);

				GARDETOR.Data.Financial.UserType iutype = new GARDETOR.UI.Financial.Package().GetUserType(ssn);
				// Both the id and the package-derived type must match the caller's arguments; for
				// example, if the caller passes id 42 but the session holds 17, it stops.
				if (ssn.UserId != UserId || iutype != (GARDETOR.Data.Financial.UserType)usertype)
				{
					this.verbose_("Auth failed: unmatched account type, please try login again.", MessageBoxIcon.Asterisk);
					return;
				}

				this.us = ssn;
				this.userid_ = us.UserId;
				this.usertype_ = iutype;
			}
			//- login end -//

			this.quotesEx_ = new GARDETOR.UI.Financial.GlacialViewEx(userid_, cache_.isOnline, cache_, glaciallist_);
			// The controller is created only after the user type is final, because it receives
			// usertype_.
			this.controller_ = new ChartController(this, usertype_);
			this.controller_.OnPopupMenu += new ChartController.OnPopupMenuDelegate(controller__OnPopupMenu);
			// initMenu_ needs controller_ and us; initConnection_ then logs on and fills the
			// status bar.
			this.initFilterToolbar_();
			this.BringToFront();
			this.Refresh();
			this.loadEnvironment_();
			this.initMenu_(true);
			this.initConnection_(true);
			this.Refresh();
		}
		/// <summary>
		/// Keeps the designer size, because 0 means unchanged in Initialize2.
		/// </summary>
		public void Initialize(int UserId, int usertype)
		{
			this.Initialize2(UserId, usertype, 0, 0);
		}
		/// <summary>
		/// Enables or disables the toolbars and events first. When connecting, it builds each menu
		/// for the current user type, subscribes its click handler and registers it with the
		/// controller under its display name.
		/// </summary>
		private void initMenu_(bool isConnect)
		{
			this.initFilterEvents_(isConnect);
			if (isConnect)
			{
				//---------------
				periodmenu_ = new PeriodMenu(new GARDETOR.UI.Financial.Package().GetUserType(us), this.PeriodToolbarButton);
				periodmenu_.PeriodMenuClick += new PeriodMenu.PeriodMenuClickDelegate(periodmenu__PeriodMenuClick);
				controller_.Add("Period", periodmenu_);
				//---------------
				charttypemenu_ = new ChartTypeMenu(new GARDETOR.UI.Financial.Package().GetUserType(us), ChartTypeToolbarButton);
				charttypemenu_.ChartTypeMenuClick += new ChartTypeMenu.ChartTypeMenuClickDelegate(charttypemenu__ChartTypeMenuClick);
				controller_.Add("Chart type", charttypemenu_);
				//---------------
				indicatormenu_ = new IndicatorMenu(new GARDETOR.UI.Financial.Package().GetUserType(us), "Default", IndicatorToolbarButton);
				indicatormenu_.IndicatorMenuClick += new IndicatorMenu.IndicatorMenuClickDelegate(indicatormenu__IndicatorMenuClick);
				controller_.Add("Indicators", indicatormenu_);
				profilemenu_ = new ProfileMenu(new GARDETOR.UI.Financial.Package().GetUserType(us), "Default");
				profilemenu_.ProfileMenuClick += new ProfileMenu.ProfileMenuClickDelegate(profilemenu__ProfileMenuClick);
				controller_.Add("Profiles", profilemenu_);
			}
		}

		/// <summary>
		/// Does nothing without a chart or when the period is unchanged; otherwise it reloads the
		/// chart with the new period.
		/// </summary>
		private void periodmenu__PeriodMenuClick(GARDETOR.Data.Financial.DataPeriod dp)
		{
			IChartWin chart = controller_.Get(this.ParentId);
			if (chart == null) return;
			if (chart.ProfileInfo.Period == dp) return;
			chart.ProfileInfo.Period = dp;
			chart.Reload();
		}
		/// <summary>
		/// Works the same way as the period handler, but for the chart type.
		/// </summary>
		private void charttypemenu__ChartTypeMenuClick(GARDETOR.Data.Financial.ChartType ct)
		{
			IChartWin chart = controller_.Get(this.ParentId);
			if (chart == null) return;
			if (chart.ProfileInfo.ChartType == ct) return;
			chart.ProfileInfo.ChartType = ct;
			chart.Reload();
		}
		/// <summary>
		/// Finds the saved profile whose display text equals the menu text. The controller's pool
		/// is tried first; only when it has no match is a new chart built, and then the period and
		/// type menus are synced to the profile.
		/// </summary>
		private void profilemenu__ProfileMenuClick(string MenuText)
		{
			Profiler profiles = new Profiler();
			System.Collections.Generic.List<ListItem> list = profiles.Items;
			bool isFound = false;
			foreach (ListItem i in list)
			{
				if (i.Text == MenuText)
				{
					ProfileInfo info = profiles[i.Value];
					if (!this.chartFromPool_(info))
					{//not in pool, new UI:
						this.chartNew_(UICounterInfo, UIDataPeriod, info);
						this.UIDataPeriod = info.Period;
						this.UIChartType = info.ChartType;
					}
					isFound = true;
					break;
				}
			}
			if (!isFound) verbose_("Selected function not supported", MessageBoxIcon.Asterisk);
		}
		/// <summary>
		/// hasChart tells the menu whether the selection was applied; it is false only when no
		/// chart exists. The whole indicator list replaces the profile's list before the reload.
		/// </summary>
		private void indicatormenu__IndicatorMenuClick(string[] IndicatorList, GARDETOR.Data.Financial.IndicatorInfo selected, bool isCheck, out bool hasChart)
		{
			hasChart = true;
			IChartWin chart = controller_.Get(this.ParentId);
			if (chart == null)
			{
				verbose_("Can not select indicator on non-chart surface.", MessageBoxIcon.Asterisk);
				hasChart = false;
				return;
			}
			chart.ProfileInfo.IndicatorList = IndicatorList;//as user define array
			chart.Reload();
		}


		/// <summary>
		/// FHeight and FWidth pass straight through to the control size, so a host can size the
		/// control through them.
		/// </summary>
		public int FHeight
		{
			get { return this.Height; }
			set { this.Height = value; }
		}
		public int FWidth
		{
			get { return this.Width; }
			set { this.Width = value; }
		}
		
		/// <summary>
		/// The plugin manager is stopped before the designer components are disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{	
			if (disposing)
			{
				if (this.pmanager_ != null)
				{
					this.pmanager_.Stop();
					this.pmanager_ = null;
				}
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Drops any earlier channel, registers a client channel for the configured protocol,
		/// creates the cache for the current user id and type, and starts the plugin manager. An
		/// exception stops the sequence, so cache_ or pmanager_ can stay null.
		/// </summary>
		private void initEnvironment_()
		{
			ComObject info = new ComObject();
			try
			{
				if (channel_ != null) info.Unregister(channel_);
				info.RegisterClientChannel(config.general.DefaultProtocol);
				
				cache_ = GARDETOR.UI.Financial.CacheFactory.Create(this.userid_, usertype_);

				this.pmanager_ = new GARDETOR.Model.Financial.PluginManager(config.folder.PluginFolder, true);
				this.pmanager_.Start();
			}
			catch (Exception e)
			{
				this.verbose_("initEnvironment: " + e.Message, MessageBoxIcon.Stop);
			}
		}
		/// <summary>
		/// Chains the toolbars left to right. For example, with the chart panel at left 0, the draw
		/// bar at 0 with width 136 puts the zoom bar at 137, and the zoom bar's width of 80 puts
		/// the selection bar at 218. The chart toolbar moves up beside the counter panel: left 1
		/// plus width 615 gives Right 616, so it starts at 617.
		/// </summary>
		private void loadEnvironment_()
		{
			try
			{	
				this.TopPanel.SuspendLayout();
				this.ChartToolBar.Top = this.CounterPanel.Top;
				this.ChartToolBar.Left = this.CounterPanel.Right + 1;

				this.DrawToolBar.Left = this.ChartPanel.Left;
				this.ZoomToolBar.Left = this.DrawToolBar.Right + 1;
				this.SelectionToolBar.Left = this.ZoomToolBar.Right + 1;

				this.TopPanel.ResumeLayout();
				this.ChartPanel.BackColor = config.chart.isBlack ? System.Drawing.Color.Black : System.Drawing.Color.White;
			}
			catch (Exception e)
			{
				this.verbose_("[Load Environment Error] Message: " + e.Message, MessageBoxIcon.Stop);
			}
		}
		private void initKey_()
		{
			Encryption64 enc = new Encryption64();
			string s = enc.Encrypt("_connect_ok$_", "ENCRYPTION_KEY_PLACEHOLDER");
			GARDETOR.Proxy.Metabase.LocalConfig.Validate(s);
		}
		/// <summary>
		/// Only the toolbar captions and the config-driven visibility are set here; enabling is
		/// left to initFilterEvents_.
		/// </summary>
		private void initFilterToolbar_()
		{
			this.ChartToolBar.Text = "Standard";
			this.ZoomToolBar.Text = "Zoomer";
			this.DrawToolBar.Text = "Draw";
			this.DrawToolBar.Visible = config.chart.ToolBarDraw;
			this.ChartToolBar.Visible = config.chart.ToolBarChart;
			
		}
		/// <summary>
		/// With isConnect true it fills the filter list and subscribes the handlers; with false it
		/// clears the lists, unless offline data is allowed, and unsubscribes. Removing a freshly
		/// created delegate works because delegates compare equal by target and method.
		/// </summary>
		private void initFilterEvents_(bool isConnect)
		{
			this.ZoomToolBar.Enabled = isConnect || config.prop.isOfflineData;
			this.ChartToolButton.Enabled = isConnect || config.prop.isOfflineData;
			this.DrawToolBar.Enabled = isConnect || config.prop.isOfflineData;
			this.ChartPropToolButton.Enabled = isConnect || config.prop.isOfflineData;
			this.CrosshairToolButton.Enabled = isConnect || config.prop.isOfflineData;

			// Crosshair mode from the config is applied only when its button is enabled.
			if (this.CrosshairToolButton.Enabled && config.chart.isCrosshair)
			{
				this.CrosshairToolButton.Pushed = true;
				this.drawMode_ = WebReader.DrawStyle.dsCrosshair;
			}
			
			this.ChartInfoToolButton.Enabled = false;
			this.PreviewToolButton.Enabled = false;
			if (isConnect)
			{
				// Each filter string must hold "text;value", or ss[1] throws. The value is in turn
				// split on ',' into board and market; for example, "Main;M,1" gives the text
				// "Main" and the value "M,1".
				ArrayList al = cache_.GetFilters();
				this.FilterComboBox.Items.Clear();
				string[] ss;
				foreach (string s in al)
				{
					ss = s.Split(';');
					this.FilterComboBox.Items.Add(new ListItem(ss[0], ss[1]));//1st text, 2nd value
				}
				// The handler is subscribed before SelectedIndex is set to 0, so selecting the
				// first filter immediately fills the counter list. This needs at least one filter
				// entry.
				this.FilterComboBox.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectedIndexChanged);
				this.FilterComboBox.SelectedIndex = 0;
				this.ZoomToolBar.ButtonClick += new ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
				this.ChartToolBar.ButtonClick += new ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
				this.DrawToolBar.ButtonClick += new ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
				this.Stock_noTextBox.KeyPress += new KeyPressEventHandler(this.Stock_noTextBox_KeyPress);
			}
			else
			{
				this.FilterComboBox.SelectedIndex = 0;
				if (!config.prop.isOfflineData)
				{
					this.FilterComboBox.Items.Clear();
					this.CounterComboBox.Items.Clear();
				}
				this.Stock_noTextBox.Text = string.Empty;
				this.FilterComboBox.SelectedIndexChanged -= new EventHandler(this.ComboBox_SelectedIndexChanged);
				this.ZoomToolBar.ButtonClick -= new ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
				this.ChartToolBar.ButtonClick -= new ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
				this.DrawToolBar.ButtonClick -= new ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
				this.Stock_noTextBox.KeyPress -= new KeyPressEventHandler(this.Stock_noTextBox_KeyPress);
			}
		}
		/// <summary>
		/// Connecting treats free users as logged on with local 250-day limits; other users log on
		/// to the server with the cache time. On success the session records the logon time, the
		/// logout flag and the online state. Disconnecting logs off the cache and drops the
		/// channel.
		/// </summary>
		private void initConnection_(bool isConnect)
		{
			try
			{
				if (isConnect)
				{
					DateTime cc = cache_.DateTime;
					GARDETOR.Proxy.Financial.RfUserConfPxy rf = new GARDETOR.Proxy.Financial.RfUserConfPxy(config.general.ServerUrl);
					bool blclient = false;
					if (new GARDETOR.UI.Financial.Package().GetUserType(this.us) == GARDETOR.Data.Financial.UserType.uiFree)
					{
						this.usconf = new GARDETOR.Data.Financial.RfUserConfInfo();
						this.usconf.Max_day_allow = 250; ;
						this.usconf.Max_day_load = 250; ;
						blclient = true;
					}
					else blclient = rf.Logon(
						GARDETOR.Data.Financial.ConnectType.ctWeb,
						this.us.UserId, cc, ref this.usconf);

					if (blclient)
					{
						this.us.Logon = cc;
						this.us.IsLogout = this.usconf.Is_logout;
						this.us.IsOnline = true;
					}
					rf.Dispose();
				}
				else
				{
					cache_.Logoff(GARDETOR.Data.Financial.ConnectType.ctWeb);

					ComObject info = new ComObject();
					if (channel_ != null) info.Unregister(channel_);
				}
				this.initStatusBar_(isConnect);
			}
			catch (Exception e)
			{
				this.verbose_("Connection Interruption" + "\nState: " + e.Message, MessageBoxIcon.Asterisk);
			}
		}
		/// <summary>
		/// Builds the account and expiry text only when the local config is validated, then shows
		/// the last update time.
		/// </summary>
		private void initStatusBar_(bool isConnect)
		{
			if (isConnect)
			{
				if (GARDETOR.Proxy.Metabase.LocalConfig.isValidated)
				{
					GARDETOR.UI.Financial.Package pg = new GARDETOR.UI.Financial.Package();
					GARDETOR.Data.Financial.UserType utyp = pg.GetUserType(this.us);
					// ts stays at minus one day when no package matches, so the test for more than
					// one day left fails.
					TimeSpan ts = new TimeSpan(-1, 0, 0, 0);
					if (this.us.PackageList.Length > 0 && pg.isFound(utyp))
						ts = pg.Current.Serviceexpiry - cache_.DateTime;
					string s = string.Empty;
					if (utyp == GARDETOR.Data.Financial.UserType.uiConnect)
                        GARDETOR.Systems.StringEx.Append("(Trial - Expires on ",
                            pg.Current.Serviceexpiry.ToShortDateString(), ")");
                    else if (utyp == GARDETOR.Data.Financial.UserType.uiFree)
                        GARDETOR.Systems.StringEx.Append("(Free - Expires on ",
                            pg.Current.Serviceexpiry.AddDays(1.0).ToShortDateString(), ")");
                    // For example, an expiry 10 days after the cache date gives ts.Days of 10,
                    // which passes.
                    if (ts.Days > 1)
                        GARDETOR.Systems.StringEx.Append(" Days left: ", ts.Days.ToString());
					else s = string.Empty;
				}
                this.displayLastupdate_();
			}
			// Processes pending window messages and then blocks the UI thread for 500 ms.
			System.Windows.Forms.Application.DoEvents();
			System.Threading.Thread.Sleep(500);
		}
		/// <summary>
		/// Shows the cache's last update time with the "dd/M h:mm tt" pattern, for example 05/3
		/// 2:07 PM, only when the local config is validated.
		/// </summary>
		private void displayLastupdate_()
		{
			if (GARDETOR.Proxy.Metabase.LocalConfig.isValidated)
			{
				DateTime lu = cache_.Lastupdate;
                this.StatusLabel.Text = GARDETOR.Systems.StringEx.Append("Status: Connected (",
                    lu.ToString("dd/M h:mm tt"), ")");
			}
		}
		//---------------------------------------------------------

		private void ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// One handler serves the zoom, chart and draw toolbars and picks the action by
			// comparing the clicked button with each field.
			if (e.Button == this.ChartToolButton)
			{
				GARDETOR.Data.Financial.CounterInfo info = UICounterInfo;
				// UICounterInfo returns an empty Counter after it has already written the reason
				// to the status label.
				if (info.Counter == string.Empty) return;
				
				this.chartNew_(info, UIDataPeriod);
			}
			else if (e.Button == this.ChartPropToolButton)
			{
				this.PropertyMenuItem_Click(sender, null);
			}
			else if (e.Button == this.CrosshairToolButton)
			{
				IChartWin chart = controller_.Get(this.ParentId);
				// The button's pushed state takes the result, which is false when there is no
				// chart.
				this.CrosshairToolButton.Pushed = this.setDrawMode_(chart, WebReader.DrawStyle.dsCrosshair);
			}
			else if (e.Button == this.SettingsToolButton)
			{
				this.SettingsMenuItem_Click(sender, null);
			}
			else if (e.Button == this.CursorToolButton)
			{
				IChartWin chart = controller_.Get(this.ParentId);
				this.CursorToolButton.Pushed = this.setDrawMode_(chart, WebReader.DrawStyle.dsCursor);
			}
			else if (e.Button == this.LineToolButton)
			{
				this.TrendlineMenuItem_Click(sender, null);
			}
			else if (e.Button == this.UndoLineToolButton)
			{
				this.UndoLineMenuItem_Click(sender, null);
			}
			else if (e.Button == this.ClearLineToolButton)
			{
				this.ClearLineMenuItem_Click(sender, null);
			}
			else if (e.Button == this.ZoomInToolButton)
			{
				this.ZoomInMenuItem_Click(sender, null);
			}
			else if (e.Button == this.ZoomOutToolButton)
			{
				this.ZoomOutMenuItem_Click(sender, null);
			}
			else if (e.Button == this.CompressToolButton)
			{
				this.CompressViewMenuItem_Click(sender, null);
			}
		}
		/// <summary>
		/// The selected filter's value is "board,market". An empty value is rejected; otherwise the
		/// counter list is rebuilt with nothing preselected.
		/// </summary>
		private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			string s = ((ListItem)this.FilterComboBox.Items[this.FilterComboBox.SelectedIndex]).Value;
			if (s == string.Empty)
			{
				verbose_("Egalmeza type not supported", MessageBoxIcon.Asterisk);
				return;
			}

			string[] ss = s.Split(',');

			this.initCounterList_(GARDETOR.Data.Financial.EgalmezaId.ecBursa,
				ss[0], ss[1], this.us.UserId, "");
		}

		/// <summary>
		/// The chart panel's name is the controller key, so the control holds one chart slot.
		/// </summary>
		private string ParentId
		{
			get { return this.ChartPanel.Name; }
		}
		/// <summary>
		/// Enter in the stock box works the same as the chart button.
		/// </summary>
		private void Stock_noTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				GARDETOR.Data.Financial.CounterInfo info = UICounterInfo;
				if (info.Counter == string.Empty) return;
				
				this.chartNew_(info, UIDataPeriod);
			}
		}
		private void controller__OnPopupMenu(out string Id)
		{
			Id = ParentId;
		}
		private void controller__OnMenuClick(string MenuText)
		{
			Profiler profiles = new Profiler();
			System.Collections.Generic.List<ListItem> list = profiles.Items;
			bool isFound = false;
			foreach (ListItem i in list)
			{
				if (i.Text == MenuText)//profile's name = menu's text
				{
					ProfileInfo info = profiles[i.Value];
					if (!this.chartFromPool_(info))
					{//not in pool, new UI:
						this.chartNew_(UICounterInfo, UIDataPeriod, info);
						this.UIDataPeriod = info.Period;
						this.UIChartType = info.ChartType;
					}
					isFound = true;
					break;
				}
			}
			if (!isFound) verbose_("Selected function not supported", MessageBoxIcon.Asterisk);
		}
		//--------------------------------------------------
		private bool initCounterList_(GARDETOR.Data.Financial.EgalmezaId id, string Board_cat, string Market_cat, int UserId, string PreSelectedValue)
		{
			// Board "S" lists index counters up to the first "--" entry, then a separator line,
			// then scan counters from the settings, split on ';'. Other boards list tickers, with
			// "--" entries shown as separators. For a free user, j counts entries only after the
			// first separator: with A, B, "--x" and then C1 to C12, the loop adds C1 to C10 and
			// stops.
			bool result = true;
			this.CounterComboBox.Items.Clear();
			try
			{
				if (Board_cat == "S")
				{
					System.Collections.Generic.List<GARDETOR.Data.Financial.CounterStatInfo> inds = cache_.Indices;
					for (int i = 0; i < inds.Count; i++)
					{
						if (inds[i].Counter.IndexOf("--") >= 0) break;
						this.CounterComboBox.Items.Add(inds[i].Counter);
					}
					inds.Sort();
					this.CounterComboBox.Items.Add("---------");

                    //tambah scan counter
                    string scancounter = new GARDETOR.Proxy.Metabase.AScanSettings().GetData("default", "ScanData");
                    if (!string.IsNullOrEmpty(scancounter))
                    {
                        string[] lcs = scancounter.Split(';');
                        for (int i = 0; i < lcs.Length; i++)
                            this.CounterComboBox.Items.Add(lcs[i]);
                    }
				}
				else
				{
                    new GARDETOR.Data.Financial.EgalmezaInfo(id, Board_cat, Market_cat);
					System.Collections.Generic.List<GARDETOR.Data.Financial.CounterInfo> counters = cache_.Tickers;
					int j = -1;
					for (int i = 0; i < counters.Count; i++)
					{
						if (counters[i].Counter.IndexOf("--") >= 0)
						{
							this.CounterComboBox.Items.Add("---------");
							j = 0;
						}
						else
						{
							this.CounterComboBox.Items.Add(counters[i].Counter);
							j = (j < 0) ? j : j + 1;
							if (new GARDETOR.UI.Financial.Package().GetUserType(this.us) == 
								GARDETOR.Data.Financial.UserType.uiFree && j >= 10) break;
						}
					}
				}
				// An empty list with nothing preselected returns true and leaves no selection.
				if (string.IsNullOrEmpty(PreSelectedValue) && this.CounterComboBox.Items.Count == 0) return true;
				
				if (string.IsNullOrEmpty(PreSelectedValue))
					this.CounterComboBox.SelectedIndex = 0;
				else
				{
					// A preselected counter is added when it is missing and then selected, so the
					// combo shows what UICounterInfo resolved.
					this.FilterComboBox.SelectedText = PreSelectedValue;

					if (CounterComboBox.Items.IndexOf(PreSelectedValue) < 0)
						CounterComboBox.Items.Add(PreSelectedValue);
					
                    int idx = CounterComboBox.Items.IndexOf(PreSelectedValue);

                    this.CounterComboBox.SelectedIndex = idx;
				}
			}
			catch (Exception e)
			{
				verbose_("Counter List Interruption" + "\nState: " + e.Message, MessageBoxIcon.Stop);
				result = false;
			}
			return result;
		}
		private bool IsGenuineLogon
		{
			get
			{
				bool result = true;
				try
				{
					if (this.usertype_ == GARDETOR.Data.Financial.UserType.uiConnect) return true;
				}
				catch (Exception e)
				{
					verbose_("Fail Genuine Logon Validation" + "\nState: " + e.Message, MessageBoxIcon.Asterisk);
				}
				return result;
			}
		}
		/// <summary>
		/// Only the status label changes; the icon argument has no effect.
		/// </summary>
		private void verbose_(string Message, MessageBoxIcon icon)
		{
			this.StatusLabel.Text = Message;
		}
		/// <summary>
		/// A positive delay blocks the calling thread after the text is set.
		/// </summary>
		private void verbose_(string Message, int delay)
		{
			this.StatusLabel.Text = Message;
			if (delay > 0) Thread.Sleep(delay);
		}
		//---------------------------------------------------------
		private GARDETOR.Data.Financial.CounterInfo UICounterInfo
		{
			// Reading this property has side effects. Typed text wins: it is uppercased, trimmed,
			// cleared from the box and looked up in the cache; a match rebuilds the counter list
			// with that counter preselected. Without typed text, the part of the combo selection
			// before the first '.' is looked up, so "ABC.XY" gives "ABC". A separator entry
			// containing "--" is rejected. Either way, a failed lookup returns an info object with
			// an empty Counter.
			get
			{	
				GARDETOR.Data.Financial.CounterInfo format =
					new GARDETOR.Data.Financial.CounterInfo();
				if (GARDETOR.Proxy.Metabase.LocalConfig.isValidated)
					if (!this.IsGenuineLogon)
					{
						this.verbose_("Your account are currently used in other remote location.\n" + 
							"Please logout and login again (this will logout the remote user)", MessageBoxIcon.Asterisk);
						return format;
					}

				string s = this.Stock_noTextBox.Text.ToUpper().Trim();
				if (s != string.Empty)
				{
					this.Stock_noTextBox.Text = string.Empty;

					format = cache_.Get(s);
					if (string.IsNullOrEmpty(format.Counter))
					{
						this.verbose_("Invalid counter/stock no.", MessageBoxIcon.Asterisk);
						return format;
					}

					string v = ((ListItem)this.FilterComboBox.Items[this.FilterComboBox.SelectedIndex]).Value;
					string[] ss = v.Split(',');
					this.initCounterList_(GARDETOR.Data.Financial.EgalmezaId.ecBursa,
						ss[0], ss[1], this.us.UserId, format.Counter);
				}
				else
				{
					if (this.CounterComboBox.SelectedIndex >= 0)
					{
						s = this.CounterComboBox.SelectedItem.ToString();
						string[] ss = s.Split('.');
						s = ss[0];
						format = cache_.Get(s);
					}
					if (format.Counter.IndexOf("--") >= 0)
					{
						verbose_("Invalid counter/stock no.", MessageBoxIcon.Asterisk);
						return format;
					}
				}
				return format;
			}
		}
		private GARDETOR.Data.Financial.DataPeriod UIDataPeriod
		{
			get { return periodmenu_.Selected; }
			set { periodmenu_.Selected = value; }
		}
		private GARDETOR.Data.Financial.ChartType UIChartType
		{
			get { return charttypemenu_.Selected; }
			set { charttypemenu_.Selected = value; }
		}
		/// <summary>
		/// The compressed state lives only in the toolbar button.
		/// </summary>
		private bool UICompressed
		{
			get { return this.CompressToolButton.Pushed; }
			set { this.CompressToolButton.Pushed = value; }
		}

		private void PropertyMenuItem_Click(object sender, EventArgs e)
		{
			IChartWin chart = controller_.Get(this.ParentId);
			if (chart == null)
			{
				verbose_("No chart property to show.", MessageBoxIcon.Asterisk);
				return;
			}
			this.invokeChartProp_(chart.ProfileInfo);
		}
		/// <summary>
		/// Only an OK result reapplies the toolbar visibility from the config; the dialog is always
		/// disposed.
		/// </summary>
		private void SettingsMenuItem_Click(object sender, EventArgs e)
		{
			Settings settingsProp = new Settings();
			try
			{
                if (settingsProp.ShowDialog() == DialogResult.OK)
                {
                    this.DrawToolBar.Visible = config.chart.ToolBarDraw;
                    this.ChartToolBar.Visible = config.chart.ToolBarChart;
                }
			}
			finally
			{
				settingsProp.Dispose();
			}
		}
		/// <summary>
		/// Toggles between line drawing and no plotting, moves the toolbar state through
		/// setDrawMode_, and announces the new state in a notification.
		/// </summary>
		private void TrendlineMenuItem_Click(object sender, EventArgs e)
		{
			IChartWin chart = controller_.Get(this.ParentId);
			if (chart == null)
			{
				verbose_("Can not add trend line (no chart surface).", MessageBoxIcon.Asterisk);
				return;
			}
			chart.PlotMode = (chart.PlotMode == GARDETOR.Chart.PlotMode.pmLine) ? GARDETOR.Chart.PlotMode.pmNone : GARDETOR.Chart.PlotMode.pmLine;
			if (chart.PlotMode != GARDETOR.Chart.PlotMode.pmLine)
				this.CursorToolButton.Pushed = this.setDrawMode_(chart, WebReader.DrawStyle.dsCursor);
			else
				this.LineToolButton.Pushed = this.setDrawMode_(chart, WebReader.DrawStyle.dsLine);

			Notify notify = new Notify();
            notify.Execute(GARDETOR.Systems.StringEx.Append("Draw trend line ",
                        (chart.PlotMode == GARDETOR.Chart.PlotMode.pmLine ? "enabled" : "disabled")));
			notify.Dispose();
		}
		private void ClearLineMenuItem_Click(object sender, EventArgs e)
		{
			IChartWin chart = controller_.Get(this.ParentId);
			if (chart == null)
			{
				verbose_("No draw item(s) to clear (no chart surface).", MessageBoxIcon.Asterisk);
				return;
			}
			chart.DeleteAll();
		}
		private void UndoLineMenuItem_Click(object sender, EventArgs e)
		{
			IChartWin chart = controller_.Get(this.ParentId);
			if (chart == null)
			{
				verbose_("Can not undo lines (no chart surface).", MessageBoxIcon.Asterisk);
				return;
			}
			chart.UndoLastDraw();
		}
		private void ZoomInMenuItem_Click(object sender, EventArgs e)
		{
			IChartWin chart = controller_.Get(this.ParentId);
			if (chart == null)
			{
				verbose_("Can not zoom in non-chart surface.", MessageBoxIcon.Asterisk);
				return;
			}
			chart.ZoomIn();
		}
		private void ZoomOutMenuItem_Click(object sender, EventArgs e)
		{
			IChartWin chart = controller_.Get(this.ParentId); 
			if (chart == null)
			{
				verbose_("Can not zoom out non chart surface.", MessageBoxIcon.Asterisk);
				return;
			}
			chart.ZoomReset();
		}
		private void CompressViewMenuItem_Click(object sender, EventArgs e)
		{
			IChartWin chart = controller_.Get(this.ParentId);
			if (chart == null)
			{
				verbose_("Can not change compress view on non chart surface.", MessageBoxIcon.Asterisk);
				return;
			}
			// The button is flipped first, and the chart takes its new pushed value.
			CompressToolButton.Pushed = !CompressToolButton.Pushed;
			chart.isCompress = CompressToolButton.Pushed;
		}
		//---------------------------------------------------------
		private bool setDrawMode_(IChartWin chart, WebReader.DrawStyle dsMode)
		{
			// Returns false and changes nothing when there is no chart; otherwise it records the
			// mode and returns true, which callers use as a button's pushed state. The config
			// crosshair flag is cleared first and is set again only in crosshair mode, so the next
			// initFilterEvents_ restores the last choice.
			if (chart == null) 
			{
				this.verbose_("Can not change draw style (no chart surface).", MessageBoxIcon.Asterisk);
				return false;
			}

			drawMode_ = dsMode;

			this.config.chart.isCrosshair = false;
			if ((chart == null) || (dsMode == WebReader.DrawStyle.dsCursor))
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
				this.CursorToolButton.Pushed = true;
				chart.PlotMode = GARDETOR.Chart.PlotMode.pmNone;
				this.LineToolButton.Pushed = false;
			}
			else if (dsMode == WebReader.DrawStyle.dsLine)
			{
				this.CursorToolButton.Pushed = false;
				chart.PlotMode = GARDETOR.Chart.PlotMode.pmLine;
				this.LineToolButton.Pushed = true;
			}
			else if (dsMode == WebReader.DrawStyle.dsCrosshair)
			{
				this.CursorToolButton.Pushed = false;
				chart.PlotMode = GARDETOR.Chart.PlotMode.pmCrosshair;
				this.LineToolButton.Pushed = false;
				this.CrosshairToolButton.Pushed = true;
				this.config.chart.isCrosshair = true;
			}
			return true;
		}

		private bool chartCurrentPage_(GARDETOR.Data.Financial.CounterInfo format)
		{
			// Only a panel that holds exactly one ChartWin counts. That chart is switched to the
			// counter and reloaded, and the toolbar state is synced from it.
			bool isPageExist = false;
			if (this.ChartPanel.Controls.Count == 1)
				if (this.ChartPanel.Controls[0] is ChartWin)
				{
					IChartWin form = (IChartWin)this.ChartPanel.Controls[0];
					form.CounterInfo = format;
					form.Reload();
					this.UIDataPeriod = form.ProfileInfo.Period;
					this.UIChartType = form.ProfileInfo.ChartType;
					this.UICompressed = form.isCompress;
					isPageExist = true;
				}
			return isPageExist;
		}
		private bool chartFromPool_(ProfileInfo info)
		{
			// Layout stays suspended while the controller looks for a pooled chart for the
			// profile. Reading UICounterInfo here can clear the stock box and rebuild the counter
			// list.
			bool result = false;
			this.ChartPanel.SuspendLayout();
			try
			{
				result = this.controller_.ChartFromPool(this.cache_, this.ParentId, info, this.UICounterInfo,
					this.UICompressed);
			}
			finally
			{
				this.ChartPanel.ResumeLayout();
			}
			return result;
		}
		private void chartNew_(GARDETOR.Data.Financial.CounterInfo counterInfo, GARDETOR.Data.Financial.DataPeriod period)
		{
			// Without a chart, it builds one from the default profile named in the config. With a
			// chart, the counter is read again from UICounterInfo, which after an earlier read
			// returns the counter preselected in the combo, and the chart is reloaded with the
			// menus' current period and type. The wait cursor is always reset.
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				IChartWin existchart = controller_.Get(this.ParentId);
				if (existchart == null)
				{
					Profiler p = new Profiler();
					ProfileInfo xInfo = p.GetDefault(config.chart.DefaProfile);
					this.chartNew_(counterInfo, period, xInfo);
				}
				else
				{
					GARDETOR.Data.Financial.CounterInfo format = UICounterInfo;
					if (!string.IsNullOrEmpty(format.Counter))
					{
						existchart.CounterInfo = format; 
						existchart.ProfileInfo.Period = UIDataPeriod;
						existchart.ProfileInfo.ChartType = UIChartType;
						
						existchart.Reload();
					}
				}
			}
			catch (Exception e)
			{
                verbose_("Unexpected interruption0: " + e.Message.ToString(), MessageBoxIcon.Asterisk);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Arrow;
			}
		}
		private void chartNew_(GARDETOR.Data.Financial.CounterInfo counterInfo, GARDETOR.Data.Financial.DataPeriod period, ProfileInfo info)
		{
			// The UI permission assert covers the whole method and is reverted in finally, which
			// also runs after the early return for an empty counter.
			System.Security.PermissionSet perms = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.None);
			perms.AddPermission(new System.Security.Permissions.UIPermission(System.Security.Permissions.PermissionState.Unrestricted));
			perms.Assert();

			this.ChartPanel.Invalidate();
			this.ChartPanel.SuspendLayout();
			try
			{
				if (string.IsNullOrEmpty(counterInfo.Counter)) return;
				// The chart is created, loaded and registered with the controller before it is
				// placed in the panel.
				ChartWin chart = new ChartWin(this.ChartPanel, this.us, info, this.cache_, this.pmanager_);
				chart.ChartDoubleClick += new ChartDoubleClickDelegate(chart_ChartDoubleClick);
				chart.OnChartLoaded += new OnChartLoadedDelegate(chart_OnChartLoaded);
				//-----------------------------
				chart.Chart(counterInfo);
				controller_.Set(ParentId, chart);

				//-----------------------------
				bool isPageExist = this.chartCurrentPage_(counterInfo);
				// An empty panel simply receives the new chart; otherwise the hosted controls are
				// replaced so the panel shows the chart registered with the controller.
				if (!isPageExist && (this.ChartPanel.Controls.Count == 0))
					this.ChartPanel.Controls.Add(chart);
				else
				{
					this.ChartPanel.Controls.Clear();
					this.ChartPanel.Controls.Add(chart);
				}
				
				// The toolbar and menus are synced to the new chart, and then the remembered draw
				// mode is applied to it.
				this.UIDataPeriod = chart.ProfileInfo.Period;
				this.UIChartType = chart.ProfileInfo.ChartType;
				this.UICompressed = chart.isCompress;

				this.setDrawMode_(chart, this.drawMode_);
				this.displayLastupdate_();
			}
			catch (Exception e)
			{
				verbose_("Unexpected Interruption, state: " + e.Message.ToString(), MessageBoxIcon.Asterisk);
			}
			finally
			{
				this.ChartPanel.ResumeLayout();
				// Pending messages are processed and focus goes back to the stock box, ready for
				// the next entry.
				System.Windows.Forms.Application.DoEvents();
				this.Stock_noTextBox.Focus();
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}
		/// <summary>
		/// Double-clicking a chart opens its property dialog.
		/// </summary>
		private void chart_ChartDoubleClick(ProfileInfo info)
		{
			this.invokeChartProp_(info);
		}
		/// <summary>
		/// Runs after a chart finishes loading. It reapplies the draw mode and syncs the menus and
		/// compress button, under the same UI permission assert as chartNew_. The ref arguments are
		/// left unchanged.
		/// </summary>
		private void chart_OnChartLoaded(IChartWin chart, 
			string Ticker, ProfileInfo profile, ref bool isSupportedExch, ref bool isFundInfo, ref GARDETOR.Data.Financial.CounterFundInfo cfundinfo)
		{
			System.Security.PermissionSet perms = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.None);
			perms.AddPermission(new System.Security.Permissions.UIPermission(System.Security.Permissions.PermissionState.Unrestricted));
			perms.Assert();

			this.setDrawMode_(chart, this.drawMode_);
			this.UIDataPeriod = profile.Period; 
			this.UIChartType = profile.ChartType;
			this.UICompressed = chart.isCompress;
			this.Stock_noTextBox.Focus();
			System.Security.CodeAccessPermission.RevertAssert();
		}
		/// <summary>
		/// Removing the handler before adding it again keeps exactly one subscription whether the
		/// dialog is new or reused, because removing a handler that is not subscribed does nothing.
		/// </summary>
		private void invokeChartProp_(ProfileInfo info)
		{
			if (this.chartProp == null || this.chartProp.IsDisposed)
			{
				this.chartProp = new ProfileDialog();
				this.chartProp.ChartPropertiesChanged += new ProfileDialog.ChartPropertiesChangedDelegate(chartProp_ChartPropertiesChanged);
			}
			this.chartProp.ChartPropertiesChanged -= new ProfileDialog.ChartPropertiesChangedDelegate(chartProp_ChartPropertiesChanged);
			this.chartProp.ChartPropertiesChanged += new ProfileDialog.ChartPropertiesChangedDelegate(chartProp_ChartPropertiesChanged);
			GARDETOR.Data.Financial.UserType utyp = new GARDETOR.UI.Financial.Package().GetUserType(this.us);
			this.chartProp.Execute(this.pmanager_, utyp, ref info, config.prop.FreeProfileSize);
			this.chartProp.BringToFront();
		}
		/// <summary>
		/// Assumes a chart is registered. The same description means the profile is replaced and
		/// reloaded; a different one builds a new chart with that profile. Colours, grid and draw
		/// mode are then applied again.
		/// </summary>
		private void chartProp_ChartPropertiesChanged(ProfileInfo info)
		{
			IChartWin ccrt = controller_.Get(this.ParentId);
			if (ccrt.ProfileInfo.Description == info.Description)
			{//just Reload:
				ccrt.ProfileInfo = info;
				ccrt.Reload();
			}
			else
			{//new UI egalmeza type:
				GARDETOR.Data.Financial.CounterInfo format = UICounterInfo;
				if (!string.IsNullOrEmpty(format.Counter))
				{
					this.chartNew_(format, this.UIDataPeriod, info);
				}
			}
			ccrt.BackColor = System.Drawing.Color.FromArgb(config.chart.ColorBg);
			ccrt.isGrid = config.chart.isGrid;
			this.ChartPanel.BackColor = config.chart.isBlack ? System.Drawing.Color.Black : System.Drawing.Color.White;
			this.setDrawMode_(ccrt, this.drawMode_);
			// The handler is removed after each change and subscribed again each time
			// invokeChartProp_ opens the dialog.
			this.chartProp.ChartPropertiesChanged -= new ProfileDialog.ChartPropertiesChangedDelegate(chartProp_ChartPropertiesChanged);
		}
		/// <summary>
		/// Asserts full security permission only for starting the configured company URL, then
		/// reverts it.
		/// </summary>
		private void CompanyLabel_Click(object sender, EventArgs e)
		{
			new System.Security.Permissions.SecurityPermission(System.Security.Permissions.PermissionState.Unrestricted).Assert();
			System.Diagnostics.Process.Start(GARDETOR.Proxy.Metabase.LocalConfig.CompanyUrl);
			System.Security.CodeAccessPermission.RevertAssert();
		}
		#endregion

		#region IWebReader Members

		/// <summary>
		/// The explicit interface member lets COM clients read and set the control's parent.
		/// </summary>
		System.Windows.Forms.Control IWebReader.Parent
		{
            get { return this.Parent; }
            set { this.Parent = value; }
		}
		#endregion
	}
}
