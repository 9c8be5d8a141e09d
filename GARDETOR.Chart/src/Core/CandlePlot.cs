/*
 * Draws the price records that the surface holds under HLOCId as candles or as open/close bars,
 * one per integer X position, and reports their Y range and legend text. Each member looks up the
 * records through surface_ at call time, so the plot must already be on a surface with a matching
 * id. When the list is missing, Draw, YRange and ValueText return nothing, while the axis
 * suggestions throw ChartException through adapter_. Drawing and YRange use the record index as X.
 * The axis suggestions use the surface's AbscissaData when it is a List<short>, and 0..n-1
 * otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using GARDETOR.Charting;
using GARDETOR.Data.Financial;

namespace GARDETOR.Chart
{
	/// <summary>
	/// Price records (held by the surface under HLOCId) drawn as candles or as bars: a close
	/// above the open in BullishColor, below it in BearishColor, the wicks in Color.
	/// </summary>
	public class CandlePlot : BaseSequencePlot, ISequencePlot
	{
		/// <summary>
		/// Set directly, or through PriceType, which overwrites it.
		/// </summary>
		public enum Styles { Candle, Bar }

		private Color bullish_ = Color.White;
		private Color bearish_ = Color.Black;
		private Color color_ = Color.Black;
		private bool centered_ = true;
		private string hlocid_ = string.Empty;
		private ChartType pricetype_ = ChartType.ctCandle;
		private Styles style_ = Styles.Candle;
		private string name_ = string.Empty;

		public Color BullishColor { get { return bullish_; } set { bullish_ = value; } }
		public Color BearishColor { get { return bearish_; } set { bearish_ = value; } }
		public Color Color { get { return color_; } set { color_ = value; } }
		/// <summary>
		/// When set, each candle sits half a bar right of its position.
		/// </summary>
		public bool Centered { get { return centered_; } set { centered_ = value; } }
		public string HLOCId { get { return hlocid_; } set { hlocid_ = value; } }
		public string Name { get { return name_; } set { name_ = value; } }
		public Styles Style { get { return style_; } set { style_ = value; } }

		/// <summary>
		/// A stick chart type switches the style to bars, any other to candles.
		/// </summary>
		public ChartType PriceType
		{
			get { return pricetype_; }
			set
			{
				pricetype_ = value;
				style_ = value == ChartType.ctStick ? Styles.Bar : Styles.Candle;
			}
		}

		/// <summary>
		/// Read again on every access, so a change to HLOCId or to the surface's records shows on
		/// the next call; null while the plot has no surface.
		/// </summary>
		private List<string> hloc_
		{
			get { return surface_ == null ? null : surface_[hlocid_]; }
		}

		/// <summary>
		/// When AbscissaData is not a List&lt;short&gt;, including when it is null, positions
		/// 0..n-1 are generated, matching the index that Draw uses as X.
		/// </summary>
		private CandleDataAdapter adapter_()
		{
			List<string> hloc = hloc_;
			if (hloc == null)
				throw new ChartException(string.Format("No price data under id '{0}'.", hlocid_));
			List<short> x = surface_.AbscissaData as List<short>;
			if (x == null)
			{
				x = new List<short>(hloc.Count);
				for (int i = 0; i < hloc.Count; i++) x.Add((short)i);
			}
			return new CandleDataAdapter(x, hloc);
		}

		public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
		{
			List<string> hloc = hloc_;
			if (hloc == null) return;
			// With a spacing of 10 px, the body is 6 px wide, half is 3, and the offset is 5 when
			// Centered is set.
			float spacing = BarSpacing(xAxis);
			float offset = centered_ ? spacing / 2 : 0;
			int width = (int)Math.Max(1, spacing * 0.6f);
			int half = width / 2;
			// Clips the visible world range to valid indices: for WorldMin -0.5, WorldMax 99.5 and
			// 50 records, from is max(0, -1) = 0 and to is min(49, 100) = 49.
			int from = Math.Max(0, (int)Math.Floor(xAxis.Axis.WorldMin));
			int to = Math.Min(hloc.Count - 1, (int)Math.Ceiling(xAxis.Axis.WorldMax));
			using (Pen wick = new Pen(color_))
			using (Pen bull = new Pen(bullish_))
			using (Pen bear = new Pen(bearish_))
			using (Brush bullb = new SolidBrush(bullish_))
			using (Brush bearb = new SolidBrush(bearish_))
			{
				for (int i = from; i <= to; i++)
				{
					PointHLOC p = new PointHLOC(i, hloc[i]);
					// X comes from the index i, not from any abscissa data.
					int x = (int)(xAxis.WorldToPhysical(i, false).X + offset);
					int yo = (int)yAxis.WorldToPhysical(p.Open, false).Y;
					int yh = (int)yAxis.WorldToPhysical(p.High, false).Y;
					int yl = (int)yAxis.WorldToPhysical(p.Low, false).Y;
					int yc = (int)yAxis.WorldToPhysical(p.Close, false).Y;
					// An equal open and close counts as bullish.
					bool up = p.Close >= p.Open;
					if (style_ == Styles.Candle)
					{
						// The wick is drawn before the body so the body covers its middle.
						g.DrawLine(wick, x, yh, x, yl);
						int top = Math.Min(yo, yc), height = Math.Abs(yo - yc);
						// When open and close land on the same pixel row, the body is drawn as a
						// flat line in the bullish or bearish colour instead of a rectangle.
						if (height == 0)
							g.DrawLine(up ? bull : bear, x - half, top, x + half, top);
						else
						{
							g.FillRectangle(up ? bullb : bearb, x - half, top, width, height);
							// The outline uses the wick colour, so a body in the default white
							// still has a visible edge.
							g.DrawRectangle(wick, x - half, top, width, height);
						}
					}
					else
					{
						// In bar style the whole bar takes the bullish or bearish colour: the open
						// tick points left and the close tick points right.
						Pen pen = up ? bull : bear;
						g.DrawLine(pen, x, yh, x, yl);
						g.DrawLine(pen, x - half, yo, x, yo);
						g.DrawLine(pen, x, yc, x + half, yc);
					}
				}
			}
		}

		/// <summary>
		/// The legend sample is a vertical wick in Color with a 5-pixel-wide bullish body, inset 2
		/// px at top and bottom.
		/// </summary>
		public void DrawInLegend(Graphics g, Rectangle startEnd)
		{
			int x = (startEnd.Left + startEnd.Right) / 2;
			using (Pen p = new Pen(color_))
				g.DrawLine(p, x, startEnd.Top, x, startEnd.Bottom);
			using (Brush b = new SolidBrush(bullish_))
				g.FillRectangle(b, x - 2, startEnd.Top + 2, 5, Math.Max(1, startEnd.Height - 4));
		}

		public Axis SuggestXAxis()
		{
			return adapter_().SuggestXAxis();
		}

		public Axis SuggestYAxis()
		{
			return adapter_().SuggestYAxis();
		}

		public Axis SuggestYAxis(double worldMin, double worldMax)
		{
			return adapter_().SuggestYAxis(worldMin, worldMax);
		}

		/// <summary>
		/// Covers lows and highs, so wicks fit inside the range. It starts at the ceiling of xmin,
		/// so xmin 10.5 and xmax 20 cover records 11..20. DrawZeroValue is not consulted here.
		/// </summary>
		internal override bool YRange(double xmin, double xmax, out double min, out double max)
		{
			min = double.NaN;
			max = double.NaN;
			List<string> hloc = hloc_;
			if (hloc == null) return false;
			for (int i = Math.Max(0, (int)Math.Ceiling(xmin)); i < hloc.Count && i <= xmax; i++)
			{
				PointHLOC p = new PointHLOC(i, hloc[i]);
				if (double.IsNaN(min) || p.Low < min) min = p.Low;
				if (double.IsNaN(max) || p.High > max) max = p.High;
			}
			return !double.IsNaN(min);
		}

		/// <summary>
		/// The five-line record text becomes argument {0} of LabelFormat; an empty LabelFormat
		/// yields the text itself.
		/// </summary>
		internal override string ValueText(int index)
		{
			List<string> hloc = hloc_;
			if (hloc == null || index < 0 || index >= hloc.Count) return string.Empty;
			return Format(LabelFormat, HLOCText(new PointHLOC(index, hloc[index])));
		}

		/// <summary>
		/// One line per field, as the title bar picks the "O:" and "C:" lines out of it.
		/// </summary>
		internal static string HLOCText(PointHLOC p)
		{
			// Prices use PriceFormat and volume uses VolFormat.
			return string.Format("O: {0}\nH: {1}\nL: {2}\nC: {3}\nV: {4}",
				p.Open.ToString(Formatter.PriceFormat), p.High.ToString(Formatter.PriceFormat),
				p.Low.ToString(Formatter.PriceFormat), p.Close.ToString(Formatter.PriceFormat),
				p.Volume.ToString(Formatter.VolFormat));
		}
	}
}
