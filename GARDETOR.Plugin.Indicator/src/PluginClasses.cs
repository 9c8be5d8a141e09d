/*
 * Gives the host a table from indicator id to full type name for the three chart plugins here;
 * each key matches the IndicatorId its class returns. Being a MarshalByRefObject, it can be used
 * through a proxy from another application domain.
 */
using System;
using System.Collections.Generic;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// 描画用アイテム親クラス
    /// </summary>
    public sealed class PluginClasses : MarshalByRefObject,IPluginClasses,IDisposable
    {
        /// <summary>
        /// 描画用一覧
        /// </summary>
        public Dictionary<int, string> List
        {
            get
            {
                // A new dictionary per read; Add throws on a repeated id, so every id must be
                // unique.
                Dictionary<int, string> l = new Dictionary<int, string>();
                l.Add(257, "GARDETOR.Model.Financial.ElliotOsc");
                l.Add(258, "GARDETOR.Model.Financial.ElliotWOsc");
                l.Add(999, "GARDETOR.Model.Financial.SampleRSI");

                return l;
            }
        }

        public void Dispose()
        {
            
        }
    }
}
