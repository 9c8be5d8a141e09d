/*
 * Manages portfolios (PortMaster) and their items (PortItem), stored as three files under
 * PORT_FOLDER, and computes each portfolio's totals. Masters load lazily into masterindexes_ and
 * items into itemlist_. Loading a master pulls its items, refreshes their prices from a cache
 * chosen by the current portfolio's egalmeza, and sums them into the master through ItemValueSum.
 * Edits arrive as a DataTable: calculate_ rebuilds the item list as all other portfolios' items
 * plus the table's rows and, when saving, writes both files. CurrentPortMaster is shared state
 * that picks the cache and is the target of Delete and Calculate; the indexer and Add set it.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;

using GARDETOR.Systems.Common;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Financial;
using GARDETOR.Data.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// masterindexes_, itemlist_ and subitemlist_ are in-memory copies that go back to disk only
    /// through Save(DataTable) and Delete.
    /// </summary>
    public sealed class PortHandler : DataViewMaster
    {
        #region Properties

        /// <summary>
        /// Paths of the stores inside PORT_FOLDER; each access builds the string anew.
        /// </summary>
        public string FilePortMaster
        {
            get { return PORT_FOLDER + System.IO.Path.DirectorySeparatorChar + "portmaster.xml"; }
        }
        public string FilePortItem
        {
            get { return PORT_FOLDER + System.IO.Path.DirectorySeparatorChar + "portitem.xml"; }
        }
        public string FileColumnView
        {
            get { return PORT_FOLDER + System.IO.Path.DirectorySeparatorChar + "portcolumnview.xml"; }
        }

        #endregion

        #region Initial method

        /// <summary>
        /// The session supplies the user id, the online state and the user type lookup that
        /// GetCache uses to create a cache.
        /// </summary>
        public PortHandler(UserSession us)
        {
            us_ = us;
        }

        #endregion

        #region Variables & Properties

        private UserSession us_;
        /// <summary>
        /// Built lazily by GetCache; stays null when no local folder exists and the session is
        /// offline.
        /// </summary>
        private ICache cache_ = null;

        private LocalConfig config_ = new LocalConfig();

        /// <summary>
        /// MasterId to portfolio; null until first loaded, then edited in place by Add, Delete and
        /// calculate_.
        /// </summary>
        private Dictionary<int, PortMaster> masterindexes_;
        /// <summary>
        /// Items of the portfolio last opened by the indexer or edited by calculate_; Calculate()
        /// sums these into the current portfolio.
        /// </summary>
        private List<PortItem> subitemlist_;

        /// <summary>
        /// Items of all portfolios, with each portfolio's items kept together in one run; getItems_
        /// relies on that order.
        /// </summary>
        private List<PortItem> itemlist_;

        private bool ismodified_ = false;
        private PortMaster portmaster_;

        /// <summary>
        /// Egalmeza that cache_ was last built for.
        /// </summary>
        private string lastegalmeza_ = string.Empty;

        #endregion Variables & Properties

        #region Public methods

        /// <summary>
        /// Uses CurrentPortMaster, so it returns null while no portfolio is current.
        /// </summary>
        public ICache GetCache()
        {
            return GetCache(CurrentPortMaster);
        }

        /// <summary>
        /// A null p returns null without touching cache_. If creation throws, the exception
        /// propagates after lastegalmeza_ is updated and cache_ keeps its earlier value, so a later
        /// call for the same egalmeza only retries when cache_ is null.
        /// </summary>
        public ICache GetCache(PortMaster p)
        {
            if (p == null)
            {
                return null;
            }

            string exch = p.Egalmeza;
            // The cache is rebuilt only when none exists yet or the portfolio's egalmeza differs
            // from the last one asked for; switching between portfolios on the same egalmeza
            // reuses it.
            if ((cache_ == null) || (lastegalmeza_ != exch))
            {
                try
                {
                    string dir = System.IO.Path.Combine(config_.folder.DataFolder, exch);
                    UserType ut = new Package().GetUserType(us_);

                    // A local data folder for the egalmeza takes precedence; only without one, and
                    // only while the session is online, is an online cache created. Otherwise no
                    // cache is used.
                    if (System.IO.Directory.Exists(dir))
                    {
                        cache_ = CacheFactory.Create(us_.UserId, ut, dir);
                    }
                    else
                    {
                        if (us_.IsOnline)
                        {
                            cache_ = CacheFactory.Create(us_.UserId, ut);
                        }
                        else
                        {
                            cache_ = null;
                        }
                    }
                }
                finally
                {
                    // The egalmeza is recorded even when creation throws or no cache is made.
                    lastegalmeza_ = exch;
                }
            }
            return cache_;
        }
        /// <summary>
        /// Writes Last, Volume and Change from the counter info into p itself and returns that same
        /// object, so items held in ItemList change in place. With no cache the item comes back
        /// unchanged.
        /// </summary>
        public PortItem GetReference(PortItem p)
        {
            PortItem item = p;
            ICache cache = GetCache();
            if (cache != null)
            {
                CounterInfo ci = cache.GetCounterInfo(p.Cntr_code);

                p.Last = ci.Last_val;
                p.Volume = ci.Volume_val;
                p.Change = ci.Change_val;
            }
            return item;
        }
        /// <summary>
        /// Like GetReference(PortItem) but also hands out the counter and fund info, and it sets
        /// Last and Volume only. The fund info starts with "(unavailable)" description and
        /// category, replaced only when the cache's FundList has the counter code. Calculate runs
        /// in finally, so derived values are recomputed even when a cache lookup throws; the
        /// exception still propagates.
        /// </summary>
        public PortItem GetReference(PortItem p, out CounterInfo info, out CounterFundInfo fundinfo)
        {
            PortItem item = p;
            info = new CounterInfo();
            fundinfo = new CounterFundInfo();
            fundinfo.Cntr_desc = "(unavailable)"; fundinfo.Market_cat = "(unavailable)";

            ICache cache = GetCache();
            try
            {
                if (cache != null)
                {
                    info = cache.GetCounterInfo(p.Cntr_code);

                    p.Last = info.Last_val;
                    p.Volume = info.Volume_val;

                    if (cache.FundList.ContainsKey(p.Cntr_code))
                    {
                        fundinfo.Cntr_desc = cache.FundList[p.Cntr_code].Cntr_desc;
                        fundinfo.Market_cat = cache.FundList[p.Cntr_code].Market_cat;
                    }
                }
            }
            finally
            {
                item.Calculate(config_.general.DaysInMonth);
            }
            return item;
        }
        /// <summary>
        /// Finds the portfolio by linear search over MasterList. On a match it becomes
        /// CurrentPortMaster and subitemlist_ is reloaded with its items, their prices refreshed
        /// and totals summed. With no match it returns null and leaves both unchanged.
        /// </summary>
        public PortMaster this[int MasterId]
        {
            get
            {
                PortMaster pm = null;
                List<PortMaster> list = MasterList;
                foreach (PortMaster item in list)
                {
                    if (item.MasterId == MasterId)
                    {
                        pm = item;
                        CurrentPortMaster = item;
                        break;
                    }
                }
                if (pm != null)
                {
                    subitemlist_ = getItems_(pm);
                }
                return pm;
            }
        }

        /// <summary>
        /// Returns the file text, or an empty string when the file is missing or fails
        /// ConfigHandler.isValid; read errors propagate to the caller.
        /// </summary>
        private string getcontent_(string Filename)
        {
            string content = string.Empty;
            try
            {
                if (!System.IO.File.Exists(Filename))
                {
                    return content;
                }

                content = FileEx.Read(Filename);
                if (!ConfigHandler.isValid(content))
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return content;
        }
        /// <summary>
        /// Names are compared after lowercasing both sides, so case is ignored; the masters are
        /// loaded on first use.
        /// </summary>
        public bool isExists(string PortMasterName)
        {
            bool retval = false;
            foreach (KeyValuePair<int, PortMaster> pair in MasterIndexes)
            {
                if ((pair.Value != null) && pair.Value.Name.ToLower() == PortMasterName.ToLower())
                {
                    retval = true; ;
                    break;
                }
            }
            return retval;
        }
        /// <summary>
        /// After the first load it returns a new list over the dictionary's values, so adding to or
        /// removing from it leaves masterindexes_ alone, while the PortMaster objects themselves
        /// are shared.
        /// </summary>
        public List<PortMaster> MasterList
        {
            get
            {
                List<PortMaster> list = new List<PortMaster>();
                if (masterindexes_ == null)
                {
                    list = loadMasterIndexes_();
                }
                else
                {
                    foreach (KeyValuePair<int, PortMaster> pair in masterindexes_)
                    {
                        list.Add(pair.Value);
                    }
                }
                return list;
            }
        }
        public Dictionary<int, PortMaster> MasterIndexes
        {
            get
            {
                if (masterindexes_ == null)
                {
                    loadMasterIndexes_();
                }
                return masterindexes_;
            }
        }
        /// <summary>
        /// Replaces masterindexes_ with what the file holds, dropping any in-memory entries, and
        /// loads and sums each portfolio's items. masterindexes_ is assigned before the loop
        /// because getItems_ and sumPortItemList_ read it. A MasterId repeated in the file makes
        /// Dictionary.Add throw.
        /// </summary>
        private List<PortMaster> loadMasterIndexes_()
        {
            string content = getcontent_(FilePortMaster);
            masterindexes_ = new Dictionary<int, PortMaster>();
            // getcontent_ gives an empty string for a missing or invalid file: no portfolios then.
            List<PortMaster> list = string.IsNullOrEmpty(content) ? new List<PortMaster>() : new PortMasterList(ViewConfig.general.UserEmail, content).List;
            foreach (PortMaster pm in list)
            {
                masterindexes_.Add(pm.MasterId, pm);
                List<PortItem> itemlist = getItems_(pm);
                sumPortItemList_(pm.MasterId, itemlist);
            }
            return list;
        }
        /// <summary>
        /// Replaced by the indexer and rebuilt by calculate_; Delete clears it.
        /// </summary>
        public List<PortItem> SubItemList {
            get { return subitemlist_; }
            set { subitemlist_ = value; }
        }

        /// <summary>
        /// Read once and cached; Delete and calculate_ replace the cached list. Content failing the
        /// check yields an empty list.
        /// </summary>
        public List<PortItem> ItemList
        {
            get
            {
                if (itemlist_ == null)
                {
                    string content = getcontent_(FilePortItem);
                    if (ConfigHandler.isValid(content))
                    {
                        itemlist_ = new PortItemList(ViewConfig.general.UserEmail, content).List;
                    }
                    else
                    {
                        itemlist_ = new List<PortItem>();
                    }
                }
                return itemlist_;
            }
        }
        /// <summary>
        /// Collects p's items in ItemList order, refreshing each one's prices from p's cache, and
        /// sums them into p when any are found. The scan stops at the first item of another
        /// portfolio after a match, so only the first run counts: for MasterIds 1, 2, 2, 3, 2 and p
        /// of 2 it takes the second and third items and stops at the 3.
        /// </summary>
        private List<PortItem> getItems_(PortMaster p)
        {
            List<PortItem> items = new List<PortItem>();
            bool isFoundParent = false;
            PortItem item;
            PortMaster previous = CurrentPortMaster;
            foreach (PortItem pair in ItemList)
            {
                if (pair.MasterId == p.MasterId)
                {
                    if (!isFoundParent)
                    {
                        isFoundParent = true;
                    }
                    // Set before each GetReference, which uses CurrentPortMaster's egalmeza to
                    // choose the cache; the caller's current portfolio is restored after the
                    // loop.
                    CurrentPortMaster = p;
                    item = GetReference(pair);
                    items.Add(item);
                }
                if ((isFoundParent) && (pair.MasterId != p.MasterId))
                {
                    break;
                }
            }
            CurrentPortMaster = previous;
            if (items.Count > 0)
            {
                sumPortItemList_(p.MasterId, items);
            }
            return items;
        }
        public bool isModified {
            get { return ismodified_; }
            set { ismodified_ = value; }
        }
        public PortMaster CurrentPortMaster
        {
            get { return portmaster_; }
            set { portmaster_ = value; }
        }
        /// <summary>
        /// Builds a table with No, Properties and Value columns and one row per public instance
        /// property of PortMaster. A column in fields whose ColumnName matches the property name,
        /// ignoring case, supplies the caption and drops the row when not visible. Properties whose
        /// first CustomPropertyAttr has isSystem set are left out. A null p or null value shows
        /// "(empty)".
        /// </summary>
        public DataTable GetPortMasterSummary(List<DataTableExCol> fields, PortMaster p)
        {
            DataTableEx dte = new DataTableEx();
            dte.AddAutoIncrementColumn("No", "No");
            dte.AddColumn(new DataTableExCol("Properties", "Properties", typeof(string), true));
            dte.AddColumn(new DataTableExCol("Value", "Value", typeof(string), true));
            DataTable table = dte.Table;
            try
            {
                PropertyInfo[] propslit = typeof(PortMaster).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (PropertyInfo pi in propslit)
                {
                    string caption = pi.Name;
                    bool visible = true;
                    foreach (DataTableExCol col in fields)
                    {
                        if (col.ColumnName.ToLower() == pi.Name.ToLower())
                        {
                            caption = col.Caption;
                            visible = col.isVisible;
                            break;
                        }
                    }
                    if (!visible)
                    {
                        continue;
                    }

                    object[] lit = pi.GetCustomAttributes(typeof(CustomPropertyAttr), false);
                    if ((lit.Length > 0) && (lit[0] as CustomPropertyAttr).isSystem)
                    {
                        continue;
                    }

                    string value = "(empty)";
                    object val = (p == null) ? null : pi.GetValue(p, null);
                    if (val != null)
                    {
                        // Decimals and doubles both pass through decimal before formatting with
                        // PriceFormat; ints use VolFormat and bools show Yes or No.
                        if ((val.GetType() == typeof(decimal)) || (val.GetType() == typeof(double)))
                        {
                            decimal m = System.Convert.ToDecimal(val);
                            value = m.ToString(AppInfo.PriceFormat);
                        }
                        else if (val.GetType() == typeof(float))
                        {
                            float f = System.Convert.ToSingle(val);
                            value = f.ToString(AppInfo.PriceFormat);
                        }
                        else if (val.GetType() == typeof(int))
                        {

                            int u = System.Convert.ToInt32(val);
                            value = u.ToString(AppInfo.VolFormat);
                        }
                        else if (val.GetType() == typeof(bool))
                        {
                            value = System.Convert.ToBoolean(val) ? "Yes" : "No";
                        }
                        else
                        {
                            value = val.ToString();
                        }
                    }
                    table.Rows.Add(new object[] { null, caption, value });
                }
            }
            finally
            {
                // Marks the rows unchanged; runs even when a property read throws, and that
                // exception still propagates.
                table.AcceptChanges();
            }

            return table;
        }
        /// <summary>
        /// Reloads the masters from disk on each call through loadMasterIndexes_, so masterindexes_
        /// is rebuilt and entries added in memory but not yet written drop out of it.
        /// </summary>
        public DataTable GetPortMasterList()
        {
            DataTableEx dte = new DataTableEx();
            dte.AddColumn(new DataTableExCol("masterid", typeof(int), true, false));
            dte.AddColumn(new DataTableExCol("name", "Name", typeof(string), true, true));
            dte.AddColumn(new DataTableExCol("egalmeza", "Egalmeza", typeof(string), true, true));
            dte.AddColumn(new DataTableExCol("totalmarketvalue", "Total market value", typeof(double), true, true));
            dte.AddColumn(new DataTableExCol("gainloss", "Gain/loss", typeof(string), true, true));
            DataTable table = dte.Table;
            try
            {
                List<PortMaster> list = loadMasterIndexes_();
                string all=string.Empty;
                // The "All" row, with MasterId -1 and zero value, appears only when there are at
                // least two portfolios.
                if (list.Count > 1)
                {
                    table.Rows.Add(new object[] { -1, "All", "All", 0, string.Empty });
                }
                foreach (PortMaster p in list)
                {
                    // Gain/loss text is the total followed by the percentage: totals formatted as
                    // 12.50 and 3.1 give "12.50 (3.1%)".
                    all = string.Format("{0} ({1}%)",
                            p.TotalGainLoss.ToString(AppInfo.PriceFormat),
                            p.TotalGainLossPerc.ToString(AppInfo.PercFormat));
                    table.Rows.Add(new object[] { p.MasterId, p.Name, p.Egalmeza, p.MarketValue, all });
                }
            }
            finally
            {
                table.AcceptChanges();
            }
            return table;
        }
        /// <summary>
        /// Creates the portfolio in memory only, makes it CurrentPortMaster and sets the modified
        /// flag; it reaches disk with the next Save(DataTable). Always returns true.
        /// </summary>
        public bool Add(string Name, string Egalmeza, string ForexCode, string Comment, out int MasterId)
        {
            // newMasterId goes through MasterList, which loads masterindexes_ if needed, so the
            // insert below has a dictionary to add to.
            MasterId = newMasterId();
            bool rv = true;

            ismodified_ = true;
            portmaster_ = new PortMaster(Name, Egalmeza, ForexCode, Comment, System.DateTime.Now);
            portmaster_.MasterId = MasterId;
            masterindexes_.Add(portmaster_.MasterId, portmaster_);

            return rv;
        }
        /// <summary>
        /// One more than the highest existing MasterId, or 1 when there are none: ids 1, 4 and 2
        /// give 5.
        /// </summary>
        private int newMasterId()
        {
            int id = -1;

            List<PortMaster> list = MasterList;
            if (list.Count == 0)
            {
                id = 1;
            }
            else
            {
                foreach (PortMaster p in list)
                {
                    if (p.MasterId + 1 > id)
                    {
                        id = p.MasterId + 1;
                    }
                }
            }
            return id;
        }
        /// <summary>
        /// Removes the current portfolio and its items and writes both files. It returns false with
        /// no change when no portfolio is current, the masters were never loaded, or the id is not
        /// among them. CurrentPortMaster still refers to the removed portfolio afterwards.
        /// </summary>
        public bool Delete()
        {
            if (CurrentPortMaster == null)
            {
                return false;
            }

            if (masterindexes_ == null)
            {
                return false;
            }

            if (!masterindexes_.ContainsKey(CurrentPortMaster.MasterId))
            {
                return false;
            }

            // Removed before the writes and not put back if a write fails.
            masterindexes_.Remove(CurrentPortMaster.MasterId);

            bool retval = true;

            PortItemList itemlist = excludeItemList_(CurrentPortMaster.MasterId);
            try
            {
                if (subitemlist_ == null)
                {
                    subitemlist_ = new List<PortItem>();
                }
                else
                {
                    subitemlist_.Clear();
                }

                // The list excludes the deleted portfolio, so this re-sums the remaining
                // portfolios' totals from their items.
                sumPortItemList_(CurrentPortMaster.MasterId, itemlist.List);

                PortMasterList masterlist = new PortMasterList(ViewConfig.general.UserEmail);
                foreach (PortMaster p in MasterList)
                {
                    masterlist.Add(p);
                }

                FileEx.Write(FilePortMaster, masterlist.Value);
                FileEx.Write(FilePortItem, itemlist.Value);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Error delete portfolio.\nState: {0}", e.Message), 
                    LocalConfig.ProductName, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                retval = false;
            }
            finally
            {
                // Runs on failure too, so ItemList holds the list that was meant to be written.
                itemlist_ = itemlist.List;
            }
            return retval;
        }
        /// <summary>
        /// Rebuilds the items from the table without writing to disk.
        /// </summary>
        public bool Calculate(DataTable table)
        {
            return calculate_(table, false);
        }
        /// <summary>
        /// Re-sums SubItemList into the current portfolio's totals; does nothing when none is
        /// current.
        /// </summary>
        public void Calculate()
        {
            if (CurrentPortMaster == null)
            {
                return;
            }
            sumPortItemList_(CurrentPortMaster.MasterId, SubItemList);
        }
        public bool Save(DataTable table)
        {
            return calculate_(table, true);
        }
        /// <summary>
        /// An empty list deletes FileColumnView when FilePortMaster exists; otherwise the list is
        /// written. File.Delete on a missing path does not throw. Errors show a message box and
        /// return false.
        /// </summary>
        public bool Save(UserGridColumnList list)
        {
            bool retval = true;
            try
            {
                if ((list.List.Count == 0) && System.IO.File.Exists(FilePortMaster))
                {
                    System.IO.File.Delete(FileColumnView);
                }
                else
                {
                    FileEx.Write(FileColumnView, list.Value);
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Error saving view list.\nState: " + e.Message);
                retval = false;
            }
            return retval;
        }
        /// <summary>
        /// Reads the file on every access; a missing file or content failing ConfigHandler.isValid
        /// gives an empty list.
        /// </summary>
        public UserGridColumnList GridColumnList
        {
            get
            {
                UserGridColumnList list = new UserGridColumnList(config_.general.UserEmail);
                if (!System.IO.File.Exists(FileColumnView))
                {
                    return list;
                }

                string content = FileEx.Read(FileColumnView);
                if (ConfigHandler.isValid(content))
                {
                    list = new UserGridColumnList(config_.general.UserEmail, content);
                }
                return list;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Replaces the current portfolio's items with the table's rows. Other portfolios' items
        /// are copied in their order and the rows appended after them, keeping each portfolio's
        /// items together for getItems_. The master is inserted or replaced in masterindexes_,
        /// which must already be loaded. Totals are not recomputed here. With isSave both files are
        /// written. Any exception shows a message box and returns false.
        /// </summary>
        private bool calculate_(
            DataTable table,
            bool isSave)
        {
            if (CurrentPortMaster == null)
            {
                return false;
            }
            PortItemList itemlist = excludeItemList_(CurrentPortMaster.MasterId);

            // props_ holds PortItem's public instance properties before AssignProps_ runs.
            props_ =
              typeof(PortItem).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            try
            {
                if (masterindexes_.ContainsKey(CurrentPortMaster.MasterId))
                {
                    masterindexes_[CurrentPortMaster.MasterId] = CurrentPortMaster;
                }
                else
                {
                    masterindexes_.Add(CurrentPortMaster.MasterId, CurrentPortMaster);
                }

                if (subitemlist_ == null)
                {
                    subitemlist_ = new List<PortItem>();
                }
                else
                {
                    subitemlist_.Clear();
                }

                foreach (System.Data.DataRow row in table.Rows)
                {
                    // Rows whose state code is "D" are left out, so they vanish from the rebuilt
                    // list.
                    string rstate = getRowState_(row);
                    if (rstate == "D")
                    {
                        continue;
                    }

                    object life_item = new PortItem();
                    object best_item = new PortItem();
                    // A row for which AssignProps_ leaves life_item null adds no item.
                    AssignProps_(table.Columns, row, rstate, ref life_item, ref best_item);
                    if (life_item != null)
                    {
                        // MasterId is a calculated property that AssignProps_ skips; the rows are
                        // the current portfolio's.
                        ((PortItem)life_item).MasterId = CurrentPortMaster.MasterId;
                        itemlist.Add((PortItem)life_item);

                        subitemlist_.Add((PortItem)life_item);
                    }
                }

                PortMasterList masterlist = new PortMasterList(ViewConfig.general.UserEmail);
                foreach (PortMaster p in MasterList)
                {
                    masterlist.Add(p);
                }

                if (isSave)
                {
                    // Creates PORT_FOLDER if needed before the first write.
                    string dir = new System.IO.FileInfo(FilePortMaster).Directory.FullName;
                    if (!System.IO.Directory.Exists(dir))
                    {
                        System.IO.Directory.CreateDirectory(dir);
                    }
                    FileEx.Write(FilePortMaster, masterlist.Value);
                    FileEx.Write(FilePortItem, itemlist.Value);
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Error calculating portfolio.\nState: {0}", e.Message), 
                    LocalConfig.ProductName, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // itemlist_ takes the rebuilt list even after a failure, so ItemList reflects the
                // table whether or not the files were written.
                itemlist_ = itemlist.List;
            }
            return true;
        }
        /// <summary>
        /// Sums items into their portfolios, treating each run of equal MasterId as one group. When
        /// the MasterId changes, the running totals go into the previous portfolio, and
        /// ItemValueSum resets itself on the next Add. For MasterIds 1, 1, 2, portfolio 1 gets the
        /// first two items' totals and portfolio 2 the third's. Items whose MasterId is not in
        /// masterindexes_ are not added, and a portfolio with no items keeps its old totals.
        /// Returns the last group's portfolio, or null.
        /// </summary>
        private PortMaster sumPortItemList_(int MasterId, List<PortItem> itemlist)
        {
            PortMaster retval = null;
            int mid = 0;

            ItemValueSum calc = new ItemValueSum(config_.general.DaysInMonth);
            string exch;
            foreach (PortItem item in itemlist)
            {
                if (mid == 0)
                {
                    mid = item.MasterId;
                }

                if (masterindexes_.ContainsKey(item.MasterId))
                {
                    exch = masterindexes_[item.MasterId].Egalmeza;
                    if ((item.MasterId != mid) && (mid != 0) && (masterindexes_.ContainsKey(mid)))
                    {
                        PortMaster p = masterindexes_[mid];
                        setMaster_(ref p, calc);
                        masterindexes_[mid] = p;
                        mid = item.MasterId;
                    }
                    calc.Add(exch, item);
                }
            }

            // Writes the totals of the last group.
            if (masterindexes_.ContainsKey(mid))
            {
                PortMaster p = masterindexes_[mid];
                setMaster_(ref p, calc);
                masterindexes_[mid] = p;

                retval = p;
            }

            return retval;
        }
        /// <summary>
        /// Copies the running totals of the current group into p.
        /// </summary>
        private void setMaster_(ref PortMaster p, ItemValueSum calc)
        {
            p.BalUnit = calc.BalUnit;
            p.TotalEntry = calc.TotalEntry;
            p.TotalExit = calc.TotalExit;
            p.TotalGainLoss = calc.TotalGainLoss;
            p.TotalGainLossPerc = calc.TotalGainLossPerc;
            p.MarketValue = calc.MarketValue;
            p.LowestGainLossPerc = calc.LowestGainLossPerc;
            p.LongestLeadTime = calc.LongestLeadTime;
            p.TradeCount = calc.TradeCount;
        }
        /// <summary>
        /// Copies each item not belonging to MasterId, in ItemList order, into a new list tied to
        /// the user's email.
        /// </summary>
        private PortItemList excludeItemList_(int MasterId)
        {
            PortItemList list = new PortItemList(ViewConfig.general.UserEmail);
            foreach (PortItem p in ItemList)
            {
                if (p.MasterId != MasterId)
                {
                    list.Add(p);
                }
            }
            return list;
        }

        #endregion
    }
    /// <summary>
    /// Running totals for the items of one portfolio, fed item by item by sumPortItemList_; a new
    /// MasterId in Add starts the totals afresh.
    /// </summary>
    sealed internal class ItemValueSum
    {
        /// <summary>
        /// Overwritten by the constructor and passed to each item's Calculate.
        /// </summary>
        private int daysinmonth_ = 22;
        public ItemValueSum(int DaysInMonth)
        {
            daysinmonth_ = DaysInMonth;
        }

        private int masterid_; public int MasterId
        {
            get { return masterid_; }
        }

        private byte etype_;

        private int balunit_; public int BalUnit
        {
            get { return balunit_; }
        }

        /// <summary>
        /// Kept as text and starts at "0", so the first numeric lead time can replace it.
        /// </summary>
        private string longestleadtime_ = "0"; public string LongestLeadTime
        {
            get { return longestleadtime_; }
        }
        private double totalentry_;
        public double TotalEntry
        {
            get { return totalentry_; }
        }
        private double totalexit_;
        public double TotalExit
        {
            get { return totalexit_; }
        }
        private double totalcommission_;
        public double TotalCommission
        {
            get { return totalcommission_; }
        }
        private double marketvalue_;
        public double MarketValue
        {
            get { return marketvalue_; }
        }
        private double totalgainloss_;
        public double TotalGainLoss
        {
            get { return totalgainloss_; }
        }
        private double totalgainlossperc_;
        public double TotalGainLossPerc
        {
            get { return totalgainlossperc_; }
        }
        /// <summary>
        /// 0 means not yet set.
        /// </summary>
        private double lowestgainlossperc_;
        public double LowestGainLossPerc
        {
            get { return lowestgainlossperc_; }
        }

        private int tradecount_;
        public int TradeCount
        {
            get { return tradecount_; }
        }

        private string egalmeza_ = string.Empty;

        private string lastticker_ = string.Empty;

        private string longestticker_ = string.Empty;

        private DateTime longestentry_ = DateTime.Now;
        

        /// <summary>
        /// The item's derived values are recomputed before being added, so the totals use its
        /// current prices.
        /// </summary>
        public void Add(string Egalmeza, PortItem item)
        {
            egalmeza_ = Egalmeza;
            // A new MasterId resets every total, and the first item of each group sets the new id.
            if (item.MasterId != masterid_)
            {
                masterid_ = item.MasterId;
                lastticker_ = item.Cntr_code;
                etype_ = item.EType;

                tradecount_ = 0;
                balunit_ = 0;
                longestleadtime_ = "0";
                totalcommission_ = 0;
                totalentry_ = 0;
                totalexit_ = 0;
                marketvalue_ = 0;
                totalgainloss_ = 0;
                totalgainlossperc_ = 0;
                lowestgainlossperc_ = 0;
                tradecount_ = 0;
            }
            item.Calculate(daysinmonth_);

            tradecount_++;

            balunit_ += item.BalUnit;

            totalcommission_ += (item.ECommission + item.XCommission);

            totalentry_ += item.EntryTotal;

            totalexit_ += item.ExitTotal;

            marketvalue_ += item.BalTotal;

            totalgainloss_ += item.GainLoss;

            // The percentage is total gain/loss over entry plus exit, rounded to two places: entry
            // 1000, exit 500 and gain/loss 30 give 100*30/1500 = 2. With no entry or exit it is 0
            // and the lowest percentage is left alone.
            if (totalentry_ + totalexit_ > 0)
            {
                totalgainlossperc_ = System.Math.Round((100 * totalgainloss_ / (totalentry_ + totalexit_)), 2);
                // Because 0 means unset, a lowest value of exactly 0 is replaced by the next
                // item's percentage.
                if ((lowestgainlossperc_ == 0) || (lowestgainlossperc_ > item.GainLossPerc))
                {
                    lowestgainlossperc_ = item.GainLossPerc;
                }
            }
            else
            {
                totalgainlossperc_ = 0;
            }

            // Lead times are compared as numbers and only when both are numeric: "3", "x", "7.5"
            // end with "7.5", and the item with "x" is ignored. The ticker and entry date of the
            // longest are kept with it.
            if ((StringEx.IsNumber(item.LeadTime)) &&
                (StringEx.IsNumber(longestleadtime_)) &&
                (System.Convert.ToSingle(item.LeadTime) > System.Convert.ToSingle(longestleadtime_)))
            {
                longestleadtime_ = item.LeadTime;
                longestticker_ = item.Cntr_code;
                longestentry_ = item.EDate;
            }
        }
    }
}
