namespace GARDETOR.Data
{
	/// <summary>
	/// ADO.NET provider of a DataAccess (the number is AppInfo.DbAccessType).
	/// </summary>
	public enum DA_Type
	{
		Odbc = 3,
		SqlClient = 4
	}
}
