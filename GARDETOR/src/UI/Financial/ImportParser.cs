/*
 * Checks one delimited text line against a column layout and, while doing so, loads the parsed
 * ticker, date and price values into the parser's own fields. The format list names each column
 * with a tag from Format_fields, or with the aliases <dtyyyymmdd> and <vol>. isValid walks the
 * columns in order, and ImportInfo then packages whatever values the fields hold. ImportInfo
 * should be read right after a successful isValid, because the fields persist between lines: a
 * value absent from the layout keeps what an earlier line set.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Systems;

namespace GARDETOR.UI.Financial
{
    #region ImportParser
    /// <summary>
    /// ImportParser class.
    /// </summary>
    [Serializable]
    public sealed class ImportParser
    {
        #region Private Members
        /// <summary>
        /// This state is shared between isValid and ImportInfo and is not reset per call. A failed
        /// line may leave some fields updated by the columns that came before the bad one.
        /// </summary>
        private double open;
        private double high;
        private double low;
        private double close;
        private double volume;
        private double openint;
        private List<string> format_     = new List<string>();
        private string separator_   = ",";
        private string ticker = string.Empty;
        /// <summary>
        /// Starts at the parser's creation time, so a layout without a date column yields that
        /// moment for every bar.
        /// </summary>
        private DateTime date = DateTime.Now;
        #endregion

        #region Constructor
        /// <summary>
        /// With an empty format list, isValid only screens for forbidden characters and parses
        /// nothing.
        /// </summary>
        public ImportParser()
        {
        }
        /// <summary>
        /// Keeps the caller's list as given. The separator is matched as a whole string, so it may
        /// be longer than one character.
        /// </summary>
        public ImportParser(List<string> format, string separator)
        {
            this.format_ = format;
            this.separator_ = separator;
        }
        #endregion

        #region Public Fields
        /// <summary>
        /// The format fields. ("ticker", "counter_no", "name", "period", "date", "open", "high", "low", "close", "volume" and "openint") 
        /// </summary>
        public readonly string[] Format_fields = new string[]
        {"<ticker>",
         "<counter_no>",
         "<name>",
         "<period>",
         "<date>",
         "<open>",
         "<high>",
         "<low>", 
         "<close>",
         "<volume>",
         "<openint>",
       };
        #endregion

        #region Public Method & Properties
        /// <summary>
        /// Validate the raw data.
        /// </summary>
        /// <param name="raw">The raw data.</param>
        /// <returns>The validated result.</returns>
        public bool isValid(string raw)
        {
            bool res = true;

            // Any of these characters, including a plain space, rejects the whole line before any
            // column is read.
            char[] invalids = new char[] { ';', '?', ' ', '<', '>', '@', '*', '%', '$', '#', '(', ')', '^', '\\', '\'' };
            foreach (char invalid in invalids)
            {
                if (raw.IndexOf(invalid) >= 0)
                {
                    res = false;
                    break;
                }
            }
            if (res)
            {
                // 1. parse Date line
                string[] args = raw.Split(new string[] { separator_ }, StringSplitOptions.None);
                for (int i = 0; i < args.Length; i++)
                {
                    // Double quotes are stripped from every column, so a quoted 12.5 parses like
                    // 12.5.
                    string arg = args[i].Replace("\"", "");
                    // Columns past the end of the format list are ignored. Tags not handled below,
                    // such as <counter_no>, <name> or <period>, leave the column unread.
                    if (format_.Count > i) 
                    {
                        // <ticker>
                        if (format_[i] == Format_fields[0]) 
                        {
                            // Tickers are uppercased, slashes are removed and ampersands become N,
                            // so brk/b becomes BRKB and at&t becomes ATNT.
                            ticker = arg.ToUpper();
                            if (ticker.IndexOf("/") > -1)
                                ticker = ticker.Replace("/", string.Empty);
                            if (ticker.IndexOf("&") > -1)
                                ticker = ticker.Replace("&", "N");
                        }
                        else if (format_[i] == Format_fields[4] || format_[i] == "<dtyyyymmdd>") // <date>
                        {
                            if (arg.IsNumber())
                            {
                                // Eight digits are read as yyyyMMdd and fourteen as
                                // yyyyMMddHHmmss. A numeric value of any other length leaves date
                                // unchanged and still passes. An eight-digit date with a year, month
                                // or day out of range returns false.
                                if (arg.Length == 8)
                                {
                                    int YYYY = int.Parse(arg.Substring(0, 4));
                                    int mm = int.Parse(arg.Substring(4, 2));
                                    int dd = int.Parse(arg.Substring(6, 2));
                                    if (YYYY < 1 || mm < 1 || mm > 12 || dd < 1 || dd > DateTime.DaysInMonth(YYYY, mm))
                                    {
                                        res = false; break;
                                    }
                                    date = new DateTime(YYYY, mm, dd);
                                }
                                else if (arg.Length == 14)
                                {
                                    int YYYY = int.Parse(arg.Substring(0, 4));
                                    int mm = int.Parse(arg.Substring(4, 2));
                                    int dd = int.Parse(arg.Substring(6, 2));
                                    // Characters 8 to 13 give hour, minute and second. Here MM is
                                    // minutes, while mm above is the month.
                                    int HH = int.Parse(arg.Substring(8, 2));
                                    int MM = int.Parse(arg.Substring(10, 2));
                                    int ss = int.Parse(arg.Substring(12, 2));
                                    date = new DateTime(YYYY, mm, dd, HH, MM, ss);
                                }
                            }
                            else
                            {
                                res = false; break;
                            }
                        }
                        else if (format_[i] == Format_fields[5])
                        {
                            if (arg.IsNumber())
                            {
                                // Open also seeds high, low and close, so a layout with only an
                                // open column gives a flat bar. A <high>, <low> or <close> column
                                // placed before <open> is overwritten by this.
                                open = double.Parse(arg);
                                high = open;
                                low = open;
                                close = open;
                            }
                            else
                            {
                                res = false; break;
                            }
                        }
                        else if (format_[i] == Format_fields[6])
                        {
                            if (arg.IsNumber())
                                high = double.Parse(arg);
                            else
                            {
                                res = false; break;
                            }
                        }
                        else if (format_[i] == Format_fields[7])
                        {
                            if (arg.IsNumber())
                                low = double.Parse(arg);
                            else
                            {
                                res = false; break;
                            }
                        }
                        else if (format_[i] == Format_fields[8])
                        {
                            if (arg.IsNumber())
                                close = double.Parse(arg);
                            else
                            {
                                res = false; break;
                            }
                        }
                        else if (format_[i] == Format_fields[9]|| format_[i] == "<vol>") // <volume>
                        {
                            if (arg.IsNumber())
                                volume = double.Parse(arg);
                            else
                            {
                                res = false; break;
                            }
                        }
                        else if (format_[i] == Format_fields[10])
                        {
                            if (arg.IsNumber())
                                openint = double.Parse(arg);
                            else
                            {
                                res = false; break;
                            }
                        }
                    }
                }
            }
            // True only if no forbidden character was found and every mapped column parsed. The
            // loop stops at the first failing column.
            return res;
        }

        /// <summary>
        /// Get the import info.
        /// </summary>
        public ImportInfo ImportInfo
        {
            // Builds a fresh ImportInfo from the current field values on each get, without a name.
            // The ticker is the cleaned form produced by isValid.
            get { return new ImportInfo(this.ticker, date, open, high, low, close, volume, openint); }
        }
        #endregion
    }
    #endregion
}
