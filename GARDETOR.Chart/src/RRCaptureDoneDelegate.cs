/*
 * Handler signature taking the sender and an RRCaptureEventArgs.
 */
using System.Windows.Forms;

namespace GARDETOR.Chart
{
    public delegate void RRCaptureDoneDelegate(object sender, RRCaptureEventArgs e);
}
