/*
 * Reads the egalmeza list XML from the fund folder, shows it as a table keyed by egalmeza code,
 * and saves an edited table back as the full list plus a log. List and Data both reread the file
 * on every call, and Data also copies the file's author and stamp to the base fields. Save expects
 * a table from Data, since its edit handling reads each row's original excode, which exists
 * because Data calls AcceptChanges.
 */
using System;
using System.IO;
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
    /// Shows the egalmeza list file as one editable table and writes edits back, with a separate
    /// log of the added, edited and deleted rows.
    /// </summary>
    public sealed class EgalmezaViewer : DataViewMaster, IDataView
    {
        #region IDataView Members
        public string Name
        {
            get { return "Egalmeza"; }
        }

        public string Filename
        {
            get { return FUND_FOLDER + Path.DirectorySeparatorChar + "egalmeza.xml"; }
        }
        #endregion

        /// <summary>
        /// Returns a new empty list when ConfigHandler.isValid rejects the file content; Data does
        /// no such check and parses the content as it is.
        /// </summary>
        public List<CustomEgalmezaInfo> List
        {
            get
            {
                string xml = FileEx.Read(Filename);
                if (ConfigHandler.isValid(xml))
                {
                    return new RfEgalmezaList(ViewConfig.general.UserEmail, xml).List; 
                }
                return new List<CustomEgalmezaInfo>();
            }
        }

        #region IDataView Members
        public DataSet Data
        {
            get
            {
                DataSet cds = new DataSet();

                // A missing file gives a DataSet with no tables, so callers can't assume Tables[0]
                // exists.
                if (!File.Exists(Filename))
                {
                    return cds;
                }

                string xml = FileEx.Read(Filename);
                RfEgalmezaList exch = new RfEgalmezaList(ViewConfig.general.UserEmail, xml);
                updateby_ = exch.By;
                updatestamp_ = exch.MetaStamp;

                DataTableEx dtx = new DataTableEx();
                PropertyInfo[] props = typeof(CustomEgalmezaInfo).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                dtx.AddAutoIncrementColumn("AutoId", "No.");

                // Columns follow CustomEgalmezaInfo's public instance properties, with headers
                // swapped only for excode, exdesc and regioncode.
                for (int i = 0; i < props.Length; i++)
                {
                    PropertyInfo prop = props[i];
                    string fieldname = prop.Name.ToLower();
                    Type type = prop.PropertyType;

                    string colname = fieldname;
                    switch (colname)
                    {
                        case "excode":
                            colname = "Egalmeza";
                            break;
                        case "exdesc":
                            colname = "Desc.";
                            break;
                        case "regioncode":
                            colname = "Region";
                            break;
                    }

                    if (fieldname == "id")
                    {
                        dtx.AddColumn(new DataTableExCol(fieldname, colname, type, true));
                    }
                    else
                    {
                        dtx.AddColumn(new DataTableExCol(fieldname, colname, type));
                    }
                    if (fieldname == "excode")
                    {
                        // CurrentColumn is the column just added, so excode becomes the key and a
                        // duplicate egalmeza code makes the row add throw.
                        dtx.Table.PrimaryKey = new DataColumn[] { dtx.CurrentColumn };
                    }
                }
                DataTable dt = dtx.Table;

                try
                {
                    foreach (CustomEgalmezaInfo info in exch.List)
                    {
                        DataRow row = dt.NewRow();
                        dt.Rows.Add(GetProperties(row, typeof(CustomEgalmezaInfo), info));
                    }
                }
                finally
                {
                    // Runs even if a duplicate code throws, marking the added rows unchanged so
                    // Save's Original lookups see the values as loaded.
                    dt.AcceptChanges();
                }
                cds.Tables.Add(dt);

                return cds;
            }
        }

        /// <summary>
        /// Every row is rebuilt into the full list and the file is rewritten whole; a row whose
        /// cinfo AssignProps_ sets to null is dropped from the file. The result is always true, and
        /// write errors propagate.
        /// </summary>
        public bool Save(DataTable table)
        {
            bool ret = true;
            RfEgalmezaList data = new RfEgalmezaList(ViewConfig.general.UserEmail),
                log = new RfEgalmezaList(ViewConfig.general.UserEmail);

            props_ = typeof(CustomEgalmezaInfo).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            object cinfo;
            object zinfo;
            foreach (DataRow row in table.Rows)
            {
                string row_state = getRowState_(row);
                cinfo = new CustomEgalmezaInfo();
                zinfo = new CustomEgalmezaInfo();
                AssignProps_(table.Columns, row, row_state, ref cinfo, ref zinfo);

                if (StringEx.In("AED", row_state))
                {
                    if (zinfo != null)
                    {
                        (zinfo as CustomEgalmezaInfo).Row_state = row_state;

                        // For a row loaded with excode X1 and edited to X2, old_excode is X1 and
                        // is kept as Lastcode, so the log entry carries the previous code.
                        if (row_state == "E")
                        {
                            string old_excode = row["excode", DataRowVersion.Original].ToString();

                            // Check lastcode value so will not be override.
                            if (old_excode != (zinfo as CustomEgalmezaInfo).ExCode && String.IsNullOrEmpty((zinfo as CustomEgalmezaInfo).Lastcode))
                            {
                                (zinfo as CustomEgalmezaInfo).Lastcode = old_excode;
                            }
                        }
                    }
                }

                if (cinfo != null)
                    data.Add((CustomEgalmezaInfo)cinfo);

                if (zinfo != null)
                    log.Add((CustomEgalmezaInfo)zinfo);
            }

            String data_xml_str = data.Value;
            FileEx.Write(Filename, data_xml_str);
            // No log file is written when no row produced a log entry.
            if (log.List.Count > 0)
            {
                FileEx.Write(LogFilename, log.Value);
            }
            return ret;
        }
        #endregion
    }
}
