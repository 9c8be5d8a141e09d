/*
 * Modal dialog that fills in a PortMaster passed by reference. Both Execute overloads set the
 * title and handler_, then call execute_, which copies the master into the fields, lists the
 * egalmezas as the subfolders of the configured data folder, and shows the dialog. Only on OK are
 * the trimmed values written back to the master. ButtonOK_Click checks the name, the egalmeza
 * selection and, when editing, that a changed name is not taken, and closes the dialog only when
 * every check passes.
 */
using System;
using System.IO;
using System.Windows.Forms;

using GARDETOR.Proxy.Metabase;

namespace GARDETOR.UI.Component
{
    /// <summary>
    /// Dialog for the details of a portfolio: name, egalmeza (a data folder), forex code and
    /// comment. New portfolios and edits of the current one.
    /// </summary>
    public class PortfolioAdd : Form
    {
        private TextBox TextBoxName;
        /// <summary>
        /// Set to DropDownList, so only listed folder names can be picked.
        /// </summary>
        private ComboBox ComboBoxEgalmeza;
        private TextBox TextBoxForex;
        private TextBox TextBoxComment;
        private Button ButtonOK;
        private Button ButtonCancel;

        /// <summary>
        /// Null for a new portfolio, which turns the duplicate-name check off.
        /// </summary>
        private PortHandler handler_ = null;
        /// <summary>
        /// Name at opening; lets an edit keep its own name without counting as a duplicate.
        /// </summary>
        private string name_ = string.Empty;

        public PortfolioAdd()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.TextBoxName = new TextBox();
            this.ComboBoxEgalmeza = new ComboBox();
            this.TextBoxForex = new TextBox();
            this.TextBoxComment = new TextBox();
            this.ButtonOK = new Button();
            this.ButtonCancel = new Button();
            this.SuspendLayout();

            string[] labels = new string[] { "Name", "Egalmeza", "Forex code", "Comment" };
            Control[] inputs = new Control[] { TextBoxName, ComboBoxEgalmeza, TextBoxForex, TextBoxComment };
            for (int i = 0; i < labels.Length; i++)
            {
                Label label = new Label();
                label.Text = labels[i];
                label.SetBounds(10, 13 + i * 28, 80, 18);
                inputs[i].SetBounds(95, 10 + i * 28, 220, 20);
                this.Controls.Add(label);
                this.Controls.Add(inputs[i]);
            }
            this.TextBoxName.MaxLength = 50;
            this.TextBoxForex.MaxLength = 3;
            this.TextBoxForex.CharacterCasing = CharacterCasing.Upper;
            this.ComboBoxEgalmeza.DropDownStyle = ComboBoxStyle.DropDownList;

            this.ButtonOK.Text = "OK";
            this.ButtonOK.SetBounds(159, 125, 75, 24);
            this.ButtonOK.Click += new EventHandler(ButtonOK_Click);
            this.ButtonCancel.Text = "Cancel";
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.SetBounds(240, 125, 75, 24);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);

            this.AcceptButton = this.ButtonOK;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(325, 160);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        // the egalmezas are the data folders the user has
        private void loadEgalmeza_(string selected)
        {
            // Cleared because the same form may be shown more than once.
            ComboBoxEgalmeza.Items.Clear();
            string folder = new LocalConfig().folder.DataFolder;
            if (Directory.Exists(folder))
            {
                foreach (string dir in Directory.GetDirectories(folder))
                    ComboBoxEgalmeza.Items.Add(Path.GetFileName(dir));
            }
            // A stored egalmeza that is no longer a folder is added so it can stay selected.
            if (!string.IsNullOrEmpty(selected) && !ComboBoxEgalmeza.Items.Contains(selected))
                ComboBoxEgalmeza.Items.Add(selected);
            ComboBoxEgalmeza.SelectedItem = selected;
            // With no match the first folder is chosen; with no folders the index stays -1 and OK
            // is refused.
            if (ComboBoxEgalmeza.SelectedIndex < 0 && ComboBoxEgalmeza.Items.Count > 0)
                ComboBoxEgalmeza.SelectedIndex = 0;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            string name = TextBoxName.Text.Trim();
            string message = string.Empty;
            // Checks run in order and only the first failure is shown. The name comparison is
            // case-insensitive, so renaming "Growth" to "GROWTH" skips the lookup.
            if (name.Length == 0)
                message = "Portfolio name is required.";
            else if (ComboBoxEgalmeza.SelectedIndex < 0)
                message = "Please select the egalmeza of the portfolio.";
            else if (handler_ != null && name.ToLower() != name_.ToLower() && handler_.isExists(name))
                message = string.Format("Portfolio [{0}] already exists.", name);

            if (message.Length > 0)
            {
                MessageBox.Show(message, LocalConfig.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Setting DialogResult closes the modal dialog; the OK button has no DialogResult of
            // its own, so a failed check keeps the dialog open.
            this.DialogResult = DialogResult.OK;
        }

        private bool execute_(ref PortMaster master)
        {
            TextBoxName.Text = master.Name;
            TextBoxForex.Text = master.ForexCode;
            TextBoxComment.Text = master.Comment;
            loadEgalmeza_(master.Egalmeza);
            // A null name becomes empty so ButtonOK_Click can lower-case it.
            name_ = master.Name ?? string.Empty;

            if (ShowDialog() != DialogResult.OK)
                return false;

            // The master is changed only after OK; cancel leaves it as it was.
            master.Name = TextBoxName.Text.Trim();
            // Not null here, because OK requires SelectedIndex >= 0.
            master.Egalmeza = ComboBoxEgalmeza.SelectedItem.ToString();
            master.ForexCode = TextBoxForex.Text.Trim();
            master.Comment = TextBoxComment.Text.Trim();
            return true;
        }

        /// <summary>
        /// Asks for a new portfolio; false when cancelled.
        /// </summary>
        public bool Execute(ref PortMaster master)
        {
            this.Text = "New portfolio";
            // Reset because the same instance may have been used for an edit before.
            handler_ = null;
            return execute_(ref master);
        }

        /// <summary>
        /// Edits a portfolio of the handler; a new name must not be another portfolio's.
        /// </summary>
        public bool Execute(PortHandler handler, ref PortMaster master)
        {
            this.Text = "Edit portfolio";
            handler_ = handler;
            return execute_(ref master);
        }
    }
}
