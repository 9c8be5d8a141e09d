using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;
using GARDETOR.Financial.Reader;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>
    /// The chart jobs of opening and viewing: the ticker list and the dashboard, period, range
    /// and chart type, logarithm, zoom, scroll, compress and the chart details window.
    /// </summary>
    public partial class ChartTrialJobsTests
    {
        /// <summary>One EOD line imported as the EOD download does (it also sums up the dashboard).</summary>
        private static void viewEod_(string line)
        {
            File.WriteAllText("eod.txt", line);
            Assert.True(new GARDETOR.UI.Financial.ImportEodAsync().Import(0, UserType.utFRstandard,
                new List<string> { "<ticker>", "<date>", "<open>", "<high>", "<low>", "<close>", "<volume>" },
                new List<string> { Path.GetFullPath("eod.txt") }, Path.Combine(new LocalConfig().folder.DataFolder, "test"), true, ",", 52));
        }

        /// <summary>Clicks the item of that text in the menu of a MainForm add-on menu field.</summary>
        private void viewClick_(string menu, string text)
        {
            object addon = field_<object>(menu);
            Menu items = (Menu)addon.GetType().GetProperty("Menu").GetValue(addon);
            items.MenuItems.Cast<MenuItem>().Single(m => m.Text == text).PerformClick();
            Application.DoEvents();
        }

        private static void viewInvoke_(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
            Application.DoEvents();
        }

        [Fact]
        public void OpenChart_FromTheTickerList_AndTheDashboardChartButton()
        {
            ListView list = (ListView)field_<TickerView>("tickerview_").Controls.Find("TickerListView", true).Single();
            list.Items.Cast<ListViewItem>().Single(i => i.Text == "xyz").Selected = true;
            viewInvoke_(list, "OnDoubleClick", EventArgs.Empty);
            Assert.Equal("xyz.test", field_<TabControl>("MainTabControl").SelectedTab.Text.Trim());
            Assert.Equal(new[] { "itPrice", "itVolume", "itRSI" }, panes_(chart_()));

            new LocalConfig().dashb.SelectedMenu = "esActive";
            field_<ToolStripMenuItem>("MenuDashboard").PerformClick();
            Form dashboard = field_<Form>("dashboard_");
            Application.DoEvents();
            dashboard.Controls.Find("ABC", true).OfType<Button>().Single(b => b.Text == "C").PerformClick();
            dashboard.Close();

            Assert.Equal("ABC.test", field_<TabControl>("MainTabControl").SelectedTab.Text.Trim());
            Assert.Equal(200, chart_().PriceChart.AbscissaData.Count);
            Assert.Empty(said_);
        }

        [Fact]
        public void PeriodRangeAndChartType_ReloadTheChartWithThoseBars()
        {
            ChartWin chart = open_("abc");
            List<Control> daily = chart.Controls.Find("ChartPanel", true).Single().Controls.Cast<Control>().ToList();

            viewClick_("periodmenu_", "Week");
            // 200 week days from Monday 1 January are 40 weeks, each dated by its Friday
            Assert.Equal(40, chart.PriceChart.AbscissaData.Count);
            Assert.Equal(new DateTime(2024, 1, 5), chart.PriceChart.GetDate(0));
            // every daily pane is gone (one was left, painting its daily volume over the weekly bars)
            Assert.All(daily, c => Assert.True(c.IsDisposed));

            viewClick_("periodrangemenu_", "1 month");
            Assert.Equal(40 - 22, chart.PriceChart.XAxis1.WorldMin);
            viewClick_("charttypemenu_", "Line (Close)");
            Assert.Equal(ChartType.ctClose, chart.ProfileInfo.ChartType);
            Assert.Single(chart.PriceChart.Drawables.OfType<GARDETOR.Chart.FiLinePricePlot>());
            Assert.Empty(said_);
        }

        [Fact]
        public void LogarithmZoomScrollCompressAndDetails_ChangeTheView()
        {
            // a 3-for-1 consolidation on the last day: the logarithm (on by default) scales the bars before it
            viewEod_("abc,20241007,39,40.5,38.5,40,1000");
            ChartWin chart = open_("abc");
            Assert.Equal("30", chart.PriceChart["0"][0].Split(',')[3]);
            field_<ToolStripMenuItem>("LogarithmMenuItem").PerformClick();
            Assert.Equal("10", chart.PriceChart["0"][0].Split(',')[3]);

            field_<ToolStripMenuItem>("ZoomInMenuItem").PerformClick();
            double zoomed = chart.WindowRange;
            Assert.True(zoomed < 264);
            field_<ToolStripMenuItem>("ZoomOutMenuItem").PerformClick();
            Assert.True(chart.WindowRange > zoomed);
            viewInvoke_(field_<HScrollBar>("hScrollBar1"), "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbPosition, 0));
            Assert.Equal(-5, chart.PriceChart.XAxis1.WorldMin);
            field_<ToolStripMenuItem>("ZoomResetMenuItem").PerformClick();
            Assert.Equal(201 + 5, chart.PriceChart.XAxis1.WorldMax);

            int height = chart.PriceChart.Height;
            field_<ToolStripMenuItem>("CompressViewMenuItem").PerformClick();
            Assert.False(chart.isCompress);
            Assert.NotEqual(height, chart.PriceChart.Height);

            // the details window shows the bar under the mouse, and keeps it off the bars
            FiChart2D price = chart.PriceChart;
            Func<int, MouseEventArgs> at = x => new MouseEventArgs(MouseButtons.None, 0, x, price.Height / 2, 0);
            viewInvoke_(price, "OnMouseMove", at((int)price.PhysicalXAxis1Cache.WorldToPhysical(150, false).X));
            viewInvoke_(price, "OnMouseMove", at((int)price.PhysicalXAxis1Cache.WorldToPhysical(-1, false).X));
            ListView details = field_<Form>("chartInfoWindow").Controls.OfType<ListView>().Single();
            Dictionary<string, string> rows = details.Items.Cast<ListViewItem>().ToDictionary(i => i.Text, i => i.SubItems[1].Text);
            Assert.Equal(price.GetDate(150).ToShortDateString(), rows["Date"]);
            Assert.Equal(double.Parse(price["0"][150].Split(',')[3]), double.Parse(rows["Price"].Substring("C: ".Length)));
            Assert.Empty(said_);
        }

        [Fact]
        public void OpenChart_AfterAChartOfATickerWithNoBars_InTheSameTab_ShowsAllItsPanes()
        {
            // xyz saved with no bars (as the data viewer leaves it with every row deleted); abc
            // given 30 more days: 230 bars, past the count where panes are reused, not rebuilt
            new CounterBin { Data = new List<_HLOCInfo>() }.Save(Path.Combine(new LocalConfig().folder.DataFolder, "test", "tickers", "xyz.gid"));
            viewEod_(string.Join("\n", Enumerable.Range(1, 30).Select(d => string.Format("abc,202411{0:00},10,12,9,11,1000", d))));
            open_("xyz");
            indicatorItem_("MACD");
            Assert.Empty(panes_(chart_()));
            Assert.Equal(Enumerable.Repeat("No data available for selected period", 2), said_);

            ChartWin chart = open_("abc");
            Assert.Equal("abc.test", field_<TabControl>("MainTabControl").SelectedTab.Text.Trim());
            Assert.Equal(new[] { "itPrice", "itVolume", "itRSI", "itMACD" }, panes_(chart));
            Assert.Equal(230, chart.PriceChart.AbscissaData.Count);
            Assert.Equal(2, said_.Count);
        }
    }
}
