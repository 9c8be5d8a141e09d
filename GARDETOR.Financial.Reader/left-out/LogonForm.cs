/*
 * Shows a modal logon dialog and, on OK, runs the whole sign-in against the remote server before
 * it lets the dialog close. Execute fills the fields from LocalConfig and calls ShowDialog.
 * OKButton_Click registers the client channel, checks that the server can be reached and
 * authenticates through UserAccountPxy into us_. It then loads the user's package to set expiry
 * and user type, and compares the expiry with the server's date. Only when every step passes does
 * it set DialogResult.OK, which closes the dialog and lets Execute copy us_ to the caller; any
 * failure is shown in StatusLabel and the dialog stays open for another try.
 */
using System;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.COM;
using GARDETOR.Systems.Security;

namespace GARDETOR.Financial.Reader
{
	public class LogonForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox EmailTextBox;
		private System.Windows.Forms.TextBox PasswordTextBox;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button CancelButton;
		private System.Windows.Forms.Label PasswordLabel;
		private System.Windows.Forms.CheckBox RememberCheckbox;
		private System.Windows.Forms.Label EmailLabel;
		private System.Windows.Forms.Label StatusLabel;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label VersionLabel;
		private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.CheckBox isProxyCheckBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

        /// <summary>
        /// Holds the stored credentials used to fill the fields, plus the connection settings that
        /// the checkboxes write back.
        /// </summary>
        private LocalConfig config = new LocalConfig();
        /// <summary>
        /// Replaced by the out argument of IsAuthenticate, then given expiry and user type from the
        /// package; it reaches the caller only on success.
        /// </summary>
        private UserSession us_ = new UserSession();
        private RfUserConfInfo usconf_ = new RfUserConfInfo();

		public LogonForm()
		{
			InitializeComponent();

            TitleLabel.Text = "N Financial Reader";
            // Read at run time from the executing assembly, so it always matches the running
            // binary.
            VersionLabel.Text = "Version: "+System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim();

            // Activated fires on every activation, not just the first, so focus and checkbox
            // states are applied again each time.
            this.Activated += 
                new EventHandler(LogonForm_Activated);
		}

