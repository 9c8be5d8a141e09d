/*
 * A WinForms strip lets the user choose a market filter and then a counter, either from a
 * drop-down or by typing a stock number, and reports each choice through three events.
 * Construction only builds the child controls, so Initialize must be called next: it takes the
 * user id and cache, fills the filter list and wires the handlers. Each filter item's value holds
 * a board and a market separated by a comma. Choosing a filter rebuilds the counter list in
 * initCounterList_ and raises Filter_Selected. Choosing a counter raises Counter_Selected, and
 * Enter in the text box raises Stock_noKeyPress with the result of the CounterInfo lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.UI.Financial;

namespace GARDETOR.UI.Component
{
	public class FilterControl : UserControl
	{
		/// <summary>
		/// Carries the board and market parsed from the filter value, plus the counter list as
		/// rebuilt for that filter.
		/// </summary>
		public delegate void Filter_SelectedDelegate(string Board, string Market, string[] Counters);
		public delegate void Stock_noKeyPressDelegate(String Counter);
		public delegate void Counter_SelectedDelegate(string Cntr_code);

		private TextBox Stock_noTextBox;
		private Label CounterStockLabel;
		private ComboBox CounterComboBox;
		private Label CounterLabel;
		private ComboBox FilterComboBox;
		private Label FilterTypeLabel;
		///<summary>
		/// Required designer variable.
		///</summary>
		private System.ComponentModel.Container components = null;

		private int userid_;
		private GlacialViewEx quotesEx_;
		private ICache cache_;

		private Filter_SelectedDelegate filter_Selected_;
		private Stock_noKeyPressDelegate stock_noKeyPress_;
		private Counter_SelectedDelegate counter_Selected_;
		/// <summary>
		/// Source of the custom entries that are appended when board "S" is listed.
		/// </summary>
		private AScanSettings stockscan = new AScanSettings();
		
		public FilterControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Stock_noTextBox = new System.Windows.Forms.TextBox();
			this.CounterStockLabel = new System.Windows.Forms.Label();
			this.CounterComboBox = new System.Windows.Forms.ComboBox();
			this.CounterLabel = new System.Windows.Forms.Label();
			this.FilterComboBox = new System.Windows.Forms.ComboBox();
			this.FilterTypeLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Stock_noTextBox
			// 
			this.Stock_noTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.Stock_noTextBox.Location = new System.Drawing.Point(506, 4);
			this.Stock_noTextBox.Name = "Stock_noTextBox";
			this.Stock_noTextBox.TabIndex = 18;
			this.Stock_noTextBox.Text = "";
			// 
			// CounterStockLabel
			// 
			this.CounterStockLabel.AutoSize = true;
			this.CounterStockLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CounterStockLabel.Location = new System.Drawing.Point(381, 6);
			this.CounterStockLabel.Name = "CounterStockLabel";
			this.CounterStockLabel.Size = new System.Drawing.Size(117, 16);
			this.CounterStockLabel.TabIndex = 17;
			this.CounterStockLabel.Text = "OR Counter/Stock No.";
			// 
			// CounterComboBox
			// 
			this.CounterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CounterComboBox.Location = new System.Drawing.Point(242, 4);
			this.CounterComboBox.MaxDropDownItems = 20;
			this.CounterComboBox.Name = "CounterComboBox";
			this.CounterComboBox.Size = new System.Drawing.Size(130, 21);
			this.CounterComboBox.TabIndex = 15;
			// 
			// CounterLabel
			// 
			this.CounterLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CounterLabel.Location = new System.Drawing.Point(188, 6);
			this.CounterLabel.Name = "CounterLabel";
			this.CounterLabel.Size = new System.Drawing.Size(54, 16);
			this.CounterLabel.TabIndex = 14;
			this.CounterLabel.Text = "Counter";
			// 
			// FilterComboBox
			// 
			this.FilterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FilterComboBox.Items.AddRange(new object[] {
																"All BURSA",
																"BURSA MainBoard",
																"BURSA 2ndBoard",
																"MESDAQ"});
			this.FilterComboBox.Location = new System.Drawing.Point(64, 4);
			this.FilterComboBox.MaxDropDownItems = 20;
			this.FilterComboBox.Name = "FilterComboBox";
			this.FilterComboBox.Size = new System.Drawing.Size(121, 21);
			this.FilterComboBox.TabIndex = 13;
			// 
			// FilterTypeLabel
			// 
			this.FilterTypeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.FilterTypeLabel.Location = new System.Drawing.Point(8, 7);
			this.FilterTypeLabel.Name = "FilterTypeLabel";
			this.FilterTypeLabel.Size = new System.Drawing.Size(50, 15);
			this.FilterTypeLabel.TabIndex = 12;
			this.FilterTypeLabel.Text = "Filter";
			// 
			// FilterControl
			// 
			this.Controls.Add(this.Stock_noTextBox);
			this.Controls.Add(this.CounterStockLabel);
			this.Controls.Add(this.CounterComboBox);
			this.Controls.Add(this.CounterLabel);
			this.Controls.Add(this.FilterComboBox);
			this.Controls.Add(this.FilterTypeLabel);
			this.Name = "FilterControl";
			this.Size = new System.Drawing.Size(608, 28);
			this.ResumeLayout(false);
		}//This method is called by the constructor.
		#endregion
		
		#region Initialization
		public void Initialize(int userid, int usertype, ICache cache)
		{
			userid_ = userid;
			cache_ = cache;
			// Online sessions build their cache from the user id and type alone, while offline
			// sessions also pass the cache's exchange folder.
			quotesEx_ = new GlacialViewEx(userid_, cache_.isOnline, cache_.isOnline ? GARDETOR.UI.Financial.CacheFactory.Create(userid, (GARDETOR.Data.Financial.UserType)usertype) : GARDETOR.UI.Financial.CacheFactory.Create(userid, (GARDETOR.Data.Financial.UserType)usertype, cache_.ExchFolder));

            ArrayList filters = cache.GetFilters();
            FilterComboBox.Items.Clear();
            foreach (string filter in filters)
            {
                string[] parts = filter.Split(new Char[] { ';' });
                // Each filter string must hold "text;value", because parts[1] becomes the item
                // value that ComboBox_SelectedIndexChanged later splits on ','.
                FilterComboBox.Items.Add(new ListItem(parts[0], parts[1]));
            }

			// This handler is wired before the default selection below, so that selection already
			// rebuilds the counter list and raises Filter_Selected.
			this.FilterComboBox.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectedIndexChanged);

            if (LocalConfig.isValidated)
            {
                // With four filters, a validated configuration selects index 2 and any other
                // selects index 3, the last one.
                FilterComboBox.SelectedIndex = FilterComboBox.Items.Count - 2;
            }
            else
            {
                FilterComboBox.SelectedIndex = FilterComboBox.Items.Count - 1;
            }

			// Wired only after the default filter is chosen, so the first counter selection made
			// during Initialize does not raise Counter_Selected.
			this.CounterComboBox.SelectedIndexChanged += new System.EventHandler(this.CounterComboBox_SelectedIndexChanged);
			this.Stock_noTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Stock_noTextBox_KeyPress);
			Stock_noTextBox.Focus();
		}
		
		public event Filter_SelectedDelegate Filter_Selected
		{ 
			add { filter_Selected_ += value; }
			remove 	{ filter_Selected_ -= value; }
		}
		
		private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			string newFilter = ((ListItem)FilterComboBox.Items[FilterComboBox.SelectedIndex]).Value;

            if (string.IsNullOrEmpty(newFilter))
            {
                MessageBox.Show("Filter type not supported", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A value such as "A,B" gives board "A" and market "B"; a value without a comma has no
            // strarray[1] and throws here.
            String[] strarray = newFilter.Split(new char[] { ',' });

			initCounterList_(userid_, (EgalmezaId)1, strarray[0], strarray[1], string.Empty);

			if (filter_Selected_ != null) 
			{				
				filter_Selected_(strarray[0], strarray[1], Counters);
			}				
		}

		/// <summary>
		/// Returns false only when building or selecting the list throws, after the error has been
		/// shown to the user. An empty PreSelectedValue selects the first item, and a non-empty one
		/// is added if absent and then selected.
		/// </summary>
		private bool initCounterList_(int UserId, EgalmezaId id, string Board_cat, string Market_cat, string PreSelectedValue)
		{
			//Rebuilt the CounterComboBox
			bool ret = true;
			CounterComboBox.Items.Clear();

			try
			{
                // Board "S" lists index names from cache_.GetIndexes() instead of tickers. Only entries
                // before the first name containing "--" are listed, then a separator, then the ';'
                // separated custom entries from the scan settings.
                if (Board_cat == "S")
                {
                    List<CounterInfo> stat_list = cache_.GetIndexes();
                    for (int i = 0; i < stat_list.Count; i++)
                    {
                        // The first index name containing "--" ends the list, so later names never
                        // appear.
                        if (stat_list[i].Counter.IndexOf("--") >= 0)
                            break;
                        CounterComboBox.Items.Add(stat_list[i].Counter);
                    }
                    
                    //add the custom index here.
                    stat_list.Sort();
                    CounterComboBox.Items.Add("---------");
					string customIndex = stockscan.GetData("default", "ScanData");
					if (!string.IsNullOrEmpty(customIndex))
					{
						// A trailing ';' in the stored data would add an empty item.
						string[] parts = customIndex.Split(new char[] { ';' });
						for (int j = 0; j < parts.Length; j++)
						{
							CounterComboBox.Items.Add(parts[j]);
						}
					}

                }
                else
                {
                    EgalmezaInfo exInfo = new EgalmezaInfo(id, Board_cat, Market_cat);
                    // For any board other than "S" the full ticker list from the cache is shown;
                    // entries containing "--" become separator lines instead of ending the list.
                    List<CounterInfo> stock_list = cache_.Tickers;
                    for (int i = 0; i < stock_list.Count; i++)
                    {
                        if (stock_list[i].Counter.IndexOf("--") >= 0)
                            CounterComboBox.Items.Add("---------");
                        else
                            CounterComboBox.Items.Add(stock_list[i].Counter);
                    }
                }

                // Stops before SelectedIndex is set, since index 0 does not exist in an empty
                // list.
                if (PreSelectedValue == "" && CounterComboBox.Items.Count == 0)
                {
                    return true;
                }

				if(PreSelectedValue == "")
				{
					// Once the handler is wired, this selection raises Counter_Selected for the
					// first item.
					CounterComboBox.SelectedIndex = 0;
				}
				else
				{
					FilterComboBox.SelectedText = PreSelectedValue;
					if (CounterComboBox.Items.IndexOf(PreSelectedValue) < 0)
						CounterComboBox.Items.Add(PreSelectedValue);
					int intPos = CounterComboBox.Items.IndexOf(PreSelectedValue);
					CounterComboBox.SelectedIndex = intPos;
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Counter List Interruption\nState: " + e.Message.ToString(), LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				ret = false;
			}
			return ret;
		}
		
		public event Stock_noKeyPressDelegate Stock_noKeyPress 
		{ 
			add { stock_noKeyPress_ += value; }
			remove	{ stock_noKeyPress_ -= value; }
		}

		private void Stock_noTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter key pressed
			if (e.KeyChar == (char)Keys.Enter && stock_noKeyPress_ != null) 
			{
				// Reading CounterInfo has side effects: it clears the text box and may rebuild and
				// reselect the counter list.
				stock_noKeyPress_(CounterInfo.Counter);
			}
		}
		
		public void FocusTextBox()
		{
			Stock_noTextBox.Focus();
		}

		public void Reset()
		{
			// Filters come back only from the cache through Initialize, so FilterValue and
			// Selected need a fresh selection after this.
			FilterComboBox.Items.Clear();
			CounterComboBox.Items.Clear();
			Stock_noTextBox.Text = string.Empty;
		}
		
		public string[] Counters
		{
			get 
			{ 
				// Returns a snapshot in display order, separator lines included.
				string[] ret = new string[CounterComboBox.Items.Count];
				for (int i = 0; i < ret.Length; i++) 
				{
					ret[i] = CounterComboBox.Items[i].ToString();
				}
				return ret;
			}
		}
		
		public string Selected
		{
			// Requires a current selection; with SelectedIndex at -1 the indexer throws.
			get { return CounterComboBox.Items[CounterComboBox.SelectedIndex].ToString(); }
			set
			{
				// An unknown value is appended first so that it can still be selected; either way
				// a change of index raises Counter_Selected.
				if (CounterComboBox.Items.IndexOf(value) > -1) 
				{
					CounterComboBox.SelectedIndex = CounterComboBox.Items.IndexOf(value);
				}
				else
				{
					CounterComboBox.Items.Add(value);
					CounterComboBox.SelectedIndex = CounterComboBox.Items.IndexOf(value);
				}
				Stock_noTextBox.Focus();
			}
		}
		
		public CounterInfo CounterInfo
		{
			get 
			{ 
				CounterInfo ret = null;
				
				// Typed text takes priority over the drop-down selection and is trimmed and
				// uppercased before the lookup.
				string stock_no = Stock_noTextBox.Text.ToUpper().Trim();
				
				if (stock_no != "")
				{			
					// The box is cleared before the lookup, so an invalid entry is also wiped.
					Stock_noTextBox.Text = string.Empty;
                    ret = cache_.GetCounterInfo(stock_no);
                    // An empty Counter marks an unknown stock number; that object is still
                    // returned to the caller.
                    if (string.IsNullOrEmpty(ret.Counter))
					{
						MessageBox.Show("Invalid stock no. entered", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
						Stock_noTextBox.Focus();
						return ret;												
					}
				    string newFilter = ((ListItem)FilterComboBox.Items[FilterComboBox.SelectedIndex]).Value;
                    String[] strarray = newFilter.Split(new char[] { ',' });
					// Rebuilds the list for the current filter with the found counter preselected,
					// adding it if the filter did not list it.
					initCounterList_(userid_, (EgalmezaId)1, strarray[0], strarray[1], ret.Counter);
				}
				else
				{
					if (CounterComboBox.SelectedIndex >= 0)
                    {
						stock_no = CounterComboBox.SelectedItem.ToString();
                        ret = cache_.GetCounterInfo(stock_no);
                    }

					// The "---------" separator contains "--", so choosing a separator shows this
					// error, yet its info is still returned.
					if (ret.Counter.IndexOf("--") >= 0)
						MessageBox.Show( "Invalid code selected", LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return ret;
			}
		}

		public string FilterValue
		{
			get
			{
				ListItem li = (ListItem)FilterComboBox.Items[FilterComboBox.SelectedIndex];
				return li.Value;
			}
			set
			{
				// Only the first item whose value matches exactly is selected; an unmatched value
				// leaves the selection and counter list as they are.
				bool filterFound = false;
				for (int i=0;i<FilterComboBox.Items.Count;i++)
				{
					ListItem li_ = (ListItem)FilterComboBox.Items[i];
					if (li_.Value == value)
					{
						// If the index changes, ComboBox_SelectedIndexChanged has already rebuilt
						// the list and raised Filter_Selected before the rebuild below runs.
						FilterComboBox.SelectedIndex = i;
						filterFound = true;
						break;
					}
				}
				if (filterFound)
				{
					string newFilter = ((ListItem)FilterComboBox.Items[FilterComboBox.SelectedIndex]).Value;
					string[] strarray = newFilter.Split(new char[]{','});
					initCounterList_(userid_, (EgalmezaId)1, strarray[0], strarray[1], "");
				}
			}
		}

		public event Counter_SelectedDelegate Counter_Selected
		{ 
			add { counter_Selected_ += value; }
			remove 	{ counter_Selected_ -= value; }
		}

		private void CounterComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only the text before the first '.' is reported, so "ABC.XY" is sent as "ABC".
			string strarray = Selected.Split(new char[]{'.'})[0];

			if (counter_Selected_ != null) 
			{
				counter_Selected_(strarray);
			}
			
		}
		#endregion
	}
}
