using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Model.Financial;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// A menu the chart controller merges into the chart's context menu.
    /// </summary>
    public interface IAddonMenu
    {
        AddonMenuType MenuType { get; }
        Menu Menu { get; }
    }

    public enum AddonMenuType : byte
    {
        mtQuickMenu,
        mtPeriod,
        mtRange,
        mtChartType,
        mtIndicator,
        mtProfile
    }

    public enum IndicatorMenuAction : byte
    {
        maNone,
        maAdded,
        maDeleted
    }

    /// <summary>
    /// Drop-down of the indicators the plug-in manager knows, overlays and separate panes apart. A
    /// checked item is an indicator of the chart; IndicatorMenuClick reports a toggle with the
    /// indicator list it leads to.
    /// </summary>
    public sealed class IndicatorMenu : IAddonMenu
    {
        #region Events

        public delegate void IndicatorMenuClickDelegate(string[] IndicatorList, IndicatorInfo selected, bool isCheck, out bool hasChart);
        public event IndicatorMenuClickDelegate IndicatorMenuClick;

        #endregion

        private ContextMenu menu_;
        private UserType ut_;
        private Dictionary<MenuItem, IndicatorInfo> items_ = new Dictionary<MenuItem, IndicatorInfo>();
        // unique id in the indicator list of each checked item
        private Dictionary<MenuItem, string> checked_ = new Dictionary<MenuItem, string>();
        private List<string> list_ = new List<string>();

        private IndicatorMenuAction action_ = IndicatorMenuAction.maNone;
        private IndicatorInfo selected_ = null;
        private int parentid_ = -1;

        public IndicatorMenu(Button button, bool isLoadScanable)
        {
            bind_(isLoadScanable);
            button.ContextMenu = menu_;
        }

        public IndicatorMenu(UserType ut, string ProfileDescription)
        {
            ut_ = ut;
            bind_(false);

            ProfileInfo profile = new Profiler().GetProfile(ProfileDescription);
            if (profile != null)
                this.Selected = profile.IndicatorList;
        }

        /// <summary>
        /// Builds the menu from the plug-in manager's indicators. The price chart is always drawn,
        /// so it is not offered; a scan menu offers only the indicators that can raise an alert.
        /// </summary>
        private void bind_(bool isLoadScanable)
        {
            List<IndicatorInfo> list;
            PluginManager pluginmanager = null;
            try
            {
                pluginmanager = new PluginManager();
                pluginmanager.Start();
                list = new IndicatorEx(pluginmanager).Get();
            }
            finally
            {
                if (pluginmanager != null)
                    pluginmanager.Stop();
            }

            menu_ = new ContextMenu();
            MenuItem overlays = new MenuItem("Overlays");
            MenuItem indicators = new MenuItem("Separate panes");

            foreach (IndicatorInfo info in list)
            {
                if (info.Type == IndicatorType.itPrice)
                    continue;
                if (isLoadScanable && !info.Alert)
                    continue;

                MenuItem mi = new MenuItem(info.Description, menuitem_click);
                items_.Add(mi, info);
                if (info.isOverlay)
                    overlays.MenuItems.Add(mi);
                else
                    indicators.MenuItems.Add(mi);
            }

            menu_.MenuItems.Add(overlays);
            menu_.MenuItems.Add(indicators);
        }

        private MenuItem find_(int Id)
        {
            foreach (KeyValuePair<MenuItem, IndicatorInfo> pair in items_)
            {
                if (pair.Value.Id == Id)
                    return pair.Key;
            }
            return null;
        }

        private void menuitem_click(object sender, EventArgs e)
        {
            // a click on a copy merged into the chart's menu is taken for its item here
            MenuItem mi = sender as MenuItem;
            if (!items_.ContainsKey(mi))
            {
                foreach (MenuItem item in items_.Keys)
                {
                    if (item.Text == mi.Text)
                    {
                        mi = item;
                        break;
                    }
                }
            }
            bool isCheck = !mi.Checked;

            IndicatorInfo selected = new IndicatorInfo(items_[mi]);
            List<string> list = new List<string>(list_);
            if (isCheck)
            {
                // an overlay goes on the pane it was asked from, but a price-only one stays on the price
                if (selected.isOverlay && selected.OverlayType != OverlayType.ilPriceOnly && parentid_ > -1)
                    selected.ParentId = parentid_;
                list.Add(selected.UniqueId);
            }
            else
            {
                selected = new IndicatorInfo();
                selected.UniqueId = checked_[mi];
                list.Remove(checked_[mi]);
            }

            action_ = isCheck ? IndicatorMenuAction.maAdded : IndicatorMenuAction.maDeleted;
            selected_ = selected;

            bool hasChart = true;
            // the handler may write the added indicator anew in the last slot (a comparative
            // overlay with the indicator it is drawn against), so the list is read back
            string[] ids = list.ToArray();
            if (IndicatorMenuClick != null)
                IndicatorMenuClick(ids, selected, isCheck, out hasChart);
            list = new List<string>(ids);

            if (!hasChart)
            {
                action_ = IndicatorMenuAction.maNone;
                return;
            }

            mi.Checked = isCheck;
            if (isCheck)
                checked_[mi] = list[list.Count - 1];
            else
                checked_.Remove(mi);
            list_ = list;
        }

        /// <summary>
        /// Clears the check of an indicator closed elsewhere (e.g. from the chart).
        /// </summary>
        public void Uncheck(int IndicatorId, string Description)
        {
            foreach (KeyValuePair<MenuItem, string> pair in checked_)
            {
                IndicatorInfo info = items_[pair.Key];
                if (info.Id == IndicatorId && info.Description == Description)
                {
                    pair.Key.Checked = false;
                    selected_ = new IndicatorInfo();
                    selected_.UniqueId = pair.Value;
                    list_.Remove(pair.Value);
                    checked_.Remove(pair.Key);
                    action_ = IndicatorMenuAction.maDeleted;
                    break;
                }
            }
        }

        // IAddonMenu implementation

        public AddonMenuType MenuType { get { return AddonMenuType.mtIndicator; } }
        public Menu Menu { get { return menu_; } }

        // properties

        public IndicatorMenuAction Action
        {
            get { return action_; }
            set { action_ = value; }
        }

        public IndicatorInfo SelectedIndicator
        {
            get { return selected_; }
        }

        /// <summary>
        /// Indicator id of the chart pane the menu was opened on; new overlays are put on it.
        /// </summary>
        public int ParentId
        {
            set { parentid_ = value; }
        }

        /// <summary>
        /// The chart's indicator list: checks the items it holds and unchecks the others.
        /// </summary>
        public string[] Selected
        {
            set
            {
                foreach (MenuItem mi in checked_.Keys)
                    mi.Checked = false;
                checked_.Clear();
                list_ = new List<string>();

                foreach (string s in value)
                {
                    if (string.IsNullOrEmpty(s))
                        continue;
                    list_.Add(s);

                    IndicatorInfo info = new IndicatorInfo();
                    info.UniqueId = s;
                    MenuItem mi = find_(info.Id);
                    if (mi != null && !checked_.ContainsKey(mi))
                    {
                        mi.Checked = true;
                        checked_.Add(mi, s);
                    }
                }
            }
        }
    }
}
