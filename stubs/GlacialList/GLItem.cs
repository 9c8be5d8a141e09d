// Small working replacement for the third-party GlacialList control (GlacialComponents.Controls),
// written for this project from its callers: rows, cells and their collections.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GlacialComponents.Controls
{
    /// <summary>
    /// One row of the list: a cell (sub-item) per column, in column order.
    /// </summary>
    public class GLItem
    {
        readonly GLSubItemCollection subitems_;
        bool selected_;
        internal GlacialList Owner;

        public GLItem(GlacialList owner)
        {
            Owner = owner;
            subitems_ = new GLSubItemCollection(this);
        }

        public GLSubItemCollection SubItems { get { return subitems_; } }

        public object Tag { get; set; }

        public bool Selected
        {
            get { return selected_; }
            set
            {
                selected_ = value;
                if (value && Owner != null) Owner.ItemSelected(this);
                Changed();
            }
        }

        internal void SetSelected(bool value)
        {
            selected_ = value;
        }

        internal void Changed()
        {
            if (Owner != null) Owner.Changed();
        }
    }

    /// <summary>
    /// One cell: its display Text, the Value it sorts by (the Text when none is given), colours,
    /// and an optional control (button, check box) that the list embeds over the cell.
    /// </summary>
    public class GLSubItem : ICloneable
    {
        string text_ = string.Empty;
        string value_;
        Color forecolor_ = Color.Empty;
        Color backcolor_ = Color.Empty;
        Control control_;
        internal GLItem Parent;

        public GLSubItem()
        {
        }

        public GLSubItem(string text)
        {
            text_ = text;
        }

        public GLSubItem(string text, string value)
        {
            text_ = text;
            value_ = value;
        }

        public GLSubItem(string columnName, string text, string value)
        {
            ColumName = columnName;
            text_ = text;
            value_ = value;
        }

        /// <summary>
        /// Name of the column the cell was made for (callers keep it to rebuild rows).
        /// </summary>
        public string ColumName { get; set; }

        public string Text { get { return text_; } set { text_ = value; changed_(); } }

        public string Value { get { return value_ ?? text_; } set { value_ = value; } }

        public Color ForeColor { get { return forecolor_; } set { forecolor_ = value; changed_(); } }

        public Color BackColor { get { return backcolor_; } set { backcolor_ = value; changed_(); } }

        public Control Control { get { return control_; } set { control_ = value; changed_(); } }

        /// <summary>
        /// A copy not yet in any row; the embedded control is shared with the original.
        /// </summary>
        public object Clone()
        {
            GLSubItem copy = (GLSubItem)MemberwiseClone();
            copy.Parent = null;
            return copy;
        }

        void changed_()
        {
            if (Parent != null) Parent.Changed();
        }
    }

    public class GLSubItemCollection : CollectionBase
    {
        readonly GLItem item_;

        public GLSubItemCollection(GLItem item)
        {
            item_ = item;
        }

        public GLSubItem this[int i] { get { return (GLSubItem)List[i]; } }

        public void Add(GLSubItem subitem)
        {
            List.Add(subitem);
        }

        public void AddRange(GLSubItem[] subitems)
        {
            foreach (GLSubItem subitem in subitems)
                List.Add(subitem);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((GLSubItem)value).Parent = item_;
            item_.Changed();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((GLSubItem)value).Parent = null;
            item_.Changed();
        }

        protected override void OnClearComplete()
        {
            item_.Changed();
        }
    }

    public class GLItemCollection : CollectionBase
    {
        readonly GlacialList owner_;

        public GLItemCollection(GlacialList owner)
        {
            owner_ = owner;
        }

        public GLItem this[int i] { get { return (GLItem)List[i]; } }

        public void Add(GLItem item)
        {
            List.Add(item);
        }

        public void Insert(int index, GLItem item)
        {
            List.Insert(index, item);
        }

        /// <summary>
        /// The selected rows, in row order.
        /// </summary>
        public ArrayList SelectedItems
        {
            get
            {
                ArrayList selected = new ArrayList();
                foreach (GLItem item in List)
                    if (item.Selected)
                        selected.Add(item);
                return selected;
            }
        }

        /// <summary>
        /// Index of the first row from start on whose cell in column holds text, or -1.
        /// </summary>
        public int FindNextItemIndex(int start, int column, string text)
        {
            for (int i = Math.Max(0, start); i < Count; i++)
            {
                GLItem item = this[i];
                if (column >= 0 && column < item.SubItems.Count && item.SubItems[column].Text == text)
                    return i;
            }
            return -1;
        }

        internal ArrayList Inner { get { return InnerList; } }

        protected override void OnInsertComplete(int index, object value)
        {
            ((GLItem)value).Owner = owner_;
            owner_.Changed();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            owner_.ItemRemoved((GLItem)value);
            owner_.Changed();
        }

        protected override void OnClear()
        {
            foreach (GLItem item in List)
                owner_.ItemRemoved(item);
        }

        protected override void OnClearComplete()
        {
            owner_.Changed();
        }
    }
}
