/*
 * A Windows Forms user control, exposed to COM, that shows a user's watchlist quotes in a
 * GlacialList with composite and finance summary labels below it. Initialize builds a
 * GlacialViewEx, hooks the filter control's events and starts a background thread. That thread
 * marshals fetchQuotes_ onto the UI thread, which downloads a compressed semicolon-separated quote
 * string and rebuilds cache_ and its index_ lookup. loadCounters_ then derives current_ and
 * current_index_ from the filter's counter list by looking each code up in index_, so a fetch with
 * data must come first. Toolbar buttons, filter events and double-clicks find counters through
 * current_index_ and the list's third column.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.UI.Financial;
using GARDETOR.Proxy.Metabase;

using GlacialComponents.Controls;

namespace GARDETOR.UI.Component
{
	[System.Runtime.InteropServices.Guid("FC35C88E-3304-4304-BCF8-392702FC1404")]
	[System.Runtime.InteropServices.ProgId("GARDETOR.UI.Component.Quotes")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class Quotes : System.Windows.Forms.UserControl, IQuotesView
	{
		/// <summary>
		/// Row window size: fetchQuotes_ visits at most this many entries of current_, and the
		/// navigation code returns early when current_ holds fewer than this.
		/// </summary>
		private const int MAX_COUNT_ = 20;

		// business logic
		private GARDETOR.Proxy.Metabase.LocalConfig config = new GARDETOR.Proxy.Metabase.LocalConfig();

		private System.Windows.Forms.Panel TopPanel;
		private System.Windows.Forms.Panel BottomPanel;
		private System.Windows.Forms.Panel CenterPanel;
		private GlacialComponents.Controls.GlacialList glacialList;
		private System.Windows.Forms.ImageList imglist;
		private System.Windows.Forms.ToolBar toolBar;
		private GARDETOR.UI.Component.FilterControl filterControl;
		private System.Windows.Forms.ToolBarButton SearchToolBarButton;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBarButton LeftToolBarButton;
		private System.Windows.Forms.ToolBarButton RightToolBarButton;
		private System.Windows.Forms.Label Composite1Label;
		private System.Windows.Forms.Label CompositeLabel;
		private System.Windows.Forms.Label VolumeLabel;
		private System.Windows.Forms.Label Volume1Label;
		private System.Windows.Forms.Label FilterCountLabel;
		private System.Windows.Forms.Label Finance1Label;
		private System.Windows.Forms.Label FinanceLabel;


		// Threading
		private Thread quotesthread = null;

		/// <summary>
		/// Maps a counter code to its slot in cache_; both are replaced together by each fetch that
		/// returns data.
		/// </summary>
		ObjectCollection index_ = null;
		CounterStatInfo[] cache_ = null;

		/// <summary>
		/// current_ holds the cache_ records picked by the active filter, and current_index_ maps
		/// each of their codes to its position in current_; loadCounters_ rebuilds both.
		/// </summary>
		ObjectCollection current_index_ = null;
		CounterStatInfo[] current_ = null;

		/// <summary>
		/// Its CounterCol is the column gotoCounter_ searches for a counter code.
		/// </summary>
		private GlacialViewEx quotesEx_ = null;
		private int userid_;

		/// <summary>
		/// Only toolbar, double-click and Load handlers are wired here; filter events and the
		/// refresh thread come with an Initialize overload, so no quotes load until one runs.
		/// </summary>
		public Quotes()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
			this.glacialList.DoubleClick+=new EventHandler(glacialList_DoubleClick);
			this.Load += new System.EventHandler(this.Quotes_Load);
		}

		public void Initialize(int UserId, int UserType, ICache Cache)
		{
			this.userid_ = UserId;
			// Only Cache.isOnline and, when offline, Cache.ExchFolder reach quotesEx_; it gets its
			// own cache from CacheFactory, built with the exchange folder only in the offline
			// case.
			this.quotesEx_ = new GlacialViewEx(UserId, Cache.isOnline, Cache.isOnline ? GARDETOR.UI.Financial.CacheFactory.Create(UserId, (GARDETOR.Data.Financial.UserType)UserType) : GARDETOR.UI.Financial.CacheFactory.Create(UserId, (GARDETOR.Data.Financial.UserType)UserType, Cache.ExchFolder));

			this.filterControl.Initialize(UserId, UserType, Cache);
			this.filterControl.Filter_Selected += new FilterControl.Filter_SelectedDelegate(filterControl_Filter_Selected);
			this.filterControl.Counter_Selected += new FilterControl.Counter_SelectedDelegate(filterControl_Counter_Selected);
			this.filterControl.Stock_noKeyPress += new FilterControl.Stock_noKeyPressDelegate(filterControl_Stock_noKeyPress);

			// Each call attaches the filter handlers again and starts another thread, and
			// quotesthread then refers only to the newest one.
			this.quotesthread = new Thread(new ThreadStart(ThreadedQuotes));
			this.quotesthread.Start();

		}
		
		
		/// <summary>
		/// This overload builds its own cache, then creates quotesEx_ and starts the refresh
		/// thread as the other overload does.
		/// </summary>
		public void Initialize(string UserId, string UserType)
		{
			// int.Parse throws FormatException on non-numeric text; the user type passes through
			// byte before becoming the enum, so "2" gives UserType 2.
			this.userid_ = int.Parse(UserId);
			ICache cache = CacheFactory.Create(this.userid_, (GARDETOR.Data.Financial.UserType)(byte)int.Parse(UserType));
			// quotesEx_ gets a second CacheFactory cache, separate from the one handed to
			// filterControl, and always the form without an exchange folder.
			this.quotesEx_ = new GlacialViewEx(this.userid_, cache.isOnline, GARDETOR.UI.Financial.CacheFactory.Create(this.userid_, (GARDETOR.Data.Financial.UserType)(byte)int.Parse(UserType)));

			this.filterControl.Initialize(int.Parse(UserId), int.Parse(UserType), cache);
			this.filterControl.Filter_Selected += new FilterControl.Filter_SelectedDelegate(filterControl_Filter_Selected);
			this.filterControl.Counter_Selected += new FilterControl.Counter_SelectedDelegate(filterControl_Counter_Selected);
			this.filterControl.Stock_noKeyPress += new FilterControl.Stock_noKeyPressDelegate(filterControl_Stock_noKeyPress);

			this.quotesthread = new Thread(new ThreadStart(ThreadedQuotes));
			this.quotesthread.Start();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The refresh thread invokes on this control, so it stops with it.
				this.KillThread();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Quotes));
			this.TopPanel = new System.Windows.Forms.Panel();
			this.FilterCountLabel = new System.Windows.Forms.Label();
			this.filterControl = new GARDETOR.UI.Component.FilterControl();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.SearchToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.LeftToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.RightToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.imglist = new System.Windows.Forms.ImageList(this.components);
			this.BottomPanel = new System.Windows.Forms.Panel();
			this.CompositeLabel = new System.Windows.Forms.Label();
			this.Composite1Label = new System.Windows.Forms.Label();
			this.Finance1Label = new System.Windows.Forms.Label();
			this.FinanceLabel = new System.Windows.Forms.Label();
			this.VolumeLabel = new System.Windows.Forms.Label();
			this.Volume1Label = new System.Windows.Forms.Label();
			this.CenterPanel = new System.Windows.Forms.Panel();
			this.glacialList = new GlacialComponents.Controls.GlacialList();
			this.TopPanel.SuspendLayout();
			this.BottomPanel.SuspendLayout();
			this.CenterPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// TopPanel
			// 
			this.TopPanel.Controls.Add(this.FilterCountLabel);
			this.TopPanel.Controls.Add(this.filterControl);
			this.TopPanel.Controls.Add(this.toolBar);
			this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.TopPanel.Location = new System.Drawing.Point(0, 0);
			this.TopPanel.Name = "TopPanel";
			this.TopPanel.Size = new System.Drawing.Size(784, 40);
			this.TopPanel.TabIndex = 1;
			// 
			// FilterCountLabel
			// 
			this.FilterCountLabel.Location = new System.Drawing.Point(704, 11);
			this.FilterCountLabel.Name = "FilterCountLabel";
			this.FilterCountLabel.Size = new System.Drawing.Size(65, 16);
			this.FilterCountLabel.TabIndex = 1;
			this.FilterCountLabel.Text = "(0)";
			this.FilterCountLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// filterControl
			// 
			this.filterControl.Location = new System.Drawing.Point(6, 7);
			this.filterControl.Name = "filterControl";
			this.filterControl.Size = new System.Drawing.Size(608, 28);
			this.filterControl.TabIndex = 0;
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.SearchToolBarButton,
																					   this.LeftToolBarButton,
																					   this.RightToolBarButton});
			this.toolBar.Divider = false;
			this.toolBar.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imglist;
			this.toolBar.Location = new System.Drawing.Point(616, 8);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(80, 26);
			this.toolBar.TabIndex = 0;
			// 
			// SearchToolBarButton
			// 
			this.SearchToolBarButton.ImageIndex = 1;
			// 
			// LeftToolBarButton
			// 
			this.LeftToolBarButton.ImageIndex = 2;
			// 
			// RightToolBarButton
			// 
			this.RightToolBarButton.ImageIndex = 3;
			// 
			// imglist
			// 
			this.imglist.ImageSize = new System.Drawing.Size(16, 16);
			this.imglist.Images.AddRange(new System.Drawing.Image[] { Properties.Resources.blank, Properties.Resources.search, Properties.Resources.left, Properties.Resources.right });
			this.imglist.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// BottomPanel
			// 
			this.BottomPanel.Controls.Add(this.CompositeLabel);
			this.BottomPanel.Controls.Add(this.Composite1Label);
			this.BottomPanel.Controls.Add(this.Finance1Label);
			this.BottomPanel.Controls.Add(this.FinanceLabel);
			this.BottomPanel.Controls.Add(this.VolumeLabel);
			this.BottomPanel.Controls.Add(this.Volume1Label);
			this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BottomPanel.Location = new System.Drawing.Point(0, 448);
			this.BottomPanel.Name = "BottomPanel";
			this.BottomPanel.Size = new System.Drawing.Size(784, 72);
			this.BottomPanel.TabIndex = 2;
			// 
			// CompositeLabel
			// 
			this.CompositeLabel.Location = new System.Drawing.Point(83, 16);
			this.CompositeLabel.Name = "CompositeLabel";
			this.CompositeLabel.Size = new System.Drawing.Size(120, 18);
			this.CompositeLabel.TabIndex = 1;
			this.CompositeLabel.Text = "0.00";
			// 
			// Composite1Label
			// 
			this.Composite1Label.AutoSize = true;
			this.Composite1Label.Location = new System.Drawing.Point(16, 16);
			this.Composite1Label.Name = "Composite1Label";
			this.Composite1Label.Size = new System.Drawing.Size(62, 16);
			this.Composite1Label.TabIndex = 0;
			this.Composite1Label.Text = "Composite:";
			// 
			// Finance1Label
			// 
			this.Finance1Label.AutoSize = true;
			this.Finance1Label.Location = new System.Drawing.Point(16, 40);
			this.Finance1Label.Name = "Finance1Label";
			this.Finance1Label.Size = new System.Drawing.Size(48, 16);
			this.Finance1Label.TabIndex = 0;
			this.Finance1Label.Text = "Finance:";
			// 
			// FinanceLabel
			// 
			this.FinanceLabel.Location = new System.Drawing.Point(83, 40);
			this.FinanceLabel.Name = "FinanceLabel";
			this.FinanceLabel.Size = new System.Drawing.Size(120, 18);
			this.FinanceLabel.TabIndex = 1;
			this.FinanceLabel.Text = "0.00";
			// 
			// VolumeLabel
			// 
			this.VolumeLabel.Location = new System.Drawing.Point(272, 16);
			this.VolumeLabel.Name = "VolumeLabel";
			this.VolumeLabel.Size = new System.Drawing.Size(70, 18);
			this.VolumeLabel.TabIndex = 1;
			this.VolumeLabel.Text = "0.00";
			// 
			// Volume1Label
			// 
			this.Volume1Label.AutoSize = true;
			this.Volume1Label.Location = new System.Drawing.Point(216, 16);
			this.Volume1Label.Name = "Volume1Label";
			this.Volume1Label.Size = new System.Drawing.Size(46, 16);
			this.Volume1Label.TabIndex = 0;
			this.Volume1Label.Text = "Volume:";
			// 
			// CenterPanel
			// 
			this.CenterPanel.Controls.Add(this.glacialList);
			this.CenterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CenterPanel.Location = new System.Drawing.Point(0, 40);
			this.CenterPanel.Name = "CenterPanel";
			this.CenterPanel.Size = new System.Drawing.Size(784, 408);
			this.CenterPanel.TabIndex = 0;
			// 
			// glacialList
			// 
			this.glacialList.AllowColumnResize = false;
			this.glacialList.AllowMultiselect = false;
			this.glacialList.AlternateBackground = GARDETOR.Data.Financial.AppInfo.AppAltRowColor;
			this.glacialList.isAlternatingColors = true;
			this.glacialList.AutoHeight = true;
			this.glacialList.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.glacialList.BackgroundStretchToFit = true;
			this.glacialList.ControlStyle = GlacialComponents.Controls.GLControlStyles.XP;
			this.glacialList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.glacialList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.glacialList.FullRowSelect = true;
			this.glacialList.GridColor = System.Drawing.Color.LightGray;
			this.glacialList.GridLines = GlacialComponents.Controls.GLGridLines.gridBoth;
			this.glacialList.GridLineStyle = GlacialComponents.Controls.GLGridLineStyles.gridSolid;
			this.glacialList.GridTypes = GlacialComponents.Controls.GLGridTypes.gridOnExists;
			this.glacialList.HeaderHeight = 22;
			this.glacialList.HeaderVisible = true;
			this.glacialList.HeaderWordWrap = false;
			this.glacialList.HotColumnTracking = false;
			this.glacialList.HotItemTracking = false;
			this.glacialList.HotTrackingColor = System.Drawing.Color.LightSkyBlue;
			this.glacialList.HoverEvents = false;
			this.glacialList.HoverTime = 1;
			this.glacialList.ImageList = this.imglist;
			this.glacialList.ItemHeight = 18;
			this.glacialList.ItemWordWrap = false;
			this.glacialList.Location = new System.Drawing.Point(0, 0);
			this.glacialList.Name = "glacialList";
			this.glacialList.Selectable = true;
			this.glacialList.SelectedTextColor = System.Drawing.Color.White;
			this.glacialList.SelectionColor = System.Drawing.Color.DarkBlue;
			this.glacialList.ShowBorder = true;
			this.glacialList.ShowFocusRect = false;
			this.glacialList.Size = new System.Drawing.Size(784, 408);
			this.glacialList.SortType = GlacialComponents.Controls.SortTypes.InsertionSort;
			this.glacialList.SuperFlatHeaderColor = System.Drawing.Color.White;
			this.glacialList.TabIndex = 0;
			this.glacialList.Text = "glacialList";
			// 
			// Quotes
			// 
			this.Controls.Add(this.CenterPanel);
			this.Controls.Add(this.BottomPanel);
			this.Controls.Add(this.TopPanel);
			this.Name = "Quotes";
			this.Size = new System.Drawing.Size(784, 520);
			this.TopPanel.ResumeLayout(false);
			this.BottomPanel.ResumeLayout(false);
			this.CenterPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Reads the "COMPOSITE" and "FINANCE" records through index_, so cache_ and index_ must
		/// come from the same fetch.
		/// </summary>
		private void showIndices_()
		{
			CounterStatInfo info = null;
			Color color = Color.Black;

			// An absent key reads as null here, and -1 then marks the record as missing.
			int ind = ((index_["COMPOSITE"] == null) ? -1 : (int)index_["COMPOSITE"]);
			if (ind >= 0) 
			{
				info = this.cache_[ind];
				color = Color.Black;
				// Colour follows the sign of the change: a change of -3.5 paints the label red, +1
				// green, 0 black.
				if (info.Change_val < 0) 
				{
					color = Color.Red;
				} 
				else if (info.Change_val > 0) 
				{
					color = Color.Green;
				}

				// Text takes the form "last (change)", both in PriceFormat; only the composite
				// record updates the volume label.
				this.CompositeLabel.Text = StringEx.Add(info.Last_val.ToString(GARDETOR.Data.Financial.AppInfo.PriceFormat), " (", info.Change_val.ToString(GARDETOR.Data.Financial.AppInfo.PriceFormat), ")");
				this.CompositeLabel.ForeColor = color;
				this.VolumeLabel.Text = info.Volume_val.ToString(GARDETOR.Data.Financial.AppInfo.VolFormat);
			} 
			else 
			{
				// When the record is missing, only the text is reset; colour and volume keep their
				// earlier values.
				this.CompositeLabel.Text = "-.--";
			}
		
			ind = ((index_["FINANCE"] == null) ? -1 : (int)index_["FINANCE"]);
			if (ind >= 0) 
			{
				info = this.cache_[ind];
				color = Color.Black;
				if (info.Change_val < 0) 
				{
					color = Color.Red;
				} 
				else if (info.Change_val > 0) 
				{
					color = Color.Green;
				}

				this.FinanceLabel.Text = StringEx.Add(info.Last_val.ToString(GARDETOR.Data.Financial.AppInfo.PriceFormat), " (", info.Change_val.ToString(GARDETOR.Data.Financial.AppInfo.PriceFormat), ")");
				this.FinanceLabel.ForeColor = color;
			} 
			else 
			{
				this.FinanceLabel.Text = "-.--";
			}
		}

		private void fetchQuotes_()
		{
			string strCache = string.Empty;

			this.Text = "Quotes (refreshing...)";

			// The proxy is disposed in finally even when Get or Decompress throws; the exception
			// still leaves this method and reaches the thread through Invoke.
			GARDETOR.Proxy.Financial.QuotesPxy pxy = new GARDETOR.Proxy.Financial.QuotesPxy(this.config.general.ServerUrl);
			try 
			{
				strCache = DataUtil.Decompress(pxy.Get(this.userid_));
			} 
			finally 
			{
				pxy.Dispose();
			}
			
			// An empty reply leaves cache_ and index_ from the previous fetch in place.
			if (!string.IsNullOrEmpty(strCache)) 
			{
				// Records are separated by ';', so "A;B;" splits into three parts and the blank
				// third part is skipped, giving two records.
				string[] strcache = strCache.Split(';');
				this.cache_ = new CounterStatInfo[0];
				this.index_ = new ObjectCollection();
			
				int count = 0;
				for (int i = 0; i < strcache.Length; i++)
				{
					if (!string.IsNullOrEmpty(strcache[i].Trim())) 
					{
						// cache_ grows by one slot per non-blank record, so count - 1 is always
						// the slot just added.
						this.cache_ = (CounterStatInfo[])ArrayUtil.Resize(this.cache_, ++count);
					
						CounterStatInfo info = new CounterStatInfo(strcache[i]);
						// The stored position is the record's slot in cache_.
						this.index_.Add(info.Counter, count - 1);
						this.cache_[count - 1] = info;
					}
				}

				// Update indices view display
				this.showIndices_();

				// Initial view display load
				if (this.glacialList.Items.Count == 0) 
				{
					this.loadCounters_(this.filterControl.Counters);

					// Caps the loop below at MAX_COUNT_ passes; the return ends fetchQuotes_ once
					// they are used up.
					count = MAX_COUNT_;
					for (int i = 0; i < this.current_.Length; i++)
					{
					
						CounterStatInfo info = this.current_[i];
						// Takes the title date from current_ at the raw split length minus two:
						// "A;B;C;" splits into four parts, so entry 2 is used, and only if
						// current_ has at least three entries.
						if (i == strcache.Length - 2) 
						{
							// A midnight timestamp shows the date alone; any other hour adds
							// hh:mm.
							if (info.Date.Hour == 0) 
							{
								this.Text = StringEx.Add("Quotes (last update ", info.Date.ToString("dd/M/yy"), ")");
							} 
							else 
							{
								this.Text = StringEx.Add("Quotes (last update ", info.Date.ToString("dd/M/yy hh:mm"), ")");
							}
						}
					
						if (--count <= 0)
						{
							return;
						}
					}
				}
				// End of initial view display load
			} 
			else 
			{
				this.Text = "My Watchlist [empty]";
			}
		}

		private void ThreadedQuotes()
		{
			// Session bounds are read once, when the thread starts, and kept for the life of the
			// loop.
			DateTime Session1_Begin = AppInfo.TradeSession1_Begin;
			DateTime Session1_End = AppInfo.TradeSession1_End;
			DateTime Session2_Begin = AppInfo.TradeSession2_Begin;
			DateTime Session2_End = AppInfo.TradeSession2_End;

			while (true)
			{
				lock(this.glacialList)
				{
					if (this.InvokeRequired)
					{
						// Invoke runs fetchQuotes_ on the UI thread and blocks this thread until
						// it finishes, since the method touches controls.
						this.Invoke(new MethodInvoker(this.fetchQuotes_));
					}
					else
					{
						this.fetchQuotes_();
					}
					
					// Closing conditions --
					// 1. Weekend is not a trading day, no refreshing.
					// 2. If users open before the first session begins, no refreshing.
					// 3. During trading hours, refresh until 10 minutes after the closing session.
					// 4. No more refreshing after 10 minutes past closing time.
					// ---
					if ((DateEx.DayOfWeek(DateTime.Now) == 6) || 
						(DateEx.DayOfWeek(DateTime.Now) == 7))
					{
						break;
					}

					// Starting before the first session gives exactly one fetch, then the thread
					// ends.
					if (DateTime.Now < Session1_Begin)
					{
						break;
					}

					// Stops only when the time is past Session2_End plus ten minutes and outside
					// both sessions and that ten-minute tail; any other time falls through to the
					// sleep.
					if (!((DateTime.Now > Session1_Begin && DateTime.Now < Session1_End) ||
						(DateTime.Now > Session2_Begin && DateTime.Now < Session2_End) ||
						(DateTime.Now > Session2_End && DateTime.Now < Session2_End.AddMinutes(10))) &&
						DateTime.Now > Session2_End.AddMinutes(10))
					{
						break;
					}

					// Waits 300000 ms, five minutes, before the next fetch.
					Thread.Sleep(300000);
				}
			}
		}

		/// <summary>
		/// Thread.Abort raises ThreadAbortException inside the refresh thread; clearing the field
		/// makes a second call do nothing.
		/// </summary>
		public void KillThread()
		{
			if (this.quotesthread != null) 
			{
				if (this.quotesthread.IsAlive) 
				{
					this.quotesthread.Abort();
				}
			
				this.quotesthread = null;
			}
		}

		/// <summary>
		/// Raised with the text of the third column of the double-clicked row.
		/// </summary>
		public delegate void DoubleClickedEventHandler(string Cntr_code);
		public event DoubleClickedEventHandler DoubleClicked;

		#region Event handlers
		
		private void glacialList_DoubleClick(object sender, EventArgs e)
		{
			GlacialList glist = sender as GlacialList;
			ArrayList al = glist.Items.SelectedItems;
			// Fires only when exactly one row is selected.
			if (al.Count == 1) 
			{
				GLItem item = (GLItem)al[0];
				string stock_exchg = item.SubItems[2].Text.ToString();

				if (DoubleClicked != null)
				{
					DoubleClicked(stock_exchg);
				}
			}		
		}

		private void ToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Search goes to the counter named in the filter control, and an empty code does
			// nothing.
			if (e.Button == this.SearchToolBarButton) 
			{
				string Cntr_code = this.filterControl.CounterInfo.Counter;
				if (Cntr_code == "") 
				{
					return;
				}
				this.gotoCounter_(Cntr_code);
				this.glacialList.Refresh();
			} 
			else if (e.Button == this.LeftToolBarButton) 
			{
				// Left reads the first visible row's code and returns when it is the first entry
				// of current_ or when current_ is shorter than MAX_COUNT_.
				if (this.current_index_.Count == 0) 
				{
					return;
				}
			
				GLItem item = this.glacialList.Items[0];
				string Cntr_code = item.SubItems[2].Text;
				int index = (int)this.current_index_[Cntr_code];
				if (index == 0) 
				{
					return;
				}
			
				if (this.current_.Length < MAX_COUNT_) 
				{
					return;
				}

				// Start position is one window back, floored at 0: index 25 gives 5, index 12
				// gives 0.
				int jndex = index - MAX_COUNT_;
				if (jndex < 0) 
				{
					jndex = 0;
				}
			
				this.glacialList.SuspendLayout();
				try 
				{
					this.glacialList.Items.Clear();
				}
				finally 
				{
					this.glacialList.ResumeLayout();
					this.glacialList.Refresh();
				}
			
			} 
			else if (e.Button == this.RightToolBarButton)
			{
				// Right reads the last visible row and returns at position 0, at the final entry,
				// or when current_ is shorter than MAX_COUNT_.
				if (this.current_index_.Count == 0) 
				{
					return;
				}
			
				int item_index = this.glacialList.Items.Count - 1;
				GLItem item = this.glacialList.Items[item_index];
				string Cntr_code = item.SubItems[2].Text;
				int index = (int)this.current_index_[Cntr_code];
				if (index == 0) 
				{
					return;
				}

				if (index == this.current_index_.Count - 1) 
				{
					return;
				}

				if (this.current_.Length < MAX_COUNT_) 
				{
					return;
				}
			
				int jndex = index;
				// Clamped so a full window fits: with 50 entries, index 40 gives 50 - 20 = 30.
				if (jndex + MAX_COUNT_ > this.current_.Length) 
				{
					jndex = this.current_.Length - MAX_COUNT_;
				}
			
				if (jndex > this.current_.Length - 1) 
				{
					jndex = this.current_.Length - MAX_COUNT_ - 1;
				}
			
				this.glacialList.SuspendLayout();
				try 
				{
					this.glacialList.Items.Clear();
				}
				finally 
				{
					this.glacialList.ResumeLayout();
					this.glacialList.Refresh();
				}
			}
		}

		/// <summary>
		/// Returns false when the code is not in current_index_, or when its row is not in the list
		/// and current_ is shorter than MAX_COUNT_; otherwise it selects the row and returns true.
		/// </summary>
		private bool gotoCounter_(string Cntr_code) 
		{
			if (this.current_index_[Cntr_code] == null) 
			{
				return false;
			}

			int index = (int)this.current_index_[Cntr_code];
			if (index < 0) 
			{
				return false;
			}
		
			this.glacialList.SuspendLayout();
			try 
			{
				int item_index = glacialList.Items.FindNextItemIndex(0, this.quotesEx_.CounterCol, Cntr_code);
				// A negative result from FindNextItemIndex means no row in the list has this code.
				if (item_index < 0) 
				{
					// not in the view
					if ((this.current_.Length) < MAX_COUNT_) 
					{
						return false;
					}

					int jndex = index;
					if (jndex + MAX_COUNT_ > this.current_.Length) 
					{
						jndex = this.current_.Length - MAX_COUNT_;
					}
				
					if (jndex > this.current_.Length - 1) 
					{
						jndex = this.current_.Length - MAX_COUNT_ - 1;
					}

					this.glacialList.Items.Clear();
				}

				item_index = glacialList.Items.FindNextItemIndex(0, this.quotesEx_.CounterCol, Cntr_code);
				glacialList.Items[item_index].Selected = true;
			} 
			finally 
			{
				// Layout resumes and the list repaints in finally, so early returns inside the try
				// still restore it.
				this.glacialList.ResumeLayout(true);
				this.glacialList.Refresh();
			}

			return true;
		}

		#region Event handling from FilterControl
	
		private void Quotes_Load(object sender, System.EventArgs e)
		{
			this.filterControl.FocusTextBox();
		}

		/// <summary>
		/// Clears the list and rebuilds current_ and current_index_ from Counters, each entry of
		/// which must name a code present in index_.
		/// </summary>
		private void loadCounters_(string[] Counters) 
		{
			this.current_ = new CounterStatInfo[0];
			this.current_index_ = new ObjectCollection();

			int total = 0;
			bool flat = false;
		
			this.glacialList.Items.Clear();
			for (int i = 0; i < Counters.Length; i++)
			{
				// Entries up to and including the first one containing "---" are skipped; only the
				// entries after it are loaded.
				if (Counters[i].IndexOf("---") >= 0) 
				{
					flat = true;
				} 
				else if (flat) 
				{
					// The code is the text before the first '.', so "ABC.X" gives "ABC"; a code
					// absent from index_ unboxes null and throws NullReferenceException.
					string[] strout = Counters[i].Split('.');
					string Cntr_code = strout[0];
					int ind = (int)this.index_[Cntr_code];
					this.current_ = (CounterStatInfo[])ArrayUtil.Resize(this.current_, ++total);
					this.current_[total - 1] = this.cache_[ind];
				}
			}

			// Shows the number of loaded counters, for example "(12)", even when no separator was
			// found and the count is 0.
			this.FilterCountLabel.Text = StringEx.Add("(", total, ")");

			// Without a separator, current_index_ stays empty and the cleared list stays empty.
			if (!flat) 
			{
				return;
			}

			for (int i = 0; i < this.current_.Length; i++)
			{
				this.current_index_.Add(this.current_[i].Counter, i);
			}

			int count = Math.Min(this.current_.Length, Quotes.MAX_COUNT_);

			this.glacialList.SuspendLayout();
			
			try 
			{
			} 
			finally 
			{
				this.glacialList.ResumeLayout();
				this.glacialList.Refresh();
			}
		}


		/// <summary>
		/// Goes to the counter parsed from the typed text; if gotoCounter_ fails, the filter
		/// switches to "KLSE-ALL,", the counters are reloaded and the jump is tried once more.
		/// </summary>
		private void filterControl_Stock_noKeyPress(string Cntr_egalmeza)
		{
			if (Cntr_egalmeza == "") 
			{
				return;
			}

			SymbolInfo info = new SymbolInfo(Cntr_egalmeza);
			bool ret = this.gotoCounter_(info.Cntr_code);
			if (!ret) 
			{
				this.filterControl.FilterValue = "KLSE-ALL,";
				this.loadCounters_(this.filterControl.Counters);
				this.gotoCounter_(info.Cntr_code);
			}
		}

		private void filterControl_Counter_Selected(string Cntr_code)
		{
			this.gotoCounter_(Cntr_code);
		}
		
		/// <summary>
		/// The view is rebuilt from the counter list alone.
		/// </summary>
		private void filterControl_Filter_Selected(string Board, string Market, string[] Counters)
		{
			this.loadCounters_(Counters);
		}
	
		#endregion

		#endregion

	}
}
