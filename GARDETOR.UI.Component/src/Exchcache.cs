/*
 * Loads the fund list of one egalmeza from an XML file in the data folder and builds a table from
 * each counter code to that fund's position in the list. Callers test a code with isFound and then
 * read its fund through the indexer. GetFundList must run first: until then Count is 0 and the
 * indexer cannot be used.
 */
using System;
using System.Collections;
using System.IO;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;

namespace GARDETOR.UI.Component
{
	/// <summary>
	/// Holds the funds of one egalmeza, with a lookup from counter code to position in the fund
	/// list.
	/// </summary>
	public sealed class ExchCache
	{
		CounterFundList fundlist_;
		Hashtable fundindex_;
		DateTime fundstamp_ = DateTime.MinValue;
		string egalmeza_ = string.Empty;
		bool issupported_ = false;
		public ExchCache()
		{

		}
		public void GetFundList(string Egalmeza)
		{
			LocalConfig cfg = new LocalConfig();
			string file = getExchFile_(Egalmeza);
			// The egalmeza name is compared case-insensitively, so switching only the letter case
			// keeps the same cache.
			if (egalmeza_.ToLower() != Egalmeza.ToLower())
			{
				this.fundstamp_ = DateTime.MinValue;
				this.egalmeza_ = Egalmeza;
			}
			if (File.Exists(file))
			{
				// Resetting the stamp here makes initFundContainers_ reread the file on each call,
				// because any real access time is later than DateTime.MinValue.
				this.fundstamp_ = DateTime.MinValue;
				this.initFundContainers_(cfg.general.UserEmail, file);
			}
			else
			{
				// With no file, the egalmeza gets an empty list and index, so isFound returns
				// false for any ticker.
				fundlist_ = new CounterFundList(cfg.general.UserEmail);
				fundindex_ = new Hashtable();
			}
		}
		string getExchFile_(string Egalmeza)
		{
			LocalConfig cfg = new LocalConfig();
			return StringEx.Add(cfg.folder.DataFolder, Path.DirectorySeparatorChar, AppInfo.Fund_DataFolder, Path.DirectorySeparatorChar, Egalmeza, ".xml") ;
		}
		

		public bool isSupported
		{
			set { this.issupported_ = value; }
			get { return this.issupported_; }
		}
		public bool isFound(string Ticker)
		{
			return (this.fundindex_ != null && this.fundindex_.Contains(Ticker));
		}
		public CounterFundInfo this[string Ticker]
		{
			get{
				// Throws if the ticker is not in the index, because the missing entry is null and
				// cannot be unboxed to int; check isFound first.
				return fundlist_.List[(int)fundindex_[Ticker]];
			}
		}
		public int Count
		{
			get
			{
				if (fundlist_ == null)
					return 0;
				return this.fundlist_.List.Count;
			}
		}
		private bool initFundContainers_(string email, string file)
		{
			if (!File.Exists(file))
				return false;

			DateTime lastaccess = new FileInfo(file).LastAccessTime;
			if (lastaccess > this.fundstamp_)
			{
				string fundcntnt = FileEx.Read(file);
				fundlist_ = new CounterFundList(email, fundcntnt);
				fundindex_ = new Hashtable();
				int count = 0;
				foreach (CounterFundInfo fnd in fundlist_.List)
				{
					// Only the first fund with a given counter code is indexed, while count
					// advances for every fund, so codes A, B, A give A→0 and B→1.
					if (!fundindex_.ContainsKey(fnd.Cntr_code))
					{
						fundindex_.Add(fnd.Cntr_code, count);
					}
					count++;
				}
				this.fundstamp_ = lastaccess;
			}
			return true;
		}
	}
}
