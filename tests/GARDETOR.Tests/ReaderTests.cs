using System;
using System.IO;
using System.Linq;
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
    /// The program's start (AppStartup: DefaultSettings, then MainForm offline) in a temporary
    /// working folder, under Xvfb.
    /// </summary>
    public class ReaderTests : IDisposable
    {
        private readonly string cwd_ = Directory.GetCurrentDirectory();
        private readonly string dir_ = Path.Combine(Path.GetTempPath(), "reader" + Guid.NewGuid().ToString("N"));

        public ReaderTests()
        {
            Directory.CreateDirectory(dir_);
            Directory.SetCurrentDirectory(dir_);
            new DefaultSettings().Create();
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(cwd_);
            Directory.Delete(dir_, true);
        }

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
                Assert.Equal("Status: Offline Mode", find_<StatusBar>(form, "statusBar1").Panels[2].Text);
            }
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
                    config = new LocalConfig();
                    Assert.Equal(string.Empty, config.prop.AppRegisterKey);
                    Assert.Equal("0123456789ABCDEF0123456789ABCDEF", config.prop.AppRegisterBak);
                    Assert.NotEqual(UserType.utFRstandard, LocalConfig.LogonUserType);
                }
            }
            finally
            {
                closer.Dispose();
            }
            Assert.False(LocalConfig.isValidated);
        }
    }
}
