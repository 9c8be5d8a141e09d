/*
 * Holds one serializable record of five values, an int Id and four strings, each readable and
 * writable through a property that stores or returns its field with no checks. It implements
 * IMemInfoComparer, but its Compare reports every pair as equal.
 */
using System;
				
namespace GARDETOR.Data.Financial
{
	using GARDETOR.Data.Metabase;
	using GARDETOR.Systems;

	[Serializable]
	public sealed class RfForexInfo : IMemInfoComparer
	{
		#region Private Members
			private int id;
			private string fxcode = string.Empty;
			private string fxdesc = string.Empty;
			private string row_state = string.Empty;
			private string lastcode = string.Empty;
		#endregion

		public RfForexInfo()
		{
		}

		public RfForexInfo(
			int Id,
			string Fxcode,
			string Fxdesc,
			string Row_state,
			string Lastcode)
		{
			// Arguments are stored as given, so a null string argument replaces the string.Empty
			// default and reads back as null.
			id = Id;
			fxcode = Fxcode;
			fxdesc = Fxdesc;
			row_state = Row_state;
			lastcode = Lastcode;
		}

        #region Public Properties
		public int Id
		{ 
			get{ return id; }
			set{ id = value; }
		}

		public string Fxcode
		{ 
			get{ return fxcode; }
			set{ fxcode = value; }
		}

		public string Fxdesc
		{ 
			get{ return fxdesc; }
			set{ fxdesc = value; }
		}

		public string Row_state
		{ 
			get{ return row_state; }
			set{ row_state = value; }
		}

		public string Lastcode
		{ 
			get{ return lastcode; }
			set{ lastcode = value; }
		}
		#endregion

		public int Compare(string SortField, string SortOrder, Object x, Object y)
		{
			return 0;
		}
	}
}
