/*
 * Adds a search lookup and a per-user company fetch to IdbCommon.
 */
using System.Collections;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Server.Metabase
{
	public interface IUserCompany : IdbCommon
	{
		ArrayList Get(string key, string Search);
		UserCompanyInfo Get(int UserId, string CompanyId);
	}
}
