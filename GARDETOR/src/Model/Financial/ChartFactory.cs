/*
 * Picks a chart model for one indicator and has it build the 2D chart from the given data, size,
 * overlays, background colour and grid flag. A plugin indicator with a plugin manager gets a draw
 * template looked up by indicator id, which is passed to a new TAPlugin, and chart_ is not
 * touched. Every other request creates one built-in model chosen by indicator type, stores it in
 * chart_ and passes all arguments on to its Create.
 */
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
        /// <summary>
        /// Only Create reads or writes this field, and each non-plugin call replaces it with a
        /// freshly built model, so no model instance is reused across calls.
        /// </summary>
        private IChartModel chart_;

        /// <summary>
        /// The factory itself reads only indicator.Type, and indicator.Id for plugins, and hands
        /// every other argument unchanged to the chosen model.
        /// </summary>
        public FiChart2D Create(PluginManager pmanager, ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            // A plugin indicator is only drawn through the plugin path when a plugin manager is
            // supplied. Without one, it falls through the type checks and ends up in the volume
            // default.
            if (indicator.Type == IndicatorType.itCustom && pmanager != null)
            {
                // The template is fetched through a new IndicatorEx that wraps the supplied
                // manager, keyed by the indicator's id.
                MasterDrawTemplate drawTemplate = new IndicatorEx(pmanager).GetDrawTemplate(indicator.Id);
                // The object initializer sets DrawTemplate before Create runs, so the plugin chart
                // is built with that template.
                return new TAPlugin { DrawTemplate = drawTemplate }.Create(data, Height, Width, indicator, overlays, BgColor, isGrid);
            }
            // Volume has its own branch and is also the fallback at the end, so an explicit
            // itVolume and any unmatched type get the same model.
            if (indicator.Type == IndicatorType.itVolume)
            {
                this.chart_ = new TAVolume();
            }
            else if (indicator.Type == IndicatorType.itADX)
            {
                this.chart_ = new TAAdx();
            }
            else if (indicator.Type == IndicatorType.itATR)
            {
                this.chart_ = new TAAtr();
            }
            else if (indicator.Type == IndicatorType.itOBV)
            {
                this.chart_ = new TAObv();
            }
            else if (indicator.Type == IndicatorType.itMomentum)
            {
                this.chart_ = new TAMomentum();
            }
            else if (indicator.Type == IndicatorType.itROC)
            {
                this.chart_ = new TARoc();
            }
            else if (indicator.Type == IndicatorType.itRSI)
            {
                this.chart_ = new TARsi();
            }
            else if (indicator.Type == IndicatorType.itMFI)
            {
                this.chart_ = new TAMfi();
            }
            else if (indicator.Type == IndicatorType.itSTO)
            {
                this.chart_ = new TASto();
            }
            else if (indicator.Type == IndicatorType.itMACD)
            {
                this.chart_ = new TAMacd();
            }
            else if (indicator.Type == IndicatorType.itPPO)
            {
                this.chart_ = new TAPpo();
            }
            else if (indicator.Type == IndicatorType.itPVO)
            {
                this.chart_ = new TAPvo();
            }
            else if (indicator.Type == IndicatorType.itCCI)
            {
                this.chart_ = new TACci();
            }
            else if (indicator.Type == IndicatorType.itQstick)
            {
                this.chart_ = new TAqstick();
            }
            else if (indicator.Type == IndicatorType.itWpR)
            {
                this.chart_ = new TAWpR();
            }
            else if (indicator.Type == IndicatorType.itAccDist)
            {
                this.chart_ = new TAAccDist();
            }
            else if (indicator.Type == IndicatorType.itChaikinOsc)
            {
                this.chart_ = new TAChaikinOsc();
            }
            else if (indicator.Type == IndicatorType.itAroon)
            {
                this.chart_ = new TAAroon();
            }
            else if (indicator.Type == IndicatorType.itAroonOsc)
            {
                this.chart_ = new TAAroonOsc();
            }
            else
            {
                // An IndicatorType value with no branch above lands here without an error, so a
                // new type needs its own branch to get its own model.
                this.chart_ = new TAVolume();
            }
            // The chosen model is kept in chart_ after the call, so it reflects the most recent
            // non-plugin request.
            return this.chart_.Create(data, Height, Width, indicator, overlays, BgColor, isGrid);
        }
    }
}
