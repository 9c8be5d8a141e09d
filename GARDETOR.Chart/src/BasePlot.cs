/*
 * Holds the settings every plot shares: identifier, label text, color and format, overlay, primary
 * and legend flags, and the data source with its member name. Each is a plain get/set property
 * with a default. It also builds HTML image-map markup. Each AppendMapSegment call adds one rect
 * area element to an internal buffer, and MapSegment returns everything appended so far as one
 * string.
 */
using System;
using System.Net;
using System.Text;

using System.Drawing;

namespace GARDETOR.Chart

{
	/// <summary>
	/// A base class for all plots.
	/// </summary>
	public abstract class BasePlot
	{
		#region data members
		private string id_ = String.Empty;
		private string label_ = String.Empty;
		private Color labelColor_ = Color.Black;
		private string labelformat_ = "{0}";
		private bool isoverlay_ = false;
		private bool isprimary_ = false;
		private bool showinlegend_ = true;
		private bool isgrouplegend_ = false;
		#endregion

		#region public properties
		public string ID
		{
			get { return id_; }
			set { id_ = value; }
		}

		public string Label
		{
			get { return label_; }
			set { label_ = value; }
		}

		public bool isOverlay
		{
			get { return isoverlay_; }
			set { isoverlay_ = value; }
		}

		public bool isPrimary
		{
			get { return isprimary_; }
			set { isprimary_ = value; }
		}

		public bool isGroupLegend
		{
			get { return isgrouplegend_; }
			set { isgrouplegend_ = value; }
		}

		public Color LabelColor
		{
			get { return labelColor_; }
			set { labelColor_ = value; }
		}

		public string LabelFormat
		{
			get { return labelformat_; }
			set { labelformat_ = value; }
		}

		public bool ShowInLegend
		{
			get { return showinlegend_; }
			set { showinlegend_ = value; }
		}

		private object dataSource_;
		public object DataSource
		{
			get { return dataSource_; }
			set { dataSource_ = value; }
		}

		string dataMember_;
		public string DataMember
		{
			get { return dataMember_; }
			set { dataMember_ = value; }
		}
		#endregion

		#region png map sgements
		/// <summary>
		/// Grows with every AppendMapSegment call, and nothing in this class clears it, so
		/// MapSegment returns all areas added during the object's life.
		/// </summary>
		StringBuilder mapsegment = new StringBuilder();
		public string MapSegment
		{
			get
			{
				return mapsegment.ToString();
			}
		}
		/// <summary>
		/// Coordinates are written in the order they are received (top, left, bottom, right), so
		/// 10, 20, 30, 40 becomes coords="10,20,30,40". Each optional attribute is added only when
		/// its MapInfo string is non-empty, and it is HTML-encoded first.
		/// </summary>
		public void AppendMapSegment(long top, long left, long bottom, long right, MapInfo info)
		{
			StringBuilder t = new StringBuilder();
			t.Append(top.ToString());		t.Append(",");
			t.Append(left.ToString());		t.Append(",");
			t.Append(bottom.ToString());	t.Append(",");
			t.Append(right.ToString());

			string s = String.Empty;
			s = "<area shape=\"rect\" coords=\"" + t.ToString() + "\"" ;
			if(info.Url.Length > 0 )
			{
				s = s + " href=\"" + WebUtility.HtmlEncode(info.Url) + "\" ";
			}
			if(info.AltTag.Length > 0)
			{
				s = s + " alt=\"" + WebUtility.HtmlEncode(info.AltTag) + "\"";
				// The title is written only inside the AltTag check, so a title with an empty
				// AltTag is left out.
				s = s + " title=\"" + WebUtility.HtmlEncode(info.TitleTag) + "\"";
			}
			if(info.Target.Length > 0)
			{
				s = s + " target=\"" + WebUtility.HtmlEncode(info.Target) + "\"";
			}
			if(info.OnMouseOver.Length > 0)
			{
				s = s + " onmouseover=\"" + WebUtility.HtmlEncode(info.OnMouseOver) + "\"";
			}
			s = s + ">\n";
			mapsegment.Append(s);
		}
		
		#endregion
	}
}
