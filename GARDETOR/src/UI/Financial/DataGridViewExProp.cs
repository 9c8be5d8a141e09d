/*
 * Carries one column's settings for the two AddColumn(DataGridViewExProp) methods: Name becomes
 * the column name, Label the header and Length the width code, along with alignment, format, a
 * read-only flag and an optional cell template. The PriceE constructors take the name from the
 * enum member's ToString, so the column is named after that member. Every constructor sets Index
 * to -1 and isVisible to true.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// Grid Exposure property
    /// </summary>
    [Serializable]
    public sealed class DataGridViewExProp
    {
        #region Creator
        /// <summary>
        /// CellTemplate stays null here and in the other constructors without a template parameter,
        /// so AddColumn uses the cell it chooses from Type.
        /// </summary>
        public DataGridViewExProp(PriceE e, string label, Type type, int length, DataGridViewContentAlignment alignment, string format)
        {
            Index = -1;
            Name = e.ToString();
            Label = label;
            Type = type;
            Length = length;
            Alignment = alignment;
            Format = format;
            isReadOnly = false;
            isVisible = true;
        }
        public DataGridViewExProp(string name, string label, Type type, int length, DataGridViewContentAlignment alignment, string format, bool isreadonly)
        {
            Index = -1;
            Name = name;
            Label = label;
            Type = type;
            Length = length;
            Alignment = alignment;
            Format = format;
            isReadOnly = isreadonly;
            isVisible = true;
        }
        public DataGridViewExProp(string name, string label, Type type, int length,
                                DataGridViewContentAlignment alignment, string format, bool isreadonly, DataGridViewItemTypeCell celltemplate)
        {
            Index = -1;
            Name = name;
            Label = label;
            Type = type;
            Length = length;
            Alignment = alignment;
            Format = format;
            isReadOnly = isreadonly;
            CellTemplate = celltemplate;
            isVisible = true;
        }
        /// <summary>
        /// Same as the first PriceE constructor, but it lets the caller set isReadOnly.
        /// </summary>
        public DataGridViewExProp(PriceE e, string label, Type type, int length, DataGridViewContentAlignment alignment, string format, bool isreadonly)
        {
            Index = -1;
            Name = e.ToString();
            Label = label;
            Type = type;
            Length = length;
            Alignment = alignment;
            Format = format;
            isReadOnly = isreadonly;
            isVisible = true;
        }
        #endregion

        public string Name;								// Operate DataSource;
        public string Label;							// Operate DataGrid;
        public Type Type;
        /// <summary>
        /// Used as the column width code: -1 autosizes to content, 0 hides the column, and any
        /// other value is a fixed width.
        /// </summary>
        public int Length;
        public DataGridViewContentAlignment Alignment;
        public DataGridViewItemTypeCell CellTemplate;   // Column data input field
        public string Format;							// In case of Format != null, Column Format has the priority.
        public bool isReadOnly;							// Attribute ReadOnly.  

        #region public Properties
        private int index_ = -1;
        public int Index { get { return index_; } set { index_ = value; } }
        #endregion
        public bool isVisible;      // visible or invisible
    }
}
