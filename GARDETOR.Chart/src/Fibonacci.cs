/*
 * Draws Fibonacci retracement or extension levels as six horizontal lines across a trading range
 * set by two points. While the user drags, DrawShadow paints the six lines on screen as reversible
 * lines, erasing the previous set before drawing the new one, and moves the two shadow points as
 * action_ directs. Flush erases the last shadow and commits the shadow points to p1_/p2_. It also
 * records world values for XYvalues and stores each level line in world coordinates in line_. Draw
 * maps line_ back to pixels through the axes it is given, labels each level and paints it. On a
 * mouse press, isCollide hit-tests line_ to choose whether the next drag moves the whole shape or
 * one end point; it finds nothing until Flush has filled line_ with six lines.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Drawing;
using System.Drawing.Drawing2D;

using System.Windows.Forms;
using GARDETOR.Chart.Windows;

namespace GARDETOR.Chart
{
    /// <summary>
    /// Shapes will be drawn using Graphics class in this namespace, shapes 
    /// include lines, Fibonacci levels and so on  
    /// </summary>
    //   
    //        pixelIndent_
    //              ____
    //             |    |       <--14 %
    //             | 50%|       
    //             |____|    
    //        <--  width  -->
    //
    public sealed class Fibonacci : AbstractShape, IShape, IPlot, IDrawable
    {
        #region Constructors
        /// <summary>
        /// line_ stays empty with this constructor, so isCollide reports no hit until Flush fills
        /// it.
        /// </summary>
        public Fibonacci() : base()
        {
        }

        public Fibonacci(Control control, FiChart2D ps, System.Drawing.Point p, FibonacciType ft)
            : base(control, ps)
        {
            Parent = ps;
            action_ = ShapeAction.DragP2; // drag end point when it's in shadow mode
            // Both shadow points start at the press point, so the range has zero size until the
            // first DrawShadow moves the end point to the mouse.
            shadowpoint1_ = p;
            shadowpoint2_ = p;

            ft_ = ft;
        }

        /// <summary>
        /// The constructor with XYvalues, which is made to be compatible with the XML parser
        /// function. 
        /// </summary>
        public Fibonacci(Control control, FiChart2D ps, FibonacciType ft, XYvalue v1, XYvalue v2) : base(control, ps)
        {
            Parent = ps;
            // No drag is in progress for a shape rebuilt from stored values; with None, a later
            // DrawShadow takes its last branch and moves only the end point.
            action_ = ShapeAction.None;
            ft_ = ft;

            // World values become pixels through X axis 1 and Y axis 1, the same pair Flush uses
            // to compute fx1_, fy1_, fx2_ and fy2_.
            float x1 = ps_.PhysicalXAxis1Cache.WorldToPhysical(v1.Xvalue, false).X;
            float y1 = ps_.PhysicalYAxis1Cache.WorldToPhysical(v1.Yvalue, false).Y;
            float x2 = ps_.PhysicalXAxis1Cache.WorldToPhysical(v2.Xvalue, false).X;
            float y2 = ps_.PhysicalYAxis1Cache.WorldToPhysical(v2.Yvalue, false).Y;

            p1_ = new PointF(x1, y1);
            p2_ = new PointF(x2, y2);
            // The shadow points must be set because Flush commits the range from them, not from
            // p1_/p2_.
            shadowpoint1_ = getPoint_(p1_);
            shadowpoint2_ = getPoint_(p2_);

            // Flush builds the six level lines in line_ from these points, so the shape can be
            // drawn and hit-tested right away.
            Flush();
        }
        #endregion
        #region Public properties

        public FibonacciType FibonacciType
        {
            get { return ft_; }
        }

        /// <summary>
        /// The list of XYvalues. It always contains two elements in the 
        /// following order when requested: 
        /// x1, y1,
        /// x2, y2
        /// showing the begin and the end of the trading range
        /// </summary>
        public List<XYvalue> XYvalues
        {
            get
            {
                // A new list holding new XYvalue objects is built on each read, so editing it
                // leaves the shape unchanged.
                List<XYvalue> values = new List<XYvalue>();
                // Built from the world values of fp1_/fp2_, taken with the axis mapping in force
                // at the last Flush.
                XYvalue v1 = new XYvalue(fx1_, fy1_);
                XYvalue v2 = new XYvalue(fx2_, fy2_);
                values.Add(v1);
                values.Add(v2);

                return values;
            }
        }

        /// <summary>
        /// Pen color for Fibonacci, the value will be automatically
        /// adjusted when the backcolor of the chart changes. 
        /// </summary>
        public Color Color
        {
            get
            {
                // Each read sets pen_'s colour from the chart's isBlack flag, so the colour
                // returned follows the chart background.
                if (ps_.isBlack)
                    pen_.Color = Color.LightYellow;
                else
                    pen_.Color = Color.Indigo;

                return pen_.Color;
            }
            set
            {
                // The new pen's colour lasts only until the next read of Color, and Draw,
                // DrawPoints and DrawShadow all read it.
                pen_ = new Pen(value);
            }
        }

        /// <summary>
        /// Set by isCollide; DrawShadow reads it to decide which points follow the mouse.
        /// </summary>
        public ShapeAction Action { get { return action_; } }

        public bool isSelected
        {
            get { return isselected_; }
            set { isselected_ = value; }
        }

        public System.Drawing.Point Location
        {
            get
            {
                // Comes from shape_ in the base class; assignments to Location are ignored.
                return shape_.Location;
            }
            set { }
        }


        #endregion
        #region Public functions
        /// <summary>
        /// Check for any collision with shape when press button, if collision occurs, then
        /// assigns "selectedShape", drags will be allowed later after the button is released
        /// </summary>
        public bool isCollide(System.Drawing.Point p)
        {
            // Saved as the origin for move_, which measures the whole drag from this press point.
            cursorpoint_ = p;
            bool collide = false;

            // Hit-testing needs all six level lines built by Flush; otherwise nothing collides and
            // action_ and the cursor stay as they were.
            if (line_.Count == 6)
            {
                // Lines are tried from top to bottom and the first hit wins. In a retracement the
                // 100% line (index 0) and the 0% line (index 5) carry the range corners, so only
                // they accept end-point drags; the inner levels answer only to the move test.
                if (ft_ == FibonacciType.Retracement)
                {
                    collide = isCollide(line_[0], p, FiboLineType.FiboBegin);
                    // if collide occurs, no need to keep going
                    if (!collide)
                        collide = isCollide(line_[1], p, FiboLineType.FiboNone);
                    if (!collide)
                        collide = isCollide(line_[2], p, FiboLineType.FiboNone);
                    if (!collide)
                        collide = isCollide(line_[3], p, FiboLineType.FiboNone);
                    if (!collide)
                        collide = isCollide(line_[4], p, FiboLineType.FiboNone);
                    if (!collide)
                        collide = isCollide(line_[5], p, FiboLineType.FiboEnd);

                    // make it an unified "Fibonacci" shape
                    if (collide)
                    {
                        // Each call to the private isCollide overwrites p1_/p2_ with the line it
                        // tested. After a hit the range is therefore rebuilt from the start of the
                        // top line and the end of the bottom line, both mapped to pixels with the
                        // Y axis 2 that Flush stored them with.
                        float x1 = ps_.PhysicalXAxis1Cache.WorldToPhysical(line_[0].P1.Xvalue, false).X;
                        float y1 = ps_.PhysicalYAxis2Cache.WorldToPhysical(line_[0].P1.Yvalue, false).Y;
                        float x2 = ps_.PhysicalXAxis1Cache.WorldToPhysical(line_[5].P2.Xvalue, false).X;
                        float y2 = ps_.PhysicalYAxis2Cache.WorldToPhysical(line_[5].P2.Yvalue, false).Y;

                        p1_ = new PointF(x1, y1);
                        p2_ = new PointF(x2, y2);
                        shadowpoint1_ = getPoint_(p1_);
                        shadowpoint2_ = getPoint_(p2_);
                    }
                }
                else // FibonacciType.Extension
                {
                    // In an extension the range top is the 100% line at index 2, so that line and
                    // the 0% line accept end-point drags; the 161.8% and 138.2% lines above it lie
                    // outside the range.
                    collide = isCollide(line_[0], p, FiboLineType.FiboNone);
                    if (!collide)
                        collide = isCollide(line_[1], p, FiboLineType.FiboNone);
                    if (!collide)
                        collide = isCollide(line_[2], p, FiboLineType.FiboBegin);
                    if (!collide)
                        collide = isCollide(line_[3], p, FiboLineType.FiboNone);
                    if (!collide)
                        collide = isCollide(line_[4], p, FiboLineType.FiboNone);
                    if (!collide)
                        collide = isCollide(line_[5], p, FiboLineType.FiboEnd);

                    // make it an unified "Fibonacci" shape
                    if (collide)
                    {
                        // The range is rebuilt from the start of the 100% line and the end of the
                        // 0% line.
                        float x1 = ps_.PhysicalXAxis1Cache.WorldToPhysical(line_[2].P1.Xvalue, false).X;
                        float y1 = ps_.PhysicalYAxis2Cache.WorldToPhysical(line_[2].P1.Yvalue, false).Y;
                        float x2 = ps_.PhysicalXAxis1Cache.WorldToPhysical(line_[5].P2.Xvalue, false).X;
                        float y2 = ps_.PhysicalYAxis2Cache.WorldToPhysical(line_[5].P2.Yvalue, false).Y;

                        p1_ = new PointF(x1, y1);
                        p2_ = new PointF(x2, y2);
                        shadowpoint1_ = getPoint_(p1_);
                        shadowpoint2_ = getPoint_(p2_);
                    }
                }
            }

            return collide;
        }
        #endregion
        #region Private functions
        /// <summary>
        /// Tests one level line against the pointer; on a hit it sets action_ and the control's
        /// cursor and returns true.
        /// </summary>
        private bool isCollide(LineValueEx line, System.Drawing.Point p, FiboLineType fibotype)
        {
            // A 2x2 pixel box at the pointer; each end point gets the same box, so an end point
            // counts as hit when the two boxes overlap.
            System.Drawing.Rectangle rectMouse =
                new Rectangle(p, new System.Drawing.Size(2, 2));
            RectangleF rect1, rect2;

            // Once Flush has run, p1_/p2_ are replaced by this line's own end points in pixels, so
            // both the end-point tests and the distance test measure against this line; the caller
            // restores the whole range afterwards.
            if (isassigned_)
            {
                float x1 = ps_.PhysicalXAxis1Cache.WorldToPhysical(line.P1.Xvalue, false).X;
                float y1 = ps_.PhysicalYAxis2Cache.WorldToPhysical(line.P1.Yvalue, false).Y;
                float x2 = ps_.PhysicalXAxis1Cache.WorldToPhysical(line.P2.Xvalue, false).X;
                float y2 = ps_.PhysicalYAxis2Cache.WorldToPhysical(line.P2.Yvalue, false).Y;

                p1_ = new PointF(x1, y1);
                p2_ = new PointF(x2, y2);
                rect1 = new RectangleF(p1_, new System.Drawing.Size(2, 2));
                rect2 = new RectangleF(p2_, new System.Drawing.Size(2, 2));
            }
            else
            {
                rect1 = new RectangleF(p1_, new System.Drawing.Size(2, 2));
                rect2 = new RectangleF(p2_, new System.Drawing.Size(2, 2));
            }

            // End points are checked before the line body. A hit on an end point of an inner level
            // line matches no branch, so it returns false without trying the distance test or
            // resetting the cursor.
            if (rect1.IntersectsWith(rectMouse))
            {
                if (fibotype == FiboLineType.FiboBegin ||
                    fibotype == FiboLineType.FiboEnd)
                {
                    // DragP1 makes the next DrawShadow move shadowpoint1_ to the mouse.
                    action_ = ShapeAction.DragP1;
                    control_.Cursor = Cursors.SizeNESW;

                    return true;
                }
            }
            else if (rect2.IntersectsWith(rectMouse))
            {
                if (fibotype == FiboLineType.FiboBegin ||
                    fibotype == FiboLineType.FiboEnd)
                {
                    // DragP2 makes the next DrawShadow move shadowpoint2_ to the mouse.
                    action_ = ShapeAction.DragP2;
                    control_.Cursor = Cursors.SizeNWSE;

                    return true;
                }
            }
            else
            {
                // dist always comes out as 5, so the pointer must lie less than 5 pixels from the
                // segment to start a move.
                PointF pp = new PointF(p.X + 5, p.Y);
                float dist = pp.X - p.X;
                if (isCloseToPoint(p, dist))
                {
                    action_ = ShapeAction.Move;
                    control_.Cursor = Cursors.SizeAll;

                    return true;
                }

                // Nothing on this line is near the pointer, so the chart's own cursor is restored.
                control_.Cursor = ps_.ActiveCursor;
            }

            return false;
        }

        /// <summary>
        /// Distance (Euclidean distance) between a point and a line, to determine 
        /// if the point is close to the line within its neighbourhood, since line
        /// has no width, so we measure the distance, if dist is within (left-top) 
        /// hand side corner of rectMouse at location "p", then it's close 
        /// </summary>
        public bool isCloseToPoint(System.Drawing.PointF p, float dist)
        {
            // segmentToPointSqrDist yields a squared distance, so its root is compared with dist.
            // Example: p1_ (10,50), p2_ (110,50) and p (60,53) give 9, whose root 3 is below 5, so
            // the point is close.
            double euclid = GeoMath.segmentToPointSqrDist(p1_, p2_, p);
            return Math.Sqrt(euclid) < dist;
        }

        /// <summary>
        /// move shape, will be invoked when draging. 
        /// </summary>
        private void move_(System.Drawing.Point p)
        {
            // note: p is in absolute coordinates
            float dx = p.X - cursorpoint_.X;
            // The offset runs from the press point saved by isCollide, not from the previous mouse
            // event, so it is the total drag so far. For an assigned shape, DrawShadow resets both
            // shadow points from p1_/p2_ before calling this, so the shift is never added twice.
            // Example: a press at (100,100) with the mouse at (130,90) adds 30 to X and -10 to Y
            // on both points.
            float dy = p.Y - cursorpoint_.Y;

            // physical locations of the points
            shadowpoint1_.X += (int)dx;
            shadowpoint1_.Y += (int)dy;
            shadowpoint2_.X += (int)dx;
            shadowpoint2_.Y += (int)dy;
        }

        /// <summary>
        /// Fibonacci.buildRetracementPoints_ - build the retracement level lines
        /// inside the trading range
        /// </summary>
        private List<FiboPointEx> buildRetracementPoints_(PointF start, PointF end)
        {
            List<FiboPointEx> retpoints = new List<FiboPointEx>();

            // The two points may come in any order. They are sorted into a box, so levels run from
            // its top edge (ytop, the smaller screen Y) down to its bottom edge.
            int xleft = (int)(start.X < end.X ? start.X : end.X);
            int ytop = (int)(start.Y < end.Y ? start.Y : end.Y);
            int xright = (int)(end.X > start.X ? end.X : start.X);
            int ybottom = (int)(end.Y > start.Y ? end.Y : start.Y);

            // d is the box height in pixels, and each level sits at ybottom minus its share of d,
            // so higher percentages land nearer the top. Example: start (10,100) and end (110,200)
            // give d 100; 61.8% gives h 61 and pos 139, 50% gives 150, 38.2% gives 162 and 23.6%
            // gives 177, each truncated to int.
            int d = ybottom - ytop;
            int h = 0, pos = 0;

            // start line
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, ytop),
                                          new System.Drawing.Point(xright, ytop)));
            // 61.8% line
            h = (int)Math.Abs(d * retPercent[1]);
            pos = ybottom - h;
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, pos),
                                          new System.Drawing.Point(xright, pos)));
            // 50% line
            h = (int)Math.Abs(d * retPercent[2]);
            pos = ybottom - h;
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, pos),
                                          new System.Drawing.Point(xright, pos)));
            // 38.2% line
            h = (int)Math.Abs(d * retPercent[3]);
            pos = ybottom - h;
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, pos),
                                          new System.Drawing.Point(xright, pos)));
            // 23.6% line
            h = (int)Math.Abs(d * retPercent[4]);
            pos = ybottom - h;
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, pos),
                                          new System.Drawing.Point(xright, pos)));
            // 0 % line
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, ybottom),
                                          new System.Drawing.Point(xright, ybottom)));
            // Six lines ordered top to bottom: 100%, 61.8%, 50%, 38.2%, 23.6%, 0%. isCollide and
            // addShape_ rely on this order and count.
            return retpoints;
        }

        private List<FiboPointEx> buildExtensionPoints_(PointF start, PointF end)
        {
            List<FiboPointEx> retpoints = new List<FiboPointEx>();

            int xleft = (int)(start.X < end.X ? start.X : end.X);
            int ytop = (int)(start.Y < end.Y ? start.Y : end.Y);
            int xright = (int)(end.X > start.X ? end.X : start.X);
            int ybottom = (int)(end.Y > start.Y ? end.Y : start.Y);

            // The box is built as for a retracement, but fractions above 1 put lines above ytop.
            // Example: d 100 with ytop 100 and ybottom 200 puts 161.8% at 39 and 138.2% at 62,
            // then 100% at 100, 61.8% at 139, 50% at 150 and 0% at 200.
            int d = ybottom - ytop;
            int h = 0, pos = 0;

            // 161.8 % line
            h = (int)Math.Abs(d * extPercent[0]);
            pos = ybottom - h;
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, pos),
                                          new System.Drawing.Point(xright, pos)));
            // 138.2% line
            h = (int)Math.Abs(d * extPercent[1]);
            pos = ybottom - h;
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, pos),
                                          new System.Drawing.Point(xright, pos)));
            // 100% line, special case here
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, ytop),
                                          new System.Drawing.Point(xright, ytop)));
            // 61.8% line
            h = (int)Math.Abs(d * extPercent[3]);
            pos = ybottom - h;
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, pos),
                                          new System.Drawing.Point(xright, pos)));
            // 50% line
            h = (int)Math.Abs(d * extPercent[4]);
            pos = ybottom - h;
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, pos), new System.Drawing.Point(xright, pos)));
            // 0 % line
            retpoints.Add(new FiboPointEx(new System.Drawing.Point(xleft, ybottom),
                                          new System.Drawing.Point(xright, ybottom)));
            // Six lines top to bottom; index 2 is the range top, matching the FiboBegin line in
            // isCollide and the 100% label in addShape_.
            return retpoints;
        }

        #endregion
        #region IShape Members
        /// <summary>
        /// draw shadow lines, Graphics.DrawReversibleLine will be used here, to render the 
        /// horizontal lines, Graphics will EXCLUDE the end point of the line! to draw a   
        /// rectangle instead of a path, Graphics.DrawRectangle is used
        /// </summary>
        public void DrawShadow(MouseEventArgs e)
        {
            // DrawReversibleLine inverts screen pixels, so drawing the same lines a second time
            // removes them. The lines for the current shadow points are drawn first to erase the
            // previous frame; then the points are updated and the new lines drawn.
            List<FiboPointEx> lines =
                (ft_ == FibonacciType.Retracement) ? buildRetracementPoints_(shadowpoint1_, shadowpoint2_) :
                                                     buildExtensionPoints_(shadowpoint1_, shadowpoint2_);

            // if it's assigned already, remove it from the screen, otherwise, it's being drawed at startup
            if (lines.Count > 0)
            {
                foreach (FiboPointEx p in lines)
                    System.Windows.Forms.ControlPaint.DrawReversibleLine(control_.PointToScreen(p.Start),
                        control_.PointToScreen(p.End), this.Color);
            }

            if (action_ == ShapeAction.DragP1)  // shadowpoint1_
            {
                // For an assigned shape the other corner is reset from the committed p2_, so only
                // this corner follows the mouse.
                shadowpoint1_ = new System.Drawing.Point(e.X, e.Y);
                if (isassigned_)
                    shadowpoint2_ = getPoint_(p2_);
            }
            else if (action_ == ShapeAction.DragP2) // shadowpoint2_
            {
                // For an assigned shape the start corner is reset from the committed p1_, so only
                // the end corner follows the mouse.
                if (isassigned_)
                    shadowpoint1_ = getPoint_(p1_);
                shadowpoint2_ = new System.Drawing.Point(e.X, e.Y);
            }
            else if (action_ == ShapeAction.Move)
            {
                // Both corners go back to the committed range before shifting, because move_
                // applies the total offset since the press.
                if (isassigned_)
                {
                    shadowpoint1_ = getPoint_(p1_);
                    shadowpoint2_ = getPoint_(p2_);
                }
                move_(new System.Drawing.Point(e.X, e.Y));
            }
            else
                shadowpoint2_ = new System.Drawing.Point(e.X, e.Y);

            // The new lines use the same colour as the erase pass, so the next call or Flush can
            // remove them.
            lines = (ft_ == FibonacciType.Retracement) ? buildRetracementPoints_(shadowpoint1_, shadowpoint2_) :
                                                     buildExtensionPoints_(shadowpoint1_, shadowpoint2_);
            foreach (FiboPointEx p in lines)
                System.Windows.Forms.ControlPaint.DrawReversibleLine(control_.PointToScreen(p.Start),
                    control_.PointToScreen(p.End), this.Color);
        }

        /// <summary>
        /// Draw points only, it will show points positions on Chart2D
        /// </summary>
        public void DrawPoints(Graphics g, bool isDrawFixedLabel)
        {
            // The flag is kept for Draw, which passes it as given, while this call passes its
            // negation to drawPoints_.
            isdrawfixedlabel_ = isDrawFixedLabel;

            drawPoints_(g, System.Drawing.Drawing2D.DashStyle.Dash, shapelist_, !isdrawfixedlabel_, Color);
        }

        /// <summary>
        /// Get points in physical coordinates, and draw chart in absolute coordinates
        /// </summary>
        public void Flush()
        {
            // Each flush clears the selection.
            isselected_ = false;

            // draw shape, convert shadowpoint to p1_, p2_ (absolute points); the six shadow lines
            // of the last DrawShadow are erased first (a shape built from XY values drew none)
            if (action_ != ShapeAction.None)
                foreach (FiboPointEx p in (ft_ == FibonacciType.Retracement) ? buildRetracementPoints_(shadowpoint1_, shadowpoint2_) :
                                                                              buildExtensionPoints_(shadowpoint1_, shadowpoint2_))
                    System.Windows.Forms.ControlPaint.DrawReversibleLine(control_.PointToScreen(p.Start),
                        control_.PointToScreen(p.End), this.Color);
            // The shadow points become the committed range that DrawShadow, isCollide and later
            // flushes start from.
            p1_ = shadowpoint1_;
            p2_ = shadowpoint2_;

            fp1_ = shadowpoint1_;
            fp2_ = shadowpoint2_;

            // The fx/fy values use X axis 1 and Y axis 1, the pair the XYvalues constructor maps
            // back with; the level lines below use Y axis 2, the axis isCollide maps them back
            // with.
            fx1_ = ps_.PhysicalXAxis1Cache.PhysicalToWorld(fp1_, false);
            fy1_ = ps_.PhysicalYAxis1Cache.PhysicalToWorld(fp1_, false);
            fx2_ = ps_.PhysicalXAxis1Cache.PhysicalToWorld(fp2_, false);
            fy2_ = ps_.PhysicalYAxis1Cache.PhysicalToWorld(fp2_, false);

            // isassigned_ switches isCollide and DrawShadow from the raw shadow points to the
            // committed range; nothing here clears it.
            if (!isassigned_)
                isassigned_ = true;

            // generate points for deriving XY-values
            List<FiboPointEx> lines =
                (ft_ == FibonacciType.Retracement) ? buildRetracementPoints_(p1_, p2_) :
                                                     buildExtensionPoints_(p1_, p2_);

            // build the LineEx object from FiboPoint
            List<LineValueEx> line = new List<LineValueEx>();
            // Each pixel line is stored as world values, so Draw can map it back through whatever
            // axes it is given.
            LineValueEx l;

            foreach (FiboPointEx p in lines)
            {
                l = new LineValueEx();

                l.P1.Xvalue = ps_.PhysicalXAxis1Cache.PhysicalToWorld(p.Start, false);
                l.P1.Yvalue = ps_.PhysicalYAxis2Cache.PhysicalToWorld(p.Start, false);
                l.P2.Xvalue = ps_.PhysicalXAxis1Cache.PhysicalToWorld(p.End, false);
                l.P2.Yvalue = ps_.PhysicalYAxis2Cache.PhysicalToWorld(p.End, false);

                line.Add(l);
            }

            // The list is replaced rather than edited, so a list obtained earlier from Line keeps
            // the old levels.
            line_ = line;
        }

        public void DrawInLegend(System.Drawing.Graphics g, System.Drawing.Rectangle startEnd)
        {
            // A horizontal line through the vertical middle of the legend box, using pen_ as it
            // stands; its colour was last set by a Color read or by the Color or Pen setter.
            g.DrawLine(pen_, startEnd.Left, (startEnd.Top + startEnd.Bottom) / 2,
                startEnd.Right, (startEnd.Top + startEnd.Bottom) / 2);
        }

        /// <summary>
        /// Fibonacci.Draw - draw retractment or extension line inside a trading range
        /// </summary>
        public void Draw(Graphics g, PhysicalAxis xAxis, PhysicalAxis yAxis)
        {
            // adjust "side" based on pixelIndent_, which creates a layout of:
            //         ____
            //        |    |       <--14 %
            //        | 50%|       
            //        |____|    
            //   <--  width  -->

            int xLeftWithIndent = xAxis.PhysicalMin.X;
            // The axis span is narrowed by pixelIndent_ on each side, then on each side by half of
            // what scale_ removes. Example: a span of 0 to 400 with indent 20 gives 20 to 380 and
            // dur 360; scale_ 0.5 gives adj 180 and half 90, so 110 to 290. With scale_ 1 the
            // second step changes nothing.
            int xRightWithIndent = xAxis.PhysicalMax.X;

            xLeftWithIndent += pixelIndent_;
            xRightWithIndent -= pixelIndent_;

            float dur = Math.Abs(xRightWithIndent - xLeftWithIndent);
            float adj = dur - dur * scale_;
            float half = adj / 2;

            xLeftWithIndent += (int)(half);
            xRightWithIndent -= (int)(half);

            // shapelist_ is rebuilt from line_ on every draw, so positions and labels follow the
            // axes passed in.
            shapelist_.Clear();
            addShape_(xAxis, yAxis, line_);
            drawPoints_(g, System.Drawing.Drawing2D.DashStyle.Dash, shapelist_, isdrawfixedlabel_, this.Color);
        }

        private void addShape_(PhysicalAxis xAxis, PhysicalAxis yAxis, List<LineValueEx> list)
        {
            LineValueEx lineEx;
            float xleft, xright, y;

            foreach (LineValueEx l in list)
            {
                lineEx = l;

                // Each level takes its left and right X from its own end points but a single Y
                // from P1, so every level is drawn horizontal.
                xleft = xAxis.WorldToPhysical(lineEx.P1.Xvalue, false).X;
                xright = xAxis.WorldToPhysical(lineEx.P2.Xvalue, false).X;
                y = yAxis.WorldToPhysical(lineEx.P1.Yvalue, false).Y;

                // Each end keeps its world Y value next to its pixel position.
                shapelist_.Add(new ShapeInfo(new PointEx(xleft, y, lineEx.P1.Yvalue), new PointEx(xright, y, lineEx.P2.Yvalue), false));
            }

            // Labels are set only when all six levels exist; the key lines mark the range edges.
            if (shapelist_.Count == 6)
            {
                if (ft_ == FibonacciType.Retracement)
                {
                    shapelist_[0].Format = "100% {0}";
                    shapelist_[0].isKeyLine = true;

                    // draw levels inside
                    for (int i = 1; i < 5; i++)
                    {
                        // Inner labels come from retPercent by the same index as the line, printed
                        // through float ToString.
                        shapelist_[i].Format = (retPercent[i] * 100).ToString() + "% {0}";
                    }

                    shapelist_[5].Format = "0% {0}";
                    shapelist_[5].isKeyLine = true;
                }
                else // Extension
                {
                    // Index 2 is the 100% range top; the two lines above it take their labels from
                    // extPercent entries 0 and 1.
                    shapelist_[0].Format = (extPercent[0] * 100).ToString() + "% {0}";
                    shapelist_[1].Format = (extPercent[1] * 100).ToString() + "% {0}";
                    shapelist_[2].Format = "100% {0}";  // special case here with 100%
                    shapelist_[2].isKeyLine = true;
                    shapelist_[3].Format = (extPercent[3] * 100).ToString() + "% {0}";
                    shapelist_[4].Format = (extPercent[4] * 100).ToString() + "% {0}";
                    shapelist_[5].Format = "0% {0}";
                    shapelist_[5].isKeyLine = true;
                }
            }
        }
        #endregion

        #region IDrawable Members

        public string ID
        {
            get
            {
                return id_;
            }

            set
            {
                id_ = value;
            }
        }

        public string Label
        {
            get
            {
                return label_;
            }

            set
            {
                label_ = value;
            }
        }

        public System.Drawing.Color LabelColor
        {
            get
            {
                return labelColor_;
            }

            set
            {
                labelColor_ = value;
            }
        }

        public string LabelFormat
        {
            get
            {
                return labelFormat_;
            }

            set
            {
                labelFormat_ = value;
            }
        }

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

        public bool ShowInLegend
        {
            get
            {
                return showInLegend_;
            }

            set
            {
                showInLegend_ = value;
            }
        }

        #endregion

        #region IMapSegment Members

        public string MapSegment
        {
            get
            {
                // Returns the builder's current text.
                return mapsegment.ToString();
            }
        }

        public Axis SuggestXAxis()
        {
            // No X range is suggested.
            return null;
        }

        public Axis SuggestYAxis()
        {
            // The Y range runs from the first level's start to the last level's end, which are the
            // top and bottom lines in world values. line_ must already be filled by Flush, because
            // an empty list throws on the index.
            return new LinearAxis(line_[0].P1.Yvalue, line_[line_.Count - 1].P2.Yvalue);
        }

        #endregion

        #region IDataWriter Members

        public void WriteData(StringBuilder sb, RectangleD region, bool onlyInRegion)
        {
            // Only the first level is checked against the region's X span. When it lies wholly
            // left or right of the region, output is skipped only if onlyInRegion is set. Example:
            // with region X 0 and Width 100, a line from 120 to 150 starts past 100 and is
            // outside.
            if (line_[0].P1.Xvalue > region.X + region.Width ||
                line_[0].P2.Xvalue < region.X)
            {
                if (onlyInRegion)
                    return;
            }

            // Line Fibonacci format
            sb.Append("Label: ");
            // Writes the label and then the first level's start X, each followed by CRLF.
            sb.Append(Label);
            sb.Append("\r\n");
            sb.Append(line_[0].P1.Xvalue.ToString());
            sb.Append("\r\n");
        }

        #endregion

        #region Properties

        public List<LineValueEx> Line
        {
            get
            {
                // Setting Line replaces the levels that Draw, isCollide and SuggestYAxis read;
                // isCollide needs exactly six entries to test any.
                return line_;
            }
            set
            {
                line_ = value;
            }
        }

        public System.Drawing.Pen Pen
        {
            get
            {
                return pen_;
            }
            set
            {
                pen_ = value;
            }
        }

        public int PixelIndent
        {
            // Pixels trimmed from each side of the axis span in Draw; 0 leaves the span untrimmed.
            get { return pixelIndent_; }
            set { pixelIndent_ = value; }
        }

        public float LengthScale
        {
            // Fraction of the trimmed span that Draw keeps; 1 keeps all of it.
            get { return scale_; }
            set { scale_ = value; }
        }

        #endregion

        #region Private Types

        /// <summary>
        /// It's a wrapper for LineEx type, which hides XYvalues and introduces 
        /// System.Drawing.Point instead. 
        /// </summary>
        [Serializable]
        private struct FiboPointEx
        {
            /// <summary>
            /// Pixel end points of one level line in control coordinates; DrawShadow converts them
            /// with PointToScreen before drawing.
            /// </summary>
            public Point Start;
            public Point End;

            public FiboPointEx(Point start, Point end)
            {
                Start = start;
                End = end;
            }
        }

        /// <summary>
        /// Marks which lines accept end-point drags in isCollide: Begin and End do, while None
        /// lines can only be moved.
        /// </summary>
        private enum FiboLineType : byte { FiboNone, FiboBegin, FiboEnd }
        #endregion

        #region Fields
        private float scale_ = 1;

        private FibonacciType ft_;
        private System.Drawing.PointF fp1_, fp2_; // two points which decide the trading range
        private double fx1_, fy1_, fx2_, fy2_; // world values of fp1_, fp2_ at the last Flush

        // it keeps all the lines that make the whole Fibonacci "shape", so that
        // we can draw it later on screen by using Graphics class, and XYvalues
        // will be derived from FiboPointEx type
        private List<LineValueEx> line_ = new List<LineValueEx>();

        // coloring and geometry types
        private System.Drawing.Pen pen_ = new System.Drawing.Pen(Color.LightGray);

        // text file generation
        private StringBuilder mapsegment = new StringBuilder();

        // Fibonacci levels
        private float[] retPercent = new float[] { 1.00F, 0.618F, 0.500F, 0.382F, 0.236F, 0.00F };
        /// <summary>
        /// Level fractions indexed to match the six lines built top to bottom; the 100% and 0%
        /// lines are placed directly at the box edges rather than computed from these tables.
        /// </summary>
        private float[] extPercent = new float[] { 1.618F, 1.382F, 1.00F, 0.618F, 0.500F, 0.00F };

        //IDrawable
        private string id_;
        private string label_ = String.Empty;
        private System.Drawing.Color labelColor_ = System.Drawing.Color.Black;
        private string labelFormat_ = String.Empty;
        private string name_ = String.Empty;
        private bool showInLegend_ = false;

        private int pixelIndent_ = 0;
        #endregion
    }
}
