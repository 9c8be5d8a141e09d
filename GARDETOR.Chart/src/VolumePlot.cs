/*
 * Draws a volume series as one vertical bar or hairline per data point, running from the point's
 * value down to zero or the y-axis minimum. Draw builds a SequenceAdapter from the data source and
 * the parent chart's abscissa data, then maps each point to pixels through the two axes. Each bar
 * is colored from the bar at the same index of the parent's base plot. Bar width and the optional
 * centring shift come from CalcPhysicalSeparation, the smallest pixel gap among the first four x
 * values. The Suggest methods build adapters over the same data to propose axes, and all of them
 * need Parent to be set.
 */
using System;
using System.Text;

using System.Drawing;
using System.Drawing.Drawing2D;

using GARDETOR.Charting;

namespace GARDETOR.Chart
{
	public class VolumePlot : BaseSequencePlot, ISequencePlot
	{
		private Marker marker_;
		/// <summary>
		/// Draw picks between these by comparing the close and open of the matching base-plot bar;
		/// an equal close and open gives UnchangedColor.
		/// </summary>
		public Color BullishColor = Color.White;
		public Color BearishColor = Color.Black;
		public Color UnchangedColor = Color.LightGray;

		private bool autoscalestick_ = true;
		private bool centered_ = true;
		private Color color_ = Color.LightSlateGray;
		private string ordinateFormat_ = "#,0.###";

		public VolumePlot()
		{
			marker_ = new Marker();
		}
		public VolumePlot(Marker marker)
		{
			marker_ = marker;
		}

		private IFiChart2D parent_;
		public IFiChart2D Parent
		{
			get { return parent_; }
			set { parent_ = value; }
		}

		#region ISequencePlot Members

