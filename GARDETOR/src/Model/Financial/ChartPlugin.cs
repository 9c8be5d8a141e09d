/*
 * Abstract base for chart indicators. Subclasses supply fixed metadata and a draw template, and
 * may attach a moving-average model through Create. GetMovingAvg runs that model over the
 * inherited data_, and Dispose releases it.
 */
using System;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
	public abstract class ChartPlugin:ChartModel,IChartPlugin
	{
		public abstract int IndicatorId{get;}
		public abstract IndicatorGroup IndicatorGroup{get;}
		public abstract GARDETOR.Data.Financial.OverlayType OverlayType{get;}
		public abstract string DisplayName{get;}
		public abstract string Description{get;}
		public abstract int ParamRange{get;}
		public abstract float Param1{get;}
		public abstract float Param2{get;}
		public abstract float Param3{get;}
		public abstract MasterDrawTemplate DrawTemplate{get;}
		
		IMAvgModel mavgmodel_;

		/// <summary>
		/// Call this before GetMovingAvg, or that call has no model to run. The given field is set
		/// on the model here, before it is ever used.
		/// </summary>
		protected void Create(IMAvgModel mavgmodel, GARDETOR.Data.Financial.TAfield field)
		{
			mavgmodel_=mavgmodel;
			mavgmodel_.Field=field;
		}

		/// <summary>
		/// Param1 is truncated to an int period, so 20.7 gives 20. If Create was never called, an
		/// empty TAmodelInfo comes back.
		/// </summary>
		protected GARDETOR.Data.Financial.TAmodelInfo GetMovingAvg(float Param1)
		{
			if(mavgmodel_!=null){return ((IChartBase)mavgmodel_).GetModelInfo(data_, (int)Param1, 0, 0, System.DateTime.Now, 0, GARDETOR.Data.Financial.DataPeriod.dpDaily, false);}
			return new GARDETOR.Data.Financial.TAmodelInfo();
		}

		public override void Dispose()
		{
			// Nulling the reference after disposal keeps a second Dispose call from disposing the
			// model again.
			if(mavgmodel_!=null){mavgmodel_.Dispose();mavgmodel_=null;}	
			base.Dispose();
		}
	}
}
