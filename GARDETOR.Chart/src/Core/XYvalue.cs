using System;

namespace GARDETOR.Chart
{
	/// <summary>
	/// A shape point in chart values: X is the bar position, Y the price.
	/// </summary>
	[Serializable]
	public class XYvalue
	{
		private double xvalue_;
		private double yvalue_;

		public XYvalue(double Xvalue, double Yvalue)
		{
			xvalue_ = Xvalue;
			yvalue_ = Yvalue;
		}

		public double Xvalue
		{
			get { return xvalue_; }
			set { xvalue_ = value; }
		}

		public double Yvalue
		{
			get { return yvalue_; }
			set { yvalue_ = value; }
		}
	}
}
