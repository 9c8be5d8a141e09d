/*
 * Imports end-of-day price text into an ICache. The file-based Import creates a cache, runs the
 * private Import on each file's lines, then flushes and disposes the cache. ImportEodCallback runs
 * the private Import through a delegate's BeginInvoke and keeps the UI message loop running until
 * importCallback hands back the result. The private Import parses lines with ImportParser, groups
 * consecutive records of one ticker, sorts a group whose dates are out of order, and passes each
 * group to cache.UpdateEod.
 */
namespace GARDETOR.UI.Financial
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Threading;
    using GARDETOR.Systems;
    using GARDETOR.Data.Financial;
    using GARDETOR.Systems.System32;

    [Serializable()]
    public sealed class ImportEodAsync
    {
        private ICache cache_;
        /// <summary>
        /// Shared between ImportEodCallback's wait loop and importCallback, which runs when the
        /// background import ends.
        /// </summary>
        private bool processing;
        private bool importResult;

        private delegate bool ImportDelegate(ICache cache, List<string> Format, List<string> lines,
                    bool isSuppress, string separator, int WeekHiLoUser, bool isUpdateSummary);

        public delegate void ImportMessageDelegate(double count, string file, string message);
        
        public event ImportMessageDelegate OnImportMessage;

        public ImportEodAsync() { }

        public ImportEodAsync(ICache cache) { cache_ = cache; }

        private ICache Cache { get { return cache_; } }

        public bool Import(int UserId, UserType ut, List<string> Format, List<string> SourceFiles, string TargetFolder, bool isSuppress, string separator, int WeekHiLoUser)
        {
            bool isSuccessful = true;

            // This cache replaces any given to the constructor and is disposed when this call
            // ends.
            cache_ = CacheFactory.Create(UserId, ut, TargetFolder);

            try
            {
                // size is the last file's index, so only that file gets isUpdateSummary true: with
                // 3 files size is 2, matching progress for the third. Missing files also advance
                // progress.
                int size = SourceFiles.Count - 1;
                int progress = 0;
                foreach (string file in SourceFiles)
                {
                    if (!File.Exists(file))
                    {
                        if (OnImportMessage != null) { OnImportMessage(0, file, StringEx.Add("Source file ", file, " not found ... skipped")); }
                        progress++;
                        continue;
                    }
                    else
                    {
                        if (OnImportMessage != null) { OnImportMessage(0, file, StringEx.Add("Loading source file ", file, " ... please wait")); }
                        // Read file
                        List<string> lines = FileEx.ReadList(file);
                        if (OnImportMessage != null) { OnImportMessage(lines.Count, file, "   data loaded, ready for processing"); }
                        // Each file's result overwrites isSuccessful, so the returned value
                        // reflects the last file imported, or an exception.
                        isSuccessful = Import(cache_, Format, lines, isSuppress, separator, WeekHiLoUser, (progress == size));
                    }
                    progress++;
                }
            }
            catch (Exception e)
            {
                if (OnImportMessage != null) { OnImportMessage(0, string.Empty, StringEx.Add("Error process text: ", e.Message)); } 
                isSuccessful = false;
            }
            finally
            {
                cache_.Flush();
                cache_.Dispose();
            }
            return isSuccessful;
        }

        /// <summary>
        /// Takes the header from the first line, suppresses per-ticker messages and uses a comma
        /// separator.
        /// </summary>
        public bool ImportEodCallback(List<string> lines, int WeekHiLoUser, bool isUpdateSummary) {
            return ImportEodCallback(getHeaderFormat_(lines[0]), lines, true, ",", WeekHiLoUser, isUpdateSummary);
        }

        public bool ImportEodCallback(List<string> Format, List<string> lines, bool isSuppress, string separator, int WeekHiLoUser, bool isUpdateSummary) 
        {
            bool isSuccessful = true;

            // Without a cache from the constructor or an earlier file import, there is nothing to
            // update.
            if (Cache == null) { return false; }

            try
            {
                processing = true;
                ImportDelegate import = new ImportDelegate(Import);
                import.BeginInvoke(Cache, Format, lines, isSuppress, separator, WeekHiLoUser, isUpdateSummary, new AsyncCallback(importCallback), null);
                // Polls every 650 ms and calls Application.DoEvents so the UI keeps responding
                // while the import runs on another thread.
                while( processing )
                {
                    Thread.Sleep(650);
                    Application.DoEvents();
                }
                isSuccessful = importResult;
            }
            catch
            {
                isSuccessful = false;
            }
            finally
            {
                // The cache is flushed whenever isUpdateSummary is set, including after a failed
                // import.
                if ( isUpdateSummary ) 
                {
                    DebugSystem.Log(GetType(), "Flush Cache", string.Empty);
					// Update eod local temporary into file database
                    Cache.Flush();
                }
            }
            return isSuccessful;
        }

        private void importCallback( IAsyncResult ar )
        {
            System.Runtime.Remoting.Messaging.AsyncResult asyncResult = (System.Runtime.Remoting.Messaging.AsyncResult)ar;            
            // EndInvoke must be called on the delegate that began the call, so it is recovered
            // from the AsyncResult. importResult is set before processing is cleared so the wait
            // loop reads the final value.
            ImportDelegate method = (ImportDelegate)asyncResult.AsyncDelegate;            
            importResult = method.EndInvoke(ar);
            DebugSystem.Log(GetType(), "EodUpdate End", string.Empty);
            processing = false;
        }

        private List<string> getHeaderFormat_(string format)
        {
            List<string> header = new List<string>();
            // Fields are lowercased and split on commas, keeping empty fields; for example,
            // "Ticker,Date,Close" gives ticker, date and close.
            string[] Fields = format.ToLower().Split((char)',');
            foreach (string inf in Fields)
            {
                header.Add(inf);
            }
            return header;
        }

        /// <summary>
        /// Same defaults as ImportEodCallback's short form, but runs synchronously on the calling
        /// thread with cache_.
        /// </summary>
        public bool Import(List<string> lines, int WeekHiLoUser, bool isUpdateSummary) {
            return Import(cache_, getHeaderFormat_(lines[0]), lines, true, ",", WeekHiLoUser, isUpdateSummary);
        }

        private bool Import(ICache cache, List<string> Format, List<string> lines,
                            bool isSuppress, string separator, int WeekHiLoUser, 
                            bool isUpdateSummary)
        {
            bool isSuccessful = true;

            List<ImportInfo> list = new List<ImportInfo>();

            try
            {
                string ct = string.Empty;
                DateTime mx = DateTime.MinValue;
                // Parse Text and Save To Database

                ImportParser parser = new ImportParser(Format, separator);

                bool isSorting = false;
                double invalidCount = 0;
                double count = 0;

                foreach (string line in lines)
                {
                    // count includes empty lines, so the numbers in messages are 1-based positions
                    // in lines.
                    count++;

                    if (string.IsNullOrEmpty(line)) continue;

                    if (parser.isValid(line))
                    {
                        ImportInfo ii = parser.ImportInfo;

                        if (string.IsNullOrEmpty(ct)) 
                            { ct = ii.Counter; mx = ii.Date; isSorting = false; }
                        // A ticker change ends the group. Groups form only from consecutive
                        // records, so a ticker that reappears later is sent in a further UpdateEod
                        // call.
                        if (ct != ii.Counter)
                        {
                            // DataBase Update
                            if (isSorting)
                            {
                                if (OnImportMessage != null) 
                                    { OnImportMessage(count, string.Empty, "   data disorder detected, data is being sorted automatically."); }
                                list.Sort(ImportInfo.Compare);
                            }

                            cache.UpdateEod(list, WeekHiLoUser, isUpdateSummary);

                            if (OnImportMessage != null && !isSuppress)
                                { OnImportMessage(count, string.Empty, StringEx.Add("   update ticker ", ct, " ... ", list.Count, " record(s)")); }

                            list.Clear();

                            ct = ii.Counter;
                            mx = ii.Date;
                            isSorting = false;
                        }
                        list.Add(ii);

                        // mx is the latest date in the group, and any earlier date marks the group
                        // for sorting: dates 1, 3, 2 set isSorting at 2.
                        if (ii.Date < mx) { isSorting = true; }
                        else { mx = ii.Date; }
                    }
                    else
                    {
                        invalidCount++;
                        if (OnImportMessage != null) { OnImportMessage(count, string.Empty, StringEx.Add("   *** invalid line ", count, ": ", line)); }
                    }

                    // This empty message after each line reports only the running count.
                    if (OnImportMessage != null) { OnImportMessage(count, string.Empty, string.Empty); }

                    Thread.Sleep(1);
                }

                if (OnImportMessage != null)
                {
                    OnImportMessage(count, string.Empty, "   updating local ticker...please wait");
                    Application.DoEvents();
                }
				
                // DataBase Update (residue)
                if (isSorting)
                {
                    if (OnImportMessage != null) 
                        { OnImportMessage(count, string.Empty, "   data disorder detected, data is being sorted automatically."); }
                    list.Sort(ImportInfo.Compare);
                }
                
                // The last group is sent only here; with no valid line, UpdateEod receives an
                // empty list.
                cache.UpdateEod(list, WeekHiLoUser, isUpdateSummary);

                if (OnImportMessage != null)
                {
                    if (!isSuppress) { OnImportMessage(count, string.Empty, StringEx.Add("   update ticker ", ct, " ... ", list.Count, " record(s)")); }
                    OnImportMessage(count, string.Empty, StringEx.Add("   Total line(s): ", count, " Invalid line(s): ", invalidCount));
                }
            }
            catch (Exception e)
            {
                // Exceptions from parsing or UpdateEod end the import of these lines and are
                // reported with their message.
                if (OnImportMessage != null) { OnImportMessage(0, string.Empty, StringEx.Add("Error process text: ", e.Message)); } 
                isSuccessful = false;
            }

            return isSuccessful;
        }      
    }
}
