/*
 * Declares the contracts for technical-analysis chart models. IChartBase turns a bar list and up
 * to three float parameters into model info and end values, IChartModel adds building a FiChart2D
 * from chart data, size, overlays, background color and a grid flag, and ITAFactory returns end
 * values for an indicator. All are disposable and kept from COM by ComVisible(false).
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using GARDETOR.Data.Metabase;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.UI.Financial;

namespace GARDETOR.Model.Financial
{
    public enum DrawType : byte {
        Line = 0,
        Histogram = 1
    };
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IChartBase : IDisposable
    {
        IndicatorType Indicator { get; }
        IndicatorInfo IndicatorInfo { get; set; }
        List<_HLOCInfo> Data { set; }
        TAmodelInfo ModelInfo { get; }
        double[] EndValue { get; }
        
        void Initialize();
        /// <summary>
        /// Receives the bar index with the bars before, at and after it, so an implementation can
        /// look one bar back and one ahead.
        /// </summary>
        void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next);
        void Finalize_();

        TAmodelInfo GetModelInfo(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom);
        double[] GetEndValue(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3);
    }
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IChartModel : IChartBase, IDisposable
    {
        FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, 
                         List<IndicatorInfo> overlays, System.Drawing.Color BgColor, bool isGrid);
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ITAFactory : IDisposable
    {
        double[] GetEndValue(IndicatorInfo indicator, List<_HLOCInfo> data);
    }
}
