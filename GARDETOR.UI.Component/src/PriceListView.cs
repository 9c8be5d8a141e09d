/*
 * Fills a details-mode ListViewEx with one row per ticker showing last price, change percent and
 * volume, with tooltips, alternating shading and offline status tints. It also supplies a comparer
 * that sorts those rows by column. The constructor resets the control's columns. Each Add builds
 * an item and passes it through add_ for styling, and add_ appends it when a control is attached.
 * PriceViewSort reads back the sub-item text, comparing the ticker as text and the other columns
 * as parsed numbers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Financial;

namespace GARDETOR.UI.Component
{
    internal sealed class PriceListView 
    {

        private ListViewEx lv_;
        private bool revert;

        /// <summary>
        /// When false, add_ tints rows by status; the default false means offline.
        /// </summary>
        public bool isOnline;
        public bool HiliNew = true;
        public bool HiliNoUpdate = true;

        /// <summary>
        /// With no control attached, lv_ stays null and add_ only returns the styled item.
        /// </summary>
        public PriceListView()
        {
            
        }
        /// <summary>
        /// Clears the control's items and columns and sets up four columns: Ticker, Last, Chg% and
        /// Vol.
        /// </summary>
        public PriceListView(ListViewEx lv)
		{
            lv_ = lv;

            lv.SuspendLayout();
            try
            {
                lv.Dock = DockStyle.Fill;
                lv.Visible = true;
                lv.ShowItemToolTips = true;

                lv.Items.Clear();
                lv.Columns.Clear();

                lv.View = View.Details;
                lv.Sorting = SortOrder.Ascending;
                lv.FullRowSelect = true;
                
                lv.Columns.Add("Ticker", 85, HorizontalAlignment.Left);
                lv.Columns.Add("Last", 45, HorizontalAlignment.Right);
                lv.Columns.Add("Chg%", 40, HorizontalAlignment.Right);
                lv.Columns.Add("Vol", 55, HorizontalAlignment.Right);
            }
            finally
            {
                lv.ResumeLayout();
            }
		}

        /// <summary>
        /// Creates a row with only the ticker cell, so its Chg% and Vol columns are blank.
        /// </summary>
        public ListViewItem Add(string UniqueId, string Notes, string Ticker, string status, string fund)
        {
            string[] item_ = { Ticker };
            ListViewItem outitem = new ListViewItem(item_);
            outitem.Tag = UniqueId;
            outitem = add_(outitem, status, Notes, fund);
            return outitem;
        }
        public ListViewItem Add(string UniqueId, string Notes, string Ticker, double Last, double Change_perc, double Volume, string status, string fund)
        {
            string priceformat = AppInfo.PriceFormat;
            string volumeformat = AppInfo.VolFormat;
            string[] item_ = { Ticker, Last.ToString(priceformat), Change_perc.ToString("#,0.0"), Volume.ToString(volumeformat) };
            ListViewItem outitem = new ListViewItem(item_);
            outitem.Tag = UniqueId;
            outitem = add_(outitem, status, Notes, fund);

            // The ticker and Chg% cells are coloured red for a fall and green for a rise; zero
            // keeps the default colour.
            if (Change_perc < 0)
            {
                outitem.SubItems[0].ForeColor = Color.Red;
                outitem.SubItems[2].ForeColor = Color.Red;
            }
            else if (Change_perc > 0)
            {
                outitem.SubItems[0].ForeColor = Color.Green;
                outitem.SubItems[2].ForeColor = Color.Green;
            }
            return outitem;
        }
        private ListViewItem add_(ListViewItem item, string status, string Notes, string fund) 
        {
            ListViewItem outitem = item;
            // The shading flag is shared across calls, so stripes follow insertion order rather
            // than where rows end up after sorting.
            outitem.BackColor = revert? AppInfo.AppAltRowColor : Color.Transparent;
            revert = !revert;
            ///
            /// Construct the tooltip
            /// 
            if (!string.IsNullOrEmpty(Notes) && string.IsNullOrEmpty(fund))
            {
                // Notes without fund text get a placeholder line. For example, Notes "watch" gives
                // "Note: watch\n(Ticker details unavailable)". With neither notes nor fund, the
                // tooltip is just the fund value.
                outitem.ToolTipText = StringEx.Add("Note: ", Notes, "\n(" , "Ticker details unavailable" , ")");
            }
            else if (!string.IsNullOrEmpty(Notes) && !string.IsNullOrEmpty(fund))
            {
                outitem.ToolTipText = StringEx.Add("Note: ", Notes, "\n" , fund);
            }
            else
            {
                outitem.ToolTipText = fund;
            }

            string tooltip = outitem.ToolTipText;

            // A status is appended on its own line after any earlier tooltip text.
            if (!string.IsNullOrEmpty(status))
            {
                if (!string.IsNullOrEmpty(tooltip)) tooltip += "\n";
                outitem.ToolTipText = StringEx.Add(tooltip, "Status: ", status);
            }

            // Offline, rows whose status contains "new" or "no update" are tinted to stand out,
            // overriding the alternate-row shading; a null status leaves the shading as is.
            if (!isOnline && status != null)
            {
                /// particularly in offline mode
                /// 

                if (status.IndexOf("new") > -1 && HiliNew)
                {
                    // IndexOf here is case-sensitive, so "New" would not trigger the tint.
                    outitem.BackColor = Color.LightBlue;
                }
                else if (status.IndexOf("no update") > -1 && HiliNoUpdate)
                {
                    outitem.BackColor = Color.LightYellow;
                }
            }
            // Only adds to the control when one was given to the constructor.
            if (lv_ != null)
            {
                lv_.Items.Add(outitem);
            }
            return outitem;
        }
        /// <summary>
        /// Embeds a link labelled "Edit" for funds or "Add" otherwise in the given row, keyed by
        /// Key.
        /// </summary>
        private void addControl_(int Index, string Key, bool isFund)
        {
            LinkLabel label = new LinkLabel();
            label.TextAlign = ContentAlignment.TopLeft;
            label.Text = isFund ? "Edit" : "Add";
            label.Enabled = true;
            label.Tag = Key;
            label.Click += new EventHandler(label_Click);

            lv_.AddEmbeddedControl(label, 4, Index);
        }
        /// <summary>
        /// Shows the link's text and its key in a message box.
        /// </summary>
        private void label_Click(object sender, EventArgs e)
        {
            if (sender is LinkLabel)
            {
                string action = ( sender as LinkLabel).Text;
                MessageBox.Show(action + " " + (sender as LinkLabel).Tag.ToString());
            }
        }

    }

    /// <summary>
    /// Represents a column comparer
    /// </summary>
    internal sealed class PriceViewSort : IComparer
    {
        /// <summary>
        /// Index of the sub-item to sort by; 0 is the ticker.
        /// </summary>
        public int Column = 0;


        /// <summary>
        /// Any negative result, including -9999, puts x first. Descending order reverses the test.
        /// </summary>
        public int Compare(object x, object y)
        {
            ListViewItem x_a = (ListViewItem)x;
            ListViewItem y_a = (ListViewItem)y;
            if (this.Column == 0)
            {
                ///
                /// we are comparing the ticker:
                /// 
                string xx_ = x_a.SubItems[this.Column].ToString();
                // ListViewSubItem.ToString wraps the text as "ListViewSubItem: {text}". Both sides
                // share that prefix, so the comparison is decided by the cell text.
                string yy_ = y_a.SubItems[this.Column].ToString();

                if (this.Ascending)
                {
                    return string.Compare(xx_, yy_);
                }
                else
                {
                    return -string.Compare(xx_, yy_);
                }
            }
            else
            {
                ///
                /// we are comparing the last, change %, volume
                /// these are returned in text, and in some cases, the string contains "-" or "%" sign
                /// therefore we parse out the text:
                /// 
                decimal xv = this.Column < x_a.SubItems.Count ? this.getItemValue(x_a.SubItems[this.Column].ToString()): -9999;
                // A row with no sub-item at this column counts as -9999, so it sorts below real
                // values in ascending order.
                decimal yv = this.Column < y_a.SubItems.Count ? this.getItemValue(y_a.SubItems[this.Column].ToString()): -9999;

                if (this.Ascending)
                {
                    if (xv < yv) { return -9999; }
                    else if (xv == yv) { return 0; }
                    return 1;
                }
                else
                {
                    if (xv > yv) { return -9999; }
                    else if (xv == yv) { return 0; }
                    return 1;
                }
            }
        }
        /// <summary>
        /// Parses the number out of a sub-item's ToString text, keeping a minus sign and dropping
        /// commas and percent signs.
        /// </summary>
        private decimal getItemValue(string x)
        {
            if (string.IsNullOrEmpty(x)) return -9999;
            
            ///
            /// This causes the transformation of string into decimal.
            /// The string contains columns of last, change %, volume.
            /// The change % like "-10.0%" could not simply be removed
            /// of its "%" and "-", instead, we want to leave the "-"
            /// This algorithm check for the tab ending {, count the distance from
            /// beginning of the point to the end, pick up the substring, remove
            /// commas if any, remove % field if any.
            /// 

            int tabcount = 0;
            // Walks back from the end, counting characters after the last '{'.
            int i = x.Length - 1;
            while (i >= 0)
            {
                ///
                /// Supposed to break on '{'
                /// 
                if (x[i] == '{') { break; }
                i--;
                tabcount++;
            }

            // Drops the closing '}'. For example, "ListViewSubItem: {-10.0%}" gives a count of 7,
            // then "-10.0%", then -10.0.
            string target = x.Substring(x.Length - tabcount, tabcount-1);
            target = target.Replace(",", string.Empty);
            target = target.Replace("%", string.Empty);

            return decimal.Parse(target);
        }

        /// <summary>
        /// When false, PriceViewSort sorts the chosen column in descending order.
        /// </summary>
        public bool Ascending = true;
    }
}
