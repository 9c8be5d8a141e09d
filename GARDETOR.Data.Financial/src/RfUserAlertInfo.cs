/*
 * Holds one serializable record of twenty values mixing decimal, int, float, double, string and
 * DateTime fields. Ten of them, Id, Log_source, Tranid, Alert_type, the three Alert_param values,
 * Alert_highlow, Alert_value and Is_active, have only getters, so they are set once by the full
 * constructor and never afterwards. The other ten, such as PrevCountVR, NowAlert_ValueVR and
 * Sentstamp, can be rewritten in place through their setters. Compare ignores its arguments and
 * reports every pair as equal.
 */
using System;
				
namespace GARDETOR.Data.Financial
{
	using GARDETOR.Data.Metabase;
	using GARDETOR.Systems;

	[Serializable]
	public sealed class RfUserAlertInfo : IMemInfoComparer
	{
		#region Private Members
			private decimal novr;
			private int id;
			private int log_source;
			private int userid;
			private int usertypevr;
			private int tranid;
			private string cntr_codevr = string.Empty;
			private string market_catvr = string.Empty;
			private string board_catvr = string.Empty;
			private int prevcountvr;
			private double nowalert_valuevr;
			private int alert_type;
			/// <summary>
			/// Single-precision floats, so a double must be cast by the caller before reaching the
			/// constructor, and a value such as 0.1 is held only to about seven significant digits.
			/// </summary>
			private float alert_param1;
			private float alert_param2;
			private float alert_param3;
			private string alert_highlow = string.Empty;
			private double alert_value;
			/// <summary>
			/// Is_active is a string, not a bool, and is stored exactly as passed; the class gives
			/// no meaning to its contents.
			/// </summary>
			private string is_active = string.Empty;
			/// <summary>
			/// Defaults to one hundred years before this instance's creation time; unlike the
			/// constructor-only values it has a setter, so it can be refreshed later.
			/// </summary>
			private DateTime sentstamp = DateTime.Now.AddYears(-100);
			private string expr_key = string.Empty;
		#endregion

		public RfUserAlertInfo()
		{
		}

		/// <summary>
		/// Arguments are positional and several share a type, so swapping two ints such as Userid
		/// and Tranid, or two of the floats, compiles without warning and stores them under the
		/// wrong properties.
		/// </summary>
		public RfUserAlertInfo(
			decimal NoVR,
			int Id,
			int Log_source,
			int Userid,
			int UserTypeVR,
			int Tranid,
			string Cntr_CodeVR,
			string Market_CatVR,
			string Board_CatVR,
			int PrevCountVR,
			double NowAlert_ValueVR,
			int Alert_type,
			float Alert_param1,
			float Alert_param2,
			float Alert_param3,
			string Alert_highlow,
			double Alert_value,
			string Is_active,
			DateTime Sentstamp,
			string Expr_key)
		{
			novr = NoVR;
			id = Id;
			log_source = Log_source;
			userid = Userid;
			usertypevr = UserTypeVR;
			tranid = Tranid;
			cntr_codevr = Cntr_CodeVR;
			market_catvr = Market_CatVR;
			board_catvr = Board_CatVR;
			prevcountvr = PrevCountVR;
			nowalert_valuevr = NowAlert_ValueVR;
			alert_type = Alert_type;
			alert_param1 = Alert_param1;
			alert_param2 = Alert_param2;
			alert_param3 = Alert_param3;
			alert_highlow = Alert_highlow;
			alert_value = Alert_value;
			is_active = Is_active;
			sentstamp = Sentstamp;
			expr_key = Expr_key;
		}

        #region Public Properties

		public decimal NoVR
		{ 
			get{ return novr; }
			set{ novr = value; }
		}

		public int Id
		{ 
			get{ return id; }
		}

		public int Log_source
		{ 
			get{ return log_source; }
		}

		public int Userid
		{ 
			get{ return userid; }
			set{ userid = value; }
		}

		public int UserTypeVR
		{ 
			get{ return usertypevr; }
			set{ usertypevr = value; }
		}

		public int Tranid
		{ 
			get{ return tranid; }
		}

		public string Cntr_CodeVR
		{ 
			get{ return cntr_codevr; }
			set{ cntr_codevr = value; }
		}

		public string Market_CatVR
		{ 
			get{ return market_catvr; }
			set{ market_catvr = value; }
		}

		public string Board_CatVR
		{ 
			get{ return board_catvr; }
			set{ board_catvr = value; }
		}

		public int PrevCountVR
		{ 
			get{ return prevcountvr; }
			set{ prevcountvr = value; }
		}

		public double NowAlert_ValueVR
		{ 
			get{ return nowalert_valuevr; }
			set{ nowalert_valuevr = value; }
		}

		public int Alert_type
		{ 
			get{ return alert_type; }
		}

		public float Alert_param1
		{ 
			get{ return alert_param1; }
		}

		public float Alert_param2
		{ 
			get{ return alert_param2; }
		}

		public float Alert_param3
		{ 
			get{ return alert_param3; }
		}

		public string Alert_highlow
		{ 
			get{ return alert_highlow; }
		}

		public double Alert_value
		{ 
			get{ return alert_value; }
		}

		public string Is_active
		{ 
			get{ return is_active; }
		}

		public DateTime Sentstamp
		{ 
			get{ return sentstamp; }
			set{ sentstamp = value; }
		}

		public string Expr_key
		{ 
			get{ return expr_key; }
			set{ expr_key = value; }
		}
		#endregion
		
		public int Compare(string SortField, string SortOrder, Object x, Object y)
		{
			return 0;
		}
	}
}
