using System;
using System.Collections.Generic;
using System.IO;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Registry of the indicators a chart can show: the built-in ones of IndicatorProp (ids below
    /// 256) and those of the indicator plug-in (ids 256 and up, listed by the plug-in's
    /// PluginClasses). Without a started plug-in manager only the built-in ones are known.
    /// </summary>
    public sealed class IndicatorEx
    {
        private readonly PluginManager pmanager_;
        private Dictionary<int, string> plugins_;

        public IndicatorEx()
        {
        }

        public IndicatorEx(PluginManager pmanager)
        {
            pmanager_ = pmanager;
        }

        /// <summary>
        /// Plug-in id to class name; empty when there is no started manager or no plug-in file.
        /// </summary>
        private Dictionary<int, string> plugins_list_
        {
            get
            {
                if (plugins_ == null)
                {
                    plugins_ = new Dictionary<int, string>();
                    if (pmanager_ != null && pmanager_.isStarted && File.Exists(new LocalConfig().folder.PluginIndicator))
                    {
                        RootPluginBg root = new RootPluginBg(pmanager_);
                        try
                        {
                            foreach (KeyValuePair<int, string> kv in root.List)
                                plugins_[kv.Key] = kv.Value;
                        }
                        finally
                        {
                            root.Dispose();
                        }
                    }
                }
                return plugins_;
            }
        }

        public bool isValidPlugin(int Id)
        {
            return plugins_list_.ContainsKey(Id);
        }

        /// <summary>
        /// Every built-in indicator (sorted by description) followed by the plug-in ones.
        /// </summary>
        public List<IndicatorInfo> Get()
        {
            List<IndicatorInfo> list = IndicatorProp.Get();
            foreach (int id in plugins_list_.Keys)
                list.Add(Get(id, plugins_list_));
            return list;
        }

        /// <summary>
        /// The indicator with its default parameters; an unknown id gives an empty entry.
        /// </summary>
        public IndicatorInfo Get(int Id)
        {
            return Get(Id, plugins_list_);
        }

        /// <summary>
        /// As Get(Id), looking plug-in ids up in the given id-to-class list.
        /// </summary>
        public IndicatorInfo Get(int Id, Dictionary<int, string> Plugins)
        {
            if (Id < 256 || !Plugins.ContainsKey(Id))
                return IndicatorProp.Get(Id);
            using (IndicatorPluginBg plugin = new IndicatorPluginBg(pmanager_, Plugins[Id]))
            {
                return new IndicatorInfo(plugin.IndicatorInfo);
            }
        }

        /// <summary>
        /// The model computing a plug-in indicator, or null for an id the plug-in lacks.
        /// </summary>
        public IChartModel GetModel(int Id)
        {
            if (!isValidPlugin(Id)) return null;
            return new IndicatorPluginBg(pmanager_, plugins_list_[Id]);
        }

        /// <summary>
        /// How the plug-in indicator is drawn, or null for an id the plug-in lacks.
        /// </summary>
        public MasterDrawTemplate GetDrawTemplate(int Id)
        {
            if (!isValidPlugin(Id)) return null;
            IndicatorPluginBg plugin = new IndicatorPluginBg(pmanager_, plugins_list_[Id]);
            return plugin.DrawTemplate;
        }

        /// <summary>
        /// An indicator read back from its UniqueId knows only its id, parameters, child and parent;
        /// for a plug-in indicator this fills in its name, description and overlay type from the
        /// plug-in. Built-in and unknown indicators come back as they are.
        /// </summary>
        public IndicatorInfo Translate(IndicatorInfo indicator)
        {
            if (indicator.Id < 256 || !isValidPlugin(indicator.Id))
                return indicator;
            IndicatorInfo plugin = Get(indicator.Id);
            IndicatorInfo result = new IndicatorInfo(indicator.Id, plugin.OverlayType, plugin.DisplayName, plugin.Description,
                plugin.ParamRange, indicator.Param1, indicator.Param2, indicator.Param3, plugin.Alert);
            result.ChildId = indicator.ChildId;
            result.ParentId = indicator.ParentId;
            return result;
        }

        /// <summary>
        /// The display name with the parameters in use, e.g. "Boll(20,2)" or "OBV".
        /// </summary>
        public string ToDescription(IndicatorInfo indicator)
        {
            IndicatorInfo info = Translate(indicator);
            float[] prms = new float[] { info.Param1, info.Param2, info.Param3 };
            string result = info.DisplayName;
            int count = Math.Min(info.ParamRange, prms.Length);
            for (int i = 0; i < count; i++)
                result = StringEx.Add(result, i == 0 ? "(" : ",", prms[i]);
            if (count > 0)
                result = StringEx.Add(result, ")");
            return result;
        }

        /// <summary>
        /// Indicators from their UniqueId strings (as a profile stores them); empty strings are
        /// skipped.
        /// </summary>
        public List<IndicatorInfo> ToIndicatorList(string[] UniqueIds)
        {
            List<IndicatorInfo> list = new List<IndicatorInfo>();
            foreach (string uniqueid in UniqueIds)
            {
                if (string.IsNullOrEmpty(uniqueid) || uniqueid.Trim().Length == 0) continue;
                IndicatorInfo info = new IndicatorInfo();
                info.UniqueId = uniqueid;
                list.Add(Translate(info));
            }
            return list;
        }

        public string[] ToStringList(List<IndicatorInfo> Indicators)
        {
            string[] list = new string[Indicators.Count];
            for (int i = 0; i < Indicators.Count; i++)
                list[i] = Indicators[i].UniqueId;
            return list;
        }
    }
}
