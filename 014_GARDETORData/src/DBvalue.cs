using System;

namespace GARDETOR.Data
{
	public static class DBvalue
	{
		/// <summary>A column value as DateTime; NULL gives DateTime.MinValue.</summary>
		public static DateTime GetDateTime(object value)
		{
			if (value == null || value == DBNull.Value) return DateTime.MinValue;
			return Convert.ToDateTime(value);
		}
	}
}
