/*
 * A modal dialog that synchronizes end-day data for one user with a server. Execute stores the
 * user id and alias before showing the dialog, because the first Activated event starts
 * syncfiles_, which reads them. syncfiles_ downloads each offered file, writes it and tells the
 * server it was fetched. Then processDownloadedFiles_ unzips the archives and passes each price
 * row to FredManager, syncCounters_ applies counter deletes and renames to .gid files in the data
 * folder, and ReaderEx builds the offline index. On failure the OK button becomes Try Again, and
 * clicking it reruns the whole sequence.
 */
using System;
using System.Drawing;
using System.Resources;
using System.IO;
using System.Net.Sockets;
using System.ComponentModel;
using System.Windows.Forms;

using GlacialComponents.Controls;
using GARDETOR.UI.Component;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;

namespace GARDETOR.Financial.Reader
{
	public class FredDownload : Form
	{
		private Label StatusLabel;
		private GlacialList glacialList;
		private Button OKButton;
		private Container components = null;
        private ProgressBar progressBar;

        private LocalConfig config = new LocalConfig();

        /// <summary>
        /// Activated fires whenever the window regains focus, so this flag limits the automatic
        /// sync to the first activation.
        /// </summary>
        private bool activated_ = false;
        DialogResult result_;

        int userid_;
        string useralias_;


		public FredDownload()
		{
			InitializeComponent();
			this.Activated += new EventHandler(FredDownload_Activated);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            GlacialComponents.Controls.GLColumn glacialColumn1 = new GlacialComponents.Controls.GLColumn();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FredDownload));
            this.glacialList = new GlacialComponents.Controls.GlacialList();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.OKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // glacialList
            // 
            this.glacialList.AllowColumnResize = true;
            this.glacialList.AllowMultiselect = false;
            this.glacialList.AlternateBackground = System.Drawing.Color.WhiteSmoke;
            this.glacialList.AlternatingColors = true;
            this.glacialList.AutoHeight = true;
            this.glacialList.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.glacialList.BackgroundStretchToFit = true;
            glacialColumn1.ActivatedEmbeddedType = GlacialComponents.Controls.GLActivatedEmbeddedTypes.None;
            glacialColumn1.CheckBoxes = false;
            glacialColumn1.ImageIndex = -1;
            glacialColumn1.Name = "Column1";
            glacialColumn1.NumericSort = false;
            glacialColumn1.Text = "Message";
            glacialColumn1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            glacialColumn1.Width = 500;
            this.glacialList.Columns.AddRange(new GlacialComponents.Controls.GLColumn[] {
            glacialColumn1});
            this.glacialList.ControlStyle = GlacialComponents.Controls.GLControlStyles.XP;
            this.glacialList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.glacialList.FullRowSelect = true;
            this.glacialList.GridColor = System.Drawing.Color.LightGray;
            this.glacialList.GridLines = GlacialComponents.Controls.GLGridLines.gridBoth;
            this.glacialList.GridLineStyle = GlacialComponents.Controls.GLGridLineStyles.gridNone;
            this.glacialList.GridTypes = GlacialComponents.Controls.GLGridTypes.gridOnExists;
            this.glacialList.HeaderHeight = 22;
            this.glacialList.HeaderVisible = true;
            this.glacialList.HeaderWordWrap = false;
            this.glacialList.HotColumnTracking = false;
            this.glacialList.HotItemTracking = false;
            this.glacialList.HotTrackingColor = System.Drawing.Color.LightGray;
            this.glacialList.HoverEvents = false;
            this.glacialList.HoverTime = 1;
            this.glacialList.ImageList = null;
            this.glacialList.ItemHeight = 17;
            this.glacialList.ItemWordWrap = false;
            this.glacialList.Location = new System.Drawing.Point(0, 136);
            this.glacialList.Name = "glacialList";
            this.glacialList.Selectable = true;
            this.glacialList.SelectedTextColor = System.Drawing.Color.White;
            this.glacialList.SelectionColor = System.Drawing.Color.DarkBlue;
            this.glacialList.ShowBorder = true;
            this.glacialList.ShowFocusRect = false;
            this.glacialList.Size = new System.Drawing.Size(530, 200);
            this.glacialList.SortType = GlacialComponents.Controls.SortTypes.None;
            this.glacialList.SuperFlatHeaderColor = System.Drawing.Color.White;
            this.glacialList.TabIndex = 0;
            this.glacialList.Text = "Synchronization message";
            // 
            // StatusLabel
            // 
            this.StatusLabel.AutoSize = true;
            this.StatusLabel.Location = new System.Drawing.Point(16, 64);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(131, 16);
            this.StatusLabel.TabIndex = 1;
            this.StatusLabel.Text = "<Synchronization status>";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(16, 40);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(488, 16);
            this.progressBar.TabIndex = 2;
            // 
            // OKButton
            // 
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.OKButton.Location = new System.Drawing.Point(224, 96);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(88, 23);
            this.OKButton.TabIndex = 3;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // FredDownload
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(530, 336);
            this.ControlBox = false;
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.glacialList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FredDownload";
            this.Text = "Synchronize End-day data...";
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Returns true only when ShowDialog ends with DialogResult.OK. The sync itself runs from
        /// the Activated handler while the dialog is shown.
        /// </summary>
        public bool Execute( int UserId, string UserAlias )
        {
            userid_ = UserId;
            useralias_ = UserAlias;

            // Modal: the caller disposes the dialog as soon as Execute returns.
            result_ = this.ShowDialog();

            return ( result_ == DialogResult.OK );
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // The button text doubles as state: syncfiles_ sets it to OK on success and to Try
            // Again on failure, so any text other than OK reruns the sync.
            if ( OKButton.Text == "OK" )
            {
                Close();
                return;
            }

            syncfiles_();
        }

