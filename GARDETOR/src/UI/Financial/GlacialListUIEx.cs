/*
 * Lets callers on any thread clear a GlacialListEx and add plain, button and checkbox columns to
 * it. Each public method checks the grid's InvokeRequired. When it is set, the method runs its
 * private worker through the form's Invoke; otherwise it calls the worker directly. The worker
 * then forwards to the matching GlacialListEx method. It also looks up grid columns by name and
 * sets their visibility.
 */
using System;
using GlacialComponents.Controls;
using System.Windows.Forms;

namespace GARDETOR.UI.Financial
{
    public sealed class GlacialListUIEx
    {
        int userid_;
        Form form_;
        GlacialListEx grid_;
        
        private delegate void AddButtonDelegate2(string ColumnName, string HeaderText, string ToolTip);
        private delegate void AddCheckBoxDelegate2(string ColumName, string HeaderText, bool value, string ToolTip, bool isReadOnly);


        private delegate void AddHeaderColumnDelegate(string ColumnName, string HeaderText, Type fieldType, int ColumnWidth, System.Drawing.ContentAlignment align,string format,bool isReadOnly);
        private delegate void ClearGridViewDelegate();



        /// <summary>
        /// The grid and form must both be set before the public methods are called, because each
        /// one reads grid_.InvokeRequired and may call form_.Invoke.
        /// </summary>
        public GlacialListUIEx(int UserId, Form form, GlacialListEx grid)
        {
            userid_ = UserId;
            form_ = form;
            grid_ = grid;
        }

        //*************************************
        //Clear and Create grid and columns
        //*************************************
        public void ClearGridView()
        {
            // Form.Invoke blocks until the worker finishes, so the grid is already empty when this
            // returns.
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new ClearGridViewDelegate(clearGridView_), new object[] { });
            }
            else
            {
                clearGridView_();
            }
        }
        /// <summary>
        /// Removes the rows before the columns, leaving a grid with no items and no headers.
        /// </summary>
        private void clearGridView_()
        {
            if (grid_ != null)
            {
                grid_.Items.Clear();
                grid_.Columns.Clear();
            }
        }

        //----------------
        //Add column
        //----------------
        public void AddColumn(GlacialViewExProp p)
        {
            AddColumn(p.Name, p.Label, p.Type, p.Length, p.Alignment, p.Format, p.isReadOnly);
        }
        public void AddColumn(string ColumnName, string HeaderText, System.Type fieldType, int ColumnWidth, System.Drawing.ContentAlignment align, string format)
        {
            AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, align, format, false);
        }
        /// <summary>
        /// The other AddColumn overloads end here; the two shorter ones pass false for isReadOnly.
        /// </summary>
        public void AddColumn(string ColumnName, string HeaderText, System.Type fieldType, int ColumnWidth, System.Drawing.ContentAlignment align, string format,bool isReadOnly)
        {
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new AddHeaderColumnDelegate(addColumn_), ColumnName, HeaderText, fieldType, ColumnWidth, align, format, isReadOnly);
            }
            else
            {
                addColumn_(ColumnName, HeaderText, fieldType, ColumnWidth, align, format, isReadOnly);
            }
        }
        private void addColumn_(string ColumnName, string HeaderText, System.Type fieldType, int ColumnWidth, System.Drawing.ContentAlignment align, string format, bool isReadOnly)
        {
            GlacialListEx grid = grid_;
            grid.AddColumn(ColumnName, HeaderText, fieldType, ColumnWidth, align,format, isReadOnly);
        }

        //-------------------
        //Add 'button' column
        //-------------------
        public void AddButton(string ColumName, string HeaderText)
        {
            // Same as the three-argument AddButton, with an empty tooltip.
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new AddButtonDelegate2(addButton_), ColumName, HeaderText, string.Empty);
            }
            else
            {
                addButton_(ColumName, HeaderText, string.Empty);
            }
        }
        public void AddButton(string ColumName, string HeaderText, string ToolTip)
        {
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new AddButtonDelegate2(addButton_), ColumName, HeaderText, ToolTip);
            }
            else
            {
                addButton_(ColumName, HeaderText, ToolTip);
            }
        }
        private void addButton_(string ColumName, string HeaderText, string ToolTip)
        {
            grid_.AddButton(ColumName, HeaderText, ToolTip);
        }

        //-------------------
        //Add 'checkbox' column
        //-------------------
        public void AddCheckBox(string ColumnName, string HeaderText, bool value, string ToolTip, bool isReadOnly)
        {
            if (grid_.InvokeRequired)
            {
                form_.Invoke(new AddCheckBoxDelegate2(addCheckBox_), ColumnName, HeaderText, value, ToolTip, isReadOnly);
            }
            else
            {
                addCheckBox_(ColumnName, HeaderText, value, ToolTip, isReadOnly);
            }
        }
        private void addCheckBox_(string ColumnName, string HeaderText, bool value, string ToolTip, bool isReadOnly)
        {
            grid_.AddCheckBox(ColumnName, HeaderText, value, ToolTip, isReadOnly);
        }

        /// <summary>
        /// A column counts as present when GetColumnIndex returns an index of 0 or more.
        /// </summary>
        public bool HasColumn(string name)
        {
            int indexof = grid_.Columns.GetColumnIndex(name);
            return indexof > -1;
        }
        /// <summary>
        /// Returns whatever the grid's column collection gives for the name; SetVisible checks
        /// HasColumn before using it.
        /// </summary>
        public GLColumn this[string name]
        {
            get
            {
                GLColumn col = grid_.Columns[name];
                return col;
            }
        }

         /// <summary>
         /// Sets the visibility of a column, if the grid holds it.
         /// This does not stop the column from being dragged.
         /// </summary>
         /// <param name="ColumnName">name of the column</param>
         /// <param name="isVisible">visibility to set</param>
         /// <returns>true if the column was found</returns>
        public bool SetVisible(string ColumnName, bool isVisible)
        {
            if (HasColumn(ColumnName))
            {
                this[ColumnName].Visible = isVisible;
                return true;
            }
            return false;
        }



    }

}
