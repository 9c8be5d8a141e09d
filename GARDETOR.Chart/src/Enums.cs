/*
 * Byte-backed enums naming price display styles, interactive plotting modes and the drag actions a
 * shape can take.
 */
namespace GARDETOR.Chart
{
    public enum PriceType : byte { ctClose, ctOpen, ctHigh, ctLow, ctCandle, ctStick, ctRangeChg };
    public enum PlotMode : byte { pmNone, pmCrosshair, pmConsHorizLine, pmConsVertLine, pmTrendline, pmDragIndicator, pmFibonacciRet, pmFibonacciExt };
    public enum ShapeAction : byte { None, Move, DragP1, DragP2 }
}
