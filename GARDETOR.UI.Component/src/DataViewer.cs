/*
 * Shows the first table of an IDataView's data set in a grid that can be searched, sorted and, for
 * ticker funds, edited, saved and submitted. Callers construct the form with a view, set isAdd,
 * isEdit and isDelete, then call Execute. Execute loads the data set, builds the menus, binds the
 * grid through its DefaultView and attaches the handlers. The fields ds_, dv_, cm_ and dataview_
 * are shared by every handler, and item_Click replaces all four when an egalmeza is picked from
 * the View menu. Row editing goes to TickerEdit with the mode letters "A", "E" and "V". Saving
 * goes through dataview_.Save and then AcceptChanges, and submitting goes through SendHttpAgent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Data;
using System.Windows.Forms;

using GARDETOR.Systems;
using GARDETOR.Systems.Common;
using GARDETOR.UI.Financial;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Form listing one data view in a searchable, sortable grid. Ticker-fund views can switch
    /// egalmeza from the View menu, add and edit rows, save, and submit logged changes.
    /// </summary>
    public class DataViewer : Form
    {
        /// <summary>
        /// The one placeholder gets either the clicked egalmeza item's text plus " Tickers"
        /// (item_Click) or a prompt to pick an egalmeza (initializeMenu_).
        /// </summary>
        const string TITLE = "{0} - Data Viewer";
        /// <summary>
        /// {0} gets the local change-log count from SendHttpAgent.GetLogFileCount, and the same
        /// text goes on both the File menu item and the toolbar button.
        /// </summary>
        const string SUBMIT = "Submit changes [{0}]...";
        /// <summary>
        /// Plain labels put back on the other sort item when one sort option is clicked; the
        /// clicked item gets a direction suffix instead.
        /// </summary>
        const string SORT_TICKER = "Sort by ticker";
        const string SORT_LUPDATE = "Sort by last update";
        /// <summary>
        /// Supplies the user email, the data folder and the settings that SendHttpAgent uses to
        /// count and submit logs. Each form creates its own LocalConfig.
        /// </summary>
        private LocalConfig config_ = new LocalConfig();
        private ICache cache_;
        /// <summary>
        /// Supplies the name, data, update stamp and Save. It becomes a new CounterFundViewer each
        /// time an egalmeza is picked from the View menu.
        /// </summary>
        private IDataView dataview_;

        /// <summary>
        /// Starts as an empty DataSet until Execute assigns dataview_.Data. The grid, search, save
        /// and isModified use only Tables[0], while RefreshSubmit and SaveItem_Click ask the whole
        /// set through HasChanges.
        /// </summary>
        private DataSet ds_ = new DataSet();
        /// <summary>
        /// dv_ and cm_ stay null until initializeGrid_ succeeds, which is why Execute attaches the
        /// handlers that read them only after the grid is built.
        /// </summary>
        private DataView dv_;
        private CurrencyManager cm_;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Backing fields for isDelete, isAdd and isEdit.
        /// </summary>
        private bool isdelete_;
        private bool isadd_;
        private bool isedit_;
        private System.Windows.Forms.ToolTip toolTip1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem FileMenuItem;
        private ToolStripMenuItem MenuNewItem;
        private ToolStripMenuItem SaveMenuItem;
        private ToolStripMenuItem SubmitMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem CloseMenuItem;
        private ToolStripMenuItem ViewMenuItem;
        private ToolStripMenuItem SortTickerMenuItem;
        private ToolStripMenuItem SortUpdate_dtMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStrip toolStrip1;
        private ToolStripButton ButtonNew;
        private ToolStripButton ButtonSave;
        private Panel TopPanel;
        private GARDETOR.UI.Financial.DataGridViewEx dataGrid1;
        private Panel SeparatorPanel;
        private Panel SearchPanel;
        private TextBox SearchTextBox;
        private ComboBox PropertiesComboBox;
        private Label label3;
        private Label label2;
        private Label label1;
        private Button SearchButton;
        private System.Windows.Forms.StatusBar statusBar1;
        private System.Windows.Forms.StatusBarPanel UpdateByPanel;
        private System.Windows.Forms.StatusBarPanel UpdateStampPanel;
        private ToolStripMenuItem MenuExpandAll;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton ButtonSubmitChanges;
        private ToolStripMenuItem MenuEdit;
        private ToolStripButton ButtonEdit;

        public DataViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Execute dereferences dataview_, so callers use this constructor rather than the
        /// parameterless one.
        /// </summary>
        public DataViewer(IDataView dataview)
        {
            dataview_ = dataview;
            InitializeComponent();
        }

        /// <summary>
        /// isTickerFund decides whether the View menu is shown and filled with egalmezas. The form
        /// shows itself on success and disposes itself when the data set has no tables, so it must
        /// not be used after a failed call.
        /// </summary>
        public void Execute(ICache cache, bool isTickerFund)
        {
            this.cache_ = cache;
            // The designer text "Data Viewer - {0}" receives the view name. For ticker funds,
            // initializeMenu_ overwrites it with TITLE.
            this.Text = String.Format(this.Text, dataview_.Name);
            this.ds_ = dataview_.Data;

            // adjust screen display according to grid columns
            if (dataview_ is CounterFundViewer)
            {
                // Fund views get a larger window for their wider column set.
                Width += 300;
                Height += 200;
            }

            // ds_ must be assigned first: initializeMenu_ can call RefreshSubmit, which reads
            // ds_.HasChanges().
            initializeMenu_(isTickerFund);
            if (initializeGrid_(this.ds_))
            {
                // Handlers are attached and the form shown only when the grid finds a table.
                // Otherwise the form is disposed, so the menu makes a new one once data is there.
                initEvents_(true);
                Show();
            }
            else
                Dispose();
        }

        //
        //====>
        //
        private void RefreshSubmit()
        {
            // The number of local change logs waiting for submit drives the label and tooltip.
            int unsubmitLogCount = SendHttpAgent.GetLogFileCount(config_);

            // Both controls always get the same text, enabled state and tooltip. With 3 pending
            // logs, both read "Submit changes [3]...".
            this.SubmitMenuItem.Enabled = true;
            this.ButtonSubmitChanges.Enabled = true;
            this.SubmitMenuItem.Text = String.Format(SUBMIT, unsubmitLogCount);
            this.ButtonSubmitChanges.Text = String.Format(SUBMIT, unsubmitLogCount);

            string msg = string.Empty;
            // Enabled is reset to true at the top on every call, so the state is recomputed each
            // time. Unsaved changes in the data set always disable submit, whatever the log count.
            if (ds_.HasChanges())
            {
                this.SubmitMenuItem.Enabled = false;
                this.ButtonSubmitChanges.Enabled = false;
                msg = "Please save changes before submit.";
                this.SubmitMenuItem.ToolTipText = msg;
                this.ButtonSubmitChanges.ToolTipText = msg;
                return;
            }

            // With 2 logs and nothing unsaved, the tooltip asks the user to submit 2 changes. With
            // 0 logs, submit still stays enabled and only the tooltip changes.
            if (unsubmitLogCount > 0)
                msg = string.Format("Total unsubmitted changes: {0}, please submit now.", unsubmitLogCount);
            else
                msg = "There are 0 unsubmitted changes.";
            this.SubmitMenuItem.ToolTipText = msg;
            this.ButtonSubmitChanges.ToolTipText = msg;
        }

        /// <summary>
        /// Called only from Execute, so the egalmeza items are added once per form. item_Click
        /// never rebuilds them. New items go after the designer's Expand all, sort items and
        /// separator.
        /// </summary>
        private void initializeMenu_(bool isTickerFund)
        {
            // Expand all (F11) and both sort options are in this menu, so they are reachable only
            // for ticker funds.
            ViewMenuItem.Visible = isTickerFund;
            
            // isEdit and isAdd must be set before Execute. With both false, the editing menu items
            // and the whole toolbar are hidden.
            if (!isEdit && !isAdd)
            {
                MenuNewItem.Visible = false;
                MenuEdit.Visible = false;
                SaveMenuItem.Visible = false;
                SubmitMenuItem.Visible = false;
                toolStrip1.Visible = false;
            }
            else
            {
                MenuNewItem.Visible = true;
                MenuEdit.Visible = true;
                SaveMenuItem.Visible = true;
                SubmitMenuItem.Visible = true;
                toolStrip1.Visible = true;
                // This is the first computation of the submit state. After it,
                // menuStrip1_MenuActivate recomputes it every time a menu opens.
                RefreshSubmit();
            }

            if (isTickerFund)
            {
                // Without the egalmeza file, the View menu lists no egalmezas and the user is told
                // to download updates.
                string exchFile = new EgalmezaViewer().Filename;
                if (File.Exists(exchFile))
                {
                    // The egalmeza file is parsed with the user's email, and each entry in
                    // exchList.List becomes one View menu item.
                    string exchXml = FileEx.Read(exchFile);
                    RfEgalmezaList exchList = new RfEgalmezaList(config_.general.UserEmail, exchXml);
                    foreach (CustomEgalmezaInfo i in exchList.List)
                    {
                        ToolStripItem item = new ToolStripMenuItem();

                        // The count stays 0 when the egalmeza's fund file is missing or fails
                        // validation. For code "ABC" the file is
                        // DataFolder/Fund_DataFolder/abc.xml.
                        int cnt = 0;
                        string fundFile = StringEx.Add(config_.folder.DataFolder, Path.DirectorySeparatorChar,
                            AppInfo.Fund_DataFolder, Path.DirectorySeparatorChar, i.ExCode.ToLower(), ".xml");
                        if (File.Exists(fundFile))
                        {
                            string fundXml = FileEx.Read(fundFile);
                            if (ConfigHandler.isValid(fundXml))
                            {
                                CounterFundList ctr = new CounterFundList(config_.general.UserEmail, fundXml);
                                cnt = ctr.List.Count;
                            }
                        }

                        // For code "abc" with 12 fund entries, the text is "ABC - ", then the
                        // description passed through StringEx.PCase, then " (12)".
                        string itemName = StringEx.Add(i.ExCode.ToUpper(), " - ", StringEx.PCase(i.ExDesc), " (", cnt, ")");
                        item.Text = itemName;
                        // Name carries the egalmeza code and Tag the id; item_Click reads both
                        // back to build the viewer.
                        item.Name = i.ExCode;
                        item.Tag = i.Id;
                        item.Click += new System.EventHandler(item_Click);
                        ViewMenuItem.DropDownItems.Add(item);
                    }
                    // This happens only when the egalmeza file exists. Otherwise the name-based
                    // title from Execute stays and only the message box appears.
                    Text = String.Format(TITLE, "[Please select View|Egalmeza to list tickers]");
                }
                else
                {
                    MessageBox.Show("No default egalmezas found, please download tickers updates again.",
                        LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void item_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            // The clicked item's own text is reused, so the title reads "ABC - <description> (12)
            // Tickers - Data Viewer".
            this.Text = String.Format(TITLE, item.Text + " Tickers");
            // Handlers are detached before the view is swapped and re-attached in finally, so each
            // stays subscribed exactly once. If the new viewer throws, the grid is rebuilt on the
            // previous data set. A data set with no tables only shows a message, and the handlers
            // are still re-attached.
            this.initEvents_(false);
            try
            {
                // Tag and Name are the values initializeMenu_ stored for this egalmeza. No catch
                // is present, so an exception from the viewer still leaves this method once
                // finally has run.
                dataview_ = new CounterFundViewer(Convert.ToInt32(item.Tag), item.Name);
                ds_ = dataview_.Data;
            }
            finally
            {
                // After a successful switch, dv_ and cm_ point at the new table's DefaultView, so
                // the old view's RowFilter and Sort no longer apply and the search list is
                // rebuilt.
                this.initializeGrid_(this.ds_);
                this.initEvents_(true);
            }
        }

        /// <summary>
        /// Every += here has a matching -= below. Attaching twice without detaching makes each
        /// handler run twice. isdelete_ and isadd_ are read on both paths, so they must not change
        /// between an attach and its detach.
        /// </summary>
        private void initEvents_(bool isAttach)
        {
            if (isAttach)
            {
                // Copying cells from the grid includes the column header text.
                dataGrid1.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
                menuStrip1.MenuActivate += new System.EventHandler(this.menuStrip1_MenuActivate);
                MenuExpandAll.Click += new System.EventHandler(this.MenuExpandAll_Click);
                this.Activated += new System.EventHandler(this.DataViewer_Activated);
                this.SeparatorPanel.Click += new System.EventHandler(this.SeparatorPanel_Click);
                this.SearchButton.Click += new System.EventHandler(this.SearchButton_Click);
                this.SearchTextBox.TextChanged += new System.EventHandler(this.SearchTextBox_TextChanged);
                dataGrid1.DataError += new DataGridViewDataErrorEventHandler(dataGrid1_DataError);
                dataGrid1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid1_CellClick);
                dataGrid1.DoubleClick += new System.EventHandler(this.dataGrid1_DoubleClick);
                dataGrid1.RowsAdded += new DataGridViewRowsAddedEventHandler(this.dataGrid1_RowsAdded);
                // The delete prompt is wired only when deleting is allowed, matching
                // AllowUserToDeleteRows, which initializeGrid_ sets from isDelete.
                if (isdelete_)
                    dataGrid1.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.dataGrid1_UserDeletingRow);

                // toolbar events
                MenuNewItem.Enabled = isadd_;
                if (isadd_)
                {
                    MenuNewItem.Click += new System.EventHandler(this.NewItem_Click);
                    ButtonNew.Click += new System.EventHandler(this.NewItem_Click);
                }

                SaveMenuItem.Click += new System.EventHandler(this.SaveItem_Click);
                ButtonSave.Click += new System.EventHandler(this.SaveItem_Click);
                // The Edit menu item and the Edit button share the double-click handler, so they
                // act on the row at cm_.Position exactly as a double click does.
                MenuEdit.Click += new System.EventHandler(this.dataGrid1_DoubleClick);
                ButtonEdit.Click += new System.EventHandler(this.dataGrid1_DoubleClick);
                SubmitMenuItem.Click += new System.EventHandler(this.SubmitItem_Click);
                ButtonSubmitChanges.Click += new System.EventHandler(this.SubmitItem_Click);
                CloseMenuItem.Click += new System.EventHandler(CloseMenuItem_Click);
                SortTickerMenuItem.Click += new System.EventHandler(SortTickerMenuItem_Click);
                SortUpdate_dtMenuItem.Click += new System.EventHandler(SortUpdate_dtMenuItem_Click);
            }
            else
            {
                // Each -= builds a new delegate. C# removes a matching delegate by target and
                // method, so every line here undoes its counterpart in the attach branch.
                menuStrip1.MenuActivate -= new System.EventHandler(this.menuStrip1_MenuActivate);
                MenuExpandAll.Click -= new System.EventHandler(this.MenuExpandAll_Click);
                this.Activated -= new System.EventHandler(this.DataViewer_Activated);
                this.SeparatorPanel.Click -= new System.EventHandler(this.SeparatorPanel_Click);
                this.SearchButton.Click -= new System.EventHandler(this.SearchButton_Click);
                this.SearchTextBox.TextChanged -= new System.EventHandler(this.SearchTextBox_TextChanged);
                dataGrid1.DataError -= new DataGridViewDataErrorEventHandler(dataGrid1_DataError);
                dataGrid1.CellClick -= new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid1_CellClick);
                dataGrid1.DoubleClick -= new System.EventHandler(this.dataGrid1_DoubleClick);
                dataGrid1.RowsAdded -= new DataGridViewRowsAddedEventHandler(this.dataGrid1_RowsAdded);
                if (isdelete_)
                    dataGrid1.UserDeletingRow -= new DataGridViewRowCancelEventHandler(this.dataGrid1_UserDeletingRow);

                // toolbar events
                if (isadd_)
                {
                    MenuNewItem.Click -= new System.EventHandler(this.NewItem_Click);
                    ButtonNew.Click -= new System.EventHandler(this.NewItem_Click);
                }

                SaveMenuItem.Click -= new System.EventHandler(this.SaveItem_Click);
                ButtonSave.Click -= new System.EventHandler(this.SaveItem_Click);
                MenuEdit.Click -= new System.EventHandler(this.dataGrid1_DoubleClick);
                ButtonEdit.Click -= new System.EventHandler(this.dataGrid1_DoubleClick);
                SubmitMenuItem.Click -= new System.EventHandler(this.SubmitItem_Click);
                ButtonSubmitChanges.Click -= new System.EventHandler(this.SubmitItem_Click);
                CloseMenuItem.Click -= new System.EventHandler(CloseMenuItem_Click);
                SortTickerMenuItem.Click -= new System.EventHandler(SortTickerMenuItem_Click);
                SortUpdate_dtMenuItem.Click -= new System.EventHandler(SortUpdate_dtMenuItem_Click);
            }
        }

        //
        // sorting
        //
        private void SortTickerMenuItem_Click(object sender, EventArgs e)
        {
            // The first click sorts ascending and a second click switches to "cntr_code desc". A
            // third click returns to ascending, because "cntr_code desc" does not equal
            // "cntr_code".
            ToolStripMenuItem i = sender as ToolStripMenuItem;

            // reverse
            dv_.Sort = (dv_.Sort == "cntr_code") ? "cntr_code desc" : "cntr_code";
            i.Checked = true;
            i.Text = String.Format("Sort by ticker [{0}]",
                (StringEx.In(dv_.Sort, "desc") ? "Descending" : "Ascending"));
            
            // unchecked other option
            SortUpdate_dtMenuItem.Text = SORT_LUPDATE;
            SortUpdate_dtMenuItem.Checked = false;
        }

        private void SortUpdate_dtMenuItem_Click(object sender, EventArgs e)
        {
            // Same toggle on update_dt. The two sort items exclude each other: each click clears
            // the other item's check mark and resets its text.
            ToolStripMenuItem i = sender as ToolStripMenuItem;

            // reverse
            dv_.Sort = (dv_.Sort == "update_dt") ? "update_dt desc" : "update_dt";
            i.Checked = true;
            i.Text = String.Format("Sort by last update [{0}]",
                (StringEx.In(dv_.Sort, "desc") ? "Descending" : "Ascending"));

            // unchecked other option
            SortTickerMenuItem.Text = SORT_TICKER;
            SortTickerMenuItem.Checked = false;
        }

        //
        // dataview event handler
        //
        private void menuStrip1_MenuActivate(object sender, EventArgs e)
        {
            // Opening a menu refreshes the log count and the submit state.
            RefreshSubmit();
        }

        /// <summary>
        /// F11 and this menu item only toggle the search panel, the same as clicking the separator
        /// strip.
        /// </summary>
        private void MenuExpandAll_Click(object sender, EventArgs e)
        {
            SeparatorPanel_Click(sender, e);
        }

        private void DataViewer_Activated(object sender, EventArgs e)
        {
            SearchTextBox.Focus();
        }

        /// <summary>
        /// The label tells the user that searching with an empty box clears the filter.
        /// </summary>
        private void SearchTextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox t = sender as TextBox;
            if (t.Text.Length == 0)
                SearchButton.Text = "View All";
            else
                SearchButton.Text = "Search";
        }

        //
        // search-object helper
        //
        private void SearchButton_Click(object sender, System.EventArgs e)
        {
            // reset grid view, remove on-going view
            int pidx = PropertiesComboBox.SelectedIndex;

            string property = PropertiesComboBox.Items[pidx].ToString();
            string sstr = SearchTextBox.Text.Trim();

            // location properties index in grid
            int idx = (pidx == 0) ? -1 : pidx;

            try
            {
                DataTable dt = ds_.Tables[0];

                if (idx != -1)
                {
                    int i = 0;
                    foreach (DataColumn col in dt.Columns)
                    {
                        // Both sides are lowercased, so the match ignores case, and the first
                        // matching column wins.
                        if (property.ToLower() == col.Caption.ToLower())
                        {
                            idx = i;
                            break;
                        }
                        i++;
                    }
                }

                // The text was trimmed above, so a blank or all-space entry counts as empty and
                // shows every row.
                if (string.IsNullOrEmpty(sstr))
                {
                    dv_.RowFilter = string.Empty;
                    dataGrid1.DataSource = dv_;

                }
                else if (idx == -1)
                {
                    //
                    // all properies
                    //
                    string flt = string.Empty;
                    // Numeric text matches numeric columns exactly and string columns by
                    // substring, joined with OR. For "12" over cntr_code (string) then last_val
                    // (decimal) this gives "cntr_code LIKE '%12%' OR last_val =12". Non-numeric
                    // text only searches string columns; if there are none, the filter stays empty
                    // and every row shows.
                    foreach (DataColumn col in dt.Columns)
                    {
                        if (StringEx.IsNumber(sstr))
                        {
                            if (col.DataType == typeof(decimal) ||
                                col.DataType == typeof(double) ||
                                col.DataType == typeof(float) ||
                                col.DataType == typeof(byte) ||
                                col.DataType == typeof(int))
                            {
                                if (!string.IsNullOrEmpty(flt))
                                    flt = StringEx.Add(flt, " OR ");
                                flt = StringEx.Add(flt, col.ColumnName, " =", sstr);
                                continue;
                            }
                        }

                        if (col.DataType == typeof(string))
                        {
                            if (!string.IsNullOrEmpty(flt))
                                flt = StringEx.Add(flt, " OR ");
                            flt = StringEx.Add(flt, col.ColumnName, " LIKE '%", sstr, "%'");
                        }
                    }

                    // DataView.RowFilter parses the expression when it is set, so a malformed
                    // filter throws here and is handled by the catch below.
                    dv_.RowFilter = flt;
                    dataGrid1.DataSource = dv_;
                }
                else
                {
                    //
                    // selected properties
                    //
                    string pname = dt.Columns[idx].ColumnName;
                    DataColumn dc = dt.Columns[idx];

                    if (dc.DataType == typeof(decimal) ||
                        dc.DataType == typeof(double) ||
                        dc.DataType == typeof(float) ||
                        dc.DataType == typeof(byte) ||
                        dc.DataType == typeof(int))
                    {
                        // Text that StringEx.IsNumber rejects is added straight after the column
                        // name. On last_val, ">1.00" becomes "last_val>1.00", the conditional
                        // search that label3 describes.
                        if (StringEx.IsNumber(sstr))
                            dv_.RowFilter = StringEx.Add(pname, "=", sstr);
                        else
                            dv_.RowFilter = StringEx.Add(pname, sstr);
                    }
                    else if (dc.DataType == typeof(string))
                        dv_.RowFilter = StringEx.Add(pname, " LIKE '%", sstr, "%'");

                    // Reached for every column type. For a column that is neither numeric nor
                    // string, no new filter is set and the earlier RowFilter stays.
                    dataGrid1.DataSource = dv_;
                }
            }
            catch (Exception ex)
            {
                // The search text goes inside '...' literals in the filter, so a quote in it
                // breaks the expression. This message therefore warns against quotes.
                MessageBox.Show("Invalid search expression. Avoid search using single or double quoted format.\nState: " + ex.Message,
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                SearchTextBox.Focus();
            }
        }

        //
        // search container panel expand-collapsed by single-clicked event
        //
        private void SeparatorPanel_Click(object sender, System.EventArgs e)
        {
            // When the panel is hidden, the 3-pixel separator strip and F11 are the only ways to
            // bring it back.
            SearchPanel.Visible = !SearchPanel.Visible;
        }

        //
        // menus and toolbars helper
        //
        private void NewItem_Click(object sender, System.EventArgs e)
        {
            // An empty view name means no egalmeza was chosen from the View menu.
            if (string.IsNullOrEmpty(dataview_.Name))
            {
                MessageBox.Show("Please select View|Egalmeza.",
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // New entries are stamped with this email, so adding is blocked until it is set.
            if (string.IsNullOrEmpty(config_.general.UserEmail))
            {
                MessageBox.Show("Please setup Options|Settings|User Account|Email before proceed.",
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Only fund views have an editor. For any other view, New does nothing once the two
            // checks pass.
            if (dataview_ is CounterFundViewer)
            {
                TickerEdit tedit = new TickerEdit();
                try
                {
                    int exchId = (dataview_ as CounterFundViewer).EgalmezaId;
                    // "A" selects add mode and passes a null row. dataGrid1_DoubleClick uses the
                    // same editor with "E" and "V".
                    tedit.Execute("A", exchId, dataview_.Name, dv_.Table, null);
                }
                finally
                {
                    tedit.Dispose();
                    // The refresh shows rows the editor added to dv_.Table.
                    dataGrid1.Refresh();
                }
            }
        }

        private void SaveItem_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(dataview_.Name))
            {
                MessageBox.Show("Please select View|Egalmeza.",
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Needs at least one table, which holds because Execute shows the form only when
            // initializeGrid_ finds one.
            DataTable dt = ds_.Tables[0];

            // HasChanges checks every table in the set, while the row count below and the Save
            // call use only the first.
            if (!ds_.HasChanges())
            {
                MessageBox.Show("Changes already saved.",
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (dt.Rows.Count == 0)
            {
                MessageBox.Show("Empty record for saving.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            try
            {
                // The double-click handler is removed for the save and re-added in finally, so it
                // ends with one subscription even when Save throws.
                this.dataGrid1.DoubleClick -= new System.EventHandler(this.dataGrid1_DoubleClick);
                if (dataview_ is CounterFundViewer)
                {
                    // AcceptChanges runs only after Save returns. On failure the rows keep their
                    // state, so HasChanges stays true and submit stays disabled.
                    dataview_.Save(dt);
                    dt.AcceptChanges();
                }

                MessageBox.Show("Changes saved.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error saving changes.\nState: " + ex.Message, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.dataGrid1.DoubleClick += new System.EventHandler(this.dataGrid1_DoubleClick);
                // After a successful save, AcceptChanges has cleared the first table's row states,
                // so submit can be re-enabled here unless another table still has changes.
                RefreshSubmit();
            }
        }

        private void SubmitItem_Click(object sender, System.EventArgs e)
        {
            // Uses the same config_ that RefreshSubmit counts logs with. The count in the label
            // changes the next time a menu opens.
            SendHttpAgent.Submit(config_);
        }

        //
        // close control - close iff isModified=false or ignore changes
        //
        private void CloseMenuItem_Click(object sender, System.EventArgs e)
        {
            // isModified looks at the row states of Tables[0] only, while save and submit use
            // DataSet.HasChanges.
            if (this.isModified)
            {
                // With pending changes, closing needs confirmation; cancelling keeps the form
                // open.
                if (MessageBox.Show("Ignore changes and close ?", LocalConfig.ProductName, MessageBoxButtons.OKCancel) == DialogResult.OK)
                    Close();
                return;
            }

            if (!this.isModified)
                Close();
        }

        //
        // gridview event handler
        //
        private void dataGrid1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Unique-key clashes are shown to the user; any other grid data error propagates.
            if (e.Exception is System.Data.ConstraintException)
            {
                MessageBox.Show("Unique key violation.\nState: " + e.Exception.Message,
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                throw e.Exception;
            }
        }

        private void dataGrid1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataRow r = null;
            // Position is -1 when the view has no rows, and the status bar then keeps its current
            // text.
            if (cm_.Position >= 0)
            {
                // The row is taken from the view, so it follows the current sort and filter order.
                r = dv_[cm_.Position].Row;
                displayRow_(r);
            }
        }

        private void displayRow_(DataRow row)
        {
            if (dataview_ is CounterFundViewer)
            {
                // The row text uses the prefix "Update by:", while initializeGrid_ writes the
                // view-level value with "By:". A click replaces that value with this row's own.
                if (dv_.Table.Columns.Contains("update_by"))
                    UpdateByPanel.Text = "Update by: " + row["update_by"].ToString();

                // Only the short date is shown here, while the view-level stamp from
                // initializeGrid_ also shows the time.
                if (dv_.Table.Columns.Contains("update_dt"))
                {
                    // A DBNull or non-date value shows as unknown instead of failing the
                    // conversion.
                    if (row["update_dt"] is System.DateTime)
                        UpdateStampPanel.Text = "Last update: " + Convert.ToDateTime(row["update_dt"]).ToShortDateString();
                    else
                        UpdateStampPanel.Text = "Last update: [unknown]";
                }
            }
        }

        private void dataGrid1_DoubleClick(object sender, EventArgs e)
        {
            DataRow r = null;
            // Position is -1 when the view is empty. The editor is then opened with a null row.
            // The Edit menu item and button route here too.
            if (cm_.Position >= 0)
                r = dv_[cm_.Position].Row;

            // Edit mode opens the editor with "E", otherwise it opens read-only with "V".
            if (isEdit)
            {
                if (dataview_ is CounterFundViewer)
                {
                    TickerEdit tedit = new TickerEdit();
                    try
                    {
                        int exchId = (dataview_ as CounterFundViewer).EgalmezaId;
                        tedit.Execute("E", exchId, dataview_.Name, dv_.Table, r);
                    }
                    finally
                    {
                        tedit.Dispose();
                    }
                }
            }
            else
            {
                // The read-only path uses the same editor class. Non-fund views open nothing in
                // either mode.
                if (dataview_ is CounterFundViewer)
                {
                    TickerEdit tedit = new TickerEdit();
                    try
                    {
                        int exchId = (dataview_ as CounterFundViewer).EgalmezaId;
                        tedit.Execute("V", exchId, dataview_.Name, dv_.Table, r);
                    }
                    finally
                    {
                        tedit.Dispose();
                    }
                }
            }
        }

        private void dataGrid1_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (dataview_ is CounterFundViewer)
            {
                DataTable dt = ds_.Tables[0];
                // e.RowIndex counts grid rows, which follow dv_'s sort and filter, so the row is
                // read through the view rather than from dt.Rows.
                DataRow dr = dv_[e.RowIndex].Row;
                if (dr.RowState == DataRowState.Added)
                {
                    // Only rows in the Added state are stamped with the user and the current time.
                    // Market values are copied only when TickerFundEx returns a match; otherwise
                    // those cells keep their values.
                    dr.BeginEdit();
                    dr["update_by"] = config_.general.UserEmail;
                    dr["update_dt"] = System.DateTime.Now;

                    // update sql parameters:
                    // ($last_val, $volume_val, $change_perc, $change_val)
                    CounterInfo ctf = TickerFundEx.Get(dataview_.Name, dr["cntr_code"].ToString());
                    // ctf comes from a lookup on the view name and the row's cntr_code text. The
                    // row must have columns named update_by, update_dt, cntr_code and the four
                    // value columns, or a DataRow indexer throws.
                    if (ctf != null)
                    {
                        dr["last_val"] = ctf.Last_val;
                        dr["volume_val"] = ctf.Volume_val;
                        dr["change_perc"] = ctf.Change_perc;
                        dr["change_val"] = ctf.Change_val;
                    }
                    dr.EndEdit();
                }
            }
        }

        private void dataGrid1_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The prompt shows the first cell of the row; Cancel keeps the row.
            string cd = e.Row.Cells[0].Value.ToString();
            // For a first cell holding "ABC", the prompt reads "Delete [ABC] ?".
            if (MessageBox.Show("Delete [" + cd + "] ?",
                LocalConfig.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        //
        // grid initializer helper
        //
        private bool initializeGrid_(DataSet ds)
        {
            if (ds.Tables.Count == 0)
            {
                MessageBox.Show("Data not found, please download data updates.",
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            DataTable dt = ds.Tables[0];

            // Only the first table is bound; any further tables in the set are never shown.
            dataGrid1.DataSource = dt.DefaultView;
            // The designer sets AllowUserToAddRows to false, so rows are never added directly in
            // the grid. isEdit only controls editing cells in place.
            dataGrid1.ReadOnly = !this.isEdit;
            dataGrid1.AllowUserToDeleteRows = isDelete;
            dataGrid1.AlternatingRowsDefaultCellStyle.BackColor = AppInfo.AppAltRowColor;
            // cm_ and dv_ refer to the grid's bound DefaultView. Sorting and filtering through dv_
            // change what the grid shows, and cm_.Position indexes that view, not the table.
            cm_ = (CurrencyManager)dataGrid1.BindingContext[dataGrid1.DataSource, dataGrid1.DataMember];
            dv_ = (DataView)cm_.List;

            // These columns are looked up by name and only touched if present.
            if (gCol.Contains("autoid"))
                gCol["autoid"].Frozen = true;
            if (gCol.Contains("id"))
                gCol["id"].Visible = false;
            if (gCol.Contains("row_state"))
                gCol["row_state"].Visible = false;
            if (gCol.Contains("lastcode"))
                gCol["lastcode"].Visible = false;
            // This is the view-level update info. displayRow_ replaces it with the clicked row's
            // own values.
            UpdateByPanel.Text = StringEx.Add("By: ", dataview_.UpdateBy);
            // Shows the short date followed by the short time, both in the current culture's
            // format.
            UpdateStampPanel.Text = StringEx.Add("Last update: ",
                dataview_.UpdateStamp.ToShortDateString(), " ", dataview_.UpdateStamp.ToShortTimeString());

            // The list is rebuilt on every call, so switching egalmeza resets the search choices.
            // The entry "All Properties" always sits at index 0.
            PropertiesComboBox.Items.Clear();
            PropertiesComboBox.Items.Add("All Properties");

            // enable wrap text on 3rd column
            DataGridViewTextBoxCell c = new DataGridViewTextBoxCell();
            c.Style.WrapMode = DataGridViewTriState.True;
            // Requires at least three grid columns; fewer throws.
            this.gCol[2].CellTemplate = c;

            // The grid columns are matched to dt.Columns by position, so they must be in table
            // order; hidden columns (set above) and autoid are left out of the search list. The
            // hiding must therefore happen before this loop.
            for (int i = 0; i < gCol.Count; i++)
            {
                string fldName = dt.Columns[i].ColumnName.ToLower();
                string caption = dt.Columns[i].Caption;

                gCol[i].HeaderText = caption;
                gCol[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                // For table columns autoid, id, cntr_code and last_val with id hidden, the list
                // becomes "All Properties" followed by the captions of cntr_code and last_val.
                if (fldName != "autoid" && gCol[fldName].Visible)
                    PropertiesComboBox.Items.Add(caption);
            }

            // The list always holds at least "All Properties" at this point, so index 0 is always
            // selected after a rebuild.
            if (PropertiesComboBox.Items.Count > 0)
                PropertiesComboBox.SelectedIndex = 0;

            // Runs after the loop, so any header text or size mode that FormatColumns sets is not
            // overwritten by it.
            if (dataview_ is CounterFundViewer)
                TickerFundEx.FormatColumns(gCol);

            return true;
        }

        /// <summary>
        /// Shorthand for the grid's column collection.
        /// </summary>
        private DataGridViewColumnCollection gCol
        {
            get
            {
                return dataGrid1.Columns;
            }
        }

        //
        // return {true | false} if has changes or not
        //
        private bool isModified
        {
            get
            {
                // Only the first table is scanned. Any Added, Modified or Deleted row counts as a
                // change. The property throws if the data set has no tables.
                bool b = false;
                DataTable dt = ds_.Tables[0];
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState != DataRowState.Unchanged)
                    {
                        b = true;
                        break;
                    }
                }
                return b;
            }
        }

        /// <summary>
        /// Disposing components also disposes toolTip1, which was created in that container.
        /// Execute also reaches this method through Dispose() when the grid finds no table.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataViewer));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.FileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuNewItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SubmitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.CloseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.SortTickerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortUpdate_dtMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.ButtonNew = new System.Windows.Forms.ToolStripButton();
            this.ButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.ButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ButtonSubmitChanges = new System.Windows.Forms.ToolStripButton();
            this.TopPanel = new System.Windows.Forms.Panel();
            this.dataGrid1 = new GARDETOR.UI.Financial.DataGridViewEx();
            this.SeparatorPanel = new System.Windows.Forms.Panel();
            this.SearchPanel = new System.Windows.Forms.Panel();
            this.SearchTextBox = new System.Windows.Forms.TextBox();
            this.PropertiesComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SearchButton = new System.Windows.Forms.Button();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.UpdateByPanel = new System.Windows.Forms.StatusBarPanel();
            this.UpdateStampPanel = new System.Windows.Forms.StatusBarPanel();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.TopPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SearchPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateByPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateStampPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 10000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Search options";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 62);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(584, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Type value direct to search partial string. To search numeric, type 1.00 to searc" +
                "h exact value, >1.00 for conditional search.";
            this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileMenuItem,
            this.ViewMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(642, 24);
            this.menuStrip1.TabIndex = 14;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // FileMenuItem
            // 
            this.FileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuNewItem,
            this.MenuEdit,
            this.SaveMenuItem,
            this.SubmitMenuItem,
            this.toolStripMenuItem1,
            this.CloseMenuItem});
            this.FileMenuItem.Name = "FileMenuItem";
            this.FileMenuItem.Size = new System.Drawing.Size(35, 20);
            this.FileMenuItem.Text = "File";
            // 
            // MenuNewItem
            // 
            this.MenuNewItem.Image = global::GARDETOR.UI.Component.Properties.Resources._new;
            this.MenuNewItem.Name = "MenuNewItem";
            this.MenuNewItem.Size = new System.Drawing.Size(191, 22);
            this.MenuNewItem.Text = "New...";
            // 
            // MenuEdit
            // 
            this.MenuEdit.Image = global::GARDETOR.UI.Component.Properties.Resources.edit;
            this.MenuEdit.Name = "MenuEdit";
            this.MenuEdit.Size = new System.Drawing.Size(191, 22);
            this.MenuEdit.Text = "Edit...";
            // 
            // SaveMenuItem
            // 
            this.SaveMenuItem.Image = global::GARDETOR.UI.Component.Properties.Resources.save;
            this.SaveMenuItem.Name = "SaveMenuItem";
            this.SaveMenuItem.Size = new System.Drawing.Size(191, 22);
            this.SaveMenuItem.Text = "Save";
            // 
            // SubmitMenuItem
            // 
            this.SubmitMenuItem.Name = "SubmitMenuItem";
            this.SubmitMenuItem.Size = new System.Drawing.Size(191, 22);
            this.SubmitMenuItem.Text = "Submit changes  ({0})...";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(188, 6);
            // 
            // CloseMenuItem
            // 
            this.CloseMenuItem.Name = "CloseMenuItem";
            this.CloseMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
            this.CloseMenuItem.Size = new System.Drawing.Size(191, 22);
            this.CloseMenuItem.Text = "Close";
            // 
            // ViewMenuItem
            // 
            this.ViewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuExpandAll,
            this.SortTickerMenuItem,
            this.SortUpdate_dtMenuItem,
            this.toolStripMenuItem2});
            this.ViewMenuItem.Name = "ViewMenuItem";
            this.ViewMenuItem.Size = new System.Drawing.Size(41, 20);
            this.ViewMenuItem.Text = "&View";
            // 
            // MenuExpandAll
            // 
            this.MenuExpandAll.Name = "MenuExpandAll";
            this.MenuExpandAll.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.MenuExpandAll.Size = new System.Drawing.Size(166, 22);
            this.MenuExpandAll.Text = "Expand all";
            // 
            // SortTickerMenuItem
            // 
            this.SortTickerMenuItem.Name = "SortTickerMenuItem";
            this.SortTickerMenuItem.Size = new System.Drawing.Size(166, 22);
            this.SortTickerMenuItem.Text = "Sort by ticker";
            // 
            // SortUpdate_dtMenuItem
            // 
            this.SortUpdate_dtMenuItem.Name = "SortUpdate_dtMenuItem";
            this.SortUpdate_dtMenuItem.Size = new System.Drawing.Size(166, 22);
            this.SortUpdate_dtMenuItem.Text = "Sort by last update";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(163, 6);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonNew,
            this.ButtonEdit,
            this.ButtonSave,
            this.toolStripSeparator1,
            this.ButtonSubmitChanges});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(642, 25);
            this.toolStrip1.TabIndex = 15;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // ButtonNew
            // 
            this.ButtonNew.Image = global::GARDETOR.UI.Component.Properties.Resources._new;
            this.ButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonNew.Name = "ButtonNew";
            this.ButtonNew.Size = new System.Drawing.Size(48, 22);
            this.ButtonNew.Text = "New";
            // 
            // ButtonEdit
            // 
            this.ButtonEdit.Image = global::GARDETOR.UI.Component.Properties.Resources.edit;
            this.ButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonEdit.Name = "ButtonEdit";
            this.ButtonEdit.Size = new System.Drawing.Size(45, 22);
            this.ButtonEdit.Text = "Edit";
            this.ButtonEdit.ToolTipText = "Edit (or double click on item)";
            // 
            // ButtonSave
            // 
            this.ButtonSave.Image = global::GARDETOR.UI.Component.Properties.Resources.save;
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
            // ButtonSubmitChanges
            // 
            this.ButtonSubmitChanges.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ButtonSubmitChanges.Image = ((System.Drawing.Image)(resources.GetObject("ButtonSubmitChanges.Image")));
            this.ButtonSubmitChanges.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonSubmitChanges.Name = "ButtonSubmitChanges";
            this.ButtonSubmitChanges.Size = new System.Drawing.Size(86, 22);
            this.ButtonSubmitChanges.Text = "Submit changes";
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.dataGrid1);
            this.TopPanel.Controls.Add(this.SeparatorPanel);
            this.TopPanel.Controls.Add(this.SearchPanel);
            this.TopPanel.Controls.Add(this.statusBar1);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TopPanel.Location = new System.Drawing.Point(0, 49);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(642, 374);
            this.TopPanel.TabIndex = 16;
            // 
            // dataGrid1
            // 
            this.dataGrid1.AllowUserToAddRows = false;
            this.dataGrid1.AllowUserToDeleteRows = false;
            this.dataGrid1.AllowUserToResizeRows = false;
            this.dataGrid1.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGrid1.CustomColStartIndex = 0;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGrid1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid1.Location = new System.Drawing.Point(0, 82);
            this.dataGrid1.MultiSelect = false;
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.RowTemplate.Height = 21;
            this.dataGrid1.Size = new System.Drawing.Size(642, 270);
            this.dataGrid1.TabIndex = 25;
            // 
            // SeparatorPanel
            // 
            this.SeparatorPanel.BackColor = System.Drawing.SystemColors.Info;
            this.SeparatorPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SeparatorPanel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SeparatorPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SeparatorPanel.Location = new System.Drawing.Point(0, 79);
            this.SeparatorPanel.Name = "SeparatorPanel";
            this.SeparatorPanel.Size = new System.Drawing.Size(642, 3);
            this.SeparatorPanel.TabIndex = 24;
            // 
            // SearchPanel
            // 
            this.SearchPanel.Controls.Add(this.SearchTextBox);
            this.SearchPanel.Controls.Add(this.PropertiesComboBox);
            this.SearchPanel.Controls.Add(this.label3);
            this.SearchPanel.Controls.Add(this.label2);
            this.SearchPanel.Controls.Add(this.label1);
            this.SearchPanel.Controls.Add(this.SearchButton);
            this.SearchPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SearchPanel.Location = new System.Drawing.Point(0, 0);
            this.SearchPanel.Name = "SearchPanel";
            this.SearchPanel.Size = new System.Drawing.Size(642, 79);
            this.SearchPanel.TabIndex = 22;
            // 
            // SearchTextBox
            // 
            this.SearchTextBox.Location = new System.Drawing.Point(73, 39);
            this.SearchTextBox.Name = "SearchTextBox";
            this.SearchTextBox.Size = new System.Drawing.Size(304, 20);
            this.SearchTextBox.TabIndex = 3;
            // 
            // PropertiesComboBox
            // 
            this.PropertiesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PropertiesComboBox.FormattingEnabled = true;
            this.PropertiesComboBox.Location = new System.Drawing.Point(73, 12);
            this.PropertiesComboBox.Name = "PropertiesComboBox";
            this.PropertiesComboBox.Size = new System.Drawing.Size(158, 21);
            this.PropertiesComboBox.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Value:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Search:";
            // 
            // SearchButton
            // 
            this.SearchButton.Location = new System.Drawing.Point(383, 39);
            this.SearchButton.Name = "SearchButton";
            this.SearchButton.Size = new System.Drawing.Size(75, 23);
            this.SearchButton.TabIndex = 0;
            this.SearchButton.Text = "View All";
            this.SearchButton.UseVisualStyleBackColor = true;
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 352);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.UpdateByPanel,
            this.UpdateStampPanel});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(642, 22);
            this.statusBar1.TabIndex = 5;
            this.statusBar1.Text = "statusBar1";
            // 
            // UpdateByPanel
            // 
            this.UpdateByPanel.Name = "UpdateByPanel";
            this.UpdateByPanel.Text = "[UpdateBy]";
            this.UpdateByPanel.Width = 200;
            // 
            // UpdateStampPanel
            // 
            this.UpdateStampPanel.Name = "UpdateStampPanel";
            this.UpdateStampPanel.Text = "[UpdateStamp]";
            this.UpdateStampPanel.Width = 280;
            // 
            // DataViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 423);
            this.Controls.Add(this.TopPanel);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(650, 450);
            this.Name = "DataViewer";
            this.Text = "Data Viewer - {0}";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.TopPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.SearchPanel.ResumeLayout(false);
            this.SearchPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateByPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateStampPanel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region class properties

        /// <summary>
        /// Gets or sets a value indicating activation for delete function.
        /// </summary>
        [
        System.ComponentModel.Category("Navigation"),
        System.ComponentModel.Bindable(true),
        System.ComponentModel.Description("Enable | Disable delete function."),
        System.ComponentModel.Browsable(true)
        ]
        public bool isDelete
        {
            // Read when the grid is built and when handlers are attached or detached. Set it
            // before Execute.
            get { return this.isdelete_; }
            set { this.isdelete_ = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating activation for add function.
        /// </summary>
        [
        System.ComponentModel.Browsable(true),
        System.ComponentModel.Bindable(true),
        System.ComponentModel.Description("Enable | Disable add function."),
        System.ComponentModel.Category("Navigation")
        ]
        public bool isAdd
        {
            // Read by initializeMenu_ and initEvents_. Set it before Execute.
            get { return this.isadd_; }
            // With isAdd false and isEdit true, the New menu item is visible but disabled, because
            // initializeMenu_ shows it and initEvents_ sets Enabled from this value.
            set { this.isadd_ = value; }
        }

        /// <summary>
        /// Gets or set a value indicating activation for edit function.
        /// </summary>
        [
        System.ComponentModel.Description("Enable | Disable edit function."),
        System.ComponentModel.Bindable(true),
        System.ComponentModel.Browsable(true),
        System.ComponentModel.Category("Navigation")
        ]
        public bool isEdit
        {
            // Also makes the grid read-only when false. Read when the menu and grid are built.
            get { return this.isedit_; }
            // isEdit true alone is enough to show the toolbar, Save and Submit. It also makes
            // dataGrid1_DoubleClick open the editor in "E" mode instead of "V".
            set { this.isedit_ = value; }
        }

        #endregion
    }
}
