/*
 * Holds fixed user-facing message texts as string constants; several contain \n line breaks, so
 * they display as multi-line text.
 */
namespace GARDETOR.Proxy.Metabase
{
    public sealed class FRMessage
    {
        public const string AccountUsed = "Your account are currently used in other remote location.\nPlease logout and login again (this will logout the remote user)";
        public const string NotConnected = "Connection to our servers was not proper.\nIP is logged and will be automatically reported.";
        public const string NoUserEmail = "Please setup Options|Settings|User Account|Email before proceed.";
        public const string NoChart = "No active chart available to perform this function.";
        public const string NoData = "No data available for selected period";
        public const string NoTickerInfo = "Ticker details unavailable";
        public const string InvalidDomain = "Temporary unable to establish connection with remote server.\nPlease try again later.";
        public const string AppHacked = "Application hacked, please download and install again.";
        /// <summary>
        /// Format string whose {0} placeholder takes the saved profile's name, as in
        /// string.Format(LimitedProfile, name).
        /// </summary>
        public const string LimitedProfile = "Freeware version has limited useable profiles.\nProfile [{0}] saved.";
    }
}
