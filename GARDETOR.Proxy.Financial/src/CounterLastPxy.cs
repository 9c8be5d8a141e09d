/*
 * Forwards counter lookups to an ICounterLast created through the base class for CounterLastSvr.
 * GetCounterInfo alone has an offline path. When LocalConfig.isValidated is false it does not call
 * the proxy. Instead it reads the local index file and fills only Description from the first
 * matching symbol.
 */
using System;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using System.IO;

namespace GARDETOR.Proxy.Financial
{
    public class CounterLastPxy : BaseProxy, IDisposable
    {
		private ICounterLast proxy;

		public CounterLastPxy(string Server):base(Server)
		{
			proxy = (ICounterLast)this.Create(typeof(CounterLastSvr));
		}

		public CounterLastPxy(string Server,string RemotingProtocol):base(Server,RemotingProtocol)
		{
			proxy = (ICounterLast)this.Create(typeof(CounterLastSvr));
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
		public DateTime GetLastDate(EgalmezaId exid)
		{
			DateTime dt=proxy.GetLastDate(exid);
			return dt;
		}
		public CounterInfo GetCounterInfo(EgalmezaId exid,string stock_no_cntr_code)
		{
			CounterInfo c=new CounterInfo();
			LocalConfig lc=new LocalConfig();
			// Only the online branch returns the server's CounterInfo. The offline branch returns
			// the blank object c, with at most Description filled in.
			if(LocalConfig.isValidated==true)
			{
				return proxy.GetCounterInfo(exid,stock_no_cntr_code);
			}
			else
			{
				//do the offline
				if(lc.prop.isOfflineData && File.Exists(lc.folder.IndexFile))
				{
					try
					{
						
						string[] Symbols=new string[0];
						IndexSerializer dat=new IndexSerializer();
						try
						{
							// If Load fails, the finally block still runs, the outer catch shows a
							// message box, and c is returned blank.
							dat=(IndexSerializer)dat.Load(lc.folder.IndexFile);
							Symbols=dat.SymbolList;
						}
						finally
						{
							dat.Dispose();
						}
						for(int q=0;q<Symbols.Length;q++)
						{
							if(Symbols[q]!=null)
							{
								// Each entry is split into a stock code and then a counter code.
								// An entry without a comma makes sArr2[1] throw, which ends the
								// search through the catch below.
								string[] sArr2=Symbols[q].Split(new char[] {','});
								string stock_cd=sArr2[0];
								string cntr_code=sArr2[1];
								SymbolInfo info=new SymbolInfo(stock_cd);
								// A match on either the entry's own counter code or the counter
								// code SymbolInfo derives from the stock code ends the loop, so
								// the first match wins.
								if(cntr_code==stock_no_cntr_code)
								{
									c.Description=info.Longname;
									break;
								}
								else if(info.Cntr_code == stock_no_cntr_code)
								{
									c.Description=info.Longname;
									break;
								}
							}
						}
						
					}
					catch(Exception ex)
					{
						System.Windows.Forms.MessageBox.Show("Error retrieve offline counter\nState: "+ex.Message.ToString(),LocalConfig.ProductName,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
					}
				}
			}
			return c;
		}
		public CounterStatInfo[] GetCounterStatInfo(EgalmezaId exid,EgalmezaSummary[] es,int UserId)
		{
			CounterStatInfo[] cArr=new CounterStatInfo[0];
			cArr=proxy.GetCounterStatInfo(exid,es,UserId);
			return cArr;
		}
		public _HLOCInfo GetLatestInfo(EgalmezaId exid,string cntr_code,string market_cat)
		{
			_HLOCInfo hloc=proxy.GetLatestInfo(exid,cntr_code,market_cat);
			return hloc;
		}
		public _HLOCInfo GetLast(EgalmezaId id,string cntr_code)
		{
			_HLOCInfo hloc=proxy.GetLast(id,cntr_code);
			return hloc;
		}
    }
}
