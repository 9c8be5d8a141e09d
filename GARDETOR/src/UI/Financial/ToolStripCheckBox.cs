/*
 * Hosts a standard WinForms CheckBox so it can sit in a ToolStrip.
 */
using System.Windows.Forms;

namespace GARDETOR.UI.Financial
{
    public class ToolStripCheckBox : ToolStripControlHost
    {
        public ToolStripCheckBox()
            : base(new CheckBox())
        {
        }
    }
}
