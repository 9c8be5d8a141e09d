using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GlacialComponents.Controls;

using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// The price history of one ticker: daily, weekly and monthly bars on a tab each, latest bar
    /// first, as the quote views format them.
    /// </summary>
    public class PricesInfo : Form
    {
        private static readonly string[] COLUMNS_ = new string[] { "No.", "Date", "Open", "High", "Low", "Close", "Change", "Change(%)", "Volume" };

        private TabControl TabControlPeriod;

        public PricesInfo()
        {
            this.TabControlPeriod = new TabControl();
            this.TabControlPeriod.Dock = DockStyle.Fill;
            this.Controls.Add(this.TabControlPeriod);
            this.ClientSize = new Size(640, 420);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Reads the bars of the ticker from the cache and shows them.
        /// </summary>
        public void Execute(int UserId, ICache cache, string ticker)
        {
            Execute(UserId, ticker, string.Empty,
                cache.GetData(ticker, DataPeriod.dpDaily),
                cache.GetData(ticker, DataPeriod.dpWeekly),
                cache.GetData(ticker, DataPeriod.dpMonthly));
        }

        public void Execute(int UserId, string ticker, string name, List<_HLOCInfo> daily, List<_HLOCInfo> weekly, List<_HLOCInfo> monthly)
        {
            this.Text = string.IsNullOrEmpty(name) ? string.Format("Prices - {0}", ticker) : string.Format("Prices - {0} ({1})", ticker, name);

            QuoteViewEx format = new QuoteViewEx();
            addPage_(format, "Daily", ticker, daily);
            addPage_(format, "Weekly", ticker, weekly);
            addPage_(format, "Monthly", ticker, monthly);

            this.ShowDialog();
        }

        private void addPage_(QuoteViewEx format, string title, string ticker, List<_HLOCInfo> bars)
        {
            GlacialList list = new GlacialList();
            list.Dock = DockStyle.Fill;
            list.FullRowSelect = true;
            foreach (string c in COLUMNS_)
            {
                GLColumn column = new GLColumn(c);
                column.Width = c == "Date" ? 90 : 65;
                list.Columns.Add(column);
            }

            int count = 1;
            for (int i = bars.Count - 1; i >= 0; i--)
            {
                _HLOCInfo bar = bars[i];
                QuoteInfo quote = new QuoteInfo(ticker, bar.Date, 0, 0, 0, bar.Open, bar.High, bar.Low, bar.Close, bar.Volume, bar.Change, bar.Open_int);
                quote.Change_perc = bar.Change_perc;
                format.FormatPricesView(list, quote, count++);
            }

            TabPage page = new TabPage(string.Format("{0} ({1})", title, bars.Count));
            page.Controls.Add(list);
            this.TabControlPeriod.TabPages.Add(page);
        }
    }
}
