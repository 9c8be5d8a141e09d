using System;
using System.Data;

namespace GARDETOR.Data
{
	/// <summary>
	/// Rows read by DataAccess.GetDataReader, indexed [row, column].
	/// </summary>
	public class DA_Reader
	{
		private DataTable table_;

		public DA_Reader(DataTable table)
		{
			table_ = table;
		}

		public int Rows
		{
			get { return table_.Rows.Count; }
		}

		public object this[int row, int col]
		{
			get { return table_.Rows[row][col]; }
		}
	}
}
