/*
 * Exposes the application-wide price and volume formatting settings as static properties forwarded
 * from AppInfo, and checks the current web request's user agent.
 */
using GARDETOR.Systems;
using System.Web;

namespace GARDETOR.UI.Financial
{
    public sealed class UIInfo
    {
        public UIInfo()
        {
        }
        public static string PriceFormat
        {
            get
            {
                return GARDETOR.Data.Financial.AppInfo.PriceFormat;
            }
        }
        public static int PriceDecimal
        {
            get
            {
                return GARDETOR.Data.Financial.AppInfo.PriceDecimal;
            }
        }
        public static string VolFormat
        {
            get
            {
                return GARDETOR.Data.Financial.AppInfo.VolFormat;
            }
        }
        public static bool isDotnet2Installed
        {
            get
            {
                // This needs a current HttpContext, so it applies only while a web request is
                // being served. It returns true when the agent string passes the In check for NET
                // CLR 2.0.
                string request = HttpContext.Current.Request.ServerVariables["HTTP_USER_AGENT"];
                if (request.In("NET CLR 2.0"))
                    return true;
                return false;
            }
        }
    }

}
