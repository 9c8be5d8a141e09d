// Small working replacement for the third-party GlacialList control (GlacialComponents.Controls),
// written for this project from its callers: an owner-drawn list with columns, rows of text cells,
// embedded cell controls, selection, header-click sorting and scrolling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace GlacialComponents.Controls
{
    public class GlacialList : Control
    {
        readonly GLColumnCollection columns_;
        readonly GLItemCollection items_;
        readonly VScrollBar vscroll_ = new VScrollBar();
        readonly HScrollBar hscroll_ = new HScrollBar();
        readonly TextBox editor_ = new TextBox();
        GLSubItem editing_;
        GLItem focused_;
        GLItem hotitem_;
        int hotcolumn_ = -1;
        int sortcolumn_ = -1;
        bool sortdescending_;
        int resizecolumn_ = -1;
        int resizestartx_;
        int resizestartwidth_;
        int itemheight_ = 17;
        int headerheight_ = 22;

        public GlacialList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            columns_ = new GLColumnCollection(this);
            items_ = new GLItemCollection(this);

            BackColor = SystemColors.Window;
            AlternateBackground = Color.WhiteSmoke;
            GridColor = Color.LightGray;
            HotTrackingColor = Color.LightSkyBlue;
            SelectionColor = SystemColors.Highlight;
            SelectedTextColor = SystemColors.HighlightText;
            SuperFlatHeaderColor = SystemColors.Control;
            HeaderVisible = true;
            FullRowSelect = true;
            Selectable = true;
            ShowBorder = true;
            AllowColumnResize = true;
            SortType = SortTypes.InsertionSort;

            vscroll_.Dock = DockStyle.Right;
            vscroll_.Visible = false;
            vscroll_.ValueChanged += delegate { Invalidate(); };
            hscroll_.Dock = DockStyle.Bottom;
            hscroll_.Visible = false;
            hscroll_.ValueChanged += delegate { Invalidate(); };
            editor_.Visible = false;
            editor_.BorderStyle = BorderStyle.FixedSingle;
            editor_.KeyDown += editor_KeyDown;
            editor_.Leave += delegate { endEdit_(true); };
            Controls.Add(vscroll_);
            Controls.Add(hscroll_);
            Controls.Add(editor_);
        }

        #region Properties

        public GLColumnCollection Columns { get { return columns_; } }
        public GLItemCollection Items { get { return items_; } }

        /// <summary>
        /// The row last clicked or selected, or null.
        /// </summary>
        public GLItem FocusedItem { get { return focused_; } }

        public bool AllowColumnResize { get; set; }
        public bool AllowMultiselect { get; set; }
        public Color AlternateBackground { get; set; }
        /// <summary>
        /// Every other row is painted in AlternateBackground.
        /// </summary>
        public bool AlternatingColors { get { return alternating_; } set { alternating_ = value; Changed(); } }
        bool alternating_;
        public bool isAlternatingColors { get { return AlternatingColors; } set { AlternatingColors = value; } }
        /// <summary>
        /// Row height follows the font instead of ItemHeight.
        /// </summary>
        public bool AutoHeight { get; set; }
        /// <summary>
        /// A BackgroundImage is stretched over the rows area instead of tiled.
        /// </summary>
        public bool BackgroundStretchToFit { get; set; }
        public GLControlStyles ControlStyle { get; set; }
        public Color GridColor { get; set; }
        public GLGridLines GridLines { get; set; }
        public GLGridLineStyles GridLineStyle { get; set; }
        public GLGridTypes GridTypes { get; set; }
        public int HeaderHeight { get { return headerheight_; } set { headerheight_ = Math.Max(0, value); Changed(); } }
        public bool HeaderVisible { get; set; }
        public bool HeaderWordWrap { get; set; }
        /// <summary>
        /// The header under the mouse is painted in HotTrackingColor.
        /// </summary>
        public bool HotColumnTracking { get; set; }
        /// <summary>
        /// The row under the mouse is painted in HotTrackingColor.
        /// </summary>
        public bool HotItemTracking { get; set; }
        public Color HotTrackingColor { get; set; }
        /// <summary>
        /// MouseHover is raised only when set.
        /// </summary>
        public bool HoverEvents { get; set; }
        public int HoverTime { get; set; }
        public ImageList ImageList { get; set; }
        public int ItemHeight
        {
            get { return AutoHeight ? Font.Height + 4 : itemheight_; }
            set { itemheight_ = Math.Max(1, value); Changed(); }
        }
        public bool ItemWordWrap { get; set; }
        public bool FullRowSelect { get; set; }
        /// <summary>
        /// Clicks select rows only when set.
        /// </summary>
        public bool Selectable { get; set; }
        public Color SelectedTextColor { get; set; }
        public Color SelectionColor { get; set; }
        public bool ShowBorder { get; set; }
        public bool ShowFocusRect { get; set; }
        public SortTypes SortType { get; set; }
        /// <summary>
        /// Background of the column headers.
        /// </summary>
        public Color SuperFlatHeaderColor { get; set; }

        #endregion

        #region Lookup and change

        /// <summary>
        /// Index of the column whose Name equals columnName, or -1.
        /// </summary>
        public int IndexOf(string columnName)
        {
            return columns_.GetColumnIndex(columnName);
        }

        /// <summary>
        /// Index of the first row whose cell in that column holds value, or -1.
        /// </summary>
        public int IndexOf(string columnName, string value)
        {
            int column = IndexOf(columnName);
            if (column < 0) return -1;
            return items_.FindNextItemIndex(0, column, value);
        }

        /// <summary>
        /// Removes the row; false when the list does not hold it.
        /// </summary>
        public bool Remove(GLItem item)
        {
            int index = items_.Inner.IndexOf(item);
            if (index < 0) return false;
            items_.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Repaints; safe to call from any thread.
        /// </summary>
        internal void Changed()
        {
            if (!IsHandleCreated || IsDisposed) return;
            if (InvokeRequired)
                BeginInvoke((MethodInvoker)delegate { Invalidate(); });
            else
                Invalidate();
        }

        internal void ItemSelected(GLItem item)
        {
            focused_ = item;
            if (AllowMultiselect) return;
            foreach (GLItem other in items_)
                if (other != item) other.SetSelected(false);
        }

        internal void ItemRemoved(GLItem item)
        {
            if (focused_ == item) focused_ = null;
            if (hotitem_ == item) hotitem_ = null;
            if (editing_ != null && editing_.Parent == item) endEdit_(false);
        }

        #endregion

        #region Layout

        int headerHeight_ { get { return HeaderVisible ? HeaderHeight : 0; } }

        Rectangle rowsArea_
        {
            get
            {
                int w = ClientSize.Width - (vscroll_.Visible ? vscroll_.Width : 0);
                int h = ClientSize.Height - (hscroll_.Visible ? hscroll_.Height : 0) - headerHeight_;
                return new Rectangle(0, headerHeight_, Math.Max(0, w), Math.Max(0, h));
            }
        }

        int visibleRows_ { get { return Math.Max(1, rowsArea_.Height / ItemHeight); } }

        int totalWidth_
        {
            get
            {
                int w = 0;
                foreach (GLColumn column in columns_)
                    if (column.Visible) w += column.Width;
                return w;
            }
        }

        /// <summary>
        /// Left edge of each column on screen (after horizontal scrolling); hidden columns get -1.
        /// </summary>
        int[] columnLefts_()
        {
            int[] lefts = new int[columns_.Count];
            int x = -(hscroll_.Visible ? hscroll_.Value : 0);
            for (int i = 0; i < columns_.Count; i++)
            {
                if (!columns_[i].Visible) { lefts[i] = -1; continue; }
                lefts[i] = x;
                x += columns_[i].Width;
            }
            return lefts;
        }

        void updateScrollBars_()
        {
            int rows = visibleRows_;
            bool needv = items_.Count > rows;
            if (vscroll_.Visible != needv) vscroll_.Visible = needv;
            bool needh = totalWidth_ > rowsArea_.Width;
            if (hscroll_.Visible != needh) hscroll_.Visible = needh;

            rows = visibleRows_;
            vscroll_.Maximum = Math.Max(0, items_.Count - 1);
            vscroll_.LargeChange = rows;
            if (vscroll_.Value > Math.Max(0, items_.Count - rows)) vscroll_.Value = Math.Max(0, items_.Count - rows);
            if (!needv && vscroll_.Value != 0) vscroll_.Value = 0;

            int width = rowsArea_.Width;
            hscroll_.Maximum = Math.Max(0, totalWidth_ - 1);
            hscroll_.LargeChange = Math.Max(1, width);
            if (hscroll_.Value > Math.Max(0, totalWidth_ - width)) hscroll_.Value = Math.Max(0, totalWidth_ - width);
            if (!needh && hscroll_.Value != 0) hscroll_.Value = 0;
        }

        int topRow_ { get { return vscroll_.Visible ? vscroll_.Value : 0; } }

        Rectangle cellBounds_(int row, int column, int[] lefts)
        {
            int y = headerHeight_ + (row - topRow_) * ItemHeight;
            return new Rectangle(lefts[column], y, columns_[column].Width, ItemHeight);
        }

        /// <summary>
        /// Places each cell's embedded control over its cell, shows it while the row is in view,
        /// and takes away the controls of rows no longer in the list.
        /// </summary>
        void layoutEmbedded_(int[] lefts)
        {
            HashSet<Control> current = new HashSet<Control>();
            Rectangle area = rowsArea_;
            int top = topRow_;
            int bottom = top + visibleRows_;
            for (int r = 0; r < items_.Count; r++)
            {
                GLItem item = items_[r];
                for (int c = 0; c < item.SubItems.Count; c++)
                {
                    Control control = item.SubItems[c].Control;
                    if (control == null) continue;
                    current.Add(control);
                    if (control.Parent != this) Controls.Add(control);
                    bool show = r >= top && r <= bottom && c < columns_.Count && lefts[c] >= 0 &&
                        !(control is GLCheckBox && !columns_[c].isVisibleCheckBox);
                    if (show)
                    {
                        Rectangle cell = cellBounds_(r, c, lefts);
                        cell.Inflate(-1, -1);
                        cell.Intersect(area);
                        show = cell.Width > 0 && cell.Height > 0;
                        if (show && control.Bounds != cell) control.Bounds = cell;
                    }
                    if (control.Visible != show) control.Visible = show;
                }
            }
            List<Control> gone = new List<Control>();
            foreach (Control control in Controls)
                if (control != vscroll_ && control != hscroll_ && control != editor_ && !current.Contains(control))
                    gone.Add(control);
            foreach (Control control in gone)
                Controls.Remove(control);
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            updateScrollBars_();
            int[] lefts = columnLefts_();
            Graphics g = e.Graphics;
            Rectangle area = rowsArea_;

            if (BackgroundImage != null)
            {
                if (BackgroundStretchToFit)
                    g.DrawImage(BackgroundImage, area);
                else
                    using (TextureBrush brush = new TextureBrush(BackgroundImage))
                        g.FillRectangle(brush, area);
            }

            int top = topRow_;
            int last = Math.Min(items_.Count - 1, top + visibleRows_);
            using (Pen grid = new Pen(GridColor))
            {
                g.SetClip(area);
                for (int r = top; r <= last; r++)
                    paintRow_(g, items_[r], r, lefts, grid);
                g.ResetClip();
            }

            if (HeaderVisible)
                paintHeader_(g, lefts);

            if (ShowBorder)
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);

            layoutEmbedded_(lefts);
            base.OnPaint(e);
        }

        void paintRow_(Graphics g, GLItem item, int row, int[] lefts, Pen grid)
        {
            int rowh = ItemHeight;
            int y = headerHeight_ + (row - topRow_) * rowh;
            Rectangle rowrect = new Rectangle(0, y, Math.Min(rowsArea_.Width, totalWidth_ - (hscroll_.Visible ? hscroll_.Value : 0)), rowh);

            Color rowback = BackgroundImage != null ? Color.Empty : BackColor;
            if (AlternatingColors && row % 2 == 1) rowback = AlternateBackground;
            if (HotItemTracking && item == hotitem_) rowback = HotTrackingColor;
            if (rowback != Color.Empty)
                using (SolidBrush brush = new SolidBrush(rowback))
                    g.FillRectangle(brush, rowrect);

            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            flags |= ItemWordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;
            for (int c = 0; c < columns_.Count; c++)
            {
                if (lefts[c] < 0) continue;
                Rectangle cell = cellBounds_(row, c, lefts);
                GLSubItem sub = c < item.SubItems.Count ? item.SubItems[c] : null;
                bool selected = item.Selected && (FullRowSelect || c == 0);
                if (selected)
                    using (SolidBrush brush = new SolidBrush(SelectionColor))
                        g.FillRectangle(brush, cell);
                else if (sub != null && sub.BackColor != Color.Empty)
                    using (SolidBrush brush = new SolidBrush(sub.BackColor))
                        g.FillRectangle(brush, cell);

                if (sub != null && sub.Control == null && sub != editing_)
                {
                    Color fore = selected ? SelectedTextColor : (sub.ForeColor != Color.Empty ? sub.ForeColor : ForeColor);
                    Rectangle text = Rectangle.Inflate(cell, -3, 0);
                    TextRenderer.DrawText(g, sub.Text, Font, text, fore, flags | alignFlags_(columns_[c].TextAlignment));
                }
                if (GridLineStyle != GLGridLineStyles.gridNone && GridLines == GLGridLines.gridBoth)
                    g.DrawLine(grid, cell.Right - 1, cell.Top, cell.Right - 1, cell.Bottom - 1);
            }
            if (GridLineStyle != GLGridLineStyles.gridNone)
                g.DrawLine(grid, rowrect.Left, rowrect.Bottom - 1, rowrect.Right - 1, rowrect.Bottom - 1);
            if (ShowFocusRect && item == focused_ && Focused)
                ControlPaint.DrawFocusRectangle(g, rowrect);
        }

        void paintHeader_(Graphics g, int[] lefts)
        {
            int width = rowsArea_.Width;
            Rectangle header = new Rectangle(0, 0, width, HeaderHeight);
            using (SolidBrush brush = new SolidBrush(SuperFlatHeaderColor))
                g.FillRectangle(brush, header);
            g.SetClip(header);
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            flags |= HeaderWordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;
            for (int c = 0; c < columns_.Count; c++)
            {
                if (lefts[c] < 0) continue;
                GLColumn column = columns_[c];
                Rectangle cell = new Rectangle(lefts[c], 0, column.Width, HeaderHeight);
                if (HotColumnTracking && c == hotcolumn_)
                    using (SolidBrush brush = new SolidBrush(HotTrackingColor))
                        g.FillRectangle(brush, cell);
                Rectangle text = Rectangle.Inflate(cell, -3, 0);
                if (ImageList != null && column.ImageIndex >= 0 && column.ImageIndex < ImageList.Images.Count)
                {
                    Image image = ImageList.Images[column.ImageIndex];
                    g.DrawImage(image, text.Left, cell.Top + (cell.Height - image.Height) / 2, image.Width, image.Height);
                    text = new Rectangle(text.Left + image.Width + 2, text.Top, Math.Max(0, text.Width - image.Width - 2), text.Height);
                }
                string label = column.Text;
                if (c == sortcolumn_) label += sortdescending_ ? " \u25BC" : " \u25B2";
                TextRenderer.DrawText(g, label, Font, text, ForeColor, flags | alignFlags_(column.TextAlignment));
                ControlPaint.DrawBorder3D(g, cell, Border3DStyle.Etched, Border3DSide.Right | Border3DSide.Bottom);
            }
            g.ResetClip();
        }

        static TextFormatFlags alignFlags_(ContentAlignment align)
        {
            TextFormatFlags flags = TextFormatFlags.VerticalCenter;
            switch (align)
            {
                case ContentAlignment.TopLeft: case ContentAlignment.TopCenter: case ContentAlignment.TopRight:
                    flags = TextFormatFlags.Top; break;
                case ContentAlignment.BottomLeft: case ContentAlignment.BottomCenter: case ContentAlignment.BottomRight:
                    flags = TextFormatFlags.Bottom; break;
            }
            switch (align)
            {
                case ContentAlignment.TopCenter: case ContentAlignment.MiddleCenter: case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.HorizontalCenter; break;
                case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right; break;
            }
            return flags;
        }

        #endregion

        #region Mouse and keys

        int columnAt_(int x, int[] lefts)
        {
            for (int c = 0; c < columns_.Count; c++)
                if (lefts[c] >= 0 && x >= lefts[c] && x < lefts[c] + columns_[c].Width)
                    return c;
            return -1;
        }

        int rowAt_(int y)
        {
            if (y < headerHeight_ || y >= rowsArea_.Bottom) return -1;
            int row = topRow_ + (y - headerHeight_) / ItemHeight;
            return row < items_.Count ? row : -1;
        }

        /// <summary>
        /// The column whose right border lies within a few pixels of x, for resizing.
        /// </summary>
        int borderAt_(int x, int[] lefts)
        {
            for (int c = 0; c < columns_.Count; c++)
                if (lefts[c] >= 0 && Math.Abs(lefts[c] + columns_[c].Width - x) <= 3)
                    return c;
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            endEdit_(true);
            if (e.Button != MouseButtons.Left) return;
            int[] lefts = columnLefts_();

            if (HeaderVisible && e.Y < HeaderHeight)
            {
                int border = AllowColumnResize ? borderAt_(e.X, lefts) : -1;
                if (border >= 0)
                {
                    resizecolumn_ = border;
                    resizestartx_ = e.X;
                    resizestartwidth_ = columns_[border].Width;
                    Capture = true;
                    return;
                }
                int column = columnAt_(e.X, lefts);
                if (column >= 0 && SortType != SortTypes.None)
                    sortColumn_(column);
                return;
            }

            int row = rowAt_(e.Y);
            if (row < 0 || !Selectable) return;
            GLItem item = items_[row];
            int cell = columnAt_(e.X, lefts);
            bool wasfocused = item == focused_ && item.Selected;

            if (AllowMultiselect && (ModifierKeys & Keys.Control) == Keys.Control)
            {
                item.SetSelected(!item.Selected);
                focused_ = item;
            }
            else
            {
                foreach (GLItem other in items_)
                    other.SetSelected(other == item);
                focused_ = item;
            }
            Invalidate();

            if (wasfocused && e.Clicks == 1 && cell >= 0 && cell < item.SubItems.Count &&
                columns_[cell].ActivatedEmbeddedType == GLActivatedEmbeddedTypes.TextBox && item.SubItems[cell].Control == null)
                beginEdit_(item.SubItems[cell], cellBounds_(row, cell, lefts));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int[] lefts = columnLefts_();
            if (resizecolumn_ >= 0)
            {
                columns_[resizecolumn_].Width = Math.Max(4, resizestartwidth_ + e.X - resizestartx_);
                return;
            }
            bool inheader = HeaderVisible && e.Y < HeaderHeight;
            Cursor = inheader && AllowColumnResize && borderAt_(e.X, lefts) >= 0 ? Cursors.VSplit : Cursors.Default;

            int hotcolumn = inheader ? columnAt_(e.X, lefts) : -1;
            int row = rowAt_(e.Y);
            GLItem hotitem = row >= 0 ? items_[row] : null;
            if (hotcolumn != hotcolumn_ || hotitem != hotitem_)
            {
                hotcolumn_ = hotcolumn;
                hotitem_ = hotitem;
                if (HotColumnTracking || HotItemTracking) Invalidate();
            }
            if (HoverEvents) ResetMouseEventArgs();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (resizecolumn_ >= 0)
            {
                resizecolumn_ = -1;
                Capture = false;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hotitem_ != null || hotcolumn_ >= 0)
            {
                hotitem_ = null;
                hotcolumn_ = -1;
                Invalidate();
            }
        }

        protected override void OnMouseHover(EventArgs e)
        {
            if (HoverEvents) base.OnMouseHover(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!vscroll_.Visible) return;
            int value = vscroll_.Value - Math.Sign(e.Delta) * 3;
            vscroll_.Value = Math.Max(0, Math.Min(value, Math.Max(0, items_.Count - visibleRows_)));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Up || key == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!Selectable || items_.Count == 0) return;
            int row = focused_ == null ? -1 : items_.Inner.IndexOf(focused_);
            if (e.KeyCode == Keys.Down) row = Math.Min(items_.Count - 1, row + 1);
            else if (e.KeyCode == Keys.Up) row = Math.Max(0, row - 1);
            else return;
            items_[row].Selected = true;
            if (row < topRow_) vscroll_.Value = row;
            else if (row >= topRow_ + visibleRows_) vscroll_.Value = Math.Min(vscroll_.Maximum, row - visibleRows_ + 1);
            e.Handled = true;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Invalidate();
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Sorts the rows by a column, descending or not, as a header click on it does.
        /// </summary>
        public void SortColumn(int column, bool descending)
        {
            sortcolumn_ = column;
            sortdescending_ = !descending;
            sortColumn_(column);
        }

        /// <summary>
        /// Sorts the rows by a column's cell values (as numbers when the column says so), stable;
        /// sorting the same column again reverses the order.
        /// </summary>
        private void sortColumn_(int column)
        {
            if (column < 0 || column >= columns_.Count) return;
            sortdescending_ = column == sortcolumn_ && !sortdescending_;
            sortcolumn_ = column;
            bool numeric = columns_[column].NumericSort;
            ArrayList rows = items_.Inner;
            for (int i = 1; i < rows.Count; i++)
            {
                object row = rows[i];
                int j = i - 1;
                while (j >= 0 && compare_((GLItem)rows[j], (GLItem)row, column, numeric) > 0)
                {
                    rows[j + 1] = rows[j];
                    j--;
                }
                rows[j + 1] = row;
            }
            Invalidate();
        }

        int compare_(GLItem a, GLItem b, int column, bool numeric)
        {
            string va = column < a.SubItems.Count ? a.SubItems[column].Value : string.Empty;
            string vb = column < b.SubItems.Count ? b.SubItems[column].Value : string.Empty;
            int result;
            if (numeric)
            {
                double da, db;
                if (!double.TryParse(va, NumberStyles.Any, CultureInfo.CurrentCulture, out da)) da = double.MinValue;
                if (!double.TryParse(vb, NumberStyles.Any, CultureInfo.CurrentCulture, out db)) db = double.MinValue;
                result = da.CompareTo(db);
            }
            else
                result = string.Compare(va, vb, StringComparison.CurrentCultureIgnoreCase);
            return sortdescending_ ? -result : result;
        }

        #endregion

        #region Cell editing

        void beginEdit_(GLSubItem sub, Rectangle bounds)
        {
            editing_ = sub;
            editor_.Text = sub.Text;
            editor_.Bounds = bounds;
            editor_.Visible = true;
            editor_.BringToFront();
            editor_.Focus();
            editor_.SelectAll();
        }

        void endEdit_(bool commit)
        {
            if (editing_ == null) return;
            GLSubItem sub = editing_;
            editing_ = null;
            editor_.Visible = false;
            if (commit && editor_.Text != sub.Text)
            {
                sub.Value = editor_.Text;
                sub.Text = editor_.Text;
            }
            Invalidate();
        }

        void editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) { endEdit_(true); Focus(); e.Handled = true; }
            else if (e.KeyCode == Keys.Escape) { endEdit_(false); Focus(); e.Handled = true; }
        }

        #endregion
    }
}