        private void addMessageLog_( string Message )
        {
            GLItem gi = new GLItem(glacialList);
            gi.SubItems.Add( new GLSubItem(Message) );

            glacialList.Items.Add(gi);

            // Selecting the newest row highlights it, and Refresh repaints at once, because the
            // sync runs on the UI thread and the list would otherwise not be drawn until the sync
            // ends.
            glacialList.Items[glacialList.Items.Count-1].Selected = true;
            glacialList.Refresh();
        }

        private bool processDownloadedFiles_()
        {
            ReaderEx rd = new ReaderEx();

            //Unzip downloaded FRED txt files
            string[] zipfiles = Directory.GetFiles( Directory.GetCurrentDirectory(), @"fr*.zip" );
            bool ret = true;

            try
            {
                rd.Unzip( zipfiles );

                //Scan FRED files for update
                LocalConfig localconfig = new LocalConfig();
                // Sorting makes the text files apply in name order. Array.Sort on strings compares
                // them by the current culture.
                zipfiles = Directory.GetFiles( localconfig.folder.DataFolder, @"fr*.txt" );
                Array.Sort( zipfiles );

                //Process each zip single
                for ( int i = 0; i < zipfiles.Length; i++ )
                {
                    string fredtext = zipfiles[i];

                    if ( File.Exists(fredtext) )
                    {
                        addMessageLog_( "Processing offline files " + zipfiles[i] );

                        StreamReader sr = new StreamReader( fredtext );
                        try
                        {
                            while ( sr.Peek() >= 0 )
                            {
                                string line = sr.ReadLine();
                                if ( line.Trim() == "" )
                                    continue;

                                // The first ';' field is "code,egalmeza,year high,year low" and
                                // the second is one price row. The first field is parsed before the
                                // blank-row check, so a malformed one throws even when the price
                                // part is empty.
                                string[] counterdata = line.Split( ';' );
                                string[] fields = counterdata[0].Split(',');

                                string code = fields[0];
                                SymbolInfo s = new SymbolInfo( code );
                                string egalmezano = fields[1];
                                double yrHigh = Convert.ToDouble( fields[2] );
                                double yrLow = Convert.ToDouble( fields[3] );

                                //Fred files can contain a blank fred text line
                                if ( counterdata.Length < 2 || counterdata[1].Trim() == "" )
                                    continue;

                                _HLOCInfo price = new _HLOCInfo( counterdata[1] );
                                StatusLabel.Text = "Synchronizing counter " + s.Cntr_code + " dated " +
                                    price.Date.ToShortDateString();
                                StatusLabel.Refresh();
                                // DoEvents lets the label and list repaint between rows. The OK
                                // button stays disabled by syncfiles_ during this loop, so a click
                                // cannot start the sync again.
                                Application.DoEvents();

                                FredManager fm = new FredManager();
                                fm.Update( s, egalmezano, yrHigh, yrLow, price );
                            }
                        }
                        finally
                        {
                            // The text file is closed and deleted once read, even if one of its
                            // lines throws. Its archive is kept because the zip cleanup below is
                            // skipped when ret is false.
                            sr.Close();
                            if ( File.Exists(fredtext) )
                                File.Delete( fredtext );
                        }
                    }
                }

            }
            catch ( Exception ex )
            {
                MessageBox.Show( "Fail to process offline counters\nState: " + ex.Message,
                    LocalConfig.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk );
                // The error is reported here and shown only through the return value, so it does
                // not reach the catch block in syncfiles_.
                ret = false;
            }

            if ( ret )
            {
                //Clear downloaded zip files
                zipfiles = Directory.GetFiles( Directory.GetCurrentDirectory(), @"fr*.zip" );
                for ( int i = 0; i < zipfiles.Length; i++ )
                {
                    if ( File.Exists(zipfiles[i]) )
                        File.Delete( zipfiles[i] );
                }
            }

            return ret;
        }


