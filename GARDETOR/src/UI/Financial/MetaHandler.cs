/*
 * Keeps two parallel lists built lazily from every folder in directories_: symbolstats_ holds
 * per-symbol statistics and indexstats_ holds the same symbols upper-cased at the same positions.
 * Each lookup finds a position in indexstats_, takes the folder path from symbolstats_ at that
 * position, and opens, loads and disposes a fresh MetaList for that folder. Add, Remove and Import
 * write through MetaList and update both lists together so positions stay aligned. Import and
 * Export hand their work to private workers through delegate BeginInvoke and then wait for the
 * result. Progress text goes to the console, and import messages also go to the MetaImportProcess
 * event.
 */
namespace GARDETOR.UI.Financial {
    using GARDETOR.Data.Financial;
    using GARDETOR.Systems.System32;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    /// <summary>
    /// Manages a quote database laid out as a root folder and its immediate subfolders, each read
    /// through MetaList.
    /// </summary>
    public sealed class MetaHandler : IDisposable {
        /// <summary>
        /// Null until Load_ runs; entry n describes the same symbol as indexstats_[n], and every
        /// lookup relies on that pairing.
        /// </summary>
        private List<SymbolStatInfo> symbolstats_;
        /// <summary>
        /// Upper-cased keys searched with IndexOf, a linear scan where the first match wins;
        /// because Load_ walks the root first, a symbol stored in two folders resolves to the
        /// earlier folder.
        /// </summary>
        private List<string> indexstats_;
        /// <summary>
        /// Backing delegate for MetaImportProcess; it is null while no handler is attached, so
        /// callers test it before invoking.
        /// </summary>
        private MetaImportProcessDelegate metaImportProcess_;
        private string path_ = string.Empty;
        /// <summary>
        /// Folders read by Load_; Add appends subfolders it creates, so a later reload also reads
        /// them.
        /// </summary>
        private List<string> directories_ = new List<string>();

        public MetaHandler(string path) {
            this.path_ = path;
            // Checked before scanning, so a missing root fails here with a plain Exception
            // carrying the path.
            if (!Directory.Exists(path)) {
                throw new Exception(string.Format("Invalid folder specified, path {0}", path));
            }
            // Only the root and its direct subfolders are scanned; deeper folders are never
            // loaded.
            this.directories_ = this.getDirectories_(this.path_);
        }

        /// <summary>
        /// The root is listed first and its direct subfolders follow in the order
        /// Directory.GetDirectories returns them; that order decides which folder wins for
        /// duplicate symbols.
        /// </summary>
        private List<string> getDirectories_(string currentdir) {
            List<string> list = new List<string>();
            list.Add(currentdir);
            list.AddRange(Directory.GetDirectories(currentdir));
            return list;
        }

