/*
 * Holds one ADO.NET connection, Odbc or SqlClient as chosen by DA_Type, and opens it the first
 * time a command is built. GetDataReader loads the whole result into a DataTable before the reader
 * is disposed, so the returned DA_Reader needs no open reader. Dispose releases the connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;

namespace GARDETOR.Data
{
	/// <summary>
	/// One database connection of the provider DA_Type names, opened on first use.
	/// </summary>
	public class DataAccess : IDisposable
	{
		private DbConnection conn_;
		private DA_Type type_;

		public DataAccess(string ConnectionString, DA_Type Type)
		{
			type_ = Type;
			switch (Type)
			{
				case DA_Type.Odbc: conn_ = new OdbcConnection(ConnectionString); break;
				case DA_Type.SqlClient: conn_ = new SqlConnection(ConnectionString); break;
				default: throw new ArgumentException("Unknown data access type: " + (int)Type);
			}
		}

		/// <summary>
		/// The number is cast as it stands, so a value outside DA_Type reaches the default branch
		/// and throws ArgumentException.
		/// </summary>
		public DataAccess(string ConnectionString, int Type)
			: this(ConnectionString, (DA_Type)Type)
		{
		}

		private DbCommand command_(string sql)
		{
			// The connection is opened only when it is not open already, and it then stays open
			// between queries until Dispose.
			if (conn_.State != ConnectionState.Open) conn_.Open();
			DbCommand cmd = conn_.CreateCommand();
			cmd.CommandText = sql;
			return cmd;
		}

		public DA_Reader GetDataReader(string sql)
		{
			DataTable table = new DataTable();
			using (DbCommand cmd = command_(sql))
			using (DbDataReader reader = cmd.ExecuteReader())
			{
				table.Load(reader);
			}
			return new DA_Reader(table);
		}

		public void Dispose()
		{
			if (conn_ != null)
			{
				conn_.Dispose();
				// Clearing the field makes a second Dispose call do nothing.
				conn_ = null;
			}
		}
	}
}
