/*
 * Checks every indicator plugin against built-in sample price data. Emulate starts a
 * PluginManager, gets the indicator list from the root plugin, and records for each indicator the
 * item count of its draw template and its IndicatorInfo. TAmodeler then builds a chart model for
 * each indicator from the sample rows. Each model must have as many values as there are rows and a
 * dimension equal to the recorded count. Progress and results go to the Emulating event, and the
 * manager is stopped in every case.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GARDETOR.Model.Financial;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;

namespace GARDETOR.Financial.Reader
{
    sealed class PluginEmulator
    {
        public delegate void EmulatingDelegate(string Status);

        public event EmulatingDelegate Emulating;


        // --------------------------------------------------------------------

        public PluginEmulator() { }


        // --------------------------------------------------------------------

        public bool Emulate()
        {
            // Data is rebuilt from the resource on every get, so it is read once here, and its row
            // count is the expected size of every model.
            List<_HLOCInfo> data = Data;
            int datasize = data.Count;
            bool ret = true;

            PluginManager plugmgr = new PluginManager();
            plugmgr.Start();
            try
            {
                //Load chart plugins
                RootPluginBg rootPlugin = new RootPluginBg( plugmgr );
                Dictionary<int, string> indicatorPlugins = rootPlugin.List;
                rootPlugin.Dispose();

                if ( Emulating != null )
                    Emulating( "Emulation started" );
                IndicatorEx indicatorEx = new IndicatorEx(plugmgr);
                List<int> chartdimensions = new List<int>();
                List<IndicatorInfo> indicators = new List<IndicatorInfo>();

                foreach ( KeyValuePair<int, string> kv in indicatorPlugins )
                {
                    string indicatorlabel = kv.Value;

                    // The using block disposes each plugin after its values have been taken.
                    using( IndicatorPluginBg indicatorPlugin = new IndicatorPluginBg(plugmgr, indicatorlabel ) )
                    {
                        try
                        {
                            // A plugin without a draw template counts as dimension 0.
                            // chartdimensions and indicators are filled in the same order, so
                            // sequence can pair their entries later.
                            chartdimensions.Add(indicatorPlugin.DrawTemplate == null ? 
                                0 : indicatorPlugin.DrawTemplate.ItemTemplates.Count);
                            indicators.Add(indicatorEx.Get(indicatorPlugin.IndicatorInfo.Id, indicatorPlugins));
                        }
                        catch( Exception ex )
                        {
                            if ( Emulating != null )
                                Emulating( "  Loading " + indicatorlabel + " failed: " + ex.Message );

                            ret = false;
                            // The first load failure stops the loop. A failure between the two
                            // Adds would leave the lists with unequal lengths, and returning false
                            // below keeps them from being paired.
                            break;
                        }
                    }
                }

                // Returning here still runs the finally, which stops the manager and reports the
                // error.
                if ( !ret )
                    return false;

                TAmodeler modeler = new TAmodeler( plugmgr, indicators, data );

                if ( Emulating != null )
                    Emulating( "  Emulating all indicators..." );

                modeler.Generate();

                if ( Emulating != null )
                    Emulating( "  Expected data size: " + datasize.ToString() );

                int sequence = 0;
                foreach ( IndicatorInfo ii in indicators )
                {
                    IChartModel cm = modeler[ii];

                    // The size checks are evaluated inside this block for every indicator, with or
                    // without a subscriber; only the status messages need one.
                    {
                        // Only the first value series is compared, so each model needs at least
                        // one. For example, with 250 sample rows, a model with 250 values and
                        // dimension 2 passes only if its template had 2 items.
                        bool correctmodelsize = cm.ModelInfo.Values[0].Count == datasize;
                        int chartrange = chartdimensions[sequence];
                        bool correctchartmodeldimension = chartrange == cm.ModelInfo.Dimension;
                        sequence++;

                        if ( Emulating != null )
                        {
                            Emulating( "  " + sequence + " Emulating Id: " + cm.IndicatorInfo.Id + " Name: " + cm.IndicatorInfo.DisplayName );
                            Emulating( "     Data Size: " + cm.ModelInfo.Values[0].Count + " ..." +
                                " Status: " + ( correctmodelsize? "[PASSED]" : "[FAILED, size unmatched.]" ) );
                            Emulating( "     Data range: " + cm.ModelInfo.Dimension + " Chart range: " + chartrange + " ..." +
                                " Status: " + ( correctchartmodeldimension ? "[PASSED]" : "[FAILED, chart and data range has to be same.]" ) );
                        }

                        // ret only changes from true to false, so every indicator is still checked
                        // and reported after the first failure.
                        if (ret && !correctchartmodeldimension )
                            ret = correctchartmodeldimension;

                        if (ret && !correctmodelsize )
                            ret = correctmodelsize;
                    }
                }
            }
            catch ( Exception ex )
            {
                if ( Emulating != null )
                    Emulating( "  Emulation failed: " + ex.Message );

                ret = false;
            }
            finally
            {
                plugmgr.Stop();
                if ( Emulating != null )
                {
                    if (!ret)
                        Emulating("  [Please edit and fix the errorneous plugin file(s) above]");

                    Emulating( "Emulation completed " + ( ret? "successfully" : "with error(s)" ) );
                }
            }

            return ret;
        }


        // --------------------------------------------------------------------

        List<_HLOCInfo> Data
        {
            get
            {
                List<_HLOCInfo> data = new List<_HLOCInfo>();

                // Each newline-separated line of the resource becomes one row. An empty trailing
                // line would also be passed to _HLOCInfo.
                string strdata = ModelResource.Get("CompileEmulateData.txt");

                foreach (string r in strdata.Split('\n'))
                    data.Add( new _HLOCInfo(r) );

                return data;
            }
        }

    }
}
