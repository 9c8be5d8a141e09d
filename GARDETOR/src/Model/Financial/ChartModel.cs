/*
 * Base for indicator models that hold a bar list, an IndicatorInfo whose parameters they read, and
 * a TAmodelInfo they fill with results. Subclasses compute in Initialize, Calculate and Finalize_
 * by reading data_ and indicator_, so Data and IndicatorInfo must be set first. The virtual
 * GetModelInfo and GetEndValue fall back to the stored result, and Create falls back to an empty
 * chart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Web.Services.Protocols;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.Model.Financial
{
    [ComVisible(false)]
    public abstract class ChartModel : ChartBase, IChartModel
    {
		#region member fields

		protected IndicatorInfo indicator_;
        protected List<_HLOCInfo> data_;
		/// <summary>
		/// Subclasses set this on the first bar index that has a full look-back window, and
		/// Calculate returns early until then.
		/// </summary>
		protected bool trigger_;
        protected TAmodelInfo modelinfo_ = new TAmodelInfo();

		#endregion

        protected ChartModel()
        {
        }

        public abstract void Initialize();

        public abstract void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next);

        public abstract void Finalize_();

		public virtual void Dispose()
		{
            if (data_ != null)
            {
                // Clear empties the very list handed in through Data, so the caller's list is
                // emptied as well.
                data_.Clear();
                data_ = null;
            }

			if (modelinfo_ != null)
			{
				modelinfo_.Clear();
				modelinfo_ = null;
			}
		}

		public IndicatorInfo IndicatorInfo { get { return indicator_; } set { indicator_ = value; } }

		public TAmodelInfo ModelInfo { get { return modelinfo_; } }

        public List<_HLOCInfo> Data { set { data_ = value; } }

		/// <summary>
		/// Unlike the two methods below, this has no null guard, so it can only be read before
		/// Dispose.
		/// </summary>
		public double[] EndValue { get { return modelinfo_.EndValue; } }

        public virtual TAmodelInfo GetModelInfo(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom)
        {
            if (modelinfo_ == null)
                return new TAmodelInfo();
            
            return modelinfo_;
        }

        public virtual double[] GetEndValue(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3)
        {
            if (modelinfo_ == null)
                return new double[0];

            return modelinfo_.EndValue;
        }

        public virtual FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            return new FiChart2D();
        }
	}
}
