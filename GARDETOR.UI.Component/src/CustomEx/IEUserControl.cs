/*
 * Gives a browser an address bar, a Go/Stop button, a recent-address menu and a status line that
 * reports load time. Enter in the box, the Go button, Find and the history menu all end in the Uri
 * overload of Goto, which sets the button to Stop and starts navigation. The browser's Navigating,
 * NavigateError and Navigated handlers share the track and isError fields. Navigated reports the
 * elapsed time, restores Go and, unless an error was flagged, records the address in the history
 * menu. Url is set only by the string overload of Goto and is read back in Navigated.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using GARDETOR.Systems;
using GARDETOR.Controls;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component.CustomEx {
    /// <summary>
    /// Address bar with a Go/Stop button and a recent-address menu over a browser, with load timing
    /// shown in the status strip.
    /// </summary>
    public class IEUserControl : UserControl {
        private string Url = string.Empty;
        /// <summary>
        /// Start time of the most recent navigation.
        /// </summary>
        private DateTime track = DateTime.Now;

        public IEUserControl() {
            InitializeComponent();

            ButtonHistory.Click += new EventHandler(ButtonHistory_Click);
            TextBoxUrl.KeyPress += new KeyPressEventHandler(TextBoxUrl_KeyPress);
            TextBoxUrl.LostFocus += new EventHandler(TextBoxUrl_LostFocus);
            this.KeyDown += new KeyEventHandler(IEUserControl_KeyDown);

            // web events
            webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(webBrowser1_Navigating);
            // Navigated depends on Navigating having stamped track and on NavigateError having set
            // isError first.
            webBrowser1.Navigated += new WebBrowserNavigatedEventHandler(webBrowser1_Navigated);
            // NavigateError is an event of WebBrowserEx, and its handler only raises the flag.
            webBrowser1.NavigateError += new WebBrowserNavigateErrorEventHandler(webBrowser1_NavigateError);
            
            ButtonStatus.Click += new EventHandler(ButtonStatus_Click);
        }

        private void IEUserControl_KeyDown(object sender, KeyEventArgs e) {
            // KeyValue 68 is Keys.D, so Alt+D moves focus to the address bar.
            if (e.Alt && e.KeyValue == 68) {
                FocusAddressUrl();
            }
        }

        /// <summary>
        /// The button's own text is the state: "Stop" while a page loads, "Go" otherwise. The
        /// comparison ignores case.
        /// </summary>
        private void ButtonStatus_Click(object sender, EventArgs e) {            
            // The handler is wired only to ButtonStatus, so the cast yields that button.
            string action = (sender as Button).Text;
            if (action.ToLower() == "go") {
                // A blank box becomes an empty string, which Goto reports in a message box.
                Goto(TextBoxUrl.Text.Trim());
            }
            else if (action.ToLower() == "stop") {
                webBrowser1.Stop();
                (sender as Button).Text = "Go";
            }
        }

        private void ButtonHistory_Click(object sender, EventArgs e) {
            // The button sits at (0,0) in its panel with height 22, so p is (0,22). Mapping it
            // through the button's own PointToScreen places the menu 22 pixels below the button's
            // top-left corner.
            Point p = new Point(ButtonHistory.Left, ButtonHistory.Top + ButtonHistory.Height);
            MenuHistory.Show(ButtonHistory.PointToScreen(p));
        }

        private void TextBoxUrl_KeyPress(object sender, KeyPressEventArgs e) {
            // Enter arrives in KeyPress as a carriage return.
            if (e.KeyChar == '\r') {
                Goto(TextBoxUrl.Text.Trim());
            }
        }

        /// <summary>
        /// Opens DataFolder\Fund_DataFolder\search.html with the text as the "v" query value.
        /// Returns false and does not navigate when that page is absent.
        /// </summary>
        public bool Find(string Text) {
            LocalConfig config = new LocalConfig();
            string filename = StringEx.Add(config.folder.DataFolder, Path.DirectorySeparatorChar,
                GARDETOR.Data.Financial.AppInfo.Fund_DataFolder, Path.DirectorySeparatorChar, @"search.html");
            if (File.Exists(filename)) {
                Goto(string.Format(@"file:///{0}?v={1}", filename, Text));
                return true;
            }
            return false;
        }

        /// <summary>
        /// An empty or null address makes new Uri throw. The catch shows that as a message box
        /// instead of propagating.
        /// </summary>
        public void Goto(string url) {
            try {
                Url = url;
                if (!string.IsNullOrEmpty(Url)) {
                    // The prefix test is case-sensitive and needs more than eight characters.
                    if (Url.Length > 8 && Url.Substring(0, 8) == "file:///") {
                        // local file
                    }
                    else {
                        // websites
                        if (!Uri.IsWellFormedUriString(Url, UriKind.Absolute)) {
                            Url = "http://" + Url;
                        }
                    }
                }
                Goto(new Uri(Url));
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        private bool isError = false;
        /// <summary>
        /// Shared by Goto(string) and the history menu, and the only place navigation starts.
        /// </summary>
        private void Goto(Uri uri) {
            // Reset on every navigation; NavigateError sets it, and Navigated then skips the
            // history update.
            isError = false;
            // Stays "Stop" until Navigated puts "Go" back.
            ButtonStatus.Text = "Stop";
            // Echoes the normalized form of the address back into the box.
            TextBoxUrl.Text = uri.ToString();
            webBrowser1.Navigate(uri);
        }

        private void TextBoxUrl_LostFocus(object sender, EventArgs e) {
            // Leaving the box hands focus to the containing control.
            this.Parent.Focus();
        }

        private void webBrowser1_NavigateError(object sender, WebBrowserNavigateErrorEventArgs e) {
            isError = true;
        }

        private void webBrowser1_LocationChanged(object sender, EventArgs e) {
            TextBoxUrl.Text = webBrowser1.Url.ToString();
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e) {
            // Stamped here and read in Navigated to time the load.
            track = DateTime.Now;
            StatusLabelUrl.Text = string.Format("Opening {0}...", e.Url);
        }

        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e) {
            TimeSpan lapsed = DateTime.Now - track;
            // The format gives up to three decimals with grouping, e.g. 1234.5678 becomes
            // "1,234.568".
            StatusLabelUrl.Text = string.Format("[done] {0} secs", lapsed.TotalSeconds.ToString(@"#,0.###"));
            ButtonStatus.Text = "Go";

            // A failed load still updates the status text and the button, but it is never added to
            // history.
            if (isError) return;
            bool isListed = false;
            string item = Url.Substring(7);
            // Duplicates are matched on display text, ignoring case.
            foreach (ToolStripMenuItem mi in MenuHistory.Items) {                
                if (mi.Text.ToLower() == item.ToLower()) {
                    isListed = true;
                    break;
                }
            }

            if (!isListed) {
                // trim history if exceed 15
                const int max = 15;
                // The check runs before the insert. At 16 entries, the one at index 14 is removed
                // and the new one is added, so the menu stays at 16.
                if (MenuHistory.Items.Count > max) {
                    MenuHistory.Items.RemoveAt(max - 1);
                }

                ToolStripMenuItem mi = new ToolStripMenuItem();
                mi.Text = item;
                // Tag keeps the full address for replay; Text is only the shortened label.
                mi.Tag = Url;
                mi.Click += new EventHandler(MenuItem_Click);
                // Index 0 keeps the newest address on top.
                MenuHistory.Items.Insert(0, mi);
            }
        }

        private void MenuItem_Click(object sender, EventArgs e) {
            ToolStripMenuItem me = sender as ToolStripMenuItem;
            // An entry with no stored address cannot be replayed, so it is dropped from the menu.
            if (me.Tag == null) {
                MessageBox.Show("Invalid url selected, reference will be removed.");
                MenuHistory.Items.Remove(me);
                return;
            }

            string url = me.Tag.ToString();
            // Moves the chosen entry to the top, so the menu stays most-recent first.
            MenuHistory.Items.Remove(me);
            MenuHistory.Items.Insert(0, me);

            // This skips Goto(string), so Url is not reassigned here.
            Goto(new Uri(url));
        }

        public void FocusAddressUrl() {
            // Selecting everything first means typing replaces the old address.
            TextBoxUrl.SelectAll();
            TextBoxUrl.Focus();
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// components owns MenuHistory, which was created with it, so disposing the container
        /// releases the menu.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.Windows.Forms.Panel PanelTop;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel StatusLabelUrl;
        /// <summary>
        /// Browser type that supplies the NavigateError event used above.
        /// </summary>
        private WebBrowserEx webBrowser1;
        private System.Windows.Forms.Button ButtonHistory;
        private System.Windows.Forms.ContextMenuStrip MenuHistory;
        private System.Windows.Forms.Button ButtonStatus;
        private System.Windows.Forms.TextBox TextBoxUrl;

        /// <summary>
        /// Docking is applied from the last-added control backwards. PanelTop takes the top first,
        /// the status strip takes the bottom, and webBrowser1, added first, fills what remains.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            PanelTop = new System.Windows.Forms.Panel();
            TextBoxUrl = new System.Windows.Forms.TextBox();
            ButtonStatus = new System.Windows.Forms.Button();
            ButtonHistory = new System.Windows.Forms.Button();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            StatusLabelUrl = new System.Windows.Forms.ToolStripStatusLabel();
            MenuHistory = new System.Windows.Forms.ContextMenuStrip(components);
            webBrowser1 = new WebBrowserEx();
            PanelTop.SuspendLayout();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            //
            // PanelTop
            //
            PanelTop.Controls.Add(TextBoxUrl);
            PanelTop.Controls.Add(ButtonStatus);
            PanelTop.Controls.Add(ButtonHistory);
            PanelTop.Dock = DockStyle.Top;
            PanelTop.Location = new Point(0, 0);
            PanelTop.Name = "PanelTop";
            PanelTop.Size = new Size(481, 22);
            PanelTop.TabIndex = 1;
            //
            // TextBoxUrl
            //
            TextBoxUrl.Dock = DockStyle.Fill;
            TextBoxUrl.Location = new Point(90, 0);
            TextBoxUrl.Name = "TextBoxUrl";
            TextBoxUrl.Size = new Size(391, 20);
            TextBoxUrl.TabIndex = 5;
            //
            // ButtonStatus
            //
            ButtonStatus.Dock = DockStyle.Left;
            ButtonStatus.Location = new Point(50, 0);
            ButtonStatus.Name = "ButtonStatus";
            ButtonStatus.Size = new Size(40, 22);
            ButtonStatus.TabIndex = 4;
            ButtonStatus.Text = "Go";
            ButtonStatus.UseVisualStyleBackColor = true;
            //
            // ButtonHistory
            //
            ButtonHistory.Dock = DockStyle.Left;
            ButtonHistory.Location = new Point(0, 0);
            ButtonHistory.Name = "ButtonHistory";
            ButtonHistory.Size = new Size(50, 22);
            ButtonHistory.TabIndex = 1;
            ButtonHistory.Text = "History";
            ButtonHistory.UseVisualStyleBackColor = true;
            //
            // statusStrip1
            //
            statusStrip1.Items.AddRange(new ToolStripItem[] { StatusLabelUrl });
            statusStrip1.Location = new Point(0, 379);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(481, 22);
            statusStrip1.TabIndex = 2;
            statusStrip1.Text = "statusStrip1";
            //
            // StatusLabelUrl
            //
            StatusLabelUrl.Name = "StatusLabelUrl";
            StatusLabelUrl.Size = new Size(46, 17);
            StatusLabelUrl.Text = "[Ready]";
            //
            // MenuHistory
            //
            MenuHistory.Name = "MenuHistory";
            MenuHistory.Size = new Size(61, 4);
            //
            // webBrowser1
            //
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.Location = new Point(0, 22);
            webBrowser1.MinimumSize = new Size(20, 20);
            webBrowser1.Name = "webBrowser1";
            webBrowser1.Size = new Size(481, 357);
            webBrowser1.TabIndex = 3;
            //
            // IEUserControl
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(webBrowser1);
            Controls.Add(statusStrip1);
            Controls.Add(PanelTop);
            Name = "IEUserControl";
            Size = new Size(481, 401);
            PanelTop.ResumeLayout(false);
            PanelTop.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
