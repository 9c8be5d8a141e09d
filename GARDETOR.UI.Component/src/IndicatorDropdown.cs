/*
 * A WinForms user control for choosing one chart indicator, editing up to three numeric parameters
 * and, for overlay indicators, picking the indicator it binds to. The constructor loads the
 * indicator list through a short-lived PluginManager, builds an IndicatorMenu on the select
 * button, and wires the button, menu and parent combo handlers. Menu clicks and the
 * SelectedIndicator setter both pass through bindControls_, which fills the label and parameter
 * boxes, shows or hides the parent controls and rebuilds the parent list. The SelectedIndicator
 * getter writes the boxes and combo back into the stored IndicatorInfo, and subscribers hear of
 * changes through ItemClicked and IndicatorParentChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using GARDETOR.Systems;
using GARDETOR.Data.Financial;
using GARDETOR.Model.Financial;

namespace GARDETOR.UI.Component
{
	public class IndicatorDropdown : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// This is the handler for the IndicatorParentChanged Event.
		/// </summary>
		public delegate void IndicatorParentChangedDelegate(string SelectedParentText);
		
		/// <summary>
		/// This is the handler for the ItemClicked Event.
		/// </summary>
		public delegate void ItemClickedDelegate(IndicatorMenuAction action,IndicatorInfo selected,
				string SelectedParentText);

		/// <summary>
		/// The three parameter boxes hold at most four characters and start at "0";
		/// toggleTextBoxes_ decides from ParamRange how many are visible.
		/// </summary>
		private System.Windows.Forms.TextBox Param3TextBox;
		private System.Windows.Forms.TextBox Param2TextBox;
		private System.Windows.Forms.TextBox Param1TextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label ParentLabel;
		private System.Windows.Forms.ComboBox ParentComboBox;
		private System.Windows.Forms.Button IndicatorsButton;
		private System.Windows.Forms.Label SelectedIndicatorLabel;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Candidate parent indicators: filled from the plugins in init_ and replaced by the
		/// ParentIndicators setter; loadParentIndicators_ filters it each time the parent combo is
		/// rebuilt.
		/// </summary>
		private List<IndicatorInfo> indlist_;
		/// <summary>
		/// Created in loadIndicators_; after each click its Action and SelectedIndicator are read
		/// to decide what to bind.
		/// </summary>
		private IndicatorMenu indicatormenu_;
		private IndicatorParentChangedDelegate OnIndicatorParentChanged;
		private ItemClickedDelegate OnToggleChanged;
		/// <summary>
		/// Stays null until a menu add or the SelectedIndicator setter runs; the getter returns a
		/// fresh IndicatorInfo while it is null.
		/// </summary>
		private IndicatorInfo selectedindicator_;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region InitializeComponent
		private void InitializeComponent()
		{
			this.Param3TextBox = new System.Windows.Forms.TextBox();
			this.Param2TextBox = new System.Windows.Forms.TextBox();
			this.Param1TextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ParentLabel = new System.Windows.Forms.Label();
			this.ParentComboBox = new System.Windows.Forms.ComboBox();
			this.IndicatorsButton = new System.Windows.Forms.Button();
			this.SelectedIndicatorLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// Param3TextBox
			// 
			this.Param3TextBox.AcceptsReturn = true;
			this.Param3TextBox.AcceptsTab = true;
			this.Param3TextBox.Location = new System.Drawing.Point(201, 60);
			this.Param3TextBox.MaxLength = 4;
			this.Param3TextBox.Name = "Param3TextBox";
			this.Param3TextBox.Size = new System.Drawing.Size(35, 20);
			this.Param3TextBox.TabIndex = 59;
			this.Param3TextBox.Text = "0";
			this.Param3TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// Param2TextBox
			// 
			this.Param2TextBox.AcceptsReturn = true;
			this.Param2TextBox.AcceptsTab = true;
			this.Param2TextBox.Location = new System.Drawing.Point(161, 60);
			this.Param2TextBox.MaxLength = 4;
			this.Param2TextBox.Name = "Param2TextBox";
			this.Param2TextBox.Size = new System.Drawing.Size(35, 20);
			this.Param2TextBox.TabIndex = 58;
			this.Param2TextBox.Text = "0";
			this.Param2TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// Param1TextBox
			// 
			this.Param1TextBox.AcceptsReturn = true;
			this.Param1TextBox.AcceptsTab = true;
			this.Param1TextBox.Location = new System.Drawing.Point(121, 60);
			this.Param1TextBox.MaxLength = 4;
			this.Param1TextBox.Name = "Param1TextBox";
			this.Param1TextBox.Size = new System.Drawing.Size(35, 20);
			this.Param1TextBox.TabIndex = 57;
			this.Param1TextBox.Text = "0";
			this.Param1TextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(14, 36);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 15);
			this.label2.TabIndex = 60;
			this.label2.Text = "Indicator:";
			// 
			// ParentLabel
			// 
			this.ParentLabel.Location = new System.Drawing.Point(14, 86);
			this.ParentLabel.Name = "ParentLabel";
			this.ParentLabel.Size = new System.Drawing.Size(100, 15);
			this.ParentLabel.TabIndex = 62;
			this.ParentLabel.Text = "Binds to (parent):";
			// 
			// ParentComboBox
			// 
			this.ParentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ParentComboBox.Location = new System.Drawing.Point(121, 86);
			this.ParentComboBox.MaxDropDownItems = 15;
			this.ParentComboBox.Name = "ParentComboBox";
			this.ParentComboBox.Size = new System.Drawing.Size(185, 21);
			this.ParentComboBox.TabIndex = 61;
			// 
			// IndicatorsButton
			// 
			this.IndicatorsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.IndicatorsButton.Location = new System.Drawing.Point(121, 8);
			this.IndicatorsButton.Name = "IndicatorsButton";
			this.IndicatorsButton.Size = new System.Drawing.Size(143, 22);
			this.IndicatorsButton.TabIndex = 63;
			this.IndicatorsButton.Text = "Select Indicators...";
			// 
			// SelectedIndicatorLabel
			// 
			this.SelectedIndicatorLabel.AutoSize = true;
			this.SelectedIndicatorLabel.Location = new System.Drawing.Point(120, 36);
			this.SelectedIndicatorLabel.Name = "SelectedIndicatorLabel";
			this.SelectedIndicatorLabel.Size = new System.Drawing.Size(22, 13);
			this.SelectedIndicatorLabel.TabIndex = 64;
			this.SelectedIndicatorLabel.Text = "[...]";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(14, 60);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 15);
			this.label1.TabIndex = 62;
			this.label1.Text = "Parameter(s):";
			// 
			// IndicatorDropdown
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.SelectedIndicatorLabel);
			this.Controls.Add(this.IndicatorsButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ParentLabel);
			this.Controls.Add(this.ParentComboBox);
			this.Controls.Add(this.Param3TextBox);
			this.Controls.Add(this.Param2TextBox);
			this.Controls.Add(this.Param1TextBox);
			this.Controls.Add(this.label2);
			this.Name = "IndicatorDropdown";
			this.Size = new System.Drawing.Size(329, 118);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		
		#region SelectIndicatorEnable
		[
		Bindable(false),
		Browsable(true),
		Description("Enable | Disable SelectIndicator button")
		]
		public bool SelectIndicatorEnable
		{
			set { this.IndicatorsButton.Enabled = value; }
			get { return this.IndicatorsButton.Enabled; }
		}
		#endregion
		
		/// <summary>
		/// Same as passing false to the other constructor.
		/// </summary>
		public IndicatorDropdown()
		{
			InitializeComponent();
			init_(false);
		}
		
		public IndicatorDropdown(bool isLoadScanable)
		{
			InitializeComponent();
			init_(isLoadScanable);
		}
		
		#region init_
		/// <summary>
		/// Order matters: loadIndicators_ must create indicatormenu_ before its IndicatorMenuClick
		/// event is subscribed, or that line would dereference null.
		/// </summary>
		private void init_(bool isLoadScanable)
		{
			PluginManager pluginmanager = null;
			try
			{
				pluginmanager = new PluginManager();
				// The plugin manager runs only while the list is fetched; the finally block stops
				// it even when Start or Get throws.
				pluginmanager.Start();
				indlist_ = new IndicatorEx(pluginmanager).Get();
			}
			finally
			{
				if(pluginmanager != null)
					pluginmanager.Stop();
			}
			
			loadIndicators_(isLoadScanable);
			
			this.IndicatorsButton.Click += new EventHandler(IndicatorsButton_Click);
			this.indicatormenu_.IndicatorMenuClick += 
						new IndicatorMenu.IndicatorMenuClickDelegate(IndicatorMenuClick_);
			this.ParentComboBox.SelectedIndexChanged += new EventHandler(ParentComboBox_SelectedIndexChanged);
		}
		#endregion
		
		#region ParentComboBox_SelectedIndexChanged
		/// <summary>
		/// Raises IndicatorParentChanged only while an item is selected, so clearing the items
		/// (index -1) stays silent; setting SelectedIndex in loadParentIndicators_ can raise it
		/// during binding too.
		/// </summary>
		private void ParentComboBox_SelectedIndexChanged(object sender,EventArgs e)
		{
			int i = (sender as ComboBox).SelectedIndex;
			
			if(i > -1)
			{
				string s = (sender as ComboBox).Text;
				if(this.OnIndicatorParentChanged != null)
					this.OnIndicatorParentChanged.Invoke(s);
			}
		}
		#endregion
		
		#region OnIndicatorParentChanged
		public event IndicatorParentChangedDelegate IndicatorParentChanged
		{
			add
			{
				this.OnIndicatorParentChanged += value;
			}
			remove
			{
				this.OnIndicatorParentChanged -= value;
			}
		}
		#endregion
		
		#region loadIndicators_
		private void loadIndicators_(bool isLoadScanable)
		{
			indicatormenu_ = new IndicatorMenu(this.IndicatorsButton,isLoadScanable);
		}
		#endregion
		
		
		#region IndicatorsButton_Click
		/// <summary>
		/// Point(Size) opens the menu at the button's bottom-right corner, for the 143x22 button at
		/// (143,22) in its own coordinates.
		/// </summary>
		private void IndicatorsButton_Click(object sender, EventArgs e)
		{
			Button b = sender as Button;
			b.ContextMenu.Show(b,new Point(b.Size));
		}
		#endregion
		
		#region OnToggleChanged
		public event ItemClickedDelegate ItemClicked
		{
			add
			{
				this.OnToggleChanged += value;
			}
			remove
			{
				this.OnToggleChanged -= value;
			}
		}
		#endregion
		
		#region IndicatorMenuClick_
		/// <summary>
		/// hasChart is set to true on every path. An add stores the menu's selection and binds it;
		/// a delete rebinds without changing selectedindicator_; any other action only notifies.
		/// Subscribers get an empty parent text when the combo is hidden or has no selection.
		/// </summary>
		private void IndicatorMenuClick_(
				string[] IndicatorList,
				IndicatorInfo selected,
				bool isCheck,
				out bool hasChart)
		{
			hasChart = true;
			
			if(this.indicatormenu_.Action == IndicatorMenuAction.maAdded)
			{
				IndicatorInfo i = this.indicatormenu_.SelectedIndicator;
				this.selectedindicator_ = i;
				bindControls_(this.indicatormenu_.SelectedIndicator,this.indicatormenu_.Action);
			}
			else if(this.indicatormenu_.Action == IndicatorMenuAction.maDeleted)
			{
				bindControls_(this.indicatormenu_.SelectedIndicator,this.indicatormenu_.Action);
			}
			
			if(this.OnToggleChanged != null)
			{
				ComboBox b = this.ParentComboBox;
				string s = (b.Visible && b.SelectedIndex > -1)? b.Text : string.Empty;
				
				this.OnToggleChanged(this.indicatormenu_.Action,selected,s);
			}
		}
		#endregion
		
		#region loadParentComboItems_
		/// <summary>
		/// Price rows go to the top after the parents are added, all carrying the price Id as
		/// value: one row for independent indicators, else Open, High, Low, Close at indices 0 to
		/// 3. Two parents for a non-independent indicator give six items, with the parents at 4 and
		/// 5.
		/// </summary>
		private void loadParentComboItems_(List<IndicatorInfo> parents,IndicatorInfo selected)
		{
			this.ParentComboBox.Items.Clear();
			
			foreach(IndicatorInfo i in parents)
				this.ParentComboBox.Items.Add(new ListItem(i.Description,i.Id.ToString()));
			
			IndicatorInfo priceindicator = IndicatorProp.Get(IndicatorType.itPrice);
			
			if(selected.OverlayType == OverlayType.otIndependent)
			{
				this.ParentComboBox.Items.Insert(0,new ListItem(priceindicator.Description,priceindicator.Id.ToString()));
			}
			else
			{
				this.ParentComboBox.Items.Insert(0,
					new ListItem(priceindicator.Description + ":Open",priceindicator.Id.ToString()));
				
				this.ParentComboBox.Items.Insert(1,
					new ListItem(priceindicator.Description + ":High",priceindicator.Id.ToString()));
				
				this.ParentComboBox.Items.Insert(2,
					new ListItem(priceindicator.Description + ":Low",priceindicator.Id.ToString()));
				
				this.ParentComboBox.Items.Insert(3,
					new ListItem(priceindicator.Description + ":Close",priceindicator.Id.ToString()));
			}
		}
		#endregion
		
		#region loadParentIndicators_
		/// <summary>
		/// Price, result and independent overlays are never offered as parents.
		/// </summary>
		private void loadParentIndicators_(IndicatorInfo indicator)
		{
			List<IndicatorInfo> l = new List<IndicatorInfo>();
			for(int i = 0;i < this.indlist_.Count;i++)
			{
				if(indlist_[i].Type != IndicatorType.itPrice
				   && indlist_[i].OverlayType != OverlayType.otResult
				   && indlist_[i].OverlayType != OverlayType.otIndependent)
					l.Add(indlist_[i]);
			}
				
			loadParentComboItems_(l,indicator);
			
			if(this.ParentComboBox.Items.Count > 0)
			{
				// A result overlay is never independent, so the four price rows exist here;
				// ChildId 1 to 3 select Open, High or Low, and any other value selects Close at
				// index 3.
				if(indicator.isOverlay && indicator.OverlayType == OverlayType.otResult && indicator.ParentId == (int)IndicatorType.itPrice)
				{
					switch(indicator.ChildId)
					{
						case 1: this.ParentComboBox.SelectedIndex = 0; return;
						case 2: this.ParentComboBox.SelectedIndex = 1; return;
						case 3: this.ParentComboBox.SelectedIndex = 2; return;
						default: this.ParentComboBox.SelectedIndex = 3; return;
					}
				}
				else if(indicator.ParentId > -1)
				{
					for(int i = 0;i < this.ParentComboBox.Items.Count;i++)
					{
						ListItem v = (ListItem)this.ParentComboBox.Items[i];
						if(indicator.ParentId == int.Parse(v.Value))
						{
							this.ParentComboBox.SelectedIndex = i;
							return;
						}
					}
				}
				else
					this.ParentComboBox.SelectedIndex = 0;
			}
		}
		#endregion
		
		#region bindControls_
		private void bindControls_(IndicatorInfo indicator,IndicatorMenuAction action)
		{
			if(action == IndicatorMenuAction.maAdded)
			{
				this.SelectedIndicatorLabel.Text = indicator.Description;
				this.Param1TextBox.Text = indicator.Param1.ToString();
				this.Param2TextBox.Text = indicator.Param2.ToString();
				this.Param3TextBox.Text = indicator.Param3.ToString();
			}
			else if(action == IndicatorMenuAction.maDeleted)
			{
				this.SelectedIndicatorLabel.Text = indicator.Description + " deleted";
				this.Param1TextBox.Text = "0";
				this.Param2TextBox.Text = "0";
				this.Param3TextBox.Text = "0";
			}
			
			// Parent controls are shown, and the parent list reloaded, only for overlays.
			this.ParentLabel.Visible = indicator.isOverlay;
			this.ParentComboBox.Visible = indicator.isOverlay;
			
			if(indicator.isOverlay)
			{
				loadParentIndicators_(indicator);
			}
			
			toggleTextBoxes_(indicator.ParamRange);
		}
		#endregion
		
		#region toggleTextBoxes_
		/// <summary>
		/// 0 hides all boxes, 1 or 2 show that many from the left, and any other value, negative
		/// included, shows all three.
		/// </summary>
		private void toggleTextBoxes_(int ParamRange)
		{
			if(ParamRange == 0)
			{
				this.Param1TextBox.Visible = false;
				this.Param2TextBox.Visible = false;
				this.Param3TextBox.Visible = false;
			}
			else if(ParamRange == 1)
			{
				this.Param1TextBox.Visible = true;
				this.Param2TextBox.Visible = false;
				this.Param3TextBox.Visible = false;
			}
			else if(ParamRange == 2)
			{
				this.Param1TextBox.Visible = true;
				this.Param2TextBox.Visible = true;
				this.Param3TextBox.Visible = false;
			}
			else
			{
				this.Param1TextBox.Visible = true;
				this.Param2TextBox.Visible = true;
				this.Param3TextBox.Visible = true;
			}
		}
		#endregion
		
		
		#region ParentIndicators
		/// <summary>
		/// Sets candidate parent indicators to the SelectedIndicator.
		/// </summary>
		public string[] ParentIndicators
		{
			// Takes effect at the next parent list rebuild. Empty strings are skipped; each id
			// becomes an IndicatorInfo carrying only UniqueId, is translated, and is kept only if
			// its type is defined and it is not an overlay.
			set
			{
				indlist_ = new List<IndicatorInfo>();
				
				foreach(string s in value)
				{
					if(!string.IsNullOrEmpty(s))
					{
						IndicatorInfo i = new IndicatorInfo();
						i.UniqueId = s;
						i = translate_(i);
						if(i.Type != IndicatorType.itUndefined && !i.isOverlay)
							indlist_.Add(i);
					}
				}
			}
		}
		#endregion
		
		#region translate_
		/// <summary>
		/// Only types at or above itCustom go through plugin translation; others come back as the
		/// same object.
		/// </summary>
		private IndicatorInfo translate_(IndicatorInfo indicator)
		{				
			IndicatorInfo v = indicator;
			
			if(indicator.Type >= IndicatorType.itCustom)
			{
				PluginManager pluginmanager = null;
				try
				{
					pluginmanager = new PluginManager();
					pluginmanager.Start();
					IndicatorEx ie = new IndicatorEx(pluginmanager);
					v = ie.Translate(v);
				}
				finally
				{
					if(pluginmanager != null)
						pluginmanager.Stop();
				}
			}
			
			return v;
		}
		#endregion
		
		#region SelectedIndicator
		/// <summary>
		/// Gets/Sets a SelectedIndicator.
		/// </summary>
		public IndicatorInfo SelectedIndicator
		{
			// Reads the controls into the stored object itself, not a copy. On a non-numeric box
			// it focuses it, shows a message and returns the indicator with its earlier values,
			// the message being the only sign of failure. Param1 must be numeric even when hidden;
			// Param2 and Param3 may be empty.
			get
			{				
				IndicatorInfo i = this.selectedindicator_;
				
				if(i == null)
					return new IndicatorInfo();
				else if(i.Type == IndicatorType.itUndefined)
					return i;
				
				if(!StringEx.IsNumber(this.Param1TextBox.Text))
				{
					this.Param1TextBox.Focus();
					System.Windows.Forms.MessageBox.Show("Parameter 1 Must be Numeral Value.");
					return i;
				}
				
				if(!string.IsNullOrEmpty(this.Param2TextBox.Text)
				   && !StringEx.IsNumber(this.Param2TextBox.Text))
				{
					this.Param2TextBox.Focus();
					System.Windows.Forms.MessageBox.Show("Parameter 2 Must be Numeral Value.");
					return i;
				}
				
				if(!string.IsNullOrEmpty(this.Param3TextBox.Text)
				   && !StringEx.IsNumber(this.Param3TextBox.Text))
				{
					this.Param3TextBox.Focus();
					System.Windows.Forms.MessageBox.Show("Parameter 3 Must be Numeral Value.");
					return i;
				}
				
				// Only the first ParamRange parameters are copied, each as an absolute value, so
				// "-5" becomes 5.
				if(i.ParamRange > 0)
				{
					float v = 0f;
					float.TryParse(this.Param1TextBox.Text,out v);
					v = (v >= 0f)? v : -v;
					i.Param1 = v;
				}
				if(i.ParamRange > 1)
				{
					float v = 0f;
					float.TryParse(this.Param2TextBox.Text,out v);
					v = (v >= 0f)? v : -v;
					i.Param2 = v;
				}
				if(i.ParamRange > 2)
				{
					float v = 0f;
					float.TryParse(this.Param3TextBox.Text,out v);
					v = (v >= 0f)? v : -v;
					i.Param3 = v;
				}
				
				// For a price row ChildId is index plus one, so "…:Low" at index 2 gives ChildId
				// 3, which loadParentIndicators_ maps back to index 2; other parents leave ChildId
				// as it was.
				if(i.isOverlay && this.ParentComboBox.SelectedIndex > -1)
				{
					int idx = this.ParentComboBox.SelectedIndex;
					ListItem li = (ListItem)this.ParentComboBox.Items[idx];
					string s = li.Text;
					int v = int.Parse(li.Value);
					i.ParentId = v;
					
					if( s.IndexOf(":Open") > -1 ||
					    s.IndexOf(":High") > -1 ||
					    s.IndexOf(":Low") > -1 ||
					    s.IndexOf(":Close") > -1 )
						i.ChildId = idx + 1;
				}
				
				return i;
			}
			set
			{
				// Binds as an add, so the label shows the description and the boxes take the
				// indicator's parameters.
				selectedindicator_ = translate_(value);
				bindControls_(selectedindicator_,IndicatorMenuAction.maAdded);
			}
		}
		#endregion
		
		#region ParentEnabled
		/// <summary>
		/// Sets Parent ComboBox Enabled.
		/// </summary>
		public bool ParentEnabled
		{
			set { this.ParentComboBox.Enabled = value; }
		}
		#endregion

		#region ParentText
		public string ParentText
		{
			get { return this.ParentComboBox.Text; }
		}
		#endregion
		
		#region Remove
		/// <summary>
		/// Remove Indicator From List
		/// </summary>
		public void Remove(IndicatorInfo indicator)
		{
			// Action is reset first so a maDeleted seen afterwards can only come from this Uncheck
			// call; only then are the controls rebound.
			this.indicatormenu_.Action = IndicatorMenuAction.maNone;
			this.indicatormenu_.Uncheck(indicator.Id,indicator.Description);
			
			if(indicatormenu_.Action == IndicatorMenuAction.maDeleted)
			{
				bindControls_(this.indicatormenu_.SelectedIndicator,this.indicatormenu_.Action);
			}
		}
		#endregion
	}
}
