/*
 * Builds the chart menus, turns menu clicks into changes on the current chart, and decides which
 * tab page holds a chart. Most handlers get the active chart with controller_.Get(ParentId),
 * return quietly when there is none, change one setting, then Reload or Refresh it. Opening a
 * ticker starts in the two-argument chartNew_. It prepares a cache, then either reuses the
 * selected chart tab or calls the five-argument overload, which first tries chartCurrentPage_
 * before choosing or creating a tab. UI state such as UIDataPeriod, UIChartType and UICompressed
 * is copied between the form and a chart by chartToUIsettings_ and UItoChartSettings_. initMenu_
 * must run with isConnect true before the popup menus and indicator menu exist.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using GARDETOR.Systems;
using GARDETOR.Systems.COM;
using GARDETOR.Controls;

using GARDETOR.Data.Financial;

using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;

using GARDETOR.UI.Component;
using GARDETOR.UI.Component.CustomEx;

using GARDETOR.Model.Financial;




using GARDETOR.Chart;


namespace GARDETOR.Financial.Reader
{
	public partial class MainForm
	{
		#region INIT MENU

		/// <summary>
		/// Drawing and zoom tools are enabled when connected or when offline data is configured,
		/// while scanning, upgrade checks and the dashboard need a live connection. The popup menus
		/// are built and registered with controller_ only when isConnect is true, so a disconnected
		/// call leaves those fields as they were. The check states at the end are synced from
		/// Config.chart in both cases.
		/// </summary>
		private void initMenu_( bool isConnect )
		{
			BasicScanMenuItem.Enabled = isConnect;

			PropertyMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			LogarithmMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			PointerMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			TrendlineMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			ConstHorizLineMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			DragIndicatorMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			FiboRetMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			CrosshairMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			// The crosshair check mark is restored from the config only when the item is usable;
			// otherwise it keeps its current state.
			if ( CrosshairMenuItem.Enabled )
				CrosshairMenuItem.Checked = Config.chart.isCrosshair;
			ClearLineMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			
			ZoomInMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			ZoomOutMenuItem.Enabled = isConnect || Config.prop.isOfflineData;
			PreviewMenuItem.Enabled = isConnect || Config.prop.isOfflineData;

			CheckUpgradeMenuItem.Enabled = isConnect;
			MenuDashboard.Enabled        = isConnect;

			initFilterEvents_( isConnect );

			if ( isConnect )
			{
				periodmenu_ = new PeriodMenu( UIUserType );
				periodmenu_.PeriodMenuClick += new PeriodMenu.PeriodMenuClickDelegate( PeriodMenuClick_ );
				controller_.Add( "Period", periodmenu_ );

				periodrangemenu_ = new PeriodRangeMenu( UIUserType );
				periodrangemenu_.PeriodRangeMenuClick += new PeriodRangeMenu.PeriodRangeMenuClickDelegate( PeriodRangeMenuClick_ );
				controller_.Add( "Range", periodrangemenu_ );

				charttypemenu_ = new ChartTypeMenu( UIUserType );
				charttypemenu_.ChartTypeMenuClick += new ChartTypeMenu.ChartTypeMenuClickDelegate( ChartTypeMenuClick_ );
				controller_.Add( "Chart type", charttypemenu_ );
				
				// The description of the default profile seeds both the profile menu and the
				// indicator menu, so both start on the same profile.
				Profiler pf = new Profiler();
				string profileDesc = pf.GetDescription( Config.chart.DefaProfile );
				profilemenu_ = new ProfileMenu( UIUserType, profileDesc );
				profilemenu_.ProfileMenuClick += new ProfileMenu.ProfileMenuClickDelegate( ProfileMenuClick_ );
				controller_.Add( "Profiles", profilemenu_ );

				initIndicatorMenu_( profileDesc );
				
				// Both quick menus share QuickMenuClick_, which tells them apart by name; the
				// second constructor argument is what arrives there as MenuName.
				editindmenu_ = new QuickMenu( UIUserType, "EditInd", "Edit {0}" );
				editindmenu_.QuickMenuClick += new QuickMenu.QuickMenuClickDelegate( QuickMenuClick_ );
				// Unlike the other menus, these two are registered under the menu's own Name
				// rather than a fixed key.
				controller_.Add( editindmenu_.Menu.Name, editindmenu_ );

				closeindmenu_ = new QuickMenu( UIUserType, "CloseInd", "Close {0}" );
				closeindmenu_.QuickMenuClick += new QuickMenu.QuickMenuClickDelegate( QuickMenuClick_ );
				controller_.Add( closeindmenu_.Menu.Name, closeindmenu_ );

			}

			MultiChartMenuItem.Checked = Config.chart.isMulti;
			CrosshairStripButton.Checked = Config.chart.isCrosshair;
			// The pointer and crosshair buttons are set as opposites, so exactly one of them
			// starts checked.
			PointerStripButton.Checked = !Config.chart.isCrosshair;
			UICompressed = Config.chart.isCompress;
			UILogarithm = Config.chart.isLogarithm;
			UIWindowRange = Config.chart.WindowRange;
		}

		/// <summary>
		/// The handler is removed from the previous indicator menu before it is replaced, so the
		/// old menu no longer reaches IndicatorMenuClick_. Removing with a new delegate instance
		/// works because delegates compare equal by target and method. This runs from initMenu_,
		/// from ProfileMenuClick_ on a profile switch, and from chartNew_ once the plugin manager
		/// starts.
		/// </summary>
		private void initIndicatorMenu_( string ProfileDescription )
		{
			if ( indicatormenu_ != null )
				indicatormenu_.IndicatorMenuClick -= new IndicatorMenu.IndicatorMenuClickDelegate( IndicatorMenuClick_ );
			indicatormenu_ = new IndicatorMenu( UIUserType, ProfileDescription );
			indicatormenu_.IndicatorMenuClick += new IndicatorMenu.IndicatorMenuClickDelegate( IndicatorMenuClick_ );
			controller_.Add( "Indicators", indicatormenu_ );
		}

		/// <summary>
		/// Any MenuName other than the two cases does nothing. Both branches act only on the
		/// current chart.
		/// </summary>
		private void QuickMenuClick_( string MenuName, int IndicatorId, string Description )
		{
			switch ( MenuName )
			{
				case "EditInd":
				{
					IChartWin chart = controller_.Get( ParentId );
					if ( chart == null ) return;
					// The indicator is passed by ref to the dialog, and EditIndicator is called
					// only when Execute returns true.
					IndicatorInfo indicatorinfo = chart.GetIndicator( IndicatorId );
					using ( IndicatorEdit indicatorsetting = new IndicatorEdit() )
						if ( indicatorsetting.Execute( pmanager_, ref indicatorinfo ) )
							chart.EditIndicator( indicatorinfo );
				} break;
				case "CloseInd":
				{
					IChartWin chart = controller_.Get( ParentId );
					if ( chart == null ) return;
					// After the indicator is removed from the chart, its check mark in the
					// indicator menu is cleared so the menu matches the chart.
					chart.DeleteIndicator( IndicatorId );
					if ( indicatormenu_ != null )
						indicatormenu_.Uncheck( IndicatorId, Description );
				} break;
			}
		}

		private void PeriodMenuClick_( DataPeriod dp )
		{
			IChartWin chart = controller_.Get( ParentId );
			if ( chart == null ) return;
			// Choosing the period that is already shown returns without a reload.
			if ( chart.ProfileInfo.Period == dp ) return;
			TabPageEx page = MainTabControl.SelectedTab as TabPageEx;
			// Copies the folder of the selected tab into the chart cache before reloading, so the
			// new period is fetched for the egalmeza that tab belongs to.
			chart.Cache.FolderId = page.FolderId;
			chart.ProfileInfo.Period = dp;
			chart.Reload( );
		}

		private void PeriodRangeMenuClick_( int PeriodRange )
		{
			IChartWin chart = controller_.Get( ParentId );
			if ( chart == null ) return;
			// A range change only refreshes the chart; unlike a period or chart type change it
			// does not reload data.
			chart.WindowRange = PeriodRange;
			chart.Refresh();
		}

		private void ChartTypeMenuClick_( ChartType ct )
		{
			IChartWin chart = controller_.Get( ParentId );
			if ( chart == null ) return;
			if ( chart.ProfileInfo.ChartType == ct ) return;
			TabPageEx page = MainTabControl.SelectedTab as TabPageEx;
			// Rewriting the folder before changing the chart type points the reload at the
			// egalmeza of the selected tab. It assumes the selected tab is a TabPageEx, since a
			// null page would throw here.
			chart.Cache.FolderId = page.FolderId;
			chart.ProfileInfo.ChartType = ct;
			chart.Reload( );
		}
		
		/// <summary>
		/// Looks for the first profile whose list text equals the menu text, with both sides
		/// trimmed. On a match, the indicator menu is rebuilt for that profile. If a chart tab
		/// exists, the pooled chart is tried first; when the pool has none, a new chart is built on
		/// the current page and the UI period and type follow the profile. With no match, the title
		/// is set with an empty ticker and a message is shown.
		/// </summary>
		private void ProfileMenuClick_( string MenuText )
		{	
			SwapNonChartPage( );
			IChartWin chart = controller_.Get( ParentId );
			if ( chart == null )
			{
				MessageBox.Show( "Can not switch profile (no chart surface).", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
				return;
			}
			
			Profiler pf = new Profiler();
			string selectedCounter = String.Empty;
			bool selected = false;
			// The compression flag is captured before the switch so it can be put back once the
			// new chart is in place, just before the zoom reset.
			bool isCompress = UICompressed;
			ProfileInfo retInfo;
			foreach( ListItem item in pf.Items )
				if ( item.Text.Trim() == MenuText.Trim() )
				{
					retInfo = pf[item.Value];
					initIndicatorMenu_( retInfo.Description );
					// isChartWindowExist may move the selection to the first tab that holds a
					// chart.
					if( isChartWindowExist( UICounterInfo.Counter ) )
						if ( !chartFromPool_( chart.Cache, retInfo, chart.CounterInfo, isCompress ) )
						{
							chartNew_( chart.Cache, chart.CounterInfo, UIDataPeriod, retInfo, true );
							UIDataPeriod = retInfo.Period;
							UIChartType  = retInfo.ChartType;
						}
					selectedCounter = chart.CounterInfo.Counter;
					selected = true;
					break;
				}

			initUIAppTitle_( selectedCounter, chart.Cache.ExchFolderShortName );
			if ( selected )
			{
				UICompressed = isCompress;
				// The zoom reset handler is called directly with null sender and arguments.
				ZoomResetMenuItem_Click( null, null );
			}
			else
				verbose_( "Selected function not supported.", MessageBoxIcon.Asterisk );
		}

		/// <summary>
		/// hasChart tells the calling menu whether a chart existed to act on. A comparative overlay
		/// first opens a selection dialog. If the user confirms, the last element of IndicatorList
		/// is overwritten in place with the chosen UniqueId, so the caller's array sees the change.
		/// The indicator is then added with isCheck forced to true. If the dialog is cancelled,
		/// nothing happens. Every other indicator passes isCheck through unchanged.
		/// </summary>
		private void IndicatorMenuClick_( string[] IndicatorList, IndicatorInfo selected, bool isCheck, out bool hasChart )
		{
			hasChart = true;
			IChartWin chart = controller_.Get( ParentId );
			if ( chart == null )
			{
				verbose_( "Can not add/edit indicator (no chart surface).", MessageBoxIcon.Asterisk ); 
				hasChart = false; 
				return; 
			}
			
			if ( selected.isOverlay && selected.OverlayType == OverlayType.otComparative )
			{
				IndicatorInfo temp = selected;
				bool bret = false;
				using ( IndicatorSelect indcounterdlg = new IndicatorSelect() )
					bret = indcounterdlg.Execute( IndicatorList, ref temp );
				if ( bret )
				{
					// Writing to Length - 1 expects IndicatorList to hold at least one element.
					IndicatorList[ IndicatorList.Length - 1 ] = temp.UniqueId;
					chart.Reload( selected, true );
				}
			}
			else
				chart.Reload( selected, isCheck );
		}
		#endregion

		#region OBSOLETE - STANDARD EVENT

		/// <summary>
		/// Subscribes the form, tab control, tray icon, scroll bar and splitter events, docks the
		/// ticker view to fill the left main panel, and docks the left panel to the form's left
		/// edge.
		/// </summary>
		private void initStandardEvents_( )
		{
			this.Resize += new System.EventHandler( this.MainForm_Resize );
			Closing += new System.ComponentModel.CancelEventHandler( this.MainForm_Closing );
			Load += new System.EventHandler( this.MainForm_Load );
			Activated += new System.EventHandler( MainForm_Activated );
			this.KeyDown += new KeyEventHandler( MainForm_KeyDown );

			MainTabControl.SearchCounterClick += new TabControlEx.SearchCounterHandler( MainTabControl_SearchCounterClick );

			notifyIcon.DoubleClick += new System.EventHandler( this.notifyIcon_DoubleClick );
			NotifyRestoreMenuItem.Click += new System.EventHandler( this.NotifyRestoreMenuItem_Click );
			// The tray watchlist item reuses the dashboard menu handler.
			NotifyWatchlistMenuItem.Click += new System.EventHandler( this.MenuDashboard_Click );			
			NotifyAboutMenuItem.Click += new System.EventHandler( this.NotifyAboutMenuItem_Click );
			NotifyExitMenuItem.Click += new System.EventHandler( this.NotifyExitMenuItem_Click );

			hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
			
			splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(splitter1_SplitterMoved);
			
			LMainPanel.Controls.Add( tickerview_ );
			tickerview_.Parent = LMainPanel;
			tickerview_.Dock = DockStyle.None; 
			tickerview_.Dock = DockStyle.Fill;
			LeftPanel.Dock = DockStyle.Left;
			LeftPanel.Refresh();

			LRightPanel.Click += new EventHandler(LRightPanel_Click);

			NotesTPanel.Click += new EventHandler( NotesTPanel_Click );
		}
		
		/// <summary>
		/// Each click flips the notes panel between collapsed and shown.
		/// </summary>
		private void NotesTPanel_Click( object sender, EventArgs e )
		{
			if ( ChartSplitContainer.Panel2Collapsed )
				ChartSplitContainer.Panel2Collapsed = false;
			else
				ChartSplitContainer.Panel2Collapsed = true;
		}

		private void hScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			IChartWin chart = controller_.Get( ParentId );
			if ( chart == null ) return;
			// The scroll bar value is used directly as the chart position.
			chart.Position = e.NewValue;
		}

		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			// This saved width is what LRightPanel_Click restores when the list is shown again.
			Config.prop.LeftWindowWidth = LeftPanel.Width;
		}

		/// <summary>
		/// Hiding the list shrinks the left panel to the width of its right strip, so the strip
		/// stays clickable. Showing it again restores the width saved by the splitter.
		/// </summary>
		private void LRightPanel_Click(object sender, EventArgs e)
		{
			bool visibility = !( LMainPanel.Visible );
			if ( visibility )
				LeftPanel.Width = Config.prop.LeftWindowWidth;
			else
				LeftPanel.Width = LRightPanel.Width;
			LMainPanel.Visible = visibility;
		}

		/// <summary>
		/// Returns false only when there is no chart. Otherwise offsetDrawMode_ clears every tool,
		/// then the button and menu item for dsMode are checked and the chart's PlotMode is set to
		/// match. A DrawStyle with no branch here leaves all tools unchecked and PlotMode
		/// unchanged, and still returns true.
		/// </summary>
		private bool setDrawMode_( IChartWin chart, DrawStyle dsMode )
		{
			if ( chart == null )
			{
				verbose_( "Can not change draw style (no chart surface).", MessageBoxIcon.Asterisk ); 
				return false;
			}
			// drawMode_ is stored before the chart is touched; chartNew_ reapplies it to every new
			// chart.
			drawMode_ = dsMode;
			offsetDrawMode_( );

			if ( chart == null || dsMode == DrawStyle.dsCursor )
			{
				if ( chart != null ) chart.PlotMode = PlotMode.pmNone;
				
				PointerStripButton.Checked = true;

				PointerMenuItem.Checked = true;
			}
			else if ( dsMode == DrawStyle.dsCrosshair )
			{
				chart.PlotMode = PlotMode.pmCrosshair;
				
				CrosshairStripButton.Checked = true;

				CrosshairMenuItem.Checked = true;
			}
			else if ( dsMode == DrawStyle.dsTrendLine )
			{
				chart.PlotMode = PlotMode.pmTrendline;
				
				TrendLineButton.Checked = true;

				TrendlineMenuItem.Checked = true;
			}
			else if ( dsMode == DrawStyle.dsConstHorizLine )
			{
				chart.PlotMode = PlotMode.pmConsHorizLine;
				
				ConstHorizLineButton.Checked = true;

				ConstHorizLineMenuItem.Checked = true;
			}
			else if ( dsMode == DrawStyle.dsDragIndicator )
			{
				chart.PlotMode = PlotMode.pmDragIndicator;
				
				DragIndicatorButton.Checked = true;

				DragIndicatorMenuItem.Checked = true;
			}
			else if ( dsMode == DrawStyle.dsFibonacciRet )
			{
				chart.PlotMode = PlotMode.pmFibonacciRet;
				
				FiboRetStripButton.Checked = true;

				FiboRetMenuItem.Checked = true;
			}
			else if ( dsMode == DrawStyle.dsFibonacciExt )
			{
				chart.PlotMode = PlotMode.pmFibonacciExt;
				
				FiboExtStripButton.Checked = true;

				FiboExtMenuItem.Checked = true;
			}
			return true;
		}

		/// <summary>
		/// Clears every tool button and menu item, so that setDrawMode_ can then check only one of
		/// each.
		/// </summary>
		private void offsetDrawMode_( )
		{
			PointerStripButton.Checked = false;
			CrosshairStripButton.Checked = false;
			TrendLineButton.Checked = false;
			ConstHorizLineButton.Checked = false;
			DragIndicatorButton.Checked = false;
			FiboRetStripButton.Checked = false;
			FiboExtStripButton.Checked = false;
			
			PointerMenuItem.Checked = false;
			CrosshairMenuItem.Checked = false;
			TrendlineMenuItem.Checked = false;
			ConstHorizLineMenuItem.Checked = false;
			DragIndicatorMenuItem.Checked = false;
			FiboRetMenuItem.Checked = false;
			FiboExtMenuItem.Checked = false;
		}

		/// <summary>
		/// Connecting only acts when the cache is online. A free user skips the server and gets a
		/// local config with both daily limits set to FreeDailyTicker. The session is updated only
		/// when logon succeeds. If isConnect is true but the cache is offline, neither branch runs
		/// and only the status bar is updated. Any exception is shown as a warning, and the status
		/// bar update is then skipped.
		/// </summary>
		private void initConnection_( bool isConnect )
		{
			try
			{
				if ( isConnect && cache_.isOnline )
				{
					// The same cache time is sent with the logon and stored as the session logon
					// time, so the two agree.
					DateTime now = cache_.DateTime;
					RfUserConfPxy rfuc = new RfUserConfPxy( Config.general.ServerUrl );
					bool result = false;
					if ( UIUserType == UserType.utEDFree )
					{
						usconf = new RfUserConfInfo( );
						usconf.Max_day_allow = Config.prop.FreeDailyTicker;
						usconf.Max_day_load = Config.prop.FreeDailyTicker;
						result = true;
					}
					else
						result = rfuc.Logon( ConnectType.ctWin, session_.UserId, now, ref usconf );
					if ( result )
					{
						session_.Logon = now;
						session_.IsLogout = usconf.Is_logout;
						session_.IsOnline = true;
					}
					rfuc.Dispose( );
					chartInfoWindow = new ChartInfoWindow( );
				}
				else if ( !isConnect )
				{
					// Logging off the service and removing the COM channel
					// happen only if the cache was online. The scan thread and the info window are
					// cleaned up in both cases.
					if ( cache_.isOnline )
					{
						cache_.Logoff( ConnectType.ctWin );
						new ComObject( ).DeregisterServerChannel( );
					}
					
					if ( scanadv_ != null )
						scanadv_.KillThread( );

					if ( chartInfoWindow != null )
					{
						chartInfoWindow.Close();
						chartInfoWindow.Dispose();
					}
				}
				initStatusBar_( isConnect );
			}
			catch ( Exception ex )
			{
				verbose_( "Connection Interruption.\nState: " + ex.Message, MessageBoxIcon.Warning );
			}
		}

		/// <summary>
		/// This copies more than it mirrors: chart to UI also carries the logarithm flag and the
		/// scroll position, while UItoChartSettings_ carries the display settings from Config.chart
		/// but not the logarithm flag.
		/// </summary>
		private void chartToUIsettings_( IChartWin chart )
		{
			UIDataPeriod = chart.ProfileInfo.Period;
			UIChartType = chart.ProfileInfo.ChartType;
			UICompressed = chart.isCompress;
			UILogarithm = chart.isLogarithm;
			UIScrollBar = chart.Position;
		}

		private void UItoChartSettings_( IChartWin chart )
		{
			chart.isCompress = UICompressed;
			chart.BackColor = Color.FromArgb( Config.chart.ColorBg );
			chart.isGrid = Config.chart.isGrid;
			chart.HeightPrice = Config.chart.PrcHeight;
			chart.HeightIndicator = Config.chart.IndHeight;
			chart.isDrawFixedLabel = Config.chart.DrawFixedLabel;
			chart.ProfileInfo.Period = UIDataPeriod;
			chart.ProfileInfo.ChartType = UIChartType;
		}

		/// <summary>
		/// Builds the tab title as ticker, then a dot, then the egalmeza. For example, Counter
		/// "ABC" with Egalmeza "X" gives "ABC.X", and a null or empty counter gives "[no
		/// ticker].X". chartCurrentPage_ and chartNew_ compare tab titles against this text.
		/// </summary>
		private string getCounterText_( string Egalmeza, string Counter )
		{
			return String.Format( "{0}.{1}",
				String.IsNullOrEmpty( Counter ) ? "[no ticker]" : Counter,
				Egalmeza );
		}

		/// <summary>
		/// Returns false when the selected tab is empty or holds a quotes view. If the selected tab
		/// holds a chart, that chart is reloaded only on a title and profile match. If the selected
		/// tab holds anything else, or nothing is selected (index -1 skips the first three checks),
		/// the first chart tab is taken whatever its title or profile. That tab is given the new
		/// ticker, reloaded and selected.
		/// </summary>
		private bool chartCurrentPage_( CounterInfo format, ProfileInfo profileinfo )
		{
			TabControlEx tc = MainTabControl;
			int curSelectIdx = tc.SelectedIndex;
			bool complete = false;
			if ( curSelectIdx >= 0 && tc.TabPages[ curSelectIdx ].Controls.Count == 0 )
				return complete;
			if ( curSelectIdx >= 0 && tc.TabPages[ curSelectIdx ].Controls[ 0 ] is IQuotesView )
				return complete;
			if ( curSelectIdx >= 0 && tc.TabPages[ curSelectIdx ].Controls[ 0 ] is IChartWin )
			{
				IChartWin chart = tc.TabPages[ curSelectIdx ].Controls[ 0 ] as IChartWin;
				// The selected chart is reused only if both the tab title (ticker plus egalmeza)
				// and the profile description match.
				if ( tc.TabPages[ curSelectIdx ].Text.Trim() == getCounterText_( chart.Cache.ExchFolderShortName, format.Counter ) && profileinfo.Description == chart.ProfileInfo.Description )
				{
					chart.CounterInfo = format;
					chart.Reload( );
					chartToUIsettings_( chart );
					complete = true;
				}
			}
			else
			{
				for ( int i = 0; i < tc.TabPages.Count; i++ )
				{
					// The cast with as expects every tab to be a TabPageEx.
					TabPageEx tp = tc.TabPages[ i ] as TabPageEx;
					if ( tp.Controls.Count != 0 )
						if ( tp.Controls[ 0 ] is IChartWin )
						{
							IChartWin _chart = ( IChartWin ) tp.Controls[ 0 ];
							tp.Assign( _chart.Cache.FolderId, _chart.Cache.ExchFolderShortName, format.Counter );
							_chart.CounterInfo = format;
							_chart.Reload( );
							chartToUIsettings_( _chart );
							tc.SelectedIndex = i;
							complete = true;
							break;
						}
				}
			}
			return complete;
		}

		/// <summary>
		/// Layout is suspended while the pooled chart is swapped in and is resumed in finally, even
		/// if the controller throws. Only a successful swap retitles the selected tab.
		/// </summary>
		private bool chartFromPool_( ICache cache, ProfileInfo currentProfile, CounterInfo counterinfo, bool isCompress )
		{
			bool complete = false;
			MainTabControl.SuspendLayout();
			try
			{
				complete = controller_.ChartFromPool( cache, ParentId, currentProfile, counterinfo, isCompress );
				if ( complete )
				{
					int curSelectIdx = MainTabControl.SelectedIndex;
					if ( curSelectIdx >= 0 )
					{
						TabPageEx tb = MainTabControl.TabPages[ curSelectIdx ] as TabPageEx;
						// The tab keeps its folder and egalmeza and only takes the new ticker.
						tb.Assign( tb.FolderId, tb.ExchFolderShortName, counterinfo.Counter );
					}
				}
			}
			finally
			{
				MainTabControl.ResumeLayout();
			}
			return complete;
		}

		/// <summary>
		/// Returns true if the selected tab holds a chart. Otherwise it selects the first tab that
		/// does and returns true, or returns false if there is none. Any exception, including one
		/// from indexing TabPages with -1 when nothing is selected, is swallowed and gives false.
		/// </summary>
		private bool isChartWindowExist( string Counter )
		{
			bool complete = false;
			try
			{
				TabControlEx tc = MainTabControl;
                int curSelectIdx = tc.SelectedIndex;
                TabPageEx tb = tc.TabPages[ curSelectIdx ] as TabPageEx;
				if ( tb.Controls.Count >= 1 && tb.Controls[ 0 ] is IChartWin )
				{
					complete = true;
				}
				else
				{
					foreach ( TabPageEx tp in tc.TabPages )
						if ( tp.Controls.Count >= 1 && tp.Controls[ 0 ] is IChartWin )
						{
							MainTabControl.SelectedTab = tp;
							complete = true;
							break;
						}
				}
			}
			catch ( Exception ) { }
			return complete;
		}

		/// <summary>
		/// Opens a ticker with the default profile. It builds a fresh cache and points it at the
		/// ticker's folder. An offline ticker that is missing from the cache is rejected. The
		/// plugin manager is started on first use. Then either a new chart page is opened or the
		/// selected chart tab is retargeted. An offline miss returns before the try, so the form's
		/// cache_ field keeps its previous cache in that case.
		/// </summary>
		private void chartNew_( CounterInfo counterInfo, DataPeriod period )
		{
			Cursor orgCursor = Cursor.Current;
			Profiler pf = new Profiler();
			ProfileInfo currentProfile = pf.GetDefault( Config.chart.DefaProfile );
			// The local cache_ hides the field of the same name; the field is replaced only in the
			// finally block.
			ICache cache_ = NewCache( );

			// The fund list is reloaded only when the new ticker is in a different egalmeza folder
			// from the new cache.
			bool changeEgalmezaFolder = cache_.FolderId != counterInfo.FolderId;
			cache_.FolderId = counterInfo.FolderId;
			if ( changeEgalmezaFolder ) exchcache_.GetFundList( cache_.ExchFolderShortName );
			
			if ( !cache_.isOnline && !cache_.isExist( counterInfo.Counter ) )
			{
				MessageBox.Show( String.Format( "Ticker [{0}.{1}] data is unavailable.\nEnsure that ticker belongs to the correct egalmeza (folder).",
					counterInfo.Counter, cache_.ExchFolderShortName ), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
				return;
			}
			
			// The plugin manager is created once, and the indicator menu is rebuilt right after it
			// starts.
			if ( pmanager_ == null )
			{
				pmanager_ = new PluginManager( );
				pmanager_.Start();
				string profileDesc = new Profiler( ).GetDescription( Config.chart.DefaProfile );
				initIndicatorMenu_( profileDesc );
			}

			#region PROSESS CHART
			this.Cursor = Cursors.WaitCursor;
			try
			{
				IChartWin chart = controller_.Get( ParentId );

				// In multi-chart mode, new tabs open until Config.chart.Pages is reached. After
				// that the current chart tab is reused.
				if ( Config.chart.isMulti && ChartCount < Config.chart.Pages )
					chartNew_( cache_, counterInfo, period, currentProfile, false );
				else if ( !isChartWindowExist( UICounterInfo.Counter ) )
					chartNew_( cache_, counterInfo, period, currentProfile, false );
				else
				{
					TabPage page = MainTabControl.SelectedTab;
					( page as TabPageEx ).FolderId = cache_.FolderId;
					( page as TabPageEx ).Ticker = counterInfo.Counter;
					( page as TabPageEx ).ExchFolderShortName = cache_.ExchFolderShortName;
					page.Text = String.Format( "{0}.{1}", counterInfo.Counter, cache_.ExchFolderShortName );
					page.ToolTipText = page.Text.Trim();
					// When the selected tab has no registered chart, a new ChartWin is built on
					// that page before it is registered.
					if ( chart == null )
					{
						chart = NewChart( cache_, counterInfo, currentProfile, page );
						chart.Chart( counterInfo );
					}
					controller_.Set( ParentId, chart );
					// With an empty ticker the tab is retitled and the chart registered, but
					// nothing is reloaded.
					if ( !String.IsNullOrEmpty( counterInfo.Counter ) )
					{
						chart.CounterInfo = counterInfo;
						UItoChartSettings_( chart );
						// A compare chart has its compared series cleared and falls back to the
						// profile's chart type, so the new ticker does not inherit old
						// comparisons.
						if ( chart.ProfileInfo.ChartType == ChartType.ctCompare )
						{
							chart.PriceChart.ClearCompare();
							chart.ProfileInfo.ChartType = currentProfile.ChartType;
							UIChartType = currentProfile.ChartType;
						}
						chart.Reload( );
						chart.ApplyChanges( );
					}
				}
			}
			finally
			{
				// Because this runs in finally, the form adopts the new cache and restores the
				// cursor even if building the chart throws.
				this.cache_ = cache_;
				initUIAppTitle_( counterInfo.Counter, this.cache_.ExchFolderShortName );
				if ( Config.chart.NotesIsSupport ) notesview_.Refresh( cache_, counterInfo.Counter );
				this.Cursor = orgCursor;
			}
			#endregion
		}

		/// <summary>
		/// An empty ticker returns before any layout change. chartCurrentPage_ runs first even when
		/// isForceCurrentPage is true, because it is the left operand. When a tab is needed, the
		/// first empty tab or the first tab whose title matches is used. Failing that, a forced
		/// call takes the selected tab, and otherwise a new TabPageEx is appended and selected.
		/// After this choice, a new ChartWin is built, registered and added to the selected tab.
		/// </summary>
		private void chartNew_( ICache cache, CounterInfo counterInfo, DataPeriod period, ProfileInfo profile, bool isForceCurrentPage )
		{
			TabPage pg = null;
			if ( String.IsNullOrEmpty( counterInfo.Counter ) ) return;
			string cTitle = getCounterText_( cache.ExchFolderShortName, counterInfo.Counter );
			
			MainTabControl.SuspendLayout();
			try
			{
				#region CHECK NEW TAB
				if ( !chartCurrentPage_( counterInfo, profile ) || isForceCurrentPage )
				{
					bool found = false;
					foreach ( TabPageEx tp in MainTabControl.TabPages )
					{
						if ( tp.Controls.Count == 0 )
						{
							pg = tp;
							MainTabControl.SelectedIndexChanged -= new EventHandler( MainTabControl_SelectedIndexChanged );
							// The selection handler is detached around this programmatic switch so
							// MainTabControl_SelectedIndexChanged does not fire for it, and is
							// then attached again.
							MainTabControl.SelectedTab = pg;
							MainTabControl.SelectedIndexChanged += new EventHandler( MainTabControl_SelectedIndexChanged );
							( pg as TabPageEx ).Assign( cache.FolderId, cache.ExchFolderShortName, counterInfo.Counter );
							found = true;
							break;
						}
						else if ( tp.Text.Trim().ToLower() == cTitle.ToLower() )
						{
							// The title match trims the tab text and ignores case, so a tab titled
							// "abc.x " matches "ABC.X".
							pg = tp;
							pg.Select();
							found = true;
							break;
						}
					}
				
					if ( !found )
					{
						if ( isForceCurrentPage )
						{
							pg = MainTabControl.SelectedTab;
							// On a forced reuse, the cache takes the page's folder and overrides
							// the one it was given.
							cache.FolderId = ( pg as TabPageEx ).FolderId;
							found = true;
						}
						
						if ( !found )
						{
							pg = new TabPageEx( );
							( pg as TabPageEx ).Assign( cache.FolderId, cache.ExchFolderShortName, counterInfo.Counter );
							// The tab name is the time of creation, down to the millisecond.
							pg.Name = DateTime.Now.ToString( "HHmmssfff" );
							pg.BackColor = Color.FromArgb( Config.chart.ColorBg );
							MainTabControl.SelectedIndexChanged -= new EventHandler( MainTabControl_SelectedIndexChanged );
							MainTabControl.TabPages.Add( pg );
							MainTabControl.SelectedIndex = MainTabControl.TabPages.Count - 1;
							MainTabControl.SelectedIndexChanged += new EventHandler( MainTabControl_SelectedIndexChanged );
						}
					}
				}
				#endregion
				#region PROSESS CHART
				{
					ChartWin chart = NewChart( cache, counterInfo, profile, pg );
					chart.Chart( counterInfo );
					controller_.Set( ParentId, chart );
					#region TRACE SEARCH NODE
					{	
						// The page is read again from SelectedIndex, so the chart always lands on
						// the tab that is selected at this point.
						int selectedIndex = MainTabControl.SelectedIndex;
						pg = MainTabControl.TabPages[ selectedIndex ];
						pg.Width = this.Width;
						pg.Height = this.Height;
						pg.Controls.Add( chart );
						#region INIT NEW CHART
						{
							// The chart just added is the last control, and it is brought in front
							// of anything already on the page.
							int lastIndex = pg.Controls.Count - 1;
							pg.Controls[ lastIndex ].BringToFront( );
							UItoChartSettings_( chart );
							chart.ApplyChanges( );
							UIScrollBar = chart.Position;
							UIDataPeriod = chart.ProfileInfo.Period;
							UIChartType = chart.ProfileInfo.ChartType;
							// The remembered draw mode is applied to the new chart so the active
							// tool carries across charts.
							setDrawMode_( chart, drawMode_ );
							displayLastupdate_( );
						}
						#endregion
					}
					#endregion
				}
				#endregion
			}
			catch ( Exception ex ) { verbose_( "Unexpected Interruption.\nState: " + ex.Message, MessageBoxIcon.Warning ); }
			finally
			{
				// Any exception above is shown as a warning. Layout is still resumed, the title
				// set and pending window messages processed here.
				MainTabControl.ResumeLayout();
				initUIAppTitle_( counterInfo.Counter, cache.ExchFolderShortName );
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Creates a ChartWin bound to the page, session, profile, cache and plugin manager. It
		/// subscribes the four chart events and copies the compression, logarithm and window range
		/// from the UI. It does not add the chart to the page; callers do that.
		/// </summary>
		private ChartWin NewChart( ICache cache, CounterInfo counterInfo, ProfileInfo profile, TabPage page )
		{
			ChartWin chart = new ChartWin( page, session_, profile, cache, pmanager_ );
			chart.ChartDoubleClick += new ChartDoubleClickDelegate( chart_ChartDoubleClick );
			chart.OnChartLoaded += new OnChartLoadedDelegate( chart_OnChartLoaded );
			chart.ChartFundInfoClick += new ChartFundInfoClickDelegate( chartFundInfoClick );
			chart.CounterPointInfo += new CounterPointInfoDelegate( chart_CounterPointInfo );
			chart.ProfileInfo = profile;
			chart.isCompress = UICompressed;
			chart.isLogarithm = UILogarithm;
			chart.isDrawFixedLabel = Config.chart.DrawFixedLabel;
			chart.WindowRange = UIWindowRange;
			return chart;
		}

		/// <summary>
		/// A double-click on a chart forwards that chart's profile to invokeChartProp_.
		/// </summary>
		private void chart_ChartDoubleClick( ProfileInfo info ) { invokeChartProp_( info ); }

		#endregion
		
	}
}
