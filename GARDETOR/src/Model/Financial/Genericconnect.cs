/*
 * Turns an indicator's computed model into chart price series: Get looks up the indicator's model
 * in the chart data and wraps each value list, one per model dimension, in a keyed PriceMemInfo
 * sized to the data's row count.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Systems;


namespace GARDETOR.Model.Financial
{
    public class Genericconnect:IConnect 
    {
        public Genericconnect()
        { 
        }
        public GARDETOR.Chart.PriceMemInfo[] Get(ChartData data,GARDETOR.Data.Financial.IndicatorInfo indicator)
        {
            GARDETOR.Data.Financial.TAmodelInfo modelinfo= data.Model[indicator].ModelInfo;		

            GARDETOR.Chart.PriceMemInfo[] series= new GARDETOR.Chart.PriceMemInfo[modelinfo.Dimension];
            for(int i = 0; i < modelinfo.Dimension; i++)
            {
                string key= string.Empty;
                // Overlay keys are 1-based on the unique id and other keys 0-based on the name, so
                // a two-dimension overlay gives Id$1, Id$2 while a non-overlay gives Name$0,
                // Name$1.
                if(indicator.isOverlay)	
                    key= indicator.UniqueId + "$" + (i+1);
                else
                {

                    string name= indicator.Type==GARDETOR.Data.Financial.IndicatorType.itCustom?indicator.DisplayName:indicator.Type.ToString();
                    key= name + "$" + i;
                }

                series[i]=new GARDETOR.Chart.PriceMemInfo(key, modelinfo.Values[i].List, data.Count) ; 
            }

            return series;
        }
    }

}
