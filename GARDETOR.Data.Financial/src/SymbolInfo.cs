using System;
using System.Text.RegularExpressions;
using GARDETOR.Systems;

namespace GARDETOR.Data.Financial
{
    /// <summary>
    /// This class parse string Cntr_egalmeza to information like Cntr,Market,Board
    /// Counter ID : Unique ID
    /// Counter Code : Code e.g Kuala Lumpur Stock Egalmeza code string 5100 as default.
    /// Board ID : e.g. Equity,Fixed Income  string 6001 as default.
    /// Market : Main, Secondary , Warrant etc, string 8100 as default.
    /// Cntr_desc : counter Description
    /// ShortName : 5 characters for short name
    /// Cntr_Url : website url link address.
    /// Cntr_PriUrl : Priurl address
    /// 1832.N0000
    /// 1832.SE.KL
    /// </summary>
    [Serializable]
    public sealed class SymbolInfo
    {
        /// <summary>
        /// All fields remain empty when the constructor rejects its input.
        /// </summary>
        string cntr_egalmeza = string.Empty;
        string cntr_code = string.Empty;
        string market_cat = string.Empty;
        string board_cat = string.Empty;

        string longname = string.Empty;

        public SymbolInfo() { }

        public SymbolInfo(string Cntr_egalmeza)
        {
            // An input that does not match the pattern leaves every field empty. A null input
            // throws from Regex.IsMatch.
            if (!(isCntr_egalmeza(Cntr_egalmeza))) return; //disallow invalid string

            cntr_egalmeza = Cntr_egalmeza;
            // The pattern is not anchored, so extra dot-separated parts are allowed and only the
            // first three are used. For example, "1832.SE.KL" gives code 1832, board SE and market
            // KL.
            string[] value = Cntr_egalmeza.Split('.');
            cntr_code = value[0];
            board_cat = value[1];
            market_cat = value[2];
            // The long name puts the market before the board, so the example above becomes "1832
            // (KL/SE)".
            longname = StringEx.Append(cntr_code,
                                               " (",market_cat,
                                               "/",board_cat, ")");
        }

        public SymbolInfo(string Cntr_code, string Board_cat, string Market_cat)
        {
            // The parts are joined without validation, so this path accepts values the string
            // constructor would reject.
            cntr_egalmeza = StringEx.Append(Cntr_code,".",Board_cat,".",Market_cat);
            cntr_code = Cntr_code;
            board_cat = Board_cat;
            market_cat = Market_cat;
            longname = StringEx.Append(cntr_code,
                                               " (",market_cat,
                                               "/",board_cat, ")");
        }
        /// <summary>
        /// Counter Code : Code e.g Kuala Lumpur Stock Egalmeza code 5001 as default.
        /// </summary>
        public string Cntr_code
        {
            get { return cntr_code; }
        }
        /// <summary>
        /// Market Cat
        /// </summary>
        public string Market_cat
        {
            get { return market_cat; }
        }
        /// <summary>
        /// Board : e.g. Equity,Fixed Income.
        /// </summary>
        public string Board_cat
        {
            get { return board_cat; }
        }

        public string Cntr_egalmeza
        {
            get { return cntr_egalmeza; }
        }
        #region Class Method
        /// <summary>
        /// Determine whether the field is true and worth reading
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool isCntr_egalmeza(string value)
        {
            Regex rho = new Regex(@"\S+\.\S+\.\S+");
            return rho.IsMatch(value);
        }
        public string Longname
        {
            get { return longname; }
        }
        #endregion


	}
}
