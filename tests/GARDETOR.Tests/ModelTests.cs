/*
 * Checks the indicator models TAmodeler computes over twenty daily bars built from one fixed close
 * series, GidCache's round trip from imported end-of-day data to daily, weekly and monthly bars
 * with a percent change, and column sorting in GlacialListEx. Each test gets its own temporary
 * folder: the constructor makes it the process's current directory and Dispose removes it. The
 * "working folder" collection keeps these tests from running in parallel with the other class in
 * that collection, which also changes the process-wide current directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using GARDETOR.Data.Financial;
using GARDETOR.Model.Financial;
using GARDETOR.UI.Financial;
using GlacialComponents.Controls;
using Xunit;

namespace GARDETOR.Tests
{
    /// <summary>
    /// GARDETOR: the indicator models run by TAmodeler on a short known close series, and the .gid
    /// price cache with its weekly and monthly bars.
    /// </summary>
    [Collection("working folder")]
    public class ModelTests : IDisposable
    {
        /// <summary>
        /// Every indicator expectation below comes from these closes, and bar i gets close i. For
        /// example, SMA(3) at bar 4 is the mean of 11, 12 and 11, that is 11.3333.
        /// </summary>
        private static readonly double[] closes_ = { 10, 11, 12, 11, 13, 14, 13, 15, 16, 15, 17, 18, 17, 16, 18, 19, 20, 19, 21, 22 };

        /// <summary>
        /// Captured at construction so Dispose can restore the directory that was current before
        /// the test.
        /// </summary>
        private readonly string home_ = Directory.GetCurrentDirectory();
        /// <summary>
        /// A fresh name per instance; xUnit makes one instance per test, so no test sees another's
        /// files.
        /// </summary>
        private readonly string dir_ = Path.Combine(Path.GetTempPath(), "gardetor-model-" + Guid.NewGuid().ToString("N"));

        public ModelTests()
        {
            Directory.CreateDirectory(dir_);
            // Made current so anything the code under test writes with a relative path stays
            // inside the temporary folder.
            Directory.SetCurrentDirectory(dir_);
        }

        public void Dispose()
        {
            // Restored before the delete, so the process is not left with a removed folder as its
            // current directory.
            Directory.SetCurrentDirectory(home_);
            Directory.Delete(dir_, true);
        }

        /// <summary>
        /// One bar per consecutive calendar day, weekends included, with open, high, low and close
        /// all equal to that day's close, volume 1000 and a last field of 0.
        /// </summary>
        private static List<_HLOCInfo> bars_()
        {
            List<_HLOCInfo> data = new List<_HLOCInfo>();
            for (int i = 0; i < closes_.Length; i++)
                data.Add(new _HLOCInfo(new DateTime(2024, 1, 1).AddDays(i), closes_[i], closes_[i], closes_[i], closes_[i], 1000, 0));
            return data;
        }

        private static void assertSeries(double[] expected, List<double> actual, int decimals)
        {
            // The length is checked first, so a model that gives too few or too many values fails
            // here rather than on an index.
            Assert.Equal(expected.Length, actual.Count);
            // xUnit's precision overload rounds both values to the given number of decimals before
            // comparing, which is why the expectations carry at most four decimals.
            for (int i = 0; i < expected.Length; i++)
                Assert.Equal(expected[i], actual[i], decimals);
        }

        [Fact]
        public void Models_give_the_textbook_values()
        {
            IndicatorInfo sma = new IndicatorInfo(IndicatorType.itSMA, 1, 3, 0, 0, false);
            // EMA worked example at bar 4: the previous EMA 11 plus 0.5 times the gap to the close
            // 13 gives 12.
            IndicatorInfo ema = new IndicatorInfo(IndicatorType.itEMA, 1, 3, 0, 0, false);
            // RSI worked example at bar 5: the five changes up to it are +1, +1, -1, +2 and +1.
            // That gives an average gain of 1 and an average loss of 0.2, so RS is 5 and RSI is
            // 100 - 100/6 = 83.3333.
            IndicatorInfo rsi = new IndicatorInfo(IndicatorType.itRSI, 1, 5, 0, 0, false);
            // MACD worked example at bar 5: EMA(3) is 13 and EMA(6), seeded with the mean of the
            // first six closes, is 71/6 = 11.8333, a difference of 1.1667.
            IndicatorInfo macd = new IndicatorInfo(IndicatorType.itMACD, 3, 3, 6, 0, false);
            IndicatorInfo boll = new IndicatorInfo(IndicatorType.itBollinger, 2, 5, 2, 0, false);
            // All five indicators run in one modeler over the same bars, and the modeler's indexer
            // returns each model by its IndicatorInfo.
            TAmodeler modeler = new TAmodeler(null, new List<IndicatorInfo> { sma, ema, rsi, macd, boll }, bars_());
            modeler.Generate();

            // SMA(3) at a bar is the mean of the three closes before it.
            assertSeries(new double[] { 0, 0, 0, 11, 11.3333, 12, 12.6667, 13.3333, 14, 14.6667, 15.3333, 16, 16.6667, 17.3333, 17, 17, 17.6667, 19, 19.3333, 20 },
                modeler[sma].ModelInfo.Values[0].List, 4);
            // EMA(3): seeded with the first SMA, then 2/(3+1) of each gap.
            assertSeries(new double[] { 0, 0, 11, 11, 12, 13, 13, 14, 15, 15, 16, 17, 17, 16.5, 17.25, 18.125, 19.0625, 19.0312, 20.0156, 21.0078 },
                modeler[ema].ModelInfo.Values[0].List, 3);
            // RSI(5), Wilder's smoothing.
            assertSeries(new double[] { 0, 0, 0, 0, 0, 83.3333, 68.9655, 78.3133, 81.749, 68.2359, 77.5241, 80.997, 67.8852, 56.4604, 69.3543, 74.1405, 78.3644, 65.0774, 75.4737, 79.3212 },
                modeler[rsi].ModelInfo.Values[(int)Analysis.Line].List, 3);
            // MACD(3,6): EMA(3) - EMA(6), 0 until the slow EMA starts.
            assertSeries(new double[] { 0, 0, 0, 0, 0, 1.167, 0.833, 1.024, 1.16, 0.829, 1.02, 1.157, 0.827, 0.376, 0.59, 0.797, 0.971, 0.68, 0.907, 1.073 },
                modeler[macd].ModelInfo.Values[0].List, 2);
            // Bollinger(5,2) over the five closes before the bar: 11.4 +/- 2 x 1.0198 first.
            TAmodelInfo bands = modeler[boll].ModelInfo;
            // The five closes are 10, 11, 12, 11 and 13. Their squared deviations from 11.4 sum to
            // 5.2, and the population deviation sqrt(5.2 / 5) is 1.0198. Value lists 0, 1 and 2
            // hold the upper, middle and lower bands.
            Assert.Equal(13.4396, bands.Values[0][5], 4);
            Assert.Equal(11.4, bands.Values[1][5], 4);
            Assert.Equal(9.3604, bands.Values[2][5], 4);
            // At the last bar the closes 18, 19, 20, 19 and 21 have the same spread around their
            // mean 19.4, so the lower band is 19.4 - 2.0396.
            Assert.Equal(17.3604, bands.Values[2][19], 4);
        }

        [Fact]
        public void GidCache_writes_a_ticker_and_reads_it_back_as_daily_weekly_and_monthly_bars()
        {
            string exch = Path.Combine(dir_, "KLSE");
            List<ImportInfo> data = new List<ImportInfo>();
            DateTime day = new DateTime(2024, 1, 29); // Monday; two weeks, across January and February
            // After a Friday the date jumps three days, so the ten bars cover two full weekday
            // weeks: three days in the first month and seven in the second. Bar i has open and
            // close i, high i + 1, low i - 1 and volume 100.
            for (int i = 1; i <= 10; i++, day = day.AddDays(day.DayOfWeek == DayOfWeek.Friday ? 3 : 1))
                data.Add(new ImportInfo("MAYB", day, i, i + 1, i - 1, i, 100, 0));

            GidCache writer = new GidCache(0, exch);
            Assert.True(writer.UpdateEod(data, 52, true));
            // Flush writes the ticker out, and a separate GidCache instance then does every read
            // below.
            writer.Flush();

            GidCache reader = new GidCache(0, exch);
            List<_HLOCInfo> daily = reader.GetData("MAYB", DataPeriod.dpDaily);
            Assert.Equal(10, daily.Count);
            Assert.Equal(new DateTime(2024, 2, 9), daily[9].Date);
            Assert.Equal(10, daily[9].Close);

            List<_HLOCInfo> weekly = reader.GetData("MAYB", DataPeriod.dpWeekly);
            Assert.Equal(2, weekly.Count);
            Assert.Equal(new DateTime(2024, 2, 2), weekly[0].Date);
            // Week one merges bars 1 to 5: first open 1, highest high 6, lowest low 0, last close
            // 5 and five volumes of 100. The bar is dated by its Friday.
            Assert.Equal(new double[] { 1, 6, 0, 5, 500 }, new double[] { weekly[0].Open, weekly[0].High, weekly[0].Low, weekly[0].Close, weekly[0].Volume });
            // Week two likewise gives 6, 11, 5, 10 and 500. Its change of 5 is its close 10 less
            // week one's close 5.
            Assert.Equal(new double[] { 6, 11, 5, 10, 500, 5 }, new double[] { weekly[1].Open, weekly[1].High, weekly[1].Low, weekly[1].Close, weekly[1].Volume, weekly[1].Change });

            List<_HLOCInfo> monthly = reader.GetData("MAYB", DataPeriod.dpMonthly);
            Assert.Equal(2, monthly.Count);
            // Monthly bars are dated by the last calendar day of the month, not by the last bar in
            // it, as the second month's date shows.
            Assert.Equal(new DateTime(2024, 1, 31), monthly[0].Date);
            Assert.Equal(new double[] { 1, 4, 0, 3, 300 }, new double[] { monthly[0].Open, monthly[0].High, monthly[0].Low, monthly[0].Close, monthly[0].Volume });
            Assert.Equal(new DateTime(2024, 2, 29), monthly[1].Date);
            // The second month holds bars 4 to 10: open 4, high 11, low 3, close 10 and volume
            // 700.
            Assert.Equal(new double[] { 4, 11, 3, 10, 700 }, new double[] { monthly[1].Open, monthly[1].High, monthly[1].Low, monthly[1].Close, monthly[1].Volume });
        }

        [Fact]
        public void GlacialListEx_sorts_its_rows_by_a_column_named_in_any_case_the_way_asked()
        {
            using (GlacialListEx list = new GlacialListEx())
            {
                list.AddColumn("Ticker", "Ticker", typeof(string));
                foreach (string ticker in new[] { "b", "c", "a" })
                {
                    GLItem item = new GLItem(list);
                    item.SubItems.Add(new GLSubItem(ticker));
                    list.Items.Add(item);
                }
                // The column was added as "Ticker", so asking for "TICKER" checks that the name is
                // matched without regard to case. Descending turns b, c, a into c, b, a.
                list.Sort("TICKER", ListSortDirection.Descending);
                Assert.Equal(new[] { "c", "b", "a" }, list.Items.Cast<GLItem>().Select(i => i.SubItems[0].Text));
            }
        }

        [Fact]
        public void Ichimoku_on_fewer_bars_than_its_long_and_base_windows_fills_the_cloud_to_the_bar_count()
        {
            // Long window 18 and base window 3 leave only two span values on 20 bars.
            IndicatorInfo ichimoku = new IndicatorInfo(IndicatorType.itIchimoku, 3, 2, 3, 18, false);
            TAmodeler modeler = new TAmodeler(null, new List<IndicatorInfo> { ichimoku }, bars_());
            modeler.Generate();

            // The fourth value list must hold one entry per bar, 20, even though the windows leave
            // only two computed span values.
            Assert.Equal(20, modeler[ichimoku].ModelInfo.Values[3].Count);
        }

        [Fact]
        public void GidCache_gives_a_daily_bar_its_percent_change_against_the_previous_close()
        {
            string exch = Path.Combine(dir_, "KLSE");
            List<ImportInfo> data = new List<ImportInfo>();
            data.Add(new ImportInfo("MAYB", new DateTime(2024, 1, 29), 10, 10, 10, 10, 100, 0));
            data.Add(new ImportInfo("MAYB", new DateTime(2024, 1, 30), 11, 11, 11, 11, 100, 0));
            // Two consecutive days with closes 10 and 11 are written and flushed as in the
            // round-trip test before a new instance reads them.
            GidCache writer = new GidCache(0, exch);
            Assert.True(writer.UpdateEod(data, 52, true));
            writer.Flush();

            // Closes 10 then 11: a change of 1 on a previous close of 10 is 10 percent.
            Assert.Equal(10, new GidCache(0, exch).GetData("MAYB", DataPeriod.dpDaily)[1].Change_perc);
        }
    }
}
