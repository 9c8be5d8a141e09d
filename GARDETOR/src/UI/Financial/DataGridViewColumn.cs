/*
 * Provides two custom DataGridView column types. The item-type column shows byte values as Buy for
 * 0 or Sell for any other byte, and shows DateTime.MinValue as a dash. The bar-graph column draws
 * each cell as a red bar scaled against the column's largest value, with the cell text to its
 * right. That maximum is cached and marked stale whenever the hosting grid adds rows, removes rows
 * or changes a cell value.
 */
using System;
using System.Windows.Forms;
using GARDETOR.Data.Financial;
using System.Drawing;

namespace GARDETOR.UI.Financial
{
    public class DataGridViewItemTypeCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Only a boxed byte matches, so an int 0 keeps its normal text. Only the displayed
            // text is replaced, and the value itself is passed through.
            if (value != null && value.GetType() == typeof(Byte))
            {
                if (Convert.ToByte(value) == 0)
                    formattedValue = "Buy";
                else
                    formattedValue = "Sell";
            }
            else if (value != null && value.GetType() == typeof(DateTime))
            {
                if (Convert.ToDateTime(value) == DateTime.MinValue)
                    formattedValue = " - ";
            }
            base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            // Repainting on hover lets the cell redraw with the current state.
            this.DataGridView.InvalidateCell(this);
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            this.DataGridView.InvalidateCell(this);
        }

    }

    public class DataGridViewItemTypeColumn : DataGridViewColumn
    {
        public DataGridViewItemTypeColumn()
        {
            this.CellTemplate = new DataGridViewItemTypeCell();
        }
    }

    public class DataGridViewBarGraphCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics,
        Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
        DataGridViewElementStates cellState, object value,
        object formattedValue, string errorText,
        DataGridViewCellStyle cellStyle,
        DataGridViewAdvancedBorderStyle advancedBorderStyle,
        DataGridViewPaintParts paintParts)
        {
            // Paint the base content
            base.Paint(graphics, clipBounds, cellBounds,
            rowIndex, cellState, value, string.Empty,
            errorText, cellStyle, advancedBorderStyle, paintParts);
            // Null and DBNull become 0, and 0 becomes 1, so an empty cell still draws a thin bar.
            decimal cellValue = 0;
            if (Convert.IsDBNull(value))
                cellValue = 0;
            else
                cellValue = Convert.ToDecimal(value);

            if (cellValue == 0)
                cellValue = 1;

            // The cast throws if this cell is placed in any other column type.
            DataGridViewBarGraphColumn column =
            (DataGridViewBarGraphColumn)this.OwningColumn;

            // Calculate the widths of the bars and maximum value text
            column.CalcMaxValue();
            long dMaximum = column.MaxValue;
            Font font = column.InheritedStyle.Font;
            SizeF szf = graphics.MeasureString(dMaximum.ToString(), font);
            // The bar space is the cell width minus the measured maximum-value text and 4 px. For
            // example, a 120 px cell with 30 px of text leaves 86 px, so 50 out of a maximum of
            // 200 draws a 21.5 px bar.
            float width = cellBounds.Width - szf.Width - 2 * 2;
            // A MaxValue of 0 is treated as 1 for scaling.
            cellValue = Convert.ToDecimal((Convert.ToDouble(cellValue) /
            Math.Max(dMaximum, 1)) * width);

            // Draw the lower bar
            RectangleF r = new RectangleF(cellBounds.X + 1, cellBounds.Y + 4,
            Convert.ToSingle(cellValue), cellBounds.Height - 8);
            graphics.FillRectangle(System.Drawing.Brushes.Red, r);

            // Draw the text
            string s = formattedValue.ToString();
            SizeF sz = graphics.MeasureString(s, font);
            // The text starts 6 px past the bar's end and is centred vertically in the cell.
            PointF pt = new PointF( Convert.ToSingle( cellValue + 4 + 2),(cellBounds.Height - sz.Height) / 2);
            Color color = column.InheritedStyle.ForeColor;

            // Selected cells use the selection fore colour so the text stays readable.
            if ((cellState & DataGridViewElementStates.Selected) ==
            DataGridViewElementStates.Selected)
                color = column.InheritedStyle.SelectionForeColor;

            using (SolidBrush b = new SolidBrush(color))
                graphics.DrawString(s, font, b, cellBounds.X + pt.X, cellBounds.Y + pt.Y);
        }
    }

    public class DataGridViewBarGraphColumn : DataGridViewColumn
    {
        /// <summary>
        /// Valid only after CalcMaxValue has run since the last change.
        /// </summary>
        public long MaxValue;
        private bool needsRecalc = true;
        private DataGridView hookedGrid;

        /// <summary>
        /// The handlers are moved from the old grid to the new one, so only the current grid can
        /// mark the maximum stale, and it does so once per event.
        /// </summary>
        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();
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
        /// Invalidating the column repaints its cells, and painting calls CalcMaxValue, which then
        /// rescans.
        /// </summary>
        private void MarkRecalc(object sender, EventArgs e)
        {
            needsRecalc = true;
            if (DataGridView != null)
                DataGridView.InvalidateColumn(Index);
        }

        public DataGridViewBarGraphColumn()
        {
            CellTemplate = new DataGridViewBarGraphCell();
            ReadOnly = true;
        }

        public void CalcMaxValue()
        {
            if (needsRecalc)
            {
                int column = DisplayIndex;
                MaxValue = 0;
                // The maximum starts at 0, so negative values never lower it, and a column of
                // zeros leaves it at 0.
                for (int r = 0; r < DataGridView.Rows.Count; r++)
                {
                    DataGridViewRow dr = DataGridView.Rows[r];
                    // DBNull cells are skipped; other cells must convert to Int64 or throw here.
                    if (!Convert.IsDBNull(dr.Cells[column].Value))
                        MaxValue = Math.Max(MaxValue, Convert.ToInt64 ( dr.Cells[column].Value) );
                }
                needsRecalc = false;
            }
        }
    }
}