		public virtual void Draw
			(System.Drawing.Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
		{
			// This plot will ignore AbscissaData and OrdinateData
			SequenceAdapter cd = new SequenceAdapter(this.DataSource, 
				this.DataMember, this.OrdinateData, this.Parent.AbscissaData);

			// When Centered, every bar is shifted right by half the smallest bar spacing; for
			// example, a 13-pixel gap gives a shift of 6.
			uint start = 0;
			if(Centered)
			{
				start = (uint)(CalcPhysicalSeparation(cd, xAxis) / 2.0f);
			}
			
			// Without auto-scaling, the pen width sets the bar size. The width is truncated to
			// whole pixels before halving, so a 3-pixel pen gives offset 1 and width 3.
			uint stickoffset = (uint)this.marker_.Pen.Width / 2;
			uint stickwidth = (uint)this.marker_.Pen.Width;
			if(AutoScaleStick)
			{
				stickoffset = 2;
				stickwidth = 4;
				
				// With gaps of 15, 13 and 14 pixels the separation is 13, giving offset 4 and
				// width 8. A zero separation, as with fewer than four points, selects the hairline
				// branch below.
				float sep = CalcPhysicalSeparation(cd, xAxis);
				if(sep != 0)
				{
					stickoffset = (uint)(sep / 3);
					stickwidth = stickoffset * 2;
				}
				if(sep == 0)
				{
					stickoffset = 0;
					stickwidth = 0;
				}
			}
			for(int i = 0; i < cd.Count; i++)
			{	
				// Points with a NaN coordinate are skipped and leave a gap.
				if(! double.IsNaN(cd[i].X) && ! double.IsNaN(cd[i].Y))
				{
					PointF abscissa = xAxis.WorldToPhysical(cd[i].X, false);
					PointF ordinate = yAxis.WorldToPhysical(cd[i].Y, false);
				
					//for OHLC plot
					Pen pen = marker_.Pen;
					if(parent_[parent_.BaseId] != null && parent_[parent_.BaseId] != null)
					
					{
						// The bar at the same index i in the base plot decides the color, so both
						// series must line up by index.
						PointHLOC point_hloc = new PointHLOC(i, parent_[parent_.BaseId][i]);
						if(point_hloc.Close > point_hloc.Open)
						{
							pen.Color = this.BullishColor;
						}
						else if(point_hloc.Close < point_hloc.Open)
						{
							pen.Color = this.BearishColor;
						}
						else
						{
							pen.Color = this.UnchangedColor;
						}
					}
					
					marker_.Draw(g, (int)abscissa.X, (int)ordinate.Y);
					
					if(marker_.DropLine)
					{
						// Bars stand on zero, or on the axis minimum when that is above zero, so
						// an axis starting at 1000 puts the base of every bar at 1000.
						PointD bottom = new PointD(cd[i].X, 
                            Math.Max(0, yAxis.Axis.WorldMin)); // bottom of the Y axis y = 0
						PointF bottomf = yAxis.WorldToPhysical(bottom.Y, false);
                        
						// Draw Drop Line 
						if(stickoffset == 0 && stickwidth == 0)
						{
							// Draws a hairline when there is no bar width; the pen width is set to
							// 0.3 for this.
							pen.Width = 0.3f;
							g.DrawLine(pen, abscissa.X + start, ordinate.Y, 
								abscissa.X + start, ordinate.Y + (bottomf.Y - ordinate.Y) + 1);
						}
						else
						{
							#region Oirginal
							g.FillRectangle(pen.Brush, (abscissa.X - stickoffset + start), ordinate.Y, 
								stickwidth, bottomf.Y - ordinate.Y  + 1);						
							if(DrawFrame)
							{
								// The frame rectangle needs a non-negative height, so it starts
								// from whichever of the value and the base is higher on screen
								// (the smaller y).
								if((int)bottomf.Y - ordinate.Y > 0)
								{
									g.DrawRectangle(
										new Pen(this.color_), 
										(int)(abscissa.X - stickoffset + start) , 
										(int)(ordinate.Y), 
										stickwidth, 
										(int)bottomf.Y - ordinate.Y + 1
										);
								}
								else
								{
									g.DrawRectangle(
										new Pen(this.color_), 
										(int)(abscissa.X - stickoffset + start) , 
										(int)(bottomf.Y), 
										stickwidth, 
										(int)ordinate.Y - bottomf.Y + 1
										);
								}
							}
							#endregion
						}
					}
				}
			}
			return;
		}

        /// <summary>
        /// Builds the label from the x value, with a DateTime shown as a short date, and the y
        /// value formatted with OrdinateFormat. Each part is added only when its data is an
        /// ArrayList. The label is passed to MapInfo twice, the second copy with newlines turned
        /// into spaces.
        /// </summary>
        private MapInfo GetMapInfo(int i, object abscissaData, object ordinateData)
		{
			StringBuilder label = new StringBuilder();

			if(abscissaData is System.Collections.ArrayList)
			{
				System.Collections.ArrayList x = abscissaData as System.Collections.ArrayList;
				label.Append(x[i] is DateTime ? Convert.ToDateTime(x[i]).ToShortDateString() : x[i].ToString());
				label.Append(" ");
			}
			if(ordinateData is System.Collections.ArrayList)
			{
				System.Collections.ArrayList y = ordinateData as System.Collections.ArrayList;
				label.Append(Convert.ToDecimal(y[i]).ToString(ordinateFormat_));
			}			
			MapInfo info = new MapInfo(label.ToString(), label.ToString().Replace("\n", " "));
			return info;
		}

		/// <summary>
		/// Returns 0 for three or fewer points. Positions are truncated to whole pixels before
		/// subtracting.
		/// </summary>
		private static float CalcPhysicalSeparation(SequenceAdapter cd, PhysicalAxis xAxis)
		{
			if(cd.Count > 3)
			{
				int x1, x2, x3, x4, xmin;

				System.Drawing.PointF p1 = xAxis.WorldToPhysical(cd[0].X, false);
				x1 = (int)p1.X;
				System.Drawing.PointF p2 = xAxis.WorldToPhysical(cd[1].X, false);
				x2 = (int)p2.X;
				System.Drawing.PointF p3 = xAxis.WorldToPhysical(cd[2].X, false);
				x3 = (int)p3.X;
				System.Drawing.PointF p4 = xAxis.WorldToPhysical(cd[3].X, false);
				x4 = (int)p4.X;

				xmin = x2 - x1;
				if((x3 - x2) < xmin)
					xmin = x3 - x2;
				if((x4 - x3) < xmin)
					xmin = x4 - x3;
				return xmin;
			}
			return 0;
		}
		#endregion

		#region ISequencePlot Members

		/// <summary>
		/// Uses a FinancialAdapter, unlike Draw and SuggestYAxis, and sets this plot as the axis
		/// parent.
		/// </summary>
		public Axis SuggestXAxis()
		{
			FinancialAdapter cd = new FinancialAdapter(
				DataSource, DataMember, OrdinateData, Parent.AbscissaData);
			Axis axis = cd.SuggestXAxis();

			axis.Parent = this;
			return axis;
		}

		public Axis SuggestYAxis()
		{
			SequenceAdapter cd = new SequenceAdapter(this.DataSource, 
				this.DataMember, this.OrdinateData, Parent.AbscissaData);
			return cd.SuggestYAxis();
		}

		public Axis SuggestYAxis(double WorldMin, double WorldMax)
		{
			SequenceAdapter cd = new SequenceAdapter(this.DataSource, 
				this.DataMember, this.OrdinateData, Parent.AbscissaData);
			return cd.SuggestYAxis(WorldMin, WorldMax);
		}
		#endregion

		#region property members
		public bool AutoScaleStick
		{
			get { return autoscalestick_; }
			set { autoscalestick_ = value; }
		}

		public bool Centered
		{
			get { return centered_; }
			set { centered_ = value; }
		}

		public Color Color
		{
			get
			{
				return color_;
			}
			set
			{
				color_ = value;
			}
		}

		private bool  drawFrame_ = false;
		public bool DrawFrame
		{
			get
			{
				return drawFrame_;
			}
			set
			{
				drawFrame_ = value;
			}
		}

		public string OrdinateFormat
		{
			get
			{
				return ordinateFormat_;
			}
			set
			{
				ordinateFormat_ = value;
			}
		}

		string name_ = string.Empty;
		public string Name
		{
			get
			{
				return name_;
			}
			set
			{
				name_ = value;
			}
		}
		#endregion

		#region IPlot Members
		/// <summary>
		/// Draws a single marker at the centre of the legend box, without a bar.
		/// </summary>
		public void DrawInLegend(System.Drawing.Graphics g, System.Drawing.Rectangle startEnd)
		{
			this.marker_.Draw(g, (startEnd.Left + startEnd.Right)/2, (startEnd.Top + startEnd.Bottom)/2);
		}
		public Marker Marker
		{
			get { return marker_; }
			set { marker_ = value; }
		}

		#endregion
	}
}
