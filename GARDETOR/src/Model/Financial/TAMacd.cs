/*
 * Builds a MACD indicator from two exponential averages of the close. Initialize gets the fast and
 * slow series from a TAEma for periods Param1 and Param2, and Calculate stores their difference
 * for each bar. Finalize_ turns those differences into chart series: the difference line and, when
 * Param3 is positive, an EMA trigger line over it plus the gap between the two. The calls must run
 * in the order Initialize, then Calculate per bar, then Finalize_, because Finalize_ disposes the
 * TAEma that Initialize creates. Create draws the stored series as lines and a drop-line bar plot.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using System.Drawing;
using GARDETOR.Systems.System32;
using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.Model.Financial
{
    public sealed class TAMacd : ChartModel
    {
        IMAvgModel ema_;
        private TAmodelInfo FasterEmaModel, SlowerEmaModel;
        private List<double> valuelist = new List<double>();

        public TAMacd()
            : base()
        {
            this.indicatortype_ = IndicatorType.itMACD;
            this.modelinfo_ = new TAmodelInfo(3);
        }

        public override void Initialize()
        {
            this.ema_ = new TAEma();
            this.ema_.Field = TAfield.tfClose;

            // Both calls use the same TAEma, but each returns its own TAmodelInfo. The fast series
            // is therefore kept even though the second call replaces the EMA's own modelinfo_.
            this.FasterEmaModel = ((IChartBase)this.ema_).GetModelInfo(data_,
                indicator_.Param1, 0, 0, DateTime.Now, 0, DataPeriod.dpDaily, false);
            this.SlowerEmaModel = ((IChartBase)this.ema_).GetModelInfo(data_,
                indicator_.Param2, 0, 0, DateTime.Now, 0, DataPeriod.dpDaily, false);
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {

            // Index i is read directly from both series, so each must hold at least i+1 values.
            double fastest = FasterEmaModel.Values[0][i];
            double slowest = SlowerEmaModel.Values[0][i];
            // A zero slow value is treated as having no data yet, so the bar gets 0 instead of the
            // bare fast value.
            if (slowest == 0)
            {
                valuelist.Add(0);
                return;
            }
            double value = Math.Round((fastest - slowest), 3);
            valuelist.Add(value);
        }

        public override void Finalize_()
        {
            // Clearing drops the series from any earlier run. The new series are then added in a
            // fixed order: difference, trigger, gap.
            modelinfo_.Clear();
            try
            {
                TAmodelInfo oscillationModelInfo = new TAmodelInfo(valuelist);
                oscillationModelInfo = TAmodelEx.Fill(data_.Count, oscillationModelInfo, 0);
                modelinfo_.Add(oscillationModelInfo.Values[0].List);
                modelinfo_.EndValue[0] = oscillationModelInfo.Values[0][oscillationModelInfo.Values[0].Count - 1];

                if (indicator_.Param3 > 0)
                {
                    // The trigger is an EMA over Param3 periods of the raw difference list,
                    // computed through TAEma's list overload.
                    TAmodelInfo triggerModelInfo = this.ema_.GetModelInfo(valuelist, (int)indicator_.Param3);
                    triggerModelInfo = TAmodelEx.Fill(data_.Count, triggerModelInfo, 0);
                    modelinfo_.Add(triggerModelInfo.Values[0].List);
                    modelinfo_.EndValue[1] = triggerModelInfo.Values[0][triggerModelInfo.Values[0].Count - 1];

                    // The field is reused for the gap series because the difference list has
                    // already been consumed above.
                    valuelist = new List<double>();
                    // The trigger is read at the same index, so it must be at least as long as the
                    // difference series. For example, a difference of 0.8 and a trigger of 0.5
                    // give a gap of 0.3.
                    for (int i = 0; i < oscillationModelInfo.Values[0].Count; i++)
                    {
                        double ov = oscillationModelInfo.Values[0][i];
                        double tv = triggerModelInfo.Values[0][i];

                        double dif = 0;
                        if (ov != 0 || tv != 0)
                            dif = Math.Round((ov) - (tv), 3);

                        valuelist.Add(dif);
                    }
                    modelinfo_.Add(valuelist);
                    modelinfo_.EndValue[2] = valuelist[valuelist.Count - 1];
                }
            }
            finally
            {
                // ema_ is disposed even if building the series throws, so it cannot be used again
                // until Initialize creates a new one.
                if (this.ema_ != null)
                    this.ema_.Dispose();
            }
        }

        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, System.Drawing.Color BgColor, bool isGrid)
        {
            // This is an exact comparison with Color.Black. A black made with Color.FromArgb does
            // not equal it and gets the light-background colors.
            bool isDark = BgColor == Color.Black ? true : false;
            this.Initialize(data, indicator, Width, Height, BgColor, isGrid);

            this.chart.isAutoScaleYAxis = true;

            // This is the same condition as the trigger line below. ChartData[2] is read as the
            // gap series, the third series Finalize_ adds when Param3 is positive.
            if (indicator.Param3 != 0)
            {
                PointPlot bar = new PointPlot();
                bar.Marker = new Marker(Marker.MarkerType.Square, 0);
                bar.Marker.Pen = new Pen(Color.LightSkyBlue, 4f);
                bar.Marker.DropLine = true;
                bar.Centered = false;
                bar.DrawFrame = true;
                bar.Color = isDark ? Color.LightSlateGray : Color.DarkGray;
                bar.LabelColor = isDark ? Color.LightSlateGray : Color.DarkGray;
                bar.LabelFormat = "{0}";
                bar.Name = this.ChartData[2].Name;
                bar.Label = this.ChartData[2].Label;
                bar.OrdinateData = this.ChartData[2].OrdinateData;
                this.chart.Add(bar, 1);
            }

            FiLinePlot oscillation = this.CreateLine(0, indicator, BgColor, Color.SlateGray, Color.SlateGray);
            oscillation.isPrimary = true;
            oscillation.LabelFormat = ChartLabel.Get(indicator);

            string comment = string.Empty;
            // Overlays are added before the difference line, and the secondary axis is then sized
            // from that line.
            this.chart = this.AddOverlays(this.chart, overlays, data, ref comment);
            this.chart.Add(oscillation);
            this.chart.YAxis2 = oscillation.SuggestYAxis();

            if (indicator.Param3 != 0)
            {
                FiLinePlot trigger = this.CreateLine(1, indicator, BgColor, Color.Red, Color.Red);
                trigger.LabelFormat = "Trigger: {0}";
                this.chart.Add(trigger, 1);
            }

            this.Finalize(BgColor);

            chart.YAxis2.MinPhysicalLargeTickStep = 10;
            return chart;
        }
    }
}
