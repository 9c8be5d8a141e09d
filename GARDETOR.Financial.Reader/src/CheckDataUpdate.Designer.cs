namespace GARDETOR.Financial.Reader
{
	partial class CheckDataUpdate
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.StatusListBox = new System.Windows.Forms.ListBox();
			this.DownloadButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// StatusListBox
			this.StatusListBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.StatusListBox.HorizontalScrollbar = true;
			this.StatusListBox.Location = new System.Drawing.Point(0, 0);
			this.StatusListBox.Name = "StatusListBox";
			this.StatusListBox.Size = new System.Drawing.Size(442, 368);
			this.StatusListBox.TabIndex = 3;
			// DownloadButton
			this.DownloadButton.Location = new System.Drawing.Point(355, 383);
			this.DownloadButton.Name = "DownloadButton";
			this.DownloadButton.Size = new System.Drawing.Size(75, 23);
			this.DownloadButton.TabIndex = 4;
			this.DownloadButton.Text = "Download";
			this.DownloadButton.UseVisualStyleBackColor = true;
			this.DownloadButton.Click += new System.EventHandler(this.DownloadButton_Click);
			// CheckDataUpdate
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(442, 418);
			this.Controls.Add(this.DownloadButton);
			this.Controls.Add(this.StatusListBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CheckDataUpdate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Check for financial updates...";
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.ListBox StatusListBox;
		private System.Windows.Forms.Button DownloadButton;
	}
}
