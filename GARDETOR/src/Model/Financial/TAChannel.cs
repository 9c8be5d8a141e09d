/*
 * Computes a price channel over a trailing window of Param1 bars. The top line is the highest
 * High, the bottom line is the lowest Low, and the middle line is their rounded midpoint.
 * Initialize pads the three series with zeros. Calculate then appends one value per bar once the
 * window is full and keeps the latest three values in EndValue. Finalize_ hands the lists to the
 * model info, and Create builds one line plot per series. Only the top plot is primary, overlaid
 * and shown in the legend.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Chart;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Channel Indicator class.
    /// </summary>
    public sealed class TAChannel : ChartModel, ITrendModel
    {
        #region Private Members
        private List<double> toplist    = new List<double>();
        private List<double> middlelist = new List<double>();
        private List<double> bottomlist = new List<double>();
        #endregion

        #region Constructor
        public TAChannel()
        {
            indicatortype_ = IndicatorType.itChannel;
            // Three slots, matching EndValue[0], [1] and [2] for top, middle and bottom.
            this.modelinfo_= new TAmodelInfo(3);
        }
        #endregion

        #region Public Method
        public override void Initialize()
        {
            int Long = (int) indicator_.Param1;
            // Long - 1 zeros fill the places of the bars before the first full window. With Long =
            // 5, bars 0 to 3 get 0 and Calculate's first append lands at index 4, so list index
            // matches bar index.
            for(int i = 0, finish = Long - 1;  i < finish; ++i) 
            {
                toplist.Add(0);
                middlelist.Add(0);
                bottomlist.Add(0);
            }
        }

        public override void Calculate(int i , _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            //Filter Long
            int Long = (int) indicator_.Param1;
            int fromidx = (Long - 1);
            // trigger_ is set once i reaches Long - 1, the first bar with a full window. Until
            // then each call returns without appending anything.
            if (i == fromidx && !this.trigger_) 
            {  this.trigger_ = true; }

            if (!this.trigger_) 
            { return; }

            #region Filter High,Low
            double val1 = current.High , val2 = current.Low;
           
            // Scans the Long bars from i - (Long - 1) through i. For Long = 3 and i = 10 that is
            // bars 8, 9 and 10. Starting from the current bar's own High and Low does not change
            // the result, because bar i is also in the window.
            for(int k = (i - fromidx); k <= i; ++k)
            {
                _HLOCInfo basedata = this.data_[k];
                val1 = System.Math.Max( val1, basedata.High);

                val2 = System.Math.Min( val2, basedata.Low); 
            }
            #endregion

            #region Assign modelinfo_
            this.modelinfo_.EndValue[0] = val1;       //Endvalue. -> 마지막 값
            // The middle value is the average of top and bottom, rounded to TAFactory.Decimal
            // places. For example, top 12.5 and bottom 11.2 give 11.85 before rounding.
            this.modelinfo_.EndValue[1] = System.Math.Round((val1 + val2) / 2.0, TAFactory.Decimal); 
            this.modelinfo_.EndValue[2] = val2;

            this.toplist.Add(this.modelinfo_.EndValue[0]); //Values[] -> 전체값
            this.middlelist.Add(this.modelinfo_.EndValue[1]); 
            this.bottomlist.Add(this.modelinfo_.EndValue[2]); 
            #endregion
        }

        public override void Finalize_()
        {
            // Clearing first makes the three series land at indices 0, 1 and 2 in top, middle,
            // bottom order.
            this.modelinfo_.Clear();
            
            this.modelinfo_.Add(toplist);
            this.modelinfo_.Add(middlelist);
            this.modelinfo_.Add(bottomlist);
        }

        public IPlot[] Create(ChartData data, IndicatorInfo indicator)
        {
            this.Initialize(data , indicator);

            FiLinePlot line1 = new FiLinePlot();
            {
                line1.ID = indicator.UniqueId;
                line1.isPrimary = true;
                line1.isOverlay = true;
                line1.isGroupLegend = true;
                line1.DrawZeroValue =false;
                line1.Color = Color.LightSalmon;
                line1.Pen.Width = 1.2f;
                line1.LabelColor = Color.LightSalmon;
                line1.LabelFormat = ChartLabel.Get(indicator);

                line1.Name = this.ChartData[0].Name;
                line1.Label = this.ChartData[0].Label;
                line1.OrdinateData = this.ChartData[0].OrdinateData;
            }
            
            FiLinePlot line2 = new FiLinePlot();
            {
                line2.ID = indicator.UniqueId;
                line2.isGroupLegend = true;
                line2.ShowInLegend=false;
                line2.DrawZeroValue =false;
                line2.Color = Color.LightSalmon;
                line2.Pen.Width = 1.2f;
                line2.Pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                line2.Name = this.ChartData[1].Name;
                line2.OrdinateData = this.ChartData[1].OrdinateData;
            }
            
            FiLinePlot line3 = new FiLinePlot();
            {
                line3.ID = indicator.UniqueId;
                line3.isGroupLegend = true;
                line3.ShowInLegend=false;
                line3.DrawZeroValue =false;
                line3.Color = Color.LightSalmon;
                line3.Pen.Width = 1.2f;
                line3.Name = this.ChartData[2].Name;
                line3.OrdinateData = this.ChartData[2].OrdinateData;
            }
            return new FiLinePlot[]{line1,line2,line3};
        }
        #endregion
    }
}
