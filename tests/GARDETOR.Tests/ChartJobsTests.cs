/*
 * Drives the program's chart commands on a live MainForm built over a temporary working folder
 * with one imported ticker, and checks what a user would see: message boxes, menu checks, panel
 * visibility, tab pages and settings read back through new LocalConfig objects. Each test gets its
 * own instance, so the constructor prepares the fixture, installs the message box watcher and
 * shows the form, and Dispose undoes them in reverse. Private MainForm members are reached by
 * field name through reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Financial.Reader;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;
using GARDETOR.UI.Component.CustomEx;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>
    /// The chart jobs of the program, run as a user runs them in a temporary working folder with
    /// one imported ticker. The licence gate stays closed, so each job is taken up to it.
    /// </summary>
    public class ChartJobsTests : IDisposable
    {
        private readonly JobFixture fx_ = new JobFixture("chartjobs");
        /// <summary>
        /// Texts of the message boxes in the order they opened; tests compare the whole list, its
        /// first entry or its last.
        /// </summary>
        private readonly List<string> said_ = new List<string>();
        private readonly MainForm form_;

        public ChartJobsTests()
        {
            fx_.Settings();
            JobFixture.ResetCaches();
            fx_.ImportAbc();

            // the program's message boxes are read and closed as they open
            fx_.Watch(f =>
            {
                // The text is read before the box is closed; closing it lets the command that
                // opened it carry on.
                said_.Add(JobFixture.Said(f));
                f.Close();
            });
            form_ = new MainForm(new UserSession(), new RfUserConfInfo());
            form_.Show();
        }

        public void Dispose()
        {
            // The form goes before the fixture it was built over.
            form_.Dispose();
            fx_.Dispose();
        }

        private T field_<T>(string name)
        {
            // GetField returns null for an unknown name, so a renamed field makes this throw and
            // fails the test.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form_);
        }

        [Fact]
        public void OpenChart_FromTheTickerBox_IsRefusedAtTheLicenceGate()
        {
            // a flat offline file in the data folder opens the gate only for a trial user
            File.WriteAllText(Path.Combine(fx_.Dir, "data", "abc.gid"), string.Empty);

            // the ticker is typed as the list shows it, and Enter is pressed in the box
            TickerView view = field_<TickerView>("tickerview_");
            // Searches all nested controls; Single throws unless exactly one control has that
            // name.
            ComboBox box = (ComboBox)view.Controls.Find("ComboBoxTicker", true).Single();
            box.Text = "Abc";
            // No real keystroke is sent, so the box's KeyDown handler is invoked directly with
            // Enter.
            typeof(TickerView).GetMethod("ComboBoxTicker_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { box, new KeyEventArgs(Keys.Enter) });
            // Lets queued window messages run so the opened chart and its box are handled before
            // the asserts.
            Application.DoEvents();

            // The refusal comes from ChartWin while it is being constructed, so no chart tab
            // appears.
            Assert.StartsWith("Component: ChartWin\nSource: Construct", said_[0]);
            Assert.False(LocalConfig.isValidated);
            Assert.NotEqual(UserType.utEDTrial, LocalConfig.LogonUserType);
            // The empty data file did not turn on offline data, since the user is not a trial
            // user.
            Assert.False(new LocalConfig().prop.isOfflineData);
            Assert.Empty(field_<TabControl>("MainTabControl").TabPages.Cast<TabPage>().SelectMany(p => p.Controls.OfType<ChartWin>()));
        }

        [Fact]
        public void ChartDetails_ShownAtStart_IsHiddenByTheFirstClickAndShownByTheNext()
        {
            ToolStripMenuItem details = field_<ToolStripMenuItem>("ChartDetailsMenuItem");
            Assert.True(details.Checked);
            Assert.True(field_<ChartInfoWindow>("chartInfoWindow").Visible);

            details.PerformClick();
            Assert.False(details.Checked);
            // A new LocalConfig reads the saved value, so this checks the toggle was stored, not
            // only shown.
            Assert.True(new LocalConfig().chart.ChartInfoHide);
            Assert.False(field_<ChartInfoWindow>("chartInfoWindow").Visible);

            details.PerformClick();
            Assert.True(details.Checked);
            Assert.False(new LocalConfig().chart.ChartInfoHide);
            Assert.True(field_<ChartInfoWindow>("chartInfoWindow").Visible);
        }

        [Fact]
        public void ChartCommands_WithTheChartRefused_TellTheUserThereIsNoChart()
        {
            // a period picked with no chart is kept for the next chart
            PeriodMenu period = field_<PeriodMenu>("periodmenu_");
            // The second period item is Week; picking it with no chart sets Selected and raises no
            // message.
            Assert.Equal("Week", period.Menu.MenuItems[1].Text);
            period.Menu.MenuItems[1].PerformClick();
            Assert.Equal(DataPeriod.dpWeekly, period.Selected);
            Assert.Empty(said_);

            MenuItem indicator = field_<IndicatorMenu>("indicatormenu_").Menu.MenuItems[0].MenuItems[0];
            indicator.PerformClick();
            // The indicator stays unchecked because the chart surface it needs is missing.
            Assert.False(indicator.Checked);
            field_<ProfileMenu>("profilemenu_").Menu.MenuItems[0].PerformClick();
            // Clicks run in the order of the expected messages below; Preview and SaveChart give
            // the same text.
            foreach (string item in new[] { "PropertyMenuItem", "TrendlineMenuItem", "ZoomInMenuItem", "PreviewMenuItem", "SaveChartMenuItem" })
                field_<ToolStripMenuItem>(item).PerformClick();
            field_<ToolStripButton>("ButtonCompare").PerformClick();
            Assert.Equal(new[] {
                "Can not add/edit indicator (no chart surface).",
                "Can not switch profile (no chart surface).",
                "No chart property to show.",
                "Can not add trend line (no chart surface).",
                "Can not zoom in non-chart surface.",
                "No active chart available to perform this function.",
                "No active chart available to perform this function.",
                "Can not compare chart (no chart surface)." }, said_);

            // save environment still keeps the order of the side panel pages
            field_<ToolStripMenuItem>("SaveEnvMenuItem").PerformClick();
            // Last entry, since the eight earlier refusals are still in the list.
            Assert.Equal("Views setting saved.", said_.Last());
            Assert.NotEqual(string.Empty, new LocalConfig().general.PageVwOrder);
        }

        [Fact]
        public void Tabs_MultiChartIsKept_CloseAllLeavesTheEmptyPage_FullScreenHidesTheSidePanel()
        {
            field_<ToolStripMenuItem>("MultiChartMenuItem").PerformClick();
            Assert.True(new LocalConfig().chart.isMulti);

            TabControl tabs = field_<TabControl>("MainTabControl");
            // A second page is added so Close All has something to remove; only the placeholder
            // page remains.
            tabs.TabPages.Add(new TabPageEx("abc.test"));
            field_<ToolStripMenuItem>("CloseAllMenuItem").PerformClick();
            // Captions are trimmed because the drawn tab text may carry padding spaces.
            Assert.Equal(new[] { "[Empty]" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text.Trim()).ToArray());

            // full screen hides the side panel, and the second click shows it again
            field_<ToolStripMenuItem>("FullScreenMenuItem").PerformClick();
            Assert.False(field_<Control>("LMainPanel").Visible);
            field_<ToolStripMenuItem>("FullScreenMenuItem").PerformClick();
            Assert.True(field_<Control>("LMainPanel").Visible);
            Assert.Empty(said_);
        }

        [Fact]
        public void Tabs_AreOwnerDrawn_WithTheirCaptions()
        {
            TabControl tabs = field_<TabControl>("MainTabControl");
            tabs.TabPages[0].Text = "abc.test";
            Rectangle header = tabs.GetTabRect(0);
            using (Bitmap image = new Bitmap(tabs.Width, tabs.Height))
            {
                tabs.DrawToBitmap(image, new Rectangle(Point.Empty, image.Size));
                // The caption counts as drawn if any pixel in the tab header is dark, brightness
                // under 0.2 (black text is 0).
                Assert.Contains(Enumerable.Range(header.Left, header.Width).SelectMany(x => Enumerable.Range(header.Top, header.Height).Select(y => image.GetPixel(x, y))),
                    c => c.GetBrightness() < 0.2f);
            }
        }
    }
}
