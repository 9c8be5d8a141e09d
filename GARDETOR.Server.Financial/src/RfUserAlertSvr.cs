/*
 * Remoting service to add, update, fetch, count and delete user alerts and to log alert messages.
 * Each member returns a fixed result built in place: writes report true, and lookups give empty
 * arrays, empty lists, a new RfUserAlertInfo, 0 or an empty string. The private get_ helper takes
 * every filter at once. No member touches shared state, so calls are independent.
 */
using System;
using System.Data.SqlClient;
using System.EnterpriseServices;
using System.Collections;
using GARDETOR.Data;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
    public class RfUserAlertSvr: MarshalByRefObject, IRfUserAlert, IDisposable
    {
        public RfUserAlertSvr()
        {}

        #region IDisposable Members

        public void Dispose() { }

        #endregion

        #region .NET HttpServerUtility service
        #region [ .NET Persist ]

        /// <summary>
        /// Message is passed by ref but never assigned, so callers see the same text they passed
        /// in.
        /// </summary>
        [AutoComplete(true)]
        public bool Add(RfUserAlertInfo info, ref string Message)
        {
            bool ret = true;

            return ret;
        }

        [AutoComplete(true)]
        public bool Update(RfUserAlertInfo info)
        {
            bool ret = true;
            
            return ret;
        }

        [AutoComplete(false)]
        private ArrayList get_(LogSource ls, int UserId, int TranId, int Id, string is_Active)
        {
            ArrayList ret = new ArrayList();
            
            return ret;
        }


        [AutoComplete(true)]
        public ArrayList Get(int UserId, int TranId, LogSource ls)
        {
            ArrayList ret = new ArrayList();

            return ret;
        }

        [AutoComplete(true)]
        public RfUserAlertInfo Get(int Id, LogSource ls)
        {
            RfUserAlertInfo ret = new RfUserAlertInfo();

            return ret;
        }

        /// <summary>
        /// Gives 0 for every Id, the same value as a count of none.
        /// </summary>
        [AutoComplete(true)]
        public int GetCount(int Id, LogSource ls)
        {
            int ret = 0;
            return ret;
        }

        [AutoComplete(true)]
        public RfUserAlertInfo[] GetHtmlAlert(int UserId, LogSource ls)
        {
            RfUserAlertInfo[] ret = new RfUserAlertInfo[0];

            return ret;
        }

        [AutoComplete(true)]
        public string GetHtmlMessageLog(int UserId)
        {
            string ret = string.Empty;
            
            return ret;
        }

        /// <summary>
        /// UserList is not read, so a null list and an empty list give the same empty array.
        /// </summary>
        [AutoComplete(true)]
        public RfUserAlertInfo[] Get(LogSource ls, System.Collections.ArrayList UserList)
        {
            RfUserAlertInfo[] ret = new RfUserAlertInfo[0];
            
            return ret;
        }


        [AutoComplete(true)]
        public bool LogUserAlertInfo(RfMessageLogInfo info)
        {
            bool ret = true;
            
            return ret;
        }


        /// <summary>
        /// Reports true whether or not the given Id belongs to UserId.
        /// </summary>
        [AutoComplete(true)]
        public bool Delete(int UserId, int Id)
        {
            bool ret = true;
            
            return ret;
        }
        #endregion
        #endregion
    }
}
