/*
 * Remoting watch list service: it fetches a user's list as objects, counters, bytes or tickers,
 * counts entries, and adds, updates or deletes them. Every member returns a fixed result (empty
 * collections, zero, true or null) and no state is shared between calls.
 */
using System;
using System.Data.SqlClient;
using System.EnterpriseServices;
using System.Collections;
using GARDETOR.Data;
using GARDETOR.Data.Financial; 
using GARDETOR.Data.Metabase;
namespace GARDETOR.Server.Financial
{
	public class WatchListSvr: MarshalByRefObject, IWatchList, IDisposable
	{
        public WatchListSvr()
        {
        }

        # region IDisposable Members

        public void Dispose() { }

        #endregion

        #region .NET HttpServerUtility service

        /// <summary>
        /// isShowChart does not change the result; the list is empty either way.
        /// </summary>
        [AutoComplete(true)]
        public ArrayList GetWatchList(int UserId, bool isShowChart)
        {
            ArrayList ret = new ArrayList();
            
            return ret;
        }

        [AutoComplete(true)]
        public CounterInfo[] Get(int UserId)
        {
            CounterInfo[] ret = new CounterInfo[0];
           
            return ret;
        }

        /// <summary>
        /// Zero-length byte array rather than null for every UserId.
        /// </summary>
        [AutoComplete(true)]
        public byte[] GetString(int UserId)
        {
            byte[] ret = new byte[0];

            return ret;
        }

        [AutoComplete(true)]
        public string[] GetFTickers(int UserId)
        {
            string[] ret = new string[0];
            
            return ret;
        }

        /// <summary>
        /// The only member here that returns null instead of an empty object, so callers must check
        /// the result before dereferencing it.
        /// </summary>
        [AutoComplete(true)]
        public WatchListInfo Get(int UserId, int Id)
        {
            WatchListInfo ret = null;
            
            return ret;
        }

        /// <summary>
        /// Gives 0 for any user, matching the empty list from GetWatchList.
        /// </summary>
        [AutoComplete(true)]
        public int Count(int UserId)
        {
            int ret = 0;
            
            return ret;
        }
        
        /// <summary>
        /// Message is left unchanged, and the result is true for any info, including null.
        /// </summary>
        [AutoComplete(true)]
        public bool Add(WatchListInfo info, ref string Message)
        {
            bool ret = true;
           
            return ret;
        }

        [AutoComplete(true)]
        public bool Update(WatchListInfo info)
        {
            bool ret = true;
            
            return ret;
        }

        /// <summary>
        /// Reports true even for an Id that does not exist.
        /// </summary>
        [AutoComplete(true)]
        public bool Delete(int Id)
        {
            bool ret = true;
            
            return ret;
        }

        #endregion



    }
}
