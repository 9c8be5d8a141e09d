/*
 * A modal dialog lets a user set a price range, a minimum volume and a 52-week high/low option,
 * fetch matching counters from the server, list them, and save both the filter and the listed
 * rows. Execute must be called first: it stores the user id, builds the quotes helper, wires the
 * Save and View handlers and shows the dialog collapsed. Load then copies the saved filter text
 * into the inputs. Clicking the link parses the inputs, queries the server, expands the form and
 * fills one row per counter, each with a "..." button that opens quotes for that counter.
 */
namespace GARDETOR.Financial.Reader
{
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using GlacialComponents.Controls;
using GlacialComponents;


using GARDETOR.UI.Component;
using GARDETOR.Proxy.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.Data.Metabase;


public class StockScanBasic : System.Windows.Forms.Form
{
	/// <summary>
	/// Supplies the server URL and protocol for every proxy this form creates.
	/// </summary>
	private LocalConfig config = new LocalConfig();
	/// <summary>
	/// Local store that Save writes the listed rows into.
	/// </summary>
	private AScanSettings stockscan = new AScanSettings();

	public StockScanBasic()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		GlacialComponents.Controls.GLColumn CntrColumn = new GlacialComponents.Controls.GLColumn();
		GlacialComponents.Controls.GLColumn MktColumn = new GlacialComponents.Controls.GLColumn();
		GlacialComponents.Controls.GLColumn BoardColumn = new GlacialComponents.Controls.GLColumn();
		GlacialComponents.Controls.GLColumn PriceColumn = new GlacialComponents.Controls.GLColumn();
		GlacialComponents.Controls.GLColumn VolumeColumn = new GlacialComponents.Controls.GLColumn();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StockScanBasic));
		this.TopPanel = new System.Windows.Forms.Panel();
		this.PriceRemLabel = new System.Windows.Forms.Label();
		this.ViewLinkLabel = new System.Windows.Forms.LinkLabel();
		this.FilterCriteriaLabel = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.VolTextBox = new System.Windows.Forms.TextBox();
		this.label3 = new System.Windows.Forms.Label();
		this.EpriceTextBox = new System.Windows.Forms.TextBox();
		this.BpriceTextBox = new System.Windows.Forms.TextBox();
		this.label2 = new System.Windows.Forms.Label();
		this.PriceFromLabel = new System.Windows.Forms.Label();
		this.SaveButton = new System.Windows.Forms.Button();
		this.YearlyHighLowCheckBox = new System.Windows.Forms.CheckBox();
		this.BottomPanel = new System.Windows.Forms.Panel();
		this.ResultView = new GlacialComponents.Controls.GlacialList();
		this.imglist = new System.Windows.Forms.ImageList(this.components);
		this.TopPanel.SuspendLayout();
		this.BottomPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// TopPanel
		// 
		this.TopPanel.Controls.Add(this.PriceRemLabel);
		this.TopPanel.Controls.Add(this.ViewLinkLabel);
		this.TopPanel.Controls.Add(this.FilterCriteriaLabel);
		this.TopPanel.Controls.Add(this.label4);
		this.TopPanel.Controls.Add(this.VolTextBox);
		this.TopPanel.Controls.Add(this.label3);
		this.TopPanel.Controls.Add(this.EpriceTextBox);
		this.TopPanel.Controls.Add(this.BpriceTextBox);
		this.TopPanel.Controls.Add(this.label2);
		this.TopPanel.Controls.Add(this.PriceFromLabel);
		this.TopPanel.Controls.Add(this.SaveButton);
		this.TopPanel.Controls.Add(this.YearlyHighLowCheckBox);
		this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
		this.TopPanel.Location = new System.Drawing.Point(0, 0);
		this.TopPanel.Name = "TopPanel";
		this.TopPanel.Size = new System.Drawing.Size(574, 183);
		this.TopPanel.TabIndex = 23;
		// 
		// PriceRemLabel
		// 
		this.PriceRemLabel.AutoSize = true;
		this.PriceRemLabel.Location = new System.Drawing.Point(242, 79);
		this.PriceRemLabel.Name = "PriceRemLabel";
		this.PriceRemLabel.Size = new System.Drawing.Size(176, 13);
		this.PriceRemLabel.TabIndex = 33;
		this.PriceRemLabel.Text = "(Leave volume 0 to skip this criteria)";
		// 
		// ViewLinkLabel
		// 
		this.ViewLinkLabel.AutoSize = true;
		this.ViewLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ViewLinkLabel.Location = new System.Drawing.Point(26, 143);
		this.ViewLinkLabel.Name = "ViewLinkLabel";
		this.ViewLinkLabel.Size = new System.Drawing.Size(81, 13);
		this.ViewLinkLabel.TabIndex = 32;
		this.ViewLinkLabel.TabStop = true;
		this.ViewLinkLabel.Text = "View Counter(s)";
		// 
		// FilterCriteriaLabel
		// 
		this.FilterCriteriaLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.FilterCriteriaLabel.Location = new System.Drawing.Point(26, 16);
		this.FilterCriteriaLabel.Name = "FilterCriteriaLabel";
		this.FilterCriteriaLabel.Size = new System.Drawing.Size(105, 16);
		this.FilterCriteriaLabel.TabIndex = 30;
		this.FilterCriteriaLabel.Text = "Filter criteria:-";
		// 
		// label4
		// 
		this.label4.AutoSize = true;
		this.label4.Location = new System.Drawing.Point(186, 79);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(48, 13);
		this.label4.TabIndex = 28;
		this.label4.Text = "or higher";
		// 
		// VolTextBox
		// 
		this.VolTextBox.Location = new System.Drawing.Point(122, 79);
		this.VolTextBox.MaxLength = 10;
		this.VolTextBox.Name = "VolTextBox";
		this.VolTextBox.Size = new System.Drawing.Size(56, 20);
		this.VolTextBox.TabIndex = 27;
		this.VolTextBox.Text = "0";
		this.VolTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// label3
		// 
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(26, 79);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(91, 13);
		this.label3.TabIndex = 26;
		this.label3.Text = "Volume equals to ";
		// 
		// EpriceTextBox
		// 
		this.EpriceTextBox.Location = new System.Drawing.Point(178, 47);
		this.EpriceTextBox.MaxLength = 6;
		this.EpriceTextBox.Name = "EpriceTextBox";
		this.EpriceTextBox.Size = new System.Drawing.Size(48, 20);
		this.EpriceTextBox.TabIndex = 25;
		this.EpriceTextBox.Text = "0.00";
		this.EpriceTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// BpriceTextBox
		// 
		this.BpriceTextBox.Location = new System.Drawing.Point(98, 47);
		this.BpriceTextBox.MaxLength = 6;
		this.BpriceTextBox.Name = "BpriceTextBox";
		this.BpriceTextBox.Size = new System.Drawing.Size(48, 20);
		this.BpriceTextBox.TabIndex = 24;
		this.BpriceTextBox.Text = "0.00";
		this.BpriceTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(154, 47);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(16, 13);
		this.label2.TabIndex = 23;
		this.label2.Text = "to";
		// 
		// PriceFromLabel
		// 
		this.PriceFromLabel.Location = new System.Drawing.Point(26, 47);
		this.PriceFromLabel.Name = "PriceFromLabel";
		this.PriceFromLabel.Size = new System.Drawing.Size(65, 16);
		this.PriceFromLabel.TabIndex = 22;
		this.PriceFromLabel.Text = "Price from ";
		// 
		// SaveButton
		// 
		this.SaveButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.SaveButton.Location = new System.Drawing.Point(488, 16);
		this.SaveButton.Name = "SaveButton";
		this.SaveButton.Size = new System.Drawing.Size(75, 23);
		this.SaveButton.TabIndex = 31;
		this.SaveButton.Text = "&Save Result";
		// 
		// YearlyHighLowCheckBox
		// 
		this.YearlyHighLowCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.YearlyHighLowCheckBox.Location = new System.Drawing.Point(26, 111);
		this.YearlyHighLowCheckBox.Name = "YearlyHighLowCheckBox";
		this.YearlyHighLowCheckBox.Size = new System.Drawing.Size(300, 16);
		this.YearlyHighLowCheckBox.TabIndex = 29;
		this.YearlyHighLowCheckBox.Text = "Listed counter(s) must be in 52 weeks high / low";
		// 
		// BottomPanel
		// 
		this.BottomPanel.Controls.Add(this.ResultView);
		this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.BottomPanel.Location = new System.Drawing.Point(0, 183);
		this.BottomPanel.Name = "BottomPanel";
		this.BottomPanel.Size = new System.Drawing.Size(574, 243);
		this.BottomPanel.TabIndex = 24;
		// 
		// ResultView
		// 
		this.ResultView.AllowColumnResize = false;
		this.ResultView.AllowMultiselect = false;
		this.ResultView.AlternateBackground = System.Drawing.Color.WhiteSmoke;
		this.ResultView.AlternatingColors = true;
		this.ResultView.AutoHeight = false;
		this.ResultView.BackColor = System.Drawing.SystemColors.ControlLightLight;
		this.ResultView.BackgroundStretchToFit = true;
		CntrColumn.ActivatedEmbeddedType = GlacialComponents.Controls.GLActivatedEmbeddedTypes.None;
		CntrColumn.CheckBoxes = false;
		CntrColumn.ImageIndex = -1;
		CntrColumn.Name = "Counter";
		CntrColumn.NumericSort = false;
		CntrColumn.Text = "Counter";
		CntrColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
		CntrColumn.Width = 100;
		MktColumn.ActivatedEmbeddedType = GlacialComponents.Controls.GLActivatedEmbeddedTypes.None;
		MktColumn.CheckBoxes = false;
		MktColumn.ImageIndex = -1;
		MktColumn.Name = "Market";
		MktColumn.NumericSort = false;
		MktColumn.Text = "Market";
		MktColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
		MktColumn.Width = 100;
		BoardColumn.ActivatedEmbeddedType = GlacialComponents.Controls.GLActivatedEmbeddedTypes.None;
		BoardColumn.CheckBoxes = false;
		BoardColumn.ImageIndex = -1;
		BoardColumn.Name = "Board";
		BoardColumn.NumericSort = false;
		BoardColumn.Text = "Board";
		BoardColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
		BoardColumn.Width = 60;
		PriceColumn.ActivatedEmbeddedType = GlacialComponents.Controls.GLActivatedEmbeddedTypes.None;
		PriceColumn.CheckBoxes = false;
		PriceColumn.ImageIndex = -1;
		PriceColumn.Name = "Price";
		PriceColumn.NumericSort = false;
		PriceColumn.Text = "Price";
		PriceColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
		PriceColumn.Width = 70;
		VolumeColumn.ActivatedEmbeddedType = GlacialComponents.Controls.GLActivatedEmbeddedTypes.None;
		VolumeColumn.CheckBoxes = false;
		VolumeColumn.ImageIndex = -1;
		VolumeColumn.Name = "Volume";
		VolumeColumn.NumericSort = false;
		VolumeColumn.Text = "Volume";
		VolumeColumn.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
		VolumeColumn.Width = 80;
		this.ResultView.Columns.AddRange(new GlacialComponents.Controls.GLColumn[] {
																						CntrColumn,
																						MktColumn,
																						BoardColumn,
																						PriceColumn,
																						VolumeColumn});
		this.ResultView.ControlStyle = GlacialComponents.Controls.GLControlStyles.XP;
		this.ResultView.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ResultView.FullRowSelect = true;
		this.ResultView.GridColor = System.Drawing.Color.Gainsboro;
		this.ResultView.GridLines = GlacialComponents.Controls.GLGridLines.gridHorizontal;
		this.ResultView.GridLineStyle = GlacialComponents.Controls.GLGridLineStyles.gridSolid;
		this.ResultView.GridTypes = GlacialComponents.Controls.GLGridTypes.gridOnExists;
		this.ResultView.HeaderHeight = 22;
		this.ResultView.HeaderVisible = true;
		this.ResultView.HeaderWordWrap = false;
		this.ResultView.HotColumnTracking = false;
		this.ResultView.HotItemTracking = true;
		this.ResultView.HotTrackingColor = System.Drawing.Color.LightSkyBlue;
		this.ResultView.HoverEvents = false;
		this.ResultView.HoverTime = 1;
		this.ResultView.ImageList = this.imglist;
		this.ResultView.ItemHeight = 17;
		this.ResultView.ItemWordWrap = false;
		this.ResultView.Location = new System.Drawing.Point(0, 0);
		this.ResultView.Name = "ResultView";
		this.ResultView.Selectable = true;
		this.ResultView.SelectedTextColor = System.Drawing.Color.White;
		this.ResultView.SelectionColor = System.Drawing.Color.DarkBlue;
		this.ResultView.ShowBorder = true;
		this.ResultView.ShowFocusRect = false;
		this.ResultView.Size = new System.Drawing.Size(574, 243);
		this.ResultView.SortType = GlacialComponents.Controls.SortTypes.InsertionSort;
		this.ResultView.SuperFlatHeaderColor = System.Drawing.Color.White;
		this.ResultView.TabIndex = 23;
		this.ResultView.Text = "ResultView";
		// 
		// imglist
		// 
		this.imglist.Images.AddRange(new System.Drawing.Image[] { Properties.Resources.blank, Properties.Resources.blank, Properties.Resources.blank, Properties.Resources.blank });
		this.imglist.TransparentColor = System.Drawing.Color.Transparent;
		this.imglist.Images.SetKeyName(0, "");
		this.imglist.Images.SetKeyName(1, "");
		this.imglist.Images.SetKeyName(2, "");
		this.imglist.Images.SetKeyName(3, "");
		// 
		// StockScanBasic
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(574, 426);
		this.Controls.Add(this.BottomPanel);
		this.Controls.Add(this.TopPanel);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name = "StockScanBasic";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Basic stocks scan";
		this.Load += new System.EventHandler(this.StockScanBasic_Load);
		this.TopPanel.ResumeLayout(false);
		this.TopPanel.PerformLayout();
		this.BottomPanel.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion

	private static string[] IndRangeList = new string[]{"Greater or equal;>=",
														"Less or equal;<="};


	#region "GlacialComponent's usage":	GlacialList with embedded button controls

	/// <summary>
	/// Puts a "..." button into the last cell of the item; that cell must already exist.
	/// </summary>
	private void initButton_(GlacialList control, GLItem item, 
							 string Cntr_code)
	{
		GLButton button = new GLButton();
		button.Text = "...";
		// The Tag carries the counter code, which button_Click passes on to QuotesInfo.Execute.
		button.Tag = Cntr_code;	// KLSE;5183

		// The handler is static, so everything it needs must come from the sender's Tag.
		button.Click += new EventHandler(button_Click);

		int colCount = control.Columns.Count;
		// Example: with the five designer columns, the 52-week column and the button column,
		// colCount is 7, so the button goes into SubItems[6]; with the option off, it goes into
		// SubItems[5].
		item.SubItems[colCount - 1].Control = button;	// Last column contains button
	}

	private static void 
		
		button_Click(object sender, System.EventArgs e)
	{
		// The cast holds only because initButton_ is the sole place that attaches this handler,
		// and it attaches it to a GLButton.
		GLButton b = (GLButton)sender;

		string ss =  (string)b.Tag;

		// A new QuotesInfo is created for each click and disposed once Execute returns.
		QuotesInfo quotesinfo_ = new QuotesInfo();
		try{
			quotesinfo_.Execute(ss);
		}
		finally{
			// Runs even if Execute throws.
			quotesinfo_.Dispose();
		}
	}

	#endregion

		

	#region "Initialization and event attachment"

	/// <summary>
	/// Set by Execute before ShowDialog, then read by Load, the scan and Save.
	/// </summary>
	int userid_;
	/// <summary>
	/// Supplies the button column that is added again on every scan.
	/// </summary>
	GARDETOR.UI.Component.QuotesEx quotesEx_;

	/// <summary>
	/// Sets up the handlers and the collapsed layout, then blocks in ShowDialog until the dialog is
	/// closed.
	/// </summary>
	public void Execute(int UserId, int usertype, ICache cache)
	{
		
		userid_ = UserId;
		quotesEx_ = new GARDETOR.UI.Component.QuotesEx(UserId, cache.isOnline, cache);
		
		// The dialog starts collapsed with the result panel hidden; a scan shows the panel and
		// grows the form to 480.
		BottomPanel.Visible = false;
		this.Height = 250;

		// Stays disabled until a scan attempt ends, when the link handler's finally block enables
		// it.
		SaveButton.Enabled = false;
		// The handlers are attached here, not in InitializeComponent, so each further call to
		// Execute on the same form adds another handler.
		SaveButton.Click +=new EventHandler(SaveButton_Click);

		ViewLinkLabel.LinkClicked +=new LinkLabelLinkClickedEventHandler(ViewLinkLabel_LinkClicked);
			
		// ShowDialog raises Load, which reads userid_, so the fields above must be set first.
		ShowDialog();

	}

	/// <summary>
	/// Saves whatever the boxes hold now, which may differ from the values used in the last scan.
	/// </summary>
	private void SaveButton_Click(object sender, System.EventArgs e)
	{
		try
		{
			// The text is parsed before the server call, so non-numeric input reaches the catch
			// and nothing is saved.
			decimal BPrice      = System.Convert.ToDecimal(BpriceTextBox.Text);
			decimal EPrice      = System.Convert.ToDecimal(EpriceTextBox.Text);
			decimal Vol			= System.Convert.ToDecimal(VolTextBox.Text);
						
			bool result;

			RfUserConfPxy pxy = 
				new RfUserConfPxy(config.general.ServerUrl,
				config.general.DefaultProtocol);
			// The server result is checked only after the local rows are written, so rows are
			// stored even when this returns false.
			result = pxy.Update(userid_, BPrice,EPrice,Vol, 
							YearlyHighLowCheckBox.Checked);
			pxy.Dispose();

			// Results are written only when at least one row is listed; with no rows nothing is
			// written.
			if(ResultView.Items.Count != 0)
			stockscan.WriteData("default", "ScanData", 
				ReaderEx.Cntr_egalmezaListToData(ResultView.Items));


			if(result)
			{
				MessageBox.Show("Scan criteria and result(s) saved", 
					LocalConfig.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				// After a successful save, Save stays disabled until the next scan enables it
				// again.
				SaveButton.Enabled = false;
			}
			else
			{
				MessageBox.Show("Error saving settings", 
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}
		catch(Exception ee)
		{
			MessageBox.Show("Error saving settings" + 
				"\nState: " + ee.Message.ToString(), 
				LocalConfig.ProductName, 
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	private void StockScanBasic_Load(object sender, System.EventArgs e)
	{
		try
		{
			// Taken once at load, before any resize, so each scan places the form 100 pixels above
			// this point instead of moving it further up every time.
			originalTop_ = this.Top;

			RfUserConfPxy userconfig = new RfUserConfPxy(config.general.ServerUrl,
				config.general.DefaultProtocol);

			// Fetches the user's saved configuration by user id; its Cntr_filter holds
			// "bprice;eprice;volume;flag".
			RfUserConfInfo eh_userconfig = userconfig.Get(ConnectType.RefCode, userid_);
			userconfig.Dispose();

			// With no saved filter, the designer defaults stay. Otherwise the text must split into
			// at least four ';' fields, or the index error is reported as a load failure.
			if(eh_userconfig.Cntr_filter == "") return;
	
			string[] as_filter = eh_userconfig.Cntr_filter.Split(';');

			BpriceTextBox.Text = as_filter[0];
			EpriceTextBox.Text = as_filter[1];
			VolTextBox.Text    = as_filter[2];
			// Only an exact "Y" checks the box; any other value clears it.
			YearlyHighLowCheckBox.Checked = (as_filter[3] == "Y");
		}
		catch(Exception ee)
		{
			MessageBox.Show("Error loading settings" + 
				"\nState: " + ee.Message.ToString(), 
				LocalConfig.ProductName, 
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	int originalTop_;
	/// <summary>
	/// The inner catch reports failures, and the outer finally always updates the link text and
	/// enables Save.
	/// </summary>
	private void ViewLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			try
			{
				this.Text = "Basic stocks scan (scanning in progress)";

				ViewLinkLabel.Text = "Scanning...please wait";

				decimal BPrice      = System.Convert.ToDecimal(BpriceTextBox.Text);
				decimal EPrice      = System.Convert.ToDecimal(EpriceTextBox.Text);
				decimal Vol			= System.Convert.ToDecimal(VolTextBox.Text);

				// Lets the new title and link text paint before the blocking server call.
				System.Windows.Forms.Application.DoEvents();


				// Every scan queries the same market group, whatever the inputs.
				EgalmezaInfo info = new EgalmezaInfo(
									EgalmezaId.KLSE, "KLSE-ALL", "");
			
				CounterTrxPxy cntrtrxpxy = 
					new CounterTrxPxy(config.general.ServerUrl,
					config.general.DefaultProtocol);
			
				DescriptorCode[] eh_result;
				eh_result = cntrtrxpxy.GetFilterList(userid_, info, BPrice, 
									EPrice, Vol, YearlyHighLowCheckBox.Checked);
				cntrtrxpxy.Dispose();

				BottomPanel.Visible = true;

				// Measured from the top saved at load, so the form moves up 100 pixels once and
				// never drifts on later scans.
				this.Top = originalTop_ - 100;
				this.Height = 480;


				System.Windows.Forms.Application.DoEvents();


				// Start from here in loading result to view

				ResultView.Items.Clear();

				// Only the first five columns come from the designer; later ones are dropped so
				// repeated scans don't pile up the 52-week and button columns.
				if(ResultView.Columns.Count > 5)
				{
					// Removing from the end keeps the remaining indices valid; with 7 columns,
					// index 6 and then index 5 are removed, leaving 5.
					for(int i = ResultView.Columns.Count - 1; i >= 5; i--)
					{
						ResultView.Columns.RemoveAt(i);
					}
				}

				if(YearlyHighLowCheckBox.Checked)
				{
					ResultView.Columns.Add("52wk High/Low", 90);
				}

				// The button column has to be added last, because initButton_ always puts the
				// button in the final column.
				ResultView.Columns.Add(quotesEx_.InfoButton);

				for(int i = 0; i < eh_result.Length; i++)
				{
					string desc         = eh_result[i].Description;
					// The description is read as "last;volume;sign"; fewer than three fields
					// throws and stops loading at that row.
					string[] qcntr		= desc.Split(';');
					// Splits the server code into the counter code, market and board shown in the
					// first three cells.
					SymbolInfo symbinfo =new SymbolInfo(eh_result[i].Code);

					string qLast        = qcntr[0];
					string qVol         = qcntr[1];
					string ysign         = qcntr[2];

					// With the 52-week option on, rows whose third field is empty are skipped, so
					// the list can be shorter than the server result.
					if((YearlyHighLowCheckBox.Checked) && (ysign == "")) continue;

					GLItem item = new GLItem(ResultView);
					item.SubItems.AddRange(new GLSubItem[]{
															new GLSubItem(symbinfo.Cntr_code),
															new GLSubItem(symbinfo.Market_cat),
															new GLSubItem(symbinfo.Board_cat),
															new GLSubItem(qLast),
															new GLSubItem(qVol)
														  });

					if(YearlyHighLowCheckBox.Checked)
					{
						item.SubItems.Add(new GLSubItem(ysign));
					}

					// This empty cell holds the button; without it the last column would have no
					// cell to hold it.
					item.SubItems.Add(new GLSubItem());

					initButton_(ResultView, item, symbinfo.Cntr_code);

					ResultView.Items.Add(item);
					// Repaints after each row so the list grows while loading.
					ResultView.Refresh();

					// Keeps the dialog responsive while rows are added one at a time.
					System.Windows.Forms.Application.DoEvents();
				}

				this.Text = "Basic stocks scan (completed)";
			}
			catch(Exception ee)
			{
				MessageBox.Show("Error loading settings" + 
					"\nState: " + ee.Message.ToString(), 
					LocalConfig.ProductName, 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		finally
		{
			// Runs whether the scan worked or failed, so the count shows the rows that were
			// actually loaded.
			ViewLinkLabel.Text = "View counter(s): (" + ResultView.Items.Count + ")";

			// Enabled after every attempt, including a failed one, so Save can still send the
			// criteria.
			SaveButton.Enabled = true;
		}
	}

	#endregion

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Panel TopPanel;
	private System.Windows.Forms.Label PriceRemLabel;
	private System.Windows.Forms.LinkLabel ViewLinkLabel;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.TextBox VolTextBox;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.TextBox EpriceTextBox;
	private System.Windows.Forms.TextBox BpriceTextBox;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Button SaveButton;
	private System.Windows.Forms.CheckBox YearlyHighLowCheckBox;
	private System.Windows.Forms.Panel BottomPanel;
	private GlacialComponents.Controls.GlacialList ResultView;
	private System.Windows.Forms.Label FilterCriteriaLabel;
	private System.Windows.Forms.Label PriceFromLabel;
	private System.Windows.Forms.ImageList imglist;
}
}
