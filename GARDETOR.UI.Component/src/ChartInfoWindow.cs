/*
 * Shows a small tool window that lists chart legend values for one date as name/value rows, and
 * keeps its screen position and size in LocalConfig between sessions. A caller passes a date and
 * legend dictionaries to VerboseInfo. getLegends_ turns the entries marked current into text
 * lines, and VerboseInfo reshapes the ListView to match and rewrites every row. The form is hidden
 * when constructed and appears only through ShowMe. Load reads the saved geometry, and Closing
 * writes it back in the same "x;y;width;height" order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using GARDETOR.Chart;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component {
    public class ChartInfoWindow : System.Windows.Forms.Form {
        /// <summary>
        /// Sends raw window messages to the list view's handle so VerboseInfo can pause and resume
        /// painting around a bulk update.
        /// </summary>
        [DllImport("user32", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);
        private LocalConfig config;

        /// <summary>
        /// A wParam of 0 stops the control repainting and 1 lets it repaint again.
        /// </summary>
        private const int WM_SETREDRAW = 11;
        private const int WM_USER = 0x0400;
        /// <summary>
        /// The event mask read with this message before the update is written back in the finally
        /// block of VerboseInfo.
        /// </summary>
        private const int EM_GETEVENTMASK = (WM_USER + 59);
        private const int EM_SETEVENTMASK = (WM_USER + 69);
        private System.Windows.Forms.ListView ListView;
        private System.Windows.Forms.ImageList ImgList;
        private System.Windows.Forms.ColumnHeader IndicatorColumn;
        private System.Windows.Forms.ColumnHeader ValueColumn;
        private System.ComponentModel.IContainer components;

        public ChartInfoWindow() {
            // Created before the Load handler is wired, because that handler reads the saved
            // window geometry from it.
            config = new LocalConfig();
            InitializeComponent();
            this.Load += new EventHandler(PriceWindow_Load);
            this.Closing += new CancelEventHandler(ChartInfoWindow_Closing);
            Hide();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof(ChartInfoWindow));
            this.ListView = new System.Windows.Forms.ListView ();
            this.ImgList = new System.Windows.Forms.ImageList (this.components);
            this.IndicatorColumn = new System.Windows.Forms.ColumnHeader ();
            this.ValueColumn = new System.Windows.Forms.ColumnHeader ();
            this.SuspendLayout ();
            // 
            // ListView
            // 
            this.ListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ListView.Columns.AddRange (new System.Windows.Forms.ColumnHeader[] {
																					this.IndicatorColumn,
																					this.ValueColumn});
            this.ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListView.FullRowSelect = true;
            this.ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ListView.HoverSelection = true;
            this.ListView.Location = new System.Drawing.Point(0, 0);
            this.ListView.Name = "ListView";
            this.ListView.Size = new System.Drawing.Size(216, 252);
            this.ListView.SmallImageList = this.ImgList;
            this.ListView.TabIndex = 0;
            this.ListView.UseCompatibleStateImageBehavior = false;
            this.ListView.View = System.Windows.Forms.View.Details;
            // 
            // ImgList
            // 
            this.ImgList.Images.Add(Properties.Resources.marker);
            this.ImgList.TransparentColor = System.Drawing.Color.Transparent;
            this.ImgList.Images.SetKeyName (0, "");
            // 
            // IndicatorColumn
            // 
            this.IndicatorColumn.Text = "Indicator";
            // 
            // ValueColumn
            // 
            this.ValueColumn.Text = "Value";
            this.ValueColumn.Width = 90;
            // 
            // ChartInfoWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(216, 252);
            this.Controls.Add (this.ListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ChartInfoWindow";
            this.ShowInTaskbar = false;
            this.Text = "Summary technical details";
            this.ResumeLayout (false);

        }
        #endregion

        /// <summary>
        /// Reads "x;y;width;height" from config. An x or y within 20 pixels of the screen edge is
        /// reset to 0; on a 1920-wide screen, x=1910 gives 1930 &gt; 1920, so x becomes 0. A
        /// non-numeric part, a missing part or a value outside Int16 throws, and the catch only
        /// logs, so the remaining steps are skipped.
        /// </summary>
        private void PriceWindow_Load(object sender, EventArgs e) {
            try {
                int ScreenHeight = Screen.PrimaryScreen.Bounds.Height;
                int ScreenWidth = Screen.PrimaryScreen.Bounds.Width;
                string[] data = config.chart.InfoPosition.Split(';');
                int x = Convert.ToInt16(data[0]);
                x = ((x + 20) > ScreenWidth) ? 0 : x;
                int y = Convert.ToInt16(data[1]);
                y = ((y + 20) > ScreenHeight) ? 0 : y;
                Location = new System.Drawing.Point(x, y);
                Width = Convert.ToInt16(data[2]);
                Height = Convert.ToInt16(data[3]);
                ListView.Columns.Clear();
                // Replaces the designer columns with new widths and alignment.
                ListView.Columns.Add("Indicator", 135, HorizontalAlignment.Right);
                ListView.Columns.Add("Value", 110, HorizontalAlignment.Left);
            }
            catch (Exception ex) {
                Console.WriteLine(ex.Message.ToString());
            }
        }

        private void ChartInfoWindow_Closing(object sender, CancelEventArgs e) {
            // Saves the geometry in the order Load parses it and marks the window hidden. The
            // close itself is never cancelled.
            config.chart.InfoPosition = Systems.StringEx.Add(this.Location.X, ";", this.Location.Y, ";", Width, ";", Height);
            config.chart.ChartInfoHide = true;
        }

        /// <summary>
        /// The first line is always "Date: " plus the short date. Only legend entries with
        /// isCurrent set contribute lines.
        /// </summary>
        private List<string> getLegends_(DateTime dt, List<Dictionary<string, LegendInfo>> legendlist) {
            List<string> slist = new List<string>();
            slist.Add(Systems.StringEx.Add("Date: ", dt.ToShortDateString()));
            foreach(Dictionary<string, LegendInfo> legend in legendlist) {
                foreach(KeyValuePair<string, LegendInfo> s in legend) {
                    if(s.Value.isCurrent) {
                        // Inserting at index 1 keeps the date line first and puts the current
                        // labels after it in reverse order of enumeration; a label of several
                        // lines (the price's O:, H:, L:, C:, V:) gives a row per line.
                        slist.InsertRange(1, s.Value.Label.Split('\n'));
                    }
                }
            }
            return slist;
        }

        public void VerboseInfo(DateTime dt, List<Dictionary<string, LegendInfo>> legendlist) {
            if(ListView == null) return;
            IntPtr Mask = System.IntPtr.Zero;
            try {
                // Stops repainting so that adding, removing and replacing rows shows up as one
                // redraw. The finally block turns painting back on even if an exception occurs.
                SendMessage(ListView.Handle, WM_SETREDRAW, 0, System.IntPtr.Zero);
                Mask = SendMessage(ListView.Handle, EM_GETEVENTMASK, 0, System.IntPtr.Zero);
                List<string> data = getLegends_(dt, legendlist);
                // Blank rows are added at the end or surplus rows removed from the front until the
                // counts match. Every row is then overwritten, so which ones were removed does not
                // matter.
                if(data.Count != ListView.Items.Count) {
                    if(data.Count > ListView.Items.Count) {
                        int n = data.Count - ListView.Items.Count;
                        for(int i = 0; i < n; i++) { ListView.Items.Add(""); }
                    }
                    else if(data.Count < ListView.Items.Count) {
                        int n = ListView.Items.Count - data.Count;
                        for(int i = 0; i < n; i++) { ListView.Items.RemoveAt(0); }
                    }
                }
                Color c1 = Color.White;
                bool change = false;
                for(int i = 0; i < data.Count; i++) {
                    string[] n = new string[] { " ", " " };
                    // A line containing "C:" is kept whole under "Price". Other lines split at
                    // ':', and only the first two parts are used, so "RSI: 55.2" becomes "RSI" and
                    // "55.2". A bare number goes in the value column, and anything else goes in
                    // the name column.
                    if(data[i].IndexOf("C:") >= 0) {
                        n[0] = "Price";
                        n[1] = data[i];
                    } else if(data[i].IndexOf(':') >= 0) {
                        n = data[i].Split(':');
                    } else if(Systems.StringEx.IsNumber(data[i])) {
                        n[1] = data[i];
                    } else {
                        n[0] = data[i];
                    }
                    ListViewItem l = null;
                    // A leading '*' is dropped and the row gets the marker image at index 0. An
                    // empty name part, as from ":5", throws here and lands in the catch.
                    if(n[0][0] == '*') {
                        l = new ListViewItem(n[0].Substring(1).Trim(), 0);
                    } else {
                        l = new ListViewItem(n[0].Trim());
                    }
                    l.SubItems.Add(n[1].Trim());
                    // Alternates the row colours, starting with white on the first row.
                    change = !change;
                    if(change) c1 = Color.White;
                    else c1 = Color.GhostWhite;
                    ListView.Items[i] = l;
                    ListView.Items[i].BackColor = c1;
                }
            }
            catch(Exception ex) {
                // Shows the exception message in the first row with the marker icon.
                ListView.Items[0] = new ListViewItem(ex.Message.ToString(), 0);
            }
            finally {
                SendMessage(ListView.Handle, EM_SETEVENTMASK, 0, Mask);
                SendMessage(ListView.Handle, WM_SETREDRAW, 1, System.IntPtr.Zero);
            }
        }

        public void ShowMe() {
            this.Show();
            // Keeps the window above other windows once it has been shown.
            TopMost = true;
            this.BringToFront();
        }
    }
}
