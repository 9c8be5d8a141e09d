/*
 * Process queue service exposed to COM: both processing entry points report true at once, and a
 * private helper reads an egalmeza's end-of-day input setting from a SystemsSvr that it creates
 * and disposes.
 */
using System;
using System.Diagnostics;
using GARDETOR.Data.Financial;
using GARDETOR.Systems.System32;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Process Queue List
	/// </summary>
	public sealed class ProcessQueueSvr: MarshalByRefObject, IProcessQueue, IDisposable
    {
        public ProcessQueueSvr() { }

        public void Dispose() { }


        #region .NET Console streaming service

        [System.Runtime.InteropServices.ComVisible(true)]
        public bool ProcessEmail()
        {
            return true;
        }

        [System.Runtime.InteropServices.ComVisible(true)]
        public bool ProcessEodData()
        {
            return true;
        }


        /// <summary>
        /// Creates its own SystemsSvr on each call and disposes it in finally, so it is released
        /// even if Get throws; returns whatever EodInVR holds on the RfSystemsInfo that Get builds.
        /// </summary>
        private string DocEodIn(EgalmezaId exid)
        {
            string ret = string.Empty;
            ISystems o = new SystemsSvr();

            try
            {
                RfSystemsInfo sys_info = o.Get(exid);

                ret = sys_info.EodInVR;
            }
            finally { o.Dispose(); }

            return ret;
        }

        #endregion
    }

}
