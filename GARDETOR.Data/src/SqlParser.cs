/*
 * Collects WHERE conditions, INNER JOIN clauses and ORDER BY fields in three lists. Select or
 * SelectAlias then places these after SELECT … FROM, in the order joins, conditions, order. Every
 * value is rendered as SQL text by literal_. condition_ and inList_ build the field=value, IS NULL
 * and IN forms from those literals. No list is ever cleared, so a later Select repeats every
 * clause added before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GARDETOR.Data
{
	/// <summary>
	/// Builds a SELECT from the conditions, joins and order added. Values become SQL literals
	/// (strings quoted, quotes doubled); a string value starting with "&amp;" names a column instead.
	/// Conditions are joined with AND.
	/// </summary>
	public class SqlParser
	{
		private List<string> where_ = new List<string>();
		private List<string> joins_ = new List<string>();
		private List<string> orderby_ = new List<string>();

		public SqlParser()
		{
		}

		public void AddWhere(SqlSign Sign, string Field, object Value)
		{
			where_.Add(condition_(Sign, Field, Value));
		}

		/// <summary>
		/// A null array reaches inList_ as a single null and gives "Field IN (NULL)".
		/// </summary>
		public void AddWhere(SqlCondition Condition, string Field, object[] Values)
		{
			where_.Add(inList_(Field, Values));
		}

		public void AddInnerJoin(SqlCondition Condition, SqlSign Sign, string Table, string Alias, string[] Fields, object[] Values)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("INNER JOIN ").Append(Table).Append(' ').Append(Alias).Append(" ON ");
			for (int i = 0; i < Fields.Length; i++)
			{
				if (i > 0) sb.Append(" AND ");
				// Each field takes the value at the same index. An object[] value gives an IN
				// list, and any other value gives one comparison. A Values array shorter than
				// Fields throws IndexOutOfRangeException.
				sb.Append(Values[i] is object[] ? inList_(Fields[i], Values[i]) : condition_(Sign, Fields[i], Values[i]));
			}
			joins_.Add(sb.ToString());
		}

		public void AddOrderBy(string[] Fields)
		{
			orderby_.AddRange(Fields);
		}

		public string Select(string Table, string[] Fields)
		{
			// Select("T", {"a","b"}) after AddWhere(Eq, "x", 1) gives "SELECT a,b FROM T WHERE
			// x=1".
			return build_(String.Join(",", Fields), Table);
		}

		public string SelectAlias(string Table, string Alias, string Fields)
		{
			// Here the field list arrives already written as one string, and the alias follows the
			// table after a space.
			return build_(Fields, Table + " " + Alias);
		}

		private string build_(string fields, string from)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT ").Append(fields).Append(" FROM ").Append(from);
			foreach (string j in joins_) sb.Append(' ').Append(j);
			if (where_.Count > 0) sb.Append(" WHERE ").Append(String.Join(" AND ", where_.ToArray()));
			if (orderby_.Count > 0) sb.Append(" ORDER BY ").Append(String.Join(",", orderby_.ToArray()));
			return sb.ToString();
		}

		private static string sign_(SqlSign sign)
		{
			switch (sign)
			{
				case SqlSign.Eq: return "=";
				// Only Eq maps to an operator; any other value cast to SqlSign throws.
				default: throw new ArgumentException("Unknown sign: " + sign);
			}
		}

		private static string condition_(SqlSign sign, string field, object value)
		{
			// A null value becomes IS NULL whatever the sign, because "= NULL" never matches in
			// SQL.
			if (value == null || value == DBNull.Value) return field + " IS NULL";
			return field + sign_(sign) + literal_(value);
		}

		private static string inList_(string field, object values)
		{
			// A single value that is not an array becomes a list of one: ("id", 5) gives "id IN
			// (5)".
			object[] list = values as object[] ?? new object[] { values };
			string[] items = new string[list.Length];
			for (int i = 0; i < list.Length; i++) items[i] = literal_(list[i]);
			return field + " IN (" + String.Join(",", items) + ")";
		}

		private static string literal_(object value)
		{
			if (value == null || value == DBNull.Value) return "NULL";
			string s = value as string;
			if (s != null)
			{
				// "&t.id" is written unquoted as t.id, while "O'Brien" becomes 'O''Brien'.
				if (s.StartsWith("&")) return s.Substring(1);
				return "'" + s.Replace("'", "''") + "'";
			}
			// The invariant culture keeps the date and time separators fixed whatever the
			// machine's regional settings are.
			if (value is DateTime) return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
			if (value is bool) return (bool)value ? "1" : "0";
			// An enum is written as its underlying number, not its name.
			if (value is Enum) return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
			IFormattable f = value as IFormattable;
			// Numbers use the invariant culture, so 1.5 is never written as 1,5.
			if (f != null) return f.ToString(null, CultureInfo.InvariantCulture);
			// Any other type falls back to its ToString text, quoted like a string.
			return "'" + value.ToString().Replace("'", "''") + "'";
		}
	}
}
