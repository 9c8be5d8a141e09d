/*
 * Declares how the rest of the program talks to a chart window. It holds the delegate types of the
 * chart's events, the IChartWin interface, the ChartWinEvents dispatch interface that exposes the
 * same four events to COM clients, and IQuotesView, an empty marker interface. Each delegate's
 * signature matches one ChartWinEvents member, so a change to one must be made to the other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

using GARDETOR.Chart;
using GARDETOR.Chart.Windows;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// The ref parameters let a handler pass isSupportedExch, isFundInfo and cfundinfo back to the
    /// code that raises the event.
    /// </summary>
    public delegate void OnChartLoadedDelegate(IChartWin chart, string Ticker, ProfileInfo profile, ref bool isSupportedExch, ref bool isFundInfo, ref CounterFundInfo cfundinfo);
    public delegate void ChartDoubleClickDelegate(ProfileInfo info);
    public delegate void CounterPointInfoDelegate(string CounterDesc, DateTime dt, List<Dictionary<string, LegendInfo>> legendlist);
    /// <summary>
    /// Returns a value: with several handlers attached, the raiser gets only the last handler's
    /// result.
    /// </summary>
    public delegate CounterFundInfo ChartFundInfoClickDelegate(CounterInfo counterInfo, string Egalmeza);

    /// <summary>
    /// The chart window as the main form and the chart controller see it (implemented by ChartWin).
    /// </summary>
    public interface IChartWin : IDisposable
    {
        int Width { get; set; }
        int Height { get; set; }
        bool Visible { get; set; }
        Color BackColor { get; set; }
        void BringToFront();
        void Refresh();

        int Position { get; set; }
        double WindowRange { get; set; }
        int HeightPrice { get; set; }
        int HeightIndicator { get; set; }
        /// <summary>
        /// The four margins are read-only through this interface.
        /// </summary>
        int TopMargin { get; }
        int LeftMargin { get; }
        int BottomMargin { get; }
        int RightMargin { get; }
        PlotMode PlotMode { get; set; }

        ProfileInfo ProfileInfo { get; set; }
        bool isGrid { get; set; }
        bool isCompress { get; set; }
        bool isLogarithm { get; set; }
        bool isDrawFixedLabel { get; set; }
        ICache Cache { get; set; }
        CounterInfo CounterInfo { get; set; }
        FiChart2D[] Printables { get; }
        FiChart2D PriceChart { get; }
        List<string> CompareList { get; }
        int SelectedIndicatorId { get; }

        bool Save(string Filename, bool isWithData);
        bool Open(string Filename, bool isWithData, bool isReadOnly);
        void Compare(List<string> CompareList);
        void ApplyChanges();
        void DockControl();
        IndicatorInfo GetIndicator(int IndicatorId);
        bool EditIndicator(IndicatorInfo Indicator);
        void DeleteIndicator(int IndicatorId);
        bool DeleteShape();
        void DeleteAll();
        void UndoLastDraw();
        /// <summary>
        /// chartindex is passed by ref, so the caller holds whatever value the call leaves in it.
        /// </summary>
        void Print(ref int chartindex, int Page, PrintPageEventArgs ev, Graphics graphics, bool ToastImages);
        bool Chart(CounterInfo counterinfo);
        void ZoomIn();
        void ZoomOut();
        void ZoomReset();
        void Reload();
        /// <summary>
        /// Overload of Reload that also takes an indicator and whether it is checked, the same pair
        /// IndicatorMenuClick reports.
        /// </summary>
        void Reload(IndicatorInfo selected, bool isCheck);
    }

    /// <summary>
    /// Events ChartWin raises to COM clients (ComSourceInterfaces).
    /// </summary>
    [Guid("6A1D0E4B-3F57-4C1B-9E2A-0C8B6D2F5A71"),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ChartWinEvents
    {
        /// <summary>
        /// Clients bound to this dispatch interface call the events by these ids, so the ids must
        /// stay fixed.
        /// </summary>
        [DispId(1)]
        void CounterPointInfo(string CounterDesc, DateTime dt, List<Dictionary<string, LegendInfo>> legendlist);
        [DispId(2)]
        void OnChartLoaded(IChartWin chart, string Ticker, ProfileInfo profile, ref bool isSupportedExch, ref bool isFundInfo, ref CounterFundInfo cfundinfo);
        [DispId(3)]
        void ChartDoubleClick(ProfileInfo info);
        /// <summary>
        /// The one event with a return value, which the raiser gets back from the COM client.
        /// </summary>
        [DispId(4)]
        CounterFundInfo ChartFundInfoClick(CounterInfo counterInfo, string Egalmeza);
    }

    /// <summary>
    /// Marks a tab page control as the quotes view.
    /// </summary>
    public interface IQuotesView
    {
    }
}
