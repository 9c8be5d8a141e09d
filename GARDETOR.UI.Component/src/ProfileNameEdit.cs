/*
 * A small modal dialog for entering a profile name. Execute fills the text box and runs validation
 * before showing the dialog. It returns the trimmed name only when the dialog ends with OK. Each
 * text change is checked for prohibited characters and emptiness, and any problem is shown through
 * the ErrorProvider. While an error is set, the OK button keeps the dialog open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GARDETOR.Systems;

namespace GARDETOR.UI.Component
{
	public class ProfileNameEdit : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label ProfileLabel;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.TextBox TextBoxName;
        private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.ComponentModel.IContainer components;
		public ProfileNameEdit()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileNameEdit));
			this.ProfileLabel = new System.Windows.Forms.Label();
			this.TextBoxName = new System.Windows.Forms.TextBox();
			this.OKButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// ProfileLabel
			// 
			this.ProfileLabel.Location = new System.Drawing.Point(16, 26);
			this.ProfileLabel.Name = "ProfileLabel";
			this.ProfileLabel.Size = new System.Drawing.Size(64, 16);
			this.ProfileLabel.TabIndex = 0;
			this.ProfileLabel.Text = "Profile:";
			// 
			// TextBoxName
			// 
			this.TextBoxName.Location = new System.Drawing.Point(88, 24);
			this.TextBoxName.MaxLength = 50;
			this.TextBoxName.Name = "TextBoxName";
			this.TextBoxName.Size = new System.Drawing.Size(256, 20);
			this.TextBoxName.TabIndex = 1;
			this.TextBoxName.TextChanged += new System.EventHandler(this.DescriptionTextBox_TextChanged);
			// 
			// OKButton
			// 
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OKButton.Location = new System.Drawing.Point(189, 50);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(75, 23);
			this.OKButton.TabIndex = 2;
			this.OKButton.Text = "&OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// CancelButton
			// 
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelButton.Location = new System.Drawing.Point(269, 50);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(75, 23);
			this.CancelButton.TabIndex = 2;
			this.CancelButton.Text = "Ca&ncel";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// ProfileNameEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(378, 112);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.TextBoxName);
			this.Controls.Add(this.ProfileLabel);
			this.Controls.Add(this.CancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "ProfileNameEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Profile name";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Form Events
		protected override void OnLoad(EventArgs e)
		{
			this.TextBoxName.Focus();
			base.OnLoad (e);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Opens the form, allowing the user to enter the information.
		/// </summary>
		/// <param name="Title">Title of the dialog.</param>
		/// <param name="Description">Description of the profile name entered.</param>
		/// <returns>True if the information was created; otherwise false</returns>
		public bool Execute(string Title, ref string Description)
		{
			this.Text = Title;
			TextBoxName.Text = Description;
			// Validates the initial text right away, so an empty or invalid starting name already
			// blocks OK.
			DescriptionTextBox_TextChanged(TextBoxName, EventArgs.Empty);
			Refresh();
			System.Windows.Forms.DialogResult dlgResult = ShowDialog();
			if (dlgResult == DialogResult.OK)
			{
				// The ref argument is only changed on OK, so a cancelled dialog leaves the
				// caller's value as it was.
				Description = TextBoxName.Text.Trim();
				return true;
			}
			return false;
		}
		#endregion

		#region Events
		private void OKButton_Click(object sender, System.EventArgs e)
		{
			if ( !string.IsNullOrEmpty(errorProvider1.GetError(this.TextBoxName)))
			{
				// OKButton's DialogResult is OK, so it would close the form. Resetting it to None
				// keeps the dialog open while an error is shown.
				this.DialogResult = DialogResult.None;
			}
		}

		private void DescriptionTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Make sure the text doesn't contain restricted values
			string descr = TextBoxName.Text.Trim();
			// Clears the old error first, so text that has been corrected no longer blocks OK.
			errorProvider1.Clear();	
			//doesn't allow text like this:a;b or a,b or a|b or a\b
			try
			{
				// The check runs on the trimmed text. A name with only spaces counts as empty,
				// while spaces inside the name are allowed.
				if (descr.IndexOf(";") >=0 || descr.IndexOf("|") >=0 || descr.IndexOf(",") >=0 || descr.IndexOf(@"\") >=0 ||descr.IndexOf(@"""") >=0)
					throw new UserException("The following characters are prohibited: ; | , \\ \"");

				if (string.IsNullOrEmpty(descr))
				{
					throw new UserException("Empty name is not allowed.");
				}
			}

			catch (UserException ex)
			{
				errorProvider1.SetError(TextBoxName, ex.Message);
			}
		}
		#endregion Events
	}
}
