/*
 * Loads one egalmeza's ticker list from an XML file in the fund folder and shows it as a DataSet,
 * then writes changes back. The table's columns come from CounterFundInfo's public properties,
 * plus price columns filled from a per-egalmeza cache. The constructor reads the file into data_
 * once, and Data rebuilds the table from data_ on each read while recording each cached ticker in
 * AdditionalInfo. Add and Update change data_ in place, then rewrite the whole file and a
 * one-entry log. Save instead rebuilds the list from an edited table, whose rows need the original
 * versions that Data's AcceptChanges gives them.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

using GARDETOR.Systems;
using GARDETOR.Systems.Common;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Financial;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Shows one egalmeza's ticker list as a table, joins the latest cached prices, and saves edits
    /// with a change log.
    /// </summary>
    public sealed class CounterFundViewer : DataViewMaster, IDataView, IDisposable
    {
        #region IDataView Members

        public string Name
        {
            get { return name_; }
        }

        /// <summary>
        /// The name is lowercased together with its extension, so names differing only in case map
        /// to one file, e.g. short name "ABC" gives fund folder + separator + "abc.xml"; with an
        /// empty name the path is just the folder and a separator.
        /// </summary>
        public string Filename
        {
            get { return FUND_FOLDER + Path.DirectorySeparatorChar + filename_.ToLower(); }
        }
        #endregion

        private string name_ = String.Empty;
        private string filename_ = String.Empty;
        private int exch_id_;
      
        /// <summary>
        /// Starts as an empty list so Data, Add and Update work when no file was loaded; Add and
        /// Update change this same instance, so later reads of Data show their entries.
        /// </summary>
        private CounterFundList data_ = new CounterFundList(String.Empty);
        /// <summary>
        /// Ticker code to CounterInfo taken from the price cache, filled as a side effect of
        /// reading Data; it is null after Dispose until Data recreates it.
        /// </summary>
        private Hashtable additionalinfo_ = new Hashtable();

        public CounterFundViewer()
        {

        }
        
        /// <summary>
        /// A null or empty short name leaves id 0, an empty name and the empty list. A missing file
        /// also keeps the empty list but sets id and name, so Data still looks up prices and Add or
        /// Update create the file.
        /// </summary>
        public CounterFundViewer(int Exch_id, string ExchShortName)
        {
            if (!String.IsNullOrEmpty(ExchShortName))
            {
                exch_id_ = Exch_id;
                name_ = ExchShortName;
                filename_ = ExchShortName + ".xml";

                if (File.Exists(Filename))
                {
                    string xml = FileEx.Read(Filename);
                    // The parsed list's author and stamp are copied to the base fields, which
                    // otherwise keep their defaults.
                    data_ = new CounterFundList(ViewConfig.general.UserEmail, xml);
                    updateby_ = data_.By;
                    updatestamp_ = data_.MetaStamp;
                }
            }
        }

        /// <summary>
        /// Only a non-empty table is cleared and dropped; an empty one stays allocated.
        /// </summary>
        public void Dispose()
        {
            if (additionalinfo_ != null && additionalinfo_.Count > 0)
            {
                additionalinfo_.Clear();
                additionalinfo_ = null;
            }
        }

        public int EgalmezaId
        {
            get { return exch_id_; }
        }

        #region IDataView Members
        public DataSet Data
        {
            get
            {
                DataSet cds = new DataSet();
                DataTableEx dtx = new DataTableEx();
                // Every public instance property of CounterFundInfo becomes a column named by its
                // lowercased name, so a new property adds a column; the switch only swaps in
                // headers for known names, and any other column uses its lowercased name as
                // header.
                PropertyInfo[] props = typeof(CounterFundInfo).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                dtx.AddAutoIncrementColumn("AutoId", "No.");

                for (int i = 0; i < props.Length; i++)
                {
                    PropertyInfo prop = props[i];
                    string fieldname = prop.Name.ToLower();
                    Type type = prop.PropertyType;

                    string colname = fieldname;
                    switch (colname)
                    {
                        case "stock_no":
                            colname = "Ticker no.";
                            break;
                        case "cntr_code":
                            colname = "Ticker";
                            break;
                        case "cntr_desc":
                            colname = "Name";
                            break;
                        case "market_cat":
                            colname = "Category";
                            break;
                        case "profile":
                            colname = "Profile";
                            break;
                        case "market_cap":
                            colname = "Market Capital (millions)";
                            break;
                        case "shares":
                            colname = "Shares (millions)";
                            break;
                        case "pe":
                            colname = "PE Ratio";
                            break;
                        case "eps":
                            colname = "EPS";
                            break;
                        case "div_yield":
                            colname = "Dividend Yield";
                            break;
                        case "trade_scale":
                            colname = "Recommended Rating";
                            break;
                        case "sources":
                            colname = "Supporting Sources";
                            break;
                        case "update_by":
                            colname = "Updated By";
                            break;
                        case "update_dt":
                            colname = "Updated Date";
                            break;
                    }

                    // Only the id column gets the extra true argument of DataTableExCol.
                    if (fieldname == "id")
                    {
                        dtx.AddColumn(new DataTableExCol(fieldname, colname, type, true));
                    }
                    else
                    {
                        dtx.AddColumn(new DataTableExCol(fieldname, colname, type));
                    }
                    // CurrentColumn is the column just added, so the ticker code becomes the key;
                    // a repeated ticker in data_ makes Rows.Add throw, and that exception leaves
                    // Data once the finally block has run.
                    if (fieldname == "cntr_code")
                    {
                        dtx.Table.PrimaryKey = new DataColumn[] { dtx.CurrentColumn };
                    }
                }

                // These eleven price columns follow the property columns and are filled only from
                // the cache, so rows whose ticker has no cache entry leave them unset.
                dtx.AddColumn(new DataTableExCol("open_val", "Open", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("high_val", "High", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("low_val", "Low", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("last_val", "Last", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("volume_val", "Volume", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("change_val", "Change", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("change_perc", "Change(%)", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("year_high", "52-wk High", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("year_low", "52-wk Low", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("custom_high", "Custom High", typeof(Decimal)));
                dtx.AddColumn(new DataTableExCol("custom_low", "Custom Low", typeof(Decimal)));

                GARDETOR.UI.Financial.ICache cachemaster = null;

                // With no egalmeza name there is no cache, and the price columns stay empty.
                if (!String.IsNullOrEmpty(name_))
                {
                    string cachename = ViewConfig.folder.DataFolder + Path.DirectorySeparatorChar + name_.ToLower();
                    cachemaster = GARDETOR.UI.Financial.CacheFactory.Create((int)CacheFactory.TYPE.ACCESS0, UserType.RF_CLIENT, cachename);
                }

                DataTable dt = dtx.Table;
                if (additionalinfo_ == null)
                    additionalinfo_ = new Hashtable();

                // Each row is added before its prices are set, so BeginEdit and EndEdit wrap
                // changes to a row already in the table.
                try
                {
                    foreach (CounterFundInfo info in data_.List)
                    {
                        DataRow row = dt.NewRow();
                        dt.Rows.Add(GetProperties(row, typeof(CounterFundInfo), info));

                        if (cachemaster != null && cachemaster.isExist(info.Cntr_code))
                        {
                            CounterInfo additional = cachemaster.Get(info.Cntr_code);
                            row.BeginEdit();
                            row["open_val"] = additional.Open_val;
                            row["high_val"] = additional.High_val;
                            row["low_val"] = additional.Low_val;
                            row["last_val"] = additional.Last_val;
                            row["volume_val"] = additional.Volume_val;
                            row["change_val"] = additional.Change_val;
                            row["change_perc"] = additional.Change_perc;
                            row["year_high"] = additional.WeekHi;
                            row["year_low"] = additional.WeekLo;
                            row["custom_high"] = additional.CustomWeekHi;
                            row["custom_low"] = additional.CustomWeekLo;
                            row.EndEdit();
                            // The indexer replaces a key that is already present, so reading
                            // Data again refreshes the cached ticker.
                            additionalinfo_[info.Cntr_code] = additional;
                        }
                    }
                }
                finally
                {
                    // Marks every loaded row unchanged, also when a row add throws, so later edits
                    // are the table's only changes and each row keeps an Original version that
                    // Save reads for renamed tickers.
                    dt.AcceptChanges();
                }
                cds.Tables.Add(dt);

                return cds;
            }
        }

        public Hashtable AdditionalInfo
        {
            get { return additionalinfo_; }
        }

        /// <summary>
        /// Appends newinfo to data_, then rewrites the full list file and writes a log holding only
        /// this entry. Any exception, including one from a null newinfo, returns false, and data_
        /// may already hold the new entry when only the file write failed.
        /// </summary>
        public bool Add(CounterFundInfo newinfo)
        {
            bool ret = true;

            try
            {
                CounterFundList log = new CounterFundList(ViewConfig.general.UserEmail),
                    current = data_;

                CounterFundInfo cinfo = new CounterFundInfo();
                CounterFundInfo zinfo = new CounterFundInfo();
                // Both locals become newinfo itself, so the Row_state set below marks the same
                // instance that goes into data_ and into the log.
                cinfo = newinfo;
                zinfo = newinfo;

                (zinfo as CounterFundInfo).Row_state = "A";

                if (cinfo != null)
                    current.Add((CounterFundInfo)cinfo);

                if (zinfo != null)
                    log.Add((CounterFundInfo)zinfo);

                FileEx.Write(Filename, current.Value);
                // Here the log holds exactly one entry, since a null newinfo already failed at the
                // Row_state assignment.
                if (log.List.Count > 0)
                {
                    FileEx.Write(LogFilename, log.Value);
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Replaces, at the same index, the entry whose ticker matches editinfo's ignoring case,
        /// then rewrites the list and a one-entry log marked E. The match uses editinfo's current
        /// code, so changing ABC to ABD through Update looks for ABD. A missing ticker, a null
        /// editinfo or a failed write returns false.
        /// </summary>
        public bool Update(CounterFundInfo editinfo)
        {
            bool ret = true;

            try
            {
                CounterFundList log = new CounterFundList(ViewConfig.general.UserEmail),
                    current = data_;

                CounterFundInfo cinfo = new CounterFundInfo();
                CounterFundInfo zinfo = new CounterFundInfo();
                cinfo = editinfo;
                zinfo = editinfo;

                (zinfo as CounterFundInfo).Row_state = "E";

                bool found = false;

                if (editinfo != null)
                {
                    for (int i = 0; i < current.List.Count; i++)
                    {
                        // Only the first match is replaced; a later entry with the same code stays
                        // as it was.
                        if (current.List[i].Cntr_code.ToLower() == editinfo.Cntr_code.ToLower())
                        {
                            current.List.RemoveAt(i);
                            current.List.Insert(i, (CounterFundInfo)cinfo);
                            found = true;
                            break;
                        }
                    }
                }

                if (found)
                {
                    if (zinfo != null)
                        log.Add((CounterFundInfo)zinfo);

                    FileEx.Write(Filename, current.Value);
                    if (log.List.Count > 0)
                    {
                        FileEx.Write(LogFilename, log.Value);
                    }
                }
                else
                {

                    // Thrown only to reach the catch below, which turns it into a false result
                    // like any other failure.
                    throw new UserException(String.Format("CounterFundInfo update, ticker {0} not found.", editinfo.Cntr_code));
                }
            }
            catch (UserException)
            {
                ret = false;
            }
            catch (Exception)
            {
                ret = false;
            }


            return ret;
        }

        /// <summary>
        /// Rebuilds the whole list from the table rows and rewrites the file, but leaves data_ as
        /// it was, so this viewer's Data keeps showing its earlier list. A row whose info
        /// AssignProps_ sets to null is left out of the file. The result is always true, and write
        /// errors propagate.
        /// </summary>
        public bool Save(DataTable table)
        {
            bool ret = true;

            CounterFundList data = new CounterFundList(ViewConfig.general.UserEmail),
                log = new CounterFundList(ViewConfig.general.UserEmail);

            props_ = typeof(CounterFundInfo).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (DataRow row in table.Rows)
            {
                string row_state = getRowState_(row);
                object info = new CounterFundInfo();
                object log_inst = new CounterFundInfo();
                AssignProps_(table.Columns, row, row_state, ref info, ref log_inst);

                // Only rows whose state StringEx.In matches against "AED" get that state copied
                // onto their log entry.
                if (StringEx.In("AED", row_state))
                {
                    if (log_inst != null)
                    {
                        (log_inst as CounterFundInfo).Row_state = row_state;

                        if (row_state == "E")
                        {
                            // A row loaded as ABC and edited to ABD gives old_cntrcode ABC, which
                            // becomes the log entry's Lastcode unless one is already set.
                            string old_cntrcode = row["cntr_code", DataRowVersion.Original].ToString();

                            // Check lastcode value so will not be override.
                            if (old_cntrcode != (log_inst as CounterFundInfo).Cntr_code && String.IsNullOrEmpty((log_inst as CounterFundInfo).Lastcode))
                            {
                                (log_inst as CounterFundInfo).Lastcode = old_cntrcode;
                            }
                        }
                    }
                }

                if (info != null)
                    data.Add((CounterFundInfo)info);

                if (log_inst != null)
                    log.Add((CounterFundInfo)log_inst);
            }

            // Writes Value here, while the egalmeza save writes RawValue.
            FileEx.Write(Filename, data.Value);
            // The log file is written only when some row produced a log entry.
            if (log.List.Count > 0)
            {
                FileEx.Write(LogFilename, log.Value);
            }

            return ret;
        }
        #endregion
    }
}
