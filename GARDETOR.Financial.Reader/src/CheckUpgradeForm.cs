/*
 * A dialog that compares the running assembly's version with the release version reported by the
 * server and shows whether an upgrade exists. The check runs on the UI thread each time the form
 * is activated, and also when the button is clicked. Execute shows the form modally and returns
 * the latest_ flag that the check sets. With auto-close on, the form closes itself once the first
 * check finishes.
 */
namespace GARDETOR.Financial.Reader
{
    using GARDETOR.Proxy.Metabase;
    using GARDETOR.Systems;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;

    public class CheckUpgradeForm : Form
    {
        /// <summary>
        /// Set by Execute before the dialog opens; when true, the finally block of CheckUpgrade
        /// closes the form after its first check.
        /// </summary>
        private bool autoclose_;
        private Button CheckButton;
        private Label CurrentInfoLabel;
        /// <summary>
        /// Returned by Execute. It is set only when the server answers, so a failed check leaves
        /// the previous value, which is false if no check has succeeded.
        /// </summary>
        private bool latest_;
        private Label LatestInfoLabel;
        private PictureBox LogoPictureBox;
        private LinkLabel UrlLinkLabel;
        private IContainer components;
        /// <summary>
        /// Supplies general.ServerUrl, the endpoint the version proxy is built with.
        /// </summary>
        private LocalConfig config = new LocalConfig();

        public CheckUpgradeForm()
        {
            this.InitializeComponent();
            // UrlLinkLabel_Click opens this same text, so the label shows the address and also
            // stores it.
            this.UrlLinkLabel.Text = LocalConfig.CompanyUrl;
        }

        private void CheckButton_Click(object sender, EventArgs e)
        {
            this.CheckUpgrade();
        }

        private void CheckUpgrade()
        {
            this.CheckButton.Enabled = false;
            try
            {
                this.CurrentInfoLabel.Text = "Version: " + this.CurrentVersion;
                this.LatestInfoLabel.Text = "Please wait... checking for latest version";
                // Refresh and DoEvents paint the wait message first, because the proxy call below
                // blocks the UI thread until it returns.
                this.Refresh();
                Application.DoEvents();
                // Pauses 500 ms (0x1f4) before the server call.
                Thread.Sleep(0x1f4);
                using (GARDETOR.Proxy.Financial.SystemsPxy pxy = new GARDETOR.Proxy.Financial.SystemsPxy(this.config.general.ServerUrl))
                {
                    string appReaderRelease = pxy.AppReaderRelease;
                    if (appReaderRelease == this.CurrentVersion)
                    {
                        this.LatestInfoLabel.Text = "This is latest version. No upgrade available.";
                        this.latest_ = true;
                    }
                    else if (CompareVersions(this.CurrentVersion, appReaderRelease) >= 0)
                    {
                        this.LatestInfoLabel.Text = "This is a beta version. Official version is " + appReaderRelease + ".";
                        this.latest_ = true;
                    }
                    else
                    {
                        this.LatestInfoLabel.Text = "New version: " + appReaderRelease + ". Login to member site to download.";
                        this.latest_ = false;
                    }
                }
            }
            catch (Exception)
            {
                this.LatestInfoLabel.Text = "Version checking failed...Try again later.";
            }
            finally
            {
                this.CheckButton.Enabled = true;
                if (this.autoclose_)
                {
                    base.Close();
                }
            }
        }

        private static int CompareVersions(string current, string release)
        {
            Version currentVersion;
            Version releaseVersion;
            if (Version.TryParse(current, out currentVersion) && Version.TryParse(release, out releaseVersion))
            {
                return currentVersion.CompareTo(releaseVersion);
            }
            return current.CompareTo(release);
        }

