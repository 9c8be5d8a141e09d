using System;
using System.Drawing;

namespace GARDETOR.Financial.Reader.Properties
{
    /// <summary>
    /// Menu and toolbar images. The first commit holds no art for them, so each is a plain 16x16
    /// drawing made here once.
    /// </summary>
    internal static class Resources
    {
        private static Image new_, edit_, save_, open_, horizontalline_, hand_, blank_;

        private static Image draw_(Action<Graphics> paint)
        {
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Transparent);
                paint(g);
            }
            return bmp;
        }

        /// <summary>
        /// Stands in for the images of an image list whose stream Mono cannot read.
        /// </summary>
        internal static Image blank
        {
            get
            {
                if (blank_ == null) blank_ = draw_(g => { });
                return blank_;
            }
        }

        internal static Image _new
        {
            get
            {
                if (new_ == null) new_ = draw_(g =>
                {
                    g.FillRectangle(Brushes.White, 3, 1, 10, 14);
                    g.DrawRectangle(Pens.Gray, 3, 1, 10, 14);
                });
                return new_;
            }
        }

        internal static Image edit
        {
            get
            {
                if (edit_ == null) edit_ = draw_(g =>
                {
                    using (Pen pen = new Pen(Color.DarkBlue, 2))
                        g.DrawLine(pen, 3, 13, 13, 3);
                });
                return edit_;
            }
        }

        internal static Image save
        {
            get
            {
                if (save_ == null) save_ = draw_(g =>
                {
                    g.FillRectangle(Brushes.SteelBlue, 1, 1, 14, 14);
                    g.FillRectangle(Brushes.White, 4, 2, 8, 5);
                });
                return save_;
            }
        }

        internal static Image open
        {
            get
            {
                if (open_ == null) open_ = draw_(g =>
                {
                    g.FillRectangle(Brushes.Goldenrod, 1, 5, 14, 9);
                    g.FillRectangle(Brushes.Goldenrod, 1, 3, 6, 2);
                });
                return open_;
            }
        }

        internal static Image horizontalline
        {
            get
            {
                if (horizontalline_ == null) horizontalline_ = draw_(g =>
                {
                    using (Pen pen = new Pen(Color.Black, 2))
                        g.DrawLine(pen, 1, 8, 15, 8);
                });
                return horizontalline_;
            }
        }

        internal static Image hand
        {
            get
            {
                if (hand_ == null) hand_ = draw_(g =>
                {
                    g.FillEllipse(Brushes.PeachPuff, 3, 5, 10, 10);
                    g.DrawEllipse(Pens.SaddleBrown, 3, 5, 10, 10);
                });
                return hand_;
            }
        }
    }
}
