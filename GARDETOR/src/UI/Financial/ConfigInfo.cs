/*
 * Exposes application settings as static properties. Most string properties read their key once
 * and keep it in a static field, but an empty value is read again on the next get. The format
 * properties look their key up on every call and fall back to a built-in default. The two size
 * properties reread their key each time and keep the last parsed number.
 */
using System;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// ConfigInfo class.
    /// </summary>
    [Serializable]
    public sealed class ConfigInfo
    {
        #region Private Fields
        private static string authservername_ = string.Empty;
        private static string systemid_ = string.Empty;
        private static string portalname_ = string.Empty;
        private static string resourcename_ = string.Empty;
        private static string companyurl_ = string.Empty;
        private static string rootserver_ = string.Empty;
        private static string rootpath_ = string.Empty;
        private static string imgpath_ = string.Empty;
        private static string showchart_ = string.Empty;
        /// <summary>
        /// The value 10 doubles as the not-yet-read marker for SessionMins.
        /// </summary>
        private static double _sessionMins = 10;
        private static string rowhighlightcolor_ = string.Empty;
        private static int chatboardsize_ = 20;
        private static int summarychartsize_ = 30;
        #endregion

        #region Public Properties
        public static string AuthServerName
        {
            get
            {
                // For a missing key the AppSettings indexer returns null, so ToString throws
                // NullReferenceException. The same holds for every cached string property below.
                if (string.IsNullOrEmpty(authservername_))
                    authservername_ = System.Configuration.ConfigurationSettings.AppSettings["AuthServerName"].ToString();
                return authservername_;
            }
        }
        public static string SystemID
        {
            get
            {
                if (string.IsNullOrEmpty(systemid_))
                    systemid_ = System.Configuration.ConfigurationSettings.AppSettings["SystemID"].ToString();
                return systemid_;
            }
        }
        public static string PortalName
        {
            get
            {
                if (string.IsNullOrEmpty(portalname_))
                    portalname_ = System.Configuration.ConfigurationSettings.AppSettings["PortalName"].ToString();
                return portalname_;
            }
        }
        public static string ResourceName
        {
            get
            {
                if (string.IsNullOrEmpty(resourcename_))
                    resourcename_ = System.Configuration.ConfigurationSettings.AppSettings["ResourceName"].ToString();
                return resourcename_;
            }
        }
        public static string CompanyURL
        {
            get
            {
                if (string.IsNullOrEmpty(companyurl_))
                    companyurl_ = System.Configuration.ConfigurationSettings.AppSettings["CompanyURL"].ToString();
                return companyurl_;
            }
        }
        public static string RootServer
        {
            get
            {
                if (string.IsNullOrEmpty(rootserver_))
                    rootserver_ = System.Configuration.ConfigurationSettings.AppSettings["RootServer"].ToString();
                return rootserver_;
            }
        }
        public static string RootPath
        {
            get
            {
                if (string.IsNullOrEmpty(rootpath_))
                    rootpath_ = System.Configuration.ConfigurationSettings.AppSettings["RootPath"].ToString();
                return rootpath_;
            }
        }
        public static string ImagePath
        {
            get
            {
                if (string.IsNullOrEmpty(imgpath_))
                    imgpath_ = System.Configuration.ConfigurationSettings.AppSettings["ImagePath"].ToString();
                return imgpath_;
            }
        }
        public static bool ShowChart
        {
            get
            {
                if (string.IsNullOrEmpty(showchart_))
                    showchart_ = System.Configuration.ConfigurationSettings.AppSettings["ShowChart"].ToString();
                // Only an exact, case-sensitive Y counts as true; y or Yes give false.
                return (showchart_=="Y");
            }
        }

        public static double SessionMins
        {
            get
            {
                if (_sessionMins == 10)
                    _sessionMins = Convert.ToDouble(System.Configuration.ConfigurationSettings.AppSettings["SessionMins"].ToString());
                return _sessionMins;
            }
        }
        #endregion
        
        #region GetConfig
        /// <summary>
        /// Unlike the cached properties, this looks the key up on every call. It returns Default
        /// only when the key is absent; an empty configured value is returned as is.
        /// </summary>
        private static string getConfig_(string TagName, string Default)
        {
            if (System.Configuration.ConfigurationSettings.AppSettings[TagName] == null)
                return Default;
            return System.Configuration.ConfigurationSettings.AppSettings[TagName].ToString();
        }
        
        public static string DateFormat { get { return getConfig_("DateFormat", "d/M/yy"); } }
        /// <summary>
        /// Group-separated whole numbers: under a comma-grouping culture, 1234.6 formats as 1,235.
        /// </summary>
        public static string RoundFormat { get { return getConfig_("RoundFormat", "###,##0"); } }
        public static string Dec2Format { get { return getConfig_("Dec2Format", "###,##0.00"); } }
        /// <summary>
        /// Shows one to three decimals: 2.5 gives 2.5 and 2.12345 gives 2.123.
        /// </summary>
        public static string Dec3Format { get { return getConfig_("Dec3Format", "###,##0.0##"); } }
        public static string RowHighlightColor
        {
            get
            {
                if (string.IsNullOrEmpty(rowhighlightcolor_))
                    rowhighlightcolor_ = System.Configuration.ConfigurationSettings.AppSettings["RowHighlightColor"].ToString();
                return rowhighlightcolor_;
            }
        }
        public static int ChatBoardSize
        {
            get
            {
                // When the key is present, its value is parsed on every get. Convert.ToInt16
                // throws OverflowException above 32767 and FormatException for non-numeric text.
                // When the key is absent, the last parsed value is returned, which starts at 20.
                if (System.Configuration.ConfigurationSettings.AppSettings["ChatBoardSize"] == null)
                    return chatboardsize_; //Default is 20..
                else
                    chatboardsize_ = Convert.ToInt16(System.Configuration.ConfigurationSettings.AppSettings["ChatBoardSize"]);
                return chatboardsize_;
            }
        }
        public static int SummaryChartSize
        {
            get
            {
                // Follows the same rules as ChatBoardSize, with 30 as the starting value.
                if (System.Configuration.ConfigurationSettings.AppSettings["SummaryChartSize"] == null)
                    return summarychartsize_; //Default is 30..
                else
                    summarychartsize_ = Convert.ToInt16(System.Configuration.ConfigurationSettings.AppSettings["SummaryChartSize"]);
                return summarychartsize_;
            }
        }
        #endregion
    }
}
