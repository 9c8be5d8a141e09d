using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GlacialComponents.Controls;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Financial
{
    /// <summary>
    /// Dialog with the price history of one ticker: daily, weekly and monthly bars on three pages,
    /// newest first, each row as QuoteViewEx.FormatPricesView lays it out.
    /// </summary>
    public class PricesInfo : Form
    {
        private readonly TabControl pages_ = new TabControl();

        public PricesInfo()
        {
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 420);
            MinimizeBox = false;
            pages_.Dock = DockStyle.Fill;
            Controls.Add(pages_);
        }

        /// <summary>
        /// Reads the three periods from the cache, then shows them.
        /// </summary>
        public void Execute(int UserId, ICache Cache, string Ticker)
        {
            Execute(UserId, Ticker, string.Empty, Cache.GetData(Ticker, DataPeriod.dpDaily),
                Cache.GetData(Ticker, DataPeriod.dpWeekly), Cache.GetData(Ticker, DataPeriod.dpMonthly));
        }

        public void Execute(int UserId, string Ticker, string Name, List<_HLOCInfo> Daily, List<_HLOCInfo> Weekly, List<_HLOCInfo> Monthly)
        {
            Text = string.IsNullOrEmpty(Name) ? Ticker + " prices" : Ticker + " - " + Name + " prices";
            QuoteViewEx view = new QuoteViewEx();
            addPage_(view, Ticker, "Daily", Daily);
            addPage_(view, Ticker, "Weekly", Weekly);
            addPage_(view, Ticker, "Monthly", Monthly);
            ShowDialog();
        }

        private void addPage_(QuoteViewEx view, string Ticker, string Title, List<_HLOCInfo> Data)
        {
            GlacialList list = new GlacialList();
            list.Dock = DockStyle.Fill;
            list.AlternatingColors = true;
            list.AlternateBackground = AppInfo.AppAltRowColor;
            list.Columns.Add("No", 40);
            list.Columns.Add("Date", 80);
            foreach (string name in new string[] { "Open", "High", "Low", "Close", "Chg", "Chg(%)", "Volume" })
            {
                GLColumn col = new GLColumn(name);
                col.Width = 70;
                col.TextAlignment = ContentAlignment.MiddleRight;
                col.NumericSort = true;
                list.Columns.Add(col);
            }
            list.Columns[0].NumericSort = true;
            list.Columns[1].NumericSort = false;

            int count = 1;
            if (Data != null)
                for (int i = Data.Count - 1; i >= 0; i--)
                {
                    _HLOCInfo bar = Data[i];
                    double change = i > 0 ? bar.Close - Data[i - 1].Close : 0;
                    view.FormatPricesView(list, new QuoteInfo(Ticker, bar.Date, 0, 0, 0, bar.Open, bar.High, bar.Low, bar.Close, bar.Volume, change, bar.Open_int), count++);
                }

            TabPage page = new TabPage(Title);
            page.Controls.Add(list);
            pages_.TabPages.Add(page);
        }
    }
}