        /// <summary>
        /// Returns true only when the dialog ended with OK; on Cancel the ref arguments keep the
        /// values they came in with.
        /// </summary>
        public bool Execute(ref UserSession us, ref RfUserConfInfo usconf)
		{
            EmailTextBox.Text = config.general.UserEmail;
            PasswordTextBox.Text = config.general.UserPassword;

			{
                // OKButton has no DialogResult of its own, so the dialog stays open until
                // OKButton_Click sets one; CancelButton carries DialogResult.Cancel and closes the
                // dialog directly.
                DialogResult result = ShowDialog();
			    if (result == DialogResult.OK)
			    {
					us = us_;
                    usconf = usconf_;

                    // Publishes the signed-in user type statically through LocalConfig.
                    LocalConfig.LogonUserType = (GARDETOR.Data.Financial.UserType)us_.UserType;

                    return true;
			    }
			}

            return false;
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
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.RememberCheckbox = new System.Windows.Forms.CheckBox();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.isProxyCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // EmailLabel
            // 
            this.EmailLabel.Location = new System.Drawing.Point(32, 96);
            this.EmailLabel.Name = "EmailLabel";
            this.EmailLabel.Size = new System.Drawing.Size(100, 15);
            this.EmailLabel.TabIndex = 0;
            this.EmailLabel.Text = "Email";
            // 
            // EmailTextBox
            // 
            this.EmailTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.EmailTextBox.Location = new System.Drawing.Point(32, 112);
            this.EmailTextBox.Name = "EmailTextBox";
            this.EmailTextBox.Size = new System.Drawing.Size(200, 20);
            this.EmailTextBox.TabIndex = 1;
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Location = new System.Drawing.Point(32, 161);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Size = new System.Drawing.Size(200, 20);
            this.PasswordTextBox.TabIndex = 3;
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.Location = new System.Drawing.Point(32, 145);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(100, 15);
            this.PasswordLabel.TabIndex = 2;
            this.PasswordLabel.Text = "Password";
            // 
            // OKButton
            // 
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.OKButton.Location = new System.Drawing.Point(80, 248);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 4;
            this.OKButton.Text = "&OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CancelButton.Location = new System.Drawing.Point(160, 248);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 5;
            this.CancelButton.Text = "Ca&ncel";
            // 
            // RememberCheckbox
            // 
            this.RememberCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RememberCheckbox.ForeColor = System.Drawing.Color.Blue;
            this.RememberCheckbox.Location = new System.Drawing.Point(120, 185);
            this.RememberCheckbox.Name = "RememberCheckbox";
            this.RememberCheckbox.Size = new System.Drawing.Size(112, 20);
            this.RememberCheckbox.TabIndex = 6;
            this.RememberCheckbox.Text = "(Remember Me)";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.StatusLabel.Location = new System.Drawing.Point(0, 303);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(266, 40);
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
            // VersionLabel
            // 
            this.VersionLabel.AutoSize = true;
            this.VersionLabel.Location = new System.Drawing.Point(72, 40);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(53, 13);
            this.VersionLabel.TabIndex = 10;
            this.VersionLabel.Text = "<version>";
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.Location = new System.Drawing.Point(72, 16);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(47, 15);
            this.TitleLabel.TabIndex = 9;
            this.TitleLabel.Text = "<title>";
            // 
            // isProxyCheckBox
            // 
            this.isProxyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.isProxyCheckBox.ForeColor = System.Drawing.Color.Blue;
            this.isProxyCheckBox.Location = new System.Drawing.Point(120, 208);
            this.isProxyCheckBox.Name = "isProxyCheckBox";
            this.isProxyCheckBox.Size = new System.Drawing.Size(112, 20);
            this.isProxyCheckBox.TabIndex = 11;
            this.isProxyCheckBox.Text = "(Behind Firewall)";
            // 
            // LogonForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(266, 343);
            this.ControlBox = false;
            this.Controls.Add(this.isProxyCheckBox);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.PasswordTextBox);
            this.Controls.Add(this.EmailTextBox);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.RememberCheckbox);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.EmailLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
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
		/// Disables input while the logon steps run on the UI thread, and re-enables it after a
		/// failure.
		/// </summary>
		private void ToggleControls(bool enable)
		{
			this.EmailTextBox.Enabled = enable;
			this.PasswordTextBox.Enabled = enable;
			this.RememberCheckbox.Enabled = enable;
            this.isProxyCheckBox.Enabled = enable;
			this.OKButton.Enabled = enable;
		    this.CancelButton.Enabled = enable;
		}

        /// <summary>
        /// Static; refreshed from config on each OK click and passed to every proxy created during
        /// logon.
        /// </summary>
        private static string ServerUrl = string.Empty;

        /// <summary>
        /// Encrypts a fixed text with a fixed key through Encryption64 and passes the result to
        /// LocalConfig.Validate; it runs after the client channel is registered.
        /// </summary>
        private static void initKey_()
        {
            Encryption64 enc = new Encryption64();
            string cipher = enc.Encrypt("_connect_ok$_", "<encryption-key>");
            LocalConfig.Validate(cipher);
        }

		/// <summary>
		/// Order matters: the server URL must be set before any proxy is built, and the client
		/// channel is registered with the configured protocol before initKey_ runs.
		/// </summary>
		private void initEnvironment_()
		{
            ServerUrl = config.general.ServerUrl;

            ComObject xcom = new ComObject();
            xcom.RegisterClientChannel(config.general.DefaultProtocol);

            initKey_();
		}

        private void OKButton_Click(object sender, System.EventArgs e)
        {
            ToggleControls(false);

            UserAccountPxy ua = null;
            
            try
            {
                // Copies the checkbox into config before initEnvironment_ and the connectivity
                // check, so both run with the user's current choice.
                config.general.isProxy = isProxyCheckBox.Checked;

                initEnvironment_();

                StatusLabel.Text = "Detecting remote server...";
                // Forces a repaint, because the handler blocks the UI thread and the status text
                // would otherwise not show until it returns.
                this.Refresh();

                // This exception and the ones below all land in the catch, which shows their
                // message in StatusLabel.
                if (!config.general.isConnectable)
                {
                    throw new Exception("Temporary unable to establish connection with remote server." +
                        "\r\n" + "Please try again later.");
                }

                string email = EmailTextBox.Text.Trim();
                string password = PasswordTextBox.Text.Trim();

                // Credentials are written to config only when Remember is ticked; leaving it
                // unticked keeps any values stored earlier.
                if (RememberCheckbox.Checked)
                {
                    config.general.UserEmail = EmailTextBox.Text.Trim();
                    config.general.UserPassword = PasswordTextBox.Text.Trim();
                }

                StatusLabel.Text = "Authenticating user account...";
                this.Refresh();

                string message = String.Empty;
                ua = new UserAccountPxy(ServerUrl);
                
                // us_ is overwritten by the out argument whatever the outcome; message carries the
                // server's reason when isalid is false.
                bool isalid = ua.IsAuthenticate(email, password, (byte)(ArchitectureType.AdvanceReader), 
                    out us_, out message);
                ua.Dispose();

                StatusLabel.Text = "Retrieve user's profile...";
                if (!isalid)
                {
                    throw new Exception(message);
                }

                // A new proxy is built because the previous one has been disposed.
                ua = new UserAccountPxy(ServerUrl);
                UserPackageInfo pkg = ua.GetPackage(us_.UserId, UI.Financial.Package.Portfolio);
                us_.Expiry = pkg.Serviceexpiry;
                us_.UserType = pkg.Usertype;
                ua.Dispose();

                SystemsPxy sys = new SystemsPxy(ServerUrl);
                DateTime now = sys.ServerDateTime;
                sys.Dispose();
                // Compares dates only, against the server's clock rather than the local one:
                // expiry on the 10th with a server date of the 10th gives 0 days and is refused,
                // while expiry on the 11th gives 1 and passes.
                TimeSpan ts = us_.Expiry.Date - now.Date;
                if (ts.Days <= 0)
                {
                    throw new Exception(String.Format("Account expired as at {0}. " +
                        "Please (re)subscribe to gain access.",
                        us_.Expiry.ToShortDateString()));
                }

                StatusLabel.Text = "Retrieve user's profile...done";
                this.Refresh();

                // Keeps the done message visible for half a second before the dialog closes.
                Thread.Sleep(500);

                if (ua != null)
                    ua.Dispose();

                // Setting DialogResult on a modal form closes it and returns control to Execute.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                StatusLabel.Text = "Connect error: " + ex.Message.ToString();
                // None cancels any pending close, so the user can correct the input and retry.
                DialogResult = DialogResult.None;

                ToggleControls(true);
            }
            finally
            {
                // Runs on both success and failure, so the server channel is deregistered after
                // every attempt.
                new ComObject().DeregisterServerChannel();
            }
        } 

        private void LogonForm_Activated(object sender, System.EventArgs e)
        {
            // Focuses the first empty field. A missing password also unticks Remember; when both
            // fields are filled, Remember is ticked and OK gets focus.
            if (EmailTextBox.Text == "")
            {
                EmailTextBox.Focus();
            }
            else if (PasswordTextBox.Text == "")
            {
                this.RememberCheckbox.Checked = false;

                PasswordTextBox.Focus();
            }
            else
            {
                this.RememberCheckbox.Checked = true;

                this.OKButton.Focus();
            }

            // Restores the Behind Firewall choice from config on every activation.
            isProxyCheckBox.Checked = config.general.isProxy;
        }
    }
}
