/*
 * Read-only set of five counts (advances, declines, unchanged, year highs and year lows), fixed by
 * the five-argument constructor; the parameterless constructor leaves all five at zero.
 */
using System;

namespace GARDETOR.Data.Financial
{
    [Serializable]
    public sealed class EgalmezaSummaryInfo
    {
        /// <summary>
        /// With no setters, these values cannot change after construction.
        /// </summary>
        int advances_, declines_, unchanged_, year_high_, year_low_;

        public EgalmezaSummaryInfo() { }
        public EgalmezaSummaryInfo(int Advances, int Declines, int Unchanged, int Year_high, int Year_low)
        {
            advances_ = Advances;
            declines_ = Declines;
            unchanged_ = Unchanged;
            year_high_ = Year_high;
            year_low_ = Year_low;
        }
        public int Advances
        {
            get { return advances_; }
        }
        public int Declines
        {
            get { return declines_; }
        }
        public int Unchanged
        {
            get { return unchanged_; }
        }
        public int Year_high
        {
            get { return year_high_; }
        }
        public int Year_low
        {
            get { return year_low_; }
        }
    }
}
