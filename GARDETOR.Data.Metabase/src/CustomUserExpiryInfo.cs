/*
 * Serializable holder pairing a user type number with a service expiry time. The parameterless
 * constructor leaves the type at 0 and the expiry at the moment of construction minus 100 years.
 * Both values can be replaced through their properties.
 */
#region Using Directives
using System;
#endregion

  
namespace GARDETOR.Data.Metabase
{
	[Serializable()]
	public sealed class CustomUserExpiryInfo
	{
		#region Init vars
		private int			usertype;
		private DateTime	serviceexpiry		= DateTime.Now.AddYears(-100);
		#endregion		
	
		#region constructor
		public CustomUserExpiryInfo()
		{
		}
		public CustomUserExpiryInfo( int Usertype, DateTime Serviceexpiry)
		{
			usertype		= Usertype;
			serviceexpiry	= Serviceexpiry;
		}
		#endregion

        #region Public properties
		public int Usertype
		{
			get{ return usertype;}
			set{ usertype = value; }
		}
		public DateTime Serviceexpiry
		{
			get{ return serviceexpiry;}
			set{ serviceexpiry = value; }
		}
		#endregion
	}
}