        /// <summary>
        /// Adds a daily quote; an existing symbol is written into the folder it was found in, and a
        /// new one goes to a subfolder named by its first character.
        /// </summary>
        public bool Add(string Symbol, string Name, MetaTicker ticker) {
            string folder;
            MetaList list;
            // The first Add on a fresh instance builds the index, so the existence test below sees
            // every folder.
            if (this.indexstats_ == null) {
                DebugSystem.Log(base.GetType(), "Add", "Load MetaStock data (initialize indexstats)<<<<<<");
                this.Load_();
            }
            // Symbols are matched upper-cased; the index list and symbolstats_ must stay in the
            // same order for the shared index to work.
            int index = this.indexstats_.IndexOf(Symbol.ToUpper());
            // A known symbol is written back to the folder where it was found, not to the folder
            // its first character would choose.
            if (index > -1) {
                folder = this.symbolstats_[index].Path;
                // If that folder has been deleted since loading, nothing is created and the call
                // reports false.
                if (!Directory.Exists(folder)) {
                    return false;
                }
                // The whole folder list is loaded, the symbol registered with daily periodicity,
                // the ticker appended to that item and the list saved; the finally block disposes
                // the list even if a step throws. The stats entry for an existing symbol is not
                // reread, so its count and date stay as loaded.
                list = new MetaList(folder);
                try {
                    list.Load();
                    list.Add(Symbol, Name, Periodicity.Day);
                    list[Symbol].Add(ticker);
                    list.Save(false);
                }
                finally {
                    list.Dispose();
                    list = null;
                }
                return true;
            }
            // An empty Symbol throws IndexOutOfRangeException here.
            char ch = Symbol[0];
            // The number test runs last, so digits go to "0-9", Unicode symbol characters go to
            // "^symbol", and any other character names its own folder.
            string subfolder = Char.IsSymbol(ch) ? "^symbol" : ch.ToString();
            // Examples: "7ABC" gives "0-9", "$X" gives "^symbol" because '$' is a currency symbol,
            // and "ibm" gives "i", since the character is not upper-cased.
            subfolder = Char.IsNumber(ch) ? "0-9" : subfolder;
            // A new symbol is added to the in-memory index once it has been saved.
            folder = this.path_ + Path.DirectorySeparatorChar + subfolder;
            // The subfolder is created on first use.
            if (!Directory.Exists(folder)) {
                Directory.CreateDirectory(folder);
            }
            // Contains compares strings exactly, so a path spelled differently from the scanned
            // one can be added a second time.
            if (!this.directories_.Contains(folder)) {
                this.directories_.Add(folder);
            }
            list = new MetaList(folder);
            try {
                list.Load();
                list.Add(Symbol, Name, Periodicity.Day);
                list[Symbol].Add(ticker);
                list.Save(false);
            }
            finally {
                list.Dispose();
                list = null;
            }
            // The folder's stats are reread after saving and only the matching entry is appended
            // to both lists together; if no entry matches case-insensitively, the index is left
            // unchanged.
            foreach (SymbolStatInfo item in this.getStatInfo_(folder)) {
                if (item.Symbol.ToUpper() == Symbol.ToUpper()) {
                    this.symbolstats_.Add(item);
                    this.indexstats_.Add(item.Symbol.ToUpper());
                    break;
                }
            }
            return true;
        }

        public event MetaImportProcessDelegate MetaImportProcess {
            // Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
            // calls do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.metaImportProcess_ += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.metaImportProcess_ -= value;
            }
        }

        public void Dispose() {
            // Each list is cleared and released, and path_ is reset to empty.
            if (this.directories_ != null) {
                this.directories_.Clear();
                this.directories_ = null;
            }
            if (this.symbolstats_ != null) {
                this.symbolstats_.Clear();
                this.symbolstats_ = null;
            }
            if (this.indexstats_ != null) {
                this.indexstats_.Clear();
                this.indexstats_ = null;
            }
            this.path_ = string.Empty;
        }

        /// <summary>
        /// Writes one symbol to ExportTo as a text file with a header row; slashes are dropped from
        /// the file name because they would act as path separators.
        /// </summary>
        private bool export_(string ExportTo, string Symbol) {
            string filePath;
            List<MetaTicker> list = this.SymbolData(Symbol);
            // An empty list covers both an unknown symbol and a symbol with no stored item, and no
            // file is created then.
            if (list.Count == 0) {
                string[] msg = new string[] { string.Format("{0} not found", Symbol) };
                this.verbose_(msg);
                return false;
            }
            // SymbolInfo loads the folder a second time to get the stored symbol and name.
            MetaItem info = this.SymbolInfo(Symbol);
            // For example "EUR/USD" is written as "EURUSD.txt" under ExportTo.
            string fileName = Symbol.Replace("/", string.Empty);
            string[] parts = new string[] { ExportTo, Path.DirectorySeparatorChar.ToString(), fileName, ".txt" };
            filePath = string.Concat(parts);
            if (!Directory.Exists(ExportTo)) {
                Directory.CreateDirectory(ExportTo);
            }
            // false means an existing file of the same name is overwritten.
            StreamWriter writer = new StreamWriter(filePath, false);
            try {
                // The header row comes from a blank ticker, so it does not depend on the data.
                writer.WriteLine(new MetaTicker().ToHeader(true));
                using (List<MetaTicker>.Enumerator enumerator = list.GetEnumerator()) {
                    while (enumerator.MoveNext()) {
                        MetaTicker current = enumerator.Current;
                        // Every row takes its symbol and name from the stored item metadata.
                        current.Symbol = info.Symbol;
                        current.Name = info.Name;
                        writer.WriteLine(current.ToString());
                    }
                }
            }
            finally {
                // Flush and dispose run even if a write throws; the exception then reaches the
                // caller through EndInvoke.
                writer.Flush();
                writer.Dispose();
                writer = null;
            }
            return true;
        }

