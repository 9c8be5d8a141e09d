/*
 * Forwards counter, price history and filter queries to an ICounterTrx created through the base
 * class for CounterTrx, mostly returning results unchanged. Three methods add an offline path,
 * taken when LocalConfig.isValidated is false. GetWeeksHighLow reads a per-counter .gid file under
 * the data folder. GetCounterDesc and GetCntr_Egalmeza scan the comma-separated entries of the
 * local index file and use SymbolInfo to match. The offline paths return a blank _HLOCInfo or an
 * empty string when offline data is off, the file is missing or nothing matches.
 */
using System;
using System.Collections;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using System.IO;

namespace GARDETOR.Proxy.Financial
{
	public class CounterTrxPxy : BaseProxy
	{
		private ICounterTrx proxy;

		public CounterTrxPxy(string Server):base(Server)
		{
			proxy = (ICounterTrx)this.Create(typeof(CounterTrx));
		}

		public CounterTrxPxy(string Server,string RemotingProtocol):base(Server,RemotingProtocol)
		{
			proxy = (ICounterTrx)this.Create(typeof(CounterTrx));
		}

		public override void Dispose()
		{
			// The wrapped ICounterTrx is released before BaseProxy's own cleanup.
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
		/// The caller's ref values go to the proxy, and whatever the call assigns is written back
		/// into the caller's variables; nothing is checked or defaulted here.
		/// </summary>
		public void GetLastHighLow(int UserId,string Cntr_code,string Market_cat, string Board_cat, ref DateTime dtHigh, ref decimal dHighVal,ref DateTime dtLow, ref decimal dLowVal)
		{
			//reminder not to use out from the beginning
			proxy.GetLastHighLow(UserId,Cntr_code,Market_cat, Board_cat, ref dtHigh,ref dHighVal,ref dtLow,ref dLowVal);
		}
		public _HLOCInfo GetWeeksHighLow(EgalmezaId exid,string Cntr_code,int Weeks)
		{
			// LocalConfig is created before the branch so that the offline path can read
			// folder.DataFolder.
			LocalConfig lc=new LocalConfig();
			_HLOCInfo hloc=new _HLOCInfo();
			if(LocalConfig.isValidated==true)
			{
				return proxy.GetWeeksHighLow(exid,Cntr_code,Weeks);
			}
			else
			{
				//off line mode
				//eod/data/gid/ filename = counter.gid
				string filename=lc.folder.DataFolder+Path.DirectorySeparatorChar+Cntr_code+".gid";
                //Do not check up the weeks, check file exists for existence
				if(File.Exists(filename))
				{
					CounterArrSerializer c=new CounterArrSerializer();
					c=(CounterArrSerializer)c.Load(filename);
					string WeeksArr=c.YrHighLow; //YrHighLow is save as HighLow
					c.Dispose();
					string[] s=WeeksArr.Split(new char[] {','});
					double high=Convert.ToDouble(s[0]);
					double low=Convert.ToDouble(s[1]);
					hloc.High=high;
					hloc.Low=low;
				}
			}
			return hloc;
		}

		/// <summary>
		/// This two-argument overload always calls the proxy, even when LocalConfig.isValidated is
		/// false.
		/// </summary>
		public _HLOCInfo GetWeeksHighLow(EgalmezaId exid,string Cntr_code)
		{
			_HLOCInfo hloc=proxy.GetWeeksHighLow(exid,Cntr_code);
			return hloc;
		}
		public int GetMaxDaysAllow(int UserId)
		{
			int maxday=proxy.GetMaxDaysAllow(UserId);
			return maxday;
		}
		public ArrayList GetHLOC_Data(int UserId,string cntr_egalmeza,DataPeriod dp)
		{
			ArrayList arr=proxy.GetHLOC_Data(UserId,cntr_egalmeza,dp);
			return arr;
		}
		public ArrayList GetData(int UserId,EgalmezaId id,string cntr_code,DataPeriod dp)
		{
			ArrayList arr=proxy.GetData(UserId,id,cntr_code,dp);
			return arr;
		}
		public ArrayList GetHLOC_Data(int UserId,string cntr_egalmeza,int LastDays)
		{
			ArrayList arr=proxy.GetHLOC_Data(UserId,cntr_egalmeza,LastDays);
			return arr;
		}
		public string GetHLOC_String(int UserId,string cntr_egalmeza,int LastDays)
		{
			string str=proxy.GetHLOC_String(UserId,cntr_egalmeza,LastDays);
			return str;
		}
		
		public CounterInfo[] GetCounters(int UserId,EgalmezaId exid,EgalmezaSummary exsummary,string Filter)
		{
			CounterInfo[] xxxarr=proxy.GetCounters(UserId,exid,exsummary,Filter); //it's an important return
			return xxxarr;
		}
		public ArrayList GetCounterList(int UserId,EgalmezaId exid,string Option)
		{
			ArrayList arr=proxy.GetCounterList(UserId,exid,Option);
			return arr;
		}
		public ArrayList GetCounterList(int UserId,EgalmezaInfo format,string Option)
		{
			ArrayList arr=proxy.GetCounterList(UserId,format,Option);
			return arr;
		}
		public DescriptorCode[] GetFilterList(int UserId)
		{
			DescriptorCode[] arr=proxy.GetFilterList(UserId);
			return arr;
		}
		public DescriptorCode[] GetFilterList(int UserId,EgalmezaInfo format,decimal Begin_price,decimal End_price,decimal Volume,bool IsHighLow)
		{
			DescriptorCode[] arr=proxy.GetFilterList(UserId,format,Begin_price,End_price,Volume,IsHighLow);
			return arr;
		}

		/// <summary>
		/// Offline, matches on the full Cntr_egalmeza parsed from the index entry's stock code.
		/// </summary>
		public string GetCounterDesc(string cntr_egalmeza)
		{
			LocalConfig lc=new LocalConfig();
			string cntr_desc=string.Empty;
			// Online, the server's description is returned directly. Offline, the result starts
			// empty and stays empty unless an entry matches.
			if(LocalConfig.isValidated==true)
			{
				return proxy.GetCounterDesc(cntr_egalmeza);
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
							// A failed Load still reaches the finally block and is then reported
							// by the catch, leaving cntr_desc empty.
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
								string[] sArr2=Symbols[q].Split(new char[] {','});
								string stock_cd=sArr2[0];
								string cntr_code=sArr2[1];
								SymbolInfo info=new SymbolInfo(stock_cd);
								// The first entry whose SymbolInfo yields the requested
								// Cntr_egalmeza supplies Longname. An entry without a comma throws
								// at sArr2[1] and ends in the message box.
								if(cntr_egalmeza == info.Cntr_egalmeza)
								{
									cntr_desc=info.Longname;
									break;
								}
							}
						}
						
					}
					catch(Exception ex)
					{
						System.Windows.Forms.MessageBox.Show("Error retrieve offline description\nState: "+ex.Message.ToString(),LocalConfig.ProductName,System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
					}
				}
			}
			return cntr_desc;
		}
		public string GetCntr_Egalmeza(string stock_no_cntr_code)
		{
			LocalConfig lc=new LocalConfig();
			string stock_no=string.Empty;
			if(LocalConfig.isValidated==true)
			{
				return proxy.GetCntr_Egalmeza(stock_no_cntr_code);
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
								string[] sArr2=Symbols[q].Split(new char[] {','});
								string stock_cd=sArr2[0];
								string cntr_code=sArr2[1];
								SymbolInfo info=new SymbolInfo(stock_cd);
								if(cntr_code==stock_no_cntr_code)
								{
									stock_no=stock_cd;
									break;
								}
								else if(info.Cntr_code == stock_no_cntr_code)
								{
									stock_no=stock_cd;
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
			// The result is an empty string when offline data is off, the index file is missing,
			// Load fails or no entry matches.
			return stock_no;
		}

		/// <summary>
		/// Forwarded with no isValidated check, like every method here except the three
		/// offline-aware ones.
		/// </summary>
		public ArrayList Get(DateTime date,string Cntr_code_like)
		{
			ArrayList arr=proxy.Get(date,Cntr_code_like);
			return arr;
		}

		public ArrayList Get(DateTime date,string Board_cat,string Market_cat)
		{
			ArrayList arr=proxy.Get(date,Board_cat,Market_cat);
			return arr;
		}


		#region WatchList
		public WatchListInfo Get(string Stock_no)
		{
			WatchListInfo info=proxy.Get(Stock_no);
			return info;
		}
		#endregion
	}
}
