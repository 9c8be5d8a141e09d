/*
 * Builds ICache instances for a user: either the live cache or a GidCache over a folder below the
 * configured data folder. NamedFolders lists that folder's subfolders by lowercased name in sorted
 * order, leaving out online folders and the folders named by AppInfo's Fund_DataFolder,
 * Fund_LogFolder and Port_DataFolder. Create by index reads from this list, and Create by path
 * searches it for a matching name. Folders that isMetaFormat recognises by an index.dat file get
 * no cache, so both local Create overloads can return null. Each call rereads the disk and creates
 * the data folder if it is missing.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using System.IO;

namespace GARDETOR.UI.Component
{
    [Serializable]
    public sealed class CacheFactory
    {
        /// <summary>
        /// Access of a cache opened for no particular user (passed as its user id).
        /// </summary>
        public enum TYPE { ACCESS0 = 0 }

        /// <summary>
        /// Always returns a new LiveCacheKLSE for the given user and user type; no folder is
        /// consulted.
        /// </summary>
        public static ICache Create(int UserId, GARDETOR.Data.Financial.UserType ut)
        {
            ICache ret = null;
            ret = new LiveCacheKLSE(UserId, ut, 1);
            return ret;
        }

        /// <summary>
        /// Picks a local cache by its index into NamedFolders. Returns null when the folder at that
        /// index is in meta format. An index outside the list, other than -99, gets the cache of
        /// no named folder, as an empty list does.
        /// </summary>
        public static ICache Create(int UserId, GARDETOR.Data.Financial.UserType ut, int FolderId) 
        {
            ICache ret = null;
            // The separator is appended so that DataFolder plus a folder name gives that
            // subfolder's full path.
            string appdatafolder = new LocalConfig().folder.DataFolder + Path.DirectorySeparatorChar;
            List<string> NamedFolders = CacheFactory.NamedFolders;
            // With named folders [a, b], ids 2, 5 or -1 fall back, -99 opens the "file" cache, and
            // 0 or 1 go on to the format check.
            if (NamedFolders.Count == 0 || FolderId >= NamedFolders.Count || (FolderId < 0 && FolderId != -99))
            {
                // When there are no named folders, or the id names none of them, the folder id
                // falls back to -1 with an empty path.
                ret = new GidCache(UserId, ut, -1, string.Empty);
            }
            else if (FolderId == -99) // local file Id = -99
            {
                ret = new GidCache(UserId, ut, FolderId, "file");
            }
            else if (!isMetaFormat(appdatafolder + NamedFolders[FolderId]))
            {
                // With folders [a, b], id 1 gives a GidCache over the data folder's b subfolder,
                // and the id is passed on unchanged.
                ret = new GidCache(UserId, ut, FolderId, appdatafolder + NamedFolders[FolderId]);
            }
            return ret;
        }

        /// <summary>
        /// Opens a GidCache over any existing folder that is not in meta format. Its id is the
        /// index of the named folder whose name matches the target's last path segment, ignoring
        /// case, or -1 when none does, as for a folder outside the data folder. Returns null when
        /// the folder is missing or in meta format.
        /// </summary>
        public static ICache Create(int UserId, GARDETOR.Data.Financial.UserType ut, string TargetFolder)
        {
            ICache ret = null;
            string appdatafolder = new LocalConfig().folder.DataFolder + Path.DirectorySeparatorChar;
            List<string> NamedFolders = CacheFactory.NamedFolders;
            int FolderId = -1;
            for (int i = 0; i < NamedFolders.Count; i++) if (new DirectoryInfo(TargetFolder).Name.ToLower() == NamedFolders[i].ToLower())
                {
                    FolderId = i;
                    break;
                }
            if (!isMetaFormat(TargetFolder)&&Directory.Exists(TargetFolder))
            {
                ret = new GidCache(UserId, ut, FolderId, TargetFolder);
            }
            return ret;
        }

        /// <summary>
        /// Positions in this list are the folder ids that Create uses; they shift whenever a folder
        /// is added to or removed from disk.
        /// </summary>
        public static List<string> NamedFolders
        {
            get 
            {
                List<string> list = new List<string>();
                string appdatafolder = new LocalConfig().folder.DataFolder;
                if (!Directory.Exists(appdatafolder)) Directory.CreateDirectory(appdatafolder);
                string[] folders = Directory.GetDirectories(appdatafolder);
                // Sorting makes the order repeatable, so the same set of folders maps to the same
                // ids on every read.
                Array.Sort(folders);
                foreach (string folder in folders)
                {
                    string name = new DirectoryInfo(folder).Name.ToLower();
                    if (!LiveCacheKLSE.isOnlineName(name)
                        && name != Data.Financial.AppInfo.Fund_DataFolder
                        && name != Data.Financial.AppInfo.Fund_LogFolder
                        && name != Data.Financial.AppInfo.Port_DataFolder)
                        list.Add(name);
                }
                return list; 
            }
        }

        /// <summary>
        /// Uses the same filter and order as NamedFolders but yields full paths in their original
        /// case, so position i in both lists names the same folder while the disk is unchanged.
        /// </summary>
        public static List<string> NamedDirectories
        {
            get
            {
                List<string> list = new List<string>();
                string appdatafolder = new LocalConfig().folder.DataFolder;
                if (!Directory.Exists(appdatafolder)) Directory.CreateDirectory(appdatafolder);
                string[] folders = Directory.GetDirectories(appdatafolder);
                Array.Sort(folders);
                foreach (string folder in folders)
                {
                    string name = new DirectoryInfo(folder).Name.ToLower();
                    if (!LiveCacheKLSE.isOnlineName(name)
                        && name != Data.Financial.AppInfo.Fund_DataFolder
                        && name != Data.Financial.AppInfo.Fund_LogFolder
                        && name != Data.Financial.AppInfo.Port_DataFolder)
                        list.Add(folder);
                }
                return list;
            }
        }

        /// <summary>
        /// True when the folder itself or any of its immediate subfolders holds a file named
        /// index.dat; deeper levels are not searched. Subfolders are checked in sorted order,
        /// stopping at the first hit, and a missing folder is not meta.
        /// </summary>
        private static bool isMetaFormat(string DataFolder)
        {
            bool isMeta = false;
            if (!Directory.Exists(DataFolder)) return false;
            string[] files = Directory.GetFiles(DataFolder,"index.dat");
            if (files.Length == 1) { isMeta = true; }
            else
            {
                string[] folders = Directory.GetDirectories(DataFolder);
                Array.Sort(folders);
                if (folders.Length > 0)
                    foreach (string dir in folders)
                     {
                         files = Directory.GetFiles(dir, "index.dat");
                         if (files.Length == 1) { isMeta = true; }
                         if (isMeta) break;
                    }
            }
            return isMeta;
        }
    }
}
