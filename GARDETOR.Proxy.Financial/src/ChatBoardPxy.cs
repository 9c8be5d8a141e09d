/*
 * Wraps an IChatBoard obtained from the base class's Create for ChatBoardSvr and forwards each
 * chat board call to it unchanged, returning whatever it returns.
 */
using System;
using System.Collections;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Proxy.Financial
{
	/// <summary>
	/// Client-end of the chatboard
	/// </summary>
	public class ChatBoardPxy : BaseProxy
	{
		private IChatBoard proxy;

		public ChatBoardPxy(string Server):base(Server)
		{
			proxy = (IChatBoard)this.Create(typeof(ChatBoardSvr));
		}

		public ChatBoardPxy(string Server,string RemotingProtocol):base(Server,RemotingProtocol)
		{
			proxy = (IChatBoard)this.Create(typeof(ChatBoardSvr));
		}

		public override void Dispose()
		{
			// Releases the wrapped IChatBoard before BaseProxy's own cleanup, and dispose_ skips
			// it if it is null.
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
		public bool Add(ChatBoardInfo info)
		{
			return proxy.Add(info);
		}

		public int Get(DateTime dt)
		{
			int ticks=proxy.Get(dt);
			return ticks;
		}

		/// <summary>
		/// The list comes back exactly as the proxy returns it; ChatBoardSize is not checked here.
		/// </summary>
		public ArrayList Get(int ChatBoardSize)
		{
			ArrayList arr=proxy.Get(ChatBoardSize);
			return arr;
		}
	}
}
