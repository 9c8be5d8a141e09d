/*
 * Computes a Parabolic SAR series over price bars and returns it as an orange, circle-marker
 * overlay plot. Initialize seeds the extreme point and the SAR from the first bar's low. The
 * factor starts at Param1, and the trend starts short because islong defaults to false. Calculate
 * is then called for each bar. Once triggered, it appends one SAR value per bar to
 * modelinfo_.Values[0] and mirrors it in EndValue[0]. Create passes the data and indicator to the
 * base Initialize before building the plot.
 */
using System;
using GARDETOR.Chart;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using System.Drawing;

namespace GARDETOR.Model.Financial
{
    public sealed class TASar : ChartModel, ITrendModel
    {
        private bool islong;
        private double pEP;
        private double rEP;
        private double pSAR;
        private double factor;

        public TASar()
        {
            indicatortype_ = IndicatorType.itSAR;
        }

        public override void  Initialize()
        {
 	        float af = indicator_.Param1;
            // The first bar gets a 0 placeholder, which the plot hides because DrawZeroValue is
            // false.
            modelinfo_.Values[0].Add(0);
            modelinfo_.EndValue[0] = 0;
            pEP = data_[0].Low;
            rEP = pEP;
            pSAR = pEP;
            factor = af;
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            float af = indicator_.Param1;
            float af_top = indicator_.Param2;

            // Index 0 is never computed, since Initialize already filled it. The trigger is set at
            // index 1 and stays set.
            if (i == 1 && !trigger_)
                trigger_ = true;

            if (!trigger_) return; // dont start at first index

            // This is the standard SAR step. For example, pSAR 10, pEP 12 and factor 0.02 give 10
            // + 0.02 * 2 = 10.04, rounded to TAFactory.Decimal places.
            double sar = System.Math.Round(pSAR + factor * (pEP - pSAR),TAFactory.Decimal);

            // A reversal happens when the close reaches the SAR: at or above it while short, or at
            // or below it while long.
            if (!islong && sar <= current.Close || islong && sar >= current.Close)
            {
                islong = (!islong && sar <= current.Close) ? true : false;

                factor = af;
                // On reversal the new SAR is the old extreme point, the factor resets to Param1,
                // and the extreme restarts from this bar's high when long or its low when short.
                pSAR = rEP;
                pEP = islong ? current.High : current.Low;
                rEP = islong ? current.High : current.Low;

                this.modelinfo_.EndValue[0] = pSAR;
                modelinfo_.Values[0].Add(pSAR);
            }
            else
            {
                if (islong)
                {
                    // While long, the SAR may not sit above either bar's low. For example, sar
                    // 10.5 with lows 10.2 and 10.4 becomes 10.2.
                    if (sar > previous.Low || sar > current.Low) sar = Math.Min(previous.Low, current.Low);
                    // The factor grows by Param1 only on a new extreme.
                    if (current.High > pEP) factor += af;
                    pEP = (current.High > pEP) ? current.High : pEP;
                    rEP = (current.High > rEP) ? current.High : rEP;
                }
                else
                {
                    if (sar < previous.High || sar < current.High) sar = Math.Max(previous.High, current.High);
                    if (current.Low < pEP) factor += af;
                    pEP = (current.Low < pEP) ? current.Low : pEP;
                    rEP = (current.Low < rEP) ? current.Low : rEP;
                }

                
                // The factor is capped at Param2. With steps of 0.02 and a cap of 0.2, it stops
                // growing after nine new extremes.
                factor = factor >= af_top ? af_top : factor;
                pSAR = sar;

                this.modelinfo_.EndValue[0] = pSAR;
                modelinfo_.Values[0].Add(pSAR);
            }
        }

        public override void Finalize_()
        {

        }

        private bool isBlack_(Color c)
        {
            if (c.A == 255 && c.R == 0 && c.G == 0 && c.B == 0)
                return true;
            else
                return false;
        }

        public IPlot[] Create(ChartData data, IndicatorInfo indicator)
        {
            this.Initialize(data, indicator);

            Color c = Color.Orange;

            Marker m = new Marker(Marker.MarkerType.Circle, 2, c);
            PointPlot result = new PointPlot();
            result.ID = indicator.UniqueId;
            result.isPrimary = true;
            result.isOverlay = true;
            result.DrawZeroValue = false;
            result.Marker = m;
            result.Color = c;
            result.LabelColor = c;
            result.LabelFormat = ChartLabel.Get(indicator);
            // Name, label and ordinate data come from ChartData[0], not from the data argument.
            result.Name = ChartData[0].Name;
            result.Label = ChartData[0].Label;
            result.OrdinateData = ChartData[0].OrdinateData;

            return new PointPlot[] { result };
        }
    }
}
