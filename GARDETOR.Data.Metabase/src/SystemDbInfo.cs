/*
 * Serializable, read-only description of one office's system database: id, office code and
 * description, server address and database name. Every value comes from the full constructor; a
 * parameterless instance keeps 0 and empty strings.
 */
#region Using Directives

using System;

#endregion
  
namespace GARDETOR.Data.Metabase
{
    [Serializable()]
    public sealed class SystemDbInfo: IMemInfoComparer
    {
	    #region Init vars

	    private int		id;
	    string officecode		= string.Empty;
	    string officedesc		= string.Empty;
	    string serverip			= string.Empty;
	    string systemdb			= string.Empty;

	    #endregion	

        #region Constructor
        public SystemDbInfo()
	    {
	    }

	    public SystemDbInfo( int Id, string Officecode, string Officedesc, string Serverip, string Systemdb)
	    {
		    id			= Id;
		    officecode	= Officecode;
		    officedesc	= Officedesc;
		    serverip	= Serverip;
		    systemdb	= Systemdb;
	    }
        #endregion		

		#region Public properties
		public int Id
		{
			get{ return id;}
		}
		public string Officecode
		{
			get{ return officecode;}
		}
		public string Officedesc
		{
			get{ return officedesc;}
		}
		public string Serverip
		{
			get{ return serverip;}
		}
		public string Systemdb
		{
			get{ return systemdb;}
		}
		#endregion		

		#region IComparer Members

		/// <summary>
		/// Ignores all its arguments and returns 0, so any sort that uses it treats every pair as
		/// equal.
		/// </summary>
		public int Compare(string SortField, string SortOrder, object x, object y)
		{
			return 0;
		}
		#endregion
	}
}
