/*
 * Builds and refreshes quote and price tables in DataGridViewEx grids and GlacialList lists.
 * QuotesEx keeps a list of QuoteViewProp column definitions whose Index is each column's display
 * position, with -1 meaning hidden. InitView rebuilds that list and creates grid columns in Index
 * order. UpdateQuotes then fills rows in the same order, using its tickers list to choose between
 * updating existing rows and appending a new one. In the grid, counter, last, change and percent
 * cells carry a ";H" or ";L" suffix for a rise or fall. PriceViewEx lays out a fixed nine-column
 * price history grid, and DashStatus is a small top-most window showing a status message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

using GlacialComponents.Controls;

using GARDETOR.Systems;
using GARDETOR.Systems.Common;

using GARDETOR.Proxy.Metabase;

using GARDETOR.Data.Metabase;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.UI.Financial;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Column layout and row state for a live quote grid. qprops holds the column definitions and
    /// tickers holds the counters already shown. InitView rebuilds the first and ClearRows empties
    /// the second, so InitView must run before UpdateQuotes is called for each quote.
    /// </summary>
    [Serializable]
    public sealed class QuotesEx : BaseViewFmtEx, IDisposable
    {
        /// <summary>
        /// Appends the thirteen known quote columns to qprops, each still hidden (Index -1) by the
        /// QuoteViewProp constructor. InitView clears qprops first, so repeated InitView calls
        /// never duplicate them. The order here is the default display order used when no selection
        /// is given.
        /// </summary>
        private void initColumns_()
        {
            qprops.Add(new QuoteViewProp(
                PriceE.date,
                "Date",
                typeof(DateTime),
                70,
                DataGridViewContentAlignment.MiddleRight,
                EnvironInfo.ShortDateFormat));
            qprops.Add(new QuoteViewProp(
                PriceE.weekhi,
                "Week Hi",
                typeof(decimal),
                65,
                DataGridViewContentAlignment.MiddleRight,
                AppInfo.PriceFormat));
            qprops.Add(new QuoteViewProp(
                PriceE.weeklo,
                "Week Lo",    
                typeof(decimal),
                65,
                DataGridViewContentAlignment.MiddleRight,
                AppInfo.PriceFormat));
            // Declared as a string column although it is given PriceFormat; the value written to
            // it is whatever PercOff_WeekHiLo holds.
            qprops.Add(new QuoteViewProp(
                PriceE.percoff_weekhilo,
                "% Off Week Hi/Lo",
                typeof(string),
                55,
                DataGridViewContentAlignment.MiddleRight,
                AppInfo.PriceFormat));
            // Counter is a text column because its cells hold the counter plus a direction suffix,
            // such as "XYZ;H".
            qprops.Add(new QuoteViewProp(
                PriceE.counter,
                "Counter",
                typeof(string),
                90,
                DataGridViewContentAlignment.MiddleLeft,
                string.Empty));
            qprops.Add(new QuoteViewProp(
                PriceE.last_val,
                "Last",
                typeof(decimal),
                65,
                DataGridViewContentAlignment.MiddleRight,
                AppInfo.PriceFormat));
            qprops.Add(new QuoteViewProp(
                PriceE.open_val,
                "Open",
                typeof(decimal),
                65,
                DataGridViewContentAlignment.MiddleRight,
                AppInfo.PriceFormat));
            qprops.Add(new QuoteViewProp(
                PriceE.high_val,
                "High",
                typeof(decimal),
                65,
                DataGridViewContentAlignment.MiddleRight,
                AppInfo.PriceFormat));
            qprops.Add(new QuoteViewProp(
                PriceE.low_val,
                "Low",
                typeof(decimal),
                65,
                DataGridViewContentAlignment.MiddleRight,
                AppInfo.PriceFormat));
            // Chg and Chg(%) have no column format because UpdateQuotes writes them as already
            // formatted text with the suffix attached.
            qprops.Add(new QuoteViewProp(
                PriceE.change_val,
                "Chg",
                typeof(decimal),
                55,
                DataGridViewContentAlignment.MiddleRight,
                string.Empty));
            qprops.Add(new QuoteViewProp(
                PriceE.change_perc,
                "Chg(%)",
                typeof(decimal),
                55,
                DataGridViewContentAlignment.MiddleRight,
                string.Empty));
            // Volume and open interest share the volume format rather than the price format.
            qprops.Add(new QuoteViewProp(
                PriceE.volume_val,
                "Volume",
                typeof(decimal),
                65,
                DataGridViewContentAlignment.MiddleRight,
                AppInfo.VolFormat));
            qprops.Add(new QuoteViewProp(
                PriceE.open_int,
                "OpenInt",
                typeof(decimal),
                65,
                DataGridViewContentAlignment.MiddleRight,
                AppInfo.VolFormat));
        }

        /// <summary>
        /// Returns every grid column not named in exclude, in the grid's collection order, followed
        /// by each known quote field that has no grid column yet, so hidden fields can still be
        /// offered. Example: with only date and last_val columns in the grid and an empty exclude,
        /// the result is date, last_val, then the other eleven fields.
        /// </summary>
        public List<DataTableExCol> GetViewProps
            (DataGridViewEx gview, string exclude)
        {
            List<DataTableExCol> props = new List<DataTableExCol>();

            foreach (DataGridViewColumn column in gview.Columns)
            {
                // This is a substring test on exclude, which is not lowercased here: a column is
                // skipped when its lowercase name appears anywhere in exclude. For example, "info
                // price" skips the info and price button columns. Names in exclude must be
                // lowercase to match.
                if (exclude.IndexOf(column.Name.ToLower()) <= -1)
                {
                    props.Add(new DataTableExCol(
                        column.Name,
                        column.HeaderText,
                        column.ValueType));
                }
            }

            bool exist;
            // The second pass adds qprops entries that are missing from the grid. Names are
            // compared case-insensitively, and the exclude filter is not applied to these entries.
            foreach (QuoteViewProp view in this.qprops)
            {
                exist = false;

                foreach (DataTableExCol prop in props)
                {
                    if (prop.ColumnName.ToLower() == view.Name.ToLower())
                    {
                        exist = true;
                        break;
                    }
                }

                if (!exist)
                {
                    props.Add(new DataTableExCol(
                        view.Name,
                        view.Label,
                        view.Type));
                }
            }

            return props;
        }

        /// <summary>
        /// Builds the user's column list from the grid's visible, non-excluded columns in on-screen
        /// order (DisplayIndex), not collection order. For each display position i, it scans all
        /// columns for the one shown there. A hidden or excluded column at that position
        /// contributes nothing. Example: date at DisplayIndex 1 and last_val at DisplayIndex 0 give
        /// last_val, then date. The nested scans make the work grow with the square of the column
        /// count.
        /// </summary>
        public UserGridColumnList GetActiveViewProps
            (DataGridViewEx gview, string email, string exclude)
        {
            UserGridColumnList props = new UserGridColumnList(email);

            for (int i = 0; i < gview.Columns.Count; i++)
            {
                foreach (DataGridViewColumn column in gview.Columns)
                {
                    // The column comes from gview.Columns itself, so index is always found. The
                    // tests that decide anything are the exclude check and Visible.
                    int index = gview.Columns.IndexOf(column);
                    if (exclude.IndexOf(column.Name.ToLower()) <= -1 && index >= 0)
                    {
                        if (index <= -1 || gview.Columns[index].Visible)
                        {
                            // Each display position belongs to one column, so the inner scan stops
                            // once that column is added.
                            if (column.DisplayIndex == i)
                            {
                                props.Add(new UserGridColumn(column.Name));
                                break;
                            }
                        }
                    }
                }
            }

            return props;
        }

        /// <summary>
        /// Counters that already have a row in the grid. It must be cleared together with the grid
        /// rows; otherwise a cleared counter would still be treated as present and would never get
        /// a new row.
        /// </summary>
        private List<string> tickers = new List<string>();
        
        public QuotesEx()
        {
        }

        /// <summary>
        /// Hands the user id, online flag and cache to the base. Cache is checked for null before
        /// quote updates and price lookups.
        /// </summary>
        public QuotesEx(int UserId, bool isOnline, ICache Cache)
            : base(UserId, isOnline, Cache)
        {
        }

        /// <summary>
        /// Clears the grid rows and tickers together so the two stay in step. An empty grid skips
        /// Rows.Clear, but tickers is still emptied.
        /// </summary>
        public void ClearRows(DataGridViewEx gview)
        {
            if (gview.Rows.Count > 0)
            {
                gview.Rows.Clear();
            }

            this.tickers.Clear();
        }

        public void InitView(GlacialComponents.Controls.GlacialList control)
        {
        }

        /// <summary>
        /// Rebuilds qprops, assigns each column its display position, then recreates the grid
        /// columns in that order, followed by three button columns. UpdateQuotes builds new rows in
        /// the same Index order and ends them with the three button texts. This call must therefore
        /// come before any quote is written, or rows would not line up with the columns.
        /// </summary>
        public void InitView(
            Form form,
            DataGridViewEx gview,
            int WeekHiLo,
            string[] selected)
        {
            DataGridViewUIEx ui = new DataGridViewUIEx(form, gview);

            // Clearing first keeps a repeated call from appending a second set. The ViewIndex
            // setter below then works on the fresh list.
            qprops.Clear();
            initColumns_();

            // With no selection, every column is shown in initColumns_ order, at positions 0 to
            // 12.
            if (selected == null || selected.Length == 0)
            {
                for (int i = 0; i < qprops.Count; i++)
                {
                    qprops[i].Index = i;
                }
            }
            else
            {
                this.ViewIndex = selected;
            }

            // Columns are added by ascending Index: for each position i, the inner scan adds the
            // property holding i. Hidden properties (-1) and unused positions add nothing.
            // Example: selected {"last_val", "date"} makes last_val column 0 and date column 1,
            // and no other quote columns are created.
            ui.ClearGridView();
            for (int i = 0; i < qprops.Count; i++)
            {
                foreach (QuoteViewProp prop in qprops)
                {
                    if (prop.Index != -1 && prop.Index == i)
                    {
                        ui.AddColumn(
                            prop.Name,
                            prop.Label,
                            prop.Type,
                            prop.Length,
                            prop.Alignment,
                            prop.Format);
                        break;
                    }
                }
            }

            // Button columns always come after the quote columns, matching the "...", "$", "C"
            // values that UpdateQuotes appends to each new row.
            ui.AddInfoButton("...", "info", "More details");
            ui.AddInfoButton("$", "price", "Prices");
            ui.AddInfoButton("C", "chart", "Chart");
        }

        /// <summary>
        /// Hides every column, then gives each selected name that matches a property
        /// (case-insensitively) the next position: 0, 1, 2 and so on. Empty or unknown names are
        /// skipped and do not use up a position. If nothing matched, all columns fall back to their
        /// default order, so an unusable selection never produces a grid with no quote columns.
        /// </summary>
        private string[] ViewIndex
        {
            set
            {
                for (int i = 0; i < qprops.Count; i++)
                {
                    qprops[i].Index = -1;
                }

                int j = 0;
                bool found = false;
                foreach (string view in value)
                {
                    if (!string.IsNullOrEmpty(view))
                    {
                        for (int i = 0; i < qprops.Count; i++)
                        {
                            if (qprops[i].Name.ToLower() == view.ToLower())
                            {
                                if (!found)
                                {
                                    found = true;
                                }

                                // A name listed twice ends up with its later position, leaving the
                                // earlier position unused. InitView's ordering loop simply finds
                                // nothing there and skips it.
                                qprops[i].Index = j;
                                j++;
                                break;
                            }
                        }
                    }
                }

                if (!found)
                {
                    for (int i = 0; i < qprops.Count; i++)
                    {
                        qprops[i].Index = i;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new narrow (width 20), right-aligned column using image 0. Nothing is cached,
        /// so each read creates a separate GLColumn.
        /// </summary>
        public GLColumn InfoButton
        {
            get
            {
                GLColumn col = new GLColumn(string.Empty);
                col.ImageIndex = 0;
                col.Width = 20;
                col.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

                return col;
            }
        }

        /// <summary>
        /// Configured the same way as InfoButton, and it also returns a fresh column on each read.
        /// </summary>
        public GLColumn PricesButton
        {
            get
            {
                GLColumn col = new GLColumn(string.Empty);
                col.ImageIndex = 0;
                col.Width = 20;
                col.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

                return col;
            }
        }

        /// <summary>
        /// Writes one quote into the grid. A counter already in tickers has its matching rows
        /// updated in place; a new counter gets a row appended and is added to tickers. Without a
        /// cache, nothing is written and tickers is left unchanged.
        /// </summary>
        public void UpdateQuotes(
            Form form,
            DataGridViewEx gview,
            CounterInfo format)
        {
            if (Cache == null) return;

            DataGridViewUIEx ui = new DataGridViewUIEx(form, gview);
            // The alternating row colour is reapplied on every call.
            gview.AlternatingRowsDefaultCellStyle.BackColor = AppInfo.AppAltRowColor;

            string Counter = format.Counter;
            string PriceFormat = AppInfo.PriceFormat;

            // For an existing counter, every row whose counter cell matches is rewritten, not just
            // the first, because the loop never breaks.
            if (this.tickers.IndexOf(Counter) > -1)
            {
                foreach (DataGridViewRow row in gview.Rows)
                {
                    // Compares the cell text before ';' with the bare counter. Cells written by
                    // this method hold "counter;sym". Rows are matched only when the counter column is shown.
                    int c = this.getIndex_(PriceE.counter);
                    if (c > -1 && row.Cells[c].Value.ToString().Split(';')[0] == Counter)
                    {
                        // sym is "L" for a fall, "H" for a rise, and empty when unchanged.
                        // Example: Change_val -0.25 gives "L", so the counter cell becomes
                        // "XYZ;L".
                        string sym = string.Empty;
                        sym = (format.Change_val < 0 ? "L" : string.Empty);
                        sym = (format.Change_val > 0 ? "H" : sym);

                        // Each field is written only when its column is shown, since getIndex_
                        // returns -1 otherwise. The index is the property's position among quote
                        // columns, which is also its cell index because InitView adds the quote
                        // columns before the buttons.
                        int i = this.getIndex_(PriceE.counter);
                        if (i > -1)
                        {
                            row.Cells[i].Value = Counter + ";" + sym;
                        }

                        i = this.getIndex_(PriceE.date);
                        if (i > -1)
                        {
                            // The date is stored as yyyyMMdd text, the same form used when a row
                            // is first added.
                            row.Cells[i].Value = format.Date.ToString("yyyyMMdd");
                        }

                        i = this.getIndex_(PriceE.weekhi);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.WeekHi;
                        }

                        i = this.getIndex_(PriceE.weeklo);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.WeekLo;
                        }

                        i = this.getIndex_(PriceE.percoff_weekhilo);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.PercOff_WeekHiLo;
                        }

                        // In this path, last, change and percent are written as formatted text
                        // with the suffix, and high and low as formatted text without it. Open,
                        // week high/low, volume and open interest are assigned as raw values.
                        i = this.getIndex_(PriceE.last_val);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.Last_val.ToString(PriceFormat) + ";" + sym;
                        }

                        i = this.getIndex_(PriceE.open_val);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.Open_val;
                        }

                        i = this.getIndex_(PriceE.high_val);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.High_val.ToString(PriceFormat);
                        }

                        i = this.getIndex_(PriceE.low_val);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.Low_val.ToString(PriceFormat);
                        }

                        i = this.getIndex_(PriceE.change_val);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.Change_val.ToString(PriceFormat) + ";" + sym;
                        }

                        i = this.getIndex_(PriceE.change_perc);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.Change_perc.ToString(PriceFormat) + ";" + sym;
                        }

                        i = this.getIndex_(PriceE.volume_val);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.Volume_val;
                        }

                        i = this.getIndex_(PriceE.open_int);
                        if (i > -1)
                        {
                            row.Cells[i].Value = format.Open_int;
                        }

                        // Runs once per matched row, after every cell of that row has been
                        // rewritten.
                        this.processRow_(gview.Columns, row);
                    }
                }
            }
            else
            {
                // The counter is recorded before the row is built, so its next quote takes the
                // update path.
                this.tickers.Add(Counter);
                string sym = string.Empty;
                sym = (format.Change_val < 0? "L" : string.Empty);
                sym = (format.Change_val > 0? "H" : sym);

                // val is built in display order. For each position j, the inner loop finds the
                // property holding j and adds its value; hidden properties (-1) are skipped. The
                // result is one entry per shown quote column, in the same order as the grid
                // columns.
                List<string> val = new List<string>();

                for (int j = 0; j < qprops.Count; j++)
                {
                    foreach (QuoteViewProp prop in qprops)
                    {
                        string val_name = prop.Name.ToLower();
                        if (prop.Index != -1 && prop.Index == j)
                        {
                            // Name was set from the enum and is lowercased here before comparing
                            // with the PriceE member names. This works because all thirteen member
                            // names used are lowercase, and at most one branch matches per
                            // property.
                            if (val_name == PriceE.date.ToString())
                            {
                                val.Add(format.Date.ToString("yyyyMMdd"));
                            }
                            if (val_name == PriceE.weekhi.ToString())
                            {
                                val.Add(format.WeekHi.ToString());
                            }
                            if (val_name == PriceE.weeklo.ToString())
                            {
                                val.Add(format.WeekLo.ToString());
                            }
                            if (val_name == PriceE.percoff_weekhilo.ToString())
                            {
                                val.Add(format.PercOff_WeekHiLo.ToString());
                            }
                            if (val_name == PriceE.counter.ToString())
                            {
                                val.Add(Counter + ";" + sym);
                            }
                            if (val_name == PriceE.last_val.ToString())
                            {
                                val.Add(format.Last_val.ToString(PriceFormat) + ";" + sym);
                            }
                            if (val_name == PriceE.open_val.ToString())
                            {
                                val.Add(format.Open_val.ToString());
                            }
                            // In a new row, high and low are added with plain ToString, while
                            // last, change and percent use PriceFormat plus the direction suffix.
                            if (val_name == PriceE.high_val.ToString())
                            {
                                val.Add(format.High_val.ToString());
                            }
                            if (val_name == PriceE.low_val.ToString())
                            {
                                val.Add(format.Low_val.ToString());
                            }
                            if (val_name == PriceE.change_val.ToString())
                            {
                                val.Add(format.Change_val.ToString(PriceFormat) + ";" + sym);
                            }
                            if (val_name == PriceE.change_perc.ToString())
                            {
                                val.Add(format.Change_perc.ToString(PriceFormat) + ";" + sym);
                            }
                            if (val_name == PriceE.volume_val.ToString())
                            {
                                val.Add(format.Volume_val.ToString());
                            }
                            if (val_name == PriceE.open_int.ToString())
                            {
                                val.Add(format.Open_int.ToString());
                            }
                        }
                    }
                }

                // The button texts come last, matching the three button columns that InitView adds
                // after the quote columns.
                val.Add("...");
                val.Add("$");
                val.Add("C");
                // DataLength is the full cell count including the buttons. For example, with all
                // 13 quote columns shown it is 16.
                DataLength = val.Count;

                DataGridViewRowCollection rows = gview.Rows;

                // gview_RowsAdded is attached only around this single Add, so it handles this row
                // and not rows added elsewhere. Removing it with a new delegate works because
                // delegates to the same method and target compare equal.
                gview.RowsAdded += new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
                rows.Add(val.ToArray());
                gview.RowsAdded -= new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
            }
        }

        /// <summary>
        /// Returns the display position of the property named after e, which doubles as its grid
        /// cell index. It returns -1 when that column is hidden or no property has that name.
        /// </summary>
        private int getIndex_(PriceE e) 
        {
            int index = -1;
            foreach (QuoteViewProp prop in qprops)
            {
                if (prop.Name.ToLower() == e.ToString())
                {
                    index = prop.Index;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Updates the GlacialList item whose counter matches, or appends a new one. Online feeds
        /// carry an egalmeza-qualified symbol, so only its code part is used for matching and
        /// display.
        /// </summary>
        public void FormatQuotesView(GlacialList control, QuoteInfo format)
        {
            // Items are scanned in order, stopping at the first whose counter sub-item text equals
            // the display counter. found tells the add step below whether to skip.
            string PriceFormat = AppInfo.PriceFormat;
            bool found = false;

            //update item
            for (int i = 0; i < control.Items.Count; i++)
            {
                // Counter does not depend on i, so the same value is worked out on every pass.
                string Counter =
                    (this.isOnline ?
                        new SymbolInfo(format.Cntr_egalmeza).Cntr_code :
                        format.Cntr_egalmeza);

                if (control.Items[i].SubItems[this.CounterCol].Text == Counter)
                {
                    GLItem new_item = control.Items[i];
                    // Only text and fore colours are refreshed on update. The background shading
                    // set when the item was first added stays as it was.
                    new_item.SubItems[this.OpenCol].Text = format.Open.ToString(PriceFormat);
                    new_item.SubItems[this.HighCol].Text = format.High.ToString(PriceFormat);
                    new_item.SubItems[this.LowCol].Text = format.Low.ToString(PriceFormat);
                    new_item.SubItems[this.LastCol].Text = format.Close.ToString(PriceFormat);
                    new_item.SubItems[this.ChangeCol].Text = format.Change.ToString(PriceFormat);
                    new_item.SubItems[this.PercChangeCol].Text = format.Change_perc.ToString(PriceFormat);
                    new_item.SubItems[this.VolumeCol].Text = format.Volume.ToString(AppInfo.VolFormat);

                    // Colour follows the sign of Change: red below zero, green above, black at
                    // zero. It is applied to the counter, last, change and percent sub-items.
                    if (format.Change < 0)
                    {
                        new_item.SubItems[this.CounterCol].ForeColor = Color.Red;
                        new_item.SubItems[this.LastCol].ForeColor = Color.Red;
                        new_item.SubItems[this.ChangeCol].ForeColor = Color.Red;
                        new_item.SubItems[this.PercChangeCol].ForeColor = Color.Red;
                    }
                    else if (format.Change > 0)
                    {
                        new_item.SubItems[this.CounterCol].ForeColor = Color.Green;
                        new_item.SubItems[this.LastCol].ForeColor = Color.Green;
                        new_item.SubItems[this.ChangeCol].ForeColor = Color.Green;
                        new_item.SubItems[this.PercChangeCol].ForeColor = Color.Green;
                    }
                    else
                    {
                        new_item.SubItems[this.CounterCol].ForeColor = Color.Black;
                        new_item.SubItems[this.LastCol].ForeColor = Color.Black;
                        new_item.SubItems[this.ChangeCol].ForeColor = Color.Black;
                        new_item.SubItems[this.PercChangeCol].ForeColor = Color.Black;
                    }

                    found = true;
                    break;
                }
            }

            //add item
            if (!found)
            {
                // A new item gets sub-items in this order: week high, week low, counter, open,
                // high, low, close, change, change percent, volume, then one empty slot. The *Col
                // properties used in this method index into that layout.
                GLItem item = new GLItem(control);

                string Counter =
                    (this.isOnline ?
                        new SymbolInfo(format.Cntr_egalmeza).Cntr_code :
                        format.Cntr_egalmeza);

                // Both buttons carry the display counter in Tag, which is how their click handlers
                // know which counter to open.
                GLButton infobutton = new GLButton();
                infobutton.Text = "...";
                infobutton.Tag = Counter;
                infobutton.Click += new EventHandler(this.infobutton_click);

                GLButton pricebutton = new GLButton();
                pricebutton.Text = "$";
                pricebutton.Tag = Counter;
                pricebutton.Click += new EventHandler(this.pricebutton_click);

                //set the properties
                item.SubItems.AddRange(new GLSubItem[] 
                    { 
                        new GLSubItem(format.WeekHi.ToString(PriceFormat)),
                            new GLSubItem(format.WeekLo.ToString(PriceFormat)),
                            new GLSubItem(Counter),
                            new GLSubItem(format.Open.ToString(PriceFormat)),
                            new GLSubItem(format.High.ToString(PriceFormat)),
                            new GLSubItem(format.Low.ToString(PriceFormat)),
                            new GLSubItem(format.Close.ToString(PriceFormat)),
                            new GLSubItem(format.Change.ToString(PriceFormat)),
                            new GLSubItem(format.Change_perc.ToString(PriceFormat)),
                            new GLSubItem(format.Volume.ToString(AppInfo.VolFormat)),
                            new GLSubItem()
                    });

                //add the new item to the list
                item.SubItems[this.InfoButtonCol].Control = infobutton;
                item.SubItems[this.PriceButtonCol].Control = pricebutton;

                // The item is appended at the end. The lines after it re-read the last entry and
                // shade it: light yellow on the YrHighCol and YrLowCol sub-items, white smoke on
                // both change columns.
                control.Items.Add(item);

                //GET THE ITEM AND MODIFY THE SUBITEMS.
                item = control.Items[control.Items.Count - 1];
                item.SubItems[this.YrHighCol].BackColor = Color.LightYellow;
                item.SubItems[this.YrLowCol].BackColor = Color.LightYellow;
                item.SubItems[this.ChangeCol].BackColor = Color.WhiteSmoke;
                item.SubItems[this.PercChangeCol].BackColor = Color.WhiteSmoke;

                // This uses the same sign-based colouring as the update branch.
                if (format.Change < 0)
                {
                    item.SubItems[this.CounterCol].ForeColor = Color.Red;
                    item.SubItems[this.LastCol].ForeColor = Color.Red;
                    item.SubItems[this.ChangeCol].ForeColor = Color.Red;
                    item.SubItems[this.PercChangeCol].ForeColor = Color.Red;
                }
                else if (format.Change > 0)
                {
                    item.SubItems[this.CounterCol].ForeColor = Color.Green;
                    item.SubItems[this.LastCol].ForeColor = Color.Green;
                    item.SubItems[this.ChangeCol].ForeColor = Color.Green;
                    item.SubItems[this.PercChangeCol].ForeColor = Color.Green;
                }
                else
                {
                    item.SubItems[this.CounterCol].ForeColor = Color.Black;
                    item.SubItems[this.LastCol].ForeColor = Color.Black;
                    item.SubItems[this.ChangeCol].ForeColor = Color.Black;
                    item.SubItems[this.PercChangeCol].ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Opens the details window for the button's counter only in online mode; offline clicks do
        /// nothing. The window is disposed in finally even if Execute throws.
        /// </summary>
        private void infobutton_click(object sender, EventArgs e)
        {
            GLButton b = (GLButton)sender;
            string counter = (string)b.Tag;

            if (this.isOnline)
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

        /// <summary>
        /// Reads daily, weekly and monthly bars for the button's counter from the cache and passes
        /// all three to a PricesInfo window for this user.
        /// </summary>
        private void pricebutton_click(object sender, EventArgs e)
        {
            GLButton b = (GLButton)sender;
            string counter = (string)b.Tag;

            (sender as Control).Parent.Cursor = Cursors.WaitCursor;
            // DoEvents lets the wait cursor appear before the cache reads, which run on the UI
            // thread inside this click handler.
            Application.DoEvents();

            PricesInfo info = new PricesInfo();
            
            try
            {
                // The return inside try still runs the finally block. The window is therefore
                // disposed and the cursor restored even when there is no cache.
                if (this.Cache == null)
                {
                    MessageBox.Show(
                        "Can not retrieve prices.",
                        LocalConfig.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return;
                }

                // There are three separate cache reads, one per period, and each list is handed to
                // Execute as returned.
                List<_HLOCInfo> daily_ = this.Cache.GetData(
                    counter, 
                    DataPeriod.dpDaily);
                List<_HLOCInfo> weekly_ = this.Cache.GetData(
                    counter, 
                    DataPeriod.dpWeekly);
                List<_HLOCInfo> monthly_ = this.Cache.GetData(
                    counter, 
                    DataPeriod.dpMonthly);

                info.Execute(this.UserId, counter, string.Empty, daily_, weekly_, monthly_);
            }
            finally
            {
                info.Dispose();
                (sender as Control).Parent.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Always appends a new item and never looks for an existing one. Count is shown first as
        /// the row number, followed by date, open, high, low, close, change, change percent and
        /// volume.
        /// </summary>
        public void FormatPricesView(GlacialList control, QuoteInfo format, int Count)
        {
            string PriceFormat = AppInfo.PriceFormat;

            //ADD
            GLItem item = new GLItem(control);
            
            //set the properties
            item.SubItems.AddRange(new GLSubItem[] 
                { 
                    new GLSubItem(Count.ToString()),
                    new GLSubItem(format.Date.ToShortDateString()),
                    new GLSubItem(format.Open.ToString(PriceFormat)),
                    new GLSubItem(format.High.ToString(PriceFormat)),
                    new GLSubItem(format.Low.ToString(PriceFormat)),  
                    new GLSubItem(format.Close.ToString(PriceFormat)), 
                    new GLSubItem(format.Change.ToString(PriceFormat)), 
                    new GLSubItem(format.Change_perc.ToString(PriceFormat)),
                    new GLSubItem(format.Volume.ToString(AppInfo.VolFormat))
                });

            control.Items.Add(item);

            //GET THE ITEM AND MODIFY THE SUBITEMS.
            item = control.Items[control.Items.Count - 1];
            // Only the two change columns are shaded. No counter colouring is done, because this
            // layout has no counter sub-item.
            item.SubItems[this.ChangeCol].BackColor = Color.WhiteSmoke;
            item.SubItems[this.PercChangeCol].BackColor = Color.WhiteSmoke;

            // This uses the same sign rule as the quote list: red below zero, green above, black
            // at zero.
            if (format.Change < 0)
            {
                item.SubItems[this.LastCol].ForeColor = Color.Red;
                item.SubItems[this.ChangeCol].ForeColor = Color.Red;
                item.SubItems[this.PercChangeCol].ForeColor = Color.Red;
            }
            else if (format.Change > 0)
            {
                item.SubItems[this.LastCol].ForeColor = Color.Green;
                item.SubItems[this.ChangeCol].ForeColor = Color.Green;
                item.SubItems[this.PercChangeCol].ForeColor = Color.Green;
            }
            else
            {
                item.SubItems[this.LastCol].ForeColor = Color.Black;
                item.SubItems[this.ChangeCol].ForeColor = Color.Black;
                item.SubItems[this.PercChangeCol].ForeColor = Color.Black;
            }
        }
    }

    //index and format the properties
    [Serializable]
    public sealed class QuoteViewProp
    {
        /// <summary>
        /// Name is the PriceE member name as text. It is the key that getIndex_, the ViewIndex
        /// setter and UpdateQuotes match against.
        /// </summary>
        public string Name = string.Empty;
        public string Label = string.Empty;
        /// <summary>
        /// Type, Length, Alignment and Format are passed unchanged to AddColumn when InitView
        /// creates the grid column.
        /// </summary>
        public Type Type = null;
        public int Length = 0;
        public DataGridViewContentAlignment Alignment =
            DataGridViewContentAlignment.NotSet;
        public string Format = string.Empty;

        /// <summary>
        /// Display position among the quote columns. -1 means hidden, and the column is then left
        /// out when columns and rows are built.
        /// </summary>
        private int index_ = -1;

        public QuoteViewProp(
            PriceE e,
            string label,
            Type type,
            int length,
            DataGridViewContentAlignment alignment,
            string format)
        {
            // Each property starts hidden; InitView or the ViewIndex setter assigns its position
            // afterwards.
            this.Index = -1;

            this.Name = e.ToString();
            this.Label = label;
            this.Type = type;
            this.Length = length;
            this.Alignment = alignment;
            this.Format = format;
        }

        /// <summary>
        /// This is a plain get/set with no range check. InitView's loops only act on values from 0
        /// to qprops.Count - 1.
        /// </summary>
        public int Index
        {
            get { return this.index_; }
            set { this.index_ = value; }
        }
    }

    /// <summary>
    /// Fixed nine-column price history grid. InitView creates the columns and records their
    /// positions, and UpdateView appends one row per bar in the same order.
    /// </summary>
    [Serializable]
    public sealed class PriceViewEx : BaseViewFmtEx, IDisposable
    {
        public PriceViewEx(int UserId, bool isOnline, ICache Cache)
            : base(UserId, isOnline, Cache)
        {
        }

        /// <summary>
        /// Each AddColumn is followed by storing its position in the matching field. The stored
        /// values, 0 to 8, must be kept in step with the call order if columns are inserted or
        /// moved.
        /// </summary>
        public void InitView(Form form, DataGridViewEx gview)
        {
            DataGridViewUIEx ui = new DataGridViewUIEx(form, gview);

            ui.ClearGridView();
            ui.AddColumn("no", "No.", typeof(decimal), 45, DataGridViewContentAlignment.MiddleCenter, string.Empty);
            this.countcol_ = 0;
            ui.AddColumn("date", "Date", typeof(DateTime), 75, DataGridViewContentAlignment.MiddleLeft, EnvironInfo.ShortDateFormat);
            this.datecol_ = 1;
            ui.AddColumn("open", "Open", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            this.opencol_ = 2;
            ui.AddColumn("high", "High", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            this.highcol_ = 3;
            ui.AddColumn("low", "Low", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            this.lowcol_ = 4;
            ui.AddColumn("close", "Last", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            this.lastcol_ = 5;
            ui.AddColumn("change", "Chg", typeof(decimal), 55, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            this.changecol_ = 6;
            ui.AddColumn("percchange", "Chg(%)", typeof(decimal), 55, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            this.percchangecol_ = 7;
            ui.AddColumn("volume", "Volume", typeof(decimal), 80, DataGridViewContentAlignment.MiddleRight, AppInfo.VolFormat);
            this.volumecol_ = 8;
        }

        /// <summary>
        /// Appends one row whose values follow InitView's column order exactly. There are no button
        /// columns here, so DataLength ends up as 9.
        /// </summary>
        public void UpdateView(Form form, DataGridViewEx gview, _HLOCInfo f, int Count)
        {
            string sym = string.Empty;
            // sym is "H" when Change is above zero, "L" below zero and empty at zero. For example,
            // Change 1.5 makes close, change and percent end in ";H".
            sym = (f.Change < 0 ? "L" : string.Empty);
            sym = (f.Change > 0 ? "H" : sym);

            List<string> val = new List<string>();

            val.Add(Count.ToString());
            // The date is stored as yyyyMMdd text with a ";D" suffix.
            val.Add(f.Date.ToString("yyyyMMdd") + ";D");
            val.Add(f.Open.ToString());
            val.Add(f.High.ToString());
            val.Add(f.Low.ToString());
            val.Add(f.Close.ToString() + ";" + sym);
            val.Add(f.Change.ToString() + ";" + sym);
            val.Add(f.Change_perc.ToString() + ";" + sym);
            val.Add(f.Volume.ToString());

            this.DataLength = val.Count;

            DataGridViewRowCollection rows = gview.Rows;

            // As in QuotesEx.UpdateQuotes, the handler is attached only for this one Add.
            gview.RowsAdded += new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
            rows.Add(val.ToArray());
            gview.RowsAdded -= new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
        }
    }

    /// <summary>
    /// Small top-most status window that shows its message as the title, under a wait cursor.
    /// Execute shows it without blocking, and nothing here closes it.
    /// </summary>
    public class DashStatus : Form
    {
        private System.ComponentModel.IContainer components;

        public DashStatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Show is modeless, so Execute returns at once and the caller carries on while the window
        /// stays up.
        /// </summary>
        public void Execute(string msg)
        {
            this.Text = msg;
            this.Cursor = Cursors.WaitCursor;
            this.Show();
        }

        /// <summary>
        /// Forces an immediate repaint of the form and its children and pumps pending messages. The
        /// title is then drawn even if the caller goes on to block the UI thread.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            this.Invalidate(true);
            this.Refresh();
            Application.DoEvents();

            base.OnActivated(e);
        }

        /// <summary>
        /// Releases the designer component container when disposing, then lets the form dispose
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A client height of 0 leaves only the title bar, which carries the message. The window
        /// has no control box or taskbar entry, opens centred on screen, and stays above other
        /// windows with the wait cursor on.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 0);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DashStatus";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Status...";
            this.TopMost = true;
            this.UseWaitCursor = true;
            this.ResumeLayout(false);
        }
    }
}
