/*
 * Renders a fixed-width HTML table of top-trending counters from semicolon-delimited records. The
 * table opens with a titled header, followed by a column header row, one row per record and, for
 * user type 0, a subscribe row. In hidden mode the header stays visible and the rest is wrapped in
 * a div hidden until the title link calls toggleElement with the same id.
 */
using System;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Systems;

namespace GARDETOR.UI.Financial
{
	public class DefaultLoad
	{
		private const int const_width = 210;

		public DefaultLoad()
		{
		}

        /// <summary>
        /// Each array entry must hold at least six ';'-separated fields: counter, ISO code,
        /// egalmeza, close, volume and change. Fewer fields throw on indexing, and a non-numeric
        /// price, volume or change throws in Convert.ToDecimal.
        /// </summary>
        public static string FormatTrendTable(string[] array, string color, string title, int id, int Usertype, bool hidden, bool link)
        {
            // The title counts array.Length, so five records read "Top 5 … Counters". The anchor
            // gets an href and onclick only when hidden is set.
            string s = "<table style='FONT-SIZE: xx-small;' cellpadding='0' cellspacing='1' width='" + const_width.ToString() + "' >";
            s = StringEx.Append(s,
                "<tr bgcolor='" + color + "'>",
                    "<td colspan='4' height='20' align='center' style='color: white; bold: true'>",
                        "<a class='MENU' " + (!hidden ? "" : "href='' onclick=\"javascript:toggleElement(" + id.ToString() + ");return false;\"") + ">",
                            "<b>Top " + array.Length + " " + title + " Counters</b>",
                            hidden ? "<br>(Click to view)" : "",
                        "</a>",
                    "</td>",
                "</tr>");

            // Closes the header table and opens a hidden div, e.g. id 3 gives "element3", with a
            // second table inside. The closing branch at the end of the method must mirror this
            // choice.
            if (hidden)
            {
                s = StringEx.Append(s, "</table>");
                s = StringEx.Append(s, "<div id=\"element" + id.ToString() + "\" style=\"display:none\">");
                s = StringEx.Append(s, "<table style='FONT-SIZE: xx-small;' cellpadding='0' cellspacing='1' width='" + const_width.ToString() + "' >");
            }

            s = StringEx.Append(s,
                "<tr bgcolor='" + color + "' height='20'>",
                    "<td style='color: white; bold: true'>Counter</td>",
                    "<td style='color: white; bold: true'>Close</td>",
                    "<td style='color: white; bold: true'>Volume</td>",
                    "<td style='color: white; bold: true'>Change</td>",
                "</tr>");

            for (int i = 0; i < array.Length; i++)
            {
                string[] cntr = array[i].Split(';');
                string counter = cntr[0];
                string iso_code = cntr[1];
                string egalmeza = cntr[2];
                decimal close = Convert.ToDecimal(cntr[3]);
                decimal volume = Convert.ToDecimal(cntr[4]);
                decimal change = Convert.ToDecimal(cntr[5]);

                // The menu URL is formatted with the encoded exchange symbol as the first argument
                // and "toptrendchart" as the second. The anchor is used only when link is true.
                string url = MenuSystem.Charter.Dynamic.URL.Replace(MenuSystem.AdminRoot, ConfigInfo.RootPath);
                string exch = StringEx.EncodeHtml(new SymbolInfo(counter, iso_code, egalmeza).Cntr_egalmeza);
                url = string.Format(url, exch, "toptrendchart");
                url = StringEx.Append("<a href=\"\" onclick=\"", url, "\">", counter, "</a>");

                // A negative change colors both the close and change cells red.
                s = StringEx.Append(s,
                        "<tr>",
                            "<td>", (link ? url : counter), "</td>",
                            "<td align='right' ", (change < 0 ? "style='COLOR: red'" : ""), ">", close.ToString(UIInfo.PriceFormat), "</td>",
                            "<td align='right'>", volume.ToString(UIInfo.VolFormat), "</td>",
                            "<td align='right' ", (change < 0 ? "style='COLOR: red'" : ""), ">", change.ToString(UIInfo.PriceFormat), "</td>",
                        "</tr>");
            }

            if (Usertype == 0)
            {
                s = StringEx.Append(s,
                    "<tr bgcolor='",color,"'>",
                        "<td colspan='4' height='20' style='color: white; bold: true'><b>Subscribe now for more</b></td>",
                    "</tr>");
            }

            // When hidden is set, both the inner table and the wrapping div opened earlier are
            // closed.
            if (hidden)
            {
                s = StringEx.Append(s, "</table>");
                s = StringEx.Append(s, "</div>");
            }
            else
            {
                s = StringEx.Append(s, "</table>");
            }

            return s;
        }
	}
}
