/*
 * A WinForms control that draws a list of colours as a grid of cells. The column count comes from
 * the client width, and the height is kept at whole rows of cells. Changing Colors or resizing
 * recomputes the height and repaints. A mouse-up inside a cell stores that cell's colour in
 * ForeColor before MouseUp handlers run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// A small pop-up grid of colour cells. A click picks the cell under the mouse: its colour is
    /// the palette's ForeColor when MouseUp is raised.
    /// </summary>
    public class ColorPalette : UserControl
    {
        /// <summary>
        /// Row height in pixels, and the minimum width a column needs.
        /// </summary>
        private const int CELL_ = 16;

        private Color[] colors_ = new Color[]
        {
            Color.Black, Color.Gray, Color.Maroon, Color.Olive,
            Color.Green, Color.Teal, Color.Navy, Color.Purple,
            Color.White, Color.Silver, Color.Red, Color.Yellow,
            Color.Lime, Color.Aqua, Color.Blue, Color.Fuchsia
        };

        public ColorPalette()
        {
            this.BorderStyle = BorderStyle.FixedSingle;
            this.DoubleBuffered = true;
            // The FixedSingle border takes one pixel on each side, leaving a 64-pixel client
            // width: four columns.
            this.Width = 4 * CELL_ + 2;
            layout_();
        }

        public Color[] Colors
        {
            get { return colors_; }
            set
            {
                colors_ = value;
                // Re-layout so the height fits the new count of colours.
                layout_();
                Invalidate();
            }
        }

        private int columns_
        {
            // 16-pixel cells that fit across, kept between 1 and the colour count: width 64 with
            // 16 colours gives 4, and an empty array gives 1.
            get { return Math.Max(1, Math.Min(colors_.Length, ClientSize.Width / CELL_)); }
        }

        private void layout_()
        {
            // Rows rounded up: 16 colours in 4 columns give 4 rows, a 64-pixel height; 17 would
            // give 5.
            int rows = (colors_.Length + columns_ - 1) / columns_;
            this.ClientSize = new Size(this.ClientSize.Width, Math.Max(1, rows) * CELL_);
        }

        private Rectangle cell_(int index)
        {
            // Columns share the width equally: width 70 over 4 columns gives cells 17 wide, and
            // the 2 pixels left over stay blank.
            int width = ClientSize.Width / columns_;
            return new Rectangle((index % columns_) * width, (index / columns_) * CELL_, width, CELL_);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            int rows = (colors_.Length + columns_ - 1) / columns_;
            // Setting ClientSize in layout_ raises OnResize again; the check stops that repeat
            // once the height fits.
            if (ClientSize.Height != rows * CELL_)
                layout_();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < colors_.Length; i++)
            {
                Rectangle r = cell_(i);
                // Shrinking by one pixel leaves a gap between neighbouring cells.
                r.Inflate(-1, -1);
                using (Brush brush = new SolidBrush(colors_[i]))
                    e.Graphics.FillRectangle(brush, r);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            for (int i = 0; i < colors_.Length; i++)
            {
                if (cell_(i).Contains(e.Location))
                {
                    // Set before base.OnMouseUp so handlers read the picked colour; a click
                    // outside every cell leaves ForeColor as it was.
                    this.ForeColor = colors_[i];
                    break;
                }
            }
            base.OnMouseUp(e);
        }
    }
}
