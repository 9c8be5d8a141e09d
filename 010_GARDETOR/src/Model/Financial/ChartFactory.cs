namespace GARDETOR.Model.Financial
{
    using GARDETOR.Chart.Windows;
    using GARDETOR.Data.Financial;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Maps an indicator type to the chart model that draws it.
    /// </summary>
    public class ChartFactory
    {
        private IChartModel chart_;

        public FiChart2D Create(PluginManager pmanager, ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            // A plugin indicator is only drawn through the plugin path when a plugin manager is
            // supplied. Without one, it falls through the type checks and ends up in the volume
            // default.
            if (indicator.Type == IndicatorType.Indicator_Plugin && pmanager != null)
            {
                MasterDrawTemplate drawTemplate = new IndicatorEx(pmanager).GetDrawTemplate(indicator.Id);
                return new TAPlugin { DrawTemplate = drawTemplate }.Create(data, Height, Width, indicator, overlays, BgColor, isGrid);
            }
            if (indicator.Type == IndicatorType.Volume)
            {
                this.chart_ = new TAVolume();
            }
            else if (indicator.Type == IndicatorType.ADX)
            {
                this.chart_ = new TAAdx();
            }
            else if (indicator.Type == IndicatorType.ATR)
            {
                this.chart_ = new TAAtr();
            }
            else if (indicator.Type == IndicatorType.OBV)
            {
                this.chart_ = new TAObv();
            }
            else if (indicator.Type == IndicatorType.Momentum)
            {
                this.chart_ = new TAMomentum();
            }
            else if (indicator.Type == IndicatorType.ROC)
            {
                this.chart_ = new TARoc();
            }
            else if (indicator.Type == IndicatorType.RSI)
            {
                this.chart_ = new TARsi();
            }
            else if (indicator.Type == IndicatorType.MFI)
            {
                this.chart_ = new TAMfi();
            }
            else if (indicator.Type == IndicatorType.Stochastic)
            {
                this.chart_ = new TASto();
            }
            else if (indicator.Type == IndicatorType.MACD)
            {
                this.chart_ = new TAMacd();
            }
            else if (indicator.Type == IndicatorType.PPO)
            {
                this.chart_ = new TAPpo();
            }
            else if (indicator.Type == IndicatorType.PVO)
            {
                this.chart_ = new TAPvo();
            }
            else if (indicator.Type == IndicatorType.CCI)
            {
                this.chart_ = new TACci();
            }
            else if (indicator.Type == IndicatorType.qStick)
            {
                this.chart_ = new TAqstick();
            }
            else if (indicator.Type == IndicatorType.Williams)
            {
                this.chart_ = new TAWpR();
            }
            else if (indicator.Type == IndicatorType.AccDist)
            {
                this.chart_ = new TAAccDist();
            }
            else if (indicator.Type == IndicatorType.ChaikinOsc)
            {
                this.chart_ = new TAChaikinOsc();
            }
            else if (indicator.Type == IndicatorType.Aroon)
            {
                this.chart_ = new TAAroon();
            }
            else if (indicator.Type == IndicatorType.AroonOsc)
            {
                this.chart_ = new TAAroonOsc();
            }
            else
            {
                this.chart_ = new TAVolume();
            }
            // The chosen model is kept in chart_ after the call, so it reflects the most recent
            // non-plugin request.
            return this.chart_.Create(data, Height, Width, indicator, overlays, BgColor, isGrid);
        }
    }
}
