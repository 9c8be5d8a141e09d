/*
 * Loads a list of ticker notes from notes.xml in an exchange folder and writes it back on Flush.
 * The constructor creates the folder when missing and loads at once; subclasses search and edit
 * the list through Data and IndexOf.
 */
using System;
using System.Collections.Generic;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Component
{
	/// <summary>
	/// Summary description for Notes.
	/// </summary>
	public class NotesBase
	{
		protected string				exchfolder_;
		private string					filename_;
		private List<TickerNotesInfo>	data_ = new List<TickerNotesInfo>();

		public NotesBase(string ExchFolder)
		{
			exchfolder_ = ExchFolder;
			// With no folder, the file name stays null and nothing is loaded, leaving the empty
			// list from the field initializer.
			if(string.IsNullOrEmpty(exchfolder_)) return;

			if(!System.IO.Directory.Exists(exchfolder_))
				System.IO.Directory.CreateDirectory(exchfolder_);

			filename_ = StringEx.Add(exchfolder_, System.IO.Path.DirectorySeparatorChar, "notes.xml");
			data_	 = new List<TickerNotesInfo>();

			Load();
		}

		protected string Filename	{ get { return filename_; } }
		protected List<TickerNotesInfo> Data { get { return data_; } }
		/// <summary>
		/// Linear, case-insensitive search that returns the first match, or -1 when nothing matches
		/// or the list is empty.
		/// </summary>
		protected int IndexOf(string Ticker)
		{
			int index = -1;
			if(data_==null||data_.Count==0) return -1;
			for(int i=0;i<data_.Count;i++)
				if(data_[i].Ticker.ToLower()==Ticker.ToLower())
				{
					index = i;
					break;
				}
			return index;
		}
        public virtual bool Load()
        {
            bool isLoaded = false;
            try
            {
                if (System.IO.File.Exists(filename_))
                {
                    // Load replaces data_ with a new list, so references taken from Data before a
                    // reload keep the old list.
                    data_ = (List<TickerNotesInfo>)FileEx.Read(filename_, typeof(List<TickerNotesInfo>));
                    if (data_ == null)
                        data_ = new List<TickerNotesInfo>();
                    else
                        isLoaded = true;
                }
                else
                    data_ = new List<TickerNotesInfo>();
            }
            catch (Exception ex)
            {
                // A read error leaves data_ as it was, shows the message and returns false; the
                // result is true only when the file existed and read back as a list.
                isLoaded = false;
                System.Windows.Forms.MessageBox.Show("Error load notes file: " + filename_ + "\nState: " + ex.Message.ToString(), GARDETOR.Proxy.Metabase.LocalConfig.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            return isLoaded;
        }
        public virtual bool Flush()
        {
            return FileEx.Write(Filename, typeof(List<TickerNotesInfo>), data_);
        }
    }
}
