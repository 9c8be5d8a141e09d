/*
 * Builds three checkable drop-down menus (period, chart type and profile) behind IAddonMenu, and
 * uses each item's text as the key for its value. bind_ creates a fresh ContextMenu,
 * menuitem_click moves the check mark to the clicked item and raises the class's event, and get_
 * maps text back to a value. The Selected getter reads the first checked item's text and the
 * setter checks the items whose text matches. Refresh calls bind_ again, which replaces menu_ and
 * so drops the current check state.
 */
using System;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    public sealed class PeriodMenu : IAddonMenu
    {
        #region Events

        public delegate void PeriodMenuClickDelegate(DataPeriod dp);
        public event PeriodMenuClickDelegate PeriodMenuClick;

        #endregion

        // private fields

        private ToolBarButton button_;
        private ContextMenu menu_;
        private UserType ut_;

        // object lifetime

        public PeriodMenu(UserType ut, ToolBarButton button)
        {
	        // ut_ must be set before bind_ runs, because bind_ reads it to decide whether Month is
	        // enabled.
	        ut_ = ut;
            bind_();

            button_ = button;
            // The button shows menu_ as its drop-down, so Refresh has to reassign it each time
            // bind_ replaces menu_.
            button.DropDownMenu = menu_;
        }

        /// <summary>
        /// Without a button the menu can only be reached through the Menu property, and Refresh
        /// then only rebuilds it.
        /// </summary>
        public PeriodMenu(UserType ut)
        {
	        ut_ = ut;
	        bind_();
        }

        //  helpers

        private void bind_()
        {
            menu_ = new ContextMenu();

            MenuItem mi;

            mi = new MenuItem("Day", menuitem_click);
            // Day starts checked, so Selected returns dpDaily right after construction or a
            // Refresh.
            mi.Checked = true;
            menu_.MenuItems.Add(mi);

            mi = new MenuItem("Week", menuitem_click);
            menu_.MenuItems.Add(mi);

            mi = new MenuItem("Month", menuitem_click);
            // For utEDFree and Paid users the Month item is relabelled and disabled, and get_ maps
            // "Month (disabled)" to dpDaily.
            if (ut_ == UserType.utEDFree || ut_ == UserType.Paid)
            {
                mi.Text = "Month (disabled)";
                mi.Enabled = false;
            }
            menu_.MenuItems.Add(mi);
        }

        /// <summary>
        /// Compares the text exactly, so any other text returns dpDaily, including empty and "Month
        /// (disabled)".
        /// </summary>
        private DataPeriod get_(string value)
        {
            DataPeriod dp = DataPeriod.dpDaily;

            if (value == "Week")
                dp = DataPeriod.dpWeekly;
            else if (value == "Month")
                dp = DataPeriod.dpMonthly;

            return dp;
        }

        // event handlers
        
        private void menuitem_click(object sender, EventArgs e)
        {
            // Only the first checked item is cleared, which is enough while at most one item is
            // checked.
            foreach (MenuItem p in menu_.MenuItems)
            {
                if (p.Checked)
                {
                    p.Checked = false;
                    break;
                }
            }

            MenuItem mi = sender as MenuItem;
            mi.Checked = true;

            // The check mark moves before the event fires, so a handler that reads Selected gets
            // the clicked value.
            if (PeriodMenuClick != null)
	            PeriodMenuClick(get_(mi.Text));
        }

        // IAddonMenu implementation

        public AddonMenuType MenuType { get { return AddonMenuType.mtPeriod; } }
        public Menu Menu { get { return menu_; } }

        public void Refresh()
        {
            // Rebuilding checks Day again and loses the previous choice. ut_ stays the same, so
            // the Month rule is applied the same way.
            bind_();
            if (button_ != null)
                button_.DropDownMenu = menu_;
        }

        // properties

        public DataPeriod Selected
        {
            get
            {
                string s = string.Empty;

                // If no item is checked, s stays empty and get_ turns it into dpDaily.
                foreach (MenuItem p in menu_.MenuItems)
                {
                    if (p.Checked)
                    {
                        s = p.Text;
                        break;
                    }
                }

                return get_(s);
            }

            set
            {
	            // For example, dpWeekly maps to "Week", which checks Week and unchecks Day and
	            // Month. The setter raises no event. While Month is shown as disabled, dpMonthly
	            // matches no item, so every item is unchecked and the getter then returns dpDaily.
	            string s = "Day";
                if (value == DataPeriod.dpWeekly)
                    s = "Week";
                else if (value == DataPeriod.dpMonthly)
                    s = "Month";

	            foreach (MenuItem p in menu_.MenuItems)
	            {
		            if (p.Text == s)
		            {
			            p.Checked = true;
			            continue;
		            }

		            p.Checked = false;
	            }
            }
        }
    }

    public sealed class ChartTypeMenu : IAddonMenu
    {
        #region Events

        public delegate void ChartTypeMenuClickDelegate(ChartType ct);
        public event ChartTypeMenuClickDelegate ChartTypeMenuClick;

        #endregion

        // private fields

        private ToolBarButton button_;
        private ContextMenu menu_;
        private UserType ut_;

        // object lifetime

        public ChartTypeMenu(UserType ut, ToolBarButton button)
        {
            ut_ = ut;
            bind_();

            button_ = button;
            button.DropDownMenu = menu_;
        }

        public ChartTypeMenu(UserType ut)
        {
	        ut_ = ut;
	        bind_();
        }

        //  helpers

        private void bind_()
        {
            menu_ = new ContextMenu();

            // Unlike PeriodMenu, no item starts checked. Selected therefore passes empty text to
            // get_ and returns ctRangeChg until something is chosen.
            MenuItem mi = null;

            mi = new MenuItem("Candle", menuitem_click);
            menu_.MenuItems.Add(mi);
            mi.Checked = false;

            mi = new MenuItem("Stick", menuitem_click);
            menu_.MenuItems.Add(mi);

            mi = new MenuItem("Line (Open)", menuitem_click);
            menu_.MenuItems.Add(mi);

            mi = new MenuItem("Line (High)", menuitem_click);
            menu_.MenuItems.Add(mi);

            mi = new MenuItem("Line (Low)", menuitem_click);
            menu_.MenuItems.Add(mi);

            mi = new MenuItem("Line (Close)", menuitem_click);
            menu_.MenuItems.Add(mi);
        }

        /// <summary>
        /// Text that matches no case, including empty, falls to default and gives ctRangeChg, which
        /// has no item of its own.
        /// </summary>
        private ChartType get_(string value)
        {
            ChartType ctype = ChartType.ctCandle;

            switch (value)
            {
                case "Stick":
                    ctype = ChartType.ctStick;
                    break;
                case "Line (Close)":
                    ctype = ChartType.ctClose;
                    break;
                case "Line (Open)":
                    ctype = ChartType.ctOpen;
                    break;
                case "Line (High)":
                    ctype = ChartType.ctHigh;
                    break;
                case "Line (Low)":
                    ctype = ChartType.ctLow;
                    break;
                case "Candle":
                    ctype = ChartType.ctCandle;
                    break;
                default:
                    ctype = ChartType.ctRangeChg;
                    break;
            }
            return ctype;
        }

        // event handlers
        
        private void menuitem_click(object sender, EventArgs e)
        {
            foreach (MenuItem p in menu_.MenuItems)
            {
                if (p.Checked)
                {
                    p.Checked = false;
                    break;
                }
            }

            // menuitem_click is only wired to the items created in bind_, so sender is always one
            // of those MenuItems.
            MenuItem mi = sender as MenuItem;
            mi.Checked = true;

            if (ChartTypeMenuClick != null)
	            ChartTypeMenuClick(get_(mi.Text));
        }

        // IAddonMenu implementation

        public AddonMenuType MenuType { get { return AddonMenuType.mtChartType; } }
        public Menu Menu { get { return menu_; } }

        public void Refresh()
        {
            bind_();
            if (button_ != null)
                button_.DropDownMenu = menu_;
        }

        // properties

        public ChartType Selected
        {
            get
            {
                string s = string.Empty;

                foreach (MenuItem p in menu_.MenuItems)
                {
                    if (p.Checked)
                    {
                        s = p.Text;
                        break;
                    }
                }

                return get_(s);
            }

            set
            {
	            // Any value without its own item, such as ctRangeChg, maps to "Range%", which no
	            // item carries. Every item is then unchecked, and the getter returns ctRangeChg
	            // again, so the value reads back the same.
	            string s = "Candle";
                switch (value)
                {
                    case ChartType.ctStick:
                        s = "Stick";
                        break;
                    case ChartType.ctClose:
                        s = "Line (Close)";
                        break;
                    case ChartType.ctOpen:
                        s = "Line (Open)";
                        break;
                    case ChartType.ctHigh:
                        s = "Line (High)";
                        break;
                    case ChartType.ctLow:
                        s = "Line (Low)";
                        break;
                    case ChartType.ctCandle:
                        s = "Candle";
                        break;
                    default:
                        s = "Range%";
                        break;
                }

	            foreach (MenuItem p in menu_.MenuItems)
	            {
		            if (p.Text == s)
		            {
			            p.Checked = true;
			            continue;
		            }

		            p.Checked = false;
	            }
            }
        }
    }

    public sealed class ProfileMenu : IAddonMenu
    {
        #region Events

        public delegate void ProfileMenuClickDelegate(string SelectedMenu);
        public event ProfileMenuClickDelegate ProfileMenuClick;

        #endregion

        // private fields

        private ContextMenu menu_;
        private UserType ut_;
        /// <summary>
        /// config_ supplies FreeProfileSize, the number of leading profiles a utEDFree user may
        /// pick.
        /// </summary>
        private LocalConfig config_ = new LocalConfig();

        // object lifetime

        public ProfileMenu(UserType ut, string ProfileDescription)
        {
	        ut_ = ut;
	        bind_(ProfileDescription);
        }

        //  helpers

        private void bind_(string ProfileDescription)
        {
            menu_ = new ContextMenu();

            // Items follow the order in which profiler.Items enumerates them, and i counts their
            // positions from 1.
            Profiler profiler = new Profiler();
            int i = 1;
            foreach (ListItem item in profiler.Items)
            {
                // With FreeProfileSize 3, a utEDFree user gets profiles 1 to 3 as usual, and the
                // fourth onward are labelled " (disabled)" and greyed out. Other user types see
                // every profile enabled.
                string s = (ut_ == UserType.utEDFree && i > config_.prop.FreeProfileSize) ? item.Text + " (disabled)" : item.Text;

                 MenuItem mi = new MenuItem(
                    s,
                    menuitem_click,
                    Shortcut.None);
                
                mi.Enabled = (ut_ == UserType.utEDFree && i > config_.prop.FreeProfileSize) ? false : true;

                // The match uses the profile's own text rather than the displayed label, so a
                // disabled profile can still start out checked.
                if (item.Text == ProfileDescription)
                    mi.Checked = true;

                menu_.MenuItems.Add(mi); 
                i++;
            }
        }

        // event handlers

        private void menuitem_click(object sender, EventArgs e)
        {
            foreach (MenuItem p in menu_.MenuItems)
            {
                if (p.Checked)
                {
                    p.Checked = false;
                    break;
                }
            }

            MenuItem mi = sender as MenuItem;
            mi.Checked = true;

            // Handlers receive the displayed text, which can include the " (disabled)" suffix.
            if (ProfileMenuClick != null)
	            ProfileMenuClick(mi.Text);
        }

        // IAddonMenu implementation

        public AddonMenuType MenuType { get { return AddonMenuType.mtProfile; } }
        public Menu Menu { get { return menu_; } }

        public void Refresh()
        {
            // Rebuilding with an empty description checks nothing unless a profile's text is
            // empty, so Selected then returns an empty string.
            bind_(string.Empty);
        }

        // properties

        public string Selected
        {
            get
            {
                string s = string.Empty;

                foreach (MenuItem p in menu_.MenuItems)
                {
                    if (p.Checked)
                    {
                        s = p.Text;
                        break;
                    }
                }

                return s;
            }

            // The comparison is against the displayed label, so a disabled profile is only found
            // with its " (disabled)" suffix. A value that matches nothing leaves every item
            // unchecked.
            set
            {
	            foreach (MenuItem p in menu_.MenuItems)
	            {
		            if (p.Text == value)
		            {
			            p.Checked = true;
			            continue;
		            }

		            p.Checked = false;
	            }
            }
        }
    }
}
