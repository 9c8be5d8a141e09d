/*
 * The tests drive the main form and its dialogs as a user would, reaching private fields and event
 * handlers through reflection. The constructor prepares each test's folder and installs a watcher
 * that handles every form the program opens. A form whose type name is a key in dialogs_ is handed
 * to that test's job. Other forms have their text recorded in said_ and are given answer_, so
 * said_ is what the program told the user. A test must register its dialog jobs before the click
 * that opens the dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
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
    /// The program's own jobs: a second start, exit and restart, logon, the Help menu, the tray and
    /// the side panel, run as a user runs them in a temporary working folder with one imported
    /// ticker and the servers in-process (ServerUrl localhost). The licence gates stay closed.
    /// </summary>
    public class AppJobsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own fixture, and
        /// Dispose releases it.
        /// </summary>
        private readonly JobFixture fx_ = new JobFixture("appjobs");
        /// <summary>
        /// Holds the text of each form the watcher answered, in order; tests that expect the
        /// program to stay silent assert that it is empty.
        /// </summary>
        private readonly List<string> said_ = new List<string>();
        /// <summary>
        /// One-shot jobs keyed by form type name; an entry serves a single opening of that dialog.
        /// </summary>
        private readonly Dictionary<string, Action<Form>> dialogs_ = new Dictionary<string, Action<Form>>();
        /// <summary>
        /// Cancel by default, so a question such as the exit prompt is declined unless a test sets
        /// OK first.
        /// </summary>
        private DialogResult answer_ = DialogResult.Cancel;

        public AppJobsTests()
        {
            fx_.Settings(localhost: true);
            // An empty local.config is written before any LocalConfig is created in this folder.
            File.WriteAllText("local.config", string.Empty);
            new LocalConfig().chart.ChartInfoHide = true;
            JobFixture.ResetCaches();
            fx_.ImportAbc();

            // a dialog named in dialogs_ is handed to its job; message boxes are read and answered
            fx_.Watch(f =>
            {
                Action<Form> job;
                if (dialogs_.TryGetValue(f.GetType().Name, out job))
                {
                    // The entry is removed before the job runs, so a job may register a new job
                    // for the next opening of the same dialog, as the logon test does.
                    dialogs_.Remove(f.GetType().Name);
                    job(f);
                    return;
                }
                // While any job is still waiting, forms other than message boxes are neither
                // recorded nor answered, so a form that opens ahead of the awaited dialog is not
                // closed by answer_.
                if (dialogs_.Count > 0 && !f.GetType().Name.StartsWith("MessageBox")) return;
                said_.Add(JobFixture.Said(f));
                // Setting DialogResult on a modal form closes it with that result.
                f.DialogResult = answer_;
            });
        }

        public void Dispose()
        {
            fx_.Dispose();
        }

        /// <summary>
        /// With a wrong field name GetField returns null and the call throws
        /// NullReferenceException; a wrong T throws InvalidCastException.
        /// </summary>
        private static T get_<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Calls a private handler with the object itself as sender and EventArgs.Empty, as if its
        /// event had fired; the handler must take (object, EventArgs).
        /// </summary>
        private static void invoke_(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { o, EventArgs.Empty });
        }

        /// <summary>
        /// Each call builds a new main form with a fresh session and user info and shows it;
        /// callers dispose it with using, or close it through the Exit menu.
        /// </summary>
        private static MainForm start_()
        {
            MainForm form = new MainForm(new UserSession(), new RfUserConfInfo());
            form.Show();
            return form;
        }

        [Fact]
        public void SecondInstance_IsToldTheFirstIsRunning_AndStops()
        {
            // The first call in the process succeeds. The second is refused and raises exactly one
            // message, which Single checks.
            MethodInfo check = typeof(MainForm).Assembly.GetType("GARDETOR.Financial.Reader.AppStartup")
                .GetMethod("checkAppMutex_", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.True((bool)check.Invoke(null, null));
            Assert.False((bool)check.Invoke(null, null));
            Assert.StartsWith("N Financial Reader is activated.", said_.Single());
        }

        [Fact]
        public void Exit_AsksOnce_KeepsWindowNotesAndHistory_AndTheNextStartRestoresThem()
        {
            // The history view is switched on before the form starts, and the test checks that its
            // value survives exit and a new start.
            LocalConfig config = new LocalConfig();
            config.general.isHistoryVw = true;
            config.general.HistoryVwValue = "0.abc";

            MainForm form = start_();
            form.Location = new Point(40, 30);
            form.Size = new Size(900, 650);
            // the side panel and the notes panel are toggled by their strips
            invoke_(form, "LRightPanel_Click");
            Assert.False(get_<Panel>(form, "LMainPanel").Visible);
            invoke_(form, "LRightPanel_Click");
            Assert.True(get_<Panel>(form, "LMainPanel").Visible);
            invoke_(form, "NotesTPanel_Click");
            Assert.True(get_<SplitContainer>(form, "ChartSplitContainer").Panel2Collapsed);

            // OK accepts the exit question; the said_ check then proves that it was asked exactly
            // once.
            answer_ = DialogResult.OK;
            get_<ToolStripMenuItem>(form, "ExitMenuItem").PerformClick();
            Assert.True(form.IsDisposed);
            Assert.Equal(new[] { "Close application now ?" }, said_);

            config = new LocalConfig();
            // The stored position is x;y;width;height, the values set above: 40, 30, 900 and 650.
            Assert.Equal("40;30;900;650", config.prop.AppPosition);
            Assert.True(config.chart.NotesIsMinimize);
            Assert.Equal("0.abc", config.general.HistoryVwValue);
            // A second form, started in the same folder, has to restore the bounds, the collapsed
            // notes panel and the history view from the saved config.
            using (MainForm again = start_())
            {
                Assert.Equal(new Rectangle(40, 30, 900, 650), again.Bounds);
                Assert.True(get_<SplitContainer>(again, "ChartSplitContainer").Panel2Collapsed);
                Assert.Equal("0.abc", get_<TickerView>(again, "tickerview_").HistoryView.ViewToString());
            }
        }

        [Fact]
        public void Connect_RemembersTheUser_IsRefusedByTheInProcessServer_AndDisconnectStaysOffline()
        {
            bool open = false;
            string status = null;
            dialogs_["LogonForm"] = f =>
            {
                // The first job fills in the logon dialog and connects; its status label is read
                // while the dialog is still open.
                get_<TextBox>(f, "EmailTextBox").Text = "user@localhost";
                get_<TextBox>(f, "PasswordTextBox").Text = "secret";
                get_<CheckBox>(f, "RememberCheckbox").Checked = true;
                get_<Button>(f, "ButtonConnect").PerformClick();
                status = get_<Label>(f, "StatusLabel").Text;
                // the refused logon is shown in the dialog, which stays open
                dialogs_["LogonForm"] = g => { open = true; g.Close(); };
            };
            using (MainForm form = start_())
            {
                get_<ToolStripMenuItem>(form, "ConnectMenuItem").PerformClick();
                Assert.True(open);
                Assert.Equal("Connect error: invalid account logon", status);

                LocalConfig config = new LocalConfig();
                Assert.Equal("user@localhost", config.general.UserEmail);
                Assert.Equal("secret", config.general.UserPassword);
                // The password reads back through LocalConfig, yet the plain text "secret" must
                // not occur in settings.xml.
                Assert.DoesNotContain("secret", File.ReadAllText("settings.xml"));
                Assert.False(LocalConfig.isValidated);

                // Disconnect (offered once connected) rebuilds the offline environment
                invoke_(form, "DisconnectMenuItem_Click");
                Assert.Equal("Status: Offline Mode", get_<StatusBar>(form, "statusBar1").Panels[2].Text);
                Assert.Empty(said_);
            }
        }

        [Fact]
        public void About_ForAFreeCopy_OffersBuyNow_AndRegisterIsRefusedByTheLicenceServer()
        {
            fx_.Web();
            string reg = null, registered = null;
            int files = 0;
            dialogs_["About"] = f =>
            {
                reg = get_<Label>(f, "RegLabel").Text;
                files = get_<ListView>(f, "FileListView").Items.Count;
                // BeginInvoke defers the Register click until the About dialog's message loop
                // runs. The Register dialog therefore opens from within About, which is closed
                // once Register returns.
                f.BeginInvoke((MethodInvoker)delegate { invoke_(f, "RegisterLinkLabel_Click"); f.Close(); });
            };
            dialogs_["Register"] = f =>
            {
                invoke_(f, "RegisterButton_Click");
                registered = get_<Label>(f, "StatusLabel").Text;
                f.Close();
            };
            using (MainForm form = start_())
            {
                // The logon type is the free one, which is why Buy Now is available and About
                // reads unregistered.
                Assert.Equal(UserType.utEDFree, LocalConfig.LogonUserType);
                Assert.True(get_<ToolStripMenuItem>(form, "MenuBuyNow").Available);

                get_<ToolStripMenuItem>(form, "AboutMenuItem").PerformClick();
                Assert.Equal("(Unregistered copy)", reg);
                Assert.True(files > 0);
                // the licence server (the web pages' stand-in) refuses: no key is made
                Assert.Equal("Registration failed. The licence server refuses the registration.", registered);
                // After the refusal the config holds no registration key.
                Assert.Equal(string.Empty, new LocalConfig().prop.AppRegisterKey);
                Assert.Empty(said_);
            }
        }

        [Fact]
        public void LicenseAndQuickTips_ShowTheTextsShippedBesideTheProgram()
        {
            // the menus read them from the program's folder: the build puts them beside the program
            // (and the tests), while this process runs from the test host's folder
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            List<string> shown = new List<string>();
            Action<Form> read = f => { shown.Add(f.Text + ": " + get_<TextBox>(f, "ReadmeTextBox").Text); f.Close(); };
            // The job is registered again before the second Execute, as the watcher removes it
            // after one use.
            dialogs_["Readme"] = read;
            new Readme().Execute("License Agreement", Path.Combine(dir, "FR_license.txt"));
            dialogs_["Readme"] = read;
            new Readme().Execute("Quick Tips", Path.Combine(dir, "Readme.txt"));
            Assert.StartsWith("License Agreement: N Financial Reader - License agreement", shown[0]);
            Assert.Contains("Help > About > Register", shown[0]);
            Assert.StartsWith("Quick Tips: N Financial Reader - Quick tips", shown[1]);
            Assert.Contains("File > End day data import...", shown[1]);
        }

        [Fact]
        public void Tray_MinimisingHidesTheWindowBehindTheTrayIcon_AndRestoreBringsItBack()
        {
            // a window is minimised by the window manager, and Xvfb runs none: one runs for this test
            Process wm = Process.Start(new ProcessStartInfo("openbox") { UseShellExecute = false });
            try
            {
                using (MainForm form = start_())
                {
                    NotifyIcon tray = get_<NotifyIcon>(form, "notifyIcon");
                    // The check runs up to 100 times, 100 ms apart (about 10 seconds), pumping
                    // messages in between. It stops early once done returns true; a timeout does
                    // not fail by itself, but the asserts after it do.
                    Action<Func<bool>> wait = done => { for (int i = 0; i < 100 && !done(); i++) { Application.DoEvents(); Thread.Sleep(100); } };
                    // minimised again till the window manager, once up, takes it
                    wait(() => { if (form.Visible) form.WindowState = FormWindowState.Minimized; return !form.Visible; });
                    Assert.False(form.Visible);
                    Assert.True(tray.Visible);

                    // Restore from the tray menu has to show the window again, hide the tray icon
                    // and leave the window in the normal state.
                    get_<MenuItem>(form, "NotifyRestoreMenuItem").PerformClick();
                    wait(() => form.WindowState == FormWindowState.Normal);
                    Assert.True(form.Visible);
                    Assert.False(tray.Visible);
                    Assert.Equal(FormWindowState.Normal, form.WindowState);
                }
            }
            finally
            {
                // The window manager is killed if it is still running, so it cannot outlive the
                // test.
                if (!wm.HasExited) wm.Kill();
            }
        }

        [Fact]
        public void SidePanel_ListsTickersWithPrices_FavouritesScanResultsPortfolios_AndReadsTheFolderFundamentals()
        {
            // A scan list holding only "abc;" makes one scan result, hence "Scan result (1)"
            // further down.
            new AScanSettings().WriteData("test", "ScanData", "abc;");
            int id;
            PortHandler port = new PortHandler(new UserSession());
            // A portfolio named Growth is added in folder test, in USD, and a trade in ABC is
            // saved to it, giving the one child node checked below.
            Assert.True(port.Add("Growth", "test", "USD", string.Empty, out id));
            JobFixture.SaveAbcTrade(port);
            // A fundamentals file for folder test, listing only ABC, is written under
            // data/fund_data.
            Directory.CreateDirectory(Path.Combine("data", "fund_data"));
            CounterFundList funds = new CounterFundList(string.Empty);
            funds.List.Add(new CounterFundInfo { Cntr_code = "ABC" });
            File.WriteAllText(Path.Combine("data", "fund_data", "test.xml"), funds.Value);

            using (MainForm form = start_())
            {
                TickerView view = get_<TickerView>(form, "tickerview_");
                ListView tickers = get_<ListView>(view, "TickerListView");
                // the price columns come from summary.xml, not "[new]"
                Assert.Equal(new[] { "abc", "11.00" }, tickers.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(2).Select(s => s.Text).ToArray());

                tickers.Items[0].Selected = true;
                invoke_(view, "addToFavoriteToolStripMenuItem_Click");
                // The favourite is stored as the ticker list "abc;" under Watchlist and shown as
                // the single favourites item.
                Assert.Equal("abc;", new AScanSettings().GetData("test", "Watchlist"));
                Assert.Equal("abc", get_<ListView>(view, "ListViewFav").Items.Cast<ListViewItem>().Single().Text);

                Assert.Equal("Scan result (1)", get_<TabPage>(view, "TabPageScan").Text);
                TreeNode growth = ((TreeView)get_<Control>(view, "portViewControl1").Controls[0]).Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Growth", "ABC" }, new[] { growth.Text, growth.Nodes[0].Text });

                // a folder change loads the folder's fundamentals
                form.GetType().GetMethod("tickerview__OnFolderChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { 0 });
                // Folder 0 loads test.xml, so the exchange cache then knows ABC.
                Assert.True(get_<ExchCache>(form, "exchcache_").isFound("ABC"));
                Assert.Empty(said_);
            }
        }
    }
}
