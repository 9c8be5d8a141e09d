using System;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.UI.Component;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// Drop-down for the number of bars the chart window shows (the chart's WindowRange). Each
    /// month counts 22 trading days; "All" is 0, which the chart takes as every bar.
    /// </summary>
    public sealed class PeriodRangeMenu : IAddonMenu
    {
        #region Events

        public delegate void PeriodRangeMenuClickDelegate(int PeriodRange);
        public event PeriodRangeMenuClickDelegate PeriodRangeMenuClick;

        #endregion

        private static readonly string[] texts_ = { "1 month", "3 months", "6 months", "1 year", "2 years", "All" };
        private static readonly int[] ranges_ = { 22, 66, 132, 264, 528, 0 };

        private ContextMenu menu_;
        private UserType ut_;
        private int selected_ = 264;

        public PeriodRangeMenu(UserType ut)
        {
            ut_ = ut;
            bind_();
        }

        private void bind_()
        {
            menu_ = new ContextMenu();
            for (int i = 0; i < texts_.Length; i++)
            {
                MenuItem mi = new MenuItem(texts_[i], menuitem_click);
                mi.RadioCheck = true;
                mi.Checked = ranges_[i] == selected_;
                menu_.MenuItems.Add(mi);
            }
        }

        private void menuitem_click(object sender, EventArgs e)
        {
            // Found by text, as the chart pop-up holds merged copies of the items.
            MenuItem mi = sender as MenuItem;
            Selected = ranges_[Array.IndexOf(texts_, mi.Text)];

            if (PeriodRangeMenuClick != null)
                PeriodRangeMenuClick(selected_);
        }

        // IAddonMenu implementation

        public AddonMenuType MenuType { get { return AddonMenuType.mtRange; } }
        public Menu Menu { get { return menu_; } }

        public void Refresh()
        {
            bind_();
        }

        // properties

        /// <summary>
        /// The range in bars. A value that is not on the menu is kept, and no item is checked.
        /// </summary>
        public int Selected
        {
            get { return selected_; }
            set
            {
                selected_ = value;
                for (int i = 0; i < menu_.MenuItems.Count; i++)
                    menu_.MenuItems[i].Checked = ranges_[i] == value;
            }
        }
    }
}
