using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing.Design;

namespace GARDETOR.UI.Financial
{
    #region Watchlist
    /// <summary>
    /// Watchlist class.
    /// </summary>
    public sealed class LWatchlist
    {
        #region Private Members
        /// <summary>
        /// The list is one ';'-separated string, stored through AScanSettings under this tag for
        /// each egalmeza folder.
        /// </summary>
        private const string tag_ = "Watchlist";

        private ICache cache_;
        private GARDETOR.Proxy.Metabase.AScanSettings stockscan = new GARDETOR.Proxy.Metabase.AScanSettings();
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the Watchlist class.
        /// </summary>
        /// <param name="cache">A cached database.</param>
        public LWatchlist(ICache cache)
        {
            this.cache_ = cache;
        }
        #endregion

        #region Public Method & Properties
        /// <summary>
        /// Check if the ticker is in list or not.
        /// </summary>
        /// <param name="Ticker">The ticker.</param>
        /// <returns>The result.</returns>
        public bool isExists(string Ticker)
        {
            bool res = false;

            string lists = this.stockscan.GetData(cache_.ExchFolderShortName, tag_);
            // An exact, case-sensitive match on each segment.
            foreach (string ticker in lists.Split(';'))
            {
                if (Ticker == ticker)
                {
                    res = true;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Get the ticker list.
        /// </summary>
        public string[] List
        {
            // Read through a fresh AScanSettings. A trailing ';' leaves an empty last entry, so
            // "A;B;" gives "A", "B" and "".
            get { return new GARDETOR.Proxy.Metabase.AScanSettings().GetData(cache_.ExchFolderShortName, tag_).Split(';'); }
        }

        /// <summary>
        /// Add the ticker into the list.
        /// </summary>
        public void Add(string Ticker)
        {
            string curr = stockscan.GetData(cache_.ExchFolderShortName, tag_);

            // The first ticker is stored with a trailing ';', e.g. "A;".
            if (string.IsNullOrEmpty(curr) && !string.IsNullOrEmpty(Ticker))
                curr = Ticker + ";";
            else
            {
                string[] tickers = curr.Split(';');

                // delete duplicate if exist
                curr = string.Empty;
                // This pass only drops empty segments, e.g. "A;;B;" becomes "A;B". The new ticker
                // is not checked against existing entries.
                foreach (string ticker in tickers)
                {
                    if (!string.IsNullOrEmpty(ticker))
                    {
                        if (string.IsNullOrEmpty(curr))
                            curr = ticker;
                        else
                            curr = curr + ";" + ticker;
                    }
                }
                // add new one
                if (!string.IsNullOrEmpty(Ticker))
                    curr += ";" + Ticker;
            }
            stockscan.WriteData(cache_.ExchFolderShortName, tag_, curr);
        }

        /// <summary>
        /// Delete all the item.
        /// </summary>
        public void DeleteAll()
        {
            stockscan.WriteData(cache_.ExchFolderShortName, tag_, string.Empty);
        }
        
        /// <summary>
        /// Delete the ticker in the list.
        /// </summary>
        /// <param name="Ticker">The ticker.</param>
        public void Delete(string Ticker)
        {
            // Removes every segment equal to Ticker, and any empty ones, and leaves a trailing
            // ';': deleting B from "A;B;C" stores "A;C;".
            string curr = stockscan.GetData(cache_.ExchFolderShortName, tag_);

            string[] tickers = curr.Split(';');
            string val = string.Empty;
            foreach (string ticker in tickers)
            {
                if (ticker != Ticker && !string.IsNullOrEmpty(ticker))
                {
                    val = val + ticker + ";";
                }
            }
            if (val == ";")
                val = string.Empty;

           this.stockscan.WriteData(cache_.ExchFolderShortName, tag_, val);
        }
        #endregion

    }
    #endregion
}
