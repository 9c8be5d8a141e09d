using System.Collections;
using System.Collections.Generic;
using GARDETOR.Data.Financial;

namespace GARDETOR.Chart
{
	/// <summary>
	/// A line through one price field of the records the surface holds under HLOCId. The range
	/// change type plots the change in percent from the first close.
	/// </summary>
	public class FiLinePricePlot : FiLinePlot
	{
		private List<short> abscissa_;
		private string hlocid_ = string.Empty;
		private ChartType pricetype_ = ChartType.ctClose;

		public List<short> AbscissaData
		{
			get { return abscissa_; }
			set { abscissa_ = value; }
		}

		public string HLOCId
		{
			get { return hlocid_; }
			set { hlocid_ = value; }
		}

		public ChartType PriceType
		{
			get { return pricetype_; }
			set { pricetype_ = value; }
		}

		protected override IList Abscissa
		{
			get { return abscissa_; }
		}

		internal List<string> HLOC
		{
			get { return surface_ == null ? null : surface_[hlocid_]; }
		}

		/// <summary>
		/// Fills OrdinateData from the records; needs the plot added to a surface first.
		/// </summary>
		public void SetOrdinateData()
		{
			List<string> hloc = HLOC;
			if (hloc == null)
				throw new ChartException(string.Format("No price data under id '{0}'.", hlocid_));
			List<double> values = new List<double>(hloc.Count);
			double first = 0;
			for (int i = 0; i < hloc.Count; i++)
			{
				PointHLOC p = new PointHLOC(i, hloc[i]);
				switch (pricetype_)
				{
					case ChartType.ctOpen: values.Add(p.Open); break;
					case ChartType.ctHigh: values.Add(p.High); break;
					case ChartType.ctLow: values.Add(p.Low); break;
					case ChartType.ctRangeChg:
						if (first == 0) first = p.Close;
						values.Add(first == 0 ? 0 : (p.Close - first) / first * 100.0);
						break;
					default: values.Add(p.Close); break;
				}
			}
			OrdinateData = values;
		}

		internal override string ValueText(int index)
		{
			List<string> hloc = HLOC;
			if (hloc == null || index < 0 || index >= hloc.Count) return string.Empty;
			if (pricetype_ == ChartType.ctRangeChg)
				return base.ValueText(index);
			return CandlePlot.HLOCText(new PointHLOC(index, hloc[index]));
		}
	}
}
