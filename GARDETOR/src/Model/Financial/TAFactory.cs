/*
 * Turns an indicator description into a chart model object. The second constructor builds one
 * model through getModel_, attaches the indicator and price bars to it, and exposes it through
 * Model. The first constructor only stores a TAmodeler, which GetEndValue hands to getModel_ for a
 * throwaway model on each call and which Dispose disposes. Only the SMA and EMA cases use the
 * modeler, passing it with the indicator's ParentId to the average model's Assign. Custom types
 * are looked up in whatever IndicatorEx indicatorEx_ holds when getModel_ runs.
 */
using System.Collections.Generic;

using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Builds the chart model matching an indicator's type.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TAFactory : ITAFactory, System.IDisposable
    {
        /// <summary>
        /// Set only by the first constructor and null otherwise, which is why Dispose checks it
        /// before disposing.
        /// </summary>
        TAmodeler tamodel_;
        /// <summary>
        /// Set only by the second constructor, so Model returns null for a factory built with the
        /// first one.
        /// </summary>
        IChartModel model_;
        /// <summary>
        /// The default instance serves custom lookups for a factory made with the first
        /// constructor; the second constructor replaces it with the caller's.
        /// </summary>
        IndicatorEx indicatorEx_ = new IndicatorEx();

        public TAFactory(TAmodeler tamodel) { tamodel_ = tamodel; }

        /// <summary>
        /// Number of decimal places indicator values are rounded to.
        /// </summary>
        public static int Decimal { get { return 4; } }

        /// <summary>
        /// The factory built by this constructor holds no TAmodeler, so Dispose does nothing for
        /// it.
        /// </summary>
        public TAFactory(IndicatorEx indicatorEx, IndicatorInfo indicator, List<_HLOCInfo> data, TAmodeler model)
        {
            // Must be assigned before getModel_ runs, because a custom indicator is fetched from
            // indicatorEx_ inside that call.
            indicatorEx_ = indicatorEx;
            model_ = getModel_(indicator, model);
            // The indicator and data are attached only after the model exists, for built-in and
            // custom types alike.
            model_.IndicatorInfo = indicator;
            model_.Data = data;
        }

        /// <summary>
        /// Customized indicators come from indicatorEx_ by id. Unknown types fall back to a volume
        /// model.
        /// </summary>
        private IChartModel getModel_(IndicatorInfo indicator, TAmodeler tamodel)
        {
            IChartModel model = null;
            // The stored integer type is cast to the enum; a value matching no listed case reaches
            // the default branch.
            IndicatorType it = (IndicatorType)indicator.Type;
            if (it == IndicatorType.itCustom)
            {
                model = indicatorEx_.GetModel(indicator.Id);
            }
            else
            {
                switch (it)
                {
                    case IndicatorType.itVolume: model = new TAVolume(); break;
                    case IndicatorType.itPrice: model = new TAPrice(); break;
                    case IndicatorType.itOBV: model = new TAObv(); break;
                    case IndicatorType.itMomentum: model = new TAMomentum(); break;
                    case IndicatorType.itBollinger: model = new TABollinger(); break;
                    case IndicatorType.itChannel: model = new TAChannel(); break;
                    case IndicatorType.itROC: model = new TARoc(); break;
                    case IndicatorType.itATR: model = new TAAtr(); break;

                    case IndicatorType.itSMA:
                        // Once the field is chosen, Assign receives the modeler and ParentId; of
                        // all the types, only the two moving averages get this step.
                        model = new TASma();
                        // ChildId picks the price field for the average. 5 and any value above 4
                        // other than 6 select Median, and 0 keeps the model's default field.
                        if (indicator.ChildId > 0)
                        {
                            switch (indicator.ChildId)
                            {
                                case 1: ((IMAvgModel)model).Field = TAfield.tfOpen; break;
                                case 2: ((IMAvgModel)model).Field = TAfield.tfHigh; break;
                                case 3: ((IMAvgModel)model).Field = TAfield.tfLow; break;
                                case 4: ((IMAvgModel)model).Field = TAfield.tfClose; break;
                                case 6: ((IMAvgModel)model).Field = TAfield.OCO; break;
                                default: ((IMAvgModel)model).Field = TAfield.tfHiLoAvg; break;
                            }
                        }
                        ((IMAvgModel)model).Assign(tamodel, indicator.ParentId);
                        break;

                    case IndicatorType.itEMA:
                        model = new TAEma();
                        // Same ChildId mapping as the SMA case, for example ChildId 2 gives tfHigh
                        // and ChildId 5 gives tfHiLoAvg.
                        if (indicator.ChildId > 0)
                        {
                            switch (indicator.ChildId)
                            {
                                case 1: ((IMAvgModel)model).Field = TAfield.tfOpen; break;
                                case 2: ((IMAvgModel)model).Field = TAfield.tfHigh; break;
                                case 3: ((IMAvgModel)model).Field = TAfield.tfLow; break;
                                case 4: ((IMAvgModel)model).Field = TAfield.tfClose; break;
                                case 6: ((IMAvgModel)model).Field = TAfield.OCO; break;
                                default: ((IMAvgModel)model).Field = TAfield.tfHiLoAvg; break;
                            }
                        }
                        ((IMAvgModel)model).Assign(tamodel, indicator.ParentId);
                        break;

                    case IndicatorType.itRSI: model = new TARsi(); break;
                    case IndicatorType.itMFI: model = new TAMfi(); break;
                    case IndicatorType.itSTO: model = new TASto(); break;
                    case IndicatorType.itMACD: model = new TAMacd(); break;
                    case IndicatorType.itPPO: model = new TAPpo(); break;
                    case IndicatorType.itPVO: model = new TAPvo(); break;
                    case IndicatorType.itADX: model = new TAAdx(); break;
                    case IndicatorType.itCCI: model = new TACci(); break;
                    case IndicatorType.itSAR: model = new TASar(); break;
                    case IndicatorType.itSDenv: model = new TASDenv(); break;
                    case IndicatorType.itQstick: model = new TAqstick(); break;
                    case IndicatorType.itWpR: model = new TAWpR(); break;
                    case IndicatorType.itAccDist: model = new TAAccDist(); break;
                    case IndicatorType.itChaikinOsc: model = new TAChaikinOsc(); break;
                    case IndicatorType.itAroon: model = new TAAroon(); break;
                    case IndicatorType.itAroonOsc: model = new TAAroonOsc(); break;
                    case IndicatorType.itIchimoku: model = new TAIchimoku(); break;

                    // Built-in types with no case of their own, such as any added later to the
                    // enum, also land here.
                    default: model = new TAVolume(); break;
                }
            }
            return model;
        }

        /// <summary>
        /// Only the modeler from the first constructor is disposed; model_ and indicatorEx_ are
        /// left alone.
        /// </summary>
        public void Dispose() { if (tamodel_ != null)tamodel_.Dispose(); }

        public IChartModel Model { get { return model_; } }

        /// <summary>
        /// Makes a new model on each call, using the modeler from the first constructor, and
        /// returns only the end values for the three parameters.
        /// </summary>
        public double[] GetEndValue(IndicatorInfo indicator, List<_HLOCInfo> data)
        {
            // The three parameters are read from the indicator and passed unchanged to the model's
            // GetEndValue.
            float prm1 = indicator.Param1;
            float prm2 = indicator.Param2;
            float prm3 = indicator.Param3;

            // The empty array is only a starting value; it is always replaced by the model's
            // result.
            double[] result = new double[0];
            // The temporary model is not stored in model_, so Model is unaffected, and the
            // indicator and data are never assigned to it; data goes straight to GetEndValue
            // instead.
            IChartModel tmp_model = getModel_(indicator, tamodel_);
            result = tmp_model.GetEndValue(data, prm1, prm2, prm3);
            return result;
        }
    }
}
