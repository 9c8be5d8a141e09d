/*
 * Remoting service for counter history queries. Every query returns a new empty ArrayList whatever
 * the user, key, period or egalmeza id, and the class holds no state between calls.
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
    public class CounterHist: MarshalByRefObject, ICounterHist, IDisposable
    {
        public CounterHist()
        { }

        # region IDisposable Members

        public void Dispose()
        { }

        #endregion

        /// <summary>
        /// Byte-backed, so each value fits in one byte: HLOC is 0 and PlainString is 1.
        /// </summary>
        private enum DataFormat : byte
        {
            HLOC = (byte)0,
            PlainString = (byte)1,
        }


        [AutoComplete(true)]
        public ArrayList GetHLOC_Data(int UserId, string Cntr_egalmeza, DataPeriod dp)
        {
            ArrayList ret = new ArrayList();
            
            return ret;
        }

        [AutoComplete(true)]
        public ArrayList GetData(int UserId, EgalmezaId id, string cntr_code, DataPeriod dp)
        {
            ArrayList ret = new ArrayList();

            return ret;
        }

        /// <summary>
        /// Overload taking a LastPeriod count; the result is the same empty list even for a
        /// positive count.
        /// </summary>
        [AutoComplete(true)]
        public ArrayList GetHLOC_Data(int UserId, string Cntr_egalmeza, int LastPeriod, DataPeriod dp)
        {
            ArrayList ret = new ArrayList();

            return ret;
        }


    }
}
