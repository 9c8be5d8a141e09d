/*
 * Computes a money flow index and draws it on a fixed 0 to 100 scale. Two paths do the same work.
 * Calculate collects per-bar positive and negative flows into posMF and negMF, and Finalize_
 * averages them and writes the index into modelinfo_. GetModelInfo and GetEndValue instead call
 * get_, which recomputes everything from the list they are given. In both paths each bar's flow is
 * its typical price times volume, counted as positive when it exceeds the previous bar's flow and
 * as negative otherwise, and both series are averaged over Param1 bars with TASma before the index
 * is taken.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.Services.Protocols;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;
using GARDETOR.Proxy.Financial;

namespace GARDETOR.Model.Financial
{
    public sealed class TAMfi : ChartModel
    {
        public override void Initialize()
        {
        }

        public override void Calculate(int i, _HLOCInfo previous, _HLOCInfo current, _HLOCInfo next)
        {
            // Bar 0 has no previous bar, so it adds a zero to both lists. Every path adds exactly
            // one entry to each list, which keeps posMF and negMF the same length.
            if (i == 0)
            {
                posMF.Add(0.0);
                negMF.Add(0.0);
                return;
            }

            // Recomputed from previous on every call, so lastMF carries nothing from one call to
            // the next.
            lastMF = Math.Round(((previous.High + previous.Low + previous.Close) / 3.0) * previous.Volume, TAFactory.Decimal);
            double currentMF = Math.Round(((current.High + current.Low + current.Close) / 3.0) * current.Volume, TAFactory.Decimal);

            // Equal flows fall into the negative list.
            if (currentMF > lastMF)
            {
                posMF.Add(currentMF);
                negMF.Add(0.0);
            }
            else
            {
                posMF.Add(0.0);
                negMF.Add(currentMF);
            }
        }

        public override void Finalize_()
        {
            int day = (int)indicator_.Param1;

            IMAvgModel mav = new TASma();
            mav.Field = TAfield.Momentum;
            // Both averages come from lists of equal length with the same period, and the loop
            // below indexes tempNeg by tempPos's count.
            TAmodelInfo tempPos = mav.GetModelInfo(posMF, day);
            TAmodelInfo tempNeg = mav.GetModelInfo(negMF, day);
            mav.Dispose();

            for (int i = 0; i < tempPos.Values[0].Count; i++)
            {
                double pos = tempPos.Values[0][i];
                double neg = tempNeg.Values[0][i];
                // A zero or negative negative-flow average gives 100 when there is positive flow and
                // 0 otherwise, not a division by zero.
                double ratio = neg <= 0.0 ? (pos > 0.0 ? double.PositiveInfinity : 0.0) : pos / neg;

                // Example: averages of 300 and 100 give ratio 3 and 100 - 100 / 4 = 75. An
                // infinite ratio gives 100 and a zero ratio gives 0.
                double newclose = Math.Round(100.0 - (100.0 / (1.0 + ratio)), TAFactory.Decimal);

                modelinfo_.EndValue[0] = newclose;
                modelinfo_.Values[0].Add(newclose);
            } 

            // This reads data_.Count, so Data must be set before Finalize_ runs.
            modelinfo_ = TAmodelEx.Fill(data_.Count, modelinfo_, 0);
        }

        /// <summary>
        /// Only Param1 is used, and Param2 and Param3 are ignored. On success the result also
        /// replaces modelinfo_. On an exception it logs the message and returns an empty
        /// TAmodelInfo, leaving modelinfo_ as it was.
        /// </summary>
        public override TAmodelInfo GetModelInfo(List<_HLOCInfo> HLOCInfoList, 
            float Param1, float Param2, float Param3, 
            DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom) 
        {
            TAmodelInfo tempmodl = new TAmodelInfo();
            try
            {
                tempmodl = get_(HLOCInfoList, (int)Param1, true, Dateend, Period_range, dp, isZoom);
                modelinfo_ = tempmodl;
            }
            catch(Exception exp)
            {
                EventSystem.Log(AppInfo.LogEventName,this.GetType(), EventType.Error,
                    "User(0)\n" +
                    "Message: " + exp.Message);
            }
            return tempmodl;
        }

        /// <summary>
        /// Computes without date filling and returns only EndValue, leaving modelinfo_ untouched.
        /// On an exception it logs the message and returns an empty array.
        /// </summary>
        public override double[] GetEndValue(List<_HLOCInfo> HLOCInfoList, float Param1, float Param2, float Param3)
        {
            double[] tempvalue = new double[0];
            try
            {
                tempvalue = get_(HLOCInfoList, (int)Param1, false, System.DateTime.Now, 0, DataPeriod.dpDaily, false).EndValue;
            }
            catch (Exception exp)
            {
                EventSystem.Log(AppInfo.LogEventName, this.GetType(), EventType.Error,
                    "User(0)\n" +
                    "Message: " + exp.Message);
            }
            return tempvalue;
        }

        public override FiChart2D Create(ChartData data, int Height, int Width, IndicatorInfo indicator, List<IndicatorInfo> overlays, Color BgColor, bool isGrid)
        {
            Initialize(data, indicator, Width, Height, BgColor, isGrid);

            // Autoscaling is off, and both axes are fixed to 0 to 100, the range the index can
            // take.
            chart.isAutoScaleYAxis = false;

            FiLinePlot mfiline = CreateLine(0, indicator, BgColor, Color.Orange, Color.Orange);
			mfiline.isPrimary = true;
            mfiline.LabelFormat = ChartLabel.Get(indicator);

            string expMessage = string.Empty;
            chart = AddOverlays(chart, overlays, data, ref expMessage);

            chart.Add(mfiline);
            
            chart.YAxis1 = new LinearAxis(0.0, 100.0);
            chart.YAxis2 = new LinearAxis(0.0, 100.0);
            
            AddHorizLine(80.0, Color.LightSteelBlue);
            AddHorizLine(20.0, Color.LightSteelBlue);
            
            Finalize(BgColor);

            chart.YAxis2.MinPhysicalLargeTickStep = 20;

            return chart;
        }

        /// <summary>
        /// Stateless counterpart of Calculate plus Finalize_: it works only on list and returns a
        /// new TAmodelInfo, touching neither posMF, negMF nor modelinfo_. With generate true, the
        /// result is passed through TAmodelEx.FillDate against list.
        /// </summary>
        private TAmodelInfo get_(List<_HLOCInfo> list, int day,
            bool generate, DateTime Dateend, int Period_range, DataPeriod dp, bool isZoom) 
        {
            DateTime from = DateTime.MinValue;
            if (dp == DataPeriod.dpDaily)
                from = Dateend.AddDays(-Period_range);
            else
                from = TAmodelEx.GetDate(list);

            TAmodelInfo tempmodl = new TAmodelInfo();
            
            List<double> pList = new List<double>();
            List<double> nList = new List<double>();

            for (int i = 0; i < list.Count; i++)
            {
                // previous stays null for i 0, and the i == 0 branch never reads it.
                _HLOCInfo current = list[i], previous = null;
                if (i > 0)
                {
                    previous = list[i - 1];
                }

                double momentum = 0, temp = 0;

                if (i == 0)
                {
                    pList.Add(0);
                    nList.Add(0);
                }
                else
                {
                    temp = Math.Round(((previous.High + previous.Low + previous.Close) / 3) * previous.Volume, TAFactory.Decimal);
                    momentum = Math.Round(((current.High + current.Low + current.Close) / 3) * current.Volume, TAFactory.Decimal);

                    if ((momentum > temp))
                    {
                        pList.Add(momentum);
                        nList.Add(0);
                    }
                    else
                    {
                        pList.Add(0);
                        nList.Add(momentum);
                    }
                }
            }

            IMAvgModel mav = new TASma();
            mav.Field = TAfield.Momentum;
            TAmodelInfo posInfos = mav.GetModelInfo(pList, day);
            TAmodelInfo negInfos = mav.GetModelInfo(nList, day);
            mav.Dispose();

            for (int i = 0; i < posInfos.Values[0].Count; i++)
            {
                double pos = posInfos.Values[0][i];
                double neg = negInfos.Values[0][i];
                double ratio = neg <= 0 ? (pos > 0 ? double.PositiveInfinity : 0) : pos / neg;

                double newclose = Math.Round(100 - (100 / (1 + ratio)), TAFactory.Decimal);

                // Overwritten on each pass, so EndValue ends up holding the last bar's index.
                tempmodl.EndValue[0] = newclose;
                tempmodl.Values[0].Add(newclose);
            }
            if (generate)
                tempmodl = TAmodelEx.FillDate(list, tempmodl, 0);

            return tempmodl;
        }

        private double lastMF;
        private List<double> posMF = new List<double>();   
        private List<double> negMF = new List<double>();

        #region constructor

        public TAMfi()
		{
            indicatortype_ = IndicatorType.itMFI;
        }

        #endregion
    }
}
