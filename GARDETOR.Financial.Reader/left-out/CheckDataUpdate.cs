/*
 * Downloads forex, egalmeza and per-exchange ticker lists from the configured HTTP endpoint and
 * saves each as an XML file in the fund data folder. The Download button calls downloadUpdates_ on
 * the UI thread. For each list, getDownloadParam_ picks the request parameter and getRemoteUpdate_
 * posts it and writes the reply to disk. The ticker loop reads egalmeza.xml only after the
 * egalmeza step, so it sees the list just saved. verbose_ logs progress to the list box, and the
 * saved FundLastDownload time limits runs to one per 30 minutes.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.IO;

using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;

using GARDETOR.Data.Financial;

using GARDETOR.UI.Component;

namespace GARDETOR.Financial.Reader
{
	public partial class CheckDataUpdate : Form
	{
		/// <summary>
		/// Indent width for detail lines: a nonzero value replaces the timestamp with padding, so
		/// 14 gives " ".PadLeft(14) followed by " -- ".
		/// </summary>
		private const int    MSG_SPC     = 14;
		/// <summary>
		/// Formats a list's MetaStamp as a 14-digit year-to-second stamp, which is sent as the
		/// request parameter.
		/// </summary>
		private const string LNG_DATEFMT = "yyyyMMddHHmmss";
		
		private LocalConfig config = new LocalConfig();
		
		public CheckDataUpdate()
		{
			InitializeComponent();
		}

		#region Utilities

		private void verbose_(string message, bool clear)
		{
			if (clear)
			{
				StatusListBox.Items.Clear();
			}

			verbose_(message);
		}
		private void verbose_(string message)
		{
			verbose_(message, 0);
		}
		/// <summary>
		/// Selecting the last item scrolls the log to the newest line. DoEvents and Refresh repaint
		/// the form because the download runs on the UI thread.
		/// </summary>
		private void verbose_(string message, int spaces)
		{
			if (spaces == 0)
			{
				string s = DateTime.Now.ToString("HH:mm:ss");
				StatusListBox.Items.Add(s + " -- " + message);
			}
			else
			{
				StatusListBox.Items.Add(" ".PadLeft(spaces) + " -- " + message);
			}
			StatusListBox.SelectedIndex = StatusListBox.Items.Count - 1;
			Application.DoEvents();
			Refresh();
		}
		#endregion

		#region Buttons

		/// <summary>
		/// Handles the action of downloading or process completed.
		/// </summary>
		private void DownloadButton_Click(object sender, EventArgs e)
		{
			Button btn = sender as Button;
			// The button stays disabled while work runs, so clicks processed by DoEvents in
			// verbose_ can't start a second download.
			btn.Enabled = false;

			try
			{
				if (btn.Text == "Download")
				{
					// The UserException is caught below, shown in the log, and the button becomes
					// Close without downloading.
					if ((DateTime.Now - config.general.FundLastDownload).TotalMinutes < 30)
						throw new UserException("Last download just completed within 30 minutes ago. Please try again later.");
					downloadUpdates_();
					btn.Text = "Close";
				}
				else
				{
					// Setting DialogResult closes the form when it was shown as a dialog.
					this.DialogResult = DialogResult.OK;
				}
			}
			catch (UserException ex)
			{
				verbose_(ex.Message);
				btn.Text = "Close";
				return;
			}
			finally
			{
				btn.Enabled = true;
			}
		}

		#endregion

		#region Update core functions

		/// <summary>
		/// Downloads updates.
		/// </summary>
		private void downloadUpdates_()
		{
			string param = string.Empty;
			string sourceDir = config.folder.DataFolder + Path.DirectorySeparatorChar + AppInfo.Fund_DataFolder;

			if (!Directory.Exists(sourceDir))
			{
				Directory.CreateDirectory(sourceDir);
			}
			
			verbose_("[Download started]", true);
			try
			{
				// Sync for forex.
				// Forex has no individual updates.
				param = getDownloadParam_(sourceDir, "forex");
				getRemoteUpdate_(sourceDir, "forex", param);
				
				// Sync for egalmeza.
				// Egalmeza has no individual updates.
				param = getDownloadParam_(sourceDir, "egalmeza");
				getRemoteUpdate_(sourceDir, "egalmeza", param);
				
				// Sync for ticker by egalmeza.
				string xmlfile = sourceDir + Path.DirectorySeparatorChar + "egalmeza.xml";
				if (File.Exists(xmlfile))
				{
					string xml = FileEx.Read(xmlfile);
					RfEgalmezaList expl = new RfEgalmezaList("user", xml);
					foreach (CustomEgalmezaInfo ex in expl.List)
					{
						// Check local directory file existence.
						string exfile = sourceDir + Path.DirectorySeparatorChar + ex.ExCode.ToLower() + ".xml";
						if (File.Exists(exfile))
						{
							// For exchange codes, getDownloadParam_ has no parsing branch, so the
							// whole file text is sent as the parameter unless it equals
							// Fund_SYNC_ALL. A missing file sends an empty parameter.
							param = getDownloadParam_(sourceDir, ex.ExCode.ToLower());
						}
						else
						{
							param = string.Empty;
						}
						
						getRemoteUpdate_(sourceDir, "ticker:" + ex.ExCode.ToLower(), param);

						Thread.Sleep(100);
					}

				}
			}
			catch (Exception ex)
			{
				// Any exception skips the remaining lists. The finally block still stamps
				// FundLastDownload, so a failed run also starts the 30-minute wait.
				MessageBox.Show("Problem synchronizing tickers update.\nState: " + ex.Message,
				                LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				verbose_("[Download completed]");
				config.general.FundLastDownload = DateTime.Now;
			}
		}

		/// <summary>
		/// Gets the download parameter for the infix.
		/// </summary>
		private string getDownloadParam_(string sourceDir, string initial)
		{
			string localfile = sourceDir + Path.DirectorySeparatorChar + initial + ".xml";

			// A missing file yields Fund_SYNC_ALL, which requests the complete list. Forex and
			// egalmeza files are parsed and replaced by their formatted MetaStamp.
			string localuri = File.Exists(localfile) ? FileEx.Read(localfile) : AppInfo.Fund_SYNC_ALL;
			if (localuri == AppInfo.Fund_SYNC_ALL)
			{
				verbose_("Downloading complete " + initial + " list...");
			}
			else if (initial == "forex")
			{
				RfForexList rfx = new RfForexList("user", localuri);
				localuri = rfx.MetaStamp.ToString(LNG_DATEFMT);
			}
			else if (initial == "egalmeza")
			{
				RfEgalmezaList rfx = new RfEgalmezaList("user", localuri);
				localuri = rfx.MetaStamp.ToString(LNG_DATEFMT);
			}
			
			return localuri;
		}
		
		private bool getRemoteUpdate_(string sourceDir, string initial, string param)
		{
			string s = string.Empty;
			bool failed;

			HttpPacket packet = new HttpPacket(AppInfo.Fund_SYNC_UID, AppInfo.Fund_SYNC_PWD, config.general.UserEmail, initial, param);
			
			string uri = config.general.FundHttpDownload;
			// When failed is set, the error text in s is logged and true is returned. Otherwise
			// the method returns false. Callers ignore the result.
			string html = NetEx.PostUrl(uri, false, packet.Value, out failed, out s, 7);
			if (failed)
			{
				verbose_("[Status] download failed " + initial + " - " + s, MSG_SPC);
				return failed;
			}
					
			verbose_("Downloading " + initial + "...");
			// The reply must be exactly two lines, "OK" then an encoded packet. A trailing newline
			// gives three parts and falls to the else branch.
			string[] parts = html.Split('\n');
			if (parts.Length == 2 && parts[0] == "OK")
			{
				HttpPacket recvPacket = new HttpPacket(parts[1]);
				if (initial == "forex")
				{
					RfForexList forex = new RfForexList(recvPacket.By, recvPacket.Content);
					string filename = sourceDir + Path.DirectorySeparatorChar + initial + ".xml";
					FileEx.Write(filename, forex.RawValue);
					verbose_(forex.List.Count + " item(s) downloaded", MSG_SPC);
				}
				else if (initial == "egalmeza")
				{
					RfEgalmezaList egalmeza = new RfEgalmezaList(recvPacket.By, recvPacket.Content);
					string filename = sourceDir + Path.DirectorySeparatorChar + initial + ".xml";
					FileEx.Write(filename, egalmeza.RawValue);
					verbose_(egalmeza.List.Count + " item(s) downloaded", MSG_SPC);
				}
				else if (initial.In("ticker:"))
				{
					CounterFundList egalmeza = new CounterFundList(recvPacket.By, recvPacket.Content);
					// For "ticker:abc", splitting gives two parts and the list is written to
					// abc.xml.
					string[] infixs = initial.Split(':');
					if (infixs.Length == 2 && !string.IsNullOrEmpty(infixs[1]))
					{
						string filename = sourceDir + Path.DirectorySeparatorChar + infixs[1] + ".xml";
						FileEx.Write(filename, egalmeza.RawValue);
						verbose_(egalmeza.List.Count + " item(s) downloaded", MSG_SPC);
					}
				}
			}
			else
			{
				// For a ticker whose reply matches "file not found", the local file is deleted, so
				// the next run finds no file and sends an empty parameter.
				if (initial.In("ticker:") && html.ToLower().In("file not found"))
				{
					string[] infixs = initial.Split(':');
					if (infixs.Length == 2 && !string.IsNullOrEmpty(infixs[1]))
					{
						string filename = sourceDir + Path.DirectorySeparatorChar + infixs[1] + ".xml";
						if (File.Exists(filename))
						{
							File.Delete(filename);
						}
					}
				}
				
				verbose_("[Status] " + html, MSG_SPC);
			}
			
			return failed;
		}
		#endregion
	}
}
