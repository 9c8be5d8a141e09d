/*
 * Byte-backed enumeration of configuration categories, with All as zero and the other three
 * numbered 1 to 3.
 */
using GARDETOR.Systems;
using GARDETOR.Systems.Profile;
using GARDETOR.Systems.Security;

using _extn = GARDETOR.Systems.StringEx;

namespace GARDETOR.Proxy.Metabase
{
    #region Supporting

    public enum ConfigType : byte
    {
        All = 0,
        General = 1,
        Folder = 2,
        Dashboard = 3
    }
    #endregion
}
