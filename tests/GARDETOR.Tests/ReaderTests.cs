/*
 * Tests of the program's start-up and of its indicator plug-in, each run in its own temporary
 * working folder. The constructor makes that folder current and writes default settings, and
 * Dispose restores the old folder and deletes the temporary one. The first two tests open MainForm
 * and check its menus, its status bar and what it does with a stored key. The third copies the
 * built plug-in into the folder, loads it through PluginManager and runs one indicator over a
 * rising series.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Financial.Reader;
using GARDETOR.Model.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>
    /// The program's start (AppStartup: DefaultSettings, then MainForm offline) and the indicator
    /// plug-in it loads, in a temporary working folder, under Xvfb.
    /// </summary>
    public class ReaderTests : IDisposable
    {
        /// <summary>
        /// Saved so Dispose can return to it; every test here changes the process-wide current
        /// directory.
        /// </summary>
        private readonly string cwd_ = Directory.GetCurrentDirectory();
        /// <summary>
        /// The GUID makes the name unique, and xUnit builds a new instance for each test, so tests
        /// never share a folder.
        /// </summary>
        private readonly string dir_ = Path.Combine(Path.GetTempPath(), "reader" + Guid.NewGuid().ToString("N"));

        public ReaderTests()
        {
            Directory.CreateDirectory(dir_);
            // From here on, relative paths such as "settings.xml" and "plugins" resolve inside the
            // temporary folder.
            Directory.SetCurrentDirectory(dir_);
            new DefaultSettings().Create();
        }

        public void Dispose()
        {
            // Restored first so the folder being deleted is no longer the current directory.
            Directory.SetCurrentDirectory(cwd_);
            Directory.Delete(dir_, true);
        }

        /// <summary>
        /// Searches nested controls too; Single throws when the name matches no control or more
        /// than one, which fails the test.
        /// </summary>
        private static T find_<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void Start_BuildsMenusAndOfflineStatus_WithTheGateClosed()
        {
            Assert.True(File.Exists("settings.xml"));
            using (MainForm form = new MainForm(new UserSession(), new RfUserConfInfo()))
            {
                MenuStrip menu = find_<MenuStrip>(form, "mainMenu1");
                Assert.Equal(new[] { "&File", "&View", "&Tools", "&Options", "Plug-in", "&Windows", "&Help" },
                    menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                // The third panel of the status bar holds the connection state.
                Assert.Equal("Status: Offline Mode", find_<StatusBar>(form, "statusBar1").Panels[2].Text);

                // the chart pop-up: range menu merged under "Range", quick menus at the top level
                Menu.MenuItemCollection popup = find_<Control>(form, "MainTabControl").ContextMenu.MenuItems;
                Assert.Equal(new[] { "1 month", "3 months", "6 months", "1 year", "2 years", "All" },
                    popup.Cast<MenuItem>().Single(m => m.Text == "Range").MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray());
                // Where keeps the pop-up's order, so this also requires EditInd before CloseInd,
                // each appearing once.
                Assert.Equal(new[] { "EditInd", "CloseInd" },
                    popup.Cast<MenuItem>().Select(m => m.Name).Where(n => n == "EditInd" || n == "CloseInd").ToArray());
            }
            // The static flag stays unset after an offline start with no key.
            Assert.False(LocalConfig.isValidated);
        }

        [Fact]
        public void Start_WithAKeyNotIssuedForThisMachine_MovesItAsideAndStaysFree()
        {
            LocalConfig config = new LocalConfig();
            config.general.UserEmail = "user@localhost";
            config.prop.AppRegisterKey = "0123456789ABCDEF0123456789ABCDEF";

            // initSession_ tells the user of the reset in a message box; it is closed as it opens.
            Timer closer = new Timer { Interval = 200 };
            // Each tick closes every open form except MainForm, which takes down the message box.
            closer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm)).ToList())
                    f.Close();
            };
            closer.Start();
            try
            {
                using (new MainForm(new UserSession(), new RfUserConfInfo()))
                {
                    // A fresh LocalConfig reads back the settings as the form left them.
                    config = new LocalConfig();
                    Assert.Equal(string.Empty, config.prop.AppRegisterKey);
                    // The key is expected unchanged in the backup field.
                    Assert.Equal("0123456789ABCDEF0123456789ABCDEF", config.prop.AppRegisterBak);
                    Assert.NotEqual(UserType.utFRstandard, LocalConfig.LogonUserType);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the timer cannot outlive the test.
                closer.Dispose();
            }
            Assert.False(LocalConfig.isValidated);
        }

        [Fact]
        public void IndicatorPlugin_InThePluginFolder_IsLoadedAndComputesTheElliotWaveOscillator()
        {
            // the build puts the plug-in into the program's plug-in folder (bin/plugins)
            string built = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "bin", "plugins", "GARDETOR.Plugin.Indicator.dll");
            Directory.CreateDirectory("plugins");
            // The copy lands at the indicator path LocalConfig gives inside the temporary folder's
            // plug-in folder.
            File.Copy(built, new LocalConfig().folder.PluginIndicator);

            PluginManager pmanager = new PluginManager(new LocalConfig().folder.PluginFolder, false);
            pmanager.Start();
            try
            {
                // Only entries with Id 256 or above are compared, and they must be exactly these
                // three names in this order.
                Assert.Equal(new[] { "EOsc", "EWOsc", "SRSI" },
                    new IndicatorEx(pmanager).Get().Where(i => i.Id >= 256).Select(i => i.DisplayName).ToArray());

                List<_HLOCInfo> data = new List<_HLOCInfo>();
                // Forty daily bars in which every price field equals the bar index, so closes rise
                // by 1 a bar.
                for (int i = 0; i < 40; i++)
                    data.Add(new _HLOCInfo(DateTime.Today.AddDays(i), i, i, i, i, 100, 0));
                IndicatorPluginBg plugin = new IndicatorPluginBg(pmanager, "GARDETOR.Model.Financial.ElliotWOsc");
                plugin.Data = data;
                plugin.Initialize();
                // Bars 1 to 38 are calculated, each with its neighbours, so the first and last
                // bars serve only as neighbours.
                for (int i = 1; i < data.Count - 1; i++)
                    plugin.Calculate(i, data[i - 1], data[i], data[i + 1]);
                // At bar 38, SMA(5) of closes 34 to 38 is 36 and SMA(35) of closes 4 to 38 is 21,
                // giving 15.
                plugin.Finalize_();
                // closes rising by 1 a bar: SMA(5) - SMA(35) is 15 wherever the slow average exists
                Assert.Equal(15, plugin.EndValue[0], 3);
            }
            finally
            {
                // Paired with Start in finally, so the plug-in manager is stopped even when the
                // test fails.
                pmanager.Stop();
            }
        }
    }
}
