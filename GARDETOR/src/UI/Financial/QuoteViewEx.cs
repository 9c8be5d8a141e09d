/*
 * Keeps quotes and prices in two kinds of list control. For DataGridViewEx grids, initColumns_
 * fills qprops with every column and Initialize adds the shown ones in Index order. UpdateQuotes
 * then rewrites the row of a counter already in tickers or appends a new one, with getIndex_
 * mapping a column name to its Index; Initialize must run first, since qprops supplies every cell
 * position. For GlacialList controls, FormatQuotesView updates or appends one item per counter
 * with "..." and "$" buttons, and FormatPricesView appends one item per price bar. The button
 * clicks pass the counter to QuotesInfo, or Cache data to PricesInfo.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Data;

using GlacialComponents.Controls;

using GARDETOR.Data.Financial;
using GARDETOR.Systems.Common;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Financial
{
    [Serializable()]
    public sealed class QuoteViewEx : BaseViewFmtEx
    {
        #region initColumns_
        /// <summary>
        /// Adds 22 props to qprops in a fixed order; when Initialize gets no selection, this order
        /// becomes each prop's Index and so the column order. Other methods find props by comparing
        /// the lowercased name with a PriceE name, so a new column needs both a PriceE member and
        /// an entry here.
        /// </summary>
        private void initColumns_()
        {
            qprops.Add(new DataGridViewExProp(PriceE._check_, "(X)", typeof(bool), 15, DataGridViewContentAlignment.MiddleCenter, string.Empty, false));
            qprops.Add(new DataGridViewExProp(PriceE._info_, "(I)", typeof(string), 10, DataGridViewContentAlignment.MiddleCenter, string.Empty, true));
            qprops.Add(new DataGridViewExProp(PriceE._chart_, "(C)", typeof(string), 10, DataGridViewContentAlignment.MiddleCenter, string.Empty, true));
            qprops.Add(new DataGridViewExProp(PriceE._price_, "($)", typeof(string), 10, DataGridViewContentAlignment.MiddleCenter, string.Empty, true));
            qprops.Add(new DataGridViewExProp(PriceE.no, "No", typeof(int), 50, DataGridViewContentAlignment.MiddleRight, string.Empty, true));
            qprops.Add(new DataGridViewExProp(PriceE.date, "Date", typeof(DateTime), 70, DataGridViewContentAlignment.MiddleRight, EnvironInfo.ShortDateFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.weekhi, "Week Hi", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.weeklo, "Week Lo", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat));
            qprops.Add(new DataGridViewExProp(PriceE.percoff_weekhilo, "%Off Week Hi/Lo", typeof(string), 55, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.counter, "Counter", typeof(string), 90, DataGridViewContentAlignment.MiddleLeft, string.Empty, true));
            qprops.Add(new DataGridViewExProp(PriceE.description, "Description", typeof(string), -1, DataGridViewContentAlignment.MiddleLeft, string.Empty, true));
            qprops.Add(new DataGridViewExProp(PriceE.market, "Market", typeof(string), -1, DataGridViewContentAlignment.MiddleLeft, string.Empty, true));
            qprops.Add(new DataGridViewExProp(PriceE.last_val, "Last", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.open_val, "Open", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.high_val, "High", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.low_val, "Low", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.change_val, "Chg", typeof(decimal), 55, DataGridViewContentAlignment.MiddleRight, string.Empty, true));
            qprops.Add(new DataGridViewExProp(PriceE.change_perc, "Chg(%)", typeof(decimal), 55, DataGridViewContentAlignment.MiddleRight, string.Empty, true));
            qprops.Add(new DataGridViewExProp(PriceE.volume_val, "Volume", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.VolFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.open_int, "OpenInt", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.VolFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.blackout, "Blackout(D)", typeof(int), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new DataGridViewExProp(PriceE.status, "Status", typeof(string), -1, DataGridViewContentAlignment.MiddleLeft, string.Empty, true));
        }
        #endregion

        #region GetViewProps
        /// <summary>
        /// Returns the grid's columns followed by any qprops entries not already among them,
        /// leaving out every name found in exclude. The test is a substring search of the
        /// lowercased name within exclude, so exclude must be lowercase to match anything, an empty
        /// exclude keeps every non-empty name, and exclude "percoff_weekhilo" also drops weekhi,
        /// because that name occurs inside it.
        /// </summary>
        public List<DataTableExCol> GetViewProps(DataGridViewEx gview, string exclude)
        {
            List<DataTableExCol> dtcols = new List<DataTableExCol>();
            foreach (DataGridViewColumn col in gview.Columns)
            {
                if (exclude.IndexOf(col.Name.ToLower()) <= -1)
                {
                    dtcols.Add(new DataTableExCol(col.Name, col.HeaderText, col.ValueType));
                }
            }

            // The second pass adds props that have no grid column of the same name, so callers
            // also get columns the view does not show; the name match ignores case.
            bool definedProp;
            foreach (DataGridViewExProp dgvprop in qprops)
            {
                definedProp = false;
                foreach (DataTableExCol dtcol in dtcols)
                {
                    // An excluded prop skips the whole inner loop and leaves definedProp false,
                    // and the check below keeps it out as well.
                    if (exclude.IndexOf(dgvprop.Name.ToLower()) > -1)
                    {
                        continue;
                    }
                    else if (dtcol.ColumnName.ToLower() == dgvprop.Name.ToLower())
                    {
                        definedProp = true;
                        break;
                    }
                }
                if (!definedProp && exclude.IndexOf(dgvprop.Name.ToLower()) <= -1)
                {
                    dtcols.Add(new DataTableExCol(dgvprop.Name, dgvprop.Label, dgvprop.Type));
                }
            }
            return dtcols;
        }
        #endregion

        /// <summary>
        /// Counters that already have a row in the grid; UpdateQuotes uses it to choose between
        /// updating and appending, and only ClearRows empties it.
        /// </summary>
        private List<string> tickers = new List<string>();

        #region QuoteViewEx
        public QuoteViewEx():base()
        {

        }
        #endregion

        #region QuoteViewEx
        public QuoteViewEx(int UserId, bool isOnline, ICache Cache)
            : base(UserId, isOnline, Cache)
        {

        }
        #endregion

        #region ClearRows
        /// <summary>
        /// Rows and tickers are cleared together; a counter left in tickers with no row would send
        /// UpdateQuotes down the update path, find nothing, and never be added again.
        /// </summary>
        public void ClearRows(DataGridViewEx gview)
        {
            if (gview.Rows.Count > 0)
            {
                gview.Rows.Clear();
            }
            tickers.Clear();
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Rebuilds qprops and the grid's columns. With no selection each prop's Index is its place
        /// in initColumns_; otherwise selected is handed to ViewIndex, and the loop below uses
        /// whatever Index values the props then hold. Positions 0 to Count-1 are filled in turn, so
        /// a prop whose Index is -1 or outside that range gets no column.
        /// </summary>
        public void Initialize(Form form, DataGridViewEx gview, int WeekHiLo, string[] selected)
        {
            DataGridViewUIEx dgvui = new DataGridViewUIEx(form, gview);

            // Clearing first stops repeated calls from holding two copies of each prop, since
            // initColumns_ only appends.
            qprops.Clear();
            initColumns_();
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

            // For each position, the first prop with that Index adds exactly one column: a
            // checkbox or a button column for the four marker props, a typed column for the rest.
            // The break stops a second prop with the same Index from adding another column there.
            dgvui.ClearGridView();
            for (int i = 0; i < qprops.Count; i++)
            {
                foreach (DataGridViewExProp dgvprop in qprops)
                {
                    if (dgvprop.Index != -1 && dgvprop.Index == i)
                    {
                        if (dgvprop.Name == PriceE._check_.ToString())
                        {
                            dgvui.AddCheckBox("(X)", PriceE._check_.ToString(), "Select", false);
                            break;
                        }
                        if (dgvprop.Name == PriceE._info_.ToString())
                        {
                            dgvui.AddInfoButton("(I)", PriceE._info_.ToString(), "More details");
                            break;
                        }
                        if (dgvprop.Name == PriceE._chart_.ToString())
                        {
                            dgvui.AddInfoButton("(C)", PriceE._chart_.ToString(), "Chart");
                            break;
                        }
                        if (dgvprop.Name == PriceE._price_.ToString())
                        {
                            dgvui.AddInfoButton("($)", PriceE._price_.ToString(), "Prices");
                            break;
                        }
                        else
                        {
                            dgvui.AddColumn(dgvprop);
                            break;
                        }
                    }
                }
            }
            // The checkbox column is hidden, and only when the current layout includes it.
            string col = PriceE._check_.ToString();
            if (dgvui.HasColumn(col))
            {
                dgvui[col].Visible = false;
            }

        }
        #endregion

        #region InfoButton
        /// <summary>
        /// Each read builds a new GLColumn with an empty header, image 0, width 20 and right
        /// alignment; PricesButton below is built the same way.
        /// </summary>
        public GLColumn InfoButton
        {
            get
            {
                GLColumn col = new GLColumn(string.Empty);
                col.ImageIndex = 0;
                col.Width = 20;
                col.TextAlignment = ContentAlignment.MiddleRight;
                return col;
            }
        }
        #endregion

        #region PricesButton
        public GLColumn PricesButton
        {
            get
            {
                GLColumn col = new GLColumn(string.Empty);
                col.ImageIndex = 0;
                col.Width = 20;
                col.TextAlignment = ContentAlignment.MiddleRight;
                return col;
            }
        }
        #endregion

        #region UpdateQuotes
        /// <summary>
        /// Grid rows are keyed by counter through tickers. For a known counter, every row whose
        /// counter cell starts with that counter is rewritten in place; for a new counter, one row
        /// is built cell by cell in column order and added. Nothing happens while Cache is null.
        /// Both paths address cells by each prop's Index, so the grid must have been laid out by
        /// Initialize from the same qprops.
        /// </summary>
        public void UpdateQuotes(System.Windows.Forms.Form form, DataGridViewEx gview, GARDETOR.Data.Financial.CounterStatInfo format, int count)
        {
            if (Cache == null)
            {
                return;
            }

            DataGridViewUIEx gquote = new DataGridViewUIEx(form, gview);
            // The alternating row colour is reset on every call.
            gview.AlternatingRowsDefaultCellStyle.BackColor = GARDETOR.Data.Financial.AppInfo.AppAltRowColor;

            string counter = format.Counter;

            string priceFormat = AppInfo.PriceFormat;

            if (tickers.IndexOf(counter) > -1)
            {
                // All rows are scanned with no break, so if two rows share a counter, both are
                // rewritten.
                foreach (DataGridViewRow row in gview.Rows)
                {
                    // The counter cell stores "counter;flag", so only the text before ';' is
                    // compared. Rows are matched only when the counter column is shown.
                    int c = this.getIndex_(PriceE.counter);
                    if (c > -1 && row.Cells[c].Value.ToString().Split(';')[0] == counter)
                    {
                        #region set values
                        // Change_val below 0 gives "L", above 0 gives "H", and exactly 0 leaves it
                        // empty. The flag goes after ';' on the counter, Last, Chg and Chg(%)
                        // cells, so a fall on counter X gives "X;L".
                        string hlFlag = string.Empty;
                        if (format.Change_val < 0)
                        {
                            hlFlag = "L";
                        }
                        else if (format.Change_val > 0)
                        {
                            hlFlag = "H";
                        }

                        // Each field is written only when getIndex_ returns a position; a prop not
                        // in qprops, or one holding Index -1, gives -1 and is skipped.
                        int idx = 0;

                        idx = this.getIndex_(PriceE.no);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = count.ToString();
                        }

                        idx = this.getIndex_(PriceE.counter);
                        if (idx > -1)
                        {
                            // The counter cell is rewritten with the new flag but the same text
                            // before ';', so the Split(';') match above still finds this row on
                            // later calls.
                            row.Cells[idx].Value = counter + ";" + hlFlag;
                        }

                        idx = this.getIndex_(PriceE.description);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Description;
                        }
                        idx = this.getIndex_(PriceE.market);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Market;
                        }
                        idx = this.getIndex_(PriceE.date);
                        if (idx > -1)
                        {
                            // The date is stored as yyyyMMdd text, the same form the append path
                            // writes.
                            row.Cells[idx].Value = format.Date.ToString("yyyyMMdd");
                        }
                        idx = this.getIndex_(PriceE.weekhi);
                        if (idx > -1)
                        {
                            // Week Hi is assigned as its raw value, whereas High, Low, Last and
                            // the change cells below are written as priceFormat text.
                            row.Cells[idx].Value = format.WeekHi;
                        }
                        idx = this.getIndex_(PriceE.weeklo);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.WeekLo;
                        }
                        idx = this.getIndex_(PriceE.percoff_weekhilo);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.PercOff_WeekHiLo.ToString();
                        }
                        idx = this.getIndex_(PriceE.last_val);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Last_val.ToString(priceFormat) + ";" + hlFlag;
                        }
                        idx = this.getIndex_(PriceE.open_val);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Open_val;
                        }
                        idx = this.getIndex_(PriceE.high_val);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.High_val.ToString(priceFormat);
                        }
                        idx = this.getIndex_(PriceE.low_val);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Low_val.ToString(priceFormat);
                        }
                        idx = this.getIndex_(PriceE.change_val);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Change_val.ToString(priceFormat) + ";" + hlFlag;
                        }
                        idx = this.getIndex_(PriceE.change_perc);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Change_perc.ToString(priceFormat) + ";" + hlFlag;
                        }
                        idx = this.getIndex_(PriceE.volume_val);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Volume_val;
                        }
                        idx = this.getIndex_(PriceE.open_int);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Open_int;
                        }
                        idx = this.getIndex_(PriceE.blackout);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Blackout;
                        }
                        idx = this.getIndex_(PriceE.status);
                        if (idx > -1)
                        {
                            row.Cells[idx].Value = format.Status;
                        }

                        // processRow_ runs once all cells of the matched row are written; the
                        // append path below does not call it directly.
                        processRow_(gview.Columns, row);

                        #endregion
                    }
                }
            }
            else
            {
                // The counter is recorded before the row is built, so the next call with the same
                // counter takes the update path.
                tickers.Add(counter);

                string hlFlag = string.Empty;
                if (format.Change_val < 0)
                {
                    hlFlag = "L";
                }
                else if (format.Change_val > 0)
                {
                    hlFlag = "H";
                }

                List<string> row = new List<string>();
                // Cells are built by position: for each i from 0, the prop with Index i appends
                // its text, so the array lines up with the columns Initialize added. Props with
                // Index -1 add nothing. Names are lowercased before being compared with PriceE
                // names.
                for (int i = 0; i < qprops.Count; i++)
                {
                    foreach (DataGridViewExProp dgvprop in qprops)
                    {
                        string pname = dgvprop.Name.ToLower();
                        if (dgvprop.Index != -1 && dgvprop.Index == i)
                        {
                            // The four marker props add placeholder values: "false" for the hidden
                            // checkbox, then "...", "C" and "$" for the button columns.
                            if (pname == PriceE._check_.ToString())
                            {
                                row.Add("false");
                            }
                            if (pname == PriceE._info_.ToString())
                            {
                                // "..."
                                row.Add("...");
                            }
                            if (pname == PriceE._chart_.ToString())
                            {
                                row.Add("C");
                            }
                            if (pname == PriceE._price_.ToString())
                            {
                                // "Price"
                                row.Add("$");
                            }
                            if (pname == PriceE.no.ToString())
                            {
                                // "No."
                                row.Add(count.ToString());
                            }
                            if (pname == PriceE.date.ToString())
                            {
                                // "Date"
                                row.Add(format.Date.ToString("yyyyMMdd"));
                            }
                            if (pname == PriceE.weekhi.ToString())
                            {
                                // "WeekHi"
                                row.Add(format.WeekHi.ToString());
                            }
                            if (pname == PriceE.weeklo.ToString())
                            {
                                // "WeekLo"
                                row.Add(format.WeekLo.ToString());
                            }
                            if (pname == PriceE.percoff_weekhilo.ToString())
                            {
                                // "PercOff_WeekHiLo"
                                row.Add(format.PercOff_WeekHiLo.ToString());
                            }
                            if (pname == PriceE.counter.ToString())
                            {
                                // "Counter"
                                row.Add(counter + ";" + hlFlag);
                            }
                            if (pname == PriceE.description.ToString())
                            {
                                // "Description"
                                row.Add(format.Description);
                            }
                            if (pname == PriceE.market.ToString())
                            {
                                // "Market"
                                row.Add(format.Market);
                            }
                            // Last, Chg and Chg(%) are priceFormat text with the ";flag" suffix,
                            // while Open, High, Low and the other numbers use the default
                            // ToString.
                            if (pname == PriceE.last_val.ToString())
                            {
                                // "Last_val"
                                row.Add(format.Last_val.ToString(priceFormat) + ";" + hlFlag);
                            }
                            if (pname == PriceE.open_val.ToString())
                            {
                                // "Open_val"
                                row.Add(format.Open_val.ToString());
                            }
                            if (pname == PriceE.high_val.ToString())
                            {
                                // "High_val"
                                row.Add(format.High_val.ToString());
                            }
                            if (pname == PriceE.low_val.ToString())
                            {
                                // "Low_val"
                                row.Add(format.Low_val.ToString());
                            }
                            if (pname == PriceE.change_val.ToString())
                            {
                                // "Change_val"
                                row.Add(format.Change_val.ToString(priceFormat) + ";" + hlFlag);
                            }
                            if (pname == PriceE.change_perc.ToString())
                            {
                                // "change_perc"
                                row.Add(format.Change_perc.ToString(priceFormat) + ";" + hlFlag);
                            }
                            if (pname == PriceE.volume_val.ToString())
                            {
                                // "volume_val"
                                row.Add(format.Volume_val.ToString());
                            }
                            if (pname == PriceE.open_int.ToString())
                            {
                                // "open_int"
                                row.Add(format.Open_int.ToString());
                            }
                            if (pname == PriceE.blackout.ToString())
                            {
                                // "blackout"
                                row.Add(format.Blackout.ToString());
                            }
                            if (pname == PriceE.status.ToString())
                            {
                                // "Status"
                                row.Add(format.Status);
                            }
                        }
                    }
                }

                // DataLength is set before the Add so it matches this row's cell count.
                // gview_RowsAdded is subscribed only around that single Add, so it runs for this
                // row and is not stacked by repeated calls.
                DataLength = row.Count;
                DataGridViewRowCollection rows = gview.Rows;
                gview.RowsAdded += new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
                rows.Add(row.ToArray());
                gview.RowsAdded -= new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
            }
        }
        #endregion

        /// <summary>
        /// Returns the Index of the first prop whose lowercased name equals the PriceE value's
        /// name, or -1 when none matches; a prop left out of the view returns its own Index, which
        /// may be -1. UpdateQuotes uses the result as a cell position, relying on Index matching
        /// the column's place in the grid.
        /// </summary>
        private int getIndex_(PriceE e)
        {
            int idx = -1;
            foreach (DataGridViewExProp dgvprop in qprops)
            {
                if (dgvprop.Name.ToLower() == e.ToString())
                {
                    idx = dgvprop.Index;
                    break;
                }
            }
            return idx;
        }

        #region FormatQuotesView
        /// <summary>
        /// Updates the GlacialList item for a quote's counter, or appends one. When online,
        /// Cntr_egalmeza is reduced to its counter code with SymbolInfo, so matching and the button
        /// tags use that code.
        /// </summary>
        public void FormatQuotesView(GlacialList control, QuoteInfo format)
        {
            // The GlacialList positions CounterCol, OpenCol and the rest come from the base class;
            // both the update and the append path below index sub-items by them.
            string priceFormat = AppInfo.PriceFormat;
            bool inControl = false;

            // Items are scanned in order and the first whose counter sub-item text equals the
            // counter is updated; the counter is worked out again on each pass, though it depends
            // only on format.
            for (int i = 0; i < control.Items.Count; i++)
            {
                string counter;
                if (isOnline)
                {
                    SymbolInfo symbol = new SymbolInfo(format.Cntr_egalmeza);
                    counter = symbol.Cntr_code;
                }
                else
                {
                    counter = format.Cntr_egalmeza;
                }

                if (control.Items[i].SubItems[CounterCol].Text == counter)
                {
                    // update the price and change values
                    GLItem item = control.Items[i];

                    // Only prices, change and volume are refreshed; Week Hi, Week Lo and the
                    // buttons keep the values set when the item was added.
                    item.SubItems[OpenCol].Text = format.Open.ToString(priceFormat);
                    item.SubItems[HighCol].Text = format.High.ToString(priceFormat);
                    item.SubItems[LowCol].Text = format.Low.ToString(priceFormat);
                    item.SubItems[LastCol].Text = format.Close.ToString(priceFormat);
                    item.SubItems[ChangeCol].Text = format.Change.ToString(priceFormat);
                    item.SubItems[PercChangeCol].Text = format.Change_perc.ToString(priceFormat);
                    item.SubItems[VolumeCol].Text = format.Volume.ToString(AppInfo.VolFormat);
                    // Colour follows the sign of Change on the counter, Last, Chg and Chg(%)
                    // sub-items: below 0 uses PriceNegColor, above 0 PricePosColor, and exactly 0
                    // black.
                    if (format.Change < 0)
                    {
                        // change fore color
                        item.SubItems[CounterCol].ForeColor = Config.general.PriceNegColor;
                        item.SubItems[LastCol].ForeColor = Config.general.PriceNegColor;
                        item.SubItems[ChangeCol].ForeColor = Config.general.PriceNegColor;
                        item.SubItems[PercChangeCol].ForeColor = Config.general.PriceNegColor;
                    }
                    else if (format.Change > 0)
                    {
                        // change fore color
                        item.SubItems[CounterCol].ForeColor = Config.general.PricePosColor;
                        item.SubItems[LastCol].ForeColor = Config.general.PricePosColor;
                        item.SubItems[ChangeCol].ForeColor = Config.general.PricePosColor;
                        item.SubItems[PercChangeCol].ForeColor = Config.general.PricePosColor;
                    }
                    else
                    {
                        // change fore color
                        item.SubItems[CounterCol].ForeColor = Color.Black;
                        item.SubItems[LastCol].ForeColor = Color.Black;
                        item.SubItems[ChangeCol].ForeColor = Color.Black;
                        item.SubItems[PercChangeCol].ForeColor = Color.Black;
                    }
                    inControl = true;
                    break;
                }
            }

            // A counter not found gets a new item with its own "..." and "$" buttons; each
            // button's Tag holds the counter, which the click handlers read back.
            if (!inControl)
            {
                GLItem item = new GLItem(control);

                string counter;
                if (isOnline)
                {
                    SymbolInfo symbol = new SymbolInfo(format.Cntr_egalmeza);
                    counter = symbol.Cntr_code;
                }
                else
                {
                    counter = format.Cntr_egalmeza;
                }

                GLButton button = new GLButton();
                button.Text = "...";
                button.Tag = counter;
                button.Click += new EventHandler(infobutton_click);

                GLButton pbutton = new GLButton();
                pbutton.Text = "$";
                pbutton.Tag = counter;
                pbutton.Click += new EventHandler(pricebutton_click);

                // The order of these sub-items must agree with the base column positions, since
                // later updates, button placement and colouring all index them by those positions.
                item.SubItems.AddRange(new GLSubItem[] { 
                new GLSubItem(format.WeekHi.ToString(priceFormat)),
                new GLSubItem(format.WeekLo.ToString(priceFormat)),
                new GLSubItem(counter),
                new GLSubItem(format.Open.ToString(priceFormat)),
                new GLSubItem(format.High.ToString(priceFormat)),
                new GLSubItem(format.Low.ToString(priceFormat)),
                new GLSubItem(format.Close.ToString(priceFormat)),
                new GLSubItem(format.Change.ToString(priceFormat)),
                new GLSubItem(format.Change_perc.ToString(priceFormat)),
                new GLSubItem(format.Volume.ToString(AppInfo.VolFormat)),
                new GLSubItem()
                });

                // The buttons are placed through InfoButtonCol and PriceButtonCol, so those
                // positions must exist among the sub-items.
                item.SubItems[InfoButtonCol].Control = button;
                item.SubItems[PriceButtonCol].Control = pbutton;
                control.Items.Add(item);

                // The item is read back as the last one in the list; then Week Hi and Week Lo get
                // a light yellow background and the change cells white smoke.
                item = control.Items[control.Items.Count - 1];

                item.SubItems[YrHighCol].BackColor = Color.LightYellow;
                item.SubItems[YrLowCol].BackColor = Color.LightYellow;
                item.SubItems[ChangeCol].BackColor = Color.WhiteSmoke;
                item.SubItems[PercChangeCol].BackColor = Color.WhiteSmoke;

                if (format.Change < 0)
                {
                    // change fore color
                    item.SubItems[CounterCol].ForeColor = Config.general.PriceNegColor;
                    item.SubItems[LastCol].ForeColor = Config.general.PriceNegColor;
                    item.SubItems[ChangeCol].ForeColor = Config.general.PriceNegColor;
                    item.SubItems[PercChangeCol].ForeColor = Config.general.PriceNegColor;
                }
                else if (format.Change > 0)
                {
                    // change fore color
                    item.SubItems[CounterCol].ForeColor = Config.general.PricePosColor;
                    item.SubItems[LastCol].ForeColor = Config.general.PricePosColor;
                    item.SubItems[ChangeCol].ForeColor = Config.general.PricePosColor;
                    item.SubItems[PercChangeCol].ForeColor = Config.general.PricePosColor;
                }
                else
                {
                    // change fore color
                    item.SubItems[CounterCol].ForeColor = Color.Black;
                    item.SubItems[LastCol].ForeColor = Color.Black;
                    item.SubItems[ChangeCol].ForeColor = Color.Black;
                    item.SubItems[PercChangeCol].ForeColor = Color.Black;
                }
            }
        }
        #endregion

        #region infobutton_click
        /// <summary>
        /// The counter from the button Tag goes to QuotesInfo only when online; offline a click
        /// does nothing. QuotesInfo is disposed in finally even if Execute throws.
        /// </summary>
        private void infobutton_click(Object sender, EventArgs e)
        {
            GLButton button = (GLButton)sender;
            string counter = (string)button.Tag;
            if (isOnline)
            {
                QuotesInfo info = new QuotesInfo();
                try
                {
                    info.Execute(counter);
                }
                finally
                {
                    info.Dispose();
                }
            }
        }
        #endregion

        #region pricebutton_click
        /// <summary>
        /// Shows a wait cursor on the button's parent, loads daily, weekly and monthly bars for the
        /// counter from Cache, and hands them with UserId to PricesInfo. The finally block disposes
        /// PricesInfo and restores the default cursor whether Execute returns, throws, or is
        /// skipped because Cache is null.
        /// </summary>
        private void pricebutton_click(Object sender, EventArgs e)
        {
            GLButton button = (GLButton)sender;
            string counter = (string)button.Tag;

            (sender as Control).Parent.Cursor = Cursors.WaitCursor;
            // DoEvents lets the wait cursor appear before the data is fetched on this thread.
            Application.DoEvents();

            PricesInfo info = new PricesInfo();
            try
            {
                // With no Cache the user gets a message instead; PricesInfo is still created and
                // disposed.
                if (Cache == null)
                {
                    MessageBox.Show("Can not retrieve prices.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    List<_HLOCInfo> hlocd;
                    List<_HLOCInfo> hlocw;
                    List<_HLOCInfo> hlocm;

                    // Three separate Cache reads, one per period, all for the counter taken from
                    // the button's Tag.
                    hlocd = Cache.GetData(counter, DataPeriod.dpDaily);
                    hlocw = Cache.GetData(counter, DataPeriod.dpWeekly);
                    hlocm = Cache.GetData(counter, DataPeriod.dpMonthly);

                    info.Execute(UserId, counter, string.Empty, hlocd, hlocw, hlocm);
                }
            }
            finally
            {
                info.Dispose();
                (sender as Control).Parent.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region FormatPricesView
        /// <summary>
        /// Appends one item per call with no lookup, so a bar passed twice gives two rows; Count is
        /// shown as the row number. Colours follow the sign of Change as in FormatQuotesView, but
        /// only on Last, Chg and Chg(%), as these items carry no counter sub-item.
        /// </summary>
        public void FormatPricesView(GlacialList control, GARDETOR.Data.Financial.QuoteInfo format, int Count)
        {

            string priceFormat = AppInfo.PriceFormat;

            GLItem item = new GLItem(control);

            // Sub-item order is No., Date, Open, High, Low, Last, Chg, Chg(%), Volume; the
            // colouring below reaches them through LastCol, ChangeCol and PercChangeCol. The date
            // uses the current culture's short date form.
            item.SubItems.AddRange(new GLSubItem[] { 
			new GLSubItem(Count.ToString()),
            new GLSubItem(format.Date.ToShortDateString()),
            new GLSubItem(format.Open.ToString(priceFormat)),
            new GLSubItem(format.High.ToString(priceFormat)),
            new GLSubItem(format.Low.ToString(priceFormat)),
            new GLSubItem(format.Close.ToString(priceFormat)),
            new GLSubItem(format.Change.ToString(priceFormat)),
            new GLSubItem(format.Change_perc.ToString(priceFormat)),
            new GLSubItem(format.Volume.ToString(AppInfo.VolFormat))
            });

            control.Items.Add(item);

            item = control.Items[control.Items.Count - 1];

            item.SubItems[ChangeCol].BackColor = Color.WhiteSmoke;
            item.SubItems[PercChangeCol].BackColor = Color.WhiteSmoke;
            if (format.Change < 0)
            {
                // change fore color
                item.SubItems[LastCol].ForeColor = Config.general.PriceNegColor;
                item.SubItems[ChangeCol].ForeColor = Config.general.PriceNegColor;
                item.SubItems[PercChangeCol].ForeColor = Config.general.PriceNegColor;
            }
            else if (format.Change > 0)
            {
                // change fore color
                item.SubItems[LastCol].ForeColor = Config.general.PricePosColor;
                item.SubItems[ChangeCol].ForeColor = Config.general.PricePosColor;
                item.SubItems[PercChangeCol].ForeColor = Config.general.PricePosColor;
            }
            else
            {
                // change fore color
                item.SubItems[LastCol].ForeColor = Color.Black;
                item.SubItems[ChangeCol].ForeColor = Color.Black;
                item.SubItems[PercChangeCol].ForeColor = Color.Black;
            }
        }
        #endregion
    }
}
