using System.Collections.Generic;

namespace GARDETOR.Chart
{
	/// <summary>
	/// One data series handed to a chart: indicator values (OrdinateData) or price records
	/// (HLOC, "open,high,low,close,volume,change,oi"), over the bar positions in AbscissaData.
	/// </summary>
	public class PriceMemInfo
	{
		private string name_ = string.Empty;
		private string label_ = string.Empty;
		private List<double> ordinate_;
		private List<short> abscissa_;
		private List<string> hloc_;

		public PriceMemInfo()
		{
		}

		public PriceMemInfo(string Name, List<double> OrdinateData, List<short> AbscissaData)
		{
			name_ = Name;
			label_ = Name;
			ordinate_ = OrdinateData;
			abscissa_ = AbscissaData;
		}

		public string Name
		{
			get { return name_; }
			set { name_ = value; }
		}

		public string Label
		{
			get { return label_; }
			set { label_ = value; }
		}

		public List<double> OrdinateData
		{
			get { return ordinate_; }
			set { ordinate_ = value; }
		}

		public List<short> AbscissaData
		{
			get { return abscissa_; }
			set { abscissa_ = value; }
		}

		public List<string> HLOC
		{
			get { return hloc_; }
			set { hloc_ = value; }
		}
	}
}
