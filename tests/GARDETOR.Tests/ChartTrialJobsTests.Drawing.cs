using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Component;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>The compare dialog and the drawing tools, with the mouse on the chart's panes.</summary>
    public partial class ChartTrialJobsTests
    {
        private void tool_(string button)
        {
            field_<ToolStripButton>(button).PerformClick();
        }

        private static FiChart2D pane_(ChartWin chart, string name)
        {
            return (FiChart2D)chart.Controls.Find(name, true).Single();
        }

        /// <summary>The mouse event (Down, Move, Up) with the left button at (x, y) of the pane, in fractions of its size.</summary>
        private static void mouse_(Control pane, string what, double x, double y)
        {
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pane,
                new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)(x * pane.Width), (int)(y * pane.Height), 0) });
        }

        private static void drag_(Control pane, double x1, double y1, double x2, double y2)
        {
            mouse_(pane, "Down", x1, y1);
            mouse_(pane, "Move", x2, y2);
            mouse_(pane, "Up", x2, y2);
            Application.DoEvents();
        }

        private static string[] shapes_(FiChart2D pane)
        {
            return pane.DrawItems.Select(d => d.Type.Split('.').Last() + d.EnumId).ToArray();
        }

        [Fact]
        public void Compare_WithXyzPickedInTheDialog_DrawsBothAsCompareLinesOnThePricePane()
        {
            ChartWin chart = open_("abc");
            // the set-up's watcher would cancel the dialog: it is stopped, and this one works it
            answerFirst_(f =>
            {
                ((CheckBox)f.Controls["CheckBox0"]).Checked = true;
                f.Controls["ComboBoxTicker0"].Text = "xyz";
                ((Button)f.Controls["ButtonCompare"]).PerformClick();
                return true;
            });

            tool_("ButtonCompare");

            Assert.Equal(ChartType.ctCompare, chart.ProfileInfo.ChartType);
            Assert.Equal(new[] { "0.XYZ" }, chart.CompareList);
            Assert.Equal(2, pane_(chart, "itPrice").Drawables.OfType<FiLinePricePlot>().Count());
        }

        [Fact]
        public void Draw_LinesAndFibonacci_DeleteUndoClear_Crosshair_DragIndicator()
        {
            ChartWin chart = open_("abc");
            FiChart2D price = pane_(chart, "itPrice");
            tool_("TrendLineButton");
            drag_(price, 0.3, 0.3, 0.5, 0.6);
            tool_("ConstHorizLineButton");
            drag_(price, 0.6, 0.15, 0.6, 0.15);
            tool_("FiboRetStripButton");
            drag_(price, 0.6, 0.25, 0.75, 0.8);
            tool_("FiboExtStripButton");
            drag_(price, 0.8, 0.8, 0.9, 0.35);
            Assert.Equal(new[] { "DiagonalLine0", "ConsHorizontalLine0", "Fibonacci0", "Fibonacci1" }, shapes_(price));

            // the pointer selects the trend line at its middle; the Delete key removes it
            tool_("PointerStripButton");
            drag_(price, 0.4, 0.45, 0.4, 0.45);
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form_, new object[] { new KeyEventArgs(Keys.Delete) });
            Assert.Equal(new[] { "ConsHorizontalLine0", "Fibonacci0", "Fibonacci1" }, shapes_(price));
            tool_("UndoLineStripButton");
            Assert.Equal(new[] { "ConsHorizontalLine0", "Fibonacci0" }, shapes_(price));
            tool_("ClearAllLineStripButton");
            Assert.Empty(shapes_(price));

            tool_("CrosshairStripButton");
            Assert.Equal(PlotMode.pmCrosshair, price.PlotMode);
            // the RSI pane dragged onto the price pane goes above it
            tool_("DragIndicatorButton");
            FiChart2D rsi = pane_(chart, "itRSI");
            drag_(rsi, 0.5, 0.5, 0.5, (price.Top + price.Height / 2.0 - rsi.Top) / rsi.Height);
            Assert.Equal(new[] { "itRSI", "itPrice", "itVolume" }, panes_(chart));
            Assert.Empty(said_);
        }

        [Fact]
        public void FibonacciExtension_ItsShadowOverTheChartHeader_IsErasedWhenDrawn()
        {
            ChartWin chart = open_("abc");
            FiChart2D price = pane_(chart, "itPrice");
            tool_("FiboExtStripButton");
            // from 90% of the pane up to top, the 161.8% line of the shadow lies 10 pixels above the pane
            double top = 0.9 - (0.9 * price.Height + 10) / 1.618 / price.Height;
            Rectangle band = new Rectangle(price.PointToScreen(new Point(price.Width / 10, -14)), new Size(price.Width / 5, 8));
            Func<string> pixels = () =>
            {
                using (Bitmap b = new Bitmap(band.Width, band.Height))
                {
                    using (Graphics g = Graphics.FromImage(b))
                        g.CopyFromScreen(band.Location, Point.Empty, band.Size);
                    return string.Join(",", Enumerable.Range(0, band.Width * band.Height).Select(i => b.GetPixel(i % band.Width, i / band.Width).ToArgb()));
                }
            };
            // the header shows the bar under the mouse: it is where the drag ends
            mouse_(price, "Move", 0.3, top);
            Application.DoEvents();
            string before = pixels();

            drag_(price, 0.1, 0.9, 0.3, top);

            Assert.Equal(before, pixels());
            Assert.Equal(new[] { "Fibonacci1" }, shapes_(price));
        }
    }
}
