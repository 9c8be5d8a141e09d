/*
 * Exposes general application settings as typed properties over the string key/value store handled
 * by the base class's read_ and write_ helpers. Each property pairs a key name and a default with
 * its own private backing field, passed by ref. It converts between the stored text and its type:
 * flags as "Y"/"N", numbers and colors as integer strings, and dates as yyyyMMddHHmmss. Passwords
 * go through Encryption64 with one shared key. Network URLs are built from RemoteHost, RemotePort
 * and RemoteGateway, and switch to localhost whenever a local.config file exists in the current
 * directory.
 */
using System;

using System.IO;
using System.Drawing;
using System.Net;

using GARDETOR.Systems;
using GARDETOR.Systems.Profile;
using GARDETOR.Systems.Security;

using _extn = GARDETOR.Systems.StringEx;

namespace GARDETOR.Proxy.Metabase
{
    public sealed class GeneralSettings : BaseReaderConfig
    {
        /// <summary>
        /// Backing field for RegisterUrl.
        /// </summary>
        private string regurl_ = string.Empty;
        #region Const
        /// <summary>
        /// Fourteen-digit timestamp format used both to write and to parse FundLastDownload.
        /// </summary>
        private const string LNG_DATEFMT = "yyyyMMddHHmmss";
        /// <summary>
        /// The one key passed to Encryption64 for both Encrypt and Decrypt of UserPassword and
        /// ProxyPwd, so stored passwords are read with the same key they were written with.
        /// </summary>
        private const string key = "ENCRYPTION_KEY_PLACEHOLDER";
        #endregion

        #region Private Config

        #region Network
        /// <summary>
        /// Backing strings for the properties below, each handed by ref to read_ or write_ together
        /// with its key name.
        /// </summary>
        private string remotehost_;
        private string remotegateway_;
        private string remoteport_;
        private string defaprotocol_;
        private string serverurl_;

        private string RemoteHost { get { return read_("RemoteHost", "remotehost.example", ref remotehost_); } }
        private string RemoteGateway { get { return read_("RemoteGateway", "gifigateway", ref remotegateway_); } }
        /// <summary>
        /// Parsed on every read; stored text that is not an integer makes Int32.Parse throw
        /// FormatException.
        /// </summary>
        private Int32 RemotePort { get { return Int32.Parse(read_("RemotePort", "8088", ref remoteport_)); } }
        #endregion

        #region Fundamental
        private string fundlastdownload_;
        private string fundviewbasic_;
        private string fundissearch_;

        #endregion

        #region TickerView
        private string tickervwhilinew_;
        private string tickervwhilinoupdate_;
        private string priceposcolor_;
        private string pricenegcolor_;
        #endregion

        #region UserCf
        private string useremail_;
        private string userpwd_;
        #endregion

        #region Server/Remote Settings

        private string authsync_;

        private string isproxy_;
        private string proxyurl_;
        private string proxyuid_;
        private string proxypwd_;
        private string pagevworder_;

        private string istickersideview_;

        private string ishistoryvw_;
        private string historyvwsize_;
        private string historyvwvalue_;
        private string daysinmonth_;
        private string isclearhistvwonexit_;

        private string isstockscan_;
        private string vprcchgperchilite_;
        private string isportfolio_;
        private string isstartuplogon_;


        #endregion

        #endregion

        #region Public Properties

        #region Networking Settings
        /// <summary>
        /// The fallback handed to read_ depends on isProxy, which is read first: "SOAP" behind a
        /// proxy, "HTTP" otherwise.
        /// </summary>
        public string DefaultProtocol { get { return read_("DefaultProtocol", isProxy ? "SOAP" : "HTTP", ref defaprotocol_); } }
        public string ServerUrl
        {
            get
            {
                string Url = string.Empty;
                // With a proxy, the suffix is "/" plus the gateway. Without one, the port comes
                // first, so with the defaults the pieces are ":", 8088, "/" and the gateway name.
                string urls = isProxy ? _extn.Add("/", RemoteGateway) : _extn.Add(":", RemotePort, "/", RemoteGateway);

                // A local.config file in the current directory switches the host to localhost;
                // HttpUrl and isConnectable make the same test.
                if (File.Exists(Configfile))
                {
                    Url = _extn.Append("localhost", urls);
                }
                else
                {
                    Url = _extn.Append(RemoteHost, urls);
                }

                // The assembled address is only the fallback handed to read_; the value returned
                // is whatever read_ gives for the ServerUrl key.
                Url = read_("ServerUrl", Url, ref serverurl_);
                return Url;
            }
        }
        
