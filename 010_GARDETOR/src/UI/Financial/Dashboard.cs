using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// The dashboard: a window listing the summary of the egalmeza the cache holds (the actives,
    /// advances, declines, unchanged, watchlist or the tickers at their week high or low), ranked
    /// by DashboardAsync through the cache. Its position, summary and columns are kept in the
    /// dashboard settings; the chart button of a row raises QViewExChartButton_Click.
    /// </summary>
    public class Dashboard : BaseViewFormEx
    {
        private static readonly string[] MENU_ = new string[]
        {
            "Active", "Advances", "Declines", "Unchanged", "Watchlist", "Week high", "Week low"
        };

        private ToolStrip ToolStripSummary;
        private ToolStripComboBox ComboSummary;
        private ToolStripButton ButtonRefresh;
        private StatusStrip StatusStripInfo;
        private ToolStripStatusLabel StatusLabel;
        private GlacialViewEx view_;

        public Dashboard(int UserId, ICache cache)
            : base(UserId, cache)
        {
            this.ToolStripSummary = new ToolStrip();
            this.ComboSummary = new ToolStripComboBox();
            this.ButtonRefresh = new ToolStripButton();
            this.StatusStripInfo = new StatusStrip();
            this.StatusLabel = new ToolStripStatusLabel();

            this.ComboSummary.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboSummary.Items.AddRange(MENU_);
            this.ButtonRefresh.Text = "Refresh";
            this.ToolStripSummary.Items.AddRange(new ToolStripItem[] { new ToolStripLabel("Summary:"), this.ComboSummary, this.ButtonRefresh });
            this.StatusStripInfo.Items.Add(this.StatusLabel);

            this.glacialList = new GlacialListEx(this, new ShowChartDelegate(ShowChart));
            this.glacialList.Dock = DockStyle.Fill;

            this.Controls.Add(this.glacialList);
            this.Controls.Add(this.ToolStripSummary);
            this.Controls.Add(this.StatusStripInfo);
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Dashboard";

            this.ComboSummary.SelectedIndexChanged += new EventHandler(Refresh_Click);
            this.ButtonRefresh.Click += new EventHandler(Refresh_Click);
            this.FormClosing += new FormClosingEventHandler(Dashboard_FormClosing);
        }

        /// <summary>
        /// The cache of the egalmeza shown; a new one lists its summary at once.
        /// </summary>
        public ICache Cache
        {
            get { return this.cache_; }
            set
            {
                this.cache_ = value;
                if (this.view_ != null)
                {
                    this.view_.Cache = value;
                    this.refresh_();
                }
            }
        }

        /// <summary>
        /// Builds the columns and shows the window with the summary last chosen.
        /// </summary>
        public void Execute(AppMode mode)
        {
            GetLocation(this);
            bool is52 = !Config.dashb.CustomWeek;
            this.view_ = new GlacialViewEx(UserId, this.cache_.isOnline, this.cache_, this.glacialList);
            this.view_.Initialize(this, is52, Config.chart.WeekHiLoUser, Config.dashb.SelectedView);
            this.glacialList.FullRowSelect = Config.dashb.FullRowSelect;

            int i = Array.IndexOf(MENU_, Config.dashb.SelectedMenu);
            this.ComboSummary.SelectedIndex = i < 0 ? 0 : i;   // lists the summary
            this.Show();
        }

        private EgalmezaSummary summary_(string menu)
        {
            bool is52 = !Config.dashb.CustomWeek;
            switch (menu)
            {
                case "Advances": return EgalmezaSummary.esAdvances;
                case "Declines": return EgalmezaSummary.esDeclines;
                case "Unchanged": return EgalmezaSummary.esUnchanged;
                case "Watchlist": return EgalmezaSummary.esWatchlist;
                case "Week high": return is52 ? EgalmezaSummary.es52WeekHigh : EgalmezaSummary.esCustomWeekHigh;
                case "Week low": return is52 ? EgalmezaSummary.es52WeekLow : EgalmezaSummary.esCustomWeekLow;
            }
            return EgalmezaSummary.esActive;
        }

        private void refresh_()
        {
            if (this.view_ == null || this.cache_ == null || this.ComboSummary.SelectedIndex < 0)
                return;

            string menu = this.ComboSummary.SelectedItem.ToString();
            int weekhilo = Config.dashb.CustomWeek ? Config.chart.WeekHiLoUser : 52;
            Cursor cursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                List<CounterStatInfo> list = this.cache_.Get(new EgalmezaSummary[] { summary_(menu) }, weekhilo, Config.dashb.ListLimit);
                UserGridColumnList columns = this.view_.CurrentView;
                this.view_.Clear();
                for (int i = 0; i < list.Count; i++)
                    this.view_.UpdateQuotes(list[i], i + 1, columns, new ShowChartDelegate(ShowChart));

                this.Text = string.Format("Dashboard - {0} ({1})", this.cache_.ExchFolderShortName, menu);
                this.StatusLabel.Text = string.Format("{0} ticker(s), last update {1}", list.Count, this.cache_.Lastupdate.ToShortDateString());
                Config.dashb.SelectedMenu = menu;
            }
            finally
            {
                this.Cursor = cursor;
            }
        }

        private void Refresh_Click(object sender, EventArgs e)
        {
            this.refresh_();
        }

        private void Dashboard_FormClosing(object sender, FormClosingEventArgs e)
        {
            SetLocation(this);
            if (this.view_ != null)
                Config.dashb.SelectedView = this.view_.CurrentView.ToArray();
        }
    }

    /// <summary>
    /// The dashboard as the reader's menu opens it.
    /// </summary>
    public sealed class DashboardNew : Dashboard
    {
        public DashboardNew(int UserId, ICache cache)
            : base(UserId, cache)
        {
        }
    }
}
