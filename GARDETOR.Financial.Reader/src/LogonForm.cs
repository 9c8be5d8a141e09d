/*
 * Runs a modal logon dialog that checks an email and password against a remote server and rejects
 * accounts whose subscription has lapsed by the server's date. Execute pre-fills the fields from
 * local config, blocks in ShowDialog and, on OK, hands back the session and user-config objects
 * held in fields. The Connect handler stores the proxy choice, sets up the client channel and
 * server URL, and tests connectivity. It then authenticates, which fills us_, and compares the
 * current package's expiry with the server date. Any failure is shown in the status label and
 * keeps the dialog open, and the channel is deregistered after every attempt.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

using GARDETOR.Data;
using GARDETOR.Systems;

namespace GARDETOR.Financial.Reader
{
	public class LogonForm : Form
	{
		private System.Windows.Forms.TextBox EmailTextBox;
		private System.Windows.Forms.TextBox PasswordTextBox;
		private System.Windows.Forms.Button ButtonConnect;
		private System.Windows.Forms.Label PasswordLabel;
		private System.Windows.Forms.CheckBox RememberCheckbox;
		private System.Windows.Forms.Label EmailLabel;
		private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private CheckBox isProxyCheckBox;
		private System.ComponentModel.Container components;
        /// <summary>
        /// Static, so it is shared by every LogonForm; initEnvironment_ sets it from config, and
        /// the proxies built in OKButton_Click read it, so it must be set first.
        /// </summary>
        private static string ServerUrl = string.Empty;
        private GARDETOR.Proxy.Metabase.LocalConfig config = new GARDETOR.Proxy.Metabase.LocalConfig();
        /// <summary>
        /// Replaced through the out argument of IsAuthenticate on each Connect attempt; Execute
        /// copies it to the caller only when the dialog ends with OK.
        /// </summary>
        private GARDETOR.Data.Metabase.UserSession us_ = new GARDETOR.Data.Metabase.UserSession();
        private GARDETOR.Data.Financial.RfUserConfInfo usconf_ = new GARDETOR.Data.Financial.RfUserConfInfo();

        public LogonForm()
        {
            InitializeComponent();

            // setup form event handling
            this.Activated += new System.EventHandler(this.LogonForm_Activated);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(LogonForm_HelpButtonClicked);
        }

        void LogonForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show(
                string.Format("{0} version {1}", GARDETOR.Proxy.Metabase.LocalConfig.ProductName,
                        Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim()),
                GARDETOR.Proxy.Metabase.LocalConfig.ProductName,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

		/// <summary>
		/// The ref arguments are written only when OKButton_Click has set DialogResult to OK;
		/// closing the window any other way returns false and leaves them unchanged.
		/// </summary>
		public bool Execute(ref GARDETOR.Data.Metabase.UserSession us, ref GARDETOR.Data.Financial.RfUserConfInfo usconf)
		{
			this.EmailTextBox.Text = this.config.general.UserEmail;
			this.PasswordTextBox.Text = this.config.general.UserPassword;

			DialogResult result = this.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				us = this.us_;
                usconf = this.usconf_;
                // The user type is derived again from the returned session and kept in a static on
                // LocalConfig, where it stays after this form is disposed.
                GARDETOR.Proxy.Metabase.LocalConfig.LogonUserType = new UI.Financial.Package().GetUserType(this.us_);
                return true;
			}
			return false;
		}

        
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogonForm));
            this.EmailLabel = new System.Windows.Forms.Label();
            this.EmailTextBox = new System.Windows.Forms.TextBox();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.ButtonConnect = new System.Windows.Forms.Button();
            this.RememberCheckbox = new System.Windows.Forms.CheckBox();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.isProxyCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // EmailLabel
            // 
            this.EmailLabel.Location = new System.Drawing.Point(80, 10);
            this.EmailLabel.Name = "EmailLabel";
            this.EmailLabel.Size = new System.Drawing.Size(100, 15);
            this.EmailLabel.TabIndex = 0;
            this.EmailLabel.Text = "Email";
            // 
            // EmailTextBox
            // 
            this.EmailTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.EmailTextBox.Location = new System.Drawing.Point(80, 26);
            this.EmailTextBox.Name = "EmailTextBox";
            this.EmailTextBox.Size = new System.Drawing.Size(244, 20);
            this.EmailTextBox.TabIndex = 1;
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Location = new System.Drawing.Point(80, 67);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Size = new System.Drawing.Size(244, 20);
            this.PasswordTextBox.TabIndex = 3;
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.Location = new System.Drawing.Point(80, 51);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(100, 15);
            this.PasswordLabel.TabIndex = 2;
            this.PasswordLabel.Text = "Password";
            // 
            // ButtonConnect
            // 
            this.ButtonConnect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonConnect.Location = new System.Drawing.Point(249, 92);
            this.ButtonConnect.Name = "ButtonConnect";
            this.ButtonConnect.Size = new System.Drawing.Size(75, 23);
            this.ButtonConnect.TabIndex = 4;
            this.ButtonConnect.Text = "Connect";
            this.ButtonConnect.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // RememberCheckbox
            // 
            this.RememberCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RememberCheckbox.ForeColor = System.Drawing.Color.Blue;
            this.RememberCheckbox.Location = new System.Drawing.Point(80, 93);
            this.RememberCheckbox.Name = "RememberCheckbox";
            this.RememberCheckbox.Size = new System.Drawing.Size(112, 20);
            this.RememberCheckbox.TabIndex = 5;
            this.RememberCheckbox.Text = "(Remember Me)";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.StatusLabel.Location = new System.Drawing.Point(0, 160);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(344, 20);
            this.StatusLabel.TabIndex = 7;
            this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 50);
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // isProxyCheckBox
            // 
            this.isProxyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.isProxyCheckBox.ForeColor = System.Drawing.Color.Blue;
            this.isProxyCheckBox.Location = new System.Drawing.Point(80, 116);
            this.isProxyCheckBox.Name = "isProxyCheckBox";
            this.isProxyCheckBox.Size = new System.Drawing.Size(112, 20);
            this.isProxyCheckBox.TabIndex = 6;
            this.isProxyCheckBox.Text = "(Behind Firewall)";
            // 
            // LogonForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(344, 180);
            this.Controls.Add(this.isProxyCheckBox);
            this.Controls.Add(this.PasswordTextBox);
            this.Controls.Add(this.EmailTextBox);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.RememberCheckbox);
            this.Controls.Add(this.ButtonConnect);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.EmailLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogonForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "N Financial Reader - User Logon";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Disabling also resets the form to height 205 and the status label to 20, undoing the
        /// enlarged error layout (250 and 55) from an earlier failure. Enabling leaves the size
        /// alone, so an error message stays readable.
        /// </summary>
        private void ToggleControls(bool enable)
		{
            if (!enable)
            {
                this.Height = 205;
                StatusLabel.Height = 20;
            }
			this.EmailTextBox.Enabled = enable;
			this.PasswordTextBox.Enabled = enable;
			this.RememberCheckbox.Enabled = enable;
            this.isProxyCheckBox.Enabled = enable;
			this.ButtonConnect.Enabled = enable;
		}

        /// <summary>
        /// Encrypts a fixed text with Encryption64 and passes the result to LocalConfig.Validate;
        /// it is reached on every Connect attempt through initEnvironment_.
        /// </summary>
        private static void initKey_()
        {
            var enc = new GARDETOR.Systems.Security.Encryption64();
            var f = enc.Encrypt("_connect_ok$_", "ENCRYPTION_KEY_PLACEHOLDER");
            GARDETOR.Proxy.Metabase.LocalConfig.Validate(f);
        }

        /// <summary>
        /// Order matters: ServerUrl is set before any proxy is constructed, and the client channel
        /// is registered with the configured protocol before the connectivity check runs.
        /// </summary>
        private void initEnvironment_()
        {
            LogonForm.ServerUrl = this.config.general.ServerUrl;
            var com = new GARDETOR.Systems.COM.ComObject();
            com.RegisterClientChannel(this.config.general.DefaultProtocol);
            initKey_();
        }

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			this.ToggleControls(false);
            GARDETOR.Proxy.Metabase.UserAccountPxy metaSys = null;
            try
            {
                // The checkbox value is copied into config before the environment is set up and
                // the connection is tested.
                this.config.general.isProxy = this.isProxyCheckBox.Checked;
                this.initEnvironment_();
                
                this.StatusLabel.Text = "Detecting remote server...";
                // The handler runs on the UI thread and blocks the message loop, so Refresh is
                // needed to paint each status text before the slow call that follows.
                this.Refresh();
                if (!this.config.general.isConnectable) throw new Exception("Temporary unable to establish connection with remote server.\nPlease try again later.");
                
                string email = this.EmailTextBox.Text.Trim();
                string password = this.PasswordTextBox.Text.Trim();

                // Credentials are written to config only when Remember is checked; if it is
                // unchecked, previously saved values stay as they were.
                if (this.RememberCheckbox.Checked)
                {
                    // SAVE/UPDATE USER IDENTITY
                    this.config.general.UserEmail = this.EmailTextBox.Text.Trim();
                    this.config.general.UserPassword = this.PasswordTextBox.Text.Trim();
                }

                this.StatusLabel.Text = "Authenticating user account...";
                this.Refresh();
                metaSys = new GARDETOR.Proxy.Metabase.UserAccountPxy(ServerUrl);
                bool authenticate = metaSys.IsAuthenticate(email, password, 1, GARDETOR.UI.Financial.Package.Portfolio, out this.us_);
                metaSys.Dispose();

                this.StatusLabel.Text = "Retrieve user's profile...";
                if (!authenticate)
                {
                    throw new Exception("invalid account logon");
                }

                var FinSys = new GARDETOR.Proxy.Financial.SystemsPxy(ServerUrl);
                var ServerDate = FinSys.ServerDateTime;
                FinSys.Dispose();

                var package = new GARDETOR.UI.Financial.Package();
                var UserType = package.GetUserType(this.us_);
                // Starts at minus one day, so a session with no packages or an unknown user type
                // gives idle.Days = -1 and is rejected. With an expiry one day after the server
                // date, Days is 1 and logon passes; on the same day it is 0 and the account counts
                // as expired.
                var idle = new TimeSpan(-1, 0, 0, 0);
                if ((this.us_.PackageList.Length > 0) && package.isFound(UserType))
                {
                    idle = package.Current.Serviceexpiry - ServerDate.Date;
                }
                if (idle.Days <= 0)
                {
                    throw new Exception(string.Format("Account expired as at {0}. Please (re)subscribe to gain access.", package.Current.Serviceexpiry.ToShortDateString()));
                }

                this.StatusLabel.Text = "Retrieve user's profile...done";
                this.Refresh();
                System.Threading.Thread.Sleep(500);
                if (metaSys != null) metaSys.Dispose();

                // A DialogResult of OK closes the modal dialog, and Execute then returns true.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception X)
            {
                // The larger form and label make room for a multi-line message. DialogResult None
                // keeps the dialog open so the user can retry.
                this.Height = 250;
                StatusLabel.Height = 55;
                this.StatusLabel.Text = "Connect error: " + X.Message.ToString();
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            finally
            {
                // Runs on success and on failure, so the channel is deregistered and the controls
                // are re-enabled after every attempt.
                new GARDETOR.Systems.COM.ComObject().DeregisterServerChannel();
                this.ToggleControls(true);
                this.Refresh();
            }
		}

		/// <summary>
		/// Runs on every activation. Focus goes to the first empty field, or to Connect when both
		/// are filled. Remember is checked only when a password is present, and the proxy box is
		/// reloaded from config each time.
		/// </summary>
		private void LogonForm_Activated(object sender, System.EventArgs e)
		{
			if (this.EmailTextBox.Text == null || this.EmailTextBox.Text == string.Empty)
				this.EmailTextBox.Focus();
			else if (this.PasswordTextBox.Text == null || this.PasswordTextBox.Text == string.Empty)
			{
				this.RememberCheckbox.Checked = false;
				this.PasswordTextBox.Focus();
			}
			else
			{
				this.RememberCheckbox.Checked = true;
				this.ButtonConnect.Focus();
			}
            this.isProxyCheckBox.Checked = this.config.general.isProxy;
		}
	}
}
