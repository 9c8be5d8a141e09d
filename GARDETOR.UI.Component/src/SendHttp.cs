/*
 * A modal progress dialog uploads each file queued in the data folder's log folder to the
 * configured HTTP upload URL. Execute first requires a user email and then shows the dialog. The
 * upload runs once, on first activation, in ascending file-name order, and setting DialogResult
 * closes the dialog. A file is deleted only when the server replies "OK". The first exception
 * stops the loop, and its message is returned through Execute's ref parameter.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component {
    public class SendHttp : Form {
        public SendHttp() {
            InitializeComponent();
        }

        #region Variables
        private LocalConfig config_ = new LocalConfig();
        private bool iserror_;
        private string error_ = string.Empty;
        #endregion

        /// <summary>
        /// Returns true only when the dialog ends with OK. ErrMessage is left unchanged on success
        /// or when the email is missing.
        /// </summary>
        public bool Execute(ref string ErrMessage) {
            if (string.IsNullOrEmpty(config_.general.UserEmail)) {
                MessageBox.Show(@"Please setup Options|Settings|User Account|Email before proceed.",
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            this.ShowDialog();
            if (this.DialogResult == DialogResult.OK) {
                return true;
            }
            ErrMessage = error_;
            return false;
        }

        /// <summary>
        /// Counts the files waiting in the same folder that OnActivated uploads from. It gives 0
        /// when the folder does not exist.
        /// </summary>
        private int LogFileCount {
            get {
                string filepath = StringEx.Add(config_.folder.DataFolder, Path.DirectorySeparatorChar,
                    GARDETOR.Data.Financial.AppInfo.Fund_LogFolder);
                if (!Directory.Exists(filepath)) {
                    return 0;
                }
                return Directory.GetFiles(filepath).Length;
            }
        }
        #region EVENTS
        /// <summary>
        /// Activated fires each time the form regains focus, so this flag keeps the upload from
        /// running more than once.
        /// </summary>
        private bool istrigger_;
        protected override void OnActivated(EventArgs e) {
            base.OnActivated(e);
            if (istrigger_) return;

            string username = GARDETOR.Data.Financial.AppInfo.Fund_SYNC_UID;
            string password = GARDETOR.Data.Financial.AppInfo.Fund_SYNC_PWD;
            string usercode = config_.general.UserEmail;
            string url = config_.general.FundHttpUpload;

            // With AuthSync on, the user's email and password replace the built-in sync
            // credentials. The usercode stays the email either way.
            if (config_.general.AuthSync) {
                username = usercode;
                password = config_.general.UserPassword;                
            }

            string filepath = StringEx.Add(config_.folder.DataFolder, Path.DirectorySeparatorChar,
                GARDETOR.Data.Financial.AppInfo.Fund_LogFolder);

            // Assigning OK or No at the end closes the modal dialog and makes ShowDialog in
            // Execute return.
            this.DialogResult = DialogResult.None;
            istrigger_ = true;
            // file name ascending
            string[] sorting = Directory.Exists(filepath) ? Directory.GetFiles(filepath) : new string[0];
            // Every path shares the same folder prefix, so sorting full paths orders them by file
            // name.
            Array.Sort(sorting);

            int idx = 1;
            int total = sorting.Length;
            foreach (string filename in sorting) {
                try {
                    StatusLabel.Text = string.Format(@"Sending changes {0} of {1} ... please wait", idx, total);
                    // The loop runs on the UI thread, so the label has to be repainted explicitly
                    // for each file.
                    this.Refresh();
                    idx++;

                    string contents = FileEx.Read(filename);
                    HttpPacket http = new HttpPacket(username, password, usercode, "ticker", contents);
                    bool iserror;
                    string errmsg;
                    string reply = NetEx.PostUrl(url, false, http.Value, out iserror, out errmsg, 15);
                    // A transport error is turned into an exception so that the catch block
                    // records its message and ends the loop.
                    if (iserror) throw new Exception(errmsg);
                    // Any reply other than "OK" leaves the file in place for a later run, but the
                    // loop goes on to the next file.
                    if (reply == "OK") File.Delete(filename);

                    Thread.Sleep(150);
                }
                catch (Exception ex) {
                    iserror_ = true;
                    error_ = ex.Message;
                    break;
                }
            }

            // An empty or missing folder skips the loop and ends with OK.
            if (iserror_) { this.DialogResult = DialogResult.No; return; }
            this.DialogResult = DialogResult.OK;
        }
        #endregion
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        override protected void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.Windows.Forms.Label StatusLabel;

        private void InitializeComponent() {
            StatusLabel = new System.Windows.Forms.Label();
            SuspendLayout();
            //
            // StatusLabel
            //
            StatusLabel.Location = new Point(12, 35);
            StatusLabel.Name = "StatusLabel";
            StatusLabel.Size = new Size(413, 23);
            StatusLabel.TabIndex = 0;
            StatusLabel.Text = "Ready...";
            StatusLabel.TextAlign = ContentAlignment.TopCenter;
            //
            // SendHttp
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(437, 94);
            ControlBox = false;
            Controls.Add(StatusLabel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            Name = "SendHttp";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Send changes...";
            ResumeLayout(false);
        }
        #endregion
    }
}
