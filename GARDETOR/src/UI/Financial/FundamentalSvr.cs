/*
 * Serves reference lists and last-update times for forex entries, egalmeza entries and tickers,
 * read from the database connection configured in AppInfo. Each public member of FundamentalSvr
 * creates a worker object (ForexAsync, EgalmezaAsync or TickerAsync) and starts the matching
 * method through a private delegate's BeginInvoke. It then blocks on the wait handle and collects
 * the result with EndInvoke. Exceptions that reach a member are logged through EventSystem, and
 * the member returns its default: DateTime.MinValue, an empty array, a new list or false. The
 * forex and egalmeza workers build SQL with SqlParser and open one DataAccess per call, which they
 * dispose in finally.
 */
using System;
using System.Data;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

using GARDETOR.Data;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// Local Fundamental Server
    /// </summary>
    public class FundamentalSvr : IFundamental
    {
        /// <summary>
        /// open local static data
        /// </summary>
        public FundamentalSvr() { }                

        #region IFundamental Members
        /// <summary>
        /// Release resources.
        /// </summary>
        public void Dispose(){}       
        
        #region Forex

        /// <summary>
        /// get datetime value of most recent system update.
        /// </summary>
        public DateTime ForexLastUpdate
        {
            // The query runs on a worker thread, but the getter waits for it, so reading this
            // property blocks the caller until the database answers.
            get
            {
                // DateTime.MinValue is returned both on failure and when the worker itself returns
                // that value.
                DateTime dt = DateTime.MinValue;

                try
                {
                    ForexAsync fa = new ForexAsync();
                    GetForexLastUpdateDelegate del = fa.GetLastUpdate;

                    IAsyncResult iar = del.BeginInvoke(null, null);
                    iar.AsyncWaitHandle.WaitOne();
                    // The else branch throws into the catch below, so it too ends as a log entry
                    // and the default return value. Exceptions raised inside GetLastUpdate come
                    // back through EndInvoke and take the same path.
                    if (iar.IsCompleted)
                        dt = (DateTime)del.EndInvoke(iar);
                    else throw new Exception("Fundamental.ForexLastUpdate failed");
                }
                catch (Exception Ex)
                {
                    // The log entry carries the application event name, this type, the member name
                    // and the exception message.
                    string strStackMsg = AppInfo.LogEventName;
                    Type t = this.GetType();

                    EventSystem.Log(strStackMsg, t, "ForexLastUpdate()", EventType.Error, "User(0)\nMessage: " + Ex.Message);
                }
                return dt;
            }
        }

        /// <summary>
        /// retrive list of forex information (asc) from database.
        /// </summary>
        public RfForexInfo[] Forexes
        {
            get
            {
                // An empty array, not null, is returned when the call fails.
                RfForexInfo[] data = new RfForexInfo[0];

                try
                {
                    ForexAsync fa = new ForexAsync();
                    GetForexListDelegate del = fa.GetList;

                    IAsyncResult iar = del.BeginInvoke(null, null);
                    iar.AsyncWaitHandle.WaitOne();
                    if (iar.IsCompleted)
                        data = del.EndInvoke(iar);
                    else throw new Exception("Fundamental.Forexes failed");
                }
                catch (Exception Ex)
                {
                    string strStackMsg = AppInfo.LogEventName;
                    Type t = this.GetType();

                    EventSystem.Log(strStackMsg, t, "Forexes", EventType.Error, "User(0)\nMessage: " + Ex.Message);
                }
                return data;
            }
        }
        #endregion

        #region Egalmeza

        /// <summary>
        /// get datetime value of most recent system update.
        /// </summary>
        public DateTime EgalmezaLastUpdate
        {
            get
            {
                DateTime dt = DateTime.MinValue;

                try
                {
                    EgalmezaAsync ea = new EgalmezaAsync();
                    GetEgalmezaLastUpdateDelegate del = ea.GetLastUpdate;

                    // Same blocking pattern as the forex members, with EgalmezaAsync as the
                    // worker.
                    IAsyncResult iar = del.BeginInvoke(null, null);
                    iar.AsyncWaitHandle.WaitOne();
                    if (iar.IsCompleted)
                        dt = (DateTime)del.EndInvoke(iar);
                    else throw new Exception("Fundamental.EgalmezaLastUpdate failed");
                }
                catch (Exception Ex)
                {
                    string strStackMsg = AppInfo.LogEventName;
                    Type t = this.GetType();

                    EventSystem.Log(strStackMsg, t, "EgalmezaLastUpdate", EventType.Error, "User(0)\nMessage: " + Ex.Message);
                }
                return dt;
            }
        }

        /// <summary>
        /// retrive list of egalmeza information(asc) from database.
        /// </summary>
        public CustomEgalmezaInfo[] Egalmezas
        {
            get
            {
                CustomEgalmezaInfo[] data = new CustomEgalmezaInfo[0];

                try
                {
                    EgalmezaAsync ea = new EgalmezaAsync();
                    GetEgalmezaListDelegate del = ea.GetList;

                    IAsyncResult iar = del.BeginInvoke(null, null);
                    iar.AsyncWaitHandle.WaitOne();
                    if (iar.IsCompleted)
                        data = del.EndInvoke(iar);
                    else throw new Exception("Fundamental.Egalmezas failed");
                }
                catch (Exception Ex)
                {
                    string strStackMsg = AppInfo.LogEventName;
                    Type t = this.GetType();

                    EventSystem.Log(strStackMsg, t, "Egalmezas", EventType.Error, "User(0)\nMessage: " + Ex.Message);
                }
                return data;
            }
        }
        #endregion

        #region Ticker

        /// <summary>
        /// get datetime value of most recent ticker update
        /// </summary>
        public DateTime GetTickerLastUpdate(int Id)
        {
            DateTime dt = DateTime.MinValue;

            try
            {
                TickerAsync ta = new TickerAsync();
                GetTickerLastUpdateDelegate del = ta.GetLastUpdate;

                // Id is passed straight to TickerAsync.GetLastUpdate, and the result is collected
                // with the same wait-then-EndInvoke steps as the other members.
                IAsyncResult iar = del.BeginInvoke(Id,null, null);
                iar.AsyncWaitHandle.WaitOne();
                if (iar.IsCompleted)
                    dt = (DateTime)del.EndInvoke(iar);
                else throw new Exception("Fundamental.GetTickerLastUpdate failed");
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, "GetTickerLastUpdate", EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            return dt;
        }

        /// <summary>
        /// retrive list of ticker's information (asc) from database.
        /// </summary>
        /// <param name="Exch_Id">Egalmeza ID</param>
        public CounterFundList GetTickers(int Exch_Id)
        {
            // A list created with the argument "system" is the fallback return value, so a failed
            // call still yields a list object rather than null.
            CounterFundList list = new CounterFundList("system");

            try
            {
                TickerAsync ta = new TickerAsync();
                GetTickersDelegate del = ta.GetList;

                IAsyncResult iar = del.BeginInvoke(Exch_Id, null, null);
                iar.AsyncWaitHandle.WaitOne();
                if (iar.IsCompleted)
                    list = del.EndInvoke(iar);
                else throw new Exception("Fundamental.GetTickers failed");
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, "GetTickers", EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            return list;
        }

        /// <summary>
        /// Update Ticker with CounterFundInfo.
        /// </summary>
        /// <param name="info">CounterFundInfo</param>        
        public bool Update(CounterFundInfo info)
        {
            // false is returned both when the worker reports that the update did not succeed and
            // when an exception occurs.
            bool valid = false;
            try
            {
                TickerAsync ta = new TickerAsync();
                UpdateTickerAsync del = ta.Update;

                IAsyncResult iar = del.BeginInvoke(info, null, null);
                iar.AsyncWaitHandle.WaitOne();
                if (iar.IsCompleted)
                    valid = del.EndInvoke(iar);
                else throw new Exception("Fundamental.Update(CounterFundInfo) failed");
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, "Update", EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            return valid;
        }
        #endregion
        #endregion

        #region GetParameterHandler Members
        /// <summary>
        /// Each delegate mirrors the signature of one worker method so that the method can be
        /// started with BeginInvoke and finished with EndInvoke.
        /// </summary>
        private delegate DateTime GetForexLastUpdateDelegate();
        private delegate RfForexInfo[] GetForexListDelegate();

        private delegate DateTime GetEgalmezaLastUpdateDelegate();
        private delegate CustomEgalmezaInfo[] GetEgalmezaListDelegate();

        private delegate DateTime GetTickerLastUpdateDelegate(int Id);
        private delegate CounterFundList GetTickersDelegate(int Id);
        private delegate bool UpdateTickerAsync(CounterFundInfo info);
        #endregion
    }        

    /// <summary>
    /// CLASS: Forex class of Fundamental
    /// </summary>
    class ForexAsync
    {
        /// <summary>
        /// get datetime value of most recent system update.
        /// </summary>
        public DateTime GetLastUpdate()
        {
            // Trfforex supplies the table and column names used to build the SQL.
            Trfforex rf = new Trfforex();

            DateTime dt = DateTime.MinValue;
            // The DataAccess is built before the try, so a failure in its constructor is not
            // logged here. It leaves GetLastUpdate and is caught by the FundamentalSvr member
            // through EndInvoke.
            DataAccess object_ = new DataAccess(CustomType.MapStatConn(AppInfo.UserStatConnect) , AppInfo.DbAccessType);
            try
            {
                /* select MAX(transtamp) from rfforex */
                SqlParser sql = new SqlParser();
                string strTemp = sql.Select(rf.TableName(), new string[] { "Max(" + rf.transtamp + ")" });

                DA_Reader reader = object_.GetDataReader(strTemp);
                // An aggregate query returns a single row; any other row count leaves the result
                // at DateTime.MinValue.
                if (reader.Rows == 1)
                    dt = DBvalue.GetDateTime(reader[0, 0]);
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, "GetLastUpdate", EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            finally
            {
                // The connection is disposed in finally, on success and on error alike.
                object_.Dispose();
            }
            return dt;
        }

        /// <summary>
        /// retrive list of forex information (asc) from database.
        /// </summary>
        public RfForexInfo[] GetList()
        {
            Trfforex rf = new Trfforex();

            // Stays an empty array when the query returns no rows or throws.
            RfForexInfo[] complist = new RfForexInfo[0];
            DataAccess DA_ = new DataAccess(CustomType.MapStatConn(AppInfo.UserStatConnect), AppInfo.DbAccessType);
            try
            {
                /* select id,fxcode,fxdesc from rfforex order by fxcode */
                SqlParser sql = new SqlParser();
                sql.AddOrderBy(new string[] { rf.fxcode });
                // Columns come back in the listed order, so reader positions 0, 1 and 2 hold id,
                // code and description. The constructor's last two arguments are filled with empty
                // strings.
                string strTemp = sql.Select(rf.TableName(), new string[] { rf.id,rf.fxcode,rf.fxdesc});

                DA_Reader reader = DA_.GetDataReader(strTemp);
                if (reader.Rows > 0)
                {
                    // The array is sized to the row count and filled in query order, which is
                    // ascending by code.
                    complist = new RfForexInfo[reader.Rows];
                    for (int i = 0; i < reader.Rows; i++)
                        complist[i] = new RfForexInfo((Convert.ToInt32(reader[i, 0])), reader[i, 1].ToString(), reader[i, 2].ToString(), string.Empty,string.Empty);
                }
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, "GetList", EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            finally
            {
                DA_.Dispose();
            }
            return complist;
        }
    }
    
    /// <summary>
    /// CLASS: Egalmeza class of Fundamental
    /// </summary>
    class EgalmezaAsync
    {
        /// <summary>
        /// get datetime value of most recent system update.
        /// </summary>
        public DateTime GetLastUpdate()
        {
            Trfsystems rf = new Trfsystems();

            DateTime dt = System.DateTime.MinValue;
            // As in ForexAsync, the DataAccess is created outside the try, so only failures after
            // it is built are logged here.
            DataAccess object_ = new DataAccess(CustomType.MapStatConn(AppInfo.UserStatConnect), AppInfo.DbAccessType);
            try
            {
                /* select MAX(transtamp) from the egalmeza table */
                SqlParser sql = new SqlParser();
                // MAX of the timestamp gives the most recent change to the egalmeza table.
                string strTemp = sql.Select(rf.TableName(), new string[] { "Max(" + rf.transtamp + ")" });

                DA_Reader reader = object_.GetDataReader(strTemp);
                // Any row count other than one leaves dt at DateTime.MinValue.
                if (reader.Rows == 1)
                    dt = DBvalue.GetDateTime(reader[0, 0]);
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, "GetLastUpdate", EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            finally
            {
                object_.Dispose();
            }
            return dt;
        }
        
        /// <summary>
        /// retrive list of egalmeza information(asc) from database.
        /// </summary>
        public CustomEgalmezaInfo[] GetList()
        {
            Trfsystems rf = new Trfsystems();
            // Returned unchanged, as an empty array, when there are no rows or the query fails.
            CustomEgalmezaInfo[] complist = new CustomEgalmezaInfo[0];

            DataAccess DA_ = new DataAccess(CustomType.MapStatConn(AppInfo.UserStatConnect), AppInfo.DbAccessType);
            try
            {
                /* select id,exch_code,exch_desc,regioncode from the egalmeza table order by exch_code */                
                SqlParser sql = new SqlParser();
                // Rows come back ordered by egalmeza code.
                sql.AddOrderBy(new string[] { rf.exch_code });
                // Reader positions 0 to 3 follow this column order: id, code, description and
                // region code.
                string strTemp = sql.Select(rf.TableName(), new string[] { rf.id, rf.exch_code, rf.exch_desc, rf.regioncode });

                DA_Reader reader = DA_.GetDataReader(strTemp);
                if (reader.Rows > 0)
                {
                    complist = new CustomEgalmezaInfo[reader.Rows];
                    for (int i = 0; i < reader.Rows; i++)
                        complist[i] = new CustomEgalmezaInfo(Convert.ToInt32(reader[i, 0]), reader[i, 1].ToString(), reader[i, 2].ToString(), reader[i, 3].ToString());
                }
            }
            catch (Exception Ex)
            {
                string strStackMsg = AppInfo.LogEventName;
                Type t = this.GetType();

                EventSystem.Log(strStackMsg, t, "GetList", EventType.Error, "User(0)\nMessage: " + Ex.Message);
            }
            finally
            {
                DA_.Dispose();
            }
            return complist;
        }
    }
}
