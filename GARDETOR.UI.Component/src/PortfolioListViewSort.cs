/*
 * Orders portfolio rows for a ListView by Column and Ascending. Column 0 compares text, and the
 * other columns compare numbers recovered from the subitem text.
 */
namespace GARDETOR.UI.Component {
  using System;
  using System.Windows.Forms;
  using System.Collections;

  using GARDETOR.Data.Financial;
  using GARDETOR.Systems;
  using GARDETOR.Controls;

  internal sealed class PortfolioListViewSort : IComparer {
    public int Column = 0;
    public bool Ascending = true;

    public PortfolioListViewSort() {

    }

    public int Compare(Object x, Object y) {
      ListViewItem svX = (ListViewItem)x;
      ListViewItem svY = (ListViewItem)y;

      if (Column == 0) {
        //handle string 
        string X = svX.SubItems[Column].ToString();
        // The whole ToString() text is compared, but the shared "ListViewSubItem: {" prefix leaves
        // the names to decide the order.
        string Y = svY.SubItems[Column].ToString();
        if (Ascending) {
          return string.Compare(X, Y);
        } else {
          return -string.Compare(X, Y);
        }
      }

      // A row lacking the column gets -9999, so it sorts as the smallest value.
      decimal X1 = (Column < svX.SubItems.Count) ? getItemValue(svX.SubItems[Column].ToString()) : -9999;
      decimal Y1 = (Column < svY.SubItems.Count) ? getItemValue(svY.SubItems[Column].ToString()) : -9999;

      if (Ascending) {
        if (X1 < Y1) {
          // Only the sign of the result matters here; -9999 puts x first.
          return -9999;
        } else if (X1 == Y1) {
          return 0;
        } else {
          return 1;
        }
      } else {
        if (X1 > Y1) {
          return -9999;
        } else if (X1 == Y1) {
          return 0;
        } else {
          return 1;
        }
      }
    }

    private decimal getItemValue(string x) {

      if (string.IsNullOrEmpty(x)) {
        return -9999;
      }

      int a = 0;
      // Counts characters back to the last '{'. The substring then drops the final character,
      // leaving the text inside the braces of ListViewSubItem.ToString(), for example "12.5%" from
      // "ListViewSubItem: {12.5%}".
      for (int i = x.Length - 1; i >= 0; --i) {
        if (x[i] == '{') {
          break;
        } else {
          a++;
        }
      }
      string z = x.Substring(x.Length - a, a - 1);

      z = z.Replace(",", string.Empty);
      z = z.Replace("%", string.Empty);

      // Throws FormatException when the remaining text is not a number.
      return decimal.Parse(z);
    }
  }
}
