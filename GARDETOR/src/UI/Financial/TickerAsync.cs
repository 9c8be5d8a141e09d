/*
 * Synchronizes counter/fund ticker records of an exchange with the table that Tcounterfund names,
 * using a DynamicPropSql over CounterFundInfo to build the statement text. Update picks insert,
 * update or delete from the record's Row_state after it checks the code and some text fields. On a
 * failure it writes the record to an XML log file, logs an event and returns false. GetList and
 * GetLastUpdate read rows and return defaults after logging an error. Each public method opens its
 * own DataAccess and disposes it in finally.
 */
using System;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;
using System.IO;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;

namespace GARDETOR.UI.Financial
{
    internal sealed class TickerAsync
    {
        /// <summary>
        /// Supplies the table name and column names used by the insert, update, delete and
        /// duplicate-check statements.
        /// </summary>
        Tcounterfund table = new Tcounterfund();
        /// <summary>
        /// Built once per instance, so the reflection templates for CounterFundInfo are not rebuilt
        /// on each Update.
        /// </summary>
        DynamicPropSql dynSql = new DynamicPropSql(typeof(CounterFundInfo));

        /// <summary>
        /// Returns the greatest transtamp for the exchange, or DateTime.MinValue when the reader
        /// does not return exactly one row or the query throws.
        /// </summary>
        public DateTime GetLastUpdate(int Exch_Id)
        {
            Tcounterfund table = new Tcounterfund();
            DateTime r = DateTime.MinValue;
            DataAccess da = new DataAccess(CustomType.MapStatConn(AppInfo.UserStatConnect), AppInfo.DbAccessType);
            try
            {
                SqlParser parser = new SqlParser();
                parser.AddWhere(SqlSign.Equal, table.exch_id, Exch_Id);
                string _sql = parser.Select(table.TableName(), "Max(" + table.transtamp + ")");
                DA_Reader dr = da.GetDataReader(_sql);
                if (dr.Rows == 1)
                {
                    r = GARDETOR.Data.DBvalue.GetDateTime(dr[0, 0]);
                }
            }
            catch (Exception exp)
            {
                EventSystem.Log(AppInfo.LogEventName, this.GetType(), "GetLastUpdate", EventType.Error, "User(0)\nMessage: " + exp.Message);
            }
            finally
            {
                da.Dispose();
            }
            return r;
        }

        private string GetInsert(CounterFundInfo info)
        {
            return dynSql.GetInsertSql(table.TableName(), info);
        }