        public string RegisterUrl
        {
            get
            {
                string Url = string.Empty;

                // Unlike HttpRegister, this uses read_'s return value; null or empty falls back to
                // RemoteHost joined with the registration page path.
                Url = read_("RegisterUrl", string.Empty, ref regurl_);
                if (string.IsNullOrEmpty(Url))
                {
                    Url = _extn.Add(RemoteHost, "/portfolio/opened/register.aspx");
                }

                return Url;
            }
        }

        /// <summary>
        /// Gives the scheme plus host only, with no port or gateway; HttpRegister, FundHttpDownload
        /// and FundHttpUpload append their page paths to it.
        /// </summary>
        public string HttpUrl
        {
            get
            {
                string Url = string.Empty;

                if (File.Exists(Configfile))
                {
                    Url = "http://" + "localhost";
                }
                else
                {
                    Url = "http://" + RemoteHost;
                }

                return Url;
            }
        }

        public string HttpRegister
        {
            get
            {
                string Url = string.Empty;

                // read_'s return value is not used here: the result is whatever read_ leaves in
                // the local Url through the ref argument. When that is null or empty, the page
                // path is appended to HttpUrl. FundHttpDownload and FundHttpUpload follow the same
                // pattern.
                read_("HttpRegister", string.Empty, ref Url);
                if (string.IsNullOrEmpty(Url))
                {
                    Url = this.HttpUrl + "/portfolio/opened/appregister.aspx";
                }

                return Url;
            }
        }

        public string FundHttpDownload
        {
            get
            {
                string Url = string.Empty;

                read_("FundHttpDownload", string.Empty, ref Url);
                if (string.IsNullOrEmpty(Url))
                {
                    Url = this.HttpUrl + "/ffex/opened/syncoutbound.aspx";
                }

                return Url;
            }
        }

        public string FundHttpUpload
        {
            get
            {
                string Url = string.Empty;

                read_("FundHttpUpload", string.Empty, ref Url);
                if (string.IsNullOrEmpty(Url))
                {
                    Url = this.HttpUrl + "/ffex/opened/syncinbound.aspx";
                }

                return Url;
            }
        }

        #endregion

        #region Network Fund Update
        public DateTime FundLastDownload
        {
            get
            {
                // One day before now serves both as the fallback text for read_ and as the result
                // when the stored text does not parse.
                DateTime dt = DateTime.Now.AddDays(-1);

                string st = read_("FundLastDownload", dt.ToString(LNG_DATEFMT), ref fundlastdownload_);
                System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-US");
                DateTime parsedDate;
                // This is an exact parse with the en-US culture against the 14-digit format;
                // stored text of any other shape leaves dt at one day ago instead of throwing.
                if (DateTime.TryParseExact(st, LNG_DATEFMT, enUS, System.Globalization.DateTimeStyles.None, out parsedDate))
                {
                    dt = parsedDate;
                }

                return dt;
            }

            // Written in the same format the getter parses, so the value round-trips to the
            // second.
            set { write_("FundLastDownload", value.ToString(LNG_DATEFMT), ref fundlastdownload_); }
        }

        public bool FundViewBasic
        {
            // Any stored text other than the exact "Y" reads as false; some setters below use
            // gBool_ and others write "Y"/"N" directly.
            get { return read_("FundViewBasic", "N", ref fundviewbasic_) == "Y"; }
            set { write_("FundViewBasic", value == true ? "Y" : "N", ref fundviewbasic_); }
        }

