using System;
using GARDETOR.Chart;

namespace GARDETOR.Charting
{
	/// <summary>
	/// A sequence read as bars: the X axis is padded by half the bar spacing on each side so
	/// the outer bars fit.
	/// </summary>
	public class FinancialAdapter : SequenceAdapter
	{
		public FinancialAdapter(object dataSource, object dataMember, object ordinateData, object abscissaData)
			: base(dataSource, dataMember, ordinateData, abscissaData)
		{
		}

		/// <summary>
		/// Needs only the bar positions, so it works before the values are set.
		/// </summary>
		public Axis SuggestXAxis()
		{
			int n = abscissa_ != null ? abscissa_.Count : Count;
			if (n == 0)
				return new LinearAxis(double.NaN, double.NaN);
			double min = x_(0), max = min, spacing = double.MaxValue;
			for (int i = 1; i < n; i++)
			{
				double x = x_(i);
				spacing = Math.Min(spacing, Math.Abs(x - x_(i - 1)));
				min = Math.Min(min, x);
				max = Math.Max(max, x);
			}
			if (spacing == double.MaxValue) spacing = 1;
			if (abscissa_ != null && abscissa_[0] is DateTime)
				return new DateTimeAxis(min - spacing / 2.0, max + spacing / 2.0);
			return new LinearAxis(min - spacing / 2.0, max + spacing / 2.0);
		}

		private double x_(int i)
		{
			if (abscissa_ == null) return i;
			object o = abscissa_[i];
			return o is DateTime ? ((DateTime)o).Ticks : Convert.ToDouble(o);
		}
	}
}
