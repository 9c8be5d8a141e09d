/*
 * Serves package lookups to remote callers through the IPackage contract. Both Get overloads
 * return a new, empty RfPackageInfo, and both GetList overloads return zero-length arrays,
 * whatever user type or day count is passed.
 */
using System;

using System.EnterpriseServices;
using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for PackageSvr.
	/// </summary>
	public class PackageSvr : MarshalByRefObject, IPackage, System.IDisposable
	{
		private RfPackageInfo[] packageInfo;

		/// <summary>
		/// Static, so a single Trfpackage reference would be shared by every PackageSvr instance in
		/// the application domain.
		/// </summary>
		private static Trfpackage table;

		private DateTime dtObjectLife = DateTime.Now;

		public PackageSvr()
		{ }

		public void Dispose() 
		{ }

		#region IPackage Members

		[AutoComplete(false)]
		private void init_() 
		{ }

		[AutoComplete(true)]
		public RfPackageInfo Get(UserType ut) 
		{
			RfPackageInfo ret = new RfPackageInfo();

			return ret;
		}

		[AutoComplete(true)]
		public RfPackageInfo Get(UserType ut, int Pkg_days) 
		{
			RfPackageInfo ret = new RfPackageInfo();

			return ret;
		}

		[AutoComplete(true)]
		public RfPackageInfo[] GetList() 
		{
			RfPackageInfo[] ret = new RfPackageInfo[0];

			return ret;
		}

		[AutoComplete(true)]
		public RfPackageInfo[] GetList(UserType ut) 
		{
			RfPackageInfo[] ret = new RfPackageInfo[0];

			return ret;
		}
		#endregion
	}
}
