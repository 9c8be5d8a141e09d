/*
 * Custom grid cells and columns: one shows byte values as Buy or Sell text, the other draws each
 * numeric value as a red horizontal bar scaled to the largest value in its column, with the
 * formatted value printed after the bar. The bar cell asks its owning DataGridViewBarGraphColumn
 * for that maximum on every paint. The column caches the maximum and marks it stale when rows are
 * added or removed or a cell value changes, so a full scan of the rows happens only on the first
 * paint after such a change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Component
{
    public class DataGridViewItemTypeCell : DataGridViewTextBoxCell
    {
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Only boxed Byte values are mapped: 0 shows as Buy and any other byte as Sell; other
            // types keep the grid's own formatting.
            if(value!=null && value.GetType()==typeof(Byte))
            {
                if(Convert.ToByte(value)==0)
                    formattedValue = "Buy";
                else
                    formattedValue = "Sell";
            }

            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
		}

        /// <summary>
        /// Repaints the cell as the pointer enters and leaves it.
        /// </summary>
        protected override void OnMouseEnter(int rowIndex)
        {
            DataGridView.InvalidateCell(this);
        }
        protected override void OnMouseLeave(int rowIndex)
        {
            DataGridView.InvalidateCell(this);
        }
    }
    public class DataGridViewItemTypeColumn : DataGridViewColumn
    {
        public DataGridViewItemTypeColumn()
        {
            CellTemplate = new DataGridViewItemTypeCell();
        }
    }

    public class DataGridViewBarGraphCell : DataGridViewTextBoxCell
    {
        protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Draw all of the standard cell stuff - just send a blank
            // string for the value so we don't get the standard value.

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, string.Empty, errorText, cellStyle, advancedBorderStyle, paintParts);

            // Now draw our specialized bar graph bits.

            decimal barWidth = 0;

            // This is all VERY specific to the desired result.
            if (Convert.IsDBNull(value))
                barWidth = 0;
            else
                barWidth = Convert.ToDecimal(value);

            // An empty or zero value gets a width of 1 before scaling, so it still shows a sliver
            // of bar when the maximum is positive.
            if (barWidth == 0)
                barWidth = 1;

            DataGridViewBarGraphColumn column = (DataGridViewBarGraphColumn)OwningColumn;
            // The column maximum is cached and computed again after rows or values change.
            column.CalcMaxValue();

            long maxValue = column.MaxValue;

            // 4 pixels between columns, 2 pixels at edges.

            Font font = column.InheritedStyle.Font;
            SizeF maxValueSize = graphics.MeasureString(maxValue.ToString(), font);
            // The bar's room is the cell width less the width of the maximum value's text and 6
            // pixels of spacing, so the widest label still fits after a full bar.
            float availableForBar = cellBounds.Width - maxValueSize.Width - 4 - 2;

            // Scaled width = value / max × room: value 50, max 100 and room 164 give an 82-pixel
            // bar. With no positive maximum, nothing is drawn.
            if (maxValue > 0)
                barWidth = Convert.ToDecimal((Convert.ToDouble(barWidth) / maxValue) * availableForBar);
            else
                barWidth = 0;

            // The bar is inset 1 pixel from the left edge and 4 pixels from the top and bottom.
            RectangleF rect = new RectangleF(cellBounds.X +1, cellBounds.Y + 4, Convert.ToSingle(barWidth), cellBounds.Height - 8);
            graphics.FillRectangle(System.Drawing.Brushes.Red, rect);

            string stringValue = formattedValue.ToString();

            SizeF stringSize = graphics.MeasureString(stringValue, font);
            // The text starts 4 pixels past the end of the bar and is centred vertically in the
            // cell.
            PointF location = new PointF(Convert.ToSingle(barWidth + 4), (cellBounds.Height - stringSize.Height) / 2);

            Color color = column.InheritedStyle.ForeColor;
            // Selected rows use the column's selection text colour, so the text stays readable on
            // the highlight.
            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                color = column.InheritedStyle.SelectionForeColor;

            using (SolidBrush brush = new SolidBrush(color))
                graphics.DrawString(stringValue, font, brush, cellBounds.X + location.X, cellBounds.Y + location.Y);
        }
    }

    public class DataGridViewBarGraphColumn : DataGridViewColumn
    {
        /// <summary>
        /// Starts true so that the first paint computes MaxValue.
        /// </summary>
        private bool needsRecalc = true;
        /// <summary>
        /// Cached column maximum, refreshed by CalcMaxValue only while it is marked stale.
        /// </summary>
        public long MaxValue;
        /// <summary>
        /// The grid whose events are hooked, kept so the handlers can be detached when the column
        /// moves to another grid or is removed.
        /// </summary>
        private DataGridView hookedGrid;

        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();
            // Detaching from the previous grid first stops that grid from marking this column
            // stale after the column has left it.
            if (hookedGrid != null)
            {
                hookedGrid.RowsAdded -= MarkRecalc;
                hookedGrid.RowsRemoved -= MarkRecalc;
                hookedGrid.CellValueChanged -= MarkRecalc;
            }
            hookedGrid = DataGridView;
            if (hookedGrid != null)
            {
                hookedGrid.RowsAdded += MarkRecalc;
                hookedGrid.RowsRemoved += MarkRecalc;
                hookedGrid.CellValueChanged += MarkRecalc;
            }
            needsRecalc = true;
        }

        /// <summary>
        /// One handler serves all three events, since their argument types derive from EventArgs.
        /// Invalidating the column repaints every cell, and the first repaint recomputes the
        /// maximum.
        /// </summary>
        private void MarkRecalc(object sender, EventArgs e)
        {
            needsRecalc = true;
            if (DataGridView != null)
                DataGridView.InvalidateColumn(Index);
        }

        public DataGridViewBarGraphColumn() 
            : base()
        {
            CellTemplate = new DataGridViewBarGraphCell();
            // Bar cells only display values, so editing is turned off.
            this.ReadOnly = true;
        }

        public void CalcMaxValue() 
        {
            if (needsRecalc) 
            {
                int index = DisplayIndex;
                MaxValue = 0;

                for (int i = 0; i < DataGridView.Rows.Count; ++i) 
                {
                    DataGridViewRow row = DataGridView.Rows[i];
                    // MaxValue starts at 0 on each pass, so negative values never raise it.
                    // Convert.ToInt64 of DBNull throws.
                    if (!Convert.IsDBNull(row.Cells[index].Value))
                        MaxValue = Math.Max(MaxValue, Convert.ToInt64(row.Cells[index].Value));
                }

                // Cleared only after a full scan; if a value fails to convert and throws, the flag
                // stays set and the next paint tries again.
                needsRecalc = false;
            }
        }
    }
}
