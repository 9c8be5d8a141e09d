/*
 * Drives the program's tool jobs through its main window as a user would, in a JobFixture working
 * folder with default settings and two tickers imported for twelve days: abc closing at 11 and xyz
 * at 30. One watch timer hands each open modal dialog to the current step_ delegate, which works
 * it and returns true to keep it open or false to have it closed. A modal call such as a menu
 * click therefore returns only once the step lets its dialog close. Private fields, methods and
 * controls are reached by reflection and by control name. Exceptions thrown by a step are gathered
 * in errors_, which tests check after the modal call returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Financial.Reader;
using GARDETOR.Model.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace GARDETOR.Tests
{
    /// <summary>
    /// The tool jobs of the program (scans, indicator builder, notes, portfolio, settings), run from
    /// the main window offline in a temporary working folder with two imported tickers. The dialogs
    /// are worked by a timer as a user works them.
    /// </summary>
    [Collection("working folder")]
    public class ToolJobsTests : IDisposable
    {
        /// <summary>
        /// One fixture per test instance; its constructor makes a fresh temporary folder current,
        /// so it must come before the settings and import steps.
        /// </summary>
        private readonly JobFixture fx_ = new JobFixture("tooljobs");
        /// <summary>
        /// Exceptions from a step are caught in the tick and kept here, and the dialog is closed,
        /// so a failing step ends its modal call instead of hanging it.
        /// </summary>
        private readonly List<Exception> errors_ = new List<Exception>();
        /// <summary>
        /// Each test sets this before opening a dialog. While it is null, every modal form that
        /// appears is closed.
        /// </summary>
        private Func<Form, bool> step_;
        private readonly MainForm form_;

        public ToolJobsTests()
        {
            fx_.Settings();
            // Without this, the caches would keep pointing at the settings of an earlier test's
            // folder, which is deleted by now.
            JobFixture.ResetCaches();
            // abc closes at 11, xyz at 30
            fx_.Import("test", Enumerable.Range(8, 12),
                day => string.Format("abc,202401{0:00},10,12,9,11,1000", day),
                day => string.Format("xyz,202401{0:00},30,31,29,30,500", day));

            // the open modal dialog goes to the current step (true: done); other boxes are closed
            fx_.Watch(f =>
            {
                try
                {
                    // Closing is the default, so a box no step expects does not block the test.
                    if (step_ == null || !step_(f))
                        f.Close();
                }
                catch (Exception error)
                {
                    errors_.Add(error);
                    // Closed after a failure so the modal call that opened it returns and the test
                    // can report errors_.
                    f.Close();
                }
            });
            // Shown rather than run modally, so tests can click its menu items while the timer
            // works the dialogs those items open.
            form_ = new MainForm(new UserSession(), new RfUserConfInfo());
            form_.Show();
        }

        public void Dispose()
        {
            // The main form goes first, while the working folder it was built over still exists.
            form_.Dispose();
            fx_.Dispose();
        }

        private static object call_(object target, string method, params object[] args)
        {
            // Looks the method up by name among non-public instance methods only. Click handlers
            // are passed a null sender and EventArgs.Empty by the callers.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static T get_<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        private static T find_<T>(Control form, string name) where T : Control
        {
            // Searches nested controls too. Single fails the test when the name matches no control
            // or more than one.
            return (T)form.Controls.Find(name, true).Single();
        }

        private void click_(string menuitem)
        {
            // PerformClick runs the handler synchronously, so a modal dialog it opens is worked by
            // the timer and closed before this returns.
            get_<ToolStripMenuItem>(form_, menuitem).PerformClick();
        }

        private static string setting_(string key)
        {
            string xml = File.ReadAllText("settings.xml");
            int at = xml.IndexOf("key=\"" + key + "\" value=\"");
            // 14 is the length of the text around the key: five characters before it and nine
            // after. The value runs to the next quote, and null comes back when the key is absent.
            return at < 0 ? null : xml.Substring(at + key.Length + 14).Split('"')[0];
        }

        [Fact]
        public void BasicScan_IsOfferedOnlyWhenConnected_ItsDialogStillOpensOffline()
        {
            // Offline, the basic scan menu item is hidden while the advanced one stays available.
            Assert.False(get_<ToolStripMenuItem>(form_, "BasicScanMenuItem").Available);
            Assert.True(get_<ToolStripMenuItem>(form_, "AdvScanMenuItem").Available);

            bool opened = false;
            // This only records that the dialog came up modally. Returning false lets the watcher
            // close it so Execute returns.
            step_ = f => { opened |= f is StockScanBasic; return false; };
            new StockScanBasic().Execute(0, (int)UserType.Unknown, get_<ICache>(form_, "cache_"));
            Assert.True(opened);
        }

        [Fact]
        public void AdvancedScan_ListsTheTickersInThePriceRange_AndSavesTheResultToTheSettings()
        {
            ScanSettingInfo info = new ScanSettingInfo();
            // A price range of 0 to 20 keeps abc at 11 and drops xyz at 30. The indicator strings
            // are empty, so the price range is the only setting given.
            info.PriceB = 0;
            info.PriceE = 20;
            info.IndicatorValue = string.Empty;
            info.IndicatorScanParam = string.Empty;
            new AScanSettings().WriteData("test", info);

            click_("AdvScanMenuItem");
            // The advanced scan is not modal and is kept in the main form's scanadv_ field, so the
            // test reaches it there rather than through step_.
            StockScanAdv scan = get_<StockScanAdv>(form_, "scanadv_");
            try
            {
                call_(scan, "ScanButton_Click", null, EventArgs.Empty);
                // the scan thread updates the window: its messages are pumped while it runs
                Thread thread = get_<Thread>(scan, "scanthread");
                // Thirty seconds bound the wait, so a stuck scan fails the assertion below instead
                // of hanging the run.
                DateTime until = DateTime.Now.AddSeconds(30);
                while (thread.IsAlive && DateTime.Now < until)
                {
                    // Without pumping, the updates the scan thread sends to the window would not
                    // be handled while this thread waits.
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.False(thread.IsAlive);
                // One more pump handles updates queued just before the thread ended.
                Application.DoEvents();

                DataGridView grid = find_<DataGridView>(scan, "ResultGridView");
                // The new-row placeholder is excluded, so exactly one real row means only abc
                // passed.
                Assert.Single(grid.Rows.Cast<DataGridViewRow>(), r => !r.IsNewRow);
                Assert.Equal("abc", grid.Rows[0].Cells[0].Value);
                // the added row was read back by RowsAdded: numbers became decimals
                Assert.Equal(11m, grid.Rows[0].Cells[1].Value);

                call_(scan, "SaveResultMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("abc", new AScanSettings().GetData("test", "ScanData"));
            }
            finally
            {
                // Closed whatever the outcome, since the window is not modal and nothing else
                // closes it.
                scan.Close();
            }
        }

        [Fact]
        public void AdvancedScanSettings_ShowAMonthlyPeriod_AndTellOfTextThatIsNoNumberOnModifyAndOk()
        {
            click_("AdvScanMenuItem");
            StockScanAdv scan = get_<StockScanAdv>(form_, "scanadv_");
            try
            {
                ScanAdvInfo settings = new ScanAdvInfo { Period = DataPeriod.dpMonthly, EndPrice = 20 };
                List<string> said = new List<string>();
                // stage counts how often the step has seen the settings dialog; shown keeps the
                // combo index seen on the first pass.
                int stage = 0, shown = -1;
                // the dialog is worked by the step, its message boxes (opened while the step runs,
                // too) are read and closed by a timer of their own
                fx_.Watch(f =>
                {
                    // The settings dialog is left to step_; every other modal form here is a
                    // message box, read and closed by this timer.
                    if (f is ScanAdvSettings) return;
                    said.Add(JobFixture.Said(f));
                    f.Close();
                });
                step_ = f =>
                {
                    // Returning true for the message boxes stops the main watcher from closing
                    // them before this test's timer has read their text.
                    if (!(f is ScanAdvSettings))
                        return true;
                    // First pass: the compare value "abc" raises one message box on modify, and
                    // the begin price "x" raises another on OK.
                    if (stage++ == 0)
                    {
                        shown = find_<ComboBox>(f, "PeriodComboBox").SelectedIndex;
                        // a parameter added, selected, and modified with a compare value that is no number
                        call_(f, "AddLinkLabel_Click", null, EventArgs.Empty);
                        ScanTreeView tree = find_<ScanTreeView>(f, "scanTreeView1");
                        tree.SelectedNode = tree.Nodes[0];
                        Assert.NotNull(tree.SelectedScanIndParam);
                        find_<TextBox>(f, "IndValueTextBox").Text = "abc";
                        call_(f, "ModifyLinkLabel_Click", null, EventArgs.Empty);
                        find_<TextBox>(f, "BpriceTextBox").Text = "x";
                    }
                    else
                        find_<TextBox>(f, "BpriceTextBox").Text = "1";
                    // On the first pass this OK fails validation and the dialog stays open for the
                    // next tick. On the second, the begin price 1 passes and OK closes it.
                    find_<Button>(f, "OKButton").PerformClick();
                    return true;
                };
                // a paying user's dialog
                Assert.True(new ScanAdvSettings().Execute(UserType.utFRstandard, get_<IndicatorEx>(scan, "indicatorEx_"), ref settings));
                Assert.Empty(errors_);
                // Index 2 is the entry the dialog shows for the monthly period passed in.
                Assert.Equal(2, shown);
                Assert.Equal(DataPeriod.dpMonthly, settings.Period);
                Assert.Equal(1, settings.BeginPrice);
                // The messages in the order raised: the modify with "abc" first, then the failed
                // OK.
                Assert.Equal(new[] { "Compare value must be numeric figure.", "Price, volume and period must be numeric figures." }, said);
            }
            finally
            {
                scan.Close();
            }
        }

        [Fact]
        public void IndicatorBuilder_MakesANewIndicatorFromTheTemplate_AndBuildsAndEmulatesThePlugin()
        {
            // the program runs in its output folder, where the builder finds the assemblies it compiles against
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "GARDETOR*.dll"))
                File.Copy(dll, Path.GetFileName(dll));
            // Plugin sources are copied from a bin/plugins folder three levels above the test
            // output into the working folder's plugins folder, where the new class file is later
            // expected.
            string built = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin", "plugins");
            Directory.CreateDirectory("plugins");
            foreach (string source in Directory.GetFiles(built, "*.cs"))
                File.Copy(source, Path.Combine("plugins", Path.GetFileName(source)));

            step_ = f =>
            {
                // Other boxes are closed by the watcher. The new-indicator dialog is filled in and
                // ended by setting its DialogResult, which closes a modal form.
                if (!(f is IndicatorBuilderNew)) return false;
                get_<TextBox>(f, "ClassNameTextBox").Text = "MyMomentum";
                get_<TextBox>(f, "IndicatorNameTextBox").Text = "MyMom";
                get_<TextBox>(f, "DescriptionTextBox").Text = "MyMom:My momentum";
                f.DialogResult = DialogResult.OK;
                return true;
            };
            using (IndicatorBuilder builder = new IndicatorBuilder())
            {
                call_(builder, "NewMenuItem_Click", null, EventArgs.Empty);
                // The new class is written as a source file named after the class name typed into
                // the dialog.
                Assert.True(File.Exists(Path.Combine("plugins", "MyMomentum.cs")));

                call_(builder, "BuildMenuItem_Click", null, EventArgs.Empty);
                // The build reports to this text box, and both the indicator name and the success
                // line must appear there.
                string output = find_<TextBox>(builder, "OutputTextBox").Text;
                Assert.Contains("Name: MyMom", output);
                Assert.Contains("Plugin compilation/emulation OK and ready for use.", output);
            }
            // The built plugin must exist at the path LocalConfig gives for the plugin indicator.
            Assert.True(File.Exists(new LocalConfig().folder.PluginIndicator));
            Assert.Empty(errors_);
        }

        [Fact]
        public void Notes_AddedInNotesCentral_AreSavedToTheNotesOfTheEgalmeza()
        {
            bool added = false;
            step_ = f =>
            {
                // the "saved" box is closed, and the window once the note is added
                if (!(f is NotesCentral) || added) return false;
                // added keeps the note from being added again on later ticks while the window is
                // still open.
                added = true;
                call_(f, "AddNote_", new TickerNotesInfo("ABC", "buy below 10"));
                // saved after this tick, so the timer closes the box it shows
                f.BeginInvoke(new Action(() => call_(f, "SaveNote_Click", null, EventArgs.Empty)));
                return true;
            };
            // Returns once NotesCentral is closed, by which time the note has been saved.
            click_("EditNotesMenuItem");

            Assert.Empty(errors_);
            // A new GidCache over the imported exchange folder reads the note back under the
            // ticker ABC.
            Assert.Equal("buy below 10", new GidCache(1, Path.Combine(fx_.Dir, "data", "test")).Notes["ABC"]);
        }

        /// <summary>
        /// Opens View > Portfolio over a saved portfolio with one trade, clicks it in the list, shows
        /// the Trades tab and hands the window and its trade grid to work.
        /// </summary>
        private void openTrades_(Action<Form, DataGridView> work)
        {
            PortHandler handler = new PortHandler(new UserSession());
            int id;
            // A portfolio on the test exchange holding one trade of 100 ABC is saved before the
            // window opens, so the window has it to load.
            Assert.True(handler.Add("Growth", "test", "USD", string.Empty, out id));
            JobFixture.SaveAbcTrade(handler);

            step_ = f =>
            {
                if (!(f is PortfolioCentral)) return false;
                ListView masters = find_<ListView>(f, "ListViewMaster");
                // Selecting the first row and calling its click handler loads that portfolio's
                // trades, as a mouse click would.
                masters.Items[0].Selected = true;
                call_(f, "ListViewMaster_Click", masters, EventArgs.Empty);
                // Index 1 is the Trades tab.
                find_<TabControl>(f, "tabControl1").SelectedIndex = 1;
                work(f, find_<DataGridView>(f, "dgItems"));
                // False lets the watcher close the window right after work, so work runs once and
                // the menu click returns.
                return false;
            };
            click_("PortfolioMenuItem");
            Assert.Empty(errors_);
        }

        /// <summary>The headers of the grid's shown columns, left to right.</summary>
        private static string[] shown_(DataGridView grid)
        {
            // DisplayIndex gives the on-screen order, which can differ from the order in Columns.
            return grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText).ToArray();
        }

        [Fact]
        public void Portfolio_WithATrade_OpensInPortfolioCentralWithItsTradeListed()
        {
            int listed = -1;
            // Counts real rows only, leaving out the placeholder row.
            openTrades_((f, grid) => listed = grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            Assert.Equal(1, listed);
        }

        [Fact]
        public void Portfolio_Reopened_ShowsTheTradesInTheDefaultViewsColumns()
        {
            string[] shown = null;
            string ticker = null;
            openTrades_((f, grid) => { shown = shown_(grid); ticker = (string)grid.Rows[0].Cells["cntr_code"].Value; });
            Assert.Equal(new[] { "E", "Ticker", "Entry type", "Entry date", "Entry price", "Entry unit", "Last", "Volume", "Change", "GainLoss", "GainLoss%", "LeadTime" }, shown);
            Assert.Equal("ABC", ticker);
        }

        [Fact]
        public void Portfolio_SummaryLink_ShowsTheExitColumns_AndHidesVolumeAndChange()
        {
            string[] shown = null;
            // Compared with the default view, the summary drops Volume and Change and adds XDate,
            // XPrice and XUnit.
            openTrades_((f, grid) => { call_(f, "LinkSummary_Click", null, EventArgs.Empty); shown = shown_(grid); });
            Assert.Equal(new[] { "E", "Ticker", "Entry type", "Entry date", "Entry price", "Entry unit", "Last", "GainLoss", "GainLoss%", "LeadTime", "XDate", "XPrice", "XUnit" }, shown);
        }

        [Fact]
        public void Settings_OkWritesTheSettingsAndKeepsTheSidePanelShown_ResetRestoresTheDefaultsButTheLogin()
        {
            step_ = f =>
            {
                if (!(f is GARDETOR.UI.Component.Settings)) return false;
                find_<TextBox>(f, "TextBoxPriceChgPercHilite").Text = "7";
                find_<Button>(f, "OKButton").PerformClick();
                return true;
            };
            click_("SettingMenuItem");
            Assert.Empty(errors_);
            // The value typed into the dialog must be in settings.xml once the modal click
            // returns.
            Assert.Equal("7", setting_("PriceChgPercHilite"));
            // the pages of the side panel are put in the saved order; the first stays shown
            TabControl pages = find_<TabControl>(get_<TickerView>(form_, "tickerview_"), "TabControl1");
            // The first page of the side panel must stay shown after the pages are reordered.
            Assert.True(pages.SelectedTab.Visible);

            // The login is set before the reset so the test can check that the reset keeps it
            // while PriceChgPercHilite returns to 5.
            new LocalConfig().general.UserEmail = "user@localhost";
            new DefaultSettings().Reset("user@localhost", string.Empty, string.Empty, string.Empty);
            Assert.Equal("5", setting_("PriceChgPercHilite"));
            Assert.Equal("user@localhost", new LocalConfig().general.UserEmail);
        }

        [Fact]
        public void AdvancedScan_AveragesTheVolumeOverTheLastPeriodBars()
        {
            // Three bars of the same day with volumes 100, 200 and 300 and a close of 11, under
            // the end price of 20.
            List<_HLOCInfo> data = new[] { 100, 200, 300 }.Select(v => new _HLOCInfo(DateTime.Today, 10, 12, 9, 11, v, 0)).ToList();
            // Created through reflection from MainForm's assembly by its full type name.
            object scan = Activator.CreateInstance(typeof(MainForm).Assembly.GetType("GARDETOR.Financial.Reader.ScanAsync"));
            // args[3] is passed by reference; Invoke writes its new value back into this array,
            // which is how the average is read.
            object[] args = { new CounterInfo(), data, new ScanAdvInfo { EndPrice = 20, AvgVolPeriod = 2 }, 0.0, null };
            Assert.True((bool)call_(scan, "basicScan_", args));
            // Over the last AvgVolPeriod = 2 bars: (200 + 300) / 2 = 250, so the first bar's 100
            // is left out.
            Assert.Equal(250.0, (double)args[3]);
        }
    }
}
