using System;

using GARDETOR.Data.Financial;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// One indicator condition of an advanced scan: the indicator compared with IndValue by
    /// ValueCompareSign, and for overlays a percent distance (greater or less) from the parent
    /// price field (O, H, L, C).
    /// </summary>
    [Serializable]
    public sealed class ScanIndParam
    {
        public ScanIndParam()
        {
            this.Indicator = new IndicatorInfo();
            this.ValueCompareSign = ValueCompareSign.vcAnyValue;
            this.Parent = string.Empty;
            this.ScanDescription = string.Empty;
        }

        /// <summary>
        /// A condition on the indicator that accepts any value.
        /// </summary>
        public ScanIndParam(IndicatorInfo indicator) : this()
        {
            this.Indicator = indicator;
        }

        /// <summary>
        /// Copies every field; the indicator is copied too, not shared.
        /// </summary>
        public ScanIndParam(ScanIndParam source)
        {
            this.Indicator = new IndicatorInfo(source.Indicator);
            this.ValueCompareSign = source.ValueCompareSign;
            this.IndValue = source.IndValue;
            this.isPercGreater = source.isPercGreater;
            this.Percent = source.Percent;
            this.Parent = source.Parent;
            this.ScanDescription = source.ScanDescription;
        }

        public IndicatorInfo Indicator { get; set; }
        public ValueCompareSign ValueCompareSign { get; set; }
        public float IndValue { get; set; }
        public bool isPercGreater { get; set; }
        public float Percent { get; set; }
        public string Parent { get; set; }
        public string ScanDescription { get; set; }
    }
}
