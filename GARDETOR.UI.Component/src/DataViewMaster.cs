/*
 * Shows the saved list of foreign-exchange records as an editable DataTable and writes the user's
 * changes back. ForexViewer.Data reads the XML file and records who last updated it and when. It
 * then builds a table with one column per public property of RfForexInfo and fills it through
 * GetProperties. Save walks the same table. It uses getRowState_ and AssignProps_ to rebuild the
 * full file from rows that are not deleted, and writes a separate timestamped log of added, edited
 * and deleted rows. Save sets props_ itself before AssignProps_ reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Reflection;

using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Financial;



namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Contract for a viewer that loads one data file into a DataSet and saves an edited table back
    /// to it, reporting who updated the data and when.
    /// </summary>
    public interface IDataView
    {
        string Name { get; }
        string Filename { get; }
        string LogFilename { get; }
        DataSet Data { get; }
        bool Save(DataTable table);
        string UpdateBy { get; }
        DateTime UpdateStamp { get; }
    }
    /// <summary>
    /// Base for concrete viewers, holding the data folder paths and the reflection helpers that
    /// copy values between property objects and DataRows.
    /// </summary>
    public class DataViewMaster 
    {
        /// <summary>
        /// Public properties of the record type being saved; AssignProps_ does nothing while this
        /// is null, so a Save must assign it first.
        /// </summary>
        protected PropertyInfo[] props_;
        private LocalConfig config_ = new LocalConfig();
        protected LocalConfig ViewConfig { get { return config_; } }
        /// <summary>
        /// Subfolders of the configured data folder, joined with the platform path separator.
        /// </summary>
        protected string PORT_FOLDER { get { return StringEx.Add(config_.folder.DataFolder, Path.DirectorySeparatorChar, AppInfo.Port_DataFolder); } }
        protected string FUND_FOLDER { get { return StringEx.Add(config_.folder.DataFolder, Path.DirectorySeparatorChar, AppInfo.Fund_DataFolder); } }
        protected string LOG_FOLDER { get { return StringEx.Add(config_.folder.DataFolder, Path.DirectorySeparatorChar, AppInfo.Fund_LogFolder); } }

        /// <summary>
        /// Filled by a derived viewer when it reads its file; they stay empty and DateTime.MinValue
        /// until then.
        /// </summary>
        protected string updateby_ = string.Empty;
        protected DateTime updatestamp_ = DateTime.MinValue;
        public string UpdateBy { get { return updateby_; } }
        public DateTime UpdateStamp { get { return updatestamp_; } }

        /// <summary>
        /// Copies every public instance property of inst into the row column of the same name in
        /// lower case, so the table needs a column for each property. The id value is written only
        /// when its text parses to a non-zero int, so a zero or unparsable id leaves the column at
        /// its default.
        /// </summary>
        protected DataRow GetProperties(DataRow row, Type type, object inst)
        {
            row.BeginEdit();
            try
            {
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    string key_ = p.Name.ToLower();
                    object obj_ = p.GetValue(inst, null);
                    if (key_ == "id")
                    {
                        int id = 0;
                        int.TryParse(obj_.ToString(), out id);
                        if (id != 0)
                            row[key_] = id;
                    }
                    else
                    {
                        row[key_] = obj_;
                    }
                }
            }
            finally
            {
                // Runs in finally so the edit is closed even when a column lookup or conversion
                // throws partway through.
                row.EndEdit();
            }
            return row;
        }
        /// <summary>
        /// Reduces a row state to one letter: U unchanged, A added, D deleted, E modified. Any
        /// other state, such as Detached, gives an empty string, which no branch of AssignProps_
        /// handles.
        /// </summary>
        protected string getRowState_(DataRow row)
        {
            string status = string.Empty;
            switch (row.RowState)
            {
                case DataRowState.Unchanged: status = "U"; break;
                case DataRowState.Added: status = "A"; break;
                case DataRowState.Deleted: status = "D"; break;
                case DataRowState.Modified: status = "E"; break;
            }
            return status;
        }

        /// <summary>
        /// The name carries the current time, so each read can give a different path; the log
        /// folder is created on demand.
        /// </summary>
        public virtual string LogFilename
        {
            get
            {
                string folder = StringEx.Add(LOG_FOLDER, Path.DirectorySeparatorChar);
                string filename = string.Format("log_{0}.xml", DateTime.Now.ToString(AppInfo.LongDateFormat));   

                if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
                return folder + filename;
            }
        }
        /// <summary>
        /// Fills the record for the saved file (info) and the record for the change log (log_inst)
        /// from one row. Only properties with a matching lower-case column and no
        /// CustomPropertyAttr marking them as calculated are copied, and DBNull values and
        /// read-only properties are skipped.
        /// </summary>
        protected void AssignProps_(DataColumnCollection cols, DataRow row, string row_state, ref object info, ref object log_inst)
        {
            if (props_ == null) return;
            for (int a = 0; a < props_.Length; a++)
            {
                PropertyInfo p = props_[a];
                string pname = p.Name.ToLower();
                if (cols.Contains(pname))
                {
                    object[] xx = p.GetCustomAttributes(typeof(CustomPropertyAttr), false);
                    if (xx.Length < 1 || (xx.Length > 0 && !((xx[0]) as CustomPropertyAttr).isCalculated))
                    {
                        // A deleted row goes only to the log. Its values come from the Original
                        // version because reading the current values of a deleted DataRow throws.
                        // Once a value is copied, info is set to null so the row drops out of the
                        // new file.
                        if (row_state == "D")
                        {
                            object obj = row[pname, DataRowVersion.Original];
                            if (obj != DBNull.Value && p.CanWrite)
                            {
                                p.SetValue(log_inst, obj, null);
                                info = null;
                            }
                        }
                        else if (StringEx.In("AE", row_state))
                        {
                            object obj = row[pname];
                            if (obj != DBNull.Value && p.CanWrite)
                            {
                                p.SetValue(log_inst, obj, null);
                                p.SetValue(info, obj, null);
                            }
                        }
                        else if (row_state == "U")
                        {
                            // An unchanged row is kept in the file but not logged.
                            log_inst = null;
                            object obj = row[pname];
                            if (obj != DBNull.Value && p.CanWrite)
                            {
                                p.SetValue(info, obj, null);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Viewer for the forex list stored as forex.xml in the fund data folder.
    /// </summary>
    public sealed class ForexViewer : DataViewMaster, IDataView
    {
        public string Name { 
            get { 
                return "Forex"; 
            } 
        }
        public string Filename
        {
            get
            {
                return StringEx.Add(FUND_FOLDER, Path.DirectorySeparatorChar, "forex.xml");
            }
        }
        public override string LogFilename
        {
            get
            {
                // Unlike the base name, the log goes into a "_log_" subfolder and the timestamp
                // comes before "_forex.xml".
                string folder = StringEx.Add(LOG_FOLDER, Path.DirectorySeparatorChar, "_log_", Path.DirectorySeparatorChar); 
                string filename = string.Format("{0}_forex.xml", DateTime.Now.ToString(AppInfo.LongDateFormat));   

                if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
                return folder + filename;
            }
        }

        public DataSet Data
        {
            get
            {
                DataSet dataset = new DataSet();
                // A missing file gives a DataSet with no tables rather than an empty table.
                if (!File.Exists(Filename)) return dataset;

                string value = FileEx.Read(Filename);
                RfForexList list = new RfForexList(ViewConfig.general.UserEmail, value);
                // Reading Data refreshes UpdateBy and UpdateStamp from the loaded list.
                updateby_ = list.By; updatestamp_ = list.MetaStamp;

                DataTableEx xx = new DataTableEx();
                PropertyInfo[] props = typeof(RfForexInfo).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                // The auto-increment "No." column comes first, ahead of one column per RfForexInfo
                // property, in the order reflection returns them.
                xx.AddAutoIncrementColumn("AutoId", "No.");
                for (int a = 0; a < props.Length; a++)
                {
                    PropertyInfo p = props[a];
                    string pname = p.Name.ToLower();
                    Type pType = p.PropertyType;
                    string disp = pname;
                    switch (disp)
                    {
                        case "fxcode": disp = "Forex"; break;
                        case "fxdesc": disp = "Desc."; break;
                    }
                    // The id column is built with an extra true flag that no other column gets.
                    if (pname == "id")
                    {
                        xx.AddColumn(new DataTableExCol(pname, disp, pType, true));
                    }
                    else
                    {
                        xx.AddColumn(new DataTableExCol(pname, disp, pType));
                    }
                    /*
                     * set the key for master
                     */
                    if (pname == "fxcode") { xx.Table.PrimaryKey = new DataColumn[] { xx.CurrentColumn }; }
                }
                DataTable mastertable = xx.Table;
                try
                {
                    foreach (RfForexInfo info_ in list.List)
                    {
                        DataRow newrow = mastertable.NewRow();
                        // fxcode is the primary key, so a second record with the same code makes
                        // Rows.Add throw a constraint exception.
                        mastertable.Rows.Add(GetProperties(newrow, typeof(RfForexInfo), info_));
                    }
                }
                finally
                {
                    // Marks every loaded row as Unchanged, so Save later reports only the user's
                    // edits as A, E or D. It runs in finally so rows added before a failure are
                    // kept.
                    mastertable.AcceptChanges();
                }
                dataset.Tables.Add(mastertable);
                return dataset;
            }
        }
        /// <summary>
        /// Rebuilds the whole file from the edited table. For example, one added row, one deleted
        /// row and three untouched rows give a file of four records and a log of two.
        /// </summary>
        public bool Save(DataTable table)
        {
            bool iscomplete = true;
            RfForexList listother_ = new RfForexList(ViewConfig.general.UserEmail);
            RfForexList listadded_ = new RfForexList(ViewConfig.general.UserEmail);

            // Must be set before AssignProps_ is called, which returns early while props_ is null.
            props_ = typeof(RfForexInfo).GetProperties(BindingFlags.Instance | BindingFlags.Public);

            // Until AcceptChanges is called, Rows still contains deleted rows, which is what lets
            // deletions reach the log.
            foreach (DataRow row in table.Rows)
            {
                string row_state = getRowState_(row);
                object info = new RfForexInfo(), log_inst = new RfForexInfo();

                AssignProps_(table.Columns, row, row_state, ref info, ref log_inst);

                // Stamps each logged record with its one-letter change kind.
                if (StringEx.In("AED", row_state) && log_inst != null)
                {
                    (log_inst as RfForexInfo).Row_state = row_state;
                    if (row_state == "E")
                    {
                        //diff in name val
                        string before = row["fxcode", DataRowVersion.Original].ToString();
                        // When an edit renames the code, the old code is kept in Lastcode unless
                        // one is already set. For example, renaming "USD" to "US$" logs Lastcode
                        // "USD".
                        if (before != (log_inst as RfForexInfo).Fxcode && string.IsNullOrEmpty((log_inst as RfForexInfo).Lastcode))
                        {
                            (log_inst as RfForexInfo).Lastcode = before;
                        }
                    }
                }
                /* assign everything to the new file */
                if (info != null) listother_.Add((RfForexInfo)info);
                /* assign the log */
                if (log_inst != null) listadded_.Add((RfForexInfo)log_inst);
            }
            string filedata = listother_.Value;
            // The file is overwritten with every row that was not deleted.
            FileEx.Write(Filename, filedata);
            // The log is written only when at least one row was added, edited or deleted.
            if (listadded_.List.Count > 0) FileEx.Write(LogFilename, listadded_.Value);
            // iscomplete is never reassigned, so Save returns true whenever it returns.
            return iscomplete;
        }
    }
}
