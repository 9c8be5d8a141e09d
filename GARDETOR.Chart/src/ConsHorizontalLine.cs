/*
 * Models a horizontal marker line that always spans the current X axis range at one Y value and
 * can only be dragged up or down. isCollide records the grab point and sets the action. Each mouse
 * move, DrawShadow erases the previous reversible preview and draws a new one. Flush erases the
 * last preview, copies the shadow pixels into p1_/p2_ and converts them back to world values in
 * line1_. Draw and DrawPoints then repaint from the stored world Y, so the line follows zooming
 * and scrolling of the axes.
 */
namespace GARDETOR.Chart
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.Text;
	using GARDETOR.Chart.Windows;
	
	public sealed class ConsHorizontalLine:AbstractShape,IShape,IDrawable
	{ 
		#region Fields
	
		private string label_=string.Empty;
		private string id_;
		private string name_=string.Empty;
		/// <summary>
		/// World-coordinate copy of the line; both ends share one Y value, and the X values come
		/// from the axis bounds or from the committed pixels.
		/// </summary>
		private LineValueEx line1_;
		private bool showInLegend_=false;

		private Color labelColor_=Color.Black;
		private string labelFormat_=string.Empty;
		
		private StringBuilder mapsegment=new StringBuilder();	
		/// <summary>
		/// Its colour is overwritten by the Color getter on every read, based on the chart's
		/// isBlack flag.
		/// </summary>
		private Pen pen_=new Pen(Color.ForestGreen);
	
		//used for ShapeAction.DrawKeyLine
		private int pixelIndent_;      
		/// <summary>
		/// Fraction of the indented axis width that Draw keeps; 1 trims nothing, and 0.8 trims 10%
		/// from each side.
		/// </summary>
		private float  scale_=1f;  
		#endregion
		
		#region Methods

		public ConsHorizontalLine()
		{}

               /// <summary>
               /// Ignores p.X and builds a segment from the physical minimum to the physical
               /// maximum of X axis 1 at height p.Y. It sets p1_, p2_, the shadow points and line1_
               /// together, so all of them describe the same line.
               /// </summary>
               private void buildPoint_(PointF p)
               {
                           
                      
                        float x,x2;
                         PointF physMinPoint=ps_.PhysicalXAxis1Cache.WorldToPhysical(ps_.XAxis1.WorldMin,false);
                        x=physMinPoint.X;
                        x2=ps_.PhysicalXAxis1Cache.WorldToPhysical(ps_.XAxis1.WorldMax,false).X;
                        
                        p1_=new PointF(x,p.Y);
                        p2_=new PointF(x2,p.Y);
			
                        shadowpoint1_=getPoint_(p1_);
                        shadowpoint2_=getPoint_(p2_);

                        
                        double worldPointY;
                        // p1_ and p2_ share the same Y, so reading the world Y from p2_ gives the
                        // line's height.
                        worldPointY=ps_.PhysicalYAxis1Cache.PhysicalToWorld(p2_,true);
                        line1_.P1.Xvalue=ps_.XAxis1.WorldMin;
                        line1_.P1.Yvalue=worldPointY;
			 line1_.P2.Xvalue=ps_.XAxis1.WorldMax;
                        line1_.P2.Yvalue=worldPointY;
                        
               }

		/// <summary>
		/// Used for a line placed by mouse: it starts in Move so the next DrawShadow drags it, and
		/// nothing is committed to p1_/p2_ until Flush runs.
		/// </summary>
		public ConsHorizontalLine(Control control,FiChart2D ps,Point p):base(control,ps)
		{
			Parent=ps;
			action_=ShapeAction.Move;
                        buildPoint_(p);
		
		}
                
          
              
		/// <summary>
		/// Used for a line placed at a known world Y: the value is converted to pixels, the line is
		/// built and committed at once, and no drag is needed.
		/// </summary>
		public ConsHorizontalLine(Control control,FiChart2D ps,double Yvalue):base(control,ps)
		{
			Parent=ps;
                    
			action_=ShapeAction.None;

                        // The X of this point does not matter, because buildPoint_ reads only its
                        // Y.
                        buildPoint_(new PointF(0, ps_.PhysicalYAxis1Cache.WorldToPhysical(Yvalue, false).Y));

                        // Flush recomputes the world Y from integer shadow pixels. The next two
                        // lines put back the exact Yvalue, so the value the caller gave is not
                        // shifted by pixel rounding.
                        Flush();
                        line1_.P1.Yvalue=Yvalue;
                        line1_.P2.Yvalue=Yvalue;
		}
      
		public List<XYvalue> XYvalues
		{
			get
			{
				List<XYvalue> myp=new List<XYvalue>();
			
				// Returns a single point whose X is fixed at 0.0; only its Y, taken from p2_,
				// describes the line.
				myp.Add(new XYvalue(0.0,ps_.PhysicalYAxis1Cache.PhysicalToWorld(p2_,false)));
			
				return myp;
			}
		}

		public Color Color
		{
			get
			{   
                           // Recolours the pen on every read: Goldenrod on the black theme and
                           // Brown otherwise. A colour assigned through the setter lasts only
                           // until the next read.
                           pen_.Color=ps_.isBlack?Color.Goldenrod:Color.Brown;
                            return pen_.Color;
			}
			set
			{
				pen_=new Pen(value);
			}
		}

		public ShapeAction Action
		{
			get {return action_;}
		}

		public bool isSelected
		{
			get{return isselected_;}
                        set{isselected_=value;}
		}

		public Point Location
		{
			get
			{
				return shape_.Location;
			}
			set
			{}
		}

		/// <summary>
		/// Hit test that also stores the cursor point, which move_ uses later as the start of a
		/// drag. It returns true and selects Move when p is closer than 5 pixels to the segment.
		/// Otherwise it restores the chart's cursor and returns false.
		/// </summary>
		public bool isCollide(Point p)
		{
			cursorpoint_=p;
                        
		      
                       Rectangle rect=new Rectangle(p,new Size(2,2));

 
                        float x,x2;
                        float y;
			

                        //assigned
  			if(isassigned_)
		                {
                                
                                // Once committed, the endpoints are rebuilt from the stored world
                                // Y and the current axis span, so hits follow any zoom or scroll
                                // since the last Flush.
                                x=ps_.PhysicalXAxis1Cache.WorldToPhysical(ps_.XAxis1.WorldMin,false).X;
                                x2=ps_.PhysicalXAxis1Cache.WorldToPhysical(ps_.XAxis1.WorldMax,false).X;
                                y=ps_.PhysicalYAxis2Cache.WorldToPhysical(line1_.P1.Yvalue,false).Y;
                               
                            
                        
  			       
                                        p1_=new PointF(x,y);
                                        p2_=new PointF(x2,y);
			
                                        shadowpoint1_=getPoint_(p1_);
                                        shadowpoint2_=getPoint_(p2_);

  				        RectangleF point1Region=new RectangleF(p1_,new Size(2,2));
                                        RectangleF point2Region=new RectangleF(p2_,new Size(2,2));
                                     
  			
                                }
 			else
   				{
					RectangleF point1Region=new RectangleF(p1_,new Size(2,2));
                                        RectangleF point2Region=new RectangleF(p2_,new Size(2,2));
                                       
			
    				}

                    PointF arrowContact=new PointF(p.X+5,p.Y);
                    // Always 5, so a hit needs the cursor to be less than 5 pixels from the line.
                    float dist=arrowContact.X-p.X;
                    Boolean isCloseToShape=isCloseToPoint(p,dist);    
                   if(isCloseToShape)
  			{
      				// A horizontal line has no endpoint handles, so every hit becomes a Move.
      				action_=ShapeAction.Move;
                                control_.Cursor=Cursors.SizeAll;
      				return true;
				
  			}
      			
                  
                     control_.Cursor=ps_.ActiveCursor;
                        
                        return false;
	
		}

               

		/// <summary>
		/// Compares the true distance, the square root of the squared segment-to-point distance,
		/// with dist using strict less-than; a point exactly dist away is a miss.
		/// </summary>
		public bool isCloseToPoint(PointF  p ,float dist)
		{
		
                       	double sqrdist=GeoMath.segmentToPointSqrDist(p1_,p2_,p);
			return(Math.Sqrt(sqrdist)<dist);
		}

		/// <summary>
		/// The first reversible draw erases the preview left by the previous call, and the second
		/// draws the new one. Drawing the same reversible line twice restores the screen, so the
		/// two calls must stay paired and in this order.
		/// </summary>
		public void DrawShadow(MouseEventArgs e)
		{
          		//Erase old
         		 	
    		
			ControlPaint.DrawReversibleLine(control_.PointToScreen(shadowpoint1_),control_.PointToScreen(shadowpoint2_),Color);

			
		
			if(action_==ShapeAction.Move)
    				{
                            
         				if(isassigned_)
       						{
        						// Resets the shadow to the committed position before moving it.
        						// The offset in move_ is then measured from the original grab
        						// point instead of piling up over mouse events.
        						shadowpoint1_=getPoint_(p1_);
		        				shadowpoint2_=getPoint_(p2_);
       						}   
                            
        				move_(new Point(e.X,e.Y));
                            
    			}
    			
    			else
    			{
					
        			shadowpoint2_=new Point(e.X,e.Y);
    			}

          		//Draw the new shadow
          		 
			ControlPaint.DrawReversibleLine(control_.PointToScreen(shadowpoint1_),control_.PointToScreen(shadowpoint2_),Color);
		}
        
		/// <summary>
		/// Moves only vertically: with the grab at y=100 and the mouse at y=130, both shadow points
		/// shift down 30 pixels and X stays unchanged.
		/// </summary>
		private void move_(Point p)
		{
            		float deltaX=0;
			float deltaY=p.Y-cursorpoint_.Y;
			
			shadowpoint1_.X+=(int)deltaX;
			shadowpoint1_.Y+=(int)deltaY;

            		shadowpoint2_.X+=(int)deltaX;
            		// Copies the first point's Y instead of adding the delta, which keeps the
            		// preview exactly horizontal.
            		shadowpoint2_.Y=shadowpoint1_.Y;
            
		}
             
		public void DrawPoints(Graphics g,bool isDrawFixedLabel)
		{
			
			// Turns the fixed-label flag on before drawing.
			this.isdrawfixedlabel_=true;
			draw_(g);
	
		}

               /// <summary>
               /// Paints across the full visible X range at the stored world Y, so the stored X
               /// values do not affect what is drawn.
               /// </summary>
               private void draw_(Graphics g)
          {
               
                  RectangleD viewport=ps_.PhysicalYAxis2Cache.GetBoundingBox();
                  float x,x2;
                  float y;
			
                  x=ps_.PhysicalXAxis1Cache.WorldToPhysical(ps_.XAxis1.WorldMin,false).X;
                  x2=ps_.PhysicalXAxis1Cache.WorldToPhysical(ps_.XAxis1.WorldMax,false).X;
                  y=ps_.PhysicalYAxis1Cache.WorldToPhysical(line1_.P2.Yvalue,false).Y;
                               
                            
                        
  			       
                  PointF point1=new PointF(x,y);
                  PointF point2=new PointF(x2,y);

   
                        
                            
                            //PhysicalAxis is either world or pixel coords
                  drawPoints_(g,new PointEx(point1,line1_.P2.Yvalue),new PointEx(point2,line1_.P2.Yvalue),true,Color);
          }
	
		/// <summary>
		/// Commits the current preview. It erases the last reversible shadow, adopts its pixels as
		/// p1_/p2_, marks the line assigned, and converts the pixels back to world values.
		/// </summary>
		public void Flush()
		{
			
			isselected_=false;
 			
			ControlPaint.DrawReversibleLine(control_.PointToScreen(shadowpoint1_),control_.PointToScreen(shadowpoint2_),Color);
			              
			p1_=shadowpoint1_;
			p2_=shadowpoint2_;
			// After the first commit, isCollide and DrawShadow rebuild positions from line1_
			// instead of the raw pixels.
			if(!isassigned_)
			{	isassigned_=true;
			}
			line1_.P1.Xvalue=ps_.PhysicalXAxis1Cache.PhysicalToWorld(p1_,false);
			line1_.P2.Xvalue=ps_.PhysicalXAxis1Cache.PhysicalToWorld(p2_,false);
			// One world Y, taken from p2_, is written to both ends so the stored line stays
			// horizontal.
			double p2Yvalue=ps_.PhysicalYAxis2Cache.PhysicalToWorld(p2_,false);    
                        line1_.P1.Yvalue=p2Yvalue;
                        line1_.P2.Yvalue=p2Yvalue;

		
		}
		#endregion

		#region IDrawbale Members

		/// <summary>
		/// Draw this line item inside some specified pen using the winspace rectangle calucated by the view.
		/// </summary>
		/// <param name="g">The Graphics object which does the drawing, i.e. your screen or a printer.</param>
		/// <param name="startEnd">The rectangle which defines the start and ending points of this line.</param>
		public void DrawInLegend(Graphics g, Rectangle startEnd)
		{
            // Draws the legend sample through the vertical middle of the box: Top 10 and Bottom 20
            // give y=15.
            g.DrawLine(pen_,startEnd.Left,(startEnd.Top+startEnd.Bottom)/2,startEnd.Right,(startEnd.Top+startEnd.Bottom)/2);

		}

		#endregion



		#region IDrawable Members

		public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
		{
                        int PhysicalMin=xAxis.PhysicalMin.X;
			int PhysicalMax=xAxis.PhysicalMax.X;

			// Worked trace: an axis from 50 to 450 with indent 10 becomes 60..440, a length of
			// 380. With scale_ 0.8, scalelength is 76 and xtrim is 38, giving 98..402.
			PhysicalMin+=pixelIndent_;
			PhysicalMax-=pixelIndent_;

			float xlength=Math.Abs(PhysicalMax-PhysicalMin);
			float scalelength=xlength-(xlength*scale_);
			float xtrim=scalelength/2;
                   
			PhysicalMin+=(int) xtrim;
			PhysicalMax-=(int) xtrim;

		
		
			float x1=xAxis.WorldToPhysical(line1_.P1.Xvalue,false).X;
		
                        float y1=yAxis.WorldToPhysical(line1_.P1.Yvalue,false).Y;
			float x2=xAxis.WorldToPhysical(line1_.P2.Xvalue,false).X;
                        float y2=yAxis.WorldToPhysical(line1_.P2.Yvalue,false).Y;
			
			ShapeInfo info= new ShapeInfo(new PointEx(x1,y1,line1_.P1.Yvalue),new PointEx(x2,y2,line1_.P2.Yvalue));
			info.isKeyLine=true;
			// The list is cleared first, so it holds only this line's single entry.
			shapelist_.Clear();
                  
			shapelist_.Add(info);
                        draw_(g);
		}

		#endregion


		#region IPlot Members

		public string ID
		{
			get {return id_;}
			set {id_=value;}
		}

		public string Label
		{
			get {return label_;}
			set {label_=value;}
		}

		public Color LabelColor
		{
			get {return labelColor_;}
			set {labelColor_=value;}
		}

		public string LabelFormat
		{
			get {return labelFormat_;}
			set {labelFormat_=value;}
		}

		public string Name
		{
			get {return name_;}
			set {name_=value;}
		}

		public bool ShowInLegend
		{
			get {return showInLegend_;}
			set {showInLegend_=value;}
		}

		public string MapSegment
		{
			get {return mapsegment.ToString();}
		}

		public Axis SuggestXAxis()
		{
			return null;
		}

		public Axis SuggestYAxis()
		{
			// Both ends share the same Y, so the suggested axis has equal bounds.
			return new LinearAxis(line1_.P1.Yvalue,line1_.P2.Yvalue);
		}

		public void WriteData(StringBuilder sb,RectangleD region,bool onlyInRegion)
		{
			// True when the line lies wholly left or right of the region's X span; output is
			// skipped only in that case and only when onlyInRegion is set.
			if((line1_.P1.Xvalue > region.X + region.Width)||(line1_.P2.Xvalue < region.X))
			{	
				if(onlyInRegion) 
				{   return;
				}
			}

			// Writes two lines, for example "Label: Limit" followed by the P1 X value, each ending
			// in CRLF.
			sb.Append("Label: ");
			sb.Append(Label);
			sb.Append("\r\n");
			sb.Append(line1_.P1.Xvalue.ToString());
			sb.Append("\r\n");
		}

		#endregion
		
		#region Properties
		public LineValueEx Line1
		{
			get {return line1_;}
			set {line1_=value;}
		}

		public Pen Pen
		{
			get {return pen_;}
			set {pen_=value;}
		}

		public int PixelIndent
		{
			get {return pixelIndent_;}
			set {pixelIndent_=value;}
		}

		public float LengthScale
		{
			get {return scale_;}
			set {scale_=value;}
		}
		#endregion
	}
}
