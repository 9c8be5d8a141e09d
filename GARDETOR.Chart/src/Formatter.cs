/*
 * Supplies static drawing settings for the chart: an axis brush and grid colour chosen by whether
 * the background is exactly opaque black, pixel-sized Arial fonts, a centred label StringFormat,
 * and numeric format strings for prices and volumes.
 */
using System.Drawing;

namespace GARDETOR.Chart
{
    /// <summary>
    /// Formatter
    /// </summary>
    public sealed class Formatter
    {
        /// <summary>
        /// Yellow on opaque black, green on every other background, including a black with alpha
        /// below 255.
        /// </summary>
        public static Brush DrawAxisBrush(Color background)
        {
            return 
                isBlack_(background) ? 
                Brushes.Yellow : Brushes.Green;
        }
        public static Font DrawAxisFont
        {
            get
            {
                // Each read builds a new Font, so callers own it and must dispose it.
                return new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);

            }
        }
        public static Brush BrushBox(bool isBlack)
        {
            return isBlack ? Brushes.Black : Brushes.White;
        }
        public static Color DrawGridColor(Color background)
        {
            // A black background gives a black grid; any other background is returned unchanged.
            return isBlack_(background)? Color.Black:background;
        }
        public static Font InlineLabelFont
        {
            get
            {
                return new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Pixel);
            }
        }
        private static bool isBlack_(int A, int R, int G, int B)
        {
            return (A == 255 && R == 0 && G == 0 && B == 0) ? true : false;
        }
        private static bool isBlack_(Color c)
        {
            return (c.A == 255 && c.R == 0 && c.G == 0 && c.B == 0) ? true : false;
        }
        public static StringFormat DrawLabelFormat
        {
            get
            {
                StringFormat s = new StringFormat();
                s.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoFontFallback
                    | StringFormatFlags.MeasureTrailingSpaces;
                
               
                s.Trimming = StringTrimming.None;
                s.Alignment = System.Drawing.StringAlignment.Center;
                return s;
            }
        }
        /// <summary>
        /// Two to three decimals with group separators: 1234.5 gives 1,234.50 and 1234.5678 gives
        /// 1,234.568.
        /// </summary>
        public static string PriceFormat = "#,0.00#";
        public static string VolFormat = "#,0.###";
    }
}
