/*
 * A modal settings dialog that loads a LocalConfig into tabbed controls, lets the user edit them,
 * and writes the edited values back into that config object when OK passes every check. The
 * constructor fills each control from config. It calls some option handlers once by hand before
 * subscribing them, so the initial enable states and page entries are set without events firing.
 * ListBoxView holds ListItem entries naming pages: the History, Scan result and Portfolio handlers
 * add or remove entries through editViewItem_, and three mouse handlers let the user drag an entry
 * to a new position. Execute shows the dialog for a caller's SettingsInfo and reports whether OK
 * was chosen. The colour buttons open a ColorPalette inside ChartGroupBox and take its ForeColor
 * when the mouse is released.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;

namespace GARDETOR.UI.Component
{
	public class Settings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button DefaultButton;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage ChartTabPage;
		private System.Windows.Forms.GroupBox ChartGroupBox;
		private System.Windows.Forms.ComboBox ProfileComboBox;
		private System.Windows.Forms.CheckBox NotesIsSupportCheckBox;
		private System.Windows.Forms.CheckBox isGridCheckBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox QuoteHistPriceTextBox;
		private System.Windows.Forms.TextBox TextBoxWeekHiLoUser;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox HideChartInfoCheckBox;
		private System.Windows.Forms.TabPage OthersTabPage;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.NumericUpDown PriceHeightUpDown;
		private System.Windows.Forms.NumericUpDown IndicatorHeightUpDown;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button SMAColorButton;
		private System.Windows.Forms.Button EMAColorButton;
		private System.Windows.Forms.Label EMAColorLabel;
		private System.Windows.Forms.Label SMAColorLabel;
		private System.Windows.Forms.TabPage AccountTabPage;
		private System.Windows.Forms.TextBox PasswordTextBox;
		private System.Windows.Forms.TextBox EmailTextBox;
		private System.Windows.Forms.Label PasswordLabel;
		private System.Windows.Forms.Label EmailLabel;
		private System.Windows.Forms.CheckBox LoginDownloadCheckBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox Password2TextBox;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox TickerGroupBox;
		private System.Windows.Forms.NumericUpDown ChartPagesUpDown;
		private System.Windows.Forms.CheckBox isMultiCheckBox;
		private System.Windows.Forms.TabPage ViewTabPage;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ListBox ListBoxView;
		private System.Windows.Forms.TabPage TabPagePortfolio;
		private System.Windows.Forms.NumericUpDown UpDownHistoryViewCount;
		private System.Windows.Forms.CheckBox CheckBoxIsHistoryVw;
		private System.Windows.Forms.Button ButtonClearHistory;
		private System.Windows.Forms.CheckBox CheckBoxShowTradeDone;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.CheckBox CheckBoxIsPortfolio;
		private System.Windows.Forms.CheckBox CheckBoxIsClearHistoryVw;
		private System.Windows.Forms.CheckBox CheckBoxIsStockScan;
		private System.Windows.Forms.Button ButtonChartBgColor;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox TextBoxPriceChgPercHilite;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.CheckBox CheckBoxFundIsSearch;
		private System.Windows.Forms.NumericUpDown UpDownDaysInMonth;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.CheckBox CheckBoxHiLightNoUpdate;
		private System.Windows.Forms.CheckBox CheckBoxHiLightNew;
		private System.Windows.Forms.GroupBox ToolbarGroupBox;
		private System.Windows.Forms.CheckBox ChartPropCheckBox;
		private System.Windows.Forms.CheckBox TrendlineCheckBox;
		private System.Windows.Forms.GroupBox DrawGroupBox;
		private System.Windows.Forms.RadioButton MouseOverLabelRadioButton;
		private System.Windows.Forms.RadioButton FixLabelRadioButton;
		private System.Windows.Forms.GroupBox GroupBoxDashboard;
		private System.Windows.Forms.NumericUpDown NumericDasbLimit;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.CheckBox CheckBoxTickerSideView;

		/// <summary>
		/// The one LocalConfig instance this form reads in the constructor and writes in
		/// OKButton_Click and ButtonClearHistory_Click. Edits to settings are applied to this
		/// instance.
		/// </summary>
		LocalConfig config = new LocalConfig();

		#region Constructors and Destructors

		/// <summary>
		/// InitializeComponent must run first, because every later step reads or writes controls
		/// that it creates.
		/// </summary>
		public Settings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Checked is set here, but CheckStateChanged is subscribed only near the end. That is
			// why the next line sets ListBoxView.Enabled directly.
			CheckBoxTickerSideView.Checked = config.general.isTickerSideView;
			// Page reordering is possible only while the ticker tree view option is on.
			ListBoxView.Enabled = config.general.isTickerSideView;
			// Egalmeza and Favorites are always listed. History, Scan result and Portfolio are
			// appended in that order only when their option is on.
			editViewItem_("Egalmeza", "tabpageegalmeza", true);
			editViewItem_("Favorites", "tabpagefav", true);
			CheckBoxIsHistoryVw.Checked = config.general.isHistoryVw;
			// NumericUpDown throws ArgumentOutOfRangeException when Value is outside
			// Minimum..Maximum, so a stored size must lie in 5..50. It need not be on the step of
			// 2; 16 is accepted.
			UpDownHistoryViewCount.Value = config.general.HistoryVwSize;
			CheckBoxIsClearHistoryVw.Checked = config.general.isClearHistoryVwOnExit;
			// The handler is called once with the loaded value before it is subscribed. This sets
			// the enable states and adds the History page without the event firing.
			Settings_CheckBoxIsHistoryVw_CheckedChanged(CheckBoxIsHistoryVw, null);
			CheckBoxIsHistoryVw.CheckedChanged += new EventHandler(Settings_CheckBoxIsHistoryVw_CheckedChanged);
			ButtonClearHistory.Click += new EventHandler(ButtonClearHistory_Click);
			CheckBoxIsStockScan.Checked = config.general.isStockScan;
			// This runs after the History handler call, so Scan result is appended after History.
			// With both options on, the list reads Egalmeza, Favorites, History, Scan result.
			Settings_CheckBoxIsStockScan_CheckedChanged(CheckBoxIsStockScan, null);
			CheckBoxIsStockScan.CheckedChanged += new EventHandler(Settings_CheckBoxIsStockScan_CheckedChanged);
			TextBoxPriceChgPercHilite.Text = config.general.PriceChgPercHilite.ToString();
			// The stored value must lie within this control's range of 20..31, or the assignment
			// throws.
			UpDownDaysInMonth.Value = config.general.DaysInMonth;
			isGridCheckBox.Checked = config.chart.isGrid;
			isMultiCheckBox.Checked = config.chart.isMulti;
			// The stored page count must lie within 2..10, the range of ChartPagesUpDown.
			ChartPagesUpDown.Value = config.chart.Pages;
			HideChartInfoCheckBox.Checked = config.chart.ChartInfoHide;
			TrendlineCheckBox.Checked = config.chart.ToolBarDraw;
			ChartPropCheckBox.Checked = config.chart.ToolBarChart;
			// TextBoxWeekHiLoUser and QuoteHistPriceTextBox have a MaxLength of 3. This limit
			// applies only to typing, so a longer stored number still shows in full here.
			TextBoxWeekHiLoUser.Text = config.chart.WeekHiLoUser.ToString();
			QuoteHistPriceTextBox.Text = config.chart.QuoteHistPrice.ToString();
			NotesIsSupportCheckBox.Checked = config.chart.NotesIsSupport;
			CheckBoxIsPortfolio.Checked = config.general.isPortfolio;
			// Called by hand after History and Scan, so the Portfolio page is appended after them.
			// It also sets CheckBoxShowTradeDone.Enabled to match the loaded option.
			CheckBoxIsPortfolio_Click(CheckBoxIsPortfolio, null);
			// Click fires only on user clicks, so setting Checked in code does not re-run this
			// handler.
			CheckBoxIsPortfolio.Click += new EventHandler(CheckBoxIsPortfolio_Click);
			CheckBoxShowTradeDone.Checked = config.portfolio.ListTradeDone;
			EmailTextBox.Text = config.general.UserEmail;
			PasswordTextBox.Text = config.general.UserPassword;
			Password2TextBox.Text = config.general.UserPassword;
			LoginDownloadCheckBox.Checked = config.general.AuthSync;
			CheckBoxHiLightNew.Checked = config.general.TickerVwHiliNew;
			CheckBoxHiLightNoUpdate.Checked = config.general.TickerVwHiliNoUpdate;
			CheckBoxFundIsSearch.Checked = config.general.FundIsSearch;
			// The stored limit must lie within 0..9999, the range of NumericDasbLimit.
			NumericDasbLimit.Value = config.dashb.ListLimit;
			FixLabelRadioButton.Checked = config.chart.DrawFixedLabel;
			// Heights are bounded by their controls: price 300..400 and indicator 70..110. A
			// stored value outside these ranges throws here.
			PriceHeightUpDown.Value = config.chart.PrcHeight;
			IndicatorHeightUpDown.Value = config.chart.IndHeight;
			// Color.FromArgb(int) reads alpha from the top byte of the stored int, the same layout
			// that ToArgb writes in OKButton_Click.
			ButtonChartBgColor.BackColor = Color.FromArgb(config.chart.ColorBg);
			ButtonChartBgColor.Click += new EventHandler(Settings_ButtonChartBgColor_Click);
			SMAColorButton.BackColor = Color.FromArgb(config.chart.ColorSMA);
			SMAColorButton.Click += new EventHandler(SMAColorButton_Click);
			EMAColorButton.BackColor = Color.FromArgb(config.chart.ColorEMA);
			EMAColorButton.Click += new EventHandler(EMAColorButton_Click);
			// Mouse-over labels are the opposite of fixed labels, so only DrawFixedLabel is
			// stored.
			MouseOverLabelRadioButton.Checked = !FixLabelRadioButton.Checked;
			CheckBoxTickerSideView.CheckStateChanged += new System.EventHandler(this.Settings_CheckBoxEnableTreeView_CheckStateChanged);
			ListBoxView.MouseDown += new MouseEventHandler(ListBoxView_MouseDown);
			ListBoxView.MouseUp += new MouseEventHandler(ListBoxView_MouseUp);
			ListBoxView.MouseMove += new MouseEventHandler(ListBoxView_MouseMove);
			// The profile list and its preselection come from Profiler.Assign, given the stored
			// default profile. OKButton_Click reads index 0 of this box as meaning no default
			// profile.
			new Profiler().Assign(ProfileComboBox, config.chart.DefaProfile);
		}

		#endregion Constructors and Destructors


		#region Properties

		/// <summary>
		/// Execute replaces this with the caller's SettingsInfo. Until then it is a fresh instance,
		/// so ButtonClearHistory_Click always has an object whose isClearHistory flag it can set.
		/// </summary>
		SettingsInfo info_ = new SettingsInfo();

		#endregion Properties


		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// components is created in InitializeComponent. It holds the ErrorProvider, which
				// is disposed through it.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Form.Dispose also disposes the form's child controls, which include the tab pages
			// and the controls on them.
			base.Dispose(disposing);
		}

		#endregion Dispose


		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
			this.OKButton = new System.Windows.Forms.Button();
			this.DefaultButton = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ViewTabPage = new System.Windows.Forms.TabPage();
			this.CheckBoxTickerSideView = new System.Windows.Forms.CheckBox();
			this.UpDownDaysInMonth = new System.Windows.Forms.NumericUpDown();
			this.label14 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.TextBoxPriceChgPercHilite = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.CheckBoxIsStockScan = new System.Windows.Forms.CheckBox();
			this.CheckBoxIsClearHistoryVw = new System.Windows.Forms.CheckBox();
			this.ButtonClearHistory = new System.Windows.Forms.Button();
			this.UpDownHistoryViewCount = new System.Windows.Forms.NumericUpDown();
			this.CheckBoxIsHistoryVw = new System.Windows.Forms.CheckBox();
			this.ListBoxView = new System.Windows.Forms.ListBox();
			this.label13 = new System.Windows.Forms.Label();
			this.ChartTabPage = new System.Windows.Forms.TabPage();
			this.ChartGroupBox = new System.Windows.Forms.GroupBox();
			this.label16 = new System.Windows.Forms.Label();
			this.ButtonChartBgColor = new System.Windows.Forms.Button();
			this.ChartPagesUpDown = new System.Windows.Forms.NumericUpDown();
			this.EMAColorButton = new System.Windows.Forms.Button();
			this.SMAColorButton = new System.Windows.Forms.Button();
			this.IndicatorHeightUpDown = new System.Windows.Forms.NumericUpDown();
			this.PriceHeightUpDown = new System.Windows.Forms.NumericUpDown();
			this.ProfileComboBox = new System.Windows.Forms.ComboBox();
			this.isMultiCheckBox = new System.Windows.Forms.CheckBox();
			this.NotesIsSupportCheckBox = new System.Windows.Forms.CheckBox();
			this.isGridCheckBox = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.QuoteHistPriceTextBox = new System.Windows.Forms.TextBox();
			this.TextBoxWeekHiLoUser = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.EMAColorLabel = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.SMAColorLabel = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.HideChartInfoCheckBox = new System.Windows.Forms.CheckBox();
			this.TabPagePortfolio = new System.Windows.Forms.TabPage();
			this.CheckBoxIsPortfolio = new System.Windows.Forms.CheckBox();
			this.label15 = new System.Windows.Forms.Label();
			this.CheckBoxShowTradeDone = new System.Windows.Forms.CheckBox();
			this.OthersTabPage = new System.Windows.Forms.TabPage();
			this.ToolbarGroupBox = new System.Windows.Forms.GroupBox();
			this.ChartPropCheckBox = new System.Windows.Forms.CheckBox();
			this.TrendlineCheckBox = new System.Windows.Forms.CheckBox();
			this.DrawGroupBox = new System.Windows.Forms.GroupBox();
			this.MouseOverLabelRadioButton = new System.Windows.Forms.RadioButton();
			this.FixLabelRadioButton = new System.Windows.Forms.RadioButton();
			this.GroupBoxDashboard = new System.Windows.Forms.GroupBox();
			this.NumericDasbLimit = new System.Windows.Forms.NumericUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.TickerGroupBox = new System.Windows.Forms.GroupBox();
			this.CheckBoxHiLightNoUpdate = new System.Windows.Forms.CheckBox();
			this.CheckBoxHiLightNew = new System.Windows.Forms.CheckBox();
			this.CheckBoxFundIsSearch = new System.Windows.Forms.CheckBox();
			this.AccountTabPage = new System.Windows.Forms.TabPage();
			this.LoginDownloadCheckBox = new System.Windows.Forms.CheckBox();
			this.Password2TextBox = new System.Windows.Forms.TextBox();
			this.PasswordTextBox = new System.Windows.Forms.TextBox();
			this.EmailTextBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.PasswordLabel = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.EmailLabel = new System.Windows.Forms.Label();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.tabControl1.SuspendLayout();
			this.ViewTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.UpDownDaysInMonth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.UpDownHistoryViewCount)).BeginInit();
			this.ChartTabPage.SuspendLayout();
			this.ChartGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ChartPagesUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.IndicatorHeightUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PriceHeightUpDown)).BeginInit();
			this.TabPagePortfolio.SuspendLayout();
			this.OthersTabPage.SuspendLayout();
			this.ToolbarGroupBox.SuspendLayout();
			this.DrawGroupBox.SuspendLayout();
			this.GroupBoxDashboard.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericDasbLimit)).BeginInit();
			this.TickerGroupBox.SuspendLayout();
			this.AccountTabPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OKButton.Location = new System.Drawing.Point(378, 386);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(75, 23);
			this.OKButton.TabIndex = 62;
			this.OKButton.Text = "&OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// DefaultButton
			// 
			this.DefaultButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.DefaultButton.Location = new System.Drawing.Point(15, 386);
			this.DefaultButton.Name = "DefaultButton";
			this.DefaultButton.Size = new System.Drawing.Size(75, 23);
			this.DefaultButton.TabIndex = 61;
			this.DefaultButton.Text = "&Default";
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.ViewTabPage);
			this.tabControl1.Controls.Add(this.ChartTabPage);
			this.tabControl1.Controls.Add(this.TabPagePortfolio);
			this.tabControl1.Controls.Add(this.OthersTabPage);
			this.tabControl1.Controls.Add(this.AccountTabPage);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tabControl1.HotTrack = true;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.ShowToolTips = true;
			this.tabControl1.Size = new System.Drawing.Size(487, 370);
			this.tabControl1.TabIndex = 8;
			// 
			// ViewTabPage
			// 
			this.ViewTabPage.Controls.Add(this.CheckBoxTickerSideView);
			this.ViewTabPage.Controls.Add(this.UpDownDaysInMonth);
			this.ViewTabPage.Controls.Add(this.label14);
			this.ViewTabPage.Controls.Add(this.label12);
			this.ViewTabPage.Controls.Add(this.label17);
			this.ViewTabPage.Controls.Add(this.TextBoxPriceChgPercHilite);
			this.ViewTabPage.Controls.Add(this.label18);
			this.ViewTabPage.Controls.Add(this.CheckBoxIsStockScan);
			this.ViewTabPage.Controls.Add(this.CheckBoxIsClearHistoryVw);
			this.ViewTabPage.Controls.Add(this.ButtonClearHistory);
			this.ViewTabPage.Controls.Add(this.UpDownHistoryViewCount);
			this.ViewTabPage.Controls.Add(this.CheckBoxIsHistoryVw);
			this.ViewTabPage.Controls.Add(this.ListBoxView);
			this.ViewTabPage.Controls.Add(this.label13);
			this.ViewTabPage.Location = new System.Drawing.Point(4, 22);
			this.ViewTabPage.Name = "ViewTabPage";
			this.ViewTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.ViewTabPage.Size = new System.Drawing.Size(479, 344);
			this.ViewTabPage.TabIndex = 4;
			this.ViewTabPage.Text = "View";
			this.ViewTabPage.UseVisualStyleBackColor = true;
			// 
			// CheckBoxTickerSideView
			// 
			this.CheckBoxTickerSideView.AutoSize = true;
			this.CheckBoxTickerSideView.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxTickerSideView.Location = new System.Drawing.Point(12, 18);
			this.CheckBoxTickerSideView.Name = "CheckBoxTickerSideView";
			this.CheckBoxTickerSideView.Size = new System.Drawing.Size(155, 18);
			this.CheckBoxTickerSideView.TabIndex = 21;
			this.CheckBoxTickerSideView.Text = "Enable ticker tree view list";
			// 
			// UpDownDaysInMonth
			// 
			this.UpDownDaysInMonth.Location = new System.Drawing.Point(40, 303);
			this.UpDownDaysInMonth.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
			this.UpDownDaysInMonth.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.UpDownDaysInMonth.Name = "UpDownDaysInMonth";
			this.UpDownDaysInMonth.Size = new System.Drawing.Size(45, 20);
			this.UpDownDaysInMonth.TabIndex = 29;
			this.UpDownDaysInMonth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.UpDownDaysInMonth.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(92, 305);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(136, 13);
			this.label14.TabIndex = 72;
			this.label14.Text = "days as 1 month equivalent";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(9, 303);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(26, 13);
			this.label12.TabIndex = 71;
			this.label12.Text = "Set ";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(155, 274);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(177, 13);
			this.label17.TabIndex = 70;
			this.label17.Text = "% above / below price change level";
			// 
			// TextBoxPriceChgPercHilite
			// 
			this.TextBoxPriceChgPercHilite.Location = new System.Drawing.Point(114, 274);
			this.TextBoxPriceChgPercHilite.MaxLength = 3;
			this.TextBoxPriceChgPercHilite.Name = "TextBoxPriceChgPercHilite";
			this.TextBoxPriceChgPercHilite.Size = new System.Drawing.Size(31, 20);
			this.TextBoxPriceChgPercHilite.TabIndex = 28;
			this.TextBoxPriceChgPercHilite.Text = "0";
			this.TextBoxPriceChgPercHilite.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(9, 274);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(99, 13);
			this.label18.TabIndex = 69;
			this.label18.Text = "Highlight price view";
			// 
			// CheckBoxIsStockScan
			// 
			this.CheckBoxIsStockScan.AutoSize = true;
			this.CheckBoxIsStockScan.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxIsStockScan.Location = new System.Drawing.Point(10, 245);
			this.CheckBoxIsStockScan.Name = "CheckBoxIsStockScan";
			this.CheckBoxIsStockScan.Size = new System.Drawing.Size(195, 18);
			this.CheckBoxIsStockScan.TabIndex = 27;
			this.CheckBoxIsStockScan.Text = "Enable stock scanning (screening)";
			// 
			// CheckBoxIsClearHistoryVw
			// 
			this.CheckBoxIsClearHistoryVw.AutoSize = true;
			this.CheckBoxIsClearHistoryVw.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxIsClearHistoryVw.Location = new System.Drawing.Point(28, 213);
			this.CheckBoxIsClearHistoryVw.Name = "CheckBoxIsClearHistoryVw";
			this.CheckBoxIsClearHistoryVw.Size = new System.Drawing.Size(205, 18);
			this.CheckBoxIsClearHistoryVw.TabIndex = 25;
			this.CheckBoxIsClearHistoryVw.Text = "Clear history when application closes";
			// 
			// ButtonClearHistory
			// 
			this.ButtonClearHistory.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonClearHistory.Location = new System.Drawing.Point(285, 213);
			this.ButtonClearHistory.Name = "ButtonClearHistory";
			this.ButtonClearHistory.Size = new System.Drawing.Size(75, 23);
			this.ButtonClearHistory.TabIndex = 26;
			this.ButtonClearHistory.Text = "Clear history";
			this.ButtonClearHistory.UseVisualStyleBackColor = true;
			// 
			// UpDownHistoryViewCount
			// 
			this.UpDownHistoryViewCount.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.UpDownHistoryViewCount.Location = new System.Drawing.Point(285, 189);
			this.UpDownHistoryViewCount.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.UpDownHistoryViewCount.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.UpDownHistoryViewCount.Name = "UpDownHistoryViewCount";
			this.UpDownHistoryViewCount.Size = new System.Drawing.Size(45, 20);
			this.UpDownHistoryViewCount.TabIndex = 24;
			this.UpDownHistoryViewCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.UpDownHistoryViewCount.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
			// 
			// CheckBoxIsHistoryVw
			// 
			this.CheckBoxIsHistoryVw.AutoSize = true;
			this.CheckBoxIsHistoryVw.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxIsHistoryVw.Location = new System.Drawing.Point(10, 189);
			this.CheckBoxIsHistoryVw.Name = "CheckBoxIsHistoryVw";
			this.CheckBoxIsHistoryVw.Size = new System.Drawing.Size(262, 18);
			this.CheckBoxIsHistoryVw.TabIndex = 23;
			this.CheckBoxIsHistoryVw.Text = "Enable history tracking       No. of tickers to track";
			// 
			// ListBoxView
			// 
			this.ListBoxView.FormattingEnabled = true;
			this.ListBoxView.Location = new System.Drawing.Point(28, 55);
			this.ListBoxView.Name = "ListBoxView";
			this.ListBoxView.Size = new System.Drawing.Size(150, 121);
			this.ListBoxView.TabIndex = 22;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(25, 39);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(226, 13);
			this.label13.TabIndex = 68;
			this.label13.Text = "Page view items (drag item to reposition page).";
			// 
			// ChartTabPage
			// 
			this.ChartTabPage.Controls.Add(this.ChartGroupBox);
			this.ChartTabPage.Location = new System.Drawing.Point(4, 22);
			this.ChartTabPage.Name = "ChartTabPage";
			this.ChartTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.ChartTabPage.Size = new System.Drawing.Size(479, 344);
			this.ChartTabPage.TabIndex = 0;
			this.ChartTabPage.Text = "Chart";
			this.ChartTabPage.UseVisualStyleBackColor = true;
			// 
			// ChartGroupBox
			// 
			this.ChartGroupBox.Controls.Add(this.label16);
			this.ChartGroupBox.Controls.Add(this.ButtonChartBgColor);
			this.ChartGroupBox.Controls.Add(this.ChartPagesUpDown);
			this.ChartGroupBox.Controls.Add(this.EMAColorButton);
			this.ChartGroupBox.Controls.Add(this.SMAColorButton);
			this.ChartGroupBox.Controls.Add(this.IndicatorHeightUpDown);
			this.ChartGroupBox.Controls.Add(this.PriceHeightUpDown);
			this.ChartGroupBox.Controls.Add(this.ProfileComboBox);
			this.ChartGroupBox.Controls.Add(this.isMultiCheckBox);
			this.ChartGroupBox.Controls.Add(this.NotesIsSupportCheckBox);
			this.ChartGroupBox.Controls.Add(this.isGridCheckBox);
			this.ChartGroupBox.Controls.Add(this.label3);
			this.ChartGroupBox.Controls.Add(this.label2);
			this.ChartGroupBox.Controls.Add(this.QuoteHistPriceTextBox);
			this.ChartGroupBox.Controls.Add(this.TextBoxWeekHiLoUser);
			this.ChartGroupBox.Controls.Add(this.label4);
			this.ChartGroupBox.Controls.Add(this.label9);
			this.ChartGroupBox.Controls.Add(this.EMAColorLabel);
			this.ChartGroupBox.Controls.Add(this.label5);
			this.ChartGroupBox.Controls.Add(this.SMAColorLabel);
			this.ChartGroupBox.Controls.Add(this.label8);
			this.ChartGroupBox.Controls.Add(this.label1);
			this.ChartGroupBox.Controls.Add(this.HideChartInfoCheckBox);
			this.ChartGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.ChartGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ChartGroupBox.Location = new System.Drawing.Point(3, 3);
			this.ChartGroupBox.Name = "ChartGroupBox";
			this.ChartGroupBox.Size = new System.Drawing.Size(473, 309);
			this.ChartGroupBox.TabIndex = 7;
			this.ChartGroupBox.TabStop = false;
			this.ChartGroupBox.Text = "Chart settings:-";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(13, 22);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(229, 13);
			this.label16.TabIndex = 19;
			this.label16.Text = "Select chart background color (default is white)";
			// 
			// ButtonChartBgColor
			// 
			this.ButtonChartBgColor.BackColor = System.Drawing.SystemColors.Control;
			this.ButtonChartBgColor.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ButtonChartBgColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ButtonChartBgColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ButtonChartBgColor.Location = new System.Drawing.Point(276, 19);
			this.ButtonChartBgColor.Name = "ButtonChartBgColor";
			this.ButtonChartBgColor.Size = new System.Drawing.Size(20, 20);
			this.ButtonChartBgColor.TabIndex = 18;
			this.ButtonChartBgColor.UseVisualStyleBackColor = false;
			// 
			// ChartPagesUpDown
			// 
			this.ChartPagesUpDown.Location = new System.Drawing.Point(250, 119);
			this.ChartPagesUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.ChartPagesUpDown.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.ChartPagesUpDown.Name = "ChartPagesUpDown";
			this.ChartPagesUpDown.Size = new System.Drawing.Size(50, 20);
			this.ChartPagesUpDown.TabIndex = 10;
			this.ChartPagesUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ChartPagesUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// EMAColorButton
			// 
			this.EMAColorButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.EMAColorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.EMAColorButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.EMAColorButton.Location = new System.Drawing.Point(276, 230);
			this.EMAColorButton.Name = "EMAColorButton";
			this.EMAColorButton.Size = new System.Drawing.Size(20, 20);
			this.EMAColorButton.TabIndex = 16;
			this.EMAColorButton.UseVisualStyleBackColor = true;
			// 
			// SMAColorButton
			// 
			this.SMAColorButton.BackColor = System.Drawing.SystemColors.Control;
			this.SMAColorButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.SMAColorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.SMAColorButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.SMAColorButton.Location = new System.Drawing.Point(276, 204);
			this.SMAColorButton.Name = "SMAColorButton";
			this.SMAColorButton.Size = new System.Drawing.Size(20, 20);
			this.SMAColorButton.TabIndex = 15;
			this.SMAColorButton.UseVisualStyleBackColor = false;
			// 
			// IndicatorHeightUpDown
			// 
			this.IndicatorHeightUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.IndicatorHeightUpDown.Location = new System.Drawing.Point(123, 230);
			this.IndicatorHeightUpDown.Maximum = new decimal(new int[] {
            110,
            0,
            0,
            0});
			this.IndicatorHeightUpDown.Minimum = new decimal(new int[] {
            70,
            0,
            0,
            0});
			this.IndicatorHeightUpDown.Name = "IndicatorHeightUpDown";
			this.IndicatorHeightUpDown.Size = new System.Drawing.Size(50, 20);
			this.IndicatorHeightUpDown.TabIndex = 14;
			this.IndicatorHeightUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.IndicatorHeightUpDown.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
			// 
			// PriceHeightUpDown
			// 
			this.PriceHeightUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.PriceHeightUpDown.Location = new System.Drawing.Point(123, 204);
			this.PriceHeightUpDown.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
			this.PriceHeightUpDown.Minimum = new decimal(new int[] {
            300,
            0,
            0,
            0});
			this.PriceHeightUpDown.Name = "PriceHeightUpDown";
			this.PriceHeightUpDown.Size = new System.Drawing.Size(50, 20);
			this.PriceHeightUpDown.TabIndex = 13;
			this.PriceHeightUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.PriceHeightUpDown.Value = new decimal(new int[] {
            320,
            0,
            0,
            0});
			// 
			// ProfileComboBox
			// 
			this.ProfileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ProfileComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ProfileComboBox.FormattingEnabled = true;
			this.ProfileComboBox.Location = new System.Drawing.Point(15, 278);
			this.ProfileComboBox.MaxDropDownItems = 10;
			this.ProfileComboBox.Name = "ProfileComboBox";
			this.ProfileComboBox.Size = new System.Drawing.Size(185, 21);
			this.ProfileComboBox.TabIndex = 17;
			// 
			// isMultiCheckBox
			// 
			this.isMultiCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.isMultiCheckBox.Location = new System.Drawing.Point(16, 116);
			this.isMultiCheckBox.Name = "isMultiCheckBox";
			this.isMultiCheckBox.Size = new System.Drawing.Size(228, 24);
			this.isMultiCheckBox.TabIndex = 9;
			this.isMultiCheckBox.Text = "Enable multiple charts          No. of charts ";
			// 
			// NotesIsSupportCheckBox
			// 
			this.NotesIsSupportCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.NotesIsSupportCheckBox.Location = new System.Drawing.Point(16, 91);
			this.NotesIsSupportCheckBox.Name = "NotesIsSupportCheckBox";
			this.NotesIsSupportCheckBox.Size = new System.Drawing.Size(185, 24);
			this.NotesIsSupportCheckBox.TabIndex = 8;
			this.NotesIsSupportCheckBox.Text = "Enable notes support";
			// 
			// isGridCheckBox
			// 
			this.isGridCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.isGridCheckBox.Location = new System.Drawing.Point(16, 42);
			this.isGridCheckBox.Name = "isGridCheckBox";
			this.isGridCheckBox.Size = new System.Drawing.Size(250, 24);
			this.isGridCheckBox.TabIndex = 5;
			this.isGridCheckBox.Text = "&Grid lines in chart";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(110, 173);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(143, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "item(s) in historical price view";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(110, 147);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(179, 13);
			this.label2.TabIndex = 8;
			this.label2.Text = "-week high / low (during data import)";
			// 
			// QuoteHistPriceTextBox
			// 
			this.QuoteHistPriceTextBox.Location = new System.Drawing.Point(73, 173);
			this.QuoteHistPriceTextBox.MaxLength = 3;
			this.QuoteHistPriceTextBox.Name = "QuoteHistPriceTextBox";
			this.QuoteHistPriceTextBox.Size = new System.Drawing.Size(32, 20);
			this.QuoteHistPriceTextBox.TabIndex = 12;
			this.QuoteHistPriceTextBox.Text = "0";
			this.QuoteHistPriceTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// TextBoxWeekHiLoUser
			// 
			this.TextBoxWeekHiLoUser.Location = new System.Drawing.Point(73, 147);
			this.TextBoxWeekHiLoUser.MaxLength = 3;
			this.TextBoxWeekHiLoUser.Name = "TextBoxWeekHiLoUser";
			this.TextBoxWeekHiLoUser.Size = new System.Drawing.Size(32, 20);
			this.TextBoxWeekHiLoUser.TabIndex = 11;
			this.TextBoxWeekHiLoUser.Text = "0";
			this.TextBoxWeekHiLoUser.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(15, 262);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(125, 13);
			this.label4.TabIndex = 8;
			this.label4.Text = "Default profile on startup:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(15, 230);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(80, 13);
			this.label9.TabIndex = 8;
			this.label9.Text = "Indicator height";
			// 
			// EMAColorLabel
			// 
			this.EMAColorLabel.AutoSize = true;
			this.EMAColorLabel.Location = new System.Drawing.Point(213, 230);
			this.EMAColorLabel.Name = "EMAColorLabel";
			this.EMAColorLabel.Size = new System.Drawing.Size(57, 13);
			this.EMAColorLabel.TabIndex = 8;
			this.EMAColorLabel.Tag = "EMA Color ({0})";
			this.EMAColorLabel.Text = "EMA Color";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(14, 173);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(23, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "List";
			// 
			// SMAColorLabel
			// 
			this.SMAColorLabel.AutoSize = true;
			this.SMAColorLabel.Location = new System.Drawing.Point(213, 204);
			this.SMAColorLabel.Name = "SMAColorLabel";
			this.SMAColorLabel.Size = new System.Drawing.Size(57, 13);
			this.SMAColorLabel.TabIndex = 8;
			this.SMAColorLabel.Tag = "SMA Color ({0})";
			this.SMAColorLabel.Text = "SMA Color";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(15, 204);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(90, 13);
			this.label8.TabIndex = 8;
			this.label8.Text = "Chart price height";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(14, 147);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(51, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Calculate";
			// 
			// HideChartInfoCheckBox
			// 
			this.HideChartInfoCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.HideChartInfoCheckBox.Location = new System.Drawing.Point(16, 67);
			this.HideChartInfoCheckBox.Name = "HideChartInfoCheckBox";
			this.HideChartInfoCheckBox.Size = new System.Drawing.Size(250, 24);
			this.HideChartInfoCheckBox.TabIndex = 7;
			this.HideChartInfoCheckBox.Text = "Hide chart details window on startup";
			// 
			// TabPagePortfolio
			// 
			this.TabPagePortfolio.Controls.Add(this.CheckBoxIsPortfolio);
			this.TabPagePortfolio.Controls.Add(this.label15);
			this.TabPagePortfolio.Controls.Add(this.CheckBoxShowTradeDone);
			this.TabPagePortfolio.Location = new System.Drawing.Point(4, 22);
			this.TabPagePortfolio.Name = "TabPagePortfolio";
			this.TabPagePortfolio.Padding = new System.Windows.Forms.Padding(3);
			this.TabPagePortfolio.Size = new System.Drawing.Size(479, 344);
			this.TabPagePortfolio.TabIndex = 5;
			this.TabPagePortfolio.Text = "Portfolio";
			this.TabPagePortfolio.UseVisualStyleBackColor = true;
			// 
			// CheckBoxIsPortfolio
			// 
			this.CheckBoxIsPortfolio.AutoSize = true;
			this.CheckBoxIsPortfolio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxIsPortfolio.Location = new System.Drawing.Point(12, 21);
			this.CheckBoxIsPortfolio.Name = "CheckBoxIsPortfolio";
			this.CheckBoxIsPortfolio.Size = new System.Drawing.Size(200, 18);
			this.CheckBoxIsPortfolio.TabIndex = 31;
			this.CheckBoxIsPortfolio.Text = "Enable investment portfolio tracking";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(27, 66);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(244, 13);
			this.label15.TabIndex = 33;
			this.label15.Text = "(Uncheck to list outstanding trade items in list only)";
			// 
			// CheckBoxShowTradeDone
			// 
			this.CheckBoxShowTradeDone.AutoSize = true;
			this.CheckBoxShowTradeDone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxShowTradeDone.Location = new System.Drawing.Point(30, 45);
			this.CheckBoxShowTradeDone.Name = "CheckBoxShowTradeDone";
			this.CheckBoxShowTradeDone.Size = new System.Drawing.Size(218, 18);
			this.CheckBoxShowTradeDone.TabIndex = 32;
			this.CheckBoxShowTradeDone.Text = "List trade done in external portfolio view";
			// 
			// OthersTabPage
			// 
			this.OthersTabPage.Controls.Add(this.ToolbarGroupBox);
			this.OthersTabPage.Controls.Add(this.DrawGroupBox);
			this.OthersTabPage.Controls.Add(this.GroupBoxDashboard);
			this.OthersTabPage.Controls.Add(this.TickerGroupBox);
			this.OthersTabPage.Location = new System.Drawing.Point(4, 22);
			this.OthersTabPage.Name = "OthersTabPage";
			this.OthersTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.OthersTabPage.Size = new System.Drawing.Size(479, 344);
			this.OthersTabPage.TabIndex = 2;
			this.OthersTabPage.Text = "Others";
			this.OthersTabPage.UseVisualStyleBackColor = true;
			// 
			// ToolbarGroupBox
			// 
			this.ToolbarGroupBox.Controls.Add(this.ChartPropCheckBox);
			this.ToolbarGroupBox.Controls.Add(this.TrendlineCheckBox);
			this.ToolbarGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.ToolbarGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ToolbarGroupBox.Location = new System.Drawing.Point(3, 251);
			this.ToolbarGroupBox.Name = "ToolbarGroupBox";
			this.ToolbarGroupBox.Size = new System.Drawing.Size(473, 80);
			this.ToolbarGroupBox.TabIndex = 18;
			this.ToolbarGroupBox.TabStop = false;
			this.ToolbarGroupBox.Text = "Toolbar settings:-";
			// 
			// ChartPropCheckBox
			// 
			this.ChartPropCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ChartPropCheckBox.Location = new System.Drawing.Point(16, 44);
			this.ChartPropCheckBox.Name = "ChartPropCheckBox";
			this.ChartPropCheckBox.Size = new System.Drawing.Size(270, 24);
			this.ChartPropCheckBox.TabIndex = 47;
			this.ChartPropCheckBox.Text = "Show chart properties toolbar";
			// 
			// TrendlineCheckBox
			// 
			this.TrendlineCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.TrendlineCheckBox.Location = new System.Drawing.Point(16, 20);
			this.TrendlineCheckBox.Name = "TrendlineCheckBox";
			this.TrendlineCheckBox.Size = new System.Drawing.Size(270, 24);
			this.TrendlineCheckBox.TabIndex = 46;
			this.TrendlineCheckBox.Text = "Show trend line toolbar";
			// 
			// DrawGroupBox
			// 
			this.DrawGroupBox.Controls.Add(this.MouseOverLabelRadioButton);
			this.DrawGroupBox.Controls.Add(this.FixLabelRadioButton);
			this.DrawGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.DrawGroupBox.Location = new System.Drawing.Point(3, 173);
			this.DrawGroupBox.Name = "DrawGroupBox";
			this.DrawGroupBox.Size = new System.Drawing.Size(473, 78);
			this.DrawGroupBox.TabIndex = 17;
			this.DrawGroupBox.TabStop = false;
			this.DrawGroupBox.Text = "Draw settings:-";
			// 
			// MouseOverLabelRadioButton
			// 
			this.MouseOverLabelRadioButton.AccessibleName = "Test";
			this.MouseOverLabelRadioButton.AutoSize = true;
			this.MouseOverLabelRadioButton.Location = new System.Drawing.Point(16, 45);
			this.MouseOverLabelRadioButton.Name = "MouseOverLabelRadioButton";
			this.MouseOverLabelRadioButton.Size = new System.Drawing.Size(258, 17);
			this.MouseOverLabelRadioButton.TabIndex = 45;
			this.MouseOverLabelRadioButton.Text = "Draw label on each drawn item when mouse over";
			this.MouseOverLabelRadioButton.UseVisualStyleBackColor = true;
			// 
			// FixLabelRadioButton
			// 
			this.FixLabelRadioButton.AccessibleName = "Test";
			this.FixLabelRadioButton.AutoSize = true;
			this.FixLabelRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.FixLabelRadioButton.Location = new System.Drawing.Point(16, 19);
			this.FixLabelRadioButton.Name = "FixLabelRadioButton";
			this.FixLabelRadioButton.Size = new System.Drawing.Size(202, 18);
			this.FixLabelRadioButton.TabIndex = 44;
			this.FixLabelRadioButton.Tag = "1";
			this.FixLabelRadioButton.Text = "Draw fixed label on each drawn item";
			this.FixLabelRadioButton.UseVisualStyleBackColor = true;
			// 
			// GroupBoxDashboard
			// 
			this.GroupBoxDashboard.Controls.Add(this.NumericDasbLimit);
			this.GroupBoxDashboard.Controls.Add(this.label11);
			this.GroupBoxDashboard.Controls.Add(this.label10);
			this.GroupBoxDashboard.Dock = System.Windows.Forms.DockStyle.Top;
			this.GroupBoxDashboard.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.GroupBoxDashboard.Location = new System.Drawing.Point(3, 113);
			this.GroupBoxDashboard.Name = "GroupBoxDashboard";
			this.GroupBoxDashboard.Size = new System.Drawing.Size(473, 60);
			this.GroupBoxDashboard.TabIndex = 15;
			this.GroupBoxDashboard.TabStop = false;
			this.GroupBoxDashboard.Text = "Dashboard settings:-";
			// 
			// NumericDasbLimit
			// 
			this.NumericDasbLimit.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.NumericDasbLimit.Location = new System.Drawing.Point(134, 25);
			this.NumericDasbLimit.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.NumericDasbLimit.Name = "NumericDasbLimit";
			this.NumericDasbLimit.Size = new System.Drawing.Size(60, 20);
			this.NumericDasbLimit.TabIndex = 15;
			this.NumericDasbLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.NumericDasbLimit.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(200, 25);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(174, 13);
			this.label11.TabIndex = 14;
			this.label11.Text = "(0=All, Limit range for faster loading)";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(13, 25);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(115, 13);
			this.label10.TabIndex = 14;
			this.label10.Text = "Limit top items list";
			// 
			// TickerGroupBox
			// 
			this.TickerGroupBox.Controls.Add(this.CheckBoxHiLightNoUpdate);
			this.TickerGroupBox.Controls.Add(this.CheckBoxHiLightNew);
			this.TickerGroupBox.Controls.Add(this.CheckBoxFundIsSearch);
			this.TickerGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.TickerGroupBox.Location = new System.Drawing.Point(3, 3);
			this.TickerGroupBox.Name = "TickerGroupBox";
			this.TickerGroupBox.Size = new System.Drawing.Size(473, 110);
			this.TickerGroupBox.TabIndex = 12;
			this.TickerGroupBox.TabStop = false;
			this.TickerGroupBox.Text = "Ticker settings:-";
			// 
			// CheckBoxHiLightNoUpdate
			// 
			this.CheckBoxHiLightNoUpdate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxHiLightNoUpdate.Location = new System.Drawing.Point(16, 42);
			this.CheckBoxHiLightNoUpdate.Name = "CheckBoxHiLightNoUpdate";
			this.CheckBoxHiLightNoUpdate.Size = new System.Drawing.Size(430, 24);
			this.CheckBoxHiLightNoUpdate.TabIndex = 42;
			this.CheckBoxHiLightNoUpdate.Text = "Highlight ticker with no update in ticker view";
			// 
			// CheckBoxHiLightNew
			// 
			this.CheckBoxHiLightNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxHiLightNew.Location = new System.Drawing.Point(16, 18);
			this.CheckBoxHiLightNew.Name = "CheckBoxHiLightNew";
			this.CheckBoxHiLightNew.Size = new System.Drawing.Size(430, 24);
			this.CheckBoxHiLightNew.TabIndex = 41;
			this.CheckBoxHiLightNew.Text = "Highlight new ticker in ticker view (status will be updated on each import)";
			// 
			// CheckBoxFundIsSearch
			// 
			this.CheckBoxFundIsSearch.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxFundIsSearch.Location = new System.Drawing.Point(16, 66);
			this.CheckBoxFundIsSearch.Name = "CheckBoxFundIsSearch";
			this.CheckBoxFundIsSearch.Size = new System.Drawing.Size(413, 24);
			this.CheckBoxFundIsSearch.TabIndex = 43;
			this.CheckBoxFundIsSearch.Text = "Support automatic internet ticker search on every chart action";
			// 
			// AccountTabPage
			// 
			this.AccountTabPage.Controls.Add(this.LoginDownloadCheckBox);
			this.AccountTabPage.Controls.Add(this.Password2TextBox);
			this.AccountTabPage.Controls.Add(this.PasswordTextBox);
			this.AccountTabPage.Controls.Add(this.EmailTextBox);
			this.AccountTabPage.Controls.Add(this.label7);
			this.AccountTabPage.Controls.Add(this.PasswordLabel);
			this.AccountTabPage.Controls.Add(this.label6);
			this.AccountTabPage.Controls.Add(this.EmailLabel);
			this.AccountTabPage.Location = new System.Drawing.Point(4, 22);
			this.AccountTabPage.Name = "AccountTabPage";
			this.AccountTabPage.Size = new System.Drawing.Size(479, 344);
			this.AccountTabPage.TabIndex = 3;
			this.AccountTabPage.Text = "User Account";
			this.AccountTabPage.UseVisualStyleBackColor = true;
			// 
			// LoginDownloadCheckBox
			// 
			this.LoginDownloadCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.LoginDownloadCheckBox.ForeColor = System.Drawing.Color.Black;
			this.LoginDownloadCheckBox.Location = new System.Drawing.Point(145, 104);
			this.LoginDownloadCheckBox.Name = "LoginDownloadCheckBox";
			this.LoginDownloadCheckBox.Size = new System.Drawing.Size(272, 59);
			this.LoginDownloadCheckBox.TabIndex = 54;
			this.LoginDownloadCheckBox.Text = "Use above account for download/updates activities. Uncheck, to use general account instead.";
			this.LoginDownloadCheckBox.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// Password2TextBox
			// 
			this.Password2TextBox.Location = new System.Drawing.Point(145, 78);
			this.Password2TextBox.Name = "Password2TextBox";
			this.Password2TextBox.PasswordChar = '*';
			this.Password2TextBox.Size = new System.Drawing.Size(200, 20);
			this.Password2TextBox.TabIndex = 53;
			// 
			// PasswordTextBox
			// 
			this.PasswordTextBox.Location = new System.Drawing.Point(145, 52);
			this.PasswordTextBox.Name = "PasswordTextBox";
			this.PasswordTextBox.PasswordChar = '*';
			this.PasswordTextBox.Size = new System.Drawing.Size(200, 20);
			this.PasswordTextBox.TabIndex = 52;
			// 
			// EmailTextBox
			// 
			this.EmailTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
			this.EmailTextBox.Location = new System.Drawing.Point(145, 23);
			this.EmailTextBox.Name = "EmailTextBox";
			this.EmailTextBox.Size = new System.Drawing.Size(200, 20);
			this.EmailTextBox.TabIndex = 51;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(9, 78);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(95, 13);
			this.label7.TabIndex = 6;
			this.label7.Text = "(confirm password)";
			// 
			// PasswordLabel
			// 
			this.PasswordLabel.AutoSize = true;
			this.PasswordLabel.Location = new System.Drawing.Point(9, 52);
			this.PasswordLabel.Name = "PasswordLabel";
			this.PasswordLabel.Size = new System.Drawing.Size(53, 13);
			this.PasswordLabel.TabIndex = 6;
			this.PasswordLabel.Text = "Password";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(351, 23);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(66, 13);
			this.label6.TabIndex = 4;
			this.label6.Text = "(compulsory)";
			// 
			// EmailLabel
			// 
			this.EmailLabel.AutoSize = true;
			this.EmailLabel.Location = new System.Drawing.Point(9, 23);
			this.EmailLabel.Name = "EmailLabel";
			this.EmailLabel.Size = new System.Drawing.Size(32, 13);
			this.EmailLabel.TabIndex = 4;
			this.EmailLabel.Text = "Email";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// Settings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(487, 426);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.DefaultButton);
			this.Controls.Add(this.OKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Settings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Settings";
			this.tabControl1.ResumeLayout(false);
			this.ViewTabPage.ResumeLayout(false);
			this.ViewTabPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.UpDownDaysInMonth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.UpDownHistoryViewCount)).EndInit();
			this.ChartTabPage.ResumeLayout(false);
			this.ChartGroupBox.ResumeLayout(false);
			this.ChartGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ChartPagesUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.IndicatorHeightUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PriceHeightUpDown)).EndInit();
			this.TabPagePortfolio.ResumeLayout(false);
			this.TabPagePortfolio.PerformLayout();
			this.OthersTabPage.ResumeLayout(false);
			this.ToolbarGroupBox.ResumeLayout(false);
			this.DrawGroupBox.ResumeLayout(false);
			this.DrawGroupBox.PerformLayout();
			this.GroupBoxDashboard.ResumeLayout(false);
			this.GroupBoxDashboard.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericDasbLimit)).EndInit();
			this.TickerGroupBox.ResumeLayout(false);
			this.AccountTabPage.ResumeLayout(false);
			this.AccountTabPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		#region Methods

		/// <summary>
		/// Shows the dialog modally and returns true only when it closes with OK. Free users can
		/// still edit the email, but the password fields and the sync option are disabled.
		/// </summary>
		public bool Execute(GARDETOR.Data.Financial.UserType ut, ref SettingsInfo info)
		{
			// Execute must receive info before the dialog is shown, so that
			// ButtonClearHistory_Click flags the caller's settings object.
			info_ = info;
			if (!string.IsNullOrEmpty(info.pageNameString))
			{
				// This replaces the page list the constructor built. If pageNameString is empty,
				// the constructor's list stays.
				initListViewBox_(info.pageNameString, info.pageTextString);
			}
            // This runs after the constructor's history handler, so it overrides that handler's
            // enable state for this button.
            ButtonClearHistory.Enabled = !string.IsNullOrEmpty(info.HistoryVwValue);
            // isFreemium is true for every UserType except utEDFree, so only utEDFree users get
            // the password fields and the sync option disabled.
            bool isFreemium = (ut != UserType.utEDFree);
            PasswordTextBox.Enabled = isFreemium;
            Password2TextBox.Enabled = isFreemium;
            LoginDownloadCheckBox.Enabled = isFreemium;
            if (!isFreemium)
            {
                // The checkbox text is replaced so that the disabled option explains itself. This
                // instance never sets the original text back.
                LoginDownloadCheckBox.Text = "The above Password setting is disabled because you are using Freeware version. Only email address is required.";
            }
			// ShowDialog blocks until the form closes. It returns OK only when OKButton_Click
			// leaves DialogResult at the value set in the designer.
			if(ShowDialog() == DialogResult.OK)
			{
				// Clear History only sets the flag on info_. It reaches the caller's info on OK
				// alone, so Cancel discards it.
				info.isClearHistory = info_.isClearHistory;
				return true;
			}
			else
			{
				// Reached on Cancel or when the window is closed. The edits already made to config
				// by ButtonClearHistory_Click are not undone.
				return false;
			}
		}

		/// <summary>
		/// pageNameString and pageTextString are parallel comma lists, and t needs at least as many
		/// entries as n. Blank names are skipped along with their text. For example, names
		/// "tabpagefav,,tabpagescan" give two items.
		/// </summary>
		void initListViewBox_(string pageNameString, string pageTextString)
		{
			// Entries are not trimmed before they are stored. Each name is trimmed only for the
			// blank check, so " tabpagefav" is kept with its leading space.
			string[] n = pageNameString.Split(',');
			string[] t = pageTextString.Split(',');
			ListBoxView.Items.Clear();
			for (int i = 0; i < n.Length; i++)
			{
				if (!string.IsNullOrEmpty(n[i].Trim()))
				{
					// ListItem takes the display text first and the page value second, the same
					// order editViewItem_ uses.
					ListBoxView.Items.Add(new ListItem(t[i], n[i]));
				}
			}
		}

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			// Earlier error icons are cleared first. The checks then run in order and stop at the
			// first failure, so at most one field is flagged.
			errorProvider1.Clear();
			if (string.IsNullOrEmpty(EmailTextBox.Text.Trim()))
			{
				this.DialogResult = DialogResult.None;
				AccountTabPage.BringToFront();
				errorProvider1.SetError(EmailTextBox, "Email cannot be blank, please provides a valid email.");
				return;
			}
			else if (!GARDETOR.Systems.StringEx.IsEmail(EmailTextBox.Text))
			{
				this.DialogResult = DialogResult.None;
				AccountTabPage.BringToFront();
				errorProvider1.SetError(EmailTextBox, "Invalid email.");
				return;
			}
			if (PasswordTextBox.Text != Password2TextBox.Text)
			{
				this.DialogResult = DialogResult.None;
				AccountTabPage.BringToFront();
				// The confirmation box is emptied, so the user must type it again before OK can
				// pass.
				Password2TextBox.Text = string.Empty;
				errorProvider1.SetError(PasswordTextBox, "Password mis-matched.");
				return;
			}
			if (GARDETOR.Systems.StringEx.IsNumber(TextBoxWeekHiLoUser.Text))
			{
				// The text has passed IsNumber before Int32.Parse runs. For example, "52" gives
				// 52, which lies within 1..988.
				Int32 user = Int32.Parse(TextBoxWeekHiLoUser.Text);
				// Accepted range is 1 to 988 weeks.
				if (user > 988 || user <= 0)
				{
					// OKButton has DialogResult.OK, so this is what keeps the dialog open after a
					// failed check.
					this.DialogResult = DialogResult.None;
					MessageBox.Show("Custom week value must be greater than 0 and less than 988-week (i.e. 19-year, default is 12-week)",
						LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					tabControl1.SelectedTab = ChartTabPage;
					TextBoxWeekHiLoUser.Focus();
					return;
				}
			}
			else
			{
				this.DialogResult = DialogResult.None;
				// The stored value is restored into the box before the message appears.
				TextBoxWeekHiLoUser.Text = config.chart.WeekHiLoUser.ToString();
				MessageBox.Show("Custom week high/low must be numeric (default is 12-week)", 
					LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				tabControl1.SelectedTab = ChartTabPage;
				TextBoxWeekHiLoUser.Focus();
				return;
			}
			// The same message is used for a non-numeric entry and for a negative one.
			string messageBadFend = "Provide + numeric figure to price change % range.";
			if (string.IsNullOrEmpty(TextBoxPriceChgPercHilite.Text) ||
			    !GARDETOR.Systems.StringEx.IsNumber(TextBoxPriceChgPercHilite.Text))
			{
				this.DialogResult = DialogResult.None;
				ViewTabPage.BringToFront();
				errorProvider1.SetError(TextBoxPriceChgPercHilite, messageBadFend);
				return;
			}
			int val;
			// Only a negative value is rejected here. The box's MaxLength of 3 limits the entry to
			// three characters.
			if (int.TryParse(TextBoxPriceChgPercHilite.Text.Trim(), out val))
			{
				if (val < 0)
				{
					this.DialogResult = DialogResult.None;
					errorProvider1.SetError(TextBoxPriceChgPercHilite, messageBadFend);
					return;
				}
			}
			int histPrice;
			// A blank or non-numeric entry in the list size box keeps the dialog open and switches
			// to the Chart tab.
			if (!int.TryParse(QuoteHistPriceTextBox.Text.Trim(), out histPrice))
			{
				this.DialogResult = DialogResult.None;
				tabControl1.SelectedTab = ChartTabPage;
				errorProvider1.SetError(QuoteHistPriceTextBox, "Provide numeric figure to historical price view list.");
				return;
			}
			// Values are written to config only after all the checks above have passed. A failed
			// check therefore leaves these settings unchanged.
			config.chart.isGrid = isGridCheckBox.Checked;
            config.chart.isMulti = isMultiCheckBox.Checked;
            // ChartPagesUpDown is limited to 2..10 and NumericDasbLimit to 0..9999, so both fit
            // Int16. A dashboard limit of 0 means all items.
            config.chart.Pages = Convert.ToInt16(ChartPagesUpDown.Value);
			config.chart.ChartInfoHide = HideChartInfoCheckBox.Checked;
			config.chart.ToolBarDraw = TrendlineCheckBox.Checked;
			config.chart.ToolBarChart = ChartPropCheckBox.Checked;
			// WeekHiLoUser was checked above to be numeric and in 1..988, so Parse here gets a
			// validated value.
			config.chart.WeekHiLoUser = Int32.Parse(TextBoxWeekHiLoUser.Text);
			config.chart.QuoteHistPrice = Int32.Parse(QuoteHistPriceTextBox.Text);
			config.chart.NotesIsSupport = NotesIsSupportCheckBox.Checked;
			config.general.TickerVwHiliNew = CheckBoxHiLightNew.Checked;
			config.general.TickerVwHiliNoUpdate = CheckBoxHiLightNoUpdate.Checked;
			config.general.FundIsSearch = CheckBoxFundIsSearch.Checked;
			config.dashb.ListLimit = Convert.ToInt16(NumericDasbLimit.Value);
			// Only the fixed-label choice is stored. The constructor derives the mouse-over button
			// from it.
			config.chart.DrawFixedLabel = FixLabelRadioButton.Checked;
            config.chart.PrcHeight = (int)PriceHeightUpDown.Value;
            config.chart.IndHeight = (int)IndicatorHeightUpDown.Value;
            // Colours are stored as ARGB ints, and the constructor turns them back with
            // Color.FromArgb.
            config.chart.ColorBg = ButtonChartBgColor.BackColor.ToArgb();
            config.chart.ColorSMA = SMAColorButton.BackColor.ToArgb();
            config.chart.ColorEMA = EMAColorButton.BackColor.ToArgb();
			config.general.UserEmail = EmailTextBox.Text.Trim();
			// The password is saved trimmed, while the mismatch check above compared the untrimmed
			// texts.
			config.general.UserPassword = PasswordTextBox.Text.Trim();
			config.general.AuthSync = LoginDownloadCheckBox.Checked;
			config.general.isTickerSideView = CheckBoxTickerSideView.Checked;
			// Item values are joined in list order and lower-cased. For example, Egalmeza,
			// Favorites and History give "tabpageegalmeza,tabpagefav,tabpagehistory". An empty
			// list gives an empty string.
			string pageOrder = string.Empty;
			for(int i = 0; i < ListBoxView.Items.Count; i++)
			{
				ListItem li = (ListItem)ListBoxView.Items[i];
				if (!string.IsNullOrEmpty(pageOrder))
				{
					pageOrder += ",";
				}
				pageOrder += li.Value.ToLower();
			}
			// The order is taken straight from ListBoxView, so a drag done in this dialog is what
			// gets stored.
			config.general.PageVwOrder = pageOrder;
			config.general.isHistoryVw = CheckBoxIsHistoryVw.Checked;
			config.general.HistoryVwSize = Convert.ToInt32(UpDownHistoryViewCount.Value);
			config.general.isClearHistoryVwOnExit = CheckBoxIsClearHistoryVw.Checked;
			config.general.isStockScan = CheckBoxIsStockScan.Checked;
			// A value such as "15" is stored as 15.
			config.general.PriceChgPercHilite = Convert.ToInt32(TextBoxPriceChgPercHilite.Text);
			config.general.DaysInMonth = Convert.ToInt32(UpDownDaysInMonth.Value);
			config.general.isPortfolio = CheckBoxIsPortfolio.Checked;
			config.portfolio.ListTradeDone = CheckBoxShowTradeDone.Checked;
			// Index 0 is taken as "no default profile" and stored as an empty string. Every other
			// item must be a ListItem.
			if (ProfileComboBox.SelectedIndex > 0)
			{
				ListItem li = (ListItem)ProfileComboBox.Items[ProfileComboBox.SelectedIndex];
				config.chart.DefaProfile = li.Value;
			}
			else
			{
				config.chart.DefaProfile = string.Empty;
			}
		}

		/// <summary>
		/// Resets only the controls below. The clear-on-exit option, the page order and the email
		/// and password are left as they are.
		/// </summary>
		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			// Each reset builds a fresh DefaultSettings and reads its values into the controls.
			// Nothing is written to config until OK.
			DefaultSettings ds = new DefaultSettings();
			isGridCheckBox.Checked = ds.ChartIsGrid;
			// Always white here, because DefaultSettings supplies no background colour in this
			// code.
			ButtonChartBgColor.BackColor = Color.White;
            isMultiCheckBox.Checked = ds.ChartIsMulti;
            // ds.ChartPages must lie within 2..10, like the other NumericUpDown ranges, or this
            // assignment throws.
            ChartPagesUpDown.Value = ds.ChartPages;
			HideChartInfoCheckBox.Checked = ds.ChartInfoHide;
			TrendlineCheckBox.Checked = ds.ToolBarDraw;
			ChartPropCheckBox.Checked = ds.ToolBarChart;
			TextBoxWeekHiLoUser.Text = ds.WeekHiLoUser.ToString();
			QuoteHistPriceTextBox.Text = ds.QuoteHistPrice.ToString();
			NotesIsSupportCheckBox.Checked = ds.NotesIsSupport;
			// When the value changes, this raises CheckStateChanged, and that enables or disables
			// ListBoxView through its handler.
			CheckBoxTickerSideView.Checked = ds.isTickerSideView;
			// Setting Checked raises CheckedChanged only when the value changes. That adds or
			// removes the History page and appends it at the end.
			CheckBoxIsHistoryVw.Checked = ds.isHistoryVw;
			UpDownHistoryViewCount.Value = ds.HistoryVwCount;
			// When the value changes, the CheckedChanged handler adds or removes the Scan result
			// page at the end of the list.
			CheckBoxIsStockScan.Checked = ds.isStockScan;
			TextBoxPriceChgPercHilite.Text = ds.PriceChgPercHilite.ToString();
			UpDownDaysInMonth.Value = ds.DaysInMonth;
			// Setting Checked in code does not raise Click, so the handler is called by hand. This
			// happens only when the value changes, because editViewItem_ has no duplicate check
			// and an extra call with true would append a second Portfolio entry.
			if (CheckBoxIsPortfolio.Checked != ds.isPortfolio)
			{
				CheckBoxIsPortfolio.Checked = ds.isPortfolio;
				CheckBoxIsPortfolio_Click(CheckBoxIsPortfolio, null);
			}
			CheckBoxShowTradeDone.Checked = ds.ListTradeDone;
			SMAColorButton.BackColor = Color.FromArgb(ds.ChartColorSMA);
			EMAColorButton.BackColor = Color.FromArgb(ds.ChartColorEMA);
			// The sync option is always cleared here, whatever DefaultSettings holds.
			LoginDownloadCheckBox.Checked = false;
			CheckBoxFundIsSearch.Checked = ds.FundIsSearch;
			NumericDasbLimit.Value = ds.DasbListLimit;
			FixLabelRadioButton.Checked = ds.DrawFixedLabel;
			// This is set explicitly so the two radio buttons stay opposite even if one of them is
			// already in the wanted state.
			MouseOverLabelRadioButton.Checked = !FixLabelRadioButton.Checked;
		}

		/// <summary>
		/// Tells the two label radio buttons apart by Tag. Tag "1" clears the mouse-over button
		/// when checked, and Tag "2" clears the fixed-label button. Convert.ToInt16 turns the
		/// string "1" into 1.
		/// </summary>
		private void drawLabel_CheckedChanged(object sender, System.EventArgs e)
		{
			bool ischecked = (sender as RadioButton).Checked;
			int tag = Convert.ToInt16((sender as RadioButton).Tag);
			if (tag == 1)
			{
				if (ischecked)
				{
					MouseOverLabelRadioButton.Checked = false;
				}
			}
			if (tag == 2)
			{
				if (ischecked)
				{
					FixLabelRadioButton.Checked = false;
				}
			}
		}

        /// <summary>
        /// Each click creates a new ColorPalette child. No earlier palette is reused.
        /// </summary>
        private void Settings_ButtonChartBgColor_Click(object sender, EventArgs e)
        {
            Button sc = sender as Button;
            ColorPalette p = new ColorPalette();
            // The background offers only these four colours. Its width matches the button, less 2.
            p.Colors = new System.Drawing.Color[4]
            {
                System.Drawing.Color.Black,
                System.Drawing.Color.LightYellow,
                System.Drawing.Color.Azure,
                System.Drawing.Color.White
            };
            p.Width = ButtonChartBgColor.Width - 2;
            // Parent is set before Location, so the position below is in ChartGroupBox
            // coordinates.
            p.Parent = ChartGroupBox;
            // The palette opens just right of the button, inside ChartGroupBox.
            p.Location = new Point(sc.Location.X + sc.Width, ButtonChartBgColor.Location.Y);
            p.Show();
            p.BringToFront();
            // The release handler copies the chosen colour back onto ButtonChartBgColor.
            p.MouseUp += new MouseEventHandler(Settings_BgMouseUp);
        }

        private void Settings_BgMouseUp(object sender, MouseEventArgs e)
        {
            ColorPalette p = sender as ColorPalette;
            int id = p.ForeColor.ToArgb();
            // Hide leaves the palette in ChartGroupBox's Controls collection as a hidden child.
            p.Hide();
            // The palette's ForeColor is read as the chosen colour.
            ButtonChartBgColor.BackColor = p.ForeColor;
        }

        /// <summary>
        /// Uses ColorPalette's own colour set, unlike the four fixed background choices.
        /// </summary>
        private void SMAColorButton_Click(object sender, EventArgs e)
		{
			ColorPalette p = new ColorPalette();
			// With the designer layout, X is 276 + 20 = 296. Y is 204 less half the palette
			// height, so a 100-pixel palette would start at 154.
			p.Parent = ChartGroupBox;
			// Places the palette right of the button and vertically centred on it, by subtracting
			// half the palette height.
			p.Location = new Point(SMAColorButton.Location.X + SMAColorButton.Width,
				SMAColorButton.Location.Y-(p.Height/2));
			p.Show();
			p.BringToFront();
			p.MouseUp += new MouseEventHandler(p_MouseUp);
		}

		/// <summary>
		/// Handles the palette opened by SMAColorButton_Click and sets the SMA button to the
		/// palette's ForeColor.
		/// </summary>
		private void p_MouseUp(object sender, MouseEventArgs e)
		{
			ColorPalette p = sender as ColorPalette;
			int id = p.ForeColor.ToArgb();
			p.Hide();
			SMAColorButton.BackColor = p.ForeColor;
		}

		private void EMAColorButton_Click(object sender, EventArgs e)
		{
			ColorPalette p = new ColorPalette();
			p.Parent = ChartGroupBox;
			// Same placement as for SMA: X is 296 and Y is 230 less half the palette height.
			p.Location = new Point(EMAColorButton.Location.X + EMAColorButton.Width,
				EMAColorButton.Location.Y-(p.Height/2));
			p.Show();
			p.BringToFront();
			p.MouseUp += new MouseEventHandler(p_MouseUp2);
		}

		/// <summary>
		/// Handles the palette opened by EMAColorButton_Click and sets the EMA button to the
		/// palette's ForeColor.
		/// </summary>
		private void p_MouseUp2(object sender, MouseEventArgs e)
		{
			ColorPalette p = sender as ColorPalette;
			int id = p.ForeColor.ToArgb();
			p.Hide();
			EMAColorButton.BackColor = p.ForeColor;
		}

		/// <summary>
		/// Subscribed at the end of the constructor, so the initial load does not call it.
		/// </summary>
		private void Settings_CheckBoxEnableTreeView_CheckStateChanged(object sender, System.EventArgs e)
		{
			bool isChecked = (sender as CheckBox).Checked;
			ListBoxView.Enabled = isChecked;
		}

		private void ListBoxView_MouseDown(object sender, MouseEventArgs e)
		{
			ListBox lb = sender as ListBox;
			// Records the index and item under the press. The drop in MouseUp moves this stored
			// item.
			selected_ = lb.SelectedIndex;
			// SelectedIndex is -1 when nothing is selected. value_ is updated only for an actual
			// selection.
			if (selected_ >= 0)
			{
				value_ = (ListItem)lb.SelectedItem;
			}
		}

		/// <summary>
		/// Drag state shared between ListBoxView_MouseDown and ListBoxView_MouseUp. It holds the
		/// starting index and the item that was pressed.
		/// </summary>
		Int32 selected_;
		ListItem value_;
		private void ListBoxView_MouseUp(object sender, MouseEventArgs e)
		{
			ListBox lb = sender as ListBox;
			// The HSplit cursor, set in MouseMove while the left button is held, marks a drag. A
			// plain click leaves the cursor unchanged, so nothing moves.
			if (lb.Cursor == Cursors.HSplit)
			{
				if (lb.SelectedIndex >= 0)
				{
					// Releasing on the item where the drag started leaves the list unchanged.
					if (lb.SelectedIndex != selected_)
					{
						Int32 idx = lb.SelectedIndex;
						// RemoveAt runs before Insert, so idx is the item's position in the final
						// list. Dragging A onto C in A,B,C,D gives B,C,A,D.
						lb.Items.RemoveAt(selected_);
						lb.Items.Insert(idx,value_);
					}
				}
			}
			// The cursor is reset on every release so the next click is not treated as a drag.
			lb.Cursor = Cursors.Default;
		}

		private void ListBoxView_MouseMove(object sender, MouseEventArgs e)
		{
			// Any move with the left button held, however small, switches the cursor and so counts
			// as a drag on release.
			if (e.Button == MouseButtons.Left)
			{
				ListBox lb = sender as ListBox;
				lb.Cursor = Cursors.HSplit;
			}
		}

		/// <summary>
		/// Also called by hand from the constructor. From then on it runs on every change of the
		/// History checkbox.
		/// </summary>
		private void Settings_CheckBoxIsHistoryVw_CheckedChanged(object sender, System.EventArgs e)
		{
			bool isChecked = (sender as CheckBox).Checked;
			UpDownHistoryViewCount.Enabled = isChecked;
			// The Clear History button follows the tracking option here, but Execute can later
			// override it.
			ButtonClearHistory.Enabled = isChecked;
			CheckBoxIsClearHistoryVw.Enabled = isChecked;
			// When tracking is checked, this appends a History entry. When it is unchecked, every
			// entry with the value "tabpagehistory" is removed.
			editViewItem_("History", "tabpagehistory", isChecked);
		}

		private void Settings_CheckBoxIsStockScan_CheckedChanged(object sender, System.EventArgs e)
		{
			bool isChecked = (sender as CheckBox).Checked;
			// When checked, this appends a Scan result entry at the end. When unchecked, every
			// "tabpagescan" entry is removed.
			editViewItem_("Scan result", "tabpagescan", isChecked);
		}

		private void ButtonClearHistory_Click(object sender, System.EventArgs e)
		{
			// This clears the in-memory config value at once, before OK or Cancel.
			config.general.HistoryVwValue = string.Empty;
			// The button is disabled after one press, so the clear cannot be requested twice in
			// one session.
			ButtonClearHistory.Enabled = false;
			info_.isClearHistory = true;
		}

		private void CheckBoxIsPortfolio_Click(object sender, System.EventArgs e)
		{
			bool isChecked = (sender as CheckBox).Checked;
			// The trade-done option is enabled only while portfolio tracking is checked.
			CheckBoxShowTradeDone.Enabled = isChecked;
			// The portfolio page value is the tab page name in lower case, "tabpageportfolio".
			editViewItem_(TabPagePortfolio.Text, TabPagePortfolio.Name.ToLower(), isChecked);
		}

		private void editViewItem_(string Text, string value, bool isAdd)
		{
			if (isAdd)
			{
				// Adding appends to the end with no duplicate check. Toggling an option off and on
				// moves its page to the bottom.
				ListBoxView.Items.Add(new ListItem(Text, value));
			}
			else
			{
				// This walks backwards so RemoveAt does not shift unvisited items. It removes
				// every match, comparing values case-insensitively.
				for (int i = ListBoxView.Items.Count - 1; i >= 0; i--)
				{
					// Entries that are not ListItem are skipped instead of cast.
					if (ListBoxView.Items[i] is ListItem)
					{
						ListItem li = (ListItem)ListBoxView.Items[i];
						// Value.ToString().ToLower() lets "TabPagePortfolio" match
						// "tabpageportfolio".
						if (li.Value.ToString().ToLower() == value.ToLower())
						{
							ListBoxView.Items.RemoveAt(i);
						}
					}
				}
			}
		}
		#endregion Methods

	}
}
