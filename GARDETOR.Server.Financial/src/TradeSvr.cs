/*
 * Serves the ITrade contract to remote callers as a MarshalByRefObject. Read methods return new,
 * empty ArrayLists or an empty DataSet, so callers get zero rows rather than null. Add, update and
 * delete methods return true for any input, and GetTradesPerformance reports zero for both values.
 */
using System;

using System.Collections;
using System.EnterpriseServices;
using System.Data;


namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for TradeSvr.
	/// </summary>
	public class TradeSvr : MarshalByRefObject, ITrade, System.IDisposable
	{
		public TradeSvr()
		{ }

		#region IDisposable Members

		public void Dispose()
		{ }
		#endregion

		#region ITrade Members

		[AutoComplete(true)]
		public ArrayList GetBuyInfo(int UserId, TradeStatus status) 
		{
			// A new ArrayList is created on each call, so a caller may add to it without affecting
			// later calls.
			ArrayList rslt = new ArrayList();

			return rslt;
		}

		[AutoComplete(true)]
		public ArrayList GetBuyInfo(int UserId, string Id) 
		{
			ArrayList rslt = new ArrayList();

			return rslt;
		}

		[AutoComplete(true)]
		public bool AddBuyInfo(int UserId, string Cntr_code, string Board_cat, string Market_cat, DateTime Buy_date, decimal Buy_price, decimal Buy_unit, decimal Buy_cost, decimal Lval_prompt, decimal Hval_prompt, string Is_prompt, string Remarks) 
		{
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool UpdateBuyInfo(int UserId, string Id, string Cntr_code, string Board_cat, string Market_cat, DateTime Buy_date, decimal Buy_price, decimal Buy_unit, decimal Buy_cost, decimal Lval_prompt, decimal Hval_prompt, string Is_prompt, string Remarks) 
		{
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool DeleteBuyInfo(int UserId, string Id) 
		{
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public ArrayList GetHtmlAlert(int UserId) 
		{
			ArrayList rslt = new ArrayList();

			return rslt;
		}

		/// <summary>
		/// Unlike the other ITrade members here, this method has no AutoComplete attribute.
		/// </summary>
		public bool GetTradesPerformance(int UserId, out decimal Trade_val, out decimal Market_val) 
		{
			bool ret = true;

			// Both out values are set to zero before the return, as C# requires every out
			// parameter to be assigned; a caller computing a gain as Market_val minus Trade_val
			// gets 0.
			Trade_val = 0;
			Market_val = 0;

			return ret;
		}

		[AutoComplete(true)]
		public DataSet GetSellInfo(string Id) 
		{
			// The new DataSet has no tables, so indexing Tables[0] on the result throws.
			DataSet rslt = new DataSet();

			return rslt;
		}

		[AutoComplete(true)]
		public ArrayList GetSellInfo(int UserId, string Buy_Id) 
		{
			ArrayList rslt = new ArrayList();

			return rslt;
		}

		[AutoComplete(true)]
		public bool AddSellInfo(int UserId, string Buy_Id, string Cntr_code, string Board_cat, string Market_cat, DateTime Sell_date, decimal Sell_prc, decimal Sell_unit, decimal Sell_cost, decimal Buy_prc, decimal Buy_unit, decimal Buy_cost) 
		{
			bool ret = true;

			return ret;
		}

		[AutoComplete(true)]
		public bool UpdateSellInfo(int UserId, string Buy_Id, string Id, DateTime Sell_date, decimal Sell_prc, decimal Sell_unit, decimal Sell_cost, decimal Buy_prc, decimal Buy_unit, decimal Buy_cost) 
		{
			bool ret = true;

			return ret;
		}

		/// <summary>
		/// Marked AutoComplete(false), unlike the other ITrade add, update and delete methods.
		/// </summary>
		[AutoComplete(false)]
		public bool DeleteSellInfo(int UserId, string Buy_Id, string Id, decimal Sell_unit) 
		{
			bool ret = true;

			return ret;
		}

		#endregion
	}
}
