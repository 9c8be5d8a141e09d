/*
 * Runs a set of technical-indicator models over one list of price bars, and provides two such
 * models: a volume percentage oscillator and a commodity channel index. TAmodeler builds a model
 * for each usable indicator through TAFactory and subscribes each model's Initialize, Calculate
 * and Finalize_ methods to private events. It then walks the bars once, raising Initialize before
 * the walk, Calculate for each bar with its neighbours, and Finalize after it. Indicators overlaid
 * on an existing chart run in a second pass after the top-level ones and are handed the modeler
 * itself. Every built model stays in a dictionary keyed by UniqueId, which the two indexers read;
 * each model class then draws its series from its Create method.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.Chart;
using GARDETOR.Chart.Windows;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Use the three-argument constructor: the parameterless one leaves the indicator list, the
    /// data and the dictionary null.
    /// </summary>
    [Serializable]
    public sealed class TAmodeler : IDisposable
    {
        /// <summary>
        /// Only used to build indicatorEx_, and only when it is already started.
        /// </summary>
        private PluginManager pmanager_ = null;
        /// <summary>
        /// Answers whether a custom indicator's Id names a valid plugin; the constructor replaces
        /// it when a started plugin manager is given.
        /// </summary>
        private IndicatorEx indicatorEx_ = new IndicatorEx();
        private List<IndicatorInfo> indicatorlist_ = null;
        /// <summary>
        /// Bar count taken once in the constructor; attachEvents_ compares indicator periods
        /// against it.
        /// </summary>
        private int count_ = 0;
        /// <summary>
        /// Models built by the attach pass, keyed by IndicatorInfo.UniqueId; the first model stored
        /// for a key is the one kept.
        /// </summary>
        private Dictionary<string, IChartModel> modelist_ = null;
        private List<_HLOCInfo> data_ = null;
        /// <summary>
        /// Cache for the integer indexer: the last model found and the Id it was found for, where
        /// -1 means nothing has been found yet.
        /// </summary>
        private IChartModel chartmodel_ = null;
        private int lastindicatorid_ = -1;                
        private delegate void InitializeDelegate();
        private delegate void FinalizeDelegate();
        private delegate void CalculateDelegate
        (
            int i
            , _HLOCInfo previous
            , _HLOCInfo current
            , _HLOCInfo next
        );
        /// <summary>
        /// Multicast events that each pass fills with the handlers of that pass's models and
        /// empties afterwards.
        /// </summary>
        private event InitializeDelegate OnInitialize;
        private event FinalizeDelegate OnFinalize;
        private event CalculateDelegate OnCalculate;

        public List<_HLOCInfo> Data
        {
            get
            {
                return this.data_;
            }
        }

        public TAmodeler() 
        {    
        }
        /// <summary>
        /// data must not be null, since its Count is read here. A plugin-backed IndicatorEx is used
        /// only when the manager exists and isStarted; otherwise the default instance from the
        /// field initializer stays.
        /// </summary>
        public TAmodeler
        (
            PluginManager pmanager           
            , List<IndicatorInfo> indicatorlist
            , List<_HLOCInfo> data            
        )
        {
            this.pmanager_ = pmanager;
            if (this.pmanager_ != null && this.pmanager_.isStarted)
                this.indicatorEx_ = new IndicatorEx(this.pmanager_);
            this.indicatorlist_ = indicatorlist;
            this.data_ = data;
            this.count_ = data.Count;
            this.modelist_ = new Dictionary<string, IChartModel>();
        }
        /// <summary>
        /// Drops all event handlers and the model dictionary; a second call does nothing because
        /// modelist_ is then null.
        /// </summary>
        public void Dispose()
        {
            if (this.modelist_ != null)
            {
                this.OnInitialize = null;
                this.OnCalculate = null;
                this.OnFinalize = null;
                this.modelist_.Clear();
                this.modelist_ = null;

            }
        }

        /// <summary>
        /// Builds models for the indicators that belong to the requested level and hooks or unhooks
        /// them. With isAssign true it subscribes each model's three methods and records the model;
        /// with isAssign false it leaves all three events null, so no handler carries over into the
        /// next pass.
        /// </summary>
        private void attachEvents_
        (
            List<IndicatorInfo> indicators
            , bool isParentModel
            , bool isAssign
        )
        {
            IChartModel iml = null;
            foreach (IndicatorInfo info in indicators)
            {
                // Undefined indicators are skipped, and custom ones pass only when indicatorEx_
                // accepts their Id as a plugin.
                if (info.Type != IndicatorType.itUndefined 
                    && (info.Type != IndicatorType.itCustom 
                         || this.indicatorEx_.isValidPlugin(info.Id))
                    )
                {
                    // Top level means any overlay type other than Existing, or an Existing overlay
                    // whose ParentId is 1 or -1; the test below keeps only indicators whose level
                    // matches isParentModel.
                    bool isParentLevelInfo = (info.OverlayType != OverlayType.Existing) || (info.ParentId == 1 || info.ParentId == -1);
                    if 
                    (
                        (isParentModel && isParentLevelInfo)
                        || (!isParentModel && !isParentLevelInfo)
                    )
                    {
                        // Indicators whose larger period exceeds the bar count are not built: with
                        // 30 bars, Param1 = 20 and Param2 = 50 skips the indicator.
                        if (this.count_ >= Math.Max(info.Param1, info.Param2))
                        {
                            // Second-level models receive this modeler; top-level ones receive
                            // null.
                            iml = new TAFactory
                            (
                                this.indicatorEx_
                                , info
                                , this.data_
                                , isParentModel ? null : this
                            ).Model;

                            if (isAssign)
                            {
                                this.OnInitialize += iml.Initialize;
                                this.OnCalculate += iml.Calculate;
                                this.OnFinalize += iml.Finalize_;

                                // A duplicate UniqueId still gets its handlers subscribed for this
                                // pass but is not stored, so the indexers return the first model.
                                if (!this.modelist_.ContainsKey(info.UniqueId))
                                    this.modelist_.Add
                                    (
                                        info.UniqueId
                                        , iml
                                    );
                            }
                            else
                            {
                                this.OnInitialize -= iml.Initialize;
                                this.OnCalculate -= iml.Calculate;
                                this.OnFinalize -= iml.Finalize_;
                                // Setting the events to null empties them, whichever instances
                                // were subscribed.
                                this.OnInitialize = null;
                                this.OnCalculate = null;
                                this.OnFinalize = null;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns one bar per Master bar, in Master order, taking prices from the Target bar of
        /// the same calendar day. Days are matched by their yyyyMMdd text only, so time of day is
        /// ignored. IndexOf returns the first Target bar of that day and searches the whole key
        /// list for every Master bar.
        /// </summary>
        public List<_HLOCInfo> Synchronize
        (
            List<_HLOCInfo> Master
            , List<_HLOCInfo> Target
        )
        {
            List<_HLOCInfo> result = new List<_HLOCInfo>();            
            string dateformat = "yyyyMMdd";
            List<string> m_keys = new List<string>();
            foreach(_HLOCInfo info in Master)
            {
                m_keys.Add(info.Date.ToString(dateformat));
            }
            List<string> t_keys = new List<string>();
            foreach (_HLOCInfo info in Target)
            {
                t_keys.Add(info.Date.ToString(dateformat));
            }

            int j = -1;
            // Last Target bar that matched; later gaps are filled from its Close.
            _HLOCInfo previousInfo = null;
            for (int i = 0; i < m_keys.Count; i++)
            {
                string key = m_keys[i];
                j = t_keys.IndexOf(key);
                if (j > -1)
                {
                    previousInfo = new _HLOCInfo(Target[j]);
                    result.Add
                    (
                        previousInfo
                     );
                }
                else if (previousInfo == null)
                {
                    // Master days before any match get an all-zero bar carrying the Master date.
                    result.Add
                    (
                        new _HLOCInfo
                        (
                            Master[i].Date
                            , 0
                            , 0
                            , 0
                            , 0
                            , 0
                            , 0
                        )
                     );
                }
                else
                {
                    // Later gaps repeat the last matched Close in the first four value arguments
                    // and put zero in the last two. Example: Master Mon, Tue, Wed and Target Mon,
                    // Wed give Tue a flat bar at Monday's close.
                    result.Add
                    (
                        new _HLOCInfo
                        (
                            Master[i].Date
                            , previousInfo.Close
                            , previousInfo.Close
                            , previousInfo.Close
                            , previousInfo.Close
                            , 0
                            , 0
                        )
                     );
                }
            }
            return result;
        }
        
        /// <summary>
        /// Top-level indicators run in full first, then the second pass runs the models placed on
        /// existing charts; each pass covers every bar.
        /// </summary>
        public void Generate()
        {
            loopgenerate_(true);
            loopgenerate_(false);
        }
        private void loopgenerate_(bool isParentLevel)
        {
            // Local copy of the bar count, read again from the list here rather than from the
            // field.
            int count_ = this.data_.Count;                        
            this.attachEvents_
            (
                this.indicatorlist_                
                , isParentLevel
                , true
            );
            // The finally block detaches even when a model throws, so the next pass or call does
            // not fire stale handlers.
            try
            {
                if (this.OnInitialize != null) this.OnInitialize();
                _HLOCInfo prev_ = null;
                _HLOCInfo next_ = null;
                // With no bars, only Initialize and Finalize are raised. Example: with 3 bars, bar
                // 0 gets a null previous bar and bar 2 gets a null next bar.
                for (int i = 0; i < count_; i++)
                {
                    prev_ = i == 0 ? null : this.data_[i - 1];
                    next_ = i == (count_ - 1) ? null : this.data_[i + 1];
                    if (this.OnCalculate != null) this.OnCalculate
                    (
                        i
                        , prev_
                        , this.data_[i]
                        , next_                        
                    );
                }
                if (this.OnFinalize != null) this.OnFinalize();
            }
            finally
            {
                this.attachEvents_
                (
                    this.indicatorlist_                                        
                    , isParentLevel
                    , false
                );
            }
        }
        /// <summary>
        /// Looks up by UniqueId and returns null when that indicator was never built.
        /// </summary>
        public IChartModel this[IndicatorInfo info]
        {
            get
            {                
                IChartModel tp = null;
                if (this.modelist_.ContainsKey(info.UniqueId))
                    tp = this.modelist_[info.UniqueId];
                return tp;
            }
        }
        /// <summary>
        /// Returns the first stored model whose key, loaded into a fresh IndicatorInfo as UniqueId,
        /// yields this Id; a search that finds nothing returns null.
        /// </summary>
        public IChartModel this[int IndicatorId]
        {
            get
            {
                //save time when same indicator is needed
                if (this.lastindicatorid_ == IndicatorId) return this.chartmodel_;
                
                this.chartmodel_ = null;
                IEnumerator models = this.modelist_.GetEnumerator();
                IndicatorInfo tp;
                while (models.MoveNext())
                {
                    tp = new IndicatorInfo();
                    tp.UniqueId = ((KeyValuePair<string, IChartModel>)
                        models.Current).Key;
                    if (IndicatorId == tp.Id)
                    {
                        this.chartmodel_ = ((KeyValuePair<string, IChartModel>)
                            models.Current).Value;
                        this.lastindicatorid_ = IndicatorId;

                        break;
                    }
                } 
                return this.chartmodel_;
            }
        }
    }
    /// <summary>
    /// Percentage volume oscillator. Series 0 is 100 times the gap between a fast and a slow volume
    /// EMA, divided by the slow one. When Param3 &gt; 0, series 1 is an EMA of series 0 and series
    /// 2 is their difference.
    /// </summary>
    public sealed class TAPvo : ChartModel, IChartModel, IChartBase, IDisposable
    {
        private IMAvgModel ema_ = null;
        private TAmodelInfo FasterEmaModel;
        private TAmodelInfo SlowerEmaModel;
        /// <summary>
        /// Raw oscillator values, one appended per bar by Calculate; Finalize_ replaces the list
        /// with the histogram values when a signal line is made.
        /// </summary>
        private List<double> valuelist = new List<double>();
        
        public TAPvo()
        {
            this.indicatortype_ = IndicatorType.itPVO;
            this.modelinfo_ = new TAmodelInfo(3);
        }
        /// <summary>
        /// Both EMA series are computed here over all bars at once, with periods Param1 and Param2,
        /// so Calculate only reads them by bar index.
        /// </summary>
        public override void Initialize()
        {
            this.ema_ = new TAEma();
            this.ema_.Field = TAfield.tfVolume;
            this.FasterEmaModel = ((IChartBase)this.ema_).GetModelInfo
            (
                this.data_
                , this.indicator_.Param1
                , 0f
                , 0f
                , DateTime.Now
                , 0
                , DataPeriod.dpDaily
                , false
            );
            this.SlowerEmaModel = ((IChartBase)this.ema_).GetModelInfo
            (
                this.data_
                , this.indicator_.Param2
                , 0f
                , 0f
                , DateTime.Now
                , 0
                , DataPeriod.dpDaily
                , false
            );
        }
        public override void Calculate
        (
            int i
            , _HLOCInfo previous
            , _HLOCInfo current
            , _HLOCInfo next
        )
        {
            double fasterVol = this.FasterEmaModel.Values[0][i];
            double slowerVol = this.SlowerEmaModel.Values[0][i];
            // A zero slow average gives 0 instead of a division by zero. Example: fast 1200 and
            // slow 1000 give 100 * 200 / 1000 = 20.
            if (slowerVol == 0)
            {
                this.valuelist.Add(0);
            }
            else
            {
                this.valuelist.Add
                (
                    Math.Round
                    (
                        100
                            * (fasterVol - slowerVol)
                        / slowerVol
                        , TAFactory.Decimal
                    )
                );
            }
        }
        public override void Finalize_()
        {
            // The series are rebuilt from scratch, so a repeated Finalize_ does not stack copies.
            this.modelinfo_.Clear();
            try
            {
                TAmodelInfo model = new TAmodelInfo(this.valuelist);
                // TAmodelEx.Fill is given the bar count, and EndValue[0] is the last element of
                // what it returns.
                model = TAmodelEx.Fill(this.data_.Count, model, 0);
                this.modelinfo_.Add
                (
                    model.Values[0].List
                );
                this.modelinfo_.EndValue[0] = model.Values[0][model.Values[0].Count - 1];
                if(this.indicator_.Param3 > 0)
                {
                    // The signal line is an EMA over the oscillator values themselves, with period
                    // Param3.
                    TAmodelInfo model2 = this.ema_.GetModelInfo
                    (
                        this.valuelist
                        , (int) this.indicator_.Param3
                    );
                    model2 = TAmodelEx.Fill(this.data_.Count, model2, 0);
                    this.modelinfo_.Add
                    (
                        model2.Values[0].List
                    );
                    this.modelinfo_.EndValue[1] = model2.Values[0][model2.Values[0].Count - 1];

                    this.valuelist = new List<double>();
                    // The histogram indexes both filled series by the same i, so it relies on the
                    // signal series being at least as long as model's after Fill.
                    for(int i = 0;i < model.Values[0].Count ; i ++)
                    {
                        double tp1 = model.Values[0][i];
                        double tp2 = model2.Values[0][i];
                        double tp3 = Math.Round(tp1 - tp2, TAFactory.Decimal);
                        this.valuelist.Add(tp3);
                    }
                    this.modelinfo_.Add(this.valuelist);
                    this.modelinfo_.EndValue[2] = this.valuelist[this.valuelist.Count - 1];
                }
            }
            finally
            {
                // The EMA helper is disposed even if building the series throws.
                if (this.ema_ != null) this.ema_.Dispose();
            }
        }
        public override FiChart2D Create
        (
            ChartData data
            , int Height
            , int Width
            , IndicatorInfo indicator
            , List<IndicatorInfo> overlays            
            , Color BgColor
            , bool isGrid
        )
        {
            // Color equality in System.Drawing also compares how a color was made, so only
            // Color.Black itself counts as dark, not an equal ARGB black.
            bool isdark = BgColor == Color.Black;
            this.Initialize
            (
                data
                , indicator
                , Width
                , Height
                , BgColor
                , isGrid
            );
            
            // Auto-scaling is off; the scale comes from the primary line's SuggestYAxis below.
            this.chart.isAutoScaleYAxis = false;

            // The histogram is drawn from series 2 as filled markers with drop lines, and only
            // when Param3 is not zero.
            if (indicator.Param3 != 0)
            {
                //histogram
                PointPlot plot = new PointPlot();
               
                plot.Marker = new Marker(Marker.MarkerType.Filled, 0);
                plot.Marker.Pen = new Pen(Color.LightGreen, 4);
                plot.Marker.DropLine = true;
                plot.Centered = false;
                plot.DrawFrame = true;
                plot.Color = isdark ? Color.LightSlateGray : Color.DarkGray;
                plot.LabelColor = isdark ? Color.LightSlateGray : Color.DarkGray;
                plot.LabelFormat = "{0}";
                plot.Name = this.ChartData[2].Name;
                plot.Label = this.ChartData[2].Label;
                plot.OrdinateData = this.ChartData[2].OrdinateData;
                
                this.chart.Add(plot, 1);
            }

            FiLinePlot primary = this.CreateLine
            (
                0
                , indicator
                , BgColor
                , Color.SlateGray
                , Color.SlateGray
            );
            primary.isPrimary = true;
            primary.LabelFormat = ChartLabel.Get(indicator);

            string overlaystring = string.Empty;
            // Overlays are added before the primary line, and YAxis2 is then taken from the
            // primary line alone.
            this.chart = this.AddOverlays
            (
                this.chart
                , overlays
                , data                        
                , ref overlaystring
            );

            this.chart.Add(primary);
            this.chart.YAxis2 = primary.SuggestYAxis();

            // The red trigger line is series 1.
            if (indicator.Param3 != 0)
            {
                //trigger line         
                FiLinePlot line = this.CreateLine
                (
                    1
                    , indicator
                    , BgColor
                    , Color.Red
                    , Color.Red
                );                
                line.LabelFormat = StringEx.Append("Trigger: {0}");                                                               
                this.chart.Add(line, 1);                
            }
                        
            // The tick step is set after Finalize(BgColor) has run.
            this.Finalize(BgColor);
            this.chart.YAxis2.MinPhysicalLargeTickStep = 10;
            return this.chart;
        }
    }

    /// <summary>
    /// Commodity channel index over Param1 bars: (typical price - its SMA) / (0.015 * mean absolute
    /// deviation), where typical price is (High + Low + Close) / 3.
    /// </summary>
    public sealed class TACci : ChartModel, IChartModel, IChartBase, IDisposable
    {
        private const float constant = 0.015F;
        private IMAvgModel sma_ = null;

        public TACci()
        {
            this.indicatortype_ = IndicatorType.itCCI;
        }
        
        /// <summary>
        /// Sums |sma - value| over the list and divides by day, which equals the list length when
        /// called from Calculate. Example: values 9, 10, 11 with sma 10 and day 3 give 2 / 3.
        /// </summary>
        private double getMeanDeviation_
        (
            List<double> TPlist
            , double sma
            , double day
        )
        {
            double result = 0;
            for (int j = 0; j < TPlist.Count; j++)
            {
                double ad = (sma - TPlist[j]);
                ad = ad < 0 ? -ad : ad;
                result += ad;
            }
            result = result / day;

            return result;
        }
        /// <summary>
        /// Pads series 0 with Param1 zeros, so that values appended one per bar from bar Param1
        /// onward keep the series aligned with the bars: 100 bars and Param1 = 20 give 20 zeros
        /// plus 80 values.
        /// </summary>
        public override void Initialize()
        {
            for (int i = 0, n = (int)this.indicator_.Param1; i < n; i++)
            {
                this.modelinfo_.Values[0].Add(0);
            }
            this.modelinfo_.EndValue[0] = 0;

            this.sma_ = new TASma();
            this.sma_.Field = TAfield.TP;
        }
        public override void Calculate
        (
            int i
            , _HLOCInfo previous
            , _HLOCInfo current
            , _HLOCInfo next
        )
        {
            int day = (int)this.indicator_.Param1;
            // Computation starts at bar index day, not day - 1, and once this method sets trigger_
            // it never clears it.
            if (i == day && !this.trigger_)
            {
                this.trigger_ = true;
            }
            if (this.trigger_)
            {
                TAmodelInfo model = new TAmodelInfo();
                // Each window holds the day bars ending at bar i itself: with day = 20 and
                // i = 20 it covers bars 1 to 20, and tp below is bar 20's typical price.
                for (int j = i - day + 1; j <= i; j++)
                {
                    _HLOCInfo k = this.data_[j];
                    double d = Math.Round
                    (
                        (k.High + k.Low + k.Close) / 3
                        , TAFactory.Decimal
                    );
                    model.Values[0].Add(d);
                }
                

                double tp = model.Values[0][model.Values[0].Count - 1];
                // The SMA is taken over the window's typical prices with period day, and its first
                // end value is used.
                double sma = this.sma_.GetEndValue
                (
                    model.Values[0].List
                    , day
                )[0];
                double meand = this.getMeanDeviation_
                (
                    model.Values[0].List
                    , sma
                    , day
                );

                // Example: tp 105, sma 100 and mean deviation 2 give 5 / 0.03 = 166.67 before
                // rounding to TAFactory.Decimal places.
                this.modelinfo_.EndValue[0] = Math.Round
                (
                    (tp - sma) / (constant * meand)
                    , TAFactory.Decimal
                ); ;
                this.modelinfo_.Values[0].Add
                (
                    this.modelinfo_.EndValue[0]
                ); ;
            }
        }
        /// <summary>
        /// Only releases the SMA helper; the series is already complete after Calculate.
        /// </summary>
        public override void Finalize_()
        {
            if (this.sma_ != null) this.sma_.Dispose();
        }
        public override FiChart2D Create
        (
            ChartData data           
            , int Height
            , int Width
            , IndicatorInfo indicator
            , List<IndicatorInfo> overlays            
            , Color BgColor
            , bool isGrid
        )
        {
            this.Initialize
            (
                data
                , indicator
                , Width
                , Height
                , BgColor
                , isGrid
            );

            //main line         
            FiLinePlot line = this.CreateLine
            (
                0
                , indicator
                , BgColor
                , Color.LawnGreen
                , Color.Green
            );
            line.isPrimary = true;
            line.LabelFormat = ChartLabel.Get(indicator);

            //add overlays
            string overlaystring = string.Empty;
            this.chart = this.AddOverlays
            (
                this.chart
                , overlays
                , data
                , ref overlaystring
            );
            this.chart.Add(line);
            // YAxis2 comes from the main line only; the +100 and -100 reference lines are added
            // afterwards.
            this.chart.YAxis2 = line.SuggestYAxis();
                       
            //custom lines
            
            this.AddHorizLine(100.00, Color.LightSteelBlue);
            this.AddHorizLine(-100.00, Color.LightSteelBlue);

            this.Finalize(BgColor);
            // As in TAPvo, the tick step is set after Finalize.
            this.chart.YAxis2.MinPhysicalLargeTickStep = 20;
            return this.chart;
        }
    }    
}
