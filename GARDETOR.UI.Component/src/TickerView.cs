/*
 * Side panel control that lists the tickers of the selected egalmeza and hands a chosen ticker to
 * its host through OnTicker_DoubleClick. Init stores the cache and session and fills the egalmeza
 * combo box. Then listDefault_ loads list_ from cache_.Tickers and refreshes the favourites and
 * scan-result lists. The group option menu decides whether the tickers show as a flat list, a
 * notes-only list, an A..Z tree or a type-ahead filter. Init must run before the handlers fire,
 * because almost all of them read cache_. Handlers are detached while Init rebuilds the controls
 * and attached again in its finally block, and chosen tickers are pushed into the HistoryView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;

using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Ticker view box
    /// </summary>
    public partial class TickerView : UserControl
    {
        /// <summary>
        /// Receives the index of the newly selected egalmeza in ComboBoxEgalmeza. It is raised from
        /// ComboBoxEgalmeza_SelectedIndexChanged after the lists have been reloaded for that
        /// folder.
        /// </summary>
        public delegate void FolderChangedDelegate(int SelectedFolderId);
        /// <summary>
        /// Receives the egalmeza name and the parsed ticker. The name comes from the combo box
        /// text, from a combo item looked up by folder id, or from the portfolio control.
        /// </summary>
        public delegate void TickerDoubleClickHandler(string Egalmeza, CounterInfo info);
        
        /// <summary>
        /// Raised for a double-click in any list, the chart button, Enter in the ticker box, and a
        /// portfolio click. The egalmeza may be empty when a folder id is out of range.
        /// </summary>
        public event TickerDoubleClickHandler OnTicker_DoubleClick;
        /// <summary>
        /// Raised only when the selected index differs from selectexch_index_, and after
        /// listDefault_ has reloaded list_ for the new folder.
        /// </summary>
        public event FolderChangedDelegate OnFolderChanged;

        /// <summary>
        /// Local settings read throughout the control: history size, highlight flags, notes
        /// support, portfolio trades and the persisted ticker list type. InitMenu reloads it.
        /// </summary>
        private LocalConfig config = new LocalConfig();
        /// <summary>
        /// Source of saved scan results. listDefault_ reads its ScanData key as a semicolon
        /// separated list of tickers.
        /// </summary>
        private AScanSettings stockscan = new AScanSettings();

        /// <summary>
        /// Wraps historyListView and is created in the constructor with the configured history
        /// size. Double-clicks, the chart button and portfolio clicks feed it.
        /// </summary>
        private HistoryView hview_;
        /// <summary>
        /// Tickers of the current egalmeza as returned by cache_.Tickers. The flat list, the tree,
        /// the type-ahead filter and the chart button all search or show this list.
        /// </summary>
        private List<CounterInfo> list_ = new List<CounterInfo>(); 
        /// <summary>
        /// Last combo index handled by ComboBoxEgalmeza_SelectedIndexChanged. It starts at -1, so
        /// the first selection of any real index reloads the lists.
        /// </summary>
        private int selectexch_index_ = -1;
        private ListViewItem[] viewitems_ = new ListViewItem[0];

        /// <summary>
        /// Session passed to InitMenu and handed to the portfolio control; Init keeps its own
        /// session in session_.
        /// </summary>
        private UserSession us_;
        /// <summary>
        /// True only while the 'F' group option is active. TickerBox_TextChange filters only when
        /// it is set, and the double-click handler unhooks text changes around its own Text
        /// assignment when it is set.
        /// </summary>
        private bool filterOnChange_;

        /// <summary>
        /// These three flags back the tab toggles; each setter also adds or removes its tab page
        /// from TabControl1.
        /// </summary>
        private bool ishistoryvw_;
        private bool isstockscan_;
        private bool isportfolio_;

        /// <summary>
        /// Set by Init. It supplies tickers, notes, summaries, fund details, favourites and the
        /// online flag to every list builder.
        /// </summary>
        private ICache cache_;
        private UserSession session_;
        /// <summary>
        /// Built from the session's package list in Init. It is checked for the advanced user type,
        /// which switches online sessions to a single egalmeza and to the "default" scan key.
        /// </summary>
        private Package package_;

        /// <summary>
        /// Starts with the flat list filling the lower panel and the tree hidden. Events are
        /// attached here, but the handlers read cache_, which stays null until Init runs.
        /// </summary>
        public TickerView()
        {
            InitializeComponent();

            // The history view is built after InitializeComponent because it wraps the designer's
            // historyListView.
            hview_ = new HistoryView(historyListView, config.general.HistoryVwSize);
            // The designer docks both views to the bottom. Filling with the list and hiding the
            // tree gives the flat view as the starting layout.
            TickerListView.Dock = DockStyle.Fill;
            TickerTreeView.Visible = false;
            attachEvents_(true);
        }

        /// <summary>
        /// Exposes the history wrapper so the host can reach the history entries.
        /// </summary>
        public HistoryView HistoryView
        {
            get { return hview_; }
        }

        /// <summary>
        /// Rebuilds the history list from a semicolon separated string of ticker ids. Entries with
        /// an empty ticker, or with a folder id past the last named folder, are skipped. The rest
        /// are inserted through hview_ in reverse order, keyed by the lower-cased folder name. A
        /// null or empty string leaves the list cleared.
        /// </summary>
        public void LoadHistoryView(string HistoryValue)
        {
            historyListView.Items.Clear();

            if (string.IsNullOrEmpty(HistoryValue)) return;

            List<string> namedfolders = CacheFactory.NamedFolders;
            List<CounterInfo> list = new List<CounterInfo>();
            CounterInfo info; ListViewItem item;
            foreach (string value in HistoryValue.Split(';'))
            {
                info = new CounterInfo(value);
                if (string.IsNullOrEmpty(info.Counter) ||
                    info.FolderId > namedfolders.Count - 1) continue;

                // Inserting at index 0 reverses the string order: "a;b;c" is handed to
                // hview_.Insert as c, then b, then a.
                list.Insert(0, info);
            }

            foreach (CounterInfo eachinfo in list)
            {
                item = getDefaultItem_(eachinfo, null);
                // FolderId is at most the last folder index here because of the filter above. The
                // folder name is lower-cased before it is used as the egalmeza key.
                hview_.Insert(namedfolders[eachinfo.FolderId].ToLower(), item);
            }
        }

        /// <summary>
        /// Hooks or unhooks every UI handler in one place, so Init can rebuild the combo boxes and
        /// lists without firing selection and text events. Removal works with freshly created
        /// delegates because delegates for the same method and target compare equal.
        /// </summary>
        private void attachEvents_(bool isAttach)
        {
            if (isAttach)
            {
                // Single clicks refresh the clicked item's text and tooltip; double-clicks raise
                // OnTicker_DoubleClick.
                TickerTreeView.Click += new EventHandler(TickerView_Click);
                TickerListView.Click += new EventHandler(TickerView_Click);

                TickerTreeView.DoubleClick += new EventHandler(tickerControl_DoubleClick);
                TickerListView.DoubleClick += new EventHandler(tickerControl_DoubleClick);
                // Only the ticker, favourites and scan lists sort on column click; the history
                // list gets no column-click handler.
                TickerListView.ColumnClick += new ColumnClickEventHandler(ListViewEx_ColumnClick);

                ListViewFav.DoubleClick += new EventHandler(tickerControl_DoubleClick);
                ListViewFav.ColumnClick += new ColumnClickEventHandler(ListViewEx_ColumnClick);

                ListViewScan.DoubleClick += new EventHandler(tickerControl_DoubleClick);
                ListViewScan.ColumnClick += new ColumnClickEventHandler(ListViewEx_ColumnClick);

                historyListView.DoubleClick += new EventHandler(tickerControl_DoubleClick);

                // TextChanged drives the type-ahead filter, and KeyDown catches Enter so it acts
                // like the chart button.
                ComboBoxTicker.TextChanged += new EventHandler(TickerBox_TextChange);
                ComboBoxTicker.KeyDown += new KeyEventHandler(ComboBoxTicker_KeyDown);
                FRemoveButton.Click += new EventHandler(FRemoveButton_Click);
                FRemoveAllButton.Click += new EventHandler(FRemoveAllButton_Click);

                ComboBoxEgalmeza.SelectedIndexChanged += new EventHandler(ComboBoxEgalmeza_SelectedIndexChanged);
                ChartButton.Click += new EventHandler(ChartButton_Click);

                // All four group options share one handler, which reads the option letter from the
                // item's Tag.
                listAllMenuItem.Click += new EventHandler(TickerGroupMenuItem_Click);
                listNoteMenuItem.Click += new EventHandler(TickerGroupMenuItem_Click);
                categorizeTickerMenuItem.Click += new EventHandler(TickerGroupMenuItem_Click);
                filterOnChangeMenuItem.Click += new EventHandler(TickerGroupMenuItem_Click);
            }
            else
            {
                TickerTreeView.Click -= new EventHandler(TickerView_Click);
                TickerListView.Click -= new EventHandler(TickerView_Click);

                TickerTreeView.DoubleClick -= new EventHandler(tickerControl_DoubleClick);
                TickerListView.DoubleClick -= new EventHandler(tickerControl_DoubleClick);
                TickerListView.ColumnClick -= new ColumnClickEventHandler(ListViewEx_ColumnClick);

                ListViewFav.DoubleClick -= new EventHandler(tickerControl_DoubleClick);
                ListViewFav.ColumnClick -= new ColumnClickEventHandler(ListViewEx_ColumnClick);

                ListViewScan.DoubleClick -= new EventHandler(tickerControl_DoubleClick);
                ListViewScan.ColumnClick -= new ColumnClickEventHandler(ListViewEx_ColumnClick);

                historyListView.DoubleClick -= new EventHandler(tickerControl_DoubleClick);

                ComboBoxTicker.TextChanged -= new EventHandler(TickerBox_TextChange);
                ComboBoxTicker.KeyDown -= new KeyEventHandler(ComboBoxTicker_KeyDown);
                FRemoveButton.Click -= new EventHandler(FRemoveButton_Click);
                FRemoveAllButton.Click -= new EventHandler(FRemoveAllButton_Click);

                ComboBoxEgalmeza.SelectedIndexChanged -= new EventHandler(ComboBoxEgalmeza_SelectedIndexChanged);
                ChartButton.Click -= new EventHandler(ChartButton_Click);

                listAllMenuItem.Click -= new EventHandler(TickerGroupMenuItem_Click);
                listNoteMenuItem.Click -= new EventHandler(TickerGroupMenuItem_Click);
                categorizeTickerMenuItem.Click -= new EventHandler(TickerGroupMenuItem_Click);
                filterOnChangeMenuItem.Click -= new EventHandler(TickerGroupMenuItem_Click);
            }
        }

        /// <summary>
        /// Reloads config and applies the menu and portfolio settings for the given session. If
        /// notes are not supported while the notes option is checked, it falls back to the 'A'
        /// list. The notes item is enabled or disabled in finally, so that setting holds even if an
        /// earlier step throws.
        /// </summary>
        public void InitMenu(UserSession us)
        {
            us_ = us;

            try
            {
                config.Reload();

                //portfolio
                if (IsPortfolio)
                {
                    // Unhooking before Init and hooking after it keeps repeated InitMenu calls
                    // from stacking PortClicked handlers.
                    portViewControl1.PortClicked -= new PortViewControl.PortViewClickedDelegate(portViewControl1_PortClicked);
                    portViewControl1.Init(us_, config.portfolio.ListTradeDone);
                    portViewControl1.PortClicked += new PortViewControl.PortViewClickedDelegate(portViewControl1_PortClicked);
                }

                if (!config.chart.NotesIsSupport && listNoteMenuItem.Checked)
                {
                    listAllMenuItem.Checked = true;
                    // Setting the property rebuilds the list and persists 'A' into
                    // config.chart.TickerListType.
                    UITickerListType = (string)listAllMenuItem.Tag;
                }
            }
            finally
            {
                listNoteMenuItem.Enabled = config.chart.NotesIsSupport;
            }
        }
    
        /// <summary>
        /// A portfolio click is recorded in history under the egalmeza name given by the portfolio
        /// control. It is then forwarded to the host as a ticker choice.
        /// </summary>
        private void portViewControl1_PortClicked(string Egalmeza, CounterInfo info)
        {
            ListViewItem item = getDefaultItem_(info, null);
            hview_.Insert(Egalmeza, item);
            if (OnTicker_DoubleClick != null) OnTicker_DoubleClick(Egalmeza, info);
        }

        /// <summary>
        /// The Tag is one of 'A', 'N', 'C' or 'F', set in the designer. Assigning it to
        /// UITickerListType rebuilds the view and saves the choice.
        /// </summary>
        private void TickerGroupMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            string value=item.Tag.ToString();
            UITickerListType = value;
        }

        public bool IsHistoryVw
        {
            get { return ishistoryvw_; }
            set 
            {
                ishistoryvw_ = value;
                // Setting Parent to TabControl1 appends the page and setting it to null removes
                // it. Turning a toggle off and on again therefore moves its page to the end of the
                // tab order.
                TabPageHistory.Parent = ishistoryvw_ ? TabControl1 : null;
            }
        }

        public bool IsStockScan
        {
            get { return isstockscan_; }
            set 
            { 
                isstockscan_ = value;
                TabPageScan.Parent = isstockscan_ ? TabControl1 : null;
            }
        }

        public bool IsPortfolio
        {
            get { return isportfolio_; }
            set
            {
                isportfolio_ = value;
                TabPagePortfolio.Parent = isportfolio_ ? TabControl1 : null;
            }
        }

        /// <summary>
        /// Refreshes the clicked ticker's display after a single click. It reads the unique id from
        /// the selected node or item and rebuilds the text with a trailing '*' when notes exist.
        /// The tooltip is copied from a freshly built default item. Group nodes carry an empty Tag,
        /// so clicking one returns early.
        /// </summary>
        private void TickerView_Click(object sender, EventArgs e)
        {
            string uniqueid = string.Empty;
            if (sender is TreeView)
            {

                TreeView tr = sender as TreeView;

                if (tr.SelectedNode != null)
                {
                    uniqueid = tr.SelectedNode.Tag.ToString();
                }
            }
            else if (sender is ListViewEx)
            {
                ListViewEx lv = sender as ListViewEx;

                ListView.SelectedListViewItemCollection items = lv.SelectedItems;

                if (items.Count == 1 && items[0].Tag != null)
                {
                    uniqueid = items[0].Tag.ToString();
                }
            }

            if (string.IsNullOrEmpty(uniqueid)) return;

            CounterInfo info = new CounterInfo(uniqueid);
            string tickerdisplay = info.Counter;
            // For example, ticker ABC with a saved note shows as "ABC*". FRemoveButton_Click
            // strips the '*' again to get the ticker back.
            if (cache_.Notes.isExist(info.Counter))
            {
                tickerdisplay += "*";
            }

            if (sender is TreeView)
            {

                TreeView tr = sender as TreeView;

                TreeNode tn = tr.SelectedNode;

                if (tr.SelectedNode != null)
                {
                    // The default item is built with no target list and is used here only for its
                    // tooltip text.
                    ListViewItem defaultitem = getDefaultItem_(info, null);
                    tn.Text = tickerdisplay;
                    tn.ToolTipText = defaultitem.ToolTipText;
                }
            }
            else if (sender is ListViewEx)
            {
                ListViewEx lv = sender as ListViewEx;

                ListView.SelectedListViewItemCollection items = lv.SelectedItems;

                if (items.Count == 1)
                {
                    ListViewItem defaultitem = getDefaultItem_(info, null);
                    items[0].Text = tickerdisplay;
                    items[0].ToolTipText = defaultitem.ToolTipText;
                }
            }
        }

        /// <summary>
        /// Reloads the lists for a new egalmeza selection. The popup menu's extra items are
        /// stripped first and attached again in finally. The reload and OnFolderChanged run only
        /// when the index differs from selectexch_index_, so selecting the same index again does
        /// nothing.
        /// </summary>
        private void ComboBoxEgalmeza_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;

            int currentselect = cb.SelectedIndex;
            if (currentselect == -1) return;

            attachPopupMenu_(false);
            try
            {
                //prevent infinite loop
                if (selectexch_index_ != currentselect)
                {
                    listDefault_(false);
                    if (OnFolderChanged != null) OnFolderChanged(cb.SelectedIndex);
                    // The index is updated only after the reload and the event. If either throws,
                    // the next selection of this index reloads again.
                    selectexch_index_ = currentselect;
                }
            }
            finally
            {
                attachPopupMenu_(true);
            }
        }

        /// <summary>
        /// Toggles the list's sort order and installs a PriceViewSort for the clicked column. The
        /// if assigns Ascending from the current order and then tests it. A list sorted ascending
        /// gets Ascending true on the sorter and its Sorting switched to Descending; any other
        /// order gets the reverse.
        /// </summary>
        private void ListViewEx_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListViewEx lv = sender as ListViewEx;
            PriceViewSort ListViewItemSorter = new PriceViewSort();
            ListViewItemSorter.Column = e.Column;

            lv.SuspendLayout();
            try
            {
                if (ListViewItemSorter.Ascending = lv.Sorting == SortOrder.Ascending)
                {
                    lv.Sorting = SortOrder.Descending;
                }
                else
                {
                    lv.Sorting = SortOrder.Ascending;
                }

                // Assigning ListViewItemSorter makes the list view sort again with the new
                // comparer.
                lv.ListViewItemSorter = ListViewItemSorter;
            }
            finally
            {
                lv.ResumeLayout();
            }
        }

        /// <summary>
        /// Builds or strips the context menu items that the ticker list and tree share. If the
        /// extra items already exist and the cache is offline, a re-attach leaves them as they are.
        /// If the cache is online, or when detaching, items are removed from the end down to index
        /// 1.
        /// </summary>
        private void attachPopupMenu_(bool isAttach)
        {
            ContextMenuStrip popup = PopupMenu;

            // A count of one means only the designer's "Add to favorite" item exists, so the
            // Delete, Export and, when the egalmeza id is above zero, Edit items are built once
            // here.
            if (popup.Items.Count == 1)
            {

                ToolStripMenuItem delmnu = new ToolStripMenuItem("Delete");
                delmnu.Tag = "delete";
                delmnu.Click += new EventHandler(ListViewSubItem_Click);
                popup.Items.Add(delmnu);

                ToolStripMenuItem exportmnu = new ToolStripMenuItem("Export to...");
                exportmnu.Tag = "export";
                exportmnu.Click += new EventHandler(ListViewSubItem_Click);
                popup.Items.Add(exportmnu);

                // The egalmeza id of the current short name decides whether the Edit item is
                // offered; an id of zero or below leaves it out.
                if (cache_.GetExchId(cache_.ExchFolderShortName) > 0)
                {
                    ToolStripMenuItem editmnu = new ToolStripMenuItem("Edit details...");
                    editmnu.Tag = "editfund";
                    editmnu.Click += new EventHandler(ListViewSubItem_Click);
                    popup.Items.Add(editmnu);
                }
            }
            else if (cache_.isOnline || !isAttach) //for online: unbind previous binding
            {
                // Walking backwards keeps the indexes valid while RemoveAt shrinks the collection.
                // Stopping at i > 0 keeps the first item, "Add to favorite".
                for (int i = popup.Items.Count - 1; i > 0; i--)
                {
                    (popup.Items[0] as ToolStripMenuItem).Click -= new EventHandler(ListViewSubItem_Click);
                    popup.Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs the Delete, Export or Edit action from the popup menu on the selected ticker of
        /// whichever ticker view is visible. The action comes from the lower-cased Tag set in
        /// attachPopupMenu_, and the ticker code is parsed from the selected item's unique id.
        /// </summary>
        private void ListViewSubItem_Click(object sender, EventArgs e)
        {
            if ((sender as ToolStripMenuItem).Tag == null) return;

            string action = (sender as ToolStripMenuItem).Tag.ToString().ToLower();

            Control control = null;
            // Only one of the list and the tree is shown at a time, so visibility picks where the
            // selection is read from.
            if (TickerListView.Visible)
            {
                control = TickerListView;
            }
            else
            {
                control = TickerTreeView;
            }

            string uniqueid = getUniqueId_(control);
            string counter = new CounterInfo(uniqueid).Counter;

            if (action == "delete")
            {
                // An empty id means that nothing is selected, or that a group node is selected in
                // the tree.
                if (string.IsNullOrEmpty(uniqueid))
                {
                    MessageBox.Show(String.Format("No item selected for deletion."), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (MessageBox.Show(string.Format("Delete ticker [{0}] ?", counter), LocalConfig.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    TreeNode tn;
                    // The index and node are captured before cache_.Delete, so the same entry can
                    // be removed from the view and a neighbour selected afterwards.
                    int previsouindex = getSelectedIndex_(control, out tn);
                    // For a tree, the parent group node is kept so the selection can stay within
                    // the same letter group after the removal.
                    TreeNode parentnode = tn == null ? null : tn.Parent;
                    if (cache_.Delete(counter))
                    {
                        delSelectedIndex_(control, previsouindex, tn);
                        MessageBox.Show(String.Format("Ticker [{0}] successfully deleted.", counter), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // A grouped tree entry reselects inside its parent group. Otherwise the
                        // control itself reselects, one position up from the deleted index as
                        // setSelectedIndex_ computes it.
                        setSelectedIndex_(parentnode != null ? (object)parentnode : control, previsouindex);
                    }
                }
            }
            else if (action == "export")
            {
                if (ExportFolderDialog.ShowDialog() == DialogResult.OK)
                {
                    string foldername = ExportFolderDialog.SelectedPath + Path.DirectorySeparatorChar + counter;

                    // The online check comes after the folder dialog, so for an online cache the
                    // dialog still opens before this message.
                    if (cache_.isOnline)
                    {
                        MessageBox.Show("Online egalmeza does not support export at the moment.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    else if (GARDETOR.UI.Financial.CacheFactory.Create(session_.UserId, package_.GetUserType(session_), cache_.ExchFolder).Export(counter, counter, ExportFolderDialog.SelectedPath))
                    {
                        // Export runs on a new cache built for the same user, user type and
                        // egalmeza folder. The message appears only when Export returns true; a
                        // false result shows nothing.
                        MessageBox.Show(string.Format("Ticker [{0}] export to folder {1}", counter, ExportFolderDialog.SelectedPath), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else if (action == "editfund")
            {
                // A ticker already in the cached fund list is edited through TickerEdit. Otherwise
                // the user is asked whether to add new details.
                if (cache_.FundList.ContainsKey(counter))
                {
                    string exchshortname = cache_.ExchFolderShortName;
                    CounterFundInfo cachedFund = cache_.GetFund(counter);

                    // A new ExchCache loads the fund list of this egalmeza, so the edit dialog
                    // gets that list's entry for the ticker rather than the cached record.
                    ExchCache egalmeza = new ExchCache();
                    egalmeza.GetFundList(exchshortname);
                    // The egalmeza counts as supported unless the cached fund's egalmeza id is -1.
                    egalmeza.isSupported = cachedFund.Exch_id != -1 ? true : false;

                    CounterFundInfo inf=null;
                    if (egalmeza.isFound(counter)) inf = egalmeza[counter];

                    TickerEdit tickeredit = new TickerEdit();
                    try
                    {
                        // "A" adds details when the egalmeza's fund list lacks the ticker, and "E"
                        // edits the found entry.
                        tickeredit.Execute(inf == null ? "A" : "E", cachedFund.Exch_id, exchshortname, counter, inf);
                    }
                    finally
                    {
                        // TickerEdit is disposed in finally, whether Execute returns or throws.
                        tickeredit.Dispose();
                    }
                }
                else if (MessageBox.Show(string.Format("Ticker [{0}] details does not exists in this egalmeza, continue add ?", counter), LocalConfig.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The new record starts with only the egalmeza id and the ticker code.
                    // SingleAdd fills it by ref, and it is saved through CounterFundViewer only
                    // when SingleAdd returns true.
                    CounterFundInfo newcfg = new CounterFundInfo();
                    newcfg.Exch_id = cache_.GetExchId(cache_.ExchFolderShortName);
                    newcfg.Cntr_code = counter;

                    TickerEdit tickeredit = new TickerEdit();
                    try
                    {
                        if (tickeredit.SingleAdd(newcfg.Exch_id, cache_.ExchFolderShortName, ref newcfg))
                        {
                            CounterFundViewer fundvwr = new CounterFundViewer(newcfg.Exch_id, cache_.ExchFolderShortName);
                            if (fundvwr.Add(newcfg))
                            {
                                cache_.FundList = null;
                                MessageBox.Show("New ticker details added successfully.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                MessageBox.Show("Failed to add new ticker details. Please try again.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    finally
                    {
                        tickeredit.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Turns a double-click in any list or in the tree into a ticker choice. The ticker text
        /// goes into ComboBoxTicker and the egalmeza name is looked up by the id's folder index.
        /// Choices not made from history are added to history when that is enabled, and
        /// OnTicker_DoubleClick is raised. The finally block focuses the ticker box and selects its
        /// text on every path.
        /// </summary>
        private void tickerControl_DoubleClick(object sender, EventArgs e)
        {
            string uniqueid = getUniqueId_(sender);
            if (string.IsNullOrEmpty(uniqueid)) return;

            // Setting ComboBoxTicker.Text below would otherwise fire the type-ahead filter and
            // rebuild the list while the click is handled. The handler is added back in finally.
            if (filterOnChange_) ComboBoxTicker.TextChanged -= new EventHandler(TickerBox_TextChange);
            try
            {

                CounterInfo info = new CounterInfo(uniqueid);

                ComboBoxTicker.Text = info.Counter;
                string exchname = string.Empty;
                // A folder id outside the egalmeza list leaves exchname empty. Only a history
                // entry is removed for it; other lists still raise the event with an empty
                // egalmeza.
                if (info.FolderId >= 0 && info.FolderId < ComboBoxEgalmeza.Items.Count)
                {
                    exchname = ComboBoxEgalmeza.Items[info.FolderId].ToString();
                }
                else if (sender is ListViewEx && (sender as ListViewEx) == historyListView)
                {
                    MessageBox.Show(string.Format("Invalid ticker's egalmeza, ticker will be deleted."), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    delSelectedIndex_(sender);
                    return;
                }

                // Choices made from the history list are not inserted into history again.
                if (!(sender is ListViewEx && (sender as ListViewEx) == historyListView))
                {
                    ListViewItem nitem = getDefaultItem_(info, null);                    
                    if (config.general.isHistoryVw) hview_.Insert(exchname, nitem);
                }

                if (OnTicker_DoubleClick != null) OnTicker_DoubleClick(exchname, info);

            }
            finally
            {
                ComboBoxTicker.Focus();
                ComboBoxTicker.SelectAll();
                if (filterOnChange_) ComboBoxTicker.TextChanged += new EventHandler(TickerBox_TextChange);
            }
        }

        /// <summary>
        /// Builds one list item for a ticker through PriceListView, bound to BindTo when one is
        /// given. Online caches get only the text, notes and tooltip. Offline tickers found in
        /// SummaryList also get last value, change percent, volume and status, and tickers missing
        /// from it are marked "[new]".
        /// </summary>
        private ListViewItem getDefaultItem_(CounterInfo info, ListViewEx BindTo)
        {
            ListViewItem item = null;

            PriceListView lv = BindTo == null ? new PriceListView() : new PriceListView(BindTo);
            lv.isOnline = cache_.isOnline;
            lv.HiliNew = config.general.TickerVwHiliNew;
            lv.HiliNoUpdate = config.general.TickerVwHiliNoUpdate;

            bool hasnotes = cache_.Notes.isExist(info.Counter);
            string notes = hasnotes ? cache_.Notes[info.Counter] : string.Empty;
            string tooltip = getFundToolTip_(info.Counter);
            string tickerdisplay = hasnotes ? info.Counter + "*" : info.Counter;
            if (cache_.isOnline)
            {
                // Online items carry no price fields; an empty string takes the value slot.
                item = lv.Add(info.UniqueId, notes, tickerdisplay, string.Empty, tooltip);
            }
            else if (cache_.SummaryList.ContainsKey(info.Counter))
            {
                CounterInfo cache = cache_.SummaryList[info.Counter];
                item = lv.Add(info.UniqueId, notes, tickerdisplay, cache.Last_val, cache.Change_perc, cache.Volume_val, cache.Status, tooltip);
            }
            else
            {
                item = lv.Add(info.UniqueId, notes, tickerdisplay, "[new]", tooltip);
            }

            return item;
        }

        /// <summary>
        /// Returns three lines of name, market category and profile from the fund list. It returns
        /// an empty string when the ticker has no fund entry.
        /// </summary>
        private string getFundToolTip_(string Ticker)
        {
            string tooltip = string.Empty;
            if (cache_.FundList.ContainsKey(Ticker))
            {
                CounterFundInfo cfg = cache_.FundList[Ticker];
                tooltip = string.Format("Name: {0}\nCategory: {1}\nProfile: {2}", cfg.Cntr_desc, cfg.Market_cat, cfg.Profile);
            }
            return tooltip;
        }

        /// <summary>
        /// Reads the unique id from the single selected list item or from the selected tree node.
        /// It returns an empty string when zero or several items are selected, when no node is
        /// selected, or when a group node with an empty Tag is selected.
        /// </summary>
        private string getUniqueId_(object sender)
        {
            string unid = string.Empty;

            if (sender is ListViewEx)
            {
                ListViewEx lv = sender as ListViewEx;
                int selitems = lv.SelectedItems.Count;

                if (selitems == 1)
                {
                    unid = lv.SelectedItems[0].Tag.ToString();
                }
            }
            else if (sender is TreeView)
            {
                TreeView tv = sender as TreeView;
                string currentunid = tv.SelectedNode == null ? string.Empty : tv.SelectedNode.Tag.ToString();
                if (string.IsNullOrEmpty(currentunid)) return unid;

                if (tv.SelectedNode != null)
                {
                    unid = currentunid;
                }
            }

            return unid;
        }

        /// <summary>
        /// Return the selected index
        /// </summary>
        private int getSelectedIndex_(object sender, out TreeNode node)
        {
            // Returns the list index of the single selected item, or -1 when zero or several are
            // selected. For a tree it returns the node's index within its parent's collection and
            // hands the node back through node.
            node = null;

            int selectedindex = -1;
            if (sender is ListViewEx)
            {
                ListViewEx lv = sender as ListViewEx;
                int selitems = lv.SelectedItems.Count;

                if (selitems == 1)
                {
                    selectedindex = lv.SelectedItems[0].Index;
                }
            }
            else if (sender is TreeView)
            {
                TreeView tv = sender as TreeView;
                node = tv.SelectedNode;
                selectedindex = tv.SelectedNode.Index;
            }

            return selectedindex;
        }

        /// <summary>
        /// Removes the entry captured by getSelectedIndex_: by index from a list, or the node
        /// itself from a tree. Removing through tv.Nodes also works for a child node, because
        /// TreeNodeCollection.Remove calls the node's own Remove.
        /// </summary>
        private void delSelectedIndex_(object sender, int selectedindex, TreeNode node)
        {
            if (sender is ListViewEx)
            {
                ListViewEx lv = sender as ListViewEx;

                lv.Items.RemoveAt(selectedindex);
            }
            else if (sender is TreeView && node != null)
            {
                TreeView tv = sender as TreeView;

                tv.Nodes.Remove(node);
            }
        }

        /// <summary>
        /// Removes the first selected list item. It is used when a history entry's folder id is out
        /// of range, and it ignores trees.
        /// </summary>
        private void delSelectedIndex_(object sender)
        {
            if (sender is ListViewEx)
            {
                ListViewEx lv = sender as ListViewEx;

                if (lv.SelectedItems.Count > 0) lv.Items.RemoveAt(lv.SelectedItems[0].Index);
            }
        }

        /// <summary>
        /// Selects the neighbour of a removed entry. The index moves up one when it is above 1 and
        /// becomes 0 otherwise: a deleted index 3 selects 2, while a deleted 1 or 0 selects 0. For
        /// a parent TreeNode it selects the child at that index if one exists, or the parent node
        /// itself when the group has become too small.
        /// </summary>
        private void setSelectedIndex_(object sender, int selectedindex)
        {
            selectedindex = selectedindex > 1 ? selectedindex - 1 : 0;

            if (sender is ListViewEx)
            {
                ListViewEx lv = sender as ListViewEx;
                lv.SelectedItems.Clear();
                if (lv.Items.Count > 0)
                {
                    lv.Items[selectedindex].Selected = true;
                }
            }
            else if (sender is TreeView)
            {
                TreeView tv = sender as TreeView;

                if (tv.Nodes.Count > 0) tv.SelectedNode = tv.Nodes[selectedindex];
            }
            else if (sender is TreeNode)
            {
                TreeNode pn = sender as TreeNode;

                if (pn.TreeView != null)
                {
                    pn.TreeView.SelectedNode = pn.Nodes.Count > selectedindex ? pn.Nodes[selectedindex] : pn;
                }
            }
        }

        private void ComboBoxTicker_KeyDown(object sender, KeyEventArgs e)
        {
            // Key value 13 is Enter, which opens the typed ticker the same way the chart button
            // does.
            if (e.KeyValue == 13) ChartButton_Click(sender, null);
        }

        /// <summary>
        /// Opens the ticker typed in ComboBoxTicker if it appears in list_. It records the ticker
        /// in history when history is enabled and raises OnTicker_DoubleClick with the egalmeza
        /// combo box text. A ticker not in list_ gets an invalid-ticker message.
        /// </summary>
        private void ChartButton_Click(object sender, EventArgs e)
        {
            // Input and list are compared trimmed and upper-cased, so " abc " finds "abc".
            // The loop does not stop, so the last match in list_ wins.
            string counter = ComboBoxTicker.Text.Trim().ToUpper();
            bool isSupportedTicker = false;
            CounterInfo ticker = null;
            try
            {
                foreach (CounterInfo info in list_)
                {
                    if (info.Counter.ToUpper() == counter)
                    {
                        ticker = info;
                        isSupportedTicker = true;
                    }
                }

                if (isSupportedTicker)
                {
                    ListViewItem nitem = getDefaultItem_(ticker, null);
                    if (config.general.isHistoryVw) hview_.Insert(ComboBoxEgalmeza.Text, nitem);

                    if (OnTicker_DoubleClick != null) OnTicker_DoubleClick(ComboBoxEgalmeza.Text, ticker);
                }
                else
                {
                    MessageBox.Show("Invalid ticker selected.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                ComboBoxTicker.Focus();
                ComboBoxTicker.SelectAll();
            }
        }

        /// <summary>
        /// Asks with No as the default button, then deletes every favourite through LWatchlist and
        /// clears the view directly instead of reloading it.
        /// </summary>
        private void FRemoveAllButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Remove ALL favorites from list ?",
                LocalConfig.ProductName, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                new LWatchlist(cache_).DeleteAll();
                ListViewFav.Items.Clear();
            }
        }

        /// <summary>
        /// Removes the single selected favourite and does nothing when zero or several items are
        /// selected. The '*' notes marker is dropped from the display text to recover the ticker
        /// code. The list is then rebuilt from cache_.Favorites through loadWatchlist_.
        /// </summary>
        private void FRemoveButton_Click(object sender, EventArgs e)
        {
            ListView lv = ListViewFav;
            int selitems = lv.SelectedItems.Count;
            if (selitems == 1)
            {
                ListViewItem selectititem = lv.SelectedItems[0];
                string fName = selectititem.Text.Replace("*", string.Empty);

                new LWatchlist(cache_).Delete(fName);
                loadWatchlist_();
            }
        }

        /// <summary>
        /// Type-ahead filter for the 'F' option; with the filter off it does nothing. The text
        /// comes from a TextBox or ComboBox sender, and an empty keyword restores the full list.
        /// Otherwise every ticker in list_ whose code starts with the keyword, ignoring case, is
        /// added through a PriceListView bound to TickerListView. For example, "ab" matches "ABC"
        /// but not "CAB".
        /// </summary>
        private void TickerBox_TextChange(object sender, EventArgs e)
        {
            string keyword = string.Empty; 
            if (sender is TextBox) keyword = (sender as TextBox).Text;
            else if (sender is ComboBox) keyword = (sender as ComboBox).Text;

            int keywordLength = keyword.Length;
            if (filterOnChange_)
            {
                if (keywordLength == 0)
                {
                    listAll_(false);
                    return;
                }

                // A non-empty keyword shows the flat list, even if the tree was visible.
                TickerTreeView.Visible = false;

                ListViewEx lv = TickerListView;
                PriceListView pvw = new PriceListView(lv);
                pvw.isOnline = cache_.isOnline;
                pvw.HiliNew = config.general.TickerVwHiliNew;
                pvw.HiliNoUpdate = config.general.TickerVwHiliNoUpdate;

                TickerListView.SuspendLayout();
                try
                {
                    string counter; bool hasnotes; string notes;string tooltip;string tickerdisplay; CounterInfo cache;
                    foreach (CounterInfo info in list_)
                    {
                        counter = info.Counter;

                        // The length check comes first, so Substring never runs past a ticker
                        // shorter than the keyword: keyword "ABCD" skips ticker "ABC".
                        if (counter.Length >= keywordLength && counter.Substring(0, keywordLength).ToLower() == keyword.ToLower())
                        {
                            hasnotes = cache_.Notes.isExist(info.Counter);
                            notes = hasnotes ? cache_.Notes[info.Counter] : string.Empty;
                            tooltip = getFundToolTip_(info.Counter);
                            tickerdisplay = hasnotes ? info.Counter + "*" : info.Counter;

                            if (cache_.SummaryList.ContainsKey(info.Counter))
                            {
                                cache = cache_.SummaryList[info.Counter];
                                pvw.Add(info.UniqueId,
                                    notes,
                                    tickerdisplay,
                                    cache.Last_val,
                                    cache.Change_perc,
                                    cache.Volume_val,
                                    cache.Status,
                                    tooltip);
                            }
                            else
                            {
                                pvw.Add(info.UniqueId,
                                    notes,
                                    tickerdisplay,
                                    "[new]",
                                    tooltip);
                            }
                        }
                    }
                }
                finally
                {
                    TickerListView.ResumeLayout();
                }
            }
        }

        #region PAGE VIEW

        //page view logic
        public string PageVwOrder
        {
            // Passes the tab order string to and from the TabControlDrag; the designer starts it
            // empty.
            set { TabControl1.TabSequence = value; }
            get { return TabControl1.TabSequence; }
        }

        /// <summary>
        /// Lists the current tab page names in display order, lower-cased and comma separated.
        /// </summary>
        public string TabNameString
        {
            get
            {
                string Sequence = string.Empty;
                // Pages removed by the IsHistoryVw, IsStockScan or IsPortfolio setters are not in
                // TabPages and are left out: e.g. "tabpageegalmeza,tabpagefav".
                foreach (TabPage eachPage in TabControl1.TabPages)
                {
                    if (!string.IsNullOrEmpty(Sequence)) Sequence += ",";
                    Sequence += eachPage.Name.ToLower();
                }

                return Sequence;
            }
        }

        /// <summary>
        /// Like TabNameString, but with the visible captions kept in their own case. After a scan
        /// list of three is loaded it reads, for example, "Egalmeza,Favorites,Scan result (3)".
        /// </summary>
        public string TabTextString
        {
            get
            {
                string Sequence = string.Empty;
                foreach (TabPage eachPage in TabControl1.TabPages)
                {
                    if (!string.IsNullOrEmpty(Sequence)) Sequence += ",";
                    Sequence += eachPage.Text;
                }

                return Sequence;
            }
        }

        #endregion PAGE VIEW

        #region TICKER GROUPING

        /// <summary>
        /// Both the getter and the setter run flagTickerListType_, so reading the property also
        /// rebuilds the ticker view. The setter stores the new letter in config.chart after the
        /// view has been rebuilt.
        /// </summary>
        private string UITickerListType
        {
            get 
            {
                flagTickerListType_(config.chart.TickerListType);
                return config.chart.TickerListType;
            }
            set 
            {                
                flagTickerListType_(value);
                config.chart.TickerListType = value;
            }
        }

        /// <summary>
        /// Clears all four checks and the filter flag, then applies one option. 'A' lists all
        /// tickers, 'N' lists only those with notes, and 'C' builds the A..Z tree. Any other value,
        /// including 'F' or an unknown string, turns on type-ahead filtering. The chosen item is
        /// checked and named in the drop-down's tooltip.
        /// </summary>
        private void flagTickerListType_(string value)
        {
            listAllMenuItem.Checked = false;
            listNoteMenuItem.Checked = false;
            categorizeTickerMenuItem.Checked = false;
            filterOnChangeMenuItem.Checked = false;
            ToolStripMenuItem checkitem = null;
            // filterOnChange_ is reset first, so only the default branch leaves filtering on.
            filterOnChange_ = false;

            switch (value)
            {
                case "A":
                    {
                        checkitem = listAllMenuItem;
                        listAll_(false);
                        break;
                    }
                case "N":
                    {
                        checkitem = listNoteMenuItem;
                        listAll_(true);
                        break;
                    }
                case "C":
                    {                        
                        checkitem = categorizeTickerMenuItem;
                        listByGroup_();
                        break;
                    }
                default:
                    {
                        // The filter branch does not rebuild the list; nothing changes until text
                        // is typed into the ticker box.
                        checkitem = filterOnChangeMenuItem;
                        filterOnChange_ = true;
                        ComboBoxTicker.Focus();
                        ComboBoxTicker.SelectAll();
                        break;
                    }                    
            }

            checkitem.Checked = true;
            groupStripDropDownButton.ToolTipText = "Group option: " + checkitem.Text;
        }

        #endregion TICKER GROUPING

        #region HELPER

        /// <summary>
        /// Reloads everything for the current egalmeza. It optionally clears history, points an
        /// offline cache at the combo box's folder index and copies cache_.Tickers into list_. It
        /// then refreshes the favourites and the scan results and puts the scan count in the tab
        /// caption. Offline with no folder selected, it returns before list_ is touched.
        /// </summary>
        private void listDefault_(bool isClearAll)
        {
            ETopPanel.Refresh();
            if (isClearAll) historyListView.Items.Clear();

            if (!cache_.isOnline)
            {
                int selectfolder_index = ComboBoxEgalmeza.SelectedIndex;

                if (selectfolder_index < 0) return;
                
                cache_.FolderId = selectfolder_index;
            }

            list_ = cache_.Tickers;

            // Reading UITickerListType rebuilds the ticker view for the stored option. For 'F' the
            // flat list is filled here too, because the filter branch shows nothing until text is
            // typed.
            string uitype = UITickerListType;
            if (uitype == "F") listAll_(false);

            loadWatchlist_();

            string[] counters = new string[]{};

            // An online advanced session reads scan data under "default"; otherwise it is read per
            // egalmeza short name.
            if (cache_.isOnline && package_.isFound(UserType.utEDYrAdvance))
            {
                counters = stockscan.GetData("default", "ScanData").Split(';');
            }
            else
            {
                counters = stockscan.GetData(cache_.ExchFolderShortName, "ScanData").Split(';');
            }

            List<CounterInfo> scanlist = new List<CounterInfo>();

            // Empty parts from the split, such as the one after a trailing ';', are skipped, and
            // each ticker is paired with the current folder id. "AB;CD;" therefore gives two
            // entries and the caption "Scan result (2)".
            foreach (string counter in counters)
            {
                if (string.IsNullOrEmpty(counter)) continue;

                scanlist.Add(new CounterInfo(cache_.FolderId,counter));
            }

            createView_(ListViewScan, scanlist);
            TabPageScan.Text = "Scan result (" + scanlist.Count + ")";
        }

        /// <summary>
        /// Builds the A..Z tree from list_, shows the tree in place of the flat list and refills
        /// ComboBoxTicker. Each ticker goes under a group keyed by its first character: symbols
        /// under "^(symbol)", digits under "0..9", and anything else under that character, so "ABC"
        /// and "AXE" share group "A". Counts are appended once all tickers are placed, e.g. "A
        /// (2)".
        /// </summary>
        private void listByGroup_()
        {
            TreeView tv = TickerTreeView;
            ComboBoxTicker.Items.Clear();

            tv.SuspendLayout();
            try
            {
                tv.Nodes.Clear();
                tv.Dock = DockStyle.Fill;
                tv.Visible = true;
                TickerListView.Visible = false;

                TreeNode mainNode = null;

                string mainNodeKey = string.Empty;
                string subNodeKey = string.Empty;

                bool hasnotes; TreeNode subNode; ListViewItem defaultitem; string containerkey;
                int index; TreeNode newNode;
                foreach (CounterInfo info in list_)
                {

                    ComboBoxTicker.Items.Add(info.Counter);
                    hasnotes = cache_.Notes.isExist(info.Counter);
                    subNode = getTickerNode(info.Counter, info.UniqueId, hasnotes);                    
                    defaultitem = getDefaultItem_(info,null);
                    subNode.ToolTipText = defaultitem.ToolTipText;

                    // Taking the first character assumes every ticker code is non-empty.
                    containerkey = info.Counter.Substring(0, 1);
                    // char.IsSymbol covers Unicode symbol characters such as '+' or '$'.
                    // Punctuation such as '.' or '-' falls to the last branch and gets its own
                    // group.
                    if (char.IsSymbol(info.Counter[0]))
                    {
                        mainNodeKey = "Tree_symbol";
                        containerkey = "^(symbol)";
                    }
                    else if (StringEx.IsNumber(containerkey))
                    {
                        mainNodeKey = "Tree_number";
                        containerkey = "0..9";
                    }
                    else
                    {
                        mainNodeKey = "Tree_" + containerkey;
                    }

                    index = tv.Nodes.IndexOfKey(mainNodeKey);
                    if (index > -1)
                    {
                        mainNode = tv.Nodes[index];
                        mainNode.Nodes.Add(subNode);
                    }
                    else
                    {
                        newNode = new TreeNode(containerkey);
                        // Group nodes get an empty Tag, so the click and menu handlers treat them
                        // as no selection.
                        newNode.Tag = string.Empty;
                        newNode.Name = mainNodeKey;
                        newNode.Nodes.Add(subNode);

                        newNode.Text = containerkey;

                        tv.Nodes.Add(newNode);
                    }
                }

                int cnt;
                foreach (TreeNode eachnode in tv.Nodes)
                {
                    cnt = eachnode.Nodes.Count;
                    eachnode.ToolTipText = string.Format("Total {0} = {1}", eachnode.Text, cnt);
                    eachnode.Text = string.Format("{0} ({1})", eachnode.Text, cnt);
                }
            }
            finally
            {
                // Sorting in finally orders the groups by their final text, which already includes
                // the count, e.g. "0..9 (4)" before "A (2)". The first group is then selected.
                tv.Sort();
                tv.ResumeLayout();
                if (tv.Nodes.Count > 0) tv.SelectedNode = tv.Nodes[0];
                tv.ShowRootLines = true;

                ComboBoxTicker.Focus();
                ComboBoxTicker.SelectAll();
            }
        }

        /// <summary>
        /// Fills TickerListView from list_ with price columns and shows it in place of the tree.
        /// The menu caption gets the item count, e.g. "List all tickers (12)" or "List ticker(s)
        /// with notes (3)".
        /// </summary>
        private void listAll_(bool isNotes)
        {
            TickerTreeView.Visible = false;
            TickerListView.Visible = true;

            ListViewEx lv = TickerListView; ComboBoxTicker.Items.Clear();
            lv.SuspendLayout();
            try
            {
                PriceListView pvw = new PriceListView(lv);
                pvw.isOnline = cache_.isOnline;
                pvw.HiliNew = config.general.TickerVwHiliNew;
                pvw.HiliNoUpdate = config.general.TickerVwHiliNoUpdate;

                bool hasnotes; string notes; string tickerdisplay; string tooltip; 
                CounterInfo cache;
                foreach (CounterInfo info in list_)
                {

                    ComboBoxTicker.Items.Add(info.Counter);

                    hasnotes = cache_.Notes.isExist(info.Counter);
                    notes = hasnotes ? cache_.Notes[info.Counter] : string.Empty;
                    tooltip = getFundToolTip_(info.Counter);
                    tickerdisplay = hasnotes ? info.Counter + "*" : info.Counter;

                    // The skip comes after the combo box add, so in notes-only mode the drop-down
                    // still holds every ticker.
                    if (isNotes && !hasnotes) continue;

                    if (cache_.SummaryList.ContainsKey(info.Counter))
                    {
                        cache = cache_.SummaryList[info.Counter];
                        pvw.Add(info.UniqueId,
                            notes,
                            tickerdisplay,
                            cache.Last_val,
                            cache.Change_perc,
                            cache.Volume_val,
                            cache.Status,
                            tooltip);
                    }
                    else
                    {
                        pvw.Add(info.UniqueId, 
                            notes, 
                            tickerdisplay, 
                            "[new]", 
                            tooltip);
                    }
                }
            }
            finally
            {
                lv.ResumeLayout();

                ComboBoxTicker.Focus();
                ComboBoxTicker.SelectAll();

                if (isNotes)
                {
                    listNoteMenuItem.Text = "List ticker(s) with notes (" + lv.Items.Count + ")";
                }
                else
                {
                    listAllMenuItem.Text = "List all tickers (" + lv.Items.Count + ")";
                }
            }
        }

        /// <summary>
        /// Load watchlist
        /// </summary>
        private void loadWatchlist_()
        {
            // Favourite codes come from cache_.Favorites. Empty entries are skipped, and each code
            // is paired with the current folder id before createView_ fills ListViewFav.
            List<CounterInfo> watchlist = new List<CounterInfo>();

            string[] counts = cache_.Favorites;
            //create CounterInfo for each value
            foreach (string counter in counts)
            {
                if (string.IsNullOrEmpty(counter)) continue;

                watchlist.Add(new CounterInfo(cache_.FolderId,counter));
            }

            createView_(ListViewFav, watchlist);
        }

        /// <summary>
        /// Adds one PriceListView row per ticker and is used for both the favourites and the scan
        /// lists. It uses summary values when SummaryList has the ticker and "[new]" otherwise;
        /// unlike getDefaultItem_, it has no separate online branch.
        /// </summary>
        private void createView_(ListViewEx control, List<CounterInfo> list)
        {
            PriceListView lv = new PriceListView(control);
            lv.isOnline = cache_.isOnline;
            lv.HiliNew = config.general.TickerVwHiliNew;
            lv.HiliNoUpdate = config.general.TickerVwHiliNoUpdate;

            bool hasnotes; string notes; string tickerdisplay; string tooltip;
            CounterInfo cache;
            foreach (CounterInfo info in list)
            {
                hasnotes = cache_.Notes.isExist(info.Counter);
                notes = hasnotes ? cache_.Notes[info.Counter] : string.Empty;
                tooltip = getFundToolTip_(info.Counter);
                tickerdisplay = hasnotes ? info.Counter + "*" : info.Counter;

                if (cache_.SummaryList.ContainsKey(info.Counter))
                {
                    cache = cache_.SummaryList[info.Counter];
                    lv.Add(info.UniqueId,
                        notes,
                        tickerdisplay,
                        cache.Last_val,
                        cache.Change_perc,
                        cache.Volume_val,
                        cache.Status,
                        tooltip);
                }
                else
                {
                    lv.Add(info.UniqueId,
                        notes,
                        tickerdisplay,
                        "[new]",
                        tooltip);
                }
            }
        }

        /// <summary>
        /// Get ticker node
        /// </summary>
        private TreeNode getTickerNode(string Ticker, string UniqueId, bool hasnotes)
        {
            // The unique id in Tag is what the click, menu and double-click handlers read back.
            // The tooltip is filled in later by listByGroup_.
            TreeNode node = new TreeNode();
            node.Tag = UniqueId;
            node.Text = hasnotes ? Ticker + "*" : Ticker;
            node.ToolTipText = string.Empty;

            return node; ;
        }

        #endregion HELPER

        #region PUBLIC

        public int FolderIndex
        {
            get
            {
                // Returns -1 both when no egalmezas are listed and when none is selected.
                if (ComboBoxEgalmeza.Items.Count == 0) return -1;

                if (ComboBoxEgalmeza.SelectedIndex >= 0)
                {
                    return ComboBoxEgalmeza.SelectedIndex;
                }
                else
                {
                    return -1;
                }
            }            
        }

        /// <summary>
        /// Returns the raw text of the ticker box, untrimmed and in the case it was typed.
        /// </summary>
        public string Ticker
        {
            get { return ComboBoxTicker.Text.ToString(); }
        }        

        /// <summary>
        /// Binds the control to a cache and session, and rebuilds the egalmeza combo box,
        /// favourites, tree and scan list while events are detached. On every path, including the
        /// early return, finally reloads the lists with history cleared and attaches the events
        /// again.
        /// </summary>
        public void Init(ICache cache, UserSession session)
        {
            cache_ = cache;
            session_ = session;

            package_ = new Package(session_.PackageList);

            attachEvents_(false);
            try
            {
                //init combobox
                ComboBoxEgalmeza.Items.Clear();

                //clear watchlist
                ListViewFav.Items.Clear();
                TickerTreeView.Nodes.Clear();
                ListViewScan.Items.Clear();

                // An online session with the advanced package shows a single egalmeza entry, drops
                // the extra popup items and hides the favourites buttons.
                if (cache.isOnline && package_.isFound(UserType.utEDYrAdvance))
                {
                    list_.Clear();
                    attachPopupMenu_(false);
                    ComboBoxEgalmeza.Items.Add(cache_.ExchFolderShortName);
                    ComboBoxEgalmeza.SelectedIndex = 0;
                    PanelFavTop.Visible = false;                    
                }
                else
                {
                    list_.Clear();
                    attachPopupMenu_(true);
                    foreach (string foldername in CacheFactory.NamedFolders)
                    {
                        ComboBoxEgalmeza.Items.Add(foldername);
                    }

                    // An empty egalmeza folder returns early, but finally still runs listDefault_
                    // and re-attaches events.
                    if (string.IsNullOrEmpty(cache.ExchFolder)) return;

                    string selectfolder = new DirectoryInfo(cache.ExchFolder).Name;
                    // IndexOf returns -1 when the folder name is not in the combo box. That leaves
                    // nothing selected, and listDefault_ then returns early for an offline cache.
                    int index = ComboBoxEgalmeza.Items.IndexOf(selectfolder);

                    ComboBoxEgalmeza.SelectedIndex = index;
                    PanelFavTop.Visible = true;
                }
            }
            finally
            {
                listDefault_(true);
                attachEvents_(true);
            }
        }

        #endregion PUBLIC

        #region POPUP MENU

        /// <summary>
        /// Adds the selected ticker from the visible list or tree to the favourites through
        /// LWatchlist, then reloads the favourites view. A ticker already among the favourites is
        /// refused by its code. An empty Tag, such as on a tree group node, gives the
        /// invalid-selection message.
        /// </summary>
        private void addToFavoriteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string unid = string.Empty;
            if (TickerListView.Visible)
            {
                ListViewEx lv = TickerListView;
                ListView.SelectedListViewItemCollection items = lv.SelectedItems;

                if (items.Count == 1)
                {
                    unid = items[0].Tag == null ? string.Empty : items[0].Tag.ToString();
                }
            }
            else if (TickerTreeView.Visible)
            {
                TreeView tr = TickerTreeView;
                if (tr.SelectedNode == null)
                {
                    MessageBox.Show("Please select ticker to add to favorite.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return; 
                }

                unid = tr.SelectedNode.Tag == null ? string.Empty : tr.SelectedNode.Tag.ToString();
            }

            if (string.IsNullOrEmpty(unid))
            {
                MessageBox.Show("Invalid ticker selection.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return; 
            }

            string selecteditem = unid.ToString();

            CounterInfo info = new CounterInfo(selecteditem);
            LWatchlist fav = new LWatchlist(cache_);
            if (fav.isExists(info.Counter))
            {
                MessageBox.Show(string.Format("Ticker [{0}] already exists in favorite.", info.Counter), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            fav.Add(info.Counter);
            loadWatchlist_();         
        }

        #endregion POPUP MENU
    }
}
