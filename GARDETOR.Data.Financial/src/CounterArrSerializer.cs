/*
 * Holds one counter's egalmeza and stock number strings, its year high/low text and a raw byte
 * array as plain settable fields, and relies on BinBase to save them to and load them from a file.
 * Save, Load and Dispose only forward to the base class, and Load does not copy anything into this
 * instance.
 */
using System;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Data.Financial
{
    /// <summary>
    /// Carries one counter's egalmeza, stock number, year high/low text and a raw byte payload
    /// through the BinBase save and load.
    /// </summary>
    [Serializable()]
    public sealed class CounterArrSerializer : BinBase
    {
        public CounterArrSerializer() { 
        }

        /// <summary>
        /// The byte array is kept by reference, so the caller and this object share the same array.
        /// </summary>
        public CounterArrSerializer(string Cntr_egalmeza, string Stock_no, string YrHighLow, byte[] Data) {
            cntr_egalmeza_ = Cntr_egalmeza;
            stock_no_ = Stock_no;
            yrhighlow_ = YrHighLow;
            data_ = Data;
        }

        public override void Dispose() {
            base.Dispose();
        }

        #region BinBase Members

        public override bool Save(string Filename) {
            return base.Save(Filename);
        }

        /// <summary>
        /// Callers must use the returned object, because this instance's fields stay as they were
        /// before the call.
        /// </summary>
        public override GARDETOR.Data.Metabase.BinBase Load(string Filename) {
            BinBase bin = base.Load(Filename);
            return bin;
        }

        #endregion

        private string cntr_egalmeza_;
        public string Cntr_egalmeza
        {
            get { return cntr_egalmeza_; }
            set { cntr_egalmeza_ = value; }
        }

        private string stock_no_;
        public string Stock_no
        {
            get { return stock_no_; }
            set { stock_no_ = value; }
        }

        string yrhighlow_;
        public string YrHighLow
        {
            get { return yrhighlow_; }
            set { yrhighlow_ = value; }
        }

        byte[] data_;
        public byte[] Data
        {
            get { return data_; }
            set { data_ = value; }
        }
    }
}
