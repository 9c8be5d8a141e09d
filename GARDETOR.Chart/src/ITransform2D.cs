/*
 * Maps world coordinates, given as two doubles or a PointD, to a PointF.
 */
using System.Drawing;

namespace GARDETOR.Chart
{
    public interface ITransform2D
    {
        PointF Transform(double x, double y);
        PointF Transform(PointD worldPoint);
    }
}
