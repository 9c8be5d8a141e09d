namespace GARDETOR.Chart
{
	/// <summary>
	/// A point in world coordinates.
	/// </summary>
	public struct PointD
	{
		public double X;
		public double Y;

		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}
	}
}
