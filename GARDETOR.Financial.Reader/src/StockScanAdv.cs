/*
 * Hosts an advanced stock scan window. Execute stores the session, cache and ticker view, loads
 * the saved indicator criteria and speed for the cache's ExchFolderShortName into settings_, shows
 * them in the tree view, and then shows the form. Scan now starts a thread that passes settings_
 * to ScanAsync.Execute on a pool thread and waits for it, handing it the form, button, grid and
 * status label in a ThreadUIres. Menu items edit settings through a dialog, save settings, speed
 * or result codes through AScanSettings, and copy the grid. Execute must run before the form is
 * shown, because Load and every save read cache_. Closing stops a running scan on request,
 * re-initialises the ticker view and stops the plugin manager started in the constructor.
 */
namespace GARDETOR.Financial.Reader
{
	using System;
	using System.Threading;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using GARDETOR.Systems;
	using GARDETOR.Chart ;
	using GARDETOR.Data.Financial;
	using GARDETOR.Data.Metabase;
	using GARDETOR.UI.Component;
	using GARDETOR.UI.Financial;
	using GARDETOR.Proxy.Metabase ;
	using GARDETOR.Model.Financial ;
	using ICache = GARDETOR.UI.Component.ICache;
	using DataGridViewEx = GARDETOR.UI.Component.DataGridViewEx;

	#region StockScanAdv

	public partial class StockScanAdv : Form 
	{
		private int originalTop_ = 0;
		private TickerView tickerview_ = null;
		private QuotesEx quotesEx_ = null;   
		private UserSession session_ = null;
		private int userid_ = 0;
		private UserType ut_ = UserType.Basic ;
		private ICache cache_ = null ;
		/// <summary>
		/// Set from the designed height in the constructor, before Load collapses the form to 190.
		/// </summary>
		private int originalheight_ = 0;

		private PluginManager pmanager_ = null ;
		private IndicatorEx indicatorEx_ = null ;
		/// <summary>
		/// Thread running ThreadedScan. Its IsAlive state decides whether Scan now starts a new
		/// scan and whether closing asks for confirmation.
		/// </summary>
		private Thread scanthread = null ;
		/// <summary>
		/// Kept so KillThread can ask the scan in progress to stop.
		/// </summary>
		private ScanAsync scanasync_ = null ;

		/// <summary>
		/// Current criteria, shared by the UI thread and the scan thread. ThreadedScan reads it
		/// under a lock on this object, and the settings dialog may replace it by ref.
		/// </summary>
		private ScanAdvInfo settings_ = new ScanAdvInfo() ;
		/// <summary>
		/// Store for settings, speed and result codes, keyed by the cache's ExchFolderShortName.
		/// </summary>
		private AScanSettings stockscan = new AScanSettings() ;
		private LocalConfig config = new LocalConfig() ;

		public StockScanAdv()
		{
			InitializeComponent();
			this.originalheight_ = this.Height;
			
			// The plugin manager is started here and stopped only when the form closes. The
			// IndicatorEx built on it feeds both the tree view and the settings dialog.
			this.pmanager_ = new PluginManager() ;
			this.pmanager_.Start() ;
			this.indicatorEx_ = new IndicatorEx(pmanager_) ;
			this.initEvents_() ;
		}

		#region initEvents_
		private void initEvents_()
		{
			this.HideShowButton.Click += new System.EventHandler(this.HideShowButton_Click); 
			this.ScanButton.Click += new System.EventHandler(this.ScanButton_Click);
			this.LRightPanel.Click +=new EventHandler(LRightPanel_Click);
			this.DefaultSpeedMenuItem.Click += new EventHandler(this.SpeedMenuItem_Click);
			this.FullSpeedMenuItem.Click += new EventHandler(this.SpeedMenuItem_Click);
			this.LowSpeedMenuItem.Click += new EventHandler(this.SpeedMenuItem_Click);
			this.Load += new EventHandler(StockScanAdv_Load);
			this.FormClosing +=new FormClosingEventHandler(StockScanAdv_FormClosing);
			this.Resize +=new EventHandler(StockScanAdv_Resize);
		}
		#endregion

		#region Execute
		public void Execute(UserSession session, ICache cache, TickerView tickerview)
		{
			try
			{
				this.session_ = session;
				this.userid_ = session.UserId;
				// The user type is kept only to pass to the settings dialog; it stays Basic if
				// this call throws.
				this.ut_ = new Package().GetUserType(session) ;
				this.quotesEx_ = new QuotesEx(userid_, cache.isOnline, cache) ;
				this.tickerview_ = tickerview ;
				this.cache_ = cache;

				// This must follow the assignments above, because loadScanSettings_ calls into the
				// tree view and reads cache_. If loading throws, the exception leaves Execute
				// after the finally has still shown the form.
				scanTreeView1.Initialize(indicatorEx_, false);
				this.ResultGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
				this.loadScanSettings_() ;
				this.loadSpeedMenuValue_() ;
			}
			finally
			{
				// Show raises Load, which needs cache_. If the try failed before cache_ was set,
				// Load's catch shows the error instead.
				this.Show();            
				this.BringToFront();
			}
		}
		#endregion

