/*
 * Serializable holder for one grid column name.
 */
using System;
using GARDETOR.Systems;

namespace GARDETOR.UI.Component
{
	/// <summary>
	/// Summary description for UserGridColumn.
	/// </summary>
	[Serializable]
	public sealed class UserGridColumn
	{
		String columnname_		= string.Empty;

		public UserGridColumn()
		{}
		/// <summary>
		/// Only this constructor lower-cases the name; the setter keeps the name as given.
		/// </summary>
		public UserGridColumn(String ColumnName)
		{
			columnname_ = ColumnName.ToLower();
		}

		public String	ColumnName	{ get { return columnname_; } set{ columnname_	= value; } }
	}
}
