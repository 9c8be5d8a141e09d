/*
 * Models a free two-point line drawn and edited with the mouse on the chart. isCollide decides
 * whether the cursor grabs the start, the end or the body, and sets the action to match.
 * DrawShadow previews that edit as a reversible line on each mouse move. Flush erases the preview
 * and stores the endpoints as world values in line1_. Draw converts those world values back to
 * pixels each repaint, so the line stays anchored to data coordinates.
 */
namespace GARDETOR.Chart
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using System.Text;
	using GARDETOR.Chart.Windows;
	
	public sealed class DiagonalLine:AbstractShape,IShape,IDrawable
	{ 
		#region Fields
	
		private string label_=string.Empty;
		private string id_;
		private string name_=string.Empty;
		/// <summary>
		/// World-coordinate endpoints, updated by Flush and by the value constructor, and read by
		/// Draw and isCollide.
		/// </summary>
		private LineValueEx line1_;
		private bool showInLegend_=false;

		private Color labelColor_=Color.Black;
		private string labelFormat_=string.Empty;
		
		private StringBuilder mapsegment=new StringBuilder();	
		private Pen pen_=new Pen(Color.LightGray);    
	
		//used for ShapeAction.DrawKeyLine
		private int pixelIndent_;      
		/// <summary>
		/// Fraction of the indented axis width kept by Draw's trim; 1 trims nothing.
		/// </summary>
		private float  scale_=1f;  
		#endregion
		
		#region Methods

		public DiagonalLine()
		{}

		/// <summary>
		/// Starts a new line at the click point with both shadow points there and the action set to
		/// DragP2. Dragging then stretches the end away from the start.
		/// </summary>
		public DiagonalLine(Control control,FiChart2D ps,Point p):base(control,ps)
		{
			Parent=ps;
			action_=ShapeAction.DragP2;
			shadowpoint1_=p;
			shadowpoint2_=p;
		}
                /// <summary>
		///v1 is the start of the line, v2 is the end of the line
		/// </summary>
		public DiagonalLine(Control control,FiChart2D ps,XYvalue v1,XYvalue v2):base(control,ps)
		{
			Parent=ps;
                    
			action_=ShapeAction.None;

                     
                        float x,y,x2,y2;
			PointF p1=ps_.PhysicalXAxis1Cache.WorldToPhysical(v1.Xvalue,false);
			x=p1.X;
                        y=ps_.PhysicalYAxis1Cache.WorldToPhysical(v1.Yvalue,false).Y;


			PointF p2=ps_.PhysicalXAxis1Cache.WorldToPhysical(v2.Xvalue,false);
			x2=p2.X;
			y2=ps_.PhysicalYAxis1Cache.WorldToPhysical(v2.Yvalue,false).Y;

                        p1_=new PointF(x,y);
			p2_=new PointF(x2,y2);
			
			shadowpoint1_=getPoint_(p1_);
			shadowpoint2_=getPoint_(p2_);

                        Flush();
                        line1_.P1.Xvalue=v1.Xvalue;
                        line1_.P1.Yvalue=v1.Yvalue;
                        line1_.P2.Xvalue=v2.Xvalue;
                        line1_.P2.Yvalue=v2.Yvalue;
		}
      
		public List<XYvalue> XYvalues
		{
			get
			{
				List<XYvalue> myp=new List<XYvalue>();
				// Reports both endpoints in world units, converted back from the committed pixels
				// through the X axis 1 and Y axis 1 caches.
				XYvalue v1=new XYvalue(ps_.PhysicalXAxis1Cache.PhysicalToWorld(p1_,false),ps_.PhysicalYAxis1Cache.PhysicalToWorld(p1_,false));
				XYvalue v2=new XYvalue(ps_.PhysicalXAxis1Cache.PhysicalToWorld(p2_,false),ps_.PhysicalYAxis1Cache.PhysicalToWorld(p2_,false));
				myp.Add(v1);myp.Add(v2);
				return myp;
			}
		}

		public Color Color
		{
			get
			{   
                           // Recolours the pen on every read: White on the black theme and Black
                           // otherwise.
                           pen_.Color=ps_.isBlack?Color.White:Color.Black;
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
		/// Hit test in priority order: start handle, end handle, then the body. It stores the
		/// cursor point as the drag origin for move_.
		/// </summary>
		public bool isCollide(Point p)
		{
			cursorpoint_=p;
		      
                       Rectangle rect=new Rectangle(p,new Size(2,2));

                       
                        float x,y,x2,y2;
                        RectangleF point1Region,point2Region;


 			if(isassigned_)
		                {
                                
                                // When committed, the endpoints are recomputed from the world
                                // values, so handles follow the current axis scaling.
                                x=ps_.PhysicalXAxis1Cache.WorldToPhysical(line1_.P1.Xvalue,false).X;
                                y=ps_.PhysicalYAxis2Cache.WorldToPhysical(line1_.P1.Yvalue,false).Y;
                                x2=ps_.PhysicalXAxis1Cache.WorldToPhysical(line1_.P2.Xvalue,false).X;
                                y2=ps_.PhysicalYAxis2Cache.WorldToPhysical(line1_.P2.Yvalue,false).Y;
                               
                            
                        
  			       
                                        p1_=new PointF(x,y);
                                        p2_=new PointF(x2,y2);
			
                                        shadowpoint1_=getPoint_(p1_);
                                        shadowpoint2_=getPoint_(p2_);

  				        point1Region=new RectangleF(p1_,new Size(2,2));
                                        point2Region=new RectangleF(p2_,new Size(2,2));
                                     
  			
                                }
 			else
   				{
					point1Region=new RectangleF(p1_,new Size(2,2));
                                        point2Region=new RectangleF(p2_,new Size(2,2));
                                       

    				}

                    // The 2x2 handle boxes are tested before the body, so grabbing an end resizes
                    // the line instead of moving it.
                    if(point1Region.IntersectsWith(rect))
  			{
      				action_=ShapeAction.DragP1;
                                control_.Cursor=Cursors.SizeNESW;
      				return true;
				
  			}

  			if(point2Region.IntersectsWith(rect))
 			{
      				action_=ShapeAction.DragP2;
                                control_.Cursor=Cursors.SizeNWSE;
      				return true;
				
  			}

                    PointF arrowContact=new PointF(p.X+5,p.Y);
                    // Always 5 pixels, the body's hit tolerance.
                    float dist=arrowContact.X-p.X;

                    Boolean isCloseToShape=isCloseToPoint(p,dist);    
                     
		             if(isCloseToShape)
                     {
      				action_=ShapeAction.Move;

                                    control_.Cursor=Cursors.SizeAll;
      				return true;
				
  			}
      			
                  
                     // On a miss, the chart's current cursor is restored.
                     control_.Cursor=ps_.ActiveCursor;
                        
                        return false;
	
		}

               

		public bool isCloseToPoint(PointF  p ,float dist)
		{
		
                        double sqrdist=GeoMath.segmentToPointSqrDist(p1_,p2_,p);
			return(Math.Sqrt(sqrdist)<dist);
		}

		/// <summary>
		/// The first reversible draw erases the old preview and the last draws the new one; both
		/// must use the same Color and stay paired.
		/// </summary>
		public void DrawShadow(MouseEventArgs e)
		{
          		//Erase old
         		 	
    			
			ControlPaint.DrawReversibleLine(control_.PointToScreen(shadowpoint1_),control_.PointToScreen(shadowpoint2_),Color);
        	
        		if(action_==ShapeAction.DragP1)
    			{
					
        			shadowpoint1_=new Point(e.X,e.Y);
        			// While dragging the start, the end is pinned to its committed pixel position.
        			if(isassigned_)
        			{	
              				shadowpoint2_=getPoint_(p2_);
        			}
                      
    			}
    			
    			else if(action_==ShapeAction.DragP2)
    			{
          				if(isassigned_)
          				{	
           					shadowpoint1_=getPoint_(p1_);
          				}
					
          				shadowpoint2_=new Point(e.X,e.Y);

    			}

    			else if(action_==ShapeAction.Move)
    			{
          				if(isassigned_)
       					{
        					// Resets to the committed endpoints so move_ applies the full offset
        					// from the grab point once, instead of adding it on every event.
        					shadowpoint1_=getPoint_(p1_);
		        			shadowpoint2_=getPoint_(p2_);
       					}

          				move_(new Point(e.X,e.Y));
    			}
    			
    			else
    			{
					
        			// For any other action, such as the initial DragP2 before the first Flush,
        			// only the end follows the mouse.
        			shadowpoint2_=new Point(e.X,e.Y);
    			}

          		//Draw the new shadow
          		 
    			ControlPaint.DrawReversibleLine(control_.PointToScreen(shadowpoint1_),control_.PointToScreen(shadowpoint2_),Color);
		}
        
		/// <summary>
		/// Translates both shadow points by the cursor offset since isCollide: grab at (100,100)
		/// and mouse at (120,90) shift both ends by (+20,-10).
		/// </summary>
		private void move_(Point p)
		{
            		float deltaX=p.X-cursorpoint_.X;
			float deltaY=p.Y-cursorpoint_.Y;
			
			shadowpoint1_.X+=(int)deltaX;
			shadowpoint1_.Y+=(int)deltaY;

            		shadowpoint2_.X+=(int)deltaX;
            		shadowpoint2_.Y+=(int)deltaY;
            
		}
             
		public void DrawPoints(Graphics g,bool isDrawFixedLabel)
		{
			
			// Stores the flag so later Draw calls reuse it when painting the shape list.
			this.isdrawfixedlabel_=isDrawFixedLabel;
			//PhysicalAxis is either world or pixel coords
			drawPoints_(g,shapelist_,!this.isdrawfixedlabel_,Color);
	
		}

		
	
		/// <summary>
		/// Commits the preview: it erases the shadow, adopts its pixels and converts each endpoint
		/// to world values via the X axis 1 and Y axis 2 caches.
		/// </summary>
		public void Flush()
		{
			
			isselected_=false;
 				
			ControlPaint.DrawReversibleLine(control_.PointToScreen(shadowpoint1_),control_.PointToScreen(shadowpoint2_),Color);
			              
			p1_=shadowpoint1_;
			p2_=shadowpoint2_;
			if(!isassigned_)
			{	isassigned_=true;
			}
			line1_.P1.Xvalue=ps_.PhysicalXAxis1Cache.PhysicalToWorld(p1_,false);
			line1_.P1.Yvalue=ps_.PhysicalYAxis2Cache.PhysicalToWorld(p1_,false);
			line1_.P2.Xvalue=ps_.PhysicalXAxis1Cache.PhysicalToWorld(p2_,false);
			line1_.P2.Yvalue=ps_.PhysicalYAxis2Cache.PhysicalToWorld(p2_,false);

		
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
            g.DrawLine(pen_,startEnd.Left,(startEnd.Top+startEnd.Bottom)/2,startEnd.Right,(startEnd.Top+startEnd.Bottom)/2);

		}

		#endregion



		#region IDrawable Members

		public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
		{
			int PhysicalMin=xAxis.PhysicalMin.X;
			int PhysicalMax=xAxis.PhysicalMax.X;

			PhysicalMin+=pixelIndent_;
			PhysicalMax-=pixelIndent_;

			// Worked trace: axis 0..400, indent 0, scale_ 0.5 gives xlength 400, scalelength 200
			// and xtrim 100, so the range becomes 100..300.
			float xlength=Math.Abs(PhysicalMax-PhysicalMin);
			float scalelength=xlength-(xlength*scale_);
			float xtrim=scalelength/2;


			PhysicalMin+=(int) xtrim;
			PhysicalMax-=(int) xtrim;
				
			float x1=xAxis.WorldToPhysical(line1_.P1.Xvalue,false).X;
			float y1=yAxis.WorldToPhysical(line1_.P1.Yvalue,false).Y;
			float x2=xAxis.WorldToPhysical(line1_.P2.Xvalue,false).X;
			float y2=yAxis.WorldToPhysical(line1_.P2.Yvalue,false).Y;
			
			// Each point keeps its world Y alongside its pixel position, and the entry is marked
			// as a key line.
			ShapeInfo info= new ShapeInfo(new PointEx(x1,y1,line1_.P1.Yvalue),new PointEx(x2,y2,line1_.P2.Yvalue));
			info.isKeyLine=true;
			shapelist_.Clear();

			shapelist_.Add(info);
			// Replaces the shape list with this single entry, then paints it using the stored
			// fixed-label flag.
			drawPoints_(g,shapelist_,isdrawfixedlabel_,Color);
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
			// Like Color, it is reset from the chart theme on every read, so a set value does not
			// survive a read.
			get {labelColor_=ps_.isBlack?Color.White:Color.Black;
                            return labelColor_;}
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
			return new LinearAxis(line1_.P1.Yvalue,line1_.P2.Yvalue);
		}

		public void WriteData(StringBuilder sb,RectangleD region,bool onlyInRegion)
		{
			// Skips output only when onlyInRegion is set and the line lies wholly outside the
			// region's X span; otherwise it writes the label and the start X.
			if((line1_.P1.Xvalue > region.X + region.Width)||(line1_.P2.Xvalue < region.X))
			{	
				if(onlyInRegion) 
				{   return;
				}
			}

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
