/*
 * Computes a relative strength index of closing prices over Param1 bars, default 14, into series 0
 * of the output model. Initialize seeds the first average gain and loss from the first length
 * price changes and writes zeros for the bars before them. Once past the seed, Calculate updates
 * both averages by smoothing and appends one value per call. The averages live in fields shared by
 * both methods, so Initialize must run before Calculate, and Finalize_ has nothing to do because
 * each value is stored when it is made.
 */
using GARDETOR.Data.Financial;
using System;
using System.Drawing;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// サンプルとしてのＲＳＩ描画
    /// 単なるＲＳＩの例を実装
    /// </summary>
    public sealed class SampleRSI : ChartPlugin,IDisposable
    {
        /// <summary>
        /// Running average gain and loss; Initialize sets their seed and each active Calculate call
        /// smooths them further.
        /// </summary>
        private double ave_gain, ave_loss;

        /// <summary>
        /// テクニカル指標ID
        /// </summary>
        public override int IndicatorId { get { return 999; } }

        /// <summary>
        /// テクニカル指標グループ
        /// </summary>
        public override IndicatorGroup IndicatorGroup { get { return IndicatorGroup.Popular; } }

        /// <summary>
        /// テクニカル指標タイプ(主にオーバレイ表示またはサブグラフ表示)
        /// </summary>
        public override OverlayType OverlayType { get { return OverlayType.ilNone; } }

        /// <summary>
        /// 抽出メソッド名（レポートアイテム部の左横に表示される）
        /// </summary>
        public override string DisplayName { get { return "SRSI"; } }

        /// <summary>
        /// テクニカル指標説明（レポートアイテム部の左横に表示できない場合は名前だけ表示）
        /// </summary>
        public override string Description { get { return "SRSI:SampleRSI"; } }

        /// <summary>
        /// パラメータレンジ
        /// </summary>
        public override int ParamRange { get { return 1; } }

        /// <summary>
        /// パラメータ１
        /// </summary>
        public override float Param1 { get { return 14f; } }

        /// <summary>
        /// パラメータ２
        /// </summary>
        public override float Param2 { get { return 0f; } }

        /// <summary>
        /// パラメータ３
        /// </summary>
        public override float Param3 { get { return 0f; } }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Initialize()
        {
            // data_ must hold at least length + 1 bars, since the loop reads indices up to length.
            int length = (int)this.indicator_.Param1;
            int span = length + 1;

            // Index 0 has no previous bar, so it gets a placeholder 0.
            this.modelinfo_.Values[0].Add(0);
            for (int i = 1; i < span; i++ )
            {
                _HLOCInfo previous = this.data_[i - 1];
                _HLOCInfo current = this.data_[i];

                // A rise adds to gains and a fall adds its size to losses; an unchanged close adds
                // 0 to gains.
                double df = current.Close - previous.Close;
                if (df >= 0)
                    ave_gain += df;
                else
                    ave_loss += -df;

                // With length 14, zeros go in for i = 1 to 13, giving 14 zeros at indices 0 to 13,
                // so the seed RSI becomes index 14.
                if(i < span - 1)
                    this.modelinfo_.Values[0].Add(0);
            }

            // These are simple averages over length changes; for example, gains summing to 7 over
            // 14 changes give 0.5.
            ave_gain /= length;
            ave_loss /= length;

            // If ave_loss is 0 and ave_gain is positive, rs is infinite in double arithmetic and
            // the value below becomes 100.
            double rs = ave_gain / ave_loss;
            
            // Example: ave_gain 0.5 and ave_loss 0.25 give rs 2 and 100 - 100/3, about 66.67,
            // rounded to TAFactory.Decimal places.
            this.modelinfo_.EndValue[0] = Math.Round((100 - (100 / (1 + rs))),TAFactory.Decimal);
            this.modelinfo_.Values[0].Add(this.modelinfo_.EndValue[0]);

        }

        /// <summary>
        /// テクニカル指標でのデータ計算
        /// </summary>
        /// <param name="i">日付順の並びにおける該当アイテムのシーケンス</param>
        /// <param name="current">日付順の並びにおける該当アイテムのデータ値(GEntityInfo)</param>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            int length = (int)this.indicator_.Param1;

            // Active calls start at i = length + 1, the first bar after the seed at index length;
            // nothing here resets trigger_, so it stays true afterwards.
            if(i == length + 1 && this.trigger_ == false)
            {
                this.trigger_ = true;
            }

            // Earlier calls add nothing, since Initialize already filled indices 0 to length.
            if (this.trigger_ == false)
                return;

            double gain = 0;
            double loss = 0;
            double df = current.Close - previous.Close;
            if (df >= 0)
                gain = df;
            else
                loss = -df;

            // Smoothing keeps a weight of length - 1 on the old average: length 14, old 0.5 and
            // gain 1.2 give (6.5 + 1.2) / 14 = 0.55.
            ave_gain = (ave_gain * (length - 1) + gain)/length;
            ave_loss = (ave_loss * (length - 1) + loss)/length;

            
            double rs = ave_gain / ave_loss;
            
            this.modelinfo_.EndValue[0] = Math.Round((100 - (100 / (1 + rs))),TAFactory.Decimal);
            // Values are appended in call order, so index i holds bar i's value when calls arrive
            // for consecutive i.
            this.modelinfo_.Values[0].Add(this.modelinfo_.EndValue[0]);
            
        }

        /// <summary>
        /// 処理最終確定情報
        /// </summary>
        public override void Finalize_()
        {

        }

        /// <summary>
        /// テクニカル指標での描画テンプレート
        /// inicate属性(draw_param.DrawType)は前項のテクニカル指標ID(indicatorid)による描き方
        /// </summary>
        public override MasterDrawTemplate DrawTemplate
        {
            get
            {
                // isAutoScale is not set here; with a non-negative rs the formula keeps values
                // between 0 and 100.
                MasterDrawTemplate master = new MasterDrawTemplate(); 

                ItemTemplate item1 = new ItemTemplate();
                item1.DrawType = DrawType.Line;
                item1.isPrimaryLine = true;
                item1.LabelFormat = "{name}({p1}): {0}"; 
                item1.ColorIfBlackBackground = Color.Magenta;
                item1.ColorIfWhiteBackground = Color.Magenta;

                // value属性１				
                master.ItemTemplates.Add(item1);

                MeasureTemplate measure1 = new MeasureTemplate();

                // Guide lines at 30 and 70 sit inside that 0 to 100 range.
                measure1.MeasureLevel = 30;
                measure1.Color = Color.LightSteelBlue;
                MeasureTemplate measure2 = new MeasureTemplate();

                measure2.MeasureLevel = 70;
                measure2.Color = Color.LightSteelBlue;

                // value属性１				
                master.MeasureLines.Add(measure1);

                master.MeasureLines.Add(measure2);


                return master;
            }
        }
    }
}
