/*
 * Runs a modal portfolio manager window: a portfolio list on the left, a header and summary grid
 * on top, and a Trades grid with a trade-entry control that is either embedded or opened as a
 * dialog. Execute builds the PortHandler from the user session, wires every event, builds the
 * empty layout and then blocks in ShowDialog. Clicking a list entry looks up that master through
 * the handler, rebuilds the grid columns from the column view saved in config_, fills rows with
 * reference data and applies the default sort. Each trade the user adds or edits goes through
 * GetReferenceItem_, then into the grid row, then through updateHeaderView_, which has the handler
 * recalculate totals and then refreshes the header and the list entry. handler_, the selected list
 * index and item, and tickertable_ are shared by all handlers, and saving writes the grid's bound
 * DataTable back through the handler.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GARDETOR.Systems;
using GARDETOR.Systems.Common;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.UI.Financial;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// The form has no working behavior after construction alone. Its event handlers, handler_ and
    /// layout are set up only by Execute, so callers must use Execute rather than Show or
    /// ShowDialog directly.
    /// </summary>
    public class PortfolioCentral : Form
    {
        /// <summary>
        /// Format for the window title: {0} takes the portfolio name and {1} the lower-cased forex
        /// code. formatHeader_ fills it in, replacing the designer's caption.
        /// </summary>
        const string title = "[{0}.{1}] - Portfolio";
        /// <summary>
        /// Pixel height given to new grid rows through RowTemplate in InitLayout_.
        /// </summary>
        const int GRID_ROW_HEIGHT = 18;
        /// <summary>
        /// Source of the saved column view, the ShowTradeEntry flag, DaysInMonth, the user email
        /// and the data folder. SelectedView and ShowTradeEntry are written back here when the user
        /// changes them.
        /// </summary>
        private GARDETOR.Proxy.Metabase.LocalConfig config_ = new GARDETOR.Proxy.Metabase.LocalConfig();
        /// <summary>
        /// Null until Execute runs. Most handlers use it without a check, relying on Execute having
        /// set it before any event is wired.
        /// </summary>
        private PortHandler handler_;

        /// <summary>
        /// Starts as an empty table, so its row count is 0 until a cache supplies tickers.
        /// setTickerDropDownList_ replaces it, and the trade dialogs receive whichever table it
        /// holds at that moment.
        /// </summary>
        DataTable tickertable_ = new DataTable();
        /// <summary>
        /// Comma-separated columns shown in the ticker drop-down. The value member must be one of
        /// them.
        /// </summary>
        const string TickerDropDownColumns = "cntr_code,desc,category";
        /// <summary>
        /// Also used as the grid column name when ticker tooltips are set and when the delete
        /// prompt is built, so it must match a column the grid actually shows.
        /// </summary>
        const string TickerDropDownValue = "cntr_code";

        /// <summary>
        /// Only builds the designer controls. No handler or events exist yet.
        /// </summary>
        public PortfolioCentral()
        {
            InitializeComponent();
            // DisplayedCells sizes columns from the visible rows only. formatItemView_ sets the
            // same mode again after each load.
            dgItems.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
        }

        /// <summary>
        /// The session is passed only to the new PortHandler. The method returns once the dialog
        /// has closed.
        /// </summary>
        public void Execute(UserSession us)
        {
            // The handler must exist before InitEvents_ and InitLayout_, because both read
            // handler_. ShowDialog then blocks until the form closes.
            this.handler_ = new PortHandler(us);
            // Mono binds the grid's columns anew when its handle is made (when the Trades tab is
            // first shown), which drops the view's captions and hidden columns; it is made first.
            IntPtr handle = this.dgItems.Handle;

            this.InitEvents_();
            // A null master with reset shows the empty header, disables the per-portfolio
            // commands, loads the portfolio list and sorts the grid.
            this.InitLayout_(null, true);

            this.ShowDialog();
        }

        #region Layout & events
        /// <summary>
        /// Rebuilds the header and the grid columns from the saved column view. A null pmaster
        /// shows the empty header and disables the trade-entry control. isReset also reloads the
        /// portfolio list and applies the default sort.
        /// </summary>
        private void InitLayout_(PortMaster pmaster, bool isReset)
        {
            // The header goes first, so the summary grid and the enabled state of the commands
            // already match pmaster before the trade columns are rebuilt.
            this.formatHeader_(pmaster);

            // CellClick is detached while the columns are rebuilt and attached again in finally.
            // The -= before += keeps the handler attached exactly once, however often this runs,
            // and attached again even when the rebuild throws.
            this.dgItems.CellClick -= new DataGridViewCellEventHandler(DataGridItems_CellClick);
            try
            {
                // The saved view is an array of column names in display order, and it decides
                // which trade columns exist.
                string[] items = this.config_.portfolio.SelectedView;
                // The list is keyed to the user's email, the same key the view editor uses.
                UserGridColumnList list = new UserGridColumnList(this.config_.general.UserEmail);
                foreach (string item in items)
                {
                    // Blank entries in the saved view are skipped, so an empty or trailing
                    // separator does not create a column.
                    if (!string.IsNullOrEmpty(item))
                        list.Add(new UserGridColumn(item));
                }
                // Rebuilds the columns from the filtered list. Names that formatItems_ does not
                // recognise produce no column.
                this.InitView_(list);
                // Rows at odd positions take the application's alternate color.
                this.dgItems.AlternatingRowsDefaultCellStyle.BackColor = GARDETOR.Data.Financial.AppInfo.AppAltRowColor;
                // Replaces the designer row height of 21 with GRID_ROW_HEIGHT for rows created
                // from here on.
                this.dgItems.RowTemplate = new DataGridViewRow { Height = GRID_ROW_HEIGHT };
                if (isReset)
                    this.MasterViewLoad_();
            }
            finally
            {
                this.dgItems.CellClick += new DataGridViewCellEventHandler(DataGridItems_CellClick);
                // Set in finally, so the trade-entry control's enabled state follows pmaster even
                // when the rebuild fails.
                this.portfolioItemControl1.Enabled = pmaster != null;
                // Sorting needs the grid bound to a DataView, so it only runs on a reset. Calls
                // with isReset false leave sorting to the caller, as formatItemView_ does.
                if (isReset)
                    this.ItemDefaultSort_();
            }
        }

        /// <summary>
        /// Columns.Clear also removes the edit button, so it is added again on every rebuild,
        /// together with the data columns mapped by formatItems_.
        /// </summary>
        private void InitView_(UserGridColumnList list)
        {
            // Clearing first keeps repeated rebuilds from stacking duplicate columns.
            this.dgItems.Columns.Clear();
            // The edit button is inserted at index 0 after the data columns, so the first data
            // column sits at index 1.
            this.dgItems.AddDataColumns(typeof(PortItem), this.formatItems_(list), true);
            // The cell value "edit" is the marker DataGridItems_CellClick compares against, so the
            // two strings must stay the same.
            this.dgItems.AddInfoButton("E", "edit", "Edit trade", 0);
            this.dgItems.CustomColStartIndex = 1;
        }

        /// <summary>
        /// Handles only clicks on the edit button. It opens a PortfolioItemAdd dialog in Edit mode
        /// on the grid's current data row and, if the dialog confirms, writes the row and refreshes
        /// the totals.
        /// </summary>
        void DataGridItems_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int iRow = e.RowIndex;
            int iColumn = e.ColumnIndex;

            // Column index -1 is the row header, and row index -1 (below) is the column header.
            // Neither is a trade cell.
            if (iColumn == -1)
                return;

            // The column's template cell is read instead of the clicked cell, so the test is on
            // the column type and the value set when the column was added.
            DataGridViewCell cell = this.dgItems.Columns[iColumn].CellTemplate;
            // The column type is checked through CellTemplate, so only button columns reach the
            // edit path, and only the one whose template value is "edit".
            if (cell is DataGridViewButtonCell)
            {
                if (iRow == -1) return;
                string ticker = this.dgItems.Rows[iRow].Cells["cntr_code"].Value.ToString();
                // With the button added as "edit", a click on any data row of that column reaches
                // the dialog path.
                if (cell.Value.ToString() == "edit")
                {
                    DataRow targetrow = this.dgItems.CurrentDataRow;
                    if (targetrow != null)
                    {
                        // The dialog receives the current ticker table and the same display and
                        // value columns the embedded control uses. It is disposed in finally
                        // whether or not the edit succeeds.
                        PortfolioItemAdd pfitemadd = new PortfolioItemAdd(this.tickertable_, TickerDropDownColumns, TickerDropDownValue);
                        try
                        {
                            // A PortItem is built from the current row's values, starting from a
                            // new blank item.
                            PortItem item = (PortItem)this.dgItems.CurrentTypedInstance(typeof(PortItem), new PortItem());
                            // The dialog edits the item through ref. The grid row and the header
                            // totals are only updated when the dialog reports success.
                            if (pfitemadd.Execute(this.handler_.CurrentPortMaster.MasterId, PortfolioItemControl.PortItemUIAction.Edit, ref item, targetrow))
                            {
                                // Same three steps as the other edit paths: fill in reference data
                                // and recalculate, write the row, then recompute the totals.
                                item = this.GetReferenceItem_(item);
                                this.dgItems.Update(typeof(PortItem), item, targetrow);
                                this.updateHeaderView_(this.handler_.CurrentPortMaster, item);
                            }
                        }
                        finally { pfitemadd.Dispose(); }
                    }
                }
            }
        }

        /// <summary>
        /// Called after a reset layout, after each portfolio load and from the Default view link.
        /// </summary>
        void ItemDefaultSort_()
        {
            // The cast works only while the grid is bound to a DataTable, whose binding list is a
            // DataView. DataTable column lookup ignores case, so "Cntr_code" and "Edate" find
            // cntr_code and edate. Both columns must exist in the bound table, or setting Sort
            // throws.
            CurrencyManager cm = (CurrencyManager)this.dgItems.BindingContext[this.dgItems.DataSource, this.dgItems.DataMember];
            DataView dv = (DataView)cm.List;
            dv.Sort = "Cntr_code ASC, Edate ASC";
        }

        /// <summary>
        /// Returns the number of ticker rows, or 0 when there is no current portfolio or no cache
        /// for its egalmeza. It also resets the trade-entry control to New mode for the current
        /// portfolio.
        /// </summary>
        int setTickerDropDownList_() // return row count
        {
            // Stays 0 unless the finally block reads a row count.
            int count = 0;
            // Returning before the try means the finally, which needs a master id, never runs
            // without a master.
            if (this.handler_.CurrentPortMaster == null)
                return 0;

            // Used only to build the folder shown in the missing-cache message.
            string egalmeza = this.handler_.CurrentPortMaster.Egalmeza;
            try
            {
                // A null cache means no local data for this master's egalmeza.
                ICache cache = this.handler_.GetCache();
                if (cache == null)
                {
                    this.portfolioItemControl1.TickerDataSource = null;

                    // The path shown is DataFolder joined with the egalmeza, for example
                    // DataFolder plus "X" gives DataFolder\X.
                    string folder = System.IO.Path.Combine(this.config_.folder.DataFolder, egalmeza);
                    MessageBox.Show(string.Format("Selected egalmeza [{0}] do not have local offline folder available.\n{1}", egalmeza, folder), GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return 0;
                }
                // The cache's ticker table becomes the shared source for the embedded control and
                // for later dialogs.
                this.tickertable_ = cache.TickersByTable;
            }
            finally
            {
                // This finally block also runs after the "return 0" in the missing-cache branch.
                // The control is then bound again to whatever tickertable_ already held, replacing
                // the null set above, and the method still returns 0. CurrentPortMaster was
                // checked for null before the try, so the AssignCurrent call here has a master to
                // use.
                count = this.tickertable_.Rows.Count;
                this.portfolioItemControl1.TickerDataSource = this.tickertable_;
                this.portfolioItemControl1.TickerDisplayColumns = TickerDropDownColumns;
                this.portfolioItemControl1.TickerValueMember = TickerDropDownValue;
                this.portfolioItemControl1.AssignCurrent(this.handler_.CurrentPortMaster.MasterId, PortfolioItemControl.PortItemUIAction.Add, this.config_.general.DaysInMonth);
                // Moves focus to the trade-entry control so the next keystrokes go there.
                this.portfolioItemControl1.Focus();
            }
            return count;
        }

        /// <summary>
        /// Adds one list entry per master from the handler's MasterList. Click and KeyDown are
        /// detached while items are added and attached again in finally, so each stays attached
        /// exactly once.
        /// </summary>
        public void MasterViewLoad_()
        {
            List<PortMaster> list = this.handler_.MasterList;
            this.ListViewMaster.KeyDown -= new KeyEventHandler(listView1_KeyDown);
            this.ListViewMaster.Click -= new EventHandler(ListViewMaster_Click);
            try
            {
                // The helper wraps ListViewMaster and builds list items in its column layout.
                PortfolioListView pfview = new PortfolioListView(this.ListViewMaster);
                foreach (PortMaster p2 in list)
                {
                    // Each entry carries the id, name, lowest and total gain/loss %, longest lead
                    // time, trade count and comment of one master.
                    this.ListViewMaster.Items.Add(pfview.Create(p2.MasterId, p2.Name, p2.LowestGainLossPerc, p2.TotalGainLossPerc, p2.LongestLeadTime, p2.TradeCount, p2.Comment));
                }
            }
            finally
            {
                this.ListViewMaster.Click += new EventHandler(ListViewMaster_Click);
                this.ListViewMaster.KeyDown += new KeyEventHandler(listView1_KeyDown);
            }
        }
        /// <summary>
        /// -1 means no portfolio list entry has been clicked yet. Otherwise it is an index into
        /// ListViewMaster.Items, kept together with masteritemview_.
        /// </summary>
        int selectedmasterlv_ = -1;
        /// <summary>
        /// The list item last loaded. It is set here and by updateMasterPortView_ when a new
        /// portfolio is appended, and EditView_Click uses it to reload after rebuilding columns.
        /// </summary>
        ListViewItem masteritemview_;
        /// <summary>
        /// Also replayed by the tab change with a null EventArgs. A click that leaves zero or
        /// several items selected does nothing.
        /// </summary>
        void ListViewMaster_Click(object sender, EventArgs e)
        {
            if (this.ListViewMaster.SelectedItems.Count == 1)
            {
                ListViewItem item = this.ListViewMaster.SelectedItems[0];
                this.selectedmasterlv_ = item.Index;
                this.masteritemview_ = item;
                // Only a single selection loads a portfolio. The index and item are kept for later
                // row deletes and view rebuilds.
                this.formatItemView_(item);
            }
        }

        /// <summary>
        /// Loads the portfolio behind a list item into the grid. Rows are added one at a time with
        /// reference data and ticker tooltips, then committed, then the ticker list is loaded, and
        /// finally the grid is resized and sorted.
        /// </summary>
        void formatItemView_(ListViewItem item)
        {
            // The comment box is unhooked while a portfolio loads, because InitLayout_ calls
            // formatHeader_, which writes the stored comment into TextBoxComment, and
            // TextBoxComment_TextChanged would otherwise mark the freshly opened portfolio as
            // modified.
            this.TextBoxComment.TextChanged -= new EventHandler(TextBoxComment_TextChanged);
            try
            {
                // Gives null when the Tag is missing or not numeric, or when the handler has no
                // master with that id. Otherwise the layout has already been rebuilt for the
                // master.
                PortMaster master = this.InitPortListView_(item);

                if (master != null)
                {
                    CounterInfo ci;
                    CounterFundInfo cif;
                    PortItem pitemref2;
                    // Rows come from the handler's sub-item list as it stands after the lookup.
                    foreach (PortItem p in this.handler_.SubItemList)
                    {
                        // ci and cif receive the market and fund details that the tooltip below
                        // uses.
                        pitemref2 = this.handler_.GetReference(p, out ci, out cif);
                        this.dgItems.Add(typeof(PortItem), pitemref2);
                        // The tooltip is set only when the grid has a current row whose ticker
                        // cell is a text cell.
                        if (this.dgItems.CurrentRow != null && this.dgItems.CurrentRow.Cells[TickerDropDownValue] is DataGridViewTextBoxCell)
                        {
                            string toolTip = string.Format("Name: {0}\nSector: {1}\nLast: {2} Vol.: {3}",
                                        cif.Cntr_desc, cif.Market_cat, ci.Last_val.ToString(GARDETOR.Data.Financial.AppInfo.PriceFormat),
                                        ci.Volume_val.ToString(GARDETOR.Data.Financial.AppInfo.VolFormat));
                            (this.dgItems.CurrentRow.Cells[TickerDropDownValue] as DataGridViewTextBoxCell).ToolTipText = toolTip;
                        }
                    }
                    // Committing here makes the freshly loaded rows the baseline for later change
                    // tracking and for RejectChanges in NewPortfolio_Click.
                    this.dgItems.AcceptChanges();
                    // Loads tickers for the master's egalmeza and puts the trade-entry control
                    // into Add mode for this master.
                    int i = this.setTickerDropDownList_();
                }
                else
                    this.formatHeader_(null);
            }
            finally
            {
                // Re-hooked in finally so an exception during loading does not leave comment edits
                // untracked.
                this.TextBoxComment.TextChanged += new EventHandler(TextBoxComment_TextChanged);

                // These run in finally, so resizing, repainting and sorting happen even when no
                // master was found. The sort still needs the grid bound to a DataView.
                this.dgItems.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
                this.dgItems.Refresh();
                this.ItemDefaultSort_();
            }
        }

        /// <summary>
        /// Any edit to the comment box marks the portfolio modified, which FormClosing then checks.
        /// </summary>
        void TextBoxComment_TextChanged(object sender, EventArgs e)
        {
            // Guarded so header text written while no portfolio is current does not raise the
            // modified flag.
            if (this.handler_.CurrentPortMaster != null)
                this.handler_.isModified = true;
        }

        /// <summary>
        /// Only the Delete key acts. Other keys pass through untouched.
        /// </summary>
        void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == (int)Keys.Delete)
            {
                // With the list's MultiSelect off, this is false only when nothing is selected.
                if (this.ListViewMaster.SelectedItems.Count != 1) return;
                ListViewItem item = this.ListViewMaster.SelectedItems[0];
                // DeletePortfolio_Click acts on handler_.CurrentPortMaster, not on the selected
                // list item itself.
                if (item.Tag == null || handler_.CurrentPortMaster == null) return;
                // The key event is passed on as plain EventArgs. The delete handler does not read
                // it.
                this.DeletePortfolio_Click(sender, e);
            }
        }

        /// <summary>
        /// Resolves a list item to its master and rebuilds the layout for it without reloading the
        /// list.
        /// </summary>
        PortMaster InitPortListView_(ListViewItem item)
        {
            if (item.Tag == null) return null;
            if (!StringEx.IsNumber(item.Tag.ToString()))
                return null;

            // The list item's Tag must be the numeric master id. A missing or non-numeric Tag
            // gives null and leaves the layout untouched.
            PortMaster p = this.handler_[Convert.ToInt32(item.Tag.ToString())];
            // The layout is rebuilt without a reset, so the portfolio list is not reloaded here.
            // The caller applies the sort.
            if (p != null)
                this.InitLayout_(p, false);
            
            return p;
        }

        void InitEvents_()
        {
            // Every call adds another set of subscriptions, so this must run once per form.
            // Execute is the only caller.
            this.FormClosing += new FormClosingEventHandler(PortfolioCentral_FormClosing);
            this.MenuItemClose.Click += new EventHandler(MenuItemClose_Click);

            // Switching tabs can reload the grid, as handled in tabControl1_SelectedIndexChanged.
            this.tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);

            // Each command has a menu item and a toolbar button on the same handler. formatHeader_
            // enables and disables the pairs together.
            this.MenuItemNewPortfolio.Click += new EventHandler(NewPortfolio_Click);
            this.ButtonNewPortfolio.Click += new EventHandler(NewPortfolio_Click);
            
            this.MenuItemEditPortfolio.Click += new EventHandler(RenamePortfolio_Click);
            this.ButtonEditPortfolio.Click += new EventHandler(RenamePortfolio_Click);
            
            this.MenuItemDelPortfolio.Click += new EventHandler(DeletePortfolio_Click);
            this.ButtonDelPortfolio.Click += new EventHandler(DeletePortfolio_Click);
            
            this.MenuItemSavePortfolio.Click += new EventHandler(SavePortfolio_Click);
            this.ButtonSavePortfolio.Click += new EventHandler(SavePortfolio_Click);
            
            this.MenuItemNewTrade.Click += new EventHandler(NewTrade_Click);
            this.ButtonNewTrade.Click += new EventHandler(NewTrade_Click);

            this.MenuItemEditView.Click += new EventHandler(EditView_Click);
            this.ButtonEditView.Click += new EventHandler(EditView_Click);
            this.MenuItemSaveView.Click += new EventHandler(SaveView_Click);
            this.ButtonSaveView.Click += new EventHandler(SaveView_Click);
            this.MenuItemExpandAll.Click += new EventHandler(MenuItemExpandAll_Click);
            
            // The menu check and the bottom panel start from the saved ShowTradeEntry flag.
            this.MenuItemShowTradeView.Checked = this.config_.portfolio.ShowTradeEntry;
            this.MenuItemShowTradeView.Click += new EventHandler(MenuItemShowTradeView_Click);
            this.PanelMainBottom.Visible = this.config_.portfolio.ShowTradeEntry;

            // The thin strips beside the list and above the trade panel act as show/hide toggles
            // when clicked.
            this.PanelLeftHideMain.Click += new EventHandler(PanelLeftHideMain_Click);
            this.PanelHideMainBottom.Click += new EventHandler(PanelHideMainBottom_Click);

            // The embedded control reports Add and Edit through this event, and the row is passed
            // along with Edit.
            this.portfolioItemControl1.ItemControlActionClick += new PortfolioItemControl.ItemControlActionHandler(portfolioItemControl1_ItemControlActionClick);
            // Grid events keep the modified flag, the delete prompt, error messages and the
            // trade-entry control in step with the rows.
            this.dgItems.UserAddedRow += new DataGridViewRowEventHandler(DataGridItems_UserAddedRow);
            this.dgItems.UserDeletingRow += new DataGridViewRowCancelEventHandler(DataGridItems_UserDeletingRow);
            this.dgItems.UserDeletedRow += new DataGridViewRowEventHandler(DataGridItems_UserDeletedRow);
            this.dgItems.DataError += new DataGridViewDataErrorEventHandler(DataGridItems_DataError);
            this.dgItems.CellEnter += new DataGridViewCellEventHandler(DataGridItems_CellEnter);
            this.dgItems.CellEndEdit += new DataGridViewCellEventHandler(DataGridItems_CellEndEdit);

            // The three links switch between preset column visibility sets.
            this.LinkDefault.Click += new EventHandler(LinkDefault_Click);
            this.LinkSummary.Click += new EventHandler(LinkSummary_Click);
            this.LinkGainLoss.Click += new EventHandler(LinkGainLoss_Click);
        }

        /// <summary>
        /// With no current master the form closes without a prompt. Otherwise either the handler's
        /// flag (comment text, added or deleted rows) or the grid's own flag triggers the prompt.
        /// </summary>
        void PortfolioCentral_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ignore all changes close
            if (this.handler_.CurrentPortMaster != null)
            {
                if (this.handler_.isModified || this.dgItems.isModified)
                {
                    // Button2 (Cancel) is the default, so pressing Enter keeps the form open.
                    // Choosing OK closes the form without saving.
                    if (MessageBox.Show("Ignore portfolio changes and close anyway ?", GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                        e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Close raises FormClosing, so the menu item gets the same unsaved-changes prompt as the
        /// window's close box.
        /// </summary>
        void MenuItemClose_Click(object sender, EventArgs e) { this.Close(); }

        void tabControl1_SelectedIndexChanged(object sender, EventArgs e) 
        { 
            // Only tabControl1 is wired to this handler, so the cast has a control to work on.
            TabControl control = sender as TabControl;
            // Index 1 is the Trades tab. Replaying the list click reloads the grid for the
            // selected portfolio. The click handler ignores its EventArgs, so passing null is
            // acceptable.
            if (control.SelectedIndex == 1)
                this.ListViewMaster_Click(this.ListViewMaster, null);
        }

        /// <summary>
        /// Lets the user choose and order the grid columns. The result is stored in config and then
        /// applied either through CustomColList or by rebuilding the columns and reloading the
        /// current portfolio.
        /// </summary>
        void EditView_Click(object sender, EventArgs e)
        {
            if (this.handler_.CurrentPortMaster == null) return;

            // Disposed in finally whether the dialog is confirmed or not.
            FilterProperty filterform = new FilterProperty();
            try
            {
                string email = this.config_.general.UserEmail;
                // Mandatory and Exclude take semicolon-separated names. The excluded set keeps the
                // edit button and the id columns out of the chooser.
                filterform.Mandatory = "id;ticker";
                filterform.Exclude = "edit;masterid;itemid;key";

                // A helper that reads the view's column properties from the grid.
                QuotesEx viewprop = new QuotesEx();
                // Starts from the columns now shown, minus the excluded names, and the dialog may
                // change the list through ref.
                UserGridColumnList userlist = viewprop.GetActiveViewProps(this.dgItems, email, filterform.Exclude);
                // Returns true when the user confirms. Cancelling leaves config and grid
                // unchanged.
                if (filterform.Execute(email, typeof(PortItem), viewprop.GetViewProps(this.dgItems, "edit"), true, ref userlist))
                {
                    // The chosen view is stored in config before the grid is changed.
                    this.config_.portfolio.SelectedView = userlist.ToArray();
                    // When FoundAllCol returns false, the list is applied to the existing columns.
                    // When it returns true, the columns are rebuilt and the current list item is
                    // loaded again.
                    if (!this.dgItems.FoundAllCol(userlist, "edit")) // do the visual item exist at this time ?
                        this.dgItems.CustomColList = userlist;
                    else // do re-instantiate the grid again
                    {
                        this.InitView_(userlist);
                        // Reloading is needed because InitView_ discards the rows together with
                        // the columns.
                        this.formatItemView_(this.masteritemview_);
                    }
                }
            }
            finally { filterform.Dispose(); }
        }

        /// <summary>
        /// Saves the column order and visibility now on screen, including columns the user has
        /// dragged, as the default view.
        /// </summary>
        void SaveView_Click(object sender, EventArgs e)
        {
            if (this.handler_.CurrentPortMaster == null) return;

            try
            {
                QuotesEx viewprop = new QuotesEx();
                // This exclude list repeats the one in EditView_Click, and the two must stay the
                // same so saved views agree.
                UserGridColumnList userlist = viewprop.GetActiveViewProps(this.dgItems, this.config_.general.UserEmail, "edit;masterid;itemid;key");
                // Written straight to config with no change to the grid.
                this.config_.portfolio.SelectedView = userlist.ToArray();
            }
            finally { MessageBox.Show("Column view position saved.", GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information); }
        }

        /// <summary>
        /// False is the normal layout. Each F11 or menu click flips it.
        /// </summary>
        bool isexpandall_ = false;
        /// <summary>
        /// Worked case: trade entry enabled and expand turned on, so the left and bottom panels are
        /// set visible and then both toggled hidden. With trade entry disabled, only the left panel
        /// changes.
        /// </summary>
        void MenuItemExpandAll_Click(object sender, EventArgs e)
        {
            this.isexpandall_ = !this.isexpandall_;
            if (this.isexpandall_)
            {
                 this.PanelLeft.Visible = true;
                 if (this.config_.portfolio.ShowTradeEntry)
                    this.PanelMainBottom.Visible = true;
            }
            else
            {
                this.PanelLeft.Visible = false;
                if (this.config_.portfolio.ShowTradeEntry)
                    this.PanelMainBottom.Visible = false;
            }
            // Each branch sets the panels and then toggles them, so the net result is the
            // opposite. With expand on, PanelLeft is set visible and then toggled hidden, giving
            // the grid the full width. With expand off, it is set hidden and then toggled visible
            // again.
            PanelLeftHideMain_Click(sender, e);
            // The bottom panel is only touched when trade entry is enabled in the config, so
            // expand never reveals a trade panel the user has turned off.
            if (this.config_.portfolio.ShowTradeEntry)
                PanelHideMainBottom_Click(sender, e);
        }

        void MenuItemShowTradeView_Click(object sender, EventArgs e)
        {
            // The check state is flipped here by code, because the menu item does not toggle
            // itself on click.
            this.MenuItemShowTradeView.Checked = !this.MenuItemShowTradeView.Checked;
            // The toggle is saved to config, so the next session opens with the same panel state.
            this.config_.portfolio.ShowTradeEntry = this.MenuItemShowTradeView.Checked;
            this.PanelMainBottom.Visible = this.config_.portfolio.ShowTradeEntry;
        }

        /// <summary>
        /// Any row the user adds marks the portfolio modified.
        /// </summary>
        void DataGridItems_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (this.handler_ == null) return;
            this.handler_.isModified = true;
        }

        /// <summary>
        /// OK is the default button here, unlike the close prompt, so Enter confirms the delete.
        /// </summary>
        void DataGridItems_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {            
            // Reads the "autoid" and ticker cells of the row, so both columns must exist in the
            // grid.
            string message = string.Format("Delete item ({0}) ticker [{1}] ?", e.Row.Cells["autoid"].Value, e.Row.Cells[TickerDropDownValue].Value);
            // Cancel keeps the row, and nothing is marked modified.
            if (MessageBox.Show(message, GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                e.Cancel = true;
        }

        /// <summary>
        /// The row is already gone from the grid. The modified flag is set and, with a list entry
        /// selected, the totals and that entry are refreshed.
        /// </summary>
        void DataGridItems_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (this.handler_ == null) return;

            this.handler_.isModified = true;
            // With no list entry selected yet, only the modified flag changes.
            if (this.selectedmasterlv_ != -1)
            {
                ListViewItem item = this.ListViewMaster.Items[this.selectedmasterlv_];
                // The Tag must be non-null here, because ToString is called on it.
                if (!StringEx.IsNumber(item.Tag.ToString()))
                    return;

                // Totals are recomputed from the remaining rows, and then the selected list entry
                // is refreshed. A non-numeric Tag skips both.
                this.handler_.Calculate(this.dgItems.DataSource as DataTable);
                // The master is fetched again after Calculate, so its new totals go into the list
                // entry.
                PortMaster pm = this.handler_[Convert.ToInt32(item.Tag)];
                this.updateMasterPortView_(this.selectedmasterlv_, pm);
            }
        }

        /// <summary>
        /// Raised when a cell value cannot be converted to the column type, such as text typed into
        /// a date column.
        /// </summary>
        void DataGridItems_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(string.Format("Invalid data format. Press Escape to cancel edit.\nState: {0}", e.Exception.Message), GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            // Cancelling keeps the cell in edit mode with the rejected text, which is why the
            // message tells the user to press Escape to discard it.
            e.Cancel = true;
        }
        /// <summary>
        /// Runs on every cell entry, including entries made by code, so the control tracks
        /// whichever row is current.
        /// </summary>
        void DataGridItems_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Called on every cell entry to keep the trade-entry control on the current row in
            // Edit mode. It expects a current portfolio whenever a data row exists.
            DataRow targetrow = this.dgItems.CurrentDataRow;
            // The control receives the master id, Edit mode, DaysInMonth, a PortItem built from
            // the row and the row itself.
            if (targetrow!=null)
                this.portfolioItemControl1.AssignCurrent(this.handler_.CurrentPortMaster.MasterId, PortfolioItemControl.PortItemUIAction.Edit, 
                    this.config_.general.DaysInMonth, (PortItem)this.dgItems.CurrentTypedInstance(typeof(PortItem), new PortItem()), targetrow);
        }

        /// <summary>
        /// Follows the same steps as the dialog edit path, using the row as it stands after the
        /// inline edit.
        /// </summary>
        void DataGridItems_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Runs after each inline edit, so derived columns and the header totals follow the
            // edited values.
            DataRow targetrow = this.dgItems.CurrentDataRow;
            if (targetrow != null)
            {
                // The item is rebuilt from the edited row values.
                PortItem item = (PortItem)this.dgItems.CurrentTypedInstance(typeof(PortItem), new PortItem());
                item = this.GetReferenceItem_(item);
                this.dgItems.Update(typeof(PortItem), item, targetrow);
                this.updateHeaderView_(this.handler_.CurrentPortMaster, item);
            }
        }

        /// <summary>
        /// Fills in reference data for the trade and recalculates it with the configured
        /// DaysInMonth. Every add and edit path runs through here before the grid row is written.
        /// </summary>
        PortItem GetReferenceItem_(PortItem p)
        {
            // Starting from p gives the finally block an item even when GetReference throws.
            PortItem item = p;
            try
            {
                CounterInfo ci;
                CounterFundInfo cif;
                // If GetReference throws, the finally below still calls Calculate on the item that
                // was passed in, and the exception then propagates. On success the item it returns
                // is the one calculated and returned.
                item = this.handler_.GetReference(p, out ci, out cif);
            }
            finally { item.Calculate(this.config_.general.DaysInMonth); }
            return item;
        }

        /// <summary>
        /// Shows every optional column first, then restores the handler's column list and the
        /// default sort.
        /// </summary>
        void LinkDefault_Click(object sender, EventArgs e)
        {
            // All first shows the thirteen optional columns, so columns hidden by an earlier link
            // come back before the handler's list is applied.
            this.hideColumns_(LinkType.All);
            // The handler's column list then decides which columns show.
            this.dgItems.CustomColList = this.handler_.GridColumnList;
            this.ItemDefaultSort_();
        }
        /// <summary>
        /// Summary keeps last, edate, xdate, xprice, xunit and leadtime visible and hides the other
        /// seven optional columns.
        /// </summary>
        void LinkSummary_Click(object sender, EventArgs e)
        {
            this.hideColumns_(LinkType.Summary);
        }
        /// <summary>
        /// Gain/loss keeps only last and leadtime of the optional columns, so columns outside the
        /// set, such as ticker and gainlossperc, stay as they are.
        /// </summary>
        void LinkGainLoss_Click(object sender, EventArgs e)
        {
            this.hideColumns_(LinkType.GainLoss);
        }

        /// <summary>
        /// Picks which column visibility preset hideColumns_ applies.
        /// </summary>
        enum LinkType : byte { All, Summary, GainLoss }
        /// <summary>
        /// Each branch sets the same thirteen columns and returns. For example, after Summary and
        /// then GainLoss, edate ends up hidden, because GainLoss sets it to false.
        /// </summary>
        void hideColumns_(LinkType link)
        {
            // Columns not named in a branch keep their current visibility. Leadtime and last are
            // visible in all three views.
            DataGridViewColumnCollection g = this.dgItems.Columns;
            if (link == LinkType.All)
            {
                this.setCol_(g, "last", true);
                this.setCol_(g, "volume", true);
                this.setCol_(g, "change", true);
                this.setCol_(g, "edate", true);
                this.setCol_(g, "ecommission", true);
                this.setCol_(g, "xdate", true);
                this.setCol_(g, "xcommission", true);
                this.setCol_(g, "xprice", true);
                this.setCol_(g, "xunit", true);
                this.setCol_(g, "stopgainperc", true);
                this.setCol_(g, "stoplossperc", true);
                this.setCol_(g, "comment", true);
                this.setCol_(g, "leadtime", true);
                return;
            }

            if (link == LinkType.Summary)
            {
                this.setCol_(g, "last", true);
                this.setCol_(g, "volume", false);
                this.setCol_(g, "change", false);
                this.setCol_(g, "edate", true);
                this.setCol_(g, "ecommission", false);
                this.setCol_(g, "xdate", true);
                this.setCol_(g, "xcommission", false);
                this.setCol_(g, "xprice", true);
                this.setCol_(g, "xunit", true);
                this.setCol_(g, "stopgainperc", false);
                this.setCol_(g, "stoplossperc", false);
                this.setCol_(g, "comment", false);
                this.setCol_(g, "leadtime", true);
                return;
            }


            if (link == LinkType.GainLoss)
            {
                this.setCol_(g, "last", true);
                this.setCol_(g, "volume", false);
                this.setCol_(g, "change", false);
                this.setCol_(g, "edate", false);
                this.setCol_(g, "ecommission", false);
                this.setCol_(g, "xdate", false);
                this.setCol_(g, "xcommission", false);
                this.setCol_(g, "xprice", false);
                this.setCol_(g, "xunit", false);
                this.setCol_(g, "stopgainperc", false);
                this.setCol_(g, "stoplossperc", false);
                this.setCol_(g, "comment", false);
                this.setCol_(g, "leadtime", true);
            }
        }

        /// <summary>
        /// Looks the column up by name in the given collection and sets its visibility.
        /// </summary>
        void setCol_(DataGridViewColumnCollection g, string col, bool isVisible)
        {
            // Missing columns are skipped, so a view without one of these names does not throw.
            DataGridViewColumn c = DataGridViewEx.FindColumn(g, col);
            if (c != null) c.Visible = isVisible;
        }

        /// <summary>
        /// Ignored when no portfolio is current. Add gives the trade the current master id and
        /// appends a row, Edit rewrites the given row, and both then refresh the totals.
        /// </summary>
        void portfolioItemControl1_ItemControlActionClick(PortfolioItemControl.PortItemUIAction action, PortItem p, DataRow row)
        {
            if (this.handler_.CurrentPortMaster == null) return;
            PortMaster master = this.handler_.CurrentPortMaster;

            if (action == PortfolioItemControl.PortItemUIAction.Add)
            {
                // The owning master id is set before the reference lookup and calculation.
                p.MasterId = master.MasterId;
                p = this.GetReferenceItem_(p);
                // The row is appended to the grid's table. It is not saved until
                // SavePortfolio_Click.
                this.dgItems.Add(typeof(PortItem), p);
                this.updateHeaderView_(master, p);
                return;
            }

            // An edit needs both an item and its grid row. Otherwise nothing happens.
            if (action == PortfolioItemControl.PortItemUIAction.Edit && p != null)
            {
                // An edit without a row has nowhere to write and is dropped.
                if (row == null) return;
                p = this.GetReferenceItem_(p);
                this.dgItems.Update(typeof(PortItem), p, row); 
                this.updateHeaderView_(master, p);
            }
        }

        /// <summary>
        /// Calculate runs over the whole bound table, so the totals include every row, not only p2.
        /// </summary>
        void updateHeaderView_(PortMaster p, PortItem p2)
        {
            CounterInfo ci;
            CounterFundInfo cif;
            // Called only for the ci and cif outputs used by the tooltip below. The tooltip goes
            // on whichever row is current, so a current row is required.
            p2 = this.handler_.GetReference(p2, out ci, out cif);
            // The header and the list entry are only refreshed when Calculate reports success. The
            // master is then fetched again by id so the new totals are shown.
            if (this.handler_.Calculate(this.dgItems.DataSource as DataTable))
            {
                p = this.handler_[p.MasterId]; // update header to display gain/loss
                this.formatHeader_(p);
                // If no list entry has been selected yet, the index is -1, so a new entry is
                // appended for this master and becomes the selection.
                this.updateMasterPortView_(this.selectedmasterlv_, p);
            }
            // Mono's grid has no current row yet after the first trade is added to its table.
            if (this.dgItems.CurrentRow != null && this.dgItems.CurrentRow.Cells[TickerDropDownValue] is DataGridViewTextBoxCell)
            {
                string toolTip = string.Format("Name: {0}\nSector: {1}\nLast: {2} Vol.: {3}",
                            cif.Cntr_desc, cif.Market_cat, ci.Last_val.ToString(GARDETOR.Data.Financial.AppInfo.PriceFormat),
                            ci.Volume_val.ToString(GARDETOR.Data.Financial.AppInfo.VolFormat));
                (this.dgItems.CurrentRow.Cells[TickerDropDownValue] as DataGridViewTextBoxCell).ToolTipText = toolTip;
            }
            // Mono's grid does not size its columns to an added or edited row by itself.
            this.dgItems.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
        }

        /// <summary>
        /// An index of -1 appends a new list entry and remembers its position as the selection. Any
        /// other index updates that entry in place.
        /// </summary>
        void updateMasterPortView_(int index, PortMaster p)
        {
            // The helper is created empty and then pointed at ListViewMaster.
            PortfolioListView pfview = new PortfolioListView();
            pfview.ListView = this.ListViewMaster;
            if (index == -1)
            {
                // The new entry is built from the master's id, name, gain/loss figures, lead time,
                // trade count and comment.
                ListViewItem item = pfview.Create(p.MasterId, p.Name, p.LowestGainLossPerc, p.TotalGainLossPerc, p.LongestLeadTime, p.TradeCount, p.Comment);
                this.ListViewMaster.Items.Add(item);
                this.selectedmasterlv_ = item.Index;
                this.masteritemview_ = item;
            }
            else
                pfview.Update(index, p.MasterId, p.Name, p.LowestGainLossPerc, p.TotalGainLossPerc, p.LongestLeadTime, p.TradeCount, p.Comment);
        }

        /// <summary>
        /// Deletes the current master through the handler after a confirmation. On success the
        /// layout returns to the empty state and the list is reloaded.
        /// </summary>
        void DeletePortfolio_Click(object sender, EventArgs e)
        {
            if (this.handler_.CurrentPortMaster != null)
            {
                // Because of the && short-circuit, Delete runs only after the user picks OK.
                if (MessageBox.Show(string.Format("Delete portfolio [{0}] ?", this.handler_.CurrentPortMaster.Name), 
                    GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OKCancel, 
                    MessageBoxIcon.Question) == DialogResult.OK && this.handler_.Delete())
                {
                    // A reset with no master clears the header, reloads the list and applies the
                    // default sort.
                    this.InitLayout_(null, true);
                    // These two are set after InitLayout_, which disables them through
                    // formatHeader_(null), so they end up enabled.
                    this.MenuItemSavePortfolio.Enabled = true;
                    this.ButtonSavePortfolio.Enabled = true;
                }
            }
            else
                MessageBox.Show("Currently no active portfolio to delete.", GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Saves the trades in the bound table and the comment through the handler, then clears the
        /// change flags and reloads the list. Without a master or a bound DataTable, it only shows
        /// a message.
        /// </summary>
        void SavePortfolio_Click(object sender, EventArgs e)
        {
            // A grid not bound to a DataTable has nothing the handler can save.
            if (this.handler_.CurrentPortMaster != null && this.dgItems.DataSource!=null && (this.dgItems.DataSource is DataTable))
            {
                // The comment is trimmed and stored on the master before Save, so it is saved
                // together with the trades.
                this.handler_.CurrentPortMaster.Comment = this.TextBoxComment.Text.Trim();
                // A false result leaves the form as it was, with no message.
                if (this.handler_.Save(this.dgItems.DataSource as DataTable))
                {
                    // The modified flag and the grid changes are cleared only after a successful
                    // Save. A failed save leaves both set.
                    this.handler_.isModified = false;
                    this.dgItems.AcceptChanges();

                    PortMaster p2 = this.handler_[this.handler_.CurrentPortMaster.MasterId]; // get totalgain/loss values
                    // The list is reloaded so the saved totals show in the left pane.
                    this.MasterViewLoad_(); // update left top view
                    MessageBox.Show(string.Format("Portfolio changes saved.", this.handler_.CurrentPortMaster.Name), GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
                MessageBox.Show("No trade record(s) available for saving.", GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Needs a current portfolio. It then loads the tickers and either shows the embedded entry
        /// panel or runs the Add dialog.
        /// </summary>
        void NewTrade_Click(object sender, EventArgs e)
        {
            if (this.handler_.CurrentPortMaster == null)
            {
                MessageBox.Show("No portfolio selected or available.\nPlease create new portfolio before add new trade.", GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Switches to the Trades tab before loading tickers. The embedded panel is used when
            // trade entry is shown; otherwise the trade opens in a modal dialog.
            this.tabControl1.SelectedIndex = 1;
            int count = this.setTickerDropDownList_();
            // The embedded panel handles the add through the control's action event, so nothing
            // more is done here.
            if (this.config_.portfolio.ShowTradeEntry)
                this.PanelMainBottom.Visible = true;
            else
            {
                // The dialog gets the ticker table just loaded by setTickerDropDownList_.
                PortfolioItemAdd pfitemadd = new PortfolioItemAdd(this.tickertable_, TickerDropDownColumns, TickerDropDownValue);
                try
                {
                    // The new trade starts from the values of the current row, if there is one.
                    PortItem item = (PortItem)this.dgItems.CurrentTypedInstance(typeof(PortItem), new PortItem());
                    if (pfitemadd.Execute(this.handler_.CurrentPortMaster.MasterId, PortfolioItemControl.PortItemUIAction.Add, ref item))
                    {
                        // After a confirmed add, the steps match the embedded Add path: reference
                        // data, new row, totals.
                        item = this.GetReferenceItem_(item);
                        this.dgItems.Add(typeof(PortItem), item);
                        this.updateHeaderView_(this.handler_.CurrentPortMaster, item);
                    }
                }
                finally { pfitemadd.Dispose(); }
            }
        }

        /// <summary>
        /// Creates a portfolio through PortfolioAdd and the handler, appends it to the list,
        /// empties the trade grid and goes straight to adding its first trade.
        /// </summary>
        void NewPortfolio_Click(object sender, EventArgs e)
        {
            // Only the grid's flag is checked here, so an unsaved comment edit alone gives no
            // prompt.
            if (this.handler_.CurrentPortMaster != null && this.dgItems.isModified)
            {
                // Button2 (Cancel) is the default. OK throws away the grid edits. Cancel returns
                // so the user can save first.
                if (MessageBox.Show(string.Format("Portfolio [{0}] details edited, click OK to continue.\nOr click Cancel and save portfolio now.", this.handler_.CurrentPortMaster.Name), GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                    this.dgItems.RejectChanges();
                else
                    return;
            }
            // Disposed in finally on every path.
            PortfolioAdd pfadd = new PortfolioAdd();
            try
            {
                // Filled in by the dialog through ref. The id is assigned only after the handler
                // adds the master.
                PortMaster master = new PortMaster();
                int newMasterId;
                if (pfadd.Execute(ref master))
                {
                    // newMasterId is read only when Add returns true.
                    if (this.handler_.Add(master.Name, master.Egalmeza, master.ForexCode, master.Comment, out newMasterId))
                    {
                        master.MasterId = newMasterId;
                        // Appends a new list entry for the new master. The header then shows
                        // handler_.CurrentPortMaster, not the local master.
                        this.updateMasterPortView_(-1, master);
                        this.formatHeader_(this.handler_.CurrentPortMaster);
                        
                        // The grid must already be bound to a DataTable, as it is after a
                        // portfolio has been loaded.
                        DataTable t = (DataTable)this.dgItems.DataSource;
                        // The trades table is emptied and kept bound, so the grid keeps its
                        // columns, and the chained NewTrade_Click starts from an empty grid.
                        t.Clear();
                        // Committing on the table and the grid makes the empty grid the new
                        // baseline for change tracking.
                        t.AcceptChanges();
                        // Binding the same table again keeps the existing columns.
                        this.dgItems.DataSource = t;
                        this.dgItems.AcceptChanges();
                        this.tabControl1.SelectedIndex = 1;
                        // Chains into the add-trade flow for the new portfolio.
                        this.NewTrade_Click(sender, e);
                    }
                }
            }
            finally { pfadd.Dispose(); }
        }

        /// <summary>
        /// Edits the current master in the PortfolioAdd dialog and, if confirmed, shows the updated
        /// header.
        /// </summary>
        void RenamePortfolio_Click(object sender, EventArgs e)
        {
            if (this.handler_.CurrentPortMaster == null)
            {
                MessageBox.Show("No existing portfolio for rename.", GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            PortfolioAdd pfadd = new PortfolioAdd();
            try
            {
                // Passed by ref, so the dialog may hand back a different instance, which then
                // becomes current.
                PortMaster master = this.handler_.CurrentPortMaster;
                if (pfadd.Execute(this.handler_, ref master))
                {
                    this.handler_.CurrentPortMaster = master;
                    this.formatHeader_(this.handler_.CurrentPortMaster);
                }
            }
            finally 
            { 
                // The dialog is disposed before the ticker list is rebuilt.
                pfadd.Dispose();
                // The ticker list depends on the master's Egalmeza, so it is rebuilt after the
                // dialog whether or not the dialog was confirmed.
                int i = this.setTickerDropDownList_();
            }
        }

        /// <summary>
        /// Flips the list panel. MenuItemExpandAll_Click uses it as well.
        /// </summary>
        void PanelLeftHideMain_Click(object sender, EventArgs e)
        {
            this.PanelLeft.Visible = !this.PanelLeft.Visible;
        }

        /// <summary>
        /// Flips the trade-entry panel. MenuItemExpandAll_Click also calls it.
        /// </summary>
        void PanelHideMainBottom_Click(object sender, EventArgs e)
        {
            this.PanelMainBottom.Visible = !this.PanelMainBottom.Visible;
        }
        #endregion

        #region Formatting
        /// <summary>
        /// Fills the summary grid from the handler for p and switches the header labels, title and
        /// per-portfolio commands between the no-portfolio state and the state for p.
        /// </summary>
        void formatHeader_(PortMaster p)
        {
            // Six summary fields are requested: four text fields and the two gain/loss percentages
            // with display captions.
            List<DataTableExCol> list = new List<DataTableExCol>();
            list.Add(new DataTableExCol("name", typeof(string), false, false));
            list.Add(new DataTableExCol("comment", typeof(string), false, false));
            list.Add(new DataTableExCol("egalmeza", typeof(string), false, false));
            list.Add(new DataTableExCol("forexcode", typeof(string), false, false));
            list.Add(new DataTableExCol("totalgainlossperc", "Total Gain/Loss%", typeof(double)));
            list.Add(new DataTableExCol("lowestgainlossperc", "Lowest Gain/Loss%", typeof(double)));
            // A new source is bound on every call, so the column settings below are applied again
            // each time.
            this.DataGridSummary.DataSource = this.handler_.GetPortMasterSummary(list, p);
            // These widths assume the summary source has at least three columns. Column 2 also
            // gets a right-aligned price format.
            this.DataGridSummary.Columns[0].Width = 30;
            this.DataGridSummary.Columns[1].Width = 150;
            // A new template is made on each call and given to summary column 2.
            DataGridViewTextBoxCell verticalpricecell = new DataGridViewTextBoxCell();
            verticalpricecell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            verticalpricecell.Style.Format = GARDETOR.Data.Financial.AppInfo.PriceFormat;
            this.DataGridSummary.Columns[2].CellTemplate = verticalpricecell;
            // With no portfolio, every per-portfolio command is disabled. The two branches must
            // switch the same set of controls.
            if (p == null)
            {
                this.Text = string.Format(title, "(none)", string.Empty);
                this.LabelName.Text = "(No portfolio available.)";
                this.LabelEgalmeza.Text = "(none)";
                this.LabelForexCode.Text = "(none)";
                this.LabelCreated.Text = "(none)";
                this.TextBoxComment.Text = "(none)";
                this.TextBoxComment.Enabled = false;
                this.MenuItemEditPortfolio.Enabled = false;
                this.MenuItemDelPortfolio.Enabled = false;
                this.MenuItemSavePortfolio.Enabled = false;
                this.MenuItemEditView.Enabled = false;
                this.MenuItemSaveView.Enabled = false;

                this.ButtonEditPortfolio.Enabled = false;
                this.ButtonDelPortfolio.Enabled = false;
                this.ButtonSavePortfolio.Enabled = false;
                this.ButtonEditView.Enabled = false;
                this.ButtonSaveView.Enabled = false;
            }
            else
            {
                // Title example: name "Growth" with forex code "USD" gives "[Growth.usd] -
                // Portfolio". With no portfolio the title is "[(none).] - Portfolio". ForexCode
                // must not be null here, because ToLower is called on it.
                this.Text = string.Format(title, p.Name, p.ForexCode.ToLower());
                this.LabelName.Text = p.Name;
                this.LabelEgalmeza.Text = p.Egalmeza;
                this.LabelForexCode.Text = p.ForexCode;
                // Shows the creation time as the culture's short date followed by its short time.
                this.LabelCreated.Text = p.Created.ToShortDateString() + " " + p.Created.ToShortTimeString();
                this.TextBoxComment.Text = p.Comment;
                this.TextBoxComment.Enabled = true;
                this.MenuItemEditPortfolio.Enabled = true;
                this.MenuItemDelPortfolio.Enabled = true;
                this.MenuItemSavePortfolio.Enabled = true;
                this.MenuItemEditView.Enabled = true;
                this.MenuItemSaveView.Enabled = true;

                this.ButtonEditPortfolio.Enabled = true;
                this.ButtonDelPortfolio.Enabled = true;
                this.ButtonSavePortfolio.Enabled = true;
                this.ButtonEditView.Enabled = true;
                this.ButtonSaveView.Enabled = true;
            }
        }

        /// <summary>
        /// Maps the user's column list to column specs in the same order. For example, "CNTR_CODE",
        /// "gainlossperc" and "foo" give a Ticker column and a GainLoss% column, and "foo" is
        /// dropped.
        /// </summary>
        List<DataTableExCol> formatItems_(UserGridColumnList list)
        {
            // These template cells are shared by every column that uses them, so a style change
            // here affects all of those columns.
            DataGridViewTextBoxCell verticalcell = new DataGridViewTextBoxCell();
            verticalcell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            verticalcell.Style.WrapMode = DataGridViewTriState.True;
            verticalcell.Style.Format = GARDETOR.Data.Financial.AppInfo.PriceFormat;

            // Same as verticalcell but with the read-only background. The computed price columns
            // use it.
            DataGridViewTextBoxCell verticalpricecell = new DataGridViewTextBoxCell();
            verticalpricecell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            verticalpricecell.Style.WrapMode = DataGridViewTriState.True;
            verticalpricecell.Style.Format = GARDETOR.Data.Financial.AppInfo.PriceFormat;
            verticalpricecell.Style.BackColor = GARDETOR.Data.Financial.AppInfo.AppReadOnlyCell;

            // Dates are left-aligned in the environment's short date format.
            DataGridViewTextBoxCell verticaldatecell = new DataGridViewTextBoxCell();
            verticaldatecell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            verticaldatecell.Style.Format =  GARDETOR.Systems.Common.EnvironInfo.ShortDateFormat;

            // Unit columns use the volume number format without the read-only background. The
            // volume template adds that background.
            DataGridViewTextBoxCell verticalunitcell = new DataGridViewTextBoxCell();
            verticalunitcell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            verticalunitcell.Style.WrapMode = DataGridViewTriState.True;
            verticalunitcell.Style.Format = GARDETOR.Data.Financial.AppInfo.VolFormat;

            DataGridViewTextBoxCell verticalvolumecell = new DataGridViewTextBoxCell();
            verticalvolumecell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            verticalvolumecell.Style.Format = GARDETOR.Data.Financial.AppInfo.VolFormat;
            verticalvolumecell.Style.WrapMode = DataGridViewTriState.True;
            verticalvolumecell.Style.BackColor = GARDETOR.Data.Financial.AppInfo.AppReadOnlyCell;

            DataGridViewTextBoxCell verticalpercell = new DataGridViewTextBoxCell();
            verticalpercell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Example: 1234.5 shows as "1,234.5", 2 shows as "2.0", and 3.456 shows as "3.46".
            verticalpercell.Style.Format = "#,0.0#";
            verticalpercell.Style.WrapMode = DataGridViewTriState.True;
            verticalpercell.Style.BackColor = GARDETOR.Data.Financial.AppInfo.AppReadOnlyCell;

            // Right-aligned text with the read-only background, used for the lead-time column.
            DataGridViewTextBoxCell verticaltextcell = new DataGridViewTextBoxCell();
            verticaltextcell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            verticaltextcell.Style.BackColor = GARDETOR.Data.Financial.AppInfo.AppReadOnlyCell;

            // A custom cell type, used only by the entry type column.
            DataGridViewItemTypeCell verticalbombtypecell = new DataGridViewItemTypeCell();
            verticalbombtypecell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            verticalbombtypecell.Style.BackColor = GARDETOR.Data.Financial.AppInfo.AppReadOnlyCell;

            // Specs are added in the user's order, so the saved view also fixes the column order.
            List<DataTableExCol> verticalcolumns = new List<DataTableExCol>();
            string col;
            foreach (UserGridColumn ugc in list.List)
            {
                // Names are matched in lower case, so saved views in any casing still map. Unknown
                // names are dropped without notice. Columns are added in the order of the user
                // list.
                col = ugc.ColumnName.ToLower();
                // Market and balance columns (last, volume, change, gainloss, gainlossperc,
                // balunit, baltotal, leadtime, etype) use templates with the read-only background.
                // Entry and exit fields use templates without it.
                switch (col)
                {
                    case "cntr_code":
                        verticalcolumns.Add(new DataTableExCol("cntr_code", "Ticker", typeof(string), true));
                        break;
                    case "comment":
                        verticalcolumns.Add(new DataTableExCol("comment", "Comment", typeof(string), true));
                        break;
                    case "etype":
                        verticalcolumns.Add(new DataTableExCol("etype", "Entry type", typeof(byte), verticalbombtypecell, true));
                        break;
                    case "last":
                        verticalcolumns.Add(new DataTableExCol("last", "Last", typeof(double), verticalpricecell, true));
                        break;
                    case "volume":
                        verticalcolumns.Add(new DataTableExCol("volume", "Volume", typeof(double), verticalvolumecell, true));
                        break;
                    case "change":
                        verticalcolumns.Add(new DataTableExCol("change", "Change", typeof(double), verticalpricecell, true));
                        break;
                    case "stopgainperc":
                        // The stop percentages get no template and so use the grid's default cell
                        // style.
                        verticalcolumns.Add(new DataTableExCol("stopgainperc", "StopGain%", typeof(double)));
                        break;
                    case "stoplossperc":
                        verticalcolumns.Add(new DataTableExCol("stoplossperc", "StopLoss%", typeof(double)));
                        break;
                    case "gainloss":
                        verticalcolumns.Add(new DataTableExCol("gainloss", "GainLoss", typeof(double), verticalpricecell, true));
                        break;
                    case "gainlossperc":
                        verticalcolumns.Add(new DataTableExCol("gainlossperc", "GainLoss%", typeof(double), verticalpercell, true));
                        break;
                    case "eprice":
                        verticalcolumns.Add(new DataTableExCol("eprice", "Entry price", typeof(double), verticalcell));
                        break;
                    case "edate":
                        verticalcolumns.Add(new DataTableExCol("edate", "Entry date", typeof(DateTime), verticaldatecell));
                        break;
                    case "eunit":
                        // Entry units are int values shown in the volume format.
                        verticalcolumns.Add(new DataTableExCol("eunit", "Entry unit", typeof(int), verticalunitcell));
                        break;
                    case "ecommission":
                        // Commissions are float values shown in the price format.
                        verticalcolumns.Add(new DataTableExCol("ecommission", "Entry comm.", typeof(float), verticalcell));
                        break;
                    case "xprice":
                        verticalcolumns.Add(new DataTableExCol("xprice", "Exit price", typeof(double), verticalcell));
                        break;
                    case "xdate":
                        verticalcolumns.Add(new DataTableExCol("xdate", "Exit date", typeof(DateTime), verticaldatecell));
                        break;
                    case "xunit":
                        verticalcolumns.Add(new DataTableExCol("xunit", "Exit unit", typeof(int), verticalunitcell));
                        break;
                    case "xcommission":
                        verticalcolumns.Add(new DataTableExCol("xcommission", "Exit comm.", typeof(float), verticalcell));
                        break;
                    case "balunit":
                        verticalcolumns.Add(new DataTableExCol("balunit", "Bal.unit", typeof(int), verticalvolumecell, true));
                        break;
                    case "baltotal":
                        verticalcolumns.Add(new DataTableExCol("baltotal", "Bal.market value", typeof(double), verticalpricecell, true));
                        break;
                    case "leadtime":
                        verticalcolumns.Add(new DataTableExCol("leadtime", "LeadTime", typeof(string), verticaltextcell, true));
                        break;
                }
            }
            // Empty when no name matched, in which case only the edit button column is added.
            return verticalcolumns; 
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Container for designer components. Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Child controls are released by the base Form.Dispose. Only the components container is
        /// handled here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out all controls between SuspendLayout and ResumeLayout. Events are not
        /// wired here, which is left to InitEvents_. The edit, delete and save toolbar buttons
        /// start disabled until formatHeader_ runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PortfolioCentral));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemNewPortfolio = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemEditPortfolio = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemDelPortfolio = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSavePortfolio = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemNewTrade = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemView = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemEditView = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemSaveView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemShowTradeView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.ButtonNewPortfolio = new System.Windows.Forms.ToolStripButton();
            this.ButtonEditPortfolio = new System.Windows.Forms.ToolStripButton();
            this.ButtonDelPortfolio = new System.Windows.Forms.ToolStripButton();
            this.ButtonSavePortfolio = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ButtonNewTrade = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ButtonEditView = new System.Windows.Forms.ToolStripButton();
            this.ButtonSaveView = new System.Windows.Forms.ToolStripButton();
            this.PanelBase = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.TabPageSummary = new System.Windows.Forms.TabPage();
            this.DataGridSummary = new DataGridViewEx();
            this.TabPageItems = new System.Windows.Forms.TabPage();
            this.PanelItemBase = new System.Windows.Forms.Panel();
            this.dgItems = new DataGridViewEx();
            this.PanelItemsTop = new System.Windows.Forms.Panel();
            this.LinkSummary = new System.Windows.Forms.LinkLabel();
            this.LinkGainLoss = new System.Windows.Forms.LinkLabel();
            this.LinkDefault = new System.Windows.Forms.LinkLabel();
            this.PanelHideMainBottom = new System.Windows.Forms.Panel();
            this.PanelMainBottom = new System.Windows.Forms.Panel();
            this.portfolioItemControl1 = new PortfolioItemControl();
            this.PanelTop = new System.Windows.Forms.Panel();
            this.LabelCreated = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.LabelForexCode = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.LabelEgalmeza = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.TextBoxComment = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.LabelName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PanelLeftHideMain = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.PanelLeft = new System.Windows.Forms.Panel();
            this.ListViewMaster = new ListViewEx();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.PanelBase.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.TabPageSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridSummary)).BeginInit();
            this.TabPageItems.SuspendLayout();
            this.PanelItemBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgItems)).BeginInit();
            this.PanelItemsTop.SuspendLayout();
            this.PanelMainBottom.SuspendLayout();
            this.PanelTop.SuspendLayout();
            this.PanelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemFile,
            this.MenuItemView});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(877, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItemFile
            // 
            this.MenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemNewPortfolio,
            this.MenuItemEditPortfolio,
            this.MenuItemDelPortfolio,
            this.MenuItemSavePortfolio,
            this.toolStripMenuItem1,
            this.MenuItemNewTrade,
            this.toolStripMenuItem2,
            this.MenuItemClose});
            this.MenuItemFile.Name = "MenuItemFile";
            this.MenuItemFile.Size = new System.Drawing.Size(35, 20);
            this.MenuItemFile.Text = "File";
            // 
            // MenuItemNewPortfolio
            // 
            this.MenuItemNewPortfolio.Image = Properties.Resources._new;
            this.MenuItemNewPortfolio.Name = "MenuItemNewPortfolio";
            this.MenuItemNewPortfolio.Size = new System.Drawing.Size(175, 22);
            this.MenuItemNewPortfolio.Text = "New portfolio...";
            // 
            // MenuItemEditPortfolio
            // 
            this.MenuItemEditPortfolio.Image = Properties.Resources.edit;
            this.MenuItemEditPortfolio.Name = "MenuItemEditPortfolio";
            this.MenuItemEditPortfolio.Size = new System.Drawing.Size(175, 22);
            this.MenuItemEditPortfolio.Text = "Edit portfolio...";
            // 
            // MenuItemDelPortfolio
            // 
            this.MenuItemDelPortfolio.Image = Properties.Resources.cancel;
            this.MenuItemDelPortfolio.Name = "MenuItemDelPortfolio";
            this.MenuItemDelPortfolio.Size = new System.Drawing.Size(175, 22);
            this.MenuItemDelPortfolio.Text = "Delete portfolio...";
            // 
            // MenuItemSavePortfolio
            // 
            this.MenuItemSavePortfolio.Image = Properties.Resources.save;
            this.MenuItemSavePortfolio.Name = "MenuItemSavePortfolio";
            this.MenuItemSavePortfolio.Size = new System.Drawing.Size(175, 22);
            this.MenuItemSavePortfolio.Text = "Save changes";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(172, 6);
            // 
            // MenuItemNewTrade
            // 
            this.MenuItemNewTrade.Name = "MenuItemNewTrade";
            this.MenuItemNewTrade.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.MenuItemNewTrade.Size = new System.Drawing.Size(175, 22);
            this.MenuItemNewTrade.Text = "New trade...";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(172, 6);
            // 
            // MenuItemClose
            // 
            this.MenuItemClose.Name = "MenuItemClose";
            this.MenuItemClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
            this.MenuItemClose.Size = new System.Drawing.Size(175, 22);
            this.MenuItemClose.Text = "Close";
            // 
            // MenuItemView
            // 
            this.MenuItemView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemEditView,
            this.MenuItemSaveView,
            this.toolStripMenuItem3,
            this.MenuItemExpandAll,
            this.MenuItemShowTradeView});
            this.MenuItemView.Name = "MenuItemView";
            this.MenuItemView.Size = new System.Drawing.Size(41, 20);
            this.MenuItemView.Text = "View";
            // 
            // MenuItemEditView
            // 
            this.MenuItemEditView.Name = "MenuItemEditView";
            this.MenuItemEditView.Size = new System.Drawing.Size(197, 22);
            this.MenuItemEditView.Text = "Edit view";
            // 
            // MenuItemSaveView
            // 
            this.MenuItemSaveView.Name = "MenuItemSaveView";
            this.MenuItemSaveView.Size = new System.Drawing.Size(197, 22);
            this.MenuItemSaveView.Text = "Save view";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(194, 6);
            // 
            // MenuItemExpandAll
            // 
            this.MenuItemExpandAll.Name = "MenuItemExpandAll";
            this.MenuItemExpandAll.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.MenuItemExpandAll.Size = new System.Drawing.Size(197, 22);
            this.MenuItemExpandAll.Text = "Expand all";
            // 
            // MenuItemShowTradeView
            // 
            this.MenuItemShowTradeView.Name = "MenuItemShowTradeView";
            this.MenuItemShowTradeView.Size = new System.Drawing.Size(197, 22);
            this.MenuItemShowTradeView.Text = "Show trade add/edit view";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonNewPortfolio,
            this.ButtonEditPortfolio,
            this.ButtonDelPortfolio,
            this.ButtonSavePortfolio,
            this.toolStripSeparator1,
            this.ButtonNewTrade,
            this.toolStripSeparator2,
            this.ButtonEditView,
            this.ButtonSaveView});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(877, 25);
            this.toolStrip1.TabIndex = 14;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // ButtonNewPortfolio
            // 
            this.ButtonNewPortfolio.Image = Properties.Resources._new;
            this.ButtonNewPortfolio.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonNewPortfolio.Name = "ButtonNewPortfolio";
            this.ButtonNewPortfolio.Size = new System.Drawing.Size(91, 22);
            this.ButtonNewPortfolio.Text = "New portfolio";
            // 
            // ButtonEditPortfolio
            // 
            this.ButtonEditPortfolio.Enabled = false;
            this.ButtonEditPortfolio.Image = Properties.Resources.edit;
            this.ButtonEditPortfolio.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonEditPortfolio.Name = "ButtonEditPortfolio";
            this.ButtonEditPortfolio.Size = new System.Drawing.Size(45, 22);
            this.ButtonEditPortfolio.Text = "Edit";
            this.ButtonEditPortfolio.ToolTipText = "Edit portfolio";
            // 
            // ButtonDelPortfolio
            // 
            this.ButtonDelPortfolio.Enabled = false;
            this.ButtonDelPortfolio.Image = Properties.Resources.cancel;
            this.ButtonDelPortfolio.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonDelPortfolio.Name = "ButtonDelPortfolio";
            this.ButtonDelPortfolio.Size = new System.Drawing.Size(58, 22);
            this.ButtonDelPortfolio.Text = "Delete";
            this.ButtonDelPortfolio.ToolTipText = "Delete portfolio";
            // 
            // ButtonSavePortfolio
            // 
            this.ButtonSavePortfolio.Enabled = false;
            this.ButtonSavePortfolio.Image = Properties.Resources.save;
            this.ButtonSavePortfolio.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonSavePortfolio.Name = "ButtonSavePortfolio";
            this.ButtonSavePortfolio.Size = new System.Drawing.Size(51, 22);
            this.ButtonSavePortfolio.Text = "Save";
            this.ButtonSavePortfolio.ToolTipText = "Save portfolio changes";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // ButtonNewTrade
            // 
            this.ButtonNewTrade.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ButtonNewTrade.Image = ((System.Drawing.Image)(resources.GetObject("ButtonNewTrade.Image")));
            this.ButtonNewTrade.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonNewTrade.Name = "ButtonNewTrade";
            this.ButtonNewTrade.Size = new System.Drawing.Size(61, 22);
            this.ButtonNewTrade.Text = "New trade";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // ButtonEditView
            // 
            this.ButtonEditView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ButtonEditView.Image = ((System.Drawing.Image)(resources.GetObject("ButtonEditView.Image")));
            this.ButtonEditView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonEditView.Name = "ButtonEditView";
            this.ButtonEditView.Size = new System.Drawing.Size(54, 22);
            this.ButtonEditView.Text = "Edit view";
            this.ButtonEditView.ToolTipText = "Edit default items view";
            // 
            // ButtonSaveView
            // 
            this.ButtonSaveView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ButtonSaveView.Image = ((System.Drawing.Image)(resources.GetObject("ButtonSaveView.Image")));
            this.ButtonSaveView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonSaveView.Name = "ButtonSaveView";
            this.ButtonSaveView.Size = new System.Drawing.Size(60, 22);
            this.ButtonSaveView.Text = "Save view";
            this.ButtonSaveView.ToolTipText = "Save default items view";
            // 
            // PanelBase
            // 
            this.PanelBase.Controls.Add(this.tabControl1);
            this.PanelBase.Controls.Add(this.PanelTop);
            this.PanelBase.Controls.Add(this.PanelLeftHideMain);
            this.PanelBase.Controls.Add(this.splitter1);
            this.PanelBase.Controls.Add(this.PanelLeft);
            this.PanelBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelBase.Location = new System.Drawing.Point(0, 49);
            this.PanelBase.Name = "PanelBase";
            this.PanelBase.Size = new System.Drawing.Size(877, 574);
            this.PanelBase.TabIndex = 15;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.TabPageSummary);
            this.tabControl1.Controls.Add(this.TabPageItems);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.HotTrack = true;
            this.tabControl1.Location = new System.Drawing.Point(168, 141);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(709, 433);
            this.tabControl1.TabIndex = 35;
            // 
            // TabPageSummary
            // 
            this.TabPageSummary.Controls.Add(this.DataGridSummary);
            this.TabPageSummary.Location = new System.Drawing.Point(4, 22);
            this.TabPageSummary.Name = "TabPageSummary";
            this.TabPageSummary.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageSummary.Size = new System.Drawing.Size(701, 407);
            this.TabPageSummary.TabIndex = 0;
            this.TabPageSummary.Text = "Summary";
            this.TabPageSummary.UseVisualStyleBackColor = true;
            // 
            // DataGridSummary
            // 
            this.DataGridSummary.AllowUserToAddRows = false;
            this.DataGridSummary.AllowUserToDeleteRows = false;
            this.DataGridSummary.AllowUserToResizeRows = false;
            this.DataGridSummary.BackgroundColor = System.Drawing.SystemColors.Control;
            this.DataGridSummary.CustomColStartIndex = 0;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DataGridSummary.DefaultCellStyle = dataGridViewCellStyle1;
            this.DataGridSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGridSummary.Location = new System.Drawing.Point(3, 3);
            this.DataGridSummary.MultiSelect = false;
            this.DataGridSummary.Name = "DataGridSummary";
            this.DataGridSummary.RowTemplate.Height = 21;
            this.DataGridSummary.Size = new System.Drawing.Size(695, 401);
            this.DataGridSummary.TabIndex = 30;
            // 
            // TabPageItems
            // 
            this.TabPageItems.Controls.Add(this.PanelItemBase);
            this.TabPageItems.Location = new System.Drawing.Point(4, 22);
            this.TabPageItems.Name = "TabPageItems";
            this.TabPageItems.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageItems.Size = new System.Drawing.Size(701, 407);
            this.TabPageItems.TabIndex = 1;
            this.TabPageItems.Text = "Trades";
            this.TabPageItems.UseVisualStyleBackColor = true;
            // 
            // PanelItemBase
            // 
            this.PanelItemBase.Controls.Add(this.dgItems);
            this.PanelItemBase.Controls.Add(this.PanelItemsTop);
            this.PanelItemBase.Controls.Add(this.PanelHideMainBottom);
            this.PanelItemBase.Controls.Add(this.PanelMainBottom);
            this.PanelItemBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelItemBase.Location = new System.Drawing.Point(3, 3);
            this.PanelItemBase.Name = "PanelItemBase";
            this.PanelItemBase.Size = new System.Drawing.Size(695, 401);
            this.PanelItemBase.TabIndex = 15;
            // 
            // dgItems
            // 
            this.dgItems.AllowUserToAddRows = false;
            this.dgItems.AllowUserToOrderColumns = true;
            this.dgItems.AllowUserToResizeRows = false;
            this.dgItems.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgItems.CustomColStartIndex = 0;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgItems.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgItems.Location = new System.Drawing.Point(0, 22);
            this.dgItems.MultiSelect = false;
            this.dgItems.Name = "dgItems";
            this.dgItems.RowTemplate.Height = 21;
            this.dgItems.Size = new System.Drawing.Size(695, 196);
            this.dgItems.TabIndex = 30;
            // 
            // PanelItemsTop
            // 
            this.PanelItemsTop.Controls.Add(this.LinkSummary);
            this.PanelItemsTop.Controls.Add(this.LinkGainLoss);
            this.PanelItemsTop.Controls.Add(this.LinkDefault);
            this.PanelItemsTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelItemsTop.Location = new System.Drawing.Point(0, 0);
            this.PanelItemsTop.Name = "PanelItemsTop";
            this.PanelItemsTop.Size = new System.Drawing.Size(695, 22);
            this.PanelItemsTop.TabIndex = 29;
            // 
            // LinkSummary
            // 
            this.LinkSummary.AutoSize = true;
            this.LinkSummary.Location = new System.Drawing.Point(75, 4);
            this.LinkSummary.Name = "LinkSummary";
            this.LinkSummary.Size = new System.Drawing.Size(50, 13);
            this.LinkSummary.TabIndex = 0;
            this.LinkSummary.TabStop = true;
            this.LinkSummary.Text = "Summary";
            // 
            // LinkGainLoss
            // 
            this.LinkGainLoss.AutoSize = true;
            this.LinkGainLoss.Location = new System.Drawing.Point(131, 4);
            this.LinkGainLoss.Name = "LinkGainLoss";
            this.LinkGainLoss.Size = new System.Drawing.Size(118, 13);
            this.LinkGainLoss.TabIndex = 0;
            this.LinkGainLoss.TabStop = true;
            this.LinkGainLoss.Text = "Gain/Loss performance";
            // 
            // LinkDefault
            // 
            this.LinkDefault.AutoSize = true;
            this.LinkDefault.Location = new System.Drawing.Point(4, 4);
            this.LinkDefault.Name = "LinkDefault";
            this.LinkDefault.Size = new System.Drawing.Size(66, 13);
            this.LinkDefault.TabIndex = 0;
            this.LinkDefault.TabStop = true;
            this.LinkDefault.Text = "Default view";
            // 
            // PanelHideMainBottom
            // 
            this.PanelHideMainBottom.BackColor = System.Drawing.SystemColors.Info;
            this.PanelHideMainBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.PanelHideMainBottom.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PanelHideMainBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelHideMainBottom.Location = new System.Drawing.Point(0, 218);
            this.PanelHideMainBottom.Name = "PanelHideMainBottom";
            this.PanelHideMainBottom.Size = new System.Drawing.Size(695, 3);
            this.PanelHideMainBottom.TabIndex = 28;
            // 
            // PanelMainBottom
            // 
            this.PanelMainBottom.Controls.Add(this.portfolioItemControl1);
            this.PanelMainBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelMainBottom.Location = new System.Drawing.Point(0, 221);
            this.PanelMainBottom.Name = "PanelMainBottom";
            this.PanelMainBottom.Size = new System.Drawing.Size(695, 180);
            this.PanelMainBottom.TabIndex = 6;
            // 
            // portfolioItemControl1
            // 
            this.portfolioItemControl1.AutoSize = true;
            this.portfolioItemControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.portfolioItemControl1.Location = new System.Drawing.Point(0, 0);
            this.portfolioItemControl1.Name = "portfolioItemControl1";
            this.portfolioItemControl1.Size = new System.Drawing.Size(695, 180);
            this.portfolioItemControl1.TabIndex = 1;
            // 
            // PanelTop
            // 
            this.PanelTop.Controls.Add(this.LabelCreated);
            this.PanelTop.Controls.Add(this.label3);
            this.PanelTop.Controls.Add(this.LabelForexCode);
            this.PanelTop.Controls.Add(this.label6);
            this.PanelTop.Controls.Add(this.LabelEgalmeza);
            this.PanelTop.Controls.Add(this.label4);
            this.PanelTop.Controls.Add(this.TextBoxComment);
            this.PanelTop.Controls.Add(this.label2);
            this.PanelTop.Controls.Add(this.LabelName);
            this.PanelTop.Controls.Add(this.label1);
            this.PanelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelTop.Location = new System.Drawing.Point(168, 0);
            this.PanelTop.Name = "PanelTop";
            this.PanelTop.Size = new System.Drawing.Size(709, 141);
            this.PanelTop.TabIndex = 34;
            // 
            // LabelCreated
            // 
            this.LabelCreated.AutoSize = true;
            this.LabelCreated.Location = new System.Drawing.Point(475, 122);
            this.LabelCreated.Name = "LabelCreated";
            this.LabelCreated.Size = new System.Drawing.Size(76, 13);
            this.LabelCreated.TabIndex = 18;
            this.LabelCreated.Text = "[LabelCreated]";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(424, 122);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Created";
            // 
            // LabelForexCode
            // 
            this.LabelForexCode.AutoSize = true;
            this.LabelForexCode.Location = new System.Drawing.Point(475, 28);
            this.LabelForexCode.Name = "LabelForexCode";
            this.LabelForexCode.Size = new System.Drawing.Size(65, 13);
            this.LabelForexCode.TabIndex = 16;
            this.LabelForexCode.Text = "[LabelForex]";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(419, 28);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Currency";
            // 
            // LabelEgalmeza
            // 
            this.LabelEgalmeza.AutoSize = true;
            this.LabelEgalmeza.Location = new System.Drawing.Point(475, 9);
            this.LabelEgalmeza.Name = "LabelEgalmeza";
            this.LabelEgalmeza.Size = new System.Drawing.Size(87, 13);
            this.LabelEgalmeza.TabIndex = 14;
            this.LabelEgalmeza.Text = "[LabelEgalmeza]";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(413, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Egalmeza";
            // 
            // TextBoxComment
            // 
            this.TextBoxComment.Location = new System.Drawing.Point(74, 28);
            this.TextBoxComment.MaxLength = 1200;
            this.TextBoxComment.Multiline = true;
            this.TextBoxComment.Name = "TextBoxComment";
            this.TextBoxComment.Size = new System.Drawing.Size(329, 107);
            this.TextBoxComment.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Comment";
            // 
            // LabelName
            // 
            this.LabelName.AutoSize = true;
            this.LabelName.Location = new System.Drawing.Point(74, 9);
            this.LabelName.Name = "LabelName";
            this.LabelName.Size = new System.Drawing.Size(67, 13);
            this.LabelName.TabIndex = 2;
            this.LabelName.Text = "[LabelName]";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Name";
            // 
            // PanelLeftHideMain
            // 
            this.PanelLeftHideMain.BackColor = System.Drawing.SystemColors.Info;
            this.PanelLeftHideMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.PanelLeftHideMain.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PanelLeftHideMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.PanelLeftHideMain.Location = new System.Drawing.Point(165, 0);
            this.PanelLeftHideMain.Name = "PanelLeftHideMain";
            this.PanelLeftHideMain.Size = new System.Drawing.Size(3, 574);
            this.PanelLeftHideMain.TabIndex = 33;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(162, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 574);
            this.splitter1.TabIndex = 30;
            this.splitter1.TabStop = false;
            // 
            // PanelLeft
            // 
            this.PanelLeft.Controls.Add(this.ListViewMaster);
            this.PanelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.PanelLeft.Location = new System.Drawing.Point(0, 0);
            this.PanelLeft.Name = "PanelLeft";
            this.PanelLeft.Size = new System.Drawing.Size(162, 574);
            this.PanelLeft.TabIndex = 7;
            // 
            // ListViewMaster
            // 
            this.ListViewMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListViewMaster.Location = new System.Drawing.Point(0, 0);
            this.ListViewMaster.MultiSelect = false;
            this.ListViewMaster.Name = "ListViewMaster";
            this.ListViewMaster.ShowItemToolTips = true;
            this.ListViewMaster.Size = new System.Drawing.Size(162, 574);
            this.ListViewMaster.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ListViewMaster.TabIndex = 1;
            this.ListViewMaster.UseCompatibleStateImageBehavior = false;
            // 
            // PortfolioCentral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(877, 623);
            this.Controls.Add(this.PanelBase);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(885, 650);
            this.Name = "PortfolioCentral";
            this.Text = "[{0}] - Portfolio";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.PanelBase.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.TabPageSummary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridSummary)).EndInit();
            this.TabPageItems.ResumeLayout(false);
            this.PanelItemBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgItems)).EndInit();
            this.PanelItemsTop.ResumeLayout(false);
            this.PanelItemsTop.PerformLayout();
            this.PanelMainBottom.ResumeLayout(false);
            this.PanelMainBottom.PerformLayout();
            this.PanelTop.ResumeLayout(false);
            this.PanelTop.PerformLayout();
            this.PanelLeft.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem MenuItemNewPortfolio;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        /// <summary>
        /// Bound to Ctrl+F4, and it goes through the same closing prompt.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem MenuItemClose;
        private System.Windows.Forms.ToolStripMenuItem MenuItemDelPortfolio;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSavePortfolio;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton ButtonNewPortfolio;
        private System.Windows.Forms.Panel PanelBase;
        private System.Windows.Forms.Panel PanelLeft;
        /// <summary>
        /// Single selection with ascending sort. Each item's Tag holds the master id that the click
        /// and delete handlers read.
        /// </summary>
        private ListViewEx ListViewMaster;
        private System.Windows.Forms.ToolStripButton ButtonNewTrade;
        /// <summary>
        /// Bound to Ctrl+N.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem MenuItemNewTrade;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripButton ButtonSavePortfolio;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Sits between the list panel and the rest of the window so the user can resize the list.
        /// </summary>
        private System.Windows.Forms.Splitter splitter1;
        /// <summary>
        /// Tab 0 is Summary and tab 1 is Trades. Several handlers select index 1 by number.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage TabPageSummary;
        /// <summary>
        /// Holds one summary source per header refresh and does not allow adding, deleting or
        /// resizing rows.
        /// </summary>
        private DataGridViewEx DataGridSummary;
        private System.Windows.Forms.TabPage TabPageItems;
        private System.Windows.Forms.Panel PanelItemBase;
        /// <summary>
        /// Trade grid with single-row selection. Users may reorder columns, which SaveView_Click
        /// records, but may not add rows.
        /// </summary>
        private DataGridViewEx dgItems;
        private System.Windows.Forms.Panel PanelItemsTop;
        private System.Windows.Forms.LinkLabel LinkGainLoss;
        private System.Windows.Forms.LinkLabel LinkDefault;
        /// <summary>
        /// A thin strip with a hand cursor. Clicking it shows or hides the trade-entry panel.
        /// </summary>
        private System.Windows.Forms.Panel PanelHideMainBottom;
        private System.Windows.Forms.Panel PanelMainBottom;
        /// <summary>
        /// Embedded trade-entry control. It is enabled only while a portfolio is loaded.
        /// </summary>
        private PortfolioItemControl portfolioItemControl1;
        private System.Windows.Forms.Panel PanelTop;
        /// <summary>
        /// Multiline and limited to 1200 characters. Its trimmed text becomes the master's comment
        /// on save.
        /// </summary>
        private System.Windows.Forms.TextBox TextBoxComment;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label LabelName;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// A thin strip with a hand cursor. Clicking it shows or hides the portfolio list panel.
        /// </summary>
        private System.Windows.Forms.Panel PanelLeftHideMain;
        private System.Windows.Forms.ToolStripButton ButtonDelPortfolio;
        private System.Windows.Forms.ToolStripButton ButtonEditPortfolio;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEditPortfolio;
        private System.Windows.Forms.LinkLabel LinkSummary;
        private System.Windows.Forms.ToolStripMenuItem MenuItemView;
        /// <summary>
        /// Bound to F11.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem MenuItemExpandAll;
        private System.Windows.Forms.ToolStripButton ButtonSaveView;
        private System.Windows.Forms.ToolStripMenuItem MenuItemEditView;
        private System.Windows.Forms.ToolStripMenuItem MenuItemSaveView;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton ButtonEditView;
        private System.Windows.Forms.Label LabelCreated;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label LabelForexCode;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label LabelEgalmeza;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Its check mark mirrors the saved ShowTradeEntry flag.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem MenuItemShowTradeView;
        #endregion
    }
}
