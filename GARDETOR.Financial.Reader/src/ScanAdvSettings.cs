/*
 * Shows a modal dialog that edits a ScanAdvInfo: general scan filters (period, minimum period
 * count, last-price range, average volume over a period, 52-week high/low, logarithm price) plus a
 * tree of indicator scan parameters held by ScanTreeView. Execute records the user type and
 * indicator source, fills the controls through initSettings_, loads the tree, hooks the event
 * handlers and then calls ShowDialog. On OK, getSettings_ reads the controls back into the
 * returned settings. While the dialog is open, the Add, Modify and Remove links edit the tree from
 * the indicator dropdown, the compare-sign combo and the value and percent boxes. Selecting a tree
 * node copies that node back into the same controls, and IndicatorCheckBox enables or disables the
 * whole indicator group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Systems;
using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Model.Financial;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.UI.Component;

namespace GARDETOR.Financial.Reader
{
    public class ScanAdvSettings : Form
    {
        /// <summary>
        /// Each entry is "label;sign". The position of an entry must match the ValueCompareSign
        /// value. AfterSelect and ModifyLinkLabel_Click convert between enum and combo index
        /// directly, and getvcSign_ indexes this array with the enum, so reordering entries would
        /// mislabel every stored comparison.
        /// </summary>
        private static string[] ValueCompareArr = new string[] { "Greater;>", "Less;<", "AnyValue;?" };
        /// <summary>
        /// Index 0 must stay the "greater" entry with sign "&gt;". flagPercCompareControls_ maps
        /// isPercGreater to index 0, ModifyLinkLabel_Click tests SelectedIndex == 0, and
        /// AddLinkLabel_Click tests the stored sign against "&gt;".
        /// </summary>
        private static string[] PercentCompareArr = new string[] { "Above;>", "Below;<" };

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox ScanSettingsGroupBox;
        private GARDETOR.UI.Component.IndicatorDropdown indicatorDropdown1;
        private System.Windows.Forms.CheckBox LogarithmPriceCheckBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox PeriodComboBox;
        private System.Windows.Forms.TextBox VolPeriodTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox PercValueTextBox;
        private System.Windows.Forms.TextBox IndValueTextBox;
        private System.Windows.Forms.ComboBox PercComboBox;
        private System.Windows.Forms.ComboBox IndCompareSignComboBox;
        private System.Windows.Forms.CheckBox IndicatorCheckBox;
        private System.Windows.Forms.Label SeparatorLabel;
        private System.Windows.Forms.Label IndicatorListLabel;
        private System.Windows.Forms.LinkLabel DelLinkLabel;
        private System.Windows.Forms.LinkLabel ModifyLinkLabel;
        private System.Windows.Forms.LinkLabel AddLinkLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox VolTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox EpriceTextBox;
        private System.Windows.Forms.TextBox MinDataSizeTextBox;
        private System.Windows.Forms.TextBox BpriceTextBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label PriceLabel;
        private System.Windows.Forms.CheckBox YearlyHighLowCheckBox;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label ParentLabel;
        private System.Windows.Forms.Label label10;
        private ScanTreeView scanTreeView1;
        private System.Windows.Forms.Label label11;
        
        /// <summary>
        /// Set by Execute before initSettings_ runs, because the user type decides which period
        /// items are offered and whether the month guard is hooked. getSettings_ also copies it
        /// into the result.
        /// </summary>
        private UserType ut_;
        /// <summary>
        /// Passed to scanTreeView1.Initialize in Execute, which must run before the tree is filled.
        /// </summary>
        private IndicatorEx indicatorEx_;

        /// <summary>
        /// Disposes the components container when one exists, then lets the base Form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanAdvSettings));
            this.ScanSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.scanTreeView1 = new GARDETOR.Financial.Reader.ScanTreeView();
            this.indicatorDropdown1 = new GARDETOR.UI.Component.IndicatorDropdown();
            this.LogarithmPriceCheckBox = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.ParentLabel = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.PeriodComboBox = new System.Windows.Forms.ComboBox();
            this.VolPeriodTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.PercValueTextBox = new System.Windows.Forms.TextBox();
            this.IndValueTextBox = new System.Windows.Forms.TextBox();
            this.PercComboBox = new System.Windows.Forms.ComboBox();
            this.IndCompareSignComboBox = new System.Windows.Forms.ComboBox();
            this.IndicatorCheckBox = new System.Windows.Forms.CheckBox();
            this.SeparatorLabel = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.IndicatorListLabel = new System.Windows.Forms.Label();
            this.DelLinkLabel = new System.Windows.Forms.LinkLabel();
            this.ModifyLinkLabel = new System.Windows.Forms.LinkLabel();
            this.AddLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.VolTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.EpriceTextBox = new System.Windows.Forms.TextBox();
            this.MinDataSizeTextBox = new System.Windows.Forms.TextBox();
            this.BpriceTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.PriceLabel = new System.Windows.Forms.Label();
            this.YearlyHighLowCheckBox = new System.Windows.Forms.CheckBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.ScanSettingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScanSettingsGroupBox
            // 
            this.ScanSettingsGroupBox.Controls.Add(this.label11);
            this.ScanSettingsGroupBox.Controls.Add(this.scanTreeView1);
            this.ScanSettingsGroupBox.Controls.Add(this.indicatorDropdown1);
            this.ScanSettingsGroupBox.Controls.Add(this.LogarithmPriceCheckBox);
            this.ScanSettingsGroupBox.Controls.Add(this.label9);
            this.ScanSettingsGroupBox.Controls.Add(this.ParentLabel);
            this.ScanSettingsGroupBox.Controls.Add(this.label10);
            this.ScanSettingsGroupBox.Controls.Add(this.label7);
            this.ScanSettingsGroupBox.Controls.Add(this.PeriodComboBox);
            this.ScanSettingsGroupBox.Controls.Add(this.VolPeriodTextBox);
            this.ScanSettingsGroupBox.Controls.Add(this.label1);
            this.ScanSettingsGroupBox.Controls.Add(this.PercValueTextBox);
            this.ScanSettingsGroupBox.Controls.Add(this.IndValueTextBox);
            this.ScanSettingsGroupBox.Controls.Add(this.PercComboBox);
            this.ScanSettingsGroupBox.Controls.Add(this.IndCompareSignComboBox);
            this.ScanSettingsGroupBox.Controls.Add(this.IndicatorCheckBox);
            this.ScanSettingsGroupBox.Controls.Add(this.SeparatorLabel);
            this.ScanSettingsGroupBox.Controls.Add(this.label6);
            this.ScanSettingsGroupBox.Controls.Add(this.IndicatorListLabel);
            this.ScanSettingsGroupBox.Controls.Add(this.DelLinkLabel);
            this.ScanSettingsGroupBox.Controls.Add(this.ModifyLinkLabel);
            this.ScanSettingsGroupBox.Controls.Add(this.AddLinkLabel);
            this.ScanSettingsGroupBox.Controls.Add(this.label4);
            this.ScanSettingsGroupBox.Controls.Add(this.VolTextBox);
            this.ScanSettingsGroupBox.Controls.Add(this.label3);
            this.ScanSettingsGroupBox.Controls.Add(this.EpriceTextBox);
            this.ScanSettingsGroupBox.Controls.Add(this.MinDataSizeTextBox);
            this.ScanSettingsGroupBox.Controls.Add(this.BpriceTextBox);
            this.ScanSettingsGroupBox.Controls.Add(this.label8);
            this.ScanSettingsGroupBox.Controls.Add(this.label5);
            this.ScanSettingsGroupBox.Controls.Add(this.label2);
            this.ScanSettingsGroupBox.Controls.Add(this.PriceLabel);
            this.ScanSettingsGroupBox.Controls.Add(this.YearlyHighLowCheckBox);
            this.ScanSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.ScanSettingsGroupBox.Location = new System.Drawing.Point(0, 0);
            this.ScanSettingsGroupBox.Name = "ScanSettingsGroupBox";
            this.ScanSettingsGroupBox.Size = new System.Drawing.Size(696, 450);
            this.ScanSettingsGroupBox.TabIndex = 42;
            this.ScanSettingsGroupBox.TabStop = false;
            this.ScanSettingsGroupBox.Text = "Scan settings :-";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(16, 428);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(149, 13);
            this.label11.TabIndex = 113;
            this.label11.Text = "Drag parent to reposition scan";
            // 
            // scanTreeView1
            // 
            this.scanTreeView1.AllowDrop = true;
            this.scanTreeView1.AvgVolPeriod = ((short)(0));
            this.scanTreeView1.AvgVolume = 0;
            this.scanTreeView1.BeginPrice = 0;
            this.scanTreeView1.Delay = 0;
            this.scanTreeView1.EndPrice = 0;
            this.scanTreeView1.Indent = 15;
            this.scanTreeView1.isCheckIndicator = false;
            this.scanTreeView1.isCheckYrHighLow = false;
            this.scanTreeView1.isLogarithm = false;
            this.scanTreeView1.ItemHeight = 15;
            this.scanTreeView1.Location = new System.Drawing.Point(19, 206);
            this.scanTreeView1.MinDataSize = 0;
            this.scanTreeView1.Name = "scanTreeView1";
            this.scanTreeView1.Period = GARDETOR.Data.Financial.DataPeriod.dpDaily;
            this.scanTreeView1.SelectedScanIndParam = ((ScanIndParam)(resources.GetObject("scanTreeView1.SelectedScanIndParam")));
            this.scanTreeView1.ShowRootLines = false;
            this.scanTreeView1.Size = new System.Drawing.Size(310, 219);
            this.scanTreeView1.TabIndex = 112;
            // 
            // indicatorDropdown1
            // 
            this.indicatorDropdown1.Location = new System.Drawing.Point(342, 211);
            this.indicatorDropdown1.Name = "indicatorDropdown1";
            this.indicatorDropdown1.SelectedIndicator = new GARDETOR.Data.Financial.IndicatorInfo();
            this.indicatorDropdown1.SelectIndicatorEnable = true;
            this.indicatorDropdown1.Size = new System.Drawing.Size(345, 112);
            this.indicatorDropdown1.TabIndex = 111;
            // 
            // LogarithmPriceCheckBox
            // 
            this.LogarithmPriceCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.LogarithmPriceCheckBox.Location = new System.Drawing.Point(338, 139);
            this.LogarithmPriceCheckBox.Name = "LogarithmPriceCheckBox";
            this.LogarithmPriceCheckBox.Size = new System.Drawing.Size(180, 16);
            this.LogarithmPriceCheckBox.TabIndex = 110;
            this.LogarithmPriceCheckBox.Text = "Use logarithm price";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(397, 356);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(15, 13);
            this.label9.TabIndex = 109;
            this.label9.Text = "%";
            // 
            // ParentLabel
            // 
            this.ParentLabel.AutoSize = true;
            this.ParentLabel.Location = new System.Drawing.Point(519, 356);
            this.ParentLabel.Name = "ParentLabel";
            this.ParentLabel.Size = new System.Drawing.Size(22, 13);
            this.ParentLabel.TabIndex = 108;
            this.ParentLabel.Text = "[...]";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(544, 329);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(30, 13);
            this.label10.TabIndex = 108;
            this.label10.Text = "AND";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(453, 329);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(33, 13);
            this.label7.TabIndex = 108;
            this.label7.Text = "value";
            // 
            // PeriodComboBox
            // 
            this.PeriodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PeriodComboBox.FormattingEnabled = true;
            this.PeriodComboBox.Location = new System.Drawing.Point(107, 18);
            this.PeriodComboBox.Name = "PeriodComboBox";
            this.PeriodComboBox.Size = new System.Drawing.Size(121, 21);
            this.PeriodComboBox.TabIndex = 106;
            // 
            // VolPeriodTextBox
            // 
            this.VolPeriodTextBox.Location = new System.Drawing.Point(141, 105);
            this.VolPeriodTextBox.MaxLength = 10;
            this.VolPeriodTextBox.Name = "VolPeriodTextBox";
            this.VolPeriodTextBox.Size = new System.Drawing.Size(34, 20);
            this.VolPeriodTextBox.TabIndex = 83;
            this.VolPeriodTextBox.Text = "0";
            this.VolPeriodTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(181, 105);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 105;
            this.label1.Text = "equals to ";
            // 
            // PercValueTextBox
            // 
            this.PercValueTextBox.Location = new System.Drawing.Point(357, 356);
            this.PercValueTextBox.MaxLength = 6;
            this.PercValueTextBox.Name = "PercValueTextBox";
            this.PercValueTextBox.Size = new System.Drawing.Size(34, 20);
            this.PercValueTextBox.TabIndex = 95;
            this.PercValueTextBox.Text = "0";
            this.PercValueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // IndValueTextBox
            // 
            this.IndValueTextBox.Location = new System.Drawing.Point(493, 329);
            this.IndValueTextBox.MaxLength = 7;
            this.IndValueTextBox.Name = "IndValueTextBox";
            this.IndValueTextBox.Size = new System.Drawing.Size(45, 20);
            this.IndValueTextBox.TabIndex = 96;
            this.IndValueTextBox.Text = "0.00";
            this.IndValueTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // PercComboBox
            // 
            this.PercComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PercComboBox.Location = new System.Drawing.Point(423, 356);
            this.PercComboBox.Name = "PercComboBox";
            this.PercComboBox.Size = new System.Drawing.Size(90, 21);
            this.PercComboBox.TabIndex = 104;
            // 
            // IndCompareSignComboBox
            // 
            this.IndCompareSignComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.IndCompareSignComboBox.Location = new System.Drawing.Point(357, 329);
            this.IndCompareSignComboBox.Name = "IndCompareSignComboBox";
            this.IndCompareSignComboBox.Size = new System.Drawing.Size(90, 21);
            this.IndCompareSignComboBox.TabIndex = 102;
            // 
            // IndicatorCheckBox
            // 
            this.IndicatorCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.IndicatorCheckBox.Location = new System.Drawing.Point(19, 161);
            this.IndicatorCheckBox.Name = "IndicatorCheckBox";
            this.IndicatorCheckBox.Size = new System.Drawing.Size(268, 16);
            this.IndicatorCheckBox.TabIndex = 86;
            this.IndicatorCheckBox.Text = "Enable indicator scan below";
            // 
            // SeparatorLabel
            // 
            this.SeparatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.SeparatorLabel.Location = new System.Drawing.Point(14, 180);
            this.SeparatorLabel.Name = "SeparatorLabel";
            this.SeparatorLabel.Size = new System.Drawing.Size(669, 3);
            this.SeparatorLabel.TabIndex = 94;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(339, 192);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(220, 13);
            this.label6.TabIndex = 93;
            this.label6.Text = "Select indicator menu again to add new scan";
            // 
            // IndicatorListLabel
            // 
            this.IndicatorListLabel.AutoSize = true;
            this.IndicatorListLabel.Location = new System.Drawing.Point(16, 192);
            this.IndicatorListLabel.Name = "IndicatorListLabel";
            this.IndicatorListLabel.Size = new System.Drawing.Size(85, 13);
            this.IndicatorListLabel.TabIndex = 93;
            this.IndicatorListLabel.Text = "Indicators scan:-";
            // 
            // DelLinkLabel
            // 
            this.DelLinkLabel.AutoSize = true;
            this.DelLinkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DelLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.DelLinkLabel.Location = new System.Drawing.Point(339, 428);
            this.DelLinkLabel.Name = "DelLinkLabel";
            this.DelLinkLabel.Size = new System.Drawing.Size(47, 13);
            this.DelLinkLabel.TabIndex = 89;
            this.DelLinkLabel.TabStop = true;
            this.DelLinkLabel.Text = "Remove";
            this.DelLinkLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // ModifyLinkLabel
            // 
            this.ModifyLinkLabel.AutoSize = true;
            this.ModifyLinkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ModifyLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ModifyLinkLabel.Location = new System.Drawing.Point(374, 389);
            this.ModifyLinkLabel.Name = "ModifyLinkLabel";
            this.ModifyLinkLabel.Size = new System.Drawing.Size(38, 13);
            this.ModifyLinkLabel.TabIndex = 88;
            this.ModifyLinkLabel.TabStop = true;
            this.ModifyLinkLabel.Text = "Modify";
            this.ModifyLinkLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // AddLinkLabel
            // 
            this.AddLinkLabel.AutoSize = true;
            this.AddLinkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.AddLinkLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.AddLinkLabel.Location = new System.Drawing.Point(339, 389);
            this.AddLinkLabel.Name = "AddLinkLabel";
            this.AddLinkLabel.Size = new System.Drawing.Size(26, 13);
            this.AddLinkLabel.TabIndex = 91;
            this.AddLinkLabel.TabStop = true;
            this.AddLinkLabel.Text = "Add";
            this.AddLinkLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(299, 105);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(220, 13);
            this.label4.TabIndex = 87;
            this.label4.Text = "or higher (Leave volume 0 to skip this criteria)";
            // 
            // VolTextBox
            // 
            this.VolTextBox.Location = new System.Drawing.Point(240, 105);
            this.VolTextBox.MaxLength = 10;
            this.VolTextBox.Name = "VolTextBox";
            this.VolTextBox.Size = new System.Drawing.Size(56, 20);
            this.VolTextBox.TabIndex = 84;
            this.VolTextBox.Text = "0";
            this.VolTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 105);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(119, 13);
            this.label3.TabIndex = 82;
            this.label3.Text = "Volume average period ";
            // 
            // EpriceTextBox
            // 
            this.EpriceTextBox.Location = new System.Drawing.Point(187, 73);
            this.EpriceTextBox.MaxLength = 7;
            this.EpriceTextBox.Name = "EpriceTextBox";
            this.EpriceTextBox.Size = new System.Drawing.Size(48, 20);
            this.EpriceTextBox.TabIndex = 81;
            this.EpriceTextBox.Text = "0.00";
            this.EpriceTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // MinDataSizeTextBox
            // 
            this.MinDataSizeTextBox.Location = new System.Drawing.Point(107, 47);
            this.MinDataSizeTextBox.MaxLength = 5;
            this.MinDataSizeTextBox.Name = "MinDataSizeTextBox";
            this.MinDataSizeTextBox.Size = new System.Drawing.Size(48, 20);
            this.MinDataSizeTextBox.TabIndex = 78;
            this.MinDataSizeTextBox.Text = "0";
            this.MinDataSizeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // BpriceTextBox
            // 
            this.BpriceTextBox.Location = new System.Drawing.Point(107, 73);
            this.BpriceTextBox.MaxLength = 7;
            this.BpriceTextBox.Name = "BpriceTextBox";
            this.BpriceTextBox.Size = new System.Drawing.Size(48, 20);
            this.BpriceTextBox.TabIndex = 80;
            this.BpriceTextBox.Text = "0.00";
            this.BpriceTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 18);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(85, 15);
            this.label8.TabIndex = 77;
            this.label8.Text = "Period";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 47);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 15);
            this.label5.TabIndex = 75;
            this.label5.Text = "Min. period";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(163, 73);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 13);
            this.label2.TabIndex = 79;
            this.label2.Text = "to";
            // 
            // PriceLabel
            // 
            this.PriceLabel.Location = new System.Drawing.Point(16, 73);
            this.PriceLabel.Name = "PriceLabel";
            this.PriceLabel.Size = new System.Drawing.Size(85, 15);
            this.PriceLabel.TabIndex = 76;
            this.PriceLabel.Text = "Last price from";
            // 
            // YearlyHighLowCheckBox
            // 
            this.YearlyHighLowCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.YearlyHighLowCheckBox.Location = new System.Drawing.Point(19, 139);
            this.YearlyHighLowCheckBox.Name = "YearlyHighLowCheckBox";
            this.YearlyHighLowCheckBox.Size = new System.Drawing.Size(310, 16);
            this.YearlyHighLowCheckBox.TabIndex = 85;
            this.YearlyHighLowCheckBox.Text = "List ticker(s) against 52 weeks high / low";
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.OKButton.Location = new System.Drawing.Point(528, 471);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 44;
            this.OKButton.Text = "&OK";
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CancelButton.Location = new System.Drawing.Point(608, 471);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 43;
            this.CancelButton.Text = "Ca&ncel";
            // 
            // ScanAdvSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(696, 510);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.ScanSettingsGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanAdvSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit scan settings...";
            this.ScanSettingsGroupBox.ResumeLayout(false);
            this.ScanSettingsGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The two comparison combos are filled here, once per instance. Execute fills the rest
        /// from the settings it receives.
        /// </summary>
        public ScanAdvSettings()
        {
            InitializeComponent();

            IndCompareSignComboBox.Items.Clear();
            // Column 0 becomes the displayed text and column 1 the sign stored in the ListItem.
            string[,] ValueCompareArr2 = ArrayUtil.SplittedList(ValueCompareArr);
            // GetLength(0) is the number of rows, one per "label;sign" entry, so three rows for
            // the value combo.
            for (int i = 0; i < ValueCompareArr2.GetLength(0); i++)
                IndCompareSignComboBox.Items.Add(
                    new ListItem(ValueCompareArr2[i, 0].ToString(), ValueCompareArr2[i, 1].ToString()));
            // Defaults to the first entry ("Greater") until a tree node or Modify sets another.
            IndCompareSignComboBox.SelectedIndex = 0;

            PercComboBox.Items.Clear();
            string[,] PercentCompareArr2 = ArrayUtil.SplittedList(PercentCompareArr);
            for (int i = 0; i < PercentCompareArr2.GetLength(0); i++)
                PercComboBox.Items.Add(
                    new ListItem(PercentCompareArr2[i, 0].ToString(), PercentCompareArr2[i, 1].ToString()));
            // Defaults to "Above", which AddLinkLabel_Click turns into isPercGreater = true.
            PercComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK. Only then is settings replaced with
        /// the edited values; on Cancel the caller's object is left as passed.
        /// </summary>
        public bool Execute(UserType ut, IndicatorEx indicatorEx, ref ScanAdvInfo settings)
        {
            // Both fields must be assigned before initSettings_ and scanTreeView1.Initialize,
            // which read them.
            ut_ = ut;
            indicatorEx_ = indicatorEx;

            initSettings_(settings);
          
            // Initialize must run before Edit loads the existing scan parameters into the tree.
            scanTreeView1.Initialize(indicatorEx_ , true);
            // Edit receives the whole settings object so the tree can show the stored indicator
            // parameters.
            scanTreeView1.Edit(settings);
            scanTreeView1.ExpandAll();

            // IndicatorCheckBox.Checked was set in initSettings_ before CheckedChanged is hooked
            // below, so no handler ran then. This call applies the initial enabled state instead.
            flagIndicatorGroup_(settings.isCheckIndicator);
            
            // Handlers are attached on every Execute call, so an instance should go through
            // Execute only once or each click would run twice.
            this.AddLinkLabel.Click += new EventHandler(this.AddLinkLabel_Click);
            this.ModifyLinkLabel.Click += new EventHandler(this.ModifyLinkLabel_Click);
            this.DelLinkLabel.Click += new EventHandler(this.DelLinkLabel_Click);

            this.IndicatorCheckBox.CheckedChanged += IndicatorCheckBox_CheckedChanged;
            
            this.scanTreeView1.AfterSelect += new TreeViewEventHandler(this.scanTreeView1_AfterSelect);
            this.indicatorDropdown1.ItemClicked += indicatorDropdown1_ItemClicked;
            this.indicatorDropdown1.IndicatorParentChanged += indicatorDropdown1_IndicatorParentChanged;
            this.FormClosing += ScanAdvSettings_FormClosing;
            
            // Stays false for Cancel, for the close box, or for any other result than OK.
            bool isOpenFile = false;

            // Blocks until the dialog closes. An OK press may be refused by
            // ScanAdvSettings_FormClosing, so this call returns OK only once every numeric box
            // parses.
            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
            {
                // FormClosing has already parsed each numeric box into the same number types used
                // here, so these conversions do not fail at this point.
                settings = getSettings_(settings);
                isOpenFile = true;
            }

            return isOpenFile;
 
        }

        private void scanTreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Any exception while the controls are refilled is reported in a message box instead
            // of escaping the tree's event.
            try
            {
                // Only user-driven selection refreshes the editing controls. Selection changes
                // made in code while the tree lacks focus leave the controls as they are.
                if (!(sender as ScanTreeView).Focused) return;

                // Reads the parameter behind the node the user just selected.
                ScanIndParam info = (sender as ScanTreeView).SelectedScanIndParam;

                indicatorDropdown1.SelectedIndicator = info.Indicator;

                // The enum value is used directly as the combo index (vcGreater 0, Less 1,
                // AnyValue 2 by array order).
                IndCompareSignComboBox.SelectedIndex = (int)info.ValueCompareSign;
                // The value is shown with the current culture's formatting, which Add and Modify
                // parse back with Convert.ToSingle.
                IndValueTextBox.Text = info.IndValue.ToString();

                // Passes false for isParentEnabled, so for an overlay the dropdown's parent
                // selector is disabled while an existing entry is shown.
                flagPercCompareControls_(info, info.Indicator.isOverlay, info.Indicator.ParentId, indicatorDropdown1.ParentText, false);
            }
            catch (Exception err)
            {
                MessageBox.Show("Error on view changes" +
                    "\nState: " + err.Message,
                    LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs when the user picks an indicator from the dropdown menu to start a new scan entry.
        /// </summary>
        void indicatorDropdown1_ItemClicked(IndicatorMenuAction action, IndicatorInfo selected, string SelectedParentText)
        {
            // A fresh ScanIndParam carries only the chosen indicator, so the percent box and combo
            // are refilled from that new object's Percent and isPercGreater.
            ScanIndParam info = new ScanIndParam();
            info.Indicator = selected;

            // Passes true, so for an overlay the dropdown lets the user choose the parent again.
            flagPercCompareControls_(info, selected.isOverlay, selected.ParentId, SelectedParentText, true);
        }

        void indicatorDropdown1_IndicatorParentChanged(string SelectedParentText)
        {
            // Keeps the label next to the percent combo in step with the parent chosen in the
            // dropdown.
            ParentLabel.Text = SelectedParentText;
        }

        #region Methods

        /// <summary>
        ///  initialize indicator info
        /// </summary>
        /// <param name="settings"></param>
        private void initSettings_(ScanAdvInfo settings)
        {

            // Trial and Free users still see a third item, but it is labelled as disabled and
            // guarded by the handler hooked below.
            if (ut_ == UserType.utEDTrial || ut_ == UserType.utEDFree)
            {
                this.PeriodComboBox.Items.AddRange(new object[] {
                    "Day",
                    "Week",
                    "Month (disabled)"});

                // Only Trial and Free users get this guard, which pushes a "Month (disabled)" pick
                // back to Day.
                this.PeriodComboBox.SelectedIndexChanged += PeriodComboBox_SelectedIndexChanged;
            }
            else
            {
                this.PeriodComboBox.Items.AddRange(new object[] {
                    "Day",
                    "Week",
                    "Month"});
            }

            // Items must be added above before SelectedIndex is set, or the assignment throws.
            // The index is the period's (Day 0, Week 1, Month 2); the trial guard resets a month
            // to Day.
            PeriodComboBox.SelectedIndex = (int)settings.Period;
            
            // Numbers are shown with ToString in the current culture. getSettings_ and the
            // FormClosing check parse them back the same way.
            MinDataSizeTextBox.Text = settings.MinDataSize.ToString();
            BpriceTextBox.Text = settings.BeginPrice.ToString();
            EpriceTextBox.Text = settings.EndPrice.ToString();
            VolPeriodTextBox.Text = settings.AvgVolPeriod.ToString();
            VolTextBox.Text = settings.AvgVolume.ToString();

            YearlyHighLowCheckBox.Checked = settings.isCheckYrHighLow;
            // Setting Checked here raises no handler, because IndicatorCheckBox_CheckedChanged is
            // attached only later in Execute.
            IndicatorCheckBox.Checked = settings.isCheckIndicator;

            LogarithmPriceCheckBox.Checked = settings.isLogarithm;
        }

        /// <summary>
        /// Hooked only for Trial and Free users by initSettings_. The user-type test is repeated
        /// inside the handler.
        /// </summary>
        private void PeriodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if (ut_ == UserType.utEDTrial || ut_ == UserType.utEDFree)
                if (comboBox.SelectedIndex == 0 ||
                    comboBox.SelectedIndex == 1)
                {

                }
                else
                {
                    // Setting the index raises SelectedIndexChanged again, but index 0 passes the
                    // check, so it does not loop.
                    comboBox.SelectedIndex = 0;
                    // Example: a trial user picks index 2, the combo is reset to Day (index 0),
                    // and then this message is shown.
                    verbose_("This feature is not supported in Freeware or Trial version.");
                }
        }

        private ScanAdvInfo getSettings_(ScanAdvInfo settings)
        {
            // Fields not written below keep the values the caller passed in.
            ScanAdvInfo info = settings;
            // Records the user type the dialog was opened with in the returned settings.
            info.ut = ut_; 

            // GetText returns a ComboBox's SelectedIndex, not its text. Index 0 gives Daily and
            // any other index gives Weekly; the next line must follow, so that index 2 becomes
            // Monthly.
            info.Period = int.Parse(GetValue_th_(PeriodComboBox)) == 0 ? DataPeriod.dpDaily : DataPeriod.dpWeekly;
            info.Period = int.Parse(GetValue_th_(PeriodComboBox)) == 2 ? DataPeriod.dpMonthly : info.Period;

            info.BeginPrice = Convert.ToDouble(GetValue_th_(BpriceTextBox));
            info.EndPrice = Convert.ToDouble(GetValue_th_(EpriceTextBox));
            // Convert.ToInt16 throws FormatException on non-numeric text and OverflowException
            // above 32767, which the 10-character limit allows; OK does not close the dialog on
            // such text (ScanAdvSettings_FormClosing).
            info.AvgVolPeriod = Convert.ToInt16(GetValue_th_(VolPeriodTextBox));
            // Average volume is an Int32, while the period and minimum size are Int16. FormClosing
            // checks each box against the same type.
            info.AvgVolume = Convert.ToInt32(GetValue_th_(VolTextBox));
            info.MinDataSize = Convert.ToInt16(GetValue_th_(MinDataSizeTextBox));

            // GetText lowercases Checked.ToString(), so the match against "true" depends on that
            // ToLower call.
            info.isLogarithm = GetValue_th_(LogarithmPriceCheckBox) == "true" ? true : false;

            info.isCheckYrHighLow = GetValue_th_(YearlyHighLowCheckBox) == "true" ? true : false;
            info.isCheckIndicator = GetValue_th_(IndicatorCheckBox) == "true" ? true : false;

            // The tree's parameters are stored even when the indicator scan is unchecked.
            // isCheckIndicator records whether they apply.
            info.ScanParams = scanTreeView1.GetScanParams();

            return info;
        }

        /// <summary>
        /// A null info resets the percent fields. For non-overlay indicators the percent controls
        /// are disabled and the parent label is cleared, whatever info held. isParentEnabled is
        /// applied only to overlays.
        /// </summary>
        private void flagPercCompareControls_(object info, bool isOverlay, int ParentId, string ParentText, bool isParentEnabled)
        {
            // A null info resets the percent fields to 0 and "Above" and shows the placeholder
            // parent text.
            if (info == null)
            {
                PercValueTextBox.Text = "0";
                PercComboBox.SelectedIndex = 0;
                ParentLabel.Text = "[...]";
            }
            else
            {
                // The cast throws InvalidCastException for any object that is not a ScanIndParam.
                // In AfterSelect that exception is caught and shown as a message.
                ScanIndParam _info = (ScanIndParam)info;

                PercValueTextBox.Text = _info.Percent.ToString();
                // isPercGreater true selects "Above" (index 0), and false selects "Below" (index
                // 1).
                PercComboBox.SelectedIndex = _info.isPercGreater ? 0 : 1; ;
                ParentLabel.Text = ParentText;
            }

            // Overlay indicators take a percent condition against a parent, so only they keep the
            // percent controls enabled.
            if (isOverlay)
            {
                indicatorDropdown1.ParentEnabled = isParentEnabled;
                PercValueTextBox.Enabled = true;
                PercComboBox.Enabled = true;
            }
            else
            {
                PercValueTextBox.Enabled = false;
                PercComboBox.Enabled = false;
                // Overrides any parent text set in the branch above, since a non-overlay has no
                // parent.
                ParentLabel.Text = "[...]";
            }
        }

        #endregion

        #region Events

        private void ExpandAllLinkLabel_Click(object sender, EventArgs e)
        {
            // Expands every node so all scan parameters are visible.
            scanTreeView1.ExpandAll();
        }

        /// <summary>
        /// OK keeps the dialog open while a price, volume or period box holds no number of the
        /// type getSettings_ converts it to.
        /// </summary>
        private void ScanAdvSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            double price;
            short period;
            int volume;
            // The parsed values are discarded; only success matters. Both prices reuse one
            // variable. Example: VolPeriodTextBox "40000" fails short.TryParse, so e.Cancel keeps
            // the dialog open. A Cancel result skips the check entirely.
            if (DialogResult == DialogResult.OK && !(double.TryParse(BpriceTextBox.Text, out price) && double.TryParse(EpriceTextBox.Text, out price)
                && short.TryParse(VolPeriodTextBox.Text, out period) && int.TryParse(VolTextBox.Text, out volume) && short.TryParse(MinDataSizeTextBox.Text, out period)))
            {
                e.Cancel = true;
                verbose_("Price, volume and period must be numeric figures.");
            }
        }

        private void AddLinkLabel_Click(object sender, EventArgs e)
        {
            // The new entry uses whichever indicator the dropdown currently holds.
            IndicatorInfo current = indicatorDropdown1.SelectedIndicator;

            // On invalid text the box is reset and nothing is added, so the tree is untouched.
            if (!StringEx.IsNumber(IndValueTextBox.Text))
            {
                IndValueTextBox.Text = "0.00";

                verbose_("Compare value must be numeric figure.");
                return;
            }

            // Percent is validated only for overlays, because it is editable only for them.
            if (!StringEx.IsNumber(PercValueTextBox.Text) && current.isOverlay)
            {
                PercValueTextBox.Text = "0";

                verbose_("Percent must be numeric figure.");
                return;
            }

            // Builds the short parent code, such as "C" for a price child or the parent's id,
            // which is stored with the entry.
            string parentString = getParentString_(current);
            // Refreshes the label from the dropdown so it matches the parent just stored.
            ParentLabel.Text = indicatorDropdown1.ParentText;

            int index = IndCompareSignComboBox.SelectedIndex;
            // With nothing selected (-1), the first entry is used.
            ListItem vcSign = (ListItem)IndCompareSignComboBox.Items[index == -1 ? 0 : index];

            index = PercComboBox.SelectedIndex;
            // Guards the same -1 case as the sign combo above.
            ListItem percGreater = (ListItem)PercComboBox.Items[index == -1 ? 0 : index];

            // Empty percent text is stored as 0.
            float percentValue = string.IsNullOrEmpty(PercValueTextBox.Text) ?
                0 : Convert.ToSingle(PercValueTextBox.Text);

            // IndexOf returns the same index used to fetch vcSign, so the cast gives the enum
            // value of the chosen entry.
            scanTreeView1.Add(current,
                (ValueCompareSign)(byte)IndCompareSignComboBox.Items.IndexOf(vcSign),
                Convert.ToSingle(IndValueTextBox.Text), percGreater.Value == ">",
                percentValue, parentString);
        }

        /// <summary>
        /// ParentId -1 gives "". ParentId 1 maps ChildId 1..4 to "O", "H", "L", "C", and any other
        /// ChildId to "V". Any other ParentId is returned as its number, e.g. 7 gives "7".
        /// </summary>
        private string getParentString_(IndicatorInfo current)
        {
            // Stays empty when the indicator has no parent (ParentId -1).
            string result = string.Empty;

            if (current.ParentId != -1)
            {
                // A price parent identifies its child series by ChildId instead of by its own id.
                if (current.ParentId == (int)IndicatorType.itPrice) //child
                {
                    switch (current.ChildId)
                    {
                        case 1: result = "O"; break;
                        case 2: result = "H"; break;
                        case 3: result = "L"; break;
                        case 4: result = "C"; break;
                        default: result = "V"; break;
                    }
                }
                else
                    result = current.ParentId.ToString();
            }

            return result;
        }

        /// <summary>
        /// Rewrites the selected tree entry in place from the editing controls.
        /// </summary>
        private void ModifyLinkLabel_Click(object sender, EventArgs e)
        {
            // Writing SelectedScanIndParam would otherwise refill the editing controls through
            // AfterSelect. Removing a freshly created delegate works because delegates compare by
            // target and method. The finally block re-hooks the handler even on the early return.
            scanTreeView1.AfterSelect -= new TreeViewEventHandler(this.scanTreeView1_AfterSelect);
            
            try
            {
                // Without a selection there is nothing to rewrite. The finally block still
                // re-hooks AfterSelect.
                if (!scanTreeView1.isSelected)
                {
                    verbose_("Please select a scan parameter to modify.");
                    return;
                }

                // Fields are written onto this object and then assigned back through
                // SelectedScanIndParam, so the tree takes the change.
                ScanIndParam info = scanTreeView1.SelectedScanIndParam;
                IndicatorInfo current = indicatorDropdown1.SelectedIndicator;

                // The same checks as Add, before any field of the selected parameter is written.
                if (!StringEx.IsNumber(IndValueTextBox.Text))
                {
                    IndValueTextBox.Text = "0.00";

                    verbose_("Compare value must be numeric figure.");
                    return;
                }

                if (!StringEx.IsNumber(PercValueTextBox.Text) && current.isOverlay)
                {
                    PercValueTextBox.Text = "0";

                    verbose_("Percent must be numeric figure.");
                    return;
                }

                info.Indicator = current;

                // The combo index is cast straight to the enum, following the order rule on
                // ValueCompareArr.
                info.ValueCompareSign = (ValueCompareSign)(byte)IndCompareSignComboBox.SelectedIndex;
                info.IndValue = Convert.ToSingle(IndValueTextBox.Text);

                // Index 0 is "Above", so this follows the same rule as Add's ">" test.
                info.isPercGreater = PercComboBox.SelectedIndex == 0;
                info.Percent = Convert.ToSingle(PercValueTextBox.Text);

                // Recomputed, because the user may have chosen a different indicator or parent in
                // the dropdown.
                info.Parent = getParentString_(current);


                string vcSign = getvcSign_(info.ValueCompareSign);
                // With "AnyValue" the typed compare value is discarded and stored as 0.
                if (info.ValueCompareSign == ValueCompareSign.vcAnyValue)
                    info.IndValue = 0;

                // Runs while AfterSelect is detached, so the write does not bounce back into the
                // controls.
                scanTreeView1.SelectedScanIndParam = info;


            }
            finally
            {
                scanTreeView1.AfterSelect += new TreeViewEventHandler(this.scanTreeView1_AfterSelect);
            }
        }

        private void DelLinkLabel_Click(object sender, EventArgs e)
        {
            // Checked before unhooking, so the early return leaves the handler attached.
            if (!scanTreeView1.isSelected)
            {
                verbose_("Please select a scan parameter to delete.");
                return;
            }

            // Unhooked during Remove so the resulting selection change does not rewrite the
            // editing controls. The finally block re-hooks it even if Remove throws.
            scanTreeView1.AfterSelect -= new TreeViewEventHandler(this.scanTreeView1_AfterSelect);

            try
            {

                // Removes the selected entry. The tree chooses the next selection itself.
                scanTreeView1.Remove();
            }
            finally
            {
                scanTreeView1.AfterSelect += new TreeViewEventHandler(this.scanTreeView1_AfterSelect);
            }
        }

        /// <summary>
        /// Signatures used to marshal control reads onto the UI thread through Control.Invoke.
        /// </summary>
        private delegate string GetTextDelegate(Control control);
        private delegate ListView.ListViewItemCollection GetViewItemsDelegate(ListView view);
        /// <summary>
        /// Reads a control's value on the UI thread: a call from another thread is marshalled
        /// through Invoke.
        /// </summary>
        private string GetValue_th_(Control control)
        {
            // InvokeRequired is true when the caller is not on the thread that created the
            // control.
            if (control.InvokeRequired)
            {
                GetTextDelegate d = new GetTextDelegate(GetText);
                // Invoke returns object, so the string is recovered with ToString.
                return Invoke(d, new object[] { control }).ToString();
            }
            return GetText(control);
        }

        /// <summary>
        /// ComboBox gives SelectedIndex as text ("-1" when nothing is selected). CheckBox gives
        /// "true" or "false". Any other control type gives "".
        /// </summary>
        private string GetText(Control control)
        {
            if (control is ComboBox)
            {
                return (control as ComboBox).SelectedIndex.ToString();
            }

            if (control is TextBox)
            {
                return (control as TextBox).Text;
            }

            if (control is CheckBox)
            {
                return (control as CheckBox).Checked.ToString().ToLower();
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns a ListView's Items, marshalled to the UI thread in the same way as GetValue_th_.
        /// </summary>
        private ListView.ListViewItemCollection GetListView_th_(ListView control)
        {
            if (control.InvokeRequired)
            {
                GetViewItemsDelegate d = new GetViewItemsDelegate(getListView_);
                return (ListView.ListViewItemCollection)Invoke(d, new object[] { control });
            }
            return getListView_(control);
        }

        private ListView.ListViewItemCollection getListView_(ListView view)
        {
            return view.Items;
        }

        /// <summary>
        /// Enables the percent controls whenever state is true, even for non-overlay indicators.
        /// They are set per indicator only when flagPercCompareControls_ runs again.
        /// </summary>
        private void flagIndicatorGroup_(bool state)
        {
            //controls in indicator panel
            indicatorDropdown1.Enabled = state;
            // Every editing control of the indicator section follows the one flag, including the
            // links.
            IndCompareSignComboBox.Enabled = state;
            IndValueTextBox.Enabled = state;
            PercValueTextBox.Enabled = state;
            PercComboBox.Enabled = state;

            AddLinkLabel.Enabled = state;
            ModifyLinkLabel.Enabled = state;
            DelLinkLabel.Enabled = state;

            scanTreeView1.Enabled = state;
            // A disabled tree keeps its white background unless it is repainted in the system
            // control colour, so the colour is switched by hand.
            if (scanTreeView1.Enabled)
                scanTreeView1.BackColor = Color.White;
            else
                scanTreeView1.BackColor = System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// Attached in Execute after the initial state is applied, so it reacts only to user
        /// clicks.
        /// </summary>
        private void IndicatorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = (sender as CheckBox);
            bool isChecked = checkBox.Checked;

            // When re-enabled, the percent controls stay enabled until a tree selection or
            // dropdown pick runs flagPercCompareControls_ again.
            flagIndicatorGroup_(isChecked);


        }

        #endregion

        #region Utilities

        /// <summary>
        /// Returns the single character after ';', e.g. "Less;&lt;" gives "&lt;". An entry with no
        /// ';' after position 0 is returned whole.
        /// </summary>
        private string getvcSign_(ValueCompareSign vcSign)
        {
            string result = string.Empty;
            // The enum value is used as the array index, so a value outside 0..2 throws
            // IndexOutOfRangeException.
            result = ValueCompareArr[(byte)vcSign];
            int index = result.IndexOf(';');
            // Example: "Greater;>" has ';' at index 7, so Substring(8, 1) gives ">". Only one
            // character is kept after the separator.
            if (index > 0)
                result = result.Substring(index + 1, 1);

            return result;
        }

        #endregion

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Close without a DialogResult set leaves ShowDialog returning Cancel, so Execute
            // reports false.
            this.Close();
        }

        /// <summary>
        /// showing an information message box
        /// </summary>
        /// <param name="message"></param>
        private void verbose_(string message)
        {
            // Shows a modal information box captioned with the product name. Every validation
            // message in this dialog goes through here.
            MessageBox.Show(message,
                LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
