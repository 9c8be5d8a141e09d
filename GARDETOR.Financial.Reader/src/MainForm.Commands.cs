using System;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.UI.Component;
using GARDETOR.UI.Financial;
using GARDETOR.Controls;
using CustomEx = GARDETOR.UI.Component.CustomEx;

namespace GARDETOR.Financial.Reader
{
	/// <summary>
	/// Execution of the financial reader
	/// </summary>
	public partial class MainForm : BaseUIForm
	{
		#region COMMANDS

		// PORTFOLIO
		private void PortfolioMenuItem_Click(object sender, EventArgs e)
		{
			PortfolioCentral portfolio = new PortfolioCentral();
			try
			{
				portfolio.Execute(session_);
			}
			finally
			{
				portfolio.Dispose();
				// The side menu is rebuilt in the finally block, so it shows portfolio changes
				// even if the editor throws.
				tickerview_.InitMenu(session_); // Refresh portfolio on side menu
			}
		}

		// EDIT NOTES
		private void EditNotesMenuItem_Click(object sender, EventArgs e)
		{
			NotesCentral notes = new NotesCentral();
			try
			{
				notes.Execute(cache_);
			}
			finally
			{
				notes.Dispose();
			}
		}

		// LICENSE
		private void LicenseMenuItem_Click(object sender, EventArgs e)
		{
			Readme readme = new Readme();
			try
			{
				readme.Execute("License Agreement", "FR_license.txt");
			}
			finally
			{
				readme.Dispose();
			}
		}

		// README
		private void ReadmeMenuItem_Click(object sender, EventArgs e)
		{
			Readme readme = new Readme();
			try
			{
				readme.Execute("Quick Tips", "Readme.txt");
			}
			finally
			{
				readme.Dispose();
			}
		}

		// FAQ
		private void FAQMenuItem_Click(object sender, EventArgs e)
		{
			String version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			string url_ = StringEx.Add(LocalConfig.PhysicalUrl, "/faq/default.htm");
			Process.Start(url_);
		}

		// RESET SETTINGS
		private void ResetSettingsMenuItem_Click(object sender, EventArgs e)
		{
			String hint = "IMPORTANT: Reset all program settings back to default settings ?" + 
				"\n(User login and license will be automatically backup.)";

			if (MessageBox.Show(hint, LocalConfig.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
				DialogResult.Yes)
			{
				bool isReset = false;
				try
				{
					// (Save userlogin and license first)
					String email = Config.general.UserEmail;
					String password = Config.general.UserPassword;
					String register_key = Config.prop.AppRegisterKey;
					String usertype = Config.prop.AppRegUserType;

					// Reset gets the login and licence values read above, so they survive the
					// reset.
					DefaultSettings defsettings = new DefaultSettings();
					defsettings.Reset(email, password, register_key, usertype);
					isReset = true;
				}
				catch (Exception ex)
				{
					verbose_("Error resetting settings.\nState: " + ex.Message, MessageBoxIcon.Error);
				}
				finally
				{
					// Reloading in finally keeps the in-memory config matching the settings even
					// if Reset throws.
					Config.Reload();
					if (isReset)
						MessageBox.Show("Program reset to default settings.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		// FULL SCREEN
		private void FullScreenMenuItem_Click(object sender, EventArgs e)
		{
			// The flag is flipped first, so both branches below act on the new state.
			fullscreen_ = !fullscreen_;	// toggle fullscreen / set normal

			// Layout stays suspended while panels change, and it is resumed in finally so it is
			// never left off.
			BackgroundPanel.SuspendLayout();
			try
			{
				if (fullscreen_)
				{
					WindowState = FormWindowState.Maximized;
					// LRightPanel_Click toggles the side panel, so the same call hides it here and
					// shows it again when leaving full screen.
					if (Config.general.isTickerSideView)
						LRightPanel_Click(sender, e);		// hide side panel
					if (NotesTPanel.Visible)
						ChartSplitContainer.Panel2Collapsed = true;
				}
				else
				{
					if (Config.general.isTickerSideView)
						LRightPanel_Click(sender, e);		// show side panel
					WindowState = FormWindowState.Normal;
				}
			}
			finally
			{
				BackgroundPanel.ResumeLayout();
				BackgroundPanel.Invalidate(true);		// repaint background
				MainTabControl.Refresh();
				// Pending paint messages run now, so the redraw happens before the handler
				// returns.
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Deploy incoming URL search instruction 
		/// </summary>
		/// <param name="info">CounterFundInfo from URL</param>
		private void CurrentSearch(CounterFundInfo info)
		{
			// A null or empty Search_by does nothing.
			if (!String.IsNullOrEmpty(info.Search_by))	// goto fund search
			{
				CustomEx.TabPageEx page = SearchPage;
				if (page == null)  // null if selected page is not search page
				{
				    // NewSearch already runs the search, so return avoids a second Find.
				    NewSearch(info.Search_by);  //(Create and execute new search page)
				    return;
				}
				// The control is looked up by the search word plus " search", for example "gold
				// search", which matches the tab title set in NewSearch.
				Control.ControlCollection cc = page.GetControls(info.Search_by + " search");
				if (cc != null && cc.Count > 0)
				{
					CustomEx.IEUserControl _ieview = (CustomEx.IEUserControl)cc[0];
					_ieview.Find(info.Search_by);
				}
			}
		}

		/// <summary>
		/// Create new search page
		/// </summary>
		/// <param name="word">search word</param>
		private void NewSearch(string word)
		{
			CustomEx.TabControlEx tab = MainTabControl;
			bool createNew = (tab.TabCount == 0);	// start with 0 tab

			CustomEx.TabPageEx page = null;
			if (tab.TabCount > 0)
			{
				if (tab.GetSearchPage())		// goto Searches page
          page = tab.FocusPage;
				else		// no searches 
					createNew = true;
			}

			CustomEx.IEUserControl _ieview = null;
			try
			{
        if (createNew || !page.IsSearchPage)
				{
					page = new CustomEx.TabPageEx();
          page.IsSearchPage = true;		// mark search page

					_ieview = new CustomEx.IEUserControl();
					_ieview.Dock = System.Windows.Forms.DockStyle.Fill;
					page.Controls.Add(_ieview);
					// Index 0 puts a new search page leftmost.
					MainTabControl.TabPages.Insert(0, page);	// insert at left most

          page.Text = String.Format("{0} search", word);
				}
        else if (page.IsSearchPage)	// reuse existing search page
				{
					Control.ControlCollection cc = page.GetControls(word + " search");
					if (cc != null && cc.Count > 0)
					{
						// If no control matches, _ieview stays null and no search runs.
						_ieview = (CustomEx.IEUserControl)cc[0];
					}
				}
			}
			finally
			{
				tab.Refresh();		// repaint even exception in searching
			}

			// run search
			if (_ieview != null)
			{
				_ieview.Find(word);

				// search finished
				Config.Reload();
				// Config was reloaded just above, so AppSearchStyle is read fresh after the
				// search. "F" floats the page.
				if (Config.prop.AppSearchStyle == "F")
					page.Float();		// default floating search page
			}
		}

		#region IDisposable
		/// <summary>
		/// Clean resources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#endregion
	}
}
