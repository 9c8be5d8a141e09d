using System.Drawing;
using System.Drawing.Drawing2D;

namespace GARDETOR.Chart
{
	/// <summary>
	/// Brushes built for the rectangle they fill.
	/// </summary>
	public class RectangleBrushes
	{
		/// <summary>
		/// A gradient from the first colour at the top to the second at the bottom.
		/// </summary>
		public class Vertical
		{
			private Color c1_;
			private Color c2_;

			public Vertical(Color c1, Color c2)
			{
				c1_ = c1;
				c2_ = c2;
			}

			public Brush Get(Rectangle rectangle)
			{
				if (rectangle.Width < 1) rectangle.Width = 1;
				if (rectangle.Height < 1) rectangle.Height = 1;
				return new LinearGradientBrush(rectangle, c1_, c2_, 90f);
			}
		}
	}
}
