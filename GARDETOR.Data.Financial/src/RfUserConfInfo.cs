/*
 * Holds one serializable per-user record of twenty-five values: seven ints, eight strings, nine
 * DateTime stamps and a decimal, each exposed through a read-write property with no checks. Two
 * constructors fill it: a short one that sets only five values and a full one that sets all of
 * them. Values untouched by a constructor keep their field defaults, so callers of the short form
 * see zeros, empty strings and century-old stamps everywhere else.
 */
namespace GARDETOR.Data.Financial
{
	using System;
	using GARDETOR.Data.Metabase;
	using GARDETOR.Systems;

	[Serializable]
	public sealed class RfUserConfInfo : IMemInfoComparer
	{
		#region Private Members
			private int userid;
			private int usertype;
			/// <summary>
			/// Plain ints with no range checks; negative values are stored as given and the
			/// defaults are 0.
			/// </summary>
			private int max_day_allow;
			private int max_day_load;
			private int chart_type;
			private string ind_order = string.Empty;
			private string cntr_filter = string.Empty;
			/// <summary>
			/// Each Is_ value is a string rather than a bool, kept exactly as passed; nothing here
			/// interprets it.
			/// </summary>
			private string is_popup = string.Empty;
			private string is_grid = string.Empty;
			private string is_sms = string.Empty;
			private string is_email = string.Empty;
			private string is_metaemail = string.Empty;
			private string is_logout = string.Empty;
			private int ses_timeout;
			private int sms_use;
			/// <summary>
			/// Each DateTime default is computed when the instance is created, one hundred years
			/// before that moment, so defaults differ between instances made at different times.
			/// </summary>
			private DateTime lastfred = DateTime.Now.AddYears(-100);
			private DateTime last_eodhist = DateTime.Now.AddYears(-100);
			private DateTime lastmsed = DateTime.Now.AddYears(-100);
			private DateTime logon_web = DateTime.Now.AddYears(-100);
			private DateTime llogon_web = DateTime.Now.AddYears(-100);
			private DateTime llogout_web = DateTime.Now.AddYears(-100);
			private DateTime logon_win = DateTime.Now.AddYears(-100);
			private DateTime llogon_win = DateTime.Now.AddYears(-100);
			private DateTime llogout_win = DateTime.Now.AddYears(-100);
			/// <summary>
			/// Nothing here derives this decimal from the stamps; it is only stored and returned.
			/// </summary>
			private decimal days_diff;
		#endregion

		public RfUserConfInfo()
		{
		}

		/// <summary>
		/// Sets only Userid, Usertype, Logon_win, Llogout_win and Lastmsed; for example,
		/// Llogon_win, Logon_web and Last_eodhist then still hold their century-old defaults and
		/// Max_day_allow stays 0.
		/// </summary>
		public RfUserConfInfo(
			int Userid,
			int Usertype,
			DateTime Logon_win,
			DateTime Llogout_win,
			DateTime Lastmsed)
		{
			userid = Userid;
			usertype = Usertype;
			logon_win = Logon_win;
			llogout_win = Llogout_win;
			lastmsed = Lastmsed;
		}

		/// <summary>
		/// Assigns all twenty-five arguments in declaration order; a null string argument
		/// overwrites the string.Empty default and reads back as null.
		/// </summary>
		public RfUserConfInfo(
			int Userid,
			int Usertype,
			int Max_day_allow,
			int Max_day_load,
			int Chart_type,
			string Ind_order,
			string Cntr_filter,
			string Is_popup,
			string Is_grid,
			string Is_sms,
			string Is_email,
			string Is_metaemail,
			string Is_logout,
			int Ses_timeout,
			int Sms_use,
			DateTime Lastfred,
			DateTime Last_eodhist,
			DateTime Lastmsed,
			DateTime Logon_web,
			DateTime Llogon_web,
			DateTime Llogout_web,
			DateTime Logon_win,
			DateTime Llogon_win,
			DateTime Llogout_win,
			decimal Days_diff)
		{
			userid = Userid;
			usertype = Usertype;
			max_day_allow = Max_day_allow;
			max_day_load = Max_day_load;
			chart_type = Chart_type;
			ind_order = Ind_order;
			cntr_filter = Cntr_filter;
			is_popup = Is_popup;
			is_grid = Is_grid;
			is_sms = Is_sms;
			is_email = Is_email;
			is_metaemail = Is_metaemail;
			is_logout = Is_logout;
			ses_timeout = Ses_timeout;
			sms_use = Sms_use;
			lastfred = Lastfred;
			last_eodhist = Last_eodhist;
			lastmsed = Lastmsed;
			logon_web = Logon_web;
			llogon_web = Llogon_web;
			llogout_web = Llogout_web;
			logon_win = Logon_win;
			llogon_win = Llogon_win;
			llogout_win = Llogout_win;
			days_diff = Days_diff;
		}

