using GARDETOR.Data.Financial;
using System;
using System.Drawing;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// _indicatordesc_
    /// </summary>
    public sealed class _classname_ : ChartPlugin,IDisposable
    {
        /// <summary>
        /// Indicator id (256 and above for plug-ins)
        /// </summary>
        public override int IndicatorId { get { return 999; } }

        public override IndicatorGroup IndicatorGroup { get { return IndicatorGroup.Popular; } }

        /// <summary>
        /// ilNone: drawn in a pane of its own
        /// </summary>
        public override OverlayType OverlayType { get { return OverlayType.ilNone; } }

        public override string DisplayName { get { return "_indicatorname_"; } }

        public override string Description { get { return "_indicatordesc_"; } }

        public override int ParamRange { get { return 990; } }

        public override float Param1 { get { return 991f; } }

        public override float Param2 { get { return 992f; } }

        public override float Param3 { get { return 993f; } }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// One value a bar: the change of the close over Param1 bars (0 until there are enough bars).
        /// </summary>
        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            int length = (int)this.indicator_.Param1;
            double value = (length > 0 && i >= length) ? current.Close - this.data_[i - length].Close : 0;

            this.modelinfo_.EndValue[0] = Math.Round(value, TAFactory.Decimal);
            this.modelinfo_.Values[0].Add(this.modelinfo_.EndValue[0]);
        }

        public override void Finalize_()
        {
        }

        /// <summary>
        /// One line for each series of values
        /// </summary>
        public override MasterDrawTemplate DrawTemplate
        {
            get
            {
                MasterDrawTemplate master = new MasterDrawTemplate();

                master.isAutoScale = true;

                ItemTemplate item1 = new ItemTemplate();
                item1.DrawType = DrawType.Line;
                item1.isPrimaryLine = true;
                item1.LabelFormat = "{name}({p1}): {0}";
                item1.ColorIfBlackBackground = Color.Yellow;
                item1.ColorIfWhiteBackground = Color.Blue;

                master.ItemTemplates.Add(item1);

                return master;
            }
        }
    }
}
