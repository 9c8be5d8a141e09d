/*
 * Lets the user pick, from a modal list, the indicator that an overlay is attached to. Execute
 * makes one candidate per id of IndicatorList. It skips empty ids, the overlay's own id, ids whose
 * Type is itUndefined and overlays. candidates_ and the list box rows are filled in the same
 * order, so a row index selects its candidate. With no candidate it reports this and returns false
 * without showing the dialog.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using GARDETOR.Data.Financial;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// Asks which indicator of the chart a comparative overlay is drawn against. The candidates
    /// are the other indicators of the chart's list (unique ids); overlays and unknown ids are not
    /// offered.
    /// </summary>
    public sealed class IndicatorSelect : Form
    {
        private Label SelectLabel;
        private ListBox IndicatorListBox;
        private Button OKButton;
        private Button CancelButton_;

        private List<IndicatorInfo> candidates_ = new List<IndicatorInfo>();

        public IndicatorSelect()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// On OK the overlay's ParentId is the id of the chosen indicator, set on the overlay passed:
        /// the caller adds that one to the chart.
        /// </summary>
        public bool Execute(string[] IndicatorList, ref IndicatorInfo Indicator)
        {
            foreach (string s in IndicatorList)
            {
                // the overlay itself is not offered
                if (String.IsNullOrEmpty(s) || s == Indicator.UniqueId)
                    continue;
                IndicatorInfo i = new IndicatorInfo();
                i.UniqueId = s;
                if (i.Type != IndicatorType.itUndefined && !i.isOverlay)
                {
                    candidates_.Add(i);
                    // A row shows the display name, or the raw id when that name is empty.
                    IndicatorListBox.Items.Add(String.IsNullOrEmpty(i.DisplayName) ? s : i.DisplayName);
                }
            }
            if (candidates_.Count == 0)
            {
                MessageBox.Show("No indicator on the chart to draw the overlay on.", this.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The first row is preselected, so OK without a click picks it.
            IndicatorListBox.SelectedIndex = 0;
            this.Text = "Overlay " + Indicator.DisplayName + " on";

            // A double-click on a row also closes the dialog with OK. The SelectedIndex check
            // covers an OK with no row selected.
            if (this.ShowDialog() != DialogResult.OK || IndicatorListBox.SelectedIndex < 0)
                return false;

            // The chosen candidate's Id, not its UniqueId, becomes the overlay's parent link.
            Indicator.ParentId = candidates_[IndicatorListBox.SelectedIndex].Id;
            return true;
        }

        private void InitializeComponent()
        {
            this.SelectLabel = new Label();
            this.IndicatorListBox = new ListBox();
            this.OKButton = new Button();
            this.CancelButton_ = new Button();
            this.SuspendLayout();

            this.SelectLabel.Location = new Point(8, 8);
            this.SelectLabel.Size = new Size(200, 16);
            this.SelectLabel.Text = "Indicator:";
            this.IndicatorListBox.Location = new Point(8, 26);
            this.IndicatorListBox.Size = new Size(240, 121);
            this.IndicatorListBox.DoubleClick += delegate { this.DialogResult = DialogResult.OK; };
            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.Location = new Point(92, 156);
            this.OKButton.Size = new Size(75, 23);
            this.OKButton.Text = "OK";
            this.CancelButton_.DialogResult = DialogResult.Cancel;
            this.CancelButton_.Location = new Point(173, 156);
            this.CancelButton_.Size = new Size(75, 23);
            this.CancelButton_.Text = "Cancel";

            this.Controls.AddRange(new Control[] { this.SelectLabel, this.IndicatorListBox, this.OKButton, this.CancelButton_ });
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new Size(256, 187);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "IndicatorSelect";
            this.ResumeLayout(false);
        }
    }
}