        #region Public Properties
		public int Userid
		{ 
			get{ return userid; }
			set{ userid = value; }
		}

		public int Usertype
		{ 
			get{ return usertype; }
			set{ usertype = value; }
		}

		public int Max_day_allow
		{ 
			get{ return max_day_allow; }
			set{ max_day_allow = value; }
		}

		public int Max_day_load
		{ 
			get{ return max_day_load; }
			set{ max_day_load = value; }
		}

		public int Chart_type
		{ 
			get{ return chart_type; }
			set{ chart_type = value; }
		}

		public string Ind_order
		{ 
			get{ return ind_order; }
			set{ ind_order = value; }
		}

		public string Cntr_filter
		{ 
			get{ return cntr_filter; }
			set{ cntr_filter = value; }
		}

		public string Is_popup
		{ 
			get{ return is_popup; }
			set{ is_popup = value; }
		}

		public string Is_grid
		{ 
			get{ return is_grid; }
			set{ is_grid = value; }
		}

		public string Is_sms
		{ 
			get{ return is_sms; }
			set{ is_sms = value; }
		}

		public string Is_email
		{ 
			get{ return is_email; }
			set{ is_email = value; }
		}

		public string Is_metaemail
		{ 
			get{ return is_metaemail; }
			set{ is_metaemail = value; }
		}

		public string Is_logout
		{ 
			get{ return is_logout; }
			set{ is_logout = value; }
		}

		public int Ses_timeout
		{ 
			get{ return ses_timeout; }
			set{ ses_timeout = value; }
		}

		public int Sms_use
		{ 
			get{ return sms_use; }
			set{ sms_use = value; }
		}

		public DateTime Lastfred
		{ 
			get{ return lastfred; }
			set{ lastfred = value; }
		}

		public DateTime Last_eodhist
		{ 
			get{ return last_eodhist; }
			set{ last_eodhist = value; }
		}

		public DateTime Lastmsed
		{ 
			get{ return lastmsed; }
			set{ lastmsed = value; }
		}

		public DateTime Logon_web
		{ 
			get{ return logon_web; }
			set{ logon_web = value; }
		}

		public DateTime Llogon_web
		{ 
			get{ return llogon_web; }
			set{ llogon_web = value; }
		}

		public DateTime Llogout_web
		{ 
			get{ return llogout_web; }
			set{ llogout_web = value; }
		}

		public DateTime Logon_win
		{ 
			get{ return logon_win; }
			set{ logon_win = value; }
		}

		public DateTime Llogon_win
		{ 
			get{ return llogon_win; }
			set{ llogon_win = value; }
		}

		public DateTime Llogout_win
		{ 
			get{ return llogout_win; }
			set{ llogout_win = value; }
		}

		public decimal Days_diff
		{ 
			get{ return days_diff; }
			set{ days_diff = value; }
		}
		#endregion


		/// <summary>
		/// Ignores all four arguments and returns 0, so any sort through IMemInfoComparer treats
		/// every pair of records as equal and leaves their relative order to the sort algorithm.
		/// </summary>
		public int Compare(string SortField, string SortOrder, Object x, Object y)
		{
			return 0;
		}
	}
}