        private void syncCounters_()
        {
            string[] uparr = new string[0];

            DataSyncPxy server = new DataSyncPxy(config.general.ServerUrl);
            // The proxy is disposed whether or not the call succeeds. An exception propagates to
            // syncfiles_, which reports it and offers Try Again.
            try
            {
                uparr = server.GetCounterUpdates( userid_ );
            }
            finally
            {
                server.Dispose();
            }


            //Sequence:
            //A-add
            //E-edit
            //R-rename
            //D-delete

            for ( int i = 0; i < uparr.Length; i++ )
            {
                string u = uparr[i];
                // Each entry needs at least three comma-separated fields (action, old code, new
                // code), or the indexing throws. Only D and R change files, so A and E entries
                // pass through unchanged.
                string[] s = u.Split(',');

                string action = s[0];
                string oldcode = s[1];
                string newcode = s[2];

                if ( action == "D" )
                {
                    SymbolInfo symbol = new SymbolInfo( oldcode );
                    // A code whose .gid name would contain a directory part is skipped instead of
                    // failing the whole sync.
                    if ( !isPlainFileName_( symbol.Cntr_code + ".gid" ) )
                        continue;

                    string counterfin = config.folder.DataFolder + Path.DirectorySeparatorChar + 
                        symbol.Cntr_code + ".gid";
                    if ( File.Exists(counterfin) )
                        File.Delete( counterfin );
                }
                else if ( action == "R" )
                {
                    SymbolInfo os = new SymbolInfo( oldcode );
                    SymbolInfo ns = new SymbolInfo( newcode );

                    if ( !isPlainFileName_( os.Cntr_code + ".gid" ) || !isPlainFileName_( ns.Cntr_code + ".gid" ) )
                        continue;

                    string counterOld = config.folder.DataFolder + Path.DirectorySeparatorChar + 
                        os.Cntr_code + ".gid";
                    string counterTemp = config.folder.DataFolder + Path.DirectorySeparatorChar + 
                        "temp.gid";
                    string counterNew = config.folder.DataFolder + Path.DirectorySeparatorChar + 
                        ns.Cntr_code + ".gid";
                    
                    if ( File.Exists(counterOld) )
                    {
                        CounterArrSerializer ser = new CounterArrSerializer();
                        try
                        {
                            // Rewrites the egalmeza in the old file, then moves it via temp.gid.
                            // The finally means the move happens even if loading or saving fails.
                            // An existing target file is overwritten. The detour also works when
                            // old and new codes map to the same file name, since the old file is
                            // deleted before the new one is written.
                            ser = (CounterArrSerializer)ser.Load( counterOld );
                            ser.Cntr_egalmeza = ns.Cntr_egalmeza;
                            ser.Save( counterOld );
                        }
                        finally
                        {
                            ser.Dispose();
                            File.Copy( counterOld, counterTemp, true );
                            File.Delete( counterOld );
                            File.Copy( counterTemp, counterNew, true );
                            File.Delete( counterTemp );
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Runs the whole sync once. The OK button is disabled for the duration and re-enabled in
        /// the finally, and its text ends as OK or Try Again depending on whether any step threw.
        /// </summary>
        void syncfiles_()
        {
            ReaderEx rd = new ReaderEx();

            this.glacialList.Items.Clear();

            this.OKButton.Enabled = false;
            this.Refresh();

            try
            {
                // V2.1
                // This request also add necessary Alias objects for all Origin (base) counters for the specific user
                // who is downloading and these origin counters are also found in the download data included in the
                // string[].
                // In other words, the origin counters added are also created on the user where their Alias are 
                // attached.
                // This eliminates the need for the user and administator to manually relate Alias to origin counters,
                // which is a serious inconvenience and other "backdoor" methods will be removed.
                string[] counterfiles = new string[0];

                DataSyncPxy server = new DataSyncPxy(config.general.ServerUrl);
                try
                {
                    counterfiles = server.GetDownloadFredFiles( userid_ );
                }
                finally
                {
                    server.Dispose();
                }

                if ( counterfiles.Length == 0 )
                {
                    // With nothing to download, file processing, counter sync and indexing are all
                    // skipped, and the status still reports the data as synchronized.
                    addMessageLog_( "0 files to download from server." );
                }
                else
                {
                    // One step for each downloaded file plus one for the final indexing. With 3
                    // files Maximum is 4: the loop leaves the bar at 3, and indexing brings it to
                    // 4.
                    progressBar.Maximum = counterfiles.Length + 1;
                    progressBar.Step = 1;

                    for ( int i = 0; i < counterfiles.Length; i++ )
                    {
                        // The name is passed straight to FileEx.Write, so a name with a directory
                        // part stops the sync before anything is written for it. Files downloaded
                        // earlier in the loop stay on disk.
                        if ( !isPlainFileName_( counterfiles[i] ) )
                            throw new Exception( "Download file " + counterfiles[i] + " has an invalid file name" );

                        this.StatusLabel.Text = "Download file " + counterfiles[i];
                        bool updated = false;
                        byte[] updfile = new byte[0];

                        // A new proxy is created and disposed for each file.
                        server = new DataSyncPxy(config.general.ServerUrl);
                        try
                        {
                            updfile = server.DownloadFredFile( userid_, counterfiles[i] );
                            // Written before the server marks the file fetched, so a failed write
                            // leaves it offered for the next try.
                            FileEx.Write( counterfiles[i], updfile );
                            updated = server.UpdateLastfred( userid_, counterfiles[i] );
                        }
                        finally
                        {
                            server.Dispose();
                        }

                        // A false from UpdateLastfred aborts the sync, though the file is written.
                        if ( !updated )
                            throw new Exception( "Download file " + counterfiles[i] + " failed" );

                        addMessageLog_( "Daily file " + counterfiles[i] + " downloaded from server" );

                        //Downloaded and increment count
                        progressBar.Increment(1);
                        Application.DoEvents();
                    }

                    this.StatusLabel.Text = "Processing end day files...please wait";
                    processDownloadedFiles_();

                    this.StatusLabel.Text = "Synchronizing counters...please wait";
                    syncCounters_();

                    this.StatusLabel.Text = "Compiling counter indexes...please wait";
                    // Runs last, after the price rows and counter renames are on disk.
                    rd.GenerateOfflineIndex( useralias_ );
                    progressBar.Increment( 1 );
                }

                StatusLabel.Text = "End day data synchronized";
                OKButton.Text = "OK";
            }
            catch ( Exception ex )
            {
                StatusLabel.Text = "Unexpected error: " + ex.Message + " Try download again";
                OKButton.Text = "Try Again";
            }
            finally
            {
                OKButton.Enabled = true;
            }

        }

        private static bool isPlainFileName_( string Name )
        {
            // Path.GetFileName keeps only the part after the last directory separator, so equality
            // means the name has no separator. For example, fr1.zip passes, while sub\fr1.zip and
            // .. fail, as do null and empty names.
            return !string.IsNullOrEmpty( Name ) && Name != "." && Name != ".." &&
                Path.GetFileName( Name ) == Name;
        }

        private void FredDownload_Activated(object sender, EventArgs e)
        {
            if ( !activated_ )
            {
                activated_ = true;

                syncfiles_();
            }
        }

    }
}
