using System.Drawing;

namespace GARDETOR.Chart
{
	public static class GeoMath
	{
		/// <summary>
		/// Squared distance from p to the segment a-b (to the nearer end when the foot of the
		/// perpendicular falls outside the segment).
		/// </summary>
		public static double segmentToPointSqrDist(PointF a, PointF b, PointF p)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y;
			double len2 = dx * dx + dy * dy;
			double t = 0;
			if (len2 > 0)
			{
				t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2;
				if (t < 0) t = 0;
				else if (t > 1) t = 1;
			}
			double cx = a.X + t * dx - p.X, cy = a.Y + t * dy - p.Y;
			return cx * cx + cy * cy;
		}
	}
}
