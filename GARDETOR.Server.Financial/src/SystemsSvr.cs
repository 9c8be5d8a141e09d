/*
 * Per-egalmeza system settings service; ProcessQueueSvr reads an egalmeza's end-of-day input
 * through Get. Besides the fixed settings, it reports the server clock and the reader and data
 * sync release strings from AppInfo. Those three properties first ask COM+ to deactivate the
 * object on return and carry on when no COM+ context exists.
 */
using System;
using System.Data.SqlClient;

using System.EnterpriseServices;
using System.Runtime.InteropServices;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;


namespace GARDETOR.Server.Financial
{
    #region [ .NET Client ]  			

    /// <summary>
    /// Remoting service for per-egalmeza system settings; every member returns a fixed default and
    /// reads no data.
    /// </summary>
    public class SystemsSvr: MarshalByRefObject, ISystems, IDisposable
    {
        public SystemsSvr()
        {
        }

        # region IDisposable Members

        public void Dispose()
        {
            
        }

        #endregion

        #region .NET HttpServerUtility service
	

        /// <summary>
        /// Builds a new RfSystemsInfo on each call, so callers never share one instance or receive
        /// null.
        /// </summary>
        public RfSystemsInfo Get(EgalmezaId exid)
        {
            RfSystemsInfo Info = new RfSystemsInfo();
            return Info;
        }

        /// <summary>
        /// Gives 0 for every egalmeza.
        /// </summary>
        public int Max_Day_Load(EgalmezaId exid)
        {
            return 0;
        }

        public string NTrade_Days(EgalmezaId exid)
        {
            return string.Empty; 
        }

        /// <summary>
        /// DateTime.MinValue is earlier than any real date, so any comparison treats it as coming
        /// before every update.
        /// </summary>
        public DateTime Last_Dupdate(EgalmezaId exid)
        {
            return DateTime.MinValue;
        }
        

        public string Index_Tick(EgalmezaId exid)
        {
            string ret = string.Empty;
            return ret;

        }

        public bool IsTradeDays(EgalmezaId exid)
        {
            bool ret=false;

            return ret;
        }

        /// <summary>
        /// Always false, so callers that gate on it take the false branch.
        /// </summary>
        public bool IsTradeHours
        {
            get
            {
                bool ret=false;
                return ret;
            }
        }

        public bool IsLocalInquiry
        {
            get
            {
                bool ret=false;
                return ret;
            }
        }

        /// <summary>
        /// Local server time from DateTime.Now, read after the deactivation request; the
        /// COMException catch covers calls made outside a COM+ context.
        /// </summary>
        public DateTime ServerDateTime
        {
            get
            {
                try { ContextUtil.DeactivateOnReturn = true; } catch (COMException) { }
                return DateTime.Now;
            }
        }

        public string AppReaderRelease
        {
            get
            {
                try { ContextUtil.DeactivateOnReturn = true; } catch (COMException) { }
                return Data.Financial.AppInfo.AppReaderRelease;
            }
        }

        /// <summary>
        /// Returns AppInfo.AppDataSyncRelease under the ActiveSync property name.
        /// </summary>
        public string AppActiveSyncRelease
        {
            get
            {
                try { ContextUtil.DeactivateOnReturn = true; } catch (COMException) { }
                return Data.Financial.AppInfo.AppDataSyncRelease;
            }
        }


        /// <summary>
        /// Reports true without storing last_dupdate, so Last_Dupdate keeps returning MinValue.
        /// </summary>
        [AutoComplete(true)]
        public bool Update(EgalmezaId exid, DateTime last_dupdate)
        {
            bool ret = true;



            return ret;
        }

        [AutoComplete(true)]
        public bool DefaultEodHist(EgalmezaId exid)
        {
            bool ret = true;

            return ret;

        }

        [AutoComplete(true)]
        public bool Delete(int UserId)
        {
            bool ret = true;


            return ret;
        }

        #endregion


    }
    #endregion
}
