/*
 * Builds and drives a grid that is bound to a DataTable whose columns are generated by reflection
 * from a type's public instance properties, with an ordered column map deciding column order,
 * visibility, captions and read-only styling. Rows move between objects and the table through
 * reflection: Add and Update copy property values into DataRows via updateRow_, and
 * CurrentTypedInstance copies the current row back into an object via getValue_. An ismodified_
 * flag is set by cell edits, Add and Update, and is cleared by AcceptChanges or a successful
 * RejectChanges. AddDataColumns must run first, because Add, Update and RejectChanges return false
 * unless DataSource is a DataTable. Several column-adding overloads marshal onto the owning form's
 * thread when called from another thread.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Financial
{
	public class DataGridViewEx : DataGridView
    {
        #region Creator---------------------------------
        /// <summary>
        /// Leaves form_ null, so AddInfoButton(Header, Name) and AddColumn(DataGridViewExProp) run
        /// directly on the calling thread, because their marshalling branch requires a form.
        /// </summary>
        public DataGridViewEx()
		{
        }
        /// <summary>
        /// The form is used only as the Invoke target when columns are added from a thread other
        /// than the grid's.
        /// </summary>
        public DataGridViewEx(Form form)
        {
            form_ = form;
        }

        #region DataTable Columns---------------------------------
        /// <summary>
        /// Make Pivot columns
        /// </summary>
        /// <param name="type"></param>
        /// <param name="vmaplist"></param>
        /// <param name="isAutoId"></param>
        public DataTable AddDataColumns(Type type, List<DataTableExCol> vmaplist, bool isAutoId)
        {
            // Builds columns in two passes: first one column per vmaplist entry that matches a
            // property, in map order and typed by that property; then every remaining property in
            // reflection order. Map entries with no matching property are dropped. Example:
            // properties A, B, C with vmaplist [C, X] give columns C, A, B, with AutoId in front
            // when isAutoId is set. The finally block binds and styles the table even if column
            // creation throws, and the exception then continues to the caller.
            DataTable dt = new DataTable();

            // Only public instance properties count, so static and non-public members never become
            // columns.
            PropertyInfo[] props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            try
            {
                // The AutoId column is built by DataTableEx from the names "AutoId" and "Id" and
                // goes in before any mapped column. It stays hidden later unless vmaplist names
                // it.
                if (isAutoId) { dt.Columns.Add(new DataTableEx().GetIncrementColumn("AutoId", "Id")); }
                foreach (DataTableExCol wordCol in vmaplist)
                {
                    bool found = false;
                    DataColumn col = null;
                    foreach (PropertyInfo prop in props)
                    {
                        string proName = prop.Name;
                        string header = prop.Name;
                        // Names match ignoring case, so a map entry "price" pairs with a property
                        // named Price.
                        if (wordCol.ColumnName.ToLower() == prop.Name.ToLower())
                        {
                            // The column keeps the map's spelling of the name but takes its data
                            // type from the property.
                            col = new DataColumn(wordCol.ColumnName);
                            col.DataType = prop.PropertyType;
                            col.Caption = header;
                            if (!string.IsNullOrEmpty(wordCol.Caption)) header = wordCol.Caption;
                            // A MaxLength of zero or less in the map leaves the column's default
                            // limit.
                            if (wordCol.MaxLength > 0) col.MaxLength = wordCol.MaxLength;
                            found = true;
                            break;
                        }
                    }
                    // found and col are set together, so a column is added exactly when a property
                    // matched this map entry.
                    if (found && col != null) dt.Columns.Add(col);
                }
                // Second pass: properties not named in vmaplist are appended after the mapped
                // ones, so every property ends up as a table column.
                foreach (PropertyInfo prop in props)
                {
                    string proName = prop.Name;
                    string header = prop.Name;
                    bool found = false;
                    foreach (DataTableExCol wordCol in vmaplist)
                    {
                        if (wordCol.ColumnName.ToLower() == prop.Name.ToLower())
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        DataColumn col = new DataColumn(prop.Name);
                        col.DataType = prop.PropertyType;
                        col.Caption = header;
                        dt.Columns.Add(col);
                    }
                }
            }
            finally
            {
                // Assigning the DataSource makes the grid generate its columns from the table, and
                // the loop below then hides or styles those generated columns.
                this.DataSource = dt;
                DataGridViewColumnCollection coll = this.Columns;
                foreach (DataGridViewColumn col in coll)
                {
                    bool found = false;
                    // Every column starts hidden and only columns named in vmaplist are shown
                    // again, so unmapped properties and an unmapped AutoId stay hidden.
                    col.Visible = false;
                    foreach (DataTableExCol wordCol in vmaplist)
                    {
                        if (wordCol.ColumnName.ToLower() == col.Name.ToLower())
                        {
                            col.Visible = true;
                            // A template from the map replaces the generated cell, and it also
                            // stops the read-only shading below from being applied.
                            if (wordCol.CellTemplate != null) col.CellTemplate = wordCol.CellTemplate;
                            if (!string.IsNullOrEmpty(wordCol.Caption)) col.HeaderText = wordCol.Caption;
                            // This line can only raise ReadOnly to true; a false value in the map
                            // leaves whatever the binding set.
                            if (wordCol.isReadOnly) col.ReadOnly = wordCol.isReadOnly;
                            // Read-only mapped columns with no template of their own get a text
                            // cell shaded AppInfo.AppReadOnlyCell, while check-box columns keep
                            // their check-box cells.
                            if (wordCol.isReadOnly && wordCol.CellTemplate == null && !(col is DataGridViewCheckBoxColumn))
                            {
                                DataGridViewTextBoxCell Cell = new DataGridViewTextBoxCell();
                                Cell.Style.BackColor = AppInfo.AppReadOnlyCell;
                                col.CellTemplate = Cell;
                            }
                            found = true;
                            break;
                        }
                    }
                    // Unmapped columns stay hidden, but they still get read-only state from the
                    // CustomPropertyAttr on the matching property.
                    if (!found)
                    {
                        foreach (PropertyInfo prop in props)
                        {
                            string proName = prop.Name;

                            if (col.Name.ToLower() == proName.ToLower())
                            {
                                // Only the first CustomPropertyAttr on the property is read.
                                // isSystem is tested before isCalculated, and a property with
                                // neither flag leaves the column as the binding made it.
                                object[] attrs = prop.GetCustomAttributes(typeof(CustomPropertyAttr), false);
                                if (attrs.Length > 0)
                                {
                                    if ((attrs[0] as CustomPropertyAttr).isSystem)
                                    {
                                        // The "$system" header is the marker that makes the
                                        // CustomColList setter skip this column when it reorders
                                        // columns.
                                        col.HeaderText = "$system";
                                        col.ReadOnly = true;
                                        col.Visible = false;
                                        break;
                                    }
                                    if ((attrs[0] as CustomPropertyAttr).isCalculated)
                                    {
                                        col.ReadOnly = true;
                                        break;
                                    }
                                    break;
                                }
                            }
                        }
                        // Any read-only column that reaches this point gets the shaded text cell,
                        // except check-box columns.
                        if (col.ReadOnly == true && !(col is DataGridViewCheckBoxColumn))
                        {
                            DataGridViewTextBoxCell Cell = new DataGridViewTextBoxCell();
                            Cell.Style.BackColor = AppInfo.AppReadOnlyCell;
                            // Only Decimal, Double, Single, Byte and Int32 columns are
                            // right-aligned with wrapping. Other types, such as Int64 or DateTime,
                            // keep the default alignment.
                            if (col.ValueType == typeof(Decimal) || col.ValueType == typeof(Double) ||
                                col.ValueType == typeof(Single) || col.ValueType == typeof(Byte) ||
                                col.ValueType == typeof(Int32))
                            {
                                Cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                                Cell.Style.WrapMode = DataGridViewTriState.True;
                            }
                            col.CellTemplate = Cell;
                        }
                    }
                }
            }

            // Returns the same table that is now the DataSource, so the caller can fill rows into
            // it directly.
            return dt;
        }
        /// <summary>
        /// Runs the same isSystem test as the finally block above, as a standalone lookup. It
        /// returns true only if a property whose name matches colName (ignoring case) has a first
        /// CustomPropertyAttr with isSystem set.
        /// </summary>
        private bool isSystem_(PropertyInfo[] props, string colName)
        {
            foreach (PropertyInfo prop in props)
            {
                string proName = prop.Name;

                if (colName.ToLower() == proName.ToLower())
                {
                    object[] prefix = prop.GetCustomAttributes(typeof(CustomPropertyAttr), false);
                    if (prefix.Length > 0)
                    {
                        if ((prefix[0] as CustomPropertyAttr).isSystem)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Any completed cell edit marks the grid modified, even when the value did not change.
        /// </summary>
        protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
        {
            ismodified_ = true;
            base.OnCellEndEdit(e);
        }

        #endregion
        #region Public Properties-----------------------------
        /// <summary>
        /// Invoke target for calls made from other threads; it is null when the parameterless
        /// constructor was used.
        /// </summary>
        private Form form_;
        /// <summary>
        /// First display position used by the CustomColList setter; it is 0 unless set.
        /// </summary>
        private int customcolstartindex_;
        public int CustomColStartIndex
        {
            set
            {
                customcolstartindex_ = value;
            }
            get
            {
                return customcolstartindex_;
            }
        }
        /// <summary>
        /// Returns true when every grid column has an entry of the same name, ignoring case, in
        /// list. Extra entries in list don't matter, and an empty grid yields true.
        /// </summary>
        public bool FoundAllCol(UserGridColumnList list)
        {
            return FoundAllCol(list, string.Empty);
        }
        public bool FoundAllCol(UserGridColumnList list, string Exclusion)
        {
            bool found = true;
            foreach (DataGridViewColumn col in Columns)
            {
                string colName = col.Name.ToLower();
                // Exclusion is searched as plain text and is not lowered. Names in it must
                // therefore be lower case, and a column name found anywhere inside it is skipped:
                // "id" is skipped when Exclusion is "autoid,name". Exclusion must not be null.
                if (Exclusion.IndexOf(colName) < 0)
                {
                    bool colfound = false;
                    foreach (UserGridColumn usercol in list.List)
                    {
                        if (usercol.ColumnName.ToLower() == colName)
                        {
                            colfound = true;
                            break;
                        }
                    }
                    if (!colfound)
                    {
                        found = false;
                        break;
                    }
                }
            }
            return found;
        }
        /// <summary>
        /// Applies a column layout. An empty list changes nothing. Otherwise every column except
        /// button-cell columns and "$system" columns is hidden, and each list entry present in the
        /// grid is shown at consecutive display positions from customcolstartindex_, in list order.
        /// Example: with a start of 2 and the list [Price, Qty, Missing], Price goes to 2, Qty goes
        /// to 3, and Missing is ignored.
        /// </summary>
        public UserGridColumnList CustomColList
        {
            set
            {
                if (value.List.Count == 0) { return; }
                this.SuspendLayout();
                try
                {
                    foreach (DataGridViewColumn col in this.Columns)
                    {
                        // Button columns, such as those from AddInfoButton, and "$system" columns
                        // keep their place and visibility.
                        if (col.CellTemplate is DataGridViewButtonCell || col.HeaderText == "$system") continue;
                        // customcolstartindex_ must be a valid display position, below the column
                        // count, or the DisplayIndex assignment throws.
                        col.DisplayIndex = customcolstartindex_;
                        col.Visible = false;
                    }
                    int index = customcolstartindex_;
                    foreach (UserGridColumn colUser in value.List)
                    {
                        if (this.Columns.Contains(colUser.ColumnName))
                        {
                            this.Columns[colUser.ColumnName].Visible = true;
                            this.Columns[colUser.ColumnName].DisplayIndex = index;
                            this.InvalidateColumn(index);
                            index++;
                        }
                    }
                }
                finally
                {
                    // Resuming layout in finally keeps the SuspendLayout call balanced even if a
                    // DisplayIndex assignment throws.
                    this.ResumeLayout();
                    this.Invalidate(true);
                }
            }
        }
        #endregion
        #region Public Method (Data)-------------------------
        /// <summary>
        /// Set by OnCellEndEdit, Add and Update. AcceptChanges always clears it, and RejectChanges
        /// clears it only when the source is a DataTable.
        /// </summary>
        private bool ismodified_;				// IsModifield
        /// <summary>
        /// AcceptChanges三盔芭措
        /// </summary>
        /// <returns></returns>
        public bool AcceptChanges()
        {
            // With a DataTable source, commits every row change so each row's state becomes
            // Unchanged. With any other source, or none, it only ends the current edit. An
            // exception is shown in a message box and returns false, but the modified flag is
            // cleared in every case.
            bool boRes = true;
            try
            {
                if (this.DataSource != null && this.DataSource is DataTable)
                {
                    (this.DataSource as DataTable).AcceptChanges();
                }
                else
                {
                    EndEdit();
                }
            }
            catch (Exception ecp)
            {
                MessageBox.Show("Unexpected AcceptChanges Error.\nState: " + ecp.Message,
                                    LocalConfig.ProductName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                boRes = false;
            }
            finally
            {
                ismodified_ = false;
            }

            return boRes;
        }
        /// <summary>
        /// RejectChanges三盔芭措
        /// </summary>
        /// <returns></returns>
        public bool RejectChanges()
        {
            // Rolls the DataTable back to its last accepted state, which drops added rows and
            // restores edited values. It returns false without touching the flag when the source
            // is not a DataTable, and false with a message box when an exception is thrown.
            bool boRes = true;
            try
            {
                if (this.DataSource != null && this.DataSource is DataTable)
                {
                    (this.DataSource as DataTable).RejectChanges();
                    ismodified_ = false;
                }
                else
                {
                    boRes = false;
                }
            }
            catch (Exception ecp)
            {
                MessageBox.Show("Unexpected RejectChanges Error.\nState: " + ecp.Message,
                                    LocalConfig.ProductName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                boRes = false;
            }

            return boRes;
        }

        /// <summary>
        /// IsModified
        /// </summary>
        public bool isModified
        {
            // Reflects changes since the last AcceptChanges or successful RejectChanges. Changes
            // made to the table directly, outside Add, Update and cell editing, don't set it.
            get { return ismodified_; }
        }
        /// <summary>
        /// Add (through DataRow)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="inst"></param>
        public bool Add(Type type, object inst)
        {
            // Copies inst's public properties into a new row and appends it to the bound table. It
            // needs a DataTable source with at least one column, or it returns false and adds
            // nothing. The row is added in finally, so it is still appended, holding whatever was
            // assigned before the failure, when updateRow_ hits a DataException (which makes this
            // return false) or another exception (which then propagates).
            DataRow dr = null;
            DataColumnCollection cols = null;
            bool isres = true;

            if (this.DataSource is DataTable)
            {
                //// Returns a new DataRow with the same schema as this DataTable
                DataTable dt = (this.DataSource as DataTable);
                dr = dt.NewRow();                           // Insert into  memory column.  It is needed to call into a data table.
                cols = dt.Columns;
            }
            else
            {
                return false;
            }
            // A table with no columns gets no row.
            if (cols == null || cols.Count == 0)
            {
                return false;
            }

            dr.BeginEdit();
            try
            {
                isres = updateRow_(type, inst, dr, cols);
            }
            finally
            {
                // Editing is ended before the row is added to the table.
                dr.EndEdit();
                (this.DataSource as DataTable).Rows.Add(dr);	// Add dr 
                ismodified_ = true;
            }
            return isres;
        }
        /// <summary>
        /// Update (through DataRow)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="inst"></param>
        public bool Update(Type type, object inst, DataRow row)
        {
            // Writes inst's property values into an existing row, matching against the bound
            // table's columns, so row should belong to that table. It returns false with no
            // DataTable source or no columns, and it marks the grid modified even when some
            // assignments failed.
            DataColumnCollection cols = null;
            bool isres = true;

            if (this.DataSource is DataTable)
            {
                DataTable dt = (this.DataSource as DataTable);
                cols = dt.Columns;
            }
            else
            {
                return false;
            }
            if (cols == null || cols.Count == 0)
            {
                return false;
            }

            row.BeginEdit();
            try
            {
                isres = updateRow_(type, inst, row, cols);
            }
            finally
            {
                row.EndEdit();
                ismodified_ = true;
            }
            return isres;
        }
        /// <summary>
        /// For each public property of type, assigns its value to the first column with the same
        /// name (ignoring case). Properties without a column are skipped, and columns without a
        /// property keep their values. A DataException, such as NoNullAllowedException, stops the
        /// loop and returns false while keeping earlier assignments; other exceptions reach the
        /// caller after the grid is invalidated.
        /// </summary>
        private bool updateRow_(Type type, object inst, DataRow row, DataColumnCollection cols)
        {
            bool isres = true;

            try
            {
                PropertyInfo[] props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo prop in props)
                {
                    string proName = prop.Name;							// Class property 
                    object value = prop.GetValue(inst, null);

                    foreach (DataColumn col in cols)
                    {
                        if (proName.ToLower() == col.ColumnName.ToLower())
                        {
                            row[col.ColumnName] = value;				// Update column of property value
                            break;
                        }
                    }
                }
            }
            catch (DataException)
            {
                isres = false;
            }
            finally
            {
                this.Invalidate();
            }
            return isres;
        }

        /// <summary>
        /// Add information button
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Width"></param>
        public void AddInfoButton(string header, string name, int Index)
        {
            AddInfoButton(header, name, string.Empty, Index);
        }
        /// <summary>
        /// Add information button
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Width"></param>
        public void AddInfoButton(string header, string name, string Tooltip, int Index)
        {
            // Builds a read-only button column whose header is header and whose template cell
            // shows name. Index -1 appends the column; any other value inserts it there and must
            // lie between 0 and Columns.Count. The button-cell template is what the CustomColList
            // setter uses to leave such columns in place.
            DataGridViewButtonCell dgvb = new DataGridViewButtonCell();
            dgvb.Value = name;
            if (!(Tooltip == null || Tooltip.Length == 0))
            {
                dgvb.ToolTipText = Tooltip;
            }
            dgvb.ValueType = typeof(string);

            DataGridViewColumn col = new DataGridViewColumn(dgvb);
            col.ReadOnly = true;
            col.DefaultCellStyle.BackColor = SystemColors.Info;

            col.HeaderText = header;
            col.Name = name;
            // Width 25 is only a starting point, because AllCells sizing then fits the column to
            // its widest cell or its header.
            col.Width = 25;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;

            if (Index == -1)
            {
                this.Columns.Add(col);
            }
            else
            {
                this.Columns.Insert(Index, col);
            }
        }
        /// <summary>
        /// Add information button
        /// </summary>
        /// <param name="name"></param>
        /// <param name="width"></param>
        public void AddInfoButton(string Header, string Name)
        {
            // Off the grid's thread, the call runs synchronously through form_.Invoke; with a null
            // form_ it runs on the calling thread. Either path ends in the four-argument overload
            // with an empty tooltip and Index -1.
            if (this.InvokeRequired && form_ != null)
            {
                form_.Invoke(new AddInfoButtonDelegate(addInfoButton_), new object[] { Header, Name });
            }
            else
            {
                addInfoButton_(Header, Name);
            }
        }
        /// <summary>
        /// Add information button
        /// </summary>
        /// <param name="name"></param>
        /// <param name="width"></param>
        public void AddInfoButton(string Header, string Name, string ToolTip)
        {
            // Same marshalling as the two-argument overload, but it keeps the caller's tooltip.
            if (this.InvokeRequired && form_ != null)
            {
                form_.Invoke(new AddInfoButtonDelegate2(addInfoButton_), new object[] { Header, Name, ToolTip });
            }
            else
            {
                addInfoButton_(Header, Name, ToolTip);
            }
        }
        /// <summary>
        /// Invoke needs a concrete delegate type for each private overload it calls.
        /// </summary>
        private delegate void AddInfoButtonDelegate(string Header, string Name);
        private delegate void AddInfoButtonDelegate2(string Header, string Name, string ToolTip);
        /// <summary>
        /// Once marshalled, this runs on the grid's thread, so the public overload it calls takes
        /// the direct path.
        /// </summary>
        private void addInfoButton_(string Header, string Name)
        {
            AddInfoButton(Header, Name, string.Empty);
        }
        private void addInfoButton_(string Header, string Name, string ToolTip)
        {
            AddInfoButton(Header, Name, ToolTip, -1);
        }

        /// <summary>
        /// Add checkbox column
        /// </summary>
        public void AddCheckBox(string text, string value, string Tooltip, bool isReadOnly)
        {
            AddCheckBox(text, value, Tooltip, -1, isReadOnly);
        }
        /// <summary>
        /// Add checkbox column
        /// </summary>
        public void AddCheckBox(string text, string value, string Tooltip, int Index, bool isReadOnly)
        {
            // Same construction as AddInfoButton, but with a bool check-box cell and a
            // caller-chosen ReadOnly. value becomes both the column Name and the template cell's
            // Value, and Index -1 appends the column.
            DataGridViewCheckBoxCell dgvc = new DataGridViewCheckBoxCell();
            dgvc.Value = value;
            if (!(Tooltip == null || Tooltip.Length == 0))
            {
                dgvc.ToolTipText = Tooltip;
            }
            dgvc.ValueType = typeof(bool);

            DataGridViewColumn col = new DataGridViewColumn(dgvc);
            col.ReadOnly = isReadOnly;
            col.DefaultCellStyle.BackColor = SystemColors.Info;

            col.HeaderText = text;
            col.Name = value;
            col.Width = 25;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;

            if (Index == -1)
            {
                this.Columns.Add(col);
            }
            else
            {
                this.Columns.Insert(Index, col);
            }
        }

        /// <summary>
        /// Add column
        /// </summary>
        /// <param name="HeaderText"></param>
        /// <param name="fieldType"></param>
        /// <param name="ColumnWidth"></param>
        /// <param name="align"></param>
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth,
                                DataGridViewContentAlignment align, string format, bool isReadOnly,
                                DataGridViewItemTypeCell celltemplate)
        {
            // Adds an unbound column. bool gets a check-box cell and every other type a text box
            // cell, unless celltemplate replaces it. ColumnWidth selects the layout: -1 autosizes
            // to cell content (excluding the header) from a width of 10, 0 hides the column at its
            // default width, and any other value is a fixed width. Example: 80 gives a visible
            // 80-pixel column, and 0 gives a hidden one.
            DataGridViewCell cell = null;
            if (fieldType == typeof(bool))
            {
                cell = new DataGridViewCheckBoxCell();
            }
            else
            {
                cell = new DataGridViewTextBoxCell();
            }
            DataGridViewColumn col = new DataGridViewColumn(cell);
            // The final ReadOnly value comes from isReadOnly further down.
            col.ReadOnly = true;
            col.Name = ColumnName;
            col.ValueType = fieldType;
            col.HeaderText = HeaderText;

            if (ColumnWidth == -1)
            {
                col.Width = 10;
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            }
            else if (ColumnWidth != 0)
            {
                col.Width = ColumnWidth;
            }

            // Automatic sort mode lets a header click sort by this column.
            col.SortMode = DataGridViewColumnSortMode.Automatic;
            col.ReadOnly = isReadOnly;
            col.Visible = (ColumnWidth != 0);
            // A supplied template replaces the cell chosen from fieldType, including the check-box
            // cell for bool.
            if (celltemplate != null) col.CellTemplate = celltemplate;

            col.DefaultCellStyle.Alignment = align;
            // A null or empty format leaves the default cell format.
            if (!string.IsNullOrEmpty(format)) col.DefaultCellStyle.Format = format;
            this.Columns.Add(col);
        }
        /// <summary>
        /// Maps p onto the full AddColumn: Name becomes the column name, Label the header, and
        /// Length the width code (-1 autosizes, 0 hides).
        /// </summary>
        public void AddColumn(DataGridViewExProp p)
        {
            if (this.InvokeRequired && form_ != null)
            {
                form_.Invoke(new AddHeaderColumnDelegate(AddColumn_),
                    new object[] { p.Name, p.Label, p.Type, p.Length, p.Alignment, p.Format, p.isReadOnly, p.CellTemplate });
            }
            else
            {
                AddColumn_(p.Name, p.Label, p.Type, p.Length, p.Alignment, p.Format, p.isReadOnly, p.CellTemplate);
            }
        }

        /// <summary>
        /// Add column
        /// </summary>
        /// <param name="HeaderText"></param>
        /// <param name="fieldType"></param>
        /// <param name="ColumnWidth"></param>
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType)
        {
            // Width 0 makes this a hidden column.
            AddColumn(ColumnName, HeaderText, fieldType, 0);
        }
        /// <summary>
        /// Add column
        /// </summary>
        /// <param name="HeaderText"></param>
        /// <param name="fieldType"></param>
        /// <param name="ColumnWidth"></param>
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth)
        {
            // Defaults: middle-left alignment, no format, editable, and the cell chosen from
            // fieldType.
            AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth,
                        DataGridViewContentAlignment.MiddleLeft, string.Empty, false, null);
        }
        /// <summary>
        /// Add column
        /// </summary>
        /// <param name="HeaderText"></param>
        /// <param name="fieldType"></param>
        /// <param name="ColumnWidth"></param>
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth, DataGridViewContentAlignment align)
        {
            AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, align, string.Empty, false, null);
        }
        /// <summary>
        /// Add column
        /// </summary>
        /// <param name="HeaderText"></param>
        /// <param name="fieldType"></param>
        /// <param name="ColumnWidth"></param>
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth,
                                DataGridViewContentAlignment align, string format)
        {
            // Calls from another thread need a form passed to the constructor, since form_ is the
            // Invoke target here.
            if (this.InvokeRequired)
            {
                form_.Invoke(new AddHeaderColumnDelegate(AddColumn_),
                    new object[] { ColumnName, HeaderText, fieldType, ColumnWidth, align, format, false, null });
            }
            else
            {
                AddColumn_(ColumnName, HeaderText, fieldType, ColumnWidth, align, format, false, null);
            }
        }
        private delegate void AddHeaderColumnDelegate(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth,
                                DataGridViewContentAlignment align, string format, bool isReadOnly, DataGridViewItemTypeCell celltemplate);

        /// <summary>
        /// Target of the Invoke calls; it runs on the grid's thread and forwards everything to the
        /// full AddColumn.
        /// </summary>
        private void AddColumn_(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth, DataGridViewContentAlignment align, string format, bool isReadOnly, DataGridViewItemTypeCell celltemplate)
        {
            AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, align, format, isReadOnly, celltemplate);
        }
        /// <summary>
        /// Sort
        /// </summary>
        /// <param name="ColumnName"></param>
        public void Sort(string ColumnName)
        {
            Sort(ColumnName, ListSortDirection.Ascending);
        }
        /// <summary>
        /// Sort
        /// </summary>
        /// <param name="ColumnName"></param>
        public void Sort(string ColumnName, ListSortDirection direction)
        {
            // Finds the column by name ignoring case and sorts through the base Sort with a column
            // and direction; an unknown name does nothing.
            DataGridViewColumn col = null;
            foreach (DataGridViewColumn c in this.Columns)
            {
                if (c.Name.ToLower() == ColumnName.ToLower())
                {
                    col = c;
                    break;
                }
            }
            if (col == null) return;

            Sort(col, direction);
        }
        /// <summary>
        /// Current DataRowView Instance
        /// </summary>
        public object CurrentTypedInstance(Type type, object inst)
        {
            // Fills inst from the current row: each writable public property of type takes the
            // value of the column with the same name (ignoring case), converted by getValue_. It
            // returns the same inst object, left untouched when there is no current data row or
            // the source is not a DataTable.
            object ret = inst;
            DataRow row = this.CurrentDataRow;
            if (row == null) return ret;

            DataColumnCollection cols = null;
            //// DataSource may be DataTable
            if (this.DataSource is DataTable)
            {
                cols = (this.DataSource as DataTable).Columns;
            }
            else
            {
                return ret;
            }

            PropertyInfo[] props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in props)
            {
                string proName = prop.Name;	  // Class property 
                foreach (DataColumn col in cols)
                {
                    if (proName.ToLower() == col.ColumnName.ToLower())
                    {
                        object value = getValue_(prop.PropertyType, row[col.ColumnName]);
                        if (!prop.CanWrite) break;
                        prop.SetValue(inst, value, null);
                        break;
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Converts a cell value for eight types: string, Byte, Single, Int32, Double, Decimal,
        /// Boolean and DateTime. A null or DBNull value becomes the empty value of that type (empty
        /// string, 0, false or DateTime.MinValue). Any other type, or a value that fails to
        /// convert, yields null because the exception is swallowed. Example: DBNull for Int32 gives
        /// 0, and "abc" for Boolean gives null.
        /// </summary>
        private object getValue_(Type type, object value)
        {
            object ret = null;
            try
            {
                if (type == typeof(string))
                    ret = (value == null || value == DBNull.Value) ? string.Empty : value.ToString();
                else if (type == typeof(Byte))
                    ret = (value == null || value == DBNull.Value) ? (byte)0 : Convert.ToByte(value);
                else if (type == typeof(Single))
                    ret = (value == null || value == DBNull.Value) ? 0 : Convert.ToSingle(value);
                else if (type == typeof(Int32))
                    ret = (value == null || value == DBNull.Value) ? 0 : Convert.ToInt32(value);
                else if (type == typeof(Double))
                    ret = (value == null || value == DBNull.Value) ? 0 : Convert.ToDouble(value);
                else if (type == typeof(Decimal))
                    ret = (value == null || value == DBNull.Value) ? 0 : Convert.ToDecimal(value);
                else if (type == typeof(Boolean))
                    ret = (value == null || value == DBNull.Value) ? false : Convert.ToBoolean(value);
                else if (type == typeof(DateTime))
                    ret = (value == null || value == DBNull.Value) ? DateTime.MinValue : Convert.ToDateTime(value);
            }
            catch
            { }
            return ret;
        }
        /// <summary>
        /// CurrentDataRow with CurrentRow.DataItem;
        /// </summary>
        public DataRow CurrentDataRow
        {
            // Returns null when there is no current row, no bound item, or a bound item that is
            // not a DataRowView (the failed cast is caught). Otherwise it returns the DataRow
            // behind the view.
            get
            {
                DataRowView row;
                try
                {
                    if (this.CurrentRow == null) return null;
                    if (this.CurrentRow.DataBoundItem == null) return null;
                    row = (DataRowView)this.CurrentRow.DataBoundItem;
                }
                catch
                {
                    return null;
                }
                return row.Row;
            }
        }
        /// <summary>
        /// Search
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        public DataGridViewRow Search(string ColumnName, string value)
        {
            // Returns the first non-new row whose cell in ColumnName matches value as text,
            // ignoring case, and selects that row. With no match it returns null and leaves the
            // selection alone. ColumnName must name an existing column, or the Cells lookup
            // throws.
            DataGridViewRow retrow = null;
            bool found = false;
            int foundindex = 0;
            foreach (DataGridViewRow row in this.Rows)
            {
                if (!row.IsNewRow && row.Cells[ColumnName].Value != null &&
                    row.Cells[ColumnName].Value.ToString().ToLower() == value.ToLower())
                {
                    retrow = row;
                    found = true;
                    break;
                }
                // foundindex counts the rows passed, so on a match it equals the matched row's
                // index in Rows.
                foundindex++;
            }
            if (found)
            {
                this.Rows[foundindex].Selected = true;
            }
            return retrow;
        }
        #endregion

    }
}
