/*
 * Displays and edits scan settings as a tree of at most two levels, where each node's Tag holds a
 * ScanIndParam. View rebuilds a read-only tree: an untagged "[ General scan ]" root lists every
 * property marked with a non-empty ScanAttribute and, when indicator scanning is on, a second
 * untagged root holds the indicator conditions. Edit and Add instead place conditions at top level
 * and group overlay indicators under a node for their parent indicator; GetScanParams reads those
 * two levels back. Initialize must supply indicatorEx_ before View or Add, because descriptions
 * and parent lookups go through it. The lastnode_ field links Add, the SelectedScanIndParam getter
 * and setter, Remove and isSelected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using GARDETOR.Systems;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;

using GARDETOR.Model.Financial;

namespace GARDETOR.Financial.Reader
{
    public class ScanTreeView : TreeView
    {
        /// <summary>
        /// Supplies the label shown before a property's value in the General scan list; a property
        /// whose description is empty, such as Delay, is left out of that list.
        /// </summary>
        class ScanAttribute : Attribute
        {
            public readonly string Description;

            public ScanAttribute(string description)
            {
                Description = description;
            }
        }

        /// <summary>
        /// Initialize hooks the drag handlers only when this is true; the constructor overload sets
        /// it but attaches nothing.
        /// </summary>
        private bool iseditable_ = false;
        private int delay_ = 0;
        /// <summary>
        /// These backing fields mirror ScanAdvInfo and are filled by assignProperties_;
        /// getStandardProperties_ reads them through their properties.
        /// </summary>
        private DataPeriod period_;
        private int mindatasize_ = 0;
        private double beginprice_ = 0;
        private double endprice_ = 0;
        private int avgvolume_ = 0;
        private int avgvolperiod_ = 0;

        private bool ischeckyrhighlow_ = false;
        private bool islogarithm_ = false;
        private bool ischeckindicator_ = false;

        /// <summary>
        /// Null until Initialize; every description and every overlay-parent lookup goes through
        /// it.
        /// </summary>
        private IndicatorEx indicatorEx_ = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AllowDrop = true;
            this.Indent = 15;
            this.ItemHeight = 15;
            this.ShowRootLines = false;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Indexed by the numeric value of ValueCompareSign, so its order must follow that enum;
        /// each entry is a name and a symbol split by ';', and a value of 3 or more falls outside
        /// the array.
        /// </summary>
        private string[] ValueCompareArr = new string[3] { "Greater;>", "Less;<", "AnyValue;?" };

        public ScanTreeView()
        {
            InitializeComponent();
        }

        public ScanTreeView(bool isEditable)
        {
            iseditable_ = isEditable; 
            InitializeComponent();
        }

        /// <summary>
        /// The empty description keeps Delay out of the General scan list.
        /// </summary>
        [ScanAttribute("")]
        public int Delay
        {
            get { return delay_; }
            set { delay_ = value; }
        }

        [ScanAttribute("Data period:")]
        public DataPeriod Period
        {
            get { return period_; }
            set { period_ = value; }
        }

        [ScanAttribute("Minimum data size:")]
        public int MinDataSize
        {
            get { return mindatasize_; }
            set { mindatasize_ = value; }
        }

        [ScanAttribute("Price from:")]
        public double BeginPrice
        {
            get { return beginprice_; }
            set { beginprice_ = value; }
        }

        [ScanAttribute("Price to:")]
        public double EndPrice
        {
            get { return endprice_; }
            set { endprice_ = value; }
        }

        [ScanAttribute("Average vol.:")]
        public int AvgVolume
        {
            get { return avgvolume_; }
            set { avgvolume_ = value; }
        }

        [ScanAttribute("Average vol. period:")]
        public int AvgVolPeriod
        {
            get { return avgvolperiod_; }
            set { avgvolperiod_ = value; }
        }

        [ScanAttribute("List yearly high/low ?")]
        public bool isCheckYrHighLow
        {
            get { return ischeckyrhighlow_; }
            set { ischeckyrhighlow_ = value; }
        }

        [ScanAttribute("Use algorithm price ?")]
        public bool isLogarithm
        {
            get { return islogarithm_; }
            set { islogarithm_ = value; }
        }

        [ScanAttribute("Scan indicators ?")]
        public bool isCheckIndicator
        {
            get { return ischeckindicator_; }
            set { ischeckindicator_ = value; }
        }

        /// <summary>
        /// Each call with isEditable true attaches another pair of drag handlers, so calling it
        /// twice attaches them twice.
        /// </summary>
        public void Initialize(IndicatorEx indicatorEx, bool isEditable)
        {
            indicatorEx_ = indicatorEx;
            iseditable_ = isEditable;

            if (iseditable_)
            {
                this.ItemDrag += new ItemDragEventHandler(treeView_ItemDrag);
                this.MouseUp += new MouseEventHandler(treeView_MouseUp);
            }
        }
        
        public void Clear()
        {
            // clear all
            if (this.Nodes.Count > 0)
            {
                this.Nodes.Clear();
            }
        }

        /// <summary>
        /// Node picked up by ItemDrag; null means no move is pending. Every MouseUp resets it.
        /// </summary>
        private TreeNode sourceNode;

        /// <summary>
        /// Only top-level nodes of an editable tree can be moved; the HSplit cursor doubles as the
        /// flag that MouseUp checks.
        /// </summary>
        void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            sourceNode = (TreeNode)e.Item; // Get the node that the user has clicked.
            
            if (sourceNode.Level == 0 && iseditable_)
            {
                this.Cursor = Cursors.HSplit;
            }
            else
            {
                sourceNode = null; // no reposition
                verbose_("Reposition of child item is not allowed.");
            }
        }

        void treeView_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.Cursor == Cursors.HSplit && sourceNode != null)
                {
                    // get target node where to drop
                    TreeNode targetNode = this.GetNodeAt(e.X, e.Y);

                    if (targetNode != null)
                    {
                        // Dropping onto a child counts as dropping onto its top-level ancestor.
                        while (targetNode.Parent != null)
                        {
                            targetNode = targetNode.Parent;
                        }
                        // recreate new sourceNode since tag & text properties are read only

                        TreeNode newsourceNode = new TreeNode(sourceNode.Text);
                        newsourceNode.Tag = sourceNode.Tag;
                        TreeNode newsubNode;
                        // Only direct children are copied, so grandchildren of the moved node are
                        // not carried over.
                        foreach (TreeNode subSourceNode in sourceNode.Nodes)
                        {
                            newsubNode = new TreeNode(subSourceNode.Text);
                            newsubNode.Tag = subSourceNode.Tag;
                            newsourceNode.Nodes.Add(newsubNode);
                        }

                        // now insert

                        if (sourceNode.Index > targetNode.Index)
                        {
                            // Indices are read before the source is removed. With A,B,C, dragging
                            // C onto A inserts at 0 (C,A,B,C) and removing the old C leaves C,A,B;
                            // dragging A onto C inserts at 3 and leaves B,C,A; dropping a node on
                            // itself keeps the order.
                            this.Nodes.Insert(targetNode.Index, newsourceNode);
                        }
                        else
                        {
                            this.Nodes.Insert(targetNode.Index + 1, newsourceNode);
                        }
                        sourceNode.Remove(); // Remove Source from tree

                        this.Invalidate();
                    }
                }
            }
            finally
            {
                // Runs even when no move happened, so the drag state and cursor are reset and the
                // tree is expanded again.
                this.ExpandAll();
                this.Cursor = Cursors.Default;
                sourceNode = null;            
            }
        }

        /// <summary>
        /// Clears and rebuilds the whole tree; both roots have no Tag, so GetScanParams finds
        /// nothing in a tree built here.
        /// </summary>
        public void View(ScanAdvInfo scaninfo)
        {
            assignProperties_(scaninfo);

            this.Nodes.Clear();
            // Must follow assignProperties_, since the list is read from this control's
            // properties.
            List<string> stdlist = getStandardProperties_();
            TreeNode root = new TreeNode("[ General scan ]");
            foreach (string item in stdlist)
            {
                root.Nodes.Add(new TreeNode(item));
            }
            this.Nodes.Add(root);

            if (isCheckIndicator)
            {
                TreeNode indnode = new TreeNode("[ Indicator(s) scan ]");
                foreach (ScanIndParam item in scaninfo.ScanParams)
                {
                    // Builds a new ScanIndParam from each item and recomputes its description
                    // before tagging the node.
                    ScanIndParam _item = new ScanIndParam(item);
                    _item.ScanDescription = getScanDescription_(item);
                    TreeNode n = new TreeNode(_item.ScanDescription);
                    n.Tag = _item;

                    // Passing indnode as root keeps the duplicate check and the overlay grouping
                    // inside the indicator root.
                    addtoparent_(indnode, n, _item.Indicator, _item.Indicator.isOverlay);
                }

                this.Nodes.Add(indnode);
            }

            this.ExpandAll();
        }

        private void assignProperties_(ScanAdvInfo scaninfo)
        {
            this.Delay = scaninfo.Delay;
            this.Period = scaninfo.Period;
            this.MinDataSize = scaninfo.MinDataSize;
            this.BeginPrice = scaninfo.BeginPrice;
            this.EndPrice = scaninfo.EndPrice;
            this.AvgVolPeriod = scaninfo.AvgVolPeriod;
            this.AvgVolume = scaninfo.AvgVolume;
            this.isCheckYrHighLow = scaninfo.isCheckYrHighLow;
            this.isCheckIndicator = scaninfo.isCheckIndicator;
            this.isLogarithm = scaninfo.isLogarithm;
        }

        /// <summary>
        /// Does not clear existing nodes; a condition whose HeaderId is already present is skipped
        /// silently, because Add's false result is not checked.
        /// </summary>
        public void Edit(ScanAdvInfo scaninfo)
        {
            assignProperties_(scaninfo);

            foreach (ScanIndParam item in scaninfo.ScanParams)
            {
                this.Add(item);
            }
        }

        public bool Add(ScanIndParam p)
        {
            return Add(p.Indicator, p.ValueCompareSign, p.IndValue, p.isPercGreater, p.Percent, p.Parent);
        }

        public bool Add(IndicatorInfo indicator, ValueCompareSign vcSign, float IndValue, bool isPercGreater, float Percent, string Parent)
        {
            ScanIndParam newsip = new ScanIndParam();
            newsip.Indicator = indicator;
            newsip.ValueCompareSign = vcSign;
            // AnyValue conditions store 0, since no threshold applies to them.
            newsip.IndValue = vcSign != ValueCompareSign.vcAnyValue ? IndValue : 0;
            newsip.isPercGreater = isPercGreater;
            newsip.Percent = Percent;
            newsip.Parent = Parent;
            newsip.ScanDescription = getScanDescription_(newsip);

            TreeNode n = new TreeNode(newsip.ScanDescription);
            n.Tag = newsip;
            // lastnode_ points at the new node even when addtoparent_ rejects it and the node
            // never appears.
            lastnode_ = n;

            return addtoparent_(null, n, indicator, indicator.isOverlay);
        }

        /// <summary>
        /// A null root means the tree's top level. Returns false for a duplicate HeaderId or an
        /// undefined parent indicator, and true otherwise.
        /// </summary>
        private bool addtoparent_(TreeNode root, TreeNode node, IndicatorInfo indicator, bool ischild)
        {
            bool isadded = true;
            
            bool isfound = isfound_(root, indicator);
            if (isfound)
            {
                return false;
            }
            
            if (ischild) // is overlay
            {
                bool isfindgroup = false;

                int pId = indicator.ParentId;
                if (pId == -1)
                {
                    pId = 1; // means price
                }

                TreeNodeCollection rootNodes = root == null ? this.Nodes : root.Nodes;
                // Only this one level is searched for the parent group; a matching parent nested
                // deeper is not found, and a new group is created instead.
                foreach (TreeNode item in rootNodes)
                {
                    if (item.Tag == null)
                        continue;
                    if (item.Tag is ScanIndParam == false)
                        continue;

                    ScanIndParam itemsip = item.Tag as ScanIndParam;
                    if (itemsip.Indicator.Id == pId)
                    {
                        item.Nodes.Add(node);
                        isfindgroup = true;
                        break;
                    }
                }

                if (!isfindgroup)
                {
                    // No group exists yet, so the parent indicator is looked up, translated and
                    // wrapped in a new tagged node, which GetScanParams will also return.
                    IndicatorInfo parentIndicator = indicatorEx_.Get(pId);
                    parentIndicator = indicatorEx_.Translate(parentIndicator);
                    // An undefined parent means the overlay is not added at all.
                    if (parentIndicator.Type == IndicatorType.itUndefined)
                        return false;

                    ScanIndParam item = new ScanIndParam(parentIndicator);
                    item.ScanDescription = getScanDescription_(item);

                    TreeNode n = new TreeNode(item.ScanDescription);
                    n.Tag = item;

                    n.Nodes.Add(node);
                    if (root == null)
                        this.Nodes.Add(n);
                    else
                        root.Nodes.Add(n);
                }
            }
            else if (root == null) // not overlay
            {
                this.Nodes.Add(node);
            }
            else
            {
                root.Nodes.Add(node);
            }

            return isadded;
        }

        [Browsable(false), Bindable(false)]
        public ScanIndParam SelectedScanIndParam
        {
            get
            {
                // Reading the getter resets lastnode_ to the current selection, or to null when no
                // tagged node is selected; in that case a new empty ScanIndParam is returned.
                lastnode_ = null;
                TreeNode hit = this.SelectedNode;
                ScanIndParam retsip = new ScanIndParam();
                if (hit == null || hit.Tag == null)
                    return retsip;

                lastnode_ = hit;
                // Returns a new ScanIndParam built from the tag, so changes reach the tree only
                // through the setter.
                return new ScanIndParam((ScanIndParam)hit.Tag);
            }

            set
            {
                // Applies only if the getter was read first and the value keeps the same HeaderId;
                // otherwise the assignment is dropped silently.
                if (lastnode_ != null)
                {
                    if (lastnode_.Tag == null)
                        return;
                    string lastnodeId = ((ScanIndParam)lastnode_.Tag).Indicator.HeaderId;
                    if (lastnodeId == value.Indicator.HeaderId)
                    {
                        value.ScanDescription = getScanDescription_(value);
                        lastnode_.Text = value.ScanDescription;
                        lastnode_.Tag = value;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Works on lastnode_, not on the live selection. After confirmation the node and its
        /// children go, and lastnode_ moves to whatever is selected then, which may be null.
        /// </summary>
        public void Remove()
        {
            if (lastnode_ == null || lastnode_.Tag == null)
            {
                verbose_("Please select scan setting to remove.");
                return;
            }

            bool isHasChild = lastnode_.Nodes.Count > 0;
            
            string msg = "Delete selected scan setting: " + lastnode_.Text + 
                (isHasChild ? " and child item(s) ?" : " ?");
            if (MessageBox.Show(msg, LocalConfig.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                this.Nodes.Remove(lastnode_);
                lastnode_ = this.SelectedNode;
            }
        }

        /// <summary>
        /// Reflects lastnode_, which changes through Add, the SelectedScanIndParam getter and
        /// Remove, not through clicks alone.
        /// </summary>
        public bool isSelected
        {
            get
            {
                return !(lastnode_ == null);
            }
        }

        public string GetScanDescription(ScanIndParam p)
        {
            return getScanDescription_(p);
        }

        /// <summary>
        /// Flattens tagged top-level nodes and their direct children into new ScanIndParam objects,
        /// each parent before its children; untagged roots and their contents are skipped.
        /// </summary>
        public List<ScanIndParam> GetScanParams()
        {
            List<ScanIndParam> ret = new List<ScanIndParam>();

            foreach (TreeNode root in this.Nodes)
            {
                if (root.Tag != null && root.Tag is ScanIndParam)
                {
                    ret.Add(new ScanIndParam(root.Tag as ScanIndParam));
                    foreach (TreeNode child in root.Nodes)
                    {
                        if (child.Tag != null && child.Tag is ScanIndParam)
                        {
                            ret.Add(new ScanIndParam(child.Tag as ScanIndParam));
                        }
                    }
                }
            }

            return ret;
        }

        private void verbose_(string message)
        {
            MessageBox.Show(message, LocalConfig.ProductName, 
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Reads every public property of this control by reflection and keeps only those with a
        /// ScanAttribute whose description is not empty, in the order reflection returns them.
        /// Booleans become Yes or No and null becomes [Empty], so isCheckYrHighLow set to true
        /// yields "List yearly high/low ? Yes".
        /// </summary>
        private List<string> getStandardProperties_()
        {
            List<string> ret = new List<string>();

            Type t = typeof(ScanTreeView);        
            PropertyInfo[] props = t.GetProperties();
            foreach (PropertyInfo p in props)
            {
                object o = p.GetValue(this, new Object[] { });

                string val = "[Empty]";
                if (o != null)
                    if (o.GetType() == typeof(bool))
                        val = ((bool)o) ? "Yes" : "No";
                    else 
                        val = o.ToString();

                string description = string.Empty;
                object[] attrs = p.GetCustomAttributes(typeof(ScanAttribute), false);
                if (attrs != null && attrs.Length > 0)
                {
                    ScanAttribute attr = (ScanAttribute)(attrs[0]);
                    if (!String.IsNullOrEmpty(attr.Description))
                    {
                        description = attr.Description;

                        ret.Add(description + " " + val);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds "description sign value" and, for price-volume histogram overlays with a nonzero
        /// Percent, adds a bracketed relation: Percent 5, isPercGreater true and Parent "C" add "
        /// [5% &gt; Close]".
        /// </summary>
        private string getScanDescription_(ScanIndParam p)
        {
            IndicatorInfo indicator = p.Indicator;
            ValueCompareSign vcSign = p.ValueCompareSign;
            float val = p.IndValue;
            string compop = p.isPercGreater ? ">" : "<";

            string name = getDisplayName_(indicator);

            string op = getvcSign_(vcSign);
            string description = indicatorEx_.ToDescription(indicator);
     
            string relind = string.Empty;
            switch(p.Parent)
            {
                case "O":
                    relind = "Open";
                    break;
                case "H":
                    relind = "High";
                    break;
                case "L":
                    relind = "Low";
                    break;
                case "C":
                    relind = "Close";
                    break;
                case "V":
                    relind = "Volume";
                    break;
                default:
                    // Any other Parent is tried as an indicator id; text that is neither a known
                    // letter nor a number leaves the relation empty.
                    int pid;
                    if (int.TryParse(p.Parent, out pid))
                    {
                        relind = indicatorEx_.Get(pid).DisplayName;
                    }
                    break;
            }

            string ret = description + " " + op + " " + val;
            if (indicator.OverlayType == OverlayType.PriceVolumeHistogram && p.Percent != 0)
            {
                ret = ret + " [" + p.Percent + "% " + compop + " " + relind + "]";
            }

            return ret;
        }

        private string getvcSign_(ValueCompareSign vcSign)
        {
            string ret = string.Empty;

            // The entry "Less;<" splits at index 4 and yields "<"; an entry without ';' would be
            // returned whole.
            ret = ValueCompareArr[(byte)vcSign];
            int parseIdx = ret.IndexOf(";");
            if (parseIdx > 0)
            {
                ret = ret.Substring(parseIdx + 1, 1);
            }

            return ret;
        }

        /// <summary>
        /// Histogram overlays are named after their parent: empty for -1, "Price" for the price
        /// type, otherwise the parent's display name; other indicators use their own name.
        /// </summary>
        private string getDisplayName_(IndicatorInfo indicator)
        {
            if (indicator.isOverlay && indicator.OverlayType == OverlayType.PriceVolumeHistogram)
            {
                if (indicator.ParentId == -1)
                {
                    return string.Empty;
                }

                if (indicator.ParentId == (int)IndicatorType.itPrice)
                {
                    return "Price";
                }

                return indicatorEx_.Get(indicator.ParentId).DisplayName;
            }

            return indicatorEx_.Get(indicator.Id).DisplayName; 
        }

        /// <summary>
        /// Last node added, or last node read through SelectedScanIndParam; shared by the setter,
        /// Remove and isSelected.
        /// </summary>
        private TreeNode lastnode_ = null;

        /// <summary>
        /// Searches the given level and one level below it for the same HeaderId; histogram
        /// overlays are never reported as found, so several of them can coexist.
        /// </summary>
        private bool isfound_(TreeNode root, IndicatorInfo source)
        {
            bool isfound = false;

            if (source.OverlayType == OverlayType.PriceVolumeHistogram) // calc on the fly for Price & Volume
                return false;

            TreeNodeCollection rootNodes = root == null ? this.Nodes : root.Nodes;
            foreach (TreeNode item in rootNodes)
            {
                if (item.Tag == null)
                    continue;

                if (item.Tag is ScanIndParam) 
                {
                    string itemId = (item.Tag as ScanIndParam).Indicator.HeaderId;
                    if (itemId == source.HeaderId)
                    {
                        isfound = true;
                        break;
                    }
                }

                if (isfound)
                    break;
                
                foreach (TreeNode child in item.Nodes)
                {
                    if (child.Tag == null)
                        continue;
                    if (item.Tag is ScanIndParam)
                    {
                        string childId = (child.Tag as ScanIndParam).Indicator.HeaderId;
                        if (childId == source.HeaderId)
                        {
                            isfound = true;
                            break;
                        };
                    }

                    if (isfound)
                        break;
                }

                if (isfound)
                    break;
            }

            return isfound;
        }
    }
}
