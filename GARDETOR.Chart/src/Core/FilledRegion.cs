/*
 * Fills the space between two lines with one polygon per unbroken run of bars where both lines
 * have a shown value. Each polygon takes the first line's points left to right, then the second
 * line's points right to left. A run ends at any bar where either value is hidden, and at the end
 * of the data.
 */
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Charting;

namespace GARDETOR.Chart
{
	/// <summary>
	/// Fills the area between two lines, bar by bar where both have a shown value.
	/// </summary>
	public class FilledRegion : IDrawable
	{
		private FiLinePlot lp1_;
		private FiLinePlot lp2_;
		private RectangleBrushes.Vertical brush_ = new RectangleBrushes.Vertical(Color.LightGray, Color.LightGray);

		public FilledRegion(FiLinePlot lp1, FiLinePlot lp2)
		{
			lp1_ = lp1;
			lp2_ = lp2;
		}

		public RectangleBrushes.Vertical RectangleBrush
		{
			get { return brush_; }
			set { brush_ = value; }
		}

		public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
		{
			SequenceAdapter a = lp1_.Adapter(), b = lp2_.Adapter();
			List<PointF> upper = new List<PointF>(), lower = new List<PointF>();
			int n = System.Math.Min(a.Count, b.Count);
			// The loop runs to n inclusive; the extra pass has shown false, which closes the last
			// run.
			for (int i = 0; i <= n; i++)
			{
				bool shown = i < n && lp1_.isShown(a[i].Y) && lp2_.isShown(b[i].Y);
				if (shown)
				{
					upper.Add(new PointF(xAxis.WorldToPhysical(a[i].X, false).X, yAxis.WorldToPhysical(a[i].Y, false).Y));
					// Inserting at the front reverses the second line, so appending it after upper
					// walks the outline all the way round.
					lower.Insert(0, new PointF(xAxis.WorldToPhysical(b[i].X, false).X, yAxis.WorldToPhysical(b[i].Y, false).Y));
				}
				else if (upper.Count > 1)
				{
					upper.AddRange(lower);
					PointF[] polygon = upper.ToArray();
					using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
					{
						path.AddPolygon(polygon);
						// The brush is created for this polygon's bounding box and disposed after
						// the fill.
						using (Brush brush = brush_.Get(Rectangle.Round(path.GetBounds())))
							g.FillPath(brush, path);
					}
					upper.Clear();
					lower.Clear();
				}
				else
				{
					// A run of a single bar has no width and is discarded.
					upper.Clear();
					lower.Clear();
				}
			}
		}
	}
}
