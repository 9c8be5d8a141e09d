/*
 * Shows a text file from the program's startup folder in a read-only box on a resizable modal
 * form. Execute loads the file, or a not-found message with the full path, then shows the dialog.
 * OK is also the Cancel button, so Escape closes it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// Shows a text file of the program folder (licence agreement, quick tips) read-only.
    /// </summary>
    public sealed class Readme : Form
    {
        private TextBox ReadmeTextBox;
        private Button OKButton;

        public Readme()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The file is looked up beside the program; a missing file is reported in the box.
        /// </summary>
        public void Execute(string Title, string FileName)
        {
            string file = Path.Combine(Application.StartupPath, FileName);

            this.Text = Title;
            if (File.Exists(file))
                ReadmeTextBox.Text = File.ReadAllText(file);
            else
                ReadmeTextBox.Text = String.Format("File not found: {0}", file);
            // Puts the caret at the start with nothing selected.
            ReadmeTextBox.Select(0, 0);

            this.ShowDialog();
        }

        private void InitializeComponent()
        {
            this.ReadmeTextBox = new TextBox();
            this.OKButton = new Button();
            this.SuspendLayout();

            this.ReadmeTextBox.Multiline = true;
            this.ReadmeTextBox.ReadOnly = true;
            this.ReadmeTextBox.ScrollBars = ScrollBars.Both;
            this.ReadmeTextBox.WordWrap = true;
            this.ReadmeTextBox.BackColor = SystemColors.Window;
            this.ReadmeTextBox.Font = new Font("Courier New", 9F);
            this.ReadmeTextBox.Location = new Point(8, 8);
            this.ReadmeTextBox.Size = new Size(576, 384);
            this.ReadmeTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ReadmeTextBox.Name = "ReadmeTextBox";

            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.Location = new Point(509, 400);
            this.OKButton.Size = new Size(75, 23);
            this.OKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.OKButton.Name = "OKButton";
            this.OKButton.Text = "OK";

            this.AcceptButton = this.OKButton;
            this.CancelButton = this.OKButton;
            this.ClientSize = new Size(592, 431);
            this.Controls.Add(this.ReadmeTextBox);
            this.Controls.Add(this.OKButton);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "Readme";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
