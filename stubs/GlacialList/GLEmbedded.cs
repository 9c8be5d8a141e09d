// Small working replacement for the third-party GlacialList control (GlacialComponents.Controls),
// written for this project from its callers: the controls a cell can embed (GLSubItem.Control).
using System.Windows.Forms;

namespace GlacialComponents.Controls
{
    /// <summary>
    /// Button shown inside a cell; the list places it over the cell and raises its Click as usual.
    /// </summary>
    public class GLButton : Button
    {
    }

    /// <summary>
    /// Check box shown inside a cell.
    /// </summary>
    public class GLCheckBox : CheckBox
    {
    }
}
