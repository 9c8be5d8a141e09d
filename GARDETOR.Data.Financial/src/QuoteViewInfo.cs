using System;
using GARDETOR.Systems;

namespace GARDETOR.Data.Financial
{
    /// <summary>
    /// Display row for one counter. The code, market and board are derived from the egalmeza string
    /// and have no setters.
    /// </summary>
    [Serializable]
    public sealed class QuoteViewInfo
    {
        string cntr_egalmeza = string.Empty;
        string cntr_code = string.Empty;
        string market_cat = string.Empty;
        string board_cat = string.Empty;
        string stock_no = string.Empty;
        string cntr_desc = string.Empty;
        /// <summary>
        /// Unlike the other strings, this one starts as null.
        /// </summary>
        string cntr_priurl;
        string listed_on = string.Empty;
        double yrhigh, yrlow, last, volume;

        public QuoteViewInfo() { }

        public QuoteViewInfo(string Cntr_egalmeza,string Stock_no, string Cntr_desc, string Cntr_priurl, string Listed_on, double YrHigh, double YrLow, double Last, double Volume)
        {
            cntr_egalmeza = Cntr_egalmeza;
            // If the egalmeza string is not of the form code.board.market, SymbolInfo leaves its
            // parts empty, so these three fields become empty too.
            SymbolInfo cntr = new SymbolInfo(Cntr_egalmeza);
            cntr_code = cntr.Cntr_code;
            market_cat = cntr.Market_cat;
            board_cat = cntr.Board_cat;
            stock_no = Stock_no;
            cntr_desc = Cntr_desc;
            cntr_priurl = Cntr_priurl;
            listed_on = Listed_on;
            yrhigh = YrHigh;
            yrlow = YrLow;
            last = Last;
            volume = Volume;
        }
        public string Cntr_egalmeza
        {
            get { return cntr_egalmeza; }
            set
            {
                cntr_egalmeza = value;
                // Reassigning the egalmeza string re-derives the code, market and board so they
                // stay consistent with it.
                SymbolInfo cntr = new SymbolInfo(cntr_egalmeza);
                cntr_code = cntr.Cntr_code;
                market_cat = cntr.Market_cat;
                board_cat = cntr.Board_cat;
            }
        }
        /// <summary>
        /// Stockno for certain market (i.e. 0316 is ACE Malaysia stockno for 1308) and 8316 is KLSE mainboard
        /// </summary>
        public string Stock_no
        {
            get { return stock_no; }
            set { stock_no = value; }
        }
        public string Cntr_code
        {
            get { return cntr_code; }
        }
        public string Market_cat
        {
            get { return market_cat; }
        }
        public string Board_cat
        {
            get { return board_cat; }
        }
        public string Cntr_desc
        {
            get { return cntr_desc; }
            set { cntr_desc = value; }
        }
        public string Cntr_priurl
        {
            get { return cntr_priurl; }
            set { cntr_priurl = value; }
        }
        public string Listed_on
        {
            get { return listed_on; }
            set { listed_on = value; }
        }
        public double YrHigh
        {
            get { return yrhigh; }
            set { yrhigh = value; }
        }
        public double YrLow
        {
            get { return yrlow; }
            set { yrlow = value; }
        }
        public double Last
        {
            get { return last; }
            set { last = value; }
        }
        public double Volume
        {
            get { return volume; }
            set { volume = value; }
		}
	}
}
