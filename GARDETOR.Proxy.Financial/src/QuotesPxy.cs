/*
 * Forwards quote requests to an IQuotes created through the base class for QuotesSvr. Whole quote
 * screens and per-counter prices come back as raw byte arrays, and a single counter's view comes
 * back as QuoteViewInfo.
 */
using System;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;

namespace GARDETOR.Proxy.Financial
{
	/// <summary>
	/// Client-end of the quotescreen
	/// </summary>
	public class QuotesPxy : BaseProxy
	{
		private IQuotes proxy;

		public QuotesPxy(string Server):base(Server)
		{
			proxy = (IQuotes)this.Create(typeof(QuotesSvr));
		}

		public QuotesPxy(string Server,string RemotingProtocol):base(Server,RemotingProtocol)
		{
			proxy = (IQuotes)this.Create(typeof(QuotesSvr));
		}
		public override void Dispose()
		{
			// Releases the IQuotes before BaseProxy's own disposal.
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
		public byte[] Get(int UserId)
		{
			// The bytes are returned as received, and decoding is left to the caller.
			byte[] aByte=proxy.Get(UserId);
			return aByte;
		}
		public byte[] GetPrices(int UserId,string Cntr_code)
		{
			byte[] aByte=proxy.GetPrices(UserId,Cntr_code);
			return aByte;
		}
		public QuoteViewInfo GetView(string Cntr_code)
		{
			QuoteViewInfo info=proxy.GetView(Cntr_code);
			return info;
		}
	}
}
