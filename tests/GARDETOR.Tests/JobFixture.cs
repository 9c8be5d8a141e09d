using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Proxy.Metabase;
using GARDETOR.UI.Component;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>
    /// The set-up the job tests share: a temporary working folder (made current until Dispose, then
    /// deleted), its settings, imported tickers and a timer that works the dialogs as they open.
    /// </summary>
    internal sealed class JobFixture : IDisposable
    {
        private readonly string cwd_ = Directory.GetCurrentDirectory();
        private readonly List<Timer> timers_ = new List<Timer>();
        private Process web_;
        public readonly string Dir;

        public JobFixture(string prefix)
        {
            Dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Directory.SetCurrentDirectory(Dir);
        }

        /// <summary>settings.xml from DefaultSettings, with the servers in-process if localhost.</summary>
        public void Settings(bool localhost = false)
        {
            new DefaultSettings().Create();
            if (localhost)
                File.WriteAllText("settings.xml", File.ReadAllText("settings.xml").Replace("<appSettings>",
                    "<appSettings><add key=\"ServerUrl\" value=\"localhost\" />"));
        }

        /// <summary>
        /// Starts the stand-in of the web pages (stubs/WebServer) as a user does, on a port of this
        /// machine, and points the web addresses of settings.xml at it; returns its folder (the store).
        /// </summary>
        public string Web()
        {
            string store = Directory.CreateDirectory(Path.Combine(Dir, "web")).FullName;
            int port = new Random().Next(20000, 40000);
            web_ = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" {2}",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebServer.exe"), store, port)) { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.StartsWith("Listening", web_.StandardOutput.ReadLine());
            string url = "http://localhost:" + port;
            File.WriteAllText("settings.xml", File.ReadAllText("settings.xml").Replace("<appSettings>", "<appSettings>"
                + "<add key=\"FundHttpDownload\" value=\"" + url + "/ffex/opened/syncoutbound.aspx\" />"
                + "<add key=\"FundHttpUpload\" value=\"" + url + "/ffex/opened/syncinbound.aspx\" />"
                + "<add key=\"HttpRegister\" value=\"" + url + "/portfolio/opened/appregister.aspx\" />"));
            return store;
        }

        /// <summary>The caches keep the settings of the first working folder of the process in a static.</summary>
        public static void ResetCaches()
        {
            foreach (Type cache in new[] { typeof(CacheBase), typeof(GARDETOR.UI.Financial.CacheBase) })
                cache.GetField("config_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new LocalConfig());
        }

        /// <summary>
        /// Imports into data/exchange one ticker per line maker (the EOD line of a day), the lines of
        /// one ticker at a time as the import wizard passes them; returns the exchange folder.
        /// </summary>
        public string Import(string exchange, IEnumerable<int> days, params Func<int, string>[] tickers)
        {
            string exch = Path.Combine(Dir, "data", exchange);
            Directory.CreateDirectory(exch);
            ImportParser parser = new ImportParser(new List<string> { "<ticker>", "<date>", "<open>", "<high>", "<low>", "<close>", "<volume>" }, ",");
            GidCache cache = new GidCache(1, exch);
            cache.InitImport();
            foreach (Func<int, string> line in tickers)
            {
                List<ImportInfo> data = new List<ImportInfo>();
                foreach (int day in days)
                {
                    Assert.True(parser.isValid(line(day)));
                    data.Add(parser.ImportInfo);
                }
                Assert.True(cache.Import(data, 52));
            }
            cache.Flush();
            return exch;
        }

        /// <summary>Abc, 8 to 19 January 2024, closing at 11.</summary>
        public string ImportAbc()
        {
            return Import("test", Enumerable.Range(8, 12), day => string.Format("abc,202401{0:00},10,12,9,11,1000", day));
        }

        /// <summary>A started timer that hands each open (modal only, by default) form to work; stopped by Dispose.</summary>
        public Timer Watch(Action<Form> work, int interval = 100, bool modal = true)
        {
            Timer timer = new Timer { Interval = interval };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !modal || f.Modal).ToList())
                    work(f);
            };
            timers_.Add(timer);
            timer.Start();
            return timer;
        }

        /// <summary>What a message box (or another dialog, by its title) says.</summary>
        public static string Said(Form f)
        {
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text != null ? (string)text.GetValue(f) : f.Text;
        }

        /// <summary>Saves a trade of 100 ABC bought at 8 on 8 January 2024 in the portfolio of handler.</summary>
        public static void SaveAbcTrade(PortHandler handler)
        {
            DataTable trades = new DataTable();
            trades.Columns.Add("cntr_code", typeof(string));
            trades.Columns.Add("edate", typeof(DateTime));
            trades.Columns.Add("eprice", typeof(double));
            trades.Columns.Add("eunit", typeof(int));
            trades.Rows.Add("ABC", new DateTime(2024, 1, 8), 8.0, 100);
            Assert.True(handler.Save(trades));
        }

        public void Dispose()
        {
            timers_.ForEach(t => t.Dispose());
            if (web_ != null) { web_.Kill(); web_.Dispose(); }
            Directory.SetCurrentDirectory(cwd_);
            Directory.Delete(Dir, true);
        }
    }
}
