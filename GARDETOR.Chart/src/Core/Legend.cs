using System;
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Chart.Windows;

namespace GARDETOR.Chart
{
	/// <summary>
	/// The look of a legend box: font, background and border.
	/// </summary>
	public class LegendBase
	{
		public enum BorderType { Thin, None }

		private BorderType borderstyle_ = BorderType.Thin;
		private Font font_ = new Font("Arial", 8);
		private Color backgroundcolor_ = Color.White;

		public BorderType BorderStyle { get { return borderstyle_; } set { borderstyle_ = value; } }
		public Font Font { get { return font_; } set { font_ = value; } }
		public Color BackgroundColor { get { return backgroundcolor_; } set { backgroundcolor_ = value; } }

		/// <summary>
		/// Draws the items in a grid of rows and columns inside box: a sample of each plot and
		/// its text.
		/// </summary>
		protected void DrawItems(Graphics g, Rectangle box, List<IPlot> plots, List<string> texts, int columns, int itemWidth, int itemHeight)
		{
			using (Brush bg = new SolidBrush(backgroundcolor_))
				g.FillRectangle(bg, box);
			if (borderstyle_ == BorderType.Thin)
				g.DrawRectangle(Pens.Black, box);
			for (int i = 0; i < plots.Count; i++)
			{
				int x = box.Left + 2 + (i % columns) * itemWidth;
				int y = box.Top + 1 + (i / columns) * itemHeight;
				plots[i].DrawInLegend(g, new Rectangle(x, y + 2, 16, itemHeight - 4));
				Color color = plots[i] is BasePlot ? ((BasePlot)plots[i]).LabelColor : Color.Black;
				using (Brush b = new SolidBrush(color))
					g.DrawString(texts[i], font_, b, x + 20, y);
			}
		}
	}

	/// <summary>
	/// A legend placed against the corner of the plot area given by AttachTo. Placement
	/// Inside keeps it within the plot area at that edge, Outside puts it beyond the edge, and
	/// Far puts it inside against the opposite edge.
	/// </summary>
	public class Legend : LegendBase
	{
		public enum Placement { Outside, Inside, Far }

		private FiChart2D.XAxisPosition xattach_ = FiChart2D.XAxisPosition.Top;
		private FiChart2D.YAxisPosition yattach_ = FiChart2D.YAxisPosition.Right;
		private Placement horizontal_ = Placement.Inside;
		private Placement vertical_ = Placement.Inside;
		private int xoffset_;
		private int yoffset_;
		private int itemshorizontally_;
		private int itemsvertically_;

		public Placement HorizontalEdgePlacement { get { return horizontal_; } set { horizontal_ = value; } }
		public Placement VerticalEdgePlacement { get { return vertical_; } set { vertical_ = value; } }
		public int XOffset { get { return xoffset_; } set { xoffset_ = value; } }
		public int YOffset { get { return yoffset_; } set { yoffset_ = value; } }
		public int NumberItemsHorizontally { get { return itemshorizontally_; } set { itemshorizontally_ = value; } }
		public int NumberItemsVertically { get { return itemsvertically_; } set { itemsvertically_ = value; } }

		public void AttachTo(FiChart2D.XAxisPosition xp, FiChart2D.YAxisPosition yp)
		{
			xattach_ = xp;
			yattach_ = yp;
		}

		internal void Draw(Graphics g, Rectangle bounds, Rectangle plotArea, List<IPlot> plots, List<string> texts)
		{
			if (plots.Count == 0) return;
			int columns = plots.Count;
			if (itemshorizontally_ > 0)
				columns = Math.Min(itemshorizontally_, plots.Count);
			else if (itemsvertically_ > 0)
				columns = (plots.Count + itemsvertically_ - 1) / itemsvertically_;
			int rows = (plots.Count + columns - 1) / columns;
			int textwidth = 0, textheight = Font.Height;
			foreach (string t in texts)
			{
				SizeF size = g.MeasureString(t, Font);
				textwidth = Math.Max(textwidth, (int)size.Width);
				textheight = Math.Max(textheight, (int)size.Height);
			}
			int itemwidth = textwidth + 24, itemheight = textheight + 2;
			Size box = new Size(columns * itemwidth + 4, rows * itemheight + 2);

			// Horizontal placement is against the X axis edge, vertical against the Y axis edge;
			// the offsets always move the box away from the edge it is placed against.
			bool top = xattach_ == FiChart2D.XAxisPosition.Top;
			int y;
			if (horizontal_ == Placement.Outside)
				y = top ? plotArea.Top - box.Height - yoffset_ : plotArea.Bottom + yoffset_;
			else if ((horizontal_ == Placement.Far) == top)
				y = plotArea.Bottom - box.Height - yoffset_;
			else
				y = plotArea.Top + yoffset_;

			bool left = yattach_ != FiChart2D.YAxisPosition.Right;
			int x;
			if (vertical_ == Placement.Outside)
				x = left ? plotArea.Left - box.Width - xoffset_ : plotArea.Right + xoffset_;
			else if ((vertical_ == Placement.Far) == left)
				x = plotArea.Right - box.Width - xoffset_;
			else
				x = plotArea.Left + xoffset_;

			// Outside placement is kept within the pane.
			x = Math.Max(bounds.Left, Math.Min(x, bounds.Right - box.Width));
			y = Math.Max(bounds.Top, Math.Min(y, bounds.Bottom - box.Height));
			DrawItems(g, new Rectangle(new Point(x, y), box), plots, texts, columns, itemwidth, itemheight);
		}
	}
}
