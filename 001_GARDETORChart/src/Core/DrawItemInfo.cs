using System;
using System.Collections.Generic;

namespace GARDETOR.Chart
{
	/// <summary>
	/// A drawn shape as saved with a chart: its type name, its points in chart values, the
	/// shape's own kind (FibonacciType for Fibonacci), its layer and the pane it belongs to.
	/// </summary>
	[Serializable]
	public class DrawItemInfo
	{
		private string type_ = string.Empty;
		private List<XYvalue> xyvalues_ = new List<XYvalue>();
		private int enumid_;
		private int zorder_;
		private string parentname_ = string.Empty;

		public string Type
		{
			get { return type_; }
			set { type_ = value; }
		}

		public List<XYvalue> XYvalues
		{
			get { return xyvalues_; }
			set { xyvalues_ = value; }
		}

		public int EnumId
		{
			get { return enumid_; }
			set { enumid_ = value; }
		}

		public int zOrder
		{
			get { return zorder_; }
			set { zorder_ = value; }
		}

		public string ParentName
		{
			get { return parentname_; }
			set { parentname_ = value; }
		}
	}
}
