/*
 * Holds one counter's fundamentals as a serializable record of plain fields. Records are filled
 * either one field at a time through the setters or all at once through the full constructor.
 * Compare implements the shared comparer interface: it takes a lower-cased column name and a
 * direction, casts both objects to this type, and compares one decimal field. A sort routine can
 * therefore order lists of these records by any of five numeric columns.
 */
using System;
				
namespace GARDETOR.Data.Financial
{
	using GARDETOR.Data.Metabase;
	using GARDETOR.Systems;

	/// <summary>
	/// Serializable record of one company's fundamentals. Compare sorts by market cap, shares, PE,
	/// EPS or dividend yield.
	/// </summary>
	[Serializable]
	public sealed class CounterFundInfo : IMemInfoComparer
	{
		#region Private Members
			private int id;
			private int exch_id;
			/// <summary>
			/// String fields start empty rather than null, but the full constructor stores its
			/// arguments as given, so passing null replaces these defaults.
			/// </summary>
			private string stock_no = string.Empty;
			private string cntr_code = string.Empty;
			private string cntr_desc = string.Empty;
			private string search_by = string.Empty;
			private string market_cat = string.Empty;
			private string profile = string.Empty;
			/// <summary>
			/// The five decimal fields from here to div_yield are the only ones Compare can sort
			/// on, and each defaults to zero.
			/// </summary>
			private decimal market_cap;
			private decimal shares;
			private decimal pe;
			private decimal eps;
			private decimal div_yield;
			private int trade_scale;
			private string sources = string.Empty;
			private string update_by = string.Empty;
			/// <summary>
			/// Defaults to one hundred years before construction, so a record that is never stamped
			/// reads as older than any real update. The exact value depends on the clock when the
			/// record is built.
			/// </summary>
			private DateTime update_dt = DateTime.Now.AddYears(-100);
			private string row_state = string.Empty;
			private string lastcode = string.Empty;
		#endregion

		public CounterFundInfo()
		{
		}

		/// <summary>
		/// Copies all nineteen arguments straight into the fields, with no checks or conversion.
		/// </summary>
		public CounterFundInfo(
			int Id,
			int Exch_id,
			string Stock_no,
			string Cntr_code,
			string Cntr_desc,
			string Search_by,
			string Market_cat,
			string Profile,
			decimal Market_cap,
			decimal Shares,
			decimal Pe,
			decimal Eps,
			decimal Div_yield,
			int Trade_scale,
			string Sources,
			string Update_by,
			DateTime Update_dt,
			string Row_state,
			string Lastcode)
		{
			id = Id;
			exch_id = Exch_id;
			stock_no = Stock_no;
			cntr_code = Cntr_code;
			cntr_desc = Cntr_desc;
			search_by = Search_by;
			market_cat = Market_cat;
			profile = Profile;
			market_cap = Market_cap;
			shares = Shares;
			pe = Pe;
			eps = Eps;
			div_yield = Div_yield;
			trade_scale = Trade_scale;
			sources = Sources;
			update_by = Update_by;
			update_dt = Update_dt;
			row_state = Row_state;
			lastcode = Lastcode;
		}

        #region Public Properties
		public int Id
		{ 
			get{ return id; }
			set{ id = value; }
		}

		public int Exch_id
		{ 
			get{ return exch_id; }
			set{ exch_id = value; }
		}

		public string Stock_no
		{ 
			get{ return stock_no; }
			set{ stock_no = value; }
		}

		public string Cntr_code
		{ 
			get{ return cntr_code; }
			set{ cntr_code = value; }
		}

		public string Cntr_desc
		{ 
			get{ return cntr_desc; }
			set{ cntr_desc = value; }
		}

		public string Search_by
		{ 
			get{ return search_by; }
			set{ search_by = value; }
		}

		public string Market_cat
		{ 
			get{ return market_cat; }
			set{ market_cat = value; }
		}

		public string Profile
		{ 
			get{ return profile; }
			set{ profile = value; }
		}

		public decimal Market_cap
		{ 
			get{ return market_cap; }
			set{ market_cap = value; }
		}

		public decimal Shares
		{ 
			get{ return shares; }
			set{ shares = value; }
		}

		public decimal Pe
		{ 
			get{ return pe; }
			set{ pe = value; }
		}

		public decimal Eps
		{ 
			get{ return eps; }
			set{ eps = value; }
		}

		public decimal Div_yield
		{ 
			get{ return div_yield; }
			set{ div_yield = value; }
		}

		public int Trade_scale
		{ 
			get{ return trade_scale; }
			set{ trade_scale = value; }
		}

		public string Sources
		{ 
			get{ return sources; }
			set{ sources = value; }
		}

		public string Update_by
		{ 
			get{ return update_by; }
			set{ update_by = value; }
		}

		public DateTime Update_dt
		{ 
			get{ return update_dt; }
			set{ update_dt = value; }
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


		/// <summary>
		/// SortField must match a column name from Tcounterfund in lower case. The match is exact,
		/// so a mixed-case field name falls through to the default.
		/// </summary>
		public int Compare(string SortField, string SortOrder, Object x, Object y)
		{
			// Built on every call just to read its column-name strings, so a sort creates one of
			// these per comparison.
			Tcounterfund OrderBy = new Tcounterfund();
			
			// Direct casts throw InvalidCastException if either object is not a CounterFundInfo. A
			// null object reaches the property read and throws.
			CounterFundInfo Item_x = (CounterFundInfo) x;
			CounterFundInfo Item_y = (CounterFundInfo) y;

			// Branches are tried in order and the first matching name wins. A null SortField
			// matches none of them. An unmatched field reaches the final fallback, which compares
			// Market_cap ascending whatever SortOrder says.
			if (SortField == OrderBy.market_cap.ToLower()) 
			{
				// Any SortOrder other than exactly "ASC", including "asc" or null, sorts
				// descending by swapping the operands.
				if (SortOrder == "ASC")
					return decimal.Compare(Item_x.Market_cap, Item_y.Market_cap);
				else
					return decimal.Compare(Item_y.Market_cap, Item_x.Market_cap);
			}

			else if (SortField == OrderBy.shares.ToLower()) 
			{
				if (SortOrder == "ASC")
					return decimal.Compare(Item_x.Shares, Item_y.Shares);
				else
					return decimal.Compare(Item_y.Shares, Item_x.Shares);
			}

			else if (SortField == OrderBy.pe.ToLower()) 
			{
				// Example with SortOrder "DESC": x.Pe 12.5 and y.Pe 8 give decimal.Compare(8,
				// 12.5) = -1, which places x before y.
				if (SortOrder == "ASC")
					return decimal.Compare(Item_x.Pe, Item_y.Pe);
				else
					return decimal.Compare(Item_y.Pe, Item_x.Pe);
			}

			else if (SortField == OrderBy.eps.ToLower()) 
			{
				if (SortOrder == "ASC")
					return decimal.Compare(Item_x.Eps, Item_y.Eps);
				else
					return decimal.Compare(Item_y.Eps, Item_x.Eps);
			}

			else if (SortField == OrderBy.div_yield.ToLower()) 
			{
				// Equal yields return 0, leaving the relative order of those two records to the
				// calling sort.
				if (SortOrder == "ASC")
					return decimal.Compare(Item_x.Div_yield, Item_y.Div_yield);
				else
					return decimal.Compare(Item_y.Div_yield, Item_x.Div_yield);
			}

			else return decimal.Compare(Item_x.Market_cap, Item_y.Market_cap);
		}
	}
}
