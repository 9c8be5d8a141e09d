/*
 * Contract for a selectable chart shape that keeps a list of XY values and two screen shadow
 * points, answers hit tests against a point or within a distance, and draws its shadow from mouse
 * events and its points to a Graphics.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GARDETOR.Chart
{
    public interface IShape
    {
        List<XYvalue> XYvalues{get;}
        Point ShadowPoint1 { get; }
        Point ShadowPoint2 { get; set; }
        Color Color { get; set; }
        ShapeAction Action { get; }
        bool isSelected { get; set; }
        Point Location { get; set; }

        bool isCollide(Point p);
        bool isCloseToPoint(PointF p, float dist);

        void DrawShadow(MouseEventArgs e);
        void DrawPoints(Graphics g, bool isDrawFixedLabel);
        void Flush();
    }
}
