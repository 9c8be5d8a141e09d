/*
 * Pairs a float drawing position with the double data value it plots, so a point on the chart can
 * carry its source value.
 */
using System;

using System.Drawing;
namespace GARDETOR.Chart
{
    [global::System.Serializable()]
    public struct PointEx
    {
        public float X;
        public float Y;
        public double Yvalue;
        public PointEx(PointF p)
        {
            X = p.X;
            Y = p.Y;
            // Without a given value, the point carries 0.
            Yvalue = 0.00;
        }
        public PointEx(PointF p, double yvalue)
        {
            X = p.X;
            Y = p.Y;
            Yvalue = yvalue;
        }
        public PointEx(float x, float y, double yvalue)
        {
            X = x;
            Y = y;
            Yvalue = yvalue;
        }
        public PointF ToPointF()
        {
            return new PointF(X, Y);
        }
    }
}
