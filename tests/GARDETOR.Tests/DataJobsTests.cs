/*
 * Runs the reader's data jobs end to end by calling the main form's private menu handlers through
 * reflection, each test in a fresh temporary working folder that its own JobFixture makes current.
 * A timer from the fixture polls the open forms and hands each form of the expected type to a
 * test's work delegate. It closes the form when the delegate returns true and closes message boxes
 * as they appear, so a modal dialog opened by a handler cannot block the test. After each job the
 * tests read back what it wrote: gid files, caches, fundamental XML lists and settings. Several
 * tests build on the import wizard helper, whose tickers the fundamentals and dashboard tests then
 * read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Financial.Reader;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>
    /// The data jobs of the reader (import, synchronise, download, convert, fundamental lists,
    /// quotes, dashboard), run through the main form's own menu handlers in a temporary working
    /// folder, under Xvfb, offline with the server classes in-process. Each dialog is worked and
    /// closed from a timer as it opens.
    /// </summary>
    [Collection("working folder")]
    public class DataJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own
        /// folder; the shared collection keeps these tests from running in parallel with other
        /// classes that change the current directory.
        /// </summary>
        private readonly JobFixture fx_ = new JobFixture("datajobs");

        public DataJobsTests()
        {
            // Naming localhost as ServerUrl makes the proxies run the server classes in-process,
            // as ProxyTests checks, so no remote host is needed.
            fx_.Settings(localhost: true);
        }

        public void Dispose()
        {
            // Stops the fixture's timers, kills the web process if one was started, restores the
            // previous current directory and deletes the temporary folder.
            fx_.Dispose();
        }

        private static object call_(object target, string method, params object[] args)
        {
            // Only instance non-public members declared on the runtime type are found; a wrong
            // name makes GetMethod return null and the Invoke throw, which fails the test.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        private static T field_<T>(object target, string name)
        {
            // The cast throws if the field's value is not a T, so a renamed or retyped control
            // fails loudly.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static T find_<T>(Control form, string name) where T : Control
        {
            // The search covers every nested control, and Single throws unless exactly one control
            // carries the name.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs a menu handler of a new main form; each time a form of type T is open, work is
        /// given it (and closes it when it returns true). Message boxes are answered.
        /// </summary>
        private void run_<T>(string handler, Func<T, bool> work, Action<MainForm> after = null) where T : Form
        {
            // The non-modal watch also sees the main form and any viewer windows. With T = Form
            // and work returning false, every form falls through to the message box check, so only
            // message boxes get closed. A form whose work returns false is offered again on the
            // next tick, 300 ms later.
            Timer timer = fx_.Watch(f =>
            {
                if (f is T && work((T)f))
                    f.Close();
                else if (f.GetType().Name == "MessageBoxForm")
                    f.Close();
            }, 300, modal: false);
            try
            {
                // The main form is never shown. A modal dialog opened by a handler runs its own
                // message loop, which is what lets the timer tick while the handler has not yet
                // returned.
                using (MainForm form = new MainForm(new UserSession(), new RfUserConfInfo()))
                {
                    // Handlers have the (sender, EventArgs) shape; the sender is null.
                    call_(form, handler, null, EventArgs.Empty);
                    // after runs while the form is still alive, so it can call further handlers
                    // and read the form's private fields before the using block disposes it.
                    if (after != null) after(form);
                }
            }
            finally
            {
                // Disposing here, and not only in the fixture, stops this watcher from working the
                // forms of a later run_ in the same test.
                timer.Dispose();
            }
        }

        private string fund_(string file, string xml)
        {
            // A new LocalConfig reads the settings of the current temporary folder; the
            // fundamental lists live in the Fund_DataFolder subfolder of its data folder.
            string folder = Path.Combine(new LocalConfig().folder.DataFolder, AppInfo.Fund_DataFolder);
            Directory.CreateDirectory(folder);
            // Overwrites any earlier file of the same name, so a later call replaces the list.
            File.WriteAllText(Path.Combine(folder, file), xml);
            // The folder is returned so a test can read a saved list back after run_ ends.
            return folder;
        }

        /// <summary>File > End day data import of abc (two days, after the earlier lines given) and xyz into a new egalmeza Test; returns the log.</summary>
        private string importWiz_(params string[] earlier)
        {
            // The earlier lines come first, so with no arguments the file has three lines and with
            // one it has four. The fields are read as ticker, date, open, high, low, close and
            // volume, as the assertions on close 11 and high 13 show.
            File.WriteAllLines("eod.txt", earlier.Concat(new[] { "abc|20240108|10|11|9|10.5|1000", "abc|20240109|10.5|12|10|11|1200", "xyz|20240109|5|5|5|5|10" }));
            string log = null;
            run_<ImportWiz>("MenuEodImport_Click", wiz =>
            {
                // GetFullPath resolves against the temporary current folder, where the file was
                // just written.
                field_<ListBox>(wiz, "SourceListBox").Items.Add(Path.GetFullPath("eod.txt"));
                field_<TextBox>(wiz, "SeparatorTextBox").Text = "|";
                // Test is typed as a new target; its tickers land in the lower-case folder test,
                // where the other tests look for them.
                field_<ComboBox>(wiz, "TargetComboBox").Text = "Test";
                // The log is read right after the click returns, so the import must be finished by
                // then.
                field_<Button>(wiz, "ImportButton").PerformClick();
                log = field_<TextBox>(wiz, "LogTextBox").Text;
                // Returning true closes the wizard, which ends the modal call inside the handler.
                return true;
            });
            // Stays null if the wizard never opened.
            return log;
        }

        [Fact]
        public void ImportData_ThroughTheWizard_WritesTheTickersAndTheSummaryOfTheNewEgalmeza()
        {
            string log = importWiz_();
            // With no earlier lines there are three lines, all of them valid.
            Assert.Contains("Total line(s): 3 Invalid line(s): 0", log);
            string exch = Path.Combine(new LocalConfig().folder.DataFolder, "test");
            Assert.True(File.Exists(Path.Combine(exch, "tickers", "abc.gid")));
            Assert.True(File.Exists(Path.Combine(exch, "tickers", "xyz.gid")));
            GidCache cache = new GidCache(0, exch);
            // The summary is keyed by the upper-cased ticker. Its last value is the close of the
            // later day, 11.
            Assert.Equal(11, cache.SummaryList["ABC"].Last_val);
            // One daily bar for each of abc's two dates.
            Assert.Equal(2, cache.GetData("ABC", DataPeriod.dpDaily).Count);
            // The separator typed into the wizard is kept in the settings.
            Assert.Equal("|", new LocalConfig().folder.ImportColSeparator);
        }

        [Fact]
        public void FredSynchronise_OfflineServer_ReportsNoFilesAndEndsSynchronised()
        {
            string status = null;
            int ticks = 0;
            run_<FredDownload>("FredSyncMenuItem_Click", dlg =>
            {
                // the window manager's activation starts the synchronisation (Xvfb runs none)
                call_(dlg, "FredDownload_Activated", dlg, EventArgs.Empty);
                status = field_<Label>(dlg, "StatusLabel").Text;
                // The work runs on every tick until the status leaves its placeholder text, or for
                // at most eleven ticks (about 3.3 s at 300 ms). A synchronisation that never
                // reports therefore still closes the dialog, and the assertion fails instead of
                // hanging the test.
                return status != "<Synchronization status>" || ++ticks > 10;
            });
            Assert.Equal("End day data synchronized", status);
        }

        [Fact]
        public void EodDownload_FromTheMenu_RunsAsADialogThatListsThePackagesOffline()
        {
            int rows = -1;
            run_<GARDETOR.UI.Financial.EodDownload>("MenuEodDownload_Click", dlg =>
            {
                // Offline there are no packages, so the grid is empty; rows would stay -1 if the
                // dialog never opened.
                rows = field_<DataGridView>(dlg, "gridView").Rows.Count;
                return true;
            });
            // the modal dialog came up (its images load) before the handler returned
            Assert.Equal(0, rows);
        }

        [Fact]
        public void ConvertRawData_TurnsEachTextLineIntoAFlatGidAndIndexesThem()
        {
            LocalConfig config = new LocalConfig();
            Directory.CreateDirectory(config.folder.DataFolder);
            // One raw line: a header segment and one bar segment, each ended by a semicolon. The
            // assertions below read the header as the file name 1832, stock number 7, and year
            // high and low 12.5,9.
            File.WriteAllText(Path.Combine(config.folder.DataFolder, "raw.txt"), "1832.SE.KL,7,12.5,9;20240108,10,11,9,10.5,1000;\n");
            string message = null;
            using (ConvertRawData convert = new ConvertRawData())
            {
                // The completion message is captured so it can be checked once the conversion has
                // run.
                convert.ProcessCompleteEvent += m => message = m;
                convert.Execute("user");
                // the window manager's activation starts the conversion (Xvfb runs none)
                call_(convert, "ConvertRawData_Activated", convert, EventArgs.Empty);
            }
            Assert.Equal("Decompression of raw data completed", message);
            // The raw text file is used up by the conversion.
            Assert.False(File.Exists(Path.Combine(config.folder.DataFolder, "raw.txt")));
            // Load returns the deserialised object, which is cast back to its own type.
            CounterArrSerializer gid = (CounterArrSerializer)new CounterArrSerializer().Load(Path.Combine(config.folder.DataFolder, "1832.gid"));
            Assert.Equal("7", gid.Stock_no);
            Assert.Equal("12.5,9", gid.YrHighLow);
            Assert.True(File.Exists(config.folder.IndexFile));
        }

        [Fact]
        public void FinancialUpdates_Download_WritesTheForexEgalmezaAndTickerListsTheServerSends()
        {
            // the download address is a setting: the web pages' stand-in on this machine answers it from its folder
            string store = fx_.Web();
            // The store holds the forex list, the egalmeza list and test.xml, the ticker list of
            // the egalmeza TEST listed in egalmeza.xml.
            File.WriteAllText(Path.Combine(store, "forex.xml"), "<list by=\"admin\" stamp=\"20240101000000\">\n<RfForexInfo index=\"0\"><Id>1</Id><Fxcode>USD</Fxcode><Fxdesc>US dollar</Fxdesc></RfForexInfo>\n</list>");
            File.WriteAllText(Path.Combine(store, "egalmeza.xml"), "<list by=\"admin\" stamp=\"20240101000000\"><CustomEgalmezaInfo index=\"0\"><Id>1</Id><ExCode>TEST</ExCode><ExDesc>Test egalmeza</ExDesc></CustomEgalmezaInfo></list>");
            File.WriteAllText(Path.Combine(store, "test.xml"), "<list by=\"admin\" stamp=\"20240101000000\"><CounterFundInfo index=\"0\"><Cntr_code>ABC</Cntr_code><Profile>A test company</Profile></CounterFundInfo></list>");
            string log = null;
            run_<CheckDataUpdate>("FinancialUpdateMenuItem_Click", dlg =>
            {
                // The button is found by its caption among the dialog's direct controls; Single
                // fails if that caption is missing or appears twice.
                dlg.Controls.OfType<Button>().Single(b => b.Text == "Download").PerformClick();
                // Every log item is joined into one string so the check below sees them all.
                log = string.Join("\n", dlg.Controls.OfType<ListBox>().Single().Items.Cast<object>());
                return true;
            });
            // No log line may contain the word failed.
            Assert.DoesNotContain("failed", log);
            string folder = Path.Combine(new LocalConfig().folder.DataFolder, AppInfo.Fund_DataFolder);
            Assert.Equal("USD", new RfForexList("user", File.ReadAllText(Path.Combine(folder, "forex.xml"))).List.Single().Fxcode);
            Assert.Equal("TEST", new RfEgalmezaList("user", File.ReadAllText(Path.Combine(folder, "egalmeza.xml"))).List.Single().ExCode);
            Assert.Equal("A test company", new CounterFundList("user", File.ReadAllText(Path.Combine(folder, "test.xml"))).List.Single().Profile);
            // Download time is stamped with the current time; a one-minute window allows for the
            // run time of the test.
            Assert.True((DateTime.Now - new LocalConfig().general.FundLastDownload).TotalMinutes < 1);
        }

        [Fact]
        public void FundamentalLists_ShowTheEgalmezasAndForexes_AndTickerEditsAreSavedAndSubmitted()
        {
            // Both variables are set inside after and used once run_ has returned.
            string folder = null, store = null;
            // before the lists are downloaded the viewer only says so; it opens once they are there
            run_<Form>("EgalmezaMenuItem_Click", f => false, form =>
            {
                fund_("egalmeza.xml", "<list by=\"admin\" stamp=\"20240101000000\"><CustomEgalmezaInfo index=\"0\"><Id>1</Id><ExCode>TEST</ExCode><ExDesc>Test egalmeza</ExDesc><RegionCode>US</RegionCode><Row_state /><Lastcode /></CustomEgalmezaInfo></list>");
                folder = fund_("forex.xml", "<list by=\"admin\" stamp=\"20240101000000\"><RfForexInfo index=\"0\"><Id>1</Id><Fxcode>USD</Fxcode><Fxdesc>US dollar</Fxdesc><Row_state /><Lastcode /></RfForexInfo></list>");
                // Called a second time, now that both lists exist; the first call, from run_,
                // found none.
                call_(form, "EgalmezaMenuItem_Click", null, EventArgs.Empty);
                DataViewer egalmeza = field_<DataViewer>(form, "egalmezav_");
                Assert.True(egalmeza.Visible);
                // Columns of the viewer's DataSet use the lower-case field names of the list.
                Assert.Equal("TEST", field_<DataSet>(egalmeza, "ds_").Tables[0].Rows[0]["excode"]);

                call_(form, "ForexMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("USD", field_<DataSet>(field_<DataViewer>(form, "forexv_"), "ds_").Tables[0].Rows[0]["fxcode"]);

                call_(form, "TickerMenuItem_Click", null, EventArgs.Empty);
                DataViewer tickers = field_<DataViewer>(form, "tickerfund_");
                // The View menu has one item per egalmeza, named by its code. Its text shows the
                // description as "Test Egalmeza" followed by "(0)".
                ToolStripItem test = field_<ToolStripMenuItem>(tickers, "ViewMenuItem").DropDownItems.Cast<ToolStripItem>().Single(i => i.Name == "TEST");
                Assert.Equal("TEST - Test Egalmeza (0)", test.Text);
                // Choosing the item loads that egalmeza's tickers into the viewer table.
                call_(tickers, "item_Click", test, EventArgs.Empty);
                DataTable table = field_<DataSet>(tickers, "ds_").Tables[0];
                // The row is added straight to the DataTable, not through the grid.
                DataRow row = table.NewRow();
                row["cntr_code"] = "ABC";
                row["profile"] = "A test company";
                table.Rows.Add(row);
                // Save writes test.xml in the fund folder; it is read back after run_.
                call_(tickers, "SaveItem_Click", null, EventArgs.Empty);

                // Submit posts the change log to the web pages (their stand-in on this machine), which keep it
                store = fx_.Web();
                // Submit opens SendHttp forms that would wait for activation. This extra timer
                // raises OnActivated on each one every 200 ms while SubmitItem_Click runs.
                Timer activate = new Timer { Interval = 200 };
                activate.Tick += delegate
                {
                    foreach (SendHttp send in Application.OpenForms.OfType<SendHttp>().ToList())
                        call_(send, "OnActivated", EventArgs.Empty);   // as the window manager would
                };
                activate.Start();
                call_(tickers, "SubmitItem_Click", null, EventArgs.Empty);
                activate.Dispose();
            });
            CounterFundList saved = new CounterFundList("user", File.ReadAllText(Path.Combine(folder, "test.xml")));
            Assert.Equal("A test company", saved.List.Single(t => t.Cntr_code == "ABC").Profile);
            // No change log is left waiting locally once the submit has posted it.
            Assert.Equal(0, SendHttpAgent.GetLogFileCount(new LocalConfig()));
            // Single requires exactly one posted log in the store.
            Assert.Contains("A test company", File.ReadAllText(Directory.GetFiles(store, "log_*.xml").Single()));
        }

        [Fact]
        public void TickerFundamentals_OfAnEgalmezaCodedInUpperCase_ShowThePricesTheWizardImportedIntoItsFolder()
        {
            // The wizard puts abc and xyz into the folder test, while the egalmeza list names it
            // TEST.
            importWiz_();
            fund_("egalmeza.xml", "<list by=\"admin\" stamp=\"20240101000000\"><CustomEgalmezaInfo index=\"0\"><Id>1</Id><ExCode>TEST</ExCode><ExDesc>Test egalmeza</ExDesc></CustomEgalmezaInfo></list>");
            fund_("test.xml", "<list by=\"admin\" stamp=\"20240101000000\"><CounterFundInfo index=\"0\"><Cntr_code>ABC</Cntr_code><Profile>A test company</Profile></CounterFundInfo></list>");
            run_<Form>("TickerMenuItem_Click", f => false, form =>
            {
                call_(form, "TickerMenuItem_Click", null, EventArgs.Empty);
                DataViewer tickers = field_<DataViewer>(form, "tickerfund_");
                // DropDownItems indexed by a string finds the item by its Name, here the code
                // TEST.
                call_(tickers, "item_Click", field_<ToolStripMenuItem>(tickers, "ViewMenuItem").DropDownItems["TEST"], EventArgs.Empty);
                DataTable table = field_<DataSet>(tickers, "ds_").Tables[0];
                // abc's last day: close 11 and volume 1200, stored as decimals.
                Assert.Equal(new object[] { 11m, 1200m }, new[] { table.Rows[0]["last_val"], table.Rows[0]["volume_val"] });
                // the look-up for a ticker the user adds (dataGrid1_RowsAdded) finds its prices too
                MethodInfo get = typeof(DataViewer).Assembly.GetType("GARDETOR.UI.Component.TickerFundEx").GetMethod("Get");
                // xyz's only bar closes at 5, found through the upper-case code TEST.
                Assert.Equal(5, ((CounterInfo)get.Invoke(null, new object[] { "TEST", "XYZ" })).Last_val);
                tickers.Close();
            });
            // the viewer made no second folder of the egalmeza beside the wizard's
            Assert.Equal(new[] { "test" }, CacheFactory.NamedFolders);
        }

        [Fact]
        public void Quotes_OpensOneQuotesTab()
        {
            // Work returns false, so the main form stays open and only message boxes are closed.
            run_<Form>("QuotesMenuItem_Click", f => false, form =>
            {
                call_(form, "QuotesMenuItem_Click", null, EventArgs.Empty);
                TabControl tabs = find_<TabControl>(form, "MainTabControl");
                List<Quotes> quotes = tabs.TabPages.Cast<TabPage>().SelectMany(p => p.Controls.OfType<Quotes>()).ToList();
                // Each page is searched for Quotes controls; exactly one must exist.
                Assert.Single(quotes);
                Assert.Equal("Quotes", tabs.SelectedTab.Text.Trim());
                // KillThread is called before run_ disposes the main form.
                quotes[0].KillThread();
            });
        }

        [Fact]
        public void Dashboard_AfterAnImportThroughTheWizard_ListsTheMostActiveAndTheAdvancingTickersOfTheEgalmeza()
        {
            // a bar a week earlier opens abc's week high and low windows
            importWiz_("abc|20240102|9|13|8|9.5|900");
            // The saved choice makes the dashboard open on the most active list.
            new LocalConfig().dashb.SelectedMenu = "esActive";
            run_<Form>("MenuDashboard_Click", f => false, form =>
            {
                GARDETOR.UI.Financial.DashboardNew dashboard = field_<GARDETOR.UI.Financial.DashboardNew>(form, "dashboard_");
                // The title shows the folder test and a row count of 2: both tickers traded on the
                // last day.
                Assert.Equal("Dashboard summary - test (2)", dashboard.Text);
                // a list shorter than its limit is shown whole: abc went up, xyz has one day
                field_<ComboBox>(dashboard, "summaryComboBox_").SelectedItem = EgalmezaSummary.esAdvances;
                // Advances leaves 1: abc rose from 10.5 to 11, while xyz has only one day.
                Assert.Equal("Dashboard summary - test (1)", dashboard.Text);
                // the custom-week high of the wizard's summary is kept: abc's 13 (the weeks before this one) is above its last, so only xyz is at its high
                GARDETOR.UI.Financial.GlacialListEx list = field_<GARDETOR.UI.Financial.GlacialListEx>(dashboard, "glacialList");
                // The value in the customweekhi column of the first row is checked.
                Assert.Equal("13", field_<GARDETOR.UI.Financial.GlacialViewEx>(dashboard, "view_").Get(GARDETOR.UI.Financial.PriceE.customweekhi, list.Items[0]));
                field_<ComboBox>(dashboard, "summaryComboBox_").SelectedItem = EgalmezaSummary.esCustomWeekHigh;
                Assert.Equal("Dashboard summary - test (1)", dashboard.Text);
                dashboard.Close();
            });
        }

        [Fact]
        public void ImportData_ALineDatedOnADayItsMonthLacks_IsCountedInvalidAndTheOthersAreImported()
        {
            // 20240230 does not exist, since February 2024 has 29 days.
            string log = importWiz_("abc|20240230|9|13|8|9.5|900");
            Assert.Contains("Total line(s): 4 Invalid line(s): 1", log);
            // Still two daily bars for ABC: the invalid line added none.
            Assert.Equal(2, new GidCache(0, Path.Combine(new LocalConfig().folder.DataFolder, "test")).GetData("ABC", DataPeriod.dpDaily).Count);
        }

        [Fact]
        public void EgalmezaList_SavedFromItsViewerTable_ReadsBack()
        {
            fund_("egalmeza.xml", "<list by=\"admin\" stamp=\"20240101000000\"><CustomEgalmezaInfo index=\"0\"><Id>1</Id><ExCode>TEST</ExCode><ExDesc>Test egalmeza</ExDesc></CustomEgalmezaInfo></list>");
            EgalmezaViewer viewer = new EgalmezaViewer();
            // Saving the viewer's own table of the loaded list must succeed.
            Assert.True(viewer.Save(viewer.Data.Tables[0]));
            // List reflects the single saved egalmeza.
            Assert.Equal("TEST", viewer.List.Single().ExCode);
        }

        /// <summary>Loads the MetaStock folder "meta" and adds each symbol with a bar closing at close, close + 1, ...; saves when any is given.</summary>
        private static GARDETOR.UI.Financial.MetaList meta_(float close, params string[] symbols)
        {
            // The folder meta is relative to the temporary current folder.
            GARDETOR.UI.Financial.MetaList list = new GARDETOR.UI.Financial.MetaList("meta");
            list.Load();
            for (int i = 0; i < symbols.Length; i++)
            {
                list.Add(symbols[i], symbols[i], GARDETOR.UI.Financial.Periodicity.Day);
                // Every symbol gets one bar dated 9 January 2024 whose close is close + i, so with
                // close 1, ABC closes at 1 and XYZ at 2.
                list[symbols[i]].Add(new DateTime(2024, 1, 9), 1, 1, 1, close + i, 100);
            }
            // With no symbols the list is only loaded; meta_(0) is how the tests read the folder
            // back.
            if (symbols.Length > 0) list.Save(false);
            return list;
        }

        [Fact]
        public void MetaStockFolder_SavedWithTwoSymbols_LoadsBothWithTheirBars()
        {
            meta_(1, "ABC", "XYZ").Dispose();
            GARDETOR.UI.Financial.MetaList list = meta_(0);
            Assert.Equal(2, list.Count);
            // XYZ was the second symbol: 1 + 1 = 2.
            Assert.Equal(2, list["XYZ"][0][GARDETOR.UI.Financial.TickerDataType.Close]);
            list.Dispose();
        }

        [Fact]
        public void MetaStockFolder_ASymbolAddedAfterAReload_KeepsTheBarsOfTheOthers()
        {
            meta_(1, "ABC").Dispose();
            // This call loads the folder, which already holds ABC, before adding XYZ at 2 + 0, so
            // its save must keep ABC's bar.
            meta_(2, "XYZ").Dispose();
            GARDETOR.UI.Financial.MetaList list = meta_(0);
            Assert.Equal(1, list["ABC"][0][GARDETOR.UI.Financial.TickerDataType.Close]);
            Assert.Equal(2, list["XYZ"][0][GARDETOR.UI.Financial.TickerDataType.Close]);
            list.Dispose();
        }
    }
}
