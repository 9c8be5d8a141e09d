/*
 * Keeps local settings in a settings.xml file in the current directory and exposes them as typed
 * properties grouped into nested settings classes. BaseReaderConfig supplies the read and write
 * helpers: most getters pass a tag, a default and their own backing field, the file is read only
 * while that field is empty, and setters write the tag and then refresh the field. LocalConfig
 * holds one instance of each group, and because each instance caches separately, Reload replaces
 * instances to force fresh reads. Static members hold the licence flag and the logged-on user
 * type, which the nested classes read directly.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;

using GARDETOR.Systems;
using GARDETOR.Systems.Profile;
using GARDETOR.Systems.Security;
using GARDETOR.Data.Financial;

namespace GARDETOR.Proxy.Metabase
{
    /// <summary>
    /// Base for every settings group. Each derived instance has its own settings-path cache and its
    /// own backing fields, so two instances of the same group can hold different cached values
    /// until one is recreated.
    /// </summary>
    public class BaseReaderConfig
    {
        /// <summary>
        /// Filled on first use of SettingsFile and never reset, so later changes of the current
        /// directory do not move this instance's settings file.
        /// </summary>
        private string settingsfile_;
        /// <summary>
        /// Cache for PluginFolder; it stays empty until the first read.
        /// </summary>
        private string plugin_;

        /// <summary>
        /// Returns var when it is non-empty; otherwise it reads the tag from the file and stores
        /// the result in var. A result that is empty, such as a missing tag with an empty default,
        /// is not cached, so the file is opened again on every call.
        /// </summary>
        protected string read_(string Tag, string Default, ref string var)
        {
            string value = Default;
            if (!string.IsNullOrEmpty(var)) return var;
            value = read_(Tag, Default);
            var = value;
            return value;
        }
        /// <summary>
        /// Reads one tag without caching. A missing settings file returns the default. A tag for
        /// which Get returns null also keeps the default; otherwise the stored value's string form
        /// is returned, even when that string is empty.
        /// </summary>
        protected string read_(string Tag, string Default)
        {
            string value = Default;
            string file = SettingsFile;
            if (!File.Exists(file)) return Default;
            // A new profile object is created for each uncached read.
            GARDETOR.Systems.Profile.Xml settings = new Systems.Profile.Xml(file);
            if (settings.Get(Tag) != null) value = settings.Get(Tag).ToString();
            return value;
        }
        /// <summary>
        /// The cached field changes only when write_ returns true; when the file is missing, the
        /// cache keeps its old value.
        /// </summary>
        protected void write_(string Tag, string Value, ref string var)
        {
            if (write_(Tag, Value)) var = Value;
        }
        /// <summary>
        /// Writes the tag under the appSettings section. A missing file shows a message box and
        /// returns false; a read-only file shows a message box instead of writing.
        /// </summary>
        protected bool write_(string Tag, string Value)
        {
            string file = SettingsFile;
            if (File.Exists(file))
            {
                FileInfo fi = new FileInfo(file);
                // FileAttributes.ToString() lists the flags that are set, e.g. "ReadOnly,
                // Archive", which contains "readonly" once lowercased, so this is true whenever
                // the ReadOnly flag is set.
                bool reset = fi.Attributes.ToString().ToLower().IndexOf("readonly") >= 0;
                if(reset)System.Windows.Forms.MessageBox.Show("Setting file is protected: " + file + "\nPlease unprotect the file.");
                else
                {
                    GARDETOR.Systems.Profile.Xml settings = new Systems.Profile.Xml(file);
                    settings.Set("appSettings", Tag, Value);
                }
                return true;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Settings file not found: " + file);
                return false;
            }
        }
        /// <summary>
        /// Encodes a bool as the Y/N text that the boolean getters compare with "Y"; any stored
        /// text other than "Y" reads back as false.
        /// </summary>
        protected string gBool_(bool value)
        {
            if (!value) return "N"; else return "Y";
        }

        protected string SettingsFile
        {
            get
            {
                if (string.IsNullOrEmpty(settingsfile_)) settingsfile_ = Path.Combine(Directory.GetCurrentDirectory(), "settings.xml");
                return settingsfile_;
            }
        }
        /// <summary>
        /// Unlike SettingsFile, this is recomputed on every call, so it follows the current
        /// directory; it is not read from the file.
        /// </summary>
        protected string DataFolder
        {
            get
            {
                return Path.Combine(Directory.GetCurrentDirectory(), "data");
            }
        }
        /// <summary>
        /// Read from the PluginFolder tag, defaulting to a plugins subfolder of the current
        /// directory, and cached in plugin_ after the first non-empty read.
        /// </summary>
        protected string PluginFolder
        {
            get
            {
                return read_("PluginFolder", Path.Combine(Directory.GetCurrentDirectory(), "plugins"), ref plugin_);
            }
        }
    }

    /// <summary>
    /// Holds one instance of each settings group as a public field; callers reach settings through
    /// these fields, so replacing a field discards that group's cached values.
    /// </summary>
    public sealed class LocalConfig: BaseReaderConfig
    {
        public Properties prop;
        public GeneralSettings general;
        public FolderSettings folder;
        public ChartSettings chart;
        public PortfolioSettings portfolio;
        public DashboardSettings dashb;

        public LocalConfig() { Initialize(); }

        /// <summary>
        /// Creates fresh instances of all six groups; no file is read here, because each property
        /// reads lazily on first access.
        /// </summary>
        public void Initialize()
        {
            prop      = new Properties();
            general   = new GeneralSettings();
            folder    = new FolderSettings();
            chart     = new ChartSettings();
            portfolio = new PortfolioSettings();
            dashb     = new DashboardSettings();
        }
        /// <summary>
        /// Has the same effect as Initialize: the new instances have empty caches, so the next
        /// property access rereads settings.xml and picks up values written by other instances or
        /// edited outside the program.
        /// </summary>
        public void Reload()
        {
            prop      = new Properties();
            general   = new GeneralSettings();
            folder    = new FolderSettings();
            chart     = new ChartSettings();
            portfolio = new PortfolioSettings();
            dashb     = new DashboardSettings();
        }
        /// <summary>
        /// Recreates only the named group for General, Folder and Dashboard; any other value falls
        /// through to Reload and rebuilds every group.
        /// </summary>
        public void Reload(ConfigType ct)
        {
            switch (ct)
            {
                case ConfigType.General:   general   = new GeneralSettings(); break;
                case ConfigType.Folder:    folder    = new FolderSettings();  break;
                case ConfigType.Dashboard: dashb     = new DashboardSettings();  break;
                default:                   Reload(); break;
            }
        }

        #region Licence Property
        /// <summary>
        /// Static, so the licence state is shared by all LocalConfig instances; it stays false
        /// until Validate succeeds.
        /// </summary>
        static bool isvalidated_ = false;
        /// <summary>
        /// Static user type of the logged-on user. The nested settings classes read it directly,
        /// which C# allows because nested types can access the enclosing type's private members. It
        /// holds the enum's default value until LogonUserType is set.
        /// </summary>
        static UserType ut_;

        /// <summary>
        /// Decrypts the argument with Encryption64 and sets the flag to true only when the result
        /// equals the expected marker text. Any other result sets it to false, so a failed call
        /// also clears an earlier success.
        /// </summary>
        public static void Validate(string validate)
        {
            Encryption64 enc = new Encryption64();
            string s = enc.Decrypt(validate, "");
            if (s == "_connect_ok$_") { isvalidated_ = true; return; }
            isvalidated_ = false;
        }
        public static bool isValidated
        {
            get { return isvalidated_; }
        }
        public static UserType LogonUserType
        {
            get { return ut_; }
            set { ut_ = value; }
        }
        public static string ProductName
        {
            get { return "N Financial Reader"; }
        }
        public static string ProductGenName
        {
            get { return "N Financial ..."; }
        }
        /// <summary>
        /// Maps the user type to a grade label: utEDFree and utEDTrial each get their own text, and
        /// every other type gets the paid label.
        /// </summary>
        public static string ProductGrade
        {
            get
            {
                string PGrade = "Standard";
                if (ut_ == UserType.utEDFree) PGrade = "Freeware";
                else if (ut_ == UserType.utEDTrial) PGrade = "Standard (Trial)";
                else PGrade = "Paid copy";
                return PGrade;
            }
        }
        public static string ProductSyncName
        {
            get { return "N Financial DataSync"; }
        }
        public static string PhysicalUrl
        {
            get { return "http://mirror.contoso.example"; }
        }
        public static string CompanyUrl
        {
            get { return "http://www.contoso.example"; }
        }
        public static string CompanyCopyright
        {
            get { return "Copyright (c) 2011 Contoso Ltd"; }
        }
        #endregion

        #region SubClass Settings

        /// <summary>
        /// Local Properties
        /// </summary>
        public sealed class Properties : BaseReaderConfig
        {
            /// <summary>
            /// Backing caches for the read_/write_ pairs below, one per stored setting.
            /// </summary>
            private string apppost_, appsearchpos_, appsearchstyle_, appregbak_, appregkey_, appregusertype_, lwinwidth_, indUnleased_;
            /// <summary>
            /// Numeric limits are kept as string constants and parsed by the getters below.
            /// </summary>
            private const string scansize = "10", freedailyticker = "1855", freeprofilesize="4";
            public const string WebclientSettingsPath = "C:/Program Files/Contoso/Webclient";

            /// <summary>
            /// The executable's folder, which can differ from the current directory used for
            /// settings.xml.
            /// </summary>
            public string FrSettingsPath{ get { return Application.StartupPath; } }
            public string RegisteredId
            {
                get{ return WindowsIdentity.GetCurrent().Name; }
            }
            /// <summary>
            /// Checks the raw-data count only for utEDTrial, Sync and Demo users. With at least one
            /// zip file the message offers conversion and true is returned; with none, a
            /// no-conversion message is set and false is returned. Other user types get an empty
            /// message and false.
            /// </summary>
            public bool isConvertRawMenu(out string Message)
            {
                bool cnvt = false;
                if (ut_ == UserType.utEDTrial || ut_ == UserType.Sync || ut_ == UserType.Demo)
                {
                    int s = rawFilesCount_;
                    if (s > 0) { Message = "Convert Raw Data"; cnvt = true; }
                    else Message = "No Raw Data Need Conversion";
                }
                else Message = string.Empty;
                return cnvt;
            }
            private int rawFilesCount_
            {
                get
                {
                    int count = 0;
                    // Counts .zip files directly in the current directory, not in subfolders or in
                    // the data folder.
                    count = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.zip").Length;
                    return count;
                }
            }

            /// <summary>
            /// Parses the scansize constant; the exception is thrown only if that text is not an
            /// integer. FreeDailyTicker and FreeProfileSize below work the same way.
            /// </summary>
            public int TrialScanSize
            {
                get
                {
                    int scan = 10;
                    if (int.TryParse(scansize, out scan)) return scan;
                    throw new Exception("Application hacked, please download and install again.");
                }
            }
            public int FreeDailyTicker
            {
                get
                {
                    int scan = 1855;
                    if (int.TryParse(freedailyticker, out scan)) return scan;
                    throw new Exception("Application hacked, please download and install again.");
                }
            }
            public int FreeProfileSize
            {
                get
                {
                    int size;
                    if (int.TryParse(freeprofilesize, out size)) return size;
                    throw new Exception("Application hacked, please download and install again.");
                }
            }
            /// <summary>
            /// True only for utEDTrial, Sync or Demo users when at least one .gid file exists in
            /// the data folder.
            /// </summary>
            public bool isOfflineData
            {
                get {
                    if (ut_ == UserType.utEDTrial || ut_ == UserType.Sync || ut_ == UserType.Demo)
                    {
                        int s = offlineFilesCount_;
                        return s > 0;
                    }
                    return false;
                }
            }
            private int offlineFilesCount_
            {
                get
                {
                    int count = 0;
                    // Uses the base DataFolder (the data subfolder of the current directory), not
                    // the folder configured in FolderSettings; a missing folder gives 0 instead of
                    // an exception.
                    if(Directory.Exists(DataFolder)) count = Directory.GetFiles(DataFolder, "*.gid").Length;
                    return count;
                }
            }

            /// <summary>
            /// Stored as four semicolon-separated numbers as plain text; the default applies when
            /// the tag is missing.
            /// </summary>
            public string AppPosition
            {
                get { return read_("AppPosition", "1;1;1010;710", ref apppost_); }
                set { write_("AppPosition", value, ref apppost_); }
            }
            public string AppSearchPosition
            {
                get { return read_("AppSearchPosition", "1;1;800;500", ref appsearchpos_); }
                set { write_("AppSearchPosition", value, ref appsearchpos_); }
            }
            public string AppSearchStyle
            {
                get { return read_("AppSearchStyle", "D", ref appsearchstyle_); }
                set { write_("AppSearchStyle", value, ref appsearchstyle_); }
            }
            public string AppRegisterBak
            {
                get { return read_("AppRegisterBak", string.Empty, ref appregbak_); }
                set { write_("AppRegisterBak", value, ref appregbak_); }
            }
            public string AppRegisterKey
            {
                get { return read_("AppRegisterKey", string.Empty, ref appregkey_); }
                set { write_("AppRegisterKey", value, ref appregkey_); }
            }
            public string AppRegUserType
            {
                get { return read_("AppRegUserType", string.Empty, ref appregusertype_); }
                set { write_("AppRegUserType", value, ref appregusertype_); }
            }
            public int LeftWindowWidth
            {
                // int.Parse throws FormatException if the file holds empty or non-numeric text for
                // this tag; the default 210 applies only when the tag is absent.
                get { return int.Parse(read_("LeftWindowWidth", "210", ref lwinwidth_)); }
                set { write_("LeftWindowWidth", value.ToString(), ref lwinwidth_); }
            }
            public bool IndUnleashed
            {
                // Read-only: there is no setter, so this flag changes only by editing the file.
                get { return read_("IndUnleashed", "N", ref indUnleased_) == "Y"; }
            }
        }
                
        /// <summary>
        /// Local folder settings
        /// </summary>
        public sealed class FolderSettings : BaseReaderConfig
        {
            private string datafolder_, impsource_, impformat_, impcolsep_, impsuplog_;
            private string metaeodfolder_, metaeodforex_;

            /// <summary>
            /// The configured data folder, defaulting to the base data subfolder. Once cached, it
            /// no longer follows changes of the current directory, unlike base.DataFolder.
            /// </summary>
            public string DataFolder
            {
                get { return read_("DataFolder", base.DataFolder, ref datafolder_);}
                set{write_("DataFolder", value, ref datafolder_);}
            }
            public string PluginFolder
            {
                // Makes the base class's cached plugin folder public.
                get { return base.PluginFolder; }
            }

            public string PluginIndicator{ get{ return StringEx.Add(PluginFolder, Path.DirectorySeparatorChar, "GARDETOR.Plugin.Indicator.dll"); } }
            /// <summary>
            /// Makes the protected path public; it returns this FolderSettings instance's own
            /// cached path.
            /// </summary>
            public string SettingsFile { get { return base.SettingsFile; } }
            /// <summary>
            /// Built from the configured DataFolder, e.g. a DataFolder of "data" on Windows gives
            /// data\$INDEX.gid.
            /// </summary>
            public string IndexFile    { get { return DataFolder + Path.DirectorySeparatorChar + "$INDEX.gid"; } }

            public string ImportSource
            {
                get { return read_("ImportSource", string.Empty, ref impsource_); }
                set { write_("ImportSource", value, ref impsource_); }
            }
            public string ImportFormat
            {
                get { return read_("ImportFormat", string.Empty, ref impformat_); }
                set { write_("ImportFormat", value, ref impformat_); }
            }
            public string ImportColSeparator
            {
                get { return read_("ImportColSeparator", ",", ref impcolsep_); }
                set { write_("ImportColSeparator", value, ref impcolsep_); }
            }
            /// <summary>
            /// The setter writes Y/N inline rather than through gBool_, with the same encoding.
            /// </summary>
            public bool ImportSuppressLog
            {
                get{ return read_("ImportSuppressLog", "N", ref impsuplog_) == "Y"; }
                set{write_("ImportSuppressLog", value?"Y":"N", ref impsuplog_);}
            }
            
            public string MetaEodFolder
            {
                // This fixed absolute path is used when the tag is missing.
                get { return read_("MetaEodFolder", "C:/Metastock_data", ref metaeodfolder_); }
                set { write_("MetaEodFolder", value, ref metaeodfolder_); }
            }
            public string MetaEodForexFolder
            {
                get { return read_("MetaEodForexFolder", "C:/Metastock_eod_forex", ref metaeodforex_); }
                set { write_("MetaEodForexFolder", value, ref metaeodforex_); }
            }
        }

        /// <summary>
        /// Local chart settings
        /// </summary>
        public sealed class ChartSettings : BaseReaderConfig
        {
            /// <summary>
            /// Backing caches, one per property below, each filled on its getter's first non-empty
            /// read.
            /// </summary>
            private string panelvisible_, defaprofile_, infopost_, infohide_, ismulti_, chartpages_, isblack_, isgrid_, iscrosshair_, iscompress_, islog_;
            private string winrange_, indorder_, prcheight_, indheight_;
            private string colorbg_, colorsma_, colorema_;
            private string issupportnote_, isminnotes_, notesht_;
            private string wkhilouser_, quotehistprc_;
            private string tickerlisttype_, tickernewperiod_;
            private string tbdraw_, tbchart_, drawfixlabel_;
            private string watchlisttop_;

            public bool PanelVisible
            {
                // Tag names differ from property names (ChartPanelVisible here). Renaming a
                // property leaves the stored key unchanged, but changing a tag string leaves
                // values already in settings.xml unread.
                get { return read_("ChartPanelVisible", "Y", ref panelvisible_) == "Y"; }
                set { write_("ChartPanelVisible", gBool_(value), ref panelvisible_); }
            }
            public string DefaProfile
            {
                get { return read_("ChartDefaProfile", "Default", ref defaprofile_); }
                set { write_("ChartDefaProfile", value, ref defaprofile_); }
            }
            public string InfoPosition
            {
                get { return read_("ChartInfoPos", "3;460;255;220", ref infopost_); }
                set { write_("ChartInfoPos", value, ref infopost_); }
            }
            public bool ChartInfoHide
            {
                get { return read_("ChartInfoHide", "N", ref infohide_) == "Y"; }
                set { write_("ChartInfoHide", gBool_(value), ref infohide_); }
            }
            public bool isMulti
            {
                get { return read_("ChartMulti", "N", ref ismulti_) == "Y"; }
                set { write_("ChartMulti", gBool_(value), ref ismulti_); }
            }
            public int Pages
            {
                // As with every int property here, int.Parse throws FormatException if the stored
                // text is not a number.
                get { return int.Parse(read_("ChartPages", "5", ref chartpages_)); }
                set { write_("ChartPages", value.ToString(), ref chartpages_); }
            }
            public bool isBlack
            {
                get { return read_("ChartIsBlack", "N", ref isblack_) == "Y"; }
                set { write_("ChartIsBlack", gBool_(value), ref isblack_); }
            }
            public bool isGrid
            {
                get { return read_("ChartIsGrid", "N", ref isgrid_) == "Y"; }
                set { write_("ChartIsGrid", gBool_(value), ref isgrid_); }
            }
            public bool isCrosshair
            {
                get { return read_("ChartIsCrosshair", "Y", ref iscrosshair_) == "Y"; }
                set { write_("ChartIsCrosshair", gBool_(value), ref iscrosshair_); }
            }
            public bool isCompress
            {
                get { return read_("ChartIsCompress", "Y", ref iscompress_) == "Y"; }
                set { write_("ChartIsCompress", gBool_(value), ref iscompress_); }
            }
            public bool isLogarithm
            {
                get { return read_("ChartIsLogarithm", "Y", ref islog_) == "Y"; }
                set { write_("ChartIsLogarithm", gBool_(value), ref islog_); }
            }

            public int WindowRange
            {
                get { return int.Parse(read_("ChartWindowRange", "264", ref winrange_)); }
                set { write_("ChartWindowRange", value.ToString(), ref winrange_); }
            }
            public string IndOrder
            {
                // The default mixes ';' and ',' separators; the text is returned raw, and parsing
                // it is left to the caller.
                get { return read_("ChartIndOrder", "pchart;20;6,14", ref indorder_); }
                set { write_("ChartIndOrder", value, ref indorder_); }
            }
            public int PrcHeight
            {
                get { return int.Parse(read_("ChartHeightPrice", "320", ref prcheight_)); }
                set { write_("ChartHeightPrice", value.ToString(), ref prcheight_); }
            }
            public int IndHeight
            {
                get { return int.Parse(read_("ChartHeightIndicator", "80", ref indheight_)); }
                set { write_("ChartHeightIndicator", value.ToString(), ref indheight_); }
            }
            public int ColorBg
            {
                // Colors are stored as the signed ARGB integer in decimal. For white,
                // Color.White.ToArgb() gives -1, and Color.FromArgb turns the stored value back
                // into a color.
                get { return int.Parse(read_("ColorBg", Color.White.ToArgb().ToString(), ref colorbg_)); }
                set { write_("ColorBg", value.ToString(), ref colorbg_); }
            }
            public int ColorSMA
            {
                get { return int.Parse(read_("ChartColorSMA", Color.Gainsboro.ToArgb().ToString(), ref colorsma_)); }
                set { write_("ChartColorSMA", value.ToString(), ref colorsma_); }
            }
            public int ColorEMA
            {
                get { return int.Parse(read_("ChartColorEMA", Color.LightBlue.ToArgb().ToString(), ref colorema_)); }
                set { write_("ChartColorEMA", value.ToString(), ref colorema_); }
            }

            public bool NotesIsSupport
            {
                get { return read_("NotesIsSupport", "Y", ref issupportnote_) == "Y"; }
                set { write_("NotesIsSupport", gBool_(value), ref issupportnote_); }
            }
            public bool NotesIsMinimize
            {
                get { return read_("NotesIsMinimize", "N", ref isminnotes_) == "Y"; }
                set { write_("NotesIsMinimize", gBool_(value), ref isminnotes_); }
            }
            public int NotesHeight
            {
                get { return int.Parse(read_("NotesHeight", "100", ref notesht_)); }
                set { write_("NotesHeight", value.ToString(), ref notesht_); }
            }
            public int WeekHiLoUser
            {
                // A user-set value defaulting to 45, kept separate from the fixed WeekHiLoStd.
                get { return int.Parse(read_("WeekHiLoUser", "45", ref wkhilouser_)); }   //Standard = 52
                set { write_("WeekHiLoUser", value.ToString(), ref wkhilouser_); }
            }
            public int WeekHiLoStd
            {
                // Fixed, and not stored in the settings file.
                get { return 52; }   //Standard = 52
            }
            public int QuoteHistPrice
            {
                get { return int.Parse(read_("QuoteHistPrice","60", ref quotehistprc_)); }
                set { write_("QuoteHistPrice", value.ToString(), ref quotehistprc_); }
            }
            public string TickerListType
            {
                get { return read_("TickerListType", "A", ref tickerlisttype_); }
                set { write_("TickerListType", value, ref tickerlisttype_); }
            }
            public int TickerNewPeriod
            {
                get { return int.Parse(read_("TickerNewPeriod", "3", ref tickernewperiod_)); }
                set { write_("TickerNewPeriod", value.ToString(), ref tickernewperiod_); }
            }
            public bool ToolBarDraw
            {
                get { return read_("ToolBarDraw", "Y", ref tbdraw_) == "Y"; }
                set { write_("ToolBarDraw", gBool_(value), ref tbdraw_); }
            }
            public bool ToolBarChart
            {
                get { return read_("ToolBarChart", "Y", ref tbchart_) == "Y"; }
                set { write_("ToolBarChart", gBool_(value), ref tbchart_); }
            }
            public bool DrawFixedLabel
            {
                get { return read_("DrawFixedLabel", "N", ref drawfixlabel_) == "Y"; }
                set { write_("DrawFixedLabel", gBool_(value), ref drawfixlabel_); }
            }
            public bool WatchlistOntop
            {
                get { return read_("WatchlistOntop", "N", ref watchlisttop_) == "Y"; }
                set { write_("WatchlistOntop", gBool_(value), ref watchlisttop_); }
            }
        }

        /// <summary>
        /// Local portfolio settings
        /// </summary>
        public sealed class PortfolioSettings : BaseReaderConfig
        {
            private string gainlossv_, gainpalert_, losspalert_, listradedone_, showtradeentry_;
            private string[] selectedview_;

            public string GainLossView
            {
                get { return read_("GainLossView", "O", ref gainlossv_); }
                set { write_("GainLossView", value, ref gainlossv_); }
            }
            /// <summary>
            /// GainPercLevel and LossPercLevel both default to 10 but use separate tags and caches.
            /// </summary>
            public int GainPercLevel
            {
                get { return int.Parse(read_("GainPercLevel", "10", ref gainpalert_)); }
                set { write_("GainPercLevel", value.ToString(), ref gainpalert_); }
            }
            public int LossPercLevel
            {
                get { return int.Parse(read_("LossPercLevel", "10", ref losspalert_)); }
                set { write_("LossPercLevel", value.ToString(), ref losspalert_); }
            }
            public bool ListTradeDone
            {
                get { return read_("ListTradeDone", "N", ref listradedone_) == "Y"; }
                set { write_("ListTradeDone", gBool_(value), ref listradedone_); }
            }
            public bool ShowTradeEntry
            {
                get { return read_("ShowTradeEntry", "Y", ref showtradeentry_) == "Y"; }
                set { write_("ShowTradeEntry", gBool_(value), ref showtradeentry_); }
            }
            /// <summary>
            /// Not cached: every get rereads PortfSelectedView and splits it on commas, so
            /// selectedview_ only holds the last array returned or stored.
            /// </summary>
            public string[] SelectedView
            {
                get
                {
                    // Uses the uncached read_ overload; the default lists the columns used when
                    // the tag is missing.
                    string text_ = read_("PortfSelectedView", "cntr_code,etype,edate,eprice,eunit,last,volume,change,gainloss,gainlossperc,leadtime");
                    // An empty stored value yields an empty array rather than Split's one-element
                    // array holding an empty string.
                    if (string.IsNullOrEmpty(text_)) selectedview_ = new string[0];
                    else selectedview_ = text_.Split(',');
                    return selectedview_;
                }
                set
                {
                    // Null clears the stored list; the write result is ignored and selectedview_
                    // is left as it was.
                    if (value == null) { write_("PortfSelectedView", string.Empty); return; }
                    string newvalue = string.Empty;
                    // Joins the elements with commas, e.g. {"last","volume"} becomes
                    // "last,volume". An element that itself contains a comma would read back as
                    // two columns.
                    foreach (string v in value)
                    {
                        if (!string.IsNullOrEmpty(newvalue)) newvalue = newvalue + ',';
                        newvalue += v;
                    }
                    // selectedview_ keeps the caller's array reference only when the write returns
                    // true.
                    if (write_("PortfSelectedView", newvalue)) selectedview_ = value;
                }
            }
        }

        /// <summary>
        /// Local dashboard
        /// </summary>
        public sealed class DashboardSettings : BaseReaderConfig
        {
            private string[] selectedview_;
            private string selectedmenu_, customweek_, fullrowselect, dasbpost_, dasblistlimit_;

            /// <summary>
            /// Works like the portfolio SelectedView but defaults to no columns: a missing or empty
            /// tag returns an empty array.
            /// </summary>
            public string[] SelectedView
            {
                get
                {
                    string text_ = read_("DashbSelectedView", string.Empty);
                    if (string.IsNullOrEmpty(text_)) selectedview_ = new string[0];
                    else selectedview_ = text_.Split(',');
                    return selectedview_;
                }
                set
                {
                    if (value == null) { write_("DashbSelectedView", string.Empty); return; }
                    string newvalue = string.Empty;
                    foreach (string v in value)
                    {
                        if (!string.IsNullOrEmpty(newvalue)) newvalue = newvalue + ',';
                        newvalue += v;
                    }
                    if (write_("DashbSelectedView", newvalue)) selectedview_ = value;
                }
            }
            public string SelectedMenu
            {
                get { return read_("DashbSelectedMenu", string.Empty, ref selectedmenu_); }
                set { write_("DashbSelectedMenu", value, ref selectedmenu_); }
            }
            public bool CustomWeek
            {
                get { return read_("DashbCustomWeek", "N", ref customweek_) == "Y"; }
                set { write_("DashbCustomWeek", gBool_(value), ref customweek_); }
            }
            public bool FullRowSelect
            {
                get { return read_("FullRowSelect", "N", ref fullrowselect) == "Y"; }
                set { write_("FullRowSelect", gBool_(value), ref fullrowselect); }
            }
            public string Position
            {
                // Four semicolon-separated numbers, in the same form as AppPosition.
                get { return read_("DashbPosition", "1;1;800;400", ref dasbpost_); }
                set { write_("DashbPosition", value, ref dasbpost_); }
            }
            public int ListLimit
            {
                // Stored under the DasbListLimit tag; changing the tag text would leave values
                // already in settings.xml unread.
                get { return int.Parse(read_("DasbListLimit", "50", ref dasblistlimit_)); }
                set { write_("DasbListLimit", value.ToString(), ref dasblistlimit_); }
            }
        }

        #endregion
    }
}
