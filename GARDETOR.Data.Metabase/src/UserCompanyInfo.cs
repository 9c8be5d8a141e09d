/*
 * Serializable record of a company's identity, address, contacts and visit dates, with a
 * field-driven comparison for sorting lists of such records. Most values are fixed by the full
 * constructor; only the name, parent id, effective date and last visit can change later. Compare
 * reads column names from a Tusercompany instance and matches the caller's SortField against them
 * lower-cased. It then casts both objects and orders them by the chosen field in the chosen
 * direction.
 */
#region Using Directives

using System;

#endregion
  
namespace GARDETOR.Data.Metabase
{
    [Serializable()]
    public sealed class UserCompanyInfo: IMemInfoComparer
    {
	    #region Init vars

	    string companyid			= string.Empty;
	    string companyname			= string.Empty;
	    string companyreg_no		= string.Empty;
	    string parentid				= string.Empty;
	    string address1				= string.Empty;
	    string address2				= string.Empty;
	    string address3				= string.Empty;
	    string address4				= string.Empty;
	    string postcode				= string.Empty;
	    string state				= string.Empty;
	    string countrycode			= string.Empty;
	    string mobile_no1			= string.Empty;
	    string tel_no1				= string.Empty;
	    string tel_no2				= string.Empty;
	    string fax_no1				= string.Empty;
	    string contact_p1			= string.Empty;
	    string contact_p2			= string.Empty;
	    /// <summary>
	    /// Both dates start 100 years before the moment the instance is built, not at
	    /// DateTime.MinValue, so an ascending Lastvisit sort puts unset values ahead of any later
	    /// real date.
	    /// </summary>
	    DateTime effectivedate		= DateTime.Now.AddYears(-100);
	    DateTime lastvisit			= DateTime.Now.AddYears(-100);
	    string email				= string.Empty;
	    string website				= string.Empty;
	    string remarks				= string.Empty;

	    #endregion	

        #region Constructor
        public UserCompanyInfo()
	    {
	    }

	    public UserCompanyInfo( string Companyid, string Companyname, string Companyreg_no, string Parentid, string Address1, string Address2, string Address3, string Address4, string Postcode, string State, string Countrycode, string Mobile_no1, string Tel_no1, string Tel_no2, string Fax_no1, string Contact_p1, string Contact_p2, DateTime Effectivedate, DateTime Lastvisit, string Email, string Website, string Remarks)
	    {
		    companyid		= Companyid;
		    companyname		= Companyname;
		    companyreg_no	= Companyreg_no;
		    parentid		= Parentid;
		    address1		= Address1;
		    address2		= Address2;
		    address3		= Address3;
		    address4		= Address4;
		    postcode		= Postcode;
		    state			= State;
		    countrycode		= Countrycode;
		    mobile_no1		= Mobile_no1;
		    tel_no1			= Tel_no1;
		    tel_no2			= Tel_no2;
		    fax_no1			= Fax_no1;
		    contact_p1		= Contact_p1;
		    contact_p2		= Contact_p2;
		    effectivedate	= Effectivedate;
		    lastvisit		= Lastvisit;
		    email			= Email;
		    website			= Website;
		    remarks			= Remarks;
	    }
		#endregion		

		#region Public properties
	    /// <summary>
	    /// Companyid has no setter; it is fixed by the full constructor and stays empty for a
	    /// parameterless instance.
	    /// </summary>
	    public string Companyid
	    {
		    get{ return companyid;}
	    }
	    public string Companyname
	    {
		    get{ return companyname;}
		    set{ companyname = value; }
	    }
	    public string Companyreg_no
	    {
		    get{ return companyreg_no;}
	    }
	    public string Parentid
	    {
		    get{ return parentid;}
            set { parentid = value; }
	    }
	    public string Address1
	    {
		    get{ return address1;}
	    }
	    public string Address2
	    {
		    get{ return address2;}
	    }
	    public string Address3
	    {
		    get{ return address3;}
	    }
	    public string Address4
	    {
		    get{ return address4;}
	    }
	    public string Postcode
	    {
		    get{ return postcode;}
	    }
	    public string State
	    {
		    get{ return state;}
	    }
	    public string Countrycode
	    {
		    get{ return countrycode;}
	    }
	    public string Mobile_no1
	    {
		    get{ return mobile_no1;}
	    }
	    public string Tel_no1
	    {
		    get{ return tel_no1;}
	    }
	    public string Tel_no2
	    {
		    get{ return tel_no2;}
	    }
	    public string Fax_no1
	    {
		    get{ return fax_no1;}
	    }
	    public string Contact_p1
	    {
		    get{ return contact_p1;}
	    }
	    public string Contact_p2
	    {
		    get{ return contact_p2;}
	    }
	    public DateTime Effectivedate
	    {
		    get{ return effectivedate;}
		    set{ effectivedate = value; }
	    }
	    public DateTime Lastvisit
	    {
		    get{ return lastvisit;}
            set { lastvisit = value; }
	    }
	    public string Email
	    {
		    get{ return email;}
	    }
	    public string Website
	    {
		    get{ return website;}
	    }
	    public string Remarks
	    {
		    get{ return remarks;}
	    }
		#endregion		

		#region IComparer Members

	    /// <summary>
	    /// Reads only x and y, never this instance's fields, so any UserCompanyInfo can serve as
	    /// the comparer. Both arguments must be UserCompanyInfo or the casts throw
	    /// InvalidCastException.
	    /// </summary>
	    public int Compare(string SortField, string SortOrder, object x, object y)
	    {
            Tusercompany	ft  = new Tusercompany();
		    UserCompanyInfo mx	= (UserCompanyInfo) x;
		    UserCompanyInfo my	= (UserCompanyInfo) y;
            
		    // SortField is used as given and compared with the lower-cased column name, so the
		    // caller must pass it in lower case for any branch to match.
		    if ( SortField == ft.companyid.ToLower() )
            {
			    // Only the exact string "ASC" sorts ascending; "asc", "DESC" or anything else
			    // takes the swapped comparison. Example: Companyid "A1" against "B2" with "DESC"
			    // gives string.Compare("B2","A1") > 0, so "A1" sorts after "B2".
			    if ( SortOrder == "ASC" ) 
                {
				    // string.Compare uses the current culture and ranks a null id before any
				    // non-null one.
				    return string.Compare(mx.Companyid,my.Companyid);
			    }
                
			    return string.Compare(my.Companyid,mx.Companyid);
		    }
		    else  if ( SortField == ft.companyname.ToLower() )
            {
			    if ( SortOrder == "ASC" ) 
                {
				    return string.Compare(mx.Companyname,my.Companyname);
			    }
                
			    return string.Compare(my.Companyname,mx.Companyname);
		    }
		    else if ( SortField == ft.lastvisit.ToLower() )
            {
			    if ( SortOrder == "ASC" ) 
                {
				    return DateTime.Compare(mx.Lastvisit,my.Lastvisit);
			    }
                
			    return DateTime.Compare(my.Lastvisit,mx.Lastvisit);
		    }
		    else if ( SortField == ft.email.ToLower() )
            {
			    if ( SortOrder == "ASC" ) 
                {
				    return string.Compare(mx.Email,my.Email);
			    }
                
			    return string.Compare(my.Email,mx.Email);
		    }
		    else 
			    return string.Compare(mx.Companyid,my.Companyid);
	    }

		#endregion
     }
}
