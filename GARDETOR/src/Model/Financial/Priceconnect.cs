/*
 * Builds the single price series a chart draws. Get wraps the chart data's point count and its
 * compressed HLOC set in one PriceMemInfo, named by PlotKey. The name's suffix follows the
 * ChartType set beforehand, so set ChartType before calling Get.
 */
using System;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Systems;

namespace GARDETOR.Model.Financial
{
	public class Priceconnect : IConnect
	{
		private string chartname_ = IndicatorType.itPrice.ToString();
		ChartType ct_ = ChartType.ctClose;

		public Priceconnect() {
		}

		public string PlotKey {
			get {
				string tmp = string.Empty;
				// Close, open, high and low each get their own suffix after the price indicator
				// name. Any other ChartType falls to the "$price" suffix.
				switch (ct_) {
					case ChartType.ctClose:
						tmp = StringEx.Add(new string[] { chartname_, "$close" });
						break;
					case ChartType.ctOpen:
						tmp = StringEx.Add(new string[] { chartname_, "$open" });
						break;
					case ChartType.ctHigh:
						tmp = StringEx.Add(new string[] { chartname_, "$high" });
						break;
					case ChartType.ctLow:
						tmp = StringEx.Add(new string[] { chartname_, "$low" });
						break;
					default:
						tmp = StringEx.Add(new string[] { chartname_, "$price" });
						break;
				}

				return tmp;
			}
		}

		public ChartType ChartType {
			get { return ct_; }
			set { ct_ = value; }
		}

		/// <summary>
		/// Shortens runs of zeros. "000" is replaced before "00", so "1000" becomes "1t" rather
		/// than "1h0". "0.0" is checked last, on text already rewritten by the first two
		/// replacements.
		/// </summary>
		private string compress_ (string value)
		{
			string tmp = value;
			if (tmp.IndexOf("000") > -1) { tmp = tmp.Replace("000", "t"); }
			if (tmp.IndexOf("00") > -1) { tmp = tmp.Replace("00", "h"); }
			if (tmp.IndexOf("0.0") > -1) { tmp = tmp.Replace("0.0", "d"); }

			return tmp;
		}

		public PriceMemInfo[] Get(ChartData data, IndicatorInfo indicatorInfo) {

			PriceMemInfo[] dataplots = new PriceMemInfo[1];
			dataplots[0] = new PriceMemInfo();
			dataplots[0].Name = this.PlotKey;
			dataplots[0].AbscissaData = data.Count;

			dataplots[0].HLOC = data.HLOCcomp;

			return dataplots;
		}
	}
}
