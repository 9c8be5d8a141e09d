/*
 * Borderless, topmost modal window that shows quote details for one counter code. Execute stores
 * the code and opens the dialog. The first Activated event fetches the view from the server
 * through QuotesPxy and fills the labels, and the URL link opens the listed website.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.Data.Financial;

namespace GARDETOR.UI.Component
{
	public class QuotesInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.LinkLabel	UrlLinkLabel;
		private System.Windows.Forms.Label		Shortname2Label;
		private System.Windows.Forms.LinkLabel	CloseLinkLabel;
		private System.Windows.Forms.Label		Market2Label;
		private System.Windows.Forms.Label		YrHighLow2Label;
		private System.Windows.Forms.Label		Cntr_codeLabel;
		private System.Windows.Forms.Label		MarketLabel;
		private System.Windows.Forms.Label		Cntr_desc2Label;
		private System.Windows.Forms.Label		Cntr_descLabel;
		private System.Windows.Forms.Label		YrHighLowLabel;
		private System.Windows.Forms.Label Price2Label;
		private System.Windows.Forms.Label PriceLabel;
		private System.Windows.Forms.Label Volume2Label;
		private System.Windows.Forms.Label VolumeLabel;
		private System.Windows.Forms.Label StatusLabel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set on the first activation, so the server is queried once per dialog even though
		/// Activated fires again each time the window regains focus.
		/// </summary>
		private bool				activated		= false;
		private LocalConfig			config			= new LocalConfig();

		private string					Cntr_code_		= string.Empty;

		public QuotesInfo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Main
			CloseLinkLabel.Click	+= new EventHandler(CloseLinkLabel_Click);
			UrlLinkLabel.Click		+= new EventHandler(UrlLinkLabel_Click);
			Activated				+= new EventHandler(QuotesInfo_Activated);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(QuotesInfo));
			this.UrlLinkLabel = new System.Windows.Forms.LinkLabel();
			this.Cntr_desc2Label = new System.Windows.Forms.Label();
			this.Shortname2Label = new System.Windows.Forms.Label();
			this.CloseLinkLabel = new System.Windows.Forms.LinkLabel();
			this.Market2Label = new System.Windows.Forms.Label();
			this.YrHighLow2Label = new System.Windows.Forms.Label();
			this.Cntr_codeLabel = new System.Windows.Forms.Label();
			this.MarketLabel = new System.Windows.Forms.Label();
			this.Cntr_descLabel = new System.Windows.Forms.Label();
			this.YrHighLowLabel = new System.Windows.Forms.Label();
			this.Price2Label = new System.Windows.Forms.Label();
			this.PriceLabel = new System.Windows.Forms.Label();
			this.Volume2Label = new System.Windows.Forms.Label();
			this.VolumeLabel = new System.Windows.Forms.Label();
			this.StatusLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// UrlLinkLabel
			// 
			this.UrlLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.UrlLinkLabel.Location = new System.Drawing.Point(16, 32);
			this.UrlLinkLabel.Name = "UrlLinkLabel";
			this.UrlLinkLabel.Size = new System.Drawing.Size(432, 16);
			this.UrlLinkLabel.TabIndex = 0;
			this.UrlLinkLabel.TabStop = true;
			this.UrlLinkLabel.Text = "[...]";
			this.UrlLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Cntr_desc2Label
			// 
			this.Cntr_desc2Label.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.Cntr_desc2Label.Location = new System.Drawing.Point(16, 88);
			this.Cntr_desc2Label.Name = "Cntr_desc2Label";
			this.Cntr_desc2Label.Size = new System.Drawing.Size(85, 18);
			this.Cntr_desc2Label.TabIndex = 1;
			this.Cntr_desc2Label.Text = "Company:";
			// 
			// Shortname2Label
			// 
			this.Shortname2Label.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.Shortname2Label.Location = new System.Drawing.Point(16, 64);
			this.Shortname2Label.Name = "Shortname2Label";
			this.Shortname2Label.Size = new System.Drawing.Size(85, 18);
			this.Shortname2Label.TabIndex = 1;
			this.Shortname2Label.Text = "Counter:";
			// 
			// CloseLinkLabel
			// 
			this.CloseLinkLabel.AutoSize = true;
			this.CloseLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CloseLinkLabel.Location = new System.Drawing.Point(416, 8);
			this.CloseLinkLabel.Name = "CloseLinkLabel";
			this.CloseLinkLabel.Size = new System.Drawing.Size(33, 16);
			this.CloseLinkLabel.TabIndex = 0;
			this.CloseLinkLabel.TabStop = true;
			this.CloseLinkLabel.Text = "Close";
			// 
			// Market2Label
			// 
			this.Market2Label.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.Market2Label.Location = new System.Drawing.Point(16, 112);
			this.Market2Label.Name = "Market2Label";
			this.Market2Label.Size = new System.Drawing.Size(85, 18);
			this.Market2Label.TabIndex = 1;
			this.Market2Label.Text = "Market:";
			// 
			// YrHighLow2Label
			// 
			this.YrHighLow2Label.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.YrHighLow2Label.Location = new System.Drawing.Point(192, 168);
			this.YrHighLow2Label.Name = "YrHighLow2Label";
			this.YrHighLow2Label.Size = new System.Drawing.Size(85, 18);
			this.YrHighLow2Label.TabIndex = 1;
			this.YrHighLow2Label.Text = "52-week range:";
			// 
			// Cntr_codeLabel
			// 
			this.Cntr_codeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Cntr_codeLabel.Location = new System.Drawing.Point(104, 64);
			this.Cntr_codeLabel.Name = "Cntr_codeLabel";
			this.Cntr_codeLabel.Size = new System.Drawing.Size(150, 18);
			this.Cntr_codeLabel.TabIndex = 1;
			this.Cntr_codeLabel.Text = "[...]";
			// 
			// MarketLabel
			// 
			this.MarketLabel.Location = new System.Drawing.Point(104, 112);
			this.MarketLabel.Name = "MarketLabel";
			this.MarketLabel.Size = new System.Drawing.Size(190, 18);
			this.MarketLabel.TabIndex = 1;
			this.MarketLabel.Text = "[...]";
			// 
			// Cntr_descLabel
			// 
			this.Cntr_descLabel.Location = new System.Drawing.Point(104, 88);
			this.Cntr_descLabel.Name = "Cntr_descLabel";
			this.Cntr_descLabel.Size = new System.Drawing.Size(344, 18);
			this.Cntr_descLabel.TabIndex = 1;
			this.Cntr_descLabel.Text = "[...]";
			// 
			// YrHighLowLabel
			// 
			this.YrHighLowLabel.Location = new System.Drawing.Point(280, 168);
			this.YrHighLowLabel.Name = "YrHighLowLabel";
			this.YrHighLowLabel.Size = new System.Drawing.Size(176, 18);
			this.YrHighLowLabel.TabIndex = 1;
			this.YrHighLowLabel.Text = "[...]";
			// 
			// Price2Label
			// 
			this.Price2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Price2Label.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.Price2Label.Location = new System.Drawing.Point(16, 144);
			this.Price2Label.Name = "Price2Label";
			this.Price2Label.Size = new System.Drawing.Size(80, 18);
			this.Price2Label.TabIndex = 1;
			this.Price2Label.Text = "Last:";
			// 
			// PriceLabel
			// 
			this.PriceLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.PriceLabel.Location = new System.Drawing.Point(104, 144);
			this.PriceLabel.Name = "PriceLabel";
			this.PriceLabel.Size = new System.Drawing.Size(72, 18);
			this.PriceLabel.TabIndex = 1;
			this.PriceLabel.Text = "[...]";
			// 
			// Volume2Label
			// 
			this.Volume2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Volume2Label.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.Volume2Label.Location = new System.Drawing.Point(200, 144);
			this.Volume2Label.Name = "Volume2Label";
			this.Volume2Label.Size = new System.Drawing.Size(72, 18);
			this.Volume2Label.TabIndex = 1;
			this.Volume2Label.Text = "Volume:";
			// 
			// VolumeLabel
			// 
			this.VolumeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.VolumeLabel.Location = new System.Drawing.Point(280, 144);
			this.VolumeLabel.Name = "VolumeLabel";
			this.VolumeLabel.Size = new System.Drawing.Size(88, 18);
			this.VolumeLabel.TabIndex = 1;
			this.VolumeLabel.Text = "[...]";
			// 
			// StatusLabel
			// 
			this.StatusLabel.ForeColor = System.Drawing.Color.Blue;
			this.StatusLabel.Location = new System.Drawing.Point(16, 8);
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new System.Drawing.Size(120, 16);
			this.StatusLabel.TabIndex = 2;
			this.StatusLabel.Text = "Loading ... please wait";
			this.StatusLabel.Visible = false;
			// 
			// QuotesInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(464, 208);
			this.Controls.Add(this.StatusLabel);
			this.Controls.Add(this.Cntr_desc2Label);
			this.Controls.Add(this.UrlLinkLabel);
			this.Controls.Add(this.Shortname2Label);
			this.Controls.Add(this.CloseLinkLabel);
			this.Controls.Add(this.Market2Label);
			this.Controls.Add(this.YrHighLow2Label);
			this.Controls.Add(this.Cntr_codeLabel);
			this.Controls.Add(this.MarketLabel);
			this.Controls.Add(this.Cntr_descLabel);
			this.Controls.Add(this.YrHighLowLabel);
			this.Controls.Add(this.Price2Label);
			this.Controls.Add(this.PriceLabel);
			this.Controls.Add(this.Volume2Label);
			this.Controls.Add(this.VolumeLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuotesInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "QuotesInfo";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

        public void Execute(string Cntr_code)
        {
            Cntr_code_ = Cntr_code;
            // ShowDialog blocks until the window closes; the fetch runs in the Activated handler,
            // which needs Cntr_code_ set first.
            ShowDialog();
        }

		private void CloseLinkLabel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

        private void QuotesInfo_Activated(object sender, System.EventArgs e)
        {
            if (activated) return;
            if (!activated) activated = true;

            QuoteViewInfo info = new QuoteViewInfo();

            // Shows the loading text and pumps pending messages so the text is painted before the
            // blocking server call.
            StatusLabel.Visible = true;
            Application.DoEvents();
            Refresh();
            QuotesPxy Pxy = new QuotesPxy(config.general.ServerUrl);
            // There is no catch: the proxy is disposed and the status label hidden, but a failure
            // from GetView still escapes this handler and the labels keep their placeholder text.
            try { info = Pxy.GetView(Cntr_code_); }
            finally 
            { 
                ((BaseProxy)Pxy).Dispose(); 
                StatusLabel.Visible = false; 
            }

            UrlLinkLabel.Enabled = (info.Cntr_priurl.Trim() != string.Empty);
            UrlLinkLabel.Text = (UrlLinkLabel.Enabled ? StringEx.Append("http://", info.Cntr_priurl) : "No website provided");

            Cntr_codeLabel.Text = StringEx.Append(info.Cntr_code, " (", info.Stock_no, ")");
            Cntr_descLabel.Text = (info.Cntr_desc);
            MarketLabel.Text = StringEx.Append(info.Market_cat, "/", info.Board_cat);
            YrHighLowLabel.Text = StringEx.Append(info.YrLow.ToString(AppInfo.PriceFormat), " to ", info.YrHigh.ToString(AppInfo.PriceFormat));
            PriceLabel.Text = (info.Last.ToString(AppInfo.PriceFormat));
            VolumeLabel.Text = (info.Volume.ToString(AppInfo.VolFormat));

            Application.DoEvents();
            Refresh();
        }

		private void UrlLinkLabel_Click(object sender, System.EventArgs e)
		{
			// Opens the label text with the shell. This relies on the label being disabled when no
			// website exists, since a disabled control raises no Click.
			Process.Start(UrlLinkLabel.Text);
		}
    }
}
