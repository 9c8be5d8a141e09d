/*
 * Tests the local price cache, chart profiles, portfolio and saved charts against files in a
 * temporary working folder. Most tests first import two weeks of a ticker through the fixture,
 * then read it back through both cache classes, GARDETOR.UI.Component and GARDETOR.UI.Financial,
 * and expect the same results from each. The collection attribute keeps these tests from running
 * in parallel with others sharing the working folder, since they read and write settings.xml and
 * the data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.UI.Component;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>
    /// GARDETOR.UI.Component: the local price cache, chart profiles and the portfolio. They read settings.xml and the
    /// data folder of the working folder, so each test runs in a temporary folder of its own.
    /// </summary>
    [Collection("working folder")]
    public class UIComponentTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own fixture folder.
        /// </summary>
        private readonly JobFixture fx_ = new JobFixture("gardetor-uic-");

        /// <summary>
        /// Runs after each test and disposes the fixture.
        /// </summary>
        public void Dispose()
        {
            fx_.Dispose();
        }

        // Two weeks of ABC, Mon 8 to Fri 19 January 2024; a 2-for-1 split on the 15th halves the close.
        private string importAbc_()
        {
            // Each day becomes one EOD line, e.g. day 12 gives "abc,20240112,20,20,20,20,1000" and
            // day 15 gives "abc,20240115,10,10,10,10,1000", so the close halves between Friday 12
            // and Monday 15.
            return fx_.Import("TEST", new int[] { 8, 9, 10, 11, 12, 15, 16, 17, 18, 19 },
                day => string.Format("abc,202401{0:00},{1},{1},{1},{1},1000", day, day < 15 ? "20" : "10"));
        }

        [Fact]
        public void GidCache_imports_EOD_lines_into_the_ticker_file_and_reads_daily_weekly_and_split_adjusted_bars()
        {
            string exch = importAbc_();
            Assert.True(File.Exists(Path.Combine(exch, "tickers", "abc.gid")));

            GidCache cache = new GidCache(1, exch);
            Assert.True(cache.isExist("ABC"));
            List<_HLOCInfo> daily = cache.GetData("ABC", DataPeriod.dpDaily);
            // Ten imported lines give ten daily bars, and the two Monday-to-Friday weeks give two
            // weekly bars.
            Assert.Equal(10, daily.Count);
            Assert.Equal(20, daily[0].Close);
            Assert.Equal(2, cache.GetData("ABC", DataPeriod.dpWeekly).Count);
            Assert.Equal(10, cache.GetCounterInfo("ABC").Last_val);

            // With isLogarithm set, the asserts expect split-adjusted bars: the bars before the
            // split are halved in price and doubled in volume (20 to 10, 1000 to 2000), while the
            // last bar stays at 10.
            cache.isLogarithm = true;
            daily = cache.GetData("ABC", DataPeriod.dpDaily);
            Assert.Equal(10, daily[0].Close);
            Assert.Equal(2000, daily[0].Volume);
            Assert.Equal(10, daily[9].Close);
        }

        [Fact]
        public void GidCache_direct_and_scan_reads_of_a_ticker_not_yet_cached_adjust_its_split_once()
        {
            string exch = importAbc_();

            // both caches: the direct read of the pool, then a read after a scan
            GidCache direct = new GidCache(1, exch) { isLogarithm = true };
            // A close of 10 rather than 5 shows the split was applied once, not twice, even though
            // the ticker was not cached before the direct read.
            Assert.Equal(10, direct.GetDataDirect("ABC", DataPeriod.dpDaily)[0, DataPeriod.dpDaily][0].Close);
            GidCache scanned = new GidCache(1, exch) { isLogarithm = true };
            scanned.GetScan("ABC", DataPeriod.dpDaily);
            Assert.Equal(10, scanned.GetData("ABC", DataPeriod.dpDaily)[0].Close);

            // The same two checks run on the UI.Financial class with folder id 0.
            GARDETOR.UI.Financial.GidCache twin = new GARDETOR.UI.Financial.GidCache(0, exch) { isLogarithm = true };
            Assert.Equal(10, twin.GetDataDirect("ABC", DataPeriod.dpDaily)[0, DataPeriod.dpDaily][0].Close);
            twin = new GARDETOR.UI.Financial.GidCache(0, exch) { isLogarithm = true };
            twin.GetScan("ABC", DataPeriod.dpDaily);
            Assert.Equal(10, twin.GetData("ABC", DataPeriod.dpDaily)[0].Close);
        }

        [Fact]
        public void GidCache_import_into_a_ticker_file_it_cannot_read_fails()
        {
            string exch = importAbc_();
            // Overwriting the ticker file with plain text makes it unreadable, so both import
            // paths must report failure instead of appending the 22 January bar.
            File.WriteAllText(Path.Combine(exch, "tickers", "abc.gid"), "no ticker file");
            List<ImportInfo> data = new List<ImportInfo> { new ImportInfo("ABC", new DateTime(2024, 1, 22), 10, 10, 10, 10, 1000, 0) };
            GidCache cache = new GidCache(1, exch);
            // InitImport is called before Import.
            cache.InitImport();
            Assert.False(cache.Import(data, 52));
            Assert.False(new GARDETOR.UI.Financial.GidCache(0, exch).UpdateEod(new List<GARDETOR.UI.Financial.ImportInfo> {
                new GARDETOR.UI.Financial.ImportInfo("ABC", new DateTime(2024, 1, 22), 10, 10, 10, 10, 1000, 0) }, 52, true));
        }

        [Fact]
        public void GidCache_lists_each_ticker_with_the_fund_of_its_code_in_any_case()
        {
            string exch = importAbc_();
            // The fund code is upper case while the ticker file is "abc"; the expected rows show
            // the match ignores case and keep the ticker's own spelling.
            CounterFundList funds = new CounterFundList(string.Empty);
            funds.List.Add(new CounterFundInfo { Cntr_code = "ABC", Cntr_desc = "Abc Berhad", Market_cat = "Main" });
            Directory.CreateDirectory(Path.Combine("data", AppInfo.Fund_DataFolder));
            File.WriteAllText(Path.Combine("data", AppInfo.Fund_DataFolder, "test.xml"), funds.Value);
            // Resets the fixture's caches so that the fund file written above is the one the
            // listings use.
            JobFixture.ResetCaches();

            foreach (System.Data.DataTable table in new[] { new GidCache(1, exch).TickersByTable, new GARDETOR.UI.Financial.GidCache(0, exch).TickersTable })
                Assert.Equal(new object[] { "abc", "Abc Berhad", "Main" }, table.Rows[0].ItemArray);
        }

        [Fact]
        public void CacheFactory_a_folder_id_that_names_no_folder_gives_the_cache_of_no_folder()
        {
            // TEST is the one named folder: -1 and 1 name none
            importAbc_();
            // Folder ids -1 and 1 do not name the only imported folder, so both factories return
            // the cache with FolderId -1.
            Assert.Equal(-1, CacheFactory.Create(1, UserType.utEDFree, -1).FolderId);
            Assert.Equal(-1, GARDETOR.UI.Financial.CacheFactory.Create(1, UserType.utEDFree, 1).FolderId);
        }

        [Fact]
        public void Profiler_saves_a_new_profile_and_reads_it_back()
        {
            Profiler pf = new Profiler();
            Assert.Single(pf.Items);   // the Default profile is seeded

            ProfileInfo info = pf.Add(new ProfileInfo(string.Empty, "Swing", string.Empty, DataPeriod.dpWeekly, ChartType.ctStick, new string[] { "pchart", "4:20" }));
            // The new profile gets the next number after profile00.
            Assert.Equal("profile01", info.Profile);   // profile00 is the Default's

            // A fresh Profiler reads the saved profile back, so this checks persistence rather
            // than the in-memory list.
            ProfileInfo back = new Profiler().GetProfile("Swing");
            Assert.Equal(DataPeriod.dpWeekly, back.Period);
            Assert.Equal(ChartType.ctStick, back.ChartType);
            // Indicators are joined with ';' when turned back into text.
            Assert.Equal("pchart;4:20", back.IndicatorToString());
            Assert.Equal(2, new Profiler().Items.Count);
        }

        [Fact]
        public void PortHandler_adds_a_trade_and_values_it_at_the_last_cached_price()
        {
            importAbc_();
            UserSession us = new UserSession();
            PortHandler handler = new PortHandler(us);
            int id;
            Assert.True(handler.Add("Growth", "TEST", "USD", string.Empty, out id));

            JobFixture.SaveAbcTrade(handler);

            PortMaster master = new PortHandler(us)[id];
            Assert.Equal("Growth", master.Name);
            // The position is valued at ABC's last cached close of 10, with the trade saved by the
            // fixture.
            Assert.Equal(1000, master.MarketValue);
            Assert.Equal(200, master.TotalGainLoss);
        }

        [Fact]
        public void PortItem_takes_the_exit_commission_off_the_exit_proceeds()
        {
            // Entry 10 × 100 shares with commission 5; exit 12 × 100 shares with commission 5.
            PortItem item = new PortItem(1, "ABC", 0, new DateTime(2024, 1, 8), 10, 100, 5, new DateTime(2024, 1, 19), 12, 100, 5, string.Empty);
            item.Calculate(30);
            // 1200 exit proceeds minus the 5 exit commission give 1195; 1195 minus the 1005 entry
            // cost gives the 190 gain.
            Assert.Equal(1195, item.ExitTotal);
            Assert.Equal(190, item.GainLoss);
        }

        [Fact]
        public void XmlChartInfo_reads_the_bars_and_drawings_of_a_saved_chart_in_a_folder_other_than_the_programs()
        {
            XmlChartInfo saved = new XmlChartInfo("ABC", "TEST");
            saved.DrawItems.Add(new GARDETOR.Chart.DrawItemInfo { Type = "GARDETOR.Chart.DiagonalLine", XYvalues = "20,10;150,12" });
            saved.HLOC.Add(new _HLOCInfo(new DateTime(2024, 1, 8), 20, 21, 19, 20, 1000, 0));
            saved.ToXmlValue();

            // Builds a second chart from the XML string produced by ToXmlValue, so the drawing and
            // the bar must survive the round trip.
            XmlChartInfo back = new XmlChartInfo(saved.Value);
            Assert.Equal("GARDETOR.Chart.DiagonalLine", Assert.Single(back.DrawItems).Type);
            Assert.Equal(20, Assert.Single(back.HLOC).Close);
        }
    }
}
