/*
 * Downloads forex, egalmeza and per-egalmeza ticker lists from the configured HTTP endpoint into
 * the local data folder, logging progress in the list box. The Download button runs
 * downloadUpdates_, which for each list asks getDownloadParam_ for a parameter built from the
 * local file, then posts it through getRemoteUpdate_, which writes the returned content back to
 * that same file. Ticker requests are driven by egalmeza.xml on disk, so the egalmeza step must
 * run before the ticker loop. The config's last-download time blocks a new run for 30 minutes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using System.IO;

namespace GARDETOR.Financial.Reader
{
	public partial class CheckDataUpdate : Form
	{
		/// <summary>
		/// Indent width for status lines logged under a step; verbose_ pads these instead of
		/// timestamping them.
		/// </summary>
		private const int MSG_SPC = 14;
		/// <summary>
		/// Gives a 14-digit stamp, year first down to seconds, sent as the forex and egalmeza
		/// parameter.
		/// </summary>
		private const string LNG_DATEFMT = "yyyyMMddHHmmss";
		private LocalConfig config = new LocalConfig();

		public CheckDataUpdate()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// A clear of true empties the log first, as at the start of a run.
		/// </summary>
		private void verbose_(string message, bool clear)
		{
			if (clear) this.StatusListBox.Items.Clear();
			this.verbose_(message);
		}

		private void verbose_(string message)
		{
			this.verbose_(message, 0);
		}

		/// <summary>
		/// Spaces of 0 give a timestamped line; 14 gives 14 spaces before " -- ". The download runs
		/// on the UI thread, so selecting the last item scrolls to it and DoEvents plus Refresh
		/// repaint the list between steps.
		/// </summary>
		private void verbose_(string message, int spaces)
		{
			if (spaces == 0)
			{
				string timestamp;
				timestamp = DateTime.Now.ToString("HH:mm:ss");
				this.StatusListBox.Items.Add(timestamp + " -- " + message);
			}
			else
			{
				this.StatusListBox.Items.Add(" ".PadLeft(spaces) + " -- " + message);
			}
			this.StatusListBox.SelectedIndex = this.StatusListBox.Items.Count - 1;
			Application.DoEvents();
			this.Refresh();
		}

		/// <summary>
		/// The button text is the state: "Download" runs the sync, any other text closes with OK.
		/// Disabling it matters because DoEvents in verbose_ pumps messages, so a second click
		/// could otherwise re-enter mid-run. Exceptions other than UserException pass to the
		/// caller.
		/// </summary>
		private void DownloadButton_Click(object sender, EventArgs e)
		{
			Button button = sender as Button;
			button.Enabled = false;
			try
			{
				if (button.Text == "Download")
				{
					// E.g. last download 20 minutes ago gives 20 < 30, so the run is refused and
					// the button becomes Close.
					if ((DateTime.Now - this.config.general.FundLastDownload).TotalMinutes < 30) throw new UserException("Last download just completed within 30 minutes ago. Please try again later.");

					this.downloadUpdates_();
					button.Text = "Close";
				}
				else
				{
					this.DialogResult = DialogResult.OK;
				}
			}
			catch (UserException uex)
			{
				this.verbose_(uex.Message);
				button.Text = "Close";
			}
			finally
			{
				button.Enabled = true;
			}
		}

		/// <summary>
		/// getRemoteUpdate_ reports a failed POST by return value, which is ignored here, so one
		/// failed list does not stop the others; an exception ends the remaining steps. The finally
		/// still stamps the time, so even a failed run starts the 30-minute wait.
		/// </summary>
		private void downloadUpdates_()
		{
			string download = String.Empty;
			string downloadPath;
			string path;

			downloadPath = this.config.folder.DataFolder + Path.DirectorySeparatorChar + AppInfo.Fund_DataFolder;
			if (!Directory.Exists(downloadPath)) Directory.CreateDirectory(downloadPath);

			this.verbose_("[Download started]", true);
			try
			{
				#region download update forex
				download = this.getDownloadParam_(downloadPath, "forex");
				this.getRemoteUpdate_(downloadPath, "forex", download);
				#endregion

				#region download update egalmeza
				download = this.getDownloadParam_(downloadPath, "egalmeza");
				this.getRemoteUpdate_(downloadPath, "egalmeza", download);
				#endregion

				#region download update ticker
				// Tickers are fetched for each egalmeza in egalmeza.xml. If this run's egalmeza
				// download failed, the existing file is used.
				path = downloadPath + Path.DirectorySeparatorChar + "egalmeza.xml";
				if (File.Exists(path))
				{
					string path2;
					string strList = FileEx.Read(path);
					RfEgalmezaList list = new RfEgalmezaList("user", strList);

					foreach (CustomEgalmezaInfo item in list.List)
					{
						path2 = downloadPath + Path.DirectorySeparatorChar + item.ExCode.ToLower() + ".xml";
						if (File.Exists(path2))
						{
							// For tickers the parameter is the file's whole content, since
							// getDownloadParam_ converts only forex and egalmeza; a missing file
							// sends an empty string.
							download = this.getDownloadParam_(downloadPath, item.ExCode.ToLower());
						}
						else
						{
							download = String.Empty;
						}
						this.getRemoteUpdate_(downloadPath, "ticker:" + item.ExCode.ToLower(), download);
						Thread.Sleep(100);
					}

				}
				#endregion
			}
			catch (Exception ex)
			{
				MessageBox.Show("Problem synchronizing tickers update.\nState: " + ex.Message, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				this.verbose_("[Download completed]");
				this.config.general.FundLastDownload = DateTime.Now;
			}

		}

		/// <summary>
		/// A missing file yields AppInfo.Fund_SYNC_ALL; file content equal to that value is treated
		/// the same and returned unchanged.
		/// </summary>
		private string getDownloadParam_(string sourceDir, string initial)
		{
			string path;
			string read;

			path = sourceDir + Path.DirectorySeparatorChar + initial + ".xml";
			read = File.Exists(path) ? FileEx.Read(path) : AppInfo.Fund_SYNC_ALL;
			if (read == AppInfo.Fund_SYNC_ALL)
			{
				this.verbose_("Downloading complete " + initial + " list...");
			}
			else if (initial == "forex")
			{
				RfForexList list = new RfForexList("user", read);
				// For forex and egalmeza, the parameter is the local list's stamp in LNG_DATEFMT
				// format, not the file content.
				read = list.MetaStamp.ToString(LNG_DATEFMT);
			}
			else if (initial == "egalmeza")
			{
				RfEgalmezaList list = new RfEgalmezaList("user", read);
				read = list.MetaStamp.ToString(LNG_DATEFMT);
			}
			return read;
		}

		private bool getRemoteUpdate_(string sourceDir, string initial, string param)
		{
			string err = String.Empty;
			HttpPacket p;
			bool failed;
			// The 7 is passed to NetEx.PostUrl as given. Every path after the failure check
			// returns false.
			p = new HttpPacket(AppInfo.Fund_SYNC_UID, AppInfo.Fund_SYNC_PWD, this.config.general.UserEmail, initial, param);
			string downloadUrl = this.config.general.FundHttpDownload;
			string rs = NetEx.PostUrl(downloadUrl, false, p.Value, out failed, out err, 7);
			if (failed)
			{
				this.verbose_("[Status] download failed " + initial + " - " + err, MSG_SPC);
				return failed;
			}

			this.verbose_("Downloading " + initial + "...");
			// Success needs exactly two newline-separated parts, "OK" then a packet; a trailing
			// newline makes three parts and the reply is logged as status instead.
			string[] res = rs.Split('\n');
			if (res.Length == 2 && res[0] == "OK")
			{
				HttpPacket ph = new HttpPacket(res[1]);
				if (initial == "forex")
				{
					RfForexList list = new RfForexList(ph.By, ph.Content);
					string contentxml = list.Value;
					string path;

					path = sourceDir + Path.DirectorySeparatorChar + initial + ".xml";
					FileEx.Write(path, list.RawValue);
					this.verbose_(list.List.Count + " item(s) downloaded", MSG_SPC);
				}
				else if (initial == "egalmeza")
				{
					RfEgalmezaList list = new RfEgalmezaList(ph.By, ph.Content);
					string contentxml = list.Value;
					string path;

					path = sourceDir + Path.DirectorySeparatorChar + initial + ".xml";
					FileEx.Write(path, list.RawValue);
					this.verbose_(list.List.Count + " item(s) downloaded", MSG_SPC);
				}
				else if (StringEx.In(initial, "ticker:"))
				{
					CounterFundList list = new CounterFundList(ph.By, ph.Content);
					string contentxml = list.Value;

					// E.g. "ticker:abc" splits to "ticker" and "abc", writing abc.xml, the file
					// getDownloadParam_ reads next run.
					string[] ex = initial.Split(':');
					if (ex.Length == 2 && !String.IsNullOrEmpty(ex[1]))
					{
						string path;

						path = sourceDir + Path.DirectorySeparatorChar + ex[1] + ".xml";
						FileEx.Write(path, list.RawValue);
						this.verbose_(list.List.Count + " item(s) downloaded", MSG_SPC);
					}
				}
			}
			else
			{
				// When the server reports "file not found" for a ticker, the local file is
				// deleted, so the next run sends an empty parameter for that egalmeza.
				if (StringEx.In(initial, "ticker:") && StringEx.In(rs.ToLower(), "file not found"))
				{
					string[] ex = initial.Split(':');
					if (ex.Length == 2 && !String.IsNullOrEmpty(ex[1]))
					{
						string path;

						path = sourceDir + Path.DirectorySeparatorChar + ex[1] + ".xml";
						if (File.Exists(path))
						{
							File.Delete(path);
						}

					}
				}

				// Any reply that is not the two-part OK form is logged whole.
				this.verbose_("[Status] " + rs, MSG_SPC);
			}
			return failed;
		}
	}
}
