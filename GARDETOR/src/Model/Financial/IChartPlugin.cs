/*
 * Declares the contracts for indicator plugins. IChartPlugin describes a plugin by id, group,
 * overlay type, names, parameter range, three float parameters and a draw template. ITrend turns
 * chart data into plots, IMAvgModel joins a trend model with the chart base, IConnect returns
 * price records, and IPluginClasses lists names by integer key.
 */
using System;
using System.Collections.Generic;

using GARDETOR.Chart;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Financial;
using GARDETOR.Model.Financial;

namespace GARDETOR.Model.Financial
{
    public interface IChartPlugin
    {
        int IndicatorId { get; }
        IndicatorGroup IndicatorGroup { get; }
        OverlayType OverlayType { get; }
        String DisplayName { get; }
        String Description { get; }
        int ParamRange { get; }
        float Param1 { get; }
        float Param2 { get; }
        float Param3 { get; }
        MasterDrawTemplate DrawTemplate { get; }
    };
    
    public enum PluginSourceEnum {
        DynamicAssemblies,
        DynamicCompilation,
        Both
    };

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ITrend
    {
        IPlot[] Create(ChartData data, IndicatorInfo indicator);
    };
    
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IMAvgModel : ITrendModel, IChartBase, IDisposable, ITrend
    {
        TAfield Field { set; }
        void Assign(TAmodeler TAmodel, int ParentId);
        /// <summary>
        /// Overloads the bar-list GetModelInfo of IChartBase with one over a list of doubles and a
        /// day count.
        /// </summary>
        TAmodelInfo GetModelInfo(List<double> valuelist, int day);
        double[] GetEndValue(List<double> valuelist, int day);
    };
    
    public interface IConnect
    {
        PriceMemInfo[] Get(ChartData data, IndicatorInfo indicator);
    };

    public interface IPluginClasses : IDisposable
    {
        Dictionary<int, String> List { get; }
    }
}
