/*
 * Shows a registration dialog that posts the user's email, a disk serial and the application
 * version over HTTP to get a licence key, then stores the key and user type in local config.
 * Execute shows the current key and waits modally. The caller sees only OK, after a successful
 * registration, or None. The Register click asks before overwriting an existing key, checks the
 * email and calls httpRegister_. On success it turns the Cancel button into an OK button; on
 * failure it writes the previous key and type back.
 */
using System;
using System.Drawing;
using GARDETOR.Data;
using GARDETOR.UI.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.Common;
using GARDETOR.Systems.COM;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.Financial.Reader
{
    public class Register : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label EmailLabel;
        private System.Windows.Forms.TextBox EmailTextBox;
        private System.Windows.Forms.Label RegisterKeyLabel;
        private System.Windows.Forms.Button RegisterButton;
        private System.Windows.Forms.Label RegisterLabel;
        private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.Button CancelButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Register));
            this.EmailLabel = new System.Windows.Forms.Label();
            this.EmailTextBox = new System.Windows.Forms.TextBox();
            this.RegisterKeyLabel = new System.Windows.Forms.Label();
            this.RegisterButton = new System.Windows.Forms.Button();
            this.RegisterLabel = new System.Windows.Forms.Label();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.CancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // EmailLabel
            // 
            this.EmailLabel.AutoSize = true;
            this.EmailLabel.Location = new System.Drawing.Point(27, 23);
            this.EmailLabel.Name = "EmailLabel";
            this.EmailLabel.Size = new System.Drawing.Size(35, 13);
            this.EmailLabel.TabIndex = 0;
            this.EmailLabel.Text = "Email:";
            // 
            // EmailTextBox
            // 
            this.EmailTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.EmailTextBox.Location = new System.Drawing.Point(105, 23);
            this.EmailTextBox.Name = "EmailTextBox";
            this.EmailTextBox.Size = new System.Drawing.Size(277, 20);
            this.EmailTextBox.TabIndex = 1;
            // 
            // RegisterKeyLabel
            // 
            this.RegisterKeyLabel.AutoSize = true;
            this.RegisterKeyLabel.Location = new System.Drawing.Point(27, 49);
            this.RegisterKeyLabel.Name = "RegisterKeyLabel";
            this.RegisterKeyLabel.Size = new System.Drawing.Size(69, 13);
            this.RegisterKeyLabel.TabIndex = 2;
            this.RegisterKeyLabel.Text = "Register key:";
            // 
            // RegisterButton
            // 
            this.RegisterButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RegisterButton.Location = new System.Drawing.Point(226, 130);
            this.RegisterButton.Name = "RegisterButton";
            this.RegisterButton.Size = new System.Drawing.Size(75, 23);
            this.RegisterButton.TabIndex = 4;
            this.RegisterButton.Text = "Register";
            this.RegisterButton.UseVisualStyleBackColor = true;
            // 
            // RegisterLabel
            // 
            this.RegisterLabel.AutoSize = true;
            this.RegisterLabel.Location = new System.Drawing.Point(102, 49);
            this.RegisterLabel.Name = "RegisterLabel";
            this.RegisterLabel.Size = new System.Drawing.Size(41, 13);
            this.RegisterLabel.TabIndex = 2;
            this.RegisterLabel.Text = "[empty]";
            this.RegisterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StatusLabel
            // 
            this.StatusLabel.Location = new System.Drawing.Point(102, 72);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(280, 55);
            this.StatusLabel.TabIndex = 2;
            this.StatusLabel.Text = "[Click Register to obtain licence key]";
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CancelButton.Location = new System.Drawing.Point(307, 130);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 4;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            // 
            // Register
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 165);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.RegisterButton);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.RegisterLabel);
            this.Controls.Add(this.RegisterKeyLabel);
            this.Controls.Add(this.EmailTextBox);
            this.Controls.Add(this.EmailLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Register";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Product Registration - {0}";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Shared by Execute, which reads the saved email and key, and RegisterButton_Click, which
        /// writes the new values.
        /// </summary>
        private GARDETOR.Proxy.Metabase.LocalConfig config = new GARDETOR.Proxy.Metabase.LocalConfig();

        public Register()
        {
            InitializeComponent();

            // Fills the "{0}" placeholder in the designer title with the product name.
            this.Text = string.Format(this.Text, LocalConfig.ProductName);
            this.RegisterButton.Click += new EventHandler(this.RegisterButton_Click);
        }

        public System.Windows.Forms.DialogResult Execute()
        {
            this.EmailTextBox.Text = this.config.general.UserEmail;
            var key = this.config.prop.AppRegisterKey.Trim();
            this.RegisterLabel.Text = string.IsNullOrEmpty(key) ? "[Empty]" : key;
            if (string.IsNullOrEmpty(key))
            {
                this.StatusLabel.Text = "[Register your email address after purchase a copy online.]";
            }
            else
                StatusLabel.Text = "(Your copy has been registered.)";
            this.ShowDialog();

            // Cancel or closing the window gives something other than OK, which is mapped to None,
            // so callers never see Cancel.
            if (this.DialogResult != System.Windows.Forms.DialogResult.OK)
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            return this.DialogResult;
        }

        private void RegisterButton_Click(object sender, EventArgs e)
        {
            // Lower-cased again and trimmed, so spaces and case do not change the id that is sent
            // and stored.
            var userId = this.EmailTextBox.Text.ToLower().Trim();
            var prevKey = this.config.prop.AppRegisterKey.Trim();
            var prevType = this.config.prop.AppRegUserType;
            if (!string.IsNullOrEmpty(prevKey))
            {
                var rr = System.Windows.Forms.MessageBox.Show("Application already registered.\nDo you want to clear existing license key and re-register?\n(IMPORTANT: Click Yes to proceed, you will lost previous license key.)", LocalConfig.ProductName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                // Answering No returns before the buttons are disabled, so no request is sent and
                // the existing key is kept.
                if (rr == System.Windows.Forms.DialogResult.No) return;
            }
            this.RegisterButton.Enabled = false;
            this.CancelButton.Enabled = false;
            try
            {
                // This check sits inside the try, so the finally block re-enables both buttons
                // after this early return.
                if (string.IsNullOrEmpty(userId))
                {
                    System.Windows.Forms.MessageBox.Show("Email can not be empty.", LocalConfig.ProductName, System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }
                string appVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                var hddKey = this.getHddSerial_();
                HttpPacket result;
                bool b = this.httpRegister_(userId, hddKey, appVer, out result);
                if (b)
                {
                    this.config.general.UserEmail = userId;
                    this.config.prop.AppRegisterKey = result.Content;
                    this.config.prop.AppRegUserType = result.Content2;

                    this.RegisterLabel.Text = result.Content;
                    this.StatusLabel.Text = "Registration succeeded. Thank you.";
                    this.RegisterButton.Visible = false;
                    this.CancelButton.Text = "OK";
                    // The relabelled button now closes the dialog with OK, which Execute passes on
                    // to the caller.
                    this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    // Writes back the key and type read at the start of the handler, so a failed
                    // attempt leaves the stored registration as it was.
                    this.config.prop.AppRegisterKey = prevKey;
                    this.config.prop.AppRegUserType = prevType;
                    this.RegisterLabel.Text = string.IsNullOrEmpty(prevKey) ? "[Empty]" : prevKey;
                    this.StatusLabel.Text = "Registration failed. " + result.Message;
                    return;
                }
            }
            finally
            {
                this.RegisterButton.Enabled = true;
                this.CancelButton.Enabled = true;
            }
        }

        /// <summary>
        /// Returns "0000" when the serial lookup for drive index 0 throws, so registration can
        /// still go ahead.
        /// </summary>
        private string getHddSerial_()
        {
            var rr = "0000";
            try
            {
                rr = GARDETOR.Systems.System32.Win32.GetHDDSerialNumber(0);
            }
            catch (Exception)
            {
            }
            return rr;
        }

        /// <summary>
        /// rr holds a failure flag: true from PostUrl marks the request as failed and records err
        /// in presult. Otherwise a response accepted by ConfigHandler.isValid is parsed, and any
        /// status other than "OK" counts as failure. The method returns the inverse of the flag.
        /// </summary>
        private bool httpRegister_(string UserId, string HddId, string AppVersion, out HttpPacket presult)
        {
            var rr = false;
            presult = new HttpPacket(string.Empty);
            var func = "register";
            var err = string.Empty;
            // The disk serial and version are joined with ';' into one field, and "register" names
            // the server function.
            var pkt = new HttpPacket(UserId, string.Empty, string.Empty, func, StringEx.Add(HddId, ";", AppVersion));
            string url = this.config.general.HttpRegister;
            string resp = NetEx.PostUrl(url, false, pkt.Value, out rr, out err, 5);
            if (rr) { presult.Status = "ERR"; presult.Message = "state: " + err; }
            else if (ConfigHandler.isValid(resp))
            {
                presult = new HttpPacket(resp);
                rr = presult.Status != "OK";
            }
            return !rr;
        }
    }
}
