/*
 * A modeless WinForms dialog for editing one chart profile: its description, data period, chart
 * type and indicator tree. Execute stores the plugin manager, user type and free-profile limit,
 * fills the chart-type and period lists, and reconciles the caller's profile with stored profiles
 * through Profiler. It then loads that profile into the controls and shows the form. On Apply or
 * OK, the UI properties and the tree are read back into a ProfileInfo by getCurrent_, saved, and
 * passed on by applySettings_ through ChartPropertiesChanged. The Options menu saves, adds,
 * renames and deletes profiles directly through Profiler, and free and trial users are limited to
 * the first freeprofilesize_ profiles and lose the monthly period.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Systems;
using GARDETOR.Data.Metabase;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Model.Financial;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Controls;

namespace GARDETOR.UI.Component
{
	/// <summary>
	/// Execute, not the constructor, fills the lists and loads a profile. Every combo box entry is
	/// read back as a ListItem, with Text as the label and Value as the key or enum name.
	/// </summary>
	public class ProfileDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// The designer gives it DialogResult.OK, but ButtonOK_Click sets it back to None when the
		/// description has an error, which keeps the form open.
		/// </summary>
		private System.Windows.Forms.Button ButtonOK;
		private System.Windows.Forms.Label ProfileLabel;
		private System.Windows.Forms.ComboBox ComboBoxProfile;
		private System.Windows.Forms.Button ButtonCancel;
		/// <summary>
		/// Has no DialogResult, so clicking it never closes the form.
		/// </summary>
		private System.Windows.Forms.Button ButtonApply;
		private System.Windows.Forms.GroupBox ChartGroupBox;
		private System.Windows.Forms.Label ChartTypeLabel;
		/// <summary>
		/// InitPageSettings clears the three designer strings and fills the list with ListItem
		/// entries from ChartTypeList.
		/// </summary>
		private System.Windows.Forms.ComboBox ComboBoxChartType;
		private System.Windows.Forms.Label PeriodLabel;
		/// <summary>
		/// Filled by InitComponents from PeriodList. For free and trial users the monthly entry
		/// holds an empty value.
		/// </summary>
		private System.Windows.Forms.ComboBox ComboxBoxPeriod;
		private System.Windows.Forms.GroupBox IndicatorGroupBox;
		/// <summary>
		/// Editing area for a single indicator. A tree selection is copied into it, and Add and
		/// Modify read their indicator from it.
		/// </summary>
		private GARDETOR.UI.Component.IndicatorDropdown indicatorDropdown1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.LinkLabel DeleteLinkLabel;
		private System.Windows.Forms.LinkLabel ModifyLinkLabel;
		private System.Windows.Forms.LinkLabel AddLinkLabel;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Holds the profile's indicator list. getCurrent_ and MenuSaveProfile_Click read its
		/// Indicators property back.
		/// </summary>
		private GARDETOR.UI.Component.IndicatorTreeView treeViewEx1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox TextBoxDesc2;
		/// <summary>
		/// Holds the description error set by TextBoxDesc2_TextChanged, which isError reads before
		/// Apply or OK go ahead.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the controls only. Execute must be called before the lists and UI properties can
		/// be used.
		/// </summary>
		public ProfileDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileDialog));
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ProfileLabel = new System.Windows.Forms.Label();
			this.ComboBoxProfile = new System.Windows.Forms.ComboBox();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.ButtonApply = new System.Windows.Forms.Button();
			this.ChartGroupBox = new System.Windows.Forms.GroupBox();
			this.ChartTypeLabel = new System.Windows.Forms.Label();
			this.ComboBoxChartType = new System.Windows.Forms.ComboBox();
			this.PeriodLabel = new System.Windows.Forms.Label();
			this.ComboxBoxPeriod = new System.Windows.Forms.ComboBox();
			this.IndicatorGroupBox = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.DeleteLinkLabel = new System.Windows.Forms.LinkLabel();
			this.ModifyLinkLabel = new System.Windows.Forms.LinkLabel();
			this.AddLinkLabel = new System.Windows.Forms.LinkLabel();
			this.label1 = new System.Windows.Forms.Label();
			this.treeViewEx1 = new GARDETOR.UI.Component.IndicatorTreeView();
			this.indicatorDropdown1 = new GARDETOR.UI.Component.IndicatorDropdown();
			this.label3 = new System.Windows.Forms.Label();
			this.TextBoxDesc2 = new System.Windows.Forms.TextBox();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.MenuOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuSaveProfile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuAddProfile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuRenProfile = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuDelProfile = new System.Windows.Forms.ToolStripMenuItem();
			this.ChartGroupBox.SuspendLayout();
			this.IndicatorGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ButtonOK
			// 
			this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonOK.Location = new System.Drawing.Point(227, 549);
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.Size = new System.Drawing.Size(75, 23);
			this.ButtonOK.TabIndex = 31;
			this.ButtonOK.Text = "&OK";
			this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// ProfileLabel
			// 
			this.ProfileLabel.Location = new System.Drawing.Point(23, 33);
			this.ProfileLabel.Name = "ProfileLabel";
			this.ProfileLabel.Size = new System.Drawing.Size(100, 15);
			this.ProfileLabel.TabIndex = 34;
			this.ProfileLabel.Text = "Profile:";
			// 
			// ComboBoxProfile
			// 
			this.ComboBoxProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxProfile.DropDownWidth = 200;
			this.ComboBoxProfile.Location = new System.Drawing.Point(127, 33);
			this.ComboBoxProfile.MaxDropDownItems = 10;
			this.ComboBoxProfile.Name = "ComboBoxProfile";
			this.ComboBoxProfile.Size = new System.Drawing.Size(255, 21);
			this.ComboBoxProfile.TabIndex = 1;
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonCancel.Location = new System.Drawing.Point(307, 549);
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
			this.ButtonCancel.TabIndex = 31;
			this.ButtonCancel.Text = "Ca&ncel";
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// ButtonApply
			// 
			this.ButtonApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonApply.Location = new System.Drawing.Point(147, 549);
			this.ButtonApply.Name = "ButtonApply";
			this.ButtonApply.Size = new System.Drawing.Size(75, 23);
			this.ButtonApply.TabIndex = 31;
			this.ButtonApply.Text = "&Apply";
			this.ButtonApply.Click += new System.EventHandler(this.ButtonApply_Click);
			// 
			// ChartGroupBox
			// 
			this.ChartGroupBox.Controls.Add(this.ChartTypeLabel);
			this.ChartGroupBox.Controls.Add(this.ComboBoxChartType);
			this.ChartGroupBox.Controls.Add(this.PeriodLabel);
			this.ChartGroupBox.Controls.Add(this.ComboxBoxPeriod);
			this.ChartGroupBox.Location = new System.Drawing.Point(13, 131);
			this.ChartGroupBox.Name = "ChartGroupBox";
			this.ChartGroupBox.Size = new System.Drawing.Size(369, 77);
			this.ChartGroupBox.TabIndex = 41;
			this.ChartGroupBox.TabStop = false;
			this.ChartGroupBox.Text = "Chart settings:-";
			// 
			// ChartTypeLabel
			// 
			this.ChartTypeLabel.Location = new System.Drawing.Point(12, 46);
			this.ChartTypeLabel.Name = "ChartTypeLabel";
			this.ChartTypeLabel.Size = new System.Drawing.Size(100, 15);
			this.ChartTypeLabel.TabIndex = 44;
			this.ChartTypeLabel.Text = "Chart Type:";
			// 
			// ComboBoxChartType
			// 
			this.ComboBoxChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBoxChartType.Items.AddRange(new object[] {
            "Candle Stick",
            "OHLC",
            "Lines"});
			this.ComboBoxChartType.Location = new System.Drawing.Point(116, 46);
			this.ComboBoxChartType.Name = "ComboBoxChartType";
			this.ComboBoxChartType.Size = new System.Drawing.Size(125, 21);
			this.ComboBoxChartType.TabIndex = 4;
			// 
			// PeriodLabel
			// 
			this.PeriodLabel.Location = new System.Drawing.Point(12, 19);
			this.PeriodLabel.Name = "PeriodLabel";
			this.PeriodLabel.Size = new System.Drawing.Size(100, 15);
			this.PeriodLabel.TabIndex = 42;
			this.PeriodLabel.Text = "Time Period:";
			// 
			// ComboxBoxPeriod
			// 
			this.ComboxBoxPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboxBoxPeriod.Location = new System.Drawing.Point(116, 19);
			this.ComboxBoxPeriod.Name = "ComboxBoxPeriod";
			this.ComboxBoxPeriod.Size = new System.Drawing.Size(125, 21);
			this.ComboxBoxPeriod.TabIndex = 3;
			// 
			// IndicatorGroupBox
			// 
			this.IndicatorGroupBox.Controls.Add(this.label2);
			this.IndicatorGroupBox.Controls.Add(this.DeleteLinkLabel);
			this.IndicatorGroupBox.Controls.Add(this.ModifyLinkLabel);
			this.IndicatorGroupBox.Controls.Add(this.AddLinkLabel);
			this.IndicatorGroupBox.Controls.Add(this.label1);
			this.IndicatorGroupBox.Controls.Add(this.treeViewEx1);
			this.IndicatorGroupBox.Controls.Add(this.indicatorDropdown1);
			this.IndicatorGroupBox.Location = new System.Drawing.Point(13, 214);
			this.IndicatorGroupBox.Name = "IndicatorGroupBox";
			this.IndicatorGroupBox.Size = new System.Drawing.Size(369, 329);
			this.IndicatorGroupBox.TabIndex = 42;
			this.IndicatorGroupBox.TabStop = false;
			this.IndicatorGroupBox.Text = "Indicators:-";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 305);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(169, 13);
			this.label2.TabIndex = 66;
			this.label2.Text = "Drag parent indicator to reposition.";
			// 
			// DeleteLinkLabel
			// 
			this.DeleteLinkLabel.AutoSize = true;
			this.DeleteLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.DeleteLinkLabel.Location = new System.Drawing.Point(312, 305);
			this.DeleteLinkLabel.Name = "DeleteLinkLabel";
			this.DeleteLinkLabel.Size = new System.Drawing.Size(47, 13);
			this.DeleteLinkLabel.TabIndex = 10;
			this.DeleteLinkLabel.TabStop = true;
			this.DeleteLinkLabel.Text = "Remove";
			// 
			// ModifyLinkLabel
			// 
			this.ModifyLinkLabel.AutoSize = true;
			this.ModifyLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ModifyLinkLabel.Location = new System.Drawing.Point(321, 133);
			this.ModifyLinkLabel.Name = "ModifyLinkLabel";
			this.ModifyLinkLabel.Size = new System.Drawing.Size(38, 13);
			this.ModifyLinkLabel.TabIndex = 8;
			this.ModifyLinkLabel.TabStop = true;
			this.ModifyLinkLabel.Text = "Modify";
			// 
			// AddLinkLabel
			// 
			this.AddLinkLabel.AutoSize = true;
			this.AddLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddLinkLabel.Location = new System.Drawing.Point(287, 133);
			this.AddLinkLabel.Name = "AddLinkLabel";
			this.AddLinkLabel.Size = new System.Drawing.Size(26, 13);
			this.AddLinkLabel.TabIndex = 7;
			this.AddLinkLabel.TabStop = true;
			this.AddLinkLabel.Text = "Add";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 133);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(107, 13);
			this.label1.TabIndex = 62;
			this.label1.Text = "Selected Indicator(s):";
			// 
			// treeViewEx1
			// 
			this.treeViewEx1.Indicators = new string[] {
        ""};
			this.treeViewEx1.IndicatorString = "";
			this.treeViewEx1.Location = new System.Drawing.Point(15, 151);
			this.treeViewEx1.Name = "treeViewEx1";
			this.treeViewEx1.SelectedIndicator = ((GARDETOR.Data.Financial.IndicatorInfo)(resources.GetObject("treeViewEx1.SelectedIndicator")));
			this.treeViewEx1.Size = new System.Drawing.Size(344, 151);
			this.treeViewEx1.TabIndex = 9;
			// 
			// indicatorDropdown1
			// 
			this.indicatorDropdown1.Location = new System.Drawing.Point(6, 18);
			this.indicatorDropdown1.Name = "indicatorDropdown1";
			this.indicatorDropdown1.SelectedIndicator = ((GARDETOR.Data.Financial.IndicatorInfo)(resources.GetObject("indicatorDropdown1.SelectedIndicator")));
			this.indicatorDropdown1.SelectIndicatorEnable = true;
			this.indicatorDropdown1.Size = new System.Drawing.Size(345, 112);
			this.indicatorDropdown1.TabIndex = 6;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(23, 59);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 46);
			this.label3.TabIndex = 43;
			this.label3.Text = "Description: (Max 600 chars)";
			// 
			// TextBoxDesc2
			// 
			this.TextBoxDesc2.Location = new System.Drawing.Point(127, 59);
			this.TextBoxDesc2.MaxLength = 600;
			this.TextBoxDesc2.Multiline = true;
			this.TextBoxDesc2.Name = "TextBoxDesc2";
			this.TextBoxDesc2.Size = new System.Drawing.Size(255, 66);
			this.TextBoxDesc2.TabIndex = 2;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuOptions});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(394, 24);
			this.menuStrip1.TabIndex = 44;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// MenuOptions
			// 
			this.MenuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuSaveProfile,
            this.toolStripMenuItem1,
            this.MenuAddProfile,
            this.MenuRenProfile,
            this.MenuDelProfile});
			this.MenuOptions.Name = "MenuOptions";
			this.MenuOptions.Size = new System.Drawing.Size(56, 20);
			this.MenuOptions.Text = "&Options";
			// 
			// MenuSaveProfile
			// 
			this.MenuSaveProfile.Name = "MenuSaveProfile";
			this.MenuSaveProfile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.MenuSaveProfile.Size = new System.Drawing.Size(185, 22);
			this.MenuSaveProfile.Text = "Save profile";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(182, 6);
			// 
			// MenuAddProfile
			// 
			this.MenuAddProfile.Name = "MenuAddProfile";
			this.MenuAddProfile.Size = new System.Drawing.Size(185, 22);
			this.MenuAddProfile.Text = "Add new profile";
			// 
			// MenuRenProfile
			// 
			this.MenuRenProfile.Name = "MenuRenProfile";
			this.MenuRenProfile.Size = new System.Drawing.Size(185, 22);
			this.MenuRenProfile.Text = "Rename profile";
			// 
			// MenuDelProfile
			// 
			this.MenuDelProfile.Name = "MenuDelProfile";
			this.MenuDelProfile.ShortcutKeys = ((System.Windows.Forms.Keys)((((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton)
						| System.Windows.Forms.Keys.Back)
						| System.Windows.Forms.Keys.Space)
						| System.Windows.Forms.Keys.Control))));
			this.MenuDelProfile.Size = new System.Drawing.Size(185, 22);
			this.MenuDelProfile.Text = "Delete profile";
			// 
			// ProfileDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(394, 579);
			this.Controls.Add(this.TextBoxDesc2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.IndicatorGroupBox);
			this.Controls.Add(this.ChartGroupBox);
			this.Controls.Add(this.ProfileLabel);
			this.Controls.Add(this.ComboBoxProfile);
			this.Controls.Add(this.ButtonOK);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonApply);
			this.Controls.Add(this.menuStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProfileDialog";
			this.Text = "Profile properties...";
			this.ChartGroupBox.ResumeLayout(false);
			this.IndicatorGroupBox.ResumeLayout(false);
			this.IndicatorGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Key of the profile last loaded by ProfileComboBox_SelectedIndexChanged. It is compared
		/// with each new selection so the same profile is not reloaded.
		/// </summary>
		private string lastProfile_= string.Empty;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem MenuOptions;
		private System.Windows.Forms.ToolStripMenuItem MenuAddProfile;
		private System.Windows.Forms.ToolStripMenuItem MenuSaveProfile;
		private System.Windows.Forms.ToolStripMenuItem MenuRenProfile;
		private System.Windows.Forms.ToolStripMenuItem MenuDelProfile;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		/// <summary>
		/// The latest ProfileInfo, set by Execute or applySettings_. ChartPropertiesChanged
		/// receives this object.
		/// </summary>
		private ProfileInfo profileInfo_;
		
		private PluginManager pmanager_;
		/// <summary>
		/// The user type decides both the disabled monthly period and the isAllowChart profile
		/// limit.
		/// </summary>
		private UserType ut_;
		/// <summary>
		/// Number of profiles, counted from the start of the list, that free and trial users may
		/// use.
		/// </summary>
		private int freeprofilesize_;

		#region [Propertie(s)]		
		/// <summary>
		/// Key of the selected profile, taken from the item's Value. UIDescription returns the Text
		/// of the same item.
		/// </summary>
		private string UIProfile
		{
			get
			{
				// Requires a selected profile. With SelectedIndex at -1 the indexer throws.
				ListItem item = (ListItem) ComboBoxProfile.Items[ComboBoxProfile.SelectedIndex];
				return item.Value;
			}
		}
		private string UIDescription
		{
			get
			{
				ListItem item = (ListItem) ComboBoxProfile.Items[ComboBoxProfile.SelectedIndex];
				return item.Text;
			}
		}
		/// <summary>
		/// Turns the selected item's Value, an enum name such as "dpWeekly", back into a DataPeriod
		/// by string comparison.
		/// </summary>
		private DataPeriod UIDataPeriod
		{
			get
			{
				DataPeriod val = DataPeriod.dpDaily ;
				ListItem item = (ListItem) ComboxBoxPeriod.Items[ComboxBoxPeriod.SelectedIndex];
				if (item.Value == DataPeriod.dpDaily.ToString())
				{
					val = DataPeriod.dpDaily ;
				}
				else if (item.Value == DataPeriod.dpWeekly.ToString())
				{
					val = DataPeriod.dpWeekly ;
				}
				else
				{
					// Any value other than daily or weekly becomes monthly. This includes the
					// empty value of the "(disabled)" item.
					val = DataPeriod.dpMonthly ;
				}
				return val;
			}
		}		
		/// <summary>
		/// Uses the same string match against the six names in ChartTypeList. For example, "ctHigh"
		/// gives ChartType.ctHigh and "ctClose" reaches the final branch.
		/// </summary>
		private ChartType UIChartType
		{
			get
			{
				ChartType val = ChartType.ctCandle ;
				ListItem item = (ListItem) ComboBoxChartType.Items[ComboBoxChartType.SelectedIndex];
				if (item.Value == ChartType.ctCandle.ToString())
				{
					val = ChartType.ctCandle ;
				}
				else if (item.Value == ChartType.ctStick.ToString())
				{
					val = ChartType.ctStick ;
				}
				else if (item.Value == ChartType.ctOpen.ToString())
				{
					val = ChartType.ctOpen ;
				}
				else if (item.Value == ChartType.ctHigh.ToString())
				{
					val = ChartType.ctHigh ;
				}
				else if (item.Value == ChartType.ctLow.ToString())
				{
					val = ChartType.ctLow ;
				}
				else
				{
					// Unmatched values fall through to ctClose.
					val = ChartType.ctClose ;
				}
				return val;
			}
		}
		#endregion

		#region [_Constructor(s)]

		/// <summary>
		/// cp is passed by ref so the caller gets back the profile that was actually loaded, which
		/// may be the copy returned from Add or the stored profile with the same description. A cp
		/// that already has a key skips both branches and is loaded as given.
		/// </summary>
		public void Execute(PluginManager pmanager, UserType ut, ref ProfileInfo cp, int FreeProfileSize)
		{
			pmanager_ = pmanager;
			ut_		  = ut;
			freeprofilesize_	= FreeProfileSize;
			// pmanager_ must be set first, because InitPageSettings passes it to the indicator
			// tree.
			InitPageSettings();
			InitComponents(ut);
			
			Profiler p = new Profiler();
			// Existence is checked by description, not by profile key.
			bool isExists = p.isExists(cp.Description);

			// A profile with no key and an unknown description is offered for adding. On Yes, cp
			// is replaced by the stored copy returned from Add.
			if (string.IsNullOrEmpty(cp.Profile) && isExists == false)
			{				
				// If the user answers No, cp keeps its empty key and goes on to initProfile_
				// unchanged.
				if (MessageBox.Show(string.Format("New external profile detected [{0}], auto add to profiler ?",cp.Description), 
					LocalConfig.ProductName, 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					profileInfo_ = new ProfileInfo(string.Empty,cp.Description,cp.Description2,cp.Period,cp.ChartType,cp.IndicatorList);
					cp = p.Add(profileInfo_);
				}
			}

			else if (string.IsNullOrEmpty(cp.Profile))
			{
				if (isExists)
				{
					MessageBox.Show(string.Format("External profile [{0}] already exists, load current profile.",cp.Description), 
						LocalConfig.ProductName, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Information);
					// The stored profile with the same description replaces the caller's profile.
					cp = p.GetProfile(cp.Description);
				}
			}
			
			// Runs after InitComponents, so the profile, period and description handlers are
			// already attached while the controls are being loaded.
			initProfile_(cp);
			// Snapshot of the profile as loaded. Applying overwrites it.
			profileInfo_ = new ProfileInfo(cp.Profile,cp.Description,cp.Description2,cp.Period,cp.ChartType,cp.IndicatorList);
			// The form is modeless, so Execute returns at once. Results reach the caller only
			// through ChartPropertiesChanged.
			Show();
		}

		#endregion

		#region [Private Method(s)]
		/// <summary>
		/// Puts the profile's display name in the title, for example "[Stocks] Profile
		/// properties...".
		/// </summary>
		private void initFormText_(string value)
		{
			this.Text = string.Format("[{0}] Profile properties...",value);
		}		
		/// <summary>
		/// Loads one ProfileInfo into the controls. The profile list goes through Profiler.Assign,
		/// and the period and chart type are chosen by matching each item's Value with the enum
		/// name. If nothing matches, the previous selection stays.
		/// </summary>
		private void initProfile_(ProfileInfo info)
		{
			Profiler p = new Profiler();
			p.Assign(ComboBoxProfile,info.Profile);
			TextBoxDesc2.Text = info.Description2;

			// DataPeriod.
			for(int i=0; i < ComboxBoxPeriod.Items.Count; i++)
			{
				// For free and trial users the monthly item's Value is empty, so a monthly profile
				// matches nothing here and the period selection is left as it was.
				ListItem child = (ListItem)ComboxBoxPeriod.Items[i];
				if (child.Value == info.Period.ToString())
				{
					ComboxBoxPeriod.SelectedIndex = i;
					break;
				}
			}

			// ChartType.			
			for(int i=0; i < ComboBoxChartType.Items.Count; i++)
			{
				// For example, a profile with ChartType.ctStick matches "ctStick" and selects the
				// OHLC entry at index 1.
				ListItem child = (ListItem)ComboBoxChartType.Items[i];
				if (child.Value == info.ChartType.ToString())
				{
					ComboBoxChartType.SelectedIndex = i;
					break;
				}
			}
            			
			// Indicators.
			this.treeViewEx1.Indicators = info.IndicatorList;
		}

		/// <summary>
		/// Builds the period list for the given user type. Paid users get all three entries with
		/// working values.
		/// </summary>
		private void InitComponents(UserType ut)
		{
			// Handlers are detached while the period list is refilled, so setting SelectedIndex
			// does not fire the period check. The finally block reattaches them even if filling
			// fails.
			initEvents_(false);    
			try
			{
				ComboxBoxPeriod.Items.Clear();
				// Each row is indexed as [row, 0] for the label and [row, 1] for the value,
				// matching the "label;value" layout of PeriodList.
				string[,] periods =ArrayUtil.SplittedList(PeriodList);
				for(int i=0; i < periods.GetLength(0); i++)
				{
					if (ut == UserType.utEDFree || ut == UserType.utEDTrial)
					{
						if (periods[i,1] == DataPeriod.dpMonthly.ToString())
						{
							// Free and trial users still see the monthly entry, but with an empty
							// value and a "(disabled)" suffix. PeriodComboBox_SelectedIndexChanged
							// matches that suffix.
							ComboxBoxPeriod.Items.Add(new ListItem(periods[i,0] + " (disabled)", string.Empty));
							continue;
						}
					}
					ComboxBoxPeriod.Items.Add(new ListItem(periods[i,0].ToString(),periods[i,1].ToString()));
				}

				// Index 0 is the Day entry, which is never disabled.
				ComboxBoxPeriod.SelectedIndex = 0;	
			}
			finally
			{
				initEvents_(true);
			}
		}
		
		/// <summary>
		/// Attaches or detaches the same twelve handlers. Removal works with a new delegate because
		/// delegates to the same method and target compare equal. Each call with true adds another
		/// subscription, so calls with true and false must come in pairs.
		/// </summary>
		private void initEvents_(bool isAttached)
		{
			if(isAttached)
			{
				// ------------------------------
				// Chart Preferences.
				// ------------------------------
				this.ComboBoxProfile.SelectedIndexChanged += new EventHandler(ProfileComboBox_SelectedIndexChanged); 
				this.ComboxBoxPeriod.SelectedIndexChanged += new EventHandler(PeriodComboBox_SelectedIndexChanged); 				
				this.TextBoxDesc2.TextChanged +=new EventHandler(TextBoxDesc2_TextChanged);
				
				// ------------------------------
				// Profile Options.
				// ------------------------------
				this.MenuSaveProfile.Click +=new EventHandler(MenuSaveProfile_Click);
				this.MenuAddProfile.Click +=new EventHandler(MenuAddProfile_Click);
				this.MenuRenProfile.Click +=new EventHandler(MenuRenProfile_Click);
				this.MenuDelProfile.Click +=new EventHandler(MenuDelProfile_Click);
					
				// ------------------------------
				// Indicators.
				// ------------------------------
				this.AddLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.AddLinkLabel_Clicked);
				this.ModifyLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ModifyLinkLabel_Clicked);
				this.DeleteLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.DeleteLinkLabel_Clicked);
			}
			else
			{
				// ------------------------------
				// Chart Preferences.
				// ------------------------------
				this.ComboBoxProfile.SelectedIndexChanged -= new EventHandler(ProfileComboBox_SelectedIndexChanged); 
				this.ComboxBoxPeriod.SelectedIndexChanged -= new EventHandler(PeriodComboBox_SelectedIndexChanged); 
				this.TextBoxDesc2.TextChanged -=new EventHandler(TextBoxDesc2_TextChanged);
				
				// ------------------------------
				// Profile Options.
				// ------------------------------
				this.MenuSaveProfile.Click -=new EventHandler(MenuSaveProfile_Click);
				this.MenuAddProfile.Click -=new EventHandler(MenuAddProfile_Click);
				this.MenuRenProfile.Click -=new EventHandler(MenuRenProfile_Click);
				this.MenuDelProfile.Click -=new EventHandler(MenuDelProfile_Click);
					
				// ------------------------------
				// Indicators.
				// ------------------------------
				this.AddLinkLabel.LinkClicked -= new LinkLabelLinkClickedEventHandler(this.AddLinkLabel_Clicked);
				this.ModifyLinkLabel.LinkClicked -= new LinkLabelLinkClickedEventHandler(this.ModifyLinkLabel_Clicked);
				this.DeleteLinkLabel.LinkClicked -= new LinkLabelLinkClickedEventHandler(this.DeleteLinkLabel_Clicked);

			}
		}

		/// <summary>
		/// Rejects the '|' character in the description. For example, "a|b" puts an error icon
		/// beside the box instead of showing a message.
		/// </summary>
		private void TextBoxDesc2_TextChanged(object sender, EventArgs e)
		{	
			TextBox txt =sender as TextBox;
			string input = txt.Text;
			try
			{	
				errorProvider1.Clear();
				// The error is kept in errorProvider1 and read by isError, which blocks Apply and
				// OK. Clearing it on every change lifts the block once the text is fixed.
				if (input.IndexOf('|') > -1)
				{
					throw new UserException("Symbol '|' is non valid character.");
				}						
			}
			catch(UserException ex)
			{	
				errorProvider1.SetError(txt,ex.Message);
			}
		}
		#endregion  

		#region [Initialize Routine(s).]
		/// <summary>
		/// Each entry is "label;value". The value must equal a DataPeriod member name, because
		/// UIDataPeriod and initProfile_ compare with ToString().
		/// </summary>
		private static string[] PeriodList = new string[]
		{
			"Day;dpDaily",
			"Week;dpWeekly",
			"Month;dpMonthly",
		};
		/// <summary>
		/// Uses the same "label;value" layout, where each value is a ChartType member name. The
		/// order here is the order of the list, so index 0, Candlestick, is the default.
		/// </summary>
		private static string[] ChartTypeList = new string[]
		{
			"Candlestick;ctCandle",
			"OHLC;ctStick",
			"Line(Open);ctOpen",
			"Line(High);ctHigh",
			"Line(Low);ctLow",
			"Line(Close);ctClose",
		};
		
		/// <summary>
		/// Fills the chart-type list, which does not depend on the user type, and sets up the
		/// indicator tree with the plugin manager.
		/// </summary>
		private void InitPageSettings()
		{
			this.ComboBoxChartType.Items.Clear(); 
			string[,] types =ArrayUtil.SplittedList(ChartTypeList);
			int count = 0;

			for(int i=0; i < types.GetLength(0); i++)
			{
				ComboBoxChartType.Items.Add(new ListItem(types[i,0].ToString(),types[i,1].ToString()));
			}
			// Starts on the first chart type until initProfile_ selects the profile's own.
			ComboBoxChartType.SelectedIndex = count;		

			// Initialize indicator tree view.
			this.treeViewEx1.Initialize(this.pmanager_);			
			// Attached here, outside initEvents_, so it stays attached while InitComponents
			// detaches the other handlers.
			this.treeViewEx1.AfterSelect +=new TreeViewEventHandler(this.treeViewEx1_AfterSelect);
		}

		#endregion
		
		#region [Indicator-Control Routine(s).]
		/// <summary>
		/// Copies the tree's selected indicator into the dropdown, where it can be edited and
		/// written back with Modify.
		/// </summary>
		private void treeViewEx1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			IndicatorInfo info = this.treeViewEx1.SelectedIndicator;
			this.indicatorDropdown1.SelectedIndicator = info;
		}

		/// <summary>
		/// Adds the dropdown's indicator to the tree as a new entry.
		/// </summary>
		private void AddLinkLabel_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			IndicatorInfo info = this.indicatorDropdown1.SelectedIndicator;
			// IndicatorType.itUndefined means no indicator is chosen in the dropdown.
			if (info.Type == IndicatorType.itUndefined)
			{
				this.verbose_("Invalid indicator selected.");
				return;
			}
			
			// Add returns false when the indicator is already in the tree.
			bool bOk = this.treeViewEx1.Add(info);
			if (bOk == false)
			{
				this.verbose_("Indicator already added.");
			}
		}

		/// <summary>
		/// Replaces the tree's selected indicator with the dropdown's settings. The undefined check
		/// is the same as in Add.
		/// </summary>
		private void ModifyLinkLabel_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			IndicatorInfo info = this.indicatorDropdown1.SelectedIndicator;
			if (info.Type == IndicatorType.itUndefined)
			{
				this.verbose_("Invalid indicator selected.");
				return;
			}

			this.treeViewEx1.SelectedIndicator = info;
		}

		/// <summary>
		/// Removes the tree's selected entry unless it is the price chart.
		/// </summary>
		private void DeleteLinkLabel_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
		{		
			// The price chart must always stay in the tree.
			if (this.treeViewEx1.SelectedIndicator.Type == IndicatorType.itPrice)
			{
				this.verbose_("Can not delete price chart.");
				return;
			}
			this.treeViewEx1.Remove();
		}

		/// <summary>
		/// Shows an information box titled with the product name.
		/// </summary>
		private void verbose_(string message)
		{
			MessageBox.Show(message,
				LocalConfig.ProductName, 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Information);
		}

		/// <summary>
		/// Builds an item with the indicator's description as its text and its UniqueId as its
		/// value.
		/// </summary>
		private void AddToList(ListBox listbox, IndicatorInfo indicator, int index)
		{
			ListItem item = new ListItem(new IndicatorEx().ToDescription(indicator), indicator.UniqueId);                       
			// An index of -1 appends; any other index inserts at that position.
			if (index == - 1)
			{
				listbox.Items.Add(item);	
			}
			else
			{
				listbox.Items.Insert(index, item);	
			}
		}   
		#endregion
		
		#region [Inner Event(s).]
		
		// ------------------------------
		// Event Declaration.
		// ------------------------------
		public delegate void ChartPropertiesChangedDelegate(ProfileInfo info);
		/// <summary>
		/// Raised on Apply and OK with the settings currently shown.
		/// </summary>
		public event ChartPropertiesChangedDelegate ChartPropertiesChanged;
		
		/// <summary>
		/// Enables child user control apply properties to parents.
		/// </summary>
		private void applySettings_(DialogResult dr)
		{					
			ListItem item = null;
			item = (ListItem) this.ComboxBoxPeriod.Items[this.ComboxBoxPeriod.SelectedIndex];
			// The disabled monthly item has an empty value, so it fails this test. In that case
			// nothing is raised and DialogResult is left unchanged.
			if (item.Value == DataPeriod.dpDaily.ToString() ||
				item.Value == DataPeriod.dpWeekly.ToString() ||
				item.Value == DataPeriod.dpMonthly.ToString() )
			{
				// Passing false reads the controls without saving, since Apply and OK have already
				// saved through getCurrent_(true).
				this.profileInfo_ = this.getCurrent_(false);				
				if (ChartPropertiesChanged !=null)
				{
					ChartPropertiesChanged(this.profileInfo_);				
				}

				// Apply passes None so the form stays open, and OK passes OK.
				this.DialogResult = dr;			
			}
		}
		#endregion

		#region _SaveChanges_
		/// <summary>
		/// Builds a ProfileInfo from every control, and writes it through Profiler.Update when
		/// isSave is true. A profile, period and chart type must be selected, because each UI
		/// property indexes by SelectedIndex.
		/// </summary>
		private ProfileInfo getCurrent_(bool isSave)
		{
			ProfileInfo info	  = new ProfileInfo();
			info.Profile		  = this.UIProfile;
			info.Description	  = this.UIDescription;
			info.Description2	  = this.TextBoxDesc2.Text;
			info.Period			  = this.UIDataPeriod;
			info.ChartType		  = this.UIChartType;
			info.IndicatorList	  = this.treeViewEx1.Indicators;
			if (isSave)
			{
				Profiler p = new Profiler();			
				p.Update(info);
			}
			return info;
		}
		#endregion

		#region _Button_Action_
		/// <summary>
		/// Checks for errors, saves, applies the free-tier limit, then applies the settings. Unlike
		/// OK, the form stays open and is brought to the front.
		/// </summary>
		private void ButtonApply_Click(object sender, System.EventArgs e)
		{	
			if (isError())
			{	
				this.DialogResult = DialogResult.None;
				return; 
			}

			// The profile is saved here, before the free-tier check, so an over-limit profile
			// still keeps its edits. The chart then gets the first profile, because the selection
			// is reset below and applySettings_ reads the controls afterwards.
			ProfileInfo info = getCurrent_(true);
			try
			{
				if (!isAllowChart)
				{
					MessageBox.Show(string.Format("Freeware version has limited useable profiles.\nProfile [{0}] saved.",info.Description), 
						LocalConfig.ProductName, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Information);
					// Changing the index fires ProfileComboBox_SelectedIndexChanged, which loads
					// profile 0 into the controls before the finally block applies them.
					this.ComboBoxProfile.SelectedIndex = 0;
				}
			}
			finally
			{		
				applySettings_(DialogResult.None);
				this.BringToFront();
			}
		}
		
		/// <summary>
		/// Only the description error is checked.
		/// </summary>
		private bool isError()
		{
			bool isError = false;
			string errIndicator = this.errorProvider1.GetError(this.TextBoxDesc2);
			
			if (!string.IsNullOrEmpty(errIndicator))
			{
				MessageBox.Show("There is an error in description.",
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
				this.TextBoxDesc2.Focus();
				isError = true;
			}
			return isError;
		}

		/// <summary>
		/// Takes the same steps as Apply but closes the form, because applySettings_ receives OK.
		/// If saving throws, the finally block still applies and disposes, and the exception
		/// continues past this handler.
		/// </summary>
		private void ButtonOK_Click(object sender, System.EventArgs e)
		{	
			// DialogResult.None keeps the form open after a blocked OK.
			if (isError())
			{
				this.DialogResult = DialogResult.None;
				return;
			}
			try
			{
				ProfileInfo info = getCurrent_(true);
				if (!isAllowChart)
				{
					MessageBox.Show(string.Format("Freeware version has limited useable profiles.\nProfile [{0}] saved.",info.Description), 
						LocalConfig.ProductName, 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Information);
					this.ComboBoxProfile.SelectedIndex = 0;
				}
			}
			finally
			{	
				applySettings_(DialogResult.OK);
				// The form is disposed after the event is raised and DialogResult is set.
				this.Dispose();	
			}
		}

		private bool isAllowChart
		{
			get
			{
				bool isTrue = true;
				if (ut_ == UserType.utEDFree || ut_ == UserType.utEDTrial)
				{
					int index = ComboBoxProfile.SelectedIndex;
					// Only the first freeprofilesize_ entries are usable. For example, with
					// freeprofilesize_ = 3, indexes 0 to 2 pass and index 3 or higher fails. Paid
					// users always pass.
					if ( index > freeprofilesize_-1)
					{				
						isTrue = false;				
					}
				}
				return isTrue;
			}
		}

		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{	
			// Closes without saving and without raising ChartPropertiesChanged.
			this.Dispose();
		}

		/// <summary>
		/// Loads the newly selected profile from storage into the controls and the title. Past the
		/// free limit it only warns, and the selection stays where it is.
		/// </summary>
		private void ProfileComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = ComboBoxProfile.SelectedIndex;
			ListItem item = (ListItem) ComboBoxProfile.Items[index];
			string profile =item.Value;
			// Reselecting the profile already loaded does not reload it, so edits in the controls
			// survive. lastProfile_ starts empty, so the first selection with a non-empty value
			// always loads.
			if( this.lastProfile_ == profile)
			{
				return;
			}
			
			this.lastProfile_ = profile;
			this.initFormText_(item.Text);
			Profiler p = new Profiler();
			// Looks up the stored profile by its key.
			ProfileInfo val = p[profile];			
			this.initProfile_(val);
			
			if (!isAllowChart)
			{				
				MessageBox.Show("Freeware version has limited useable profiles.\nClick Apply or OK will save profile changes but disabled.", 
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
			}
		}

		private void PeriodComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reads the displayed text, not the item's value.
			ComboBox cbx =sender as ComboBox;
			string input = cbx.Text;
			
			// Depends on the "(disabled)" text added in InitComponents. Index 0 is the daily
			// entry, which never carries it.
			if (input.IndexOf("disabled") >= 0)
			{
				MessageBox.Show("Data period not supported.", 
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);				
				// Setting index 0 fires this handler again. The Day text has no "disabled", so it
				// stops there.
				cbx.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Save current profile.
		/// </summary>		
		private void MenuSaveProfile_Click(object sender, EventArgs e)
		{
			// Only persists the profile. The chart is not updated and ChartPropertiesChanged is
			// not raised.
			ListItem lx		= (ListItem) ComboBoxProfile.Items[ComboBoxProfile.SelectedIndex];
			string profile	= lx.Value;
			string desc1	= lx.Text;
			string desc2	= TextBoxDesc2.Text;
			
			try
			{
				// Unlike Apply and OK, no isError or free-tier check runs before this save.
				ProfileInfo pi = new ProfileInfo(profile, 
					desc1, 
					desc2, 
					this.UIDataPeriod,
					this.UIChartType,
					treeViewEx1.Indicators);
				
				Profiler p = new Profiler();
				p.Update(pi);
				MessageBox.Show(string.Format("Profile [{0}] saved.",desc1),
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
			}
			catch(Exception ex)
			{
				MessageBox.Show(string.Format("Save profile [{0}] failed.\nState: {1}",profile,ex.Message),
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}	
		
		/// <summary>
		/// Creates a profile with the name the user enters and copies the current period, chart
		/// type and indicators into it. It then loads the new profile into the controls.
		/// </summary>
		private void MenuAddProfile_Click(object sender, EventArgs e)
		{
			string input = "New Profile";
			ProfileNameEdit pne = new ProfileNameEdit();
			// On OK the edited name is written back into input. The name dialog is disposed as
			// soon as its result is read.
			bool isOk = pne.Execute("New profile", ref input);
			pne.Dispose();

			// Cancelling the name dialog leaves storage and controls unchanged.
			if (!isOk) 
			{
				return;
			}

			try
			{
				ProfileInfo pi = new ProfileInfo(string.Empty, 
					input, 
					string.Empty, 
					this.UIDataPeriod,
					this.UIChartType,
					treeViewEx1.Indicators);
				
				Profiler p = new Profiler();
				// Add returns the stored profile, which carries its new key.
				pi = p.Add(pi);
				initProfile_(pi);			
				
				// The stored profile keeps the indicator list copied from the current tree. Only
				// the displayed tree is reset to price and volume charts, and those reach storage
				// on the next save.
				this.treeViewEx1.Clear();
				this.treeViewEx1.Add(new IndicatorInfo(IndicatorType.itPrice, false));				
				this.treeViewEx1.Add(new IndicatorInfo(IndicatorType.itVolume, false));

				MessageBox.Show(string.Format("New profile [{0}] added.",input),
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
			}
			catch(Exception ex)
			{
				MessageBox.Show(string.Format("Add new profile [{0}] failed.\nState: {1}",input,ex.Message),
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Asks for a new name, starting from the current one. On OK, Profiler.Rename returns the
		/// updated profile, which is reloaded and shown in the title.
		/// </summary>
		private void MenuRenProfile_Click(object sender, EventArgs e)
		{
			ListItem lx = (ListItem) ComboBoxProfile.Items[ComboBoxProfile.SelectedIndex];
			string val	= lx.Value;
			string name	= lx.Text;
			ProfileNameEdit pne = new ProfileNameEdit();
			
			bool isOk = pne.Execute("Rename profile", ref name);
			pne.Dispose();
			
			if (!isOk) 
			{ 
				return;
			}

			Profiler p = new Profiler();
			// The stored key is used, so only the display name changes.
			ProfileInfo info = p.Rename(lx.Value, name);
			initProfile_(info);
			initFormText_(name);
		}

		private void MenuDelProfile_Click(object sender, EventArgs e)
		{
			ListItem lx = (ListItem) ComboBoxProfile.Items[ComboBoxProfile.SelectedIndex];
			// At least one profile must remain.
			if (ComboBoxProfile.Items.Count == 1)
			{
				MessageBox.Show(string.Format("Can not completely delete all profile."),
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
				return;
			}

			// The default profile can never be deleted.
			if (lx.Value == ProfileInfo.DefaultProfile)
			{
				MessageBox.Show(string.Format("Can not delete default profile."),
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
				return;
			}

			DialogResult dr = MessageBox.Show(string.Format("Delete profile [{0}] ?",lx.Text),
											LocalConfig.ProductName,
											MessageBoxButtons.OKCancel,
											MessageBoxIcon.Question);
			// Only OK goes on. Cancel returns with nothing removed.
			if (dr == DialogResult.Cancel) 
			{
				return;
			}

			Profiler p = new Profiler();
			// The profile is removed from storage first, then from the list, and the new first
			// entry is loaded into the controls.
			p.Remove(lx.Value);
			ComboBoxProfile.Items.RemoveAt(ComboBoxProfile.SelectedIndex);
			ComboBoxProfile.SelectedIndex = 0;
			lx = (ListItem) ComboBoxProfile.Items[0];
			initProfile_(p[lx.Value] );

		}
		#endregion
	}
}
