/*
 * Unit tests for the financial data layer: the EOD text formats, the binary counter files, an XML
 * list, the config reader and two sort comparers. Each test builds its input in memory or in a
 * unique temporary folder. Every test that touches the environment variable, the thread culture or
 * a folder restores or deletes it in a finally block. AppInfoProbe is the MarshalByRefObject that
 * the config test calls across a second AppDomain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDETOR.Data.Financial;
using Xunit;

namespace GARDETOR.Tests
{
    public class DataFinancialTests
    {
        [Fact]
        public void EodStdFormat_ParsesNineFields_FillsZeroPricesFromOpen_AndWritesBack()
        {
            // The high and close fields are 0, and both come back as the open, 8.5, while the low
            // of 8.4 is kept; Text writes the prices with four decimals.
            var eod = new EodStdFormat("MAYBANK,D,20240315,8.5,0,8.4,0,120000,7");
            Assert.True(eod.isValid);
            Assert.Equal(new DateTime(2024, 3, 15), eod.DateTimePeriod);
            Assert.Equal(8.5, eod.High);
            Assert.Equal(8.5, eod.Close);
            Assert.Equal(7, eod.OpenInt);
            Assert.Equal("MAYBANK", eod.Desc);
            Assert.Equal("MAYBANK,D,20240315,8.5000,8.5000,8.4000,8.5000,120000,7", eod.Text);
            Assert.True(new EodStdFormat(eod.Text).isValid);

            // An input with only four fields and one with a non-numeric price are both rejected.
            Assert.False(new EodStdFormat("MAYBANK,D,20240315,8.5").isValid);
            Assert.False(new EodStdFormat("MAYBANK,D,20240315,x,1,1,1,1").isValid);
        }

        [Fact]
        public void BfTextFormat_ReadsEachLayout_AndSwitchesCounterNames()
        {
            // The eleven-field layout renames KLCI to COMPOSITE in Counter and in OriginalText,
            // and keeps the description.
            var eleven = new BfTextFormat("KLCI,Composite index,D,20240315,000000,1500,1510,1490,1505,0,0");
            Assert.Equal("COMPOSITE", eleven.Counter);
            Assert.Equal("Composite index", eleven.Desc);
            Assert.Equal(1505, eleven.Close);
            Assert.Equal("COMPOSITE,Composite index,D,20240315,000000,1500.0000,1510.0000,1490.0000,1505.0000,0,0", eleven.OriginalText);

            // Text is the nine-field layout, and read back it carries the counter in Desc.
            var nine = new BfTextFormat(eleven.Text);
            Assert.Equal("COMPOSITE", nine.Desc);
            Assert.Equal("D", nine.Period);
            Assert.Equal(1490, nine.Low);

            // The seven-field layout has no period field, so Period is empty, and TRADING is
            // renamed TRAD/SERV.
            var seven = new BfTextFormat("TRADING,20240102,1,2,0.5,1.5,300");
            Assert.Equal("TRAD/SERV", seven.Counter);
            Assert.Equal(new DateTime(2024, 1, 2), seven.DateTimePeriod);
            Assert.Equal(300, seven.Volume);
            Assert.Equal(string.Empty, seven.Period);

            // Three fields match no layout, which leaves Counter empty.
            Assert.Equal(string.Empty, new BfTextFormat("A,B,C").Counter);
        }

        [Fact]
        public void BursaEodFormat_ReadsDateStockNoCounterLayout()
        {
            // The close of 0 is filled from the open, 8.5, as with EodStdFormat.
            var b = new BursaEodFormat("20240315,1155,MAYBANK,8.5,8.7,8.4,0,120000");
            Assert.True(b.isValid);
            Assert.Equal("MAYBANK", b.Counter);
            Assert.Equal("D", b.Period);
            Assert.Equal(8.5, b.Close);
            Assert.Equal("MAYBANK,D,20240315,8.5000,8.7000,8.4000,8.5000,120000,0", b.Text);
            // Its own nine-field Text is not valid Bursa input, so the format does not round-trip.
            Assert.False(new BursaEodFormat(b.Text).isValid);
        }

        [Fact]
        public void BinFiles_RoundTrip_AndMissingFileLoadsNull()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gi_bin_" + Guid.NewGuid().ToString("N"));
            try
            {
                // The sub folder does not exist yet, and Save still returns true.
                string file = Path.Combine(dir, "sub", "1155.gid");
                var arr = new CounterArrSerializer("MAYBANK", "1155", "9.1,7.2", new byte[] { 1, 2, 3 });
                Assert.True(arr.Save(file));
                var back = (CounterArrSerializer)new CounterArrSerializer().Load(file);
                Assert.Equal("1155", back.Stock_no);
                Assert.Equal("9.1,7.2", back.YrHighLow);
                Assert.Equal(new byte[] { 1, 2, 3 }, back.Data);
                // A file that is not there loads as null rather than throwing.
                Assert.Null(new CounterArrSerializer().Load(Path.Combine(dir, "none.gid")));

                string tfile = Path.Combine(dir, "tickers", "MAYBANK.gid");
                // The bars are saved out of date order, and Sort after Load puts 1 March first,
                // which moves 2 March's close of 1.5 to index 1.
                var bars = new List<_HLOCInfo> {
                    new _HLOCInfo(new DateTime(2024, 3, 2), 1, 2, 0.5, 1.5, 100, 0),
                    new _HLOCInfo(new DateTime(2024, 3, 1), 1, 2, 0.5, 1.2, 100, 0) };
                Assert.True(new CounterBin(bars).Save(tfile));
                var bin = new CounterBin();
                bin.Load(tfile);
                bin.Sort();
                Assert.Equal(new DateTime(2024, 3, 1), bin.Data[0].Date);
                Assert.Equal(1.5, bin.Data[1].Close);
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void FundamentalList_WritesXml_ThatReadsBackIntoTheSameRecords()
        {
            var list = new RfForexList("tester");
            list.Add(new RfForexInfo(3, "MYR", "Ringgit <Malaysia>", "A", ""));
            list.Add(new RfForexInfo(4, "USD", "Dollar", "E", "US"));

            // The angle brackets in the description survive the XML round trip, and By comes from
            // the writer, tester, not from the reader's name.
            var back = new RfForexList("reader", list.Value);
            Assert.Equal(2, back.List.Count);
            Assert.Equal(3, back.List[0].Id);
            Assert.Equal("Ringgit <Malaysia>", back.List[0].Fxdesc);
            Assert.Equal("US", back.List[1].Lastcode);
            Assert.Equal("tester", back.By);
        }

        [Fact]
        public void AppInfo_ReadsConfigFromGiconfigFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gi_cfg_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string old = Environment.GetEnvironmentVariable("giconfig");
            AppDomain domain = null;
            try
            {
                File.WriteAllText(Path.Combine(dir, "GARDETOR.Financial.config.xml"),
                    "<configuration><AppServerPort>9090</AppServerPort><AppServerName> </AppServerName>" +
                    "<DbAccessType>3</DbAccessType><DbDriver>PostgreSQL Unicode</DbDriver><UserStatConn>Server=localhost;</UserStatConn><PriceFormat></PriceFormat></configuration>");
                Environment.SetEnvironmentVariable("giconfig", dir);
                // AppInfo fixes its file path when first used, so it is read in a fresh domain.
                domain = AppDomain.CreateDomain("appinfo", null, AppDomain.CurrentDomain.SetupInformation);
                var probe = (AppInfoProbe)domain.CreateInstanceAndUnwrap(typeof(AppInfoProbe).Assembly.FullName, typeof(AppInfoProbe).FullName);
                Assert.Equal("9090|gifigateway|3|Driver={PostgreSQL Unicode};Server=localhost;|#,0.00##", probe.Read());
            }
            finally
            {
                if (domain != null) AppDomain.Unload(domain);
                // Setting the saved value back removes the variable when it was null before the
                // test.
                Environment.SetEnvironmentVariable("giconfig", old);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HLOCInfo_Text_WritesDotDecimals_OnACommaDecimalCulture()
        {
            System.Globalization.CultureInfo old = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so the dots in Text show that the format does
            // not follow the thread culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var bar = new _HLOCInfo(new DateTime(2024, 3, 15), 8.5, 8.6, 8.4, 8.55, 120000, 0.05);
                // The last argument, 0.05, is written as 0.
                Assert.Equal("D,20240315,8.50,8.60,8.40,8.55,120000,0", bar.Text);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = old;
            }
        }

        [Fact]
        public void CounterInfo_SortWeekHigh_OrdersTickersAboveTheHigh_ThenThoseAtIt()
        {
            var list = new List<CounterInfo>();
            // The percentages 0, 2, 0, 1, 3 sort to 1, 2, 3 and then the two zeros.
            foreach (double percoff in new[] { 0.0, 2.0, 0.0, 1.0, 3.0 })
                list.Add(new CounterInfo("T" + list.Count, DateTime.Today, 1, 1, 1, 1, 100, 0, 0, 1, 1, percoff));
            list.Sort(CounterInfo.SortWeekHigh);
            Assert.Equal(new[] { 1.0, 2.0, 3.0, 0.0, 0.0 }, list.ConvertAll(c => c.PercOff_WeekHiLo));
        }

        [Fact]
        public void QuoteInfo_SortWeekLow_OrdersPositiveWeekLowsFromTheHighestDown()
        {
            var list = new List<QuoteInfo>();
            // The week lows 2, 5, 1, 4, 3 come out in descending order, 5 down to 1.
            foreach (double weeklo in new[] { 2.0, 5.0, 1.0, 4.0, 3.0 })
                list.Add(new QuoteInfo("T" + list.Count, DateTime.Today, 9, weeklo, 0, 6, 6, 6, 6, 100, 0, 0));
            list.Sort(QuoteInfo.SortWeekLow);
            Assert.Equal(new[] { 5.0, 4.0, 3.0, 2.0, 1.0 }, list.ConvertAll(q => q.WeekLo));
        }
    }

    /// <summary>
    /// Derives from MarshalByRefObject so that Read runs inside the second domain and only its
    /// string crosses back.
    /// </summary>
    public class AppInfoProbe : MarshalByRefObject
    {
        public string Read()
        {
            // Joined with "|" in the order that the expected string at 580 checks.
            return AppInfo.AppServerPort + "|" + AppInfo.AppServerName + "|" + AppInfo.DbAccessType + "|"
                + CustomType.MapStatConn(AppInfo.UserStatConnect) + "|" + AppInfo.PriceFormat;
        }
    }
}
