using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.Chart;
using GARDETOR.Financial.Reader;
using GARDETOR.UI.Component;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>Print, chart files and tabs, behind the gate.</summary>
    public partial class ChartTrialJobsTests
    {
        /// <summary>Clicks the menu item and picks the file, with or without data, in the file dialog it opens.</summary>
        private void fileMenu_(string item, string file, bool withData)
        {
            answerFirst_(f =>
            {
                Control[] data = f.Controls.Find("CheckBoxIsWithData", true);
                if (data.Length == 0) return false;
                ((CheckBox)data[0]).Checked = withData;
                f.Controls.OfType<TextBox>().First().Text = Path.GetFullPath(file);
                return ok_(f);
            });
            field_<ToolStripMenuItem>(item).PerformClick();
        }

        [Fact]
        public void Print_ThePagesHoldTheChart_PreviewAndPrintSayWhenTheSystemHasNoPrinter()
        {
            open_("abc");

            // a page of the print document, drawn on a bitmap: the chart's panes below the title
            using (Bitmap page = new Bitmap(850, 1100))
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                PrintPageEventArgs ev = new PrintPageEventArgs(g, new Rectangle(35, 35, 780, 1030), new Rectangle(0, 0, 850, 1100), new PageSettings());
                typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field_<PrintDocument>("PrintDocument"), new object[] { ev });
                Assert.False(ev.HasMorePages);
                Assert.True(Enumerable.Range(0, 425).Sum(x => Enumerable.Range(30, 230).Count(y => page.GetPixel(2 * x, 2 * y).GetBrightness() < 0.8f)) > 2000);

                // a page too short for the price pane and the next: the second page starts at the volume pane (it
                // started at the last pane printed, so the price pane came on every page and the pages never ended)
                foreach (string counter in new[] { "printpage_", "printindex_" })
                    typeof(MainForm).GetField(counter, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form_, 0);
                int pages = 0;
                int height = 35 + 35 + chart_().PriceChart.Height;
                do
                {
                    ev = new PrintPageEventArgs(g, new Rectangle(35, 35, 780, height), new Rectangle(0, 0, 850, height + 70), new PageSettings());
                    typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field_<PrintDocument>("PrintDocument"), new object[] { ev });
                } while (++pages < 10 && ev.HasMorePages);
                Assert.Equal(2, pages);
            }

            // the print dialog is answered only where there is no printer to print on (else the
            // preview, untitled, and the print dialog are shown and closed)
            bool printer = PrinterSettings.InstalledPrinters.Count > 0;
            answerFirst_(f => !printer && f.Text == "Print" && ok_(f));
            field_<ToolStripMenuItem>("PreviewMenuItem").PerformClick();
            field_<ToolStripMenuItem>("PrintMenuItem").PerformClick();
            Assert.Equal(printer ? new[] { "", "Print" } : new[] {
                "Unexpected print preview issue.\nState: No printers are installed.",
                "Unexpected print issue.\nState: No printers are installed." }, said_);
        }

        [Fact]
        public void SaveChart_WithAndWithoutData_OpensAgainWithItsDrawing()
        {
            open_("abc").PriceChart.Add(typeof(DiagonalLine), "20,10;150,12", 0, 0);
            fileMenu_("SaveChartMenuItem", "bare.nfr.xml", false);
            fileMenu_("SaveChartMenuItem", "full.nfr.xml", true);
            Assert.DoesNotContain("_HLOCInfo", File.ReadAllText("bare.nfr.xml"));

            // the bars come from the file: the ticker's own data is gone
            field_<ToolStripMenuItem>("CloseAllMenuItem").PerformClick();
            File.Delete(Path.Combine("data", "test", "tickers", "abc.gid"));
            fileMenu_("OpenMenuItem", "full.nfr.xml", true);

            ChartWin chart = chart_();
            Assert.Equal(new[] { "bare", "full" }.Select(n => "Data successfully saved as " + Path.GetFullPath(n + ".nfr.xml") + "."), said_);
            Assert.Equal("abc", chart.CounterInfo.Counter);
            Assert.Equal(200, chart.PriceChart.AbscissaData.Count);
            Assert.Equal(typeof(DiagonalLine).FullName, chart.PriceChart.DrawItems.Single().Type);
        }

        [Fact]
        public void Tabs_MultiChartAndClose_TheSettingsComeBackOnTheNextStart()
        {
            field_<ToolStripMenuItem>("MultiChartMenuItem").PerformClick();
            open_("abc");
            open_("xyz");
            TabControl tabs = field_<TabControl>("MainTabControl");
            Assert.Equal(new[] { "abc.test", "xyz.test" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text.Trim()));
            field_<ToolStripMenuItem>("ClosePageMenuItem").PerformClick();
            Assert.Equal("abc", chart_().CounterInfo.Counter);
            Assert.Equal(1, tabs.TabCount);
            Assert.True(chart_().isLogarithm);
            field_<ToolStripMenuItem>("LogarithmMenuItem").PerformClick();
            Assert.False(chart_().isLogarithm);

            // closed as a user does (the question answered), and started again in the same folder
            answerFirst_(f => JobFixture.Said(f) == "Close application now ?" && ok_(f));
            form_.Close();
            Assert.True(form_.IsDisposed);
            start_();
            Assert.True(field_<ToolStripMenuItem>("MultiChartMenuItem").Checked);
            open_("abc");
            open_("xyz");
            Assert.Equal(2, field_<TabControl>("MainTabControl").TabCount);
            Assert.False(chart_().isLogarithm);
            Assert.Empty(said_);
        }

        [Fact]
        public void OpenChart_WhileTheQuotesTabIsSelected_ChartsOnTheEmptyTab()
        {
            TabControl tabs = field_<TabControl>("MainTabControl");
            form_.GetType().GetMethod("QuotesMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form_, new object[] { null, EventArgs.Empty });
            Quotes quotes = tabs.SelectedTab.Controls.OfType<Quotes>().Single();
            try
            {
                open_("abc");
                TabPage page = tabs.TabPages.Cast<TabPage>().Single(p => p.Text.Trim() == "abc.test");
                Assert.Same(page, tabs.SelectedTab);
                Assert.Single(page.Controls.OfType<ChartWin>());
            }
            finally
            {
                quotes.KillThread();
            }
        }
    }
}
