/*
 * Pairs a DataGridViewEx with its owning form so that clearing the grid and adding columns can be
 * requested from another thread. Each public method checks the grid's InvokeRequired. On another
 * thread it runs a private twin synchronously through form_.Invoke; on the grid's thread it calls
 * the twin directly. The twins forward to the grid's own AddColumn, AddInfoButton and AddCheckBox,
 * so the rules for widths, read-only state and placement are the grid's. HasColumn and the name
 * indexer read the grid's columns without marshalling.
 */
using System;
using System.Windows.Forms;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Financial
{
    public sealed class DataGridViewUIEx
    {
        #region Creator
        /// <summary>
        /// form must not be null if any method is called from another thread, since it is the
        /// Invoke target in every marshalling branch.
        /// </summary>
        public DataGridViewUIEx(Form form, DataGridViewEx grid)
        {
            form_ = form;
            grid_ = grid;
        }
        #endregion

        #region Clear
		/// <summary>
		/// Clear GridView
		/// </summary>
		public void ClearGridView()
		{
			// Invoke blocks until the clear has run on the grid's thread, so the caller can add
			// columns immediately afterwards.
			if (grid_.InvokeRequired)
			{
				form_.Invoke( new ClearGridViewDelegate(this.clearGridView_),new object[]{});
			}
			else
			{
				clearGridView_();			
			}
        }
        private delegate void ClearGridViewDelegate();
		/// <summary>
		/// ClearGridView
		/// </summary>
		private void clearGridView_()
		{
			// The DataSource is released first because a data-bound grid refuses Rows.Clear, so
			// this order is required.
			grid_.DataSource = null;
			grid_.Rows.Clear();
			// Columns are cleared last, leaving an empty grid ready for AddColumn or
			// AddDataColumns.
			grid_.Columns.Clear();
        }
        #endregion

        #region AddColumn(header column---------------------------------
        /// <summary>
        /// Add header column (update of thread)
        /// </summary>
        /// <param name="HeaderText"></param>
        /// <param name="fieldType"></param>
        /// <param name="ColumnWidth"></param>
        /// <param name="align"></param>
        public void AddColumn(DataGridViewExProp p)
        {
            // Uses the same field mapping as DataGridViewEx.AddColumn(DataGridViewExProp), but
            // marshals on grid_.InvokeRequired through this wrapper's form.
            if (grid_.InvokeRequired)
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
        /// Add header column (update of thread)
        /// </summary>
        /// <param name="HeaderText"></param>
        /// <param name="fieldType"></param>
        /// <param name="ColumnWidth"></param>
        /// <param name="align"></param>
        public void AddColumn(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth,
                                DataGridViewContentAlignment align, string format)
        {
            // This overload always passes read-only false and no cell template.
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new AddHeaderColumnDelegate(AddColumn_),
                    new object[] { ColumnName, HeaderText, fieldType, ColumnWidth, align, format, false, null });
            }
            else
            {
                AddColumn_(ColumnName, HeaderText, fieldType, ColumnWidth, align, format, false, null);
            }
        }
        private void AddColumn_(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth,
                                    DataGridViewContentAlignment align, string format, bool isReadOnly, 
                                    DataGridViewItemTypeCell celltemplate)
        {
            // Runs on the grid's thread, so the grid's full AddColumn adds the column directly.
            grid_.AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, align, format, isReadOnly, celltemplate);
        }
        private delegate void AddHeaderColumnDelegate(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth,
                                DataGridViewContentAlignment align, string format, bool isReadOnly, DataGridViewItemTypeCell celltemplate);
        #endregion
        #region AddInfoButton
        /// <summary>
        /// Add information button
        /// </summary>
        /// <param name="name"></param>
        /// <param name="width"></param>
        public void AddInfoButton(string Header, string Name)
        {
            // Both paths end in the grid appending a button column with an empty tooltip.
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new AddInfoButtonDelegate(this.addInfoButton_), new object[] { Header, Name });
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
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new AddInfoButtonDelegate2(this.addInfoButton_), new object[] { Header, Name, ToolTip });
            }
            else
            {
                addInfoButton_(Header, Name, ToolTip);
            }
        }
        private delegate void AddInfoButtonDelegate(string Header, string Name);
        private delegate void AddInfoButtonDelegate2(string Header, string Name, string ToolTip);
        private void addInfoButton_(string Header, string Name)
        {
            // The grid's three-argument AddInfoButton is reached on the grid's thread, so it
            // appends the button column directly.
            grid_.AddInfoButton(Header, Name, string.Empty);
        }
        private void addInfoButton_(string Header, string Name, string ToolTip)
        {
            grid_.AddInfoButton(Header, Name, ToolTip);
        }
        #endregion

        #region AddCheckBox
        /// <summary>
        /// Add checkbox column
        /// </summary>
        public void AddCheckBox(string Text, string value, string ToolTip, bool isReadOnly)
        {
            // The caller picks the read-only state; the column is appended through the grid's
            // four-argument AddCheckBox.
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new AddCheckBoxDelegate2(this.addCheckBox_), new object[] { Text, value, ToolTip, isReadOnly });
            }
            else
            {
                addCheckBox_(Text, value, ToolTip, isReadOnly);
            }
        }
        /// <summary>
        /// Add checkbox column
        /// </summary>
        public void AddCheckBox(string Text, string value, string ToolTip)
        {
            // This overload always makes the check-box column read-only.
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new AddCheckBoxDelegate2(this.addCheckBox_), new object[] { Text, value, ToolTip, true });
            }
            else
            {
                addCheckBox_(Text, value, ToolTip, true);
            }
        }
        private delegate void AddCheckBoxDelegate2(string Text, string value, string ToolTip, bool isReadOnly);
        private void addCheckBox_(string Text, string value, string ToolTip, bool isReadOnly)
        {
            grid_.AddCheckBox(Text, value, ToolTip, isReadOnly);
        }
        #endregion
        public bool HasColumn(string name)
        {
            // Looks the name up among the grid's column Names, not its header texts.
            return grid_.Columns.Contains(name);
        }
        /// <summary>
        /// Reads the grid's column collection by name without marshalling, so it is meant for the
        /// grid's thread.
        /// </summary>
        public DataGridViewColumn this[string name]
        { get { return grid_.Columns[name]; } }
        #region Field---------------------
        private Form form_;
        private DataGridViewEx grid_;
        #endregion
    }
}
