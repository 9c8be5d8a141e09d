/*
 * Renames a DataTable's known raw column names to display headers, such as Trandate to Trading
 * Date and Totl_TO to Total T/O, and leaves any unmatched name unchanged.
 */
namespace GARDETOR.Data.Financial
{
    public class InfoFormatter
    {
        public InfoFormatter()
        {
        }

        public void MapHeaderText(System.Data.DataTable t)
        {
            // The loop stops before the last column, so the final column keeps its name even when
            // it matches one of the names below.
            for (int i = 0; i < t.Columns.Count - 1; i++)
            {
                string columnname = t.Columns[i].ColumnName;
                // Matching is exact and case-sensitive, so a column named "trandate" is left
                // alone. Columns are renamed in place, so any code that looks up a column by its
                // raw name must run before this method.
                if (columnname == "ID")
                    t.Columns[i].ColumnName = "***";
                else if (columnname == "Trandate")
                    t.Columns[i].ColumnName = "Trading Date";
                else if (columnname == "Board_Cat")
                    t.Columns[i].ColumnName = "Listing Board";
                else if (columnname == "Market_Cat")
                    t.Columns[i].ColumnName = "Sector";
                else if (columnname == "Totl_TO")
                    t.Columns[i].ColumnName = "Total T/O";
                else if (columnname == "Totl_Up")
                    t.Columns[i].ColumnName = "Total Up";
                else if (columnname == "Totl_UpPc")
                    t.Columns[i].ColumnName = "Total Up (%)";
                else if (columnname == "Totl_Dwn")
                    t.Columns[i].ColumnName = "Total Down";
                else if (columnname == "Totl_DwnPc")
                    t.Columns[i].ColumnName = "Total Down (%)";
                else if (columnname == "Totl_Unch")
                    t.Columns[i].ColumnName = "Total Unchange";
                else if (columnname == "Ntd")
                    t.Columns[i].ColumnName = "NTD";
                else if (columnname == "Totl_Val")
                    t.Columns[i].ColumnName = "Total Value";
            }
        }
    }


}
