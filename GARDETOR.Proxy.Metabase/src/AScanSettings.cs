/*
 * Reads and writes stock-scan settings in the XML file named by the base class's SettingsFile,
 * with one section per caller-supplied node name. Every public method first assigns that name to
 * Node, which stores it with the "stockscan$" prefix. It then checks that the file exists and
 * opens it through Xml. Get and the struct-based WriteData map each ScanSettingInfo field to a key
 * of the same name, storing flags as "Y"/"N" and Period as its byte value. GetData and the
 * tag-based WriteData handle single keys. When the file is absent, reads return defaults and
 * writes do nothing.
 */
using System;

using System.IO;
using GARDETOR.Systems.Profile;
using GARDETOR.Data.Financial;

namespace GARDETOR.Proxy.Metabase
{
    #region Supporting
    /// <summary>
    /// Value bundle that Get fills and the struct-based WriteData persists; each field maps
    /// one-to-one to an XML key with the same name.
    /// </summary>
    [Serializable]
    public struct ScanSettingInfo
    {
        public DataPeriod Period;
        public int MinDataSize;
        public double PriceB;
        public double PriceE;
        public int AvgVolPeriod;
        public int AvgVolume;
        public bool isScanYrHiLow;
        public bool isScanIndicator;
        public bool isLogarithm;
        public string IndicatorValue;
        public string IndicatorScanParam;
    }
    #endregion

    public sealed class AScanSettings : BaseReaderConfig
    {
        #region 001
        #region Const
        /// <summary>
        /// Prefix put in front of every caller-supplied node name to form the XML section name.
        /// </summary>
        private const string segment = "stockscan$";
        #endregion

        #region Private Variables
        private string node_ = string.Empty;
        #endregion

        #region Private Functions
        /// <summary>
        /// The setter stores the prefixed name, so after Node = "Daily" reading Node gives
        /// "stockscan$Daily". The field is shared by all methods, so each one sets it before
        /// touching the file.
        /// </summary>
        private string Node
        {
            get { return node_; }
            set { node_ = segment + value; }
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Builds the result key by key from the node's section; a missing key leaves that field at
        /// its zero, false or empty value instead of failing.
        /// </summary>
        public ScanSettingInfo Get(string CustomNode)
        {
            ScanSettingInfo info = new ScanSettingInfo();
            string data = string.Empty;

            this.Node = CustomNode;
            string configfile = SettingsFile;
            // A missing file returns the struct as constructed: numbers are zero, flags are false,
            // and the two string fields are null rather than the string.Empty used for missing
            // keys below.
            if (File.Exists(configfile) == false)
            {
                return info;
            }

            Xml configxml = new Xml(configfile);

            // Period is stored as its byte value, matching the cast in WriteData, so a stored "2"
            // reads back as (DataPeriod)2. Non-numeric text in any numeric key makes these Parse
            // calls throw FormatException.
            info.Period = (DataPeriod)(configxml.isNull(Node, "Period") == true ? (byte)0 : byte.Parse(configxml.Get(Node, "Period").ToString()));
            info.MinDataSize = configxml.isNull(Node, "MinDataSize") == true ? 0 : int.Parse(configxml.Get(Node, "MinDataSize").ToString());
            info.PriceB = configxml.isNull(Node, "PriceB") == true ? 0d : double.Parse(configxml.Get(Node, "PriceB").ToString());
            info.PriceE = configxml.isNull(Node, "PriceE") == true ? 0d : double.Parse(configxml.Get(Node, "PriceE").ToString());
            info.AvgVolPeriod = configxml.isNull(Node, "AvgVolPeriod") == true ? 0 : int.Parse(configxml.Get(Node, "AvgVolPeriod").ToString());
            info.AvgVolume = configxml.isNull(Node, "AvgVolume") == true ? 0 : int.Parse(configxml.Get(Node, "AvgVolume").ToString());
            // Flags are true only for the exact text "Y"; "y", "N" or anything else reads as
            // false.
            info.isScanYrHiLow = configxml.isNull(Node, "isScanYrHiLow") == true ? false : configxml.Get(Node, "isScanYrHiLow").ToString() == "Y";
            info.isScanIndicator = configxml.isNull(Node, "isScanIndicator") == true ? false : configxml.Get(Node, "isScanIndicator").ToString() == "Y";
            info.isLogarithm = configxml.isNull(Node, "isLogarithm") == true ? false : configxml.Get(Node, "isLogarithm").ToString() == "Y";
            info.IndicatorValue = configxml.isNull(Node, "IndicatorValue") == true ? string.Empty : configxml.Get(Node, "IndicatorValue").ToString();
            info.IndicatorScanParam = configxml.isNull(Node, "IndicatorScanParam") == true ? string.Empty : configxml.Get(Node, "IndicatorScanParam").ToString();

            return info;
        }

        /// <summary>
        /// Overwrites every field's key in the node's section; it does not create the settings file
        /// when it is missing.
        /// </summary>
        public void WriteData(string CustomNode, ScanSettingInfo info)
        {
            this.Node = CustomNode;
            string configfile = SettingsFile;
            if (File.Exists(configfile) == false)
            {
                return;
            }

            Xml configxml = new Xml(configfile);

            configxml.Set(Node, "Period", ((byte)info.Period).ToString());
            configxml.Set(Node, "MinDataSize", info.MinDataSize.ToString());
            // Prices are written with the current culture's number formatting, which is also what
            // double.Parse in Get uses to read them back.
            configxml.Set(Node, "PriceB", info.PriceB.ToString());
            configxml.Set(Node, "PriceE", info.PriceE.ToString());
            configxml.Set(Node, "AvgVolPeriod", info.AvgVolPeriod.ToString());
            configxml.Set(Node, "AvgVolume", info.AvgVolume.ToString());
            configxml.Set(Node, "isScanYrHiLow", info.isScanYrHiLow == true ? "Y" : "N");
            configxml.Set(Node, "isScanIndicator", info.isScanIndicator == true ? "Y" : "N");
            configxml.Set(Node, "isLogarithm", info.isLogarithm == true ? "Y" : "N");
            configxml.Set(Node, "IndicatorValue", info.IndicatorValue);
            configxml.Set(Node, "IndicatorScanParam", info.IndicatorScanParam);
        }

        /// <summary>
        /// Returns the raw text of one key in the prefixed section, or an empty string when the
        /// file is missing or Get returns null for the key.
        /// </summary>
        public string GetData(string CustomNode, string Tag)
        {
            string d = string.Empty;
            string data = string.Empty;

            this.Node = CustomNode;
            string configfile = SettingsFile;
            if (File.Exists(configfile) == false)
            {
                return d;
            }

            Xml configxml = new Xml(configfile);

            d = configxml.Get(Node, Tag) == null ? string.Empty : configxml.Get(Node, Tag).ToString();

            return d;
        }

        /// <summary>
        /// Writes one key in the prefixed section; the call is skipped entirely when the settings
        /// file does not exist.
        /// </summary>
        public void WriteData(string CustomNode, string Tag, string data)
        {
            this.Node = CustomNode;
            string configfile = SettingsFile;
            if (File.Exists(configfile) == false)
            {
                return;
            }

            Xml configxml = new Xml(configfile);

            configxml.Set(Node, Tag, data);
        }
        #endregion
        #endregion
    }
}
