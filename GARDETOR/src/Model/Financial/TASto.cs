/*
 * Computes a stochastic oscillator and charts it on a fixed 0 to 100 scale. Calculate produces one
 * raw %K value per bar over a numdays window ending at the current bar. Finalize_ smooths that
 * series twice with a simple moving average of Param2 bars and publishes the two smoothed series.
 * Create draws the first as the main line and the second as the red trigger line, with guides at
 * 20 and 80.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
	/// <summary>
	/// Stochastics
	/// Book
	/// </summary>
	public sealed class TASto : ChartModel, IChartModel, IChartBase, IDisposable
	{

	    private List<double> valuelist = new List<double>();
		
		public TASto()
		{
			indicatortype_ = IndicatorType.itSTO;			
			this.modelinfo_ = new TAmodelInfo(2);
		}

		#region IXChart Implementation
		public override void Initialize()
		{
			int numdays = (int)indicator_.Param1;
			// Pads numdays-1 zeros, matching the first computed bar at index numdays-1.
			for (int i = numdays - 1, loop = 0; loop < i; loop++)
				valuelist.Add(0);
		}

		public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
		{
	
			int numdays = (int)indicator_.Param1;
			int i_;
			i_ = numdays - 1;
			// Output starts at bar numdays-1, the first bar that has a full window of numdays
			// bars.
			if (i == i_ && trigger_ == false)
				trigger_ = true;

			if (!trigger_)
				return;

			double low_ = 99999.99;
			double high_ = 0;
			double p = data_[i].Close;

			_HLOCInfo item_;
			// The window includes bar i: with numdays 14 it spans bars i-13 through i.
			for (int loop = i - i_; loop <= i; loop++)
			{
				item_ = data_[loop];
				if (item_.Low < low_)
					low_ = item_.Low;
				
				if (item_.High > high_)
					high_ = item_.High;
			}

			
			// %K = 100*(close-low)/(high-low); example close 15, low 10, high 20 gives 50. A flat
			// window has no range and repeats the previous %K value.
			double val = (high_ - low_) == 0
				? (valuelist.Count > 0 ? valuelist[valuelist.Count - 1] : 0)
				: Math.Round(100 * ((p - low_) / (high_ - low_)), TAFactory.Decimal);
			valuelist.Add(val);
            // Provisional latest value; Finalize_ overwrites EndValue[0] with the smoothed result.
            modelinfo_.EndValue[0] = val;
		}
		#endregion

		#region Finnalize
		public override void Finalize_() 
		{						
			modelinfo_.Clear();

			IMAvgModel mod = new TASma();			
			try
			{
				mod.Field = TAfield.tfClose;
				// First smoothing is an SMA of the raw values over Param2 bars; Fill pads the
				// result to data_.Count entries, passing 0 as its last argument, so it lines up
				// with the bars.
				TAmodelInfo mod_ = mod.GetModelInfo(valuelist, (int)indicator_.Param2);
				mod_ = TAmodelEx.Fill(data_.Count, mod_, 0);
				modelinfo_.Add(mod_.Values[0].List);
				modelinfo_.EndValue[0] = mod_.Values[0][mod_.Values[0].Count - 1];

				// Second smoothing runs on the first smoothed series and produces the trigger
				// line.
				mod_ = mod.GetModelInfo(mod_.Values[0].List, (int)indicator_.Param2);
				mod_ = TAmodelEx.Fill(data_.Count, mod_, 0);
				modelinfo_.Add(mod_.Values[0].List);
				modelinfo_.EndValue[1] = mod_.Values[0][mod_.Values[0].Count - 1];
			}
			finally
			{
				// The average model is disposed even if either smoothing step throws.
				mod.Dispose();
			}

		}
		#endregion
			
		#region ChartFactoryManager Implementation
        public override GARDETOR.Chart.Windows.FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
		{
			//intialize all the general parameters
			Initialize(data, indicator, Width, Height, BgColor, isGrid);

			chart.isAutoScaleYAxis = false;
			
			FiLinePlot item = this.CreateLine(0, indicator, BgColor, Color.SlateGray, Color.SlateGray);
			item.isPrimary = true;
            item.LabelFormat = ChartLabel.Get(indicator);

			string log = string.Empty;
			chart = this.AddOverlays(chart, overlays, data, ref log);

			//add and manage yaxis param
			chart.Add(item, 1);
			chart.YAxis2 = item.SuggestYAxis();

			//trigger line plot
			FiLinePlot trigger = this.CreateLine(1, indicator, BgColor, Color.Red, Color.Red);
			trigger.LabelFormat = "Trigger: {0}";
			chart.Add(trigger, 2);
			// Replaces the suggested axis with a fixed 0 to 100 range, which is why
			// isAutoScaleYAxis is off.
			chart.YAxis2 = new LinearAxis(0, 100);

			chart.XAxis1.WorldMax += CandlePreset.CHART_RIGHT_GAP;
            // Shows only the latest CHART_MAX_WIDTH span, after the right edge has been pushed out
            // by CHART_RIGHT_GAP.
            chart.XAxis1.WorldMin = chart.XAxis1.WorldMax - CandlePreset.CHART_MAX_WIDTH;
            
			AddHorizLine(80, Color.LightSteelBlue);
			AddHorizLine(20, Color.LightSteelBlue);

			//finanlizing chart
			Finalize(BgColor);
			chart.YAxis2.MinPhysicalLargeTickStep = 20;
			return chart;
		}
		#endregion

	}
}
