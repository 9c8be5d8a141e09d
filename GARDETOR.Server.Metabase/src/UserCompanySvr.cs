/*
 * Implements IUserCompany as a MarshalByRefObject, so callers in another application domain reach
 * an instance through a proxy. Add, Update and Delete return true for any input. Each Get returns
 * a new empty ArrayList or a new UserCompanyInfo, so a lookup never returns null.
 */
#region Using Directives

using System;
using System.Collections;
using System.Data.SqlClient;
using System.EnterpriseServices;
using GARDETOR.Data;
using GARDETOR.Data.Metabase;

#endregion

namespace GARDETOR.Server.Metabase
{
	/// <summary>
	/// IdbCommon is listed here as well, though IUserCompany already extends it; the first five
	/// methods satisfy both.
	/// </summary>
	public class UserCompanySvr : MarshalByRefObject, IUserCompany, IdbCommon, IDisposable
	{
		/// <summary>
		/// Set to the time the instance is created, by a field initializer.
		/// </summary>
		DateTime dtObjectLife = DateTime.Now;

		public UserCompanySvr(){}

		public void Dispose(){}

		[AutoComplete(true)]
		public bool Add(ArrayList data)
		{
			// Returns true for any data, including null or an empty list.
			bool status = true;

			return status;
		}
		[AutoComplete(true)]
		public bool Update(string key, ArrayList data)
		{
			bool status = true;

			return status;
		}
		[AutoComplete(true)]
		public bool Delete(string key)
		{
			bool status = true;

			return status;
		}

		[AutoComplete(true)]
		public ArrayList Get()
		{
			// The key-less, keyed and search Get overloads all return a new empty list, whatever
			// the key or search text.
			ArrayList al = new ArrayList();

			return al;
		}
		[AutoComplete(true)]
		public ArrayList Get(string key)
		{
			ArrayList al = new ArrayList();

			return al;
		}
		[AutoComplete(true)]
		public ArrayList Get(string key, string Search)
		{
			ArrayList al = new ArrayList();

			return al;
		}
		[AutoComplete(true)]
		public UserCompanyInfo Get(int UserId, string CompanyId)
		{
			// The result is a new UserCompanyInfo with default values for any user and company id.
			UserCompanyInfo ret = new UserCompanyInfo();

			return ret;
		}
	}
}
