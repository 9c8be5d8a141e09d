/*
 * Fills ASP.NET drop-down lists from indicator, market, sector and subscription-package data, and
 * renders output shown with charts. DescriptorList reads configured entries stored as 'text;value'
 * strings, splits them on ';' and adds one ListItem per entry. Some entries appear only when a
 * package flag allows them, and some lists get fixed entries appended. ChartRender turns a list of
 * HLOC bars into a DataTable, optionally cut to a date window. It also builds the HTML shown above
 * a chart: a link with the last price and change, and a title table combining the latest bar,
 * company details, the period covered and any expiry notice.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Systems;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Server.Metabase;
using GARDETOR.Server.Financial;
using GARDETOR.Model.Financial;

namespace GARDETOR.UI.Financial
{
    public class DescriptorList
    {
        public DescriptorList()
        {
        }

        /// <summary>
        /// Clears the list, then adds only indicators with Alert set, showing Description and using
        /// the indicator Id as the value.
        /// </summary>
        public static void LoadIndicators(DropDownList control)
        {
            control.Items.Clear();

            List<IndicatorInfo> inds = IndicatorProp.Get();

            foreach (IndicatorInfo ind in inds)
            {
                if (ind.Alert == true)
                {
                    control.Items.Add(new ListItem(ind.Description, ind.Id.ToString()));
                }
            }
        }

        public static void LoadHighLow(DropDownList control)
        {
            control.Items.Clear();

            // Each entry must contain a ';'. The part before it becomes the text and the part
            // after it the value, so 'A;B' gives text A and value B.
            for (int i = 0; i < IndicatorProp.HighLow.Length; i++)
            {
                string[] values = IndicatorProp.HighLow[i].Split(new char[] { ';' });
                control.Items.Add(new ListItem(values[0].ToString(), values[1].ToString()));
            }
        }

        /// <summary>
        /// UserId is not read here; only the package flags decide which optional egalmezas appear.
        /// </summary>
        public static void LoadEgalmezaList(DropDownList control, decimal UserId, RfPackageInfo packageinfo)
        {
            control.Items.Clear();

            // Entries whose value is exactly 'KLOFFE,', 'WORLDIDX,' or 'FOREX,', trailing comma
            // included, appear only when the matching package flag equals 'Y'. Every other entry
            // appears unless its text is 'ALL'.
            for (int i = 0; i < MarketProp.KlseList.Length; i++)
            {
                string[] values = MarketProp.KlseList[i].Split(new char[] { ';' });

                if (values[1] == "KLOFFE,")
                {
                    if (packageinfo.Is_kloffe == "Y")
                    {
                        control.Items.Add(new ListItem(
                            values[0].ToString(), values[1].ToString()));
                    }

                }
                else if (values[1] == "WORLDIDX,")
                {
                    if (packageinfo.Is_gindices == "Y")
                    {
                        control.Items.Add(new ListItem(
                            values[0].ToString(), values[1].ToString()));

                    }

                }
                else if (values[1] == "FOREX,")
                {
                    if (packageinfo.Is_forex == "Y")
                    {
                        control.Items.Add(new ListItem(
                             values[0].ToString(), values[1].ToString()));
                    }
                }
                else
                {
                    if (values[0] != "ALL")
                    {
                        control.Items.Add(new ListItem(
                          values[0].ToString(), values[1].ToString()));

                        // The entry valued 'KLSE1,INDEX' becomes the selection. If several match,
                        // the last one wins; if none matches, the list keeps its default
                        // selection.
                        if (values[1].ToString() == "KLSE1,INDEX")
                        {
                            control.SelectedIndex = control.Items.Count - 1;
                        }
                    }
                }
            }
        }

        public static void LoadSectorList(DropDownList control)
        {
            control.Items.Clear();

            // Sector entries come first, and the three fixed entries are always appended after
            // them.
            for (int i = 0; i < MarketProp.SectorList.Length; i++)
            {
                string[] values = MarketProp.SectorList[i].Split(new char[] { ';' });
                control.Items.Add(new ListItem(values[0].ToString(), values[1].ToString()));
            }

            control.Items.Add(new ListItem("Opened Quote", "OPENED"));
            control.Items.Add(new ListItem("Yearly High", "YRHIGH"));
            control.Items.Add(new ListItem("Yearly Low", "YRLOW"));
        }

        /// <summary>
        /// Same layout as LoadSectorList, but the entries come from MarketProp.MesdaqSectorList.
        /// </summary>
        public static void LoadMesdaqSectorList(DropDownList control)
        {
            control.Items.Clear();

            for (int i = 0; i < MarketProp.MesdaqSectorList.Length; i++)
            {
                string[] values = MarketProp.MesdaqSectorList[i].Split(new char[] { ';' });
                control.Items.Add(new ListItem(values[0].ToString(), values[1].ToString()));
            }

            control.Items.Add(new ListItem("Opened Quote", "OPENED"));
            control.Items.Add(new ListItem("Yearly High", "YRHIGH"));
            control.Items.Add(new ListItem("Yearly Low", "YRLOW"));
        }

        /// <summary>
        /// Fills the list with the user's packages once, then selects the first one whose type is
        /// active.
        /// </summary>
        public static void LoadServices(DropDownList control, int UserId, UserType[] activetype)
        {
            // A list that is already filled is left as it is, including its selection, so
            // activetype has no effect on later calls.
            if (control.Items.Count > 0)
            {
                //No need to re-initialized if there is service
                return;
            }

            // Each service object is disposed right after its single call, before its result is
            // used.
            IUserAccount us = new UserAccountSvr();
            System.Collections.ArrayList serviceList = us.GetPackage(UserId);
            ((IDisposable)us).Dispose();
            
            IPackage package=new PackageSvr();
            RfPackageInfo[] packageList = package.GetList();
            ((IDisposable)package).Dispose();

            for (int i = 0; i < serviceList.Count; i++)
            {
                UserPackageInfo userpackage = (UserPackageInfo)serviceList[i];

                // Each user package is matched to the first catalogue package with the same
                // Usertype. User packages with no match are left out of the list.
                for (int y = 0; y < packageList.Length; y++)
                {
                    if (userpackage.Usertype == packageList[y].Usertype)
                    {
                        //If expiry is null, expiry set to tomorrow
                        DateTime Expiry = userpackage.Serviceexpiry;

                        // Any expiry year a hundred or more years back, such as year 1 in
                        // DateTime.MinValue, counts as unset and is shown as one day from now.
                        if (Expiry.Year <= System.DateTime.Now.AddYears(-100).Year)
                        {
                            Expiry = System.DateTime.Now.AddDays(1);
                        }

                        // The item text is the package description plus the expiry as a short
                        // date. The value is the Usertype as a string, which the selection loop
                        // below reads back.
                        string name = packageList[y].Pkg_desc + " [Expiry " + Expiry.ToShortDateString() + "]";
                        control.Items.Add(new ListItem(name, userpackage.Usertype.ToString()));
                        break;
                    }
                }
            }

            bool isFound=false;

            // Selection follows list order, not activetype order: the first item whose type
            // appears anywhere in activetype is selected and the search stops. With no match,
            // nothing is selected here.
            for (int i = 0; i < control.Items.Count; i++)
            {
                UserType utype = (UserType)Convert.ToByte(control.Items[i].Value);

                for (int j = 0; j < activetype.Length; j++)
                {
                    if (utype == activetype[j])
                    {
                        control.Items[i].Selected = true;
                        isFound = true;
                        break;
                    }
                }

                if (isFound)
                {
                    break;
                }
            }
        }
    }

    public sealed class ChartRender
    {
        public ChartRender()
        {
        }

        /// <summary>
        /// Builds one row per bar, with the price fields copied as float. Only when isZoom is set
        /// are bars outside FirstDate to Dateend, both ends inclusive, dropped. For InDay data the
        /// window starts Period_range days before Dateend, so 30 means 30 days back. Other periods
        /// take the start from TAmodelEx.GetDate.
        /// </summary>
        private static System.Data.DataTable getDataTable_(List<_HLOCInfo> raw,DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            DateTime FirstDate;

            if(dp == DataPeriod.InDay)
            {
                FirstDate = Dateend.AddDays(-Period_range);
            }
            else
            {
                FirstDate = TAmodelEx.GetDate(raw);
            }

            System.Data.DataTable dt = new DataTable();
            dt.Columns.Add("ID", typeof(long));
            dt.Columns.Add("CompanyID", typeof(long));
            dt.Columns.Add("Count", typeof(long));
            dt.Columns.Add("Date", typeof(DateTime));
            dt.Columns.Add("Open", typeof(float));
            dt.Columns.Add("High", typeof(float));
            dt.Columns.Add("Low", typeof(float));
            dt.Columns.Add("Close", typeof(float));
            dt.Columns.Add("Change", typeof(float));
            dt.Columns.Add("Volume", typeof(long));
            dt.Columns.Add("AdjClose", typeof(float));

            int count = 0; 

            for (int i = 0; i < raw.Count; i++)
            {
                _HLOCInfo data = raw[i];

                if (isZoom)
                {
                    if (data.Date < FirstDate || data.Date > Dateend)
                    {
                        continue;
                    }
                }

                System.Data.DataRow row = dt.NewRow();
                row.BeginEdit();
                // Count numbers the kept rows 0, 1, 2 and so on, so it stays consecutive after
                // filtering. ID and CompanyID are left unset.
                row["Count"] = count++;
                row["Date"] = data.Date;
                row["Open"] = (float)data.Open;
                row["High"] = (float)data.High;
                row["Low"] = (float)data.Low;
                row["Close"] = (float)data.Close;
                row["Change"] = (float)data.Change;
                row["Volume"] = (float)data.Volume;
                // AdjClose holds Close minus Open, so an open of 1.20 and a close of 1.35 give
                // 0.15.
                row["AdjClose"] = (float)(data.Close - data.Open);
                row.EndEdit();

                dt.Rows.Add(row);
            }

            return dt;
        }

 
        /// <summary>
        /// Returns the table built by getDataTable_ with the same arguments.
        /// </summary>
        public static DataTable Create(List<_HLOCInfo> data, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            return getDataTable_(data, Dateend, Period_range, dp, isZoom);
        }

        /// <summary>
        /// Appends three controls to panel, in this order: a link that opens the symbol's chart,
        /// the last price, and the change.
        /// </summary>
        public static void AddHeaderChartLink(System.Web.UI.WebControls.Panel panel, SymbolInfo format, decimal Last, decimal Change)
        {
            LinkButton txt = new LinkButton();
            // Shows at most the first 14 characters of the long name. '...' and two non-breaking
            // spaces always follow, even when the name is shorter.
            txt.Text = format.Longname.Substring(0, Math.Min(14, format.Longname.Length))+"...&nbsp;&nbsp;";
            txt.ToolTip = "Chart " + format.Longname;

            txt.Font.Bold = true;
            txt.ForeColor = System.Drawing.Color.Gray;
            txt.Font.Size = System.Web.UI.WebControls.FontUnit.XXSmall;
            // The chart URL is a format string; {0} gets the HTML-encoded egalmeza counter and {1}
            // the target window name.
            txt.Attributes.Add("onclick", string.Format(MenuSystem.Charter.Dynamic.URL.Replace(
                MenuSystem.AdminRoot, ConfigInfo.RootPath),
                StringEx.EncodeHtml(format.Cntr_egalmeza),
                "charterhome"));
            panel.Controls.Add(txt);

            Label lbLast = new Label();
            lbLast.Text = " " + Last.ToString(UIInfo.PriceFormat);

            // Green for a rise and red for a fall, while zero keeps the default color. The change
            // label below uses the same rule.
            if (Change > 0)
            {
                lbLast.ForeColor = System.Drawing.Color.Green;
            }
            else if (Change < 0)
            {
                lbLast.ForeColor = System.Drawing.Color.Red;
            }

            lbLast.Font.Bold = true;
            lbLast.Font.Size = new System.Web.UI.WebControls.FontUnit(8);
            panel.Controls.Add(lbLast);

            Label lbChange = new Label();
            lbChange.Text = " " + Change.ToString(UIInfo.PriceFormat);
            if (Change > 0)
            {
                lbChange.ForeColor = System.Drawing.Color.Green;
            }
            else if (Change < 0)
            {
                lbChange.ForeColor = System.Drawing.Color.Red;
            }
            lbChange.Font.Bold = true;
            lbChange.Font.Size = new System.Web.UI.WebControls.FontUnit(8);
            panel.Controls.Add(lbChange);
        }

        /// <summary>
        /// Builds the HTML title table for a price chart. raw must hold at least one bar, because
        /// the latest bar supplies the price summary.
        /// </summary>
        public static string GetPriceTitle(UserSession us, UserType ut, SymbolInfo symformat, List<_HLOCInfo> raw, DateTime Dateend, int Day_range, int Width, DataPeriod dp, string ChartSize)
        {
            // Index of the last bar. For an empty raw it is -1, and the reads below throw.
            int count = raw.Count - 1;

            double Open = raw[count].Open;
            double High = raw[count].High;
            double Low = raw[count].Low;
            double Close = raw[count].Close;
            double Change = raw[count].Change;
            double Volume = raw[count].Volume;

            // Holds only the price summary at first. Title is reused below as the text of the last
            // cell in the finished table.
            string Title = string.Format("<b>C:</b> {0} <b>Chg:</b> {1} <b>O:</b> {2} <b>Hi:</b> {3} <b>Lo:</b> {4} <b>V:</b> {5}",
               Close.ToString(UIInfo.PriceFormat), Change.ToString(UIInfo.PriceFormat),
               Open.ToString(UIInfo.PriceFormat), High.ToString(UIInfo.PriceFormat),
               Low.ToString(UIInfo.PriceFormat), Volume.ToString(UIInfo.VolFormat));

            string desc = String.Empty;

            //Counter Last Svr goes here...

            ICounterLast _counter = new CounterLastSvr();
            // The company lookup is always made against KLSE1, whatever egalmeza the symbol comes
            // from.
            CounterInfo context = _counter.GetCounterInfo(EgalmezaId.KLSE, symformat.Cntr_code);
            ((IDisposable)_counter).Dispose();

            string CompanyName = context.Description;
            // An empty context.Url leaves only the scheme prefix, which selects the 'No website
            // provided' text.
            string Url = "http://" + context.Url;
            string CompanyWeb;

            if (Url != "http://")
                CompanyWeb = "<a href='' onclick='javascript:window.open(\"" + Url + "\");return false;'>" + Url + "</a>";
            else
                CompanyWeb = "No website provided";

            string Table = "52-week" + ": " + context.WeekLo.ToString(UIInfo.PriceFormat) + " to " + context.WeekHi.ToString(UIInfo.PriceFormat);

            DateTime tday;

            // Start date of the range shown, computed the same way as in getDataTable_.
            if(dp == DataPeriod.InDay)
            {
                tday = Dateend.AddDays(-Day_range);
            }
            else
            {
                tday = TAmodelEx.GetDate(raw);
            }

            string notice = String.Empty;

            Package o = new Package(us.PackageList);
            TimeSpan tspan=new System.TimeSpan();

            // tspan is set only when the user has a utEDTrial package or, failing that, a
            // Payasyougo package. Otherwise it stays zero and no notice is shown.
            if (us.PackageList.Length>0)
            {
                if (o.isFound(UserType.utEDTrial) == true)
                {
                    tspan = o.Current.Serviceexpiry - System.DateTime.Now;
                }
                else if (o.isFound(UserType.Payasyougo) == true)
                {
                    tspan = o.Current.Serviceexpiry - System.DateTime.Now;
                }
            }

            // Trial users with at least one whole day left get the orange notice, and anyone else
            // with 1 to 14 whole days left gets the yellow one. TimeSpan.Days truncates, so 36
            // hours left counts as 1 day and less than 24 hours gives no notice.
            if (us.PackageList.Length > 0 && (byte)o.Current.Usertype == (byte)UserType.utEDTrial && tspan.Days > 0)
            {
                notice = "<tr><td colspan='2' bgcolor='orange' height='20' style='color: white'><b>Your trial account will be expired in " + tspan.Days + " day(s)." +
                    " Download N Financial Reader for desktop charting.<br>Subscribe now for full features.</b><td><tr>";
            }
            else if (tspan.Days > 0 && tspan.Days < 15)
            {
                notice = "<tr><td colspan='2' bgcolor='yellow'>Your account will be expired in " + tspan.Days + " day(s). Goto Account Menu and Renew your account now.<td><tr>";
            }

            string FontString="FONT-SIZE: 8pt;";

            // Size codes: 'M' gives 7pt, 'S' gives 6pt, and any other value keeps 8pt.
            if (ChartSize == "M")
            {
                FontString = "FONT-SIZE: 7pt;";
            }
            else if (ChartSize =="S")
            {
                FontString = "FONT-SIZE: 6pt;";
            }

            // InDay gives '-day', InMonth gives '-month', and any other period gives '-week'.
            string g = dp == DataPeriod.InDay ? "-day" : "-week";
            g = dp ==DataPeriod.InMonth? "-month" : g;

            // The table width is Width minus 20. The period shows Day_range + 1 units, so
            // Day_range 29 on daily data reads '(30-day)'.
            Title="<table cellspacing=0, cellpadding=0 width="+(Width-20).ToString()+">"+notice+
                "<tr style='"+FontString+"'><td colspan='2'>"+
                "<b>" + CompanyName + "</b></td>" +
                "<td align='right'>"+CompanyWeb+"</td>" +
                "</tr>"+
                "<tr style='"+FontString+"'><td colspan='2'>" +
                tday.ToShortDateString() + " to " + Dateend.ToShortDateString() + " (" + (Day_range + 1) + g + ")" + " " + Title + "</td>"+
                "<td align='right' style='COLOR: navy'>" + 
                 "[" + Table + "]" + "</td>" +
                "</tr>"+
                "</table>";

            return Title;
        }
    }
}
