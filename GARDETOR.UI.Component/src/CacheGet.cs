/*
 * Byte-backed enum of three cache retrieval choices: all, day or week, numbered 0 to 2.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

using GARDETOR.Data.Financial;

using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;

namespace GARDETOR.UI.Component
{
    public enum CacheGet : byte 
    {
        cgAll = 0,
        cgDay = 1,
        cgWeek = 2 
    }
}
