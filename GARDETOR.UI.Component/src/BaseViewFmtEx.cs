/*
 * Turns the raw text in a price grid's cells into typed, coloured values as rows are added, then
 * shades a whole row when its percent change passes a configured limit. gview_RowsAdded is the
 * entry point: for each new row it first calls processRow_, which converts every cell in place,
 * and only then reads the converted percent-change cell for shading. processRow_ uses getDouble_
 * to read neighbouring price cells that may still hold "number;flag" text. The column index fields
 * are protected so subclasses can assign them, while the public properties only read them; the
 * user id, online flag and cache given to the constructor are kept for subclasses and callers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using System.Drawing;

namespace GARDETOR.UI.Component
{
    public class BaseViewFmtEx
    {
        private int userid_;
        protected int DataLength;
        private bool isonline_;
        private ICache cache_;

        /// <summary>
        /// Column positions stay 0 until a subclass assigns them; each is exposed read-only through
        /// the matching property below.
        /// </summary>
        protected int countcol_;
        protected int datecol_;
        protected int yrhighcol_;
        protected int yrlowcol_;
        protected int percoff_wkhilo_col_;
        protected int countercol_;
        protected int lastcol_;
        protected int opencol_;
        protected int highcol_;
        protected int lowcol_;
        protected int changecol_;
        protected int percchangecol_;
        protected int volumecol_;
        protected int openintcol_;
        protected int infobuttoncol_;
        protected int pricebuttoncol_;
        protected int chartbuttoncol_;
        protected List<QuoteViewProp> qprops = new List<QuoteViewProp>();
        /// <summary>
        /// Each instance creates its own LocalConfig; gview_RowsAdded reads the percent-change
        /// highlight limit from it.
        /// </summary>
        private LocalConfig config_ = new LocalConfig();

        /// <summary>
        /// Leaves the user id at 0, the online flag false and the cache null until Cache is set.
        /// </summary>
        public BaseViewFmtEx()
        {
        }

        public BaseViewFmtEx(int UserId, bool isOnline, ICache Cache)
        {
            userid_ = UserId;
            isonline_ = isOnline;
            cache_ = Cache;
        }

        /// <summary>
        /// Only clears the cache reference, so Cache reads null afterwards until it is set again.
        /// </summary>
        public void Dispose()
        {
            if (cache_ != null)
                cache_ = null;
        }

        protected int UserId { get { return userid_; } }
        protected bool isOnline { get { return isonline_; } }
        public ICache Cache { get { return cache_; } set { cache_ = value; } }
        public LocalConfig Config { get { return config_; } }

        public int CountCol { get { return countcol_; } }
        public int DateCol { get { return datecol_; } }
        public int YrHighCol { get { return yrhighcol_; } }
        public int YrLowCol { get { return yrlowcol_; } }
        public int PercOff_WeekHiLo { get { return percoff_wkhilo_col_; } }
        public int CounterCol { get { return countercol_; } }
        public int LastCol { get { return lastcol_; } }
        public int OpenCol { get { return opencol_; } }
        public int HighCol { get { return highcol_; } }
        public int LowCol { get { return lowcol_; } }
        public int ChangeCol { get { return changecol_; } }
        public int PercChangeCol { get { return percchangecol_; } }
        public int VolumeCol { get { return volumecol_; } }
        public int OpenIntCol { get { return openintcol_; } }
        public int InfoButtonCol { get { return infobuttoncol_; } }
        public int PriceButtonCol { get { return pricebuttoncol_; } }
        public int ChartButtonCol { get { return chartbuttoncol_; } }

        /// <summary>
        /// Covers the RowCount rows starting at RowIndex, so adding 3 rows at index 10 processes
        /// rows 10, 11 and 12. The sender must be a DataGridViewEx.
        /// </summary>
        protected void gview_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            DataGridViewEx view = sender as DataGridViewEx;
            for (int r = e.RowIndex; r < e.RowIndex + e.RowCount; r++)
            {
            DataGridViewRow row = view.Rows[r];
            view.Invalidate(true);
            // Conversion must come first: it replaces the cell texts with typed values, and the
            // shading below reads the converted percent change.
            processRow_(view.Columns, row);

            #region highlight how much the perc chg
            string colname = PriceE.change_perc.ToString();
            // A limit of 0 turns shading off. With a limit of 5, a change of 6.2 gives the row an
            // AliceBlue background and -7 gives SeaShell, while anything from -5 to 5 leaves the
            // row as it is.
            int valCol = config_.general.PriceChgPercHilite;
            if (view.Columns.Contains(colname))
            {
                object cellval = row.Cells[colname].Value;
                // An empty cell counts as 0 and so is never shaded.
                double val = string.IsNullOrEmpty(Convert.ToString(cellval)) ? 0 : Convert.ToDouble(cellval);
                DataGridViewCellStyle normalStyle = new DataGridViewCellStyle();
                normalStyle.Font = new Font(view.Font, FontStyle.Bold);
                // The bold style copies the cell's current fore colour, which processRow_ may have
                // set from an L or H flag, because assigning a new Style replaces the cell's
                // earlier one.
                normalStyle.ForeColor = row.Cells[colname].Style.ForeColor;

                if (valCol != 0 && val > valCol)
                {
                    DataGridViewCellStyle ds = new DataGridViewCellStyle();
                    ds.BackColor = Color.AliceBlue;
                    // Replacing the row's default style gives every cell the background; the
                    // percent-change cell then gets its own bold style, whose unset back colour
                    // lets the row's show through.
                    row.DefaultCellStyle = ds;
                    row.Cells[colname].Style = normalStyle;
                }
                else if (valCol != 0 && val < -valCol)
                {
                    DataGridViewCellStyle ds = new DataGridViewCellStyle();
                    ds.BackColor = Color.SeaShell;
                    row.DefaultCellStyle = ds;
                    row.Cells[colname].Style = normalStyle;
                }
            }
            #endregion
            }
        }

        /// <summary>
        /// Converts each cell of one row in place. Commas are stripped first, so "1,250.5" is read
        /// as 1250.5, and cells whose text is then empty are left alone. Date cells and the
        /// percent-off cell have their own rules; any other cell may carry a "value;flag" suffix.
        /// </summary>
        protected void processRow_(DataGridViewColumnCollection columns, DataGridViewRow row) 
        {
            for (int i = 0; i < row.Cells.Count; i++)
            {
                string format = string.Empty;
                string value = row.Cells[i].Value.ToString().Replace(",", string.Empty);
                int colindex = row.Cells[i].ColumnIndex;
                if (!string.IsNullOrEmpty(value))
                {
                    if (columns[colindex].Name == PriceE.date.ToString())
                    {
                        // Date cells hold yyyyMMdd text: "20240315" becomes 15 March 2024.
                        int iyear = Convert.ToInt16(value.Substring(0,4));
                        int imth = Convert.ToInt16(value.Substring(4, 2));
                        int iday = Convert.ToInt16(value.Substring(6, 2));
                        DateTime date = new DateTime(iyear,imth,iday);
                        row.Cells[i].Value = date;
                    }
                    else if (columns[colindex].Name == PriceE.percoff_weekhilo.ToString())
                    {
                        double val = Convert.ToDouble(value);
                        // -99 blanks the cell and hides it with a transparent fore colour.
                        if (val == -99) 
                        {
                            row.Cells[i].Value = string.Empty;
                            row.Cells[i].Style.ForeColor = Color.Transparent;
                        }
                        else if (val == 0)
                        {
                            // At 0 the cell is compared with the last price and the week high and
                            // low from the same row, and a column index of -1 is read as 0. With
                            // last 1.25 and week high 1.25 the cell shows "At High"; if neither
                            // matches, the 0 stays. getDouble_ is used because those cells may
                            // already be decimals or may still hold "number;flag" text, depending
                            // on their position in the row.
                            int x = columns.IndexOf(columns[PriceE.last_val.ToString()]);
                            double last_val = (x == -1) ? 0 : getDouble_(row.Cells[x].Value.ToString());
                            x = columns.IndexOf(columns[PriceE.weekhi.ToString()]);
                            double weekhi = (x == -1) ? 0 : getDouble_(row.Cells[x].Value.ToString());
                            x = columns.IndexOf(columns[PriceE.weeklo.ToString()]);
                            double weeklo = (x == -1) ? 0 : getDouble_(row.Cells[x].Value.ToString());
                            if (last_val == weekhi && weekhi != 0)
                            {
                                row.Cells[i].Value = "At High";
                            }
                            else if (last_val == weeklo && weeklo != 0)
                            {
                                row.Cells[i].Value = "At Low";
                            }
                        }
                        else if (val > 0)
                        {
                            // Positive values turn green and negative ones red; the number itself
                            // is kept.
                            row.Cells[i].Style.ForeColor = Color.Green;
                        }
                        else if (val < 0)
                        {
                            row.Cells[i].Style.ForeColor = Color.Red;
                        }
                    }
                    else
                    {
                        // Text such as "12.5;H" splits into value 12.5 and flag H: L colours the
                        // cell red, H green, and D marks the value as a yyyyMMdd date. Only the
                        // first two parts are used, and a ';' at position 0 is not treated as a
                        // separator.
                        if (value.IndexOf(';') > 0)
                        {
                            string[] valuearr = value.Split(';');
                            format = valuearr[1];
                            value = valuearr[0];
                            if (format == "L")
                            {
                                row.Cells[i].Style.ForeColor = Color.Red;
                            }
                            else if (format == "H")
                            {
                                row.Cells[i].Style.ForeColor = Color.Green;
                            }
                            if (value.IsNumber())
                            {
                                row.Cells[i].Value = Convert.ToDecimal(value);
                            }
                            else
                            {
                                row.Cells[i].Value = value;
                            }
                        }
                        // The flag is set only by the split above, so text without a flag never
                        // takes the date path; it ends as a decimal when IsNumber accepts it, else
                        // as the comma-stripped string.
                        if (format == "D")
                        {
                            int iyear = int.Parse(value.Substring(0, 4));
                            int imth = int.Parse(value.Substring(4, 2));
                            int iday = int.Parse(value.Substring(6, 2));
                            row.Cells[i].Value = new DateTime(iyear,imth,iday);
                        }
                        else if (value.IsNumber())
                        {
                            row.Cells[i].Value = Convert.ToDecimal(value);
                        }
                        else
                        {
                            row.Cells[i].Value = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the part before ';' when a flag is attached, so "1.25;H" gives 1.25. Text that
        /// fails IsNumber, such as "At High", gives 0.
        /// </summary>
        private double getDouble_(string value)
        {
            if (value.IndexOf(';') > 0)
            {
                string[] valuearr = value.Split(';');
                if (valuearr[0].IsNumber()) return Convert.ToDouble(valuearr[0]);
            }
            else if (value.IsNumber()) return Convert.ToDouble(value);
            return 0;
        }
    }
}
