/*
 * Shows one ticker's note and saves edits to the notes of that ticker's cache. Refresh binds
 * cache_ and ticker_ and loads the note. Clear unbinds them and disables editing. A text change
 * enables Save only while a cache is bound. Saving updates or adds the note and flushes it. On
 * success it disables Save and raises NotesUpdated with the cache; on failure it warns and leaves
 * Save enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// The notes panel under the chart: shows and edits the note of the charted ticker, kept in
    /// the notes of the ticker's egalmeza (cache.Notes). Saving raises NotesUpdated.
    /// </summary>
    public sealed class NotesView : UserControl
    {
        public delegate void NotesUpdatedDelegate(ICache cache);
        public event NotesUpdatedDelegate NotesUpdated;

        private Label TickerLabel;
        private Button SaveButton;
        private TextBox NotesTextBox;

        private ICache cache_;
        private string ticker_ = string.Empty;

        public NotesView()
        {
            this.InitializeComponent();
            // Starts unbound, so Save stays disabled until Refresh binds a cache.
            this.Clear();
        }

        /// <summary>
        /// Shows no ticker; nothing can be saved until the next Refresh.
        /// </summary>
        public void Clear()
        {
            cache_ = null;
            ticker_ = string.Empty;
            TickerLabel.Text = "Notes: [no ticker]";
            // cache_ is already null here, so the TextChanged this raises leaves Save disabled.
            NotesTextBox.Text = string.Empty;
            NotesTextBox.Enabled = false;
            SaveButton.Enabled = false;
        }

        public void Refresh(ICache cache, string Ticker)
        {
            if (cache == null || String.IsNullOrEmpty(Ticker))
            {
                Clear();
                return;
            }
            cache_ = cache;
            ticker_ = Ticker;
            TickerLabel.Text = String.Format("Notes: {0}.{1}", Ticker, cache.ExchFolderShortName);
            // Loading the text raises TextChanged, which enables Save. The next line disables it
            // again so a freshly loaded note is not marked as changed.
            NotesTextBox.Text = cache.Notes[Ticker];
            NotesTextBox.Enabled = true;
            SaveButton.Enabled = false;
        }

        private void NotesTextBox_TextChanged(object sender, EventArgs e)
        {
            SaveButton.Enabled = cache_ != null;
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            INotes notes = cache_.Notes;
            // isExist decides between replacing and adding, so the first save for a ticker creates
            // its entry.
            if (notes.isExist(ticker_))
                notes[ticker_] = NotesTextBox.Text;
            else
                notes.Add(ticker_, NotesTextBox.Text);

            // Only a successful Flush clears the changed state and notifies listeners.
            if (notes.Flush())
            {
                SaveButton.Enabled = false;
                if (NotesUpdated != null)
                    NotesUpdated(cache_);
            }
            else
                MessageBox.Show(String.Format("Notes of {0} not saved.", ticker_), LocalConfig.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void InitializeComponent()
        {
            this.TickerLabel = new Label();
            this.SaveButton = new Button();
            this.NotesTextBox = new TextBox();
            Panel top = new Panel();
            this.SuspendLayout();

            top.Dock = DockStyle.Top;
            top.Height = 24;
            this.TickerLabel.Dock = DockStyle.Fill;
            this.TickerLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.SaveButton.Dock = DockStyle.Right;
            this.SaveButton.Width = 60;
            this.SaveButton.Text = "Save";
            this.SaveButton.Click += new EventHandler(this.SaveButton_Click);
            top.Controls.Add(this.TickerLabel);
            top.Controls.Add(this.SaveButton);

            this.NotesTextBox.Multiline = true;
            this.NotesTextBox.ScrollBars = ScrollBars.Vertical;
            this.NotesTextBox.Dock = DockStyle.Fill;
            this.NotesTextBox.TextChanged += new EventHandler(this.NotesTextBox_TextChanged);

            this.Controls.Add(this.NotesTextBox);
            this.Controls.Add(top);
            this.Name = "NotesView";
            this.Size = new Size(400, 120);
            this.ResumeLayout(false);
        }
    }
}
