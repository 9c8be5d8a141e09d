using System;
using System.Drawing;

namespace GARDETOR.UI.Component.Properties
{
    /// <summary>
    /// Toolbar and image-list images of the data viewer, the portfolio window, the side panel, the
    /// quotes and the chart details. The original art is missing, so these are plain
    /// 16x16 images drawn here.
    /// </summary>
    internal static class Resources
    {
        private static Image new_, edit_, cancel_, save_;
        private static Image blank_, chart_, search_, left_, right_, marker_;

        // the 16x16 image drawn by draw on a transparent canvas, made once and kept in cache
        private static Image image_(ref Image cache, Action<Graphics> draw)
        {
            if (cache == null)
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Transparent);
                    draw(g);
                }
                cache = bmp;
            }
            return cache;
        }

        // a blank page with a folded corner
        internal static Image _new
        {
            get
            {
                return image_(ref new_, g =>
                {
                    Point[] page = { new Point(3, 1), new Point(10, 1), new Point(13, 4), new Point(13, 14), new Point(3, 14) };
                    g.FillPolygon(Brushes.White, page);
                    g.DrawPolygon(Pens.DimGray, page);
                    g.DrawLine(Pens.DimGray, 10, 1, 10, 4);
                    g.DrawLine(Pens.DimGray, 10, 4, 13, 4);
                });
            }
        }

        // a pencil
        internal static Image edit
        {
            get
            {
                return image_(ref edit_, g =>
                {
                    using (Pen pen = new Pen(Color.DarkGoldenrod, 3))
                        g.DrawLine(pen, 3, 13, 12, 4);
                    g.DrawLine(Pens.Black, 1, 15, 3, 13);
                });
            }
        }

        // a red cross
        internal static Image cancel
        {
            get
            {
                return image_(ref cancel_, g =>
                {
                    using (Pen pen = new Pen(Color.Red, 2))
                    {
                        g.DrawLine(pen, 3, 3, 12, 12);
                        g.DrawLine(pen, 12, 3, 3, 12);
                    }
                });
            }
        }

        // a diskette
        internal static Image save
        {
            get
            {
                return image_(ref save_, g =>
                {
                    g.FillRectangle(Brushes.SteelBlue, 1, 1, 14, 14);
                    g.FillRectangle(Brushes.White, 4, 1, 8, 5);
                    g.FillRectangle(Brushes.LightGray, 4, 9, 8, 6);
                });
            }
        }

        // nothing drawn
        internal static Image blank
        {
            get { return image_(ref blank_, g => { }); }
        }

        // three bars
        internal static Image chart
        {
            get
            {
                return image_(ref chart_, g =>
                {
                    g.FillRectangle(Brushes.SteelBlue, 2, 8, 3, 6);
                    g.FillRectangle(Brushes.SteelBlue, 7, 4, 3, 10);
                    g.FillRectangle(Brushes.SteelBlue, 12, 6, 3, 8);
                });
            }
        }

        // a magnifier
        internal static Image search
        {
            get
            {
                return image_(ref search_, g =>
                {
                    using (Pen pen = new Pen(Color.DimGray, 2))
                    {
                        g.DrawEllipse(pen, 2, 2, 8, 8);
                        g.DrawLine(pen, 9, 9, 14, 14);
                    }
                });
            }
        }

        // arrows pointing left and right
        internal static Image left
        {
            get { return image_(ref left_, g => g.FillPolygon(Brushes.DimGray, new Point[] { new Point(3, 8), new Point(11, 2), new Point(11, 14) })); }
        }

        internal static Image right
        {
            get { return image_(ref right_, g => g.FillPolygon(Brushes.DimGray, new Point[] { new Point(13, 8), new Point(5, 2), new Point(5, 14) })); }
        }

        // a dot marking a row
        internal static Image marker
        {
            get { return image_(ref marker_, g => g.FillEllipse(Brushes.OrangeRed, 4, 4, 8, 8)); }
        }
    }
}
