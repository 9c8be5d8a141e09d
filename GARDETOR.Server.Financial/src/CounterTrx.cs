/*
 * Remoting service for counter prices, high/low ranges, counter lists, filters and code lookups.
 * Each method builds its result locally and returns it without a database read: lists and arrays
 * come back empty, strings empty and info objects freshly constructed. GetMaxDaysAllow gives 180
 * and GetCounterDesc echoes its argument. The class keeps only constant fields, so instances hold
 * no state between calls and any call order works.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.EnterpriseServices;
using System.Collections;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Systems;

namespace GARDETOR.Server.Financial
{
    public class CounterTrx: MarshalByRefObject, ICounterTrx, IDisposable
    {
        /// <summary>
        /// Compile-time constants with the values 0, 1 and 2.
        /// </summary>
        private const int F_PRICE = 0;
        private const int F_VOL = 1;
        private const int F_REMARK = 2;

        #region [ Constructor]

        public CounterTrx() {}

        #region IDisposable Members

        public void Dispose() {}
        #endregion
        #endregion

        #region [ GetLastHighLow ]

        /// <summary>
        /// The four ref arguments are neither read nor assigned, so callers get back exactly the
        /// dates and values they passed in; a dHighVal of 0 stays 0.
        /// </summary>
        [AutoComplete(true)]
        public void GetLastHighLow(int UserId, string Cntr_code, string Board_cat, string Market_cat,
                                    ref DateTime dtHigh, ref decimal dHighVal, ref DateTime dtLow, ref decimal dLowVal)
        {
        }
        #endregion

        #region [ GetWeeksHighLow ]

        /// <summary>
        /// Returns a fresh _HLOCInfo for any week count, including zero or a negative Weeks.
        /// </summary>
        [AutoComplete(true)]
        public _HLOCInfo GetWeeksHighLow(EgalmezaId exid, string Cntr_code, int Weeks)
        {
            _HLOCInfo ret = new _HLOCInfo();

            return ret;
        }

        /// <summary>
        /// Overload without a week count; gives the same kind of new _HLOCInfo as the other
        /// overload.
        /// </summary>
        [AutoComplete(true)]
        public _HLOCInfo GetWeeksHighLow(EgalmezaId exid, string Cntr_code)
        {
            _HLOCInfo ret = new _HLOCInfo();

            return ret;
        }
        #endregion

        #region [ GetMaxDaysAllow ]
        /// <summary>
        /// The limit is 180 for every UserId, known or not.
        /// </summary>
        [AutoComplete(true)]
        public int GetMaxDaysAllow(int UserId)
        {
            int ret = 180;

            return ret;
        }
        #endregion

        #region [ GetHLOC_Data ]

        [AutoComplete(true)]
        public ArrayList GetHLOC_Data(int UserId, string cntr_egalmeza, DataPeriod dp)
        {
            ArrayList ret = new ArrayList();

            return ret;
        }

        [AutoComplete(true)]
        public ArrayList GetData(int UserId, EgalmezaId exid, string cntr_code, DataPeriod dp)
        {
            ArrayList ret;
            // Builds the egalmeza-qualified key as the numeric egalmeza id, a dot, then the code,
            // e.g. exid 2 and "1234" give "2.1234". The key is not used afterwards.
            string cntr_egalmeza = StringEx.Add(new string[] { ((byte)exid).ToString(), ".", cntr_code });
            ret = new ArrayList();
            return ret;
        }

        #endregion

        #region [ GetData (Streamline) ]

        /// <summary>
        /// LastDays is not checked, so 0 or a negative value returns the same empty list as a
        /// positive one.
        /// </summary>
        [AutoComplete(true)]
        public ArrayList GetHLOC_Data(int UserId, string cntr_egalmeza, int LastDays)
        {
            ArrayList ret = new ArrayList();

            return ret;
        }

        /// <summary>
        /// Empty string rather than null, so callers can test Length without a null check.
        /// </summary>
        [AutoComplete(true)]
        public string GetHLOC_String(int UserId, string cntr_egalmeza, int LastDays)
        {
            string ret = string.Empty;

            return ret;
        }
        #endregion

        #region [ GetTickerData ]

        /// <summary>
        /// Zero-length array and never null, so a foreach over it simply runs no iterations.
        /// </summary>
        [AutoComplete(true)]
        public string[] GetTickerData(int UserId)
        {
            string[] ret = new string[0];
            return ret;
        }

        #endregion

        #region [ GetCounter ]

        /// <summary>
        /// sql starts empty and stays empty; Filter, exsummary and exid have no effect on the empty
        /// result.
        /// </summary>
        [AutoComplete(true)]
        public CounterInfo[] GetCounters(int UserId, EgalmezaId exid, EgalmezaSummary exsummary, string Filter)
        {
            string sql = string.Empty;
            CounterInfo[] ret = new CounterInfo[0];
            
            return ret;
        }


        /// <summary>
        /// The three GetCounterList overloads pick the egalmeza by id, by EgalmezaInfo or by name;
        /// each gives a new empty list.
        /// </summary>
        [AutoComplete(true)]
        public ArrayList GetCounterList(int UserId, EgalmezaId exid, string Option)
        {
            ArrayList ret = new ArrayList();

            return ret;
        }

        [AutoComplete(true)]
        public ArrayList GetCounterList(int UserId, EgalmezaInfo format, string Option)
        {
            ArrayList ret = new ArrayList();
            
            return ret;
        }

        [AutoComplete(true)]
        public ArrayList GetCounterList(int UserId, string Egalmeza, string Option)
        {
            ArrayList ret = new ArrayList();
            
            return ret;
        }
        #endregion

        #region [ GetFilterList ]

        [AutoComplete(true)]
        public DescriptorCode[] GetFilterList(int UserId)
        {
            DescriptorCode[] ret = new DescriptorCode[0];
            
            return ret;
        }

        /// <summary>
        /// The price bounds, volume and IsHighLow are not validated, so a Begin_price above
        /// End_price is accepted and still yields an empty array.
        /// </summary>
        [AutoComplete(true)]
        public DescriptorCode[] GetFilterList(int UserId, EgalmezaInfo format, decimal Begin_price, decimal End_price, decimal Volume, bool IsHighLow)
        {
            DescriptorCode[] ret = new DescriptorCode[0];
            
            return ret;
        }
        #endregion

        #region [ GetQuickMatch ]

        /// <summary>
        /// Echoes its argument: "2.1234" comes back as "2.1234", and null comes back as null.
        /// </summary>
        [AutoComplete(true)]
        public string GetCounterDesc(string cntr_egalmeza)
        {
            string ret = cntr_egalmeza;

            return ret;
        }

        /// <summary>
        /// Returns string.Empty for every input, so callers get the same value whatever code they
        /// pass.
        /// </summary>
        [AutoComplete(true)]
        public string GetCntr_Egalmeza(string stock_no_cntr_code)
        {
            string ret = string.Empty;
            
            return ret;
        }

        #endregion

        #region [ Get ]

        [AutoComplete(true)]
        public ArrayList Get(DateTime date, string Cntr_code_like)
        {
            ArrayList ret = new ArrayList();
            
            return ret;
        }

        
        [AutoComplete(true)]
        public ArrayList Get(DateTime date, string Board_cat, string Market_cat)
        {
            ArrayList ret = new ArrayList();
           
            return ret;
        }

        /// <summary>
        /// A new DataTable with no columns and no rows.
        /// </summary>
        [AutoComplete(true)]
        public DataTable Get()
        {
            DataTable ret = new DataTable();
            
            return ret;
        }

        /// <summary>
        /// A new WatchListInfo, never null, even for an empty Stock_no.
        /// </summary>
        [AutoComplete(true)]
        public WatchListInfo Get(string Stock_no)
        {
            WatchListInfo ret = new WatchListInfo();

            return ret;
        }
        #endregion
    }
}
