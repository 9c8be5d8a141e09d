/*
 * Supplies a two-line chart indicator built from a fast and a slow simple moving average of
 * closing prices, with default periods 5 and 35. Initialize obtains both averages from the base
 * plugin, Calculate does no per-bar work, and Finalize_ copies each average's values into the
 * output model as its own series, with the last value of each as its end value. DrawTemplate draws
 * the first item as the yellow primary line and the second as a teal line, so the order of the Add
 * calls in Finalize_ must match the order of the item templates.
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
    public sealed class ElliotOsc : ChartPlugin,IDisposable
    {
        /// <summary>
        /// Set in Initialize and read in Finalize_, so Initialize must run first or Finalize_
        /// dereferences null.
        /// </summary>
        private TAmodelInfo FasterSmaModel, SlowerSmaModel;

        public ElliotOsc()
        {
            this.modelinfo_ = new TAmodelInfo(2);
        }

        /// <summary>
        /// テクニカル指標ID
        /// </summary>
        public override int IndicatorId { get { return 257; } }

        /// <summary>
        /// テクニカル指標グループ
        /// </summary>
        public override IndicatorGroup IndicatorGroup { get{ return IndicatorGroup.Favorite; } }

        /// <summary>
        /// テクニカル指標タイプ(主にオーバレイ表示またはサブグラフ表示)
        /// </summary>
        public override OverlayType OverlayType { get { return OverlayType.ilNone; } }

        /// <summary>
        /// 抽出メソッド名（レポートアイテム部の左横に表示される）
        /// </summary>
        public override string DisplayName { get { return "EOsc"; } }

        /// <summary>
        /// テクニカル指標説明（レポートアイテム部の左横に表示できない場合は名前だけ表示）
        /// </summary>
        public override string Description { get { return "EOsc:Elliot Osc(illator)"; } }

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
            // Registers the SMA calculation on the close field before GetMovingAvg is asked for
            // the two periods.
            this.Create(new TASma(), TAfield.tfClose);
            // The configured Param1 gives the fast period and Param2 the slow one; swapping them
            // swaps which line is yellow and which is teal.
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
            
        }

        /// <summary>
        /// 処理最終確定情報
        /// </summary>
        public override void Finalize_()
        {
            // Clearing first keeps the series count at two on every call; after it, index 0 is the
            // fast line and index 1 the slow line.
            this.modelinfo_.Clear();
            this.modelinfo_.Add(FasterSmaModel.Values[0].List);
            // Each end value is the last element of its list; for example, a list of 200 averages
            // gives element 199.
            this.modelinfo_.EndValue[0] = FasterSmaModel.Values[0][FasterSmaModel.Values[0].List.Count -1];
            
            this.modelinfo_.Add(SlowerSmaModel.Values[0].List);
            this.modelinfo_.EndValue[1] = SlowerSmaModel.Values[0][SlowerSmaModel.Values[0].List.Count - 1];
        }

        /// <summary>
        /// テクニカル指標での描画テンプレート
        /// inicate属性(draw_param.DrawType)は前項のテクニカル指標ID(indicatorid)による描き方
        /// </summary>
        public override MasterDrawTemplate DrawTemplate
        {
            get
            {
                // A new template is built on each get, so a caller that changes it does not affect
                // later reads.
                MasterDrawTemplate master = new MasterDrawTemplate(); 

                // Auto-scale is on because both averages follow the price level rather than a
                // fixed band.
                master.isAutoScale = true;

                ItemTemplate item1 = new ItemTemplate();
                item1.DrawType = DrawType.Line;
                item1.isPrimaryLine = true;
                item1.LabelFormat = "{name}({p1}): {0}"; 
                item1.ColorIfBlackBackground = Color.Yellow;
                item1.ColorIfWhiteBackground = Color.Yellow;

                // value属性１				
                master.ItemTemplates.Add(item1);

                ItemTemplate item2 = new ItemTemplate();
                item2.DrawType = DrawType.Line;
                // Only the first item is primary; the slow line is marked secondary.
                item2.isPrimaryLine = false;
                item2.LabelFormat = "({p2}): {0}"; 
                item2.ColorIfBlackBackground = Color.Teal;
                item2.ColorIfWhiteBackground = Color.Teal;

                // value属性２				
                master.ItemTemplates.Add(item2);

                return master;
            }
        }
    }
}
