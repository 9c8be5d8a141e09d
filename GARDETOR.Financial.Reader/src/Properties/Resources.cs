/*
 * Supplies small menu and toolbar images, each drawn on first read into a 16x16 bitmap and then
 * kept in a static field. Each property hands image_ its own cache field by ref, plus a lambda
 * that paints the shape. image_ creates and paints the bitmap only when that field is null, so
 * every later read returns the same Image instance.
 */
using System;
using System.Drawing;

namespace GARDETOR.Financial.Reader.Properties
{
    /// <summary>
    /// Menu and toolbar images. The original art for them is missing, so each is a plain 16x16
    /// drawing made here once.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// One cache field per property, null until that property is first read; no code here
        /// disposes them.
        /// </summary>
        private static Image new_, edit_, save_, open_, horizontalline_, hand_, blank_;

        // the 16x16 image drawn by paint on a transparent canvas, made once and kept in cache
        private static Image image_(ref Image cache, Action<Graphics> paint)
        {
            // Because cache is passed by ref, this test and the assignment below act on the
            // caller's static field itself.
            if (cache == null)
            {
                Bitmap bmp = new Bitmap(16, 16);
                // Only the Graphics is disposed here; the bitmap outlives it as the cached image.
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // Clearing to transparent keeps every pixel the lambda does not paint
                    // see-through.
                    g.Clear(Color.Transparent);
                    paint(g);
                }
                cache = bmp;
            }
            return cache;
        }

        /// <summary>
        /// Stands in for the images of an image list whose stream Mono cannot read.
        /// </summary>
        internal static Image blank
        {
            get
            {
                // The empty lambda paints nothing, so the result is a fully transparent 16x16
                // image.
                return image_(ref blank_, g => { });
            }
        }

        internal static Image _new
        {
            get
            {
                return image_(ref new_, g =>
                {
                    g.FillRectangle(Brushes.White, 3, 1, 10, 14);
                    // DrawRectangle with width 10 and height 14 outlines x 3 to 13 and y 1 to 15,
                    // one pixel past the fill on the right and bottom.
                    g.DrawRectangle(Pens.Gray, 3, 1, 10, 14);
                });
            }
        }

        internal static Image edit
        {
            get
            {
                return image_(ref edit_, g =>
                {
                    using (Pen pen = new Pen(Color.DarkBlue, 2))
                        g.DrawLine(pen, 3, 13, 13, 3);
                });
            }
        }

        internal static Image save
        {
            get
            {
                return image_(ref save_, g =>
                {
                    g.FillRectangle(Brushes.SteelBlue, 1, 1, 14, 14);
                    g.FillRectangle(Brushes.White, 4, 2, 8, 5);
                });
            }
        }

        internal static Image open
        {
            get
            {
                return image_(ref open_, g =>
                {
                    g.FillRectangle(Brushes.Goldenrod, 1, 5, 14, 9);
                    g.FillRectangle(Brushes.Goldenrod, 1, 3, 6, 2);
                });
            }
        }

        internal static Image horizontalline
        {
            get
            {
                return image_(ref horizontalline_, g =>
                {
                    using (Pen pen = new Pen(Color.Black, 2))
                        g.DrawLine(pen, 1, 8, 15, 8);
                });
            }
        }

        internal static Image hand
        {
            get
            {
                return image_(ref hand_, g =>
                {
                    g.FillEllipse(Brushes.PeachPuff, 3, 5, 10, 10);
                    g.DrawEllipse(Pens.SaddleBrown, 3, 5, 10, 10);
                });
            }
        }
    }
}
