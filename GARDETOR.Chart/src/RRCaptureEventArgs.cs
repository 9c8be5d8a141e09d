/*
 * Carries a start point and an end point as event data; both are fixed at construction and exposed
 * read-only.
 */
using System;
using System.Drawing;

namespace GARDETOR.Chart
{
	public class RRCaptureEventArgs : EventArgs
	{
		private PointF startpoint_;
		private PointF endpoint_;

		public RRCaptureEventArgs(PointF startPoint, PointF endPoint)
		{
			startpoint_ = startPoint;
			endpoint_ = endPoint;
		}

		public PointF StartPoint { get {return startpoint_; } }
		public PointF EndPoint { get { return endpoint_;}}
	}
}
