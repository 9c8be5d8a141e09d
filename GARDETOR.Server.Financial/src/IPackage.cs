/*
 * Declares a disposable package lookup by UserType, optionally with a day count, plus list queries
 * over all packages or a single user type.
 */
using GARDETOR.Data.Financial;

namespace GARDETOR.Server.Financial
{
	/// <summary>
	/// Summary description for IPackage.
	/// </summary>
	public interface IPackage : System.IDisposable
	{
		RfPackageInfo Get(UserType ut);

		RfPackageInfo Get(UserType ut, int Pkg_days);
		RfPackageInfo[] GetList();

		RfPackageInfo[] GetList(UserType ut);
	}
}
