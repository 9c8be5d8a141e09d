/*
 * Computes On-Balance Volume as a running total. A bar whose close is above the previous close
 * adds its volume, a lower close subtracts it, and an equal close leaves the total unchanged.
 * Initialize seeds the series with 0 for the first bar, and Calculate appends one total per later
 * bar. Finalize_ optionally scales the series by 1/1000, and Create draws it as an orange line on
 * its own chart together with any overlays.
 */
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
    public sealed class TAObv : ChartModel, IChartModel
    {
        #region Private Members
        private bool isdivide_;
        private double lastOBV;
        #endregion

        #region Constructor
        public TAObv()
        {
            indicatortype_ = IndicatorType.itOBV;
        }
        #endregion

        #region Public Method
        public bool isDivideThousand
        {
            get { return this.isdivide_; }
        }
        public override void Initialize()
        {
            if(data_.Count >0)//초기값 할당 EndValue도 함께
            {
                // Bar 0 has no previous close, so it gets 0 here and Calculate starts from i = 1.
                // With no data, nothing is seeded.
                this.modelinfo_.Values[0].Add(0);
            }
        }

        public override void Calculate(int i , _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            //Filter Long
            double long_ = indicator_.Param1;
            // Calculate compares each bar against previous, so counting starts at bar 1. Example:
            // closes 10, 11, 11, 9 with volumes 100, 200, 300, 400 give the series 0, 200, 200,
            // -200.
            if(i == 1 && !this.trigger_) 
            {  this.trigger_ = true; }

            if(!this.trigger_) 
            { return; }
      
            //OBV 계산
            if(current.Close > previous.Close)
                this.lastOBV += current.Volume;
            else if(current.Close < previous.Close)
                this.lastOBV -= current.Volume;
            //마지막 값이면
            this.modelinfo_.EndValue[0] = lastOBV;  // EndValue. -> 마지막 값
            //전체 Series
            this.modelinfo_.Values[0].Add(lastOBV); // Values[] -> 전체값
        }

        public override void Finalize_()
        {
            if(this.isdivide_)
            {
                // Divides each entry in place, so 1,250,000 becomes 1250.
                List<double> values = this.modelinfo_.Values[0].List;
                for(int L = 0; L < values.Count; L++)
                   this.modelinfo_.Values[0][L] = values[L]/1000;
            }
        }

        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            this.Initialize(data , indicator , Width , Height , BgColor , isGrid);
            this.chart.isAutoScaleYAxis = true;

            FiLinePlot lineplot = this.CreateLine(0 , indicator ,BgColor, System.Drawing.Color.Orange ,System.Drawing.Color.Orange);
            lineplot.isPrimary =true;
            lineplot.LabelFormat = ChartLabel.Get(indicator);

            string more = string.Empty;
            this.chart = base.AddOverlays(this.chart , overlays ,data , ref more);
            this.chart.Add(lineplot);

            this.chart.YAxis2 = lineplot.SuggestYAxis();
            this.Finalize(BgColor);
            this.chart.YAxis2.MinPhysicalLargeTickStep = 10;
            return this.chart;
        }
        #endregion
    }
}
