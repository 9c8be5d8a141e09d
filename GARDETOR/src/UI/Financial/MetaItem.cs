/*
 * Keeps one security's price bars in memory, moves them to and from its binary data file, and
 * reads and writes the security's entries in the master index files. Bars sit in the data list,
 * and the dates table maps each bar's date key to its position in that list; the key is the Date
 * field truncated to long and turned into a string. Add, Remove, load and sort must keep the list
 * and the table in step. The indexer, Count, Add and Remove load the file on demand, and Commit
 * writes it through saveDAT and then empties memory so the next access rereads it. MetaList builds
 * items with readERecord or readXRecord and writes them back with saveMASTER, saveEMASTER and
 * saveXMASTER.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;

namespace GARDETOR.UI.Financial
{
    public class MetaItem : IComparer
    {
        /// <summary>
        /// Bars in file or insertion order; they are put in date order only when sort runs before a
        /// save.
        /// </summary>
        private ArrayList data = new ArrayList();
        /// <summary>
        /// Maps a date key string to an index in data; a null lookup is how Add and load tell that
        /// a date is not yet present.
        /// </summary>
        private Hashtable dates = new Hashtable();

        /// <summary>
        /// Last write time of the data file at the most recent reload; load rereads when the file's
        /// time differs from it.
        /// </summary>
        private DateTime lastmodified = Converter.BADDATE;
        /// <summary>
        /// Set by load even when no data file exists, and cleared by Commit so the next access
        /// rereads from disk.
        /// </summary>
        private bool loaded = false;

        internal Periodicity period = Periodicity.Day;
        /// <summary>
        /// Starts at the current time, and lastdate starts at BADDATE, so the first added bar moves
        /// both bounds onto its own date.
        /// </summary>
        internal DateTime startdate = DateTime.Now;
        internal DateTime lastdate = Converter.BADDATE;

        internal string name = string.Empty;
        internal string symbol = string.Empty;
        
        /// <summary>
        /// Float fields per bar in the data file; 5, 6 and any other value select the record
        /// layouts in readDATRecord and saveDAT.
        /// </summary>
        internal byte fldcnt = 7;
        internal SecurityStatus status;
        internal MetaList parent;
        /// <summary>
        /// Chooses the data file name through getFileName and is written into the master records.
        /// </summary>
        internal int fileid;

        public MetaItem()
        {
        }

        #region Properties

        /// <summary>
        /// Reads the file fully on first use. Later calls pass false, so load rereads only when the
        /// list is empty or the file's write time changed. An index outside the list returns null
        /// instead of throwing.
        /// </summary>
        public MetaTicker this[int index]
        {
            get
            {
                if (!loaded) {
                    load(true); 
                } else {
                    load(false); 
                }
                
                if (index < 0 || index >= this.data.Count)
                    return null;
                
                return (MetaTicker)this.data[index];
            }
        }
    
        public int Count
        {
            get
            {
                // Unlike the indexer, this loads only once and does not check the file's write
                // time afterwards.
                if (!loaded)
                    load(true);
                return this.data.Count;
            }
        }
        
        internal int FileID { get { return this.fileid; } }

        /// <summary>
        /// Needs parent set; MetaList's path ends with a separator, so file id 3, for example,
        /// gives path + "F3.DAT".
        /// </summary>
        internal string FileName { get { return parent.path + getFileName(this.fileid); } }
    
        public string Name { get { return this.name; } }

        public string Symbol { get { return this.symbol; } }

        public DateTime StartDate { get { return this.startdate; } }

        public DateTime LastDate { get { return this.lastdate; } }
        
        public Periodicity TickPeriod { get { return this.period; } }
        
        public SecurityStatus Status { get { return this.status; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only a successful save resets status and drops the bars, so after a failure the unsaved
        /// bars and their status remain.
        /// </summary>
        public void Commit()
        {
            if (this.saveDAT() == 0)
            {
                this.status = SecurityStatus.Unchanged;
                this.Clear();
                this.loaded = false;
            }
        }

        /// <summary>
        /// Inserts a bar for a new date, or overwrites the open, high, low, close and volume of the
        /// stored bar with the same key while keeping its position. Returns 0 on success, -100 for
        /// a date before BADDATE and -101 when any price or volume is negative; rejected bars leave
        /// the list untouched.
        /// </summary>
        public int Add(MetaTicker ticker)
        {
            // The key is built from the bar alone, before loading, in the same form load uses, so
            // a date already on disk is found.
            string tickerkey = ((long)ticker[TickerDataType.Date]).ToString();
            if (!this.loaded)
                this.load(true);

            // check for new data
            bool isnew = this.dates[tickerkey] == null ? true : false;

            // verify data sanity
            if (ticker.Date < Converter.BADDATE)
                return -100;
            else if (ticker[TickerDataType.Open] < 0 || ticker[TickerDataType.High] < 0
                || ticker[TickerDataType.Low] < 0 || ticker[TickerDataType.Close] < 0
                || ticker[TickerDataType.Volume] < 0)
                return -101;

            // update
            if (isnew)
            {
                System.Console.WriteLine("***New data, key: " + tickerkey + " count: " + this.data.Count + "/" + this.dates.Count);
                this.data.Add(ticker);
                // The new bar is last, so its index is Count - 1.
                this.dates.Add(tickerkey, this.data.Count - 1);
                System.Console.WriteLine("***New data, added: " + tickerkey + " count: " + this.data.Count + "/" + this.dates.Count);
            }
            else
            {
                System.Console.WriteLine("***Update current data, key: " + tickerkey);
                MetaTicker oldticker = (MetaTicker)this.data[(int)this.dates[tickerkey]];
                oldticker[TickerDataType.Open] = ticker[TickerDataType.Open];
                oldticker[TickerDataType.High] = ticker[TickerDataType.High];
                oldticker[TickerDataType.Low] = ticker[TickerDataType.Low];
                oldticker[TickerDataType.Close] = ticker[TickerDataType.Close];
                oldticker[TickerDataType.Volume] = ticker[TickerDataType.Volume];
            }

            // update dates
            if (ticker.Date != Converter.BADDATE && ticker.Date < this.startdate)
                this.startdate = ticker.Date;

            if (ticker.Date != Converter.BADDATE && ticker.Date > this.lastdate)
                this.lastdate = ticker.Date;

            // update status
            this.status = SecurityStatus.Modified;

            // Any accepted call, even one that changes no value, marks the item Modified, so
            // MetaList.update rewrites its file.
            return 0;
        }
        
        public int Add(DateTime date, float open, float high, float low, float close, float volume)
        {
            return this.Add(new MetaTicker(date, open, high, low, close, volume));
        }

        /// <summary>
        /// Empties only memory; the file, the loaded flag and the status are left as they are.
        /// </summary>
        public void Clear()
        {
            this.data.Clear();
            this.dates.Clear();
        }
        
        public void Refresh()
        {
            // Forces a reread that replaces any bars added or changed since the last save.
            this.load(true);
        }

        /// <summary>
        /// Returns early when the key is absent. Removing shifts later bars and updates their
        /// positions in dates.
        /// </summary>
        public void Remove(DateTime date)
        {
            // The key here comes from DateToFloat on the given date and is looked up after
            // loading.
            string strdate = Converter.DateToFloat(date).ToString();
            if (!this.loaded)
                this.load(true);
            if (this.dates[strdate] == null)
                return;

            int index = (int)this.dates[strdate];
            this.data.RemoveAt(index);
            this.dates.Remove(strdate);
            // Bars after the removed one move down one slot, so their dates entries are rewritten;
            // for example, removing index 2 of 5 maps the bars now at 2 and 3 to those positions.
            for (int a = index, b = this.data.Count; a < b; a++)
                this.dates[((long)((MetaTicker)this.data[a])[TickerDataType.Date]).ToString()] = a;
        }

        #endregion

        #region Class Interface

        /// <summary>
        /// Ids above 255 get the .MWD extension; for example, 12 gives "F12.DAT" and 300 gives
        /// "F300.MWD".
        /// </summary>
        internal string getFileName(int fileid)
        {
            return "F" + fileid.ToString() + (fileid > 255 ? ".MWD" : ".DAT");
        }

        /// <summary>
        /// Orders bars by comparing the dates converted from their truncated Date fields; sort
        /// passes this item to ArrayList.Sort.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            long lngx = (long)((MetaTicker)x)[TickerDataType.Date];
            long lngy = (long)((MetaTicker)y)[TickerDataType.Date];
            return DateTime.Compare(Converter.FloatToDate(lngx), Converter.FloatToDate(lngy));
        }

        /// <summary>
        /// Parses one 192-byte record: either the 3 bytes read before the missing-file check plus
        /// 189 skipped, or the full field run below. Returns null at end of stream or when the
        /// record's data file is absent, and MetaList's read loop stops at the first null.
        /// </summary>
        internal static MetaItem readERecord(MetaList parent, BinaryReader br)
        {
            if (br.BaseStream.Position == br.BaseStream.Length) return null;

            MetaItem si = new MetaItem();
            si.parent = parent;
            br.ReadBytes(2);
            si.fileid = br.ReadByte();
            if (!File.Exists(si.FileName))
            {
                br.ReadBytes(189);
                return null;
            }

            br.ReadBytes(3);
            si.fldcnt = br.ReadByte();
            br.ReadBytes(4);
            // The symbol ends at its first NUL; the name below also ends at a double quote.
            si.symbol = Encoding.ASCII.GetString(br.ReadBytes(14)).Split(new char[] { '\0' })[0];
            br.ReadBytes(7);
            si.name = Encoding.ASCII.GetString(br.ReadBytes(16)).Split(MetaItem.WHITE_SPACE_CHARS)[0];
            br.ReadBytes(12);
            // W means week, D means day, and any other letter falls back to month.
            switch (br.ReadChar())
            {
                case 'W': si.period = Periodicity.Week; break;
                case 'D': si.period = Periodicity.Day; break;
                default: si.period = Periodicity.Month; break;
            }
            br.ReadBytes(3);

            // Dates are stored as 32-bit floats and truncated to long before conversion.
            si.startdate = Converter.FloatToDate((long)br.ReadSingle());
            br.ReadBytes(4);
            si.lastdate = Converter.FloatToDate((long)br.ReadSingle());
            br.ReadBytes(116);

            return si;
        }

        /// <summary>
        /// Parses one 150-byte record and skips the 83 bytes left after the file id when the data
        /// file is missing; a null return means the same as in readERecord. Dates in this record
        /// are 32-bit integers.
        /// </summary>
        internal static MetaItem readXRecord(MetaList parent, BinaryReader br)
        {
            if (br.BaseStream.Position == br.BaseStream.Length) return null;

            MetaItem si = new MetaItem();
            si.parent = parent;
            br.ReadBytes(1);
            si.symbol = Encoding.ASCII.GetString(br.ReadBytes(15)).Split(MetaItem.WHITE_SPACE_CHARS)[0];
            si.name = Encoding.ASCII.GetString(br.ReadBytes(46)).Split(MetaItem.WHITE_SPACE_CHARS)[0];
            switch (br.ReadChar())
            {
                case 'W': si.period = Periodicity.Week; break;
                case 'D': si.period = Periodicity.Day; break;
                default: si.period = Periodicity.Month; break;
            }
            br.ReadUInt16();
            // This id takes two bytes, so values above 255 fit here, unlike the one-byte id of the
            // other master records.
            si.fileid = br.ReadUInt16();
            if (!File.Exists(si.FileName))
            {
                br.ReadBytes(83);
                return null;
            }
            br.ReadBytes(41);
            si.startdate = Converter.IntToDate(br.ReadInt32());
            br.ReadBytes(4);
            si.lastdate = Converter.IntToDate(br.ReadInt32());
            br.ReadBytes(30);

            return si;
        }

        #endregion

        #region Class Private Method

        /// <summary>
        /// Terminators for fixed-width text fields; text stops at the first of them.
        /// </summary>
        private static char[] WHITE_SPACE_CHARS = new char[] { '\0', '"' };
        /// <summary>
        /// Writers index this array by (int)period, so the letter written is the one at the enum
        /// value's position.
        /// </summary>
        private static char[] periodchr = new char[] { 'D', 'W', 'M' };

        /// <summary>
        /// Skips the 28-byte header that saveDAT writes.
        /// </summary>
        private void readDATHeader(BinaryReader br)
        {
            br.ReadBytes(28);
        }

        /// <summary>
        /// Reads one bar, converting each stored value with MBFPtoFloat. Field count 5 reads five
        /// floats and skips field 1, leaving it as new MetaTicker() set it; 6 reads six; any other
        /// count reads six and discards a seventh float. Never returns null.
        /// </summary>
        private MetaTicker readDATRecord(BinaryReader br)
        {
            MetaTicker ticker = new MetaTicker();
            if (fldcnt == 5 || fldcnt == 6)
            {
                for (int a = 0; a < 6; a++)
                    if (fldcnt != 5 || a != 1)
                        ticker[(TickerDataType)a] = Converter.MBFPtoFloat(br.ReadSingle());
            }
            else
            {
                for (int a = 0; a < 6; a++)
                    ticker[(TickerDataType)a] = Converter.MBFPtoFloat(br.ReadSingle());

                br.ReadSingle();
            }
            return ticker;
        }

        /// <summary>
        /// Reloads the whole file when reload is true, the list is empty or the file's write time
        /// changed; otherwise it keeps memory as is. A missing file counts as loaded and returns 0
        /// with memory untouched; access errors return -200 to -203.
        /// </summary>
        private int load(bool reload)
        {
            FileStream fs = null;
            BinaryReader br = null;
            MetaTicker ticker = null;

            if (!File.Exists(this.FileName))
            {
                this.loaded = true;
                return 0;
            }
            
            DateTime lastwrite = File.GetLastWriteTime(this.FileName);
            if (this.data.Count <= 0 || reload || this.lastmodified != lastwrite)
            {
                // The flag and timestamp are set before reading, so a failed read is not retried
                // until the file changes or a reload is forced.
                this.loaded = true;
                this.lastmodified = lastwrite;
                this.data.Clear();
                this.dates.Clear();

                try
                {
                    fs = new FileStream(this.FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    br = new BinaryReader(fs);
                    readDATHeader(br);

                    do
                    {
                        // Since readDATRecord never returns null, this position check is what ends
                        // the loop.
                        if (fs.Position >= fs.Length)
                            break;

                        ticker = this.readDATRecord(br);
                        if (ticker != null)
                        {
                            string tickerkey = ((long)ticker[TickerDataType.Date]).ToString();
                            // When a date repeats, the first bar stays and later ones are skipped.
                            if (dates[tickerkey] != null)
                            {
                                System.Console.WriteLine(string.Format("Data loading skipped, same date: {0}", tickerkey));
                            }
                            else
                            {
                                this.data.Add(ticker);
                                this.dates.Add(tickerkey, this.data.Count - 1);
                            }
                        }
                    } while (ticker != null);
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
            }
            return 0;
        }

        /// <summary>
        /// Sorts by date through IComparer.Compare and then rewrites each bar's dates entry with
        /// its new position.
        /// </summary>
        private void sort()
        {
            this.data.Sort(this);
            for (int a = 0, b = this.data.Count; a < b; a++)
                this.dates[((MetaTicker)this.data[a])[TickerDataType.Date].ToString()] = a;
        }

        /// <summary>
        /// The header's second field stores the bar count plus one. Only field count 7 gets the
        /// extra zero float; count 5 writes five floats per bar, skipping field 1, and count 6 writes six.
        /// </summary>
        internal int saveDAT()
        {
            // Sorting first means the bars go to the file in date order.
            this.sort();
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                // Create replaces any existing file, so the file holds exactly the bars now in
                // memory.
                fs = new FileStream(this.FileName, FileMode.Create, FileAccess.Write, FileShare.None);
                bw = new BinaryWriter(fs, Encoding.ASCII);
                // The header is 2 + 2 + 24 = 28 bytes, the size readDATHeader skips.
                bw.Write((ushort)0);
                bw.Write((ushort)(this.data.Count + 1));
                bw.Write(new byte[24]);
                for (int a = 0, b = this.data.Count; a < b; a++)
                {
                    // Each value is stored through FloatToMBFP, the inverse of the conversion
                    // readDATRecord applies.
                    for (int c = 0; c < 6; c++)
                        if (this.fldcnt != 5 || c != 1)
                            bw.Write(Converter.FloatToMBFP(((MetaTicker)this.data[a])[(TickerDataType)c]));
                    if (this.fldcnt == 7) 
                        bw.Write(0f);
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
                if (bw != null) { bw.Close(); bw = null; }
                if (fs != null) { fs.Close(); fs = null; }
            }
            return 0;
        }

        /// <summary>
        /// Writes the MASTER entry in this order: the file id masked to one byte (so ids above 255
        /// wrap), the field count, the name, both dates converted to MBF, the period letter and the
        /// symbol.
        /// </summary>
        internal void saveMASTER(BinaryWriter bw)
        {
            bw.Write((byte)(this.fileid & 255));
            bw.Write(new byte[] { 0x65, 0, 28, (byte)(this.fldcnt), 0, 0 });
            // Pads with spaces and cuts to exactly 16 characters; for example, "ABC" becomes ABC
            // followed by 13 spaces.
            bw.Write(this.name.PadRight(16, ' ').Substring(0, 16).ToCharArray());
            bw.Write(new byte[2]);
            bw.Write(Converter.FloatToMBFP(Converter.DateToFloat(this.startdate)));
            bw.Write(Converter.FloatToMBFP(Converter.DateToFloat(this.lastdate)));
            bw.Write(periodchr[(int)this.period]);
            bw.Write(new byte[2]);
            // The symbol fills 14 characters and is followed by two spaces.
            bw.Write((this.symbol.PadRight(14, ' ').Substring(0, 14) + "  ").ToCharArray());
            bw.Write((byte)0);
        }

        /// <summary>
        /// Writes the EMASTER entry at the offsets readERecord reads: one-byte id, field count,
        /// NUL-padded symbol and name, period letter, and both dates as plain floats. The trailing
        /// integer start date and long name sit in bytes that readERecord skips.
        /// </summary>
        internal void saveEMASTER(BinaryWriter bw)
        {
            bw.Write(new byte[] { 0x34, 0x31 });
            bw.Write((byte)(this.fileid & 255));
            bw.Write(new byte[3]);
            bw.Write(this.fldcnt);
            bw.Write(new byte[4]);
            bw.Write(this.symbol.PadRight(14, (char)0).Substring(0, 14).ToCharArray());
            bw.Write(new byte[7]);
            bw.Write(this.name.PadRight(16, (char)0).Substring(0, 16).ToCharArray());
            bw.Write(new byte[12]);
            bw.Write(periodchr[(int)this.period]);
            bw.Write(new byte[3]);
            bw.Write(Converter.DateToFloat(this.startdate));
            bw.Write(new byte[4]);
            bw.Write(Converter.DateToFloat(this.lastdate));
            bw.Write(new byte[50]);
            bw.Write(Converter.DateToInt(this.startdate));
            bw.Write(new byte[9]);
            bw.Write(name.PadRight(53, (char)0).ToCharArray());
        }

        /// <summary>
        /// Writes the XMASTER entry in readXRecord's layout: NUL-padded symbol and name, period
        /// letter, two-byte id, then start and end dates as integers at the offsets it reads.
        /// </summary>
        internal void saveXMASTER(BinaryWriter bw)
        {
            bw.Write((byte)1);
            bw.Write(this.symbol.PadRight(15, (char)0).Substring(0, 15).ToCharArray());
            bw.Write(this.name.PadRight(46, (char)0).Substring(0, 46).ToCharArray());
            bw.Write(periodchr[(int)this.period]);
            bw.Write(new byte[2]);
            bw.Write((ushort)(this.fileid & 65535));
            bw.Write(new byte[] { 0, 0, 0, 0x7F });
            bw.Write(new byte[37]);
            bw.Write(Converter.DateToInt(this.startdate));
            bw.Write(new byte[4]);
            bw.Write(Converter.DateToInt(this.lastdate));
            bw.Write(new byte[30]);
        }

        #endregion
    }
}
