/*
 * Adds list-style operations to the ticker notes loaded by NotesBase: lookup, add, edit, rename,
 * delete and an indexer by ticker. Tickers match case-insensitively through IndexOf. Every change
 * stays in memory until NotesBase.Flush writes the file.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Financial;

namespace GARDETOR.UI.Financial
{
	public sealed class Notes : NotesBase,  INotes
	{
		#region Constructor
		public Notes(string ExchFolder) 
			: base(ExchFolder)
		{
		}

		#endregion

		#region INotes Interface Implementation
		
		public bool isExist(string Ticker)
		{
			// A null list counts as empty.
			if (this.Data == null)
				return false;
			return IndexOf(Ticker) > -1;
		}

		public bool Add(string Ticker, string Notes)
		{
			bool bIsOld = isExist(Ticker);
			// Duplicates, judged case-insensitively, are rejected, so the result is true only when
			// a note was added.
			if (!bIsOld)						
				this.Data.Add(new TickerNotesInfo(Ticker, Notes));
			
			return !bIsOld;
			
		}

		public bool Edit(string OldTicker, string NewTicker, string Notes)
		{
			bool bResult = false;

			// Any exception is swallowed and reported as false.
			try
			{
				int _index = IndexOf(OldTicker);
				if (_index > -1)
				{
					this.Data[_index].Ticker = NewTicker;
					this.Data[_index].Notes = Notes;
					this.Data[_index].LastModified = DateTime.Now;
					bResult = true;
				}

			}
			catch (Exception)
			{
			}

			 return bResult;
		}

		/// <summary>
		/// Remove-then-add drops the original LastModified; if NewTicker already belongs to another
		/// entry nothing is changed and the method returns false.
		/// </summary>
		public bool Rename(string Ticker, string NewTicker)
		{
		    bool bResult = false;


			try
			{

				bResult = isExist(Ticker);
			   
				if (bResult)
				{
					string _nts = this[Ticker];
					int _index = IndexOf(Ticker);
					int _newindex = IndexOf(NewTicker);
					// Renaming to another casing of the same ticker finds the entry itself here,
					// so it goes ahead, e.g. "abc" to "ABC".
					if (_newindex > -1 && _newindex != _index)
						return false;
					if (_index > -1)
					this.Data.RemoveAt(_index);
					// The renamed note is appended at the end of the list as a new
					// TickerNotesInfo.
					bResult = Add(NewTicker, _nts);
				}
			}
			catch (Exception)
			{
			}

			 return bResult;
		}

		public bool Delete(string Ticker)
		{
			int _index = IndexOf(Ticker);
			if (_index > -1)
			{
				this.Data.RemoveAt(_index);
				return true;
			}
		   
		   return false;			
		}

		#endregion

		#region Indexer
		public List<TickerNotesInfo> DataList
		{get{return this.Data;}}

		public int Count
		{
			get
			{
				if (this.Data == null)
					return 0;
				return this.Data.Count;
			}
		}

		public string this[string Ticker]
		{
			get
			{
				// An unknown ticker reads as an empty string, and a set on an unknown ticker does
				// nothing.
				string _result = string.Empty;
				int index = IndexOf(Ticker);
				if (index > -1)
					_result = this.Data[index].Notes;
				return _result;
			}
			set
			{
				int index = IndexOf(Ticker);
				if (index > -1)
				{
					this.Data[index].Notes = value;
					this.Data[index].LastModified = DateTime.Now;
				}
					
			}
			
		}

		#endregion

	}
}
