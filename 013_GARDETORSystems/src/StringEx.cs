using System;
using System.Text;

namespace GARDETOR.Systems
{
	/// <summary>
	/// String helpers. Add/Append join their arguments in order; an array argument adds its items.
	/// </summary>
	public static class StringEx
	{
		public static string Add(params object[] values)
		{
			return join_(values);
		}

		public static string Append(params object[] values)
		{
			return join_(values);
		}

		private static string join_(object[] values)
		{
			StringBuilder sb = new StringBuilder();
			if (values == null) return string.Empty;
			foreach (object v in values)
			{
				if (v is Array && !(v is string))
				{
					foreach (object item in (Array)v) sb.Append(item);
				}
				else
				{
					sb.Append(v);
				}
			}
			return sb.ToString();
		}
	}
}
