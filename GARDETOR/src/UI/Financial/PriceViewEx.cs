/*
 * Builds and fills a nine-column price grid. InitView clears the grid and adds No., Date, Open,
 * High, Low, Last, Chg, Chg(%) and Volume in that order, storing each column's position in the
 * base-class index fields. UpdateView then appends one row per price bar in the same order, as
 * strings. The Date cell carries a ";D" suffix, and the Last and change cells end in ";L", ";H" or
 * a bare ";". The grid's RowsAdded handler is attached only while that row is added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GlacialComponents.Controls;

using GARDETOR.Data.Financial;
using GARDETOR.Systems.Common;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Financial
{
    [Serializable()]
    public sealed class PriceViewEx : BaseViewFmtEx
	{
        public PriceViewEx(int UserId, bool isOnline, ICache Cache)
            : base(UserId, isOnline, Cache)
        {

        }

        #region InitView
        public void InitView(Form form, DataGridViewEx gview)
        {
            DataGridViewUIEx gprices = new DataGridViewUIEx(form, gview);
            gprices.ClearGridView();
            gprices.AddColumn("no", "No.", typeof(decimal), 45, DataGridViewContentAlignment.MiddleCenter, string.Empty);
            // Each index field is set to the position the column just added takes, so countcol_
            // through volumecol_ run 0 to 8 and must change together with the AddColumn order.
            countcol_ = 0;
            gprices.AddColumn("date", "Date", typeof(DateTime), 75, DataGridViewContentAlignment.MiddleLeft, EnvironInfo.ShortDateFormat);
            datecol_ = 1;
            gprices.AddColumn("open", "Open", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            opencol_ = 2;
            gprices.AddColumn("high", "High", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            highcol_ = 3;
            gprices.AddColumn("low", "Low", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            lowcol_ = 4;
            gprices.AddColumn("close", "Last", typeof(decimal), 65, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            lastcol_ = 5;
            gprices.AddColumn("change", "Chg", typeof(decimal), 55, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            changecol_ = 6;
            gprices.AddColumn("percchange", "Chg(%)", typeof(decimal), 55, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
            percchangecol_ = 7;
            gprices.AddColumn("volume", "Volume", typeof(decimal), 80, DataGridViewContentAlignment.MiddleRight, AppInfo.VolFormat);
            volumecol_ = 8;
        }
        #endregion

        #region UpdateView
        public void UpdateView(Form form, DataGridViewEx gview, _HLOCInfo format, int Count)
        {
            string hlFlag = string.Empty;
            // The flag follows the sign of Change: -0.5 gives "L", 0.25 gives "H", and exactly 0
            // leaves it empty, so those cells end in a bare ";".
            if (format.Change < 0)
            {
                hlFlag = "L";
            }
            else if (format.Change > 0)
            {
                hlFlag = "H";
            }

            List<string> row = new List<string>();

            // Cells are added in the column order InitView sets up, so a missing or extra cell
            // would shift every later value.
            row.Add(Count.ToString());
            row.Add(format.Date.ToString("yyyyMMdd") + ";D");
            row.Add(format.Open.ToString());
            row.Add(format.High.ToString());
            row.Add(format.Low.ToString());
            row.Add(format.Close.ToString() + ";" + hlFlag);
            row.Add(format.Change.ToString() + ";" + hlFlag);
            row.Add(format.Change_perc.ToString() + ";" + hlFlag);
            row.Add(format.Volume.ToString());

            // DataLength is set before the Add, so it already holds this row's cell count, nine,
            // while the row is added.
            DataLength = row.Count;
            DataGridViewRowCollection rows = gview.Rows;
            // The handler is attached only around this single Add and detached right after, so it
            // runs for this row alone and repeated calls do not stack subscriptions.
            gview.RowsAdded += new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
            rows.Add(row.ToArray());
            gview.RowsAdded -= new DataGridViewRowsAddedEventHandler(gview_RowsAdded);
        }
        #endregion
    }
}
