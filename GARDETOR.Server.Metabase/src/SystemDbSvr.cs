/*
 * Implements ISystemDb as a MarshalByRefObject, so callers in another application domain reach an
 * instance through a proxy. Every method builds a new result and returns it without filling it in.
 * The lists come back as empty ArrayLists or string.Empty, office info as a new SystemDbInfo, and
 * the accounts table as null. Dispose releases nothing, so no call order is needed.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.EnterpriseServices;
using GARDETOR.Data;
using GARDETOR.Data.Metabase;
using GARDETOR.Systems;
using Microsoft.Win32;

namespace GARDETOR.Server.Metabase
{
	public class SystemDbSvr : MarshalByRefObject, ISystemDb, IDisposable
	{
		public SystemDbSvr()
		{
		}
		public void Dispose()
		{
		}
		[AutoComplete(true)]
		public ArrayList LoadDescriptor()
		{
			// The result is a new empty list for every call, so callers get zero descriptors
			// rather than null.
			ArrayList al = new ArrayList();

			return al;
		}
		[AutoComplete(true)]
		public ArrayList LoadDescriptor(string SystemDb)
		{
			ArrayList al = new ArrayList();
	
			return al;
		}
		[AutoComplete(true)]
		public SystemDbInfo GetOfficeInfo(int SystemId)
		{
			// The returned SystemDbInfo is new and has default values, whatever SystemId is
			// passed.
			SystemDbInfo ret = new SystemDbInfo();

			return ret;
		}
		[AutoComplete(true)]
		public string GetSystemList()      
		{
			// The list strings from this and the next three methods are string.Empty for any
			// input.
			string ret = string.Empty;

			return ret;
		}
		[AutoComplete(true)]
		public string GetCompanyList()      
		{
			string ret = string.Empty;

			return ret;
		}
		[AutoComplete(true)]
		public string GetOfficeList()      
		{
			string ret = string.Empty;

			return ret;
		}
		[AutoComplete(true)]
		public string GetOfficeList(string SystemId) 
		{ 
			string ret = string.Empty; 

			return ret;
		}
		[AutoComplete(true)]
		public DataTable GetAllAccounts()      
		{
			string SqlUsers = string.Empty;
			// This method returns null, while the others return non-null empty values, so callers
			// must check for null before using the table.
			DataTable ret = null;

			return ret;
		}
	}
}
