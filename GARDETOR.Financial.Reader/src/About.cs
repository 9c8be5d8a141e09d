using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using GARDETOR.UI.Component;
using GARDETOR.UI.Financial;
using GARDETOR.Systems;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.Financial.Reader
{
	public class About : BaseUIForm
	{
		private PictureBox LogoPictureBox;
		private Label TitleLabel;
		private Label VersionLabel;
		private LinkLabel UrlLinkLabel;
		private Button OKButton;
		private ColumnHeader FilesHeader;
		private ColumnHeader DateTimeHeader;
		private ListView FileListView;
		private Label CopyrightLabel;
		private Label WarningLabel;
		private Label SeparatorLabel;
		private Label RegLabel;
		private System.ComponentModel.Container components = null;

		public About()
		{
			this.InitializeComponent();
			// The version check waits for activation, so the dialog is already on screen before
			// the check runs.
			this.Activated += new EventHandler(About_Activated);
			// OnCheckUpgradeFail comes from the base form; this handler ignores its message and
			// only changes the link's visibility.
			this.OnCheckUpgradeFail += new OnCheckUpgradeFailDelegate(About_OnCheckUpgradeFail);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
			this.LogoPictureBox = new PictureBox();
			this.TitleLabel = new Label();
			this.VersionLabel = new Label();
			this.UrlLinkLabel = new LinkLabel();
			this.OKButton = new Button();
			this.FileListView = new ListView();
			this.FilesHeader = new ColumnHeader();
			this.DateTimeHeader = new ColumnHeader();
			this.CopyrightLabel = new Label();
			this.WarningLabel = new Label();
			this.SeparatorLabel = new Label();
			this.RegLabel = new Label();
			this.RegisterLinkLabel = new LinkLabel();
			this.LinkCheckUpgrade = new LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).BeginInit();
			this.SuspendLayout();
			// LogoPictureBox
			this.LogoPictureBox.Image = ((Image)(resources.GetObject("LogoPictureBox.Image")));
			this.LogoPictureBox.Location = new Point(8, 16);
			this.LogoPictureBox.Name = "LogoPictureBox";
			this.LogoPictureBox.Size = new Size(50, 50);
			this.LogoPictureBox.TabIndex = 5;
			this.LogoPictureBox.TabStop = false;
			// TitleLabel
			this.TitleLabel.AutoSize = true;
			this.TitleLabel.Location = new Point(77, 16);
			this.TitleLabel.Name = "TitleLabel";
			this.TitleLabel.Size = new Size(35, 13);
			this.TitleLabel.TabIndex = 6;
			this.TitleLabel.Text = "<title>";
			// VersionLabel
			this.VersionLabel.Location = new Point(77, 40);
			this.VersionLabel.Name = "VersionLabel";
			this.VersionLabel.Size = new Size(350, 30);
			this.VersionLabel.TabIndex = 7;
			this.VersionLabel.Text = "<version>";
			// UrlLinkLabel
			this.UrlLinkLabel.AutoSize = true;
			this.UrlLinkLabel.FlatStyle = FlatStyle.System;
			this.UrlLinkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
			this.UrlLinkLabel.Location = new Point(77, 115);
			this.UrlLinkLabel.Name = "UrlLinkLabel";
			this.UrlLinkLabel.Size = new Size(30, 13);
			this.UrlLinkLabel.TabIndex = 8;
			this.UrlLinkLabel.TabStop = true;
			this.UrlLinkLabel.Text = "<url>";
			this.UrlLinkLabel.Click += new EventHandler(this.UrlLinkLabel_Click);
			// OKButton
			this.OKButton.DialogResult = DialogResult.OK;
			this.OKButton.FlatStyle = FlatStyle.System;
			this.OKButton.Location = new Point(212, 140);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new Size(90, 23);
			this.OKButton.TabIndex = 9;
			this.OKButton.Text = "&OK";
			// FileListView
			this.FileListView.BorderStyle = BorderStyle.None;
			this.FileListView.Columns.AddRange(new ColumnHeader[] {this.FilesHeader, this.DateTimeHeader});
			this.FileListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.FileListView.HoverSelection = true;
			this.FileListView.Location = new Point(80, 169);
			this.FileListView.MultiSelect = false;
			this.FileListView.Name = "FileListView";
			this.FileListView.Size = new Size(340, 175);
			this.FileListView.Sorting = SortOrder.Ascending;
			this.FileListView.TabIndex = 10;
			this.FileListView.UseCompatibleStateImageBehavior = false;
			this.FileListView.View = View.Details;
			// FilesHeader
			this.FilesHeader.Text = "Installed Files";
			this.FilesHeader.Width = 155;
			// DateTimeHeader
			this.DateTimeHeader.Text = "Date/Time Modified";
			this.DateTimeHeader.Width = 150;
			// CopyrightLabel
			this.CopyrightLabel.AutoSize = true;
			this.CopyrightLabel.Location = new Point(77, 93);
			this.CopyrightLabel.Name = "CopyrightLabel";
			this.CopyrightLabel.Size = new Size(62, 13);
			this.CopyrightLabel.TabIndex = 11;
			this.CopyrightLabel.Text = "<copyright>";
			// WarningLabel
			this.WarningLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.WarningLabel.Location = new Point(12, 352);
			this.WarningLabel.Name = "WarningLabel";
			this.WarningLabel.Size = new Size(415, 38);
			this.WarningLabel.TabIndex = 12;
			this.WarningLabel.Text = "This program is released as freeware. Please subscribe and/or purchase a licensed" +
				" copy for personal and commercial use.";
			this.WarningLabel.TextAlign = ContentAlignment.TopCenter;
			// SeparatorLabel
			this.SeparatorLabel.BorderStyle = BorderStyle.Fixed3D;
			this.SeparatorLabel.Location = new Point(12, 349);
			this.SeparatorLabel.Name = "SeparatorLabel";
			this.SeparatorLabel.Size = new Size(415, 3);
			this.SeparatorLabel.TabIndex = 13;
			// RegLabel
			this.RegLabel.AutoSize = true;
			this.RegLabel.Location = new Point(77, 71);
			this.RegLabel.Name = "RegLabel";
			this.RegLabel.Size = new Size(70, 13);
			this.RegLabel.TabIndex = 11;
			this.RegLabel.Text = "<registration>";
			// RegisterLinkLabel
			this.RegisterLinkLabel.AutoSize = true;
			this.RegisterLinkLabel.FlatStyle = FlatStyle.System;
			this.RegisterLinkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
			this.RegisterLinkLabel.Location = new Point(378, 150);
			this.RegisterLinkLabel.Name = "RegisterLinkLabel";
			this.RegisterLinkLabel.Size = new Size(46, 13);
			this.RegisterLinkLabel.TabIndex = 14;
			this.RegisterLinkLabel.TabStop = true;
			this.RegisterLinkLabel.Text = "Register";
			this.RegisterLinkLabel.Click += new EventHandler(this.RegisterLinkLabel_Click);
			// LinkCheckUpgrade
			this.LinkCheckUpgrade.AutoSize = true;
			this.LinkCheckUpgrade.FlatStyle = FlatStyle.System;
			this.LinkCheckUpgrade.LinkBehavior = LinkBehavior.NeverUnderline;
			this.LinkCheckUpgrade.Location = new Point(77, 150);
			this.LinkCheckUpgrade.Name = "LinkCheckUpgrade";
			this.LinkCheckUpgrade.Size = new Size(80, 13);
			this.LinkCheckUpgrade.TabIndex = 15;
			this.LinkCheckUpgrade.TabStop = true;
			this.LinkCheckUpgrade.Text = "Check upgrade";
			this.LinkCheckUpgrade.Visible = false;
			this.LinkCheckUpgrade.Click += new EventHandler(this.LinkCheckUpgrade_Click);
			// About
			this.AutoScaleBaseSize = new Size(5, 13);
			this.BackColor = SystemColors.Window;
			this.ClientSize = new Size(434, 393);
			this.Controls.Add(this.LinkCheckUpgrade);
			this.Controls.Add(this.RegisterLinkLabel);
			this.Controls.Add(this.SeparatorLabel);
			this.Controls.Add(this.WarningLabel);
			this.Controls.Add(this.RegLabel);
			this.Controls.Add(this.CopyrightLabel);
			this.Controls.Add(this.UrlLinkLabel);
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.TitleLabel);
			this.Controls.Add(this.FileListView);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.LogoPictureBox);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "About...";
			((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

        /// <summary>
        /// Set to true before the check runs, so later Activated events return at once.
        /// </summary>
        private bool activated_ { get; set; }
        /// <summary>
        /// Execute sets this before ShowDialog, which guarantees the value is in place when
        /// About_Activated reads it.
        /// </summary>
        private bool isconnected_ { get; set; }
        private LinkLabel LinkCheckUpgrade;
		private LinkLabel RegisterLinkLabel;

		private void About_Activated(object sender, System.EventArgs e)
		{
			// Activated fires every time the dialog regains focus, so this guard keeps the version
			// check to one run per dialog instance.
			if (this.activated_) return;

			// Paints the dialog so "[Checking version...]" shows before the version check runs.
			this.Refresh();
			Application.DoEvents();

			this.activated_ = true;
			string updver;
			// The stored connection flag is passed on, and the text placed in updver is shown next
			// to CurrentVersion below.
			this.isUpgradeAvailable(AppMode.NFR, this.isconnected_, out updver);

			// The current version is followed by whatever text the check put in updver.
			this.VersionLabel.Text = this.CurrentVersion + " " + updver;
		}

		private void About_OnCheckUpgradeFail(string message)
		{
			// The Check upgrade link starts hidden and only appears after a failed check, so the
			// user can open the upgrade page in a browser.
			this.LinkCheckUpgrade.Visible = true;
		}

		/// <summary>
		/// Fills the labels and lists the DLLs, then shows the dialog modally. isConnected is
		/// stored here and used by the version check when the dialog is first activated.
		/// </summary>
		public void Execute(UserSession us, bool isConnected)
		{
			DateTime stamp = DateTime.Now;

			this.TitleLabel.Text = LocalConfig.ProductName + " - " + "Profiting From The Right Beat";
			this.UrlLinkLabel.Text = LocalConfig.CompanyUrl;
			this.CopyrightLabel.Text = LocalConfig.CompanyCopyright;

			this.initLabel_();
			this.isconnected_ = isConnected;

			// Get the current directory installation
			string dir = Directory.GetCurrentDirectory();
			// GetCurrentDirectory is the process working directory, so only DLLs in the folder the
			// program was started from are listed.
			string[] files = Directory.GetFiles(dir, "*.dll");

			// Set the file list control into the program folder
			this.FileListView.Items.Clear();
			for (int i = 0; i < files.Length; i++)
			{
				// The last piece of the split path is the bare file name, for example
				// "C:\App\Core.dll" becomes "Core.dll".
				string[] file = files[i].Split(Path.DirectorySeparatorChar);
				DateTime date = File.GetLastWriteTime(files[i]);
				// Date and time use the current culture's short formats and are joined by one
				// space.
				string modified = date.ToShortDateString() + " " + date.ToShortTimeString();

				this.FileListView.Items.Add(new ListViewItem(new String[] { file[file.Length - 1], modified }));
			}
			// The list sorts ascending, so this summary row is placed among the file names by its
			// text rather than always last.
			this.FileListView.Items.Add(new ListViewItem(new String[] { "Total Files: " + files.Length, String.Empty }));
			this.FileListView.Refresh();

			this.ShowDialog();
		}

		private void initLabel_()
		{
			this.VersionLabel.Text = "[Checking version...]";
			// Reads the key from the base form's Config, so it shows whatever that config held
			// when it was last loaded.
			this.RegLabel.Text = String.IsNullOrEmpty(this.Config.prop.AppRegisterKey) ? "(Unregistered copy)" : "Registered key: " + this.Config.prop.AppRegisterKey;
		}

		private void UrlLinkLabel_Click(object sender, System.EventArgs e)
		{
			// The label displays CompanyUrl, but clicking it opens PhysicalUrl, a different
			// setting.
			Process.Start(LocalConfig.PhysicalUrl);
		}

		private void RegisterLinkLabel_Click(object sender, EventArgs e)
		{
			Register r = new Register();
			DialogResult result = r.Execute();
			// The Register form is disposed as soon as its result is read, since only the
			// DialogResult is needed afterwards.
			r.Dispose();

			if (result == DialogResult.OK)
			{
				// Reload is called first, so a key saved by the Register dialog is visible here.
				// If the result is OK but the key is still empty, no message appears and the user
				// type is left unchanged.
				this.Config.Reload();
				bool hasregkey = !String.IsNullOrEmpty(this.Config.prop.AppRegisterKey);
				if (hasregkey)
				{
					LocalConfig.LogonUserType = UserType.Paid;
					MessageBox.Show("Registration key saved.", LocalConfig.ProductName, MessageBoxButtons.OK);
				}

				// Re-run so RegLabel shows the new key or still shows the unregistered text.
				this.initLabel_();
				// The Register link must not close the About dialog, so DialogResult is reset to
				// None in both branches.
				this.DialogResult = DialogResult.None;
			}
			else
			{
				this.DialogResult = DialogResult.None;
			}
		}

		private void LinkCheckUpgrade_Click(object sender, EventArgs e)
		{
			const string UPGRADE_QUERY = @"/portfolio/opened/checkupdate.aspx?id=1&ver=";
			string url;

			string assemblever = Assembly.GetExecutingAssembly().GetName().Version.ToString();

			url = this.Config.general.HttpUrl + UPGRADE_QUERY + assemblever;

			Process.Start(url);
		}
	}
}
