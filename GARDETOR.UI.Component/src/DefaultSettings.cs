using System;
using System.Drawing;
using System.IO;

using GARDETOR.Systems.Profile;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// What the settings dialog gets from the caller and gives back.
    /// </summary>
    public sealed class SettingsInfo
    {
        private string pagenamestring_ = string.Empty;
        private string pagetextstring_ = string.Empty;
        private string historyvwvalue_ = string.Empty;
        private bool isclearhistory_ = false;

        /// <summary>
        /// Comma list of the side panel page names, in order.
        /// </summary>
        public string pageNameString
        {
            get { return pagenamestring_; }
            set { pagenamestring_ = value; }
        }

        /// <summary>
        /// Comma list of the side panel page captions, parallel to pageNameString.
        /// </summary>
        public string pageTextString
        {
            get { return pagetextstring_; }
            set { pagetextstring_ = value; }
        }

        public string HistoryVwValue
        {
            get { return historyvwvalue_; }
            set { historyvwvalue_ = value; }
        }

        public bool isClearHistory
        {
            get { return isclearhistory_; }
            set { isclearhistory_ = value; }
        }
    }

    /// <summary>
    /// The program's default settings: the values LocalConfig falls back to, written into a new
    /// settings.xml by Create, and offered by the settings dialog's Default button.
    /// </summary>
    public sealed class DefaultSettings
    {
        public bool ChartIsGrid { get { return false; } }
        public bool ChartIsMulti { get { return false; } }
        public decimal ChartPages { get { return 5; } }
        public bool ChartInfoHide { get { return false; } }
        public bool ToolBarDraw { get { return true; } }
        public bool ToolBarChart { get { return true; } }
        public int WeekHiLoUser { get { return 45; } }
        public int QuoteHistPrice { get { return 60; } }
        public bool NotesIsSupport { get { return true; } }
        public bool isTickerSideView { get { return true; } }
        public bool isHistoryVw { get { return false; } }
        public decimal HistoryVwCount { get { return 15; } }
        public bool isStockScan { get { return true; } }
        public int PriceChgPercHilite { get { return 5; } }
        public decimal DaysInMonth { get { return 30; } }
        public bool isPortfolio { get { return true; } }
        public bool ListTradeDone { get { return false; } }
        public int ChartColorSMA { get { return Color.Gainsboro.ToArgb(); } }
        public int ChartColorEMA { get { return Color.LightBlue.ToArgb(); } }
        public bool FundIsSearch { get { return false; } }
        public decimal DasbListLimit { get { return 50; } }
        public bool DrawFixedLabel { get { return false; } }

        private static string settingsFile_
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "settings.xml"); }
        }

        private static string yn_(bool value)
        {
            return value ? "Y" : "N";
        }

        /// <summary>
        /// Writes settings.xml with the defaults when the working folder has none; an existing
        /// file is left as it is.
        /// </summary>
        public void Create()
        {
            string file = settingsFile_;
            if (File.Exists(file))
                return;

            // each Set saves the file, the first one creates it
            Xml settings = new Xml(file);
            settings.Set("appSettings", "ChartIsGrid", yn_(ChartIsGrid));
            settings.Set("appSettings", "ChartMulti", yn_(ChartIsMulti));
            settings.Set("appSettings", "ChartPages", ChartPages.ToString());
            settings.Set("appSettings", "ChartInfoHide", yn_(ChartInfoHide));
            settings.Set("appSettings", "ToolBarDraw", yn_(ToolBarDraw));
            settings.Set("appSettings", "ToolBarChart", yn_(ToolBarChart));
            settings.Set("appSettings", "WeekHiLoUser", WeekHiLoUser.ToString());
            settings.Set("appSettings", "QuoteHistPrice", QuoteHistPrice.ToString());
            settings.Set("appSettings", "NotesIsSupport", yn_(NotesIsSupport));
            settings.Set("appSettings", "isTickerSideView", yn_(isTickerSideView));
            settings.Set("appSettings", "isHistoryVw", yn_(isHistoryVw));
            settings.Set("appSettings", "HistoryVwSize", HistoryVwCount.ToString());
            settings.Set("appSettings", "isStockScan", yn_(isStockScan));
            settings.Set("appSettings", "PriceChgPercHilite", PriceChgPercHilite.ToString());
            settings.Set("appSettings", "DaysInMonth", DaysInMonth.ToString());
            settings.Set("appSettings", "isPortfolio", yn_(isPortfolio));
            settings.Set("appSettings", "ListTradeDone", yn_(ListTradeDone));
            settings.Set("appSettings", "ChartColorSMA", ChartColorSMA.ToString());
            settings.Set("appSettings", "ChartColorEMA", ChartColorEMA.ToString());
            settings.Set("appSettings", "FundIsSearch", yn_(FundIsSearch));
            settings.Set("appSettings", "DasbListLimit", DasbListLimit.ToString());
            settings.Set("appSettings", "DrawFixedLabel", yn_(DrawFixedLabel));
        }

        /// <summary>
        /// Replaces settings.xml by a default one, keeping the user's login and licence values.
        /// </summary>
        public void Reset(string Email, string Password, string RegisterKey, string RegUserType)
        {
            string file = settingsFile_;
            if (File.Exists(file))
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
            Create();

            LocalConfig config = new LocalConfig();
            config.general.UserEmail = Email;
            config.general.UserPassword = Password;
            config.prop.AppRegisterKey = RegisterKey;
            config.prop.AppRegUserType = RegUserType;
        }
    }
}
