using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// Dashboard summary window: one market summary of the cache (active, advances, declines,
    /// unchanged, 52-week or custom-week highs and lows, watchlist) listed in a GlacialViewEx grid
    /// whose info, price and chart buttons open their dialogs or raise QViewExChartButton_Click.
    /// Placement, columns, summary and list length come from the dashboard settings.
    /// </summary>
    public class DashboardNew : BaseViewFormEx
    {
        private readonly ComboBox summaryComboBox_ = new ComboBox();
        private readonly ToolStrip toolStrip_ = new ToolStrip();
        private GlacialViewEx view_;

        private static readonly EgalmezaSummary[] summaries_ = new EgalmezaSummary[] {
            EgalmezaSummary.esWatchlist, EgalmezaSummary.esActive, EgalmezaSummary.esAdvances, EgalmezaSummary.esDeclines,
            EgalmezaSummary.esUnchanged, EgalmezaSummary.es52WeekHigh, EgalmezaSummary.es52WeekLow,
            EgalmezaSummary.esCustomWeekHigh, EgalmezaSummary.esCustomWeekLow };

        public DashboardNew(int UserId, ICache cache)
            : base(UserId, cache)
        {
            Text = "Dashboard summary";
            ShowInTaskbar = false;
            glacialList = new GlacialListEx(this, ShowChart);
            glacialList.Dock = DockStyle.Fill;
            glacialList.FullRowSelect = Config.dashb.FullRowSelect;
            glacialList.ImageList = null;

            summaryComboBox_.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (EgalmezaSummary es in summaries_)
                summaryComboBox_.Items.Add(es);
            ToolStripButton refresh = new ToolStripButton("Refresh");
            refresh.Click += delegate { Refresh(); };
            toolStrip_.Items.Add(new ToolStripLabel("Summary:"));
            toolStrip_.Items.Add(new ToolStripControlHost(summaryComboBox_));
            toolStrip_.Items.Add(refresh);

            Controls.Add(glacialList);
            Controls.Add(toolStrip_);
            FormClosing += delegate { SetLocation(this); Config.dashb.SelectedView = currentView_(); };
        }

        /// <summary>
        /// The cache listed; a new one is listed at once.
        /// </summary>
        public ICache Cache
        {
            get { return cache_; }
            set
            {
                cache_ = value;
                if (view_ != null)
                {
                    view_.Cache = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Places the window where it was last closed, builds the columns and lists the saved
        /// summary.
        /// </summary>
        public void Execute(AppMode mode)
        {
            GetLocation(this);
            view_ = new GlacialViewEx(UserId, cache_ != null && cache_.isOnline, cache_, glacialList);
            glacialList.View = view_;
            view_.Initialize(this, !Config.dashb.CustomWeek, Config.chart.WeekHiLoUser, Config.dashb.SelectedView);

            int selected = 0;
            for (int i = 0; i < summaries_.Length; i++)
                if (summaries_[i].ToString() == Config.dashb.SelectedMenu)
                    selected = i;
            summaryComboBox_.SelectedIndex = selected;
            summaryComboBox_.SelectedIndexChanged += delegate
            {
                Config.dashb.SelectedMenu = summaries_[summaryComboBox_.SelectedIndex].ToString();
                Refresh();
            };
            Show();
            Refresh();
        }

        /// <summary>
        /// Lists the chosen summary again from the cache.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            if (view_ == null || cache_ == null || summaryComboBox_.SelectedIndex < 0) return;
            Cursor = Cursors.WaitCursor;
            glacialList.SuspendLayout();
            try
            {
                view_.Clear();
                EgalmezaSummary es = summaries_[summaryComboBox_.SelectedIndex];
                List<CounterStatInfo> list = cache_.Get(new EgalmezaSummary[] { es }, Config.chart.WeekHiLoUser, Config.dashb.ListLimit);
                UserGridColumnList columns = view_.CurrentView;
                int count = 1;
                foreach (CounterStatInfo info in list)
                    view_.UpdateQuotes(info, count++, columns, ShowChart);
                Text = StringEx.Add("Dashboard summary - ", cache_.ExchFolderShortName, " (", list.Count, ")");
            }
            finally
            {
                glacialList.ResumeLayout();
                glacialList.Invalidate();
                Cursor = Cursors.Default;
            }
        }

        private string[] currentView_()
        {
            UserGridColumnList view = view_ == null ? new UserGridColumnList(string.Empty) : view_.CurrentView;
            string[] names = new string[view.List.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = view.List[i].ColumnName;
            return names;
        }
    }
}
