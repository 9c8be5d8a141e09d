/*
 * Fills a grouped ListView with the items of one or more portfolios and shows a summary of the
 * selection as a stack of title/value rows in a flow panel. Format filters the DataTable by
 * portfolio name, looks up each matching PortMaster through the PortHandler, and adds a group
 * header plus one row per item. It then shows either that portfolio's own figures or an aggregate
 * built from all matches. The alternating row colour comes from a field kept across calls, and
 * stop-gain or stop-loss hits override it. PortPanel is the row control for the summary: a title
 * label on the left and an optional value label on the right.
 */
namespace GARDETOR.UI.Component {
    using GARDETOR.Data.Financial;
    using GARDETOR.Proxy.Metabase;
    using GARDETOR.Systems;
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Needs the DataTable from the five-argument constructor before Format is called, since Format
    /// selects from dt_ directly.
    /// </summary>
    internal sealed class ItemListViewHandler {
        #region Declarations
        private ListViewEx   lv_        = null;
        private DataTable    dt_        = null;
        private PortHandler  handler_   = null;
        private FlowLayoutPanel panel_  = null;
        /// <summary>
        /// When true, items whose balance unit is zero or negative are listed as well as open ones.
        /// </summary>
        private bool isListTradeDone_   = false;
        /// <summary>
        /// Flips on every item built, so the stripe pattern carries on from the previous Format
        /// call instead of restarting.
        /// </summary>
        private bool revert             = false;
        #endregion

        #region Constructor(s)
        public ItemListViewHandler(ListViewEx lv, FlowLayoutPanel panel, PortHandler handler, bool isListTradeDone) {
            this.lv_            = lv;
            this.panel_         = panel;
            this.handler_       = handler;
            this.isListTradeDone_   = isListTradeDone;
        }
        public ItemListViewHandler(ListViewEx lv, FlowLayoutPanel panel, PortHandler handler, bool isListTradeDone, DataTable dt)
            : this(lv, panel, handler, isListTradeDone) {
            dt_ = dt;
        }
        #endregion

