/*
 * Shows the note store from the given cache in a modal grid where the user can add, rename, edit
 * and delete ticker notes, then writes the pending changes back. Execute must run first: it keeps
 * the cache, loads the notes into a DataTable bound to the grid, attaches the handlers and shows
 * the dialog. The DataTable's row states are the shared state: Added, Modified and Deleted rows
 * become Add, indexer or Edit, and Delete calls on save, and AcceptChanges clears them after a
 * successful Flush. The hidden LastTicker column carries the ticker the store knows across
 * renames, and the text box under the grid mirrors the selected row's Notes cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Component;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;

namespace GARDETOR.Financial.Reader
{
    public class NotesCentral : Form
    {
        /// <summary>
        /// For example, ticker ABC gives "Ticker [ABC]".
        /// </summary>
        private const string LabelString = "Ticker [{0}]";

        #region Class Construction, Initialization & Destruction

        /// <summary>
        /// Set only by Execute. Grid loading and every handler read the note store through it, so
        /// the form works only when opened through Execute.
        /// </summary>
        private ICache cache_;
        /// <summary>
        /// Index of the grid row last entered. It is -1 until the grid raises RowEnter.
        /// </summary>
        int selectedRow_ = -1;

        /// <summary>
        /// Only the designer controls are built here. The grid has no table and no handlers are
        /// attached until Execute runs.
        /// </summary>
        public NotesCentral()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The return value is true once the dialog closes, whatever the user did in it.
        /// </summary>
        public bool Execute(ICache cache)
        {
            cache_ = cache;

            // The form's designer title holds a {0} placeholder for the egalmeza name.
            Text = string.Format(Text, cache_.ExchFolderShortName);

            // The grid is filled before the handlers are attached, so loading the notes fires none
            // of them.
            initializeGrid_();

            initEvents_();

            // Blocks until Close is called from MenuClose_Click or the window is closed.
            ShowDialog();

            return true;
        }
        
        #endregion


        #region Popup event handlers

        /// <summary>
        /// Menu items and toolbar buttons share handlers in pairs. Edit ticker, from the menu or
        /// the toolbar, reuses the double-click handler, so all three paths rename the selected
        /// row's ticker.
        /// </summary>
        private void initEvents_()
        {
            dgNotes.RowEnter += new DataGridViewCellEventHandler(dataGrid1_RowEnter);
            dgNotes.DoubleClick += new EventHandler(dataGrid1_DoubleClick);
            dgNotes.UserDeletingRow += new DataGridViewRowCancelEventHandler(dataGrid1_UserDeletingRow);

            MenuNewNote.Click += new EventHandler(NewNote_Click);
            ButtonNew.Click += new EventHandler(NewNote_Click);
            MenuSave.Click += new EventHandler(SaveNote_Click);
            ButtonSave.Click += new EventHandler(SaveNote_Click);
            MenuEditTicker.Click += new EventHandler(dataGrid1_DoubleClick);
            ButtonEditTicker.Click += new EventHandler(dataGrid1_DoubleClick);

            MenuClose.Click += new EventHandler(MenuClose_Click);

            MenuExpandAll.Click += new EventHandler(MenuExpandAll_Click);
            SeparatorPanel.Click += new EventHandler(SeparatorPanel_Click);
        }

        /// <summary>
        /// The Expand all command (F11) shares its handler with a click on the separator. Both
        /// toggle the note panel under the grid.
        /// </summary>
        private void MenuExpandAll_Click(object sender, EventArgs e)
        {
            SeparatorPanel_Click(sender, e);
        }

        private void SeparatorPanel_Click(object sender, EventArgs e)
        {
            // The grid's panel is docked to fill, so it takes over the space while the note panel
            // is hidden.
            PanelBottom.Visible = !PanelBottom.Visible;
        }

        /// <summary>
        /// TextChanged is detached while the selected row is shown, so loading its text does not
        /// write back into the Notes cell.
        /// </summary>
        private void dataGrid1_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            selectedRow_ = e.RowIndex;
            NotesTextBox.TextChanged -= new EventHandler(NotesTextBox_TextChanged);
            // The index comes from the grid, so it is looked up in dgNotes.Rows rather than in the
            // DataTable, whose order differs once the grid is sorted.
            displayRow_(dgNotes.Rows[selectedRow_]);
            NotesTextBox.TextChanged += new EventHandler(NotesTextBox_TextChanged);
        }

        private void dataGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Declared outside the try block so the duplicate-key message in the catch can name
            // the ticker that was rejected.
            string ticker = string.Empty;

            try
            {
                // The grid allows one full selected row at most (MultiSelect is false), so
                // SelectedRows[0] is the row to rename. With nothing selected, nothing happens.
                if (dgNotes.SelectedRows.Count > 0)
                {
                    DataGridViewRow row = dgNotes.SelectedRows[0];
                    string tickerOriginal = row.Cells[NotesFieldInfo.Ticker].Value.ToString();

                    NotesCentralAdd ui = new NotesCentralAdd();
                    // A null or empty result means the rename dialog was cancelled, and the row is
                    // left as it was.
                    ticker = ui.Execute(cache_, CurrentTickers_, tickerOriginal);
                    ui.Dispose();

                    if (string.IsNullOrEmpty(ticker))
                        return;

                    DataTable dt = (DataTable)dgNotes.DataSource;
                    // The Ticker column is read-only for grid editing and is opened only for this
                    // assignment. The finally block restores it even when the key check fails.
                    dt.Columns[NotesFieldInfo.Ticker].ReadOnly = false;

                    try
                    {
                        DataRow dr = dgNotes.CurrentDataRow;

                        // LastTicker is set only on the first rename since the last save. Later
                        // renames keep it, so it still names the ticker the store knows.
                        object tickerLast = dr[NotesFieldInfo.LastTicker];

                        dr.BeginEdit();
                        if (tickerLast == System.DBNull.Value
                                || string.IsNullOrEmpty(tickerLast.ToString()))
                            dr[NotesFieldInfo.LastTicker] = tickerOriginal;

                        // If another row already has this ticker, the primary key makes this
                        // assignment throw ConstraintException. The exception is caught below and
                        // shown as a warning.
                        dr[NotesFieldInfo.Ticker] = ticker;
                        dr.EndEdit();

                        NotesLabel.Text = string.Format(LabelString, ticker);
                    }
                    finally
                    {
                        dt.Columns[NotesFieldInfo.Ticker].ReadOnly = true;
                    }
                }
            }
            catch (ConstraintException)
            {
                MessageBox.Show(string.Format("Ticker [{0}] already exist.", ticker),
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception px)
            {
                MessageBox.Show(string.Format("Unexpected add note error.\nState: {0}", px.Message),
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void NewNote_Click(object sender, EventArgs e)
        {
            NotesCentralAdd ui = new NotesCentralAdd();
            string ticker = ui.Execute(cache_, CurrentTickers_);
            ui.Dispose();

            if (string.IsNullOrEmpty(ticker))
                return;

            // The placeholder text is selected and focused below, so typing replaces it.
            AddNote_(new TickerNotesInfo(ticker, "<new>"));
            // A failed add leaves no matching row, so nothing is displayed in that case.
            DataGridViewRow ldr = dgNotes.Search(NotesFieldInfo.Ticker, ticker);
            if (ldr != null)
            {
                // Making the new row current selects it, so typing goes into its notes.
                dgNotes.CurrentCell = ldr.Cells[NotesFieldInfo.Notes];
                displayRow_(ldr);
            }

            // These run even when AddNote_ rejected the ticker, in which case the text box still
            // shows the row that was current before.
            NotesTextBox.SelectAll();
            NotesTextBox.Focus();
        }

        /// <summary>
        /// The cell is written only when the text really differs, so moving between rows does not
        /// mark them as modified.
        /// </summary>
        private void NotesTextBox_TextChanged(object sender, EventArgs e)
        {
            // Nothing is written while the grid has no selected row, for example when the table is
            // empty.
            if (dgNotes.SelectedRows.Count == 0)
                return;

            string currentText = dgNotes.SelectedRows[0].Cells[NotesFieldInfo.Notes].Value.ToString();
            if (currentText != NotesTextBox.Text)
                dgNotes.SelectedRows[0].Cells[NotesFieldInfo.Notes].Value = NotesTextBox.Text;
        }

        /// <summary>
        /// Deleted rows only expose their Original version, so ticker and LastTicker are read from
        /// it there. Other rows get LastTicker cleared before their state is checked, so a saved
        /// rename is not replayed on the next save.
        /// </summary>
        private void SaveNote_Click(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)dgNotes.DataSource;

            try
            {
                // Only LastTicker is changed during the loop, so the Rows collection itself is not
                // altered while it is enumerated.
                foreach (DataRow row in dt.Rows)
                {
                    string ticker = string.Empty;
                    string tickerLast = string.Empty;

                    if (row.RowState == DataRowState.Deleted)
                    {
                        ticker = row[NotesFieldInfo.Ticker, DataRowVersion.Original].ToString();
                        tickerLast = row[NotesFieldInfo.LastTicker, DataRowVersion.Original].ToString();
                    }
                    else
                    {
                        ticker = row[NotesFieldInfo.Ticker].ToString();
                        tickerLast = row[NotesFieldInfo.LastTicker].ToString();

                        row.BeginEdit();
                        row[NotesFieldInfo.LastTicker] = string.Empty;
                        row.EndEdit();
                    }

                    // An Added row is stored with Add under its current ticker, even if it was
                    // renamed before its first save. The store has no entry yet, so its LastTicker
                    // value plays no part here.
                    if (row.RowState == DataRowState.Added)
                        cache_.Notes.Add(ticker, row[NotesFieldInfo.Notes].ToString());
                    else if (row.RowState == DataRowState.Modified)
                    {
                        // An empty LastTicker means only the text changed, so the note is written
                        // under its current ticker.
                        if (string.IsNullOrEmpty(tickerLast))
                        {
                            cache_.Notes[ticker] = row[NotesFieldInfo.Notes].ToString();
                        }
                        else
                        {
                            // A rename goes to the store as one Edit from the ticker last loaded
                            // or saved to the current one. For example, AAA renamed to BBB and
                            // then CCC becomes Edit("AAA", "CCC", notes).
                            cache_.Notes.Edit(tickerLast, ticker, row[NotesFieldInfo.Notes].ToString());
                        }
                    }
                    else if (row.RowState == DataRowState.Deleted)
                        cache_.Notes.Delete(ticker);
                }
            }
            catch (Exception px)
            {
                // The first failing store call stops the loop. Flush is then skipped and the row
                // states are left as they are.
                MessageBox.Show(string.Format("Unexpected save note error.\nState: {0}", px.Message),
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Row states are reset only when every change reached the store and was flushed.
            if (cache_.Notes.Flush())
            {
                // If Flush returns false, no message is shown and the rows keep their states, so
                // isModified still reports the changes.
                MessageBox.Show("Notes change saved.", LocalConfig.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ((DataTable)dgNotes.DataSource).AcceptChanges();
            }
        }

        /// <summary>
        /// With changes pending, the form closes only if the user confirms. Without changes, it
        /// closes at once.
        /// </summary>
        private void MenuClose_Click(object sender, EventArgs e)
        {
            // OK discards the pending changes by closing. Cancel falls through to the check below,
            // which leaves the form open.
            if (isModified 
                && MessageBox.Show("Ignore notes change and close ?", LocalConfig.ProductName,
                        MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                Close();
                return;
            }

            if (!isModified)
                Close();
        }

        private void dataGrid1_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Cells[1] is the Ticker column, because column 0 is the auto-increment ID.
            string ticker = e.Row.Cells[1].Value.ToString();

            // If the user confirms, the grid deletes the bound row. A row still in the Added state
            // is then removed from the table and never reaches the store, while any other row
            // becomes Deleted until the next save.
            if (MessageBox.Show(StringEx.Add("Delete ticker [", ticker, "] note ?"),
                    LocalConfig.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                e.Cancel = true;
        }
        #endregion

        #region Popup functions

        /// <summary>
        /// Column order is ID, Ticker, Notes, LastTicker (hidden), LastModified. Index-based code
        /// in this form depends on that order.
        /// </summary>
        private void initializeGrid_()
        {
            DataTableEx dtEx = new DataTableEx();
            dtEx.AddAutoIncrementColumn("ID", "No.");
            dtEx.AddColumn(new DataTableExCol(NotesFieldInfo.Ticker, typeof(string), true));
            // Ticker is the primary key, so a duplicate ticker raises ConstraintException on add
            // or rename.
            dtEx.Table.PrimaryKey = new DataColumn[] { dtEx.CurrentColumn };
            dtEx.AddColumn(new DataTableExCol(NotesFieldInfo.Notes, typeof(string)));
            dtEx.AddColumn(new DataTableExCol(NotesFieldInfo.LastTicker, typeof(string), false, false));
            // The Last modified column is filled from each note's LastModified and is never
            // written by this form.
            dtEx.AddColumn(new DataTableExCol(NotesFieldInfo.LastModified, "Last modified", typeof(DateTime), true));

            DataTable dt = dtEx.Table;

            dgNotes.DataSource = dt;
            dgNotes.AlternatingRowsDefaultCellStyle.BackColor = AppInfo.AppAltRowColor;
            dgNotes.AllowUserToResizeColumns = true;

            // One wrapped, gray template is shared by the ID, Ticker and Last modified columns,
            // which the user cannot edit. Notes stays in the default style.
            DataGridViewTextBoxCell grayTemplate = new DataGridViewTextBoxCell();
            grayTemplate.Style.WrapMode = DataGridViewTriState.True; 
            grayTemplate.Style.BackColor = AppInfo.AppReadOnlyCell;
            dgNotes.Columns[0].CellTemplate = grayTemplate;
            dgNotes.Columns[1].CellTemplate = grayTemplate;
            dgNotes.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgNotes.Columns[3].Visible = false;
            dgNotes.Columns[4].CellTemplate = grayTemplate;
            dgNotes.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            for (int i = 0; i < dgNotes.Columns.Count; i++)
            {
                // Grid and table columns are matched by index, so this relies on the grid
                // generating its columns in the table's column order.
                dgNotes.Columns[i].HeaderText = dt.Columns[i].Caption;
                dgNotes.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            }

            // A ticker that appears twice in the store raises a warning from AddNote_, and only
            // its first note is kept.
            foreach (TickerNotesInfo note in cache_.Notes.DataList)
                AddNote_(note);

            // Loaded rows are marked Unchanged, so only user edits count for isModified and
            // SaveNote_Click.
            dt.AcceptChanges();
            // Sorting changes only the grid's row order. Code that reads DataRows from the table
            // iterates in the order the rows were added.
            dgNotes.Sort(NotesFieldInfo.Ticker);
        }

        void PopulateDataGridView()
        { 
        
        }

        /// <summary>
        /// Added, modified and deleted rows all count as unsaved changes.
        /// </summary>
        private bool isModified
        {
            // Returns at the first row whose state is not Unchanged. An empty table counts as
            // unmodified.
            get
            {
                bool isModified = false;
                foreach (DataRow dr in ((DataTable)dgNotes.DataSource).Rows)
                {
                    if (dr.RowState != DataRowState.Unchanged)
                    {
                        isModified = true;
                        break;
                    }
                }

                return isModified;
            }
        }

        /// <summary>
        /// Callers that must not write back detach NotesTextBox_TextChanged first. NewNote_Click
        /// does not, but the handler finds the text unchanged and writes nothing.
        /// </summary>
        private void displayRow_(DataGridViewRow row)
        {
            NotesLabel.Text = string.Format(LabelString, row.Cells[NotesFieldInfo.Ticker].Value.ToString());
            // Lines are split on "\r\n" or '\n'.
            NotesTextBox.Lines = row.Cells[NotesFieldInfo.Notes].Value.ToString().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
        }

        /// <summary>
        /// A null ID lets the auto-increment column number the row. An empty LastTicker means there
        /// is no pending rename. Errors are reported to the user and never rethrown.
        /// </summary>
        private void AddNote_(TickerNotesInfo note)
        {
            try
            {
                DataTable dt = (DataTable)dgNotes.DataSource;
                // The values must be in column order: ID, Ticker, Notes, LastTicker, LastModified.
                dt.Rows.Add(new object[] { null, note.Ticker, note.Notes, string.Empty, note.LastModified });
            }
            catch (ConstraintException)
            {
                MessageBox.Show(string.Format("Ticker [{0}] already exist.", note.Ticker),
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception px)
            {
                MessageBox.Show(string.Format("Unexpected add note error.\nState: {0}", px.Message),
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deleted rows are skipped, because their current values cannot be read and their tickers
        /// may be reused.
        /// </summary>
        private List<string> CurrentTickers_
        {
            // A new list is built on every read. The add and rename dialogs receive it as the set
            // of tickers already in use.
            get
            {
                List<string> tickers = new List<string>();

                foreach (DataRow dr in ((DataTable)dgNotes.DataSource).Rows)
                {
                    if (dr.RowState != DataRowState.Deleted)
                        tickers.Add(dr[NotesFieldInfo.Ticker].ToString());
                }

                return tickers;
            }
        }        
        #endregion


        #region Form "boiler-plate" code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel PanelBottom;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuClose;
        private System.Windows.Forms.ToolStripMenuItem MenuNewNote;
        private System.Windows.Forms.ToolStripMenuItem MenuEditTicker;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton ButtonNew;
        private System.Windows.Forms.ToolStripButton ButtonSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton ButtonEditTicker;
        private System.Windows.Forms.Panel SeparatorPanel;
        private System.Windows.Forms.Panel PanelNoteContent;
        /// <summary>
        /// InitializeComponent sets MaxLength to 1700, which limits what the user can type. Text
        /// loaded from the store is not cut to that length.
        /// </summary>
        private System.Windows.Forms.TextBox NotesTextBox;
        private System.Windows.Forms.Panel PanelNoteLabel;
        private System.Windows.Forms.Label NotesLabel;
        private System.Windows.Forms.Panel TopPanel;
        /// <summary>
        /// The extended grid provides the Search, Sort(string) and CurrentDataRow members used by
        /// the handlers above.
        /// </summary>
        private GARDETOR.UI.Component.DataGridViewEx dgNotes;
        private System.Windows.Forms.ToolStripMenuItem MenuSave;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MenuExpandAll;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The title set here keeps a {0} placeholder that Execute fills in. AllowUserToAddRows is
        /// false, so new rows come only from the New note command, and FullRowSelect together with
        /// MultiSelect false keeps the selection to one whole row.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotesCentral));
            this.PanelBottom = new System.Windows.Forms.Panel();
            this.PanelNoteContent = new System.Windows.Forms.Panel();
            this.NotesTextBox = new System.Windows.Forms.TextBox();
            this.PanelNoteLabel = new System.Windows.Forms.Panel();
            this.NotesLabel = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuNewNote = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuEditTicker = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.ButtonNew = new System.Windows.Forms.ToolStripButton();
            this.ButtonEditTicker = new System.Windows.Forms.ToolStripButton();
            this.ButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.SeparatorPanel = new System.Windows.Forms.Panel();
            this.TopPanel = new System.Windows.Forms.Panel();
            this.dgNotes = new GARDETOR.UI.Component.DataGridViewEx();
            this.PanelBottom.SuspendLayout();
            this.PanelNoteContent.SuspendLayout();
            this.PanelNoteLabel.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.TopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgNotes)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelBottom
            // 
            this.PanelBottom.Controls.Add(this.PanelNoteContent);
            this.PanelBottom.Controls.Add(this.PanelNoteLabel);
            this.PanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelBottom.Location = new System.Drawing.Point(0, 438);
            this.PanelBottom.Name = "PanelBottom";
            this.PanelBottom.Size = new System.Drawing.Size(642, 135);
            this.PanelBottom.TabIndex = 12;
            // 
            // PanelNoteContent
            // 
            this.PanelNoteContent.Controls.Add(this.NotesTextBox);
            this.PanelNoteContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelNoteContent.Location = new System.Drawing.Point(0, 21);
            this.PanelNoteContent.Name = "PanelNoteContent";
            this.PanelNoteContent.Size = new System.Drawing.Size(642, 114);
            this.PanelNoteContent.TabIndex = 10;
            // 
            // NotesTextBox
            // 
            this.NotesTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NotesTextBox.Location = new System.Drawing.Point(0, 0);
            this.NotesTextBox.MaxLength = 1700;
            this.NotesTextBox.Multiline = true;
            this.NotesTextBox.Name = "NotesTextBox";
            this.NotesTextBox.Size = new System.Drawing.Size(642, 114);
            this.NotesTextBox.TabIndex = 8;
            // 
            // PanelNoteLabel
            // 
            this.PanelNoteLabel.Controls.Add(this.NotesLabel);
            this.PanelNoteLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelNoteLabel.Location = new System.Drawing.Point(0, 0);
            this.PanelNoteLabel.Name = "PanelNoteLabel";
            this.PanelNoteLabel.Size = new System.Drawing.Size(642, 21);
            this.PanelNoteLabel.TabIndex = 9;
            // 
            // NotesLabel
            // 
            this.NotesLabel.AutoSize = true;
            this.NotesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NotesLabel.Location = new System.Drawing.Point(7, 4);
            this.NotesLabel.Name = "NotesLabel";
            this.NotesLabel.Size = new System.Drawing.Size(48, 13);
            this.NotesLabel.TabIndex = 9;
            this.NotesLabel.Text = "Notes:-";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.ShowItemToolTips = true;
            this.menuStrip1.Size = new System.Drawing.Size(642, 24);
            this.menuStrip1.TabIndex = 14;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuNewNote,
            this.MenuEditTicker,
            this.MenuSave,
            this.toolStripMenuItem1,
            this.MenuClose});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // MenuNewNote
            // 
            this.MenuNewNote.Image = global::GARDETOR.Financial.Reader.Properties.Resources._new;
            this.MenuNewNote.Name = "MenuNewNote";
            this.MenuNewNote.Size = new System.Drawing.Size(152, 22);
            this.MenuNewNote.Text = "New note...";
            // 
            // MenuEditTicker
            // 
            this.MenuEditTicker.Image = global::GARDETOR.Financial.Reader.Properties.Resources.edit;
            this.MenuEditTicker.Name = "MenuEditTicker";
            this.MenuEditTicker.Size = new System.Drawing.Size(152, 22);
            this.MenuEditTicker.Text = "Edit ticker...";
            // 
            // MenuSave
            // 
            this.MenuSave.Image = global::GARDETOR.Financial.Reader.Properties.Resources.save;
            this.MenuSave.Name = "MenuSave";
            this.MenuSave.Size = new System.Drawing.Size(152, 22);
            this.MenuSave.Text = "Save";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // MenuClose
            // 
            this.MenuClose.Name = "MenuClose";
            this.MenuClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
            this.MenuClose.Size = new System.Drawing.Size(152, 22);
            this.MenuClose.Text = "Close";
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuExpandAll});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // MenuExpandAll
            // 
            this.MenuExpandAll.Name = "MenuExpandAll";
            this.MenuExpandAll.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.MenuExpandAll.Size = new System.Drawing.Size(148, 22);
            this.MenuExpandAll.Text = "Expand all";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonNew,
            this.ButtonEditTicker,
            this.ButtonSave,
            this.toolStripSeparator1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(642, 25);
            this.toolStrip1.TabIndex = 16;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // ButtonNew
            // 
            this.ButtonNew.Image = global::GARDETOR.Financial.Reader.Properties.Resources._new;
            this.ButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonNew.Name = "ButtonNew";
            this.ButtonNew.Size = new System.Drawing.Size(48, 22);
            this.ButtonNew.Text = "New";
            this.ButtonNew.ToolTipText = "New note";
            // 
            // ButtonEditTicker
            // 
            this.ButtonEditTicker.Image = global::GARDETOR.Financial.Reader.Properties.Resources.edit;
            this.ButtonEditTicker.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonEditTicker.Name = "ButtonEditTicker";
            this.ButtonEditTicker.Size = new System.Drawing.Size(74, 22);
            this.ButtonEditTicker.Text = "Edit ticker";
            this.ButtonEditTicker.ToolTipText = "Edit ticker (or double click on item)";
            // 
            // ButtonSave
            // 
            this.ButtonSave.Image = global::GARDETOR.Financial.Reader.Properties.Resources.save;
            this.ButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonSave.Name = "ButtonSave";
            this.ButtonSave.Size = new System.Drawing.Size(51, 22);
            this.ButtonSave.Text = "Save";
            this.ButtonSave.ToolTipText = "Save changes";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // SeparatorPanel
            // 
            this.SeparatorPanel.BackColor = System.Drawing.SystemColors.Info;
            this.SeparatorPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SeparatorPanel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SeparatorPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.SeparatorPanel.Location = new System.Drawing.Point(0, 435);
            this.SeparatorPanel.Name = "SeparatorPanel";
            this.SeparatorPanel.Size = new System.Drawing.Size(642, 3);
            this.SeparatorPanel.TabIndex = 25;
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.dgNotes);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TopPanel.Location = new System.Drawing.Point(0, 49);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(642, 386);
            this.TopPanel.TabIndex = 26;
            // 
            // dgNotes
            // 
            this.dgNotes.AllowUserToAddRows = false;
            this.dgNotes.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgNotes.CustomColStartIndex = 0;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgNotes.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgNotes.Location = new System.Drawing.Point(0, 0);
            this.dgNotes.MultiSelect = false;
            this.dgNotes.Name = "dgNotes";
            this.dgNotes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgNotes.Size = new System.Drawing.Size(642, 386);
            this.dgNotes.TabIndex = 2;
            // 
            // NotesCentral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 573);
            this.Controls.Add(this.TopPanel);
            this.Controls.Add(this.SeparatorPanel);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.PanelBottom);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(620, 27);
            this.Name = "NotesCentral";
            this.ShowInTaskbar = false;
            this.Text = "Notes central - Egalmeza: [{0}]";
            this.PanelBottom.ResumeLayout(false);
            this.PanelNoteContent.ResumeLayout(false);
            this.PanelNoteContent.PerformLayout();
            this.PanelNoteLabel.ResumeLayout(false);
            this.PanelNoteLabel.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.TopPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgNotes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion        
    }

    /// <summary>
    /// These strings are the column names, used both in the DataTable and as grid cell keys.
    /// </summary>
    internal struct NotesFieldInfo
    {
        static public string Ticker = "ticker";
        static public string Notes = "notes";
        /// <summary>
        /// For a row renamed since the last save, this holds the ticker the store still uses.
        /// Otherwise it is empty.
        /// </summary>
        static public string LastTicker = "lastticker";
        static public string LastModified = "lastmodified";
    }
}
