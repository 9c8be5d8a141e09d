using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Financial
{
	/// <summary>
	/// Keeps one egalmeza folder's ticker notes in memory and persists them to notes.xml inside
	/// that folder.
	/// </summary>
	public class NotesBase
	{
		#region Declaration;
		protected string exchfolder_;
		private string filename_;
		private List<TickerNotesInfo> data_ = new List<TickerNotesInfo>();

		#endregion

		#region Constructor;
		public NotesBase(string ExchFolder) 
		{
			exchfolder_ = ExchFolder;
			// With a null or empty folder, the filename is never set and the list stays empty, so
			// Load and Flush work on no file.
			if (String.IsNullOrEmpty(exchfolder_))
				return;

			if (!Directory.Exists(exchfolder_))
				Directory.CreateDirectory(exchfolder_);

			// The notes file always sits directly in the egalmeza folder, which is created first
			// if missing.
			this.filename_ = StringEx.Add(ExchFolder, Path.DirectorySeparatorChar, "notes.xml");
			
			this.data_ = new List<TickerNotesInfo>();      
			Load();      
		}
	
		#endregion
	
		#region Property;
		protected string Filename
		{get{return filename_;}}
	
		protected List<TickerNotesInfo> Data
		{get{return data_;}}
	
		#endregion

		#region public function(s);
		/// <summary>
		/// Returns the first match by case-insensitive ticker, or -1; a null ticker argument throws
		/// once the list is non-empty.
		/// </summary>
		protected int IndexOf(string Ticker)
		{
			int intIndex = -1;
			if (data_ == null || data_.Count == 0)
				return -1;

			for (int i = 0; i < data_.Count; i++)
				if (data_[i].Ticker.ToLower() == Ticker.ToLower())
				{
					intIndex = i;
					break;
				}
			return intIndex;
		}

		/// <summary>
		/// Load()
		/// </summary>
		/// <returns>true on success, false otherwise</returns>
		public virtual bool Load()
		{
			bool bResult = false;
			try
			{
				if (File.Exists(filename_))
				{					
					// A null result from the reader is replaced by an empty list, so Data is
					// non-null after a normal load.
					data_ = (List<TickerNotesInfo>)FileEx.Read(filename_, typeof(List<TickerNotesInfo>));

					if (data_ == null)					
						data_ = new List<TickerNotesInfo>();										
					else				
						bResult = true;					
				}
				else
				{
					// A missing file is not an error: notes start empty and Load returns false.
					data_ = new List<TickerNotesInfo>();
				}
			}
			catch (Exception ex)
			{
				bResult = false;

				// Read failures are shown to the user rather than thrown; data_ keeps whatever it
				// held before the call.
				MessageBox.Show(StringEx.Add("Error load notes file: ",
					filename_, "\nState: ", ex.Message.ToString()),
					LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return bResult;


		}

		/// <summary>
		/// Flush()
		/// </summary>
		/// <returns>true on success, false otherwise</returns>
		public virtual bool Flush()
		{
			// Writes the whole list; nothing is saved until this is called.
			return FileEx.Write(Filename, typeof(List<TickerNotesInfo>), data_);
		}
		#endregion

	}
}
