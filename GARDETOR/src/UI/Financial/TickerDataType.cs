/*
 * Names the date, open, high, low, close and volume fields of ticker data.
 */
using System.Windows.Forms;

namespace GARDETOR.UI.Financial
{
    public enum TickerDataType
    {
        Date,
        Open,
        High,
        Low,
        Close,
        Volume
    }
}
