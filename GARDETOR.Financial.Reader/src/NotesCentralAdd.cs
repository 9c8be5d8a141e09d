/*
 * Picks a cache ticker for a note in a modal form, either for a new note or as a new ticker for an
 * existing one. The combo offers the cache's tickers in upper case, minus those in CurrentTickers,
 * but any text may be typed. Execute warns about a ticker that already has a note, or that
 * cache.isExist rejects, and reopens the dialog. It returns the ticker once it passes both checks.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// Asks for the ticker of a new note, or the new ticker of an existing one. The ticker must
    /// belong to the egalmeza of the cache and must not already have a note.
    /// </summary>
    public sealed class NotesCentralAdd : Form
    {
        private Label TickerLabel;
        private ComboBox TickerComboBox;
        private Button OKButton;
        private Button CancelButton_;

        public NotesCentralAdd()
        {
            this.InitializeComponent();
        }

        public string Execute(ICache cache, List<string> CurrentTickers)
        {
            // With an empty current ticker the title is "New note", and only an empty entry counts
            // as unchanged.
            return Execute(cache, CurrentTickers, string.Empty);
        }

        /// <summary>
        /// Returns the chosen ticker in upper case, or an empty string when cancelled or when the
        /// ticker is left as it was.
        /// </summary>
        public string Execute(ICache cache, List<string> CurrentTickers, string Ticker)
        {
            this.Text = String.IsNullOrEmpty(Ticker) ? "New note" : "Change ticker of note " + Ticker;
            // Ticker files are named in lower case; tickers are shown and kept in upper case.
            foreach (CounterInfo info in cache.Tickers)
                if (!CurrentTickers.Contains(info.Counter.ToUpper()))
                    TickerComboBox.Items.Add(info.Counter.ToUpper());
            // Prefills the current ticker when changing one; for a new note this leaves the box
            // empty.
            TickerComboBox.Text = Ticker;

            while (this.ShowDialog() == DialogResult.OK)
            {
                string ticker = TickerComboBox.Text.Trim().ToUpper();
                // OK on an empty entry, or on the unchanged ticker, ends like Cancel: with Ticker
                // "ABC", typing "abc" returns an empty string.
                if (ticker.Length == 0 || ticker == Ticker)
                    return string.Empty;

                // The existing-note check comes first, so a ticker in CurrentTickers gets that
                // warning even when the cache holds it.
                if (CurrentTickers.Contains(ticker))
                    MessageBox.Show(string.Format("Ticker [{0}] already has a note.", ticker),
                        LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (!cache.isExist(ticker))
                    MessageBox.Show(string.Format("Ticker [{0}] not found in egalmeza {1}.", ticker, cache.ExchFolderShortName),
                        LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    return ticker;
            }
            return string.Empty;
        }

        private void InitializeComponent()
        {
            this.TickerLabel = new Label();
            this.TickerComboBox = new ComboBox();
            this.OKButton = new Button();
            this.CancelButton_ = new Button();
            this.SuspendLayout();

            this.TickerLabel.Location = new Point(8, 11);
            this.TickerLabel.Size = new Size(50, 16);
            this.TickerLabel.Text = "Ticker:";
            this.TickerComboBox.Location = new Point(60, 8);
            this.TickerComboBox.Size = new Size(180, 21);
            this.TickerComboBox.Sorted = true;
            this.TickerComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.TickerComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.Location = new Point(84, 40);
            this.OKButton.Size = new Size(75, 23);
            this.OKButton.Text = "OK";
            this.CancelButton_.DialogResult = DialogResult.Cancel;
            this.CancelButton_.Location = new Point(165, 40);
            this.CancelButton_.Size = new Size(75, 23);
            this.CancelButton_.Text = "Cancel";

            this.Controls.AddRange(new Control[] { this.TickerLabel, this.TickerComboBox, this.OKButton, this.CancelButton_ });
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new Size(248, 71);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "NotesCentralAdd";
            this.ResumeLayout(false);
        }
    }
}
