/*
 * Builds and maintains the rows of a details-mode portfolio list. The constructor sets up four
 * columns on a supplied ListViewEx, Create turns one portfolio's figures into a row, and Update
 * replaces a row in place by building a new one through Create. Every row passes through assign_,
 * which shades alternate rows and overrides the colour and tooltip when the shown gain/loss
 * percentage crosses configured levels. The GainLossView setting picks the overall or the lowest
 * percentage for both the column header and the value. Clear reloads those settings, while the
 * headers are set only in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Controls;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component {
  /// <summary>
  /// ListView to handle business domain objects based on Portfolio
  /// </summary>
  internal sealed class PortfolioListView {
    /// <summary>
    /// The target list stays null with the parameterless constructor until the ListView setter
    /// assigns it, and Update uses it without a null check.
    /// </summary>
    private ListViewEx lv_ = null;
    /// <summary>
    /// Alternation flag toggled for every row styled by assign_, so the shading follows the order
    /// rows are created, Update included, not their position in the list.
    /// </summary>
    private bool revert = false;

    private LocalConfig config_ = new LocalConfig();

    /// <summary>
    /// Must call Listview
    /// </summary>
    public PortfolioListView() {
    }
    /// <summary>
    /// Constructor
    /// </summary>
    public PortfolioListView(ListViewEx lv) {
      this.lv_ = lv;
      // Layout is suspended while the columns are rebuilt, and the finally block resumes it even
      // if a step throws.
      this.lv_.SuspendLayout();
      try {
        lv.Dock = DockStyle.Fill;
        lv.Visible = true;
        lv.ShowItemToolTips = true;

        lv.Items.Clear();
        lv.Columns.Clear();

        lv.View = View.Details;
        lv.Sorting = SortOrder.Ascending;
        lv.FullRowSelect = true;
        lv.Columns.Add("Name", 85, HorizontalAlignment.Left);

        if (config_.portfolio.GainLossView == "O") {
          lv.Columns.Add("GL%(Overall)", 60, HorizontalAlignment.Right);
        } else {
          lv.Columns.Add("GL%(Lowest)", 60, HorizontalAlignment.Right);
        }
        lv.Columns.Add("LeadTime", 55, HorizontalAlignment.Right);
        lv.Columns.Add("Count", 45, HorizontalAlignment.Right);
      } finally {
        this.lv_.ResumeLayout();
      }
    }

    public ListViewEx ListView {
      set { this.lv_ = value; }
    }

    /// <summary>
    /// Clear it!
    /// </summary>
    public void Clear() {
      this.config_.Reload();
      if (this.lv_ != null) {
        this.lv_.Items.Clear();
      }
    }

    /// <summary>
    /// Create a ListViewItem
    /// </summary>
    public ListViewItem Create(int MasterId,
                               string PortName,
                               double LowestGLperc,        //lowest GL percentage in the portfolio
                               double TotalGLperc,         //total portfolio GL percentage
                               string LeadTime,
                               int Count,
                               string Comment) {

      string priceFormat = AppInfo.PriceFormat;
      string volFormat = AppInfo.VolFormat;
      // The same "O" test as the header decides which percentage is shown and later passed to
      // assign_ for the threshold checks; any other value means the lowest percentage.
      string gainLossPerc = (this.config_.portfolio.GainLossView == "O") ? TotalGLperc.ToString(AppInfo.PercFormat) + "%" : LowestGLperc.ToString(AppInfo.PercFormat) + "%";

      string[] items = { PortName,
                         gainLossPerc,
                         LeadTime,
                         Count.ToString()};

      //the tag will uses the MASTERID..
      ListViewItem lvi = new ListViewItem(items);
      // The master id is kept in Tag as a string, so readers of Tag must parse it back.
      lvi.Tag = MasterId.ToString();
      lvi = this.assign_(lvi, (this.config_.portfolio.GainLossView == "O") ? TotalGLperc : LowestGLperc, Comment);       //alert if GL is within the set GainLoss
      return lvi;
    }
    /// <summary>
    /// Alter an existing ListViewItem
    /// </summary>
    public void Update(int Index,
                               int MasterId,
                               string PortName,
                               double LowestGLperc,
                               double TotalGLperc,
                               string LeadTime,
                               int Count,
                               string Comment) {
      // The replacement is built first, then RemoveAt and Insert at the same Index keep the row's
      // position; an Index out of range makes RemoveAt throw.
      ListViewItem lvi = this.Create(MasterId, PortName, LowestGLperc, TotalGLperc, LeadTime, Count, Comment);
      this.lv_.Items.RemoveAt(Index);
      this.lv_.Items.Insert(Index, lvi);
    }


    private ListViewItem assign_(ListViewItem item, double GainLossPerc, string Comment) {
      string perc = AppInfo.PercFormat;
      ListViewItem lvi = item;

      //-------------------------
      //change row color       
      lvi.BackColor = this.revert ? AppInfo.AppAltRowColor : Color.Transparent;
      this.revert = !this.revert;

      //-------------------------
      //set tip
      if (!string.IsNullOrEmpty(Comment)) {
        lvi.ToolTipText = "Comment: " + Comment;
      } else {
        lvi.ToolTipText = string.Empty;
      }

      //--------------------------
      //overide color , update tip
      String msg = "Portfolio overall {0} or equal to {1}%";
      // Gain is tested first, so a value meeting both levels gets the gain style, and a level of
      // zero disables its check. With GainPercLevel 10 and a value of 12.5, the row turns
      // LightSkyBlue and the gain message becomes the tooltip's first line, above any comment.
      if (GainLossPerc >= this.config_.portfolio.GainPercLevel && this.config_.portfolio.GainPercLevel != 0) {
        lvi.BackColor = Color.LightSkyBlue;
        msg = String.Format(msg, "gain above", this.config_.portfolio.GainPercLevel.ToString(perc));
        lvi.ToolTipText = !string.IsNullOrEmpty(lvi.ToolTipText) ? msg + "\n" + lvi.ToolTipText : msg;
      } else if (GainLossPerc <= this.config_.portfolio.LossPercLevel && this.config_.portfolio.LossPercLevel != 0) {
        // This replaces the alternating colour set above, for example for a value of -8 against a
        // LossPercLevel of -5.
        lvi.BackColor = Color.LightSalmon;
        msg = String.Format(msg, "loss below", this.config_.portfolio.LossPercLevel.ToString(perc));
        lvi.ToolTipText = !string.IsNullOrEmpty(lvi.ToolTipText) ? msg + "\n" + lvi.ToolTipText : msg;
      }
      return lvi;
    }
  }
}
