/*
 * Base form for financial views that carries the user id, the shared cache and a local
 * configuration, and passes chart requests to subscribers through QViewExChartButton_Click.
 * GetLocation and SetLocation restore and store window bounds as a semicolon-separated
 * X;Y;Width;Height string. The grid handlers react to clicks on button columns by opening quote
 * information, price history or a chart for the row's counter.
 */
using System;
using System.Windows.Forms;
using GARDETOR.Systems;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Server.Financial;
using GARDETOR.Proxy.Financial;

namespace GARDETOR.UI.Financial
{
	public class BaseViewFormEx : Form
	{

        #region event's
        /// <summary>
        /// ShowChart and the "_chart_" button both raise the same event with the egalmeza short
        /// name and a CounterInfo.
        /// </summary>
        public delegate void ShowChartDelegate(int FolderId, string FolderShortName, string ticker);
        public delegate void QViewExChartButtonHandler(string Egalmeza, CounterInfo cinfo);
        /// <summary>
        /// Backing delegate for the event, invoked directly by ShowChart and gridView_CellClick; it
        /// is null while nobody is subscribed.
        /// </summary>
        private QViewExChartButtonHandler eventqviewexchart;
        public event QViewExChartButtonHandler QViewExChartButton_Click
        {
            add { eventqviewexchart += value; }
            remove { eventqviewexchart -= value; }
        }
        public void ShowChart(int FolderId, string FolderShortName, string ticker)
        {
            // With no subscribers the request is dropped silently.
            if (eventqviewexchart != null)
                eventqviewexchart(FolderShortName, new CounterInfo(FolderId, ticker));
        }
        #endregion
        
        #region Delcaration
		protected DataGridViewEx gridView;        
        protected GlacialListEx glacialList;
        protected ICache cache_;
		private LocalConfig config_ = new LocalConfig();
		private int userid_;

		#endregion

		#region Constructor

		public BaseViewFormEx()
		{ }

		public BaseViewFormEx(int UserId, ICache cache)
		{
			this.userid_ = UserId;
            this.cache_ = cache;
		}

		#endregion

		#region Protected protocol(s);
		protected void GetLocation(Form form)
		{
			// Starts empty, so forms of any other type leave their bounds untouched.
			string[] values = new string[0]; ;
			// Every recognised form type reads the same dashb.Position setting.
			if (form is DashboardNew)
				values = Config.dashb.Position.Split(';');
            else if (form is DashboardNew)
                values = Config.dashb.Position.Split(';');
            else if (form is EodDownload)
                values = Config.dashb.Position.Split(';');

			// An empty Position still splits into one element, so it falls through to the defaults
			// below.
			if (values.Length > 0)
			{
                // Only exactly four parts are read as X;Y;Width;Height, e.g. "10;20;800;600". Any
                // other count gives location (1,1) and a 400 by 400 size, and Convert.ToInt16
                // throws on a non-numeric part.
                form.Location = values.Length == 4 ? new System.Drawing.Point(
                                Convert.ToInt16(values[0]), Convert.ToInt16(values[1])) : new System.Drawing.Point(1, 1);
				form.Width = values.Length == 4 ? Convert.ToInt16(values[2]) : 400;
                form.Height = values.Length == 4 ? Convert.ToInt16(values[3]) : 400;
			}
		}

		protected void SetLocation(Form form)
		{
			// Stores bounds in the same X;Y;Width;Height order that GetLocation parses.
			string value = StringEx.Add(form.Location.X, ";",form.Location.Y,
				";", form.Width, ";", form.Height);
			// Each recognised form type writes to the same dashb.Position, and other forms are not
			// saved.
			if (form is DashboardNew)
                Config.dashb.Position = value;
            else if (form is DashboardNew)
                Config.dashb.Position = value;
            else if (form is EodDownload)
                Config.dashb.Position = value;

		}

        protected LocalConfig Config { get { return this.config_; } }

        #endregion

		#region ViewForm
		protected int UserId { get { return this.userid_; } }
		#endregion

		#region EventHandler(s);
		/// <summary>
		/// Handles the grid's DataError event; the cell is found on the sending grid by column
		/// index, then row index.
		/// </summary>
		protected virtual void gridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			//this is to capture error when user supply the wrong data type of a cell
			DataGridViewCell cell = (sender as DataGridViewEx)[e.ColumnIndex, e.RowIndex];
            if (cell.GetType() == typeof(bool))
                cell.Value = false;
            else if (cell.GetType() == typeof(string))
                cell.Value = string.Empty;
            else if (cell.GetType() == typeof(Int32))
                cell.Value = 0;
            else if (cell.GetType() == typeof(byte))
                cell.Value = 0;
            else if (cell.GetType() == typeof(DateTime))
                cell.Value = DateTime.MinValue;
		}

		protected virtual void gridView_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			int rowIndex = e.RowIndex;
			int colIndex = e.ColumnIndex;

			// A row or column index of -1 means a header was clicked, which has no data cell to
			// act on.
			if (colIndex == -1)
				return;
			if (rowIndex == -1)
				return;

			// The column's cell template decides whether this is a button column, and its Value
			// text selects the action.
			DataGridViewCell item = this.gridView.Columns[colIndex].CellTemplate;

			if (item is DataGridViewButtonCell)
			{
				// The counter is read from the row's cell in the column named after
				// PriceE.counter.
				string counter = this.gridView.Rows[rowIndex].Cells[PriceE.counter.ToString()].Value.ToString();
				if (item.Value.ToString() == "_info_")
				{
                    if (cache_.isOnline)//to prevent desktop (freeware) to view3 it
                    {
                        QuotesInfo frm = new QuotesInfo();
                        // Each dialog is disposed in finally, so it is released even if Execute
                        // throws.
                        try
                        {
                            frm.Execute(counter);
                        }
                        finally
                        {
                            frm.Dispose();
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Information unavailable for desktop (freeware) version.", GARDETOR.Proxy.Metabase.LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
				}
                else if (item.Value.ToString() == "_price_")
				{
					PricesInfo frm = new PricesInfo();
					try
					{
						// Price history also needs the user id and the cache, not just the
						// counter.
						frm.Execute(UserId, cache_, counter);
					}
					finally
					{
						frm.Dispose();
					}
				}
                else if (item.Value.ToString() == "_chart_")
                {
                    if (eventqviewexchart != null)
                    {
                        // Uses the cache's current folder, so the chart opens for whatever
                        // egalmeza the cache has selected.
                        string exch = cache_.GetFolderShortName(cache_.FolderId);
                        eventqviewexchart(exch, new CounterInfo(cache_.FolderId, counter));
                    }
                }
			}
		}
		#endregion

	}

}
