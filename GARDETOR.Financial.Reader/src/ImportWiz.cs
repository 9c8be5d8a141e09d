/*
 * A modal dialog that gathers the import settings and runs ImportAsync.Import on the chosen files.
 * It reports progress through a progress bar and messages through the log box, both fed by the
 * OnImportMessage event. Execute fills the controls from the LocalConfig folder settings and from
 * CacheFactory.NamedFolders, then shows the form. ImportButton_Click checks the input and writes
 * the choices back into the config before importing. It then creates the target folder and
 * disables both buttons until Import returns. Execute reports whether any run made while the
 * dialog was open succeeded.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// End-of-day import: the user picks delimited text files, their column format and separator,
    /// and the data folder (egalmeza) to import into; ImportAsync then writes the tickers there.
    /// The choices are kept in the Import* settings for the next run.
    /// </summary>
    public sealed class ImportWiz : Form
    {
        /// <summary>
        /// Used when no format has been saved; the tags give the file's columns in order.
        /// </summary>
        private const string DefaultFormat = "<ticker>,<date>,<open>,<high>,<low>,<close>,<volume>";

        private Label SourceLabel;
        private ListBox SourceListBox;
        private Button AddButton;
        private Button RemoveButton;
        private Label FormatLabel;
        private TextBox FormatTextBox;
        private Label FieldsLabel;
        private Label SeparatorLabel;
        private TextBox SeparatorTextBox;
        private Label TargetLabel;
        private ComboBox TargetComboBox;
        private CheckBox SuppressCheckBox;
        private TextBox LogTextBox;
        private ProgressBar ImportProgressBar;
        private Button ImportButton;
        private Button CloseButton;

        private LocalConfig config_ = new LocalConfig();
        private int userid_;
        private UserType ut_;
        /// <summary>
        /// Reset to false by each Execute call; only a successful run sets it to true.
        /// </summary>
        private bool imported_;

        public ImportWiz()
        {
            this.InitializeComponent();
            // Lists the tags that ImportParser knows, as a hint beside the format box.
            this.FieldsLabel.Text = "Fields: " + String.Join(" ", new ImportParser().Format_fields);
        }

        /// <summary>
        /// Shows the wizard; true when at least one import ran through without error.
        /// </summary>
        public bool Execute(int UserId, UserType ut)
        {
            userid_ = UserId;
            ut_ = ut;
            imported_ = false;

            string source = config_.folder.ImportSource;
            // Saved sources are one '|'-joined string, and empty entries are dropped:
            // "a.txt||b.csv" gives two items.
            if (!String.IsNullOrEmpty(source))
                SourceListBox.Items.AddRange(source.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
            string format = config_.folder.ImportFormat;
            FormatTextBox.Text = String.IsNullOrEmpty(format) ? DefaultFormat : format;
            SeparatorTextBox.Text = config_.folder.ImportColSeparator;
            SuppressCheckBox.Checked = config_.folder.ImportSuppressLog;
            // The box lists the known folders, but its Text can also hold a new name typed by the
            // user.
            foreach (string folder in CacheFactory.NamedFolders)
                TargetComboBox.Items.Add(folder);
            if (TargetComboBox.Items.Count > 0)
                TargetComboBox.SelectedIndex = 0;

            this.ShowDialog();
            return imported_;
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                dlg.Filter = "Text files (*.txt;*.csv)|*.txt;*.csv|All files (*.*)|*.*";
                // A path that is already in the list is not added a second time.
                if (dlg.ShowDialog() == DialogResult.OK)
                    foreach (string file in dlg.FileNames)
                        if (!SourceListBox.Items.Contains(file))
                            SourceListBox.Items.Add(file);
            }
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            // The first selected item is removed on each pass, because removal changes
            // SelectedItems; a foreach over that collection would fail once it changes.
            while (SourceListBox.SelectedItems.Count > 0)
                SourceListBox.Items.Remove(SourceListBox.SelectedItems[0]);
        }

        private void ImportButton_Click(object sender, EventArgs e)
        {
            string target = TargetComboBox.Text.Trim();
            string separator = SeparatorTextBox.Text;
            // The separator is not trimmed, so a single space or tab is accepted; only an empty
            // separator is refused. The target is trimmed first.
            if (SourceListBox.Items.Count == 0 || target.Length == 0 || separator.Length == 0)
            {
                MessageBox.Show("Please give the source file(s), the separator and the target egalmeza (folder).",
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            List<string> sources = new List<string>();
            foreach (object item in SourceListBox.Items)
                sources.Add(item.ToString());
            List<string> format = new List<string>();
            // The format always splits on commas, whatever the column separator is, and each tag
            // is trimmed and lower-cased: "<Ticker>, <DATE>" gives "<ticker>" and "<date>".
            foreach (string tag in FormatTextBox.Text.Split(','))
                format.Add(tag.Trim().ToLower());

            // The settings are written before the run, so they are kept even when the import
            // fails.
            config_.folder.ImportSource = String.Join("|", sources.ToArray());
            config_.folder.ImportFormat = String.Join(",", format.ToArray());
            config_.folder.ImportColSeparator = separator;
            config_.folder.ImportSuppressLog = SuppressCheckBox.Checked;

            // The target is a folder of the data folder; a new name makes a new egalmeza. The name is
            // kept in lower case, as the program's folder list (CacheFactory.NamedFolders) reads it.
            string folder = Path.Combine(config_.folder.DataFolder, target.ToLower());
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(folder);

            ImportAsync import = new ImportAsync();
            import.OnImportMessage += new ImportAsync.ImportMessageDelegate(import_OnImportMessage);
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            ImportButton.Enabled = false;
            CloseButton.Enabled = false;
            try
            {
                LogTextBox.Clear();
                // Import returns true for a run without errors. WeekHiLoUser is passed through
                // from the chart settings.
                bool done = import.Import(userid_, ut_, format, sources, folder, SuppressCheckBox.Checked, separator,
                    config_.chart.WeekHiLoUser);
                // Once a run has succeeded, a later failed run in the same dialog does not clear
                // the flag.
                imported_ = imported_ || done;
                log_(done ? "Import completed." : "Import ended with errors.");
            }
            finally
            {
                import.OnImportMessage -= new ImportAsync.ImportMessageDelegate(import_OnImportMessage);
                ImportButton.Enabled = true;
                CloseButton.Enabled = true;
                this.Cursor = cursor;
            }
        }

        /// <summary>
        /// A message naming a file with a count gives the line total of that file; other counts
        /// are the lines done so far.
        /// </summary>
        private void import_OnImportMessage(double count, string file, string message)
        {
            if (!String.IsNullOrEmpty(file) && count > 0)
            {
                // A message naming a file with count 1200 sets Maximum to 1200 and Value to 0. A
                // later message with no file and count 300 sets Value to 300. A count above the
                // maximum is clamped to it, and a file message with count 0 leaves the bar as it
                // is.
                ImportProgressBar.Maximum = (int)count;
                ImportProgressBar.Value = 0;
            }
            else if (String.IsNullOrEmpty(file))
                ImportProgressBar.Value = Math.Min((int)count, ImportProgressBar.Maximum);

            if (!String.IsNullOrEmpty(message))
                log_(message);
        }

        private void log_(string message)
        {
            // AppendText also scrolls the box to the newest line.
            LogTextBox.AppendText(message + Environment.NewLine);
        }

        /// <summary>
        /// Close carries DialogResult.Cancel and is the CancelButton, so both it and Escape end
        /// ShowDialog. Import has no DialogResult, so the form stays open after a run and the log
        /// can be read.
        /// </summary>
        private void InitializeComponent()
        {
            this.SourceLabel = new Label();
            this.SourceListBox = new ListBox();
            this.AddButton = new Button();
            this.RemoveButton = new Button();
            this.FormatLabel = new Label();
            this.FormatTextBox = new TextBox();
            this.FieldsLabel = new Label();
            this.SeparatorLabel = new Label();
            this.SeparatorTextBox = new TextBox();
            this.TargetLabel = new Label();
            this.TargetComboBox = new ComboBox();
            this.SuppressCheckBox = new CheckBox();
            this.LogTextBox = new TextBox();
            this.ImportProgressBar = new ProgressBar();
            this.ImportButton = new Button();
            this.CloseButton = new Button();
            this.SuspendLayout();

            this.SourceLabel.Location = new Point(8, 8);
            this.SourceLabel.Size = new Size(200, 16);
            this.SourceLabel.Text = "Source file(s):";
            this.SourceListBox.Location = new Point(8, 26);
            this.SourceListBox.Size = new Size(440, 82);
            this.SourceListBox.SelectionMode = SelectionMode.MultiExtended;
            this.SourceListBox.HorizontalScrollbar = true;
            this.AddButton.Location = new Point(456, 26);
            this.AddButton.Size = new Size(75, 23);
            this.AddButton.Text = "Add...";
            this.AddButton.Click += new EventHandler(this.AddButton_Click);
            this.RemoveButton.Location = new Point(456, 55);
            this.RemoveButton.Size = new Size(75, 23);
            this.RemoveButton.Text = "Remove";
            this.RemoveButton.Click += new EventHandler(this.RemoveButton_Click);

            this.FormatLabel.Location = new Point(8, 118);
            this.FormatLabel.Size = new Size(90, 16);
            this.FormatLabel.Text = "Column format:";
            this.FormatTextBox.Location = new Point(100, 115);
            this.FormatTextBox.Size = new Size(431, 20);
            this.FieldsLabel.Location = new Point(100, 138);
            this.FieldsLabel.Size = new Size(431, 30);

            this.SeparatorLabel.Location = new Point(8, 174);
            this.SeparatorLabel.Size = new Size(90, 16);
            this.SeparatorLabel.Text = "Separator:";
            this.SeparatorTextBox.Location = new Point(100, 171);
            this.SeparatorTextBox.Size = new Size(40, 20);
            this.TargetLabel.Location = new Point(160, 174);
            this.TargetLabel.Size = new Size(110, 16);
            this.TargetLabel.Text = "Egalmeza (folder):";
            this.TargetComboBox.Location = new Point(272, 171);
            this.TargetComboBox.Size = new Size(150, 21);
            this.SuppressCheckBox.Location = new Point(430, 171);
            this.SuppressCheckBox.Size = new Size(110, 20);
            this.SuppressCheckBox.Text = "Suppress log";

            this.LogTextBox.Multiline = true;
            this.LogTextBox.ReadOnly = true;
            this.LogTextBox.ScrollBars = ScrollBars.Vertical;
            this.LogTextBox.Location = new Point(8, 200);
            this.LogTextBox.Size = new Size(523, 150);
            this.ImportProgressBar.Location = new Point(8, 358);
            this.ImportProgressBar.Size = new Size(523, 12);

            this.ImportButton.Location = new Point(375, 378);
            this.ImportButton.Size = new Size(75, 23);
            this.ImportButton.Text = "Import";
            this.ImportButton.Click += new EventHandler(this.ImportButton_Click);
            this.CloseButton.DialogResult = DialogResult.Cancel;
            this.CloseButton.Location = new Point(456, 378);
            this.CloseButton.Size = new Size(75, 23);
            this.CloseButton.Text = "Close";

            this.CancelButton = this.CloseButton;
            this.ClientSize = new Size(539, 409);
            this.Controls.AddRange(new Control[] { this.SourceLabel, this.SourceListBox, this.AddButton, this.RemoveButton,
                this.FormatLabel, this.FormatTextBox, this.FieldsLabel, this.SeparatorLabel, this.SeparatorTextBox,
                this.TargetLabel, this.TargetComboBox, this.SuppressCheckBox, this.LogTextBox, this.ImportProgressBar,
                this.ImportButton, this.CloseButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ImportWiz";
            this.Text = "End day data import";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
