/*
 * Tests the FiChart2D pane with a ten-bar candle series. Each test builds its chart through
 * priceChart_, which works as a MouseChart so that mouse input can be fed in without a window. The
 * tests check that the axes fit the bars, that candles land on the pixels the physical axis caches
 * give, and that the Y range follows the visible bars. They also cover compare lines, trend-line
 * hit tests and drags, drawings saved and restored through the XML chart-file format, and an
 * indicator pane reused by plot name. Each chart is disposed by its using block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;
using GARDETOR.Systems.Common;
using Xunit;

namespace GARDETOR.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// Lets the tests call the protected mouse handlers directly: what 0 is a press, 1 a move
        /// and any other value a release, always with the left button and one click.
        /// </summary>
        private class MouseChart : FiChart2D
        {
            public void Mouse(int what, int x, int y)
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                if (what == 0) OnMouseDown(e);
                else if (what == 1) OnMouseMove(e);
                else OnMouseUp(e);
            }
        }

        // Ten bars "open,high,low,close,volume,change,oi"; even bars rise, odd bars fall.
        private static List<string> records_()
        {
            // Bar i opens at 10+i, with high open+2, low open-2 and close open±1. For example, bar
            // 0 is 10,12,8,11 and bar 9 is 19,21,17,18, so the lows start at 8 and the highs reach
            // 21. Volume is "5t" and the last two fields are empty.
            List<string> list = new List<string>();
            for (int i = 0; i < 10; i++)
            {
                double o = 10 + i, c = i % 2 == 0 ? o + 1 : o - 1;
                list.Add(string.Format("{0},{1},{2},{3},5t,,", o, o + 2, o - 2, c));
            }
            return list;
        }

        /// <summary>
        /// The chart is 400 by 300 with abscissa 0..9, and the candle plot reads the series stored
        /// under id "0". The Lime and Red colours set here are the ones the drawing test samples.
        /// </summary>
        private static FiChart2D priceChart_(out CandlePlot candle)
        {
            FiChart2D chart = new MouseChart();
            chart.Width = 400;
            chart.Height = 300;
            chart.Name = "itPrice";
            chart.BaseId = "0";
            List<short> x = new List<short>();
            for (short i = 0; i < 10; i++) x.Add(i);
            chart.AbscissaData = x;
            chart["0"] = records_();
            candle = new CandlePlot();
            candle.HLOCId = "0";
            candle.Centered = false;
            candle.BullishColor = Color.Lime;
            candle.BearishColor = Color.Red;
            chart.Add(candle);
            return chart;
        }

        [Fact]
        public void CandlesTakeTheSuggestedAxesAndAreDrawnWherePhysicalAxisSays()
        {
            CandlePlot candle;
            using (FiChart2D chart = priceChart_(out candle))
            using (Bitmap bmp = new Bitmap(400, 300))
            {
                // X pads half a bar at each end; Y runs from the lowest low to the highest high, widened 8%.
                Assert.Equal(-0.5, chart.XAxis1.WorldMin, 6);
                Assert.Equal(9.5, chart.XAxis1.WorldMax, 6);
                // The range is 21-8=13, so the axis runs from 6.96 to 22.04.
                Assert.Equal(8 - 0.08 * 13, chart.YAxis1.WorldMin, 6);
                Assert.Equal(21 + 0.08 * 13, chart.YAxis1.WorldMax, 6);

                using (Graphics g = Graphics.FromImage(bmp))
                    chart.Draw(g, new Rectangle(0, 0, 400, 300));
                // Bar 2 rises from 12 to 13 and bar 3 falls from 13 to 12. Both are sampled at the
                // middle of their body, world Y 12.5, at the bar's own X.
                foreach (int i in new int[] { 2, 3 })
                {
                    int x = (int)chart.PhysicalXAxis1Cache.WorldToPhysical(i, false).X;
                    int y = (int)chart.PhysicalYAxis1Cache.WorldToPhysical(10 + i + (i % 2 == 0 ? 0.5 : -0.5), false).Y;
                    Assert.Equal((i % 2 == 0 ? Color.Lime : Color.Red).ToArgb(), bmp.GetPixel(x, y).ToArgb());
                }
            }
        }

        [Fact]
        public void AutoScaleFitsTheBarsInViewAndPointInfoReportsTheBar()
        {
            CandlePlot candle;
            using (FiChart2D chart = priceChart_(out candle))
            {
                // Bars 5..7 are in view: bar 5's low is 13 and bar 7's high is 19, a range of 6.
                // That gives 12.52 and 19.48.
                chart.XAxis1.WorldMin = 5;
                chart.XAxis1.WorldMax = 7;
                chart.AutoScaleYAxis();
                // Bars 5..7: lows 13..15, highs 17..19.
                Assert.Equal(13 - 0.08 * 6, chart.YAxis2.WorldMin, 6);
                Assert.Equal(19 + 0.08 * 6, chart.YAxis1.WorldMax, 6);

                // The label shows close 12, which is bar 3's close, since bar 2 closes at 13. So X
                // 2.8 reports bar 3. X 12 lies past the last bar, index 9, and leaves the legend
                // not current.
                chart.GetPointInfo(2.8, 0);
                Assert.True(chart.Legends["itPrice"].isCurrent);
                Assert.Contains("C: " + 12.ToString(Formatter.PriceFormat), chart.Legends["itPrice"].Label);
                chart.GetPointInfo(12, 0);
                Assert.False(chart.Legends["itPrice"].isCurrent);
            }
        }

        [Fact]
        public void CompareLinePlotsPercentChangeAndIsRemoved()
        {
            CandlePlot candle;
            using (FiChart2D chart = priceChart_(out candle))
            {
                FiLinePricePlot line = new FiLinePricePlot();
                line.HLOCId = "XYZ";
                // The compare series "XYZ" has closes 20, 25 and 15, under the id its plot reads.
                chart["XYZ"] = new List<string> { "1,1,1,20,,,", "1,1,1,25,,,", "1,1,1,15,,," };
                chart.Add(line);
                line.PriceType = ChartType.ctRangeChg;
                line.SetOrdinateData();
                // The range change is each close's percent move from the first: (25-20)/20 is 25
                // and (15-20)/20 is -25.
                Assert.Equal(new List<double> { 0, 25, -25 }, (List<double>)line.OrdinateData);
                Assert.True(chart.HasTicker("XYZ"));

                // Removing the compare clears the compare list and the stored series, and leaves
                // only the candle plot drawable.
                chart.RemoveCompare("XYZ");
                Assert.Empty(chart.CompareList);
                Assert.Null(chart["XYZ"]);
                Assert.Single(chart.Drawables);
            }
        }

        [Fact]
        public void TrendLineIsHitAtItsEndsAndBodyAndMovesByTheDrag()
        {
            CandlePlot candle;
            using (FiChart2D chart = priceChart_(out candle))
            {
                chart.CreateControl();
                // The line runs from world (2,12) to (6,18); ShadowPoint1 and ShadowPoint2 are
                // those ends in pixels.
                DiagonalLine line = new DiagonalLine(chart, chart, new XYvalue(2, 12), new XYvalue(6, 18));
                Point p1 = line.ShadowPoint1, p2 = line.ShadowPoint2;
                Point mid = new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);

                // A hit test also sets Action: an end gives DragP2, the body gives Move, and 40
                // pixels below the middle misses.
                Assert.True(line.isCollide(p2));
                Assert.Equal(ShapeAction.DragP2, line.Action);
                Assert.False(line.isCollide(new Point(mid.X, mid.Y + 40)));
                Assert.True(line.isCollide(mid));
                Assert.Equal(ShapeAction.Move, line.Action);

                // The body is dragged by +10 and -20 pixels and Flush keeps it. P1's new value
                // must equal YAxis2's inverse mapping of the moved pixel row.
                line.DrawShadow(new MouseEventArgs(MouseButtons.Left, 1, mid.X + 10, mid.Y - 20, 0));
                line.Flush();
                Assert.Equal(new Point(p1.X + 10, p1.Y - 20), line.ShadowPoint1);
                double y = chart.PhysicalYAxis2Cache.PhysicalToWorld(new PointF(0, p1.Y - 20), false);
                Assert.Equal(y, line.Line1.P1.Yvalue, 6);
            }
        }

        [Fact]
        public void DrawingSavedToTheChartFileIsRestoredWithItsKindAndPoints()
        {
            CandlePlot candle;
            using (FiChart2D chart = priceChart_(out candle))
            using (FiChart2D restored = priceChart_(out candle))
            {
                chart.CreateControl();
                restored.CreateControl();
                // Points are written "x,y;x,y". This adds an Extension Fibonacci from (1,10) to
                // (8,20) with zOrder 3.
                chart.Add(typeof(Fibonacci), "1,10;8,20", (int)FibonacciType.Extension, 3);

                // Written and read back as the chart file does it.
                XmlInfoBase file = new XmlInfoBase();
                file.ToXmlValue(chart.DrawItems[0], typeof(DrawItemInfo));
                file.Finalize(string.Empty);
                XmlInfoBase read = new XmlInfoBase(file.Value);
                DrawItemInfo item = new DrawItemInfo();
                read.SetPropertiesValue(read.ToLoadInfoList()[0], item);
                // item.Type holds the type's full name; adding the assembly name lets Type.GetType
                // find it in GARDETOR.Chart.
                restored.Add(Type.GetType(item.Type + ", GARDETOR.Chart"), item.XYvalues, item.EnumId, item.zOrder);

                DrawItemInfo back = Assert.Single(restored.DrawItems);
                Assert.Equal((int)FibonacciType.Extension, back.EnumId);
                Assert.Equal(3, back.zOrder);
                // Points come back through pixels, so within a pixel's worth of value.
                string[] p2 = back.XYvalues.Split(';')[1].Split(',');
                // Precision 0 means the X value must round to 8.
                Assert.Equal(8, double.Parse(p2[0], System.Globalization.CultureInfo.InvariantCulture), 0);
                Assert.InRange(double.Parse(p2[1], System.Globalization.CultureInfo.InvariantCulture), 19.9, 20.1);

                Assert.True(restored.HasDraw);
                // The restored chart holds only this drawing, so undo leaves it with none.
                restored.UndoLastDraw();
                Assert.False(restored.HasDraw);
            }
        }

        [Fact]
        public void TrendLineDrawnWithTheMouseIsKeptAndSelectedByAClick()
        {
            CandlePlot candle;
            using (MouseChart chart = (MouseChart)priceChart_(out candle))
            {
                chart.CreateControl();
                int completed = 0;
                IShape selected = null;
                DateTime moved = DateTime.MinValue;
                // The handlers count finished drawings, keep the selected shape and record the
                // date a mouse move reports. Bar i's date is i days after 1 January 2020.
                chart.DrawCompleted += delegate (FiChart2D c) { completed++; };
                chart.ShapeSelected += delegate (FiChart2D c, IShape s) { selected = s; };
                chart.GetDate = delegate (int i) { return new DateTime(2020, 1, 1).AddDays(i); };
                chart.MouseMoved += delegate (double x, double y, string name, string hint, DateTime dt) { moved = dt; };

                chart.PlotMode = PlotMode.pmTrendline;
                // In trend-line mode a press at (100,100), a move and a release at (200,150)
                // finish one drawing.
                chart.Mouse(0, 100, 100);
                chart.Mouse(1, 200, 150);
                chart.Mouse(2, 200, 150);
                Assert.Equal(1, completed);
                Assert.True(chart.HasDraw);
                // no move is reported while the shadow is on screen; the next one is
                chart.Mouse(1, 200, 150);
                // The expected date is that of the bar under pixel X 200, rounded to the nearest
                // index.
                int bar = (int)Math.Round(chart.PhysicalXAxis1Cache.PhysicalToWorld(new PointF(200, 150), true));
                Assert.Equal(new DateTime(2020, 1, 1).AddDays(bar), moved);

                chart.PlotMode = PlotMode.pmNone;
                // With no plot mode, a press at (150,125), the midpoint of the drawn line, selects
                // it as a DiagonalLine.
                chart.Mouse(0, 150, 125);
                Assert.IsType<DiagonalLine>(selected);
                Assert.True(chart.DeleteShape(selected));
                Assert.False(chart.HasDraw);
            }
        }

        [Fact]
        public void ReusedIndicatorPaneTakesNewValuesByPlotName()
        {
            using (FiChart2D chart = new FiChart2D())
            {
                FiLinePlot line = new FiLinePlot();
                // Assign matches new values to this plot by the name "RSI$0".
                line.Name = "RSI$0";
                line.OrdinateData = new List<double> { 1, 2 };
                chart.AbscissaData = new List<short> { 0, 1 };
                chart.Add(line);
                Axis completed = null;
                chart.AssignDataCompleted += delegate (FiChart2D c, Axis x) { completed = x; };

                List<double> values = new List<double> { 5, 6, 7 };
                // The plot takes the given list itself, not a copy, and the chart takes the
                // three-entry abscissa. AssignDataCompleted then reports XAxis1.
                chart.Assign("0", new PriceMemInfo[] { new PriceMemInfo("RSI$0", values, new List<short> { 0, 1, 2 }) },
                    (byte)IndicatorType.itRSI, "RSI: {0}", null, null);
                Assert.Same(values, line.OrdinateData);
                Assert.Equal(3, chart.AbscissaData.Count);
                Assert.Same(chart.XAxis1, completed);
            }
        }
    }
}
