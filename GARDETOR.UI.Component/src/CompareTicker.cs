/*
 * Shows a modal dialog with five rows, each a checkbox, a ticker drop-down and a folder label, for
 * picking tickers to compare against a parent ticker. Execute stores the cache, current folder id
 * and ticker table in fields, removes the parent ticker from the table, gives each drop-down its
 * own copy, pre-fills rows from the incoming list and shows the form. Each drop-down's Tag holds
 * the folder id its ticker belongs to: the value-change and Compare handlers set it to the current
 * folder, while pre-filled rows keep their own. Ticking a checkbox enables the drop-down named in
 * its Tag. On OK the checked rows become upper-cased unique ids that replace the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GARDETOR.Systems;
using GARDETOR.Controls;
using GARDETOR.Data.Financial;
using GARDETOR.UI.Financial;


namespace GARDETOR.UI.Component
{
  public class CompareTicker: Form
  {
    /// <summary>
    /// These three arrays are index-aligned, so row i is tickers[i], labels[i] and checkboxes[i];
    /// Execute relies on this when pre-filling.
    /// </summary>
    MultiColumnComboBoxEx[] tickers;
    Label[] labels;
    CheckBox[] checkboxes;
    /// <summary>
    /// Folder id of the cache at the time Execute ran, stamped onto drop-downs whose value the user
    /// changes.
    /// </summary>
    int folderid_;

    /// <summary>
    /// Has cntr_code as its primary key (set in Execute), which the Compare validation needs for
    /// Rows.Find.
    /// </summary>
    System.Data.DataTable tickertable_;
    ICache cache_;

    private System.ComponentModel.IContainer components;
    private Label label1;
    private MultiColumnComboBoxEx ComboBoxTicker0;
    private MultiColumnComboBoxEx ComboBoxTicker1;
    private MultiColumnComboBoxEx ComboBoxTicker3;
    private MultiColumnComboBoxEx ComboBoxTicker2;
    private MultiColumnComboBoxEx ComboBoxTicker4;
    private CheckBox CheckBox0;
    private CheckBox CheckBox1;
    private CheckBox CheckBox2;
    private CheckBox CheckBox3;
    private CheckBox CheckBox4;
    private Button ButtonCompare;
    private Button ButtonCancel;
    private ErrorProvider errorProvider1;
    private Label LabelEx4;
    private Label LabelEx3;
    private Label LabelEx2;
    private Label LabelEx1;
    private Label LabelEx0;
    
    public CompareTicker()
    {
      InitializeComponent();
      Initialize_();
    }

    void Initialize_()
    {
      tickers = new MultiColumnComboBoxEx[] { ComboBoxTicker0, ComboBoxTicker1, ComboBoxTicker2, ComboBoxTicker3, ComboBoxTicker4 };
      labels = new Label[] { LabelEx0, LabelEx1, LabelEx2, LabelEx3, LabelEx4 };
      checkboxes = new CheckBox[] { CheckBox0, CheckBox1, CheckBox2, CheckBox3, CheckBox4 };

      foreach (MultiColumnComboBoxEx c in tickers)
      {
        c.DisplayColumnNames = "cntr_code,desc,category";
        c.ValueMember = "cntr_code";
        // Drop-downs start disabled and become usable only when their checkbox is ticked.
        c.Enabled = false;
      }
      foreach (Label c in labels) { c.Text = "<none>"; }

      ComboBoxTicker0.SelectedValueChanged += new EventHandler(ComboBox_SelectedValueChanged);
      ComboBoxTicker1.SelectedValueChanged += new EventHandler(ComboBox_SelectedValueChanged);
      ComboBoxTicker2.SelectedValueChanged += new EventHandler(ComboBox_SelectedValueChanged);
      ComboBoxTicker3.SelectedValueChanged += new EventHandler(ComboBox_SelectedValueChanged);
      ComboBoxTicker4.SelectedValueChanged += new EventHandler(ComboBox_SelectedValueChanged);

      CheckBox0.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
      CheckBox1.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
      CheckBox2.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
      CheckBox3.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
      CheckBox4.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);

      ButtonCompare.Click += new EventHandler(ButtonCompare_Click);
    }

    private void ButtonCompare_Click(object sender, EventArgs e)
    {
      // ButtonCompare has DialogResult OK from the designer, so the form closes unless this
      // handler resets DialogResult to None.
      bool error = false;
      errorProvider1.Clear();
      
      foreach (MultiColumnComboBoxEx c in tickers) 
      {
        if (c.Enabled)
        {
          if(c.Tag == null)
          {
            c.Tag = folderid_;
          }

          int folderid = Convert.ToInt16(c.Tag);
          // Only tickers of the current folder are checked against the table; pre-filled tickers
          // from another folder pass without lookup.
          if (folderid == folderid_)
          {
            System.Data.DataRow r = tickertable_.Rows.Find(c.Text);
            if (r == null)
            {
              errorProvider1.SetError(c, "Invalid ticker, please re-select from list.");
              error = true;
              // Stops at the first invalid ticker, so at most one error icon is shown.
              break;
            }
          }
        }
      }

      DialogResult = error == true ? DialogResult.None : DialogResult.OK;
    }

    private void ComboBox_SelectedValueChanged(object sender, EventArgs e)
    {
      MultiColumnComboBoxEx c = sender as MultiColumnComboBoxEx;
      c.Tag = folderid_;

      if (c.Enabled && !string.IsNullOrEmpty(c.Text))
      {
        // Pairs ComboBoxTickerN with LabelExN through the shared trailing digit, so renaming
        // either control breaks the lookup.
        string label = "LabelEx" + c.Name.Right(1);
        Label l = this.Controls[label] as Label;
        l.Text = cache_.GetFolderShortName(folderid_);
      }
    }

    private void CheckBox_CheckedChanged(object sender, EventArgs e)
    {
      CheckBox c = sender as CheckBox;
      // The checkbox Tag holds the name of its drop-down, set in the designer.
      string name = c.Tag.ToString();
      MultiColumnComboBoxEx ex = this.Controls[name] as MultiColumnComboBoxEx;
      ex.Enabled = c.Checked;
    }

    List<string> Selected
    {
      get
      {
        List<string> selected = new List<string>();

        string combobox;
        MultiColumnComboBoxEx ex;
        string text;
        short fid;
        CounterInfo ci;
        foreach (CheckBox c in checkboxes)
        {
          if (c.Checked)
          {
            combobox = c.Tag.ToString();
            ex = this.Controls[combobox] as MultiColumnComboBoxEx;
            // Skips any drop-down whose Tag was never set, since no folder id is known for it.
            if (ex.Tag != null)
            {
              text = ex.Text.Trim();
              fid = Convert.ToInt16(ex.Tag);
              ci = new CounterInfo(fid, text);

              if (!string.IsNullOrEmpty(text) && selected.IndexOf(ci.UniqueId) < 0)
              {
                selected.Add(ci.UniqueId.ToUpper());
              }
            }
          }
        }

        return selected;
      }
    }

    public bool Execute(UserType ut, string ParentTicker, ICache cache, System.Data.DataTable TickerTable, ref List<string> CompareList)
    {
      Text = string.Format("Ex: {0} - Compare ticker(s)...", 
              cache.GetFolderShortName(cache.FolderId));

      cache_ = cache;
      folderid_ = cache.FolderId;
      tickertable_ = TickerTable;

      TickerTable.PrimaryKey = new System.Data.DataColumn[] { TickerTable.Columns["cntr_code"] };
      
      // remove the (Parent) ticker from list
      System.Data.DataRow[] matches;
      // Quotes are doubled so a ticker containing an apostrophe still forms a valid filter
      // expression.
      matches = TickerTable.Select(string.Format("cntr_code='{0}'", (ParentTicker ?? string.Empty).Replace("'", "''")));
      if(matches.Length == 1)
      {
        matches[0].Delete();
        // Commits the deletion so the row is gone before the table is copied into the drop-downs.
        TickerTable.AcceptChanges();
      }

      foreach (MultiColumnComboBoxEx c in tickers)
      {
        // Each drop-down gets a separate copy so they do not share one binding position and can
        // hold different selections.
        c.DataSource = TickerTable.Copy();
        c.SelectedIndex = -1;
      }

      for (int i = 0; i < CompareList.Count; i++)
      {
        CounterInfo ci = new CounterInfo(CompareList[i]);
        if (!string.IsNullOrEmpty(ci.Counter))
        {
          tickers[i].Text = ci.Counter;
          // Tag is set after Text so it overrides any current-folder id the value-change handler
          // may have stored when Text changed.
          tickers[i].Tag = ci.FolderId;
          labels[i].Text = cache.GetFolderShortName(ci.FolderId);
          // Ticking the box last raises CheckBox_CheckedChanged, which enables the pre-filled
          // drop-down.
          checkboxes[i].Checked = true;
        }
      }

      if (ut == UserType.ICUser)
      {
        // For ICUser only the first two rows stay selectable.
        for(int i = 2; i < checkboxes.Length; i++)
        {
          checkboxes[i].Enabled = false;
        }
      }
      

      if (ShowDialog() == DialogResult.OK)
      {
        // The caller's list is replaced only when the dialog ends with OK; on cancel it is left
        // untouched.
        CompareList = Selected;
        
        return true;
      }

      return false;
    }

    /// <summary>
    /// Releases the designer's component container, which owns errorProvider1.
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
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.label1 = new System.Windows.Forms.Label();
      this.CheckBox0 = new System.Windows.Forms.CheckBox();
      this.CheckBox1 = new System.Windows.Forms.CheckBox();
      this.CheckBox2 = new System.Windows.Forms.CheckBox();
      this.CheckBox3 = new System.Windows.Forms.CheckBox();
      this.CheckBox4 = new System.Windows.Forms.CheckBox();
      this.ButtonCompare = new System.Windows.Forms.Button();
      this.ButtonCancel = new System.Windows.Forms.Button();
      this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
      this.LabelEx0 = new System.Windows.Forms.Label();
      this.LabelEx1 = new System.Windows.Forms.Label();
      this.LabelEx2 = new System.Windows.Forms.Label();
      this.LabelEx3 = new System.Windows.Forms.Label();
      this.LabelEx4 = new System.Windows.Forms.Label();
      this.ComboBoxTicker4 = new MultiColumnComboBoxEx();
      this.ComboBoxTicker3 = new MultiColumnComboBoxEx();
      this.ComboBoxTicker2 = new MultiColumnComboBoxEx();
      this.ComboBoxTicker1 = new MultiColumnComboBoxEx();
      this.ComboBoxTicker0 = new MultiColumnComboBoxEx();
      ((System.ComponentModel.ISupportInitialize) (this.errorProvider1)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
      this.label1.Location = new System.Drawing.Point(54, 12);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(43, 13);
      this.label1.TabIndex = 3;
      this.label1.Text = "Ticker";
      // 
      // CheckBox0
      // 
      this.CheckBox0.AutoSize = true;
      this.CheckBox0.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBox0.Location = new System.Drawing.Point(10, 36);
      this.CheckBox0.Name = "CheckBox0";
      this.CheckBox0.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.CheckBox0.Size = new System.Drawing.Size(35, 18);
      this.CheckBox0.TabIndex = 1;
      this.CheckBox0.Tag = "ComboBoxTicker0";
      this.CheckBox0.Text = " ";
      this.CheckBox0.UseVisualStyleBackColor = true;
      // 
      // CheckBox1
      // 
      this.CheckBox1.AutoSize = true;
      this.CheckBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBox1.Location = new System.Drawing.Point(10, 83);
      this.CheckBox1.Name = "CheckBox1";
      this.CheckBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.CheckBox1.Size = new System.Drawing.Size(35, 18);
      this.CheckBox1.TabIndex = 3;
      this.CheckBox1.Tag = "ComboBoxTicker1";
      this.CheckBox1.Text = " ";
      this.CheckBox1.UseVisualStyleBackColor = true;
      // 
      // CheckBox2
      // 
      this.CheckBox2.AutoSize = true;
      this.CheckBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBox2.Location = new System.Drawing.Point(10, 130);
      this.CheckBox2.Name = "CheckBox2";
      this.CheckBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.CheckBox2.Size = new System.Drawing.Size(35, 18);
      this.CheckBox2.TabIndex = 5;
      this.CheckBox2.Tag = "ComboBoxTicker2";
      this.CheckBox2.Text = " ";
      this.CheckBox2.UseVisualStyleBackColor = true;
      // 
      // CheckBox3
      // 
      this.CheckBox3.AutoSize = true;
      this.CheckBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBox3.Location = new System.Drawing.Point(10, 177);
      this.CheckBox3.Name = "CheckBox3";
      this.CheckBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.CheckBox3.Size = new System.Drawing.Size(35, 18);
      this.CheckBox3.TabIndex = 7;
      this.CheckBox3.Tag = "ComboBoxTicker3";
      this.CheckBox3.Text = " ";
      this.CheckBox3.UseVisualStyleBackColor = true;
      // 
      // CheckBox4
      // 
      this.CheckBox4.AutoSize = true;
      this.CheckBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.CheckBox4.Location = new System.Drawing.Point(10, 224);
      this.CheckBox4.Name = "CheckBox4";
      this.CheckBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.CheckBox4.Size = new System.Drawing.Size(35, 18);
      this.CheckBox4.TabIndex = 9;
      this.CheckBox4.Tag = "ComboBoxTicker4";
      this.CheckBox4.Text = " ";
      this.CheckBox4.UseVisualStyleBackColor = true;
      // 
      // ButtonCompare
      // 
      this.ButtonCompare.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.ButtonCompare.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonCompare.Location = new System.Drawing.Point(46, 278);
      this.ButtonCompare.Name = "ButtonCompare";
      this.ButtonCompare.Size = new System.Drawing.Size(75, 23);
      this.ButtonCompare.TabIndex = 15;
      this.ButtonCompare.Text = "Compare";
      this.ButtonCompare.UseVisualStyleBackColor = true;
      // 
      // ButtonCancel
      // 
      this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.ButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ButtonCancel.Location = new System.Drawing.Point(127, 278);
      this.ButtonCancel.Name = "ButtonCancel";
      this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
      this.ButtonCancel.TabIndex = 16;
      this.ButtonCancel.Text = "Cancel";
      this.ButtonCancel.UseVisualStyleBackColor = true;
      // 
      // errorProvider1
      // 
      this.errorProvider1.ContainerControl = this;
      // 
      // LabelEx0
      // 
      this.LabelEx0.AutoSize = true;
      this.LabelEx0.Location = new System.Drawing.Point(57, 56);
      this.LabelEx0.Name = "LabelEx0";
      this.LabelEx0.Size = new System.Drawing.Size(25, 13);
      this.LabelEx0.TabIndex = 17;
      this.LabelEx0.Text = "Ex0";
      // 
      // LabelEx1
      // 
      this.LabelEx1.AutoSize = true;
      this.LabelEx1.Location = new System.Drawing.Point(57, 103);
      this.LabelEx1.Name = "LabelEx1";
      this.LabelEx1.Size = new System.Drawing.Size(25, 13);
      this.LabelEx1.TabIndex = 17;
      this.LabelEx1.Text = "Ex1";
      // 
      // LabelEx2
      // 
      this.LabelEx2.AutoSize = true;
      this.LabelEx2.Location = new System.Drawing.Point(57, 150);
      this.LabelEx2.Name = "LabelEx2";
      this.LabelEx2.Size = new System.Drawing.Size(25, 13);
      this.LabelEx2.TabIndex = 17;
      this.LabelEx2.Text = "Ex2";
      // 
      // LabelEx3
      // 
      this.LabelEx3.AutoSize = true;
      this.LabelEx3.Location = new System.Drawing.Point(57, 197);
      this.LabelEx3.Name = "LabelEx3";
      this.LabelEx3.Size = new System.Drawing.Size(25, 13);
      this.LabelEx3.TabIndex = 17;
      this.LabelEx3.Text = "Ex3";
      // 
      // LabelEx4
      // 
      this.LabelEx4.AutoSize = true;
      this.LabelEx4.Location = new System.Drawing.Point(57, 244);
      this.LabelEx4.Name = "LabelEx4";
      this.LabelEx4.Size = new System.Drawing.Size(25, 13);
      this.LabelEx4.TabIndex = 17;
      this.LabelEx4.Text = "Ex4";
      // 
      // ComboBoxTicker4
      // 
      this.ComboBoxTicker4.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.ComboBoxTicker4.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.ComboBoxTicker4.DropDownHeight = 632;
      this.ComboBoxTicker4.DropDownWidth = 300;
      this.ComboBoxTicker4.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ComboBoxTicker4.FormattingEnabled = true;
      this.ComboBoxTicker4.ItemDropDownHeight = 18;
      this.ComboBoxTicker4.Location = new System.Drawing.Point(57, 223);
      this.ComboBoxTicker4.MaxDropDownItems = 35;
      this.ComboBoxTicker4.Name = "ComboBoxTicker4";
      this.ComboBoxTicker4.Size = new System.Drawing.Size(145, 18);
      this.ComboBoxTicker4.TabIndex = 10;
      // 
      // ComboBoxTicker3
      // 
      this.ComboBoxTicker3.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.ComboBoxTicker3.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.ComboBoxTicker3.DropDownHeight = 632;
      this.ComboBoxTicker3.DropDownWidth = 300;
      this.ComboBoxTicker3.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ComboBoxTicker3.FormattingEnabled = true;
      this.ComboBoxTicker3.ItemDropDownHeight = 18;
      this.ComboBoxTicker3.Location = new System.Drawing.Point(57, 176);
      this.ComboBoxTicker3.MaxDropDownItems = 35;
      this.ComboBoxTicker3.Name = "ComboBoxTicker3";
      this.ComboBoxTicker3.Size = new System.Drawing.Size(145, 18);
      this.ComboBoxTicker3.TabIndex = 8;
      // 
      // ComboBoxTicker2
      // 
      this.ComboBoxTicker2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.ComboBoxTicker2.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.ComboBoxTicker2.DropDownHeight = 632;
      this.ComboBoxTicker2.DropDownWidth = 300;
      this.ComboBoxTicker2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ComboBoxTicker2.FormattingEnabled = true;
      this.ComboBoxTicker2.ItemDropDownHeight = 18;
      this.ComboBoxTicker2.Location = new System.Drawing.Point(57, 129);
      this.ComboBoxTicker2.MaxDropDownItems = 35;
      this.ComboBoxTicker2.Name = "ComboBoxTicker2";
      this.ComboBoxTicker2.Size = new System.Drawing.Size(145, 18);
      this.ComboBoxTicker2.TabIndex = 6;
      // 
      // ComboBoxTicker1
      // 
      this.ComboBoxTicker1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.ComboBoxTicker1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.ComboBoxTicker1.DropDownHeight = 632;
      this.ComboBoxTicker1.DropDownWidth = 300;
      this.ComboBoxTicker1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ComboBoxTicker1.FormattingEnabled = true;
      this.ComboBoxTicker1.ItemDropDownHeight = 18;
      this.ComboBoxTicker1.Location = new System.Drawing.Point(57, 82);
      this.ComboBoxTicker1.MaxDropDownItems = 35;
      this.ComboBoxTicker1.Name = "ComboBoxTicker1";
      this.ComboBoxTicker1.Size = new System.Drawing.Size(145, 18);
      this.ComboBoxTicker1.TabIndex = 4;
      // 
      // ComboBoxTicker0
      // 
      this.ComboBoxTicker0.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.ComboBoxTicker0.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.ComboBoxTicker0.DropDownHeight = 632;
      this.ComboBoxTicker0.DropDownWidth = 300;
      this.ComboBoxTicker0.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ComboBoxTicker0.FormattingEnabled = true;
      this.ComboBoxTicker0.ItemDropDownHeight = 18;
      this.ComboBoxTicker0.Location = new System.Drawing.Point(57, 35);
      this.ComboBoxTicker0.MaxDropDownItems = 35;
      this.ComboBoxTicker0.Name = "ComboBoxTicker0";
      this.ComboBoxTicker0.Size = new System.Drawing.Size(145, 18);
      this.ComboBoxTicker0.TabIndex = 2;
      // 
      // CompareTicker
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(236, 329);
      this.Controls.Add(this.LabelEx4);
      this.Controls.Add(this.LabelEx3);
      this.Controls.Add(this.LabelEx2);
      this.Controls.Add(this.LabelEx1);
      this.Controls.Add(this.LabelEx0);
      this.Controls.Add(this.ButtonCompare);
      this.Controls.Add(this.ButtonCancel);
      this.Controls.Add(this.CheckBox4);
      this.Controls.Add(this.CheckBox3);
      this.Controls.Add(this.CheckBox2);
      this.Controls.Add(this.CheckBox1);
      this.Controls.Add(this.CheckBox0);
      this.Controls.Add(this.ComboBoxTicker4);
      this.Controls.Add(this.ComboBoxTicker3);
      this.Controls.Add(this.ComboBoxTicker2);
      this.Controls.Add(this.ComboBoxTicker1);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.ComboBoxTicker0);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CompareTicker";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Compare ticker(s)...";
      ((System.ComponentModel.ISupportInitialize) (this.errorProvider1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }


    #endregion
  }
}
