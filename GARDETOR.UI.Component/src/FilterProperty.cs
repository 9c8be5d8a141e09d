/*
 * Shows a modal dialog where the user picks which columns of a grid to show and in what order.
 * Execute builds the offered columns from the map and from the type's public properties, fills an
 * available list (sorted) and a selected list (saved order) with captions, attaches button and
 * mouse handlers, then shows the dialog. On OK the selected captions are turned back into column
 * names in a new UserGridColumnList. The Mandatory and Exclude strings are shared by the list
 * building and the move rules. The selected_ and value_ fields and the list's cursor carry drag
 * state from MouseDown through MouseMove to MouseUp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Dialog that picks which data columns show and in what order; list items are captions, and
    /// the result maps them back to column names.
    /// </summary>
    public class FilterProperty : Form
    {
        private System.ComponentModel.IContainer components;
        private Button ExcludeButton;
        private Button ExcludeAllButton;
        private Button IncludeAllButton;
        private Button IncludeButton;
        private Label label5;
        private ListBox ListBoxSelected;
        private Label label4;
        private ListBox ListBoxUnselected;
        private Button ButtonOK;
        private Button ButtonCancel;
        private Label label1;

        /// <summary>
        /// Index pressed in MouseDown; MouseUp removes the item at this index when a drag ends on
        /// another row.
        /// </summary>
        private int selected_;
        /// <summary>
        /// Owner passed to the UserGridColumnList built on OK.
        /// </summary>
        private String useremail_ = String.Empty;
        /// <summary>
        /// Checked by Exclude and ExcludeAll before an item may leave the selected list.
        /// </summary>
        private String mandatory_ = String.Empty;
        private String exclude_ = String.Empty;
        /// <summary>
        /// Text of the item pressed in MouseDown; MouseUp reinserts it at the drop index.
        /// </summary>
        private String value_ = String.Empty;

        /// <summary>
        /// Only the controls are built here; handlers are attached later by Execute.
        /// </summary>
        public FilterProperty()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On OK, userlist is replaced by the chosen columns in the order listed; on cancel it is
        /// left untouched and false is returned.
        /// </summary>
        public bool Execute(String UserEmail, Type type, List<DataTableExCol> vmaplist, bool isAutoId, ref UserGridColumnList userlist)
        {
            // Kept so GetSelectedItems_ can tag the list it builds.
            useremail_ = UserEmail;

            // Mandatory and Exclude must be set before this call, since the full column list and
            // the move rules read them.
            List<DataTableExCol> full = GetFullProperties(type, vmaplist, isAutoId);

            InitListBox_(full, userlist);
            // Handlers are attached on each call, so calling Execute twice on one instance would
            // fire each handler twice.
            InitEvents_();

            // ButtonOK and ButtonCancel carry DialogResult values, so clicking either closes the
            // modal dialog without a click handler.
            if (ShowDialog() == DialogResult.OK)
            {
                // The ref is pointed at a new list, and the object the caller passed in is not
                // changed here.
                userlist = GetSelectedItems_(full);
                return true;
            }

            // Reached on Cancel and also when the window is closed from its title bar.
            return false;
        }

        /// <summary>
        /// Write-only; read by the exclude handlers when an item is moved out.
        /// </summary>
        public String Mandatory
        {
            set
            {
                mandatory_ = value;
            }
        }

        public String Exclude
        {
            get
            {
                return exclude_;
            }
            set
            {
                exclude_ = value;
            }
        }

        /// <summary>
        /// Example: full holds a/"Alpha", b/"Beta", c/"Gamma" and the saved list is [C, A]; "Beta"
        /// goes to the available list and the selected list shows "Gamma", "Alpha".
        /// </summary>
        private void InitListBox_(List<DataTableExCol> full, UserGridColumnList userlist)
        {
            // Both lists are cleared so a second fill does not stack on the first.
            ListBoxUnselected.Items.Clear();
            ListBoxSelected.Items.Clear();

            bool found;
            String name = String.Empty;
            // An empty saved list means no preference yet, so every column starts selected.
            if (userlist.List.Count == 0)
            {
                foreach (DataTableExCol mvalue in full)
                {
                    ListBoxSelected.Items.Add(mvalue.Caption);
                }
            }
            else
            {
                foreach (DataTableExCol mvalue in full)
                {
                    found = false;
                    // Column names are compared case-insensitively, so a saved "EMAIL" matches a
                    // column "Email".
                    foreach(UserGridColumn item in userlist.List)
                    {
                        if (mvalue.ColumnName.ToLower() == item.ColumnName.ToLower())
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // Columns missing from the saved list go to the available list, which
                        // sorts them as they are added.
                        ListBoxUnselected.Items.Add(mvalue.Caption);
                    }
                }
                // Saved order is kept; a saved name with no matching column is shown as the raw
                // name and is dropped again on OK.
                foreach (UserGridColumn value in userlist.List)
                {
                    name = value.ColumnName;
                    foreach (DataTableExCol mvalue in full)
                    {
                        if (name.ToLower() == mvalue.ColumnName.ToLower())
                        {
                            // Caption swapped in so both lists show the same text the user sees
                            // elsewhere.
                            name = mvalue.Caption;
                            break;
                        }
                    }
                    ListBoxSelected.Items.Add(name);
                }
            }
        }

        /// <summary>
        /// Captions are matched case-insensitively back to column names; two columns sharing a
        /// caption both resolve to the first.
        /// </summary>
        private UserGridColumnList GetSelectedItems_(List<DataTableExCol> full)
        {
            // A fresh list is built, so items dropped by the user are simply absent from it.
            UserGridColumnList mapping = new UserGridColumnList(useremail_);

            String querystring, name;
            bool found;
            // Iterates in displayed order, which already includes any drag reordering.
            foreach (Object item in ListBoxSelected.Items)
            {
                querystring = item.ToString();
                name = item.ToString();
                found = false;
                foreach (DataTableExCol mvalue in full)
                {
                    if (querystring.ToLower() == mvalue.Caption.ToLower())
                    {
                        name = mvalue.ColumnName;
                        found = true;
                        break;
                    }
                }
                // Captions that match no column are skipped, so the result holds only names
                // present in full.
                if (found)
                {
                    mapping.Add(new UserGridColumn(name));
                }
            }

            return mapping;
        }

        private void InitEvents_()
        {
            this.IncludeAllButton.Click += new System.EventHandler(this.IncludeAllButton_Click);
            this.IncludeButton.Click += new System.EventHandler(this.IncludeButton_Click);
            this.ExcludeAllButton.Click += new System.EventHandler(this.ExcludeAllButton_Click);
            this.ExcludeButton.Click += new System.EventHandler(this.ExcludeButton_Click);
            // Only the selected list supports drag reordering; the unselected list is sorted.
            this.ListBoxSelected.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ListBoxView_MouseDown);
            this.ListBoxSelected.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListBoxView_MouseUp);
            this.ListBoxSelected.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ListBoxView_MouseMove);
        }

        /// <summary>
        /// Removes by value, not index, taking the first occurrence of each string; strings not
        /// present are ignored.
        /// </summary>
        private void removeList_(ListBox control, List<String> list)
        {
            int idx;
            foreach (String item in list)
            {
                idx = control.Items.IndexOf(item);
                if (idx >= 0)
                    control.Items.RemoveAt(idx);
            }
        }

        #region MouseEvents

        /// <summary>
        /// Moves the one highlighted item; with nothing highlighted the list is empty and nothing
        /// changes.
        /// </summary>
        private void IncludeButton_Click(object sender, EventArgs e)
        {
            List<String> list = new List<string>();

            int idx = ListBoxUnselected.SelectedIndex;
            if (idx >= 0)
            {
                String committed = ListBoxUnselected.Items[idx].ToString();
                ListBoxSelected.Items.Add(committed);
                list.Add(committed);
            }

            removeList_(ListBoxUnselected, list);
        }

        private void IncludeAllButton_Click(object sender, EventArgs e)
        {
            List<String> list = new List<string>();

            // Matches are collected first and removed after the loop so the indices stay valid
            // while iterating.
            for (int idx = 0; idx < ListBoxUnselected.Items.Count; idx++)
            {
                String item = ListBoxUnselected.Items[idx].ToString();
                // IndexOf returns 0 for the first item, so an item already at the top of the
                // selected list would still be added again.
                if (ListBoxSelected.Items.IndexOf(item) <= 0)
                {
                    ListBoxSelected.Items.Add(item);
                    list.Add(item);
                }
            }

            removeList_(ListBoxUnselected, list);
        }

        private void ExcludeButton_Click(object sender, EventArgs e)
        {
            List<String> list = new List<string>();

            int idx = ListBoxSelected.SelectedIndex;
            if (idx >= 0)
            {
                // Items are captions, so the mandatory test below sees captions.
                String committed = ListBoxSelected.Items[idx].ToString();
                // Mandatory is matched through In on the lowercased caption, so it must hold
                // captions as shown, not column names.
                if (mandatory_.ToLower().In(committed.ToLower()))
                {
                    // The item stays selected and nothing else moves.
                    MessageBox.Show("This is compulsory property, can not unselect.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // The available list is sorted, so the item lands in alphabetical place, not at
                // the end; this is why removal goes by value.
                ListBoxUnselected.Items.Add(committed);
                list.Add(committed);
            }

            removeList_(ListBoxSelected, list);
        }

        private void ExcludeAllButton_Click(object sender, EventArgs e)
        {
            List<String> list = new List<string>();

            // As in IncludeAll, removal waits until the loop ends to keep the indices stable.
            for (int idx = 0; idx < ListBoxSelected.Items.Count; idx++)
            {
                String item = ListBoxSelected.Items[idx].ToString();
                // Mandatory items stay in the selected list while every other one is moved out.
                if (!mandatory_.ToLower().In(item.ToLower()))
                {
                    // Same <= 0 test as IncludeAll: a match at index 0 counts as absent.
                    if (ListBoxUnselected.Items.IndexOf(item) <= 0)
                    {
                        ListBoxUnselected.Items.Add(item);
                        list.Add(item);
                    }
                }
            }

            removeList_(ListBoxSelected, list);
        }

        private void ListBoxView_MouseDown(object sender, MouseEventArgs e)
        {
            ListBox input = (ListBox)sender;
            // The index is read from the list box, which has just selected the row under the
            // pointer.
            selected_ = input.SelectedIndex;
            // A press on empty space leaves value_ from the previous press, but selected_ becomes
            // -1.
            if (selected_ >= 0)
            {
                value_ = input.SelectedItem.ToString();
            }
        }

        private void ListBoxView_MouseUp(object sender, MouseEventArgs e)
        {
            ListBox input = (ListBox)sender;
            // The HSplit cursor, set while dragging with the left button, marks a finished drag
            // rather than a plain click.
            if (input.Cursor == Cursors.HSplit)
            {
                if (input.SelectedIndex >= 0)
                {
                    // Releasing on the row first pressed changes nothing, even after a drag.
                    if (input.SelectedIndex != selected_)
                    {
                        int idx = input.SelectedIndex;
                        // Removing before inserting keeps idx pointing at the drop target when
                        // moving down as well as up.
                        input.Items.RemoveAt(selected_);
                        // Example: [A,B,C,D], press B (1), release on D (3): RemoveAt(1) gives
                        // [A,C,D], Insert(3,B) gives [A,C,D,B]; press D (3), release on A (0):
                        // [A,B,C] then [D,A,B,C].
                        input.Items.Insert(idx, value_);
                    }
                }
            }
            // Reset so the next plain click is not treated as a drop.
            input.Cursor = Cursors.Default;
        }

        private void ListBoxView_MouseMove(object sender, MouseEventArgs e)
        {
            // Any motion with the left button down sets the drag cursor, even a small one within
            // the same row.
            if (e.Button == MouseButtons.Left)
            {
                ListBox input = (ListBox)sender;
                input.Cursor = Cursors.HSplit;
            }
        }

        #endregion

        /// <summary>
        /// Builds the offered columns: optional AutoId first, then map entries with no matching
        /// public property, then properties not excluded or marked system.
        /// </summary>
        private List<DataTableExCol> GetFullProperties(Type type, List<DataTableExCol> vmaplist, bool isAutoId)
        {
            // Order of the result is AutoId if asked for, then the extra map entries in map order,
            // then the properties in reflection order.
            List<DataTableExCol> namelist = new List<DataTableExCol>();

            // Public instance properties only, inherited ones included; static and non-public ones
            // are never offered.
            PropertyInfo[] ptypes = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            if (isAutoId)
            {
                // The "Id" caption is what the user sees; "AutoId" is what is stored.
                namelist.Add(new DataTableExCol("AutoId", "Id", typeof(int)));
            }
            bool found;
            // A map entry whose name matches no property is offered as is, keeping its own caption
            // and type.
            foreach (DataTableExCol item in vmaplist)
            {
                found = false;
                foreach (PropertyInfo pinfo in ptypes)
                {
                    // Names are compared case-insensitively here and in the loops below.
                    if (item.ColumnName.ToLower() == pinfo.Name.ToLower())
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    namelist.Add(item);
                }
            }

            // Exclude is a semicolon-separated, case-insensitive list of property names; an empty
            // Exclude yields one empty keyword that matches nothing.
            String[] stringlist = exclude_.Split(';');
            String name;
            // Each property is checked against every Exclude keyword before it is offered.
            foreach (PropertyInfo pinfo in ptypes)
            {
                name = pinfo.Name;

                found = false;

                foreach (String keyword in stringlist)
                {
                    if (keyword.ToLower() == name.ToLower())
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // Only attributes declared on the property itself are read, because inherit is
                    // false.
                    Object[] attrlist = pinfo.GetCustomAttributes(typeof(CustomPropertyAttr), false);
                    if (attrlist.Length > 0)
                    {
                        // Only the first CustomPropertyAttr counts; properties flagged isSystem
                        // are offered only when the grid shows them under a caption of their own
                        // (the grid heads the others "$system").
                        if ((attrlist[0] as CustomPropertyAttr).isSystem == true && !vmaplist.Exists(v => v.ColumnName.ToLower() == name.ToLower() && v.Caption != "$system")) 
                            continue;
                    }
                    // The new column takes the property's name and type; the caption may be
                    // replaced from the map below.
                    DataTableExCol value = new DataTableExCol(name, pinfo.PropertyType);
                    // The first map entry with the same name supplies the caption.
                    foreach (DataTableExCol item in vmaplist)
                    {
                        if (item.ColumnName.ToLower() == pinfo.Name.ToLower())
                        {
                            // An empty caption in the map leaves the caption DataTableExCol gives
                            // by default.
                            if (String.IsNullOrEmpty(item.Caption))
                                break;
                            value.Caption = item.Caption;
                            break;
                        }
                    }
                    // Properties with no map entry are still offered.
                    namelist.Add(value);
                }
            }

            return namelist;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Contained components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls; the available list is Sorted, and OK and Cancel set DialogResult to
        /// close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.ExcludeButton = new System.Windows.Forms.Button();
            this.ExcludeAllButton = new System.Windows.Forms.Button();
            this.IncludeAllButton = new System.Windows.Forms.Button();
            this.IncludeButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.ListBoxSelected = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ListBoxUnselected = new System.Windows.Forms.ListBox();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ExcludeButton
            // 
            this.ExcludeButton.Location = new System.Drawing.Point(175, 118);
            this.ExcludeButton.Name = "ExcludeButton";
            this.ExcludeButton.Size = new System.Drawing.Size(39, 23);
            this.ExcludeButton.TabIndex = 8;
            this.ExcludeButton.Text = "<";
            this.ExcludeButton.UseVisualStyleBackColor = true;
            // 
            // ExcludeAllButton
            // 
            this.ExcludeAllButton.Location = new System.Drawing.Point(175, 89);
            this.ExcludeAllButton.Name = "ExcludeAllButton";
            this.ExcludeAllButton.Size = new System.Drawing.Size(39, 23);
            this.ExcludeAllButton.TabIndex = 9;
            this.ExcludeAllButton.Text = "<<";
            this.ExcludeAllButton.UseVisualStyleBackColor = true;
            // 
            // IncludeAllButton
            // 
            this.IncludeAllButton.Location = new System.Drawing.Point(175, 60);
            this.IncludeAllButton.Name = "IncludeAllButton";
            this.IncludeAllButton.Size = new System.Drawing.Size(39, 23);
            this.IncludeAllButton.TabIndex = 10;
            this.IncludeAllButton.Text = ">>";
            this.IncludeAllButton.UseVisualStyleBackColor = true;
            // 
            // IncludeButton
            // 
            this.IncludeButton.Location = new System.Drawing.Point(175, 31);
            this.IncludeButton.Name = "IncludeButton";
            this.IncludeButton.Size = new System.Drawing.Size(39, 23);
            this.IncludeButton.TabIndex = 11;
            this.IncludeButton.Text = ">";
            this.IncludeButton.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(217, 13);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(98, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Selected properties";
            // 
            // ListBoxSelected
            // 
            this.ListBoxSelected.FormattingEnabled = true;
            this.ListBoxSelected.Location = new System.Drawing.Point(220, 31);
            this.ListBoxSelected.Name = "ListBoxSelected";
            this.ListBoxSelected.Size = new System.Drawing.Size(150, 264);
            this.ListBoxSelected.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(99, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Available properties";
            // 
            // ListBoxUnselected
            // 
            this.ListBoxUnselected.FormattingEnabled = true;
            this.ListBoxUnselected.Location = new System.Drawing.Point(19, 31);
            this.ListBoxUnselected.Name = "ListBoxUnselected";
            this.ListBoxUnselected.Size = new System.Drawing.Size(150, 264);
            this.ListBoxUnselected.Sorted = true;
            this.ListBoxUnselected.TabIndex = 5;
            // 
            // ButtonOK
            // 
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonOK.Location = new System.Drawing.Point(214, 324);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(75, 23);
            this.ButtonOK.TabIndex = 12;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonCancel.Location = new System.Drawing.Point(295, 324);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.ButtonCancel.TabIndex = 12;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(207, 298);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(163, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "(drag item up/down to re-postion)";
            // 
            // FilterProperty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 366);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ExcludeButton);
            this.Controls.Add(this.ExcludeAllButton);
            this.Controls.Add(this.IncludeAllButton);
            this.Controls.Add(this.IncludeButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.ListBoxSelected);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ListBoxUnselected);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FilterProperty";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Filter...";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
