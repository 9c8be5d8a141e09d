/*
 * Collects the settings of a new indicator in a modal form and returns them through Execute.
 * Execute shows the dialog in a loop. An OK with a class name that fails isIdentifier_, or with an
 * empty indicator name, shows a message and reopens the dialog. Cancel ends the loop with false.
 * Changing the parameter count enables only that many of the three default boxes, which start out
 * disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Proxy.Metabase;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// Asks for the class name, display name, description and default parameters of a new
    /// indicator source file; the builder fills its template with them.
    /// </summary>
    public sealed class IndicatorBuilderNew : Form
    {
        private Label ClassNameLabel;
        private TextBox ClassNameTextBox;
        private Label IndicatorNameLabel;
        private TextBox IndicatorNameTextBox;
        private Label DescriptionLabel;
        private TextBox DescriptionTextBox;
        private Label ParamRangeLabel;
        private NumericUpDown ParamRangeUpDown;
        private Label ParamsLabel;
        private NumericUpDown[] ParamUpDowns;
        private Button OKButton;
        private Button CancelButton_;

        public IndicatorBuilderNew()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The class name must be a C# identifier; the file is named after it.
        /// </summary>
        public bool Execute(out IndicatorBuilderInfo Info)
        {
            // Info must be assigned on every path, so it starts at its default, and that default
            // is what the caller gets on Cancel.
            Info = default(IndicatorBuilderInfo);
            while (this.ShowDialog() == DialogResult.OK)
            {
                string classname = ClassNameTextBox.Text.Trim();
                // Both names are trimmed before the checks, so " MyInd " passes as "MyInd". The
                // description may be empty.
                if (!isIdentifier_(classname) || IndicatorNameTextBox.Text.Trim().Length == 0)
                {
                    MessageBox.Show("Please give a class name (letters, digits, '_') and an indicator name.",
                        LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    continue;
                }

                Info.ClassName = classname;
                Info.FileName = classname + ".cs";
                Info.IndicatorName = IndicatorNameTextBox.Text.Trim();
                Info.Description = DescriptionTextBox.Text.Trim();
                // All three default values are read whatever the count is, including values in
                // disabled boxes.
                Info.ParamRange = (int)ParamRangeUpDown.Value;
                Info.Param1 = (float)ParamUpDowns[0].Value;
                Info.Param2 = (float)ParamUpDowns[1].Value;
                Info.Param3 = (float)ParamUpDowns[2].Value;
                return true;
            }
            return false;
        }

        private static bool isIdentifier_(string name)
        {
            // The first character must be a letter or '_', and the rest letters, digits or '_':
            // "_a1" passes, while "1a" and "my-ind" fail.
            if (name.Length == 0 || !(Char.IsLetter(name[0]) || name[0] == '_'))
                return false;
            foreach (char c in name)
                if (!(Char.IsLetterOrDigit(c) || c == '_'))
                    return false;
            return true;
        }

        private void ParamRangeUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Box i is enabled only while i is below the count: a count of 2 enables boxes 0 and 1
            // and disables box 2.
            for (int i = 0; i < ParamUpDowns.Length; i++)
                ParamUpDowns[i].Enabled = i < ParamRangeUpDown.Value;
        }

        private void InitializeComponent()
        {
            this.ClassNameLabel = new Label();
            this.ClassNameTextBox = new TextBox();
            this.IndicatorNameLabel = new Label();
            this.IndicatorNameTextBox = new TextBox();
            this.DescriptionLabel = new Label();
            this.DescriptionTextBox = new TextBox();
            this.ParamRangeLabel = new Label();
            this.ParamRangeUpDown = new NumericUpDown();
            this.ParamsLabel = new Label();
            this.ParamUpDowns = new NumericUpDown[3];
            this.OKButton = new Button();
            this.CancelButton_ = new Button();
            this.SuspendLayout();

            Label[] labels = { ClassNameLabel, IndicatorNameLabel, DescriptionLabel, ParamRangeLabel, ParamsLabel };
            string[] texts = { "Class name:", "Indicator name:", "Description:", "Parameters:", "Defaults:" };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Location = new Point(8, 11 + i * 26);
                labels[i].Size = new Size(96, 16);
                labels[i].Text = texts[i];
            }
            this.ClassNameTextBox.Location = new Point(106, 8);
            this.ClassNameTextBox.Size = new Size(200, 20);
            this.IndicatorNameTextBox.Location = new Point(106, 34);
            this.IndicatorNameTextBox.Size = new Size(200, 20);
            this.DescriptionTextBox.Location = new Point(106, 60);
            this.DescriptionTextBox.Size = new Size(200, 20);
            this.ParamRangeUpDown.Location = new Point(106, 86);
            this.ParamRangeUpDown.Size = new Size(50, 20);
            this.ParamRangeUpDown.Minimum = 0;
            this.ParamRangeUpDown.Maximum = 3;
            this.ParamRangeUpDown.ValueChanged += new EventHandler(this.ParamRangeUpDown_ValueChanged);
            for (int i = 0; i < 3; i++)
            {
                this.ParamUpDowns[i] = new NumericUpDown();
                this.ParamUpDowns[i].Location = new Point(106 + i * 68, 112);
                this.ParamUpDowns[i].Size = new Size(62, 20);
                this.ParamUpDowns[i].DecimalPlaces = 2;
                this.ParamUpDowns[i].Maximum = 10000;
                this.ParamUpDowns[i].Enabled = false;
                this.Controls.Add(this.ParamUpDowns[i]);
            }

            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.Location = new Point(150, 146);
            this.OKButton.Size = new Size(75, 23);
            this.OKButton.Text = "OK";
            this.CancelButton_.DialogResult = DialogResult.Cancel;
            this.CancelButton_.Location = new Point(231, 146);
            this.CancelButton_.Size = new Size(75, 23);
            this.CancelButton_.Text = "Cancel";

            this.Controls.AddRange(labels);
            this.Controls.AddRange(new Control[] { this.ClassNameTextBox, this.IndicatorNameTextBox, this.DescriptionTextBox,
                this.ParamRangeUpDown, this.OKButton, this.CancelButton_ });
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new Size(314, 177);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "IndicatorBuilderNew";
            this.Text = "New indicator";
            this.ResumeLayout(false);
        }
    }
}
