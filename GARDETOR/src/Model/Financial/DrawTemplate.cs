/*
 * Plain data holders describing how an indicator is drawn. A master template owns a list of
 * per-series item templates and a list of measure lines. All three derive from MarshalByRefObject,
 * so instances can be passed by reference across application domains.
 */
using System;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;

namespace GARDETOR.Model.Financial
{
	public sealed class MasterDrawTemplate : MarshalByRefObject
	{
		public bool isAutoScale;
		public System.Collections.Generic.List<ItemTemplate> ItemTemplates
				= new System.Collections.Generic.List<ItemTemplate>();
		public System.Collections.Generic.List<MeasureTemplate> MeasureLines
				= new System.Collections.Generic.List<MeasureTemplate>();
	}

	public sealed class ItemTemplate : MarshalByRefObject
	{
		/// <summary>
		/// The color used depends on the chart background. The defaults are white on a black
		/// background and black on a white one.
		/// </summary>
		public System.Drawing.Color ColorIfBlackBackground = System.Drawing.Color.White;
		public System.Drawing.Color ColorIfWhiteBackground = System.Drawing.Color.Black;
		public DrawType	DrawType;
		public string LabelFormat = "{0}";
		public bool isPrimaryLine;
		public int MinLevel = -1;
		public int MaxLevel = -1;
		public int OrderIndex;
	}

	public sealed class MeasureTemplate : MarshalByRefObject
	{
		public System.Drawing.Color Color;
		public int MeasureLevel;
	}
}
