using System;
using System.Drawing;

namespace GARDETOR.UI.Component.Properties
{
    /// <summary>
    /// Toolbar and image-list images of the data viewer, the portfolio window, the side panel, the
    /// quotes and the chart details. The art of the first commit is missing, so these are plain
    /// 16x16 images drawn here.
    /// </summary>
    internal static class Resources
    {
        private static Image new_, edit_, cancel_, save_;
        private static Image blank_, chart_, search_, left_, right_, marker_;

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

        // nothing drawn
        internal static Image blank
        {
            get
            {
                if (blank_ == null)
                {
                    Graphics g;
                    Bitmap bmp = canvas_(out g);
                    g.Dispose();
                    blank_ = bmp;
                }
                return blank_;
            }
        }

        // three bars
        internal static Image chart
        {
            get
            {
                if (chart_ == null)
                {
                    Graphics g;
                    Bitmap bmp = canvas_(out g);
                    using (g)
                    {
                        g.FillRectangle(Brushes.SteelBlue, 2, 8, 3, 6);
                        g.FillRectangle(Brushes.SteelBlue, 7, 4, 3, 10);
                        g.FillRectangle(Brushes.SteelBlue, 12, 6, 3, 8);
                    }
                    chart_ = bmp;
                }
                return chart_;
            }
        }

        // a magnifier
        internal static Image search
        {
            get
            {
                if (search_ == null)
                {
                    Graphics g;
                    Bitmap bmp = canvas_(out g);
                    using (g)
                    using (Pen pen = new Pen(Color.DimGray, 2))
                    {
                        g.DrawEllipse(pen, 2, 2, 8, 8);
                        g.DrawLine(pen, 9, 9, 14, 14);
                    }
                    search_ = bmp;
                }
                return search_;
            }
        }

        // arrows pointing left and right
        internal static Image left
        {
            get
            {
                if (left_ == null)
                    left_ = arrow_(true);
                return left_;
            }
        }

        internal static Image right
        {
            get
            {
                if (right_ == null)
                    right_ = arrow_(false);
                return right_;
            }
        }

        private static Image arrow_(bool isLeft)
        {
            Graphics g;
            Bitmap bmp = canvas_(out g);
            using (g)
            {
                Point[] arrow = isLeft
                    ? new Point[] { new Point(3, 8), new Point(11, 2), new Point(11, 14) }
                    : new Point[] { new Point(13, 8), new Point(5, 2), new Point(5, 14) };
                g.FillPolygon(Brushes.DimGray, arrow);
            }
            return bmp;
        }

        // a dot marking a row
        internal static Image marker
        {
            get
            {
                if (marker_ == null)
                {
                    Graphics g;
                    Bitmap bmp = canvas_(out g);
                    using (g)
                    {
                        g.FillEllipse(Brushes.OrangeRed, 4, 4, 8, 8);
                    }
                    marker_ = bmp;
                }
                return marker_;
            }
        }
    }
}
