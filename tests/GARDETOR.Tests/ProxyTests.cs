/*
 * Checks the settings classes and the proxies, each test in its own temporary folder that is made
 * current and deleted afterwards, since the settings are read from files in the working folder.
 * Settings tests write through one instance and read through a new one, so a value must reach the
 * file and not only memory. The proxy tests cover both ways of reaching a server class: in-process
 * for the address localhost, and over a TCP remoting channel that the test registers for any other
 * address.
 */
using System;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Server.Financial;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>
    /// Settings and proxies of 006/005. The settings classes read settings.xml and local.config in the
    /// working folder, so each test runs in a temporary folder of its own.
    /// </summary>
    [Collection("working folder")]
    public class ProxyTests : IDisposable
    {
        /// <summary>
        /// Saved so that Dispose can restore the current directory before deleting the folder.
        /// </summary>
        private readonly string home_ = Directory.GetCurrentDirectory();
        private readonly string dir_ = Path.Combine(Path.GetTempPath(), "gardetor-proxy-" + Guid.NewGuid().ToString("N"));

        public ProxyTests()
        {
            Directory.CreateDirectory(dir_);
            Directory.SetCurrentDirectory(dir_);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(home_);
            Directory.Delete(dir_, true);
        }

        private static void settingsFile_()
        {
            // A minimal settings file with an empty appSettings section.
            File.WriteAllText("settings.xml", "<configuration><appSettings /></configuration>");
        }

        [Fact]
        public void LocalConfig_defaults_without_file_then_writes_and_reads_back()
        {
            // With no settings file the defaults hold, and the data folder sits under the current
            // folder.
            Assert.Equal(5, new LocalConfig().chart.Pages);
            Assert.Equal(Path.Combine(dir_, "data"), new LocalConfig().folder.DataFolder);

            // Written only after the defaults were read, so the checks above ran with no settings
            // file at all.
            settingsFile_();
            LocalConfig config = new LocalConfig();
            config.chart.Pages = 7;
            config.chart.isBlack = true;
            config.dashb.SelectedView = new string[] { "a", "b" };

            // A new instance must read the values back from the file.
            LocalConfig again = new LocalConfig();
            Assert.Equal(7, again.chart.Pages);
            Assert.True(again.chart.isBlack);
            Assert.Equal(new string[] { "a", "b" }, again.dashb.SelectedView);
        }

        [Fact]
        public void GeneralSettings_password_is_stored_encrypted_and_read_back()
        {
            settingsFile_();
            new GeneralSettings().UserPassword = "s3cret-word";

            // The plain password must not appear in the file, yet the getter returns it.
            Assert.DoesNotContain("s3cret-word", File.ReadAllText("settings.xml"));
            Assert.Equal("s3cret-word", new GeneralSettings().UserPassword);
        }

        [Fact]
        public void GeneralSettings_ServerUrl_from_RemoteHost_local_config_or_stored_value()
        {
            File.WriteAllText("settings.xml", "<configuration><appSettings><add key=\"RemoteHost\" value=\"host.example\" /></appSettings></configuration>");
            // RemoteHost becomes host:8088/gifigateway.
            Assert.Equal("host.example:8088/gifigateway", new GeneralSettings().ServerUrl);

            File.WriteAllText("local.config", string.Empty);
            // An empty local.config is enough to switch the host to localhost.
            Assert.Equal("localhost:8088/gifigateway", new GeneralSettings().ServerUrl);

            File.WriteAllText("settings.xml", "<configuration><appSettings><add key=\"RemoteHost\" value=\"host.example\" /><add key=\"ServerUrl\" value=\"localhost\" /></appSettings></configuration>");
            // An explicit ServerUrl wins over both RemoteHost and the local.config that is still
            // present.
            Assert.Equal("localhost", new GeneralSettings().ServerUrl);
        }

        [Fact]
        public void AScanSettings_keeps_each_scan_in_its_own_section()
        {
            settingsFile_();
            AScanSettings scan = new AScanSettings();
            ScanSettingInfo info = new ScanSettingInfo();
            info.Period = DataPeriod.dpWeekly;
            info.MinDataSize = 30;
            info.isScanIndicator = true;
            info.IndicatorValue = "RSI";
            scan.WriteData("daily", info);

            ScanSettingInfo back = scan.Get("daily");
            Assert.Equal(DataPeriod.dpWeekly, back.Period);
            Assert.Equal(30, back.MinDataSize);
            Assert.True(back.isScanIndicator);
            Assert.Equal("RSI", back.IndicatorValue);
            // The weekly section was never written, so it reads with MinDataSize 0.
            Assert.Equal(0, scan.Get("weekly").MinDataSize);
        }

        [Fact]
        public void Proxy_with_localhost_runs_the_server_class_in_process()
        {
            using (CounterTrxPxy proxy = new CounterTrxPxy("localhost"))
            {
                Assert.Equal(180, proxy.GetMaxDaysAllow(1));
            }
            // SystemsSvr marks a COM+ context (ContextUtil) on this path; in-process there is none.
            using (SystemsPxy proxy = new SystemsPxy("localhost"))
            {
                Assert.Equal(AppInfo.AppReaderRelease, proxy.AppReaderRelease);
            }
        }

        [Fact]
        public void Proxy_with_another_server_calls_it_through_remoting()
        {
            File.WriteAllText("settings.xml", "<configuration><appSettings><add key=\"DefaultProtocol\" value=\"TCP\" /></appSettings></configuration>");
            // Port 0 lets the system pick a free port.
            TcpServerChannel server = new TcpServerChannel("proxytests.server", 0);
            ChannelServices.RegisterChannel(server, false);
            try
            {
                // SingleCall creates a server object for each call. The URI is gateway/ plus the
                // full type name, under the address the proxy is given below.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(CounterTrx), "gateway/" + typeof(CounterTrx).FullName, WellKnownObjectMode.SingleCall);
                string uri = server.GetChannelUri();
                // The channel URI ends in :port; the substring keeps the colon and the port.
                string port = uri.Substring(uri.LastIndexOf(':'));

                // The address is not the bare localhost, so the proxy goes through remoting
                // instead of running the class in-process.
                using (CounterTrxPxy proxy = new CounterTrxPxy("LOCALHOST" + port + "/gateway"))
                {
                    Assert.Equal(180, proxy.GetMaxDaysAllow(1));
                }
            }
            finally
            {
                // Registered channels stay for the rest of the process, so both are removed to let
                // a later test register its own.
                new GARDETOR.Systems.COM.ComObject().DeregisterServerChannel();
                ChannelServices.UnregisterChannel(server);
            }
        }
    }
}
