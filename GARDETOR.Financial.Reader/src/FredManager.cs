using System;
using System.Collections.Generic;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using System.Windows.Forms;
using System.IO;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;

namespace GARDETOR.Financial.Reader
{
	/// <summary>
	/// Summary description for FredManager.
	/// </summary>
	[Serializable()] 
	public sealed class FredManager
	{
		private LocalConfig config = new LocalConfig();
		private const int MAX_STORAGE = 1200;
		public FredManager()
		{
			
		}
		
		/// <summary>
		/// Adds or replaces one daily bar, keeping at most MAX_STORAGE. Returns false only when
		/// updating an existing file fails, after a message box.
		/// </summary>
		public bool Update(SymbolInfo format, string Stock_no, double YrHigh, double YrLow, _HLOCInfo info)
		{
			CounterArrSerializer cntr;
			bool isSaved = false;

			#region *** Create file if it does not exist ***
			string path = config.folder.DataFolder + Path.DirectorySeparatorChar + format.Cntr_code + ".gid";
			if(File.Exists(path)==false)
			{
				byte[] code = DataUtil.Compress(info.Text + ";");
				cntr = new CounterArrSerializer(format.Cntr_egalmeza, Stock_no, YrHigh.ToString() + "," +YrLow.ToString(), code);			
				cntr.Save(path);
				cntr.Dispose();
				return true;
			}
			#endregion
			
			#region *** Update file if it does exist ***
			cntr = new CounterArrSerializer();
			try
			{
				cntr = (CounterArrSerializer)cntr.Load(path);
				cntr.Cntr_egalmeza = format.Cntr_egalmeza;
				cntr.Stock_no = Stock_no;
				cntr.YrHighLow = YrHigh.ToString() + "," +YrLow.ToString();
			
				//counter returned is compressed 
				//need to decompress before sending to HLOClist for date checking
				List<_HLOCInfo> hlocList = DataUtil.GetHLOClist(cntr.Data);

				// Walks from the newest bar back, so stored bars are expected in ascending date
				// order.
				for (int i=hlocList.Count-1; i>=0; i--)
				{
					_HLOCInfo stored = hlocList[i];
					// Dates match by day only; the time of day is ignored.
					if(stored.Date.ToString("yyyyMMdd") == info.Date.ToString("yyyyMMdd"))
					{
						//if it is the same data, we just replace what we had with what we get
						//as Arr[] may have changed during last download
						stored.Open = info.Open; 
						stored.High = info.High; 
						stored.Low = info.Low;
						stored.Close = info.Close;
						stored.Change = info.Change;
						stored.Change_perc = info.Change_perc;
						break; //got what we wanted
					}
					// Goes right after the first older bar found; a bar older than every stored
					// bar is not added.
					if(info.Date > stored.Date)
					{						
						if(i == hlocList.Count - 1)
						{
							hlocList.Add(info);
						}
						else hlocList.Insert(i + 1,info);
						break;
					}
				}

				// Drops the oldest bars from the front: 1,203 bars lose 3, leaving 1,200.
				int clean = hlocList.Count - MAX_STORAGE; 
				if(clean > 0)
				{
					for(int i =0; i<clean; i++)
					{
						hlocList.RemoveAt(0);
					}
				}
				cntr.Data = DataUtil.GetByte(hlocList);//compress again before saving to file
				cntr.Save(path);
				isSaved = true;
			}
			catch(Exception ext)
			{
				MessageBox.Show("Fail to update local counters\nState: " + ext.Message, 
				LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			finally
			{				
				cntr.Dispose();
			}
			#endregion

			return isSaved;
		}
	}
}
