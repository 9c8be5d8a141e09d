using System;
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Percentage price oscillator: the gap between the fast and slow EMA of the closes, as a
    /// percentage of the slow EMA, with an optional trigger EMA and a histogram of their difference.
    /// </summary>
    public sealed class TAPpo : ChartModel, IChartModel, IChartBase, IDisposable
    {
        /// <summary>
        /// Built in Initialize, used again in Finalize_ for the trigger, and disposed at the end of
        /// Finalize_.
        /// </summary>
        private IMAvgModel ema_ = null;
        private TAmodelInfo FasterEmaModel;
        private TAmodelInfo SlowerEmaModel;
        private List<double> valuelist = new List<double>();

        public TAPpo()
        {
            this.indicatortype_ = IndicatorType.itPPO;
            this.modelinfo_ = new TAmodelInfo(3);
        }

        /// <summary>
        /// Param1 and Param2 are the fast and slow EMA periods, both on closing prices.
        /// </summary>
        public override void Initialize()
        {
            this.ema_ = new TAEma();
            this.ema_.Field = TAfield.tfClose;
            // Both EMAs get the same arguments except the period, so the two series differ only in
            // Param1 versus Param2.
            this.FasterEmaModel = ((IChartBase)this.ema_).GetModelInfo(this.data_, this.indicator_.Param1, 0f, 0f, DateTime.Now, 0, DataPeriod.dpDaily, false);
            this.SlowerEmaModel = ((IChartBase)this.ema_).GetModelInfo(this.data_, this.indicator_.Param2, 0f, 0f, DateTime.Now, 0, DataPeriod.dpDaily, false);
        }

        /// <summary>
        /// Fast 10.2 and slow 10.0 give 100 * 0.2 / 10 = 2; the bar gets 0 while the slow EMA is
        /// still 0.
        /// </summary>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            // Reads index i of both EMA series, so each needs at least as many values as bars
            // passed to Calculate.
            double faster = this.FasterEmaModel.Values[0][i];
            double slower = this.SlowerEmaModel.Values[0][i];
            if (slower == 0)
                this.valuelist.Add(0);
            else
                this.valuelist.Add(Math.Round(100 * (faster - slower) / slower, TAFactory.Decimal));
        }

        /// <summary>
        /// Series 0 is the oscillator, 1 the trigger (EMA of the oscillator over Param3 bars) and 2
        /// the histogram, when Param3 is set.
        /// </summary>
        public override void Finalize_()
        {
            this.modelinfo_.Clear();
            try
            {
                TAmodelInfo model = new TAmodelInfo(this.valuelist);
                // Fill gets data_.Count and 0, so the histogram loop below indexes model and
                // model2 at the same positions.
                model = TAmodelEx.Fill(this.data_.Count, model, 0);
                this.modelinfo_.Add(model.Values[0].List);
                this.modelinfo_.EndValue[0] = model.Values[0][model.Values[0].Count - 1];
                if (this.indicator_.Param3 > 0)
                {
                    // The trigger is an EMA of the raw oscillator values; Param3 is truncated to
                    // int, so 9.7 gives 9.
                    TAmodelInfo model2 = this.ema_.GetModelInfo(this.valuelist, (int)this.indicator_.Param3);
                    model2 = TAmodelEx.Fill(this.data_.Count, model2, 0);
                    this.modelinfo_.Add(model2.Values[0].List);
                    this.modelinfo_.EndValue[1] = model2.Values[0][model2.Values[0].Count - 1];

                    // Replaced rather than cleared, because the previous list was passed to
                    // TAmodelInfo for series 0.
                    this.valuelist = new List<double>();
                    // Histogram is oscillator minus trigger: an oscillator of 2 and a trigger of
                    // 1.5 give 0.5.
                    for (int i = 0; i < model.Values[0].Count; i++)
                        this.valuelist.Add(Math.Round(model.Values[0][i] - model2.Values[0][i], TAFactory.Decimal));
                    this.modelinfo_.Add(this.valuelist);
                    this.modelinfo_.EndValue[2] = this.valuelist[this.valuelist.Count - 1];
                }
            }
            finally
            {
                // Runs even when a step above throws, so the EMA is released on every path.
                if (this.ema_ != null) this.ema_.Dispose();
            }
        }

        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            bool isdark = BgColor == Color.Black;
            this.Initialize(data, indicator, Width, Height, BgColor, isGrid);
            // Autoscaling is off; the axis comes from primary.SuggestYAxis below.
            this.chart.isAutoScaleYAxis = false;

            // The histogram is drawn first, on layer 1, from series 2, which exists only when the
            // trigger was computed.
            if (indicator.Param3 != 0)
            {
                PointPlot plot = new PointPlot();
                plot.Marker = new Marker(Marker.MarkerType.Filled, 0);
                plot.Marker.Pen = new Pen(Color.LightSkyBlue, 4);
                plot.Marker.DropLine = true;
                plot.Centered = false;
                plot.DrawFrame = true;
                plot.Color = isdark ? Color.LightSlateGray : Color.DarkGray;
                plot.LabelColor = isdark ? Color.LightSlateGray : Color.DarkGray;
                plot.LabelFormat = "{0}";
                plot.Name = this.ChartData[2].Name;
                plot.Label = this.ChartData[2].Label;
                plot.OrdinateData = this.ChartData[2].OrdinateData;
                this.chart.Add(plot, 1);
            }

            FiLinePlot primary = this.CreateLine(0, indicator, BgColor, Color.SlateGray, Color.SlateGray);
            primary.isPrimary = true;
            primary.LabelFormat = ChartLabel.Get(indicator);

            string overlaystring = string.Empty;
            this.chart = this.AddOverlays(this.chart, overlays, data, ref overlaystring);
            this.chart.Add(primary);
            this.chart.YAxis2 = primary.SuggestYAxis();

            if (indicator.Param3 != 0)
            {
                FiLinePlot line = this.CreateLine(1, indicator, BgColor, Color.Red, Color.Red);
                line.LabelFormat = "Trigger: {0}";
                this.chart.Add(line, 1);
            }

            this.Finalize(BgColor);
            this.chart.YAxis2.MinPhysicalLargeTickStep = 10;
            return this.chart;
        }
    }
}
