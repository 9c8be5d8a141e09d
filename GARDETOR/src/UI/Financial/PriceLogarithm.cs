/*
 * Bundles a PriceAction, an integer ratio and a date into one serializable value type.
 */
using System;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Financial
{
    [Serializable]
    public struct PriceLogarithm
    {
        public PriceAction PriceAction;
        public int PriceRatio;
        public DateTime PriceDate;
    }
}
