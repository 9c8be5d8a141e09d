/*
 * Draws one data series, either as a marker at each point or, with Marker.DropLine, as a filled
 * bar between each value and a base level. The points come from Adapter(), and the bar width comes
 * from BarSpacing. Draw maps each point to pixels through the two PhysicalAxis objects.
 * DrawInLegend draws only the marker, centred in the legend box. The X axis suggestion comes from
 * a FinancialAdapter over the same source, member, ordinate data and abscissa; the Y suggestion
 * comes from the sequence adapter.
 */
using System;
using System.Drawing;
using GARDETOR.Charting;

namespace GARDETOR.Chart
{
	/// <summary>
	/// A marker at each value; with Marker.DropLine a histogram bar from the value to zero (or
	/// the bottom of the axis when zero is off it).
	/// </summary>
	public class PointPlot : BaseSequencePlot, ISequencePlot
	{
		private Marker marker_ = new Marker();
		private bool centered_ = true;
		private Color color_ = Color.Black;
		private bool drawframe_;
		private string name_ = string.Empty;

		public Marker Marker { get { return marker_; } set { marker_ = value; } }
		public bool Centered { get { return centered_; } set { centered_ = value; } }
		public Color Color { get { return color_; } set { color_ = value; } }
		public bool DrawFrame { get { return drawframe_; } set { drawframe_ = value; } }
		public string Name { get { return name_; } set { name_ = value; } }

		public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
		{
			SequenceAdapter cd = Adapter();
			float spacing = BarSpacing(xAxis);
			// With Centered set, each mark moves right by half a bar slot: a spacing of 12 pixels
			// gives an offset of 6, which puts the mark in the middle of its slot.
			float offset = centered_ ? spacing / 2 : 0;
			// A bar fills two thirds of its slot, with at least one pixel: a spacing of 12 gives
			// 8, and a spacing of 1 gives 0.67, which becomes 1.
			int width = (int)Math.Max(1, spacing * 2 / 3);
			Axis ya = yAxis.Axis;
			// Zero is clamped into the Y world range. An axis of 5..20 gives Max(Min(0, 20), 5) =
			// 5. An axis of -10..-2 gives Max(Min(0, -2), -10) = -2.
			double basevalue = Math.Max(Math.Min(0, ya.WorldMax), ya.WorldMin);
			float ybase = yAxis.WorldToPhysical(basevalue, false).Y;
			for (int i = 0; i < cd.Count; i++)
			{
				PointD p = cd[i];
				// Points more than one world unit outside the X range are skipped, so a bar just
				// past either edge is still drawn.
				if (!isShown(p.Y) || p.X < xAxis.Axis.WorldMin - 1 || p.X > xAxis.Axis.WorldMax + 1) continue;
				int x = (int)(xAxis.WorldToPhysical(p.X, false).X + offset);
				int y = (int)yAxis.WorldToPhysical(p.Y, false).Y;
				if (marker_.DropLine)
				{
					// The rectangle starts at the higher pixel row, whichever that is. The +1
					// keeps a value that sits on the base visible as a one-pixel bar: y = 40 with
					// a base of 100 gives top 40 and height 61.
					int top = (int)Math.Min(y, ybase), height = (int)Math.Abs(ybase - y) + 1;
					using (Brush b = new SolidBrush(marker_.Pen.Color))
						g.FillRectangle(b, x - width / 2, top, width, height);
					// The frame is drawn after the fill so that it stays visible on top of it.
					if (drawframe_)
						using (Pen frame = new Pen(color_))
							g.DrawRectangle(frame, x - width / 2, top, width, height);
				}
				else
					marker_.Draw(g, x, y);
			}
		}

		public void DrawInLegend(Graphics g, Rectangle startEnd)
		{
			marker_.Draw(g, (startEnd.Left + startEnd.Right) / 2, (startEnd.Top + startEnd.Bottom) / 2);
		}

		public Axis SuggestXAxis()
		{
			return new FinancialAdapter(DataSource, DataMember, OrdinateData, Abscissa).SuggestXAxis();
		}

		public Axis SuggestYAxis()
		{
			return Adapter().SuggestYAxis();
		}
	}
}
