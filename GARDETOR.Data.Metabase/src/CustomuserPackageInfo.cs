/*
 * Serializable record of one user's service package: identifiers, a type number with a free-text
 * description, and five timestamps. The full constructor fills the id, user id, type, service
 * begin and service expiry. The description and the three update timestamps keep their defaults
 * and must be set through properties afterwards.
 */
#region Using Directives
using System;
#endregion

  
namespace GARDETOR.Data.Metabase
{
	[Serializable()]
	public sealed class CustomUserPackageInfo
	{
		#region Init vars
		private int			id;
		private int			userid;
		private int			usertype;
		string typedesc		= string.Empty;
		/// <summary>
		/// Each timestamp starts at DateTime.MinValue, which a reader can compare against to tell
		/// that it was never assigned.
		/// </summary>
		private DateTime	servicebegin		= DateTime.MinValue;
		private DateTime	serviceexpiry		= DateTime.MinValue;
		private DateTime	server_dupdate		= DateTime.MinValue;
		private DateTime	last_eodhist		= DateTime.MinValue;
		private DateTime	last_dupdate		= DateTime.MinValue;
		#endregion		
	
		#region constructor
		public CustomUserPackageInfo()
		{
		}
		public CustomUserPackageInfo(int Id, int Userid, int Usertype, DateTime Servicebegin, DateTime Serviceexpiry)
		{
			id				= Id;
			userid			= Userid;
			usertype		= Usertype;
			servicebegin	= Servicebegin;
			serviceexpiry	= Serviceexpiry;
		}
		#endregion

        #region Public properties
		/// <summary>
		/// Id and Usertype have no setter, so they can only come from the full constructor; a
		/// parameterless instance keeps both at 0.
		/// </summary>
		public int Id
		{
			get{ return id;}
		}
		public int Userid
		{
			get{ return userid;}
			set{ userid = value;}
		}
		public int Usertype
		{
			get{ return usertype;}
		}
		public string TypeDesc
		{
			get{ return typedesc;}
			set{ typedesc = value; }
		}
		public DateTime Servicebegin
		{
			get{ return servicebegin;}
			set{ servicebegin = value; }
		}
		public DateTime Serviceexpiry
		{
			get{ return serviceexpiry;}
			set{ serviceexpiry = value; }
		}
		public DateTime Server_Dupdate
		{
			get{ return server_dupdate;}
			set{ server_dupdate = value; }
		}
		public DateTime Last_Eodhist
		{
			get{ return last_eodhist;}
			set{ last_eodhist = value; }
		}
		public DateTime Last_Dupdate
		{
			get{ return last_dupdate;}
			set{ last_dupdate = value; }
		}
		#endregion
	}
}
