/*
 * Extends the WinForms DataGridView so that a grid can be filled from a DataTable built by
 * reflection over a type's public properties, and so that values can be copied between grid rows
 * and instances of that type. AddDataColumns builds and binds the table and decides which columns
 * are visible and read-only. CustomColList and FoundAllCol then work on those bound columns, and
 * Add, Update, CurrentTypedInstance and the change methods all require DataSource to be a
 * DataTable. DataGridViewUIEx runs some grid calls on the UI thread, and DataTableEx and
 * DataTableExCol describe and build columns. The file also holds a watchlist kept as a
 * ';'-separated string, and a price record that can be sorted by date.
 */
using System;
using System.Collections.Generic;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Grid whose data always goes through a DataTable set as DataSource; the members that read
    /// rows return false, null or their input unchanged when DataSource is anything else.
    /// </summary>
    public class DataGridViewEx : System.Windows.Forms.DataGridView
    {
        /// <summary>
        /// First DisplayIndex that CustomColList uses when it reorders columns; columns placed
        /// before it, such as inserted button columns, can keep their place.
        /// </summary>
        private int customcolstartindex_ = 0;
        /// <summary>
        /// Set by Add and Update, cleared only when AcceptChanges or RejectChanges succeeds; edits
        /// typed into cells do not touch it.
        /// </summary>
        private bool ismodified_ = false;

        /// <summary>
        /// The table's columns come in three groups, in this order: the optional AutoId column,
        /// then the vmaplist entries that match a public property (in list order), then every other
        /// property in the order GetProperties returns. In the grid, only listed columns are shown.
        /// </summary>
        public System.Data.DataTable AddDataColumns(System.Type type, List<DataTableExCol> vmaplist, bool isAutoId)
        {
            System.Data.DataTable table = new System.Data.DataTable();
            // .NET does not promise any order from GetProperties, so the order of the unlisted
            // columns should not be relied on.
            System.Reflection.PropertyInfo[] props = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

            try
            {
                // GetIncrementColumn returns a column that is not attached to any table, so it can
                // be added here; it is read-only and numbered 1, 2, 3 as rows are added.
                if (isAutoId)
                {
                    DataTableEx ex = new DataTableEx();
                    table.Columns.Add(ex.GetIncrementColumn("AutoId", "Id"));
                }

                #region Add Visible
                // A listed name with no matching property makes no column at all, so it can never
                // be shown later.
                foreach (DataTableExCol vmap in vmaplist)
                {
                    bool isFound = false;
                    System.Data.DataColumn dcol = null;

                    foreach (System.Reflection.PropertyInfo prop in props)
                    {
                        string name = prop.Name;
                        string caption = prop.Name;

                        // The match ignores case, so an entry "price" picks the property Price,
                        // and the DataColumn takes the entry's spelling.
                        if (vmap.ColumnName.ToLower() == prop.Name.ToLower())
                        {
                            dcol = new System.Data.DataColumn(vmap.ColumnName);
                            dcol.DataType = prop.PropertyType;
                            dcol.Caption = caption;

                            // metabase custom
                            if (!string.IsNullOrEmpty(vmap.Caption))
                                caption = vmap.Caption;

                            // A MaxLength of 0, the default in DataTableExCol, leaves the
                            // DataColumn at its own default.
                            if (vmap.MaxLength > 0)
                                dcol.MaxLength = vmap.MaxLength;

                            isFound = true;
                            break;
                        }
                    }

                    // If vmaplist names the same column twice, Columns.Add throws; the finally
                    // block still binds the partly built table before the exception leaves.
                    if (isFound && dcol != null) table.Columns.Add(dcol);
                }
                #endregion

                #region Add All
                // Every property that no vmaplist entry claims is added under its own name, so
                // each property still ends up in the table and can be read back by
                // CurrentTypedInstance.
                foreach (System.Reflection.PropertyInfo prop in props)
                {
                    string name = prop.Name;
                    string caption = prop.Name;

                    bool isFound = false;
                    foreach (DataTableExCol vmap in vmaplist)
                    {
                        if (vmap.ColumnName.ToLower() == prop.Name.ToLower())
                        {
                            isFound = true;
                            break;
                        }
                    }
                    // The inner search ignores case in the same way as the listed pass, so no
                    // property is added twice.
                    if (isFound) continue;

                    System.Data.DataColumn dcol = new System.Data.DataColumn(prop.Name);
                    dcol.DataType = prop.PropertyType;
                    dcol.Caption = caption;
                    table.Columns.Add(dcol);
                }
                #endregion
            }
            finally
            {
                #region Bind
                this.DataSource = table;
                #endregion

                System.Windows.Forms.DataGridViewColumnCollection cols = this.Columns;
                // Each grid column starts hidden and is shown only when a vmaplist entry names it.
                // Columns added earlier by AddInfoButton or AddColumn go through this loop too.
                foreach (System.Windows.Forms.DataGridViewColumn col in cols)
                {
                    bool isFound = false;
                    // The AutoId column stays hidden unless vmaplist lists "autoid".
                    col.Visible = false;

                    foreach (DataTableExCol vmap in vmaplist)
                    {
                        if (vmap.ColumnName.ToLower() == col.Name.ToLower())
                        {
                            col.Visible = true;
                            // A supplied template replaces the column's default cell; the
                            // read-only restyle further down touches the column only while its
                            // template is still a text box cell.
                            if (vmap.CellTemplate != null)
                            {
                                System.Windows.Forms.DataGridViewCell cell;

                                cell = vmap.CellTemplate;
                                col.CellTemplate = cell;
                            }

                            if (!string.IsNullOrEmpty(vmap.Caption))
                                col.HeaderText = vmap.Caption;

                            // A listed read-only text column with no template of its own gets a
                            // plain text box cell with the app read-only back color; a supplied
                            // template is kept as is.
                            if (vmap.isReadOnly)
                                col.ReadOnly = vmap.isReadOnly;
                            if (vmap.isReadOnly)
                            {
                                // only when the celltemplate is null
                                if (vmap.CellTemplate == null && col.CellTemplate is System.Windows.Forms.DataGridViewTextBoxCell)
                                {
                                    System.Windows.Forms.DataGridViewTextBoxCell cell;

                                    cell = new System.Windows.Forms.DataGridViewTextBoxCell();
                                    cell.Style.BackColor = GARDETOR.Data.Financial.AppInfo.AppReadOnlyCell;
                                    col.CellTemplate = cell;
                                }
                            }

                            isFound = true;
                            break;
                        }
                    }
                    if (isFound) continue;

                    // An unlisted column is checked for a CustomPropertyAttr on its property, and
                    // only the first such attribute is read.
                    foreach (System.Reflection.PropertyInfo prop in props)
                    {
                        string name = prop.Name;
                        string caption = prop.Name;

                        if (col.Name.ToLower() == name.ToLower())
                        {
                            object[] attr = prop.GetCustomAttributes(typeof(GARDETOR.Systems.CustomPropertyAttr), false);
                            if (attr.Length > 0)
                            {
                                #region System
                                // isSystem wins over isCalculated. The "$system" header is the
                                // marker that CustomColList looks for when it leaves these columns
                                // alone.
                                if ((attr[0] as GARDETOR.Systems.CustomPropertyAttr).isSystem)
                                {
                                    col.HeaderText = "$system";
                                    col.ReadOnly = true;
                                    col.Visible = false;
                                    break;
                                }
                                #endregion

                                #region Calculated
                                // Calculated columns stay hidden, like every unlisted column, but
                                // are marked read-only, so the block below restyles them.
                                if ((attr[0] as GARDETOR.Systems.CustomPropertyAttr).isCalculated)
                                {
                                    col.ReadOnly = true;
                                    break;
                                }
                                #endregion
                                break;
                            }
                        }
                    }
                    // Any read-only column, listed or not, gets a fresh text box cell with the
                    // read-only back color. For a listed read-only column without a template, this
                    // repeats the styling above and adds the numeric alignment.
                    if (col.ReadOnly)
                    {
                        #region Readonly
                        System.Windows.Forms.DataGridViewTextBoxCell cell;

                        cell = new System.Windows.Forms.DataGridViewTextBoxCell();
                        cell.Style.BackColor = GARDETOR.Data.Financial.AppInfo.AppReadOnlyCell;

                        // Only these five types are right-aligned with wrapping; for example, the
                        // Int64 AutoId column stays left-aligned.
                        if ((col.ValueType == typeof(decimal)) || 
                            (col.ValueType == typeof(double)) || 
                            (col.ValueType == typeof(float)) || 
                            (col.ValueType == typeof(byte)) ||
                            (col.ValueType == typeof(int)))
                        {
                            cell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                            cell.Style.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
                        }

                        // Check box, button or other non-text templates are kept, so a read-only
                        // bool column keeps its check boxes but does not get the back color.
                        if (col.CellTemplate is System.Windows.Forms.DataGridViewTextBoxCell)
                            col.CellTemplate = cell;
                        #endregion
                    }
                }
            }

            // The table is also the grid's DataSource, so rows added to it show in the grid.
            return table;
        }

        /// <summary>
        /// Looks up the property whose name matches colName, ignoring case, and reports whether its
        /// first CustomPropertyAttr has isSystem set; it returns false when there is no such
        /// property or attribute.
        /// </summary>
        private bool isSystem_(System.Reflection.PropertyInfo[] props, string colName)
        {
            foreach (System.Reflection.PropertyInfo prop in props)
            {
                string name = prop.Name;
                string caption = prop.Name;

                if (colName.ToLower() == name.ToLower())
                {
                    object[] attr = prop.GetCustomAttributes(typeof(GARDETOR.Systems.CustomPropertyAttr),false);
                    if (attr.Length > 0)
                    {
                        #region System
                        if ((attr[0] as GARDETOR.Systems.CustomPropertyAttr).isSystem)
                        {
                            return true;
                        }
                        #endregion
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Set this before assigning CustomColList, which reads it only when it is set.
        /// </summary>
        public int CustomColStartIndex
        {
            get
            {
                return customcolstartindex_;
            }
            set
            {
                customcolstartindex_ = value;
            }
        }
        /// <summary>
        /// The column of that name, matched ignoring case as .NET's Contains and indexer match it
        /// (Mono's compare case); null when there is none.
        /// </summary>
        public static System.Windows.Forms.DataGridViewColumn FindColumn(System.Windows.Forms.DataGridViewColumnCollection columns, string name)
        {
            foreach (System.Windows.Forms.DataGridViewColumn c in columns)
                if (string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }
        /// <summary>
        /// With an empty exclusion, every grid column, buttons included, must appear in the list.
        /// </summary>
        public bool FoundAllCol(UserGridColumnList list) { return FoundAllCol(list, String.Empty); }
        /// <summary>
        /// Returns true when every grid column not excluded has an entry in list, matched without
        /// regard to case; extra entries in list do not matter, and the check stops at the first
        /// column that is missing.
        /// </summary>
        public bool FoundAllCol(UserGridColumnList list, string Exclusion)
        {
            bool FoundAll = true;

            foreach (System.Windows.Forms.DataGridViewColumn col in Columns)
            {
                string name = col.Name.ToLower();
                // The lowercased column name is looked for as a substring of Exclusion, which is
                // not lowercased. With Exclusion "id;name", the columns "id", "name" and also "am"
                // are all skipped, but "Id" inside Exclusion would not match the column "id".
                if (Exclusion.IndexOf(name) < 0)
                {
                    bool found = false;
                    foreach (UserGridColumn col1 in list.List)
                    {
                        if (col1.ColumnName.ToLower() == name)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        FoundAll = false;
                        break;
                    }
                }
            }
            return FoundAll;
        }

        /// <summary>
        /// Hides every ordinary column, then shows the listed ones in list order starting at
        /// CustomColStartIndex. Button columns and "$system" columns keep their place and
        /// visibility.
        /// </summary>
        public UserGridColumnList CustomColList
        {
            set
            {
                // An empty list changes nothing, so the current layout stays as it is instead of
                // every column being hidden.
                if (value.List.Count == 0) return;
                this.SuspendLayout();
                try
                {
                    foreach (System.Windows.Forms.DataGridViewColumn col in Columns)
                    {
                        // Button columns come from AddInfoButton and are left where they are.
                        if (col.CellTemplate is System.Windows.Forms.DataGridViewButtonCell) continue;
                        if (col.HeaderText == "$system") continue;

                        #region init col
                        // Giving each column the same DisplayIndex in turn pushes them together at
                        // that point; the real order is set by the loop below.
                        col.DisplayIndex = customcolstartindex_;
                        col.Visible = false;
                        #endregion
                    }

                    // For example, with a start index of 1 and the list [b, a], b goes to display
                    // index 1 and a to 2.
                    int index = customcolstartindex_;
                    foreach (UserGridColumn col in value.List)
                    {
                        System.Windows.Forms.DataGridViewColumn column = FindColumn(Columns, col.ColumnName);
                        // Unknown names are skipped without using up a display index, so the
                        // listed columns that do exist stay next to each other.
                        if (column == null) continue;

                        column.Visible = true;
                        column.DisplayIndex = index;
                        InvalidateColumn(index);
                        index++;
                    }
                }
                finally
                {
                    // ResumeLayout and Invalidate sit in finally, so layout is turned back on even
                    // if setting a DisplayIndex throws.
                    this.ResumeLayout();
                    this.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Commits all pending row changes in the bound table and clears isModified. It returns
        /// false without a message when DataSource is not a DataTable (for example a DataView), and
        /// returns false with an error box when the commit throws.
        /// </summary>
        public bool AcceptChanges()
        {
            bool IsSuccess = true;
            try
            {
                // An as-cast is used so that other binding sources return false instead of
                // throwing.
                if ((DataSource != null) && (DataSource is System.Data.DataTable))
                {
                    (DataSource as System.Data.DataTable).AcceptChanges();
                    ismodified_ = false;
                }
                else IsSuccess = false;
            }
            catch (System.Exception ex) 
            { 
                // The message box is the only report of the exception; the caller sees only false,
                // and isModified keeps its value.
                System.Windows.Forms.MessageBox.Show(
                    "Unexpected AcceptChanges Error.\nState: " + ex.Message, 
                    GARDETOR.Proxy.Metabase.LocalConfig.ProductName,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);

                IsSuccess = false;
            }
            return IsSuccess;
        }

        /// <summary>
        /// Rolls the bound table back to its last accepted state. Results and error handling match
        /// AcceptChanges, and rows added through Add since then are removed.
        /// </summary>
        public bool RejectChanges()
        {
            bool IsSuccess = true;
            try
            {
                if ((DataSource != null) && (DataSource is System.Data.DataTable))
                {
                    (DataSource as System.Data.DataTable).RejectChanges();
                    ismodified_ = false;
                }
                else IsSuccess = false;
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(
                    "Unexpected RejectChanges Error.\nState: " + ex.Message,
                    GARDETOR.Proxy.Metabase.LocalConfig.ProductName,
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);

                IsSuccess = false;
            }
            return IsSuccess;
        }

        /// <summary>
        /// True after any Add or Update since the last successful AcceptChanges or RejectChanges.
        /// </summary>
        public bool isModified
        {
            get { return ismodified_; }
        }
        /// <summary>
        /// Makes a new row from the table's schema, fills it from inst's public properties whose
        /// names match column names (ignoring case), and appends it.
        /// </summary>
        public bool Add(System.Type type, object inst)
        {
            System.Data.DataRow nrow = null;
            System.Data.DataColumnCollection cols = null;
            bool isOK = true;

            if (DataSource is System.Data.DataTable)
            {
                System.Data.DataTable dt = (DataSource as System.Data.DataTable);
                nrow = dt.NewRow();
                cols = dt.Columns;
            }
            else return false;

            // A bound table with no columns gives false and no row is added.
            if ((cols == null) || (cols.Count == 0)) return false;

            nrow.BeginEdit();
            try
            {
                isOK = updateRow_(type, inst, nrow, cols);
            }
            finally
            {
                // The row is appended in finally, so it is added and isModified is set even when
                // updateRow_ returns false because of a DataException; isOK is the caller's only
                // sign of that.
                nrow.EndEdit();
                (DataSource as System.Data.DataTable).Rows.Add(nrow);
                ismodified_ = true;
            }

            return isOK;
        }
        /// <summary>
        /// Fills an existing row in place, inside BeginEdit/EndEdit. The row is expected to belong
        /// to the bound table, since the column list comes from that table.
        /// </summary>
        public bool Update(System.Type type, object inst, System.Data.DataRow row)
        {
            System.Data.DataColumnCollection cols = null;
            bool isOK = true;

            if (DataSource is System.Data.DataTable)
            {
                System.Data.DataTable dt = (DataSource as System.Data.DataTable);
                cols = dt.Columns;
            }
            else return false;

            if ((cols == null) || (cols.Count == 0)) return false;

            row.BeginEdit();
            try
            {
                isOK = updateRow_(type, inst, row, cols);
            }
            finally
            {
                row.EndEdit();
                ismodified_ = true;
            }

            return isOK;
        }
        /// <summary>
        /// For each public property of type, the value read from inst is written into the column of
        /// the same name, ignoring case; properties without a column are skipped.
        /// </summary>
        private bool updateRow_(System.Type type, object inst, System.Data.DataRow row, System.Data.DataColumnCollection cols)
        {
            bool funcRes = true;
            try
            {
                System.Reflection.PropertyInfo[] instProps = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

                foreach (System.Reflection.PropertyInfo prop in instProps)
                {
                    string propName = prop.Name;
                    // The empty index array means only non-indexed properties can be read this
                    // way.
                    object rowCell = prop.GetValue(inst, new object[] { });

                    foreach (System.Data.DataColumn col in cols)
                    {
                        if (propName.ToLower() == col.ColumnName.ToLower())
                        {
                            // The property's value is written as it is, with no conversion. The
                            // catch is outside the loop, so the first DataException (for example
                            // from a read-only column) stops it, and later properties are not
                            // written.
                            row[col.ColumnName] = rowCell;
                            break;
                        }
                    }
                }
            }
            catch (System.Data.DataException) { funcRes = false; }
            finally { this.Invalidate(); }
            // Invalidate runs in finally, so the grid repaints whether or not the copy failed.
            return funcRes;
        }
        // Button
        public void AddInfoButton(string text, string value, int Index)
        {
            AddInfoButton(text, value, String.Empty, Index);
        }
        public void AddInfoButton(string text, string value, string Tooltip)
        {
            AddInfoButton(text, value, Tooltip, -1);
        }
        /// <summary>
        /// Adds a column of buttons with the info back color; an Index of -1 appends it, and any
        /// other Index inserts it at that position.
        /// </summary>
        public void AddInfoButton(string text, string value, string Tooltip, int Index)
        {
            System.Windows.Forms.DataGridViewButtonCell bt = new System.Windows.Forms.DataGridViewButtonCell();
            bt.Value = value;
            if (!String.IsNullOrEmpty(Tooltip)) bt.ToolTipText = Tooltip;
            bt.ValueType = typeof(string);

            System.Windows.Forms.DataGridViewColumn col = new System.Windows.Forms.DataGridViewColumn(bt);
            col.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Info;
            col.HeaderText = text;
            // The column's Name is value, so value must differ from every other column name, and
            // it is the name that FoundAllCol and CustomColList see.
            col.Name = value;
            col.Width = 25;
            // With AllCells auto-sizing, the width of 25 is only a starting value; the column is
            // sized to its content.
            col.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            col.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
                
            if (Index == -1)
                Columns.Add(col);
            else
                Columns.Insert(Index, col);
        }
        // Column
        public void AddColumn(string ColumnName, string HeaderText, System.Type fieldType)
        { AddColumn(ColumnName, HeaderText, fieldType, 0); }
        public void AddColumn(string ColumnName, string HeaderText, System.Type fieldType, int ColumnWidth)
        { AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft, String.Empty); }
        public void AddColumn(string ColumnName, string HeaderText, System.Type fieldType, int ColumnWidth, System.Windows.Forms.DataGridViewContentAlignment align)
        { AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, align, String.Empty); }
        /// <summary>
        /// Adds an unbound column. Bool fields get a check box cell and all other types a text box
        /// cell; a width of 0 keeps the default width, and an empty format leaves the default
        /// format.
        /// </summary>
        public void AddColumn(string ColumnName, string HeaderText, System.Type fieldType, int ColumnWidth, System.Windows.Forms.DataGridViewContentAlignment align, string format)
        {
            System.Windows.Forms.DataGridViewCell cell = null;

            if (fieldType == typeof(bool))  cell = new System.Windows.Forms.DataGridViewCheckBoxCell();
            else cell = new System.Windows.Forms.DataGridViewTextBoxCell();

            System.Windows.Forms.DataGridViewColumn col = new System.Windows.Forms.DataGridViewColumn(cell);
            col.Name = ColumnName;
            col.ValueType = fieldType;
            col.HeaderText = HeaderText;
            if (ColumnWidth != 0) col.Width = ColumnWidth;
            col.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            col.DefaultCellStyle.Alignment = align;
            if (!string.IsNullOrEmpty(format))
                col.DefaultCellStyle.Format = format;
            Columns.Add(col);
        }
        // Sort
        public void Sort(string ColumnName) { Sort(ColumnName, System.ComponentModel.ListSortDirection.Ascending); }
        /// <summary>
        /// Looks up the column by name, ignoring case, and sorts by it using the base DataGridView
        /// sort.
        /// </summary>
        public void Sort(string ColumnName, System.ComponentModel.ListSortDirection direction)
        {
            System.Windows.Forms.DataGridViewColumn sort = null;
            foreach (System.Windows.Forms.DataGridViewColumn col in Columns)
            {
                if (col.Name.ToLower() == ColumnName.ToLower())
                {
                    sort = col;
                    break;
                }
            }
            // An unknown name does nothing instead of throwing.
            if (sort == null) return;
            Sort(sort, direction);
        }

        /// <summary>
        /// Copies the current row's values into the properties of inst that match a column name
        /// (ignoring case), and returns that same inst. It returns inst unchanged when there is no
        /// current bound row or DataSource is not a DataTable.
        /// </summary>
        public object CurrentTypedInstance(System.Type type, object inst)
        {
            object res = inst;
            System.Data.DataRow currentRow;
            System.Data.DataColumnCollection cols;
            
            currentRow = CurrentDataRow;
            if (currentRow == null) return res;

            cols = null;
            if (DataSource is System.Data.DataTable)
            {
                System.Data.DataTable dt = (DataSource as System.Data.DataTable);
                cols = dt.Columns;
            }
            else return res;

            System.Reflection.PropertyInfo[] instProps = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.PropertyInfo prop in instProps)
            {
                string propName = prop.Name;
                foreach (System.Data.DataColumn col in cols)
                {
                    if (propName.ToLower() == col.ColumnName.ToLower())
                    {
                        // The value is converted before the CanWrite check, so read-only
                        // properties cost a conversion but are never set.
                        object val = getValue_(prop.PropertyType, currentRow[col.ColumnName]);
                        if (!prop.CanWrite) break;
                        prop.SetValue(inst, val, new object[]{});
                        break;
                    }
                }
            }

            // res is inst itself, so the caller's object has been changed in place.
            return res;
        }

        /// <summary>
        /// null and DBNull become the type's empty value: "" for string, 0 for the numerics, false
        /// for bool, DateTime.MinValue for DateTime. Other value types get their default, other
        /// reference and nullable types get null; values that fail to convert give null.
        /// </summary>
        private object getValue_(System.Type type, object value)
        {
            // Starts at null, so any conversion that throws comes back as null from the empty
            // catch.
            object res = null;
            try
            {
                #region String
                // The string case is a separate if, and the final else-if excludes string, so a
                // string result is not overwritten by getOtherValue_.
                if (type == typeof(string))
                    res = (value == null || value == DBNull.Value ? string.Empty : value.ToString());
                #endregion

                #region Numerics
                // A DBNull in a decimal column gives 0m here, so after a round trip the object
                // cannot tell an empty cell from a real zero.
                if (type == typeof(byte))
                    res = (value == null || value == DBNull.Value ? (byte)0 : Convert.ToByte(value));

                else if (type == typeof(float))
                    res = (value == null || value == DBNull.Value ? (float)0 : Convert.ToSingle(value));

                else if (type == typeof(int))
                    res = (value == null || value == DBNull.Value ? (int)0 : Convert.ToInt32(value));

                else if (type == typeof(double))
                    res = (value == null || value == DBNull.Value ? (double)0 : Convert.ToDouble(value));

                else if (type == typeof(decimal))
                    res = (value == null || value == DBNull.Value ? (decimal)0 : Convert.ToDecimal(value));
                #endregion

                #region Others
                else if (type == typeof(bool))
                    res = (value == null || value == DBNull.Value) ? false : Convert.ToBoolean(value);

                else if (type == typeof(DateTime))
                    res = (value == null || value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value));

                else if (type != typeof(string))
                    res = getOtherValue_(type, value);
                #endregion
            }
            catch
            {
                // nothing
            }
            return res;
        }
        /// <summary>
        /// Handles types outside the fixed list. For example, a long 5 going to an int? property
        /// gives Nullable's underlying int, and Convert.ChangeType returns 5; a null going to a
        /// Guid gives Guid.Empty, and going to int? gives null.
        /// </summary>
        private object getOtherValue_(System.Type type, object value)
        {
            System.Type baseType = Nullable.GetUnderlyingType(type);
            if (value == null || value == DBNull.Value)
                return (type.IsValueType && baseType == null) ? Activator.CreateInstance(type) : null;
            // A value already of the target type, such as an enum stored as that enum, is returned
            // without conversion.
            if (type.IsInstanceOfType(value))
                return value;
            // Convert.ChangeType throws for types it cannot reach; getValue_ catches that and
            // returns null.
            return Convert.ChangeType(value, baseType ?? type);
        }
        // DataRow helpers
        public System.Data.DataRow CurrentDataRow
        {
            // Gives the DataRow behind the grid's current row, or null when there is no current
            // row, the row is not data-bound, or it is bound to something other than a
            // DataRowView.
            get
            {
                System.Data.DataRowView rowView;
                try 
                { 
                    if (CurrentRow == null) return null;
                    if (CurrentRow.DataBoundItem == null) return null;
                    // A bound item that is not a DataRowView makes this cast throw, and the catch
                    // turns that into null.
                    rowView = (System.Data.DataRowView)CurrentRow.DataBoundItem; 
                }
                catch { return null; }
                return rowView.Row;
            }
        }
        // Search
        public System.Windows.Forms.DataGridViewRow Search(string ColumnName, string value)
        {
            // Finds the first row whose cell in ColumnName has the same text as value, ignoring
            // case. It selects that row and returns it, or returns null when none match.
            bool Found = false;
            System.Windows.Forms.DataGridViewRow res = null;
            int index = 0;

            foreach (System.Windows.Forms.DataGridViewRow row in Rows)
            {
                // Cells with a null value, such as those in the new-row placeholder, are skipped.
                // Values are compared by ToString, so a decimal 1.50 matches only the text "1.50".
                if (row.Cells[ColumnName].Value != null &&
                    row.Cells[ColumnName].Value.ToString().ToLower() == value.ToLower())
                {
                    res = row;
                    Found = true;
                    break;
                }
                index++;
            }
            // index counts the rows passed before the match, so Rows[index] is the row that was
            // found. Rows that were already selected are not unselected here.
            if (Found) Rows[index].Selected = true;
            return res;
        }
    }

    // DataGridView Delegates ------------------------------------------------|
    public sealed class DataGridViewUIEx
    {
        /// <summary>
        /// The delegate signatures match the private overloads, so each Invoke binds to the right
        /// addInfoButton_ or addColumn_.
        /// </summary>
        private delegate void AddHeaderColumnDelegate(string ColumnName, string HeaderText, System.Type fieldType, int ColumnWidth, System.Windows.Forms.DataGridViewContentAlignment align, string format);
        private delegate void AddInfoButtonDelegate(string Text, string value);
        private delegate void AddInfoButtonDelegate2(string Text, string value, string ToolTip);
        private delegate void ClearGridViewDelegate();
        /// <summary>
        /// Used only as the Invoke target; it needs to be owned by the same thread as grid_,
        /// because InvokeRequired is checked on the grid.
        /// </summary>
        private System.Windows.Forms.Form form_;
        private DataGridViewEx grid_;

        public DataGridViewUIEx(System.Windows.Forms.Form form, DataGridViewEx grid)
        {
            form_ = form;
            grid_ = grid;
        }

        /// <summary>
        /// Called from a worker thread, this blocks until the UI thread has cleared the grid;
        /// called on the UI thread, it runs directly.
        /// </summary>
        public void ClearGridView()
        {
            if (grid_.InvokeRequired)
            {
                ClearGridViewDelegate method = new ClearGridViewDelegate(clearGridView_);
                form_.Invoke(method);
            }
            else { clearGridView_(); }
        }

        private void clearGridView_()
        {
            DataGridViewEx theGrid = this.grid_;
            // DataSource is cleared first because the rows of a data-bound grid cannot be cleared
            // directly; clearing columns then removes both bound and added columns.
            theGrid.DataSource = null;
            theGrid.Rows.Clear();
            theGrid.Columns.Clear();
        }

        /// <summary>
        /// Same threading pattern as ClearGridView, passing all six arguments to
        /// DataGridViewEx.AddColumn.
        /// </summary>
        public void AddColumn(string ColumnName, string HeaderText, System.Type fieldType, int ColumnWidth, System.Windows.Forms.DataGridViewContentAlignment align, string format)
        {
            if (grid_.InvokeRequired)
            {
                AddHeaderColumnDelegate method = new AddHeaderColumnDelegate(addColumn_);
                form_.Invoke(method, ColumnName, HeaderText, fieldType, ColumnWidth, align, format);
            }
            else
            {
                addColumn_(ColumnName, HeaderText, fieldType, ColumnWidth, align, format);
            }
        }

        private void addColumn_(string ColumnName, string HeaderText, System.Type fieldType, int ColumnWidth, System.Windows.Forms.DataGridViewContentAlignment align, string format)
        {
            DataGridViewEx theGrid = this.grid_;
            theGrid.AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, align, format);
        }

        /// <summary>
        /// The button is always appended at the end, with no tooltip.
        /// </summary>
        public void AddInfoButton(string Text, string value)
        {
            if (grid_.InvokeRequired)
            {
                AddInfoButtonDelegate method = new AddInfoButtonDelegate(addInfoButton_);
                form_.Invoke(method, Text, value);
            }
            else
            {
                addInfoButton_(Text, value);
            }
        }

        /// <summary>
        /// Same as the two-argument version, but with a tooltip; the button is still appended at
        /// the end.
        /// </summary>
        public void AddInfoButton(string Text, string value, string ToolTip)
        {
            if (grid_.InvokeRequired)
            {
                AddInfoButtonDelegate2 method = new AddInfoButtonDelegate2(addInfoButton_);
                form_.Invoke(method, Text, value, ToolTip);
            }
            else
            {
                addInfoButton_(Text, value, ToolTip);
            }
        }

        private void addInfoButton_(string Text, string value)
        {
            DataGridViewEx theGrid = this.grid_;
            // The three-string call resolves to the overload that takes a tooltip, which appends
            // with Index -1.
            theGrid.AddInfoButton(Text, value, String.Empty);
        }

        private void addInfoButton_(string Text, string value, string ToolTip)
        {
            DataGridViewEx theGrid = this.grid_;
            theGrid.AddInfoButton(Text, value, ToolTip);
        }

    }
    // <<< ------------------------------------------------------------------

    public sealed class DataTableEx
    {
        /// <summary>
        /// props_ is set only by the type constructor, and Create relies on it; dc_ holds the
        /// column most recently added through AddColumn.
        /// </summary>
        System.Reflection.PropertyInfo[] props_ = null;
        System.Data.DataTable table_;
        System.Data.DataColumn dc_;

        /// <summary>
        /// Caches the public instance properties of type, so a later Create can build one column
        /// per property.
        /// </summary>
        public DataTableEx(System.Type type) 
        {
            table_ = new System.Data.DataTable();
            props_ = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        }
        /// <summary>
        /// Empty builder for tables whose columns are added by hand; Create returns false on an
        /// instance made this way.
        /// </summary>
        public DataTableEx()
        {
            table_ = new System.Data.DataTable();
        }
        /// <summary>
        /// Adds one lowercased column per cached property. Caption and read-only come from the map
        /// whose ColumnName equals that lowercased name. It returns false, and adds nothing, when
        /// there are no cached properties.
        /// </summary>
        public bool Create(System.Collections.Generic.List<DataTableExCol> col_maps)
        {
            bool funcres = false;

            if (props_ != null)
            {
                funcres = true;
                foreach (System.Reflection.PropertyInfo prop in props_)
                {
                    // Lowercasing here matches how most DataTableExCol constructors store names,
                    // which is what lets the comparison below find the map.
                    System.Data.DataColumn col = new System.Data.DataColumn(prop.Name.ToLower(), prop.PropertyType);

                    if (col_maps == null)
                        table_.Columns.Add(col);
                    else
                    {
                        foreach (DataTableExCol map in col_maps)
                        {
                            // Maps that name no property are ignored, and MaxLength and
                            // CellTemplate are not applied by Create.
                            if (map.ColumnName == prop.Name.ToLower())
                            {
                                col.Caption = map.Caption;
                                col.ReadOnly = map.isReadOnly;
                                break;
                            }
                        }
                        table_.Columns.Add(col);
                    }
                }
            }
            return funcres;
        }
        public bool Create() { return Create(null); }
        /// <summary>
        /// Adds the columns in list order with the map's own name, type, caption and read-only
        /// flag; a name used twice makes Columns.Add throw.
        /// </summary>
        public void AddColumns(System.Collections.Generic.List<DataTableExCol> columns)
        {
            foreach (DataTableExCol col in columns)
            {
                System.Data.DataColumn column = new System.Data.DataColumn(col.ColumnName, col.FieldType);
                column.Caption = col.Caption;
                column.ReadOnly = col.isReadOnly;
                table_.Columns.Add(column);
            }
        }
        /// <summary>
        /// Falls back to the column name when there is no caption, and applies MaxLength only to
        /// string columns with a nonzero value. The new column is recorded as CurrentColumn.
        /// </summary>
        public System.Data.DataColumn AddColumn(DataTableExCol colInfo)
        {
            System.Data.DataColumn column = new System.Data.DataColumn(colInfo.ColumnName, colInfo.FieldType);
            column.Caption = String.IsNullOrEmpty(colInfo.Caption) ? colInfo.ColumnName : colInfo.Caption;
            column.ReadOnly = colInfo.isReadOnly;
            if ((colInfo.FieldType == typeof(string)) && (colInfo.MaxLength != 0))
            {
                column.MaxLength = colInfo.MaxLength;
            }
            table_.Columns.Add(column);
            dc_ = column;
            return column;
        }
        /// <summary>
        /// Null until AddColumn has been called; columns added by AddColumns or Create do not
        /// change it.
        /// </summary>
        public System.Data.DataColumn CurrentColumn { get { return dc_; } }
        /// <summary>
        /// Adds a read-only Int64 column numbered 1, 2, 3 as rows are added to table_.
        /// </summary>
        public void AddAutoIncrementColumn(string ColumnName, string HeaderText)
        {
            System.Data.DataColumn column = new System.Data.DataColumn(ColumnName, typeof(Int64));
            column.Caption = HeaderText;
            column.ReadOnly = true;
            column.AutoIncrement = true;
            column.AutoIncrementSeed = 1;
            column.AutoIncrementStep = 1;
            table_.Columns.Add(column);
        }
        /// <summary>
        /// Same settings as AddAutoIncrementColumn, but the column is returned unattached so it can
        /// go into another table, as AddDataColumns does.
        /// </summary>
        public System.Data.DataColumn GetIncrementColumn(string ColumnName, string HeaderText)
        {
            System.Data.DataColumn column = new System.Data.DataColumn(ColumnName, typeof(Int64));
            column.Caption = HeaderText;
            column.ReadOnly = true;
            column.AutoIncrement = true;
            column.AutoIncrementSeed = 1;
            column.AutoIncrementStep = 1;
            return column;
        }
        public System.Data.DataTable Table { get { return table_; } }
    }

    /// <summary>
    /// Describes one column: its name, caption, type, flags, maximum length and an optional grid
    /// cell template. AddDataColumns shows a column because it is listed, not because of isVisible.
    /// </summary>
    [Serializable]
    public sealed class DataTableExCol
    {
        /// <summary>
        /// The caption starts empty; assignDefault_ fills it in at the end of each constructor.
        /// </summary>
        private string columnname_ = string.Empty;
        private string caption_ = string.Empty;
        private System.Type fieldtype_;
        private bool isreadonly_ = false;
        private bool isvisible_ = true;
        private int maxlength_ = 0;

        private System.Windows.Forms.DataGridViewCell celltemplate_ = null;

        /// <summary>
        /// Each constructor but the last lowercases ColumnName, which is what the exact comparison
        /// in DataTableEx.Create expects.
        /// </summary>
        public DataTableExCol(string ColumnName, string Caption, System.Type fieldType, bool isReadOnly, bool isVisible)
        {
            columnname_ = ColumnName.ToLower();
            caption_ = Caption;
            fieldtype_ = fieldType;
            isreadonly_ = isReadOnly;
            isvisible_ = isVisible;
            assignDefault_();
        }
        public DataTableExCol(string ColumnName, System.Type fieldType, bool isReadOnly, bool isVisible)
        {
            columnname_ = ColumnName.ToLower();
            fieldtype_ = fieldType;
            isreadonly_ = isReadOnly;
            isvisible_ = isVisible;
            assignDefault_();
        }
        public DataTableExCol(string ColumnName, System.Type fieldType, bool isReadOnly)
        {
            columnname_ = ColumnName.ToLower();
            fieldtype_ = fieldType;
            isreadonly_ = isReadOnly;
            assignDefault_();
        }
        public DataTableExCol(string ColumnName, string Caption, System.Type fieldType, System.Windows.Forms.DataGridViewCell CellTemplate, bool isReadOnly)
        {
            columnname_ = ColumnName.ToLower();
            caption_ = Caption;
            fieldtype_ = fieldType;
            celltemplate_ = CellTemplate;
            isreadonly_ = isReadOnly;
            assignDefault_();
        }
        public DataTableExCol(string ColumnName, string Caption, System.Type fieldType, System.Windows.Forms.DataGridViewTextBoxCell CellTemplate)
        {
            columnname_ = ColumnName.ToLower();
            caption_ = Caption;
            fieldtype_ = fieldType;
            celltemplate_ = CellTemplate;
            assignDefault_();
        }
        public DataTableExCol(string ColumnName, System.Type fieldType, System.Windows.Forms.DataGridViewTextBoxCell CellTemplate)
        {
            columnname_ = ColumnName.ToLower();
            fieldtype_ = fieldType;
            celltemplate_ = CellTemplate;
            assignDefault_();
        }
        public DataTableExCol(string ColumnName, string Caption, System.Type fieldType, bool isReadOnly)
        {
            columnname_ = ColumnName.ToLower();
            caption_ = Caption;
            fieldtype_ = fieldType;
            isreadonly_ = isReadOnly;
            assignDefault_();
        }
        public DataTableExCol(string ColumnName, string Caption, System.Type fieldType)
        {
            columnname_ = ColumnName.ToLower();
            caption_ = Caption;
            fieldtype_ = fieldType;
            assignDefault_();
        }
        /// <summary>
        /// This constructor keeps the name's case as given; AddDataColumns and FoundAllCol ignore
        /// case, but Create's exact comparison does not.
        /// </summary>
        public DataTableExCol(string ColumnName, System.Type fieldType)
        {
            columnname_ = ColumnName;
            fieldtype_ = fieldType;
            assignDefault_();
        }
        /// <summary>
        /// An empty caption becomes the stored name. For example, ("Price", typeof(decimal), true)
        /// stores "price" as both name and caption.
        /// </summary>
        private void assignDefault_()
        {
            caption_ = (string.IsNullOrEmpty(caption_) ? columnname_ : caption_);
        }

        public string ColumnName { get { return columnname_; } }
        public string Caption { get { return caption_; } set { caption_ = value; } }
        public System.Type FieldType { get { return fieldtype_; } }
        public bool isReadOnly { get { return isreadonly_; } set { isreadonly_ = value; } }
        /// <summary>
        /// Stored and settable, but none of the methods in this file read it.
        /// </summary>
        public bool isVisible { get { return isvisible_; } set { isvisible_ = value; } }
        /// <summary>
        /// 0 means unset: AddDataColumns applies it only when above 0, and DataTableEx.AddColumn
        /// only when nonzero on a string column.
        /// </summary>
        public int MaxLength { get { return maxlength_; } set { maxlength_ = value; } }
        /// <summary>
        /// Assigned by AddDataColumns as the grid column's CellTemplate when it is not null.
        /// </summary>
        public System.Windows.Forms.DataGridViewCell CellTemplate { get { return celltemplate_; } set { celltemplate_ = value; } }
    }

    /// <summary>
    /// The watchlist is kept as one ';'-separated string of tickers per egalmeza folder, stored
    /// under the "Watchlist" tag.
    /// </summary>
    public sealed class LWatchlist
    {
        /// <summary>
        /// Key under which the list is read and written in stockscan, with the cache's folder short
        /// name as the section.
        /// </summary>
        private const string tag_ = "Watchlist";
        private ICache cache_;
        /// <summary>
        /// Each call reads or writes through this settings object, so the list is always taken
        /// fresh and no copy is kept here.
        /// </summary>
        private GARDETOR.Proxy.Metabase.AScanSettings stockscan = new GARDETOR.Proxy.Metabase.AScanSettings();

        public LWatchlist(ICache cache)
        {
            cache_ = cache;
        }
        /// <summary>
        /// The match is exact and case-sensitive on the split pieces, so "aaa" does not find "AAA".
        /// </summary>
        public bool isExists(string Ticker)
        {
            bool funcres = false;
            string watchlist = stockscan.GetData(cache_.ExchFolderShortName, tag_);
            // A trailing ';' leaves an empty last piece, which never equals a non-empty ticker.
            string[] bt = watchlist.Split(';');
            foreach (string bt1 in bt)
            {
                if (Ticker == bt1)
                {
                    funcres = true;
                    break;
                }
            }
            return funcres;
        }
        /// <summary>
        /// Appends Ticker to the stored list, rebuilding it first without empty pieces. It does not
        /// check isExists, so adding a ticker that is already there stores it twice.
        /// </summary>
        public void Add(string Ticker)
        {
            string watchlist = stockscan.GetData(cache_.ExchFolderShortName, tag_);

            // When the list is empty, the pieces are Ticker then ";". An empty Ticker with an
            // empty list falls through to the rebuild, which writes back an empty list.
            if ((String.IsNullOrEmpty(watchlist)) && (!String.IsNullOrEmpty(Ticker)))
            {
                watchlist = GARDETOR.Systems.StringEx.Add(new string[] { Ticker, ";" });
            }
            else
            {
                // Split pieces that are not empty are joined again with ';' between them, dropping
                // empty pieces left by earlier trailing separators.
                string[] bt = watchlist.Split(';');
                watchlist = string.Empty;
                foreach (string bt1 in bt)
                {
                    if (!string.IsNullOrEmpty(bt1))
                    {
                        if (string.IsNullOrEmpty(watchlist))
                            watchlist = bt1;
                        else watchlist = GARDETOR.Systems.StringEx.Add(new string[] { watchlist, ";", bt1 });
                    }
                }
                // A null or empty Ticker leaves only the rebuilt list to be written.
                if (!String.IsNullOrEmpty(Ticker))
                    watchlist = GARDETOR.Systems.StringEx.Add(new string[] { watchlist, ";", Ticker });
            }
            stockscan.WriteData(cache_.ExchFolderShortName, tag_, watchlist);
        }
        /// <summary>
        /// Writes an empty string, so later reads find no tickers.
        /// </summary>
        public void DeleteAll()
        {
            stockscan.WriteData(cache_.ExchFolderShortName, tag_, String.Empty);
        }
        /// <summary>
        /// Removes every piece exactly equal to Ticker (case-sensitive) and writes the remaining
        /// non-empty pieces back.
        /// </summary>
        public void Delete(string Ticker)
        {
            string watchlist = stockscan.GetData(cache_.ExchFolderShortName, tag_);
            string[] bt = watchlist.Split(';');
            watchlist = string.Empty;
            foreach (string bt1 in bt)
            {
                if (bt1 == Ticker) continue;
                if (!string.IsNullOrEmpty(bt1))
                {
                    // The pieces are passed to StringEx.Add as the list so far, the ticker, then
                    // ";", so each ticker kept is followed by its own separator.
                    watchlist = GARDETOR.Systems.StringEx.Add(new string[] {watchlist, bt1, ";"});
                }
            }
            // A rebuilt list of just ";" is stored as empty.
            if (watchlist == ";") watchlist = string.Empty;
            stockscan.WriteData(cache_.ExchFolderShortName, tag_, watchlist);
        }
    }

    /// <summary>
    /// Holds one imported price record: a counter, date, open, high, low, close, volume and open
    /// interest, all fixed at construction.
    /// </summary>
    [Serializable]
    public sealed class ImportInfo
    {
        private string counter_ = string.Empty;
        private System.DateTime date_;
        private double open_;
        private double high_;
        private double low_;
        private double close_;
        private double volume_;
        private double openint_;

        /// <summary>
        /// Values are stored as given, with no check that low is at most high or that volume is not
        /// negative.
        /// </summary>
        public ImportInfo(string Counter, System.DateTime Date, double Open, double High, double Low, double Close, double Volume, double OpenInt)
        {
            counter_ = Counter;
            date_ = Date;
            open_ = Open;
            high_ = High;
            low_ = Low;
            close_ = Close;
            volume_ = Volume;
            openint_ = OpenInt;
        }
        public string Counter { get { return counter_; } }
        public System.DateTime Date { get { return date_; } }
        public double Open { get { return open_; } }
        public double High { get { return high_; } }
        public double Low { get { return low_; } }
        public double Close { get { return close_; } }
        public double Volume { get { return volume_; } }
        public double Openint { get { return openint_; } }        

        /// <summary>
        /// Orders two records by Date, earliest first, for use as a Comparison such as
        /// List.Sort(ImportInfo.Compare). Equal dates return 0, and List.Sort does not keep their
        /// original order; a null argument throws.
        /// </summary>
        public static int Compare(ImportInfo p1, ImportInfo p2)
        {
            return p1.Date.CompareTo(p2.Date);
        }
    }
}
