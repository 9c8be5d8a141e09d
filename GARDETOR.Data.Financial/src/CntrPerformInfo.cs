/*
 * Builds and fills an in-memory DataTable of counter performance rows. The constructor defines
 * twelve typed columns, and Add appends one row per call from ten values and derives the remaining
 * two. Table hands out the same live table, so rows added later are visible to any caller already
 * holding it. Fields returns the column names in the order the constructor creates them, and both
 * lists must be kept in step when a column is added or renamed.
 */
#region "Using..."
using System;
using System.Data;
#endregion

namespace GARDETOR.Data.Financial
{
    #region "Class..."
    [Serializable()]
    public class CntrPerformInfo
    {
        #region IMemInfo Members
        /// <summary>
        /// Created once in the constructor and never replaced, so every Table call returns the same
        /// instance.
        /// </summary>
        private DataTable dt;
        public CntrPerformInfo()
        {
            dt = new DataTable();
            DataColumn column;

            column = new DataColumn();
            column.ColumnName = "Cntr_Code";
            // Type.GetType with the full type name resolves to the same type as typeof(string).
            // The same pattern sets the DateTime and Decimal columns below.
            column.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "Market_Cat";
            column.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "Board_Cat";
            column.DataType = System.Type.GetType("System.String");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "HighDate";
            column.DataType = System.Type.GetType("System.DateTime");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "High_Val";
            column.DataType = System.Type.GetType("System.Decimal");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "LowDate";
            column.DataType = System.Type.GetType("System.DateTime");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "Low_Val";
            column.DataType = System.Type.GetType("System.Decimal");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "Day_Diff";
            column.DataType = System.Type.GetType("System.Decimal");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "Val_Diff";
            column.DataType = System.Type.GetType("System.Decimal");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "Trandate";
            column.DataType = System.Type.GetType("System.DateTime");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "Last_Val";
            column.DataType = System.Type.GetType("System.Decimal");
            dt.Columns.Add(column);

            column = new DataColumn();
            column.ColumnName = "Volume_Val";
            column.DataType = System.Type.GetType("System.Decimal");
            dt.Columns.Add(column);
        }

        /// <summary>
        /// Returns a new array on each call, so a caller may change it without touching the table's
        /// columns.
        /// </summary>
        public string[] Fields()
        {
            string[] FldArr = new string[12];

            FldArr[0] = "Cntr_Code";
            FldArr[1] = "Market_Cat";
            FldArr[2] = "Board_Cat";
            FldArr[3] = "HighDate";
            FldArr[4] = "High_Val";
            FldArr[5] = "LowDate";
            FldArr[6] = "Low_Val";
            FldArr[7] = "Day_Diff";
            FldArr[8] = "Val_Diff";
            FldArr[9] = "Trandate";
            FldArr[10] = "Last_Val";
            FldArr[11] = "Volume_Val";

            return FldArr;
        }

        public DataTable Table
        {
            get
            {
                return dt;
            }
        }

        public void Add(string sCntr_Code,
                        string sMarket_Cat,
                        string sBoard_Cat,
                        DateTime dHighDate,
                        decimal dbHigh_Val,
                        DateTime dLowDate,
                        decimal dbLow_Val,
                        DateTime dTrandate,
                        decimal dbLast_Val,
                        decimal dbVolume_Val)
        {
            // NewRow gives a detached row with this table's schema. The row joins the table only
            // at Rows.Add, after all twelve cells are set.
            DataRow row = dt.NewRow();
            row.BeginEdit();
            row["Cntr_Code"] = sCntr_Code;
            row["Market_Cat"] = sMarket_Cat;
            row["Board_Cat"] = sBoard_Cat;
            row["HighDate"] = dHighDate;
            row["High_Val"] = dbHigh_Val;
            row["LowDate"] = dLowDate;
            row["Low_Val"] = dbLow_Val;
            // Day_Diff is not computed here; it is always written as zero, which the Decimal
            // column stores as 0.
            row["Day_Diff"] = 0;
            // Val_Diff is the high minus the low: for example, High_Val 12.50 and Low_Val 11.75
            // give 0.75. If the low exceeds the high, the result is negative.
            row["Val_Diff"] = (dbHigh_Val - dbLow_Val);
            row["Trandate"] = dTrandate;
            row["Last_Val"] = dbLast_Val;
            row["Volume_Val"] = dbVolume_Val;
            row.EndEdit();
            dt.Rows.Add(row);
        }

        #endregion
    }
    #endregion
}
