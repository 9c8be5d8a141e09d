/*
 * Loads text files of quote lines into an ICache and reports progress through the OnImportMessage
 * event. The file overload opens the cache, calls InitImport, reads each existing file into memory
 * and passes its lines to the line overload. Cache.Flush runs in a finally block before the cache
 * is disposed. The line overload parses each line, collects runs of consecutive records that share
 * a counter, sorts a run only when its dates went backwards, and hands each run to cache.Import.
 * All of this runs on the calling thread, and Application.DoEvents keeps the window responsive.
 */
namespace GARDETOR.Financial.Reader
{
    using GARDETOR.Data.Financial;
    using GARDETOR.Systems;
    using GARDETOR.UI.Component;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    [Serializable]
    internal sealed class ImportAsync
    {
        /// <summary>
        /// Multicast backing field for OnImportMessage; it is null when nobody is subscribed, which
        /// is why every call is guarded.
        /// </summary>
        private ImportMessageDelegate importMessage;

        public event ImportMessageDelegate OnImportMessage
        {
            // Synchronized locks the instance, so concurrent add and remove cannot lose a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.importMessage = (ImportMessageDelegate) Delegate.Combine(this.importMessage, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.importMessage = (ImportMessageDelegate) Delegate.Remove(this.importMessage, value);
            }
        }

        /// <summary>
        /// The result reflects only the last existing file, because each file's Import result
        /// overwrites the one before. Missing files are reported and skipped without setting it to false.
        /// </summary>
        public bool Import(int UserId, UserType ut, List<string> Format, List<string> SourceFiles, string TargetFolder, bool isSuppress, string separator, int WeekHiLoUser)
        {
            bool result = true;
            using (ICache cache = CacheFactory.Create(UserId, ut, TargetFolder))
            {
                try
                {
                    cache.InitImport();
                    // The catch wraps the whole loop, so an exception in one file stops all later
                    // files as well.
                    foreach (string file in SourceFiles)
                    {
                        if (File.Exists(file))
                        {
                            if (this.importMessage != null)
                            {
                                this.importMessage(0.0, file, "Loading source file " + file + " ... please wait");
                            }
                            List<string> lines = FileEx.ReadList(file);
                            if (this.importMessage != null)
                            {
                                // Here the count argument is the file's line count; the line
                                // overload later uses it for the current line number.
                                this.importMessage((double) lines.Count, file, "   data loaded, ready for processing");
                            }
                            result = this.Import(cache, Format, lines, isSuppress, separator, WeekHiLoUser);
                        }
                        else if (this.importMessage != null)
                        {
                            this.importMessage(0.0, file, "Source file " + file + " not found ... skipped");
                        }
                    }
                }
                catch (Exception exception)
                {
                    if (this.importMessage != null)
                    {
                        this.importMessage(0.0, string.Empty, "Error process text: " + exception.Message);
                    }
                    result = false;
                }
                finally
                {
                    cache.Flush();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false only when an exception escapes the loop. In that case the run being
        /// collected is never imported, while runs already passed to cache.Import stay.
        /// </summary>
        public bool Import(ICache cache, List<string> Format, List<string> lines, bool isSuppress, string separator, int WeekHiLoUser)
        {
            bool result = true;
            List<ImportInfo> tickers = new List<ImportInfo>();
            try
            {
                // An empty ticker means no run has started yet, so the first valid line opens one.
                string ticker = string.Empty;
                DateTime lastDate = DateTime.MinValue;
                ImportParser parser = new ImportParser(Format, separator);
                bool outOfOrder = false;
                double invalidCount = 0.0;
                double count = 0.0;
                foreach (string line in lines)
                {
                    // Counting happens before the blank-line check, so blank lines count toward
                    // the total and the line numbers but are neither parsed nor marked invalid.
                    count += 1.0;
                    if (!string.IsNullOrEmpty(line))
                    {
                        if (parser.isValid(line))
                        {
                            ImportInfo importInfo = parser.ImportInfo;
                            if (string.IsNullOrEmpty(ticker))
                            {
                                ticker = importInfo.Counter;
                                lastDate = importInfo.Date;
                                outOfOrder = false;
                            }
                            // Only consecutive lines are grouped. Input A, A, B, A sends two
                            // separate batches for A to cache.Import.
                            if (ticker != importInfo.Counter)
                            {
                                // The group is sorted only when some date went backwards, so already
                                // ordered input skips the sort.
                                if (outOfOrder)
                                {
                                    if (this.importMessage != null)
                                    {
                                        this.importMessage(count, string.Empty, "   data disorder detected, data is being sorted automatically.");
                                    }
                                    tickers.Sort(new Comparison<ImportInfo>(ImportInfo.Compare));
                                }
                                cache.Import(tickers, WeekHiLoUser);
                                if ((this.importMessage != null) && !isSuppress)
                                {
                                    this.importMessage(count, string.Empty, string.Concat(new object[] { "   update ticker ", ticker, " ... ", tickers.Count, " record(s)" }));
                                }
                                tickers.Clear();
                                ticker = importInfo.Counter;
                                lastDate = importInfo.Date;
                                outOfOrder = false;
                            }
                            tickers.Add(importInfo);
                            // lastDate advances only on dates that are not earlier, so it holds
                            // the latest date seen in the run. Dates 3, 1, 2 set outOfOrder at 1
                            // and keep lastDate at 3.
                            if (importInfo.Date < lastDate)
                            {
                                outOfOrder = true;
                            }
                            else
                            {
                                lastDate = importInfo.Date;
                            }
                        }
                        else
                        {
                            invalidCount += 1.0;
                            if (this.importMessage != null)
                            {
                                this.importMessage(count, string.Empty, "   *** invalid line " + count + ": " + line);
                            }
                        }
                        if (this.importMessage != null)
                        {
                            // An empty message acts as a per-line progress tick that carries the
                            // current count.
                            this.importMessage(count, string.Empty, string.Empty);
                        }
                        // Sleeps 5 ms for every non-empty line, so 1000 lines add about five
                        // seconds.
                        Thread.Sleep(5);
                        Application.DoEvents();
                    }
                }
                if (this.importMessage != null)
                {
                    this.importMessage(count, string.Empty, "   updating local ticker...please wait");
                    Application.DoEvents();
                }
                // The last run is never ended by a change of counter, so it is sorted and imported
                // here. With no valid line, cache.Import still receives an empty list.
                if (outOfOrder)
                {
                    if (this.importMessage != null)
                    {
                        this.importMessage(count, string.Empty, "   data disorder detected, data is being sorted automatically.");
                    }
                    tickers.Sort(new Comparison<ImportInfo>(ImportInfo.Compare));
                }
                cache.Import(tickers, WeekHiLoUser);
                if (this.importMessage != null)
                {
                    if (!isSuppress)
                    {
                        this.importMessage(count, string.Empty, string.Concat(new object[] { "   update ticker ", ticker, " ... ", tickers.Count, " record(s)" }));
                    }
                    this.importMessage(count, string.Empty, string.Concat(new object[] { "   Total line(s): ", count, " Invalid line(s): ", invalidCount }));
                }
            }
            catch (Exception exception)
            {
                if (this.importMessage != null)
                {
                    this.importMessage(0.0, string.Empty, "Error process text: " + exception.Message);
                }
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The file argument is empty for every message except those the file overload sends.
        /// </summary>
        public delegate void ImportMessageDelegate(double count, string file, string message);
    }
}
