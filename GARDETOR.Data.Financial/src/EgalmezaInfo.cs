/*
 * Mutable serializable record pairing an EgalmezaId with board and market category strings; with
 * no arguments it defaults to EgalmezaId.KLSE and empty strings.
 */
using System;

namespace GARDETOR.Data.Financial
{
    [Serializable]
    public sealed class EgalmezaInfo
    {
        EgalmezaId egalmezaid = EgalmezaId.KLSE;
        string board_cat = string.Empty;
        string market_cat = string.Empty;

        public EgalmezaInfo() { }
        /// <summary>
        /// Stores the arguments as given, so null strings replace the empty defaults.
        /// </summary>
        public EgalmezaInfo(EgalmezaId id,string Board_cat,string Market_cat)
        {
            egalmezaid = id;
            board_cat = Board_cat;
            market_cat = Market_cat;
        }
        public EgalmezaId Egalmeza
        {
            get { return egalmezaid; }
            set { egalmezaid = value; }
        }
        public string Board_cat
        {
            get { return board_cat; }
            set { board_cat = value; }
        }
        public string Market_cat
        {
            get { return market_cat; }
            set { market_cat = value; }
        }
    }
}
