/*
 * Parses one delimited line of price data against a field layout and keeps the parsed values for
 * ImportInfo to package. isValid first rejects any line that contains a character from its bad
 * list. It then splits the line on the separator and matches each element to the format token at
 * the same position, parsing tickers, yyyyMMdd dates and numbers into fields. Call isValid on a
 * line before reading ImportInfo. Fields are not reset between lines, so a field the layout leaves
 * out keeps its value from the previous line or its initial value.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Systems;

namespace GARDETOR.UI.Component
{
    [Serializable]
    public sealed class ImportParser
    {        
        /// <summary>
        /// These start at 0 and hold the latest parsed values.
        /// </summary>
        private double open, high, low, close, volume, openint;
        private List<string> format_=new List<string>();
        private string separator_=",";
        private string ticker="";
        /// <summary>
        /// The date starts as the construction time and the ticker as empty, so a layout without
        /// &lt;date&gt; or &lt;ticker&gt; yields those.
        /// </summary>
        private DateTime date=DateTime.Now;
        /// <summary>
        /// These are the tokens a layout may use. isValid acts on &lt;ticker&gt;, &lt;date&gt; and
        /// the six numeric tokens; elements under any other token, such as &lt;name&gt;, are
        /// skipped.
        /// </summary>
        public readonly string[] Format_fields = new string[] {"<ticker>","<counter_no>","<name>","<period>","<date>","<open>","<high>","<low>","<close>","<volume>","<openint>"};

        /// <summary>
        /// With the default empty layout and "," separator, isValid only checks for bad characters
        /// and parses nothing.
        /// </summary>
        public ImportParser()
        {
        }

        /// <summary>
        /// The list is kept by reference, so a caller's later changes to it affect later parses.
        /// </summary>
        public ImportParser(List<string> format, string separator)
        {
            format_ = format;
            separator_ = separator;
        }

        /// <summary>
        /// Returns false at the first failed check, and fields already set from earlier elements of
        /// that line stay set. With layout [&lt;ticker&gt;, &lt;date&gt;, &lt;close&gt;], the line
        /// "abc,20240315,1.25" sets ticker ABC, date 15 March 2024 and close 1.25.
        /// </summary>
        public bool isValid(string raw)
        {
            bool isValid=true;
            // Space is on the list, so "abc, 20240315" fails; double quotes are not on it and are
            // stripped from each element below.
            char[] cbadchars = new char[] { ';','?',' ', '<', '>','@','*','%','$','#','(',')','^','\\','\''};
            foreach (char c in cbadchars)
            {
                if (raw.IndexOf(c) >= 0)
                {
                    isValid = false;
                    break;
                }
            }
            if (isValid)
            {
                string[] eles = raw.Split(new string[] { separator_ }, StringSplitOptions.None);
                for (int i = 0; i < eles.Length; i++)
                {
                    string ele = eles[i].Replace("\"", "");
                    // Elements past the end of the layout are ignored, and a line shorter than the
                    // layout leaves the remaining fields as they were.
                    if (format_.Count > i)
                    {
                        if (format_[i] == "<ticker>")
                            this.ticker = ele.ToUpper();
                        else if (format_[i] == "<date>")
                        {
                            // Dates must be exactly eight digits, read as yyyyMMdd, so 20240315
                            // gives 15 March 2024. A year, month or day out of range rejects the
                            // line.
                            if (ele.Length == 8 && ele.IsNumber())
                            {
                                int iyear = int.Parse(ele.Substring(0, 4));
                                int imth = int.Parse(ele.Substring(4, 2));
                                int iday = int.Parse(ele.Substring(6, 2));
                                // DaysInMonth accounts for leap years, so 20230229 fails while
                                // 20240229 passes.
                                if (iyear < 1 || imth < 1 || imth > 12 || iday < 1 || iday > DateTime.DaysInMonth(iyear, imth))
                                {
                                    isValid = false;
                                    break;
                                }
                                this.date = new DateTime(iyear, imth, iday);
                            }
                            else
                            {
                                isValid = false;
                                break;
                            }
                        }
                        else if (format_[i] == "<open>")
                        {
                            if (ele.IsNumber())
                            {
                                // Setting high, low and close to open lets a layout with only
                                // <open> fill all four. A <high>, <low> or <close> placed after
                                // <open> overrides this, but one placed before it is overwritten.
                                open = double.Parse(ele);
                                high = open;
                                low = open;
                                close = open;
                            }
                            else
                            {
                                isValid = false;
                                break;
                            }
                        }
                        else if (format_[i] == "<high>")
                        {
                            if (ele.IsNumber())
                            {
                                high = double.Parse(ele);
                            }
                            else
                            {
                                isValid = false;
                                break;
                            }
                        }
                        else if (format_[i] == "<low>")
                        {
                            if (ele.IsNumber())
                            {
                                low = double.Parse(ele);
                            }
                            else
                            {
                                isValid = false;
                                break;
                            }
                        }
                        else if (format_[i] == "<close>")
                        {
                            if (ele.IsNumber())
                            {
                                close = double.Parse(ele);
                            }
                            else
                            {
                                isValid = false;
                                break;
                            }
                        }
                        else if (format_[i] == "<volume>")
                        {
                            if (ele.IsNumber())
                            {
                                volume = double.Parse(ele);
                            }
                            else
                            {
                                isValid = false;
                                break;
                            }
                        }
                        else if (format_[i] == "<openint>")
                        {
                            if (ele.IsNumber())
                            {
                                openint = double.Parse(ele);
                            }
                            else
                            {
                                isValid = false;
                                break;
                            }
                        }
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Builds a new ImportInfo from the current fields on each read, so it reflects the last
        /// line passed to isValid, even if that line failed partway.
        /// </summary>
        public ImportInfo ImportInfo
        { get { return new ImportInfo(ticker, date, open, high, low, close, volume, openint); } }

    }
}
