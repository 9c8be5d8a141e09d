/*
 * Keeps a list of CounterShortInfo records alongside a parallel list of their lowercased Counter
 * names, so a ticker is matched case-insensitively and the match's position is used to reach the
 * record. The list constructor, Load and the Data setter replace the list and rebuild the index,
 * while Add and Delete change both lists at the same position. Both lists must keep the same
 * length and order, or the indexer returns the wrong record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Data.Financial
{
    [Serializable()]
    public sealed class CounterShortInfoBin : BinBase {
        private void Create()
        {
            data_ = new List<CounterShortInfo>();
            index_ = new List<string>();
        }
        private List<CounterShortInfo> data_ = new List<CounterShortInfo>();
        private List<string> index_ = new List<string>();

        public CounterShortInfoBin() {
            Create();
        }

        public CounterShortInfoBin(List<CounterShortInfo> data) {
            data_ = data;
            // buildIndex_ calls ToLower on each record's Counter, so a record with a null Counter
            // makes construction throw.
            buildIndex_();
        }

        public override void Dispose() {
            if(data_ != null) {
                data_.Clear();
                data_ = null;
                index_.Clear();
                index_ = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// Always clears the index first, so an empty data_ leaves the index empty.
        /// </summary>
        private void buildIndex_() {
            index_.Clear();
            if (data_.Count > 0) {
                foreach (CounterShortInfo info in data_) {
                    index_.Add(info.Counter.ToLower());
                }
            }
        }

        #region BinBase Members

        public override bool Save(string Filename) {
            return base.Save(Filename);
        }

        /// <summary>
        /// Only data_ is taken from the loaded bin and the index is rebuilt from it.
        /// </summary>
        public override GARDETOR.Data.Metabase.BinBase Load(string Filename) {
            BinBase bin = base.Load(Filename);
            if (bin != null) {
                data_ = ((CounterShortInfoBin)bin).Data;
                buildIndex_();
            }
            return bin;
        }
        #endregion

        public List<CounterShortInfo> Data {
            get {
                return data_;
            }
            // Setting Data rebuilds the index as well.
            set { data_ = value; buildIndex_(); }
        }

        public void Add(CounterShortInfo info) {
            data_.Add(info);
            // Appending to both lists keeps position i of index_ matched to record i of data_.
            // Duplicate tickers are accepted, and lookups then only ever find the first one.
            index_.Add(info.Counter.ToLower());
	    }

	    public CounterShortInfo this[string Ticker] {
            get {
                // The empty check returns before Ticker.ToLower runs, so a null Ticker on an empty
                // bin gives null instead of throwing.
                if(index_.Count<=0) return null;

                // Example: after Add of a record whose Counter is "ABC", index_ holds "abc", so
                // this["Abc"] finds position 0 and returns data_[0].
                int idx = index_.IndexOf(Ticker.ToLower());
                if (idx < 0) return null;

                return data_[idx];
            }
            set {
                if (index_.Count <= 0) return;

                int idx = index_.IndexOf(Ticker.ToLower());
                if (idx >= 0)
                {
                    // The new record takes the old one's position, but index_ keeps the old
                    // lowercased name, so later lookups still match the old Counter. An unknown
                    // ticker is ignored.
                    data_[idx] = value;
                }
            }
	    }

        public int IndexOf(string Ticker) {
            if (index_.Count <= 0) return -1;

            return index_.IndexOf(Ticker.ToLower());
        }

	    public bool Delete(string Ticker){
            try
            {
                int idx = IndexOf(Ticker);
                if (idx < 0) return false;

                // Both lists drop the same position so they stay aligned. Any exception here, such
                // as a null Ticker on a non-empty bin, makes Delete return false.
                index_.RemoveAt(idx);
                data_.RemoveAt(idx);
            }
            catch (Exception)
            {
                return false;
            }

		    return true;
	    }

        public bool ContainsKey(string Ticker) {
            if (index_.Count <= 0) return false;

            return (index_.IndexOf(Ticker.ToLower()) > -1);
        }
    }
}
