/*
 * Shows a window that lists a user's end-of-day data packages in a grid, then downloads and
 * imports the checked ones. Execute stores the mode, builds the view helper and fills the grid
 * through initializeView_, which fetches the package list from the server and keeps only the user
 * types that belong to that mode. Download_Click walks the rows and maps each checked row's user
 * type to an egalmeza and a target folder. It downloads through one EodDownloadAgent, imports
 * through a second, and then reloads the grid. Progress goes to the Status tab through verbose_
 * and to OnEodDownloadComplete subscribers, and Close_Click turns a completed download into an OK
 * dialog result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;

using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;

using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.UI.Financial
{
    public class EodDownload : BaseViewFormEx
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuDownload;
        private System.Windows.Forms.ToolStripMenuItem MenuDownloadNow;
        private System.Windows.Forms.ToolStripMenuItem MenuRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuClose;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton ButtonClose;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton ButtonDownloadNow;
        private System.Windows.Forms.ToolStripButton ButtonRefresh;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ListBox StatusListBox;

        /// <summary>
        /// Connection flag given to the constructor. When it is false, the Activated handler
        /// disables download and refresh, and Execute also hands it to the view helper.
        /// </summary>
        private bool isconnected_;
        private UserSession session_;
        private AppMode mode_;
        /// <summary>
        /// Set to true after a run in which at least one row was downloaded and imported without an
        /// exception. Nothing resets it, so Close_Click still returns OK after a later run fails.
        /// </summary>
        private bool isdownloaded_;

        #region "Component(s)"
        /// <summary>
        /// Disposes the designer component container when called from Dispose(), then lets the base
        /// form release everything else.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region "Initialize Component(s)"
        /// <summary>
        /// Builds the menu, the toolbar and the two tabs. The grid itself is added to panel1 later
        /// by InitializeEvent, and no click handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EodDownload));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuDownloadNow = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.ButtonClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ButtonDownloadNow = new System.Windows.Forms.ToolStripButton();
            this.ButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.StatusListBox = new System.Windows.Forms.ListBox();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuDownload});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(742, 24);
            this.menuStrip1.TabIndex = 23;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuDownload
            // 
            this.MenuDownload.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuDownloadNow,
            this.MenuRefresh,
            this.toolStripMenuItem1,
            this.MenuClose});
            this.MenuDownload.Name = "MenuDownload";
            this.MenuDownload.Size = new System.Drawing.Size(66, 20);
            this.MenuDownload.Text = "&Download";
            // 
            // MenuDownloadNow
            // 
            this.MenuDownloadNow.Name = "MenuDownloadNow";
            this.MenuDownloadNow.Size = new System.Drawing.Size(144, 22);
            this.MenuDownloadNow.Text = "Download now";
            // 
            // MenuRefresh
            // 
            this.MenuRefresh.Name = "MenuRefresh";
            this.MenuRefresh.Size = new System.Drawing.Size(144, 22);
            this.MenuRefresh.Text = "Refresh";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(141, 6);
            // 
            // MenuClose
            // 
            this.MenuClose.Name = "MenuClose";
            this.MenuClose.Size = new System.Drawing.Size(144, 22);
            this.MenuClose.Text = "Close";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonClose,
            this.toolStripSeparator1,
            this.ButtonDownloadNow,
            this.ButtonRefresh});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(742, 25);
            this.toolStrip1.TabIndex = 24;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // ButtonClose
            // 
            this.ButtonClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ButtonClose.Image = ((System.Drawing.Image)(resources.GetObject("ButtonClose.Image")));
            this.ButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonClose.Name = "ButtonClose";
            this.ButtonClose.Size = new System.Drawing.Size(37, 22);
            this.ButtonClose.Text = "Close";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // ButtonDownloadNow
            // 
            this.ButtonDownloadNow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ButtonDownloadNow.Image = ((System.Drawing.Image)(resources.GetObject("ButtonDownloadNow.Image")));
            this.ButtonDownloadNow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonDownloadNow.Name = "ButtonDownloadNow";
            this.ButtonDownloadNow.Size = new System.Drawing.Size(81, 22);
            this.ButtonDownloadNow.Text = "Download now";
            // 
            // ButtonRefresh
            // 
            this.ButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ButtonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("ButtonRefresh.Image")));
            this.ButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonRefresh.Name = "ButtonRefresh";
            this.ButtonRefresh.Size = new System.Drawing.Size(49, 22);
            this.ButtonRefresh.Text = "Refresh";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.HotTrack = true;
            this.tabControl1.Location = new System.Drawing.Point(0, 49);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(742, 374);
            this.tabControl1.TabIndex = 26;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(734, 348);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Eod download";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(728, 342);
            this.panel1.TabIndex = 19;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.StatusListBox);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(734, 326);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Status";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // StatusListBox
            // 
            this.StatusListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StatusListBox.Location = new System.Drawing.Point(3, 3);
            this.StatusListBox.Name = "StatusListBox";
            this.StatusListBox.Size = new System.Drawing.Size(728, 316);
            this.StatusListBox.TabIndex = 3;
            // 
            // EodDownload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 423);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimizeBox = false;
            this.Name = "EodDownload";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "End-day data download";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        /// <summary>
        /// While this is true, the next Activated event recomputes the enabled state of the
        /// download and refresh commands. The handler then clears it, and only the Reactivate
        /// setter arms it again.
        /// </summary>
        private bool activated = true;

        #region "Constructor(s)"
        /// <summary>
        /// Builds the controls only. No handlers are attached, and the session and connection
        /// fields keep their defaults.
        /// </summary>
        public EodDownload()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Passes the session's user id and the cache on to the base form.
        /// </summary>
        public EodDownload(UserSession session, ICache cache, Boolean isConnected) 
            : base(session.UserId, cache)
        {
            this.InitializeComponent();
            // This must follow InitializeComponent, because it adds the grid to panel1 and hooks
            // the menu and toolbar items created there.
            InitializeEvent();

            session_ = session;
            isconnected_ = isConnected;
        }

        /// <summary>
        /// Creates the grid in code, docks it to fill panel1 on the first tab, and wires the form,
        /// menu and toolbar events. Each menu command and its toolbar twin share one handler.
        /// </summary>
        private void InitializeEvent()
        {
            this.gridView = new DataGridViewEx();

            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();

            this.gridView.AllowUserToAddRows = false;
            this.gridView.AllowUserToDeleteRows = false;
            this.gridView.AllowUserToResizeRows = false;
            this.gridView.AllowUserToOrderColumns = false;
            this.gridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridView.CustomColStartIndex = 0;
            this.gridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridView.Location = new System.Drawing.Point(0, 0);
            this.gridView.Name = "gridView";
            this.gridView.ReadOnly = false;
            this.gridView.RowTemplate.Height = 18;
            this.gridView.Size = new System.Drawing.Size(792, 376);
            this.gridView.TabIndex = 2;
            this.panel1.Controls.Add(this.gridView);

            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();

            this.Activated += new System.EventHandler(EodDownload_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(EodDownload_FormClosing);
            this.MenuClose.Click += new System.EventHandler(Close_Click);
            this.ButtonClose.Click += new System.EventHandler(Close_Click);
            this.MenuDownloadNow.Click += new System.EventHandler(Download_Click);
            this.ButtonDownloadNow.Click += new System.EventHandler(Download_Click);
            this.MenuRefresh.Click += new System.EventHandler(Refresh_Click);
            this.ButtonRefresh.Click += new System.EventHandler(Refresh_Click);
        }
        #endregion

        void EodDownload_Activated(object sender, EventArgs e)
        {
            if (activated)
            {
                if (isconnected_)
                {
                    // With a connection, download and refresh are offered only when the grid
                    // already holds rows. Execute fills the grid before showing the form, so the
                    // first activation sees the loaded rows.
                    Boolean vi = (gridView.Rows.Count > 0);
                    MenuDownloadNow.Enabled = vi;
                    ButtonDownloadNow.Enabled = vi;
                    MenuRefresh.Enabled = vi;
                    ButtonRefresh.Enabled = vi;
                    verbose_("Status: connected");
                }
                else
                {
                    MenuDownloadNow.Enabled = false;
                    ButtonDownloadNow.Enabled = false;
                    MenuRefresh.Enabled = false;
                    ButtonRefresh.Enabled = false;
                    verbose_("Status: offline");
                }

                activated = false;
            }
        }

        /// <summary>
        /// Asks for confirmation only when the grid reports unsaved edits. Answering No cancels the
        /// close, and that includes a close started by Close_Click.
        /// </summary>
        void EodDownload_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (gridView.isModified)
            {
                if (MessageBox.Show("Ignore changes and close ?", LocalConfig.ProductGenName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }
       
        /// <summary>
        /// Refetches the package list from the server and rebuilds the grid for the mode last given
        /// to Execute.
        /// </summary>
        void Refresh_Click(object sender, EventArgs e)
        {
            initializeView_(mode_);
            verbose_("View status refreshed");
        }

        void Close_Click(object sender, EventArgs e)
        {
            // OK tells a modal caller of Execute that at least one download completed while this
            // window was open; otherwise the result is Cancel.
            DialogResult = isdownloaded_ ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Two user types map to each egalmeza. Any other type gives an empty string, which
        /// Download_Click treats as unsupported.
        /// </summary>
        string getEgalmeza_(int usertype)
        {
            String Egalmeza = String.Empty;
            switch (usertype)
            {
                case (Int16)UserType.GFN_FOREX:
                    // EgalmezaId names become lower-case strings. Download_Click uses them as log
                    // prefixes, and for GFN types getDataFolder_ uses them as the subfolder name.
                    Egalmeza = EgalmezaId.amex.ToString().ToLower();
                    break;
                case (Int16)UserType.MSN_FOREX:
                    Egalmeza = EgalmezaId.amex.ToString().ToLower();
                    break;
                case (Int16)UserType.GFN_EOD_US:
                    Egalmeza = EgalmezaId.ams.ToString().ToLower();
                    break;
                case (Int16)UserType.MSN_EOD:
                    Egalmeza = EgalmezaId.ams.ToString().ToLower();
                    break;
                default:
                    Egalmeza = String.Empty;
                    break;
            }

            return Egalmeza;
        }

        /// <summary>
        /// For example, DataFolder "D:\data" and egalmeza "ams" give "D:\data\ams" on Windows.
        /// Types without a case give an empty string, which the caller treats as "no target
        /// folder".
        /// </summary>
        string getDataFolder_(int usertype, String egalmeza)
        {
            String DataFolder = String.Empty;

            switch (usertype)
            {
                // GFN types nest a per-egalmeza subfolder under the general data folder. MSN types
                // use fixed folders from the configuration and ignore egalmeza.
                case (Int16)UserType.GFN_EOD_US:
                    DataFolder = Config.folder.DataFolder + System.IO.Path.DirectorySeparatorChar + egalmeza;
                    break;
                case (Int16)UserType.GFN_FOREX:
                    DataFolder = Config.folder.DataFolder + System.IO.Path.DirectorySeparatorChar + egalmeza;
                    break;
                case (Int16)UserType.MSN_EOD:
                    DataFolder = Config.folder.MetaEodFolder;
                    break;
                case (Int16)UserType.MSN_FOREX:
                    DataFolder = Config.folder.MetaEodForexFolder;
                    break;
            }

            return DataFolder;
        }

        /// <summary>
        /// Runs the whole download synchronously on the UI thread. The confirmation comes first, so
        /// answering No leaves the grid and the buttons untouched.
        /// </summary>
        void Download_Click(object sender, EventArgs e)
        {
            string msg = String.Empty;
            Boolean isdownloaded = false;
            Boolean ischecked = false;
            Boolean issuccessful = true;

            if (MessageBox.Show("Download data now?", LocalConfig.ProductGenName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            if (gridView.isModified)
            {
                gridView.AcceptChanges();
            }           

            StatusListBox.Items.Clear();
            // Every command, Close included, is disabled because verbose_ pumps the message loop
            // with Application.DoEvents. Otherwise a second click could start another run or close
            // the form mid-download.
            ButtonClose.Enabled = false;
            ButtonDownloadNow.Enabled = false;
            ButtonRefresh.Enabled = false;
            MenuClose.Enabled = false;
            MenuDownloadNow.Enabled = false;
            MenuRefresh.Enabled = false;

            try
            {
                // Subscribers are reached through the backing delegate. The null check is needed
                // because invoking a delegate with no subscribers would throw.
                if (l != null)
                {
                    l("[EOD data synchronization started]");
                }

                foreach (DataGridViewRow row in gridView.Rows)
                {
                    // Convert.ToBoolean turns a null cell value into false, so an unset check box
                    // counts as unchecked.
                    Boolean isDataChecked = System.Convert.ToBoolean(row.Cells["checkeodlast"].Value);
                    Boolean isEodHist = false;

                    if (isDataChecked)
                    {
                        Int16 usertype = System.Convert.ToInt16(row.Cells["usertype"].Value);
                        // typedesc only feeds the unsupported-type message below.
                        string SubCategory = row.Cells["typedesc"].Value.ToString();
                        string Egalmeza = getEgalmeza_(usertype);

                        // This flag turns true as soon as any checked row is reached, before the
                        // type and folder checks.
                        if (!ischecked)
                        {
                            ischecked = true;
                        }

                        // An unsupported type stops all remaining rows but leaves issuccessful
                        // true. If no earlier row completed, the summary becomes "download
                        // failed", because ischecked is already set.
                        if (String.IsNullOrEmpty(Egalmeza))
                        {
                            verbose_(string.Format("Unsupported EOD download type: {0}", SubCategory));
                            break;
                        }

                        String DataFolder = getDataFolder_(usertype, Egalmeza);

                        // A missing target folder also stops the loop and makes the summary
                        // report failure.
                        if (String.IsNullOrEmpty(DataFolder))
                        {
                            msg = String.Format("[{0}]Please choose target folder to update", Egalmeza);
                            verbose_(msg);

                            if (l != null)
                            {
                                l(msg);
                            }

                            issuccessful = false;
                            break;
                        }

                        msg = String.Format("[{0}]Downloading EOD files...", Egalmeza);
                        verbose_(msg);

                        if (l != null)
                        {
                            l(msg);
                        }

                        // The download step logs its own outcome; the import below runs only when
                        // it returns true.
                        Boolean isSuccess = DownloadEodHist_(Egalmeza, DataFolder, UserId, usertype, isEodHist);

                        if (isSuccess)
                        {
                            msg = String.Format("[{0}]Importing EOD files...", Egalmeza);
                            verbose_(msg);

                            if (l != null)
                            {
                                l(msg);
                            }

                            EodDownloadAgent agent_;

                            // The import uses a separate agent built without server URL or user
                            // id, given the same egalmeza, folder and user type as the download.
                            agent_ = new EodDownloadAgent(Egalmeza, DataFolder, usertype);

                            try
                            {
                                // Progress events raised during PrepEodLast reach the Status tab
                                // through agent_OnDownloadEodHist.
                                agent_.OnDownloadEodHist += new EodDownloadAgent.DownloadEodHistDelegate(agent_OnDownloadEodHist);
                                agent_.PrepEodLast(Config.chart.WeekHiLoUser);
                            }
                            finally
                            {
                                // A new delegate over the same method and target equals the one
                                // added, so this removes the subscription before disposal even if
                                // PrepEodLast throws.
                                agent_.OnDownloadEodHist -= new EodDownloadAgent.DownloadEodHistDelegate(agent_OnDownloadEodHist);
                                agent_.Dispose();
                            }

                            verbose_(string.Format("[{0}]EOD files imported", Egalmeza));
                            // A single imported row is enough for the run to count as completed,
                            // even when later rows fail.
                            isdownloaded = true;
                        }
                        else
                        {
                            // A failed download does not stop the loop, so the remaining checked
                            // rows are still tried.
                            verbose_(string.Format("[{0}]EOD file download failed", Egalmeza));
                        }
                    }
                }
            }
            catch
            {
                // Marks the run as failed so the finally block reports it, then rethrows the
                // original exception to whoever raised the click.
                issuccessful = false;
                throw;
            }
            finally
            {
                ButtonClose.Enabled = true;
                ButtonDownloadNow.Enabled = true;
                ButtonRefresh.Enabled = true;
                MenuClose.Enabled = true;
                MenuDownloadNow.Enabled = true;
                MenuRefresh.Enabled = true;
                // Reloads the package list for mode_ after every run, whatever its outcome.
                initializeView_(mode_);

                // There are three outcomes: completed (at least one row downloaded), nothing
                // checked, or failed. Only the first sets isdownloaded_, which decides
                // the dialog result on close.
                if (issuccessful)
                {
                    if (isdownloaded)
                    {
                        msg = "[EOD data synchronization completed]";
                        isdownloaded_ = true;
                    }
                    else if (ischecked)
                    {
                        msg = "[EOD data download failed]";
                    }
                    else
                    {
                        msg = "[No item checked for download]";
                    }
                }
                else
                {
                    msg = "[EOD data download failed]";
                }

                verbose_(msg);

                if (l != null)
                {
                    l(msg);
                }
            }
        }

        /// <summary>
        /// Signature for status messages; Download_Click sends its start, per-row and summary lines
        /// through it.
        /// </summary>
        public delegate void EodDownloadCompleteDelegate(String message);
        public event EodDownloadCompleteDelegate OnEodDownloadComplete
        {
            // Synchronized accessors lock on this form instance, so handlers added and removed
            // from different threads cannot lose an update to l.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { l += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { l -= value; }
        }

        /// <summary>
        /// Backing delegate for OnEodDownloadComplete; it is null while nobody subscribes.
        /// </summary>
        EodDownloadCompleteDelegate l;
        /// <summary>
        /// View helper created by Execute. initializeView_ uses it to clear and fill the grid, so
        /// no reload works before Execute has run.
        /// </summary>
        EodDownloadView view_;

        /// <summary>
        /// mode_ must be set before initializeView_, because Refresh and Download_Click reload with
        /// mode_. CellClick is attached on each call. GFSync and Mannual (the menu's download, whose
        /// caller disposes the dialog on return) run modal and return true only when the dialog result
        /// is OK; NFSync shows the window modeless and returns true. Any exception returns false.
        /// </summary>
        public bool Execute(AppMode mode)
        {
            DialogResult r_ = DialogResult.None;

            try
            {
                mode_ = mode;

                // The helper receives the user id, the connection flag, the cache from the base
                // form and the mode.
                view_ = new EodDownloadView(UserId, isconnected_, cache_, mode);
                view_.Initialize(this, gridView, null);

                this.gridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(gridView_CellClick);
                initializeView_(mode_);

                // Besides NFSync, any mode other than GFSync and Mannual also falls through to the
                // modeless Show below.
                if (mode == AppMode.NFSync)
                {
                    verbose_("Please close Metastock application before synchronize data.");
                }
                else if (mode == AppMode.GFSync || mode == AppMode.Mannual)
                {
                    r_ = this.ShowDialog();

                    if (r_ == DialogResult.OK)
                        return true;
                    else
                        return false;
                }

                this.Show();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only button columns react. Clicks on row headers (column -1) and on column headers (row
        /// -1) are ignored.
        /// </summary>
        protected override void gridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int row = e.RowIndex;
            int col = e.ColumnIndex;

            if (col == -1)
                return;

            try
            {
                // The column's cell template decides the column kind, and its Value is then
                // compared with the name defdatapath.
                DataGridViewCell cell = gridView.Columns[col].CellTemplate;

                if (cell is DataGridViewButtonCell)
                {
                    if (row == -1)
                        return;

                    if (cell.Value.ToString() == "defdatapath")
                    {
                        // A cell showing "..." lets the user pick a folder. Any other text means
                        // the folder is fixed, and only a notice appears.
                        if (gridView.Rows[row].Cells["defdatapath"].Value.ToString() == "...")
                        {
                            // The current folder is preselected only when it exists, so the
                            // browser does not open on a missing path.
                            if (System.IO.Directory.Exists(Config.folder.MetaEodFolder))
                            {
                                folderBrowserDialog1.SelectedPath = Config.folder.MetaEodFolder;
                            }

                            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                            {
                                String folder = folderBrowserDialog1.SelectedPath;

                                // A chosen path that does not exist is created before it is used.
                                if (!System.IO.Directory.Exists(folder))
                                {
                                    System.IO.Directory.CreateDirectory(folder);
                                    MessageBox.Show(String.Format("Folder {0} created", folder), LocalConfig.ProductGenName,
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }

                                // The new folder is shown in the row, stored as MetaEodFolder and
                                // the configuration reloaded; getDataFolder_ reads that setting
                                // for MSN_EOD rows.
                                gridView.Rows[row].Cells["datafolder"].Value = folder;
                                Config.folder.MetaEodFolder = folder;
                                Config.Reload(ConfigType.All);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Data folder is self-defined in application folder.", LocalConfig.ProductGenName,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while handling the click is shown in a message box instead
                // of leaving the event handler.
                MessageBox.Show(String.Format("EodDownload view\nState: {0}", ex.Message), LocalConfig.ProductGenName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Downloads the latest EOD files for one egalmeza into DataFolder, using an agent bound to
        /// the server URL and the user. Progress is reported through agent_OnDownloadEodHist.
        /// </summary>
        private Boolean DownloadEodHist_(string Egalmeza, string DataFolder, Int32 UserId, Int32 UserType, Boolean isEodHist)
        {
            string msg;
            Boolean ret = true;

            EodDownloadAgent agent_ = new EodDownloadAgent(Egalmeza, DataFolder, Config.general.ServerUrl, UserId, UserType);

            agent_.OnDownloadEodHist += new EodDownloadAgent.DownloadEodHistDelegate(agent_OnDownloadEodHist);
            
            try
            {
                verbose_(String.Format("[{0}]EOD download...", Egalmeza));
                ret = agent_.DownloadEodLast(out msg);
                // On failure the agent's message is logged with an "[error]" prefix. The
                // completion line below is logged only on success.
                verbose_(String.Format("[{0}]{1}", Egalmeza, ret ? msg : "[error]" + msg));
            }
            finally
            {
                // The agent is unhooked and disposed in finally. An exception from DownloadEodLast
                // therefore still releases it before reaching Download_Click, whose catch marks
                // the run as failed.
                agent_.OnDownloadEodHist -= new EodDownloadAgent.DownloadEodHistDelegate(agent_OnDownloadEodHist);
                agent_.Dispose();
            }

            if (ret)
            {
                verbose_(String.Format("[{0}]EOD download completed", Egalmeza));
            }

            return ret;
        }

        /// <summary>
        /// Forwards agent progress to the Status tab with the egalmeza as a prefix; for example,
        /// egalmeza "ams" and status "done" give "[ams]done".
        /// </summary>
        private void agent_OnDownloadEodHist(String Egalmeza, String Status)
        {
            verbose_(String.Format("[{0}]{1}", Egalmeza, Status));
        }

        /// <summary>
        /// Write-only switch. Setting it to true makes the next activation recompute the command
        /// states.
        /// </summary>
        public Boolean Reactivate
        {
            set { this.activated = value; }
        }

        /// <summary>
        /// Rebuilds the grid from the server's package list for the given mode, then tries to
        /// reselect the row that was selected before.
        /// </summary>
        private void initializeView_(AppMode mode) 
        {
            DataGridViewSelectedCellCollection t_ = gridView.SelectedCells;
            // The previous row is remembered only when exactly one cell is selected. Otherwise it
            // is 0, which the restore step treats as nothing to reselect.
            Int32 r_ = (t_.Count == 1) ? t_[0].RowIndex : 0;

            this.Cursor = Cursors.WaitCursor;

            try
            {
                CustomUserPackageInfo[] packageinfo = new CustomUserPackageInfo[] { };

                // The proxy is disposed even if GetPackageList throws. That exception skips
                // clearing and refilling the grid, but the outer finally still resets the
                // selection and the cursor.
                DataSyncPxy dssx = new DataSyncPxy(Config.general.ServerUrl);

                try
                {
                    packageinfo = dssx.GetPackageList(UserId);
                }
                finally
                {
                    dssx.Dispose();
                }

                view_.Clear(gridView);

                foreach (CustomUserPackageInfo pkg in packageinfo)
                {
                    // && binds tighter than ||. So GFSync keeps GFN_EOD_US and GFN_FOREX packages,
                    // NFSync keeps MSN_EOD and MSN_FOREX, and any other mode adds no rows.
                    if (mode == AppMode.GFSync && (pkg.Usertype == (Int16)UserType.GFN_EOD_US || pkg.Usertype == (Int16)UserType.GFN_FOREX)
                        || mode == AppMode.NFSync && (pkg.Usertype == (Int16)UserType.MSN_EOD || pkg.Usertype == (Int16)UserType.MSN_FOREX))
                    {
                        String Egalmeza = getEgalmeza_(pkg.Usertype);
                        view_.Update(this, gridView, pkg, getDataFolder_(pkg.Usertype, Egalmeza));
                    }
                }
            }
            finally
            {
                gridView.AcceptChanges();
                gridView.ClearSelection();

                Int32 t = gridView.Rows.Count;

                // Row 0 is never reselected. For example, if a single cell in row 3 was selected,
                // that row is reselected only when the reloaded grid has at least 4 rows.
                if ((t > 0) && (t > r_) && (r_ > 0))
                    gridView.Rows[r_].Selected = true;

                this.Cursor = Cursors.Default;
                // DoEvents lets the grid repaint and the cursor change show before control
                // returns.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Optionally empties the Status list, then logs the message through the other overload.
        /// </summary>
        private void verbose_(String message, bool clear)
        {
            if (clear)
            {
                StatusListBox.Items.Clear();
            }

            verbose_(message);
        }

        private void verbose_(String message)
        {
            // Timestamps use the current culture's short date and short time formats.
            String timestr = StringEx.Append(DateTime.Now.ToShortDateString(), " ", DateTime.Now.ToShortTimeString());
            StatusListBox.Items.Add(StringEx.Append(timestr, " -- ", message));
            StatusListBox.SelectedIndex = StatusListBox.Items.Count - 1; // Scroll to last item
            DebugSystem.Log(this.GetType(), "verbose", message);
            // DoEvents and Refresh repaint the list while a download blocks the UI thread, so
            // messages appear as they arrive rather than when the run ends.
            Application.DoEvents();
            this.Refresh();
        }
    }
}
