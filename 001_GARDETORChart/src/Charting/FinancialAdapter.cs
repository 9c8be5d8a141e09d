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

		public Axis SuggestXAxis()
		{
			if (Count == 0)
				return new LinearAxis(0, 1);
			double min = this[0].X, max = min, spacing = double.MaxValue;
			for (int i = 1; i < Count; i++)
			{
				double x = this[i].X;
				spacing = Math.Min(spacing, Math.Abs(x - this[i - 1].X));
				min = Math.Min(min, x);
				max = Math.Max(max, x);
			}
			if (spacing == double.MaxValue) spacing = 1;
			if (abscissa_ != null && abscissa_.Count > 0 && abscissa_[0] is DateTime)
				return new DateTimeAxis(min - spacing / 2.0, max + spacing / 2.0);
			return new LinearAxis(min - spacing / 2.0, max + spacing / 2.0);
		}
	}
}