        private static string escapeSql_(string value)
        {
            // Doubles each single quote; a null stays null, and a null adds nothing when it is
            // concatenated.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// When Lastcode is set and differs from Cntr_code, the ticker has been renamed. The row is
        /// found by its old code, and the Set list writes the new cntr_code, since the template
        /// does not skip that column. Example: exchange 5, Lastcode ABC and Cntr_code ABD give the
        /// condition "exch_id=5 And cntr_code='ABC'".
        /// </summary>
        private string GetUpdate(CounterFundInfo info, int Exch_id, string Cntr_code, string Lastcode)
        {
            string conid = "exch_id=" + Exch_id + " And ";

            if (string.IsNullOrEmpty(Lastcode) || Lastcode == Cntr_code)
            {
                conid = conid + "cntr_code='" + escapeSql_(Cntr_code) + "'";
            }
            else //change ticker
            {
                conid = conid + "cntr_code='" + escapeSql_(Lastcode) + "'";
            }

            return dynSql.GetUpdateSql(table.TableName(), info, conid);
        }


        private string GetDelete(int Exch_id, string Cntr_code)
        {
            return dynSql.GetDeleteSql(table.TableName(), "exch_id=" + Exch_id + " And cntr_code='" + escapeSql_(Cntr_code) + "'");
        }

        /// <summary>
        /// Lowercases the text and tests each of the four statement phrases with In; any match
        /// marks the content as prohibited.
        /// </summary>
        bool isProhibited(string content)
        {
            if (content.ToLower().In("drop database "))
                return true;

            if (content.ToLower().In("drop table "))
                return true;

            if (content.ToLower().In("delete from "))
                return true;

            if (content.ToLower().In("insert into "))
                return true;



            return false;
        }

        /// <summary>
        /// Returns true only when ExecSQL finishes without an exception. The checks run first and
        /// throw UserException, so a rejected record follows the same logging path as a database
        /// failure.
        /// </summary>
        public bool Update(CounterFundInfo info)
        {
            bool r = true;
            DataAccess da = new DataAccess(CustomType.MapStatConn(AppInfo.UserStatConnect), AppInfo.DbAccessType);
            try
            {
                if (string.IsNullOrEmpty(info.Cntr_code))
                {
                    throw new UserException("Empty cntr_code\n" + "[" + info.Update_by + "]");
                }
                if (isProhibited(info.Cntr_desc))
                {
                    throw new UserException("Prohibited (Cntr_desc) content: " + info.Cntr_desc + "\n" + "[" + info.Update_by + "]");
                }
                if (isProhibited(info.Profile))
                {
                    throw new UserException("Prohibited (Profile) content: " + info.Profile + "\n" + "[" + info.Update_by + "]");
                }
                if (isProhibited(info.Sources))
                {
                    throw new UserException("Prohibited (Source) content: " + info.Sources + "\n" + "[" + info.Update_by + "]");
                }

                string _sql;

                #region Insert
                // A new record is refused when a row with the same exch_id and cntr_code already
                // exists, so the insert never creates a duplicate ticker.
                if (info.Row_state == "A")
                {
                    SqlParser parser = new SqlParser();
                    parser.AddWhere(SqlSign.Equal, table.exch_id, info.Exch_id);
                    parser.AddWhere(SqlCondition.And, SqlSign.Equal, table.cntr_code, info.Cntr_code);
                    _sql = parser.Select(table.TableName(), table.id);

                    DA_Reader dr = da.GetDataReader(_sql);
                    if (dr.Rows > 0)
                    {
                        throw new UserException(
                            string.Format("Egalmeza/Ticker: {0}/{1} already exist.", info.Exch_id, info.Cntr_code)
                            );
                    }

                    _sql = GetInsert(info);
                }
                #endregion
                #region Update
                else if (info.Row_state == "E")
                {
                    _sql = GetUpdate(info, info.Exch_id, info.Cntr_code, info.Lastcode);
                }
                #endregion
                #region Delete
                else if (info.Row_state == "D")
                {
                    _sql = GetDelete(info.Exch_id, info.Cntr_code);
                }
                #endregion
                else
                {
                    // Any other Row_state returns false without running SQL or writing a log file;
                    // finally still disposes the connection.
                    return false;
                }

                da.ExecSQL(_sql);
            }
            catch (UserException exp)
            {
                // The failed record is wrapped in a CounterFundList and saved as XML, so it can be
                // inspected later. UserException is logged as a warning with the file path, and
                // any other exception as an error.
                string tickerLogTo = getTickerLogFile_(info, "InnerError");
                CounterFundList cfl = new CounterFundList(info.Update_by);
                cfl.Add(info);
                FileEx.Write(tickerLogTo, cfl.Value);

                EventSystem.Log(AppInfo.LogEventName, this.GetType(), "TickerAsync.Update", EventType.Warning,
                    "UserException\nMessage: " + exp.Message + " [Log file: "+ tickerLogTo + "]"
                );
                r = false;
            }
            catch (Exception exp)
            {
                string tickerLogTo = getTickerLogFile_(info, "InnerError");
                CounterFundList cfl = new CounterFundList(info.Update_by);
                cfl.Add(info);
                FileEx.Write(tickerLogTo, cfl.Value);

                EventSystem.Log(AppInfo.LogEventName, this.GetType(), "TickerAsync.Update", EventType.Error,
                    "SystemException\nMessage: " + exp.Message
                );
                r = false;
            }
            finally
            {
                da.Dispose();
            }
            return r;
        }

        private string getTickerLogFile_(CounterFundInfo info, string message)
        {
            // The name has the form ticker_<yyMMddHHmmss_fffffff>_<message>_<user>.xml. The seven
            // fractional digits keep files written close together distinct.
            return AppInfo.FundSyncLog + Path.DirectorySeparatorChar
                + string.Format("ticker_{0}_{1}_{2}.xml", DateTime.Now.ToString("yyMMddHHmmss_fffffff"), message, toFileNamePart_(info.Update_by));
        }

        /// <summary>
        /// Replaces each character that is invalid in a file name with an underscore; null or empty
        /// input is returned unchanged.
        /// </summary>
        private static string toFileNamePart_(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                value = value.Replace(c, '_');
            }
            return value;
        }

        /// <summary>
        /// Rows come back ordered by cntr_code and are mapped to CounterFundInfo by column
        /// position. If an exception occurs partway through, it is logged and the rows added so far
        /// are still returned.
        /// </summary>
        public CounterFundList GetList(int Exch_Id)
        {
            Tcounterfund table = new Tcounterfund();
            CounterFundList r = new CounterFundList("system");
            DataAccess da = new DataAccess(CustomType.MapStatConn(AppInfo.UserStatConnect), AppInfo.DbAccessType);
            try
            {
                SqlParser parser = new SqlParser();
                string _sql = dynSql.GetSelectAll(table.TableName(), "cntr_code", "exch_id=" + Exch_Id.ToString());
                DA_Reader dr = da.GetDataReader(_sql);
                if (dr.Rows > 0)
                {
                    for (int i = 0; i < dr.Rows; i++)
                    {
                        CounterFundInfo info = new CounterFundInfo();
                        info = (CounterFundInfo)dynSql.Assign(typeof(CounterFundInfo), info, dr, i);
                        r.Add(info);
                    }
                }
            }
            catch (Exception exp)
            {
                EventSystem.Log(AppInfo.LogEventName, this.GetType(), "GetList", EventType.Error, "User(0)\nMessage: " + exp.Message);
            }
            finally
            {
                da.Dispose();
            }
            return r;
        }

    }
}