        /// <summary>
        /// Wired to Activated, so the check runs again whenever the form regains focus, not only
        /// when it first opens.
        /// </summary>
        private void CheckUpgradeForm_Activate(object sender, EventArgs e)
        {
            this.CheckUpgrade();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ShowDialog blocks until the form closes, so the value returned is the outcome of the
        /// last completed check.
        /// </summary>
        public bool Execute(bool AutoClose)
        {
            this.autoclose_ = AutoClose;
            base.ShowDialog();
            return this.latest_;
        }

        /// <summary>
        /// The logo image is read from the resources tied to this type. The Activated subscription
        /// made here is what starts the check automatically.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager manager = new ResourceManager(typeof(GARDETOR.Financial.Reader.CheckUpgradeForm));
            this.CurrentInfoLabel = new Label();
            this.LatestInfoLabel = new Label();
            this.UrlLinkLabel = new LinkLabel();
            this.CheckButton = new Button();
            this.LogoPictureBox = new PictureBox();
            base.SuspendLayout();
            this.CurrentInfoLabel.AutoSize = true;
            this.CurrentInfoLabel.Location = new Point(0x48, 0x18);
            this.CurrentInfoLabel.Name = "CurrentInfoLabel";
            this.CurrentInfoLabel.Size = new Size(0x4d, 0x10);
            this.CurrentInfoLabel.TabIndex = 0;
            this.CurrentInfoLabel.Text = "<current info.>";
            this.LatestInfoLabel.AutoSize = true;
            this.LatestInfoLabel.Location = new Point(0x48, 0x30);
            this.LatestInfoLabel.Name = "LatestInfoLabel";
            this.LatestInfoLabel.Size = new Size(0x45, 0x10);
            this.LatestInfoLabel.TabIndex = 1;
            this.LatestInfoLabel.Text = "<latest info.>";
            this.UrlLinkLabel.AutoSize = true;
            this.UrlLinkLabel.FlatStyle = FlatStyle.System;
            this.UrlLinkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
            this.UrlLinkLabel.Location = new Point(0x48, 0x48);
            this.UrlLinkLabel.Name = "UrlLinkLabel";
            this.UrlLinkLabel.Size = new Size(30, 0x10);
            this.UrlLinkLabel.TabIndex = 2;
            this.UrlLinkLabel.TabStop = true;
            this.UrlLinkLabel.Text = "<url>";
            this.UrlLinkLabel.Click += new EventHandler(this.UrlLinkLabel_Click);
            this.CheckButton.FlatStyle = FlatStyle.System;
            this.CheckButton.Location = new Point(0x150, 0x40);
            this.CheckButton.Name = "CheckButton";
            this.CheckButton.TabIndex = 3;
            this.CheckButton.Text = "Check ...";
            this.CheckButton.Click += new EventHandler(this.CheckButton_Click);
            this.LogoPictureBox.Image = (Image) manager.GetObject("LogoPictureBox.Image");
            this.LogoPictureBox.Location = new Point(8, 0x18);
            this.LogoPictureBox.Name = "LogoPictureBox";
            this.LogoPictureBox.Size = new Size(0x32, 0x32);
            this.LogoPictureBox.TabIndex = 4;
            this.LogoPictureBox.TabStop = false;
            base.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(0x1aa, 0x6b);
            base.Controls.Add(this.LogoPictureBox);
            base.Controls.Add(this.CheckButton);
            base.Controls.Add(this.UrlLinkLabel);
            base.Controls.Add(this.LatestInfoLabel);
            base.Controls.Add(this.CurrentInfoLabel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "CheckUpgradeForm";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Check for upgrade ... ";
            base.Activated += new EventHandler(this.CheckUpgradeForm_Activate);
            base.ResumeLayout(false);
        }

        private void UrlLinkLabel_Click(object sender, EventArgs e)
        {
            // Hands the label text to the shell, which opens it with the handler registered for
            // that kind of address.
            System.Diagnostics.Process.Start(this.UrlLinkLabel.Text);
        }

        private string CurrentVersion
        {
            // Reads the version of the assembly that contains this code, so that assembly's
            // version is the one compared.
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim();
            }
        }
    }
}
