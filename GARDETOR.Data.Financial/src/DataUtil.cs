/*
 * Static helpers that GZip-compress text as UTF-8 and decompress it, turn a list of _HLOCInfo
 * records into that compressed text and back, zip files into a file or a byte array, and extract a
 * zip archive into a folder, with SharpZipLib doing the compression. GetByte joins each record's
 * Text with ';' and calls Compress, and GetHLOClist calls Decompress, splits on ';' and rebuilds
 * the records. ZipDirectory and ZipFiles collect file paths and pass them to createzip_, and
 * ZipToMemory passes its list to creatememzip_. The two hash methods append a fixed constant to
 * the joined inputs before hashing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using GARDETOR.Systems.Security;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.Data.Financial
{
    public class DataUtil
    {
        /// <summary>
        /// Both hash methods append this constant, so changing it changes every hash and code they
        /// produce.
        /// </summary>
        const string s = "<salt>";

        public DataUtil()
        {

        }
        #region Compress/Decompress GZip
        public static byte[] Compress(string data)
        {
            try
            {
                byte[] b = Encoding.UTF8.GetBytes(data);

                MemoryStream outMemoryStream = new MemoryStream();
                System.IO.Stream outStream = new GZipOutputStream(outMemoryStream);

                outStream.Write(b, 0, b.Length);
                // Closing the GZip stream writes the remaining compressed data and the GZip
                // trailer, so it must happen before ToArray. A MemoryStream still allows ToArray
                // after it is closed.
                outStream.Close();

                byte[] outByteArray = outMemoryStream.ToArray();
                return outByteArray;
            }
            catch (Exception e)
            {
                // Any failure, including a null data string, is printed and returned as null.
                Console.WriteLine(e.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Bytes are decoded as UTF-8 in 4096-byte chunks, matching the encoding used by Compress.
        /// Returns null if reading fails.
        /// </summary>
        public static string Decompress(byte[] data)
        {
            string outString = "";
            int totalSize = 0;
            byte[] outByteArray = new byte[4096];
            // One Decoder is kept for all chunks, so a multi-byte UTF-8 character split across two
            // reads is joined rather than garbled.
            Decoder utf8Decoder = Encoding.UTF8.GetDecoder();
            // GetMaxCharCount for 4096 bytes sizes the char buffer for the worst case, so a full
            // chunk always fits.
            char[] outCharArray = new char[Encoding.UTF8.GetMaxCharCount(outByteArray.Length)];

            // This line is outside the try, so a null data array makes the MemoryStream
            // constructor throw to the caller instead of returning null.
            System.IO.Stream instream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(new System.IO.MemoryStream(data));

            try
            {
                while (true)
                {

                    int bytesRead = instream.Read(outByteArray, 0, outByteArray.Length);
                    if (bytesRead <= 0)
                        break;
                    totalSize += bytesRead;
                    int charsRead = utf8Decoder.GetChars(outByteArray, 0, bytesRead, outCharArray, 0);
                    outString += new string(outCharArray, 0, charsRead);
                }
                instream.Close();
                return outString;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message.ToString());
                return null;
            }
        }
        #endregion

        public static List<_HLOCInfo> GetHLOClist(byte[] data)
        {
            // If Decompress returns null, the Split call below throws NullReferenceException.
            string hloctext = Decompress(data);
            List<_HLOCInfo> list = new List<_HLOCInfo>();
            
            // Example: "a;b;;" splits into "a", "b", "" and "", and only the first two become
            // records. A piece of only spaces passes the empty check and reaches the constructor
            // as "" after Trim.
            string[] records = hloctext.Split(';');
            for (int i = 0; i < records.Length; i++)
            {
                if (!string.IsNullOrEmpty(records[i])) {
                    list.Add(new _HLOCInfo(records[i].Trim()));
                }
            }
            
            return list;
        }

        public static byte[] GetByte(List<_HLOCInfo> list) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < list.Count; i++) {
                _HLOCInfo hl = list[i];
                // Every record, the last included, is followed by ';', the separator GetHLOClist
                // splits on. An empty list compresses an empty string.
                builder.Append(hl.Text);
                builder.Append(";");
            }
            return Compress(builder.ToString());
        }

        #region UnZip
        public static bool UnZip(string zipfile, string Password, string Unzip_location)
        {
            bool isSuccess = true;

            if (!File.Exists(zipfile))
            {
                return false;
            }

            ZipInputStream s = new ZipInputStream(File.OpenRead(zipfile));
            // Only an empty-string password is skipped, so a null Password is still assigned to
            // the stream.
            if (Password != "")
                s.Password = Password;

            try
            {
                ZipEntry theEntry;
                // The trailing separator keeps a sibling folder that shares the same name prefix
                // from counting as inside the target.
                string baseFolder = Path.GetFullPath(Unzip_location + Path.DirectorySeparatorChar);

                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string entryPath = Path.GetFullPath(Unzip_location + Path.DirectorySeparatorChar + theEntry.Name);
                    // Entries whose resolved path falls outside the target folder, such as names
                    // with "..", are skipped and never written.
                    if (!entryPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                        continue;

                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    // For an entry at the archive root, directoryName is empty, and the next call
                    // creates the target folder itself.
                    string fileName = Path.GetFileName(theEntry.Name);

                    // create directory
                    Directory.CreateDirectory(Unzip_location + Path.DirectorySeparatorChar + directoryName);

                    // Folder-only entries have an empty file name, so only their directory is
                    // created.
                    if (fileName != String.Empty)
                    {
                        FileStream streamWriter = File.Create(Unzip_location + Path.DirectorySeparatorChar + theEntry.Name);

                        int size = 2048;
                        byte[] data = new byte[2048];

                        // Reads the current entry in chunks of up to 2048 bytes until Read returns
                        // 0 at the end of that entry.
                        while (true)
                        {
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();

                        // set file last access/write/create timestamps to be same as ZipEntry time.
                        File.SetCreationTime(Unzip_location + Path.DirectorySeparatorChar + theEntry.Name, theEntry.DateTime);
                        File.SetLastAccessTime(Unzip_location + Path.DirectorySeparatorChar + theEntry.Name, theEntry.DateTime);
                        File.SetLastWriteTime(Unzip_location + Path.DirectorySeparatorChar + theEntry.Name, theEntry.DateTime);
                    }
                }
            }
            catch (Exception e)
            {
                // Extraction stops at the failing entry. Files already written stay on disk, and
                // false is returned.
                isSuccess = false;
                Console.WriteLine(e.Message.ToString());
            }
            finally
            {
                // Runs even on failure, so the zip file is always released.
                s.Close();
            }


            return isSuccess;

        }

        /// <summary>
        /// Builds a zip of the given files in memory at the highest compression level and returns
        /// its bytes, or an empty array if any file fails.
        /// </summary>
        private static byte[] creatememzip_(List<string> sourcefiles, string Password, bool isStoreRelative)
        {
            MemoryStream outMemoryStream = new MemoryStream();/* set the output data stream */
            byte[] zippedFile = new byte[0];
            bool isSuccess = true;

            Crc32 crc32 = new Crc32();
            ZipOutputStream zipoutput = new ZipOutputStream(outMemoryStream);

            try
            {

                zipoutput.SetLevel(9);

                if (!string.IsNullOrEmpty(Password))
                {
                    zipoutput.Password = Password;
                }

                foreach (string file in sourcefiles)
                {
                    byte[] buffer1 = new byte[0];

                    string[] strpful = file.Split('\\');
                    // Paths are split only on '\\'. Example: dir\ABC\x.txt becomes the entry
                    // abc\x.txt with isStoreRelative and x.txt without it. With isStoreRelative, a
                    // path with no backslash indexes -1, throws, and yields the empty array.
                    string strpshort = isStoreRelative ? strpful[strpful.Length - 2].ToLower() + @"\" + strpful[strpful.Length - 1] : strpful[strpful.Length - 1];
                    ZipEntry entry = new ZipEntry(strpshort);

                    FileStream fs = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read);
                    try
                    {
                        // Each file is read whole into one buffer of its length, so it must fit in
                        // memory.
                        buffer1 = new byte[fs.Length];
                        fs.Read(buffer1, 0, buffer1.Length);

                        DebugSystem.Log(typeof(DataUtil), "creatememzip_", String.Format("Compress file: {0} size: {1}", file, fs.Length), EventType.Information);

                        entry.DateTime = DateTime.Now;
                        entry.Size = fs.Length;
                    }
                    finally {
                        fs.Close();
                        fs = null;
                    }

                    // The CRC is reset for each file and set on the entry before PutNextEntry
                    // writes that entry's header.
                    crc32.Reset();
                    crc32.Update(buffer1);
                    entry.Crc = crc32.Value;
                    zipoutput.PutNextEntry(entry);
                    zipoutput.Write(buffer1, 0, buffer1.Length);
                    // Once this is set, closing zipoutput in finally leaves outMemoryStream open.
                    // It is set only after a file has been added.
                    zipoutput.IsStreamOwner = false;
                    zipoutput.CloseEntry();
                }

            }
            catch (Exception ex)
            {
                // On failure an empty array is returned instead of a partial zip.
                isSuccess = false;
                zippedFile = new byte[0];
                Console.WriteLine(ex.Message.ToString());
            }
            finally
            {
                zipoutput.Flush();
                // Finish writes the archive's central directory, and the bytes are taken only
                // after it, so a successful result is a complete zip.
                zipoutput.Finish();
                zipoutput.Close();

                if (isSuccess)
                    zippedFile = outMemoryStream.ToArray();
            }

            return zippedFile;
        }

        private static bool createzip_(List<string> sourcefiles, string zipfile, string Password, bool isStoreRelative)
        {
            bool isSuccess = true;
            // An existing target is deleted first. On failure the new file is still finished and
            // closed in finally, so it may hold only the entries added before the error, and false
            // is returned.
            if (File.Exists(zipfile))
                File.Delete(zipfile);

            Crc32 crc32 = new Crc32();
            ZipOutputStream zipoutput = new ZipOutputStream(File.Create(zipfile));

            try
            {
                zipoutput.SetLevel(9);

                if (!string.IsNullOrEmpty(Password))
                {
                    zipoutput.Password = Password;
                }


                foreach (string file in sourcefiles)
                {
                    {
                        FileStream fs = File.Open(file, FileMode.Open, FileAccess.Read);
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);

                        string[] strpful = file.Split('\\');
                        // Entry names follow the same rule as in creatememzip_: parent folder
                        // lowercased plus file name, or the file name alone.
                        string strpshort = isStoreRelative ? strpful[strpful.Length - 2].ToLower() + @"\" + strpful[strpful.Length - 1] : strpful[strpful.Length - 1];
                        ZipEntry entry = new ZipEntry(strpshort);
                        entry.DateTime = DateTime.Now;
                        entry.Size = fs.Length;

                        fs.Close();

                        crc32.Reset();
                        crc32.Update(buffer);
                        entry.Crc = crc32.Value;
                        zipoutput.PutNextEntry(entry);
                        zipoutput.Write(buffer, 0, buffer.Length);
                    }
                }

            }
            catch (Exception ex)
            {
                isSuccess = false;
                Console.WriteLine(ex.Message.ToString());
            }
            finally
            {
                zipoutput.Flush();
                zipoutput.Finish();
                // IsStreamOwner keeps its default here, so Close also closes the file stream
                // opened by File.Create.
                zipoutput.Close();
                
            }

            return isSuccess;
        }

        #region ZipDirectory

        public static bool ZipDirectory(
            string SourceDirectory, 
            string ZipFileName,
            bool isStoreRelative){
            // These overloads default to no password and the "*" pattern, which means every file.
            return ZipDirectory(SourceDirectory, ZipFileName, isStoreRelative, string.Empty, "*");
        }

        public static bool ZipDirectory(
            string SourceDirectory,
            string ZipFileName,
            bool isStoreRelative,
            string Password){
            return ZipDirectory(SourceDirectory, ZipFileName, isStoreRelative, Password,"*");
        }

        public static bool ZipDirectory(string SourceDirectory, 
            string ZipFileName, 
            bool isStoreRelative,
            string Password, 
            string SearchPattern)
        {
            List<string> fls = new List<string>();
            // Only files in the immediate subfolders are collected. Files directly in
            // SourceDirectory and files in deeper levels are left out.
            string[] folders = System.IO.Directory.GetDirectories(SourceDirectory);
            bool isSuccess = true;

            for (int i = 0; i < folders.Length; i++)
            {
                string[] strpfull = folders[i].Split('\\');
                string srlName = strpfull[strpfull.Length - 1].ToLower();

                string[] filelist;

                if (SearchPattern == "*")
                {
                    filelist = System.IO.Directory.GetFiles(folders[i]);
                }
                else
                    filelist = System.IO.Directory.GetFiles(folders[i], SearchPattern);

                for (int j = 0; j < filelist.Length; j++)
                {
                    fls.Add(filelist[j]);
                }
            }

            Console.WriteLine("[zip]create file: " + ZipFileName);
            // With isStoreRelative each entry keeps its subfolder name. Example: Source\ABC\f.dat
            // is stored as abc\f.dat.
            isSuccess = createzip_(fls, ZipFileName, Password, isStoreRelative);

            return isSuccess;
        }
        #endregion

        #region ZipFiles
        public static bool ZipFiles(string SourceDirectory, string SearchPattern, string ZipFileName)
        {
            // Defaults to no password and bare file names as entry names.
            bool isSuccess = ZipFiles(SourceDirectory, SearchPattern, ZipFileName, string.Empty, false);
            return isSuccess;
        }

        public static bool ZipFiles(string SourceDirectory, 
            string SearchPattern, 
            string ZipFileName,
            string Password,
            bool isStoreRelative)
        {
            List<string> fls = new List<string>();

            string[] filelist = new string[0];

            // Unlike ZipDirectory, only files directly in SourceDirectory are collected, and
            // subfolders are ignored.
            if (SearchPattern == "*")
            {
                filelist = System.IO.Directory.GetFiles(SourceDirectory);
            }
            else
                filelist = System.IO.Directory.GetFiles(SourceDirectory, SearchPattern);

            bool isSuccess = true;


            Console.WriteLine("[zip]create file: " + ZipFileName);
            for (int j = 0; j < filelist.Length; j++)
            {
                fls.Add(filelist[j]);
            }

            isSuccess = createzip_(fls, ZipFileName, Password, isStoreRelative);

            return isSuccess;
        }
        #endregion

        #region ZipToMemory
        public static byte[] ZipToMemory(List<string> files)
        {
            DebugSystem.Log(typeof(DataUtil), "ZipToMemory", String.Format("Create zip into memory stream, files count: {0}", files.Count), EventType.Information);
            // With no password and isStoreRelative false, entries are named by file name only, so
            // two files with the same name in different folders give two entries with the same
            // name.
            return creatememzip_(files, string.Empty, false);
        }

        public static byte[] ZipToMemory(List<string> files, string Password, bool isStoreRelative)
        {
            DebugSystem.Log(typeof(DataUtil), "ZipToMemory", String.Format("Create zip into memory stream, files count: {0}", files.Count), EventType.Information);
            return creatememzip_(files, Password, isStoreRelative);
        }
        #endregion

        #endregion

        #region CheckSum
        public static string GetMD5Hash(params string[] values) {
            string val = string.Empty;
            foreach (string value in values) {
                // Values are joined with no separator, so ("ab", "c") and ("a", "bc") give the
                // same hash. A null value adds nothing, because string concatenation treats it as
                // empty.
                val = val + value;
            }
            val += s;
            string str = new Cryptography().MD5Hash(val).ToUpper();

            return str;
        }

        public static string GetMD5RegCode(params string[] values)
        {
            string val = string.Empty;
            foreach (string value in values)
            {
                val = val + value;
            }
            val += s;
            string str = new Cryptography().MD5Hash(val).ToUpper();

            // Results longer than 20 characters are cut to their first 20, and shorter ones are
            // returned whole.
            if (str.Length > 20)
                str = str.Substring(0, 20);

            return str;
        }
        #endregion
    }
}
