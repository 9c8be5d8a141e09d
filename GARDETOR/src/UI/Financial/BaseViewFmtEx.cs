/*
 * Formats the rows of a price grid as they are added: gview_RowsAdded runs processRow_ on each new
 * row, turning raw cell text into booleans, numbers, dates or decimals and colouring cells by sign
 * or suffix, then shades the whole row when its percentage change passes a configured threshold.
 * Subclasses fill the protected column-position fields and the qprops list, which the public
 * properties read back and the ViewIndex setter renumbers to a given name order.
 * GetActiveViewProps walks a grid's visible columns in display order to build a column list. A
 * LocalConfig created with each instance supplies the colours and the highlight threshold.
 */
namespace GARDETOR.UI.Financial
{
    using GARDETOR.Data.Financial;
    using GARDETOR.Proxy.Metabase;
    using GARDETOR.Systems;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Formats price-grid rows and exposes the column positions kept by subclasses.
    /// </summary>
    public class BaseViewFmtEx
    {
        /// <summary>
        /// Only the three-argument constructor sets these; the parameterless one leaves user id 0,
        /// offline and no cache.
        /// </summary>
        private int userid_;
        private bool isonline_;
        private ICache cache_;
        /// <summary>
        /// Nothing in this class assigns the column positions, so each reads 0 until a subclass
        /// sets it.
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
        /// <summary>
        /// Starts empty, so ViewIndex has nothing to renumber until entries are added.
        /// </summary>
        protected List<DataGridViewExProp> qprops = new List<DataGridViewExProp>();
        protected int DataLength;
        /// <summary>
        /// Read by gview_RowsAdded for the highlight threshold and by processRow_, through Config,
        /// for the positive and negative text colours.
        /// </summary>
        private LocalConfig config_ = new LocalConfig();

        public BaseViewFmtEx()
        {
        }

        public BaseViewFmtEx(int UserId, bool isOnline, ICache Cache)
        {
            this.userid_ = UserId;
            this.isonline_ = isOnline;
            this.cache_ = Cache;
        }

        /// <summary>
        /// Only drops the cache reference; the cache object itself is not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (this.cache_ != null)
            {
                // After this, Cache returns null until it is set again.
                this.cache_ = null;
            }
        }

        protected int UserId
        {
            get
            {
                return this.userid_;
            }
        }

        protected bool isOnline
        {
            get
            {
                return this.isonline_;
            }
        }

        public ICache Cache
        {
            get
            {
                return this.cache_;
            }
            set
            {
                // Settable so the cache can be replaced after construction; Dispose clears it.
                this.cache_ = value;
            }
        }

        public LocalConfig Config
        {
            get
            {
                return this.config_;
            }
        }

        public int CountCol
        {
            get
            {
                return this.countcol_;
            }
        }

        public int DateCol
        {
            get
            {
                return this.datecol_;
            }
        }

        public int YrHighCol
        {
            get
            {
                return this.yrhighcol_;
            }
        }

        public int YrLowCol
        {
            get
            {
                return this.yrlowcol_;
            }
        }

        public int PercOff_WeekHiLo
        {
            get
            {
                return this.percoff_wkhilo_col_;
            }
        }

        public int CounterCol
        {
            get
            {
                return this.countercol_;
            }
        }

        public int LastCol
        {
            get
            {
                return this.lastcol_;
            }
        }

        public int OpenCol
        {
            get
            {
                return this.opencol_;
            }
        }

        public int HighCol
        {
            get
            {
                return this.highcol_;
            }
        }

        public int LowCol
        {
            get
            {
                return this.lowcol_;
            }
        }

        public int ChangeCol
        {
            get
            {
                return this.changecol_;
            }
        }

        public int PercChangeCol
        {
            get
            {
                return this.percchangecol_;
            }
        }

        public int VolumeCol
        {
            get
            {
                return this.volumecol_;
            }
        }

        public int OpenIntCol
        {
            get
            {
                return this.openintcol_;
            }
        }

        public int InfoButtonCol
        {
            get
            {
                return this.infobuttoncol_;
            }
        }

        public int PriceButtonCol
        {
            get
            {
                return this.pricebuttoncol_;
            }
        }

