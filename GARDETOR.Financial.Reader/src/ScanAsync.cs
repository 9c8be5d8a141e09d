/*
 * Screens every ticker in a cache against a price range, an average-volume floor and, optionally,
 * 52-week high/low and indicator thresholds, then adds each match as a row in a result grid.
 * Execute stores its arguments in fields, which the other methods read, so it must run first. It
 * builds the grid columns and then runs scan_. scan_ loops over the tickers, reporting progress,
 * and turns each match into a list of strings whose order matches the columns. The RowsAdded
 * handler then turns "value,flag" strings into colored, typed cells.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;

using GARDETOR.Data.Financial;

using GARDETOR.UI.Component;

using GARDETOR.Model.Financial;

namespace GARDETOR.Financial.Reader
{
	[Serializable]
	internal sealed class ScanAsync
	{
		private PluginManager  pmanager_ = null;
		private ICache         cache_    = null;
		private ThreadUIres    res_;
		private ScanAdvInfo    param_    = null;
		/// <summary>
		/// Set by Stop and read once per ticker in scan_; nothing here clears it, so after Stop
		/// every later Execute on this instance ends at its first ticker.
		/// </summary>
		private bool           isStop_   = false;

		private DataGridViewUIEx gviewUIEx_  = null;

		private LocalConfig    config            = new LocalConfig();

		#region Header column initialization

		/// <summary>
		/// Column order here must match the order of the strings that additemToList_ and
		/// addscanvalueToList_ build: ticker, close, average volume, the optional high/low remark,
		/// then one column per scan parameter in ScanParams order.
		/// </summary>
		private void initHeaderColumns(List<ScanIndParam> scanparams)
		{
			gviewUIEx_.ClearGridView();

			gviewUIEx_.AddColumn("ticker", "Ticker", typeof(string), 100, DataGridViewContentAlignment.MiddleLeft, string.Empty);
			gviewUIEx_.AddColumn("last", "Last", typeof(decimal), 70, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
			gviewUIEx_.AddColumn("avgvolume", "Avg volume", typeof(decimal), 80, DataGridViewContentAlignment.MiddleRight, AppInfo.VolFormat);
			if (param_.isCheckYrHighLow)
			{
				gviewUIEx_.AddColumn("52wkhighlow", "52wk High/Low", typeof(decimal), 90, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
			}
			if (param_.isCheckIndicator)
			{
				for (int inx = 0; inx < scanparams.Count; inx++)
				{
					string field_name = scanparams[inx].Indicator.UniqueId;
					string header_text = scanparams[inx].ScanDescription;

					gviewUIEx_.AddColumn(field_name, header_text, typeof(decimal), 95, DataGridViewContentAlignment.MiddleRight, AppInfo.PriceFormat);
				}
			}
		}
		
		#endregion

		#region Scanning add result item methods

		private List<string> addscanvalueToList_(List<string> result, string scanvalues)
		{
			// A trailing ';' leaves an empty last piece, which the check below drops, so
			// "50,H;60,N;" adds two cells.
			string[] values = scanvalues.Split(';');
			for (int i = 0; i < values.Length; i++)
			{
				if (!string.IsNullOrEmpty(values[i].Trim()))
				{
					result.Add(values[i]);
				}
			}
			return result;
		}

		private List<string> additemToList_(string Ticker, double Price, double Volume, bool isYrHighLow, string Remark)
		{
			List<string> list = new List<string>();
			list.Add(Ticker);
			list.Add(Price.ToString());
			list.Add(Volume.ToString());
			if (isYrHighLow)
			{
				list.Add(Remark);
			}
			
			return list;
		}
		
		#endregion

		/// <summary>
		/// Precondition: data holds at least one bar, which scan_ ensures. The result depends only
		/// on the price range and the volume floor; the high/low remark never rejects a ticker.
		/// </summary>
		private bool basicScan_(CounterInfo info, List<_HLOCInfo> data, ScanAdvInfo param, ref double avgvol, out string remark)
		{
			remark = string.Empty;
			
			bool result = false;
			double sum = 0;
			int    last_inx = data.Count - 1;
			// Averages the last AvgVolPeriod bars, starting at bar 0 when fewer exist. Example:
			// period 3 with bars 0..9 sums bars 7..9, divides by 3 and rounds to a whole number.
			// With a period of 0 or less the loop is empty and avgvol is the last bar's volume.
			int    begin_inx = last_inx - param.AvgVolPeriod + 1 < 0 ? 0 : last_inx - param.AvgVolPeriod + 1;

			for (int i = begin_inx; i <= last_inx; i++)
			{
				sum += data[i].Volume;
			}
			avgvol = param.AvgVolPeriod <= 0 ? data[last_inx].Volume : Math.Round(sum / param.AvgVolPeriod, 0);
			
			// Both price bounds are inclusive.
			if (data[last_inx].Close >= param.BeginPrice && data[last_inx].Close <= param.EndPrice)
			{
				result = true;
				
				if (param.isCheckYrHighLow)
				{
					if (data[last_inx].Close >= info.WeekHi || data[last_inx].Close <= info.WeekLo)
					{
						if (data[last_inx].Close >= info.WeekHi)
						{
							remark = "new high,H";
						}
						else if (data[last_inx].Close <= info.WeekLo)
						{
							remark = "new low,L";
						}
					}
					else
					{
						remark = "non-match";
					}
				}
				
				// An AvgVolume of 0 turns the volume floor off.
				if (param.AvgVolume != 0 && avgvol < param.AvgVolume)
				{
					result = false;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns true only if every parameter passes. It still walks all parameters after a
		/// failure, so scanvalues gets one entry per indicator column.
		/// </summary>
		private bool scanIndicator_(TAmodeler model, List<_HLOCInfo> data, ref string scanvalues)
		{
			int last_inx = data.Count - 1;
			bool all_true = true;
			scanvalues = string.Empty;

			for (int i = 0; i < param_.ScanParams.Count; i++)
			{
				ScanIndParam scan_param   = param_.ScanParams[i];
				IndicatorInfo indicator   = scan_param.Indicator;

				ValueCompareSign valcomp  = scan_param.ValueCompareSign;
				float            indvalue = scan_param.IndValue;

				// Each entry takes the form "value,flag;", where H or L marks a met threshold and
				// N marks a miss.
				double endvalue = model[indicator].EndValue[0];

				if (valcomp == ValueCompareSign.vcGreater)
				{
					if (endvalue >= indvalue)
					{
						scanvalues += endvalue + ",H;";
					}
					else
					{
						scanvalues += endvalue + ",N;";
						all_true = false;
					}
				}
				else if (valcomp == ValueCompareSign.vcLess)
				{
					if (endvalue <= indvalue)
					{
						scanvalues += endvalue + ",L;";
					}
					else
					{
						scanvalues += endvalue + ",N;";
						all_true = false;
					}
				}
				else
				{
					// Any other compare sign records N but does not fail the ticker.
					scanvalues += endvalue + ",N;";
				}

				// Runs only while every check so far has passed, so it can turn a pass into a fail
				// but never the reverse.
				if (all_true && scan_param.Percent > 0.0f)
				{
					double compare = 0;
					
					switch (scan_param.Parent)
					{
						case "O": compare = data[last_inx].Open;   break;
						case "H": compare = data[last_inx].High;   break;
						case "L": compare = data[last_inx].Low;    break;
						case "C": compare = data[last_inx].Close;  break;
						case "V": compare = data[last_inx].Volume; break;
						// A numeric Parent picks another indicator in the model by index. Any
						// other string leaves compare at 0.
						default:
							int inc;
							if (int.TryParse(scan_param.Parent, out inc))
							{
								compare = model[inc].EndValue[0];
							}
							break;
					}

					if (scan_param.isPercGreater)
					{
						// Example: endvalue 50 and Percent 10 give 55, which must be at least
						// compare.
						all_true = endvalue * (1 + scan_param.Percent / 100) >= compare;
					}
					else
					{
						all_true = endvalue * (1 - scan_param.Percent / 100) <= compare;
					}
				}
			}

			return all_true;
		}

		private bool scan_()
		{
			bool   success = true;
			int    inx     = 0;
			int    max     = cache_.Tickers.Count;

			res_.ResultGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(ResultGridView_RowsAdded);

			try
			{
				foreach (CounterInfo info in cache_.Tickers)
				{
					inx++;
					// Integer division: ticker 3 of 8 shows 37%.
					int percent_complete = Math.Abs(100 * inx / max);
					lock (res_.form)
					{
						res_.form.Text = "Scanning in progress ... [" + percent_complete + "% completed]";
					}

					lock (res_.Status)
					{
						res_.Status.Text = "Scanning ticker " + info.Counter + " ... [" + percent_complete + "% completed]";
					}

					// For these user types the loop ends once the count passes TrialScanSize,
					// after the progress text has been updated.
					if ((param_.ut == UserType.utPublic || param_.ut == UserType.utPrivate) && inx > config.prop.TrialScanSize)
					{
						break;
					}
					
					if (isStop_)
					{
						success = false;
						break;
					}

					DataPool pool = null;

					// Fetches weekly data for a daily high/low scan, then reads bars for the
					// requested period from the pool below. pool[0] supplies the WeekHi/WeekLo
					// that basicScan_ uses.
					if (param_.isCheckYrHighLow && param_.Period == DataPeriod.dpDaily)
					{
						pool = cache_.GetDataDirect(info.Counter, DataPeriod.dpWeekly);
					}
					else
					{
						pool = cache_.GetDataDirect(info.Counter, param_.Period);
					}

					List<_HLOCInfo> data  = pool[0, param_.Period];
					int             count = data.Count - 1;
					// Skips a ticker with no bars, or with fewer bars than MinDataSize when that
					// is positive.
					if (count < 0 || (count + 1 < param_.MinDataSize && param_.MinDataSize > 0))
					{
						continue;
					}

					double avgvol = 0;
					string remark;
					bool result = basicScan_(pool[0], data, param_, ref avgvol,out remark);
					if (!result)
					{
						continue;
					}

					List<string> strs = null;
					if (param_.isCheckIndicator)
					{
						List<IndicatorInfo> inds = new List<IndicatorInfo>();
						for (int i = 0; i < param_.ScanParams.Count; i++)
						{
							inds.Add(param_.ScanParams[i].Indicator);
						}
						TAmodeler model = new TAmodeler(pmanager_, inds, data);
						model.Generate();

						string scanvalues = string.Empty;
						result = scanIndicator_(model, data, ref scanvalues);
						if (result)
						{
							strs = additemToList_(info.Counter, data[count].Close, avgvol, param_.isCheckYrHighLow, remark);
							strs = addscanvalueToList_(strs, scanvalues);
						}
					}
					else
					{
						strs = additemToList_(info.Counter, data[count].Close, avgvol, param_.isCheckYrHighLow, remark);
					}
					
					// strs stays null when the indicator checks fail, so no row is added.
					if (strs != null && strs.Count > 0)
					{
						// The row is filled before it is added: RowsAdded reads its values (Mono's
						// Rows.Add(object[]) raises the event before it sets them).
						DataGridViewRow row = new DataGridViewRow();
						row.CreateCells(res_.ResultGridView, strs.ToArray());
						res_.ResultGridView.Rows.Add(row);
					}
					
					// Sleeps Delay milliseconds only after a ticker that passed basicScan_;
					// skipped tickers move on at once.
					if (param_.Delay != 0)
					{
						Thread.Sleep(param_.Delay);
					}
				}
			}
			catch (AppDomainUnloadedException)
			{
				success = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Inner scan failure.\nState: " + ex.ToString() + "\nEx: " + ex.GetType().ToString(),
				                LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				success = false;
			}
			finally
			{
				// Unhooks the handler on every exit path, so a later scan does not attach it
				// twice.
				res_.ResultGridView.RowsAdded -= ResultGridView_RowsAdded;
			}
			return success;
		}

		/// <summary>
		/// Runs for each added row and rewrites every cell. "12.5,H" becomes 12.5 in blue and "x,L"
		/// becomes red text, while "non-match" has no comma and stays as it is. Numeric text
		/// becomes decimal so it matches the decimal column types.
		/// </summary>
		private void ResultGridView_RowsAdded(Object sender, DataGridViewRowsAddedEventArgs e)
		{
			DataGridViewEx grid = sender as DataGridViewEx;
			DataGridViewRow row = grid.Rows[e.RowIndex];
			for (int i = 0; i < row.Cells.Count; i++)
			{
				string data = row.Cells[i].Value.ToString();
				if (data.IndexOf(',') > 0)
				{
					string[] colors = data.Split(',');
					data = colors[0];
					if (colors[1] == "L")
					{
						row.Cells[i].Style.ForeColor = Color.Red;
					}
					else if (colors[1] == "H")
					{
						row.Cells[i].Style.ForeColor = Color.Blue;
					}
				}
				if (data.IsNumber())
				{
					row.Cells[i].Value = Convert.ToDecimal(data);
				}
				else
				{
					row.Cells[i].Value = data;
				}
			}
		}

		/// <summary>
		/// Ends the scan before its next ticker; Execute then returns false.
		/// </summary>
		public void Stop()
		{
			isStop_ = true;
		}

		/// <summary>
		/// Errors raised while building the columns or escaping scan_ are shown in a message box
		/// and return false.
		/// </summary>
		public bool Execute(PluginManager pmanager, ICache cache, ThreadUIres res, ScanAdvInfo param)
		{
			bool success = true;
			pmanager_ = pmanager;
			cache_   = cache;
			res_     = res;
			param_   = param;

			try
			{
				gviewUIEx_ = new DataGridViewUIEx(res.form, res.ResultGridView);
				initHeaderColumns(param_.ScanParams);

				success = scan_();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Scan failure.\nState: " + ex.Message, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				success = false;
			}

			return success;
		}
	}
}
