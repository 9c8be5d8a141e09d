/*
 * Forwards system queries to an ISystems created through the base class for SystemsSvr.
 * Max_Day_Load and ServerDateTime check LocalConfig.isValidated first and fall back to local
 * values when it is false. The other members always call the proxy.
 */
using System;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Proxy.Financial
{
	/// <summary>
	/// Client-end of the systemsection
	/// </summary>
	public class SystemsPxy : BaseProxy
	{
		private ISystems proxy;

		public SystemsPxy(string Server):base(Server)
		{
			proxy = (ISystems)this.Create(typeof(SystemsSvr));
		}

		public SystemsPxy(string Server,string RemotingProtocol):base(Server,RemotingProtocol)
		{
			proxy = (ISystems)this.Create(typeof(SystemsSvr));
		}
		public override void Dispose()
		{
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
		public int Max_Day_Load(EgalmezaId exid)
		{
            // Callers get 240 when LocalConfig.isValidated is false; online, the proxy's value
            // replaces it.
            int maxday = 240;
			if(LocalConfig.isValidated==true)
			{
				maxday=proxy.Max_Day_Load(exid);
			}
			return maxday;
		}
		public string NTrade_Days(EgalmezaId exid)
		{
			string s=proxy.NTrade_Days(exid);
			return s;
		}
        public DateTime Last_Dupdate(EgalmezaId exid)
		{
			DateTime dt=proxy.Last_Dupdate(exid);
			return dt;
		}
		public string AppReaderRelease
		{
			get
			{
				string release=proxy.AppReaderRelease;
				return release;
			}
		}
		public string AppActiveSyncRelease
		{
			get
			{
				string release=proxy.AppActiveSyncRelease;
				return release;
			}
		}
        public bool IsTradeDays(EgalmezaId exid)
        {
            // Called with no validation check, unlike Max_Day_Load.
            return proxy.IsTradeDays(exid);
        }
		public DateTime ServerDateTime
		{
			get
			{
				// Starts from the local clock, so unvalidated callers get this machine's time
				// instead of the server's.
				DateTime dt=DateTime.Now;
				if(LocalConfig.isValidated==true)
				{
					dt=proxy.ServerDateTime;
				}
				return dt;
			}
		}
	}
}
