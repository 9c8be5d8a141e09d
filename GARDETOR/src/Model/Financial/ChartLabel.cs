/*
 * Builds the format string for an indicator's chart label from its DisplayName, its parameters and
 * one to three numbered placeholders, chosen by indicator type; TAAdx assigns the result to its
 * ADX line's LabelFormat.
 */
namespace GARDETOR.Model.Financial
{
    using System;
    using GARDETOR.Chart.Windows;
    using GARDETOR.Data.Financial;
    using GARDETOR.Systems;
    using GARDETOR.Systems.System32;


    public sealed class ChartLabel
    {
        public static string Get(IndicatorInfo indicator)
        {
            // Types not named in the switch, and Hl2, keep this default, which shows the name with
            // no parameters.
            string label = StringEx.Add(indicator.DisplayName, ": {0}");
            switch (indicator.Type)
            {
                // Each type in this group shows only Param1 in parentheses and one placeholder
                // {0}; Up differs only by the text "Up " before {0}.
                case IndicatorType.itSMA:
                case IndicatorType.itEMA:
                case IndicatorType.Lra:
                case IndicatorType.Wma:
                case IndicatorType.itADX:
                case IndicatorType.itCCI:
                case IndicatorType.itMomentum:
                case IndicatorType.FuelGauge:
                case IndicatorType.itWpR:
                case IndicatorType.Vma:
                case IndicatorType.itSAR:
                case IndicatorType.Vstop:
                case IndicatorType.Svm:
                    label = StringEx.Add(indicator.DisplayName, "(", indicator.Param1, "): {0}"); break;
                case IndicatorType.Up:
                    label = StringEx.Add(indicator.DisplayName, "(", indicator.Param1, "): Up {0}"); break;
                case IndicatorType.Hl2:
                    label = StringEx.Add(indicator.DisplayName, ": {0}"); break;
                // ROC shows Param1 and Param2 separated by a comma, but still formats a single
                // value.
                case IndicatorType.itROC:
                    label = StringEx.Add(indicator.DisplayName, "(", indicator.Param1.ToString(), "," , indicator.Param2.ToString(), "): {0}"); break;
                // Vr formats two values as {0}|{1}; STO and MFI format three as {0}|{1}|{2}, and
                // their formats end with a trailing space.
                case IndicatorType.Vr:
                    label = StringEx.Add(indicator.DisplayName, "(", indicator.Param1.ToString(), "): {0}|{1}"); break;
                case IndicatorType.itSTO:
                    label = StringEx.Add(indicator.DisplayName, "(", indicator.Param1.ToString(), "," , indicator.Param2.ToString(), "): {0}|{1}|{2} "); break;
                case IndicatorType.itMFI:
                    label = StringEx.Add(indicator.DisplayName, "(", indicator.Param1.ToString(), "): {0}|{1}|{2} "); break;
                // These types show all three parameters, and the single placeholder is appended
                // after the StringEx.Add call.
                case IndicatorType.itMACD:
                case IndicatorType.MacdHG:
                case IndicatorType.CMF:
                case IndicatorType.itAroon:
                case IndicatorType.itIchimoku:
                    label = StringEx.Add(indicator.DisplayName, "(", indicator.Param1, ",", indicator.Param2, ",", indicator.Param3, "): "); label += "{0}"; break;
                // Fs labels its two parameters as %K and %D.
                case IndicatorType.Fs:
                    label = StringEx.Add(indicator.DisplayName, " %K(", indicator.Param1, ")", " %D(", indicator.Param2, "): {0}"); break;
            }
            return label;
        }
    }
}
