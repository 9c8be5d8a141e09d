/*
 * Builds SQL statement text for one entity type from its public instance properties, and fills
 * instances back from reader rows. The constructor builds insert and update templates with
 * numbered placeholders once. Each insert or update call then collects the instance's property
 * values in the same property order, turns them into SQL literals and fills the template with
 * string.Format. GetSelectAll lists columns in property order, so Assign can read the reader's
 * columns by position. The templates skip id, transtamp, row_state and lastcode, while the select
 * list and Assign skip only row_state and lastcode.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;
using GARDETOR.Data.Metabase;

namespace GARDETOR.UI.Financial
{
    public sealed class DynamicPropSql
    {
        /// <summary>
        /// Entity type whose properties drive every statement; the templates, the select column
        /// list and Assign's column positions all come from it.
        /// </summary>
        private Type type_;

        private string insertSqlTemplate_ = string.Empty;
        private string updateSqlTemplate_ = string.Empty;

        public DynamicPropSql(Type type)
        {
            type_ = type;

            // The nth kept property gets placeholder {n}, so getSql_ must list properties in the
            // same order with the same skips for each value to land on its column.
            insertSqlTemplate_ = getSqlTemplate_(type, true);
            updateSqlTemplate_ = getSqlTemplate_(type, false);
        }


        /// <summary>
        /// Columns are the lowercased property names, joined by commas, with id and transtamp kept.
        /// For example, properties Id, Name and Row_state on table T with condition x give "Select
        /// id,name from T Where x". The Where keyword is always appended, so callers need a
        /// non-empty condition.
        /// </summary>
        public string GetSelectAll(string TableName, string OrderBy, string WhereExpression)
        {
            System.Reflection.PropertyInfo[] pis = type_.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            string Fields = string.Empty;
            foreach (System.Reflection.PropertyInfo pi in pis)
            {
                string pname = pi.Name.ToLower();

                if (pname == "row_state")
                    continue;

                if (pname == "lastcode")
                    continue;

                if (!string.IsNullOrEmpty(Fields)) Fields += ",";

                Fields += pname;
            }

            string r = "Select " + Fields + " from " + TableName + " Where " + WhereExpression;

            if (!string.IsNullOrEmpty(OrderBy))
            {
                r += " Order by " + OrderBy;
            }

            return r;
        }


        public string GetInsertSql(string TableName, object inst)
        {
            // The insert template already starts with " (col,...) values (...)", so it follows the
            // table name directly.
            return "Insert Into " + TableName + " " + getSql_(insertSqlTemplate_, type_, inst);
        }




        public string GetUpdateSql(string TableName, object inst, string WhereExpression)
        {
            // The update template is a "col={0},col={1}" list that sits between Set and Where.
            return "Update " + TableName + " Set " + getSql_(updateSqlTemplate_, type_, inst) + " Where " + WhereExpression;
        }


        public string GetDeleteSql(string TableName, string WhereExpression)
        {
            return "Delete From " + TableName + " Where " + WhereExpression;
        }

        /// <summary>
        /// fieldCount starts at -1, so the first kept property gets index 0. Example: properties
        /// Id, Code and Amount give the insert " (code,amount) values ({0},{1})" and the update
        /// "code={0},amount={1}".
        /// </summary>
        private string getSqlTemplate_(Type type, bool isAdd)
        {
            System.Reflection.PropertyInfo[] pis = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            string fields = string.Empty;
            string vals = string.Empty;
            int fieldCount = -1;
            foreach (System.Reflection.PropertyInfo pi in pis)
            {
                string pname = pi.Name.ToLower();
                if (pname == "id") continue;

                if (pname == "transtamp") continue;

                if (pname == "row_state") continue;

                if (pname == "lastcode") continue;

                fieldCount++;

                if (isAdd)
                {
                    if (!string.IsNullOrEmpty(fields)) fields += ",";
                    fields += pname;
                    if (!string.IsNullOrEmpty(vals)) vals += ",";
                    vals += "{" + fieldCount + "}";
                }
                else
                {
                    if (!string.IsNullOrEmpty(fields)) fields += ",";
                    fields += pname + "={" + fieldCount + "}";
                }
            }

            if (isAdd)
            {
                fields = " (" + fields + ") values (" + vals + ")";
            }

            return fields;
        }

        /// <summary>
        /// Only string, int, decimal, float, bool and DateTime properties add a value, in
        /// reflection order, and the list index is the placeholder number.
        /// </summary>
        private string getSql_(string SqlTemplate, Type type, object inst)
        {
            List<object> objValueParameters = new List<object>();
            System.Reflection.PropertyInfo[] pis = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            foreach (System.Reflection.PropertyInfo pi in pis)
            {
                string pname = pi.Name.ToLower();
                object val = pi.GetValue(inst, null);

                if (pname == "id") continue;

                if (pname == "transtamp") continue;

                if (pname == "row_state") continue;

                if (pname == "lastcode") continue;

                if (pi.PropertyType == typeof(string))
                {
                    // Convert.ToString turns a null into an empty string. The value is trimmed,
                    // then ASCII apostrophes and typographic right quotes are both turned into a
                    // doubled apostrophe. Example: "O’Brien " becomes 'O''Brien'.
                    string _val = Convert.ToString(val).Trim().Replace("'", "''");
                    _val = _val.Replace("’", "''");
                    objValueParameters.Add("'" + _val + "'");
                }
                else if (pi.PropertyType == typeof(int) || pi.PropertyType == typeof(decimal) || pi.PropertyType == typeof(float))
                {
                    if (val == null)
                        val = 0;
                    // Numbers go in unquoted, as the text string.Format gives under the current
                    // culture.
                    objValueParameters.Add(val);
                }
                else if (pi.PropertyType == typeof(bool))
                {
                    if (val == null)
                        val = false;
                    // Booleans are stored as the characters Y or N, and Assign reads them back by
                    // comparing with "Y".
                    val = ((bool)val) ? "'Y'" : "'N'";
                    objValueParameters.Add(val);
                }
                else if (pi.PropertyType == typeof(DateTime))
                {
                    if (val == null)
                    {
                        objValueParameters.Add("NULL");
                    }
                    else
                    {
                        if (val is DateTime)
                        {
                            DateTime _val = Convert.ToDateTime(val);
                            // Dates are written as quoted text in AppInfo.LongDateFormat.
                            val = _val.ToString(AppInfo.LongDateFormat);
                            objValueParameters.Add("'" + val + "'");
                        }
                    }
                }
            }

            // A template placeholder with no matching value makes string.Format throw a
            // FormatException.
            return string.Format(SqlTemplate, objValueParameters.ToArray());
        }


        /// <summary>
        /// Reads properties from type_, not from the type argument. The column index moves on for
        /// each property other than row_state and lastcode, which matches GetSelectAll's column
        /// order, so dr must come from that select on the same type.
        /// </summary>
        public object Assign(Type type, object inst, DA_Reader dr, int row)
        {
            System.Reflection.PropertyInfo[] pis = type_.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            int FieldCount = -1;
            foreach (System.Reflection.PropertyInfo pi in pis)
            {
                string pname = pi.Name.ToLower();

                if (pname == "row_state")
                    continue;

                if (pname == "lastcode")
                    continue;

                FieldCount++;

                // FieldCount has already moved on, so a null or DBNull column still uses up its
                // position and leaves the property at its current value.
                if (dr[row, FieldCount] == DBNull.Value || dr[row, FieldCount] == null)
                {
                    //so over null value;
                    continue;
                }
                object _val = dr[row, FieldCount];
                if (pi.PropertyType == typeof(string))
                {
                    pi.SetValue(inst, _val.ToString(), null);
                }
                else if (pi.PropertyType == typeof(decimal))
                {
                    pi.SetValue(inst, Convert.ToDecimal(_val), null);
                }
                else if (pi.PropertyType == typeof(int))
                {
                    pi.SetValue(inst, Convert.ToInt32(_val), null);
                }
                else if (pi.PropertyType == typeof(float))
                {
                    pi.SetValue(inst, Convert.ToSingle(_val), null);
                }
                else if (pi.PropertyType == typeof(bool))
                {
                    // True only when the stored text is exactly "Y"; any other value gives false.
                    pi.SetValue(inst, _val.ToString() == "Y", null);
                }
                else if (pi.PropertyType == typeof(DateTime))
                {
                    pi.SetValue(inst, Convert.ToDateTime(_val), null);
                }
            }
            return inst;
        }
    }

}
