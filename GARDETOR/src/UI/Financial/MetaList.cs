/*
 * Manages a directory of securities: the master index files and one MetaItem per security. load_
 * rebuilds items from EMASTER and then XMASTER records, and indexes maps each symbol to its
 * position in items. Add registers or updates a symbol and hands out file ids from lastID, while
 * Remove only flags an item as Deleted. Saving runs save_, which drops flagged items and their
 * data files, can pack file ids to match positions, rebuilds indexes, and then has update rewrite
 * modified data files and the MASTER, EMASTER and, above 255 items, XMASTER files. Load and Save
 * run their workers through delegates but wait for them; errors come back as negative codes.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace GARDETOR.UI.Financial
{
    public sealed class MetaList : IDisposable
    {
        /// <summary>
        /// These delegate types let Load and Save run load_ and save_ through BeginInvoke.
        /// </summary>
        private delegate int LoadDelegate();
        private delegate int SaveDelegate(string path, bool packdata);

        // Members
        internal int fcnt = 0;
        /// <summary>
        /// Directory with a trailing separator, set by the constructor; MetaItem.FileName and every
        /// master file name are built by appending to it.
        /// </summary>
        internal string path = string.Empty;
        /// <summary>
        /// Next file id handed to a new security; on load it is set from the master headers and
        /// the loaded file ids, and only grows in Add.
        /// </summary>
        internal int lastID = 1;
        /// <summary>
        /// MetaItem objects; a security's position here is what indexes stores and what pack turns
        /// into a file id.
        /// </summary>
        internal ArrayList items = new ArrayList();
        /// <summary>
        /// Maps a symbol to its position in items. Positions shift when items are removed, so save_
        /// rebuilds this table after deleting or packing.
        /// </summary>
        internal Hashtable indexes = new Hashtable();
        /// <summary>
        /// Built on the first read of Symbols and then kept, so later changes to the list do not
        /// show there.
        /// </summary>
        private List<SymbolStatInfo> symbolstatlist_ = null;

        #region Constructor

        /// <summary>
        /// Trims the directory, adds a trailing separator and creates the directory if needed; for
        /// example, "data" becomes "data" plus the separator. Failures become LibException codes
        /// -202 to -206. An empty string stays empty and, because Directory.CreateDirectory rejects
        /// it, ends as -205.
        /// </summary>
        public MetaList(string dir)
        {
            dir = dir.Trim();
            if (dir != string.Empty && dir[dir.Length-1] != Path.DirectorySeparatorChar)
                dir += Path.DirectorySeparatorChar;
            
            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                this.path = dir;
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new LibException(-202);
            }
            catch (PathTooLongException ex)
            {
                throw new LibException(-203);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new LibException(-204);
            }
            catch (ArgumentException ex)
            {
                throw new LibException(-205);
            }
            catch (NotSupportedException ex)
            {
                throw new LibException(-206);
            }
        }

        /// <summary>
        /// Sets both collections to null, so any later call that touches items or indexes throws.
        /// </summary>
        public void Dispose()
        {
            this.path = string.Empty;
            this.items.Clear();
            this.items = null;
            this.indexes.Clear();
            this.indexes = null;
        }

        #endregion

        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>
        /// An index out of range throws from ArrayList, unlike MetaItem's indexer, which returns
        /// null.
        /// </summary>
        public MetaItem this[int index]
        {
            get { return (MetaItem)this.items[index]; }
        }

        /// <summary>
        /// Exact-key lookup with no trimming or case change; returns null for an unknown symbol.
        /// </summary>
        public MetaItem this[string symbol]
        {
            get { return (this.indexes[symbol] != null) 
                  ? (MetaItem)this.items[(int)this.indexes[symbol]] : null; }
        }

        /// <summary>
        /// Reading each item's count loads its data file. For items with bars, the entry takes the
        /// item's name and the last bar in stored order, which is date order for files written by
        /// saveDAT.
        /// </summary>
        public List<SymbolStatInfo> Symbols
        {
            get
            {
                if (this.symbolstatlist_ == null)
                {
                    this.symbolstatlist_ = new List<SymbolStatInfo>();

                    foreach (string symbol in this.indexes.Keys)
                    {
                        int cnt = this[symbol] != null ? this[symbol].Count : 0;
                        SymbolStatInfo syminfo = new SymbolStatInfo(symbol, this.path, cnt);
                        if (cnt > 0)
                        {
                            syminfo.Name = this[symbol].Name;
                            MetaTicker mt = this[symbol][cnt - 1];
                            syminfo.Date = mt.Date;
                            syminfo.Open = mt[TickerDataType.Open];
                            syminfo.High = mt[TickerDataType.High];
                            syminfo.Low = mt[TickerDataType.Low];
                            syminfo.Close = mt[TickerDataType.Close];
                            syminfo.Volume = mt[TickerDataType.Volume];
                        }

                        this.symbolstatlist_.Add(syminfo);
                    }
                }

                return this.symbolstatlist_;
            }
        }

        /// <summary>
        /// Trims and upper-cases the argument, as Add does, before the lookup.
        /// </summary>
        public bool isExist(string Symbol)
        {
            if (this.indexes.Keys.Count <= 0)
                return false;
            return this.indexes[Symbol.Trim().ToUpper()] != null;
        }

        /// <summary>
        /// Prints every bar of every item, loading each data file through Count and the indexer.
        /// Each line holds the symbol padded to 11 characters, the date and the five values.
        /// </summary>
        public void List(string Symbol)
        {
            verbose_("\nEnlisting Symbols/Data... ");
            for (int a = 0; a < this.Count; a++)
            {
                MetaItem phe = this[a];
                for (int b = 0; b < phe.Count; b++)
                {
                    MetaTicker ticker = phe[b];
                    verbose_(phe.Symbol.PadRight(11, ' '),
                        ticker.Date.ToString("yyyyMMdd HHmmss"),
                        " O:" + ticker[TickerDataType.Open],
                        " H:" + ticker[TickerDataType.High],
                        " L:" + ticker[TickerDataType.Low],
                        " C:" + ticker[TickerDataType.Close],
                        " V:" + ticker[TickerDataType.Volume]
                        );
                }
            }
        }

        #region Class Method

        /// <summary>
        /// Joins all parts without separators into one console line.
        /// </summary>
        private void verbose_(params string[] msg)
        {
            Console.WriteLine(string.Concat(msg));
        }

        /// <summary>
        /// Trims and upper-cases the symbol and trims the name. An existing symbol is updated in
        /// place and marked Modified only when its name or period differs; a period change also
        /// empties its in-memory bars. A new symbol gets the next file id and Modified status, so
        /// the next save writes it.
        /// </summary>
        public void Add(string symbol, string name, Periodicity period)
        {
            symbol = symbol.Trim().ToUpper();
            name = name.Trim();
            int index = this.indexes[symbol] == null ? -1 : (int)this.indexes[symbol];

            if (index >= 0)
            {
                MetaItem si = (MetaItem)this.items[index];
                if (si.name != name)
                {
                    si.name = name;
                    si.status = SecurityStatus.Modified;
                }
                if (si.period != period)
                {
                    si.Clear();
                    si.period = period;
                    si.status = SecurityStatus.Modified;
                }
            }
            else
            {
                MetaItem si = new MetaItem();
                si.parent = this;
                si.status = SecurityStatus.Modified;
                si.symbol = symbol;
                si.name = name;
                si.period = period;
                // Post-increment: the item takes the current lastID and the counter moves on; for
                // example, lastID 8 gives id 8 and leaves 9.
                si.fileid = this.lastID++;
                // ArrayList.Add returns the new item's position, which becomes the symbol's value
                // in indexes.
                this.indexes.Add(symbol, this.items.Add(si));
            }
        }

        /// <summary>
        /// Blocks on the wait handle until load_ ends; EndInvoke then returns its code or rethrows
        /// any exception load_ did not catch.
        /// </summary>
        public int Load()
        {
            int ret = 0;

            LoadDelegate d = new LoadDelegate(this.load_);
            IAsyncResult result = d.BeginInvoke(null, null);
            result.AsyncWaitHandle.WaitOne();

            if (result.IsCompleted)
                ret = d.EndInvoke(result);

            return ret;
        }

        /// <summary>
        /// Clears both tables, then reads EMASTER and XMASTER in turn. Each header sets fcnt and
        /// lastID, and each file's loop ends at the first null record, either at end of stream or
        /// at a record whose data file is missing. Returns -200 to -203 on access errors and 0
        /// otherwise.
        /// </summary>
        private int load_()
        {
            FileStream fs = null;
            BinaryReader br = null;
            MetaItem si = null;

            this.items.Clear();
            this.indexes.Clear();
            
            try
            {
                // search master file : for daily data
                if (File.Exists(this.path + "EMASTER"))
                {
                    fs = new FileStream(path + "EMASTER", FileMode.Open, FileAccess.Read, FileShare.Read);
                    br = new BinaryReader(fs);
                    readEHeader(br);
                    do
                    {
                        si = MetaItem.readERecord(this, br);
                        if (si != null) 
                        {
                            si.parent = this;
                            this.indexes.Add(si.symbol, this.items.Add(si));
                        }
                    } while (si != null);

                    // Closes the EMASTER reader here because the same variables are reused for
                    // XMASTER.
                    if (br != null) { br.Close(); br = null; }
                    if (fs != null) { fs.Close(); fs = null; }
                }

                // search master file : for intraday
                if (File.Exists(this.path + "XMASTER"))
                {
                    fs = new FileStream(path + "XMASTER", FileMode.Open, FileAccess.Read, FileShare.Read);
                    br = new BinaryReader(fs);
                    readXHeader(br);
                    do
                    {
                        si = MetaItem.readXRecord(this, br);
                        if (si != null)
                        {
                            si.parent = this;
                            this.indexes.Add(si.symbol, this.items.Add(si));
                        }
                    } while (si != null);
                }
            }
            catch (FileNotFoundException)
            {
                return -200;
            }
            catch (System.Security.SecurityException)
            {
                return -201;
            }
            catch (UnauthorizedAccessException)
            {
                return -202;
            }
            catch (PathTooLongException)
            {
                return -203;
            }
            finally
            {
                if (br != null) { br.Close(); br = null; }
                if (fs != null) { fs.Close(); fs = null; }
            }
            // Raises lastID to one past the highest loaded file id so new items do not reuse one;
            // for example, ids 1, 4 and 7 with a header value of 3 give lastID 8. This step never
            // lowers lastID.
            int nextID = 1;
            foreach (MetaItem mi in this.items)
                if (mi.fileid >= nextID) nextID = mi.fileid + 1;
            if (nextID > this.lastID) this.lastID = nextID;
            return 0;
        }

        /// <summary>
        /// Only marks the item Deleted; save_ later removes it and its file. For an unknown symbol,
        /// unboxing the null lookup throws, and the catch turns that into false.
        /// </summary>
        public bool Remove(string symbol)
        {
            bool blnExist = false;
            try
            {
                symbol = symbol.Trim().ToUpper();
                int index = (int)this.indexes[symbol];
                if (index >= 0)
                {
                    ((MetaItem)this.items[index]).status = SecurityStatus.Deleted;
                    blnExist = true;
                }
            }
            catch (Exception ex) { }
            return blnExist;
        }

        public int Save(bool packdata)
        {
            return this.Save(this.path, packdata);
        }

        /// <summary>
        /// Uses the same blocking pattern as Load, passing both arguments to save_.
        /// </summary>
        public int Save(string path, bool packdata)
        {
            int ret = 0;

            SaveDelegate d = new SaveDelegate(this.save_);
            IAsyncResult result = d.BeginInvoke(path, packdata, null, null);
            result.AsyncWaitHandle.WaitOne();

            if (result.IsCompleted)
                ret = d.EndInvoke(result);

            return ret;
        }

        /// <summary>
        /// Removes Deleted items and their files, optionally packs file ids, rebuilds indexes and
        /// writes the master files through update. A failed delete returns at once; a pack error
        /// skips update, but indexes are still rebuilt.
        /// </summary>
        private int save_(string path, bool packdata)
        {
            int ret = 0;
            
            // remove deleted
            for (int a = this.items.Count - 1; a >= 0; a--)
            {
                // Walks backward because delete removes the item from items, so the positions not
                // yet visited stay valid.
                if (((MetaItem)this.items[a]).status == SecurityStatus.Deleted)
                {
                    // Drops the symbol's entry before the item leaves items.
                    this.indexes.Remove(((MetaItem)this.items[a]).symbol);
                    
                    ret = this.delete((MetaItem)this.items[a]);
                    if (ret != 0)
                        return ret;
                }
            }

            // pack & re-index
            if (packdata) ret = this.pack();

            // re-index the master list
            this.indexes.Clear();
            // Positions shifted during deletion and packing, so every symbol is mapped again from
            // its current slot.
            for (int a = 0, b = this.items.Count; a < b; a++)
                this.indexes.Add(((MetaItem)this.items[a]).symbol, a);
                
            // save master file
            if (ret == 0) ret = this.update();
            return ret;
        }

        /// <summary>
        /// Deletes the data file if present and removes the item from items only when that
        /// succeeds; a failure returns -202 to -206 and keeps the item.
        /// </summary>
        private int delete(MetaItem si)
        {
            int ret = 0;

            if (File.Exists(si.FileName))
            {
                try
                {
                    File.Delete(si.FileName);
                }
                catch (UnauthorizedAccessException)
                {
                    ret = -202;
                }
                catch (PathTooLongException)
                {
                    ret = -203;
                }
                catch (DirectoryNotFoundException)
                {
                    ret = -204;
                }
                catch (ArgumentException)
                {
                    ret = -205;
                }
                catch (NotSupportedException)
                {
                    ret = -206;
                }
             }

            if (ret != 0)
                return ret;

            this.items.Remove(si);
            return 0;
        }

        /// <summary>
        /// Renames data files so the security at position a uses file id a + 1, e.g. position 0
        /// ends up in F1.DAT. A file already holding the target name is swapped with the later
        /// security that owns it, otherwise deleted before the move.
        /// </summary>
        private int pack()
        {
            int ret = 0;
            for (int a = 0, b = this.items.Count; a < b; a++)
            {
                MetaItem si = (MetaItem)this.items[a];
                if (si.fileid != a + 1)
                {
                    string oldFileName = si.FileName;
                    int oldID = si.fileid;
                    MetaItem owner = null;
                    // Looks for a later item that already holds the target id; if several do, the
                    // last one wins.
                    for (int c = a + 1; c < b; c++)
                        if (((MetaItem)this.items[c]).fileid == a + 1)
                            owner = (MetaItem)this.items[c];
                    si.fileid = a + 1;
                    try
                    {
                        // The temporary name comes from the moving item's old file; for example,
                        // F5.DAT becomes F5.DAT.TMP.
                        string tmpFileName = oldFileName + ".TMP";
                        // A target file owned by a later item is parked under the temporary name;
                        // one with no later owner is deleted.
                        if (owner != null && File.Exists(si.FileName))
                            File.Move(si.FileName, tmpFileName);
                        else if (File.Exists(si.FileName))
                            File.Delete(si.FileName);

                        if (File.Exists(oldFileName))
                            File.Move(oldFileName, si.FileName);

                        // Finishes the swap. For example, with item 0 holding id 3 and item 2
                        // holding id 1: F1.DAT goes to F3.DAT.TMP, F3.DAT goes to F1.DAT, item 2
                        // takes id 3, and the temporary file becomes F3.DAT.
                        if (owner != null)
                        {
                            owner.fileid = oldID;
                            if (File.Exists(tmpFileName))
                                File.Move(tmpFileName, oldFileName);
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ret = -202;
                    }
                    catch (PathTooLongException)
                    {
                        ret = -203;
                    }
                    catch (DirectoryNotFoundException)
                    {
                        ret = -204;
                    }
                    catch (ArgumentException)
                    {
                        ret = -205;
                    }
                    catch (NotSupportedException)
                    {
                        ret = -206;
                    }
                }
            }
            // A failure on one item sets the code but the loop goes on, so the last error seen is
            // returned.
            return ret;
        }

        /// <summary>
        /// Deletes the three master files, saves the data file of every Modified item (stopping at
        /// the first failure), then writes the master files anew. saveDAT is called directly, so
        /// items keep their Modified status and their bars in memory.
        /// </summary>
        private int update()
        {
            int ret = 0;
            int cnt = 0;
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                // delete master file
                if (File.Exists(this.path + "MASTER"))
                    File.Delete(this.path + "MASTER");
                if (File.Exists(this.path + "EMASTER"))
                    File.Delete(this.path + "EMASTER");
                if (File.Exists(this.path + "XMASTER"))
                    File.Delete(this.path + "XMASTER");

                // check modified
                for (int a = 0, b = this.items.Count; a < b; a++)
                {
                    if (((MetaItem)this.items[a]).status == SecurityStatus.Modified)
                    {
                        ret = ((MetaItem)this.items[a]).saveDAT();
                        if (ret != 0)
                            return ret;
                    }
                }

                // record master data
                fs = new FileStream(this.path + "MASTER", FileMode.Create, FileAccess.Write, FileShare.None);
                bw = new BinaryWriter(fs, Encoding.ASCII);
                try
                {
                    writeHeader(bw);
                    // MASTER and EMASTER hold at most the first 255 items.
                    cnt = this.items.Count > 255 ? 255 : this.items.Count;
                    for (int a = 0; a < cnt; a++)
                        ((MetaItem)this.items[a]).saveMASTER(bw);
                }
                finally
                {
                    if (bw != null) { bw.Close(); bw = null; }
                    if (fs != null) { fs.Close(); fs = null; }
                }

                fs = new FileStream(this.path + "EMASTER", FileMode.Create, FileAccess.Write, FileShare.None);
                bw = new BinaryWriter(fs, Encoding.ASCII);
                try
                {
                    writeEHeader(bw);
                    for (int a = 0; a < cnt; a++)
                        ((MetaItem)this.items[a]).saveEMASTER(bw);
                }
                finally
                {
                    if (bw != null) { bw.Close(); bw = null; }
                    if (fs != null) { fs.Close(); fs = null; }
                }

                cnt = this.items.Count;
                // Items from position 255 on go to XMASTER, which is written only when there are
                // more than 255.
                if (cnt > 255)
                {
                    fs = new FileStream(this.path + "XMASTER", FileMode.Create, FileAccess.Write, FileShare.None);
                    bw = new BinaryWriter(fs, Encoding.ASCII);
                    try
                    {
                        writeXHeader(bw);
                        for (int a = 255; a < cnt; a++)
                            ((MetaItem)this.items[a]).saveXMASTER(bw);
                    }
                    finally
                    {
                        if (bw != null) { bw.Close(); bw = null; }
                        if (fs != null) { fs.Close(); fs = null; }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                return -202;
            }
            catch (PathTooLongException)
            {
                return -203;
            }
            catch (DirectoryNotFoundException)
            {
                return -204;
            }
            catch (ArgumentException)
            {
                return -205;
            }
            catch (NotSupportedException)
            {
                return -206;
            }

            return ret;
        }

        /// <summary>
        /// Returns without reading on an empty file. Otherwise it reads two little-endian 16-bit
        /// values and skips the rest of a 192-byte header. writeEHeader's bytes cnt, 0, cnt, 0 read
        /// back with both values equal to the item count; for example, 3 items give fcnt 3 and
        /// lastID 3, which load_ then lifts above the highest file id.
        /// </summary>
        private void readEHeader(BinaryReader br)
        {
            if (br.BaseStream.Position == br.BaseStream.Length) return;
            fcnt = br.ReadUInt16();
            lastID = br.ReadUInt16();
            br.ReadBytes(188); // 190
        }

        /// <summary>
        /// Reads a 150-byte header: after 10 bytes, the 32-bit count of items beyond 255 is added
        /// to fcnt, and the 32-bit value four bytes later becomes lastID. From writeXHeader with
        /// 300 items, this adds 45 to fcnt and sets lastID to 300.
        /// </summary>
        private void readXHeader(BinaryReader br)
        {
            if (br.BaseStream.Position == br.BaseStream.Length) return;
            br.ReadBytes(10);
            fcnt = fcnt + br.ReadInt32();
            br.ReadBytes(4);
            lastID = br.ReadInt32();
            br.ReadBytes(128);
        }

        /// <summary>
        /// Writes a 53-byte header with the item count, capped at 255, in bytes 0 and 2; for
        /// example, 300 items give 255.
        /// </summary>
        private void writeHeader(BinaryWriter bw)
        {
            byte cnt = (byte)(items.Count > 255 ? 255 : items.Count & 255);
            bw.Write(new byte[] { cnt, 0, cnt, 0 });
            bw.Write(new byte[49]);
        }

        /// <summary>
        /// Builds a 192-byte header, the size readEHeader consumes: capped count, zero, count, 46
        /// zeros, a four-byte constant and 139 characters of NUL-padded text.
        /// </summary>
        private void writeEHeader(BinaryWriter bw)
        {
            byte cnt = (byte)(items.Count > 255 ? 255 : items.Count & 255);
            bw.Write(cnt);
            bw.Write((byte)0);
            bw.Write(cnt);
            bw.Write(new byte[46]);

            // write footcode
            const uint footcode = 0x89FC341A;
            bw.Write(footcode);
            bw.Write("Copyright 2005".PadRight(139, (char)0).ToCharArray());
        }

        /// <summary>
        /// Writes nothing for 255 items or fewer; update calls it only above that.
        /// </summary>
        private void writeXHeader(BinaryWriter bw)
        {
            if (items.Count <= 255)
                return;
            
            // Counts only the items beyond the first 255; for example, 300 items give 45.
            uint cnt = Convert.ToUInt32(items.Count - 255);
            
            // write 16 bytes intro..
            bw.Write(new byte[] { 0x5D, 0xFE, 0x58, 0x4D, 0x8B, 0x02 }); 
            bw.Write(new byte[4]);
            bw.Write(cnt);
            bw.Write(cnt);
            bw.Write(items.Count);
            bw.Write("Copyright 2005".PadRight(128, (char)0).ToCharArray());
        }

        #endregion
    }
}
