// Small working replacement for the third-party GlacialList control (GlacialComponents.Controls),
// written for this project from its callers: a column and the list's column collection.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GlacialComponents.Controls
{
    public class GLColumn
    {
        string name_ = string.Empty;
        string text_ = string.Empty;
        int width_ = 100;
        bool visible_ = true;
        int imageindex_ = -1;
        ContentAlignment textalignment_ = ContentAlignment.MiddleLeft;
        GLActivatedEmbeddedTypes embeddedtype_ = GLActivatedEmbeddedTypes.None;
        Control embeddedtemplate_;

        internal GlacialList Owner;

        public GLColumn()
        {
        }

        /// <summary>
        /// The string is both the name and the header text.
        /// </summary>
        public GLColumn(string text)
        {
            name_ = text;
            text_ = text;
        }

        public string Name { get { return name_; } set { name_ = value; changed_(); } }
        public string Text { get { return text_; } set { text_ = value; changed_(); } }
        public int Width { get { return width_; } set { width_ = Math.Max(0, value); changed_(); } }
        public bool Visible { get { return visible_; } set { visible_ = value; changed_(); } }
        /// <summary>
        /// Image of the list's ImageList drawn in the header; -1 for none.
        /// </summary>
        public int ImageIndex { get { return imageindex_; } set { imageindex_ = value; changed_(); } }
        public ContentAlignment TextAlignment { get { return textalignment_; } set { textalignment_ = value; changed_(); } }
        /// <summary>
        /// Sorting compares the cells as numbers instead of text.
        /// </summary>
        public bool NumericSort { get; set; }
        public Type ValueType { get; set; }
        public bool CheckBoxes { get; set; }
        /// <summary>
        /// GLCheckBox controls embedded in this column's cells are shown only when set.
        /// </summary>
        public bool isVisibleCheckBox { get { return isvisiblecheckbox_; } set { isvisiblecheckbox_ = value; changed_(); } }
        bool isvisiblecheckbox_;

        /// <summary>
        /// Setting the type creates the control used for it; with TextBox, a click on a cell of the
        /// focused row edits the cell's text.
        /// </summary>
        public GLActivatedEmbeddedTypes ActivatedEmbeddedType
        {
            get { return embeddedtype_; }
            set
            {
                embeddedtype_ = value;
                switch (value)
                {
                    case GLActivatedEmbeddedTypes.Button: embeddedtemplate_ = new GLButton(); break;
                    case GLActivatedEmbeddedTypes.CheckBox: embeddedtemplate_ = new GLCheckBox(); break;
                    case GLActivatedEmbeddedTypes.TextBox: embeddedtemplate_ = new TextBox(); break;
                    default: embeddedtemplate_ = null; break;
                }
            }
        }

        public Control ActivatedEmbeddedControlTemplate { get { return embeddedtemplate_; } }

        void changed_()
        {
            if (Owner != null) Owner.Changed();
        }
    }

    public class GLColumnCollection : CollectionBase
    {
        readonly GlacialList owner_;

        public GLColumnCollection(GlacialList owner)
        {
            owner_ = owner;
        }

        public GLColumn this[int i] { get { return (GLColumn)List[i]; } }

        /// <summary>
        /// The column of that name, or null.
        /// </summary>
        public GLColumn this[string name]
        {
            get
            {
                int i = GetColumnIndex(name);
                return i < 0 ? null : this[i];
            }
        }

        public void Add(GLColumn column)
        {
            List.Add(column);
        }

        /// <summary>
        /// Adds a column whose name and header are text, of the given width.
        /// </summary>
        public void Add(string text, int width)
        {
            GLColumn column = new GLColumn(text);
            column.Width = width;
            List.Add(column);
        }

        public void AddRange(GLColumn[] columns)
        {
            foreach (GLColumn column in columns)
                List.Add(column);
        }

        public void Insert(int index, GLColumn column)
        {
            List.Insert(index, column);
        }

        public int IndexOf(GLColumn column)
        {
            return List.IndexOf(column);
        }

        /// <summary>
        /// Index of the column whose Name equals name, or -1.
        /// </summary>
        public int GetColumnIndex(string name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == name)
                    return i;
            return -1;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((GLColumn)value).Owner = owner_;
            owner_.Changed();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((GLColumn)value).Owner = null;
            owner_.Changed();
        }

        protected override void OnClear()
        {
            foreach (GLColumn column in List)
                column.Owner = null;
        }

        protected override void OnClearComplete()
        {
            owner_.Changed();
        }
    }
}
