/*
 * Adds a NavigateError event to the WinForms WebBrowser. When the base class sets up its event
 * sink, CreateSink also connects a private sink object to the control's DWebBrowserEvents2
 * connection point. DetachSink disconnects that sink before the base teardown. On a failed
 * navigation the control calls the sink, which wraps the URL, frame and status code in
 * WebBrowserNavigateErrorEventArgs. The sink then raises NavigateError through OnNavigateError and
 * hands the handler's Cancel back to the control.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace GARDETOR.Controls
{
    public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);

    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
        private string url_;
        private string frame_;
        private int statuscode_;
        private bool cancel_;

        public WebBrowserNavigateErrorEventArgs(string Url, string Frame, int StatusCode, bool Cancel)
        {
            url_ = Url;
            frame_ = Frame;
            statuscode_ = StatusCode;
            cancel_ = Cancel;
        }

        public string Url { get { return url_; } }
        public string Frame { get { return frame_; } }
        public int StatusCode { get { return statuscode_; } }
        /// <summary>
        /// The only writable value: a handler sets it to ask the control to cancel, and the sink
        /// copies it back through the ref parameter.
        /// </summary>
        public bool Cancel
        {
            get { return cancel_; }
            set { cancel_ = value; }
        }
    }

    /// <summary>
    /// A WebBrowser that also raises NavigateError, which the browser's DWebBrowserEvents2 sink
    /// reports but WebBrowser does not surface.
    /// </summary>
    public class WebBrowserEx : WebBrowser
    {
        public event WebBrowserNavigateErrorEventHandler NavigateError;

        private AxHost.ConnectionPointCookie cookie_;
        private WebBrowserEventSink sink_;

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        protected override void CreateSink()
        {
            // The base sink, which feeds WebBrowser's own events, stays in place; this one is
            // connected alongside it.
            base.CreateSink();
            sink_ = new WebBrowserEventSink(this);
            // The cookie records the subscription to the control's connection point, and
            // DetachSink uses it to end that subscription.
            cookie_ = new AxHost.ConnectionPointCookie(this.ActiveXInstance, sink_, typeof(DWebBrowserEvents2));
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        protected override void DetachSink()
        {
            // Null when no connection was made or it was already ended, so a repeated DetachSink
            // goes straight to the base.
            if (cookie_ != null)
            {
                cookie_.Disconnect();
                cookie_ = null;
            }
            base.DetachSink();
        }

        protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
        {
            if (NavigateError != null)
                NavigateError(this, e);
        }

        /// <summary>
        /// StandardOleMarshalObject makes COM use standard marshalling, so the control's calls
        /// arrive on the thread that created the sink.
        /// </summary>
        private sealed class WebBrowserEventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private WebBrowserEx browser_;

            public WebBrowserEventSink(WebBrowserEx browser)
            {
                browser_ = browser;
            }

            public void NavigateError(object pDisp, ref object URL, ref object Frame, ref object StatusCode, ref bool Cancel)
            {
                WebBrowserNavigateErrorEventArgs e = new WebBrowserNavigateErrorEventArgs(
                    Convert.ToString(URL), Convert.ToString(Frame), Convert.ToInt32(StatusCode), Cancel);
                browser_.OnNavigateError(e);
                Cancel = e.Cancel;
            }
        }

        [ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"),
        InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
        TypeLibType(TypeLibTypeFlags.FHidden)]
        private interface DWebBrowserEvents2
        {
            /// <summary>
            /// Only this event is declared; the control finds it by dispatch id, so the id must
            /// stay as it is.
            /// </summary>
            [DispId(271)]
            void NavigateError(
                [In, MarshalAs(UnmanagedType.IDispatch)] object pDisp,
                [In] ref object URL, [In] ref object Frame,
                [In] ref object StatusCode, [In, Out] ref bool Cancel);
        }
    }
}
