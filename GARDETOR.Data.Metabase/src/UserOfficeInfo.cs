/*
 * Serializable, read-only view of a user's assignment to an office: user details, office code and
 * description, company, system id and roles. Every value comes from the full constructor. Compare
 * sorts pairs of these records by a column name taken from a Tuseroffice instance, in the order
 * given by SortOrder.
 */
#region Using Directives

using System;

#endregion
  
namespace GARDETOR.Data.Metabase
{
    [Serializable()]
    public sealed class UserOfficeInfo : IMemInfoComparer
    {
	    #region Init vars

	    private int			userid;
	    private int			officeid;
	    string useraliasvr		= string.Empty;
	    string firstnamevr		= string.Empty;
	    string lastnamevr		= string.Empty;
	    string mobile_novr		= string.Empty;
	    string officecodevr		= string.Empty;
	    string officedescvr		= string.Empty;
	    string companyid		= string.Empty;
	    string systemid			= string.Empty;
	    string rolesvr			= string.Empty;

	    #endregion	

        #region Constructor
        public UserOfficeInfo()
	    {
	    }

	    public UserOfficeInfo( int Userid, string UserAliasVR, string FirstNameVR, string LastNameVR, string Mobile_noVR, int Officeid, string OfficeCodeVR, string OfficeDescVR,string Companyid, string Systemid, string RolesVR)
	    {
		    userid			= Userid;
		    useraliasvr		= UserAliasVR;
		    firstnamevr		= FirstNameVR;
		    lastnamevr		= LastNameVR;
		    mobile_novr		= Mobile_noVR;
		    officeid		= Officeid;
		    officecodevr	= OfficeCodeVR;
		    officedescvr	= OfficeDescVR;
		    companyid		= Companyid;
		    systemid		= Systemid;
		    rolesvr			= RolesVR;
	    }
    #endregion		

		#region Public properties
		/// <summary>
		/// No property has a setter, so an instance cannot change after construction; a
		/// parameterless one keeps ids at 0 and strings empty.
		/// </summary>
		public int Userid
		{
			get{ return userid;}
		}
		public string UserAliasVR
		{
			get{ return useraliasvr;}
		}
		public string FirstNameVR
		{
			get{ return firstnamevr;}
		}
		public string LastNameVR
		{
			get{ return lastnamevr;}
		}
		public string Mobile_noVR
		{
			get{ return mobile_novr;}
		}
		public int Officeid
		{
			get{ return officeid;}
		}
		public string OfficeCodeVR
		{
			get{ return officecodevr;}
		}
		public string OfficeDescVR
		{
			get{ return officedescvr;}
		}
		public string Companyid
		{
			get{ return companyid;}
		}
		public string Systemid
		{
			get{ return systemid;}
		}
		public string RolesVR
		{
			get{ return rolesvr;}
		}
		#endregion		

		#region IComparer Members

		/// <summary>
		/// Uses only x and y, never this instance, and both must be UserOfficeInfo or the casts
		/// throw. SortField must already be lower case to match, and only the exact "ASC" gives
		/// ascending order.
		/// </summary>
		public int Compare(string SortField, string SortOrder, object x, object y)
		{
			Tuseroffice		tuo = new Tuseroffice();
			UserOfficeInfo	ux	= (UserOfficeInfo) x;
			UserOfficeInfo	uy	= (UserOfficeInfo) y;
            
			if ( SortField == tuo.userid.ToLower() )
            {
				if ( SortOrder == "ASC" ) 
                {
					// The int ids widen to decimal. For ids 7 and 12, ascending gives -1, so 7
					// comes first; any other SortOrder swaps them and gives 1.
					return decimal.Compare(ux.Userid,uy.Userid);
				}
                
				return decimal.Compare(uy.Userid,ux.Userid);
			}
			else  if ( SortField == tuo.UserAliasVR.ToLower() )
            {
				if ( SortOrder == "ASC" ) 
                {
					// string.Compare is culture-sensitive and places null before any string, so a
					// missing alias sorts first in ascending order.
					return string.Compare(ux.UserAliasVR,uy.UserAliasVR);
				}
                
				return string.Compare(uy.UserAliasVR,ux.UserAliasVR);
			}
			else  if ( SortField == tuo.FirstNameVR.ToLower() )
            {
				if ( SortOrder == "ASC" ) 
                {
					return string.Compare(ux.FirstNameVR,uy.FirstNameVR);
				}
                
				return string.Compare(uy.FirstNameVR,ux.FirstNameVR);
			}
			else  if ( SortField == tuo.OfficeCodeVR.ToLower() )
            {
				if ( SortOrder == "ASC" ) 
                {
					return string.Compare(ux.OfficeCodeVR,uy.OfficeCodeVR);
				}
                
				return string.Compare(uy.OfficeCodeVR,ux.OfficeCodeVR);
			}
			else  if ( SortField == tuo.companyid.ToLower() )
            {
				if ( SortOrder == "ASC" ) 
                {
					return string.Compare(ux.Companyid,uy.Companyid);
				}
                
				return string.Compare(uy.Companyid,ux.Companyid);
			}
			else  if ( SortField == tuo.systemid.ToLower() )
            {
				if ( SortOrder == "ASC" ) 
                {
					return string.Compare(ux.Systemid,uy.Systemid);
				}
                
				return string.Compare(uy.Systemid,ux.Systemid);
			}
			else 
				return decimal.Compare(ux.Userid,uy.Userid);
		}
		#endregion
	}
}
