/*
 * Turns property values into XML text and back for both XML list bases, using the invariant
 * culture so files read the same under every user culture. IsSimple decides which properties get
 * written, ToText writes them, and FromText rebuilds them by the property's declared type.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace GARDETOR.Systems
{
	/// <summary>
	/// Property values as XML text (invariant culture) and back, for XmlBase and XmlInfoBase.
	/// Only types that convert to and from a string are written.
	/// </summary>
	internal static class XmlValue
	{
		public static bool IsSimple(Type t)
		{
			// Types outside this list are accepted only if their TypeConverter goes both to and
			// from string.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime) || t == typeof(decimal)) return true;
			TypeConverter c = TypeDescriptor.GetConverter(t);
			return c.CanConvertFrom(typeof(string)) && c.CanConvertTo(typeof(string));
		}

		public static string ToText(object value)
		{
			if (value == null) return string.Empty;
			if (value is string) return (string)value;
			// The round-trip format keeps ticks and Kind, which FromText restores through
			// RoundtripKind.
			if (value is DateTime) return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			// R makes a double or float read back to the same value.
			if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
			return TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
		}

		public static object FromText(string text, Type t)
		{
			// Strings come back as they are, so an empty element gives an empty string, not null.
			if (t == typeof(string)) return text;
			if (t == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			// An empty element for a value type gives its default, such as 0 or false, instead of
			// a converter error.
			if (text.Length == 0 && t.IsValueType) return Activator.CreateInstance(t);
			return TypeDescriptor.GetConverter(t).ConvertFromInvariantString(text);
		}
	}
}
