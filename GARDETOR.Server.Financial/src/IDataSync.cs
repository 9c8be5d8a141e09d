/*
 * Declares the disposable contract clients use to sync data files. It lists the available updates
 * and file names, downloads files and tools as byte arrays, and records the last file or update
 * per user through Update methods that return a bool.
 */
using System;

using GARDETOR.Data.Metabase;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for IDataSync.
	/// </summary>
	public interface IDataSync : System.IDisposable
	{
		string[] GetCounterUpdates(int UserId);
		string[] GetDownloadFredFiles(int UserId);
		byte[] DownloadFredFile(int UserId, string Filename);
		bool UpdateLastfred(int UserId, string Filename);

		byte[] DownloadMsedTool(int UserId);
		byte[] DownloadMsedExtractTool(int UserId);
		byte[] DownloadMsedText(int UserId);
		DateTime GetLastmsed(int UserId);
		CustomUserPackageInfo[] GetPackageList(int UserId);

		string[] GetEodHistCopies(int UserId, int Usertype);
		byte[] DownloadEodHist(int UserId, int Usertype, string Filename);
		byte[] DownloadEodLast(int UserId, int Usertype);

		bool UpdateLastmsed(int UserId);
		bool UpdateLastmsed(int UserId, int usertype);
		bool UpdateEodHist(int UserId, int Usertype);
	}
}
