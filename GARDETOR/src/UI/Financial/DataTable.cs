/*
 * Builds a DataTable column by column, either from the public instance properties of a given type
 * or from DataTableExCol descriptions. A DataTableEx created with a type can call Create to add
 * one lower-cased column per property, taking its caption and read-only flag from a matching
 * DataTableExCol. With the parameterless constructor there is no property list, so Create returns
 * false and columns must be added with AddColumns, AddColumn or AddAutoIncrementColumn.
 * DataTableExCol holds one column's name, caption, type, flags, string length limit and grid cell
 * template.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Financial
{
    public sealed class DataTableEx
    {
        /// <summary>
        /// Null when the parameterless constructor was used.
        /// </summary>
        private PropertyInfo[] props_;
        private DataTable table_;
        private DataColumn dc_;

        public DataTableEx(Type type)
        {
            table_ = new DataTable();
            props_ = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
        }

        public DataTableEx()
        {
            table_ = new DataTable();
        }

        /// <summary>
        /// Create Data Table
        /// </summary>
        /// <param name="col_maps">Set null to get columns' original settings from class fields</param>
        /// <returns>True if successfully created datatable</returns>
        public bool Create(List<DataTableExCol> col_maps)
        {
            bool ret = false;

            if (props_ != null)
            {
                DataColumn dc;
                
                foreach (PropertyInfo prop in props_)
                {
                    // Property names are lower-cased, so maps must use lower-case names to match.
                    dc = new DataColumn(prop.Name.ToLower(), prop.PropertyType);

                    if (col_maps == null)
                        table_.Columns.Add(dc);
                    else
                    {
                        // A property with no matching map is still added, with its default
                        // caption. A map built with the two-argument constructor from "Price"
                        // keeps its capitals and never matches the property Price.
                        foreach (DataTableExCol col_map in col_maps)
                        {
                            if (col_map.ColumnName == prop.Name.ToLower())
                            {
                                dc.Caption = col_map.Caption;
                                dc.ReadOnly = col_map.isReadOnly;
                                break;
                            }
                        }
                        table_.Columns.Add(dc);

                    }
                }
                // Returns true even for a type with no public properties. Calling Create twice
                // adds the same names again, which the DataTable rejects.
                ret = true;
            }

            return ret;
        }

        public bool Create()
        {
            return Create(null);
        }

        /// <summary>
        /// Unlike AddColumn, this ignores MaxLength and empty captions and leaves CurrentColumn
        /// unchanged.
        /// </summary>
        public void AddColumns(List<DataTableExCol> columns)
        {
            DataColumn dc;
            foreach (DataTableExCol col in columns)
            {
                dc = new DataColumn(col.ColumnName, col.FieldType);
                dc.Caption = col.Caption;
                dc.ReadOnly = col.isReadOnly;
                table_.Columns.Add(dc);
            }
        }

        public DataColumn AddColumn(DataTableExCol colInfo)
        {
            DataColumn dc = new DataColumn(colInfo.ColumnName, colInfo.FieldType);
            // A caption set to empty through the Caption setter falls back to the column name
            // here.
            dc.Caption = string.IsNullOrEmpty(colInfo.Caption) ? colInfo.ColumnName : colInfo.Caption;
            dc.ReadOnly = colInfo.isReadOnly;

            // MaxLength applies only to string columns, and 0 means no limit is set.
            if (colInfo.FieldType == typeof(string) && colInfo.MaxLength != 0)
                dc.MaxLength = colInfo.MaxLength;

            table_.Columns.Add(dc);

            // CurrentColumn tracks only columns added through AddColumn.
            dc_ = dc;
            return dc;
        }

        public DataColumn CurrentColumn
        {
            get { return dc_; }
        }

        public void AddAutoIncrementColumn(string ColumnName, string HeaderText)
        {
            DataColumn dc = GetIncrementColumn(ColumnName, HeaderText);
            table_.Columns.Add(dc);
        }

        /// <summary>
        /// Values run 1, 2, 3 and so on, are read-only, and are 64-bit. The column is not added to
        /// any table here.
        /// </summary>
        public DataColumn GetIncrementColumn(string ColumnName, string HeaderText)
        {
            DataColumn dc = new DataColumn(ColumnName, typeof(System.Int64));
            dc.Caption = HeaderText;
            dc.ReadOnly = true;
			dc.AutoIncrement = true;
			dc.AutoIncrementSeed=1;
			dc.AutoIncrementStep=1;

            return dc;
        }
        public DataTable Table
        {
            get { return table_; }
        }
    }

    [Serializable]
    public sealed class DataTableExCol
    {
        private string columnname_ = String.Empty;
        private string caption_ = String.Empty;
        private Type fieldtype_;
        private bool isreadonly_;
        private bool isvisible_ = true;
        private int maxlength_;
        /// <summary>
        /// Only stored for callers. DataTableEx never reads it.
        /// </summary>
        private DataGridViewCell celltemplate_;

        public DataTableExCol(string ColumnName, string Caption, Type fieldType, bool isReadOnly, bool isVisible)
        {
            // Names are lower-cased in every constructor except the two-argument one.
            this.columnname_ = ColumnName.ToLower();
            this.caption_ = Caption;
            this.fieldtype_ = fieldType;
            this.isreadonly_ = isReadOnly;
            this.isvisible_ = isVisible;
            this.assignDefault_();
        }

        public DataTableExCol(string ColumnName, Type fieldType, bool isReadOnly, bool isVisible)
        {
            this.columnname_ = ColumnName.ToLower();
            this.fieldtype_ = fieldType;
            this.isreadonly_ = isReadOnly;
            this.isvisible_ = isVisible;
            this.assignDefault_();
        }

        public DataTableExCol(string ColumnName, Type fieldType, bool isReadOnly)
        {
            this.columnname_ = ColumnName.ToLower();
            this.fieldtype_ = fieldType;
            this.isreadonly_ = isReadOnly;
            this.assignDefault_();
        }

        public DataTableExCol(string ColumnName, string Caption, Type fieldType, DataGridViewCell CellTemplate, bool isReadOnly)
        {
            this.columnname_ = ColumnName.ToLower();
            this.caption_ = Caption;
            this.fieldtype_ = fieldType;
            this.celltemplate_ = CellTemplate;
            this.isreadonly_ = isReadOnly;
            this.assignDefault_();
        }

        public DataTableExCol(string ColumnName, string Caption, Type fieldType, DataGridViewTextBoxCell CellTemplate)
        {
            this.columnname_ = ColumnName.ToLower();
            this.caption_ = Caption;
            this.fieldtype_ = fieldType;
            this.celltemplate_ = CellTemplate;
            this.assignDefault_();
        }

        public DataTableExCol(string ColumnName, Type fieldType, DataGridViewTextBoxCell CellTemplate)
        {
            this.columnname_ = ColumnName.ToLower();
            this.fieldtype_ = fieldType;
            this.celltemplate_ = CellTemplate;
            this.assignDefault_();
        }


        public DataTableExCol(string ColumnName, string Caption, Type fieldType, bool isReadOnly)
        {
            this.columnname_ = ColumnName.ToLower();
            this.caption_ = Caption;
            this.fieldtype_ = fieldType;
            this.isreadonly_ = isReadOnly;
            this.assignDefault_();
        }

        public DataTableExCol(string ColumnName, string Caption, Type fieldType)
        {
            this.columnname_ = ColumnName.ToLower();
            this.caption_ = Caption;
            this.fieldtype_ = fieldType;
            this.assignDefault_();
        }

        public DataTableExCol(string ColumnName, Type fieldType)
        {
            this.columnname_ = ColumnName;
            this.fieldtype_ = fieldType;
            this.assignDefault_();
        }

        private void assignDefault_()
        {
            // Runs last in every constructor, so an empty caption becomes the name. For example,
            // ("Qty", typeof(int), true) gives the name and caption "qty".
            this.caption_ = String.IsNullOrEmpty(caption_)? columnname_ : caption_;
        }

        public string ColumnName
        {
            get { return columnname_; }
        }

        public string Caption 
        {
            set { caption_ = value; }
            get { return caption_; }
        }

        public Type FieldType
        {
            get { return fieldtype_; }
        }

        public bool isReadOnly
        {
            get { return isreadonly_; }
            set { isreadonly_ = value; }
        }

        public bool isVisible
        {
            get { return isvisible_; }
            set { isvisible_ = value; }
        }

        public int MaxLength
        {
            get { return maxlength_; }
            set { maxlength_ = value; }
        }

        public DataGridViewCell CellTemplate
        {
            set { celltemplate_ = value; }
            get { return celltemplate_; }
        }
    }
}
