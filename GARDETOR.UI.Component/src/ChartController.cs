/*
 * Keeps a pool of chart windows grouped by a parent id and drives one shared right-click menu for
 * them. Set and ChartFromPool choose which chart in an id's group is active and visible, Get
 * returns that active chart, and Dispose(string) drops it from the pool. Add merges addon menus
 * into the fixed top-level items and keeps one addon per menu type. When the menu pops up, the
 * OnPopupMenu handler supplies the current parent id, and the period and profile addons are then
 * synced to that chart's settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.UI.Financial;

namespace GARDETOR.UI.Component
{
	[Serializable]
	public sealed class ChartController
	{
		private ContextMenu popup_ = null;
		/// <summary>
		/// Entries for the same id are told apart by their profile description, and the isActive
		/// flag marks the one currently shown.
		/// </summary>
		private List<ChartProfile> chartpool_ = new List<ChartProfile>();
		private LocalConfig config = new LocalConfig();
		private UserType ut_;
		/// <summary>
		/// Holds at most one addon per AddonMenuType, because Add replaces an entry of the same
		/// type instead of appending it.
		/// </summary>
		private IAddonMenu[] addonmenu_ = null;

		/// <summary>
		/// Written by the OnPopupMenu handler on each popup and then used to find the chart the
		/// menu applies to.
		/// </summary>
		private string parentid_ = string.Empty;
		private ICache cache_ = null;

		public delegate void OnPopupMenuDelegate(out string Id);
		public event OnPopupMenuDelegate OnPopupMenu = null;

		/// <summary>
		/// Add and Menu_Popup find items by these captions, so renaming one breaks addon merging
		/// and popup syncing; items captioned "-" show as separators.
		/// </summary>
		public ChartController(Control control, UserType ut)
		{
			popup_ = new ContextMenu();
			popup_.MenuItems.Add(new MenuItem("Period"));
			popup_.MenuItems.Add(new MenuItem("Range"));
			popup_.MenuItems.Add(new MenuItem("Chart type"));
			popup_.MenuItems.Add(new MenuItem("Indicators"));
			popup_.MenuItems.Add(new MenuItem("-"));
			popup_.MenuItems.Add(new MenuItem("Profiles"));
			popup_.MenuItems.Add(new MenuItem("-"));
			popup_.Popup += new EventHandler(Menu_Popup);
			control.ContextMenu = popup_;
			this.ut_ = ut;
		}

		public void Add(string Parent, IAddonMenu addon)
		{
			if (addon.MenuType == AddonMenuType.mtQuickMenu)
			{
				// Quick menus are appended once at the top level rather than merged under a named
				// parent item.
				if (popup_.MenuItems.Find(addon.Menu.Name, false).Length == 0)
					popup_.MenuItems.Add((MenuItem)addon.Menu);
			}
			else
			{
				foreach (MenuItem m in popup_.MenuItems)
				{
					if (m.Text == Parent)
					{
						// Clearing first means that adding under the same parent again replaces
						// its submenu instead of stacking duplicate items.
						m.MenuItems.Clear();
						m.MergeType = MenuMerge.MergeItems;
						m.MergeMenu(addon.Menu);
					}
				}
			}

			if (addonmenu_ == null)
			{
				addonmenu_ = new IAddonMenu[1];
				addonmenu_[0] = addon;
			}
			else
			{
				bool bcontinue = false;
				// For example, a second mtPeriod addon overwrites the first, so GetMenu returns
				// the most recently added one.
				for (int i = 0; i < addonmenu_.Length; i++)
				{
					if (addonmenu_[i].MenuType == addon.MenuType)
					{
						addonmenu_[i] = addon;
						bcontinue = true;
						break;
					}
				}
				if (!bcontinue)
				{
					addonmenu_ = (IAddonMenu[])GARDETOR.Systems.ArrayUtil.Resize(addonmenu_, addonmenu_.Length + 1);
					addonmenu_[addonmenu_.Length - 1] = addon;
				}
			}
		}

		private IAddonMenu GetMenu(AddonMenuType MenuType)
		{
			IAddonMenu result = null;
			// The array stays null until Add has run, and then no menu is found.
			for (int i = 0; addonmenu_ != null && i < addonmenu_.Length; i++)
			{
				if (addonmenu_[i].MenuType == MenuType)
				{
					result = addonmenu_[i];
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true only when the chart was new and added to the pool. If a pooled chart with
		/// the same id and description exists, that pooled window is reshown and the passed object
		/// is not stored. Example: id "A" holds an active "Daily" and an inactive "Weekly"; calling
		/// Set with a "Weekly" chart activates Weekly, hides Daily and returns false.
		/// </summary>
		public bool Set(string Id, IChartWin chart)
		{
			if (chart == null)
				return false;

			IChartWin chartwin, chartprev;
			chartwin = chartprev = null;
			bool found = false;

			try
			{
				foreach (ChartProfile cp in chartpool_)
				{
					if (cp.Id == Id)
					{
						if (cp.Chart.ProfileInfo.Description == chart.ProfileInfo.Description)
						{
							cp.isActive = true;
							chartwin = cp.Chart;
							found = true;
						}
						else if (cp.isActive)
						{
							chartprev = cp.Chart;
							cp.isActive = false;
						}
					}
				}

				if (found)
					chartwin.Visible = true;
				else
				{
					chartpool_.Add(new ChartProfile(Id, chart, true));
					chartwin = chartpool_[chartpool_.Count - 1].Chart;
				}
			}
			finally
			{
				if (chartprev != null)
					chartprev.Visible = false;
				if (chartwin != null)
				{
					chartwin.BringToFront();
					Application.DoEvents();
				}
			}

			return !found;
		}

		public IChartWin Get(string Id)
		{
			IChartWin result = null;
			foreach (ChartProfile cp in chartpool_)
			{
				if (cp.Id == Id && cp.isActive)
				{
					result = cp.Chart;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Removes only the active entry for the id and leaves the window itself open. iindex
		/// counts the entries passed before the match, which gives the position to remove.
		/// </summary>
		public bool Dispose(string Id)
		{
			bool result = false;
			IChartWin chartwin = null;
			int iindex = 0;
			foreach (ChartProfile cp in chartpool_)
			{
				if (cp.Id == Id && cp.isActive)
				{
					chartwin = cp.Chart;
					result = true;
					break;
				}
				iindex++;
			}

			if (result && chartwin != null)
				chartpool_.RemoveAt(iindex);

			return result;
		}
		public int Count
		{
			get { return chartpool_.Count; }
		}

		/// <summary>
		/// Unlike Set, this never adds a chart. It reloads the matching pooled chart with the new
		/// cache, counter info, compression flag and chart type, and returns whether a match
		/// existed.
		/// </summary>
		public bool ChartFromPool(ICache cache, string Id, ProfileInfo profile, CounterInfo counterInfo, bool isCompress)
		{
			bool isactive = false;
			IChartWin active = null;
			IChartWin activenext = null;

			// get all existing chart profile pool,
			// set all to inactive and set the seleceted chart to active only
			foreach (ChartProfile cp in chartpool_)
			{
				if (cp.Id == Id)
				{
					bool available = false;
					if (cp.Chart.ProfileInfo.Description == profile.Description || available)
					{
						// set this chart active
						activenext = cp.Chart;
						activenext.Cache = cache;
						activenext.CounterInfo = counterInfo;
						activenext.isCompress = isCompress;
						activenext.ProfileInfo.ChartType = profile.ChartType;
						activenext.Reload();
						activenext.ApplyChanges();

						cp.isActive = true;
						isactive = true;
					}
					else if (cp.isActive)
					{
						active = cp.Chart;
						cp.isActive = false;
					}
				}
			}

			// The visible swap happens only when a different chart was active before; if the match
			// was already active, it is reloaded but its visibility is left alone.
			if (isactive && active != null)
			{
				activenext.Visible = true;
				activenext.BringToFront();
				active.Visible = false;
			}

			return isactive;
		}

		#region PopUp

		private void Menu_Popup(object sender, EventArgs e)
		{
			ContextMenu m = sender as ContextMenu;
			if (OnPopupMenu != null)
			{
				// If the id has no active chart, the period and profile addons keep their previous
				// selections.
				OnPopupMenu(out parentid_);
				IChartWin chart = Get(parentid_);
				if (chart == null)
					return;

				DataPeriod current = chart.ProfileInfo.Period;
				string profile = chart.ProfileInfo.Description;

				for (int i = 0; i < m.MenuItems.Count; i++)
				{
					MenuItem mi = m.MenuItems[i];
					if (mi.Text == "Period")
					{

						IAddonMenu periodmenu = GetMenu(AddonMenuType.mtPeriod);
						if (periodmenu != null)
							((PeriodMenu)periodmenu).Selected = current;
					}
					else if (mi.Text == "Profiles")
					{
						IAddonMenu profilemenu = GetMenu(AddonMenuType.mtProfile);
						if (profilemenu != null)
							((ProfileMenu)profilemenu).Selected = profile;
					}
				}
			}
			else
				MessageBox.Show("No ParentId event assigned on menu popup.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		#endregion

		#region Dispose

		public void Dispose()
		{
		}

		#endregion

	}

	/// <summary>
	/// Pairs a parent id with one chart window; both are fixed at construction, and only the active
	/// flag changes, set by ChartController.
	/// </summary>
	[Serializable]
	public sealed class ChartProfile
	{
		private string id_ = string.Empty;
		private IChartWin chartwin_ = null;
		private bool isactive_ = false;

		public ChartProfile(string Id, IChartWin chartwin, bool isActive)
		{
			id_ = Id;
			chartwin_ = chartwin;
			isactive_ = isActive;
		}

		public string Id
		{
			get { return id_; }
		}
		public IChartWin Chart
		{
			get { return chartwin_; }
		}
		public bool isActive
		{
			get { return isactive_; }
			set { isactive_ = value; }
		}
	}
}
