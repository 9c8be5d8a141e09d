using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace GARDETOR.Chart {
    /// <summary>
    /// Provides a reversible line instrument. Used for onscreen manual zooming.
    /// </summary>
    public class ReversibleRuler : IDisposable {

        /// <summary>
        /// Set by MouseDown and cleared by MouseUp. Painting and MouseMove only draw or invalidate
        /// while it is true.
        /// </summary>
        private bool ismousepressed_;    //indicates if the mouse is pressed down.
        private PointF origin_;          //original mouse point.
        private PointF last_;            //last mouse point.
        private Control parent_;         //parent control.
        private int linewidth_ = 5;      //determines the brushes width.
        /// <summary>
        /// Every element must lie between 0 and 1, as the CompoundLines setter requires.
        /// </summary>
        private float[] complist_ =      //determines the relative widths of the compound lines
            new float[] { 0.0f, 0.16f, 0.33f, 0.66f, 0.83f, 1.0f};

        private bool isdisposed_;        //determines if the object has already been disposed.
        private RRCaptureDoneDelegate captureDone_; // used for raising event.
        private Color backcolor_;        //used for the canvas' back color.
                                         /// <summary>
                                         /// Fires an event when the ruler has been dropped down.
                                         /// </summary>
        public event RRCaptureDoneDelegate RRCaptureDoneEvent {
            add {
                // Serializes changes to the handler list for callers that subscribe from more than
                // one thread.
                lock (this) {
                    captureDone_ += value;
                }
            }
            remove {
                lock (this) {
                    captureDone_ -= value;
                }
            }
        }


        private Color forecolor_;        //used for the forecolor.

        /// <summary>
        /// Initializes an instance of the ReversibleRuler class.
        /// </summary>
        /// <param name="parent">This parent control should be the control on which the line will be drawn.</param>
        public ReversibleRuler(Control parent) {
            if (parent == null) {
                throw new ArgumentNullException("parent", "MouseCapture must be associated with a control.");
            }
            parent_ = parent;
            forecolor_ = Color.White;   //initially set to white.
            // Read once here, so later changes to the parent's BackColor do not carry over.
            backcolor_ = parent_.BackColor; //set to the associated parents back color.
            parent_.Paint += new PaintEventHandler(this.Painting);
            parent_.MouseDown += new MouseEventHandler(this.MouseDown);
            parent_.MouseMove += new MouseEventHandler(this.MouseMove);
            parent_.MouseUp += new MouseEventHandler(this.MouseUp);
        }

        /// <summary>
        /// Cleans up the object.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing) {
            if (!this.isdisposed_) {
                if (disposing) {
                    // A new delegate instance still unsubscribes, because delegates compare equal
                    // by target and method.
                    parent_.Paint -= new PaintEventHandler(this.Painting);
                    parent_.MouseDown -= new MouseEventHandler(this.MouseDown);
                    parent_.MouseMove -= new MouseEventHandler(this.MouseMove);
                    parent_.MouseUp -= new MouseEventHandler(this.MouseUp);
                }
            }
            // Set even when the body was skipped, so a second Dispose call does nothing.
            this.isdisposed_ = true;
        }
        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ReversibleRuler() {
            this.Dispose(true);
        }

        /// <summary>
        /// Gets or sets the background color for the canvas.
        /// </summary>
        public Color Backcolor {
            get { return backcolor_; }
            set { backcolor_ = value; }
        }


        /// <summary>
        /// Gets or sets the foreground color for the canvas.
        /// </summary>
        public Color ForeColor {
            get { return forecolor_; }
            set { forecolor_ = value; }
        }


        /// <summary>
        /// Gets or sets the line width.
        /// </summary>
        public int LineWidth {
            get { return linewidth_; }
            set {
                if (linewidth_ < 1) {
                    throw new ArgumentOutOfRangeException("LineWidth", value, "Line width must greater than or equal to one.");
                }
                linewidth_ = value;
            }
        }


        /// <summary>
        /// Gets or sets the line segments for a compound line.
        /// </summary>
        public float[] CompoundLines {
            get { return this.complist_; }
            set {
                float temp;
                // A null array throws NullReferenceException here. An empty array passes the check
                // and is accepted.
                foreach (float x in value) {
                    temp = x;
                    if (temp < 0 || temp > 1) {
                        throw new ArgumentOutOfRangeException("CompoundLines", temp
                            , "All elements in the compound array must be >=0 or <=1.");
                    }
                }
                // The caller's array is stored as is, so later edits to it show up here unchecked.
                complist_ = value;
            }
        }

        /// <summary>
        /// Calculates the parameters to draw the ruler.
        /// </summary>
        /// <param name="sender">The control in which this event resides.</param>
        /// <param name="e">The event arguments.</param>
        private void Painting(object sender, PaintEventArgs e) {
            if (ismousepressed_) {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // The ruler is drawn only during a drag, so the repaint after MouseUp erases it.
                Draw(e, origin_, last_, "testing message");
            }
        }


        /// <summary>
        /// Actually draws the ruler.
        /// </summary>
        /// <param name="e">The associated event object.</param>
        /// <param name="p1">The first point on the canvas.</param>
        /// <param name="p2">The second point on the canvas.</param>
        /// <param name="Text">An external text to append to the start of the ruler.</param>
        public void Draw(PaintEventArgs e, PointF p1, PointF p2, string Text) {
            // The casts truncate toward zero, so 10.9 becomes 10.
            Point pt1 = new Point((int)p1.X, (int)p1.Y);
            Point pt2 = new Point((int)p2.X, (int)p2.Y);

            e.Graphics.DrawLine(new Pen(forecolor_), pt1, pt2);

            //transform the graphics to find the middle of the drawn line to draw the text.
            Point ptMiddle = new Point();
            // The midpoint uses integer division. For (10,40) and (30,20): X = 10 + 20/2 = 20, Y =
            // 20 + 20/2 = 30.
            ptMiddle.X = Math.Min(pt1.X, pt2.X)
                + (Math.Max(pt1.X, pt2.X) - Math.Min(pt1.X, pt2.X)) / 2;
            ptMiddle.Y = Math.Min(pt1.Y, pt2.Y)
                + (Math.Max(pt1.Y, pt2.Y) - Math.Min(pt1.Y, pt2.Y)) / 2;

            using (Matrix mx = new Matrix()) {
                // Matrix operations prepend by default, so text is rotated about (0,0) and then
                // moved to the midpoint. Drawing at (0,0) below then centres the caption on the
                // line.
                mx.Translate(ptMiddle.X, ptMiddle.Y);
                mx.Rotate(getAngle_(pt1, pt2));
                // This transform stays on the Graphics after Draw returns.
                e.Graphics.Transform = mx;
            }
            //draw the text.
            using (StringFormat sf = new StringFormat()) {
                string message = getLineLength_(pt1, pt2) + " " + Text;
                e.Graphics.MeasureString(message, parent_.Font, (SizeF)parent_.ClientSize, sf);
                // Far places the caption above the transformed origin, so it sits on top of the
                // line rather than across it.
                sf.LineAlignment = StringAlignment.Far;
                sf.Alignment = StringAlignment.Center;
                using (SolidBrush sb = new SolidBrush(forecolor_)) {
                    e.Graphics.DrawString(message, parent_.Font, sb, 0, 0, sf);
                }
            }
        }

        /// <summary>
        /// Handles the MouseDown event for the associated control.
        /// </summary>
        /// <param name="sender">The control in which this event is based.</param>
        /// <param name="e">The event arguments for the mouse down event.</param>
        private void MouseDown(object sender, MouseEventArgs e) {
            //set the mouse to be pressed.
            ismousepressed_ = true;

            //set both the origin and last point to equal.
            origin_ = e.Location;
            // Equal points make the first MouseMove invalidate only a font-height margin around
            // the press point.
            last_ = e.Location;
        }

        /// <summary>
        /// Handles the MouseMove event for the associated control.
        /// </summary>
        /// <param name="sender">The control in which this event resides.</param>
        /// <param name="e">The event arguments.</param>
        private void MouseMove(object sender, MouseEventArgs e) {
            if (ismousepressed_) {
                // The points come from last_ before it is updated, so the area of the line drawn
                // last time is repainted and the old ruler erased.
                Point pt1 = new Point((int)(origin_.X), (int)(origin_.Y));
                Point pt2 = new Point((int)(last_.X), (int)(last_.Y));

                //create a region to invalidate.
                Rectangle r = NormalizeRect(pt1, pt2);
                // Grows the box by one font height on each side so the caption above the line is
                // repainted too. With height 12, a 30x0 box becomes 54x24.
                r.Inflate(parent_.Font.Height, parent_.Font.Height);
                Region inf = new Region(r);

                //invalidate by the region.
                parent_.Invalidate(inf);

                //set the last point drawn to the current point.
                last_ = e.Location;

                //invalidate the region of the new line too, so it is drawn whole.
                parent_.Invalidate(Rectangle.Inflate(NormalizeRect(pt1, e.Location), parent_.Font.Height, parent_.Font.Height));
            }
        }

        /// <summary>
        /// Handles the mouse up event for the associated control.
        /// </summary>
        /// <param name="sender">The control in which this event resides on.</param>
        /// <param name="e">The associated event args.</param>
        private void MouseUp(object sender, MouseEventArgs e) {
            ismousepressed_ = false;
            // Must follow clearing the flag, so this repaint runs without the ruler.
            parent_.Invalidate();

            //raise the RRCaptureDone event.
            if (captureDone_ != null) {
                // The end point is the release location, not last_, so it is exact even if no
                // MouseMove came after the last drag step.
                captureDone_(this, new RRCaptureEventArgs(origin_, e.Location));
            }
        }

        /// <summary>
        /// Given two points, this function returns those two points in a 
        /// valid Rectangle structure, that is with Width and Height greater 
        /// than 0.
        /// </summary>
        /// <param name="p1">First point.</param>
        /// <param name="p2">Second point.</param>
        /// <returns>A valid Rectangle structure</returns>
        private Rectangle NormalizeRect(Point p1, Point p2) {
            Rectangle r = new Rectangle();

            if (p1.X < p2.X) {
                r.X = p1.X;
                r.Width = p2.X - p1.X;
            } else {
                r.X = p2.X;
                r.Width = p1.X - p2.X;
            }
            if (p1.Y < p2.Y) {
                r.Y = p1.Y;
                r.Height = p2.Y - p1.Y;
            } else {
                r.Y = p2.Y;
                r.Height = p1.Y - p2.Y;
            }
            return r;
        }


        /// <summary>
        /// Gets the length of the line drawn using the trig function.
        /// </summary>
        /// <param name="p1">The first point to draw.</param>
        /// <param name="p2">The last point to draw.</param>
        /// <returns>A floating point number representing the value of the line's length.</returns>
        private float getLineLength_(Point p1, Point p2) {
            RectangleF r = (RectangleF)NormalizeRect(p1, p2);
            // Pythagoras on the bounding box: a 3 by 4 box gives 5.
            float l = (float)Math.Sqrt((r.Width * r.Width) + (r.Height * r.Height));
            // Inputs are whole pixels, so (0,0) to (1,1) gives 1.414.
            return (float)Math.Round(l, 3);
        }


        /// <summary>
        /// Gets the angle of the line drawn.
        /// </summary>
        /// <param name="p1">The first point to draw.</param>
        /// <param name="p2">The last point to draw.</param>
        /// <returns>An integer represeting the angle drawn.</returns>
        private int getAngle_(Point p1, Point p2) {
            // Float division keeps fractional slopes, e.g. (0,0) to (10,10) gives -10/-10 = 1 and
            // 45 degrees.
            float x = (p1.X - p2.X);
            // A vertical line returns 0, so its caption stays horizontal instead of turning to 90.
            if (x == 0) {
                return 0;
            }
            // Atan stays between -90 and 90 degrees, so the caption is never upside down,
            // whichever way the mouse is dragged.
            return Convert.ToInt32(Math.Atan((p1.Y - p2.Y) / x)
                * 180.0 / Math.PI);
        }
    }
}
