/*
 * Picks the per-bar input value for a moving-average style model, either from another model in the
 * TAmodeler or from one price field of the bar data. Assign, or the TAmodel and ParentId setters,
 * resolve the parent model by id and cache it in chartmodel_. getData_ then reads from that cached
 * model or from the bars.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GARDETOR.Model.Financial
{
	[ComVisible(false)]
	public class MAvgModel:ChartModel,IDisposable
	{  
		private TAmodeler tamodel_;
		private int parentid_=-1;
		private IChartModel  chartmodel_ ;
		protected GARDETOR.Data.Financial.TAfield field_;

		public void Assign(TAmodeler model,int ParentId)
		{
            modelinfo_ = new GARDETOR.Data.Financial.TAmodelInfo();
			tamodel_=model;
			parentid_=ParentId;
            // Ids -1 and 1 skip the parent lookup, which leaves the bar data as the source.
            if (tamodel_ != null && parentid_ != -1 && parentid_ != 1)
            {
                chartmodel_ = (tamodel_[parentid_]);
            }
        }
		public TAmodeler TAmodel
		{
			set
			{
				 tamodel_=value;
                 modelinfo_ = new GARDETOR.Data.Financial.TAmodelInfo();
                 if (tamodel_ != null && parentid_ != -1 && parentid_ != 1)
                     chartmodel_ = (tamodel_[parentid_]);
			}
		}
		public int ParentId
		{
			set
			{
				// The parent is resolved here only if tamodel_ is already set, and the TAmodel
				// setter resolves it as well, so the two setters can be called in either order.
				parentid_=value;			
				if (tamodel_ != null && parentid_ != -1 && parentid_ != 1)
					chartmodel_ = (tamodel_[parentid_]);
			}
		}
		public GARDETOR.Data.Financial.TAfield Field
		{
			set
			{
				this.field_=value;
			}
		}
        protected double getData_(int i)
        {

            if (tamodel_ != null && parentid_ != -1 && parentid_!=1)
            {
                // A parent id with no resolved model, or a parent with zero dimensions, yields 0.
                // Otherwise only the parent's first value series is read.
                if (chartmodel_ == null)
                    return 0;

                GARDETOR.Data.Financial.TAmodelInfo mInfo_ = chartmodel_.ModelInfo;
                if (mInfo_.Dimension > 0)
                    return mInfo_.Values[0][i];
                else
                    return 0;
            }
            // Any field other than open, high, low or close falls back to volume.
            GARDETOR.Data.Financial._HLOCInfo hlocinfo_ = data_[i];
			if(field_==GARDETOR.Data.Financial.TAfield.tfOpen) 
                return hlocinfo_.Open;
			if(field_==GARDETOR.Data.Financial.TAfield.tfHigh) 
                return hlocinfo_.High;
			if(field_==GARDETOR.Data.Financial.TAfield.tfLow) 
                return hlocinfo_.Low;
			if(field_==GARDETOR.Data.Financial.TAfield.tfClose) 
                return hlocinfo_.Close;
			return hlocinfo_.Volume;
		}

		
		public override void Initialize()
		{
        }


        public override void Calculate(int i, GARDETOR.Data.Financial._HLOCInfo previous, GARDETOR.Data.Financial._HLOCInfo current, GARDETOR.Data.Financial._HLOCInfo next)
       {
        } 


		public override void Finalize_()
		{
		}
		

	}
}
