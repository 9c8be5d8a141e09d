using System.Drawing;

namespace GARDETOR.Chart
{
	/// <summary>
	/// The mark drawn at each point of a point or volume plot. With DropLine set, the plot also
	/// draws a bar from the point down to the base of the chart.
	/// </summary>
	public class Marker
	{
		/// <summary>
		/// Plug-in indicators pass the value as a number (3 is Bar), so the order must stay.
		/// </summary>
		public enum MarkerType { Filled, Circle, Square, Bar }

		private MarkerType type_ = MarkerType.Square;
		private int size_ = 4;
		private Pen pen_ = new Pen(Color.Black);
		private bool dropline_;

		public Marker()
		{
		}

		public Marker(MarkerType type, int size)
		{
			type_ = type;
			size_ = size;
		}

		public Marker(MarkerType type, int size, Color color)
		{
			type_ = type;
			size_ = size;
			pen_ = new Pen(color);
		}

		public Pen Pen
		{
			get { return pen_; }
			set { pen_ = value; }
		}

		public bool DropLine
		{
			get { return dropline_; }
			set { dropline_ = value; }
		}

		/// <summary>
		/// Draws the mark centred on (x, y). A size of 0 takes the pen width.
		/// </summary>
		public void Draw(Graphics g, int x, int y)
		{
			int size = size_ > 0 ? size_ : (int)pen_.Width;
			if (size < 1) size = 1;
			int h = size / 2;
			switch (type_)
			{
				case MarkerType.Filled:
					using (Brush b = new SolidBrush(pen_.Color))
						g.FillEllipse(b, x - h, y - h, size, size);
					break;
				case MarkerType.Circle:
					using (Pen p = new Pen(pen_.Color))
						g.DrawEllipse(p, x - h, y - h, size, size);
					break;
				case MarkerType.Square:
					using (Brush b = new SolidBrush(pen_.Color))
						g.FillRectangle(b, x - h, y - h, size, size);
					break;
				case MarkerType.Bar:
					using (Pen p = new Pen(pen_.Color))
						g.DrawLine(p, x - h, y, x + h, y);
					break;
			}
		}
	}
}
