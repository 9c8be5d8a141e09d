/*
 * Looks up a cached counter record for a ticker and sets up the columns of a grid that shows
 * ticker data. Get builds a per-egalmeza folder under the configured data folder, opens a user
 * cache there and reads the ticker only after the cache reports it exists. FormatColumns freezes
 * the key columns and makes the price, volume and audit columns read-only. It also hides the
 * price-range columns and moves the last, volume and change columns to where market_cap sits.
 */
using System;
using System.Windows.Forms;
using GIDI = GARDETOR.Data.Financial;
using GIUF = GARDETOR.UI.Financial;
using GIS = GARDETOR.Systems;

namespace GARDETOR.UI.Component
{
    internal sealed class TickerFundEx
    {

        //Static methods==========================================================================
        public static GIDI.CounterInfo Get(string Egalmeza, string Ticker)
        {
            GIDI.CounterInfo R = null;
            GIUF.ICache iCache = null;

            // An empty or null egalmeza skips the cache lookup and returns null. A missing ticker
            // also returns null.
            if (!string.IsNullOrEmpty(Egalmeza))
            {
                // The egalmeza is lower-cased, so "ABC" and "abc" use the same folder, for example
                // DataFolder + separator + "abc".
                string sFolder = new GARDETOR.Proxy.Metabase.LocalConfig().folder.DataFolder + System.IO.Path.DirectorySeparatorChar + Egalmeza.ToLower();
                iCache = GIUF.CacheFactory.Create((int)CacheFactory.TYPE.ACCESS0, GIDI.UserType.User, sFolder);
                // The cache can come back null, and Get is called only for a ticker that isExist
                // confirms.
                if ((iCache != null) && (iCache.isExist(Ticker)))
                    R = iCache.Get(Ticker);
            }

            return R;
        }
        public static void FormatColumns(DataGridViewColumnCollection gCol)
        {
            if (gCol.Contains("exch_id"))
                gCol["exch_id"].Visible = false;
            if (gCol.Contains("stock_no"))
                gCol["stock_no"].Frozen = true;
            if (gCol.Contains("cntr_code"))
                gCol["cntr_code"].Frozen = true;

            {
                foreach (string sColumn in new string[] {
                    "autoid",
                    "open_val", 
                    "high_val", 
                    "low_val", 
                    "last_val", 
                    "volume_val", 
                    "change_val", 
                    "change_perc",
                    "update_by",
                    "update_dt"})
                {
                    if (gCol.Contains(sColumn))
                    {
                        gCol[sColumn].ReadOnly = true;
                        // Each column gets its own new template, so style changes to one column do
                        // not reach the others.
                        DataGridViewTextBoxCell C = new DataGridViewTextBoxCell();
                        C.Style.Alignment = DataGridViewContentAlignment.TopRight;
                        C.Style.BackColor = GIDI.AppInfo.AppReadOnlyCell;
                        // autoid, update_by and update_dt get no number format, the five price
                        // columns use PriceFormat, and volume_val and change_perc fall through to
                        // VolFormat.
                        if (!GIS.StringEx.In("autoid,update_by,update_dt", sColumn))
                        {
                            if (GIS.StringEx.In("open_val,high_val,low_val,last_val,change_val", sColumn))
                                C.Style.Format = GIDI.AppInfo.PriceFormat;
                            else
                                C.Style.Format = GIDI.AppInfo.VolFormat;
                        }
                        gCol[sColumn].CellTemplate = C;
                        gCol[sColumn].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    }
                }
            }

            {
                // open_val, high_val and low_val were styled above but are hidden here; their
                // template stays if they are shown again.
                foreach (string sColumn in new string[] {
                    "open_val", 
                    "high_val", 
                    "low_val",
                    "year_high",
                    "year_low",
                    "custom_high",
                    "custom_low"})
                {
                    if (gCol.Contains(sColumn))
                        gCol[sColumn].Visible = false;
                }

                // Unlike the other columns, market_cap has no Contains check and must exist. Its
                // index is read once, so each later assignment targets that same slot and moves
                // the columns placed before it.
                int i = gCol["market_cap"].DisplayIndex;
                if (gCol.Contains("last_val"))
                    gCol["last_val"].DisplayIndex = i - 1;
                if (gCol.Contains("volume_val"))
                    gCol["volume_val"].DisplayIndex = i;
                if (gCol.Contains("change_val"))
                    gCol["change_val"].DisplayIndex = i;
                if (gCol.Contains("change_perc"))
                    gCol["change_perc"].DisplayIndex = i;
            }
            // Like market_cap, the profile column (cntr_profile in the database) is indexed without a check and must exist.
            gCol["profile"].Width = 200;
            
        }

    }
}
