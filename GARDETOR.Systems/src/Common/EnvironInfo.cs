using System.Globalization;

namespace GARDETOR.Systems.Common
{
	public static class EnvironInfo
	{
		/// <summary>Short date pattern of the user's culture.</summary>
		public static string ShortDateFormat
		{
			get { return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern; }
		}
	}
}
