/*
 * Edits up to three parameters of an indicator in a modal form and writes them back through the
 * ref argument. Execute fills the description and all three boxes, showing only the first
 * ParamRange of them, then loops on the dialog. An entry among those first ParamRange boxes that
 * is not a number is reported by its 1-based position, and the dialog reopens. Otherwise a copy of
 * the indicator receives the parsed values and replaces the caller's.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GARDETOR.Data.Financial;
using GARDETOR.Model.Financial;
using GARDETOR.Systems;

namespace GARDETOR.Financial.Reader
{
    /// <summary>
    /// Edits the parameters of one indicator on the chart. ParamRange is the number of
    /// parameters the indicator takes (0 to 3); only those boxes are shown.
    /// </summary>
    public sealed class IndicatorEdit : Form
    {
        private Label DescriptionLabel;
        private Label[] ParamLabels;
        private TextBox[] ParamTextBoxes;
        private Button OKButton;
        private Button CancelButton_;

        public IndicatorEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// On OK the indicator is replaced by a copy holding the new parameters. Negative
        /// entries are taken as positive, as in the indicator drop-down.
        /// </summary>
        public bool Execute(PluginManager pmanager, ref IndicatorInfo Indicator)
        {
            IndicatorEx indEx = new IndicatorEx(pmanager);
            this.Text = "Edit " + Indicator.DisplayName;
            DescriptionLabel.Text = indEx.ToDescription(Indicator);

            float[] values = new float[] { Indicator.Param1, Indicator.Param2, Indicator.Param3 };
            for (int i = 0; i < ParamTextBoxes.Length; i++)
            {
                bool visible = i < Indicator.ParamRange;
                ParamLabels[i].Visible = visible;
                ParamTextBoxes[i].Visible = visible;
                // Hidden boxes are filled too, but only the first ParamRange boxes are checked and
                // read back.
                ParamTextBoxes[i].Text = values[i].ToString();
            }

            while (this.ShowDialog() == DialogResult.OK)
            {
                int bad = -1;
                // Bounding by ParamTextBoxes.Length keeps a ParamRange above 3 from indexing past
                // the three boxes.
                for (int i = 0; i < Indicator.ParamRange && i < ParamTextBoxes.Length; i++)
                    if (!StringEx.IsNumber(ParamTextBoxes[i].Text))
                    {
                        bad = i;
                        break;
                    }
                if (bad >= 0)
                {
                    MessageBox.Show(String.Format("Parameter {0} Must be Numeral Value.", bad + 1));
                    continue;
                }

                IndicatorInfo edited = new IndicatorInfo(Indicator);
                // Only the first ParamRange parameters are written into the copy: with ParamRange
                // 1, only Param1 is set.
                for (int i = 0; i < Indicator.ParamRange && i < ParamTextBoxes.Length; i++)
                {
                    // Math.Abs turns an entry of -14 into 14.
                    float v = Math.Abs(float.Parse(ParamTextBoxes[i].Text));
                    if (i == 0) edited.Param1 = v;
                    else if (i == 1) edited.Param2 = v;
                    else edited.Param3 = v;
                }
                // The caller's variable is assigned only on this path, so Cancel leaves it as it
                // was passed.
                Indicator = edited;
                return true;
            }
            return false;
        }

        private void InitializeComponent()
        {
            this.DescriptionLabel = new Label();
            this.ParamLabels = new Label[3];
            this.ParamTextBoxes = new TextBox[3];
            this.OKButton = new Button();
            this.CancelButton_ = new Button();
            this.SuspendLayout();

            this.DescriptionLabel.Location = new Point(8, 8);
            this.DescriptionLabel.Size = new Size(240, 32);
            this.Controls.Add(this.DescriptionLabel);
            for (int i = 0; i < 3; i++)
            {
                this.ParamLabels[i] = new Label();
                this.ParamLabels[i].Location = new Point(8, 47 + i * 26);
                this.ParamLabels[i].Size = new Size(90, 16);
                this.ParamLabels[i].Text = "Parameter " + (i + 1) + ":";
                this.ParamTextBoxes[i] = new TextBox();
                this.ParamTextBoxes[i].Location = new Point(100, 44 + i * 26);
                this.ParamTextBoxes[i].Size = new Size(80, 20);
                this.Controls.Add(this.ParamLabels[i]);
                this.Controls.Add(this.ParamTextBoxes[i]);
            }

            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.Location = new Point(92, 128);
            this.OKButton.Size = new Size(75, 23);
            this.OKButton.Text = "OK";
            this.CancelButton_.DialogResult = DialogResult.Cancel;
            this.CancelButton_.Location = new Point(173, 128);
            this.CancelButton_.Size = new Size(75, 23);
            this.CancelButton_.Text = "Cancel";
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton_);

            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new Size(256, 159);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "IndicatorEdit";
            this.ResumeLayout(false);
        }
    }
}
