/*
 * Builds the chart memo for a volume indicator. It takes the computed series from the chart data's
 * model and labels it with the indicator's display name followed by the last bar's volume.
 */
using System;
using System.Collections.Generic;

using GARDETOR.Chart;
using GARDETOR.Data.Metabase;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
    public class Volumeconnect : IConnect
    {
        #region Private Members
        private string PlotKey = IndicatorType.itVolume + "$0";
        #endregion

        #region Constructor
        public Volumeconnect() {}
        #endregion

        #region Private Method
        /// <summary>
        /// The replacements run in order, so "000" is taken before "00". For example, 1000000
        /// becomes 1tt and 100 becomes 1h.
        /// </summary>
        private string compress_(string value)
        {
            string rtn = value;
            // 1000 = t
            if (rtn.IndexOf("000") > -1)
                rtn = rtn.Replace("000", "t");
            // 100 = h
            if (rtn.IndexOf("00") > -1)
                rtn = rtn.Replace("00", "h");
            // 0.000 = d
            if (rtn.IndexOf("0.0") > -1)
                rtn =rtn.Replace("0.0", "d");
            return rtn;
        }
        #endregion

        #region Public Method
        public PriceMemInfo[] Get(ChartData data, IndicatorInfo indicator)
        {
            //TA 계산
            TAVolume v = (TAVolume)data.Model[indicator];

            bool thousand = v.isDivideThousand;
            string value = "#,0";
            // Reads the last bar, so HLOC must hold at least one entry. The format "#,0" groups
            // thousands and drops decimals, so 1234567.6 shows as 1,234,568 under a culture that
            // groups with commas.
            double volume = data.HLOC[data.HLOC.Count - 1].Volume;
            string data_ = volume.ToString(value);

            string label = indicator.DisplayName + " " ;

            //지표데이터 PriceMemInfo
            PriceMemInfo[] mem = new PriceMemInfo[1];
            mem[0] = new PriceMemInfo(this.PlotKey, v.ModelInfo.Values[0].List, data.Count);
            mem[0].AbscissaData = data.Count;
            mem[0].HLOC = data.HLOCcomp;
            mem[0].Label = label + data_;
            
            return mem;
        }
        #endregion
   }
}