        public bool FundIsSearch
        {
            get { return this.read_("FundIsSearch", "N", ref fundissearch_) == "Y"; }
            set { this.write_("FundIsSearch", this.gBool_(value), ref fundissearch_); }
        }
        #endregion

        #region Ticker View
        public bool TickerVwHiliNew
        {
            get { return read_("TickerVwHiliNew", "Y", ref tickervwhilinew_) == "Y"; }
            set { write_("TickerVwHiliNew", gBool_(value), ref tickervwhilinew_); }
        }

        public bool TickerVwHiliNoUpdate
        {
            get { return read_("TickerVwHiliNoUpdate", "Y", ref tickervwhilinoupdate_) == "Y"; }
            set { write_("TickerVwHiliNoUpdate", gBool_(value), ref tickervwhilinoupdate_); }
        }

        public Color PricePosColor
        {
            get
            {
                // Colors are stored as the signed ARGB integer: Color.Green, with alpha 255 and
                // green 128, is stored as "-16744448". Non-numeric text makes Int32.Parse throw
                // FormatException.
                Int32 argb = Int32.Parse(read_("PricePosColor", Color.Green.ToArgb().ToString(), ref priceposcolor_));
                return Color.FromArgb(argb);
            }

            set { write_("PricePosColor", value.ToArgb().ToString(), ref priceposcolor_); }
        }

        public Color PriceNegColor
        {
            get
            {
                Int32 argb = Int32.Parse(read_("PriceNegColor", Color.Red.ToArgb().ToString(), ref pricenegcolor_));
                return Color.FromArgb(argb);
            }

            set { write_("PriceNegColor", value.ToArgb().ToString(), ref pricenegcolor_); }
        }
        #endregion

        #region Server/Remote Settings
        /// <summary>
        /// local.config is looked up in the process's current directory, so its presence depends on
        /// the working directory at the time of each call.
        /// </summary>
        private string Configfile
        {
            get
            {
                string s = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "local.config");
                return s;
            }
        }

        public Boolean isConnectable
        {
            get
            {
                // Returns true without any DNS lookup when local.config exists or when RemoteHost
                // passes the In("192") check.
                if (File.Exists(Configfile) || this.RemoteHost.In("192"))
                {
                    return true;
                }

                bool connectable = false;
                // Otherwise the host is resolved and only the first returned address is examined.
                // The text before its first dot decides the result: a leading part of 10 gives
                // true, a leading part of 192 gives false.
                IPAddress[] ip = Dns.GetHostByName(this.RemoteHost).AddressList;
                string ipv4 = ip[0].ToString();
                string leftPart = ipv4.Substring(0, ipv4.IndexOf("."));
                if (leftPart != "192")
                {
                    connectable = true;
                }

                return connectable;
            }
        }

        public string UserEmail
        {
            get { return read_("Email", "financial@remotehost.example", ref useremail_); }
            set { write_("Email", value, ref useremail_); }
        }

        public string UserPassword
        {
            get
            {
                string value = read_("Password", string.Empty, ref userpwd_);
                // Empty stored text is returned as empty without calling Decrypt; anything else is
                // decrypted with the shared key.
                value = string.IsNullOrEmpty(value) ? string.Empty : new Encryption64().Decrypt(value, key);

                return value;
            }

            set
            {
                // EncryptPassword maps null or empty to an empty string, so clearing the password
                // stores empty text rather than ciphertext.
                string encrypted = this.EncryptPassword(value);
                write_("Password", encrypted, ref userpwd_);
            }
        }

        /// <summary>
        /// Produces exactly the stored form that the UserPassword setter writes; null or empty
        /// input yields string.Empty.
        /// </summary>
        public string EncryptPassword(string value)
        {
            if (string.IsNullOrEmpty(value) == false)
            {
                return new Encryption64().Encrypt(value, key);
            }
            return string.Empty;
        }

