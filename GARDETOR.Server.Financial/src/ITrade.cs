/*
 * Declares a per-user trade book. Buy records are listed by TradeStatus or Id, added, updated and
 * deleted, and each sell record is tied to a buy through Buy_Id. Performance comes back as two out
 * values with a bool result.
 */
using System;
using System.Collections;
using System.Data;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for ITrade.
	/// </summary>
	public interface ITrade
	{	
		//Buy
		ArrayList GetBuyInfo(int UserId, TradeStatus status);
		ArrayList GetBuyInfo(int UserId, string Id);
	
		bool AddBuyInfo(int UserId, string Cntr_code, 
			string Board_cat, string Market_cat, DateTime Buy_date, 
			decimal Buy_price, decimal Buy_unit, decimal Buy_cost, 
			decimal Lval_prompt, decimal Hval_prompt, string Is_prompt,
			string Remarks);

		bool UpdateBuyInfo(int UserId, string Id, string Cntr_code, 
			string Board_cat, string Market_cat, DateTime Buy_date, 
			decimal Buy_price, decimal Buy_unit, decimal Buy_cost, 
			decimal Lval_prompt, decimal Hval_prompt, string Is_prompt, 
			string Remarks);
		
		bool DeleteBuyInfo(int UserId, string Id);

		ArrayList GetHtmlAlert(int UserId);

		/// <summary>
		/// Trade_val and Market_val are out parameters, so every implementation must assign both
		/// before it returns.
		/// </summary>
		bool GetTradesPerformance(int UserId, out decimal Trade_val, out decimal Market_val);

		//Sell
		DataSet GetSellInfo(string Id);
		ArrayList GetSellInfo(int UserId, string Buy_Id);

		bool AddSellInfo(int UserId, string Buy_Id, string Cntr_code, 
			string Board_cat, string Market_cat, DateTime Sell_date, 
			decimal Sell_prc, decimal Sell_unit, decimal Sell_cost, 
			decimal Buy_prc, decimal dBuy_Unit, decimal dBuy_Cost);

		bool UpdateSellInfo(int UserId, string Buy_Id, string Id, DateTime Sell_date, 
			decimal Sell_prc, decimal Sell_unit, decimal Sell_cost, 
			decimal Buy_prc, decimal Buy_unit, decimal Buy_cost);

		bool DeleteSellInfo(int UserId, string Buy_Id, string Id, decimal Sell_unit);
	}

	/// <summary>
	/// Backed by byte, so the values 0 through 7 map to All through LastYear in declaration order.
	/// </summary>
	public enum TradeStatus : byte 
	{ All, ActiveCt, ActiveDt, Inactive, ThisMonth, LastMonth, ThisYear, LastYear }
}
