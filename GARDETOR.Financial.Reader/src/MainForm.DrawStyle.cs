/*
 * Defines the byte-sized set of drawing modes that the main form uses privately.
 */
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.UI.Financial;


namespace GARDETOR.Financial.Reader {
  public partial class MainForm : BaseUIForm {
    
    private enum DrawStyle:byte {
      /// <summary>
      /// Zero is the enum's default value, so an unassigned DrawStyle field means cursor mode; the
      /// later members count up from one.
      /// </summary>
      dsCursor = 0,
      dsTrendLine,
      dsConstHorizLine,
      dsCrosshair,
      dsDragIndicator,
      dsFibonacciRet,
      dsFibonacciExt
    }
  }
}