        #region format
        /// <summary>
        /// Passing "all" (in any letter case) selects every row whose name differs from the given
        /// text. Any other name selects rows with exactly that name.
        /// </summary>
        public void Format(string Name) {
            DataRow[] rows = null;
            // Single quotes are doubled so the name stays one string literal in the Select
            // expression. For example, O'Neil becomes O''Neil.
            string filterName = Name.Replace("'", "''");
            if (Name.ToLower() == "all") rows = dt_.Select(string.Format("name<>'{0}'", filterName));
            else rows = dt_.Select(string.Format("name='{0}'", filterName));

            // With no matching rows, the list and panel keep whatever they showed before.
            if (rows != null && rows.Length == 0) return;

            this.lv_.SuspendLayout();
            try {
                // One match shows that portfolio's own panel. Several matches accumulate totals
                // for a combined "All" panel built after the loop.
                bool singleRow  = rows.Length == 1;
                double
                    totalBalUnit    = 0,
                    totalValue      = 0,
                    totalGainLoss   = 0,
                    totalBase       = 0,
                    totalPerc       = 0;
                string forexCode    = string.Empty;

                // Only the items are cleared here. Groups added by earlier calls stay in
                // lv_.Groups.
                this.lv_.Items.Clear(); // for update
                foreach (DataRow r in rows) {
                    int MasterId    = Convert.ToInt32(r["masterid"]);
                    // The handler is indexed with this row's master id before SubItemList is read
                    // below.
                    PortMaster mtr  = handler_[MasterId];
                    if (singleRow) this.setPortInfo_(mtr);
                    else {
                        // The first portfolio's currency is kept. As soon as a different one
                        // appears, the code becomes "Mixed", and it stays "Mixed" because later
                        // comparisons never match it.
                        if (string.IsNullOrEmpty(forexCode)) forexCode = mtr.ForexCode;
                        else {
                            if (forexCode != mtr.ForexCode) forexCode = "Mixed";
                        }
                        totalBalUnit    += mtr.BalUnit;
                        totalValue      += mtr.MarketValue;
                        totalGainLoss   += mtr.TotalGainLoss;
                        // Entry and exit totals, the base of each portfolio's percentage, are
                        // summed so the overall percentage is taken on the same base. For example,
                        // two 5% portfolios give 5%.
                        totalBase       += mtr.TotalEntry + mtr.TotalExit;
                    }
                    
                    ListViewGroup lwg = this.Add(mtr);
                    foreach (PortItem item in this.handler_.SubItemList) {
                        // The stop percentages are cast to double here, and they drive the
                        // highlight logic in add_.
                        var itm = this.Add(lwg, mtr.MasterId,
                            item.Cntr_code, item.Last, item.Volume, 
                            item.BalTotal, item.LeadTime, item.GainLoss, 
                            item.GainLossPerc, (double)item.StopGainPerc, 
                            (double)item.StopLossPerc, item.Comment);
                        // Open positions (BalUnit > 0) are always listed. Closed or negative ones
                        // appear only when isListTradeDone_ is set. The item is still built either
                        // way, so the stripe toggle advances even for rows that are skipped.
                        if ((isListTradeDone_ && item.BalUnit <= 0) || item.BalUnit > 0) this.lv_.Items.Add(itm);
                    }
                }

                if (!singleRow) {
                    // This aggregate exists only to feed the summary panel. Its name and egalmeza
                    // are both "All".
                    var mtr         = new PortMaster("All", "All", forexCode, "All portfolio", DateTime.Now);
                    mtr.BalUnit     = totalBalUnit;
                    mtr.MarketValue = totalValue;
                    mtr.TotalGainLoss = totalGainLoss;
                    // A zero base gives 0% rather than dividing by zero. For example, a gain of 50
                    // on entry 1000 plus exit 0 gives 5%.
                    totalPerc       = totalBase > 0 ? 100 * totalGainLoss / totalBase : 0;
                    mtr.TotalGainLossPerc = totalPerc;
                    this.setAllPortInfo_(mtr);
                }
            }
            catch (Exception e) {
                // Any failure while filling the list is reported in a message box. The finally
                // block still resumes layout, so the list is not left suspended.
                MessageBox.Show(string.Format("Can not populate portfolio list.\nState: {0}", e.Message),
                            LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally {
                this.lv_.ResumeLayout();
                this.lv_.Refresh();
            }
        }
        /// <summary>
        /// Resets the panel to the "[no details]" rows and empties the item list.
        /// </summary>
        public void Clear() {
            this.setPortInfo_(null);
            this.lv_.Items.Clear();
        }
        #endregion

        #region set panel info
        /// <summary>
        /// A null portfolio shows placeholder rows without a gain/loss line. Otherwise a sixth row
        /// is added, labelled Loss in red when TotalGainLoss is negative and Gain in blue
        /// otherwise.
        /// </summary>
        private void setPortInfo_(PortMaster p) {
            this.panel_.SuspendLayout();
            try {
                this.panel_.Controls.Clear();
                if (p == null) {
                    this.panel_.Controls.Add(new PortPanel("Portfolio", "[no details]", Color.Blue));
                    this.panel_.Controls.Add(new PortPanel("Egalmeza", "[no details]"));
                    this.panel_.Controls.Add(new PortPanel("Currency", "[no details]"));
                    this.panel_.Controls.Add(new PortPanel("Balance unit", "[no details]", ContentAlignment.MiddleRight));
                    this.panel_.Controls.Add(new PortPanel("Total market value", "[no details]", ContentAlignment.MiddleRight));
                }
                else {
                    this.panel_.Controls.Add(new PortPanel("Portfolio", p.Name, Color.Blue));
                    this.panel_.Controls.Add(new PortPanel("Egalmeza", p.Egalmeza));
                    this.panel_.Controls.Add(new PortPanel("Currency", p.ForexCode));
                    this.panel_.Controls.Add(new PortPanel("Balance unit", p.BalUnit.ToString(AppInfo.VolFormat), ContentAlignment.MiddleRight));
                    this.panel_.Controls.Add(new PortPanel("Total market value", p.MarketValue.ToString(AppInfo.PriceFormat), ContentAlignment.MiddleRight));
                    string val = string.Format("{0} ({1}%)", p.TotalGainLoss.ToString(AppInfo.PriceFormat), p.TotalGainLossPerc.ToString(AppInfo.PercFormat));
                    if (p.TotalGainLoss < 0) this.panel_.Controls.Add(new PortPanel("Loss(%)", val, ContentAlignment.MiddleRight, Color.Red));
                    else this.panel_.Controls.Add(new PortPanel("Gain(%)", val, ContentAlignment.MiddleRight, Color.Blue));
                }
            }
            finally {
                this.panel_.ResumeLayout();
            }
        }
        /// <summary>
        /// Unlike setPortInfo_, the gain/loss colour here follows the percentage, not the amount.
        /// </summary>
        private void setAllPortInfo_(PortMaster p) {
            this.panel_.SuspendLayout();
            try {
                this.panel_.Controls.Clear();
                this.panel_.Controls.Add(new PortPanel("Portfolio", p.Name, Color.Blue));
                this.panel_.Controls.Add(new PortPanel("Egalmeza", p.Egalmeza));
                this.panel_.Controls.Add(new PortPanel("Currency", p.ForexCode));
                this.panel_.Controls.Add(new PortPanel("Balance unit", p.BalUnit.ToString(AppInfo.VolFormat), ContentAlignment.MiddleRight));
                string val = string.Empty;
                // With mixed currencies the summed market value and gain mix units. So market
                // value becomes a placeholder, and the gain row shows only the percentage.
                if (p.ForexCode.ToLower() == "mixed") {
                    this.panel_.Controls.Add(new PortPanel("Total market value", "(Mixed market)", ContentAlignment.MiddleRight));
                    val = string.Format("{0}%", p.TotalGainLossPerc.ToString(AppInfo.PercFormat));
                }
                else {
                    this.panel_.Controls.Add(new PortPanel("Total market value", p.MarketValue.ToString(AppInfo.PriceFormat), ContentAlignment.MiddleRight));
                    val = string.Format("{0} ({1}%)", p.TotalGainLoss.ToString(AppInfo.PriceFormat), p.TotalGainLossPerc.ToString(AppInfo.PercFormat));
                }
                if (p.TotalGainLossPerc < 0) this.panel_.Controls.Add(new PortPanel("Overall loss(%)", val, ContentAlignment.MiddleRight, Color.Red));
                else this.panel_.Controls.Add(new PortPanel("Overall gain(%)", val, ContentAlignment.MiddleRight, Color.Blue));
            }
            finally {
                this.panel_.ResumeLayout();
            }
        }
        #endregion

        #region Add
        /// <summary>
        /// The header reads like "Name [Egalmeza/ForexCode] (TradeCount)", and the group Name is
        /// the portfolio name.
        /// </summary>
        private ListViewGroup Add(PortMaster p) {
            string header   = string.Format("{0} [{1}/{2}] ({3})", p.Name, p.Egalmeza, p.ForexCode, p.TradeCount);
            ListViewGroup L = new ListViewGroup();
            L.Tag           = StringEx.Add(p.MasterId, ".");
            L.Name          = p.Name;
            L.Header        = header;
            this.lv_.Groups.Add(L);
            return L;
        }
        /// <summary>
        /// Builds the six visible columns: ticker, last, volume, balance total, lead time and "gain
        /// (perc%)". Stripes, tooltip and stop highlighting are then applied through add_.
        /// </summary>
        private ListViewItem Add(ListViewGroup group, int MasterId, string Ticker, double Last, double Volume,
            double BalTotal, string LeadTime, double GainLoss, double GainLossPerc, double StopGainPerc, double StopLossPerc, string Comment) {
            string pFormat          = AppInfo.PriceFormat;
            string vFormat          = AppInfo.VolFormat;
            string profitloss       = string.Format("{0} ({1}%)", GainLoss.ToString(pFormat), GainLossPerc.ToString(AppInfo.PercFormat));
            string[] row            = new string[] { Ticker, Last.ToString(pFormat), Volume.ToString(vFormat), BalTotal.ToString(pFormat), LeadTime, profitloss };
            ListViewItem itm        = new ListViewItem(row, group);
            itm.Tag                 = StringEx.Add(MasterId, ".", Ticker);
            itm                     = this.add_(itm, GainLossPerc, StopGainPerc, StopLossPerc, Comment);
            return itm;
        }
        /// <summary>
        /// Stop-gain is tested first, so an item that meets both thresholds is shown as a gain. A
        /// threshold of 0 disables that check. For example, GainLossPerc 12 with StopGainPerc 10
        /// turns light green, and the stop text goes above any comment in the tooltip.
        /// </summary>
        private ListViewItem add_(ListViewItem item, double GainLossPerc, double StopGainPerc, double StopLossPerc, string Comment) {
            string pFormat          = AppInfo.PercFormat;
            // The stripe colour is set before the stop checks, so a stop hit replaces it.
            item.BackColor          = revert ? AppInfo.AppAltRowColor : Color.Transparent;
            revert                  = !revert;
            if (!string.IsNullOrEmpty(Comment)) item.ToolTipText = StringEx.Add("Comment: ", Comment);
            else item.ToolTipText   = string.Empty;

            // Placeholder 0 becomes "gain above" or "loss below", and placeholder 1 becomes the
            // threshold in the percent format.
            string tip              = "Trade stop {0} or equal to {1}%";
            if (GainLossPerc >= StopGainPerc && StopGainPerc != 0) {
                item.BackColor      = Color.LightGreen;
                tip                 = string.Format(tip, "gain above", StopGainPerc.ToString(pFormat));
                item.ToolTipText    = string.IsNullOrEmpty(item.ToolTipText) ? tip : StringEx.Add(tip, "\n", item.ToolTipText);
            }
            else if (GainLossPerc <= StopLossPerc && StopLossPerc != 0) {
                item.BackColor      = Color.LightPink;
                tip                 = string.Format(tip, "loss below", StopLossPerc.ToString(pFormat));
                item.ToolTipText    = string.IsNullOrEmpty(item.ToolTipText) ? tip : StringEx.Add(tip, "\n", item.ToolTipText);
            }
            return item;
        }
        #endregion
    }
    /// <summary>
    /// The height is fixed at 14 pixels, and the width is sized to fit its labels.
    /// </summary>
    internal sealed class PortPanel : Panel {
        #region Declarations
        private const int height = 14;
        /// <summary>
        /// Color.Empty means the labels keep their default text colour.
        /// </summary>
        private Color color_ = Color.Empty;
        private string title_ = string.Empty;
        private string value_ = string.Empty;
        private ContentAlignment alignment_ = ContentAlignment.MiddleLeft;
        #endregion

        #region Constructor(s)
        public PortPanel(string Title, string value, Color color) {
            this.Height = height;
            this.title_ = Title;
            this.value_ = value;
            this.color_ = color;
            this.Create_();
        }
        public PortPanel(string Title, string value) {
            this.Height = height;
            this.title_ = Title;
            this.value_ = value;
            this.Create_();
        }
        public PortPanel(string Title, string value, ContentAlignment Alignment) {
            this.Height = height;
            this.title_ = Title;
            this.value_ = value;
            this.alignment_ = Alignment;
            this.Create_();
        }
        public PortPanel(string Title, string value, ContentAlignment Alignment, Color color) {
            this.Height = height;
            this.title_ = Title;
            this.value_ = value;
            this.alignment_ = Alignment;
            this.color_ = color;
            this.Create_();
        }
        /// <summary>
        /// Without a value only the title label is created, so the panel is as wide as that label.
        /// </summary>
        public PortPanel(string Title, Color color) {
            this.Height = height;
            this.title_ = Title;
            this.color_ = color;
            this.Create_();
        }
        #endregion

        #region Create_
        private void Create_() {
            // Clearing first lets Create_ run again without doubling the labels.
            this.Controls.Clear(); // for refresh
            this.Height = height;
            // create the title panel
            Label lbl1 = new Label();
            lbl1.Height = height;
            lbl1.Text = title_;
            if (color_ != Color.Empty) lbl1.ForeColor = color_;
            lbl1.Dock = DockStyle.Left;
            this.Controls.Add(lbl1);
            // The panel width starts at the title label's width, and the value label's width is
            // added when there is one.
            int width = lbl1.Width;
            // create the value panel
            if (!string.IsNullOrEmpty(value_)) {
                Label lbl2      = new Label();
                lbl2.Height     = height;
                lbl2.Text       = value_;
                lbl2.TextAlign  = alignment_;
                if (color_ != Color.Empty) lbl2.ForeColor = color_;
                lbl2.Left       = lbl1.Left + lbl1.Width;
                // Widens the value label by 15 pixels past its default width to leave room for
                // formatted numbers.
                lbl2.Width      += 15;
                lbl2.Dock       = DockStyle.Right;
                this.Controls.Add(lbl2);
                width           += lbl2.Width;
            }

            this.Width = width;
        }
        #endregion
    }
}
