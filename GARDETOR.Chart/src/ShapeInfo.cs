/*
 * Holds the two endpoints of a chart shape with a format string and two flags; the endpoints are
 * fixed at construction and only read back, while Format and the flags stay settable.
 */
using System;
using System.Drawing;
namespace GARDETOR.Chart
{
    /// <summary>
    /// ShapeInfo
    /// </summary>
    [global::System.Serializable]
    public sealed class ShapeInfo
    {
        #region instances
        private PointEx point1_;
        private PointEx point2_;
        private bool iskeyline_;
        private string format_ = string.Empty;
        /// <summary>
        /// True unless the three-argument constructor says otherwise; iskeyline_ starts false in
        /// every constructor.
        /// </summary>
        private bool isbothpoints_=true;

        public ShapeInfo(Point p1, Point p2, string Format)
        {
            // Integer Points convert to PointF with a Yvalue of 0.
            point1_ = new PointEx(p1);
            point2_ = new PointEx(p2);
            format_= Format;
        }
        public ShapeInfo(PointEx p1, PointEx p2)
        {
            point1_ = p1;
            point2_ = p2;
            // Shapes built from PointEx start with an empty format rather than null.
            format_ = string.Empty;
        }
        public ShapeInfo(PointEx p1, PointEx p2,bool isBothPoints)
        {
            point1_ = p1;
            point2_ = p2;
            format_ = string.Empty;
            isbothpoints_=isBothPoints;

        }
        #endregion
        #region properties
        /// <summary>
        /// PointEx is a struct, so this returns a copy; changing its fields does not alter the
        /// shape.
        /// </summary>
        public PointEx Point1
        {
            get
            {
                return point1_;
            }
        }
        public PointEx Point2
        {
            get
            {
                return point2_;
            }
        }
        public string Format
        {
            get
            {
                return format_;
            }
            set
            {
                format_ = value;
            }
        }
        public bool isBothPoints
        {
            get
            {
                return isbothpoints_;
            }
            set
            {
                isbothpoints_ = value;
            }
        }
        public bool isKeyLine
        {
            get
            {
                return iskeyline_;
            }
            set
            {
                iskeyline_ = value;
            }
        }
        #endregion
    }
}
