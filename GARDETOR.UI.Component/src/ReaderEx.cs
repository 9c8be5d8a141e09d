/*
 * Unpacks password-protected zip archives into the working directory and builds an offline index
 * from saved .gid data files. Unzip walks every entry of each archive and resolves its target
 * path. It writes only the files that IsInsideFolder confirms land inside that directory.
 * GenerateOfflineIndex loads each data file from the configured data folder and stores egalmeza
 * and stock number pairs in one index file. Cntr_egalmezaListToData turns a list's first column
 * into a semicolon-separated string.
 */
using System;
using System.IO;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

using GlacialComponents.Controls;
using GARDETOR.Systems;
using GARDETOR.Data.Metabase;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Financial;



namespace GARDETOR.UI.Component
{
    public sealed class ReaderEx
    {
        /// <summary>
        /// Supplies the data folder and the index file path used by GenerateOfflineIndex.
        /// </summary>
        LocalConfig config = new LocalConfig();

        public ReaderEx()
        {

 
        }


        /// <summary>
        /// Returns true only if every archive is processed without an exception. The first failure
        /// stops the remaining archives, shows a message box and returns false. The current
        /// directory at call time decides where files are written.
        /// </summary>
        public bool Unzip(string[] ZipFiles)
        {
            string folder = Directory.GetCurrentDirectory();
            bool ret = true;
            Crc32 crc32 = new Crc32();
            try
            {
                for (int i = 0; i < ZipFiles.Length; i++)
                {
                    ZipInputStream s = new ZipInputStream(File.OpenRead(ZipFiles[i].ToString()));
                    s.Password = "<compression-password>";

                    string strEntryFile = string.Empty;
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        // Directory entries have an empty file name and are skipped below. Their
                        // folders are created when a file inside them is written.
                        string fileName = System.IO.Path.GetFileName(theEntry.Name);
                        if (folder != "" && !Directory.Exists(folder))
                        {
                            Directory.CreateDirectory(folder);
                        }
                        if (fileName != String.Empty)
                        {
                            string settingfile = folder + Path.DirectorySeparatorChar.ToString() + theEntry.Name ;
                            // Collapses a backslash followed by a space into a single backslash
                            // before the path is normalised.
                            settingfile = settingfile.Replace( "\\ ","\\");
                            settingfile = Path.GetFullPath(settingfile);
                            // GetFullPath resolves ".." segments, so an entry named "..\x.txt"
                            // resolves above the folder and is skipped instead of written.
                            if (!IsInsideFolder(folder, settingfile))
                            {
                                continue;
                            }
                            string directory = Path.GetDirectoryName(settingfile);
                            if (!Directory.Exists(directory))
                            {
                                Directory.CreateDirectory(directory);
                            }
                            FileStream streamWriter = File.Create(settingfile );
                            try
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    // Copies in 2048-byte chunks. Read returns 0 at the end of the
                                    // current entry, so the loop ends once per entry and the outer
                                    // loop moves on to the next.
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
                            }
                            finally
                            {
                                  streamWriter.Close();
                            }

                        }
                    }

                    s.Close();
                }

            }
            catch (Exception e)
            {
                ret = false;
                MessageBox.Show("Decompression error\nState:" + e.Message.ToString(), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ret;
        }


        /// <summary>
        /// Appends a trailing separator before the prefix test, so a folder C:\data does not accept
        /// C:\database\a.txt. Letter case is ignored in the comparison.
        /// </summary>
        private static bool IsInsideFolder(string folder, string fullPath)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// Takes the text of the first sub-item of each row and places ";" only between consecutive
        /// codes, never after the last one. An empty collection returns the empty string.
        /// </summary>
        public static string Cntr_egalmezaListToData(GLItemCollection items)
        {
            string ret = string.Empty;

            int ItemCnt = items.Count;
            for (int i = 0; i < ItemCnt; i++)
            {
                GLItem item = items[i];
                string stock_code = item.SubItems[0].Text;
                ret = StringEx.Add(ret, stock_code);
                if (i < ItemCnt - 1)
                {
                    ret = StringEx.Add(ret, ";");
                }
            }
            return ret;
        }




        /// <summary>
        /// Writes one index entry per .gid file in the data folder, as egalmeza and stock number
        /// joined by a comma.
        /// </summary>
        public void GenerateOfflineIndex(string Useralias)
        {
            string[] gidFiles;
            string[] cIndexs;

            gidFiles = Directory.GetFiles(this.config.folder.DataFolder, "*.gid");
            cIndexs = new string[gidFiles.Length];
            for (int i = 0; i < gidFiles.Length; i++)
            {
                // Files whose path contains $INDEX in any letter case are skipped, and their slot
                // in cIndexs stays null. The array therefore keeps one slot per .gid file found.
                if (gidFiles[i].ToString().ToUpper().IndexOf("$INDEX") < 0)
                {
                    // Processes pending UI messages so the window keeps responding while many
                    // files load.
                    Application.DoEvents();
                    CounterArrSerializer counterArr = new CounterArrSerializer();
                    counterArr = (CounterArrSerializer)counterArr.Load(gidFiles[i]);
                    cIndexs[i] = StringEx.Append(counterArr.Cntr_egalmeza , ",",  counterArr.Stock_no);
                    counterArr.Dispose();
                }
            }
            // The saved index pairs the user alias and the current time with the collected
            // entries.
            IndexSerializer cIndex = new IndexSerializer(Useralias, DateTime.Now, cIndexs);
            cIndex.Save(this.config.folder.IndexFile);
            cIndex.Dispose();
        }

    }

}
