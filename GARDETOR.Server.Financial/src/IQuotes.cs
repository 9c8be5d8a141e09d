/*
 * Declares disposable quote queries: ArrayLists filtered by code pattern or by board and market,
 * raw byte arrays per user or counter, and a single QuoteViewInfo view.
 */
using System.Collections;

using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for IQuotes.
	/// </summary>
	public interface IQuotes : System.IDisposable
	{
		ArrayList Get(string Cntr_code_like);
		ArrayList Get(string Board_cat, string Market_cat);
		byte[] Get(int UserId);
		byte[] GetPrices(int UserId, string Cntr_code);

		QuoteViewInfo GetView(string Cntr_code);
	}
}
