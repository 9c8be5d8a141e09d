/*
 * Draws a chart whose plots come from a template instead of from its own calculations: Initialize,
 * Calculate and Finalize_ do nothing, and Create reads series already held in the base chart data.
 * The template must be set through DrawTemplate before Create runs. Create adds one line or
 * histogram per item template, then the overlays, then horizontal measure lines.
 */
namespace GARDETOR.Model.Financial
{
    using GARDETOR.Chart;
    using GARDETOR.Data.Financial;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public sealed class TAPlugin : ChartModel, IChartModel, IChartBase, IDisposable
    {
        private MasterDrawTemplate template_;

        public TAPlugin()
        {
            this.indicatortype_ = IndicatorType.itCustom;
        }

        public MasterDrawTemplate DrawTemplate { set { this.template_ = value; } }

        public override void Initialize()
        {
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
        }

        public override void Finalize_()
        {
        }

        public override GARDETOR.Chart.Windows.FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            // Only a background equal to Color.Black selects the black-background colors for
            // histograms; any other background, white included, uses the white-background ones.
            bool useBlackPlotColors = BgColor == Color.Black;
            this.Initialize(data, indicator, Width, Height, BgColor, isGrid);
            this.chart.isAutoScaleYAxis = this.template_.isAutoScale;
            for (int i = 0; i < this.template_.ItemTemplates.Count; i++)
            {
                ItemTemplate template = this.template_.ItemTemplates[i];
                string labelFormat = template.LabelFormat;
                // Fills the placeholders from the indicator; for example "{name} {p1}" with
                // display name Trend and a Param1 of 14 becomes "Trend 14".
                labelFormat = labelFormat.Replace("{name}", indicator.DisplayName);
                labelFormat = labelFormat.Replace("{p1}", indicator.Param1.ToString());
                labelFormat = labelFormat.Replace("{p2}", indicator.Param2.ToString());
                labelFormat = labelFormat.Replace("{p3}", indicator.Param3.ToString());
                if (template.DrawType == DrawType.Line)
                {
                    GARDETOR.Chart.FiLinePlot plot = base.CreateLine(i, indicator, BgColor, template.ColorIfBlackBackground, template.ColorIfWhiteBackground);
                    plot.isPrimary = template.isPrimaryLine;
                    plot.LabelFormat = labelFormat;
                    this.chart.Add(plot, template.OrderIndex);
                    // Item 0 sets the right axis and each later item flagged primary replaces it,
                    // so the last primary item wins, or item 0 if none is flagged.
                    if (i == 0 || template.isPrimaryLine)
                        this.chart.YAxis2 = plot.SuggestYAxis();
                }
                else if (template.DrawType == DrawType.Histogram)
                {
                    GARDETOR.Chart.PointPlot plot = new PointPlot();
                    plot.isPrimary = template.isPrimaryLine;
                    plot.Marker = new GARDETOR.Chart.Marker((GARDETOR.Chart.Marker.MarkerType)3, 0);
                    plot.Marker.Pen = new Pen(Color.LightSkyBlue, 4f);
                    plot.Marker.DropLine = true;
                    plot.Centered = false;
                    plot.DrawFrame = true;
                    plot.Color = useBlackPlotColors ? template.ColorIfBlackBackground :
                        template.ColorIfWhiteBackground;
                    plot.LabelColor = useBlackPlotColors ? template.ColorIfBlackBackground :
                        template.ColorIfWhiteBackground;
                    plot.LabelFormat = template.LabelFormat;
                    // Template item i draws series i of ChartData, so item order must follow the
                    // order of the computed series.
                    plot.Name = this.ChartData[i].Name;
                    plot.Label = this.ChartData[i].Label;
                    plot.LabelFormat = labelFormat;
                    plot.OrdinateData = this.ChartData[i].OrdinateData;
                    this.chart.Add(plot, template.OrderIndex);
                    if (i == 0 || template.isPrimaryLine)
                        this.chart.YAxis2 = plot.SuggestYAxis();
                }
            }
            string title = string.Empty;
            this.chart = base.AddOverlays(this.chart, overlays, data, ref title);
            for (int j = 0; j < this.template_.MeasureLines.Count; j++)
            {
                MeasureTemplate measure = this.template_.MeasureLines[j];
                // A level of −1 means no line is drawn for that measure.
                if (measure.MeasureLevel != -1)
                {
                    this.AddHorizLine(measure.MeasureLevel, measure.Color);
                }
            }
            this.Finalize(BgColor);
            return this.chart;
        }
    }
}
