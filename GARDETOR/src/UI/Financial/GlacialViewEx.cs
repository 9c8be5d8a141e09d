/*
 * Shows market quotes for a set of tickers in a Glacial list grid, one row per ticker. The qprops
 * list is the catalogue of possible columns. Initialize builds the grid's columns from qprops in
 * the order of each prop's Index. UpdateQuotes then either refreshes the row already shown for a
 * ticker or adds a new row, with CreateSubItem building each cell. The tickers list records which
 * tickers have a row, and Clear and Remove keep it in step with the grid. Info, chart and price
 * button cells call the click handlers at the end, and the chart handler uses the delegate that
 * CreateSubItem last stored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GlacialComponents.Controls;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Server.Metabase;
using GARDETOR.Server.Financial;
using GARDETOR.Data.Financial;
using GARDETOR.Systems.Common;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// Holds the grid helper, the chart callback and the list of tickers that have a row; the
    /// column catalogue and the grid itself are reached through qprops and glacialList.
    /// </summary>
    [Serializable]
    public sealed class GlacialViewEx : GlacialBaseViewEx, IDisposable
    {
        /// <summary>
        /// Created by each call to Initialize and bound to the form and glacialList given there;
        /// Initialize adds every column through it.
        /// </summary>
        GlacialListUIEx gviewUIEx_;
        /// <summary>
        /// Overwritten by every CreateSubItem call, so every chart button uses the delegate from
        /// the most recent call. It stays null until the first call, and the chart click then does
        /// nothing.
        /// </summary>
        BaseViewFormEx.ShowChartDelegate showchartdg_;
        /// <summary>
        /// Tickers that already have a row. UpdateQuotes adds a ticker only when it is absent, so
        /// no ticker is listed twice. Clear and Remove take tickers out again so that the list
        /// matches the rows.
        /// </summary>
        List<string> tickers = new List<string>();

        public GlacialViewEx()
        {
        }

        public GlacialViewEx(int UserId, bool isOnline, ICache Cache)
            : base(UserId, isOnline, Cache)
        {
        }

        /// <summary>
        /// Hands an existing Glacial list to the base, so glacialList refers to it.
        /// </summary>
        public GlacialViewEx(int UserId, bool isOnline, ICache Cache, GlacialListEx glacialList)
            : base(UserId, isOnline, Cache, glacialList)
        {
        }

        #region Glacial ListView

        /// <summary>
        /// Fills qprops with the full column catalogue. The position of each entry becomes its
        /// default Index when Initialize gets no selection, so the order of these calls is the
        /// default column order. Initialize only calls this when qprops is empty.
        /// </summary>
        void initColumns_()
        {
            // The no column shows the running count passed to UpdateQuotes, not a value from the
            // quote.
            qprops.Add(new GlacialViewExProp(PriceE.no, "No", typeof(int), 50, ContentAlignment.MiddleCenter, string.Empty, true));
            qprops.Add(new GlacialViewExProp(PriceE._check_, "(X)", typeof(bool), 15, ContentAlignment.MiddleCenter, string.Empty, false));
            qprops.Add(new GlacialViewExProp(PriceE._info_, "(I)", typeof(string), 10, ContentAlignment.MiddleCenter, string.Empty, true));
            qprops.Add(new GlacialViewExProp(PriceE._chart_, "(C)", typeof(string), 10, ContentAlignment.MiddleCenter, string.Empty, true));
            qprops.Add(new GlacialViewExProp(PriceE._price_, "($)", typeof(string), 10, ContentAlignment.MiddleCenter, string.Empty, true));
            qprops.Add(new GlacialViewExProp(PriceE.date, "Date", typeof(DateTime), 70, ContentAlignment.MiddleCenter, EnvironInfo.ShortDateFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.weekhi, "52W Hi", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.weeklo, "52W Lo", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            // Labels holding {0} are format templates. Initialize or CreateColumn fills them in by
            // overwriting prop.Label. Once filled, the placeholder is gone, so a later format
            // leaves the label as it is: "{0}W Hi" with 26 becomes "26W Hi", and formatting that
            // again with 13 still gives "26W Hi".
            qprops.Add(new GlacialViewExProp(PriceE.customweekhi, "{0}W Hi", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.customweeklo, "{0}W Lo", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.percoff_weekhilo, "%Off {0}W Hi|Lo", typeof(decimal), 75, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.counter, "Counter", typeof(string), 90, ContentAlignment.MiddleLeft, string.Empty, true));
            qprops.Add(new GlacialViewExProp(PriceE.description, "Description", typeof(string), 30, ContentAlignment.MiddleLeft, string.Empty, true));
            // Market and Status are given a width of 0, unlike the other columns.
            qprops.Add(new GlacialViewExProp(PriceE.market, "Market", typeof(string), 0, ContentAlignment.MiddleLeft, string.Empty, true));
            qprops.Add(new GlacialViewExProp(PriceE.last_val, "Last", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.open_val, "Open", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.high_val, "High", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.low_val, "Low", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.change_val, "Chg", typeof(decimal), 55, ContentAlignment.MiddleRight, string.Empty, true));
            qprops.Add(new GlacialViewExProp(PriceE.change_perc, "Chg(%)", typeof(decimal), 55, ContentAlignment.MiddleRight, string.Empty, true));
            qprops.Add(new GlacialViewExProp(PriceE.volume_val, "Volume", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.VolFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.open_int, "OpenInt", typeof(decimal), 65, ContentAlignment.MiddleRight, AppInfo.VolFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.blackout, "Blackout(D)", typeof(int), 65, ContentAlignment.MiddleRight, AppInfo.PriceFormat, true));
            qprops.Add(new GlacialViewExProp(PriceE.status, "Status", typeof(string), 0, ContentAlignment.MiddleLeft, string.Empty, true));
        }

        /// <summary>
        /// Lists the columns for export or display. The grid's current columns come first, in grid
        /// order, and then every qprops entry not already in the grid. A name is skipped when
        /// exclude contains it anywhere as a substring, so exclude must be lower case to match the
        /// lower-cased names. A null exclude throws NullReferenceException.
        /// </summary>
        public List<DataTableExCol> GetViewProps(string exclude)
        {
            List<DataTableExCol> cols = new List<DataTableExCol>();

            // Grid columns keep their grid text and value type. The catalogue entries added later
            // use their qprops label and type.
            foreach (GLColumn col in glacialList.Columns)
                if (exclude.IndexOf(col.Name.ToLower()) <= -1)
                    cols.Add(new DataTableExCol(col.Name, col.Text, col.ValueType));

            bool found;
            foreach (GlacialViewExProp prop in qprops)
            {
                if (exclude.IndexOf(prop.Name.ToLower()) > -1)
                    continue;
                found = false;
                // Duplicate check is case-insensitive on column name, so a column already taken
                // from the grid is not added a second time from qprops.
                foreach (DataTableExCol dtex in cols)
                {
                    if (dtex.ColumnName.ToLower() == prop.Name.ToLower())
                    {
                        found = true;
                        break;
                    }
                }
                if (found) continue;
                cols.Add(new DataTableExCol(prop.Name, prop.Label, prop.Type));
            }

            return cols;
        }

        /// <summary>
        /// Removes every row but keeps the columns. The tickers list must be emptied too. Otherwise
        /// UpdateQuotes would treat a ticker as shown and try to refresh a row that no longer
        /// exists.
        /// </summary>
        public void Clear()
        {
            if (glacialList != null && glacialList.Items.Count > 0)
                glacialList.Items.Clear();

            tickers.Clear();
        }

        /// <summary>
        /// Builds a new column object on every get. It has an empty name, image 0, a width of 20
        /// and right alignment.
        /// </summary>
        public GLColumn InfoButton
        {
            get
            {
                GLColumn glacolumn = new GLColumn(string.Empty);
                glacolumn.ImageIndex = 0;
                glacolumn.Width = 20;
                glacolumn.TextAlignment = ContentAlignment.MiddleRight;
                return glacolumn;
            }
        }

        /// <summary>
        /// Same settings as InfoButton, and also a new object on every get.
        /// </summary>
        public GLColumn PricesButton
        {
            get
            {
                GLColumn glacolumn = new GLColumn(string.Empty);
                glacolumn.ImageIndex = 0;
                glacolumn.Width = 20;
                glacolumn.TextAlignment = ContentAlignment.MiddleRight;
                return glacolumn;
            }
        }

        /// <summary>
        /// Rebuilds the grid columns. selected is a list of column names. When it is null or empty,
        /// every prop is numbered by its catalogue position. Otherwise the names go through
        /// ViewIndex. Props whose Index is -1 are left out of the grid.
        /// </summary>
        public void Initialize(Form form, bool is52WeekHiLo, int CustomWeekHiLo, string[] selected)
        {
            gviewUIEx_ = new GlacialListUIEx(UserId, form, glacialList);
            if (qprops.Count == 0)
                initColumns_();

            if (selected == null || selected.Length == 0)
            {
                for (int i = 0; i < qprops.Count; i++)
                    qprops[i].Index = i;
            }
            else
            {
                ViewIndex = selected;
            }

            // Columns are then added slot by slot: for each position i, the first prop whose Index
            // equals i is added. If two props share an index, only the earlier one in qprops
            // appears. An index of qprops.Count or more is never reached.
            gviewUIEx_.ClearGridView();

            for (int i = 0; i < qprops.Count; i++)
            {
                foreach (GlacialViewExProp prop in qprops)
                {
                    if (prop.Index == -1) continue;
                    if (prop.Index != i) continue;

                    // The four control columns become a checkbox or buttons. Every other prop
                    // becomes an ordinary data column.
                    if (prop.Name == PriceE._check_.ToString())
                        gviewUIEx_.AddCheckBox(PriceE._check_.ToString(), "(X)", false, "Select", false);
                    else if (prop.Name == PriceE._info_.ToString())
                        gviewUIEx_.AddButton(PriceE._info_.ToString(), "(I)", "More details");
                    else if (prop.Name == PriceE._chart_.ToString())
                        gviewUIEx_.AddButton(PriceE._chart_.ToString(), "(C)", "Chart");
                    else if (prop.Name == PriceE._price_.ToString())
                        gviewUIEx_.AddButton(PriceE._price_.ToString(), "($)", "Prices");
                    else
                    {
                        // Names are lower-cased before comparing with the enum names. The custom
                        // week labels take CustomWeekHiLo. The % off label takes 52 when
                        // is52WeekHiLo is set: is52WeekHiLo false and CustomWeekHiLo 26 gives
                        // "%Off 26W Hi|Lo".
                        if (prop.Name.ToLower() == PriceE.customweekhi.ToString() ||
                            prop.Name.ToLower() == PriceE.customweeklo.ToString())
                            prop.Label = String.Format(prop.Label, CustomWeekHiLo);
                        if (prop.Name.ToLower() == PriceE.percoff_weekhilo.ToString())
                            prop.Label = String.Format(prop.Label, (is52WeekHiLo) ? 52 : CustomWeekHiLo);
                        gviewUIEx_.AddColumn(prop);
                    }
                    // Stops after the first prop matching slot i, so the loop moves on to the next
                    // position.
                    break;
                }
            }

        }

        /// <summary>
        /// Adds or refreshes the row for info.Counter and returns at once when Cache is null. A
        /// known ticker has its price cells rewritten in place. A new ticker gets a row built from
        /// the columns in selected. count is only used as the text of the no cell.
        /// </summary>
        public void UpdateQuotes(CounterStatInfo info, int count, UserGridColumnList selected, BaseViewFormEx.ShowChartDelegate showchartdg)
        {
            bool exist = false;

            if (Cache == null)
                return;

            // The alternating row colours are set again on every call, not once in Initialize.
            glacialList.isAlternatingColors = true;
            glacialList.AlternateBackground = AppInfo.AppAltRowColor;

            string ticker = info.Counter;
            string pricef = AppInfo.PriceFormat;
            int iname = 0;
            // A listed ticker never gets a second row. The row is found by looking up the ticker
            // in the counter column.
            if (tickers.IndexOf(ticker) > -1)
            {
                exist = true;
                iname = glacialList.IndexOf(PriceE.counter.ToString(), ticker);
                GLItem gitem = glacialList.Items[iname];
                // Only the open, high, low, last, change, change % and volume cells are refreshed.
                // Date, week high and low, % off, description and status keep the values they had
                // when the row was added.
                if (gitem.SubItems[get_(PriceE.counter)].Text == ticker)
                {
                    gitem.SubItems[get_(PriceE.open_val)].Text = info.Open_val.ToString(pricef);
                    gitem.SubItems[get_(PriceE.high_val)].Text = info.High_val.ToString(pricef);
                    gitem.SubItems[get_(PriceE.low_val)].Text = info.Low_val.ToString(pricef);
                    gitem.SubItems[get_(PriceE.last_val)].Text = info.Last_val.ToString(pricef);
                    gitem.SubItems[get_(PriceE.change_perc)].Text = info.Change_perc.ToString(pricef);
                    gitem.SubItems[get_(PriceE.volume_val)].Text = info.Volume_val.ToString(AppInfo.VolFormat);
                    gitem.SubItems[get_(PriceE.change_val)].Text = info.Change_val.ToString(pricef);
                    // A negative change uses PriceNegColor, a positive change uses PricePosColor
                    // and zero uses black. The colour goes on the counter, last, change and change
                    // % cells.
                    if (info.Change_val < 0)
                    {
                        gitem.SubItems[get_(PriceE.counter)].ForeColor = Config.general.PriceNegColor;
                        gitem.SubItems[get_(PriceE.last_val)].ForeColor = Config.general.PriceNegColor;
                        gitem.SubItems[get_(PriceE.change_val)].ForeColor = Config.general.PriceNegColor;
                        gitem.SubItems[get_(PriceE.change_perc)].ForeColor = Config.general.PriceNegColor;
                    }
                    else if (info.Change_val > 0)
                    {
                        gitem.SubItems[get_(PriceE.counter)].ForeColor = Config.general.PricePosColor;
                        gitem.SubItems[get_(PriceE.last_val)].ForeColor = Config.general.PricePosColor;
                        gitem.SubItems[get_(PriceE.change_val)].ForeColor = Config.general.PricePosColor;
                        gitem.SubItems[get_(PriceE.change_perc)].ForeColor = Config.general.PricePosColor;
                    }
                    else
                    {
                        gitem.SubItems[get_(PriceE.counter)].ForeColor = Color.Black;
                        gitem.SubItems[get_(PriceE.last_val)].ForeColor = Color.Black;
                        gitem.SubItems[get_(PriceE.change_val)].ForeColor = Color.Black;
                        gitem.SubItems[get_(PriceE.change_perc)].ForeColor = Color.Black;
                    }
                }
            }
            // Any ticker already in the list stops here, even when the row check above did not
            // match.
            if (exist) return;

            tickers.Add(ticker);
            // The flag is "L" for a fall, "H" for a rise and empty for no change. CreateSubItem
            // gives PricePosColor only to "H", so with no change a new row's cells start in
            // PriceNegColor until the black reset further down.
            string flag = string.Empty;
            if (info.Change_val < 0)
                flag = "L";
            else if (info.Change_val > 0)
                flag = "H";

            GLItem newgitem = new GLItem(glacialList);
            List<GLSubItem> itemlist = new List<GLSubItem>();
            // Cells are created in the order of selected.List. get_ uses grid column positions as
            // sub-item positions, so selected must list the columns in the same order as the grid.
            // A name in selected that has no qprops entry gets no cell.
            for (int i = 0; i < selected.List.Count; i++)
            {
                UserGridColumn ugc = selected.List[i];
                foreach (GlacialViewExProp prop in qprops)
                {
                    string pname = prop.Name.ToLower();
                    if (ugc.ColumnName.ToLower() != pname)
                        continue;
                    itemlist.Add(CreateSubItem(pname, info, flag, count, showchartdg));
                    break;
                }
            }

            newgitem.SubItems.AddRange(itemlist.ToArray());
            // The quote is kept on the row so that Remove can find its ticker again.
            newgitem.Tag = info;
            glacialList.Items.Add(newgitem);

            // Colouring happens after the row is added and overrides the flag-based colours from
            // CreateSubItem. With Change_val 0, the counter cell goes from PriceNegColor to black.
            if (info.Change_val < 0)
            {
                newgitem.SubItems[get_(PriceE.counter)].ForeColor = Config.general.PriceNegColor;
                newgitem.SubItems[get_(PriceE.last_val)].ForeColor = Config.general.PriceNegColor;
                newgitem.SubItems[get_(PriceE.change_val)].ForeColor = Config.general.PriceNegColor;
                newgitem.SubItems[get_(PriceE.change_perc)].ForeColor = Config.general.PriceNegColor;
            }
            else if (info.Change_val > 0)
            {
                newgitem.SubItems[get_(PriceE.counter)].ForeColor = Config.general.PricePosColor;
                newgitem.SubItems[get_(PriceE.last_val)].ForeColor = Config.general.PricePosColor;
                newgitem.SubItems[get_(PriceE.change_val)].ForeColor = Config.general.PricePosColor;
                newgitem.SubItems[get_(PriceE.change_perc)].ForeColor = Config.general.PricePosColor;
            }
            else
            {
                newgitem.SubItems[get_(PriceE.counter)].ForeColor = Color.Black;
                newgitem.SubItems[get_(PriceE.last_val)].ForeColor = Color.Black;
                newgitem.SubItems[get_(PriceE.change_val)].ForeColor = Color.Black;
                newgitem.SubItems[get_(PriceE.change_perc)].ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Builds one column for ColName, compared case-insensitively. It returns an empty GLColumn
        /// when no prop matches. Unlike Initialize, all week labels here take
        /// Config.chart.WeekHiLoUser, even the % off label. The label is written back into the
        /// shared prop.
        /// </summary>
        public GLColumn CreateColumn(string ColName)
        {
            GLColumn col = new GLColumn();

            for (int i = 0; i < qprops.Count; i++)
            {
                GlacialViewExProp prop = qprops[i];
                if (ColName.ToLower() != prop.Name.ToLower())
                    continue;
                if (prop.Name == PriceE._check_.ToString())
                {
                    col = glacialList.CreateCheckBox(PriceE._check_.ToString(), "(X)", false, "Select", false);
                }
                else if (prop.Name == PriceE._info_.ToString())
                {
                    col = glacialList.CreateButton(PriceE._info_.ToString(), "(I)", "More details");
                }
                else if (prop.Name == PriceE._chart_.ToString())
                {
                    col = glacialList.CreateButton(PriceE._chart_.ToString(), "(C)", "Chart");
                }
                else if (prop.Name == PriceE._price_.ToString())
                {
                    col = glacialList.CreateButton(PriceE._price_.ToString(), "($)", "Prices");
                }
                else
                {
                    if (prop.Name.ToLower() == PriceE.customweekhi.ToString() ||
                        prop.Name.ToLower() == PriceE.customweeklo.ToString())
                        prop.Label = String.Format(prop.Label, Config.chart.WeekHiLoUser);
                    else if (prop.Name.ToLower() == PriceE.percoff_weekhilo.ToString())
                        prop.Label = String.Format(prop.Label, Config.chart.WeekHiLoUser);
                    col = glacialList.CreateColumn(prop);
                }
                // Only the first matching prop is used.
                break;
            }
            return col;
        }

        /// <summary>
        /// True when the checkbox column is currently in the grid.
        /// </summary>
        public bool isCheckBoxVisible()
        {
            return glacialList.IndexOf(PriceE._check_.ToString()) > -1;
        }

        /// <summary>
        /// Builds one cell for the lower-cased column name. As a side effect it stores showchartdg
        /// for the chart buttons. Button and checkbox cells carry the ticker in Name and Tag, and
        /// the click handlers read it back from Tag. An unrecognised name gives a cell with the
        /// text "(unknown)".
        /// </summary>
        public GLSubItem CreateSubItem(string name, CounterStatInfo info, string flag, int count, BaseViewFormEx.ShowChartDelegate showchartdg)
        {
            string pricef = AppInfo.PriceFormat;
            showchartdg_ = showchartdg;
            if (name == PriceE._check_.ToString())
            {
                GLCheckBox checkbox = new GLCheckBox();
                checkbox.Name = info.Counter;
                checkbox.Tag = info.Counter;
                GLSubItem gsitem = new GLSubItem();
                gsitem.Control = checkbox;
                gsitem.ColumName = PriceE._check_.ToString();
                return gsitem;
            }
            else if (name == PriceE._info_.ToString())
            {
                GLButton infobtn = new GLButton();
                infobtn.Name = info.Counter;
                infobtn.Text = "...";
                infobtn.Tag = info.Counter;
                // Every button created here adds its own handler, so each row's button reacts on
                // its own.
                infobtn.Click += new EventHandler(infobutton_click);
                GLSubItem gsitem = new GLSubItem();
                gsitem.Control = infobtn;
                gsitem.ColumName = PriceE._info_.ToString();
                return gsitem;
            }
            else if (name == PriceE._chart_.ToString())
            {
                GLButton chartbtn = new GLButton();
                chartbtn.Name = info.Counter;
                chartbtn.Text = "C";
                chartbtn.Tag = info.Counter;
                chartbtn.Click += new EventHandler(chartbutton_click);
                GLSubItem gsitem = new GLSubItem();
                gsitem.Control = chartbtn;
                gsitem.ColumName = PriceE._chart_.ToString();
                return gsitem;
            }
            else if (name == PriceE._price_.ToString())
            {
                GLButton pricebtn = new GLButton();
                pricebtn.Name = info.Counter;
                pricebtn.Text = "$";
                pricebtn.Tag = info.Counter;
                pricebtn.Click += new EventHandler(pricebutton_click);
                GLSubItem gsitem = new GLSubItem();
                gsitem.Control = pricebtn;
                gsitem.ColumName = PriceE._price_.ToString();
                return gsitem;
            }
            else if (name == PriceE.no.ToString())
            {
                GLSubItem gsitem = new GLSubItem(count.ToString());
                gsitem.ColumName = PriceE.no.ToString();
                return gsitem;
            }
            else if (name == PriceE.date.ToString())
            {
                // Shows the date in the short date format but keeps a separate value made of year,
                // month and day digits with no separators.
                GLSubItem gsitem = new GLSubItem(info.Date.ToShortDateString(), info.Date.ToString("yyyyMMdd"));
                gsitem.ColumName = PriceE.date.ToString();
                return gsitem;
            }
            else if (name == PriceE.weekhi.ToString())
            {
                // The week high and low cells get the formatted text and the unformatted number,
                // and they are shaded light yellow.
                GLSubItem gsitem = new GLSubItem(PriceE.weekhi.ToString(), info.WeekHi.ToString(pricef), info.WeekHi.ToString());
                gsitem.BackColor = Color.LightYellow;
                return gsitem;
            }
            else if (name == PriceE.weeklo.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.weeklo.ToString(), info.WeekLo.ToString(pricef), info.WeekLo.ToString());
                gsitem.BackColor = Color.LightYellow;
                return gsitem;
            }
            else if (name == PriceE.customweekhi.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.customweekhi.ToString(), info.CustomWeekHi.ToString(pricef), info.CustomWeekHi.ToString());
                gsitem.BackColor = Color.LightYellow;
                return gsitem;
            }
            else if (name == PriceE.customweeklo.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.customweeklo.ToString(), info.CustomWeekLo.ToString(pricef), info.CustomWeekLo.ToString());
                gsitem.BackColor = Color.LightYellow;
                return gsitem;
            }
            else if (name == PriceE.percoff_weekhilo.ToString())
            {
                GLSubItem gsitem = new GLSubItem();
                // -99 is shown as a blank cell while the value keeps "-99". Since -99 is below
                // zero, that blank cell still gets PriceNegColor. Zero leaves the default colour.
                gsitem.Text = (info.PercOff_WeekHiLo == -99) ? String.Empty : info.PercOff_WeekHiLo.ToString();
                gsitem.Value = info.PercOff_WeekHiLo.ToString();
                gsitem.ColumName = PriceE.percoff_weekhilo.ToString();
                if (info.PercOff_WeekHiLo > 0)
                {
                    gsitem.ForeColor = Config.general.PricePosColor;
                }
                else if (info.PercOff_WeekHiLo < 0)
                {
                    gsitem.ForeColor = Config.general.PriceNegColor;
                }
                return gsitem;
            }
            else if (name == PriceE.counter.ToString())
            {
                GLSubItem gsitem = new GLSubItem(info.Counter);
                // Any flag other than "H", including the empty one, gives PriceNegColor here.
                gsitem.ForeColor = (flag == "H") ? Config.general.PricePosColor : Config.general.PriceNegColor;
                gsitem.ColumName = PriceE.counter.ToString();
                return gsitem;
            }
            else if (name == PriceE.description.ToString())
            {
                GLSubItem gsitem = new GLSubItem(info.Description);
                gsitem.ColumName = PriceE.description.ToString();
                return gsitem;
            }
            else if (name == PriceE.market.ToString())
            {
                GLSubItem gsitem = new GLSubItem(info.Market);
                gsitem.ColumName = PriceE.market.ToString();
                return gsitem;
            }
            else if (name == PriceE.last_val.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.last_val.ToString(), info.Last_val.ToString(pricef), info.Last_val.ToString());
                gsitem.ForeColor = (flag == "H") ? Config.general.PricePosColor : Config.general.PriceNegColor;
                return gsitem;
            }
            else if (name == PriceE.open_val.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.open_val.ToString(), info.Open_val.ToString(pricef), info.Open_val.ToString());
                return gsitem;
            }
            else if (name == PriceE.high_val.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.high_val.ToString(), info.High_val.ToString(pricef), info.High_val.ToString());
                return gsitem;
            }
            else if (name == PriceE.low_val.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.low_val.ToString(), info.Low_val.ToString(pricef), info.Low_val.ToString());
                return gsitem;
            }
            else if (name == PriceE.change_val.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.change_val.ToString(), info.Change_val.ToString(pricef), info.Change_val.ToString());
                gsitem.ForeColor = (flag == "H") ? Config.general.PricePosColor : Config.general.PriceNegColor;
                // The change and change % cells are shaded WhiteSmoke and coloured by the flag.
                gsitem.BackColor = Color.WhiteSmoke;
                return gsitem;
            }
            else if (name == PriceE.change_perc.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.change_perc.ToString(), info.Change_perc.ToString(pricef), info.Change_perc.ToString());
                gsitem.ForeColor = (flag == "H") ? Config.general.PricePosColor : Config.general.PriceNegColor;
                gsitem.BackColor = Color.WhiteSmoke;
                return gsitem;
            }
            else if (name == PriceE.volume_val.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.volume_val.ToString(), info.Volume_val.ToString(AppInfo.VolFormat), info.Volume_val.ToString());
                return gsitem;
            }
            else if (name == PriceE.open_int.ToString())
            {
                GLSubItem gsitem = new GLSubItem(PriceE.open_int.ToString(), info.Open_int.ToString(pricef), info.Open_int.ToString());
                return gsitem;
            }
            else if (name == PriceE.blackout.ToString())
            {
                GLSubItem gsitem = new GLSubItem();
                // A blackout of 0 is shown blank, while the value keeps "0".
                gsitem.Text = info.Blackout == 0 ? string.Empty : info.Blackout.ToString();
                gsitem.Value = info.Blackout.ToString();
                gsitem.ColumName = PriceE.blackout.ToString();
                return gsitem;
            }
            return new GLSubItem("(unknown)");
        }


        /// <summary>
        /// Computes the % off the high/low for a given number of weeks through DashboardAsync and
        /// writes it into an existing cell. It uses the same blank-on--99 and sign colouring as
        /// CreateSubItem. A result of exactly 0 leaves the cell's current colour.
        /// </summary>
        public void GetPercOff_WeekHiLo(GLSubItem sitem, CounterStatInfo info, int WeekHiLo)
        {
            DashboardAsync dbvC = new DashboardAsync();
            CounterStatInfo newinfo = dbvC.GetPercOff_WeekHiLo(info, WeekHiLo);
            double percoff = newinfo.PercOff_WeekHiLo;
            sitem.Text = (percoff == -99) ? String.Empty : percoff.ToString();
            sitem.Value = percoff.ToString();
            if (percoff > 0)
            {
                sitem.ForeColor = Config.general.PricePosColor;
            }
            else if (percoff < 0)
            {
                sitem.ForeColor = Config.general.PriceNegColor;
            }
        }

        /// <summary>
        /// Reads the ticker from the button's Tag. Details are only fetched when the cache is
        /// online. Otherwise an information box is shown.
        /// </summary>
        void infobutton_click(object sender, EventArgs e)
        {
            GLButton button = (GLButton)sender;

            string ticker = (string)button.Tag;

            if (Cache.isOnline)
            {
                QuotesInfo qinfo = new QuotesInfo();
                try
                {
                    // The finally block disposes QuotesInfo even when Execute throws.
                    qinfo.Execute(ticker);
                }
                finally
                {
                    qinfo.Dispose();
                }
            }
            else
            {
                MessageBox.Show("Information unavailable for desktop (freeware) version.",
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Shows a wait cursor on the button's parent while PricesInfo runs. DoEvents lets the
        /// cursor change show before the call blocks.
        /// </summary>
        void pricebutton_click(object sender, EventArgs e)
        {
            GLButton button = (GLButton)sender;

            string ticker = (string)button.Tag;

            (sender as Control).Parent.Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            PricesInfo prinfo = new PricesInfo();
            try
            {
                prinfo.Execute(UserId, Cache, ticker);
            }
            finally
            {
                // Disposal and the cursor reset sit in finally, so the default cursor comes back
                // even if Execute throws.
                prinfo.Dispose();
                (sender as Control).Parent.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Passes the current cache folder id, its short name and the ticker to the stored chart
        /// delegate. Nothing happens when no delegate has been stored.
        /// </summary>
        void chartbutton_click(object sender, EventArgs e)
        {
            GLButton button = (GLButton)sender;

            string ticker = (string)button.Tag;
            string gname = Cache.GetFolderShortName(Cache.FolderId);
            if (showchartdg_ != null)
                showchartdg_(Cache.FolderId, gname, ticker);
        }

        #endregion

        #region Glacial ListView methods
        /// <summary>
        /// Returns the stored value of column e for the row, not its display text. It returns an
        /// empty string when the grid is null or the column is absent, and any exception is
        /// swallowed with the same result.
        /// </summary>
        public string Get(PriceE e, GLItem item)
        {
            string content = string.Empty;
            try
            {
                if (glacialList == null)
                    return string.Empty;
                if (glacialList.IndexOf(e.ToString()) > -1)
                    content = item.SubItems[get_(e)].Value;
            }
            catch { }

            return content;
        }

        /// <summary>
        /// Returns false rather than throwing when the grid is missing or the removal fails. On
        /// success the row's ticker is dropped from the tickers list.
        /// </summary>
        public bool Remove(GLItem item)
        {
            bool success = true;
            try
            {
                if (glacialList == null)
                    return false;
                success = glacialList.Remove(item);
                // Rows added by UpdateQuotes carry a CounterStatInfo tag, so removing one also
                // takes its ticker out of the list and lets the ticker be added again later.
                if (success && item.Tag is CounterStatInfo)
                    tickers.Remove(((CounterStatInfo)item.Tag).Counter);
            }
            catch
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Position of the column named after e, or -1 when that column is absent. Callers use it
        /// directly as a sub-item position.
        /// </summary>
        int get_(PriceE e)
        {
            return glacialList.IndexOf(e.ToString());
        }

        /// <summary>
        /// Rows whose checkbox cell is ticked, in grid order. It gives an empty list when there is
        /// no checkbox column. If a row fails, for example when its cell has no checkbox control,
        /// the rows gathered before that point are returned.
        /// </summary>
        public List<GLItem> CheckedItems
        {
            get
            {
                List<GLItem> col = new List<GLItem>();
                try
                {
                    int icb = glacialList.Columns.GetColumnIndex(PriceE._check_.ToString());
                    if (icb == -1) return col;
                    foreach (GLItem gitem in glacialList.Items)
                    {
                        GLCheckBox glacCb = gitem.SubItems[icb].Control as GLCheckBox;
                        if (glacCb.Checked)
                            col.Add(gitem);
                    }
                }
                catch (Exception) { return col; }
                return col;
            }
        }
        #endregion
    }
}
