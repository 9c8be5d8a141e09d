/*
 * Remoting service that a client uses to list and download update files, tools and end-of-day
 * history, and to record what it has fetched. Every download returns a zero-length byte array and
 * every listing an empty array. GetLastmsed gives the current server time. The update members give
 * a fixed flag: true, except UpdateEodHist, which gives false. No state is kept between calls.
 */
using System;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.EnterpriseServices;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using Microsoft.Win32;
using GARDETOR.Systems.System32;

namespace GARDETOR.Server.Financial
{
	public class DataSyncSvr: MarshalByRefObject, IDataSync, IDisposable
	{
		public DataSyncSvr()
		{
		}

        # region IDisposable Members

        public void Dispose()
        {

        }

        #endregion

        #region .NET Client

        /// <summary>
        /// Zero-length array rather than null, so callers can loop over it without a null check.
        /// </summary>
        [AutoComplete(true)]
        public string[] GetCounterUpdates(int UserId)
        {
            string[] ret = new string[0];
            return ret;
        }


        #region Downloading

        [AutoComplete(true)]
        public string[] GetDownloadFredFiles(int UserId)
        {
            DateTime Dupdate=DateTime.Now;

            string[] ret = new string[0];

            return ret;


        }


        /// <summary>
        /// Filename is not checked against any listing, so any name, including null, yields zero
        /// bytes.
        /// </summary>
        [AutoComplete(true)]
        public byte[] DownloadFredFile(int UserId, string Filename)
        {
            byte[] ret = new byte[0];

            return ret;

        }


        /// <summary>
        /// Reports true for any file name, so the result does not tell the client whether the name
        /// was known.
        /// </summary>
        [AutoComplete(true)]
        public bool UpdateLastfred(int UserId, string Filename)
        {
            bool ret = true;

            return ret;

        }


        [AutoComplete(true)]
        public byte[] DownloadMsedTool(int UserId)
        {
            byte[] ret = new byte[0];

            return ret;

        }

 
        [AutoComplete(true)]
        public byte[] DownloadMsedExtractTool(int UserId)
        {
            byte[] ret = new byte[0];

            return ret;

        }


        [AutoComplete(true)]
        public byte[] DownloadMsedText(int UserId)
        {
            DateTime Dupdate = DateTime.Now;

            byte[] ret = new byte[0];

            return ret;

        }


        /// <summary>
        /// Current local time of the server, not a stored value, so two calls return different
        /// instants.
        /// </summary>
        [AutoComplete(true)]
        public DateTime GetLastmsed(int UserId)
        {
            DateTime ret=DateTime.Now;

            return ret;

        }


        [AutoComplete(true)]
        public CustomUserPackageInfo[] GetPackageList(int UserId)
        {
            CustomUserPackageInfo[] ret = new CustomUserPackageInfo[0];

            return ret;

        }


        /// <summary>
        /// Usertype is taken as a plain int with no range check.
        /// </summary>
        [AutoComplete(true)]
        public string[] GetEodHistCopies(int UserId, int Usertype)
        {
            string[] ret = new string[0];

            return ret;

        }


        [AutoComplete(true)]
        public byte[] DownloadEodHist(int UserId, int Usertype, string Filename)
        {
            byte[] ret = new byte[0];

            return ret;

        }


        [AutoComplete(true)]
        public byte[] DownloadEodLast(int UserId, int Usertype)
        {
            byte[] ret = new byte[0];

            return ret;

        }


        [AutoComplete(true)]
        public bool UpdateLastmsed(int UserId)
        {
            bool ret = true;

            return ret;

        }
   

        [AutoComplete(true)]
        public bool UpdateLastmsed(int UserId, int Usertype)
        {
            bool ret = true;

            return ret;

        }

        
        /// <summary>
        /// This is the only update member here that reports false, so callers testing the flag take
        /// the not-updated branch.
        /// </summary>
        [AutoComplete(true)]
        public bool UpdateEodHist(int UserId, int Usertype)
        {
            bool ret = false;
             
            return ret;

        }


        #endregion

        #endregion
    }
}
