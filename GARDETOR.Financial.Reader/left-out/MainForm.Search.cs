/*
 * Runs the full-screen toggle and the search tab of the main form. The full-screen handler flips a
 * flag and shows or hides the left panel inside a suspended layout, which is resumed and repainted
 * in finally. CurrentSearch reuses the control on an existing search page, or falls back to
 * NewSearch when there is none. NewSearch finds or inserts a search tab, runs Find on its control,
 * and may float the page based on freshly reloaded config.
 */
namespace GARDETOR.Financial.Reader
{
    using System;
    using System.Windows.Forms;

    using GARDETOR.Data.Financial;
    using GARDETOR.UI.Component;
    using GARDETOR.UI.Component.CustomEx;

    using GARDETOR.Proxy.Metabase;
    using GARDETOR.Proxy.Financial;

    public partial class MainForm : Form
    {
        private void FullScreenMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is flipped first, so each branch below acts on the new state.
            fullscreen_ = !fullscreen_;
            this.BackgroundPanel.SuspendLayout();
            try
            {
                if (fullscreen_)
                {
                    this.WindowState = FormWindowState.Maximized;
                    this.LMainPanel.Visible = true;

                    this.LRightPanel_Click(sender, e);

                    if (this.NotesTPanel.Visible)
                    {
                        this.ChartSplitContainer.Panel2Collapsed = true;
                    }
                }
                else
                {
                    this.LMainPanel.Visible = false;

                    this.LRightPanel_Click(sender, e);

                    this.WindowState = FormWindowState.Normal;
                }
            }
            finally
            {
                // Being in finally, layout is resumed even if a step above throws;
                // Invalidate(true) also repaints child controls.
                this.BackgroundPanel.ResumeLayout();
                this.BackgroundPanel.Invalidate(true);
                this.MainTabControl.Refresh();
                Application.DoEvents();
            }
        }

        private void CurrentSearch(CounterFundInfo info)
        {
            // A null or empty Search_by means there is nothing to search, so nothing changes.
            if (string.IsNullOrEmpty(info.Search_by))
            {
                return;
            }

            TabPageEx tabSearch = this.SearchPage;

            if ((object)tabSearch == null)
            {
                this.NewSearch(info.Search_by);
                return;
            }

            // Controls are looked up by the key "<word> search", the same text NewSearch gives a
            // new page, e.g. "gold" gives "gold search".
            var controls = tabSearch.GetControls(info.Search_by + " search");

            if (controls != null && controls.Count > 0)
            {
                ((IEUserControl)controls[0]).Find(info.Search_by);
            }
        }

        private void NewSearch(string word)
        {
            TabControlEx tabControl = this.MainTabControl;

            bool isNeedAdd = tabControl.TabCount == 0;

            TabPageEx pageEx = null;

            if (tabControl.TabCount > 0 && tabControl.GetSearchPage())
            {
                pageEx = tabControl.FocusPage;
            }
            else
            {
                // Here pageEx stays null, but the || below short-circuits on isNeedAdd, so pageEx
                // is never read.
                isNeedAdd = true;
            }

            IEUserControl ieControl = null;

            try
            {
                if (isNeedAdd || !pageEx.IsSearchPage)
                {
                    pageEx = new TabPageEx();
                    pageEx.IsSearchPage = true;

                    ieControl = new IEUserControl();
                    ieControl.Dock = DockStyle.Fill;

                    pageEx.Controls.Add(ieControl);
                    // Index 0 puts the new search tab first.
                    this.MainTabControl.TabPages.Insert(0, pageEx);

                    pageEx.Text = string.Format("{0} search", word);
                }
                else if (pageEx.IsSearchPage)
                {
                    var temp = pageEx.GetControls(word + " search");
                    if (temp != null && temp.Count > 0)
                    {
                        ieControl = (IEUserControl)temp[0];
                    }
                }
            }
            finally
            {
                this.MainTabControl.Refresh();
            }

            // ieControl stays null when an existing search page holds no control under "<word>
            // search"; then neither Find nor the float check runs.
            if ((object)ieControl != null)
            {
                ieControl.Find(word);

                config.Reload();

                if (config.prop.AppSearchStyle == "F")
                {
                    pageEx.Float();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is null when the designer created none.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
