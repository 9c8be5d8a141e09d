/*
 * Fetches end-of-day market files from a server proxy into folders under a data path and imports
 * them into a local cache. DownloadEodHist pulls each historical copy into the EodHist folder,
 * while DownloadEodLast saves one zip into EodLast. PrepEodLast must run after DownloadEodLast,
 * since it unzips that zip, refreshes profiles, feeds each text file through importEod_ and then
 * deletes the folder. Progress and error text from both downloads and imports goes out through the
 * OnDownloadEodHist event. The server proxy exists only after the online constructor and is
 * released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Systems;

namespace GARDETOR.UI.Financial
{
	/// <summary>
	/// Download EOD Historical and/or End-Of-Day files.
	/// </summary>
	public sealed class EodDownloadAgent:IEodDownloadAgent, IDisposable
	{
        /// <summary>
        /// Handlers get the egalmeza value passed to the constructor plus a status text; download
        /// and import steps both raise it.
        /// </summary>
        public delegate void DownloadEodHistDelegate(string Egalmeza, string Status);

		private string egalmeza_ = string.Empty;
		private string datapath_ = string.Empty;
		/// <summary>
		/// Null after the offline constructor or after Dispose; every server call then throws and
		/// lands in its method's catch block.
		/// </summary>
		private DataSyncPxy sync;
		private int userid_;
		private int usertype_;

		/// <summary>
		/// Constructor -- offline
		/// </summary>
		public EodDownloadAgent(string Egalmeza, string DataPath, int UserType)
		{
			this.egalmeza_ = Egalmeza;
			this.datapath_ = DataPath;
			this.usertype_ = UserType;
		}

		/// <summary>
		/// Constructor -- online
		/// </summary>
		public EodDownloadAgent(string Egalmeza, string DataPath, string ServerUrl, int UserId, int UserType)
		{
			this.egalmeza_ = Egalmeza;
			this.datapath_ = DataPath;
			// The proxy is owned by this agent and is released in Dispose.
			this.sync = new DataSyncPxy(ServerUrl);
			this.userid_ = UserId;
			this.usertype_ = UserType;
		}
		public void Dispose()
		{
			// Clearing the field after disposal makes a second Dispose call do nothing.
			if (this.sync != null)
			{
				this.sync.Dispose();
				this.sync = null;
			}
		}
		/// <summary>
		/// Root data path to store Eod downloads
		/// </summary>
		private string DataPath { get { return this.datapath_; } }
		/// <summary>
		/// Directory to save EodHist download
		/// </summary>
		private string EodHistTempPath { get { return this.datapath_ + Path.DirectorySeparatorChar + "EodHist"; } }
		/// <summary>
		/// Diretory to save EodLast download
		/// </summary>
		private string EodLastTempPath { get { return this.datapath_ + Path.DirectorySeparatorChar + "EodLast"; } }
		private string EgalmezaDataPath
		{
			get 
            { 
				// Server user types keep their files directly in the data path, and all other
				// types keep them in its "tickers" subfolder.
				if(usertype_ == (int)UserType.QUICK_FIN_SERVER || usertype_ == (int)UserType.QUICK_RISK_SERVER)
                    { return this.datapath_; }
				else
                    { return this.datapath_ + Path.DirectorySeparatorChar + "tickers"; }
			}
		}

		public bool isLocalData()
		{
			if(!Directory.Exists(this.EgalmezaDataPath))
                { return false; }
			// Counts only files directly in the folder, so a folder that holds only subfolders
			// reports no local data.
			return(Directory.GetFiles(this.EgalmezaDataPath).Length > 0);
		}
		public bool isDataAvailable()
		{
			int copyNo = 0; bool retVal = false;
			try
			{
				// Without a proxy, or on any server failure, the exception is swallowed and the
				// answer is false.
				copyNo = this.sync.GetEodHistCopies(this.userid_, this.usertype_).Length;
				retVal = (copyNo > 0);
			}
			catch(Exception) { retVal = false; }
			
			return(retVal);
		}
		private bool WipeData_()
		{
			// A missing folder is created and counts as already wiped.
			if(!Directory.Exists(this.EgalmezaDataPath)) { Directory.CreateDirectory(this.EgalmezaDataPath); return true; }
			try
			{
				string[] files = Directory.GetFiles(this.EgalmezaDataPath);
				if(files.Length > 0) { foreach(string file in files) { File.Delete(file); } }
			}
			catch(Exception) { return false; }
			return true;
		}
		/// <summary>
		/// Download EodHist files from server.
		/// </summary>
		public bool DownloadEodHist(out string message)
		{
			message = string.Empty; byte[] file = new byte[0]; bool retVal = true;
			try
			{
				// Returns true with an "unavailable" message when the server lists no copies; the
				// result is false only when an exception is caught.
				string[] files = this.sync.GetEodHistCopies(this.userid_, this.usertype_); int len = files.Length;
				if(len > 0)
				{
					if(!Directory.Exists(this.EodHistTempPath)) { Directory.CreateDirectory(this.EodHistTempPath); }

					int i = 0; string localfile;
					foreach(string name in files) // download
					{
						i++;
						if(this.OnDownloadEodHist != null) { this.OnDownloadEodHist(egalmeza_, string.Format("Downloading {0}/{1} {2}...", i, len, name)); }
						localfile = this.EodHistTempPath + Path.DirectorySeparatorChar + name;
						// Names that resolve outside the EodHist folder, such as one starting with
						// "..", are skipped without a message.
						if(!IsWithinFolder_(this.EodHistTempPath, localfile)) { continue; }
						// A file already on disk is not fetched again, so a rerun resumes where an
						// earlier run stopped.
						if(File.Exists(localfile)) { if(this.OnDownloadEodHist != null) { this.OnDownloadEodHist(egalmeza_, string.Format("Download {0}/{1} {2}...found", i, len, name)); } ;continue; }
						file = this.sync.DownloadEodHist(this.userid_, this.usertype_, name);
						// An empty reply writes nothing and raises no completion message.
						if(file.Length > 0)
						{
							FileEx.Write(localfile, file);
							if(this.OnDownloadEodHist != null) { this.OnDownloadEodHist(egalmeza_, string.Format("Download {0}/{1} {2} completed", i, len, name)); }
							// Pauses a quarter second between written files.
							System.Threading.Thread.Sleep(250);
						}
					}
					GARDETOR.Systems.System32.DebugSystem.Log(GetType(), "DownloadEodHist", string.Concat(@"Call UpdateEodHist on User ", this.userid_, @" ", ((GARDETOR.Data.Financial.UserType)this.usertype_)));
					// Reported to the server after the loop, even when some names were skipped or
					// came back empty.
					this.sync.UpdateEodHist(this.userid_, this.usertype_);
					message = "Historical EOD download successful";
				} else { message = "Historical EOD files unavailable"; }
			}
			catch(Exception ex) { message =  string.Format("Historical EOD download error: {0}", ex.Message); retVal = false; }
			return(retVal);
	
		}

        public event DownloadEodHistDelegate OnDownloadEodHist;

		private static bool IsWithinFolder_(string folder, string path)
		{
			// The trailing separator stops a sibling such as "EodHist2" from passing as inside
			// "EodHist"; the prefix test ignores case.
			string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(path);
			return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Download EodLast file from server
		/// </summary>
		public bool DownloadEodLast(out string message)
		{
			message = string.Empty; byte[] file = new byte[0]; bool retVal = true;
			try
			{
				file = this.sync.DownloadEodLast(this.userid_, this.usertype_);
				if(file.Length > 0)
				{
					if(!Directory.Exists(this.EodLastTempPath)) { Directory.CreateDirectory(this.EodLastTempPath); }
					// The zip is named from egalmeza, for example "eodlast_X.zip" for "X", which
					// is the name PrepEodLast looks for.
					FileEx.Write(this.EodLastTempPath + Path.DirectorySeparatorChar + this.EodLastZip, file);
					// Only reached once a non-empty zip has been written.
					this.sync.UpdateLastmsed(this.userid_, this.usertype_);
					message = "EOD download successful.";
				}
				else { message = "EOD files unavailable."; }
			}
			catch(Exception ex) { message =  ex.Message; retVal = false; }
			return(retVal);
	
		}
		private string EodLastZip { get { return string.Format("eodlast_{0}.zip", this.egalmeza_); } }
		private string CounterListBin { get { return string.Format("{0}_list.bin", this.egalmeza_); } }
		/// <summary>
		/// Prep Eod files.
		/// - unzip()
		/// - auto parse eod files & flush it into temp
		/// - delete zip file
		/// - delete counter list bin file
		/// </summary>
		public bool PrepEodLast(int WeekHiLoUser)
		{
            // The cache is created before the checks so the finally block disposes it on every
            // path, including the early false returns.
            ICache cache = CacheFactory.Create(this.userid_, (UserType)this.usertype_, this.DataPath);
            string zipfile = this.EodLastTempPath + Path.DirectorySeparatorChar + this.EodLastZip;
            bool retVal = true;
            try
            {
                if (!Directory.Exists(this.EodLastTempPath)) { return false; }
                if (!File.Exists(zipfile)) { return false; }

                // Extracts into the same EodLast folder, which the clean-up at the end removes.
                DataUtil.UnZip(zipfile, string.Empty, this.EodLastTempPath);
                string binfile = this.EodLastTempPath + Path.DirectorySeparatorChar + this.CounterListBin;
                // The counter list is optional, and only caches implementing IGidCache get a
                // profile update.
                if (File.Exists(binfile) && cache is IGidCache)
                {
                    CounterShortInfoBin bin = new CounterShortInfoBin();
                    try
                    {
                        bin = (CounterShortInfoBin)bin.Load(binfile);
                        (cache as IGidCache).UpdateProfile(bin.Data);
                    }
                    finally
                    {
                        // Runs even when Load or UpdateProfile throws.
                        bin.Dispose();
                    }
                }

                // Only .txt files at the top level of the folder are imported.
                string[] files = Directory.GetFiles(this.EodLastTempPath, "*.txt");
                if (files.Length > 0)
                {
                    int i = 0, len = files.Length;
                    if (OnDownloadEodHist != null) { OnDownloadEodHist(this.egalmeza_, string.Format(@"Import Eod ({0}) file(s)...please wait", len)); }
                    foreach (string name in files)
                    {
                        List<string> lines = FileEx.ReadList(name);
                        if (OnDownloadEodHist != null) { OnDownloadEodHist(this.egalmeza_, string.Format(@"Process Eod {0}/{1} with {2} lines...", ++i, len, lines.Count)); }
                        // Only the last file asks for the summary update; with three files, calls
                        // one and two pass false and call three passes true.
                        importEod_(cache, name, lines, WeekHiLoUser, (i==len));
                        System.Threading.Thread.Sleep(500);
                        // The pause and DoEvents let the Windows Forms message loop redraw and
                        // handle input between files.
                        Application.DoEvents();
                    }
                }

                // Clean-up happens only when every earlier step succeeded; after an exception the
                // extracted files stay on disk.
                File.Delete(zipfile);
                if (File.Exists(binfile)) { File.Delete(binfile); }
                if (Directory.Exists(this.EodLastTempPath)) { Directory.Delete(this.EodLastTempPath, true);  }
            }
            catch (Exception ex)
            {
                // Errors surface through the progress event with an "[err]" prefix, and the method
                // returns false.
                if (OnDownloadEodHist != null) { OnDownloadEodHist(this.egalmeza_, string.Format(@"[err]Import Eod file: ({0})", ex.Message)); }
                retVal = false;
            }
            finally
            {
                cache.Dispose();
            }
			return retVal;
		}
		private bool importEod_(ICache cache, string file, List<string> lines, int WeekHiLoUser, bool isUpdateSummary)
		{
			bool isokay = true;
			if(!Directory.Exists(this.DataPath)) { Directory.CreateDirectory(this.DataPath); }
			// Returns false only when no cache is given; otherwise the result is true whatever the
			// import does.
			if(cache == null) { if(this.OnDownloadEodHist != null) { OnDownloadEodHist(this.egalmeza_, string.Format(@"[err]import file failed, local folder not found [{0}]", this.egalmeza_));} return false; }
			ImportEodAsync import = new ImportEodAsync(cache);
			import.ImportEodCallback(lines, WeekHiLoUser, isUpdateSummary);

			return isokay;
		}
		/// <param name="method"></param>
		/// <param name="messages"></param>
		private void verbose_(string method, params string[] messages)
		{
			// Messages are joined with no separator, so callers must supply their own spacing.
			GARDETOR.Systems.System32.DebugSystem.Log(GetType(), method, string.Concat(messages), GARDETOR.Systems.System32.EventType.None);
		}
	} // end class
} // end namespace
