/*
 * Builds ICache instances for a user, choosing a live cache, a GidCache or a MetaCache from the
 * user type, a folder id, a folder path or an explicit format. Named folders are the
 * subdirectories of the configured data folder, sorted by full path and lower-cased. Online-named
 * folders and the fund data, fund log and portfolio folders are left out. A folder id is an index
 * into that list, so adding or removing a directory shifts the ids. Reading either folder list
 * creates the data folder if it is missing.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using System.IO;

namespace GARDETOR.UI.Financial
{
    [Serializable]
    public sealed class CacheFactory
    {
        /// <summary>
        /// Returns a LiveCacheKLSE, passing 1 as its third argument.
        /// </summary>
        public static ICache Create(int UserId, UserType ut)
        {
            ICache cache;
            cache = new LiveCacheKLSE(UserId, ut, 1);
            return cache;
        }

        public static ICache Create(int UserId, UserType ut, int FolderId)
        {
            ICache cache = null;

            // The LSE daily user types get no cache from a folder id.
            if (ut == UserType.LSEDailyMeta || ut == UserType.LSEDailyGid)
                return null;

            // The path ends with a separator, so a bare folder name from dirs can be appended
            // directly.
            string path = new LocalConfig().folder.DataFolder + string.Format("{0}", Path.DirectorySeparatorChar);
            List<string> dirs = NamedFolders;

            // No named folders, or an id that names none of them, gives a cache with id -1 and no
            // path; -99 is passed through with the literal "file".
            if (dirs.Count == 0 || FolderId >= dirs.Count || (FolderId < 0 && FolderId != CacheBase._OFFLINE_FILE_))
                cache = new GidCache(UserId, ut, -1, string.Empty);		 
            else if (FolderId == CacheBase._OFFLINE_FILE_)
                cache = new GidCache(UserId, ut, FolderId, "file");	 
            else if (!isMetaFormat(path + dirs[FolderId]))
                cache = new GidCache(UserId, ut, FolderId, path + dirs[FolderId]);

            // Null is also returned when the named folder holds index.dat, either directly or in a
            // subfolder. Only Gid-format folders are built from an id.
            return cache;
        }

        /// <summary>
        /// Create new instance of cache
        /// </summary>
        /// <param name="DataFolder">DataFolder should contain index.dat (for metastock format) or gid files. 
        /// The folder is created if it does not exist.
        /// </param>
        public static ICache Create(int UserId, UserType ut, string DataFolder)
        {
			// A null or empty DataFolder skips folder creation and is passed on unchanged.
			if (!String.IsNullOrEmpty(DataFolder))
				if (!Directory.Exists(DataFolder)) Directory.CreateDirectory(DataFolder);
			// The LSE daily user types always get a MetaCache, whatever the folder holds.
			if (ut == UserType.LSEDailyMeta || ut == UserType.LSEDailyGid)
				return createMeta_(UserId, ut, DataFolder);
			else
				return createGid_(UserId, ut, DataFolder);
        }

        public static ICache Create(int UserId, UserType ut, string DataFolder,CacheFormat cf)
        {
			// Any format other than cfGid yields a MetaCache. Unlike the path overload, this one
			// does not create a missing folder.
			if (cf == CacheFormat.cfGid)
				return createGid_(UserId, ut, DataFolder);
			else
				return createMeta_(UserId, ut, DataFolder);
        }

        private static ICache createMeta_(int UserId, UserType ut, string TargetFolder)
        {
            // A MetaCache always gets id -1, whether or not the folder is a named one.
            ICache cache = new MetaCache(UserId, ut, -1, TargetFolder);
            return cache;
        }

        private static ICache createGid_(int UserId, UserType ut, string TargetFolder)
        {
            ICache cache = null;

            string path = new LocalConfig().folder.DataFolder + string.Format("{0}", Path.DirectorySeparatorChar);
            List<string> dir = NamedFolders;
            int id = -1;

            // The id is the index of the named folder whose name matches the target's last path
            // segment, ignoring case, or -1 if none matches. For example, a target ending in
            // "Daily" matching "daily" at index 2 gives id 2.
            for (int i = 0; i < dir.Count; i++)
            {
                if (new DirectoryInfo(TargetFolder).Name.ToLower() == dir[i].ToLower())
                { 
                    id = i;
                    break;
                }
            }

            // A target folder that does not exist yields a null cache.
            if (Directory.Exists(TargetFolder))
                cache = new GidCache(UserId, ut, id, TargetFolder);

            return cache;
        }

        /// <summary>
        /// Returns lower-cased folder names only, which serve as the id list for the folder-id
        /// overload.
        /// </summary>
        public static List<string> NamedFolders
        { 
            get
            {
                //use this method when you want to store named cache
                List<string> ls = new List<string>();

                string DataFolder = new LocalConfig().folder.DataFolder;
				if (!Directory.Exists(DataFolder)) Directory.CreateDirectory(DataFolder);
                string[] dir = Directory.GetDirectories(DataFolder);
                Array.Sort(dir);

                string S;
                foreach (string d in dir)
                {
                    S = new DirectoryInfo(d).Name.ToLower();
                    // The exclusions are compared case-sensitively against the lower-cased name.
                    if (!LiveCacheKLSE.isOnlineName(S) &&
                        S != AppInfo.Fund_DataFolder &&
                        S != AppInfo.Fund_LogFolder &&
                        S != AppInfo.Port_DataFolder)
                        ls.Add(S);
                }

                return ls;
            }
        }

        /// <summary>
        /// This uses the same filter and order as NamedFolders but returns full paths, so index i
        /// names the same folder in both lists.
        /// </summary>
        public static List<string> NamedDirectories
        {
            get
            {
                //use this method when you want to store named cache
                List<string> ls = new List<string>();

                string DataFolder = new LocalConfig().folder.DataFolder;
				if (!Directory.Exists(DataFolder)) Directory.CreateDirectory(DataFolder);
                string[] dir = Directory.GetDirectories(DataFolder);
                Array.Sort(dir);

                string S;
                foreach (string d in dir)
                {
                    S = new DirectoryInfo(d).Name.ToLower();
                    if (!LiveCacheKLSE.isOnlineName(S) &&
                        S != AppInfo.Fund_DataFolder &&
                        S != AppInfo.Fund_LogFolder &&
                        S != AppInfo.Port_DataFolder)
                        ls.Add(d);
                }

                return ls;
            }
        }

        /// <summary>
        /// A folder counts as MetaStock format when index.dat sits in it or in any immediate
        /// subfolder. A folder that does not exist returns false.
        /// </summary>
        private static bool isMetaFormat(string DataFolder)
        {
            // if current directory contains index.dat, it is MetaFormat otherwise GidFormat
			if (!Directory.Exists(DataFolder)) return false;

            bool isMeta = false;
            string[] f = Directory.GetFiles(DataFolder, "index.dat");
			
			if (f.Length == 1)
				isMeta = true;
			else
			{
				string[] sdir = Directory.GetDirectories(DataFolder);
				Array.Sort(sdir);
				if (sdir.Length > 0)
					foreach (string s in sdir)
					{
						f = Directory.GetFiles(s, "index.dat");
						if (f.Length == 1) isMeta = true;
						if (isMeta) break;
					}
			}
			
            return isMeta;
        }

        private static bool isGidFormat(string DataFolder)
        {
			// if first file found in current directory is gid, it is GidFormat otherwise MetaFormat
			bool isGid = false;
			string[] f = Directory.GetFiles(DataFolder);
			if (f.Length > 0)
				isGid = new FileInfo(f[0]).Extension.ToLower() == ".gid";
			else
			{
				string[] sdir = Directory.GetDirectories(DataFolder);
				Array.Sort(sdir);
				if (sdir.Length > 0)
					foreach (string s in sdir)
					{
						f = Directory.GetFiles(s);
						if (f.Length > 0) isGid = new FileInfo(f[0]).Extension.ToLower() == ".gid";
						if (isGid) break;
					}
			}

			return isGid;
        }
    }
}
