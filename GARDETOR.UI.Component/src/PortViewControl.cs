/*
 * Shows the user's portfolios as a tree: each top node carries a PortMaster in its Tag and each
 * child a PortItem. Init creates a PortHandler from the session and rebuilds the tree from it. A
 * double click on a child node takes the parent's PortMaster, asks the same handler for its cache
 * and raises PortClicked with the portfolio's Egalmeza and the ticker's CounterInfo. Init must run
 * before any double click can report, since handler_ is only created there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Side view of the user's portfolios: one node per portfolio with its tickers below it. A
    /// double click on a ticker reports it with the portfolio's egalmeza.
    /// </summary>
    public class PortViewControl : UserControl
    {
        public delegate void PortViewClickedDelegate(string Egalmeza, CounterInfo info);
        /// <summary>
        /// Raised only for child nodes, and only when a cache is found for their portfolio.
        /// </summary>
        public event PortViewClickedDelegate PortClicked;

        private TreeView PortTreeView;
        /// <summary>
        /// Created by Init and read by the double-click handler.
        /// </summary>
        private PortHandler handler_ = null;

        public PortViewControl()
        {
            this.PortTreeView = new TreeView();
            this.PortTreeView.Dock = DockStyle.Fill;
            // Keeps the selected node highlighted when the tree loses focus.
            this.PortTreeView.HideSelection = false;
            this.PortTreeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(PortTreeView_NodeMouseDoubleClick);
            this.Controls.Add(this.PortTreeView);
        }

        /// <summary>
        /// Loads the portfolios of the user; closed trades (no units left) are listed only with
        /// isListTradeDone.
        /// </summary>
        public void Init(UserSession us, bool isListTradeDone)
        {
            // Each call creates a new handler and drops the previous one.
            handler_ = new PortHandler(us);

            // Redraw is suspended while the tree is rebuilt; the finally block resumes it even if
            // the handler throws.
            PortTreeView.BeginUpdate();
            try
            {
                PortTreeView.Nodes.Clear();
                foreach (PortMaster pm in handler_.MasterList)
                {
                    TreeNode master = new TreeNode(pm.Name);
                    master.Tag = pm;
                    // Children are read from SubItemList after the indexer lookup for this master;
                    // when the lookup gives null the portfolio is added with no children.
                    PortMaster current = handler_[pm.MasterId];
                    List<PortItem> items = current == null ? new List<PortItem>() : handler_.SubItemList;
                    foreach (PortItem item in items)
                    {
                        // Without isListTradeDone, items whose BalUnit is exactly 0 are skipped.
                        if (!isListTradeDone && item.BalUnit == 0)
                            continue;
                        TreeNode node = new TreeNode(item.Cntr_code);
                        node.Tag = item;
                        master.Nodes.Add(node);
                    }
                    PortTreeView.Nodes.Add(master);
                }
                PortTreeView.ExpandAll();
            }
            finally
            {
                PortTreeView.EndUpdate();
            }
        }

        private void PortTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            PortItem item = e.Node.Tag as PortItem;
            // Portfolio nodes hold a PortMaster, so the cast gives null and they are ignored; with
            // no subscribers nothing is looked up.
            if (item == null || e.Node.Parent == null || PortClicked == null)
                return;

            PortMaster pm = e.Node.Parent.Tag as PortMaster;
            // A missing cache ends the click silently.
            ICache cache = handler_.GetCache(pm);
            if (cache == null)
                return;

            CounterInfo info = cache.GetCounterInfo(item.Cntr_code);
            PortClicked(pm.Egalmeza, info);
        }
    }
}
