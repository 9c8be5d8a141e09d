using System;
using System.Drawing;

namespace GARDETOR.UI.Component.Properties
{
    /// <summary>
    /// Toolbar images of the data viewer and the portfolio window. The art of the first commit is
    /// missing, so these are plain 16x16 images drawn here.
    /// </summary>
    internal static class Resources
    {
        private static Image new_, edit_, cancel_, save_;

        private static Bitmap canvas_(out Graphics g)
        {
            Bitmap bmp = new Bitmap(16, 16);
            g = Graphics.FromImage(bmp);
            g.Clear(Color.Transparent);
            return bmp;
        }

        // a blank page with a folded corner
        internal static Image _new
        {
            get
            {
                if (new_ == null)
                {
                    Graphics g;
                    Bitmap bmp = canvas_(out g);
                    using (g)
                    {
                        Point[] page = { new Point(3, 1), new Point(10, 1), new Point(13, 4), new Point(13, 14), new Point(3, 14) };
                        g.FillPolygon(Brushes.White, page);
                        g.DrawPolygon(Pens.DimGray, page);
                        g.DrawLine(Pens.DimGray, 10, 1, 10, 4);
                        g.DrawLine(Pens.DimGray, 10, 4, 13, 4);
                    }
                    new_ = bmp;
                }
                return new_;
            }
        }

        // a pencil
        internal static Image edit
        {
            get
            {
                if (edit_ == null)
                {
                    Graphics g;
                    Bitmap bmp = canvas_(out g);
                    using (g)
                    using (Pen pen = new Pen(Color.DarkGoldenrod, 3))
                    {
                        g.DrawLine(pen, 3, 13, 12, 4);
                        g.DrawLine(Pens.Black, 1, 15, 3, 13);
                    }
                    edit_ = bmp;
                }
                return edit_;
            }
        }

        // a red cross
        internal static Image cancel
        {
            get
            {
                if (cancel_ == null)
                {
                    Graphics g;
                    Bitmap bmp = canvas_(out g);
                    using (g)
                    using (Pen pen = new Pen(Color.Red, 2))
                    {
                        g.DrawLine(pen, 3, 3, 12, 12);
                        g.DrawLine(pen, 12, 3, 3, 12);
                    }
                    cancel_ = bmp;
                }
                return cancel_;
            }
        }

        // a diskette
        internal static Image save
        {
            get
            {
                if (save_ == null)
                {
                    Graphics g;
                    Bitmap bmp = canvas_(out g);
                    using (g)
                    {
                        g.FillRectangle(Brushes.SteelBlue, 1, 1, 14, 14);
                        g.FillRectangle(Brushes.White, 4, 1, 8, 5);
                        g.FillRectangle(Brushes.LightGray, 4, 9, 8, 6);
                    }
                    save_ = bmp;
                }
                return save_;
            }
        }
    }
}
