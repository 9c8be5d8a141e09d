using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Financial.Reader;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>
    /// The chart jobs behind the licence gate, through the first commit's offline-trial path: two
    /// tickers (abc, xyz, 200 week days from 1 January 2024) imported into data/test, a flat
    /// data/abc.gid, the plug-in in plugins/, and the trial user set by the test after MainForm is
    /// built. The jobs are split by kind over the partial files ChartTrialJobsTests.*.cs.
    /// </summary>
    public partial class ChartTrialJobsTests : IDisposable
    {
        private readonly JobFixture fx_ = new JobFixture("charttrial");
        private readonly List<string> said_ = new List<string>();
        private readonly UserType usertype_ = LocalConfig.LogonUserType;
        private readonly Timer closer_;
        private MainForm form_;

        public ChartTrialJobsTests()
        {
            fx_.Settings();
            JobFixture.ResetCaches();
            List<DateTime> days = Enumerable.Range(0, 280).Select(i => new DateTime(2024, 1, 1).AddDays(i))
                .Where(d => d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday).Take(200).ToList();
            fx_.Import("test", days.Select(d => days.IndexOf(d)),
                i => bar_("abc", days[i], 10 + 2 * Math.Sin(i / 15.0) + i / 100.0, 1000 + 37 * (i % 11)),
                i => bar_("xyz", days[i], 30 - 3 * Math.Cos(i / 20.0), 2000 + 53 * (i % 7)));
            File.WriteAllText(Path.Combine(fx_.Dir, "data", "abc.gid"), string.Empty);
            string built = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin", "plugins");
            Directory.CreateDirectory("plugins");
            foreach (string source in Directory.GetFiles(built))
                File.Copy(source, Path.Combine("plugins", Path.GetFileName(source)));

            // the program's message boxes are read and closed as they open (answerFirst_ takes over from it)
            closer_ = fx_.Watch(f =>
            {
                said_.Add(JobFixture.Said(f));
                f.Close();
            });
            start_();
        }

        public void Dispose()
        {
            form_.Dispose();
            LocalConfig.LogonUserType = usertype_;
            fx_.Dispose();
        }

        private static string bar_(string ticker, DateTime day, double close, int volume)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1:yyyyMMdd},{2:0.00},{3:0.00},{4:0.00},{5:0.00},{6}",
                ticker, day, close - 0.1, close + 0.3, close - 0.3, close, volume);
        }

        /// <summary>Builds and shows the main window, then sets the trial user behind it.</summary>
        private void start_()
        {
            form_ = new MainForm(new UserSession(), new RfUserConfInfo());
            LocalConfig.LogonUserType = UserType.utEDTrial;
            form_.Show();
        }

        private T field_<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form_);
        }

        /// <summary>Types the ticker into the side panel's box and presses Enter.</summary>
        private ChartWin open_(string ticker)
        {
            TickerView view = field_<TickerView>("tickerview_");
            ComboBox box = (ComboBox)view.Controls.Find("ComboBoxTicker", true).Single();
            box.Text = ticker;
            typeof(TickerView).GetMethod("ComboBoxTicker_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { box, new KeyEventArgs(Keys.Enter) });
            Application.DoEvents();
            return chart_();
        }

        /// <summary>The shown chart of the selected tab (a tab keeps a hidden chart per profile used), or null.</summary>
        private ChartWin chart_()
        {
            return field_<TabControl>("MainTabControl").SelectedTab.Controls.OfType<ChartWin>().SingleOrDefault(c => c.Visible);
        }

        private Timer answerer_;

        /// <summary>
        /// From now on the dialogs go first to answer (true when it took the dialog); the others
        /// are read and closed as before.
        /// </summary>
        private void answerFirst_(Func<Form, bool> answer)
        {
            closer_.Stop();
            if (answerer_ != null) answerer_.Stop();
            answerer_ = fx_.Watch(f =>
            {
                if (answer(f)) return;
                said_.Add(JobFixture.Said(f));
                f.Close();
            });
        }

        /// <summary>Clicks the first OK button found in parent; false when there is none.</summary>
        private static bool ok_(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Button && c.Text.Replace("&", "") == "OK")
                {
                    ((Button)c).PerformClick();
                    return true;
                }
                if (ok_(c))
                    return true;
            }
            return false;
        }

        /// <summary>The names of the chart's visible panes, top down.</summary>
        private static string[] panes_(ChartWin chart)
        {
            return chart.Controls.Find("ChartPanel", true).Single().Controls.OfType<FiChart2D>().Where(c => c.Visible)
                .OrderBy(c => c.Top).Select(c => c.Name).ToArray();
        }

        [Fact]
        public void OpenChart_FromTheTickerBox_ShowsPriceVolumeAndRsiPanes()
        {
            ChartWin chart = open_("abc");

            Assert.Empty(said_);
            Assert.Equal("abc.test", field_<TabControl>("MainTabControl").SelectedTab.Text.Trim());
            Assert.Equal(new[] { "itPrice", "itVolume", "itRSI" }, panes_(chart));
            Assert.Equal(200, chart.PriceChart.AbscissaData.Count);
        }
    }
}
