/*
 * Shows end-of-day download status in a grid, with one row per user type. Initialize builds the
 * columns: a leading checkbox, the data columns from qprops in their chosen order, and in NFSync
 * mode a trailing button. Update either rewrites the cells of the row whose Tag holds the user
 * type or appends a new row whose cells follow the same column order. usertypelist records which
 * user types already have a row, and Clear resets it together with the rows. getIndex_ maps a
 * column name to its cell position, counting the checkbox.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GARDETOR.Systems.System32;
using GARDETOR.Systems.Common;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Data.Metabase;

namespace GARDETOR.UI.Financial
{
    internal sealed class EodDownloadView : BaseViewFmtEx
    {
        /// <summary>
        /// Set once at construction. NFSync mode adds the data-path button column and a matching
        /// cell in each new row.
        /// </summary>
        AppMode mode_;
        public EodDownloadView(int UserId, bool isOnline, ICache Cache, AppMode mode)
            : base(UserId, isOnline, Cache)
        {
            mode_ = mode;
        }

        public void Initialize(Form form, DataGridViewEx gview, string[] selected)
        {
            DataGridViewUIEx gviewEx = new DataGridViewUIEx(form, gview);
            initColumns_();

            // With no selection, every column is shown in declaration order. Otherwise the
            // selected names go to ViewIndex.
            if (selected == null || selected.Length == 0)
            {
                for (int i = 0; i < qprops.Count; i++)
                {
                    qprops[i].Index = i;
                }
            }
            else
            {
                ViewIndex = selected;
            }

            gviewEx.ClearGridView();
            gviewEx.AddCheckBox("EOD Download", "checkeodlast","EOD download", false);
            // For each display position i, the column whose Index equals i is added. Columns with
            // Index -1 are left out, and a position with no matching column adds nothing.
            for (int i = 0; i < qprops.Count; i++)
            {
                foreach (DataGridViewExProp p in qprops)
                {
                    if (p.Index != -1 && p.Index == i)
                    {
                        gviewEx.AddColumn(p);
                        break;
                    }
                }
            }
            // The button is added after every data column, and Update appends its matching cell
            // last as well.
            if(mode_==AppMode.NFSync)
                gviewEx.AddInfoButton("...","defdatapath","Set data path");
        }

        private void initColumns_()
        {
            string date_format =  EnvironInfo.ShortDateFormat;
            // The order here is the default display order used when nothing is selected. Date
            // columns use the short date format from EnvironInfo.
            qprops.Add(new DataGridViewExProp("usertype", "UserType", typeof(int),0, DataGridViewContentAlignment.MiddleRight, AppInfo.VolFormat, true));
            qprops.Add(new DataGridViewExProp("typedesc", "Desc.", typeof(string), 130, DataGridViewContentAlignment.MiddleLeft, string.Empty, true));
            qprops.Add(new DataGridViewExProp("last_dupdate", "Last EOD", typeof(DateTime), 65, DataGridViewContentAlignment.MiddleLeft, date_format, true, new DataGridViewItemTypeCell()));
            qprops.Add(new DataGridViewExProp("last_eodhist", "Last EODhistory", typeof(DateTime), 65, DataGridViewContentAlignment.MiddleLeft, date_format, true, new DataGridViewItemTypeCell()));
            qprops.Add(new DataGridViewExProp("serviceexpiry", "Account Expiry", typeof(DateTime), 65, DataGridViewContentAlignment.MiddleLeft, date_format, true, new DataGridViewItemTypeCell()));
            qprops.Add(new DataGridViewExProp("server_dupdate", "Server EOD", typeof(DateTime), 65, DataGridViewContentAlignment.MiddleLeft, date_format, true, new DataGridViewItemTypeCell()));
            qprops.Add(new DataGridViewExProp("datafolder", "Data Folder", typeof(string), 180, DataGridViewContentAlignment.MiddleLeft, string.Empty, true));
        }

        public void Clear(DataGridViewEx gview)
        {
            // Resetting the list along with the rows keeps Update from looking for rows that no
            // longer exist.
            usertypelist = new List<int>();
            gview.Rows.Clear();
        }

        public void Update(Form form, DataGridViewEx gview,
            CustomUserPackageInfo info,
            string DataFolder)
        {
            // Without a cache, the grid is left unchanged.
            if (Cache == null) return;
            DataGridViewUIEx gviewEx = new DataGridViewUIEx(form, gview);
            gview.AlternatingRowsDefaultCellStyle.BackColor = AppInfo.AppAltRowColor;
            int usertype = info.Usertype;
            string f = AppInfo.PriceFormat;
            string k;
            
            // A user type that already has a row gets that row refreshed in place; a new one gets
            // a row appended.
            if (usertypelist.IndexOf(usertype) > -1)
            {
                // The loop does not stop at the first match, so every row tagged with this user
                // type is refreshed. int.Equals(object) matches only a boxed int of the same
                // value, which is what this method stores in Tag.
                foreach (DataGridViewRow row in gview.Rows)
                {
                    // Rows are matched on the user type kept in the row tag, so the usertype
                    // column need not be visible.
                    if (usertype.Equals(row.Tag))
                    {
                        int index;

                        index = getIndex_("checkeodlast");
                        if (index > -1)
                            row.Cells[index].Value = info.Last_Dupdate == DateTime.MinValue ? "false" : "true";
                        index = getIndex_("usertype");
                        if (index > -1)
                            row.Cells[index].Value = usertype;
                        index = getIndex_("typedesc");
                        if (index > -1)
                            row.Cells[index].Value = info.TypeDesc;
                        index = getIndex_("server_dupdate");
                        // Dates are written as yyyyMMdd text with a ;D suffix, the same form used
                        // for new rows below.
                        if (index > -1)
                            row.Cells[index].Value = info.Server_Dupdate.ToString("yyyyMMdd") + ";D";
                        index = getIndex_("serviceexpiry");
                        if (index > -1)
                            row.Cells[index].Value = info.Serviceexpiry.ToString("yyyyMMdd") + ";D";
                        index = getIndex_("last_eodhist");
                        if (index > -1)
                            row.Cells[index].Value = info.Last_Eodhist.ToString("yyyyMMdd") + ";D";
                        index = getIndex_("last_dupdate");
                        if (index > -1)
                            row.Cells[index].Value = info.Last_Dupdate.ToString("yyyyMMdd") + ";D";
                        index = getIndex_("datafolder");
                        if (index > -1)
                            row.Cells[index].Value = DataFolder;

                        processRow_(gview.Columns, row);
                    }
                }
            }
            else
            {
                usertypelist.Add(usertype);

                List<string> cells = new List<string>();
                // The checkbox cell comes first, matching the checkbox column that Initialize adds
                // first.
                cells.Add(info.Last_Dupdate == DateTime.MinValue ? "false" : "true");
                // Cells are built in display order using the same search as Initialize, so each
                // cell lines up with its column. Hidden columns get no cell.
                for (int i = 0; i < qprops.Count; i++)
                {
                    foreach (DataGridViewExProp p in qprops)
                    {
                        // Names are compared in lower case, so the keys tested below must be lower
                        // case too.
                        k = p.Name.ToLower();
                        if (p.Index != -1 && p.Index == i)
                        {
                            if (k == "usertype")
                                cells.Add(info.Usertype.ToString());
                            if (k == "typedesc")
                                cells.Add(info.TypeDesc.ToString());
                            if (k == "server_dupdate")
                                cells.Add(info.Server_Dupdate.ToString("yyyyMMdd") + ";D");
                            if (k == "serviceexpiry")
                                cells.Add(info.Serviceexpiry.ToString("yyyyMMdd") + ";D");
                            if (k == "last_eodhist")
                                cells.Add(info.Last_Eodhist.ToString("yyyyMMdd") + ";D");
                            if (k == "last_dupdate")
                                cells.Add(info.Last_Dupdate.ToString("yyyyMMdd") + ";D");
                            if (k == "datafolder")
                                cells.Add(DataFolder);
                        }
                    }
                }

                if(mode_==AppMode.NFSync)
                {
                    // User types 7 and 8 get the button text. Others get an empty cell so the row
                    // still has one value for each column.
                    if(info.Usertype==7 || info.Usertype ==8)
                    cells.Add("...");
                    else
                        cells.Add(string.Empty);
                }

                DataLength = cells.Count;
                DataGridViewRowCollection rows = gview.Rows;
                // The handler is attached only around this Add, so gview_RowsAdded runs for this
                // row and not for rows added elsewhere. Removing it with a new delegate works
                // because delegates compare by target and method.
                gview.RowsAdded += new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
                int added = rows.Add(cells.ToArray());
                // Tag holds the user type so later updates can find the row whatever columns are
                // shown.
                rows[added].Tag = usertype;
                gview.RowsAdded -= new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
            }
        }

        /// <summary>
        /// User types that already have a row. Update and Clear keep it in step with the grid.
        /// </summary>
        private List<int> usertypelist = new List<int>();

        /// <summary>
        /// Returns the cell index of a named column, counting the leading checkbox, or -1 when it
        /// is hidden or unknown; names must be passed in lower case.
        /// </summary>
        private int getIndex_(string name)
        {
            if (name == "checkeodlast")
                return 0;
            int index = -1;
            foreach (DataGridViewExProp p in qprops)
                if (p.Name.ToLower() == name)
                {
                    // Example: typedesc with Index 1 sits at cell 2, because cell 0 is the
                    // checkbox.
                    index = p.Index == -1 ? -1 : p.Index + 1;
                    break;
                }
            return index;
        }

        private void verbose_(params string[] messages)
        {
            // All message parts are joined with no separator into a single debug log entry.
            DebugSystem.Log(typeof(EodDownloadView), "verbose_", string.Concat(messages));
        }
    }
}
