/*
 * Wraps one MenuItem whose click raises QuickMenuClick with the item's name and the IndicatorId
 * and Description current at that moment. The text comes from MenuFormat with "-" filling its
 * placeholder until the owner sets MenuText, and Refresh puts that placeholder text back.
 */
using System;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.UI.Component;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// A single chart pop-up item (e.g. "Edit RSI", "Close RSI") that acts on the indicator under
    /// the mouse. The owner sets IndicatorId, Description and MenuText before the pop-up opens.
    /// </summary>
    public sealed class QuickMenu : IAddonMenu
    {
        #region Events

        public delegate void QuickMenuClickDelegate(string MenuName, int IndicatorId, string Description);
        public event QuickMenuClickDelegate QuickMenuClick;

        #endregion

        private MenuItem menu_;
        private UserType ut_;
        private string format_;

        public QuickMenu(UserType ut, string MenuName, string MenuFormat)
        {
            ut_ = ut;
            format_ = MenuFormat;
            // The format gets one argument, so it may use only {0}; a {1} would make String.Format
            // throw FormatException.
            menu_ = new MenuItem(String.Format(MenuFormat, "-"), menuitem_click);
            menu_.Name = MenuName;
        }

        private void menuitem_click(object sender, EventArgs e)
        {
            // The properties are read when the click happens, so values the owner sets after
            // building the menu are what gets sent.
            if (QuickMenuClick != null)
                QuickMenuClick(menu_.Name, IndicatorId, Description);
        }

        // IAddonMenu implementation

        public AddonMenuType MenuType { get { return AddonMenuType.mtQuickMenu; } }
        public Menu Menu { get { return menu_; } }

        public void Refresh()
        {
            menu_.Text = String.Format(format_, "-");
        }

        // properties

        public string MenuFormat { get { return format_; } }

        public string MenuText
        {
            get { return menu_.Text; }
            // Text set here lasts only until Refresh restores the "-" form.
            set { menu_.Text = value; }
        }

        public bool Enabled
        {
            get { return menu_.Enabled; }
            set { menu_.Enabled = value; }
        }

        public int IndicatorId { get; set; }

        public string Description { get; set; }
    }
}
