namespace GARDETOR.Chart
{
	/// <summary>
	/// Summary description for RectangleD.
	/// </summary>
	public struct RectangleD
	{
		/// <summary>
		/// Doubles keep sub-pixel positions that an integer Rectangle would round away.
		/// </summary>
		private double x_;
		private double y_;
		private double width_;
		private double height_;

		/// <summary>
		/// Useful if we want to use doubles in plotting rather than ints. 
		/// </summary>
		public RectangleD(double x, double y, double width, double height)
		{
			x_=x;
			y_=y;
			width_=width;
			height_=height;
		}
		
		/// <summary>
		/// The height of a rectangle.
		/// </summary>
		public double Height
		{
			get 
			{
				return height_;
			}

			set
			{
				height_=value;
			}
		}   

		/// <summary>
		/// The width of a rectangle.
		/// </summary>
		public double Width
		{
			get 
			{
				return width_;
			}
			
			set
			{
				width_=value;
			}
		}
		
		/// <summary>
		/// X-Coordinate of this rectangle's upper-left corner.
		/// </summary>
		public double X
		{
			get 
			{
				return x_;
			}

			set
			{
				x_=value;
			}
		}

		/// <summary>
		/// Y-Coordinate of this rectangle's upper-left corner.
		/// </summary>
		public double Y
		{
			get 
			{
				return y_;
			}

			set
			{
				y_=value;
			}
		}
	}
}
