/*
 * Forwards watchlist requests to an IWatchList created through the base class for WatchListSvr.
 * GetString returns bytes and GetFTickers returns a string array, each passed back as received.
 */
using System;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Proxy.Financial
{
	/// <summary>
	/// Client-end of the watchlist
	/// </summary>
	public class WatchlistPxy : BaseProxy
	{
		private IWatchList proxy;

		public WatchlistPxy(string Server):base(Server)
		{
			proxy = (IWatchList)this.Create(typeof(WatchListSvr));
		}

		public WatchlistPxy(string Server,string RemotingProtocol):base(Server,RemotingProtocol)
		{
			proxy = (IWatchList)this.Create(typeof(WatchListSvr));
		}

		public override void Dispose()
		{
			// Releases the IWatchList before BaseProxy's cleanup.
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
		public byte[] GetString(int UserId)
		{
			byte[] aByte=proxy.GetString(UserId);
			return aByte;
		}

		public string[] GetFTickers(int UserId)
		{
			// The empty array is always replaced by the proxy's result, so a null from the proxy
			// reaches the caller as null.
			string[] str=new string[0];
			str=proxy.GetFTickers(UserId);
			return str;
		}
	}
}
