/*
 * Volume indicator model that puts each bar's volume into series 0 of a TAmodelInfo. GetModelInfo
 * and GetEndValue fill it in one pass through get_, and GetModelInfo also stores the result in the
 * shared modelinfo_ field. Calculate, called bar by bar, appends volumes to modelinfo_ and flags
 * any volume over 1000; Finalize_ then divides the whole series by 1000. Create builds a volume
 * bar plot from the base class's ChartData and adds overlays before the plot itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.Model.Financial
{
	public  sealed class TAVolume : ChartModel, IChartModel
	{
		/// <summary>
		/// Set by Calculate once any volume exceeds 1000. Nothing shown here resets it to false, so
		/// it stays set for later passes.
		/// </summary>
		private bool isdivide_;

		public TAVolume() {
			indicatortype_ = IndicatorType.itVolume;
		}

		private TAmodelInfo get_ (List<_HLOCInfo> list, bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom) {
			DateTime datestart;
			// For daily data the window runs back Period_range days from Dateend: Dateend 31 March
			// with range 30 gives 1 March. Other periods take their start from TAmodelEx.GetDate
			// on the list.
			if (dp == DataPeriod.dpDaily) { datestart = Dateend.AddDays(-Period_range); }
			else { datestart = TAmodelEx.GetDate(list); }

			TAmodelInfo modelinfo = new TAmodelInfo();
			for (int i=0; i<list.Count; i++) {
				_HLOCInfo current  =  list[i];

				if (generate) {

					// && binds tighter than ||, so without zoom every bar is kept. With zoom, only
					// bars dated inside the inclusive range from datestart to Dateend are kept.
					if (!isZoom || current.Date >= datestart && current.Date <= Dateend) {
						modelinfo.Values[0].Add(current.Volume);
					}
				}

				// Runs for every bar, filtered or not, so it ends as the last bar's volume. An
				// empty list leaves EndValue as the new TAmodelInfo set it.
				modelinfo.EndValue[0] = current.Volume;
			}

			return modelinfo;
		}

		public bool isDivideThousand {
			get { return isdivide_; }
		}

		public override void Initialize ()
		{
		}

		public override void Calculate (int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
		{
			modelinfo_.EndValue[0] = current.Volume;
			modelinfo_.Values[0].Add(current.Volume);

			// Any single volume above 1000 turns on scaling for the whole series at Finalize_.
			if (current.Volume > 1000 & !isdivide_) {
				isdivide_ = true;
			}
		}

		public override void Finalize_ ()
		{
			if (isdivide_) {
				List<double>list = modelinfo_.Values[0].List;
				for (int i=0; i<list.Count; i++) {
					// Example: 2,500,000 becomes 2500. EndValue[0] is not scaled and keeps the raw
					// last volume.
					modelinfo_.Values[0][i] = list[i]/1000;
				}
			}
		}
		
		public override TAmodelInfo GetModelInfo (List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom) {
			TAmodelInfo modelinfo = new TAmodelInfo();
			try {
				modelinfo = get_(HLOCInfoList, true, Dateend, Period_range, dp, isZoom);
				modelinfo_ = modelinfo;
			} catch (Exception e) {
				// On failure the error is logged, the empty TAmodelInfo built above is returned,
				// and modelinfo_ keeps its previous value.
				EventSystem.Log(AppInfo.LogEventName, GetType(), EventType.Information, StringEx.Add(new string[] { "User(0)" + "\n" + "Message: ", e.Message }));
			}
			return modelinfo;
		}

		public override double[] GetEndValue (List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3) {
			double[] modelinfo = new double[0];
			try {
				// generate is false, so no values are collected and the date, range, period and
				// zoom arguments have no effect. Only EndValue is read.
				modelinfo = get_(HLOCInfoList, false, DateTime.Now, 0, DataPeriod.dpDaily, false).EndValue;
			} catch (Exception e) {
				EventSystem.Log(AppInfo.LogEventName, GetType(), EventType.Information, StringEx.Add(new string[] { "User(0)" + "\n" + "Message: ", e.Message }));
			}
			return modelinfo;
		}

		public override FiChart2D Create (ChartData data, int Height, int Width, IndicatorInfo indicator, List <IndicatorInfo> overlays, Color BgColor, bool isGrid) {

			Initialize("0", data, indicator, Width, Height, BgColor, isGrid);

			chart.isAutoScaleYAxis = true;

			VolumePlot tavolumeplot = new VolumePlot();
			tavolumeplot.isPrimary = true;
			tavolumeplot.ID = indicator.UniqueId.ToString();

			tavolumeplot.Centered        = false;
			tavolumeplot.DrawFrame = true;
			tavolumeplot.AutoScaleStick  = true;
			tavolumeplot.Marker          = new Marker(Marker.MarkerType.Bar, 0);
			tavolumeplot.Marker.Pen      = new Pen(Color.LightGray, 4);
			tavolumeplot.UnchangedColor  = Color.LightGray;
			tavolumeplot.BearishColor    = Color.Red;
			tavolumeplot.BullishColor    = Color.LawnGreen;
			tavolumeplot.Marker.DropLine = true;
			tavolumeplot.Color           = Color.SlateGray;
			tavolumeplot.LabelColor      = Color.SlateGray;
			tavolumeplot.OrdinateFormat  = "#,0";

			tavolumeplot.Name             = ChartData[0].Name;
			tavolumeplot.Label            = ChartData[0].Label;
			tavolumeplot.OrdinateData     = ChartData[0].OrdinateData;

			tavolumeplot.LabelFormat = ChartLabel.Get(indicator);

			string sublabel = string.Empty;
			// Overlays are added before the volume plot and may replace the chart instance, so the
			// plot is added to the returned chart.
			chart = AddOverlays(chart, overlays, data, ref sublabel);

			chart.Add(tavolumeplot, FiChart2D.XAxisPosition.Bottom, FiChart2D.YAxisPosition.Bottom, 0);

			chart.YAxis1 = tavolumeplot.SuggestYAxis();
			chart.YAxis2 = tavolumeplot.SuggestYAxis();
			chart.AutoScaleAutoGeneratedAxes = true;

			this.Finalize(BgColor);

			// Set after Finalize so this tick step is applied to YAxis2 after the base
			// finalisation runs.
			chart.YAxis2.MinPhysicalLargeTickStep = 25;

			return chart;
		}

	}
}
