/*
 * Exercises the chart's indicator menu, pane pop-ups, properties dialog and profiles through
 * MainForm's private fields and protected handlers, which are reached by reflection. The other
 * partial files supply the shared pieces: field_, open_, chart_, ok_, panes_, answerFirst_ and the
 * said_ list of closed messages. indicatorItem_ clicks an indicator entry, paneItem_ fakes a
 * right-click on a pane and picks an item from the pop-up, and answering_ lets a test fill in the
 * first dialog an action opens. Each test then checks the visible panes, the profile's indicator
 * list and said_, which stays empty unless a message is expected.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;
using GARDETOR.Financial.Reader;
using GARDETOR.UI.Component;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>The indicator and profile jobs of the chart.</summary>
    public partial class ChartTrialJobsTests
    {
        /// <summary>
        /// Flattens the menu's two levels and matches the whole text, so Single throws when no
        /// second-level item has that text or several do.
        /// </summary>
        private void indicatorItem_(string text)
        {
            field_<IndicatorMenu>("indicatormenu_").Menu.MenuItems.Cast<MenuItem>().SelectMany(g => g.MenuItems.Cast<MenuItem>())
                .Single(m => m.Text == text).PerformClick();
        }

        /// <summary>Right-clicks the pane and clicks the chart pop-up's item that starts with text.</summary>
        private void paneItem_(string pane, string text)
        {
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // Find searches the whole chart, and the Visible filter matters because a tab keeps
            // hidden charts with the same pane names.
            FiChart2D chart = chart_().Controls.Find("ChartPanel", true).Single().Controls.OfType<FiChart2D>().Single(c => c.Visible && c.Name == pane);
            // The right mouse-down at (50, 20) goes to the chart, and then the tab's context menu
            // gets its Popup event, so both handlers have run before an item is looked up.
            typeof(Control).GetMethod("OnMouseDown", flags).Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 50, 20, 0) });
            ContextMenu popup = field_<TabControl>("MainTabControl").ContextMenu;
            typeof(ContextMenu).GetMethod("OnPopup", flags).Invoke(popup, new object[] { EventArgs.Empty });
            // Matched by prefix, so Single throws when no item or more than one starts with text.
            popup.MenuItems.Cast<MenuItem>().Single(m => m.Text.StartsWith(text)).PerformClick();
        }

        /// <summary>Runs act while work answers the first dialog it opens; later ones are read and closed.</summary>
        private void answering_(Action<Form> work, Action act)
        {
            bool answered = false;
            // The watcher is installed before act runs, because the dialog opens during act; it
            // stays in place for the rest of the test.
            answerFirst_(f =>
            {
                // After the first dialog this returns false, so later dialogs are read into said_
                // and closed by answerFirst_'s watcher.
                if (answered) return false;
                answered = true;
                work(f);
                return true;
            });
            act();
        }

        [Fact]
        public void Indicators_AddedFromTheMenu_EditedAndClosedFromThePopUp_AreDrawn()
        {
            open_("abc");
            indicatorItem_("SMA");
            indicatorItem_("MACD");
            indicatorItem_("EOsc:Elliot Osc(illator)");
            // The edit dialog's first text box gets 5 and is accepted with OK.
            answering_(f =>
            {
                f.Controls.OfType<TextBox>().First().Text = "5";
                ok_(f);
            }, () => paneItem_("itRSI", "Edit RSI"));
            paneItem_("itMACD", "Close MACD");

            ChartWin chart = chart_();
            Assert.Empty(said_);
            // MACD's pane is gone after its close, and the EOsc pane keeps its plain name without
            // the "it" prefix.
            Assert.Equal(new[] { "itPrice", "itVolume", "itRSI", "EOsc" }, panes_(chart));
            Assert.Equal(new[] { "1:", "20:", "6:5", "4:10", "257:5,35" }, chart.ProfileInfo.IndicatorList);
            FiLinePlot sma = chart.PriceChart.Drawables.OfType<FiLinePlot>().Single(p => p.ID == "4:10");
            // One ordinate value for each of the 200 bars the fixture imports.
            Assert.Equal(200, ((System.Collections.IList)sma.OrdinateData).Count);
        }

        [Fact]
        public void Indicators_ClosedFromThePopUpDownToThePrice_LeaveThePricePaneAlone()
        {
            open_("abc");
            // Closing panes until only the price one is left must neither remove it nor raise a
            // message.
            paneItem_("itRSI", "Close RSI");
            paneItem_("itVolume", "Close Vol");

            Assert.Empty(said_);
            Assert.Equal(new[] { "itPrice" }, panes_(chart_()));
        }

        [Fact]
        public void Properties_EachApplyOfTheOpenDialog_ChangesTheChart()
        {
            open_("abc");
            // Apply is used rather than OK, so the same open dialog serves both changes and has to
            // be closed at the end.
            field_<ToolStripMenuItem>("PropertyMenuItem").PerformClick();
            Form properties = Application.OpenForms.OfType<ProfileDialog>().Single();
            ComboBox period = (ComboBox)properties.Controls.Find("ComboxBoxPeriod", true).Single();
            Button apply = (Button)properties.Controls.Find("ButtonApply", true).Single();
            period.SelectedIndex = 1;
            apply.PerformClick();
            Assert.Equal(DataPeriod.dpWeekly, chart_().ProfileInfo.Period);
            period.SelectedIndex = 0;
            apply.PerformClick();
            Assert.Equal(DataPeriod.dpDaily, chart_().ProfileInfo.Period);
            properties.Close();
        }

        [Fact]
        public void ComparativeOverlay_IsDrawnOnTheIndicatorPickedInIndicatorSelect_AndTakenOffByTheMenu()
        {
            // the sample plug-in rebuilt as a comparative overlay, against the program's assemblies
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "GARDETOR*.dll"))
                File.Copy(dll, Path.GetFileName(dll));
            // The sample source is rewritten in place; if the replaced text is absent, Replace
            // leaves it unchanged and the later overlay assertions fail.
            string sample = Path.Combine("plugins", "SampleRSI.cs");
            File.WriteAllText(sample, File.ReadAllText(sample).Replace("OverlayType.ilNone", "OverlayType.otComparative"));
            using (IndicatorBuilder builder = new IndicatorBuilder())
                typeof(IndicatorBuilder).GetMethod("BuildMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(builder, new object[] { null, EventArgs.Empty });
            ChartWin chart = open_("abc");
            indicatorItem_("SMA");

            // overlays are not offered
            string[] offered = null;
            // The dialog's list is captured before RSI is selected, so the offered names can be
            // checked after it closes.
            answering_(f =>
            {
                ListBox list = f.Controls.OfType<ListBox>().Single();
                offered = list.Items.Cast<string>().ToArray();
                list.SelectedItem = "RSI";
                ok_(f);
            }, () => indicatorItem_("SRSI:SampleRSI"));
            Assert.Equal(new[] { "Price", "Volume", "RSI" }, offered);
            Assert.Contains("999.0.6:14", chart.ProfileInfo.IndicatorList);
            // Found by name only, without the Visible filter that paneItem_ uses.
            FiChart2D rsi = chart.Controls.Find("ChartPanel", true).Single().Controls.OfType<FiChart2D>().Single(c => c.Name == "itRSI");
            Assert.Contains(rsi.Drawables.OfType<FiLinePlot>(), p => p.ID == "999.0.6:14");

            // The same menu item clicked a second time takes the overlay off again, with no
            // message.
            indicatorItem_("SRSI:SampleRSI");
            Assert.DoesNotContain("999.0.6:14", chart.ProfileInfo.IndicatorList);
            Assert.Empty(said_);
        }

        [Fact]
        public void Profiles_AddedInProperties_SwitchedAndSaved_TheNextChartTakesThem()
        {
            open_("abc");
            field_<ToolStripMenuItem>("PropertyMenuItem").PerformClick();
            Form properties = Application.OpenForms.OfType<ProfileDialog>().Single();
            // The new profile's naming dialog is accepted as it stands; the "added" message that
            // follows is a later dialog, so it lands in said_.
            answering_(f => ok_(f), () => ((ToolStripMenuItem)typeof(ProfileDialog).GetField("MenuAddProfile", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(properties)).PerformClick());
            // OK applies the new profile, which shows only the price and volume panes.
            ok_(properties);
            Assert.Equal(new[] { "itPrice", "itVolume" }, panes_(chart_()));
            Assert.Equal("New Profile", chart_().ProfileInfo.Description);

            field_<ProfileMenu>("profilemenu_").Menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Default").PerformClick();
            Assert.Equal(new[] { "itPrice", "itVolume", "itRSI" }, panes_(chart_()));
            indicatorItem_("MACD");
            field_<ToolStripMenuItem>("SaveEnvMenuItem").PerformClick();
            field_<ToolStripMenuItem>("MultiChartMenuItem").PerformClick();
            // The next chart shows MACD, so the save at 147 stored Default together with the MACD
            // added just before it.
            ChartWin next = open_("xyz");

            Assert.Equal("xyz.test", field_<TabControl>("MainTabControl").SelectedTab.Text.Trim());
            Assert.Equal(new[] { "itPrice", "itVolume", "itRSI", "itMACD" }, panes_(next));
            Assert.Equal(new[] { "New profile [New Profile] added.", "Views setting saved.\nProfile [Default] saved." }, said_);
        }
    }
}
