/*
 * Hosts a tab page's child controls either in its parent tab control or in its own floating
 * window, and moves them between the two. Setting TabMode does the move. A window is created in
 * every constructor, and its closing and first activation are handled here. When a search page
 * floats or docks, its floating window's position and the last style used are written to
 * LocalConfig. The Text setter pads the caption to leave room for the close and menu buttons, and
 * the ticker fields feed a "ticker.folder" caption through Assign.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;

#endregion

namespace GARDETOR.UI.Component.CustomEx
{
	[DesignTimeVisible(true)]
	[Designer(typeof(ScrollableControlDesigner))]
    [ToolboxItem(false)]
    public class TabPageEx : TabPage
	{
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Both run-mode flags are set by init_gblRunMode in every constructor, so these initial
        /// values are overwritten before they are read.
        /// </summary>
        private bool gblRunModeIs_DebugMode = false;
        private bool gblRunModeIs_DesignMode = true;
        private TabMode mode = TabMode.Dock;
        private TabFormEx fform = null;
        /// <summary>
        /// Remembers the tab control the page was removed from when it floated, so docking can put
        /// it back there.
        /// </summary>
        private TabControl mytabparent = null;
        /// <summary>
        /// Set on the first activation of the floating window and never reset here, so the saved
        /// position is applied once per page.
        /// </summary>
        private bool isactivated_ = false;
        private int folderid_ = 0;
        private string exchfoldersn_ = string.Empty;
        private string ticker_ = string.Empty;
        private bool _tabAllowClose = true;
        private bool _tabAllowFloat = true;
        private bool _tabAllowContextMenu = true;
        private bool _tabConfirmOnClose = true;
        private bool _tabShowCloseButton = true;
        private bool _tabShowMenuButton = true;

        private bool issearchpage_ = false;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

        /// <summary>
        /// Detects a debugger, and treats the page as design-time only when the host process is
        /// named devenv (compared in lower case).
        /// </summary>
        private void init_gblRunMode()
        {
            this.gblRunModeIs_DebugMode = Debugger.IsAttached;
            if (Process.GetCurrentProcess().ProcessName.ToLower() == "devenv")
            {
                this.gblRunModeIs_DesignMode = true;
            }
            else
            {
                this.gblRunModeIs_DesignMode = false;
            }
        }

        [Browsable(false)]
        public TabMode TabMode
        {
            get
            {
                return this.mode;
            }
            // Returns early when the mode is unchanged, so repeated Float or Dock calls do
            // nothing. initFloatTab_ sets the mode to Dock, so the first switch to Float always
            // runs.
            set
            {
                if (this.mode == value)
                {
                    return;
                }

                this.mode = value;

                if (value == TabMode.Float)
                {
                    fform.Size = this.Size;

                    fform.Text = this.Text.Trim();

                    fform.IsSearchPage = this.IsSearchPage;

                    // The parent must be a TabControlEx when floating or docking, because the same
                    // reference is cast to TabControlEx to update FloatPages.
                    mytabparent = (TabControl)this.Parent;

                    mytabparent.TabPages.Remove(this);

                    // Copies the children to a list first, so the ControlCollection is not changed
                    // while it is being enumerated.
                    List<Control> itemstomove = new List<Control>();
                    foreach (Control c in this.Controls)
                    {
                        itemstomove.Add(c);
                    }

                    foreach (Control c in itemstomove)
                    {
                        this.Controls.Remove(c);
                    }

                    foreach (Control c in itemstomove)
                    {
                        fform.Controls.Add(c);
                    }

                    fform.Show();
                    fform.Focus();

                    ((TabControlEx)mytabparent).FloatPages.Add(this);

                    LocalConfig lc = new LocalConfig();
                    // Records "F" as the last search style on a new LocalConfig. Docking records
                    // "D" below.
                    lc.prop.AppSearchStyle = "F";
                    lc = null;
                }
                else if (value == TabMode.Dock)
                {
                    if (mytabparent != null)
                    {
                        // The re-docked page goes back at index 0, making it the first tab rather
                        // than returning to its old position.
                        mytabparent.TabPages.Insert(0, this);
                        fform.Size = this.Size;
                    }

                    // Only records "D" when the window was actually on screen, so docking a page
                    // that never showed its window leaves the stored style unchanged.
                    if (this.fform.Visible == true)
                    {
                        LocalConfig lc = new LocalConfig();
                        lc.prop.AppSearchStyle = "D";
                        lc = null;
                    }

                    fform.Hide();

                    ((TabControlEx)mytabparent).FloatPages.Remove(this);

                    List<Control> itemstomove = new List<Control>();
                    foreach (Control c in fform.Controls)
                    {
                        itemstomove.Add(c);
                    }

                    foreach (Control c in itemstomove)
                    {
                        fform.Controls.Remove(c);
                    }

                    foreach (Control c in itemstomove)
                    {
                        this.Controls.Add(c);
                    }
                }
                else
                {
                    throw new System.ApplicationException("unknown TabMode enum");
                }
            }
        }

		/// <summary>
		/// Sets the title and returns the collection that currently holds the page's content: its
		/// own Controls when docked, or the floating form's Controls when floated. Callers should
		/// add controls through this result so they land in the visible host.
		/// </summary>
		public Control.ControlCollection GetControls(string Title)
		{
            if (this.TabMode == TabMode.Dock)
            {
                this.Text = Title;
                return this.Controls;
            }
            else
            {
                if (fform != null)
                {
                    fform.Text = Title;
                    return fform.Controls;
                }
            }
			return null;
		}

		public bool FormVisible
		{
			set
			{
				fform.Visible = value;
			}
			get
			{
				return fform.Visible;
			}
		}

        public void Float()
        {
            this.TabMode = TabMode.Float;
        }

		#region C'tors
		/// <summary>
		/// Registers with the container only when running in the designer process. The other
		/// constructors never do this.
		/// </summary>
		public TabPageEx(System.ComponentModel.IContainer container)
		{
            init_gblRunMode();

            if (this.gblRunModeIs_DesignMode)
            {
                container.Add(this);
            }
            InitializeComponent();
            this.initFloatTab_();

		}

		public TabPageEx(): base()
		{
            init_gblRunMode();

            InitializeComponent();
            this.initFloatTab_();
        }

        public TabPageEx(string Text)
            : base()
        {
            init_gblRunMode();

            InitializeComponent();
            this.initFloatTab_();
            this.Text = Text;
        } 
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		} 
		#endregion

        /// <summary>
        /// Creates the single floating form that this page reuses for every float. Its events are
        /// wired here, so closing and activation always act on this page.
        /// </summary>
        private void initFloatTab_()
        {
            this.fform = new TabFormEx();
            this.fform.FormClosing += new FormClosingEventHandler(this.float_FormClosing);

            this.fform.Activated += new EventHandler(this.fform_Activated);

            this.fform.ShowInTaskbar = true;

            this.mode = TabMode.Dock;
        }

        /// <summary>
        /// On the first activation of a floating search page, restores the window from
        /// AppSearchPosition, stored as "X;Y;Width;Height". For example "100;50;900;600" gives
        /// location (100,50) and size 900x600. Any other number of parts gives location (1,1) and
        /// size 800x500. Each part must parse as an Int16.
        /// </summary>
        private void fform_Activated(object sender, EventArgs e) 
        {
            if (this.isactivated_ == false)
            {
                if (sender is TabFormEx && (sender as TabFormEx).IsSearchPage && this.TabMode == TabMode.Float)
                {
                    LocalConfig lc = new LocalConfig();
                    string[] arr = lc.prop.AppSearchPosition.Split(new char[] { ';' });
                    fform.Location = (arr.Length == 4) ? new Point(Convert.ToInt16(arr[0]), Convert.ToInt16(arr[1])) : new Point(1, 1);
                    fform.Width = (arr.Length != 4) ? 800 : Convert.ToInt16(arr[2]);
                    fform.Height = (arr.Length != 4) ? 500 : Convert.ToInt16(arr[3]);
                }
                this.isactivated_ = true;
            }
        }

        /// <summary>
        /// Always cancels the close and docks the page instead, so the floating form is hidden and
        /// reused rather than disposed. For a floating search page, the bounds are first saved in
        /// the format fform_Activated reads back.
        /// </summary>
        private void float_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (sender is TabFormEx && (sender as TabFormEx).IsSearchPage)
            {
                if (this.TabMode == TabMode.Float)
                {
                    TabFormEx fx = sender as TabFormEx;
                    // Uses RestoreBounds when the window is maximized or minimized, so the saved
                    // position is the normal window size.
                    Rectangle b = (fx.WindowState == FormWindowState.Normal) ? fx.Bounds : fx.RestoreBounds;
                    LocalConfig lc = new LocalConfig();
                    lc.prop.AppSearchPosition = StringEx.Add(new object[] { b.X, ";", b.Y, ";", b.Width, ";", b.Height });
                }
                else
                {
                    this.TabMode = TabMode.Dock;
                }
            }
            e.Cancel = true;
            this.TabMode = TabMode.Dock;
        }

		#region Text
        /// <summary>
        /// The text displayed on the TabPage. 
        /// Notice that we must pad this text to make space at the right
        /// for the Close Button and the Menu Button.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            // An empty value becomes two tabs. Otherwise the value is trimmed and padded with 14
            // spaces when both buttons show, 7 when one shows, and none when neither does. For
            // example "X" with both buttons becomes "X" followed by 14 spaces.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    base.Text = "\t\t";
                }
                else
                {
                    if (_tabShowCloseButton || _tabShowMenuButton)
                    {
                        if (_tabShowCloseButton && _tabShowMenuButton)
                            base.Text = value.Trim() + "              ";
                        else
                            base.Text = value.Trim() + "       ";
                    }
                    else
                    {
                        base.Text = value.Trim();
                    }
                }
                    
            }
        }

        public string ExchFolderShortName
        {
            get
            {
                return this.exchfoldersn_;
            }
            set
            {
                this.exchfoldersn_ = value;
            }
        }

        public string Ticker
        {
            get
            {
                return this.ticker_;
            }
            set
            {
                this.ticker_ = value;
            }
        }

        public int FolderId
        {
            get
            {
                return this.folderid_;
            }
            set
            {
                this.folderid_ = value;
            } 
        }


        /// <summary>
        /// The caption becomes "ticker.shortname", or "[no ticker].shortname" when the ticker is
        /// null or empty. The tooltip uses the trimmed caption, so it has no button padding.
        /// </summary>
        public void Assign(int FolderId, string ExchFolderShortName, string Ticker)
        {
            this.folderid_ = FolderId;
            this.exchfoldersn_ = ExchFolderShortName;
            this.ticker_ = Ticker;

            this.Text = String.Format("{0}.{1}", string.IsNullOrEmpty(this.ticker_) ? "[no ticker]" : this.ticker_, this.exchfoldersn_);

            this.ToolTipText = this.Text.Trim();
        }

        [Category("Behavior"), 
        Browsable(true),
        DefaultValue(typeof(bool), "true"), 
        Description("Determines whether to allow closing of the TabPageEx.")]
        public bool TabAllowClose
        {
            get { return this._tabAllowClose; }
            set { this._tabAllowClose = value; }
        }

        [Category("Behavior"), 
        Browsable(true),
        DefaultValue(typeof(bool), "true"), 
        Description("Determines whether to allow float of the TabPageEx.")]
        public bool TabAllowFloat
        {
            get { return this._tabAllowFloat; }
            set { this._tabAllowFloat = value; }
        }

        [Category("Behavior"), 
        Browsable(true),
        DefaultValue(typeof(bool), "true"), 
        Description("Determines whether a ContextMenu may be displayed by right-clicking Tab of the TabPageEx.")]
        public bool TabAllowContextMenu
        {
            get { return this._tabAllowContextMenu; }
            set { this._tabAllowContextMenu = value; }
        }


        [Category("Behavior"),
        Browsable(true),
        DefaultValue(typeof(bool), "true"),
        Description("Determines whether confirmation is required before closing the TabPageEx.")]
        public bool TabConfirmOnClose
        {
            get { return this._tabConfirmOnClose; }
            set { this._tabConfirmOnClose = value; }
        }

        [Category("Appearance"), 
        Browsable(true),
        DefaultValue(typeof(bool), "true"), 
        Description("Determines whether a Close Button may be displayed on the TabPageEx.")]
        public bool TabShowCloseButton
        {
            get { return this._tabShowCloseButton; }
            // Reassigning Text reruns the setter, which trims the old padding and pads again for
            // the new button flags.
            set
            {
                this._tabShowCloseButton = value;
                this.Text = this.Text;
            }
        }

        [Category("Appearance"), 
        Browsable(true),
        DefaultValue(typeof(bool), "true"), 
        Description("Determines whether a Menu Button may be displayed on the TabPageEx.")]
        public bool TabShowMenuButton
        {
            get { return this._tabShowMenuButton; }
            set
            {
                this._tabShowMenuButton = value;
                this.Text = this.Text;
            }
        }

        [Category("Appearance"),
        Browsable(false),
        DefaultValue(typeof(bool), "false"),
        Description("Determines whether it is a search page.")]
        public bool IsSearchPage
        {
            get { return this.issearchpage_; }
            set { this.issearchpage_ = value; }
        }
		#endregion Text
	}
}