		#region event handlers
		/// <summary>
		/// The item's Tag is "0", "1" or "2". setSpeedMenu_ sets all three items from it, so only
		/// the clicked speed stays checked.
		/// </summary>
		private void SpeedMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem ;
			this.setSpeedMenu_(item.Tag.ToString()) ;
		}

		#region LRightPanel_Click
		/// <summary>
		/// The thin strip at the left of the right pane toggles the tree view pane open or
		/// collapsed.
		/// </summary>
		private void LRightPanel_Click(object sender, EventArgs e)
		{
			if (this.splitContainer1.Panel1Collapsed == false)
				this.splitContainer1.Panel1Collapsed = true;
			else
				this.splitContainer1.Panel1Collapsed = false;
		}
		#endregion

		#region StockScanAdv_Load
		private void StockScanAdv_Load(object sender, EventArgs e)
		{
			try
			{
				// The designer starts the button at "<<", so this first call hides the grid, sets
				// the height to 190 and switches the text to ">>".
				this.HideShowButton_Click(sender, e);
				this.Text = string.Format("{0}{1}{2}", "Advanced stocks scan - Egalmeza: [", this.cache_.ExchFolderShortName, "]");
				this.originalTop_ = this.Top;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error loading settings" + "\nState: " + ex.Message.ToString(), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region StockScanAdv_FormClosing
		/// <summary>
		/// If the user cancels the prompt, e.Cancel is set, and that also skips the cleanup below.
		/// The plugin manager is stopped only on a real close.
		/// </summary>
		private void StockScanAdv_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.scanthread != null && this.scanthread.IsAlive)
			{
				DialogResult res = MessageBox.Show("Scanning in progress. Stop and close anyway ?", LocalConfig.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
				if (res == DialogResult.OK)
				{
					this.KillThread();
				}
				else
				{
					e.Cancel = true;
				}
			}        
			if (!e.Cancel)
			{
				this.tickerview_.Init(cache_, session_);
				if (this.pmanager_ != null)
				{
					this.pmanager_.Stop() ;
					this.pmanager_ = null ;
				}
			}
		}
		#endregion
      
		#region StockScanAdv_Resize
		private void StockScanAdv_Resize(object sender, EventArgs e)
		{
			// A maximized form with the grid still hidden gets the grid shown, so the extra height
			// is not left empty.
			if (this.WindowState == FormWindowState.Maximized && this.HideShowButton.Text == ">>")
			{
				this.HideShowButton_Click(sender, e) ;
			}
		}
		#endregion

		#region HideShowButton_Click
		/// <summary>
		/// The button text is the state. "&gt;&gt;" adds 350 to the current height and shows the
		/// grid. Any other text hides the grid and sets a fixed height of 190, which matches the
		/// form's MinimumSize height.
		/// </summary>
		private void HideShowButton_Click(object sender, EventArgs e)
		{
			Button button = this.HideShowButton;

			string btnText = button.Text;
			if (btnText == ">>")
			{
				this.ResultGridView.Visible = true;
				this.Height += 350;
				button.Text = "<<";
			}
			else
			{
				this.ResultGridView.Visible = false;
				this.Height = 190;
				button.Text = ">>";
			}
		}
		#endregion
		#endregion

		#region helper methods

		/// <summary>
		/// Rebuilds settings_.ScanParams from two ';' lists. Indicator ids are passed through
		/// ToIndicatorList and Translate, and indicators whose type is itUndefined are dropped. idx
		/// advances only for kept indicators, so the n-th kept indicator reads the n-th parameter
		/// entry.
		/// </summary>
		private void loadScanSettings_()
		{
			ScanSettingInfo info = this.stockscan.Get(cache_.ExchFolderShortName);
            
			if (!string.IsNullOrEmpty(info.IndicatorValue))
			{
				string[] indvalues = info.IndicatorValue.Split(';');
				string[] indops = info.IndicatorScanParam.Split(';');

				List<IndicatorInfo> inds = indicatorEx_.ToIndicatorList(indvalues);
				int idx = 0 ;

				foreach (IndicatorInfo i in inds)
				{
					IndicatorInfo ncache = indicatorEx_.Translate(i);
					if (ncache.Type != IndicatorType.itUndefined)
					{
						// Example: "1,25.5,Y,10,P" has 5 fields, giving sign 1, value 25.5,
						// percent-greater true, percent 10 and parent "P". "2" alone gives sign 2
						// with value 0, no percent and an empty parent.
						string[] vals = indops[idx++].Split(',');

						byte cs = 0;
						if (!byte.TryParse(vals[0], out cs))
						{
							cs = 0;
						}

						// An unparsable sign or one above 2 becomes 0; for example "7" maps to 0.
						cs = cs > 2 ? (byte)0 : cs;
						ScanIndParam param = new ScanIndParam();
						param.Indicator = ncache;
						param.ValueCompareSign = (ValueCompareSign)cs;
						// Convert.ToSingle throws on text it cannot parse, which aborts the load.
						param.IndValue = vals.Length == 5 ? Convert.ToSingle(vals[1]) : 0;
						param.isPercGreater = vals.Length == 5 ? vals[2] == "Y": false;
						param.Percent = vals.Length == 5 ? Convert.ToSingle(vals[3]) : 0;
						// Parent is kept only when a nonzero percent was read.
						param.Parent = param.Percent == 0 ? string.Empty: vals[4];
						param.ScanDescription = this.scanTreeView1.GetScanDescription(param);
						this.settings_.ScanParams.Add(param);
					}
				}
			}

			settings_.Period = info.Period;
			settings_.MinDataSize = info.MinDataSize;
			settings_.BeginPrice = info.PriceB;
			settings_.EndPrice = info.PriceE;
			settings_.AvgVolPeriod = info.AvgVolPeriod;
			settings_.AvgVolume = info.AvgVolume;
			settings_.isCheckYrHighLow = info.isScanYrHiLow;
			settings_.isCheckIndicator = info.isScanIndicator;
			settings_.isLogarithm = info.isLogarithm;
			this.scanTreeView1.View(settings_);
		}

		/// <summary>
		/// An empty grid only reports "No scan result." and writes nothing. In both cases the
		/// ticker view is re-initialised from the cache. A row whose first cell is null throws, and
		/// the menu handler reports it.
		/// </summary>
		private void saveScanResult_()
		{
			if (this.ResultGridView.Rows.Count == 0)
			{
				this.verbose_("No scan result.");
			}
			else
			{
				string bCodes = string.Empty ;
				DataGridViewRowCollection bRows = this.ResultGridView.Rows;
				foreach(DataGridViewRow row in bRows)
				{
					if (!string.IsNullOrEmpty(bCodes))
						bCodes = StringEx.Add(bCodes, ";");
					// The first cell of each row holds the code. Three rows give "A;B;C", stored
					// under "ScanData" for the current egalmeza.
					bCodes = StringEx.Add(bCodes, row.Cells[0].Value.ToString());
				}
				this.stockscan.WriteData(cache_.ExchFolderShortName, "ScanData", bCodes);
			}

			this.tickerview_.Init(cache_, session_);
			this.BringToFront();
		}

		/// <summary>
		/// Writes settings_ in the same field order that loadScanSettings_ reads back: each
		/// indicator's UniqueId goes into one list, and sign, value, Y/N, percent and parent go
		/// into the parallel list.
		/// </summary>
		private void saveScanSettings_()
		{
			try
			{
				ScanSettingInfo info = new ScanSettingInfo();
				info.Period = settings_.Period;
				info.MinDataSize = settings_.MinDataSize;
				info.PriceB = settings_.BeginPrice;
				info.PriceE = settings_.EndPrice;
				info.AvgVolPeriod = settings_.AvgVolPeriod;
				info.AvgVolume = settings_.AvgVolume;
				info.isScanYrHiLow = settings_.isCheckYrHighLow;
				info.isLogarithm = settings_.isLogarithm;
				info.isScanIndicator = settings_.isCheckIndicator;

				string indic = string.Empty;
				string indparam = string.Empty;

				foreach (ScanIndParam param in this.settings_.ScanParams)
				{
					indic = StringEx.Add(indic, param.Indicator.UniqueId, ";");
					indparam = StringEx.Add(indparam, (byte)param.ValueCompareSign, ",",
						param.IndValue, ",",
						param.isPercGreater ? "Y" : "N", ",",
						param.Percent, ",",
						string.IsNullOrEmpty(param.Parent) ? string.Empty : param.Parent, ";");
				}

				info.IndicatorValue = indic;
				info.IndicatorScanParam = indparam;

				this.stockscan.WriteData(cache_.ExchFolderShortName, info);
				this.stockscan.WriteData(cache_.ExchFolderShortName, "ScanSpeed", this.CurrentSpeed);
			}
			catch (Exception ex)
			{
				// The wrapped message includes the full exception text; the menu handlers show it
				// in a message box.
				throw new Exception("Error in saving settings" + "\nState: " + ex.ToString());
			}
		}

		private void loadSpeedMenuValue_()
		{
			string speed = this.stockscan.GetData(this.cache_.ExchFolderShortName, "ScanSpeed");
			this.setSpeedMenu_(speed);
		}

		/// <summary>
		/// Text that matches none of "0", "1" or "2", such as an empty stored value, leaves all
		/// three items unchecked. CurrentSpeed then reports "2".
		/// </summary>
		private void setSpeedMenu_(string speed)
		{
			this.DefaultSpeedMenuItem.Checked = speed == "0";
			this.FullSpeedMenuItem.Checked = speed == "1";
			this.LowSpeedMenuItem.Checked = speed == "2";
		}

		private string CurrentSpeed
		{
			get
			{
				if (this.DefaultSpeedMenuItem.Checked)
				{
					return "0";
				}
				else if (this.FullSpeedMenuItem.Checked)
				{
					return "1";
				}
				else
				{
					return "2";
				}
			}
		}

		/// <summary>
		/// Pumps pending messages so the label repaints while the UI thread is busy. It is meant
		/// for the UI thread only.
		/// </summary>
		private void verbose_(string message)
		{
			this.StatusLabel.Text = message;
			this.Refresh();
			Application.DoEvents();
			Thread.Sleep(5);
		}
		#endregion

		#region thread scan
		#region ScanButton_Click
		/// <summary>
		/// A click while a scan is alive starts nothing new and only updates the title and status.
		/// The finally re-enables the controls at once, and ThreadedScan disables the button again
		/// through Invoke.
		/// </summary>
		private void ScanButton_Click(object sender, EventArgs e)
		{
			this.ScanButton.Enabled = false ;
			this.OptionMenuItem.Enabled = false ;

			try
			{
				this.Text = "Advanced stocks scan (scanning in progress)";
				this.verbose_("Scanning...please wait");
				Application.DoEvents();

				if (this.scanthread == null || !this.scanthread.IsAlive) 
				{
					this.scanthread = new Thread(new ThreadStart(this.ThreadedScan));      
					this.scanthread.Start(); 
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Error loading settings\nState: {0}", ex.Message), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				this.ScanButton.Enabled = true ;
				this.OptionMenuItem.Enabled = true ;
			}
		}
		#endregion

		#region GetValue_th_
		/// <summary>
		/// Reads a control's value on the UI thread, using Invoke when the caller is on another
		/// thread. GetText returns SelectedIndex for a ComboBox ("-1" when nothing is selected),
		/// "true" or "false" for a CheckBox, the text for a TextBox, and an empty string for
		/// anything else.
		/// </summary>
		private string GetValue_th_(Control control)
		{
			if (control.InvokeRequired)
			{
				GetTextDelegate e = new GetTextDelegate(this.GetText);
				return this.Invoke(e, new object[] {control}).ToString() ;
			}
			else
			{
				return this.GetText(control) ;
			}
		}

		private delegate string GetTextDelegate(Control control);

		private string GetText(Control control)
		{
			if (control is ComboBox)
			{
				return (control as ComboBox).SelectedIndex.ToString() ;
			}
			else if (control is TextBox)
			{      
				return (control as TextBox).Text ;
			} 
			else if (control is CheckBox)
			{
				return (control as CheckBox).Checked.ToString().ToLower();
			}
						
			return string.Empty ;
		}
		#endregion

		#region GetListView_th_
		/// <summary>
		/// Marshals to the UI thread the same way, but returns the list view's live item collection
		/// rather than a snapshot of the items.
		/// </summary>
		private ListView.ListViewItemCollection GetListView_th_(ListView control)
		{
			if (control.InvokeRequired)
			{
				GetViewItemsDelegate d = new GetViewItemsDelegate(this.getListView_) ;
				return (ListView.ListViewItemCollection)this.Invoke(d, new object[] {control});
			}
			else
			{
				return this.getListView_(control) ;
			}
		}

		private delegate ListView.ListViewItemCollection GetViewItemsDelegate(ListView view);

		private ListView.ListViewItemCollection getListView_(ListView view)
		{
			return view.Items;
		}
		#endregion

		#region ThreadedScan
		/// <summary>
		/// Runs on scanthread. The BeginInvoke call runs ScanAsync.Execute on a pool thread, and
		/// WaitOne blocks this thread until it finishes.
		/// </summary>
		private void ThreadedScan()
		{
			bool success = true ;
			this.Invoke(new MethodInvoker(delegate { this.ScanButton.Enabled = false ; }));

			try			
			{		
				ScanAdvInfo param = new ScanAdvInfo();
				Monitor.Enter(this.settings_);
				try
				{
					param = settings_;
				}
				finally
				{
					Monitor.Exit(this.settings_);
				}

				ThreadUIres res = new ThreadUIres();
				res.form = this;
				res.ScanButton = ScanButton;
				res.ResultGridView = ResultGridView;
				res.Status = StatusLabel;
				ScanAsync scan = this.scanasync_ = new ScanAsync();
				ScanExecuteDelegate execute = new ScanExecuteDelegate(scan.Execute);
				// The two trailing nulls mean no callback and no state object; completion is
				// awaited through the wait handle instead.
				IAsyncResult ar = execute.BeginInvoke(this.pmanager_, this.cache_, res, param, null, null);
				ar.AsyncWaitHandle.WaitOne();
				if (ar.IsCompleted)
				{
					try
					{
						// EndInvoke rethrows any exception from Execute. That exception is caught
						// here and reported as a failed scan. A false return value is reported the
						// same way.
						success = execute.EndInvoke(ar);
					}
					catch (Exception)
					{
						success = false ;
					}
				}
			}
			finally
			{
				Monitor.Enter(this);
				try
				{
					if (success)
					{
						// Example: 12 rows in the grid gives "Scan completed, 12 item(s) found."
						this.StatusLabel.Text = "Scan completed, " + this.ResultGridView.Rows.Count + " item(s) found.";
					}
					else
					{
						this.StatusLabel.Text = "Scan failed and aborted.";
					}
					Application.DoEvents();
					this.Text = string.Format("Advanced stocks scan completed - Egalmeza: [{0}].", cache_.ExchFolderShortName);
					this.ScanButton.Enabled = true ;
					this.OptionMenuItem.Enabled = true ;						
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Matches ScanAsync.Execute. The bool it returns decides which status message is shown.
		/// </summary>
		private delegate bool ScanExecuteDelegate(PluginManager pmanager, ICache cache, ThreadUIres res, ScanAdvInfo param) ;
		#endregion

		#region KillThread
		/// <summary>
		/// Returns false only when a ThreadAbortException reaches the catch below; otherwise it
		/// returns true.
		/// </summary>
		public bool KillThread()
		{
			bool retval = true;

			try
			{
				if (this.scanthread != null)
				{
					if (this.scanthread.IsAlive)
					{
						// Abort ends the thread that waits for the scan; the scan itself, on a
						// pool thread, is told to stop. The field is cleared whether or not the
						// thread was alive.
						if (this.scanasync_ != null) this.scanasync_.Stop();
						this.scanthread.Abort();
					}

					this.scanthread = null;
				}
			}
			catch (ThreadAbortException)
			{
				retval = false;
			}

			return retval ;
		}
		#endregion
		#endregion

		#region menu

		private void SaveResultMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				this.saveScanResult_();
				this.verbose_("Scan result(s) saved.");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error in saving result(s)" + "\nState: " + ex.Message.ToString(), 
					LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
						
		private void EditSettingsMenuItem_Click(object sender, EventArgs e)
		{
			bool isUpdated = false ;
			using (ScanAdvSettings dlg = new ScanAdvSettings())
			{
				// The dialog receives settings_ by ref. The tree view is refreshed only when the
				// dialog reports a change.
				isUpdated = dlg.Execute(this.ut_, this.indicatorEx_, ref this.settings_) ;
			}

			if (isUpdated)
			{
				scanTreeView1.View(settings_);
			}
		}

		private void SaveSettingsMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				this.saveScanSettings_();
				this.verbose_("Scan settings saved.");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, LocalConfig.ProductName, MessageBoxButtons.OK) ;
			}
		}
		

		private void SaveAllMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				this.saveScanResult_();
				// Results are saved before settings. If saving the results throws, the settings
				// are not written.
				this.saveScanSettings_();
				this.verbose_("All settings / result saved.");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, LocalConfig.ProductName, MessageBoxButtons.OK) ;
			}
		}
      
		private void CopyResultMenuItem_Click(object sender, System.EventArgs e)
		{
			// With no visible cells, nothing is copied. Header text is included because Execute
			// set the grid's ClipboardCopyMode.
			if (this.ResultGridView.GetCellCount(DataGridViewElementStates.Visible) > 0)
			{
				try
				{
					this.ResultGridView.SelectAll();

					//put this to clipboard
					Clipboard.SetDataObject(this.ResultGridView.GetClipboardContent());

					//update back
					this.ResultGridView.Select();
				}
				catch (ExternalException)
				{
					// Clipboard.SetDataObject throws ExternalException when the clipboard is held
					// by another process.
					this.verbose_("The Clipboard could not be accessed. Please try again.");
				}
			}            
		}
                    
		private void closeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion        
	}    
	#endregion

	#region StockScanAdv.Designer.cs
	partial class StockScanAdv
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the explicit Dispose path releases the components container; a finalizer call
			// goes straight to the base class.
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StockScanAdv));
			this.mainMenu1 = new System.Windows.Forms.MenuStrip();
			this.OptionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.EditSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SaveSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SaveResultMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SaveAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CopyResultMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.CloseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.speedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DefaultSpeedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FullSpeedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LowSpeedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.SettingsPanel = new System.Windows.Forms.Panel();
			this.scanTreeView1 = new GARDETOR.Financial.Reader.ScanTreeView();
			this.ResultPanel = new System.Windows.Forms.Panel();
			this.ResultGridView = new GARDETOR.UI.Component.DataGridViewEx();
			this.ScanSettingsGroupBox = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.HideShowButton = new System.Windows.Forms.Button();
			this.ScanButton = new System.Windows.Forms.Button();
			this.StatusLabel = new System.Windows.Forms.Label();
			this.LRightPanel = new System.Windows.Forms.Panel();
			this.mainMenu1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SettingsPanel.SuspendLayout();
			this.ResultPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ResultGridView)).BeginInit();
			this.ScanSettingsGroupBox.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OptionMenuItem,
            this.speedToolStripMenuItem});
			this.mainMenu1.Location = new System.Drawing.Point(0, 0);
			this.mainMenu1.Name = "mainMenu1";
			this.mainMenu1.Size = new System.Drawing.Size(687, 24);
			this.mainMenu1.TabIndex = 0;
			// 
			// OptionMenuItem
			// 
			this.OptionMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.EditSettingsMenuItem,
            this.SaveSettingsMenuItem,
            this.SaveResultMenuItem,
            this.SaveAllMenuItem,
            this.CopyResultMenuItem,
            this.toolStripMenuItem1,
            this.CloseMenuItem});
			this.OptionMenuItem.Name = "OptionMenuItem";
			this.OptionMenuItem.Size = new System.Drawing.Size(56, 20);
			this.OptionMenuItem.Text = "&Options";
			// 
			// EditSettingsMenuItem
			// 
			this.EditSettingsMenuItem.Name = "EditSettingsMenuItem";
			this.EditSettingsMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
			this.EditSettingsMenuItem.Size = new System.Drawing.Size(208, 22);
			this.EditSettingsMenuItem.Text = "Edit scan settings...";
			this.EditSettingsMenuItem.Click += new System.EventHandler(this.EditSettingsMenuItem_Click);
			// 
			// SaveSettingsMenuItem
			// 
			this.SaveSettingsMenuItem.Name = "SaveSettingsMenuItem";
			this.SaveSettingsMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F7;
			this.SaveSettingsMenuItem.Size = new System.Drawing.Size(208, 22);
			this.SaveSettingsMenuItem.Text = "Save scan settings";
			this.SaveSettingsMenuItem.Click += new System.EventHandler(this.SaveSettingsMenuItem_Click);
			// 
			// SaveResultMenuItem
			// 
			this.SaveResultMenuItem.Name = "SaveResultMenuItem";
			this.SaveResultMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.SaveResultMenuItem.Size = new System.Drawing.Size(208, 22);
			this.SaveResultMenuItem.Text = "Save scan result";
			this.SaveResultMenuItem.Click += new System.EventHandler(this.SaveResultMenuItem_Click);
			// 
			// SaveAllMenuItem
			// 
			this.SaveAllMenuItem.Name = "SaveAllMenuItem";
			this.SaveAllMenuItem.Size = new System.Drawing.Size(208, 22);
			this.SaveAllMenuItem.Text = "Save all";
			this.SaveAllMenuItem.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
			this.SaveAllMenuItem.Click += new System.EventHandler(this.SaveAllMenuItem_Click);
			// 
			// CopyResultMenuItem
			// 
			this.CopyResultMenuItem.Name = "CopyResultMenuItem";
			this.CopyResultMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.CopyResultMenuItem.Size = new System.Drawing.Size(208, 22);
			this.CopyResultMenuItem.Text = "Copy result";
			this.CopyResultMenuItem.Click += new System.EventHandler(this.CopyResultMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(205, 6);
			// 
			// CloseMenuItem
			// 
			this.CloseMenuItem.Name = "CloseMenuItem";
			this.CloseMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
			this.CloseMenuItem.Size = new System.Drawing.Size(208, 22);
			this.CloseMenuItem.Text = "Cl&ose";
			this.CloseMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
			// 
			// speedToolStripMenuItem
			// 
			this.speedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DefaultSpeedMenuItem,
            this.FullSpeedMenuItem,
            this.LowSpeedMenuItem});
			this.speedToolStripMenuItem.Name = "speedToolStripMenuItem";
			this.speedToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
			this.speedToolStripMenuItem.Text = "Speed";
			// 
			// DefaultSpeedMenuItem
			// 
			this.DefaultSpeedMenuItem.Checked = true;
			this.DefaultSpeedMenuItem.CheckOnClick = true;
			this.DefaultSpeedMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.DefaultSpeedMenuItem.Name = "DefaultSpeedMenuItem";
			this.DefaultSpeedMenuItem.Size = new System.Drawing.Size(153, 22);
			this.DefaultSpeedMenuItem.Tag = "0";
			this.DefaultSpeedMenuItem.Text = "Default";
			// 
			// FullSpeedMenuItem
			// 
			this.FullSpeedMenuItem.CheckOnClick = true;
			this.FullSpeedMenuItem.Name = "FullSpeedMenuItem";
			this.FullSpeedMenuItem.Size = new System.Drawing.Size(153, 22);
			this.FullSpeedMenuItem.Tag = "1";
			this.FullSpeedMenuItem.Text = "Fast speed scan";
			// 
			// LowSpeedMenuItem
			// 
			this.LowSpeedMenuItem.CheckOnClick = true;
			this.LowSpeedMenuItem.Name = "LowSpeedMenuItem";
			this.LowSpeedMenuItem.Size = new System.Drawing.Size(153, 22);
			this.LowSpeedMenuItem.Tag = "2";
			this.LowSpeedMenuItem.Text = "Slow speed scan";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 24);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.SettingsPanel);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.ResultPanel);
			this.splitContainer1.Panel2.Controls.Add(this.ScanSettingsGroupBox);
			this.splitContainer1.Panel2.Controls.Add(this.LRightPanel);
			this.splitContainer1.Size = new System.Drawing.Size(687, 139);
			this.splitContainer1.SplitterDistance = 192;
			this.splitContainer1.TabIndex = 46;
			// 
			// SettingsPanel
			// 
			this.SettingsPanel.Controls.Add(this.scanTreeView1);
			this.SettingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SettingsPanel.Location = new System.Drawing.Point(0, 0);
			this.SettingsPanel.Name = "SettingsPanel";
			this.SettingsPanel.Size = new System.Drawing.Size(192, 139);
			this.SettingsPanel.TabIndex = 122;
			// 
			// scanTreeView1
			// 
			this.scanTreeView1.AllowDrop = true;
			this.scanTreeView1.AvgVolPeriod = 0;
			this.scanTreeView1.AvgVolume = 0;
			this.scanTreeView1.BeginPrice = 0;
			this.scanTreeView1.Delay = 0;
			this.scanTreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scanTreeView1.EndPrice = 0;
			this.scanTreeView1.Indent = 15;
			this.scanTreeView1.isCheckIndicator = false;
			this.scanTreeView1.isCheckYrHighLow = false;
			this.scanTreeView1.isLogarithm = false;
			this.scanTreeView1.ItemHeight = 15;
			this.scanTreeView1.Location = new System.Drawing.Point(0, 0);
			this.scanTreeView1.MinDataSize = 0;
			this.scanTreeView1.Name = "scanTreeView1";
			this.scanTreeView1.Period = GARDETOR.Data.Financial.DataPeriod.dpDaily;
			this.scanTreeView1.SelectedScanIndParam = ((GARDETOR.Financial.Reader.ScanIndParam)(resources.GetObject("scanTreeView1.SelectedScanIndParam")));
			this.scanTreeView1.ShowRootLines = false;
			this.scanTreeView1.Size = new System.Drawing.Size(192, 139);
			this.scanTreeView1.TabIndex = 117;
			// 
			// ResultPanel
			// 
			this.ResultPanel.Controls.Add(this.ResultGridView);
			this.ResultPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ResultPanel.Location = new System.Drawing.Point(4, 140);
			this.ResultPanel.Name = "ResultPanel";
			this.ResultPanel.Size = new System.Drawing.Size(487, 0);
			this.ResultPanel.TabIndex = 126;
			// 
			// ResultGridView
			// 
			this.ResultGridView.AllowUserToAddRows = false;
			this.ResultGridView.AllowUserToDeleteRows = false;
			this.ResultGridView.AllowUserToResizeRows = false;
			this.ResultGridView.BackgroundColor = System.Drawing.SystemColors.Control;
			this.ResultGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ResultGridView.CustomColStartIndex = 0;
			this.ResultGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ResultGridView.Location = new System.Drawing.Point(0, 0);
			this.ResultGridView.Name = "ResultGridView";
			this.ResultGridView.ReadOnly = true;
			this.ResultGridView.RowTemplate.Height = 18;
			this.ResultGridView.Size = new System.Drawing.Size(487, 0);
			this.ResultGridView.TabIndex = 41;
			// 
			// ScanSettingsGroupBox
			// 
			this.ScanSettingsGroupBox.Controls.Add(this.panel1);
			this.ScanSettingsGroupBox.Controls.Add(this.ScanButton);
			this.ScanSettingsGroupBox.Controls.Add(this.StatusLabel);
			this.ScanSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.ScanSettingsGroupBox.Location = new System.Drawing.Point(4, 0);
			this.ScanSettingsGroupBox.Name = "ScanSettingsGroupBox";
			this.ScanSettingsGroupBox.Size = new System.Drawing.Size(487, 140);
			this.ScanSettingsGroupBox.TabIndex = 125;
			this.ScanSettingsGroupBox.TabStop = false;
			this.ScanSettingsGroupBox.Text = "Scan Settings:-";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.HideShowButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(450, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(34, 121);
			this.panel1.TabIndex = 114;
			// 
			// HideShowButton
			// 
			this.HideShowButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.HideShowButton.Location = new System.Drawing.Point(3, 95);
			this.HideShowButton.Name = "HideShowButton";
			this.HideShowButton.Size = new System.Drawing.Size(29, 23);
			this.HideShowButton.TabIndex = 114;
			this.HideShowButton.Text = "<<";
			this.HideShowButton.UseVisualStyleBackColor = true;
			// 
			// ScanButton
			// 
			this.ScanButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ScanButton.Location = new System.Drawing.Point(183, 49);
			this.ScanButton.Name = "ScanButton";
			this.ScanButton.Size = new System.Drawing.Size(105, 23);
			this.ScanButton.TabIndex = 107;
			this.ScanButton.Text = "Scan no&w";
			this.ScanButton.UseVisualStyleBackColor = true;
			// 
			// StatusLabel
			// 
			this.StatusLabel.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.StatusLabel.Location = new System.Drawing.Point(114, 75);
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new System.Drawing.Size(250, 26);
			this.StatusLabel.TabIndex = 90;
			this.StatusLabel.TabStop = true;
			this.StatusLabel.Text = "[Ready...]";
			this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// LRightPanel
			// 
			this.LRightPanel.BackColor = System.Drawing.SystemColors.Info;
			this.LRightPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.LRightPanel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.LRightPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.LRightPanel.Location = new System.Drawing.Point(0, 0);
			this.LRightPanel.Name = "LRightPanel";
			this.LRightPanel.Size = new System.Drawing.Size(4, 139);
			this.LRightPanel.TabIndex = 124;
			// 
			// StockScanAdv
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(687, 163);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.mainMenu1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(695, 190);
			this.Name = "StockScanAdv";
			this.Text = "Advanced stocks scan";
			this.mainMenu1.ResumeLayout(false);
			this.mainMenu1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.SettingsPanel.ResumeLayout(false);
			this.ResultPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ResultGridView)).EndInit();
			this.ScanSettingsGroupBox.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region variable declaration

		private System.Windows.Forms.MenuStrip mainMenu1;
		private System.Windows.Forms.ToolStripMenuItem OptionMenuItem;
		private System.Windows.Forms.ToolStripMenuItem SaveSettingsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem SaveResultMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem CloseMenuItem;
		private System.Windows.Forms.ToolStripMenuItem speedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem DefaultSpeedMenuItem;
		private System.Windows.Forms.ToolStripMenuItem FullSpeedMenuItem;
		private System.Windows.Forms.ToolStripMenuItem LowSpeedMenuItem;
		private System.Windows.Forms.ToolStripMenuItem SaveAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem CopyResultMenuItem;
		private System.Windows.Forms.ToolStripMenuItem EditSettingsMenuItem;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Panel SettingsPanel;
		private System.Windows.Forms.Panel ResultPanel;
		/// <summary>
		/// Uses the DataGridViewEx alias from the using directives at the top of the file.
		/// </summary>
		private DataGridViewEx ResultGridView;
		private System.Windows.Forms.GroupBox ScanSettingsGroupBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button HideShowButton;
		private System.Windows.Forms.Panel LRightPanel;
		private System.Windows.Forms.Button ScanButton;
		private System.Windows.Forms.Label StatusLabel;
		/// <summary>
		/// Shows settings_ and builds each parameter's ScanDescription when settings are loaded.
		/// </summary>
		private ScanTreeView scanTreeView1;
		#endregion

	}
	#endregion
}