        public int ChartButtonCol
        {
            get
            {
                return this.chartbuttoncol_;
            }
        }

        /// <summary>
        /// Collects visible columns in display order. Columns whose lowercased name is a substring
        /// of exclude are left out.
        /// </summary>
        public UserGridColumnList GetActiveViewProps(DataGridViewEx gview, string email, string exclude)
        {
            // The list carries the email passed in and gains one entry per display position that
            // holds a visible, non-excluded column.
            UserGridColumnList list = new UserGridColumnList(email);
            // For each display position, the inner scan finds the column shown there, so the list
            // follows on-screen order, not collection order.
            for (int tabckcol = 0; tabckcol < gview.Columns.Count; tabckcol++)
            {
                // Each display position rescans the whole collection, so the work grows with the
                // square of the column count. A position whose column is hidden or excluded adds
                // nothing, so the list can be shorter than the column count.
                foreach (DataGridViewColumn col in gview.Columns)
                {
                    int row;
                    // exclude is matched as a substring and is not lowercased: with exclude
                    // "counter;_chart_", a column named "chart" is also left out, and an empty
                    // column name is always excluded because IndexOf of an empty string is 0. A
                    // null exclude throws.
                    if (!(exclude.IndexOf(col.Name.ToLower()) > -1) && (row = gview.Columns.IndexOf(col)) >= 0 && row > -1 && gview.Columns[row].Visible && col.DisplayIndex == tabckcol)
                    {
                        list.Add(new UserGridColumn(col.Name));
                        break;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Reorders qprops to follow the given names, matched without regard to case. Unmatched
        /// props keep Index -1.
        /// </summary>
        protected string[] ViewIndex
        {
            set
            {
                int i;
                // Every prop is reset first, so any prop not named in value stays at -1.
                for (i = 0; i < this.qprops.Count; i++)
                {
                    this.qprops[i].Index = -1;
                }
                int index = 0;
                bool matches = false;
                // Indices follow the order of the names and count only names that match, so blanks
                // and unknown names leave no gap: {"last", "", "foo", "open"} gives last 0 and
                // open 1. A repeated name moves the same prop to the later index, leaving a gap at
                // its earlier number.
                foreach (string name in value)
                {
                    if (!string.IsNullOrEmpty(name))
                    {
                        for (i = 0; i < this.qprops.Count; i++)
                        {
                            if (this.qprops[i].Name.ToLower() == name.ToLower())
                            {
                                if (!matches)
                                {
                                    matches = true;
                                }
                                this.qprops[i].Index = index++;
                                break;
                            }
                        }
                    }
                }
                // If no name matched, the natural order is kept so the grid is never left with
                // every index at -1.
                if (!matches)
                {
                    // The fallback numbers props 0 to Count - 1 in list order.
                    for (i = 0; i < this.qprops.Count; i++)
                    {
                        this.qprops[i].Index = i;
                    }
                }
            }
        }

        /// <summary>
        /// Normalises a new row's cells, then highlights the row when its percentage change goes
        /// past the configured threshold.
        /// </summary>
        protected void gview_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // sender must be a DataGridViewEx; any other sender leaves dgView null and the next
            // line throws.
            DataGridViewEx dgView = sender as DataGridViewEx;
            dgView.Invalidate(true);
            // Covers the whole added block, rows RowIndex through RowIndex + RowCount - 1.
            for (int r = e.RowIndex; r < e.RowIndex + e.RowCount; r++)
            {
                DataGridViewRow row = dgView.Rows[r];
                // Cells are converted first, so the change value read below is already a decimal
                // or blank instead of raw text with commas.
                this.processRow_(dgView.Columns, row);

                string chgcol = PriceE.change_perc.ToString();
                int hilite = this.config_.general.PriceChgPercHilite;
                if (dgView.Columns.Contains(chgcol))
                {
                    object chgval = row.Cells[chgcol].Value;
                    // A blank or null change counts as 0; non-numeric text throws.
                    double chg = string.IsNullOrEmpty(Convert.ToString(chgval)) ? 0 : Convert.ToDouble(chgval);
                    DataGridViewCellStyle cellstyle = new DataGridViewCellStyle();
                    cellstyle.Font = new Font(dgView.Font, FontStyle.Bold);
                    // The bold style copies the colour processRow_ gave the change cell, so
                    // replacing that cell's style keeps its sign colour.
                    cellstyle.ForeColor = row.Cells[chgcol].Style.ForeColor;

                    // A threshold of 0 turns highlighting off; the comparison is strict, so a change
                    // exactly equal to the threshold is not highlighted.
                    if (hilite != 0 && chg > hilite)
                    {
                        // Example with a threshold of 5: a change of 5.2 gives an AliceBlue row,
                        // -6 gives SeaShell through the branch below, and 4.9 or -5 leave the
                        // row's style as it was.
                        DataGridViewCellStyle rowstyle = new DataGridViewCellStyle();
                        rowstyle.BackColor = System.Drawing.Color.AliceBlue;
                        // A fresh style replaces the row's default style rather than changing it.
                        row.DefaultCellStyle = rowstyle;
                        row.Cells[chgcol].Style = cellstyle;
                    }
                    else if (hilite != 0 && chg < -hilite)
                    {
                        DataGridViewCellStyle rowstyle = new DataGridViewCellStyle();
                        rowstyle.BackColor = System.Drawing.Color.SeaShell;
                        row.DefaultCellStyle = rowstyle;
                        row.Cells[chgcol].Style = cellstyle;
                    }
                }
            }
        }

        /// <summary>
        /// Converts raw cell strings into typed values; thousands separators are removed first.
        /// </summary>
        protected void processRow_(DataGridViewColumnCollection columns, DataGridViewRow row)
        {
            // Cells are taken by position, and ColumnIndex finds the column whose name decides the
            // conversion.
            for (int c = 0; c < row.Cells.Count; c++)
            {
                if (row.Cells[c].Value != null)
                {
                    string mark = string.Empty;
                    // Commas are stripped from every cell, text included: "1,234.5" becomes
                    // "1234.5".
                    string val = row.Cells[c].Value.ToString().Replace(",", string.Empty);
                    int index = row.Cells[c].ColumnIndex;
                    
                    // Cells whose text is empty, or only commas, keep their original value.
                    if (!string.IsNullOrEmpty(val))
                    {
                        if (columns[index].Name == PriceE._check_.ToString())
                        {
                            // Only "true", in any case, becomes true; all other text becomes
                            // false.
                            if (string.IsNullOrEmpty(val))
                                row.Cells[c].Value = false;
                            else
                                row.Cells[c].Value = val.ToLower() == "true";
                        }
                        else if (columns[index].Name == PriceE.no.ToString())
                        {
                            // Values with a fraction or beyond the Int16 range throw.
                            row.Cells[c].Value = Convert.ToInt16(val);
                        }
                        else if (columns[index].Name == PriceE.date.ToString())
                        {
                            // Date cells are expected as yyyyMMdd, e.g. "20240315".
                            int year = Convert.ToInt16(val.Substring(0, 4));
                            // Text shorter than eight characters throws from Substring, an
                            // impossible date such as month 13 throws from the DateTime
                            // constructor, and anything after the eighth character is ignored.
                            int month = Convert.ToInt16(val.Substring(4, 2));
                            int day = Convert.ToInt16(val.Substring(6, 2));
                            DateTime date = new DateTime(year, month, day);
                            row.Cells[c].Value = date;
                        }
                        else if (columns[index].Name == PriceE.percoff_weekhilo.ToString())
                        {
                            // Non-numeric text throws here.
                            double percOff= Convert.ToDouble(val);
                            // -99 means no value: the cell is blanked and its text hidden.
                            if (percOff == -99)
                            {
                                row.Cells[c].Value = string.Empty;
                                row.Cells[c].Style.ForeColor = Color.Transparent;
                            }
                            else if (percOff == 0)
                            {
                                // A zero distance is shown as "At High" or "At Low" when the last
                                // price equals the weekly high or low. A missing column gives 0
                                // and never matches.
                                int ndx = columns.IndexOf(columns[PriceE.last_val.ToString()]);
                                // getDouble_ drops any ';' suffix, so "12.5;H" and "12.5" compare
                                // equal. A null cell in one of these columns throws on ToString.
                                double last = ndx == -1 ? 0 : getDouble_(row.Cells[ndx].Value.ToString());
                                ndx = columns.IndexOf(columns[PriceE.weekhi.ToString()]);
                                double hi = ndx == -1 ? 0 : getDouble_(row.Cells[ndx].Value.ToString());
                                ndx = columns.IndexOf(columns[PriceE.weeklo.ToString()]);
                                double lo = ndx == -1 ? 0 : getDouble_(row.Cells[ndx].Value.ToString());
                                // The high is checked first, so when high and low are equal and
                                // match the last price the cell reads "At High". When neither
                                // matches, the cell keeps its original value.
                                if (last == hi && hi != 0)
                                    row.Cells[c].Value = "At High";
                                else if (last == lo && lo != 0)
                                    row.Cells[c].Value = "At Low";
                            }
                            else if (percOff > 0)
                            {
                                // Non-zero distances keep their original cell value; only the text
                                // colour changes.
                                row.Cells[c].Style.ForeColor = Config.general.PricePosColor;
                            }
                            else if (percOff < 0)
                            {
                                row.Cells[c].Style.ForeColor = Config.general.PriceNegColor;
                            }
                        }
                        else
                        {
                            // Values may carry a suffix after ';': L and H set the negative or
                            // positive colour, D marks a yyyyMMdd date. The check needs ';' after
                            // the first character.
                            if (val.IndexOf(';') > 0)
                            {
                                // Only the first two parts are used: "12.5;H;x" gives value "12.5"
                                // and mark "H".
                                string[] token = val.Split(';');
                                mark = token[1];
                                val = token[0];

                                if (mark == "L")
                                {
                                    row.Cells[c].Style.ForeColor = Config.general.PriceNegColor;
                                }
                                else if (mark == "H")
                                {
                                    row.Cells[c].Style.ForeColor = Config.general.PricePosColor;
                                }

                                // With any mark other than D the branch below sets the same value
                                // again; with D it is replaced by the date.
                                if (StringEx.IsNumber(val))
                                    row.Cells[c].Value = Convert.ToDecimal(val);
                                else
                                    row.Cells[c].Value = val;
                            }

                            // mark is only non-empty after a split, so unsuffixed values always
                            // take the number branch. A D value shorter than eight characters
                            // throws.
                            if (mark == "D")
                            {
                                // Example: "19991231;D" gives 31 December 1999, while "00010101;D"
                                // fails the year test and gives DateTime.MinValue.
                                int year = Int32.Parse(val.Substring(0, 4));
                                int month = Int32.Parse(val.Substring(4, 2));
                                int day = Int32.Parse(val.Substring(6, 2));

                                // Years older than about a century, and year 1, are stored as
                                // DateTime.MinValue.
                                if (year > DateTime.Now.AddYears(-100).Year && year != DateTime.MinValue.Year)
                                    row.Cells[c].Value = new DateTime(year, month, day);
                                else
                                    row.Cells[c].Value = DateTime.MinValue;
                            }
                            else
                            {
                                // Anything StringEx.IsNumber rejects, such as a ticker, stays as
                                // text.
                                if (StringEx.IsNumber(val))
                                    row.Cells[c].Value = Convert.ToDecimal(val);
                                else
                                    row.Cells[c].Value = val;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the numeric part before any ';' suffix; anything that is not a number gives 0.
        /// </summary>
        private double getDouble_(string value)
        {
            // A ';' at index 0 is not treated as a suffix, so the whole string goes to IsNumber
            // instead. Examples: "12.5;H" gives 12.5, "x;H" and "abc" give 0.
            if (value.IndexOf(';') > 0)
            {
                string[] token = value.Split(';');
                if (StringEx.IsNumber(token[0]))
                    return Convert.ToDouble(token[0]);
            }
            else if (StringEx.IsNumber(value))
                return Convert.ToDouble(value);

            // Reached for non-numbers, including a suffixed value whose first part is not a
            // number.
            return 0;
        }
    }
}
