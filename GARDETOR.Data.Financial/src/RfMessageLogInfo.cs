/*
 * Carries one serializable log entry of nine values, filled through the full constructor.
 * Afterwards only AlertIdVR and Userid can change, because the other seven properties have getters
 * alone. An instance from the parameterless constructor keeps zeros, empty strings and the
 * century-old Logstamp for those seven, with no property to set them.
 */
using System;
				
namespace GARDETOR.Data.Financial
{
	using GARDETOR.Data.Metabase;
	using GARDETOR.Systems;

	[Serializable]
	public sealed class RfMessageLogInfo : IMemInfoComparer
	{
		#region Private Members
			private int id;
			private decimal alertidvr;
			private int log_type;
			private int log_source;
			private int userid;
			private string logyrmth = string.Empty;
			/// <summary>
			/// Evaluated per instance at construction, so the default is one hundred years before
			/// the moment the object was created, not a fixed value.
			/// </summary>
			private DateTime logstamp = DateTime.Now.AddYears(-100);
			private string sendto = string.Empty;
			private string log_content = string.Empty;
		#endregion

		public RfMessageLogInfo()
		{
		}

		public RfMessageLogInfo(
			int Id,
			decimal AlertIdVR,
			int Log_type,
			int Log_source,
			int Userid,
			string Logyrmth,
			DateTime Logstamp,
			string Sendto,
			string Log_content)
		{
			id = Id;
			alertidvr = AlertIdVR;
			log_type = Log_type;
			log_source = Log_source;
			userid = Userid;
			logyrmth = Logyrmth;
			logstamp = Logstamp;
			sendto = Sendto;
			log_content = Log_content;
		}

        #region Public Properties

		public int Id
		{ 
			get{ return id; }
		}

		public decimal AlertIdVR
		{ 
			get{ return alertidvr; }
			set{ alertidvr = value; }
		}

		public int Log_type
		{ 
			get{ return log_type; }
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

		public string Logyrmth
		{ 
			get{ return logyrmth; }
		}

		public DateTime Logstamp
		{ 
			get{ return logstamp; }
		}

		public string Sendto
		{ 
			get{ return sendto; }
		}

		public string Log_content
		{ 
			get{ return log_content; }
		}
		#endregion
		
		public int Compare(string SortField, string SortOrder, Object x, Object y)
		{
			return 0;
		}
	}
}
