/*
 * Extends the glacial list control with helpers for building columns and for laying out rows to
 * match a user's chosen column list. AddDataColumns derives a DataTable schema from a type's
 * public properties. The Create* methods build typed, button and checkbox columns, and the Add*
 * methods append them. CustomColList then reorders, keeps or adds columns and row cells to follow
 * the list. When a GlacialViewEx is set, it supplies any column or cell the grid lacks.
 * Column-adding calls made off the UI thread go through the owning form's Invoke when a form was
 * given. Column-name matching in this class ignores case.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.ComponentModel;

using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Chart;

using GlacialComponents.Controls;


namespace GARDETOR.UI.Financial
{
    public class GlacialListEx:GlacialComponents.Controls.GlacialList
    {
        /// <summary>
        /// Target of Invoke when column-adding calls arrive off the UI thread; it stays null with
        /// the parameterless constructor, and then those calls run on the caller's thread.
        /// </summary>
        Form form_;
        /// <summary>
        /// Handed to View.CreateSubItem for each cell that CustomColList has to create.
        /// </summary>
        private BaseViewFormEx.ShowChartDelegate showchartdg_;
        int customcolstartindex_;

        /// <summary>
        /// Factory for the columns and cells that CustomColList needs but cannot find in the grid;
        /// when null, plain empty ones are used.
        /// </summary>
        GlacialViewEx view_;

        public GlacialListEx()
        {
        }
        /// <summary>
        /// Both values are only stored here; nothing is validated, so either may be null.
        /// </summary>
        public GlacialListEx(Form form, BaseViewFormEx.ShowChartDelegate showchartdg)
        {
            form_ = form;
            showchartdg_ = showchartdg;
        }

        /// <summary>
        /// Builds an empty table schema in two passes: the columns named in vmaplist come first, in
        /// list order, and every other public instance property follows in the order reflection
        /// returns. For example, a type with Price, Volume and Date and a vmaplist holding only
        /// {volume, caption "Vol"} gives the columns volume (caption Vol), then Price and Date,
        /// with Price and Date in reflection order.
        /// </summary>
        public DataTable AddDataColumns(Type type, List<DataTableExCol> vmaplist, bool isAutoId)
        {
            DataTable dt = new DataTable();
            PropertyInfo[] props = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            // The auto-increment AutoId column, when requested, always sits at index 0, ahead of
            // every property column.
            if (isAutoId)
                dt.Columns.Add(new DataTableEx().GetIncrementColumn("AutoId", "Id"));

            //Add properties specified in vmaplist 
            bool isfound = false;
            DataColumn col = null;
            string caption;
            // A vmaplist entry whose name matches no property is skipped, so the table can have
            // fewer mapped columns than vmaplist has entries.
            foreach (DataTableExCol c in vmaplist)
            {
                isfound = false;
                col = null;
                foreach (PropertyInfo pi in props)
                {
                    caption = pi.Name;
                    // The column takes the spelling from vmaplist, not from the property, while
                    // its data type comes from the property.
                    if (c.ColumnName.ToLower() == pi.Name.ToLower())
                    {
                        col = new DataColumn(c.ColumnName);
                        col.DataType = pi.PropertyType;
                        // An empty or null caption in the map falls back to the property name.
                        if (!string.IsNullOrEmpty(c.Caption)) caption = c.Caption;

                        col.Caption = caption;

                        // A MaxLength of zero or below leaves the DataColumn's default length in
                        // place.
                        if (c.MaxLength > 0) col.MaxLength = c.MaxLength;
                        isfound = true;
                        break;
                    }
                }
                if (isfound && col != null)
                    dt.Columns.Add(col);
            }



            //***************
            //Add all columns not specified
            string label2;
            bool isfound2;
            DataColumn col2;
            // Second pass: any property not named in vmaplist is added with its own name as both
            // the column name and the caption.
            foreach (PropertyInfo pi in props)
            {
                label2 = pi.Name;

                isfound2 = false;
                foreach (DataTableExCol c in vmaplist)
                {
                    if (c.ColumnName.ToLower() == pi.Name.ToLower())
                    {
                        isfound2 = true; break;
                    }
                }
                if (!isfound2)
                {
                     col2 = new DataColumn(pi.Name);
                     col2.DataType = pi.PropertyType;
                     col2.Caption = label2;

                     dt.Columns.Add(col2);
                }
            }
            return dt;
        }
        private bool isSystem_(PropertyInfo[] props, string colName)
        {
            foreach (PropertyInfo pi in props)
            {
                string label = pi.Name;
                if (colName.ToLower() == label.ToLower())
                {
                    object[] ict = pi.GetCustomAttributes(typeof(GARDETOR.Systems.CustomPropertyAttr), false);
                    if (ict.Length > 0 && ((GARDETOR.Systems.CustomPropertyAttr)ict[0]).isSystem) return true;
                }
            }
            return false;

        }
        public int CustomColStartIndex
        {
            get
            {
                return this.customcolstartindex_;
            }
            set
            {
                this.customcolstartindex_ = value;
            }
        }
        /// <summary>
        /// Same check as the two-argument overload, with nothing excluded.
        /// </summary>
        public bool isColUnchanged(UserGridColumnList list)
        {
            return isColUnchanged(list, string.Empty);
        }
        /// <summary>
        /// Returns true when every column in the user list has a grid column of the same name.
        /// Extra grid columns and column order are not checked, and an empty list gives true.
        /// </summary>
        public bool isColUnchanged(UserGridColumnList list, string Exclusion)
        {
            bool isfound = true;
            foreach (UserGridColumn vu in list.List)
            {
                bool isfound2 = false;
                foreach (GLColumn c in this.Columns)
                {
                    string label = c.Name.ToLower();
                    // A grid column whose lower-cased name occurs anywhere inside Exclusion, as a
                    // substring, cannot count as a match.
                    if (Exclusion.IndexOf(label) < 0)
                    {
                        if (vu.ColumnName.ToLower() == label.ToLower())
                        {
                            isfound2 = true;
                            break;
                        }
                    }
                }
                if (!isfound2)
                {
                    isfound = false;
                    break;
                }
            }

            return isfound;
        }
        /// <summary>
        /// Rebuilds the grid to follow the list: each row gets one cell per listed column, in list
        /// order, and the headers are replaced the same way. For example, columns A, B, C with the
        /// list C, A, D give rows with cells C, A and a new D; B is dropped from both the cells and
        /// the headers.
        /// </summary>
        public UserGridColumnList CustomColList
        {
            set
            {
                // An empty list returns before any change, so it can never clear the grid.
                if (value.List.Count == 0) return;


                // Layout is suspended for the whole rebuild; the finally block resumes it even if
                // a step throws.
                this.SuspendLayout();
                try
                {
                    List<GLColumn> newcollist = new List<GLColumn>();

                    //update data in rows
                    int rowIndex = 0;
                    // Each existing cell is cloned rather than moved, so the old item can be
                    // removed without losing cell data.
                    for (int i = 0; i < this.Items.Count; i++)
                    {
                        GLItem glitem = this.Items[i];
                        object tag = glitem.Tag;

                        List<GLSubItem> newSubItemList = new List<GLSubItem>();
                        foreach (UserGridColumn vu in value.List)
                        {
                            bool isFound = false;
                            foreach (GLSubItem sub in glitem.SubItems)
                            {
                                //System colid requested from database
                                if (sub.ColumName.ToLower() == "$system" && vu.ColumnName.ToLower() == "$system")
                                {
                                    GLSubItem newsubitem = new GLSubItem();
                                    newsubitem = (GLSubItem)sub.Clone();
                                    newSubItemList.Add(newsubitem);
                                    isFound = true;
                                    break;
                                }
                                if (sub.ColumName.ToLower() == vu.ColumnName.ToLower())
                                {
                                    GLSubItem newsubitem = new GLSubItem();
                                    newsubitem = (GLSubItem)sub.Clone();
                                    newSubItemList.Add(newsubitem);
                                    isFound = true;
                                    break;
                                }
                            }
                            if (!isFound)
                            {
                                GLSubItem newsubitem = new GLSubItem();
                                // A missing cell is built by the view from the row's Tag, which is
                                // cast to CounterStatInfo. Without a view, the cell is an empty
                                // GLSubItem.
                                if (this.View != null)
                                {
                                    newsubitem = this.View.CreateSubItem(vu.ColumnName, (CounterStatInfo)glitem.Tag, string.Empty, 0, showchartdg_);
                                }

                                newSubItemList.Add(newsubitem);
                            }
                        }
                        GLItem newItem = new GLItem(this);
                        newItem.Tag = tag;
                        newItem.SubItems.AddRange(newSubItemList.ToArray());

                        // rowIndex advances in step with i, so each new item replaces the old one
                        // at the same position and the row count does not change.
                        this.Items.RemoveAt(rowIndex);
                        this.Items.Insert(rowIndex, newItem);
                        rowIndex++;

                    }

                    //update column headers
                    foreach (UserGridColumn vu in value.List)
                    {
                        // An existing column object is reused when its name matches, so its width
                        // and settings carry over to the new layout.
                        bool isfound = false;
                        foreach (GLColumn c in this.Columns)
                        {
                            if (c.Text == "$system" && vu.ColumnName.ToLower() == c.Name.ToLower())
                            {
                                newcollist.Add(c);
                                isfound = true;
                                break;
                            }
                            if (vu.ColumnName.ToLower() == c.Name.ToLower())
                            {
                                newcollist.Add(c);
                                isfound = true;
                                break;
                            }
                        }

                        if (!isfound)
                        {
                            // The view's column, when there is a view, replaces the plain column
                            // built on this line.
                            GLColumn col = new GLColumn(vu.ColumnName);
                            if (View != null) col = View.CreateColumn(vu.ColumnName);
                            newcollist.Add(col);
                        }
                    }

                    // Columns are cleared only after the new list is complete, because the search
                    // above needs the old columns.
                    this.Columns.Clear();
                    foreach (GLColumn c in newcollist)
                    {
                        this.Columns.Add(c);
                    }
                }
                finally
                {
                    // Invalidating and refreshing here forces a repaint even if the rebuild failed
                    // partway through.
                    this.ResumeLayout();
                    this.Invalidate(true);
                    this.Refresh();
                }
            }
        }
        public GlacialViewEx View
        {
            get
            {
                return view_;
            }
            set
            {
                view_ = value;
            }
        }
        private Boolean ismodified_;
        public Boolean AcceptChanges()
        {
            bool isok = true;


            return isok;
        }
        public bool RejectChanges()
        {
            bool isok = true;

            return isok;
        }
        public bool isModified { get { return ismodified_; } }

        public bool Add(Type type, object inst)
        {
            bool isok = true;

            return isok;
        }

        public bool Update(Type type, object inst, DataRow row)
        {

            bool isok = true;

            return isok;
        }


        private bool updateRow_(Type type, object inst, DataRow row, DataColumnCollection cols)
        {
            bool isok = true;

            try
            {

                PropertyInfo[] props = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (PropertyInfo pi in props)
                {
                    string name = pi.Name;
                    object value = pi.GetValue(inst, new object[0]);

                    foreach (DataColumn c in cols)
                    {
                        if (name.ToLower() == c.ColumnName.ToLower())
                        {
                            row[c.ColumnName] = value;
                            break;
                        }
                    }
                }
            }
            catch (DataException)
            {
                isok = false;
            }
            finally
            {
                base.Invalidate();
            }

            return isok;
        }
        private delegate void AddButtonDelegate2(string Header, string Name, string ToolTip);
        private delegate void AddHeaderColumnDelegate(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth, System.Drawing.ContentAlignment align,string format, bool isReadOnly);

        //Add button 
        public GLColumn CreateButton(string ColumName, string HeaderText, string Tooltip)
        {
            // Builds a fixed 20-pixel string column whose cells are activated as embedded buttons.
            GLColumn buttonCol = new GLColumn(string.Empty);
            buttonCol.Name = ColumName;
            buttonCol.Text = HeaderText;
            buttonCol.ValueType = typeof(string);
            buttonCol.ImageIndex = 0;
            buttonCol.Width = 20;
            buttonCol.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            buttonCol.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.Button;
            return buttonCol;
        }

        /// <summary>
        /// Builds a bool column with a visible checkbox and an embedded checkbox control. The
        /// template checkbox starts at the given value.
        /// </summary>
        public GLColumn CreateCheckBox(string ColumnName, string HeaderText, bool value, string Tooltip, bool isReadOnly)
        {
            GLColumn chkcol = new GLColumn();
            chkcol.isVisibleCheckBox = true;
            chkcol.Name = ColumnName;
            chkcol.Text = HeaderText;
            chkcol.ValueType = typeof(bool);
            chkcol.Width = 25;
            chkcol.ImageIndex = 0;
            chkcol.Width = 20;
            chkcol.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
            chkcol.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.CheckBox;
            ((GLCheckBox)chkcol.ActivatedEmbeddedControlTemplate).Checked = value;


            return chkcol;

        }

        //Create custom grid view column
        public GLColumn CreateColumn(GlacialViewExProp p)
        {
            return CreateColumn(p.Name, p.Label, p.Type, p.Length, p.Alignment, p.Format, p.isReadOnly);
        }
        /// <summary>
        /// Every column built here edits through an embedded text box. The column's Width is set
        /// from ColumnWidth.
        /// </summary>
        public GLColumn CreateColumn(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth,
            System.Drawing.ContentAlignment align, string format, bool isReadOnly)
        {
            GLColumn col = new GLColumn();
            col.Name = ColumnName;
            col.Text = HeaderText;
            col.Width = ColumnWidth;
            col.ValueType = fieldType;
            col.TextAlignment = align;
            col.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.TextBox;

            // Numeric sort is turned on only for decimal, int, double, float and byte; any other
            // type, such as long or DateTime, uses the control's default sort.
            if (fieldType == typeof(Decimal) ||
                fieldType == typeof(int) ||
                fieldType == typeof(double) ||
                fieldType == typeof(float) ||
                fieldType == typeof(byte))
                col.NumericSort = true;

            return col;
        }

        /// <summary>
        /// Always appends the button column at the end of the column list.
        /// </summary>
        public void AddButton(string ColumnName, string HeaderText, string Tooltip, int Index)
        {
            GLColumn buttonCol = CreateButton(ColumnName, HeaderText, Tooltip);
            this.Columns.Add(buttonCol);

        }
        /// <summary>
        /// Either path ends in the four-argument AddButton.
        /// </summary>
        public void AddButton(string ColumnName, string HeaderText, string ToolTip)
        {
            // Invoke is synchronous, so the column exists by the time this call returns.
            if (base.InvokeRequired && form_!=null)
            {
                form_.Invoke(new AddButtonDelegate2(addButton_),ColumnName,HeaderText,ToolTip);
            }
            else
            {
                addButton_(ColumnName, HeaderText, ToolTip);
            }
        }
        private void addButton_(string ColumnName, string HeaderText, string ToolTip)
        {
            AddButton(ColumnName, HeaderText, ToolTip, -1);
        }

        public void AddCheckBox(string ColumnName, string HeaderText, bool value, string Tooltip, bool isReadOnly)
        {
            AddCheckBox(ColumnName, HeaderText, value, Tooltip, -1, isReadOnly);
        }
        /// <summary>
        /// An Index of -1 appends the column; any other value inserts it at that position.
        /// </summary>
        public void AddCheckBox(string ColumnName, string HeaderText, bool value, string Tooltip, int Index, bool isReadOnly)
        {
            GLColumn ccol = CreateCheckBox(ColumnName, HeaderText, value, Tooltip, isReadOnly);

            if (Index == -1)
                this.Columns.Add(ccol);
            else
                this.Columns.Insert(Index, ccol);
        }



        //Support: Add column using GlacialViewExProp
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth, System.Drawing.ContentAlignment align, string format, bool isReadOnly)
        {
            GLColumn col = CreateColumn(ColumnName, HeaderText, fieldType, ColumnWidth, align, format, isReadOnly);
            this.Columns.Add(col);
        }
        /// <summary>
        /// Path: addColumn_ calls the seven-argument AddColumn, which builds the column with
        /// CreateColumn and appends it.
        /// </summary>
        public void AddColumn(GlacialViewExProp p)
        {
            if (base.InvokeRequired && form_!= null)
            {
                form_.Invoke(new AddHeaderColumnDelegate(addColumn_), p.Name, p.Label, p.Type, p.Length, p.Alignment,p.Format, p.isReadOnly);
            }
            else
            {
                addColumn_(p.Name, p.Label, p.Type, p.Length, p.Alignment,p.Format, p.isReadOnly);
            }
        }
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType)
        {
            AddColumn(ColumnName, HeaderText, fieldType, 0);
        }
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth)
        {
            AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, System.Drawing.ContentAlignment.MiddleLeft, string.Empty, false);
        }
        /// <summary>
        /// Columns added through this overload are never read-only.
        /// </summary>
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth, System.Drawing.ContentAlignment align, string format)
        {
            if (base.InvokeRequired)
            {
                form_.Invoke(new AddHeaderColumnDelegate(addColumn_), ColumnName, HeaderText, fieldType, ColumnWidth, align, format, false);
            }
            else
            {
                addColumn_(ColumnName, HeaderText, fieldType, ColumnWidth, align, format, false);
            }
        }
        private void addColumn_(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth, System.Drawing.ContentAlignment align, string format, bool isReadOnly)
        {
            AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, align, format, isReadOnly);
        }

        public void Sort(string ColumnName)
        {
            Sort(ColumnName, ListSortDirection.Ascending);
        }
        /// <summary>
        /// Looks up the column by name, ignoring case, and passes its index to SortColumn with true
        /// for descending.
        /// </summary>
        public void Sort(string ColumnName, ListSortDirection direction)
        {
            GLColumn col = null;
            foreach (GLColumn c in this.Columns)
            {
                if (c.Name.ToLower() == ColumnName.ToLower())
                {
                    col = c;
                    break;
                }
            }
            // An unknown column name does nothing and raises no error.
            if (col == null)
                return;

            SortColumn(Columns.IndexOf(col), direction == ListSortDirection.Descending);
        }


        public object CurrentTypedInstance(Type type, object inst)
        {
            object arInst = inst;

            GLItem row = CurrentDataRow;
            if (row == null)
                return arInst;

            return arInst;
        }

        private object getValue_(Type type, object value)
        {
            object val = null;

            try
            {
                if (type == typeof(string))
                    val = value == null || value == DBNull.Value ? string.Empty : value.ToString();
                else if (type == typeof(byte))
                    val = value == null || value == DBNull.Value ? (byte)0 : Convert.ToByte(value);
                else if (type == typeof(float))
                    val = value == null || value == DBNull.Value ? (float)0.0 : Convert.ToSingle(value);
                else if (type == typeof(int))
                    val = value == null || value == DBNull.Value ? (int)0 : Convert.ToInt32(value);
                else if (type == typeof(double))
                    val = value == null || value == DBNull.Value ? (double)0.0 : Convert.ToDouble(value);
                else if (type == typeof(decimal))
                    val = value == null || value == DBNull.Value ? (decimal)0 : Convert.ToDecimal(value);
                else if (type == typeof(bool))
                    val = value != null && value != DBNull.Value && Convert.ToBoolean(value);
                else if (type == typeof(DateTime))
                    val = value == null || value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value);
            }
            catch { }

            return val;
        }


        /// <summary>
        /// Gives the focused item, or null when nothing has focus; an exception while reading the
        /// focus is also treated as no row.
        /// </summary>
        public GLItem CurrentDataRow
        {
            get
            {

                GLItem glItem = null;
                try
                {

                    if (this.FocusedItem == null)
                        return null;

                    glItem = this.FocusedItem;
                }
                catch
                {
                    return null;
                }
                return glItem;
            }
        }


        /// <summary>
        /// Returns the item at the index that IndexOf finds for the column and value, or null when
        /// IndexOf gives -1.
        /// </summary>
        public GLItem Search(string ColumnName, string value)
        {
            int index = this.IndexOf(ColumnName, value);
            if (index == -1)
                return null;

            GLItem glItem = this.Items[index];
            return glItem;
        }
    }
}
