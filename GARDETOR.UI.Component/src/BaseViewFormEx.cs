/*
 * A Windows Forms base form that reacts to clicks on button columns of a grid by reading the
 * clicked row's counter and then showing a quotes dialog, showing a prices dialog or raising a
 * chart event. The two-argument constructor stores the user id, cache and folder id that the click
 * handler relies on. With the parameterless constructor cache_ stays null.
 */
using System;
using GARDETOR.Proxy.Financial;
using System.Windows.Forms;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Controls;

namespace GARDETOR.UI.Component
{
    public class BaseViewFormEx : System.Windows.Forms.Form
    {
        protected DataGridViewEx gridView;
        protected ICache cache_;

        private int userid_;
        private int folderid_;
        private LocalConfig config_ = new LocalConfig();

        public BaseViewFormEx() 
        {

        }

        public BaseViewFormEx(int UserId, ICache cache)
        {
            userid_ = UserId;
            this.cache_ = cache;
            // The folder id is copied once here, so the handler keeps using this value even if the
            // cache's folder id changes later.
            folderid_ = cache.FolderId;
        }

        protected LocalConfig Config
        {
            get
            {
                return config_;
            }
        }

        protected int UserId
        {
            get
            {
                return userid_;
            }
        }

        public delegate void QViewExChartButtonHandler(string Egalmeza, CounterInfo cinfo);
        public event QViewExChartButtonHandler QViewExChartButton_Click;

        protected void gridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int rowidx = e.RowIndex;
            int colidx = e.ColumnIndex;

            // Index -1 means the row header column, and returning here avoids indexing Columns
            // with -1.
            if (colidx == -1)
                return;

            // The action comes from the column's template value, not from the clicked cell, so
            // each button column has one fixed action.
            DataGridViewCell dc = gridView.Columns[colidx].CellTemplate;
            if (dc is DataGridViewButtonCell)
            {
                // Row -1 is the column header, so a header click on a button column does nothing.
                if (rowidx == -1)
                    return;

                String counter = gridView.Rows[rowidx].Cells[PriceE.counter.ToString()].Value.ToString();
                if (dc.Value.ToString() == "info")
                {
                    if (cache_.isOnline)
                    {
                        using (QuotesInfo dlg = new QuotesInfo())
                        {
                            dlg.Execute(counter);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Information unavailable for desktop (freeware) version.", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else if (dc.Value.ToString() == "price")
                {
                    using (PricesInfo dlg = new PricesInfo())
                    {
                        dlg.Execute(this.UserId, cache_, counter);
                    }
                }
                else if (dc.Value.ToString() == "chart")
                {
                    // The event is raised only if someone has subscribed. It passes the folder's
                    // short name and the clicked counter.
                    if (QViewExChartButton_Click != null)
                    {
                        String shortname = cache_.GetFolderShortName(folderid_);
                        QViewExChartButton_Click(shortname, new CounterInfo(folderid_, counter));
                    }
                }
            }
        }
    }
}
