/*
 * Draws a series as a polyline with Pen, reading points through Adapter on each call. A hidden
 * value ends the current run, and the next shown point starts a new chain. The X axis suggestion
 * goes through FinancialAdapter, which pads by half a bar; the Y suggestion is widened by 8%.
 */
using System.Drawing;
using GARDETOR.Charting;

namespace GARDETOR.Chart
{
	/// <summary>
	/// A line through the values of a series, one per bar. Zero values break the line when
	/// DrawZeroValue is off.
	/// </summary>
	public class FiLinePlot : BaseSequencePlot, ISequencePlot
	{
		private Pen pen_ = new Pen(Color.Black);
		private string name_ = string.Empty;

		public Pen Pen
		{
			get { return pen_; }
			set { pen_ = value; }
		}

		public Color Color
		{
			get { return pen_.Color; }
			// Sets the colour on the held Pen object itself, so a Pen assigned through Pen is
			// changed as well.
			set { pen_.Color = value; }
		}

		public string Name
		{
			get { return name_; }
			set { name_ = value; }
		}

		public virtual void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
		{
			SequenceAdapter cd = Adapter();
			// Allows one bar of slack on each side, so segments that reach a point just off screen
			// still draw: a visible range of 10..50 gives 9..51.
			double xmin = xAxis.Axis.WorldMin - 1, xmax = xAxis.Axis.WorldMax + 1;
			bool haslast = false;
			PointF last = PointF.Empty;
			double lastx = 0;
			for (int i = 0; i < cd.Count; i++)
			{
				PointD p = cd[i];
				// A NaN value, or a zero while DrawZeroValue is off, clears haslast, which breaks
				// the line at that bar.
				if (!isShown(p.Y))
				{
					haslast = false;
					continue;
				}
				PointF pt = new PointF(xAxis.WorldToPhysical(p.X, false).X, yAxis.WorldToPhysical(p.Y, false).Y);
				// Segments wholly outside the visible bars are skipped.
				if (haslast && !(lastx > xmax && p.X > xmax) && !(lastx < xmin && p.X < xmin))
					g.DrawLine(pen_, last, pt);
				last = pt;
				lastx = p.X;
				haslast = true;
			}
		}

		public void DrawInLegend(Graphics g, Rectangle startEnd)
		{
			int y = (startEnd.Top + startEnd.Bottom) / 2;
			g.DrawLine(pen_, startEnd.Left, y, startEnd.Right, y);
		}

		public Axis SuggestXAxis()
		{
			return new FinancialAdapter(DataSource, DataMember, OrdinateData, Abscissa).SuggestXAxis();
		}

		public Axis SuggestYAxis()
		{
			return Adapter().SuggestYAxis();
		}

		public Axis SuggestYAxis(double worldMin, double worldMax)
		{
			return Adapter().SuggestYAxis(worldMin, worldMax);
		}
	}
}
