/*
 * Declares system-level lookups: descriptors, company, system and office lists, per-system office
 * info, and a table of all accounts.
 */
using System.Collections;
using System.Data;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Server.Metabase
{
	public interface ISystemDb
	{
		ArrayList LoadDescriptor();
		ArrayList LoadDescriptor(string SystemDb);
		string GetCompanyList();      
		string GetSystemList();
		SystemDbInfo GetOfficeInfo(int SystemId);
		string GetOfficeList();      
		string GetOfficeList(string SystemId) ;      
		DataTable GetAllAccounts();
	}
}
