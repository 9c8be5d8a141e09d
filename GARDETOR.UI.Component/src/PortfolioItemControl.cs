/*
 * Provides a form for entering or editing one portfolio trade: ticker, buy/sell type, entry date,
 * price, units and commission, the matching exit values, and a comment. A host first supplies
 * ticker rows through TickerDataSource and the ticker properties, then calls an AssignCurrent
 * overload to choose Add or Edit mode, which fills or clears the inputs and enables the control.
 * Each up-down change rebuilds a PortItem and shows its computed totals, gain/loss and balance.
 * The Add/Update button validates both combos, asks for confirmation and passes a new PortItem to
 * ItemControlActionClick subscribers, while Cancel clears the inputs and raises
 * ItemControlCancelClick.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Mode, master id and the edited row are kept in fields between AssignCurrent and the button
    /// handlers, so a host must call AssignCurrent before the user can act.
    /// </summary>
    public class PortfolioItemControl : UserControl
    {
        /// <summary>
        /// Starts disabled, so nothing can be entered until AssignCurrent or Focus enables it.
        /// </summary>
        public PortfolioItemControl()
        {
            InitializeComponent();

            // Acquire instances
            this.Enabled = false;
            // The data source is bound before the display and value members, so the combo shows
            // "Buy"/"Sell" and SelectedValue returns "B" or "S".
            this.ComboBoxEntryType.DataSource = this.ItemETypeTable;
            this.ComboBoxEntryType.DisplayColumnNames = "edesc";
            this.ComboBoxEntryType.DisplayMember = "edesc";
            this.ComboBoxEntryType.ValueMember = "etype";
            // Assign events
            this.ButtonAction.Click += new EventHandler(ButtonAction_Click);
            this.ButtonCancel.Click += new EventHandler(ButtonCancel_Click);
            // All six up-downs share one handler, so any price, unit or commission edit recomputes
            // every summary label.
            this.UpDownEPrice.ValueChanged += new EventHandler(CalcView_ValueChanged);
            this.UpDownEUnit.ValueChanged += new EventHandler(CalcView_ValueChanged);
            this.UpDownECommission.ValueChanged += new EventHandler(CalcView_ValueChanged);
            this.UpDownXPrice.ValueChanged += new EventHandler(CalcView_ValueChanged);
            this.UpDownXUnit.ValueChanged += new EventHandler(CalcView_ValueChanged);
            this.UpDownXCommission.ValueChanged += new EventHandler(CalcView_ValueChanged);
            // Only the two combos are validated; dates, numbers and the comment have no validation
            // handler.
            this.ComboBoxTicker.Validating += new CancelEventHandler(Control_Validating);
            this.ComboBoxEntryType.Validating += new CancelEventHandler(Control_Validating);
            // Others
            this.calculateView_(null);
        }

        #region Dispose codes
        /// <summary>
        /// Holds components created with a container, such as errorProvider1, so Dispose can
        /// release them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Entry inputs sit directly in PanelMainBottomAdd and the exit inputs in the nested
        /// PanelExit. The up-down maximums (price 9,999,999, units 999,999,999, commission 999,999)
        /// and default minimum of 0 limit what setView_ can assign, and units have no decimal
        /// places, so Convert.ToInt32 on them never loses a fraction.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TextBoxComment = new System.Windows.Forms.TextBox();
            this.PanelMainBottomAdd = new System.Windows.Forms.Panel();
            this.PanelExit = new System.Windows.Forms.Panel();
            this.UpDownXCommission = new System.Windows.Forms.NumericUpDown();
            this.UpDownXUnit = new System.Windows.Forms.NumericUpDown();
            this.UpDownXPrice = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.LabelExitTotal = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.DatePickerXDate = new System.Windows.Forms.DateTimePicker();
            this.label13 = new System.Windows.Forms.Label();
            this.UpDownECommission = new System.Windows.Forms.NumericUpDown();
            this.UpDownEUnit = new System.Windows.Forms.NumericUpDown();
            this.UpDownEPrice = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.LabelBal = new System.Windows.Forms.Label();
            this.LabelGainLoss = new System.Windows.Forms.Label();
            this.LabelEntryTotal = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.DatePickerEDate = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.ComboBoxEntryType = new GARDETOR.UI.Component.MultiColumnComboBoxEx();
            this.label1 = new System.Windows.Forms.Label();
            this.ComboBoxTicker = new GARDETOR.UI.Component.MultiColumnComboBoxEx();
            this.ButtonAction = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.CheckBoxContinueAdd = new System.Windows.Forms.CheckBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.PanelMainBottomAdd.SuspendLayout();
            this.PanelExit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownXCommission)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownXUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownXPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownECommission)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownEUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownEPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // TextBoxComment
            // 
            this.TextBoxComment.Location = new System.Drawing.Point(9, 105);
            this.TextBoxComment.MaxLength = 120;
            this.TextBoxComment.Name = "TextBoxComment";
            this.TextBoxComment.Size = new System.Drawing.Size(323, 20);
            this.TextBoxComment.TabIndex = 11;
            // 
            // PanelMainBottomAdd
            // 
            this.PanelMainBottomAdd.Controls.Add(this.PanelExit);
            this.PanelMainBottomAdd.Controls.Add(this.TextBoxComment);
            this.PanelMainBottomAdd.Controls.Add(this.UpDownECommission);
            this.PanelMainBottomAdd.Controls.Add(this.UpDownEUnit);
            this.PanelMainBottomAdd.Controls.Add(this.UpDownEPrice);
            this.PanelMainBottomAdd.Controls.Add(this.label4);
            this.PanelMainBottomAdd.Controls.Add(this.LabelBal);
            this.PanelMainBottomAdd.Controls.Add(this.LabelGainLoss);
            this.PanelMainBottomAdd.Controls.Add(this.LabelEntryTotal);
            this.PanelMainBottomAdd.Controls.Add(this.label14);
            this.PanelMainBottomAdd.Controls.Add(this.label12);
            this.PanelMainBottomAdd.Controls.Add(this.label6);
            this.PanelMainBottomAdd.Controls.Add(this.label5);
            this.PanelMainBottomAdd.Controls.Add(this.label3);
            this.PanelMainBottomAdd.Controls.Add(this.DatePickerEDate);
            this.PanelMainBottomAdd.Controls.Add(this.label2);
            this.PanelMainBottomAdd.Controls.Add(this.label8);
            this.PanelMainBottomAdd.Controls.Add(this.label9);
            this.PanelMainBottomAdd.Controls.Add(this.ComboBoxEntryType);
            this.PanelMainBottomAdd.Controls.Add(this.label1);
            this.PanelMainBottomAdd.Controls.Add(this.ComboBoxTicker);
            this.PanelMainBottomAdd.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelMainBottomAdd.Location = new System.Drawing.Point(0, 0);
            this.PanelMainBottomAdd.Name = "PanelMainBottomAdd";
            this.PanelMainBottomAdd.Size = new System.Drawing.Size(705, 137);
            this.PanelMainBottomAdd.TabIndex = 8;
            // 
            // PanelExit
            // 
            this.PanelExit.BackColor = System.Drawing.SystemColors.Info;
            this.PanelExit.Controls.Add(this.UpDownXCommission);
            this.PanelExit.Controls.Add(this.UpDownXUnit);
            this.PanelExit.Controls.Add(this.UpDownXPrice);
            this.PanelExit.Controls.Add(this.label11);
            this.PanelExit.Controls.Add(this.LabelExitTotal);
            this.PanelExit.Controls.Add(this.label10);
            this.PanelExit.Controls.Add(this.label7);
            this.PanelExit.Controls.Add(this.DatePickerXDate);
            this.PanelExit.Controls.Add(this.label13);
            this.PanelExit.Location = new System.Drawing.Point(203, 49);
            this.PanelExit.Name = "PanelExit";
            this.PanelExit.Size = new System.Drawing.Size(499, 50);
            this.PanelExit.TabIndex = 13;
            // 
            // UpDownXCommission
            // 
            this.UpDownXCommission.DecimalPlaces = 3;
            this.UpDownXCommission.Location = new System.Drawing.Point(312, 23);
            this.UpDownXCommission.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.UpDownXCommission.Name = "UpDownXCommission";
            this.UpDownXCommission.Size = new System.Drawing.Size(73, 20);
            this.UpDownXCommission.TabIndex = 10;
            this.UpDownXCommission.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.UpDownXCommission.ThousandsSeparator = true;
            // 
            // UpDownXUnit
            // 
            this.UpDownXUnit.Location = new System.Drawing.Point(233, 23);
            this.UpDownXUnit.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.UpDownXUnit.Name = "UpDownXUnit";
            this.UpDownXUnit.Size = new System.Drawing.Size(73, 20);
            this.UpDownXUnit.TabIndex = 9;
            this.UpDownXUnit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.UpDownXUnit.ThousandsSeparator = true;
            // 
            // UpDownXPrice
            // 
            this.UpDownXPrice.DecimalPlaces = 3;
            this.UpDownXPrice.Location = new System.Drawing.Point(135, 23);
            this.UpDownXPrice.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.UpDownXPrice.Name = "UpDownXPrice";
            this.UpDownXPrice.Size = new System.Drawing.Size(92, 20);
            this.UpDownXPrice.TabIndex = 8;
            this.UpDownXPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.UpDownXPrice.ThousandsSeparator = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(132, 5);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(75, 13);
            this.label11.TabIndex = 14;
            this.label11.Text = "Exit Price/Unit";
            // 
            // LabelExitTotal
            // 
            this.LabelExitTotal.ForeColor = System.Drawing.Color.DarkBlue;
            this.LabelExitTotal.Location = new System.Drawing.Point(392, 23);
            this.LabelExitTotal.Name = "LabelExitTotal";
            this.LabelExitTotal.Size = new System.Drawing.Size(100, 13);
            this.LabelExitTotal.TabIndex = 15;
            this.LabelExitTotal.Text = "[exit total value]";
            this.LabelExitTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(309, 5);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(62, 13);
            this.label10.TabIndex = 12;
            this.label10.Text = "Commission";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(230, 5);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(68, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Unit (Shares)";
            // 
            // DatePickerXDate
            // 
            this.DatePickerXDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DatePickerXDate.Location = new System.Drawing.Point(19, 23);
            this.DatePickerXDate.Name = "DatePickerXDate";
            this.DatePickerXDate.Size = new System.Drawing.Size(109, 20);
            this.DatePickerXDate.TabIndex = 7;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(16, 5);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(50, 13);
            this.label13.TabIndex = 11;
            this.label13.Text = "Exit Date";
            // 
            // UpDownECommission
            // 
            this.UpDownECommission.DecimalPlaces = 3;
            this.UpDownECommission.Location = new System.Drawing.Point(513, 25);
            this.UpDownECommission.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.UpDownECommission.Name = "UpDownECommission";
            this.UpDownECommission.Size = new System.Drawing.Size(73, 20);
            this.UpDownECommission.TabIndex = 6;
            this.UpDownECommission.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.UpDownECommission.ThousandsSeparator = true;
            // 
            // UpDownEUnit
            // 
            this.UpDownEUnit.Location = new System.Drawing.Point(434, 25);
            this.UpDownEUnit.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.UpDownEUnit.Name = "UpDownEUnit";
            this.UpDownEUnit.Size = new System.Drawing.Size(73, 20);
            this.UpDownEUnit.TabIndex = 5;
            this.UpDownEUnit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.UpDownEUnit.ThousandsSeparator = true;
            // 
            // UpDownEPrice
            // 
            this.UpDownEPrice.DecimalPlaces = 3;
            this.UpDownEPrice.Location = new System.Drawing.Point(336, 25);
            this.UpDownEPrice.Maximum = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.UpDownEPrice.Name = "UpDownEPrice";
            this.UpDownEPrice.Size = new System.Drawing.Size(92, 20);
            this.UpDownEPrice.TabIndex = 4;
            this.UpDownEPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.UpDownEPrice.ThousandsSeparator = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(333, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Entry Price/Unit";
            // 
            // LabelBal
            // 
            this.LabelBal.ForeColor = System.Drawing.Color.DarkBlue;
            this.LabelBal.Location = new System.Drawing.Point(407, 105);
            this.LabelBal.Name = "LabelBal";
            this.LabelBal.Size = new System.Drawing.Size(100, 13);
            this.LabelBal.TabIndex = 1;
            this.LabelBal.Text = "[balance]";
            this.LabelBal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LabelGainLoss
            // 
            this.LabelGainLoss.ForeColor = System.Drawing.Color.DarkBlue;
            this.LabelGainLoss.Location = new System.Drawing.Point(593, 105);
            this.LabelGainLoss.Name = "LabelGainLoss";
            this.LabelGainLoss.Size = new System.Drawing.Size(100, 13);
            this.LabelGainLoss.TabIndex = 1;
            this.LabelGainLoss.Text = "[gain/loss]";
            this.LabelGainLoss.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LabelEntryTotal
            // 
            this.LabelEntryTotal.ForeColor = System.Drawing.Color.DarkBlue;
            this.LabelEntryTotal.Location = new System.Drawing.Point(593, 25);
            this.LabelEntryTotal.Name = "LabelEntryTotal";
            this.LabelEntryTotal.Size = new System.Drawing.Size(100, 13);
            this.LabelEntryTotal.TabIndex = 1;
            this.LabelEntryTotal.Text = "[entry total value]";
            this.LabelEntryTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(355, 105);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(46, 13);
            this.label14.TabIndex = 1;
            this.label14.Text = "Balance";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(510, 105);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(56, 13);
            this.label12.TabIndex = 1;
            this.label12.Text = "Gain/Loss";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(662, 7);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(31, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "Total";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(510, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Commission";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(431, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Unit (Shares)";
            // 
            // DatePickerEDate
            // 
            this.DatePickerEDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DatePickerEDate.Location = new System.Drawing.Point(220, 25);
            this.DatePickerEDate.Name = "DatePickerEDate";
            this.DatePickerEDate.Size = new System.Drawing.Size(109, 20);
            this.DatePickerEDate.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(217, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Entry Date";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(9, 89);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(51, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "Comment";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(133, 7);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(54, 13);
            this.label9.TabIndex = 1;
            this.label9.Text = "Entry type";
            // 
            // ComboBoxEntryType
            // 
            this.ComboBoxEntryType.DisplayVerticalLine = false;
            this.ComboBoxEntryType.DropDownHeight = 92;
            this.ComboBoxEntryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxEntryType.DropDownWidth = 121;
            this.ComboBoxEntryType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ComboBoxEntryType.FormattingEnabled = true;
            this.ComboBoxEntryType.ItemDropDownHeight = 18;
            this.ComboBoxEntryType.Location = new System.Drawing.Point(133, 25);
            this.ComboBoxEntryType.MaxDropDownItems = 5;
            this.ComboBoxEntryType.Name = "ComboBoxEntryType";
            this.ComboBoxEntryType.Size = new System.Drawing.Size(81, 18);
            this.ComboBoxEntryType.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Ticker";
            // 
            // ComboBoxTicker
            // 
            this.ComboBoxTicker.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.ComboBoxTicker.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.ComboBoxTicker.DisplayVerticalLine = false;
            this.ComboBoxTicker.DropDownHeight = 992;
            this.ComboBoxTicker.DropDownWidth = 350;
            this.ComboBoxTicker.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ComboBoxTicker.FormattingEnabled = true;
            this.ComboBoxTicker.ItemDropDownHeight = 18;
            this.ComboBoxTicker.Location = new System.Drawing.Point(6, 25);
            this.ComboBoxTicker.MaxDropDownItems = 55;
            this.ComboBoxTicker.Name = "ComboBoxTicker";
            this.ComboBoxTicker.Size = new System.Drawing.Size(121, 18);
            this.ComboBoxTicker.TabIndex = 1;
            // 
            // ButtonAction
            // 
            this.ButtonAction.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonAction.Location = new System.Drawing.Point(537, 143);
            this.ButtonAction.Name = "ButtonAction";
            this.ButtonAction.Size = new System.Drawing.Size(75, 23);
            this.ButtonAction.TabIndex = 13;
            this.ButtonAction.Text = "Add";
            this.ButtonAction.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ButtonCancel.Location = new System.Drawing.Point(618, 143);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.ButtonCancel.TabIndex = 14;
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // CheckBoxContinueAdd
            // 
            this.CheckBoxContinueAdd.AutoSize = true;
            this.CheckBoxContinueAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CheckBoxContinueAdd.Location = new System.Drawing.Point(348, 143);
            this.CheckBoxContinueAdd.Name = "CheckBoxContinueAdd";
            this.CheckBoxContinueAdd.Size = new System.Drawing.Size(175, 18);
            this.CheckBoxContinueAdd.TabIndex = 12;
            this.CheckBoxContinueAdd.Text = "Enable continuously add trade";
            this.CheckBoxContinueAdd.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // PortfolioItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.CheckBoxContinueAdd);
            this.Controls.Add(this.PanelMainBottomAdd);
            this.Controls.Add(this.ButtonAction);
            this.Controls.Add(this.ButtonCancel);
            this.Name = "PortfolioItemControl";
            this.Size = new System.Drawing.Size(705, 178);
            this.PanelMainBottomAdd.ResumeLayout(false);
            this.PanelMainBottomAdd.PerformLayout();
            this.PanelExit.ResumeLayout(false);
            this.PanelExit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownXCommission)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownXUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownXPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownECommission)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownEUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDownEPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private TextBox TextBoxComment;
        private Panel PanelMainBottomAdd;
        private NumericUpDown UpDownECommission;
        private NumericUpDown UpDownEUnit;
        private NumericUpDown UpDownEPrice;
        private Label label4;
        private Label LabelBal;
        private Label LabelGainLoss;
        private Label LabelEntryTotal;
        private Label label14;
        private Label label12;
        private Label label6;
        private Label label5;
        private Label label3;
        private DateTimePicker DatePickerEDate;
        private Label label2;
        private Label label8;
        private Label label9;
        private MultiColumnComboBoxEx ComboBoxEntryType;
        private Label label1;
        private MultiColumnComboBoxEx ComboBoxTicker;
        private Button ButtonAction;
        private Button ButtonCancel;
        private CheckBox CheckBoxContinueAdd;
        private ErrorProvider errorProvider1;
        private Panel PanelExit;
        private NumericUpDown UpDownXCommission;
        private NumericUpDown UpDownXUnit;
        private NumericUpDown UpDownXPrice;
        private Label label11;
        private Label LabelExitTotal;
        private Label label10;
        private Label label7;
        private DateTimePicker DatePickerXDate;
        private Label label13;
        #endregion

        /// <summary>
        /// Set by Control_Validating and read by ButtonAction_Click right after each validation
        /// call.
        /// </summary>
        private bool isError = false;
        /// <summary>
        /// Passed to PortItem.Calculate; AssignCurrent replaces this default with the host's value.
        /// </summary>
        private int daysinmonth_ = 22;
        private ItemControlActionHandler actionClick_;
        private ItemControlCancelHandler cancelClick_;
        /// <summary>
        /// Receives the mode, the new PortItem, and the row from the second AssignCurrent overload
        /// (null after the first overload).
        /// </summary>
        public delegate void ItemControlActionHandler(PortItemUIAction action, PortItem p, DataRow row);
        public delegate void ItemControlCancelHandler();
        private int masterid_;
        private PortItemUIAction itemaction_;
        private PortItem item_;
        /// <summary>
        /// Given back unchanged to the action handler so the host can find which row an update
        /// belongs to.
        /// </summary>
        private DataRow selectedrow_;

        /// <summary>
        /// Any value other than Add is treated as an update by the button and label texts.
        /// </summary>
        public enum PortItemUIAction : byte { Add, Edit };

        /// <summary>
        /// Builds a fresh two-row table on each read: code "B" means Buy and "S" means Sell,
        /// matching the 0/1 byte mapping used when a PortItem is built.
        /// </summary>
        private DataTable ItemETypeTable
        {
            get
            {
                DataTable t = new DataTable();
                t.Columns.Add("etype", typeof(String));
                t.Columns.Add("edesc", typeof(String));
                t.Rows.Add(new Object[] { "B", "Buy" });
                t.Rows.Add(new Object[] { "S", "Sell" });
                return t;
            }
        }

        /// <summary>
        /// Validates the ticker first, then the entry type, stopping at the first failure, because
        /// each Control_Validating call clears earlier errors and resets isError.
        /// </summary>
        private void ButtonAction_Click(Object sender, EventArgs e)
        {
            this.label1.Text = "Ticker (Edit trade)";
            String action = this.itemaction_ == PortItemUIAction.Add ? "Add" : "Update";
            Control_Validating(this.ComboBoxTicker, null);
            if (this.isError) {
                return;
            }
            Control_Validating(this.ComboBoxEntryType, null);
            if (this.isError) {
                return;
            }
            // The prompt reads "Add trade item now ?" in Add mode and "Update trade item now ?"
            // otherwise.
            if (MessageBox.Show(String.Format("{0} trade item now ?", action), LocalConfig.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // "B" maps to 0; any other code, here only "S", maps to 1.
                Byte etype = this.ComboBoxEntryType.SelectedValue.ToString() == "B" ? (Byte)0 : (Byte)1;
                PortItem p = new PortItem(
                    this.masterid_,
                    this.ComboBoxTicker.SelectedValue.ToString(),
                    etype,
                    this.DatePickerEDate.Value,
                    Convert.ToDouble(this.UpDownEPrice.Value),
                    Convert.ToInt32(this.UpDownEUnit.Value),
                    Convert.ToSingle(this.UpDownECommission.Value),
                    this.DatePickerXDate.Value,
                    Convert.ToDouble(this.UpDownXPrice.Value),
                    Convert.ToInt32(this.UpDownXUnit.Value),
                    Convert.ToSingle(this.UpDownXCommission.Value),
                    this.TextBoxComment.Text);
                // The finally block resets or disables the form even when a subscriber throws, and
                // the exception still propagates afterwards.
                try
                {
                    if (this.actionClick_ != null) {
                        this.actionClick_(this.itemaction_, p, this.selectedrow_);
                    }
                }
                finally
                {
                    // With the checkbox ticked the form switches to Add mode, zeroes the inputs
                    // and refocuses the ticker, so the next trade can be typed at once; otherwise
                    // it is disabled until the host assigns again.
                    if (this.CheckBoxContinueAdd.Checked) {
                        this.itemaction_ = PortItemUIAction.Add;
                        this.calculateView_(null);
                        this.label1.Text = "Ticker (New trade)";
                        this.ButtonAction.Text = "Add";
                        this.Focus();
                    } else {
                        this.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Inputs are zeroed inside try so the control is still disabled and subscribers notified
        /// if the reset throws.
        /// </summary>
        private void ButtonCancel_Click(Object sender, EventArgs e)
        {
            try
            {
                this.calculateView_(null);
            }
            finally
            {
                this.Enabled = false;
                if (this.cancelClick_ != null) {
                    this.cancelClick_();
                }
            }
        }

        /// <summary>
        /// The CancelEventArgs is never read, which lets ButtonAction_Click call this with null.
        /// The error provider is cleared first, so at most one error icon shows at a time.
        /// </summary>
        private void Control_Validating(Object sender, CancelEventArgs e)
        {
            this.isError = false;
            this.errorProvider1.Clear();
            try
            {
                if (sender is MultiColumnComboBoxEx) {
                    if ((sender as MultiColumnComboBoxEx) == this.ComboBoxTicker) {
                        // Combo Ticker
                        if (String.IsNullOrEmpty(this.ComboBoxTicker.Text)) {
                            throw new UserException("Ticker cannot be empty.");
                        }
                        String v = this.ComboBoxTicker.Text;
                        // A ticker that passes is rewritten in upper case, e.g. "abc" becomes
                        // "ABC" when a cntr_code row "ABC" exists.
                        if (this.isValidTicker_(v)) {
                            this.ComboBoxTicker.Text = v.ToUpper();
                        } else {
                            throw new UserException("Ticker not found.");
                        }
                    } else if (sender as MultiColumnComboBoxEx == this.ComboBoxEntryType) {
                        // Combo entry type
                        if (this.ComboBoxEntryType.SelectedValue == null) {
                            throw new UserException("Entry type cannot be empty.");
                        }
                    }
                }
            }
            catch (UserException ee) {
                // The failing combo gets the message beside it and takes focus so the user can
                // correct it.
                this.isError = true;
                this.errorProvider1.SetError((sender as Control), ee.Message);
                (sender as Control).Focus();
            }
        }

        /// <summary>
        /// Looks up the upper-cased text in the cntr_code column of tickerdata_, doubling single
        /// quotes so a value like O'X becomes the filter cntr_code='O''X'. Exactly one row must
        /// match; zero rows or duplicate codes both count as not found. TickerDataSource must first
        /// supply a table that has a cntr_code column.
        /// </summary>
        private Boolean isValidTicker_(String value)
        {
            Boolean v = false;
            try
            {
                DataRow[] cs = this.tickerdata_.Select(String.Format("cntr_code='{0}'", value.ToUpper().Replace("'", "''")));
                v = cs.Length == 1;
            }
            finally
            {
                this.tickerdata_.Select();
            }
            return v;
        }

        /// <summary>
        /// Skips the calculation until both combos have a selection; in the constructor the ticker
        /// combo has no data source yet, so the initial reset returns here.
        /// </summary>
        private void CalcView_ValueChanged(Object sender, EventArgs e)
        {
            if (this.ComboBoxTicker.SelectedValue == null) {
                return;
            }
            if (this.ComboBoxEntryType.SelectedValue == null) {
                return;
            }
            String cntr_code = this.ComboBoxTicker.SelectedValue.ToString();
            String etype = this.ComboBoxEntryType.SelectedValue.ToString();
            // Dates are taken with .Date, so the time part is dropped before the PortItem
            // calculates.
            PortItem p = new PortItem(
                this.masterid_,
                cntr_code,
                (etype == "B" ? (Byte)0 : (Byte)1),
                this.DatePickerEDate.Value.Date,
                Convert.ToDouble(this.UpDownEPrice.Value),
                Convert.ToInt32(this.UpDownEUnit.Value),
                Convert.ToSingle(this.UpDownECommission.Value),
                this.DatePickerXDate.Value.Date,
                Convert.ToDouble(this.UpDownXPrice.Value),
                Convert.ToInt32(this.UpDownXUnit.Value),
                Convert.ToSingle(this.UpDownXCommission.Value),
                this.TextBoxComment.Text);
            this.calculateView_(p);
        }

        /// <summary>
        /// Hides the inherited Focus: it enables the form and puts the caret in the ticker combo.
        /// </summary>
        public void Focus()
        {
            this.Enabled = true;
            this.ComboBoxTicker.Focus();
        }

        /// <summary>
        /// Hides the inherited property with a setter only, and applies the value to each direct
        /// child control rather than to the user control itself.
        /// </summary>
        public Boolean Enabled
        {
            set
            {
                foreach (Control c in this.Controls) {
                    c.Enabled = value;
                    if (c is MultiColumnComboBoxEx) {
                        (c as MultiColumnComboBoxEx).BackColor = value ? SystemColors.Control : SystemColors.Window;
                    }
                }
            }
        }

        /// <summary>
        /// Custom accessors store subscribers in actionClick_, which ButtonAction_Click checks for
        /// null before invoking.
        /// </summary>
        public event ItemControlActionHandler ItemControlActionClick
        {
            add { this.actionClick_ += value; }
            remove { this.actionClick_ -= value; }
        }

        public event ItemControlCancelHandler ItemControlCancelClick
        {
            add { this.cancelClick_ += value; }
            remove { this.cancelClick_ -= value; }
        }

        /// <summary>
        /// Replaced by TickerDataSource; isValidTicker_ filters this table.
        /// </summary>
        private DataTable tickerdata_ = new DataTable();

        /// <summary>
        /// A null item zeroes every input, clears the comment and resets the labels; otherwise the
        /// item computes its figures with daysinmonth_ and the labels show them, with gain/loss in
        /// red when negative and dark blue at zero or above. Resetting an up-down can raise
        /// ValueChanged and recompute labels through CalcView_ValueChanged when both combos have a
        /// selection.
        /// </summary>
        private void calculateView_(PortItem p)
        {
            if (p == null) {
                this.UpDownEPrice.Value = new Decimal(0);
                this.UpDownEUnit.Value = new Decimal(0);
                this.UpDownECommission.Value = new Decimal(0);
                this.LabelEntryTotal.Text = "0.00";

                this.UpDownXPrice.Value = new Decimal(0);
                this.UpDownXUnit.Value = new Decimal(0);
                this.UpDownXCommission.Value = new Decimal(0);
                this.LabelExitTotal.Text = "0.00";

                this.LabelGainLoss.Text = "0.00";
                this.TextBoxComment.Text = String.Empty;
                this.LabelBal.Text = "0";
            } else {
                p.Calculate(this.daysinmonth_);
                this.LabelEntryTotal.Text = p.EntryTotal.ToString(AppInfo.PriceFormat);
                this.LabelExitTotal.Text = p.ExitTotal.ToString(AppInfo.PriceFormat);
                this.LabelGainLoss.Text = p.GainLoss.ToString(AppInfo.PriceFormat);
                if (p.GainLoss >= 0) {
                    this.LabelGainLoss.ForeColor = Color.DarkBlue;
                } else {
                    this.LabelGainLoss.ForeColor = Color.Red;
                }
                this.LabelBal.Text = p.BalUnit.ToString(AppInfo.VolFormat);
            }
        }

        /// <summary>
        /// Assigning a value outside an up-down's range, such as 1,000,000,000 units against the
        /// 999,999,999 maximum or a negative price, throws; the catch reports it, and fields after
        /// the failing one keep their previous values.
        /// </summary>
        private void setView_(PortItem p)
        {
            try
            {
                this.ComboBoxTicker.SelectedValue = p.Cntr_code;
                this.ComboBoxEntryType.SelectedValue = p.EType == 0 ? "B" : "S";
                // DateTime.MinValue marks a missing date and shows today instead.
                this.DatePickerEDate.Value = (p.EDate == DateTime.MinValue ? DateTime.Now : p.EDate);
                this.UpDownEPrice.Value = Convert.ToDecimal(p.EPrice);
                this.UpDownEUnit.Value = p.EUnit;
                this.UpDownECommission.Value = Convert.ToDecimal(p.ECommission);

                this.DatePickerXDate.Value = (p.XDate == DateTime.MinValue ? DateTime.Now : p.XDate);
                this.UpDownXPrice.Value = Convert.ToDecimal(p.XPrice);
                this.UpDownXUnit.Value = p.XUnit;
                this.UpDownXCommission.Value = Convert.ToDecimal(p.XCommission);

                this.TextBoxComment.Text = p.Comment;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error converting trade values.\nState: " + e.Message);
            }
        }

        /// <summary>
        /// Prepares a blank form: both dates become now in Add mode, the stored item and row are
        /// cleared, and the finally block zeroes the inputs and enables the form.
        /// </summary>
        public void AssignCurrent(Int32 MasterId, PortItemUIAction action, Int32 DaysInMonth)
        {
            try
            {
                this.masterid_ = MasterId;
                this.itemaction_ = action;
                this.daysinmonth_ = DaysInMonth;
                if (this.itemaction_ == PortItemUIAction.Add) {
                    this.DatePickerEDate.Value = DateTime.Now;
                    this.DatePickerXDate.Value = DateTime.Now;
                }
                this.ButtonAction.Text = (action == PortItemUIAction.Add) ? "Add" : "Update";
                this.CheckBoxContinueAdd.Visible = (action == PortItemUIAction.Add);
                this.item_ = null;
                this.label1.Text = (action == PortItemUIAction.Add) ? "Ticker (New trade)" : "Ticker (Edit trade)";
                this.selectedrow_ = null;
            }
            finally
            {
                this.calculateView_(null);
                this.Enabled = true;
            }
        }

        /// <summary>
        /// In Edit mode the inputs are filled from p; in Add mode they keep their current values.
        /// The finally block always runs calculateView_(p), so a null p zeroes the form and a
        /// non-null p fills the labels. A null p in Edit mode makes setView_ report an error
        /// through its message box before that reset.
        /// </summary>
        public void AssignCurrent(Int32 MasterId, PortItemUIAction action, Int32 DaysInMonth, PortItem p, DataRow row)
        {
            try
            {
                this.masterid_ = MasterId;
                this.itemaction_ = action;
                this.daysinmonth_ = DaysInMonth;
                this.item_ = p;
                if (action == PortItemUIAction.Add) {
                    this.label1.Text = "Ticker (New trade)";
                    this.ButtonAction.Text = "Add";
                    this.CheckBoxContinueAdd.Visible = true;
                } else {
                    this.setView_(p);
                    this.label1.Text = "Ticker (Edit trade)";
                    this.ButtonAction.Text = "Update";
                    this.CheckBoxContinueAdd.Visible = false;
                }
                this.selectedrow_ = row;
            }
            finally
            {
                this.calculateView_(p);
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Sets both the table used by isValidTicker_ and the ticker combo's items, so they always
        /// refer to the same rows.
        /// </summary>
        public DataTable TickerDataSource
        {
            set
            {
                this.tickerdata_ = value;
                this.ComboBoxTicker.DataSource = value;
            }
        }

        /// <summary>
        /// Only changes visibility; a later AssignCurrent call sets it again from the mode.
        /// </summary>
        public Boolean IsAddContinual
        {
            set
            {
                this.CheckBoxContinueAdd.Visible = value;
            }
        }

        public String TickerDisplayColumns
        {
            set
            {
                this.ComboBoxTicker.DisplayColumnNames = value;
            }
        }

        /// <summary>
        /// The member chosen here is what SelectedValue returns and what becomes the PortItem's
        /// ticker, while validation matches the typed text against the cntr_code column.
        /// </summary>
        public String TickerValueMember
        {
            set
            {
                this.ComboBoxTicker.ValueMember = value;
            }
        }
    }
}
