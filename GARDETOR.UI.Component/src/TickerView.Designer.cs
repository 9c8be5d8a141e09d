namespace GARDETOR.UI.Component
{
    partial class TickerView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TickerView));
            this.PopupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToFavoriteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imglist = new System.Windows.Forms.ImageList(this.components);
            this.TabControl1 = new GARDETOR.UI.Component.CustomEx.TabControlDrag();
            this.TabPageEgalmeza = new System.Windows.Forms.TabPage();
            this.EBottomPanel = new System.Windows.Forms.Panel();
            this.TickerListView = new ListViewEx();
            this.TickerTreeView = new System.Windows.Forms.TreeView();
            this.ETopPanel = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.groupStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.listAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listNoteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.categorizeTickerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filterOnChangeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChartButton = new System.Windows.Forms.Button();
            this.ComboBoxEgalmeza = new System.Windows.Forms.ComboBox();
            this.ComboBoxTicker = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.TabPageFav = new System.Windows.Forms.TabPage();
            this.ListViewFav = new ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.PanelFavTop = new System.Windows.Forms.Panel();
            this.FRemoveButton = new System.Windows.Forms.Button();
            this.FRemoveAllButton = new System.Windows.Forms.Button();
            this.TabPageHistory = new System.Windows.Forms.TabPage();
            this.PanelHistory = new System.Windows.Forms.Panel();
            this.historyListView = new ListViewEx();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.TabPageScan = new System.Windows.Forms.TabPage();
            this.PanelScan = new System.Windows.Forms.Panel();
            this.ListViewScan = new ListViewEx();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.TabPagePortfolio = new System.Windows.Forms.TabPage();
            this.portViewControl1 = new PortViewControl();
            this.ExportFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.PopupMenu.SuspendLayout();
            this.TabControl1.SuspendLayout();
            this.TabPageEgalmeza.SuspendLayout();
            this.EBottomPanel.SuspendLayout();
            this.ETopPanel.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.TabPageFav.SuspendLayout();
            this.PanelFavTop.SuspendLayout();
            this.TabPageHistory.SuspendLayout();
            this.PanelHistory.SuspendLayout();
            this.TabPageScan.SuspendLayout();
            this.PanelScan.SuspendLayout();
            this.TabPagePortfolio.SuspendLayout();
            this.SuspendLayout();
            // 
            // PopupMenu
            // 
            this.PopupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToFavoriteMenuItem});
            this.PopupMenu.Name = "PopupMenu";
            this.PopupMenu.Size = new System.Drawing.Size(148, 26);
            // 
            // addToFavoriteMenuItem
            // 
            this.addToFavoriteMenuItem.Name = "addToFavoriteMenuItem";
            this.addToFavoriteMenuItem.Size = new System.Drawing.Size(147, 22);
            this.addToFavoriteMenuItem.Text = "Add to favorite";
            this.addToFavoriteMenuItem.Click += new System.EventHandler(this.addToFavoriteToolStripMenuItem_Click);
            // 
            // imglist
            // 
            this.imglist.Images.AddRange(new System.Drawing.Image[] { Properties.Resources.blank, Properties.Resources.chart });
            this.imglist.TransparentColor = System.Drawing.Color.Transparent;
            this.imglist.Images.SetKeyName(0, "blank.gif");
            this.imglist.Images.SetKeyName(1, "chart.gif");
            // 
            // TabControl1
            // 
            this.TabControl1.Controls.Add(this.TabPageEgalmeza);
            this.TabControl1.Controls.Add(this.TabPageFav);
            this.TabControl1.Controls.Add(this.TabPageHistory);
            this.TabControl1.Controls.Add(this.TabPageScan);
            this.TabControl1.Controls.Add(this.TabPagePortfolio);
            this.TabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl1.Location = new System.Drawing.Point(0, 0);
            this.TabControl1.Name = "TabControl1";
            this.TabControl1.SelectedIndex = 0;
            this.TabControl1.Size = new System.Drawing.Size(240, 502);
            this.TabControl1.TabIndex = 1;
            this.TabControl1.TabSequence = "";
            // 
            // TabPageEgalmeza
            // 
            this.TabPageEgalmeza.Controls.Add(this.EBottomPanel);
            this.TabPageEgalmeza.Controls.Add(this.ETopPanel);
            this.TabPageEgalmeza.Location = new System.Drawing.Point(4, 4);
            this.TabPageEgalmeza.Name = "TabPageEgalmeza";
            this.TabPageEgalmeza.Size = new System.Drawing.Size(232, 494);
            this.TabPageEgalmeza.TabIndex = 0;
            this.TabPageEgalmeza.Text = "Egalmeza";
            this.TabPageEgalmeza.UseVisualStyleBackColor = true;
            // 
            // EBottomPanel
            // 
            this.EBottomPanel.Controls.Add(this.TickerListView);
            this.EBottomPanel.Controls.Add(this.TickerTreeView);
            this.EBottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EBottomPanel.Location = new System.Drawing.Point(0, 120);
            this.EBottomPanel.Name = "EBottomPanel";
            this.EBottomPanel.Size = new System.Drawing.Size(232, 374);
            this.EBottomPanel.TabIndex = 2;
            // 
            // TickerListView
            // 
            this.TickerListView.CausesValidation = false;
            this.TickerListView.ContextMenuStrip = this.PopupMenu;
            this.TickerListView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.TickerListView.Location = new System.Drawing.Point(0, 24);
            this.TickerListView.Name = "TickerListView";
            this.TickerListView.Size = new System.Drawing.Size(232, 173);
            this.TickerListView.TabIndex = 3;
            this.TickerListView.UseCompatibleStateImageBehavior = false;
            this.TickerListView.View = System.Windows.Forms.View.List;
            // 
            // TickerTreeView
            // 
            this.TickerTreeView.ContextMenuStrip = this.PopupMenu;
            this.TickerTreeView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.TickerTreeView.Indent = 15;
            this.TickerTreeView.ItemHeight = 15;
            this.TickerTreeView.Location = new System.Drawing.Point(0, 197);
            this.TickerTreeView.Name = "TickerTreeView";
            this.TickerTreeView.ShowNodeToolTips = true;
            this.TickerTreeView.ShowRootLines = false;
            this.TickerTreeView.Size = new System.Drawing.Size(232, 177);
            this.TickerTreeView.TabIndex = 2;
            // 
            // ETopPanel
            // 
            this.ETopPanel.Controls.Add(this.toolStrip1);
            this.ETopPanel.Controls.Add(this.ChartButton);
            this.ETopPanel.Controls.Add(this.ComboBoxEgalmeza);
            this.ETopPanel.Controls.Add(this.ComboBoxTicker);
            this.ETopPanel.Controls.Add(this.label2);
            this.ETopPanel.Controls.Add(this.label1);
            this.ETopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ETopPanel.Location = new System.Drawing.Point(0, 0);
            this.ETopPanel.Name = "ETopPanel";
            this.ETopPanel.Size = new System.Drawing.Size(232, 120);
            this.ETopPanel.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.groupStripDropDownButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 95);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(232, 25);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // groupStripDropDownButton
            // 
            this.groupStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.groupStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.listAllMenuItem,
            this.listNoteMenuItem,
            this.categorizeTickerMenuItem,
            this.filterOnChangeMenuItem});
            this.groupStripDropDownButton.Image = ((System.Drawing.Image)(resources.GetObject("groupStripDropDownButton.Image")));
            this.groupStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.groupStripDropDownButton.Name = "groupStripDropDownButton";
            this.groupStripDropDownButton.Size = new System.Drawing.Size(117, 22);
            this.groupStripDropDownButton.Text = "Tickers group option";
            // 
            // listAllMenuItem
            // 
            this.listAllMenuItem.Name = "listAllMenuItem";
            this.listAllMenuItem.Size = new System.Drawing.Size(195, 22);
            this.listAllMenuItem.Tag = "A";
            this.listAllMenuItem.Text = "List all tickers";
            // 
            // listNoteMenuItem
            // 
            this.listNoteMenuItem.Name = "listNoteMenuItem";
            this.listNoteMenuItem.Size = new System.Drawing.Size(195, 22);
            this.listNoteMenuItem.Tag = "N";
            this.listNoteMenuItem.Text = "List ticker(s) with notes";
            // 
            // categorizeTickerMenuItem
            // 
            this.categorizeTickerMenuItem.Name = "categorizeTickerMenuItem";
            this.categorizeTickerMenuItem.Size = new System.Drawing.Size(195, 22);
            this.categorizeTickerMenuItem.Tag = "C";
            this.categorizeTickerMenuItem.Text = "Categorize tickers in A..Z";
            // 
            // filterOnChangeMenuItem
            // 
            this.filterOnChangeMenuItem.Name = "filterOnChangeMenuItem";
            this.filterOnChangeMenuItem.Size = new System.Drawing.Size(195, 22);
            this.filterOnChangeMenuItem.Tag = "F";
            this.filterOnChangeMenuItem.Text = "Filter as I type";
            // 
            // ChartButton
            // 
            this.ChartButton.ImageIndex = 1;
            this.ChartButton.ImageList = this.imglist;
            this.ChartButton.Location = new System.Drawing.Point(155, 61);
            this.ChartButton.Name = "ChartButton";
            this.ChartButton.Size = new System.Drawing.Size(23, 23);
            this.ChartButton.TabIndex = 6;
            this.ChartButton.UseVisualStyleBackColor = true;
            // 
            // ComboBoxEgalmeza
            // 
            this.ComboBoxEgalmeza.DropDownHeight = 110;
            this.ComboBoxEgalmeza.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxEgalmeza.DropDownWidth = 142;
            this.ComboBoxEgalmeza.FormattingEnabled = true;
            this.ComboBoxEgalmeza.IntegralHeight = false;
            this.ComboBoxEgalmeza.Location = new System.Drawing.Point(13, 24);
            this.ComboBoxEgalmeza.Name = "ComboBoxEgalmeza";
            this.ComboBoxEgalmeza.Size = new System.Drawing.Size(142, 21);
            this.ComboBoxEgalmeza.TabIndex = 3;
            // 
            // ComboBoxTicker
            // 
            this.ComboBoxTicker.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.ComboBoxTicker.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.ComboBoxTicker.DropDownWidth = 145;
            this.ComboBoxTicker.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ComboBoxTicker.FormattingEnabled = true;
            this.ComboBoxTicker.ItemHeight = 13;
            this.ComboBoxTicker.Location = new System.Drawing.Point(13, 61);
            this.ComboBoxTicker.MaxDropDownItems = 35;
            this.ComboBoxTicker.Name = "ComboBoxTicker";
            this.ComboBoxTicker.Size = new System.Drawing.Size(142, 21);
            this.ComboBoxTicker.Sorted = true;
            this.ComboBoxTicker.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Ticker";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Egalmeza";
            // 
            // TabPageFav
            // 
            this.TabPageFav.Controls.Add(this.ListViewFav);
            this.TabPageFav.Controls.Add(this.PanelFavTop);
            this.TabPageFav.Location = new System.Drawing.Point(4, 4);
            this.TabPageFav.Name = "TabPageFav";
            this.TabPageFav.Size = new System.Drawing.Size(232, 494);
            this.TabPageFav.TabIndex = 1;
            this.TabPageFav.Text = "Favorites";
            this.TabPageFav.UseVisualStyleBackColor = true;
            // 
            // ListViewFav
            // 
            this.ListViewFav.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.ListViewFav.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListViewFav.FullRowSelect = true;
            this.ListViewFav.LabelWrap = false;
            this.ListViewFav.Location = new System.Drawing.Point(0, 29);
            this.ListViewFav.MultiSelect = false;
            this.ListViewFav.Name = "ListViewFav";
            this.ListViewFav.ShowGroups = false;
            this.ListViewFav.ShowItemToolTips = true;
            this.ListViewFav.Size = new System.Drawing.Size(232, 465);
            this.ListViewFav.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ListViewFav.TabIndex = 3;
            this.ListViewFav.UseCompatibleStateImageBehavior = false;
            this.ListViewFav.View = System.Windows.Forms.View.List;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Ticker";
            this.columnHeader1.Width = 155;
            // 
            // PanelFavTop
            // 
            this.PanelFavTop.Controls.Add(this.FRemoveButton);
            this.PanelFavTop.Controls.Add(this.FRemoveAllButton);
            this.PanelFavTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelFavTop.Location = new System.Drawing.Point(0, 0);
            this.PanelFavTop.Name = "PanelFavTop";
            this.PanelFavTop.Size = new System.Drawing.Size(232, 29);
            this.PanelFavTop.TabIndex = 0;
            // 
            // FRemoveButton
            // 
            this.FRemoveButton.Location = new System.Drawing.Point(3, 3);
            this.FRemoveButton.Name = "FRemoveButton";
            this.FRemoveButton.Size = new System.Drawing.Size(75, 23);
            this.FRemoveButton.TabIndex = 0;
            this.FRemoveButton.Text = "Remove";
            this.FRemoveButton.UseVisualStyleBackColor = true;
            // 
            // FRemoveAllButton
            // 
            this.FRemoveAllButton.Location = new System.Drawing.Point(84, 3);
            this.FRemoveAllButton.Name = "FRemoveAllButton";
            this.FRemoveAllButton.Size = new System.Drawing.Size(75, 23);
            this.FRemoveAllButton.TabIndex = 0;
            this.FRemoveAllButton.Text = "Remove All";
            this.FRemoveAllButton.UseVisualStyleBackColor = true;
            // 
            // TabPageHistory
            // 
            this.TabPageHistory.Controls.Add(this.PanelHistory);
            this.TabPageHistory.Location = new System.Drawing.Point(4, 4);
            this.TabPageHistory.Name = "TabPageHistory";
            this.TabPageHistory.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageHistory.Size = new System.Drawing.Size(232, 494);
            this.TabPageHistory.TabIndex = 2;
            this.TabPageHistory.Text = "History";
            this.TabPageHistory.UseVisualStyleBackColor = true;
            // 
            // PanelHistory
            // 
            this.PanelHistory.Controls.Add(this.historyListView);
            this.PanelHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelHistory.Location = new System.Drawing.Point(3, 3);
            this.PanelHistory.Name = "PanelHistory";
            this.PanelHistory.Size = new System.Drawing.Size(226, 488);
            this.PanelHistory.TabIndex = 0;
            // 
            // historyListView
            // 
            this.historyListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.historyListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historyListView.FullRowSelect = true;
            this.historyListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.historyListView.LabelWrap = false;
            this.historyListView.Location = new System.Drawing.Point(0, 0);
            this.historyListView.MultiSelect = false;
            this.historyListView.Name = "historyListView";
            this.historyListView.ShowGroups = false;
            this.historyListView.ShowItemToolTips = true;
            this.historyListView.Size = new System.Drawing.Size(226, 488);
            this.historyListView.TabIndex = 6;
            this.historyListView.UseCompatibleStateImageBehavior = false;
            this.historyListView.View = System.Windows.Forms.View.List;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Ticker";
            this.columnHeader3.Width = 155;
            // 
            // TabPageScan
            // 
            this.TabPageScan.Controls.Add(this.PanelScan);
            this.TabPageScan.Location = new System.Drawing.Point(4, 4);
            this.TabPageScan.Name = "TabPageScan";
            this.TabPageScan.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageScan.Size = new System.Drawing.Size(232, 494);
            this.TabPageScan.TabIndex = 3;
            this.TabPageScan.Text = "Scan result";
            this.TabPageScan.UseVisualStyleBackColor = true;
            // 
            // PanelScan
            // 
            this.PanelScan.Controls.Add(this.ListViewScan);
            this.PanelScan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelScan.Location = new System.Drawing.Point(3, 3);
            this.PanelScan.Name = "PanelScan";
            this.PanelScan.Size = new System.Drawing.Size(226, 488);
            this.PanelScan.TabIndex = 1;
            // 
            // ListViewScan
            // 
            this.ListViewScan.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.ListViewScan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ListViewScan.FullRowSelect = true;
            this.ListViewScan.LabelWrap = false;
            this.ListViewScan.Location = new System.Drawing.Point(0, 0);
            this.ListViewScan.MultiSelect = false;
            this.ListViewScan.Name = "ListViewScan";
            this.ListViewScan.ShowGroups = false;
            this.ListViewScan.ShowItemToolTips = true;
            this.ListViewScan.Size = new System.Drawing.Size(226, 488);
            this.ListViewScan.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.ListViewScan.TabIndex = 5;
            this.ListViewScan.UseCompatibleStateImageBehavior = false;
            this.ListViewScan.View = System.Windows.Forms.View.List;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Ticker";
            this.columnHeader2.Width = 155;
            // 
            // TabPagePortfolio
            // 
            this.TabPagePortfolio.Controls.Add(this.portViewControl1);
            this.TabPagePortfolio.Location = new System.Drawing.Point(4, 4);
            this.TabPagePortfolio.Name = "TabPagePortfolio";
            this.TabPagePortfolio.Padding = new System.Windows.Forms.Padding(3);
            this.TabPagePortfolio.Size = new System.Drawing.Size(232, 494);
            this.TabPagePortfolio.TabIndex = 4;
            this.TabPagePortfolio.Text = "Portfolio";
            this.TabPagePortfolio.UseVisualStyleBackColor = true;
            // 
            // portViewControl1
            // 
            this.portViewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.portViewControl1.Location = new System.Drawing.Point(3, 3);
            this.portViewControl1.Name = "portViewControl1";
            this.portViewControl1.Size = new System.Drawing.Size(226, 488);
            this.portViewControl1.TabIndex = 0;
            // 
            // ExportFolderDialog
            // 
            this.ExportFolderDialog.Description = "Export to folder...";
            // 
            // TickerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TabControl1);
            this.Name = "TickerView";
            this.Size = new System.Drawing.Size(240, 502);
            this.PopupMenu.ResumeLayout(false);
            this.TabControl1.ResumeLayout(false);
            this.TabPageEgalmeza.ResumeLayout(false);
            this.EBottomPanel.ResumeLayout(false);
            this.ETopPanel.ResumeLayout(false);
            this.ETopPanel.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.TabPageFav.ResumeLayout(false);
            this.PanelFavTop.ResumeLayout(false);
            this.TabPageHistory.ResumeLayout(false);
            this.PanelHistory.ResumeLayout(false);
            this.TabPageScan.ResumeLayout(false);
            this.PanelScan.ResumeLayout(false);
            this.TabPagePortfolio.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GARDETOR.UI.Component.CustomEx.TabControlDrag TabControl1;
        private System.Windows.Forms.TabPage TabPageEgalmeza;
        private System.Windows.Forms.TabPage TabPageFav;
        private System.Windows.Forms.TabPage TabPageHistory;
        private System.Windows.Forms.TabPage TabPageScan;
        private System.Windows.Forms.Panel EBottomPanel;
        private System.Windows.Forms.Panel ETopPanel;
        private System.Windows.Forms.ComboBox ComboBoxTicker;
        private System.Windows.Forms.ComboBox ComboBoxEgalmeza;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button ChartButton;
        private System.Windows.Forms.ImageList imglist;
        private System.Windows.Forms.Panel PanelFavTop;
        private System.Windows.Forms.Button FRemoveButton;
        private System.Windows.Forms.Button FRemoveAllButton;
        private System.Windows.Forms.ContextMenuStrip PopupMenu;
        private System.Windows.Forms.ToolStripMenuItem addToFavoriteMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton groupStripDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem listAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem categorizeTickerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem filterOnChangeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listNoteMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.TabPage TabPagePortfolio;
        private ListViewEx TickerListView;
        private System.Windows.Forms.TreeView TickerTreeView;
        private ListViewEx ListViewFav;
        private PortViewControl portViewControl1;
        private System.Windows.Forms.Panel PanelHistory;
        private ListViewEx historyListView;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Panel PanelScan;
        private ListViewEx ListViewScan;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.FolderBrowserDialog ExportFolderDialog;
    }
}
