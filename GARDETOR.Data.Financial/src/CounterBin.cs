/*
 * Holds a list of _HLOCInfo records that BinBase saves to and loads from a file, plus a comparer
 * that orders those records by Date. Load takes the loaded bin's list into this instance, Sort
 * orders it in place by ascending date, and Dispose clears and drops the list before the base
 * cleanup.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Data.Financial
{
    [Serializable()]
    public sealed class CounterBin : BinBase {
        private void Create()
        {
            data_ = new List<_HLOCInfo>();
        }
        private List<_HLOCInfo> data_ = new List<_HLOCInfo>();

        public CounterBin() {
            Create();
        }

        /// <summary>
        /// The given list is kept by reference, not copied, so later changes made through the
        /// caller's reference show up here.
        /// </summary>
        public CounterBin(List<_HLOCInfo> data) {
            data_ = data;
        }

        public override void Dispose() {
            if(data_ != null) {
                data_.Clear();
                data_ = null;
            }

            base.Dispose();
        }

        #region BinBase Members

        public override bool Save(string Filename) {
            return base.Save(Filename);
        }

        public override GARDETOR.Data.Metabase.BinBase Load(string Filename) {
            BinBase bin = base.Load(Filename);
            if (bin != null) {
                // Only the list reference is taken, so this instance and the returned bin share
                // one list.
                data_ = ((CounterBin)bin).Data;
            }
            return bin;
        }
        #endregion

        public void Sort() {
            _HLOCInfoComparer stoIdx = new _HLOCInfoComparer();
            data_.Sort(stoIdx);
        }

        public List<_HLOCInfo> Data {
            get {
                return data_;
            }
            set { data_ = value; }
        }
    }

    [Serializable()]
    internal class _HLOCInfoComparer : System.Collections.Generic.IComparer<_HLOCInfo> {
        #region IComparer Members

        public int Compare(_HLOCInfo x,_HLOCInfo y) {
            _HLOCInfo stoX = (_HLOCInfo)x;
            _HLOCInfo stoY = (_HLOCInfo)y;

            // Earlier dates sort first and equal dates compare as 0; List.Sort is not stable, so
            // records with the same date may change order.
            return DateTime.Compare(stoX.Date, stoY.Date);
        }
        #endregion
    }

}
