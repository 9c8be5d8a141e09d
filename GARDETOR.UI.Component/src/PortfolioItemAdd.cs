/*
 * Modal dialog hosting a PortfolioItemControl over a ticker table. Execute loads the control for
 * an add or for the given trade and shows the dialog. The control's action event stores the trade
 * it built in item_ and closes with OK, while its cancel event closes with Cancel. On OK the
 * caller's item is replaced by that trade, and for an edit the old ItemId is carried over.
 */
using System;
using System.Data;
using System.Windows.Forms;

using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Dialog around a PortfolioItemControl: adds a trade to a portfolio or edits one.
    /// </summary>
    public class PortfolioItemAdd : Form
    {
        private PortfolioItemControl ItemControl;
        /// <summary>
        /// Set only by the control's action event.
        /// </summary>
        private PortItem item_ = null;

        public PortfolioItemAdd(DataTable TickerTable, string TickerDisplayColumns, string TickerValueMember)
        {
            this.ItemControl = new PortfolioItemControl();
            this.ItemControl.Dock = DockStyle.Fill;
            this.ItemControl.TickerDisplayColumns = TickerDisplayColumns;
            this.ItemControl.TickerValueMember = TickerValueMember;
            this.ItemControl.TickerDataSource = TickerTable;
            this.ItemControl.ItemControlActionClick += new PortfolioItemControl.ItemControlActionHandler(ItemControl_ActionClick);
            this.ItemControl.ItemControlCancelClick += new PortfolioItemControl.ItemControlCancelHandler(ItemControl_CancelClick);

            this.Controls.Add(this.ItemControl);
            // The dialog takes the control's size as it stands after creation.
            this.ClientSize = this.ItemControl.Size;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The action and row are ignored; only the built trade is kept.
        /// </summary>
        private void ItemControl_ActionClick(PortfolioItemControl.PortItemUIAction action, PortItem p, DataRow row)
        {
            item_ = p;
            this.DialogResult = DialogResult.OK;
        }

        private void ItemControl_CancelClick()
        {
            this.DialogResult = DialogResult.Cancel;
        }

        public bool Execute(int MasterId, PortfolioItemControl.PortItemUIAction action, ref PortItem item)
        {
            // Same as the full overload with no data row.
            return Execute(MasterId, action, ref item, null);
        }

        /// <summary>
        /// Shows the trade (a new one for Add) and returns the trade entered in item; false when
        /// cancelled. An edited trade keeps its item id.
        /// </summary>
        public bool Execute(int MasterId, PortfolioItemControl.PortItemUIAction action, ref PortItem item, DataRow row)
        {
            // The days-in-month setting from the local config is handed to the control.
            int daysinmonth = new LocalConfig().general.DaysInMonth;
            // IsAddContinual is switched off each time the dialog is shown.
            this.ItemControl.IsAddContinual = false;
            // Add passes no item or row; any other action passes the caller's item and row.
            if (action == PortfolioItemControl.PortItemUIAction.Add)
                this.ItemControl.AssignCurrent(MasterId, action, daysinmonth);
            else
                this.ItemControl.AssignCurrent(MasterId, action, daysinmonth, item, row);
            this.Text = action == PortfolioItemControl.PortItemUIAction.Add ? "New trade" : "Edit trade";

            // An OK without an action event leaves item_ null and also returns false.
            if (ShowDialog() != DialogResult.OK || item_ == null)
                return false;

            // Only Edit copies the original ItemId onto the new trade object.
            if (action == PortfolioItemControl.PortItemUIAction.Edit)
                item_.ItemId = item.ItemId;
            // The caller's reference is replaced by the control's object, not updated in place.
            item = item_;
            return true;
        }
    }
}
