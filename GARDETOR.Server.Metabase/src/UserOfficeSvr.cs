/*
 * Implements IUserOffice as a MarshalByRefObject, so callers in another application domain reach
 * an instance through a proxy. The Add, Update, UpdateUser and Delete methods return true for any
 * arguments. The list lookups return new empty ArrayLists, and the single-record lookups return
 * new UserOfficeInfo objects, so callers never get null. Dispose releases nothing.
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
	public class UserOfficeSvr : MarshalByRefObject, IUserOffice, IDisposable
	{
		public UserOfficeSvr(){}

		public void Dispose(){}

		[AutoComplete(true)]
		public bool Add(ArrayList data)
		{
			// Returns true for any data, including null.
			bool status = true;

			return status;
		}
		[AutoComplete(true)]
		public bool Update(int UserId, int OfficeId, ArrayList data)
		{
			// Returns true for any user and office pair, whether or not a record exists.
			bool status = true;

			return status;
		}
		[AutoComplete(true)]
		public bool UpdateUser(int UserId, string FirstName, string LastName) 
		{ 
			// Returns true whatever names are given, including null.
			bool status = true;

			return status;
		}
		[AutoComplete(true)]
		public bool Delete(int UserId, int OfficeId)
		{
			// Returns true for any user and office pair.
			bool status = true;

			return status;
		}

		[AutoComplete(true)]
		public ArrayList Get()
		{
			// Each of the three list overloads returns a new empty list, whatever the system id or
			// search text.
			ArrayList al = new ArrayList();

			return al;
		}
		[AutoComplete(true)]
		public ArrayList Get(string SystemId) 
		{ 
			ArrayList al = new ArrayList();

			return al;
		}
		[AutoComplete(true)]
		public ArrayList Get(int UserId, int OfficeId, string Search)
		{
			ArrayList al = new ArrayList();

			return al;
		}
	
		[AutoComplete(true)]
		public UserOfficeInfo Get(int UserId, int OfficeId)
		{
			// The returned UserOfficeInfo has default values for any user and office id.
			UserOfficeInfo ret = new UserOfficeInfo();

			return ret;
		}
		[AutoComplete(true)]
		public UserOfficeInfo Get(string UserAlias, int OfficeId) 
		{ 
			// The alias overload behaves the same way as the id overload: it returns a new
			// UserOfficeInfo for any alias, including null.
			UserOfficeInfo ret = new UserOfficeInfo();

			return ret;
		}
	}
}
