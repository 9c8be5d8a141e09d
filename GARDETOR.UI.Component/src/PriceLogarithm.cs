/*
 * Defines a serializable record that pairs a PriceAction with an integer ratio and a date.
 */
using System;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Byte-backed, so None is 0, Split is 1 and Merge is 2.
    /// </summary>
    public enum PriceAction: byte{None,Split,Merge}
    [Serializable()]
    public struct PriceLogarithm
    {
        public PriceAction PriceAction;
        public int PriceRatio;
        public DateTime PriceDate;
    }
}
