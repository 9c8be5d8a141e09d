using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Component.CustomEx
{
    public enum TabMode
    {
        Dock,
        Float
    }

    /// <summary>
    /// The window a floating TabPageEx shows its controls in; closing it docks the page back.
    /// </summary>
    public class TabFormEx : Form
    {
        private bool issearchpage_ = false;

        public TabFormEx()
        {
            this.StartPosition = FormStartPosition.Manual;
        }

        public bool IsSearchPage
        {
            get { return this.issearchpage_; }
            set { this.issearchpage_ = value; }
        }
    }

    /// <summary>
    /// The main tab control: pages can be dragged into another order and floated into forms of
    /// their own (FloatPages). A right click on a tab offers to float it and, where the egalmeza
    /// has fundamentals (IsFundamental), to search the tab's ticker.
    /// </summary>
    public class TabControlEx : TabControlDrag
    {
        public delegate void SearchCounterHandler(CounterFundInfo cinfo);
        public event SearchCounterHandler SearchCounterClick;

        private List<TabPageEx> floatpages_ = new List<TabPageEx>();
        private TabPageEx focuspage_ = null;
        private bool isfundamental_ = false;

        public TabControlEx()
        {
        }

        public List<TabPageEx> FloatPages
        {
            get { return this.floatpages_; }
        }

        /// <summary>
        /// The search page GetSearchPage found last.
        /// </summary>
        public TabPageEx FocusPage
        {
            get { return this.focuspage_; }
        }

        public bool IsFundamental
        {
            get { return this.isfundamental_; }
            set { this.isfundamental_ = value; }
        }

        /// <summary>
        /// Brings the search page forward (selects the docked one, shows the floating one) and
        /// keeps it in FocusPage. False when there is no search page.
        /// </summary>
        public bool GetSearchPage()
        {
            foreach (TabPage tabpage in this.TabPages)
            {
                TabPageEx page = tabpage as TabPageEx;
                if (page != null && page.IsSearchPage)
                {
                    this.SelectedTab = page;
                    focuspage_ = page;
                    return true;
                }
            }
            foreach (TabPageEx page in floatpages_)
            {
                if (page.IsSearchPage)
                {
                    page.FormVisible = true;
                    focuspage_ = page;
                    return true;
                }
            }
            return false;
        }

        public void HideFloatForms()
        {
            foreach (TabPageEx page in floatpages_)
                page.FormVisible = false;
        }

        /// <summary>
        /// The tabs are owner-drawn (DrawMode OwnerDrawFixed): each shows its page's caption.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= this.TabPages.Count) return;
            Rectangle bounds = e.Bounds;
            bounds.Inflate(-4, 0);
            TextRenderer.DrawText(e.Graphics, this.TabPages[e.Index].Text.Trim(), this.Font, bounds, SystemColors.ControlText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            base.OnDrawItem(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                base.OnMouseDown(e);
                return;
            }

            for (int i = 0; i < this.TabPages.Count; i++)
            {
                TabPageEx page = this.TabPages[i] as TabPageEx;
                if (page != null && GetTabRect(i).Contains(e.Location) && page.TabAllowContextMenu)
                {
                    showMenu_(page, e);
                    break;
                }
            }
        }

        private void showMenu_(TabPageEx page, MouseEventArgs e)
        {
            ContextMenu menu = new ContextMenu();
            if (page.TabAllowFloat)
            {
                MenuItem mi = new MenuItem("Float", new EventHandler(FloatMenuItem_Click));
                mi.Tag = page;
                menu.MenuItems.Add(mi);
            }
            if (isfundamental_ && !string.IsNullOrEmpty(page.Ticker))
            {
                MenuItem mi = new MenuItem(string.Format("Search {0}", page.Ticker), new EventHandler(SearchMenuItem_Click));
                mi.Tag = page;
                menu.MenuItems.Add(mi);
            }
            if (menu.MenuItems.Count > 0)
                menu.Show(this, e.Location);
        }

        private void FloatMenuItem_Click(object sender, EventArgs e)
        {
            TabPageEx page = (sender as MenuItem).Tag as TabPageEx;
            page.Float();
        }

        private void SearchMenuItem_Click(object sender, EventArgs e)
        {
            TabPageEx page = (sender as MenuItem).Tag as TabPageEx;
            if (SearchCounterClick != null)
            {
                CounterFundInfo cinfo = new CounterFundInfo();
                cinfo.Cntr_code = page.Ticker;
                cinfo.Search_by = page.Ticker;
                SearchCounterClick(cinfo);
            }
        }
    }
}
