/*
 * Extends FileDialogEx with two checkboxes, "with data" and "Read only", and sets the open and
 * save dialogs to the .nfr.xml filter with multi-dotted extensions. The isOpen setter relabels the
 * data checkbox for open or save mode. In open mode, each file-name change sets the read-only box
 * from the selected file's attribute.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using GARDETOR.Data.Metabase;
using GARDETOR.UI.Component;
using GARDETOR.UI.Component.CustomEx;
using GARDETOR.Systems;
using GARDETOR.Proxy.Financial;
using GARDETOR.Data.Financial;

namespace GARDETOR.Financial.Reader
{
	/// <summary>
	/// Summary description for CustomFileDialog.
	/// </summary>
	public class CustomFileDialog : FileDialogEx
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox CheckBoxIsWithData;
		private System.Windows.Forms.CheckBox CheckBoxIsReadOnly;

		public CustomFileDialog()
		{
			InitializeComponent();
		}

		#region *** OVERRIDE EVENT HANDLER ***

		/// <summary>
		/// Does nothing in save mode, so the read-only box keeps whatever value isReadOnly last
		/// set.
		/// </summary>
		public override void OnFileNameChanged(string filename)
		{
			if(isOpen) //Read only should only apply to OpenFileDialog
			{
				FileInfo fInfo = new FileInfo(filename);
				CheckBoxIsReadOnly.Checked = fInfo.IsReadOnly; 
			}
		}
		
		public override void OnFolderNameChanged(string folderName)
		{
		}

		public override void OnClosingDialog()
		{
		}
		#endregion

		/// <summary>
		/// Set it before the dialog is shown so the checkbox label and the read-only syncing match
		/// the mode.
		/// </summary>
		public bool isOpen
		{
			set 
			{
				CheckBoxIsWithData.Text = (value)? "Open with data" : "Save with data";
				isopen_ = value;
			}
			get{return isopen_;}
		}
		/// <summary>
		/// Reads and writes the checkbox directly, and the designer sets it to checked by default.
		/// </summary>
		public bool isWithData
		{
			set{CheckBoxIsWithData.Checked = value;}
			get{return CheckBoxIsWithData.Checked;}
		}
		public bool isReadOnly
		{
			set{CheckBoxIsReadOnly.Checked = value;}
			get{return CheckBoxIsReadOnly.Checked;}
		}
		#region Windows Form Designer generated code
		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
        	    if (components != null)            
        	        components.Dispose();
            }
            base.Dispose( disposing );
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.CheckBoxIsWithData = new System.Windows.Forms.CheckBox();
			this.CheckBoxIsReadOnly = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// dlgOpen
			// 
			this.dlgOpen.DefaultExt = "nfr.xml";
			this.dlgOpen.Filter = "NFR files (*.nfr.xml)|*.nfr.xml|All files (*.*)|*.*";
			this.dlgOpen.RestoreDirectory = true;
			this.dlgOpen.SupportMultiDottedExtensions = true;
			// 
			// dlgSave
			// 
			this.dlgSave.DefaultExt = "nfr.xml";
			this.dlgSave.Filter = "NFR files (*.nfr.xml)|*.nfr.xml|All files (*.*)|*.*";
			this.dlgSave.RestoreDirectory = true;
			this.dlgSave.SupportMultiDottedExtensions = true;
			// 
			// CheckBoxIsWithData
			// 
			this.CheckBoxIsWithData.AutoSize = true;
			this.CheckBoxIsWithData.Checked = true;
			this.CheckBoxIsWithData.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CheckBoxIsWithData.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxIsWithData.Location = new System.Drawing.Point(3, 3);
			this.CheckBoxIsWithData.Name = "CheckBoxIsWithData";
			this.CheckBoxIsWithData.Size = new System.Drawing.Size(103, 18);
			this.CheckBoxIsWithData.TabIndex = 9;
			this.CheckBoxIsWithData.Text = "Save with data";
			this.CheckBoxIsWithData.UseVisualStyleBackColor = true;
			// 
			// CheckBoxIsReadOnly
			// 
			this.CheckBoxIsReadOnly.AutoSize = true;
			this.CheckBoxIsReadOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CheckBoxIsReadOnly.Location = new System.Drawing.Point(133, 2);
			this.CheckBoxIsReadOnly.Name = "CheckBoxIsReadOnly";
			this.CheckBoxIsReadOnly.Size = new System.Drawing.Size(80, 18);
			this.CheckBoxIsReadOnly.TabIndex = 10;
			this.CheckBoxIsReadOnly.Text = "Read only";
			this.CheckBoxIsReadOnly.UseVisualStyleBackColor = true;
			// 
			// CustomFileDialog
			// 
			this.Controls.Add(this.CheckBoxIsReadOnly);
			this.Controls.Add(this.CheckBoxIsWithData);
			this.Name = "CustomFileDialog";
			this.Size = new System.Drawing.Size(270, 22);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