        /// <summary>
        /// Exports every loaded symbol in turn; the result is always true whatever each export
        /// returns.
        /// </summary>
        public bool Export(string ExportTo) {
            // Reading SymbolStats loads the index if needed, and each Export call blocks until its
            // file is done, so files are written one at a time.
            using (List<SymbolStatInfo>.Enumerator enumerator = this.SymbolStats.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    SymbolStatInfo current = enumerator.Current;
                    this.Export(ExportTo, current.Symbol);
                }
            }
            return true;
        }

        public bool Export(string ExportTo, string Symbol) {
            bool exported = false;
            string[] msg = new string[] { "Exporting ", Symbol, "..." };
            this.verbose_(msg);
            // The delegate signature matches export_ so it can be started with BeginInvoke.
            ExportDelegate method = new ExportDelegate(this.export_);
            // The export runs on a pool thread, but the caller blocks until it finishes, so the
            // call is effectively synchronous.
            IAsyncResult result = method.BeginInvoke(ExportTo, Symbol, null, null);
            result.AsyncWaitHandle.WaitOne();
            // After WaitOne returns, IsCompleted is true, so EndInvoke always runs and rethrows
            // any exception raised inside export_.
            if (result.IsCompleted) {
                exported = method.EndInvoke(result);
            }
            return exported;
        }

        public bool Import(string file) {
            bool imported = false;
            // A missing file returns false without any event or console message.
            if (!File.Exists(file)) {
                return false;
            }
            // Same blocking pattern as Export: import_ runs on a pool thread and the caller waits
            // for its boolean.
            ImportDelegate method = new ImportDelegate(this.import_);
            IAsyncResult result = method.BeginInvoke(file, null, null);
            result.AsyncWaitHandle.WaitOne();
            if (result.IsCompleted) {
                imported = method.EndInvoke(result);
            }
            return imported;
        }

        /// <summary>
        /// Imports a text file line by line, adding each valid ticker and reporting invalid lines
        /// through MetaImportProcess; blank lines are skipped.
        /// </summary>
        private bool import_(string file) {
            bool result = true;
            StreamReader reader = new StreamReader(file);
            try {
                string line;
                while ((line = reader.ReadLine()) != null) {
                    if (!string.IsNullOrEmpty(line.Trim())) {
                        // Each non-blank line is parsed into a ticker on its own; lines are not
                        // grouped by symbol.
                        MetaTicker ticker = new MetaTicker(line);
                        if (ticker.isValid) {
                            // Each valid line loads and saves its folder's MetaList once, so a
                            // file of 1000 lines means 1000 saves; the result of Add is ignored.
                            this.Add(ticker.Symbol, ticker.Name, ticker);
                        }
                        else if (this.metaImportProcess_ != null) {
                            object[] parts = new object[] { "File ", file, ", invalid line: ", line };
                            this.metaImportProcess_(string.Concat(parts));
                        }
                    }
                }
            }
            catch (Exception exception) {
                string[] msg = new string[] { string.Format("[Err]Import file {0}, message: {1}", file, exception.Message) };
                this.verbose_(msg);
                result = false;
            }
            finally {
                if (reader != null) {
                    reader.Dispose();
                    reader = null;
                }
                // The completion event fires even when the import failed.
                if (this.metaImportProcess_ != null) {
                    this.metaImportProcess_(string.Format("File {0} import completed", file));
                }
            }
            return result;
        }

        /// <summary>
        /// The match is case-insensitive but the symbol is not trimmed here, unlike SymbolData and
        /// Remove.
        /// </summary>
        public bool isExist(string Symbol) {
            if (this.indexstats_ == null) {
                this.Load_();
            }
            return (this.indexstats_.IndexOf(Symbol.ToUpper()) > -1);
        }

        public void ListItems(string Symbol) {
            // Missing symbols and symbols with no data both print the same not-found line.
            List<MetaTicker> list = this.SymbolData(Symbol);
            if (list.Count == 0) {
                string[] notFound = new string[] { string.Format("{0} not found", Symbol) };
                this.verbose_(notFound);
            }
            else {
                string[] title = new string[] { string.Format("[{0}] data", Symbol) };
                this.verbose_(title);
                string[] header = new string[] { "Date".PadRight(10, ' '), "Open".PadLeft(10, ' '), "High".PadLeft(10, ' '), "Low".PadLeft(10, ' '), "Close".PadLeft(10, ' '), "Volume".PadLeft(10, ' ') };
                this.verbose_(header);
                using (List<MetaTicker>.Enumerator enumerator = list.GetEnumerator()) {
                    while (enumerator.MoveNext()) {
                        MetaTicker current = enumerator.Current;
                        string[] row = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                        // Dates print as yyyyMMdd, and every column is padded to width 10 so rows
                        // line up under the header.
                        row[0] = current.Date.ToString("yyyyMMdd").PadRight(10, ' ');
                        row[1] = current[TickerDataType.Open].ToString().PadLeft(10, ' ');
                        row[2] = current[TickerDataType.High].ToString().PadLeft(10, ' ');
                        row[3] = current[TickerDataType.Low].ToString().PadLeft(10, ' ');
                        row[4] = current[TickerDataType.Close].ToString().PadLeft(10, ' ');
                        row[5] = current[TickerDataType.Volume].ToString().PadLeft(10, ' ');
                        this.verbose_(row);
                    }
                }
                // The column header is repeated after the rows as a footer.
                string[] footer = new string[] { "Date".PadRight(10, ' '), "Open".PadLeft(10, ' '), "High".PadLeft(10, ' '), "Low".PadLeft(10, ' '), "Close".PadLeft(10, ' '), "Volume".PadLeft(10, ' ') };
                this.verbose_(footer);
            }
        }

        public void ListSymbols() {
            string[] msg = new string[2];
            msg[0] = "Listing symbols... total: ";
            // Reading the count triggers Load_ on first use, so the loading messages print before
            // the listing header.
            int count = this.SymbolStats.Count;
            msg[1] = count.ToString();
            this.verbose_(msg);
            string[] header = new string[] { "Symbol".PadRight(15, ' '), "PathName".PadRight(18, ' '), "Count".PadRight(10, ' '), "Date".PadRight(10, ' '), "Last".PadLeft(12, ' ') };
            this.verbose_(header);
            using (List<SymbolStatInfo>.Enumerator enumerator = this.SymbolStats.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    SymbolStatInfo current = enumerator.Current;
                    string[] row = new string[5];
                    row[0] = current.Symbol.PadRight(15, ' ');
                    row[1] = current.PathName.PadRight(18, ' ');
                    row[2] = current.Count.ToString().PadRight(10, ' ');
                    row[3] = current.Date.ToString("yyyyMMdd").PadRight(10, ' ');
                    row[4] = current.Close.ToString().PadLeft(12, ' ');
                    this.verbose_(row);
                }
            }
            string[] footer = new string[] { "Symbol".PadRight(15, ' '), "PathName".PadRight(18, ' '), "Count".PadRight(10, ' '), "Date".PadRight(10, ' '), "Last".PadLeft(12, ' ') };
            this.verbose_(footer);
        }

        /// <summary>
        /// Rebuilds both lists from scratch in directories_ order, adding each symbol's stats and
        /// its upper-cased key in the same step so positions match.
        /// </summary>
        private void Load_() {
            this.verbose_(new string[] { "[Loading all symbols statistics]" });
            this.symbolstats_ = new List<SymbolStatInfo>();
            this.indexstats_ = new List<string>();
            using (List<string>.Enumerator enumerator = this.directories_.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    string directory = enumerator.Current;
                    string[] msg = new string[] { "[Retrieving symbols ", directory, "...]" };
                    this.verbose_(msg);
                    List<SymbolStatInfo> statInfo_ = this.getStatInfo_(directory);
                    using (List<SymbolStatInfo>.Enumerator enumerator2 = statInfo_.GetEnumerator()) {
                        while (enumerator2.MoveNext()) {
                            SymbolStatInfo item = enumerator2.Current;
                            this.symbolstats_.Add(item);
                            this.indexstats_.Add(item.Symbol.ToUpper());
                        }
                    }
                }
            }
        }

        private List<SymbolStatInfo> getStatInfo_(string directory) {
            List<SymbolStatInfo> list = new List<SymbolStatInfo>();
            // A folder whose MetaList fails to load throws out of Load_ after the list is
            // disposed.
            MetaList metaList = new MetaList(directory);
            try {
                metaList.Load();
                list = metaList.Symbols;
            }
            finally {
                metaList.Dispose();
            }
            return list;
        }

        /// <summary>
        /// Removes a symbol from its folder and, on success, drops it from both index lists at the
        /// same position so they stay aligned.
        /// </summary>
        public bool Remove(string Symbol) {
            // The key is trimmed and upper-cased, so " ibm " and "IBM" find the same entry.
            string key = Symbol.Trim().ToUpper();
            bool result = false;
            if (this.indexstats_ == null) {
                this.Load_();
            }
            int index = this.indexstats_.IndexOf(key);
            if (index < 0) {
                string[] msg = new string[] { string.Format("{0} not found", key) };
                this.verbose_(msg);
                return false;
            }
            // Path comes from the entry at the same position as the key in indexstats_.
            MetaList list = new MetaList(this.SymbolStats[index].Path);
            try {
                list.Load();
                result = list.Remove(key);
                // When MetaList reports no removal, nothing is saved and both lists stay
                // unchanged.
                if (result) {
                    list.Save(true);
                    // Both lists drop the same position, keeping every later key paired with its
                    // stats.
                    this.indexstats_.RemoveAt(index);
                    this.symbolstats_.RemoveAt(index);
                    string[] removed = new string[] { string.Format("***{0} removed", key) };
                    this.verbose_(removed);
                }
            }
            finally {
                list.Dispose();
            }
            return result;
        }

        public List<SymbolStatInfo> SymbolStats {
            get {
                // Tests symbolstats_ rather than indexstats_; Load_ sets both together, so either
                // test works.
                if (this.symbolstats_ == null) {
                    this.Load_();
                }
                return this.symbolstats_;
            }
        }

        /// <summary>
        /// Returns copies of the stored tickers; an unknown symbol or missing item gives an empty
        /// list rather than null.
        /// </summary>
        public List<MetaTicker> SymbolData(string Symbol) {
            string key = Symbol.Trim().ToUpper();
            List<MetaTicker> list = new List<MetaTicker>();
            if (this.indexstats_ == null) {
                this.Load_();
            }
            // An unknown key returns the empty list without opening any folder.
            int index = this.indexstats_.IndexOf(key);
            if (index < 0) {
                return list;
            }
            MetaList metaList = new MetaList(this.SymbolStats[index].Path);
            try {
                MetaItem item;
                metaList.Load();
                item = metaList[key];
                if (item == null) {
                    // On the early return the list is disposed and nulled here, so the finally
                    // block does not dispose it a second time.
                    metaList.Dispose();
                    metaList = null;
                    string[] msg = new string[] { string.Format("{0} no data available", key) };
                    this.verbose_(msg);
                    return list;
                }
                for (int i = 0; i < item.Count; i++) {
                    list.Add(new MetaTicker(item[i]));
                }
            }
            finally {
                if (metaList != null) {
                    metaList.Dispose();
                    metaList = null;
                }
            }
            return list;
        }

        /// <summary>
        /// Same lookup as SymbolData, converted to _HLOCInfo with open interest set to 0.
        /// </summary>
        public List<_HLOCInfo> SymbolData2(string Symbol) {
            string key = Symbol.Trim().ToUpper();
            List<_HLOCInfo> list = new List<_HLOCInfo>();
            if (this.indexstats_ == null) {
                this.Load_();
            }
            int index = this.indexstats_.IndexOf(key);
            if (index < 0) {
                return list;
            }
            MetaList metaList = new MetaList(this.SymbolStats[index].Path);
            try {
                MetaItem item;
                metaList.Load();
                item = metaList[key];
                if (item == null) {
                    metaList.Dispose();
                    metaList = null;
                    string[] msg = new string[] { string.Format("{0} no data available", key) };
                    this.verbose_(msg);
                    return list;
                }
                for (int i = 0; i < item.Count; i++) {
                    // One _HLOCInfo per stored ticker in stored order, with each field read
                    // through the TickerDataType indexer.
                    _HLOCInfo hinfo = new _HLOCInfo();
                    hinfo.Date = item[i].Date;
                    hinfo.Open = item[i][TickerDataType.Open];
                    hinfo.High = item[i][TickerDataType.High];
                    hinfo.Low = item[i][TickerDataType.Low];
                    hinfo.Close = item[i][TickerDataType.Close];
                    hinfo.Volume = item[i][TickerDataType.Volume];
                    hinfo.Open_int = 0;
                    list.Add(hinfo);
                }
            }
            finally {
                if (metaList != null) {
                    metaList.Dispose();
                    metaList = null;
                }
            }
            return list;
        }

        /// <summary>
        /// Returns null when the symbol is not in the index.
        /// </summary>
        public MetaItem SymbolInfo(string Symbol) {
            string key = Symbol.Trim().ToUpper();
            MetaItem item = null;
            if (this.indexstats_ == null) {
                this.Load_();
            }
            // Lookup is case-insensitive and trimmed, the same as SymbolData.
            int index = this.indexstats_.IndexOf(key);
            if (index < 0) {
                return item;
            }
            MetaList list = new MetaList(this.SymbolStats[index].Path);
            try {
                list.Load();
                // The returned item outlives the MetaList it came from, which is disposed below.
                item = list[key];
            }
            finally {
                if (list != null) {
                    list.Dispose();
                    list = null;
                }
            }
            return item;
        }

        /// <summary>
        /// Output goes to the console only; the parts are joined with no separator, so padding sets
        /// the column widths.
        /// </summary>
        private void verbose_(params string[] msg) {
            Console.WriteLine(string.Concat(msg));
        }

        /// <summary>
        /// Matches export_ so Export can run it through BeginInvoke and EndInvoke.
        /// </summary>
        private delegate bool ExportDelegate(string ExportTo, string Symbol);

        /// <summary>
        /// Matches import_ for the same blocking asynchronous call in Import.
        /// </summary>
        private delegate bool ImportDelegate(string file);

        /// <summary>
        /// Handlers receive one text line, either an invalid input line or the completion notice.
        /// </summary>
        public delegate void MetaImportProcessDelegate(string message);
    }
}
