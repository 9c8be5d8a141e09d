/*
 * Keeps per-ticker notes in the list loaded by NotesBase and matches tickers without regard to
 * case. Add, Edit, Rename, Delete and the indexer change that list in memory only; NotesBase.Flush
 * writes it back to the file. Edit and Rename report failure as false instead of throwing.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Systems;

namespace GARDETOR.UI.Component
{
	/// <summary>
	/// Summary description for Notes.
	/// </summary>
	public sealed class Notes : NotesBase, INotes
    {
        public Notes(string ExchFolder)
            : base(ExchFolder)
		{
		}

		public  bool	isExist(string Ticker)
        {
            if (Data == null) return false; else return (IndexOf(Ticker) > -1);
        }

		/// <summary>
		/// Returns true only when the ticker was new; an existing ticker keeps its notes unchanged.
		/// </summary>
		public bool Add(string Ticker, string Notes)
        {
            bool ok = isExist(Ticker);
            if (!ok)
                Data.Add(new TickerNotesInfo(Ticker, Notes));
            return !ok;
        }

		/// <summary>
		/// Updates the ticker, notes and timestamp of the matched entry in place, so the entry
		/// keeps its position; returns false when OldTicker is not found.
		/// </summary>
		public bool Edit(string OldTicker, string NewTicker, string Notes)
        {
            bool ok = false;
            try
            {
                int index = IndexOf(OldTicker);
                if (index > -1)
                {
                    Data[index].Ticker = NewTicker;
                    Data[index].Notes = Notes;
                    Data[index].LastModified = DateTime.Now;
                    ok = true;
                }
            }
            catch (Exception) { }
            return ok;
        }

		public bool Rename(string Ticker, string NewTicker)
        {
            bool ok = false;
            try
            {
                ok = (isExist(Ticker));
                if (ok)
                {
                    // The notes are read and the old entry removed before re-adding under
                    // NewTicker. If NewTicker already belongs to another entry, nothing is
                    // changed.
                    string notes = this[Ticker];
                    int index = IndexOf(Ticker);
                    int newIndex = IndexOf(NewTicker);
                    // When newIndex equals index, as when only the casing changes, the rename goes
                    // ahead.
                    if (newIndex > -1 && newIndex != index)
                        return false;
                    if(index > -1)
                        Data.RemoveAt(index);
                    // The entry is added again at the end of the list, so a renamed ticker changes
                    // position.
                    ok = Add(NewTicker, notes);
                }
            }
            catch (Exception) { }
            return ok;
        }

		public bool Delete(string Ticker)
        {
            int index = IndexOf(Ticker);
            // Removes the first case-insensitive match only.
            if (index <= -1) return false;
            Data.RemoveAt(index);
            return true;
        }

		/// <summary>
		/// Returns the live list, so callers' changes go straight into what Flush saves; after a
		/// reload it no longer points at the current list.
		/// </summary>
		public List<TickerNotesInfo>	DataList	{ get { return Data; } }
        public int	Count
        {
            get
            {
                if (Data == null)
                    return 0;
                else
                    return Data.Count; 
            }
        }

		public string this[string Ticker]
		{
			get 
            { 
                // A missing ticker reads the same as one whose notes are empty.
                string notes = string.Empty; 
                int index = IndexOf(Ticker);
                if(index>-1)
                    notes = Data[index].Notes;
                return notes; 
            }
            // Assigning to a missing ticker does nothing; Add is needed to create one.
            set
            {
                int index = IndexOf(Ticker);
                if (index > -1)
                {
                    Data[index].Notes = value;
                    Data[index].LastModified = DateTime.Now;
                }
            }
		}
	}
}
