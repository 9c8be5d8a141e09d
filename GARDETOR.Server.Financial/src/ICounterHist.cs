/*
 * Declares history queries that return untyped ArrayLists, keyed either by a combined
 * Cntr_egalmeza string or by an EgalmezaId plus counter code; the second GetHLOC_Data overload
 * adds a LastPeriod count.
 */
using System.Collections;

using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for ICounterHist.
	/// </summary>
	public interface ICounterHist
	{
		System.Collections.ArrayList GetHLOC_Data(int UserId, string Cntr_egalmeza, DataPeriod dp);

		System.Collections.ArrayList GetData(int UserId, EgalmezaId id, string cntr_code, DataPeriod dp);

		System.Collections.ArrayList GetHLOC_Data(int UserId, string Cntr_egalmeza, int LastPeriod, DataPeriod dp);
	}
}
