/*
 * Holds one serializable row of eighteen values: an int Id, a decimal, three DateTime values and
 * thirteen strings, four of them the begin and end of two sessions. Every value except Id has a
 * setter, so Id comes only from the full constructor and stays 0 after the parameterless one.
 * Values pass through unchanged: no property parses, trims or checks anything, including the
 * session times kept as text.
 */
using System;
				
namespace GARDETOR.Data.Financial
{
	using GARDETOR.Data.Metabase;
	using GARDETOR.Systems;

	/// <summary>
	/// Serializable record of one egalmeza: its codes, load limit, last end-of-day times and two
	/// trading sessions.
	/// </summary>
	[Serializable]
	public sealed class RfSystemsInfo : IMemInfoComparer
	{
		#region Private Members
			private int id;
			private string exch_code = string.Empty;
			private string exch_desc = string.Empty;
			private string regioncode = string.Empty;
			/// <summary>
			/// A decimal with no bounds check; it stays 0 unless the full constructor or the setter
			/// provides a value.
			/// </summary>
			private decimal max_day_load;
			/// <summary>
			/// All three stamps default to one hundred years before the instant each instance is
			/// built, so two records created at different times get different defaults and no
			/// single fixed value marks an unset stamp.
			/// </summary>
			private DateTime last_eodhist = DateTime.Now.AddYears(-100);
			private DateTime last_dupdate = DateTime.Now.AddYears(-100);
			private DateTime last_dupload = DateTime.Now.AddYears(-100);
			private string tabsummary = string.Empty;
			private string eodinvr = string.Empty;
			private string eodlastvr = string.Empty;
			private string eodhistvr = string.Empty;
			private string ntrade_days = string.Empty;
			private string index_tick = string.Empty;
			/// <summary>
			/// Session bounds are plain text; whatever format the caller stores is returned
			/// unchanged, and an unset bound reads as an empty string.
			/// </summary>
			private string ses1_begin = string.Empty;
			private string ses1_end = string.Empty;
			private string ses2_begin = string.Empty;
			private string ses2_end = string.Empty;
		#endregion

		public RfSystemsInfo()
		{
		}

		/// <summary>
		/// Assigns all eighteen arguments in declaration order with no checks; a null string
		/// argument replaces the string.Empty default and later reads back as null.
		/// </summary>
		public RfSystemsInfo(
			int Id,
			string Exch_code,
			string Exch_desc,
			string Regioncode,
			decimal Max_day_load,
			DateTime Last_eodhist,
			DateTime Last_dupdate,
			DateTime Last_dupload,
			string Tabsummary,
			string EodInVR,
			string EodLastVR,
			string EodHistVR,
			string Ntrade_days,
			string Index_tick,
			string Ses1_begin,
			string Ses1_end,
			string Ses2_begin,
			string Ses2_end)
		{
			id = Id;
			exch_code = Exch_code;
			exch_desc = Exch_desc;
			regioncode = Regioncode;
			max_day_load = Max_day_load;
			last_eodhist = Last_eodhist;
			last_dupdate = Last_dupdate;
			last_dupload = Last_dupload;
			tabsummary = Tabsummary;
			eodinvr = EodInVR;
			eodlastvr = EodLastVR;
			eodhistvr = EodHistVR;
			ntrade_days = Ntrade_days;
			index_tick = Index_tick;
			ses1_begin = Ses1_begin;
			ses1_end = Ses1_end;
			ses2_begin = Ses2_begin;
			ses2_end = Ses2_end;
		}

        #region Public Properties

		/// <summary>
		/// Read-only, so the Id is fixed after construction; runtime serialization still restores
		/// it because it writes the private field, not the property.
		/// </summary>
		public int Id
		{ 
			get{ return id; }
		}

		public string Exch_code
		{ 
			get{ return exch_code; }
			set{ exch_code = value; }
		}

		public string Exch_desc
		{ 
			get{ return exch_desc; }
			set{ exch_desc = value; }
		}

		public string Regioncode
		{ 
			get{ return regioncode; }
			set{ regioncode = value; }
		}

		public decimal Max_day_load
		{ 
			get{ return max_day_load; }
			set{ max_day_load = value; }
		}

		public DateTime Last_eodhist
		{ 
			get{ return last_eodhist; }
			set{ last_eodhist = value; }
		}

		public DateTime Last_dupdate
		{ 
			get{ return last_dupdate; }
			set{ last_dupdate = value; }
		}

		public DateTime Last_dupload
		{ 
			get{ return last_dupload; }
			set{ last_dupload = value; }
		}

		public string Tabsummary
		{ 
			get{ return tabsummary; }
			set{ tabsummary = value; }
		}

		public string EodInVR
		{ 
			get{ return eodinvr; }
			set{ eodinvr = value; }
		}

		public string EodLastVR
		{ 
			get{ return eodlastvr; }
			set{ eodlastvr = value; }
		}

		public string EodHistVR
		{ 
			get{ return eodhistvr; }
			set{ eodhistvr = value; }
		}

		public string Ntrade_days
		{ 
			get{ return ntrade_days; }
			set{ ntrade_days = value; }
		}

		public string Index_tick
		{ 
			get{ return index_tick; }
			set{ index_tick = value; }
		}

		public string Ses1_begin
		{ 
			get{ return ses1_begin; }
			set{ ses1_begin = value; }
		}

		public string Ses1_end
		{ 
			get{ return ses1_end; }
			set{ ses1_end = value; }
		}

		public string Ses2_begin
		{ 
			get{ return ses2_begin; }
			set{ ses2_begin = value; }
		}

		public string Ses2_end
		{ 
			get{ return ses2_end; }
			set{ ses2_end = value; }
		}
		#endregion
		
		/// <summary>
		/// Always returns 0, so egalmeza records keep no defined order when sorted.
		/// </summary>
		public int Compare(string SortField, string SortOrder, Object x, Object y)
		{
			return 0;
		}
	}
}
