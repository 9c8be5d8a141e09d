using System;
using System.Collections.Generic;
using System.Globalization;

namespace GARDETOR.Chart
{
	/// <summary>
	/// A drawn shape as saved with a chart: its type name, its points in chart values, the
	/// shape's own kind (FibonacciType for Fibonacci), its layer and the pane it belongs to.
	/// The chart file keeps only text properties, so the points are held as text:
	/// "x,y;x,y" in invariant culture.
	/// </summary>
	[Serializable]
	public class DrawItemInfo
	{
		private string type_ = string.Empty;
		private string xyvalues_ = string.Empty;
		private int enumid_;
		private int zorder_;
		private string parentname_ = string.Empty;

		public string Type
		{
			get { return type_; }
			set { type_ = value; }
		}

		public string XYvalues
		{
			get { return xyvalues_; }
			set { xyvalues_ = value; }
		}

		internal static string ToText(List<XYvalue> values)
		{
			List<string> points = new List<string>();
			foreach (XYvalue v in values)
				points.Add(v.Xvalue.ToString("R", CultureInfo.InvariantCulture) + "," + v.Yvalue.ToString("R", CultureInfo.InvariantCulture));
			return string.Join(";", points.ToArray());
		}

		internal static List<XYvalue> FromText(string text)
		{
			List<XYvalue> values = new List<XYvalue>();
			foreach (string point in text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] xy = point.Split(',');
				values.Add(new XYvalue(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture)));
			}
			return values;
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
