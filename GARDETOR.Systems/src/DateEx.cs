using System;

namespace GARDETOR.Systems
{
	public static class DateEx
	{
		/// <summary>Day of the week numbered from Monday 1 to Sunday 7.</summary>
		public static int DayOfWeek(DateTime dt)
		{
			return dt.DayOfWeek == System.DayOfWeek.Sunday ? 7 : (int)dt.DayOfWeek;
		}
	}
}
