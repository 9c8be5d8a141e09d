using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// A ComboBox bound to a DataTable that shows several columns of each row in its drop-down,
    /// the text box shows the ValueMember (or DisplayMember) column as usual.
    /// </summary>
    public class MultiColumnComboBoxEx : ComboBox
    {
        private string[] columns_ = new string[0];
        private bool verticalline_ = true;

        public MultiColumnComboBoxEx()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        /// <summary>
        /// Comma separated names of the columns shown in the drop-down, e.g. "cntr_code,desc".
        /// </summary>
        public string DisplayColumnNames
        {
            get { return string.Join(",", columns_); }
            set
            {
                columns_ = string.IsNullOrEmpty(value) ? new string[0] : value.Split(',');
                for (int i = 0; i < columns_.Length; i++)
                    columns_[i] = columns_[i].Trim();
                if (string.IsNullOrEmpty(this.DisplayMember) && columns_.Length > 0)
                    this.DisplayMember = columns_[0];
                Invalidate();
            }
        }

        /// <summary>
        /// Draws a line between the columns of the drop-down.
        /// </summary>
        public bool DisplayVerticalLine
        {
            get { return verticalline_; }
            set { verticalline_ = value; }
        }

        public int ItemDropDownHeight
        {
            get { return this.ItemHeight; }
            set { this.ItemHeight = value; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Items.Count)
                return;

            object item = Items[e.Index];
            DataRowView row = item as DataRowView;
            using (Brush brush = new SolidBrush(e.ForeColor))
            {
                // the edit part and rows without columns show the plain item text
                if (row == null || columns_.Length == 0 || (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit)
                {
                    e.Graphics.DrawString(GetItemText(item), e.Font, brush, e.Bounds);
                }
                else
                {
                    int width = Math.Max(DropDownWidth, Width) / columns_.Length;
                    for (int i = 0; i < columns_.Length; i++)
                    {
                        Rectangle r = new Rectangle(e.Bounds.Left + i * width, e.Bounds.Top, width, e.Bounds.Height);
                        string text = row.Row.Table.Columns.Contains(columns_[i]) ? Convert.ToString(row[columns_[i]]) : string.Empty;
                        e.Graphics.DrawString(text, e.Font, brush, r);
                        if (verticalline_ && i > 0)
                            e.Graphics.DrawLine(SystemPens.ControlDark, r.Left - 2, r.Top, r.Left - 2, r.Bottom);
                    }
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
