/*
 * Keeps child controls lying over chosen cells of a details-view list. AddEmbeddedControl records
 * each control with its column and row index in controls_, replacing any control already at that
 * cell, and adds it as a child of the list. place_ then sets its bounds from the item's bounds
 * plus the widths of the columns before it. Every WM_PAINT in details view places all recorded
 * controls again, so they follow scrolling and column resizing. Clicking an embedded control
 * selects its row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// A details ListView that can hold controls (e.g. link labels) in its cells. The controls
    /// follow their cells when the list scrolls or its columns are resized.
    /// </summary>
    public class ListViewEx : ListView
    {
        /// <summary>
        /// Paint message watched in WndProc to trigger placement.
        /// </summary>
        private const int WM_PAINT = 0x000F;

        /// <summary>
        /// Row and Column are indexes into Items and Columns, not item references, so a record
        /// keeps pointing at the same index after items are inserted or removed.
        /// </summary>
        private sealed class EmbeddedControl
        {
            public Control Control;
            public int Column;
            public int Row;
        }

        private List<EmbeddedControl> controls_ = new List<EmbeddedControl>();

        public ListViewEx()
        {
            // Cell placement adds up column widths, which only the details view lays out.
            this.View = View.Details;
            this.FullRowSelect = true;
        }

        public void AddEmbeddedControl(Control c, int col, int row)
        {
            if (c == null)
                throw new ArgumentNullException("c");
            if (row >= Items.Count || col >= Columns.Count)
                throw new ArgumentOutOfRangeException("row");

            // a list filled again puts a new control where the old one was
            for (int i = controls_.Count - 1; i >= 0; i--)
            {
                if (controls_[i].Column == col && controls_[i].Row == row)
                {
                    this.Controls.Remove(controls_[i].Control);
                    // The replaced control is disposed here, so a caller must not reuse a control
                    // once another is added at its cell.
                    controls_[i].Control.Dispose();
                    controls_.RemoveAt(i);
                }
            }

            EmbeddedControl ec = new EmbeddedControl();
            ec.Control = c;
            ec.Column = col;
            ec.Row = row;
            controls_.Add(ec);

            c.Click += new EventHandler(control_Click);
            this.Controls.Add(c);
            // Placed at once so the control shows in its cell before the next paint.
            place_(ec);
        }

        private Rectangle subItemBounds_(ListViewItem item, int col)
        {
            // Entire bounds start at the left of the first column and already carry the horizontal
            // scroll; e.g. left -30 with widths 100 and 80 puts column 2 at -30+100+80 = 150.
            Rectangle bounds = item.GetBounds(ItemBoundsPortion.Entire);
            int left = bounds.Left;
            for (int i = 0; i < col; i++)
                left += Columns[i].Width;
            return new Rectangle(left, bounds.Top, Columns[col].Width, bounds.Height);
        }

        private void place_(EmbeddedControl ec)
        {
            // rows cleared or removed since the control was added take their control with them
            if (ec.Row >= Items.Count || ec.Column >= Columns.Count)
            {
                ec.Control.Visible = false;
                return;
            }
            Rectangle r = subItemBounds_(Items[ec.Row], ec.Column);
            // Bounds are set before visibility, so hidden controls still move with the list.
            ec.Control.Bounds = r;
            // a control scrolled under the header is hidden
            ec.Control.Visible = r.Bottom > 0 && r.Top >= headerHeight_() && r.Top < ClientRectangle.Bottom;
        }

        private int headerHeight_()
        {
            // The header height is taken as the top of the first visible item; an empty list gives
            // 0.
            ListViewItem top = TopItem;
            return top == null ? 0 : top.GetBounds(ItemBoundsPortion.Entire).Top;
        }

        private void control_Click(object sender, EventArgs e)
        {
            foreach (EmbeddedControl ec in controls_)
            {
                // The first matching record wins; a control whose row is gone does nothing.
                if (ec.Control == sender && ec.Row < Items.Count)
                {
                    // Cleared first so only the clicked row stays selected.
                    SelectedItems.Clear();
                    Items[ec.Row].Selected = true;
                    break;
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Scrolling and column resizing repaint the list, so placing on each paint keeps the
            // controls aligned; this runs before the base paint.
            if (m.Msg == WM_PAINT && View == View.Details)
            {
                foreach (EmbeddedControl ec in controls_)
                    place_(ec);
            }
            base.WndProc(ref m);
        }
    }
}
