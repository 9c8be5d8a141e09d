/*
 * Contract for a surface that paints at a given width and height and handles mouse down, move and
 * up events.
 */
using System.Windows.Forms;

namespace GARDETOR.Chart
{
    public interface ISurface
    {
        void DoPaint(PaintEventArgs pe, int width, int height);
        void DoMouseUp(MouseEventArgs e, Control ctr);
        void DoMouseMove(MouseEventArgs e, Control ctr);
        void DoMouseDown(MouseEventArgs e);
    }
}
