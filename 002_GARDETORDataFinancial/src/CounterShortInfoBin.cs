using System;
using System.Collections.Generic;
using System.Linq;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Data.Financial
{
    /// <summary>
    /// Keeps records in a list with a parallel list of lower-cased tickers, so position i in index_
    /// always names data_[i]; lookups ignore case.
    /// </summary>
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

        /// <summary>
        /// The passed list is used directly rather than copied, and the index is rebuilt from it.
        /// An empty list leaves the index empty.
        /// </summary>
        public CounterShortInfoBin(List<CounterShortInfo> data) {
            data_ = data;
            buildIndex_();
        }

        /// <summary>
        /// Clears both lists before dropping them; after this the bin can no longer be used.
        /// </summary>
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
        /// Does nothing when data_ is empty, so an index left over from an earlier list would
        /// survive a reassignment to an empty one.
        /// </summary>
        private void buildIndex_() {
            if (data_.Count > 0) {
                index_.Clear();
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
        /// Only data_ is taken from the loaded bin and the index is not rebuilt, so ticker lookups
        /// may not match the loaded records until the index is refreshed.
        /// </summary>
        public override GARDETOR.Data.Metabase.BinBase Load(string Filename) {
            BinBase bin = base.Load(Filename);
            if (bin != null) {
                data_ = ((CounterShortInfoBin)bin).Data;
            }
            return bin;
        }
        #endregion

        public List<CounterShortInfo> Data {
            get {
                return data_;
            }
            // Setting Data does not rebuild the index either.
            set { data_ = value; }
        }

        /// <summary>
        /// Appends to both lists together to keep their positions aligned; duplicate tickers are
        /// allowed, and lookups return the first one.
        /// </summary>
        public void Add(CounterShortInfo info) {
            data_.Add(info);
            index_.Add(info.Counter.ToLower());
	    }

	    /// <summary>
	    /// Returns null for an unknown ticker; setting an unknown ticker is silently ignored rather
	    /// than adding it.
	    /// </summary>
	    public CounterShortInfo this[string Ticker] {
            get {
                if(index_.Count<=0) return null;

                // A null ticker throws here because of the ToLower call.
                int idx = index_.IndexOf(Ticker.ToLower());
                if (idx < 0) return null;

                return data_[idx];
            }
            set {
                if (index_.Count <= 0) return;

                int idx = index_.IndexOf(Ticker.ToLower());
                if (idx >= 0)
                {
                    data_[idx] = value;
                }
            }
	    }

        public int IndexOf(string Ticker) {
            if (index_.Count <= 0) return -1;

            return index_.IndexOf(Ticker.ToLower());
        }

	    /// <summary>
	    /// Removes the same position from both lists so they stay aligned. Returns false when the
	    /// ticker is absent or on any exception.
	    /// </summary>
	    public bool Delete(string Ticker){
            try
            {
                int idx = IndexOf(Ticker);
                if (idx < 0) return false;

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
