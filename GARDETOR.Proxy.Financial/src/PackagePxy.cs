/*
 * Forwards package lookups to an IPackage created through the base class for PackageSvr. Each
 * lookup is by UserType, optionally with a day count, and the RfPackageInfo is returned unchanged.
 */
using System;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Proxy.Financial
{
	public class PackagePxy : BaseProxy
	{
		private IPackage proxy;
		public PackagePxy(string Server):base(Server)
		{
			proxy = (IPackage)this.Create(typeof(PackageSvr));
		}

		public PackagePxy(string Server,string RemotingProtocol):base(Server,RemotingProtocol)
		{
			proxy = (IPackage)this.Create(typeof(PackageSvr));
		}
		public override void Dispose()
		{
			// The IPackage is disposed first and then BaseProxy; a null one is skipped.
			dispose_(true);
			base.Dispose();
		}
		private void dispose_(bool disposing)
		{
			if(disposing)
			{
				if(proxy!=null)
				{
					proxy.Dispose();
				}
			}
		}
		public void ThrowLog(Exception ex, string MethodName)
		{
			
		}
		public RfPackageInfo Get(UserType ut)
		{
			RfPackageInfo info=proxy.Get(ut);
			return info;
		}

		/// <summary>
		/// Pkg_days is passed through as given, with no range check here.
		/// </summary>
		public RfPackageInfo Get(UserType ut, int Pkg_days)
		{
			RfPackageInfo info=proxy.Get(ut,Pkg_days);
			return info;
		}
	}
}
