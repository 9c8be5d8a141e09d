using System;
using System.Drawing;

namespace GARDETOR.Chart
{
	/// <summary>
	/// An axis laid on the screen from PhysicalMin (world minimum) to PhysicalMax (world
	/// maximum); maps world values to pixels and back along that line.
	/// </summary>
	public class PhysicalAxis
	{
		private Axis axis_;
		private Point physicalmin_;
		private Point physicalmax_;

		public PhysicalAxis(Axis axis, Point physicalMin, Point physicalMax)
		{
			axis_ = axis;
			physicalmin_ = physicalMin;
			physicalmax_ = physicalMax;
		}

		public Axis Axis { get { return axis_; } }
		public Point PhysicalMin { get { return physicalmin_; } }
		public Point PhysicalMax { get { return physicalmax_; } }

		internal float PhysicalLength
		{
			get
			{
				float dx = physicalmax_.X - physicalmin_.X, dy = physicalmax_.Y - physicalmin_.Y;
				return (float)Math.Sqrt(dx * dx + dy * dy);
			}
		}

		/// <summary>
		/// With clip set, values outside the world range land on the nearer end of the axis.
		/// </summary>
		public PointF WorldToPhysical(double coord, bool clip)
		{
			double length = axis_.WorldLength;
			double prop = length == 0 ? 0 : (coord - axis_.WorldMin) / length;
			if (clip)
				prop = Math.Max(0, Math.Min(1, prop));
			return new PointF(
				(float)(physicalmin_.X + prop * (physicalmax_.X - physicalmin_.X)),
				(float)(physicalmin_.Y + prop * (physicalmax_.Y - physicalmin_.Y)));
		}

		/// <summary>
		/// The world value at the foot of the point on the axis line.
		/// </summary>
		public double PhysicalToWorld(PointF p, bool clip)
		{
			double dx = physicalmax_.X - physicalmin_.X, dy = physicalmax_.Y - physicalmin_.Y;
			double len2 = dx * dx + dy * dy;
			double prop = len2 == 0 ? 0 : ((p.X - physicalmin_.X) * dx + (p.Y - physicalmin_.Y) * dy) / len2;
			if (clip)
				prop = Math.Max(0, Math.Min(1, prop));
			return axis_.WorldMin + prop * axis_.WorldLength;
		}

		public RectangleD GetBoundingBox()
		{
			return new RectangleD(Math.Min(physicalmin_.X, physicalmax_.X), Math.Min(physicalmin_.Y, physicalmax_.Y),
				Math.Abs(physicalmax_.X - physicalmin_.X), Math.Abs(physicalmax_.Y - physicalmin_.Y));
		}
	}
}