        public bool AuthSync
        {
            get { return read_("AuthSync", "N", ref authsync_) == "Y"; }
            set { write_("AuthSync", value == true ? "Y" : "N", ref authsync_); }
        }

        public bool isProxy
        {
            get { return read_("isProxy", "N", ref isproxy_) == "Y"; }
            set { write_("isProxy", value == true ? "Y" : "N", ref isproxy_); }
        }

        public string ProxyUrl
        {
            get { return read_("ProxyUrl", string.Empty, ref proxyurl_); }
            set { write_("ProxyUrl", value, ref proxyurl_); }
        }

        public string ProxyUid
        {
            get { return read_("ProxyUid", string.Empty, ref proxyuid_); }
            set { write_("ProxyUid", value, ref proxyuid_); }
        }

        public string ProxyPwd
        {
            get
            {
                string value = read_("ProxyPwd", string.Empty, ref proxypwd_);
                value = string.IsNullOrEmpty(value) ? string.Empty : new Encryption64().Decrypt(value, key);

                return value;
            }

            set
            {
                // Same empty handling as EncryptPassword, written inline.
                string encrypted = string.IsNullOrEmpty(value) ? string.Empty : new Encryption64().Encrypt(value, key);
                write_("ProxyPwd", encrypted, ref proxypwd_);
            }
        }

        public string PageVwOrder
        {
            get { return read_("PageVwOrder", string.Empty, ref pagevworder_); }
            set { write_("PageVwOrder", value, ref pagevworder_); }
        }

        public bool isTickerSideView
        {
            get { return read_("isTickerSideView", "Y", ref istickersideview_) == "Y"; }
            set { write_("isTickerSideView", value == true ? "Y" : "N", ref istickersideview_); }
        }

        public bool isHistoryVw
        {
            get { return read_("isHistoryVw", "N", ref ishistoryvw_) == "Y"; }
            set { write_("isHistoryVw", value == true ? "Y" : "N", ref ishistoryvw_); }
        }

        public int HistoryVwSize
        {
            // HistoryVwSize, DaysInMonth and PriceChgPercHilite parse their stored text on every
            // read and throw FormatException when it is not an integer; their defaults are 15, 30
            // and 5.
            get { return Int32.Parse(read_("HistoryVwSize", "15", ref historyvwsize_)); }
            set { write_("HistoryVwSize", value.ToString(), ref historyvwsize_); }
        }

        public string HistoryVwValue
        {
            get { return read_("HistoryVwValue", string.Empty, ref historyvwvalue_); }
            set { write_("HistoryVwValue", value, ref historyvwvalue_); }
        }

        public int DaysInMonth
        {
            get { return Int32.Parse(read_("DaysInMonth", "30", ref daysinmonth_)); }
            set { write_("DaysInMonth", value.ToString(), ref daysinmonth_); }
        }

        public bool isClearHistoryVwOnExit
        {
            get { return read_("isClearHistoryVwOnExit", "N", ref isclearhistvwonexit_) == "Y"; }
            set { write_("isClearHistoryVwOnExit", value == true ? "Y" : "N", ref isclearhistvwonexit_); }
        }

        public bool isStockScan
        {
            get { return read_("isStockScan", "Y", ref isstockscan_) == "Y"; }
            set { this.write_("isStockScan", this.gBool_(value), ref isstockscan_); }
        }

        public int PriceChgPercHilite
        {
            get { return Int32.Parse(read_("PriceChgPercHilite", "5", ref vprcchgperchilite_)); }
            set { write_("PriceChgPercHilite", value.ToString(), ref vprcchgperchilite_); }
        }

        public bool isPortfolio
        {
            get { return read_("isPortfolio", "Y", ref isportfolio_) == "Y"; }
            set { this.write_("isPortfolio", this.gBool_(value), ref isportfolio_); }
        }

        public bool isStartupLogon
        {
            get { return read_("isStartupLogon", "Y", ref isstartuplogon_) == "Y"; }
            set { this.write_("isStartupLogon", this.gBool_(value), ref isstartuplogon_); }
        }
        #endregion

        #endregion
    }
}
