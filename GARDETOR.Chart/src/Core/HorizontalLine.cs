using System;
using System.Drawing;

namespace GARDETOR.Chart
{
	/// <summary>
	/// A level line across the plot; LengthScale below 1 shortens it evenly at both ends.
	/// </summary>
	public class HorizontalLine : IPlot
	{
		private double value_;
		private Pen pen_;
		private float scale_ = 1f;
		private string name_ = string.Empty;
		private string label_ = string.Empty;
		private bool showinlegend_ = true;

		public HorizontalLine(double OrdinateValue, Pen pen)
		{
			value_ = OrdinateValue;
			pen_ = pen;
		}

		public float LengthScale { get { return scale_; } set { scale_ = value; } }
		public string Name { get { return name_; } set { name_ = value; } }
		public string Label { get { return label_; } set { label_ = value; } }
		public bool ShowInLegend { get { return showinlegend_; } set { showinlegend_ = value; } }

		public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
		{
			float left = xAxis.PhysicalMin.X, right = xAxis.PhysicalMax.X;
			float trim = Math.Abs(right - left) * (1 - scale_) / 2;
			float y = yAxis.WorldToPhysical(value_, false).Y;
			g.DrawLine(pen_, left + trim, y, right - trim, y);
		}

		public void DrawInLegend(Graphics g, Rectangle startEnd)
		{
			int y = (startEnd.Top + startEnd.Bottom) / 2;
			g.DrawLine(pen_, startEnd.Left, y, startEnd.Right, y);
		}

		/// <summary>
		/// A level line has no extent along X, so it suggests no X axis.
		/// </summary>
		public Axis SuggestXAxis()
		{
			return null;
		}

		public Axis SuggestYAxis()
		{
			return new LinearAxis(value_, value_);
		}
	}
}
