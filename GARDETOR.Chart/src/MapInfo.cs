/*
 * Holds the attributes of one image-map area as strings: a colour split into red, green and blue
 * text, plus link, alt, title, target and mouse-over text.
 */
namespace GARDETOR.Chart
{
	using System;
	
	/// <summary>
	/// Summary description for MapInfo.
	/// </summary>
	[Serializable]
	public sealed class MapInfo
	{
		public string Red = "0";
		public string Green = "0";
		public string Blue = "0";
		public string Url = string.Empty;
		public string AltTag = string.Empty;
		public string TitleTag = string.Empty;
		public string Target = string.Empty;
		public string OnMouseOver = string.Empty;

		public MapInfo()	 
		{
		}

		
		public MapInfo(string altTag,string titleTag)	 
		{
			AltTag=altTag.ToString();
			TitleTag=titleTag.ToString();
		}

		/// <summary>
		/// Converts each colour component to its decimal string form, for example 255 becomes
		/// "255".
		/// </summary>
		public MapInfo(int red,int green,int blue,string altTag,string titleTag)
		{
			Red=red.ToString();	
			Green=green.ToString();	
			Blue=blue.ToString();	
			AltTag=altTag.ToString();
			TitleTag=titleTag.ToString();
		}

		
	}

}
