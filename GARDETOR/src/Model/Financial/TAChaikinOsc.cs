/*
 * Produces an oscillator whose value for each bar is the difference between two exponential moving
 * averages, with periods Param1 and Param2, of one series returned by TAAccDist; Param3 is passed
 * on to TAAccDist. Initialize must run before any Calculate call, because it fills the two shared
 * EMA model fields that Calculate reads by bar index. Each Calculate call then appends one value
 * to modelinfo_. Create prepares the chart, adds the overlays and then one olive line plot, which
 * also sets the secondary Y axis.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;



namespace GARDETOR.Model.Financial 
{
    /// <summary>
    ///  Trend Model: 
    ///  CLASS: Chaikin A/D Oscillator
    /// </summary>    
    public sealed class TAChaikinOsc : ChartModel, IChartModel
    {
        /// <summary>
        /// Created anew at the start of Initialize and disposed at its end, so it holds no live
        /// averager outside Initialize.
        /// </summary>
        private IMAvgModel ema_;
        private List<double> valuelist = new List<double>();

        /// <summary>
        /// Filled by Initialize and read by Calculate at index i, so Calculate hits a null
        /// reference if Initialize has not run first.
        /// </summary>
        private TAmodelInfo FasterEmaModel;
        private TAmodelInfo SlowerEmaModel;

        /// <summary>
        /// Open Chaikin A/D Oscillator
        /// </summary>
        public TAChaikinOsc()
        {
            indicatortype_ = IndicatorType.itChaikinOsc;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            #region Define Preloading Variables
            ema_ = new TAEma();
            ema_.Field = TAfield.tfClose;
            #endregion

            #region calculate Chaikin Osilator (Fast ema and slow ema)
            try
            {
                TAAccDist dist = new TAAccDist();

                // Only Values[0] of the result is used. The remaining arguments are fixed: zero,
                // zero, the current time, zero, the daily period and no zoom.
                TAmodelInfo AccDistModel =  dist.GetModelInfo(data_, indicator_.Param3, 0, 0, DateTime.Now, 0, DataPeriod.dpDaily, false);
                
                // Both averages read the same input list and output is fast minus slow, so the
                // sign of the oscillator follows which of Param1 and Param2 the caller made
                // shorter.
                FasterEmaModel = ema_.GetModelInfo(AccDistModel.Values[0].List, (int)indicator_.Param1);
                // Calculate reads this series at every bar position i, so the model returned by
                // Fill for data_.Count bars must have an entry at each of those positions.
                FasterEmaModel = TAmodelEx.Fill(data_.Count, FasterEmaModel,0);
                
                SlowerEmaModel = ema_.GetModelInfo(AccDistModel.Values[0].List, (int)indicator_.Param2);
                SlowerEmaModel = TAmodelEx.Fill(data_.Count, SlowerEmaModel, 0);
            }
            finally
            {
                // The finally block disposes the averager whether or not a step throws. An
                // exception still leaves Initialize, and the EMA fields keep whatever was assigned
                // before it.
                ema_.Dispose();
            }
            #endregion
        }

        /// <summary>
        /// Chakin Oscillator Calculate Formula
        /// </summary>
        /// <param name="i">number's arrangement, count from the first</param>
        /// <param name="previous">previous</param>
        /// <param name="current">current</param>
        /// <param name="next">next</param>        
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            #region Model Preloading
            double fast = FasterEmaModel.Values[0][i];
            double slow = SlowerEmaModel.Values[0][i];
            #endregion

            // A slow value of exactly 0 gives an output of 0 instead of the difference, so
            // positions where the slow series holds zero plot at zero even when the fast one does
            // not.
            if (slow == 0)
            {
                modelinfo_.EndValue[0] = 0d;
                modelinfo_.Values[0].Add(0d);
            }
            else
            {
                #region Model Output
                // Example: fast 12.3456 and slow 10.2 give 2.1456, which is then rounded to
                // TAFactory.Decimal places. EndValue keeps only the latest bar, while Values gains
                // one entry per call.
                modelinfo_.EndValue[0] = Math.Round(fast - slow, TAFactory.Decimal);
                modelinfo_.Values[0].Add(modelinfo_.EndValue[0]);
                #endregion
            }   
        }

        /// <summary>
        /// Finalize = run after calculation
        /// </summary>
        public override void Finalize_()
        {                       
            
        }

        #region IChartModel members
        /// <summary>
        /// Create chart
        /// </summary>
        /// <param name="data">ChartInfo</param>
        /// <param name="indicator">Chart Indicator</param>
        /// <param name="overlays">Overlays Indicators</param>
        /// <returns>FiChart2D</returns>
        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            // This base overload takes Width before Height, the reverse of the order in this
            // method's own parameters.
            Initialize(data, indicator,Width, Height, BgColor, isGrid);

            chart.isAutoScaleYAxis = true;
            
            FiLinePlot plot = CreateLine(0, indicator, BgColor, Color.Olive, Color.Olive);
            plot.isPrimary = true;
            plot.LabelFormat = ChartLabel.Get(indicator);

            string err = string.Empty;
            // The returned chart is stored back into chart before the plot is added, so the
            // oscillator line goes on after the overlays.
            chart = AddOverlays(chart, overlays, data, ref err);

            chart.Add(plot);
            // The secondary Y axis takes the range that the oscillator plot suggests, with Y
            // auto-scaling switched on above.
            chart.YAxis2 = plot.SuggestYAxis();

            Finalize(BgColor);            
            return chart;
        }
        #endregion
    }
}
