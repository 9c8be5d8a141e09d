/*
 * Holds the shared state for chart shapes and draws line segments between two chart points,
 * optionally marking the ends and labelling their Y values. Every drawPoints_ overload ends in one
 * of two single-segment routines: the list overloads loop over ShapeInfo items, and the PointEx
 * pair overload wraps its points in a new ShapeInfo. Both routines call drawPoint_ for labels,
 * which reads ps_.PlotBgColor, so ps_ must be set first; the parameterless constructor leaves it
 * unset.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using GARDETOR.Chart.Windows;

namespace GARDETOR.Chart
{
	public class AbstractShape
	{
		protected Control control_;
		protected FiChart2D ps_;
		protected Rectangle shape_;
		protected PointF p1_, p2_;
		protected Point cursorpoint_;
		protected ShapeInfo previous_;
		protected List<ShapeInfo> shapelist_;
		protected bool isdrawfixedlabel_;
		protected ShapeAction action_;
		protected bool isselected_;
		protected bool isassigned_;
		protected Point shadowpoint1_;
		protected Point shadowpoint2_;
		public virtual Point ShadowPoint1 { get { return shadowpoint1_; } }
		public virtual Point ShadowPoint2
		{
			get { return shadowpoint2_; }
			set { shadowpoint2_ = value; }
		}

		public AbstractShape() { this.shapelist_ = new List<ShapeInfo>(); }
		public AbstractShape(Control control, FiChart2D ps)
		{
			this.control_ = control;
			this.ps_ = ps;
			this.shapelist_ = new List<ShapeInfo>();
		}

		public IFiChart2D Parent
		{
			get { return this.parent_; }
			set { this.parent_ = value; }
		}
		public bool isOverlay
		{
			get { return this.isoverlay_; }
			set { this.isoverlay_ = value; }
		}
		public bool isPrimary
		{
			get { return this.isprimary_; }
			set { this.isprimary_ = value; }
		}
		public bool isGroupLegend
		{
			get { return this.isgrouplegend_; }
			set { this.isgrouplegend_ = value; }
		}
		private IFiChart2D parent_;
		private bool isoverlay_;
		private bool isprimary_;
		private bool isgrouplegend_;

		/// <summary>
		/// Casting truncates toward zero, so (2.7, -1.4) becomes (2, -1).
		/// </summary>
		protected Point getPoint_(PointF p)
		{
			return new Point((int)p.X, (int)p.Y);
		}
		/// <summary>
		/// Intersects the infinite lines through p1-p2 and p3-p4, each written as a x + b y + c =
		/// 0, and solves the pair by Cramer's rule; parallel or coincident lines return (0, 0).
		/// </summary>
		protected PointF isLinesCrossed(PointF p1, PointF p2, PointF p3, PointF p4)
		{
			/*
			 * 2直線の G.L
			 *  a1x + b1y = c1
			 *  a2x + b2y = c2
			 * の交点
			 */
			double a1 = p2.Y - p1.Y, b1 = p1.X - p2.X, c1 = p2.X * p1.Y - p1.X * p2.Y;
			double a2 = p4.Y - p3.Y, b2 = p3.X - p4.X, c2 = p4.X * p3.Y - p3.X * p4.Y;
			double w, x, y;

			// w is the determinant of the two line equations.
			w = a1 * b2 - a2 * b1;
			// 直線状にあるケース
			if (w == 0) return new PointF(0, 0);

			// Example: p1 (0,0), p2 (2,2), p3 (0,2), p4 (2,0) give w = -8, x = -8 / -8 = 1 and y =
			// -8 / -8 = 1, so the crossing is (1, 1); both coordinates are rounded to 4 decimals.
			x = (float)(Math.Round(((b1 * c2 - b2 * c1) / w), 4));
			y = (float)(Math.Round(((a2 * c1 - a1 * c2) / w), 4));
			return new PointF((float)x, (float)y);
		}
		protected void drawPoints_(Graphics g, List<ShapeInfo> list, bool isDrawValues, Color color)
		{
			foreach (ShapeInfo i in list)
				drawPoints_(g, DashStyle.Solid, i, isDrawValues, color);
		}
		protected void drawPoints_(Graphics g, DashStyle style, List<ShapeInfo> list, bool isDrawValues, Color color)
		{
			foreach (ShapeInfo i in list)
				drawPoints_(g, style, i, isDrawValues, color);
		}
		protected void drawPoints_(Graphics g, PointEx p1, PointEx p2, bool isDrawValues, Color color)
		{
			drawPoints_(g, DashStyle.Solid, new ShapeInfo(p1, p2), isDrawValues, color);
		}
		/// <summary>
		/// Draws the segment in the given dash style. Labels appear only when isDrawValues is set:
		/// Point1 always gets one, and Point2 only when isBothPoints is set. Key lines also get a
		/// red 3x3 square at each end.
		/// </summary>
		protected void drawPoints_(Graphics g, DashStyle style, ShapeInfo info, bool isDrawValues, Color color)
		{
			PointEx pe;
			PointF p1, p2;
			string fmt;

			pe = info.Point1;
			p1 = pe.ToPointF();
			p2 = info.Point2.ToPointF();
			fmt = info.Format;

			Pen pen = new Pen(color);
			pen.DashStyle = style;
			g.DrawLine(pen, p1, p2);

			if (isDrawValues)
			{
				//ポイントの四角描画
				if (info.isKeyLine)
				{
					Pen pen2 = new Pen(color);
					// The square starts 1 px up and left of the point, so the point falls inside
					// it.
					g.DrawRectangle(pen2, p1.X - 1, p1.Y - 1, 3, 3);
					g.FillRectangle(Brushes.Red, p1.X - 1, p1.Y - 1, 3, 3);
					g.DrawRectangle(pen2, p2.X - 1, p2.Y - 1, 3, 3);
					g.FillRectangle(Brushes.Red, p2.X - 1, p2.Y - 1, 3, 3);
				}
				drawPoint_(g, fmt, info.Point1, color);
				if (info.isBothPoints)
					drawPoint_(g, fmt, info.Point2, color);
			}
		}
		/// <summary>
		/// Always draws a solid line, fills the caller's rect for a key line instead of marking the
		/// endpoints, and labels only Point2.
		/// </summary>
		protected void drawPoints_(Graphics g, ShapeInfo info, System.Type type, Rectangle rect, Color color)
		{
			PointEx pe;
			PointF p1, p2;
			string fmt;

			pe = info.Point1;
			p1 = pe.ToPointF();
			p2 = info.Point2.ToPointF();
			fmt = info.Format;

			Pen pen = new Pen(color);
			pen.DashStyle = DashStyle.Solid;
			g.DrawLine(pen, p1, p2);

			if (info.isKeyLine)
			{
				Pen pen2 = new Pen(color);
				g.DrawRectangle(pen2, rect);
				g.FillRectangle(Brushes.Red, rect);
			}
			drawPoint_(g, fmt, info.Point2, color);
		}
		/// <summary>
		/// Formats Yvalue with Formatter.PriceFormat; a non-empty YvalueFormat then wraps that text
		/// as argument {0}.
		/// </summary>
		private void drawPoint_(Graphics g, string YvalueFormat, PointEx p, Color color)
		{
			Font font = Formatter.InlineLabelFont;
			StringFormat format = Formatter.DrawLabelFormat;
			string val = p.Yvalue.ToString(Formatter.PriceFormat);
			val = string.IsNullOrEmpty(YvalueFormat) ? val : string.Format(YvalueFormat, val);
			SizeF size = g.MeasureString(val, font);

			// The label box starts 1.5 px right of and below the point.
			PointF p_ = new PointF(p.X + 1.5f, p.Y + 1.5f);
			RectangleF r1 = new RectangleF(p_, size);
			//プロット領域を超えているケースは左に寄せる
			bool isonplot = r1.IntersectsWith(new RectangleF(new PointF(p.X, p.Y), new SizeF(1, 1)));
			if (isonplot) p_.X = p_.X - size.Width - 1.5f;

			// Paints the box in the plot background colour first, so lines under the label are
			// covered before the text is drawn.
			g.FillRectangle(new SolidBrush(ps_.PlotBgColor), p_.X, p_.Y, size.Width, size.Height);
			g.DrawString(val, font, new SolidBrush(color), new RectangleF(p_, size), format);
		}
	}
}
