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
        TAmodeler tamodel_;
        IChartModel model_;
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
            indicatorEx_ = indicatorEx;
            model_ = getModel_(indicator, model);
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
            IndicatorType it = (IndicatorType)indicator.Type;
            if (it == IndicatorType.CUSTOMIZED)
            {
                model = indicatorEx_.GetModel(indicator.Id);
            }
            else
            {
                switch (it)
                {
                    case IndicatorType.VOLUME: model = new TAVolume(); break;
                    case IndicatorType.PRICE: model = new TAPrice(); break;
                    case IndicatorType.OBV: model = new TAObv(); break;
                    case IndicatorType.MOMENTUM: model = new TAMomentum(); break;
                    case IndicatorType.BOLLINGER: model = new TABollinger(); break;
                    case IndicatorType.CHANNEL: model = new TAChannel(); break;
                    case IndicatorType.ROC: model = new TARoc(); break;
                    case IndicatorType.ATR: model = new TAAtr(); break;

                    case IndicatorType.SMA:
                        model = new TASma();
                        // ChildId picks the price field for the average. 5 and any value above 4
                        // other than 6 select Median, and 0 keeps the model's default field.
                        if (indicator.ChildId > 0)
                        {
                            switch (indicator.ChildId)
                            {
                                case 1: ((IMAvgModel)model).Field = TAfield.Open; break;
                                case 2: ((IMAvgModel)model).Field = TAfield.High; break;
                                case 3: ((IMAvgModel)model).Field = TAfield.Low; break;
                                case 4: ((IMAvgModel)model).Field = TAfield.Close; break;
                                case 6: ((IMAvgModel)model).Field = TAfield.OCO; break;
                                default: ((IMAvgModel)model).Field = TAfield.Median; break;
                            }
                        }
                        ((IMAvgModel)model).Assign(tamodel, indicator.ParentId);
                        break;

                    case IndicatorType.EMA:
                        model = new TAEma();
                        if (indicator.ChildId > 0)
                        {
                            switch (indicator.ChildId)
                            {
                                case 1: ((IMAvgModel)model).Field = TAfield.Open; break;
                                case 2: ((IMAvgModel)model).Field = TAfield.High; break;
                                case 3: ((IMAvgModel)model).Field = TAfield.Low; break;
                                case 4: ((IMAvgModel)model).Field = TAfield.Close; break;
                                case 6: ((IMAvgModel)model).Field = TAfield.OCO; break;
                                default: ((IMAvgModel)model).Field = TAfield.Median; break;
                            }
                        }
                        ((IMAvgModel)model).Assign(tamodel, indicator.ParentId);
                        break;

                    case IndicatorType.RSI: model = new TARsi(); break;
                    case IndicatorType.MFI: model = new TAMfi(); break;
                    case IndicatorType.STO: model = new TASto(); break;
                    case IndicatorType.MACD: model = new TAMacd(); break;
                    case IndicatorType.PPO: model = new TAPpo(); break;
                    case IndicatorType.PVO: model = new TAPvo(); break;
                    case IndicatorType.ADX: model = new TAAdx(); break;
                    case IndicatorType.CCI: model = new TACci(); break;
                    case IndicatorType.SAR: model = new TASar(); break;
                    case IndicatorType.ENV: model = new TASDenv(); break;
                    case IndicatorType.QSTICK: model = new TAqstick(); break;
                    case IndicatorType.w_R: model = new TAWpR(); break;
                    case IndicatorType.ACCDIST: model = new TAAccDist(); break;
                    case IndicatorType.CHAIKNOSC: model = new TAChaikinOsc(); break;
                    case IndicatorType.AROON: model = new TAAroon(); break;
                    case IndicatorType.AROONOSC: model = new TAAroonOsc(); break;
                    case IndicatorType.ICHIMOKU: model = new TAIchimoku(); break;

                    default: model = new TAVolume(); break;
                }
            }
            return model;
        }

        public void Dispose() { if (tamodel_ != null)tamodel_.Dispose(); }

        public IChartModel Model { get { return model_; } }

        /// <summary>
        /// Makes a new model on each call, using the modeler from the first constructor, and
        /// returns only the end values for the three parameters.
        /// </summary>
        public double[] GetEndValue(IndicatorInfo indicator, List<_HLOCInfo> data)
        {
            float prm1 = indicator.Param1;
            float prm2 = indicator.Param2;
            float prm3 = indicator.Param3;

            double[] result = new double[0];
            IChartModel tmp_model = getModel_(indicator, tamodel_);
            result = tmp_model.GetEndValue(data, prm1, prm2, prm3);
            return result;
        }
    }
}
