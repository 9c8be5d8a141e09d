/*
 * Forwards user configuration calls to an IRfUserConf created through the base class for
 * RfUserConfSvr. These cover logon and logoff per connection type, reading the stored
 * configuration, and updating price and volume filter settings.
 */
using System;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Proxy.Financial
{
	public class RfUserConfPxy : BaseProxy
	{
		private IRfUserConf proxy;

		public RfUserConfPxy(string Server):base(Server)
		{
			proxy = (IRfUserConf)this.Create(typeof(RfUserConfSvr));
		}

		public RfUserConfPxy(string Server,string RemotingProtocol):base(Server,RemotingProtocol)
		{
			proxy = (IRfUserConf)this.Create(typeof(RfUserConfSvr));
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
		/// <summary>
		/// info is passed by ref, so whatever the logon call assigns to it replaces the caller's
		/// object; the bool returned is the proxy's own result.
		/// </summary>
		public bool Logon(ConnectType ct, int UserId,DateTime Logon,ref RfUserConfInfo info)
		{
			return proxy.Logon(ct,UserId,Logon,ref info);
		}
		public bool Logoff(ConnectType ct, int UserId,DateTime Last_logon)
		{
			return proxy.Logoff(ct,UserId,Last_logon);
		}
		public RfUserConfInfo Get(ConnectType ct, int UserId)
		{
			RfUserConfInfo info=proxy.Get(ct,UserId);
			return info;
		}
		/// <summary>
		/// The returned flag is the proxy's own result, passed back unchanged.
		/// </summary>
		public bool Update(int UserId, decimal Begin_price,decimal End_price,decimal Volume,bool IsHighLow)
		{
			bool buy=proxy.Update(UserId,Begin_price,End_price,Volume,IsHighLow);
			return buy;
		}

	}
}
