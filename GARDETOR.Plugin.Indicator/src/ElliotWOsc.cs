/*
 * Produces a single histogram series equal to the fast simple moving average minus the slow one
 * over closing prices, with default periods 5 and 35. Initialize obtains both averages, Calculate
 * reads them at the bar index it is given and appends one rounded difference per call to the
 * histogram list, and Finalize_ hands that list to the output model with its last entry as the end
 * value. Calculate needs Initialize first because it reads both averages at the same index i.
 */
using GARDETOR.Data.Financial;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// エリオット差分の作成
    /// </summary>
    public sealed class ElliotWOsc : ChartPlugin,IDisposable
    {
        private TAmodelInfo FasterSmaModel, SlowerSmaModel;
        /// <summary>
        /// Holds one entry per Calculate call, in call order, so positions line up with the indices
        /// passed to Calculate when those start at zero and step by one.
        /// </summary>
        private List<double> histogram;

        public ElliotWOsc() 
        {
            histogram = new List<double>();
            this.modelinfo_ = new TAmodelInfo();
        }

        /// <summary>
        /// テクニカル指標ID
        /// </summary>
        public override int IndicatorId { get { return 258; } }

        /// <summary>
        /// テクニカル指標グループ
        /// </summary>
        public override IndicatorGroup IndicatorGroup { get { return IndicatorGroup.Favorite; } }

        /// <summary>
        /// テクニカル指標タイプ(主にオーバレイ表示またはサブグラフ表示)
        /// </summary>
        public override OverlayType OverlayType { get { return OverlayType.ilNone; } }

        /// <summary>
        /// 抽出メソッド名（レポートアイテム部の左横に表示される）
        /// </summary>
        public override string DisplayName { get { return "EWOsc"; } }

        /// <summary>
        /// テクニカル指標説明（レポートアイテム部の左横に表示できない場合は名前だけ表示）
        /// </summary>
        public override string Description { get { return "EWOsc:Elliot Wave Osc."; } }

        /// <summary>
        /// パラメータレンジ
        /// </summary>
        public override int ParamRange { get { return 2; } }

        /// <summary>
        /// パラメータ１
        /// </summary>
        public override float Param1 { get { return 5f; } }

        /// <summary>
        /// パラメータ２
        /// </summary>
        public override float Param2 { get { return 35f; } }

        /// <summary>
        /// パラメータ３
        /// </summary>
        public override float Param3 { get { return 0f; } }

        public override void Dispose()
        {
            base.Dispose();
        }
        /// <summary>
        /// The fast and slow simple moving averages of the closing price, over Param1 and Param2
        /// bars.
        /// </summary>
        public override void Initialize()
        {
            this.Create(new TASma(), TAfield.tfClose);
            this.FasterSmaModel = this.GetMovingAvg(this.indicator_.Param1);
            this.SlowerSmaModel = this.GetMovingAvg(this.indicator_.Param2);
        }

        /// <summary>
        /// テクニカル指標でのデータ計算
        /// </summary>
        /// <param name="i">日付順の並びにおける該当アイテムのシーケンス</param>
        /// <param name="current">日付順の並びにおける該当アイテムのデータ値(GEntityInfo)</param>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            // Both averages are read at the same index, so each must have a value at every i that
            // Calculate receives.
            double f = FasterSmaModel.Values[0][i];
            double s = SlowerSmaModel.Values[0][i];
            // A zero slow average yields 0 rather than the raw fast value, and still adds an entry
            // so later positions stay aligned with i.
            if (s == 0)
            {
                histogram.Add(0);
                return;
            }

            // Example: fast 10.55 and slow 10.20 give 0.35, rounded to TAFactory.Decimal places;
            // positive bars mean the fast average is above the slow one.
            histogram.Add(Math.Round(f - s,TAFactory.Decimal));
        }

        /// <summary>
        /// 処理最終確定情報
        /// </summary>
        public override void Finalize_()
        {
            // Clearing before Add leaves the histogram as the only series, at index 0.
            this.modelinfo_.Clear();
            this.modelinfo_.Add(histogram);
            // The end value is the newest difference, the result of the last Calculate call.
            this.modelinfo_.EndValue[0] = histogram[histogram.Count -1];
        }

        /// <summary>
        /// テクニカル指標での描画テンプレート
        /// inicate属性(draw_param.DrawType)は前項のテクニカル指標ID(indicatorid)による描き方
        /// </summary>
        public override MasterDrawTemplate DrawTemplate
        {
            get
            {
                MasterDrawTemplate master = new MasterDrawTemplate();

                // Auto-scale lets the bars follow the size of the differences, which grows with
                // the price level.
                master.isAutoScale = true;

                ItemTemplate item1 = new ItemTemplate();
                // Bars rather than a line make the sign of each difference stand out against the
                // zero level added below.
                item1.DrawType = DrawType.Histogram;
                item1.isPrimaryLine = true;
                item1.LabelFormat = "{name}({p1},{p2}): {0}"; 
                item1.ColorIfBlackBackground = Color.Red;
                item1.ColorIfWhiteBackground = Color.Red;

                // value属性１				
                master.ItemTemplates.Add(item1);

                MeasureTemplate measure1 = new MeasureTemplate();

                // The level at 0 marks where the fast and slow averages cross.
                measure1.MeasureLevel = 0;
                measure1.Color = Color.LightSteelBlue;

                // value属性１				
                master.MeasureLines.Add(measure1);

                return master;
            }
        }
    }
}
