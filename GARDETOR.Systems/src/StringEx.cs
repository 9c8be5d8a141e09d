using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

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

		/// <summary>True when s reads as a number (as Convert.ToDouble reads it).</summary>
		public static bool IsNumber(this string s)
		{
			double d;
			return s != null && double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d);
		}

		/// <summary>True when s contains v.</summary>
		public static bool In(this string s, string v)
		{
			return s != null && v != null && s.IndexOf(v, StringComparison.Ordinal) >= 0;
		}

		/// <summary>True when s contains any of v.</summary>
		public static bool In(this string s, params string[] v)
		{
			foreach (string item in v)
			{
				if (In(s, item)) return true;
			}
			return false;
		}

		/// <summary>The last n characters of s (all of s when shorter).</summary>
		public static string Right(this string s, int n)
		{
			return s.Length <= n ? s : s.Substring(s.Length - n);
		}

		public static bool IsEmail(string s)
		{
			return s != null && Regex.IsMatch(s, @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
		}

		/// <summary>Proper case: each word capitalised, the rest lower case.</summary>
		public static string PCase(string s)
		{
			if (string.IsNullOrEmpty(s)) return s;
			return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s.ToLower());
		}

		/// <summary>The values, each after prefix, joined by separator: (",", "b.", {"x","y"}) gives "b.x,b.y".</summary>
		public static string SeparatorPrefix(string separator, string prefix, string[] values)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < values.Length; i++)
			{
				if (i > 0) sb.Append(separator);
				sb.Append(prefix).Append(values[i]);
			}
			return sb.ToString();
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
