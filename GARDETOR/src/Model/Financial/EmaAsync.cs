/*
 * Computes an exponential moving average over a series of price bars or plain numbers and returns
 * it in a TAmodelInfo. Both Get overloads seed the average with the simple mean of the first day
 * values, then step through the remaining values with weight alpha = 2/(day+1), rounding each step
 * to TAFactory.Decimal places. EndValue[0] ends up holding the last computed value. When generate
 * is true, Values[0] collects the series, and the bar overload can drop points dated outside a
 * zoom window.
 */
namespace GARDETOR.Model.Financial {
    using GARDETOR.Data.Financial;
    using System;
    using System.Collections.Generic;
    [Serializable]
    internal sealed class EmaAsync {
        /// <summary>
        /// list must hold at least day bars, because the seeding loop reads list[0] through
        /// list[day-1]. Any field not matched in the switches falls back to Volume.
        /// </summary>
        public TAmodelInfo Get(TAfield field, List<_HLOCInfo> list, int day, bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom) {
            DateTime startdate;
            // With a daily DataPeriod the zoom window is the Period_range days ending at Dateend;
            // otherwise its start comes from the list itself.
            if ((dp == DataPeriod.dpDaily)) {
                startdate = Dateend.AddDays(((double)(-Period_range)));
            }
            else {
                startdate = TAmodelEx.GetDate(list);
            }
            TAmodelInfo modelinfo = new TAmodelInfo();
            // Smoothing weight from the period: day 9 gives span 10 and alpha 0.2. span is a
            // double, so this is not integer division.
            double span = (day + 1);
            double alpha = (2 / span);
            if (generate) {
                int i;
                // Pads Values[0] with a zero for each of the first day-1 bars. When nothing is
                // filtered out, each stored value then sits at the same index as its bar.
                for (i = 0; (i < (day - 1)); i = (i + 1)) {
                    DateTime date = list[i].Date;
                    // Without zoom every bar is kept; with zoom, only bars dated from startdate to
                    // Dateend inclusive are recorded.
                    if (((isZoom == false) || ((date >= startdate) && (date <= Dateend)))) {
                        modelinfo.Values[0].Add(0);
                    }
                }
            }
            double sum = 0;
            int j;
            for (j = 0; (j < day); j = (j + 1)) {
                _HLOCInfo hinfo = list[j];
                switch (field) {
                    case TAfield.tfOpen:
                        sum = (sum + hinfo.Open);
                        break;
                    case TAfield.tfHigh:
                        sum = (sum + hinfo.High);
                        break;
                    case TAfield.tfLow:
                        sum = (sum + hinfo.Low);
                        break;
                    case TAfield.tfClose:
                        sum = (sum + hinfo.Close);
                        break;
                    case TAfield.tfHiLoAvg:
                        sum = (sum + Math.Round(((hinfo.High + hinfo.Low) / 2), TAFactory.Decimal));
                        break;
                    default:
                        sum = (sum + hinfo.Volume);
                        break;
                }
            }
            // The seed stays unrounded for the first recursive step; only the copy stored in
            // Values is rounded.
            double ema = (sum / day);
            if (generate) {
                DateTime date = list[(day - 1)].Date;
                if (((isZoom == false) || ((date >= startdate) && (date <= Dateend)))) {
                    modelinfo.Values[0].Add(Math.Round(ema, TAFactory.Decimal));
                }
            }
            for (j = day; (j < list.Count); j = (j + 1)) {
                _HLOCInfo hinfo = list[j];
                double value = 0;
                switch (field) {
                    case TAfield.tfOpen:
                        value = hinfo.Open;
                        break;
                    case TAfield.tfHigh:
                        value = hinfo.High;
                        break;
                    case TAfield.tfLow:
                        value = hinfo.Low;
                        break;
                    case TAfield.tfClose:
                        value = hinfo.Close;
                        break;
                    case TAfield.tfHiLoAvg:
                        value = Math.Round(((hinfo.High + hinfo.Low) / 2), TAFactory.Decimal);
                        break;
                    default:
                        value = hinfo.Volume;
                        break;
                }
                // New EMA = previous + alpha × (value − previous), then rounded. With day 3 (alpha
                // 0.5), closes 2, 4, 6 give a seed of 4, and a next close of 8 gives 4 + 0.5 × 4 =
                // 6.
                double next = (Math.Round((((value - ema) * alpha) + ema), TAFactory.Decimal));
                // Overwritten on every step, so it finishes holding the last bar's average. When
                // list has no more than day bars, this loop does not run and EndValue[0] is not
                // assigned here.
                modelinfo.EndValue[0] = next;
                if (generate) {
                    DateTime date = list[j].Date;
                    if (((isZoom == false) || ((date >= startdate) && (date <= Dateend)))) {
                        modelinfo.Values[0].Add(next);
                    }
                }
                ema = next;
            }
            return modelinfo;
        }
        /// <summary>
        /// Same averaging over plain numbers, with no zero padding and no date filter. The seed is
        /// rounded before use, and when generate is true Values[0] gets Count - day + 1 entries,
        /// starting with the seed.
        /// </summary>
        public TAmodelInfo Get(List<double> valuelist, int day, bool generate) {
            TAmodelInfo modelinfo = new TAmodelInfo();
            double span = (day + 1);
            double alpha = (2 / span);
            double sum = 0;
            int i;
            for (i = 0; (i < day); i = (i + 1)) {
                sum = (sum + valuelist[i]);
            }
            double ema = Math.Round((sum / day), TAFactory.Decimal);
            if (generate) {
                modelinfo.Values[0].Add(ema);
            }
            for (i = day; (i < valuelist.Count); i = (i + 1)) {
                double value = valuelist[i];
                double next = (Math.Round((((value - ema) * alpha) + ema), TAFactory.Decimal));
                modelinfo.EndValue[0] = next;
                if (generate) {
                    modelinfo.Values[0].Add(next);
                }
                ema = next;
            }
            return modelinfo;
        }
    }
}
