/*
 * Hosts a user control inside a small modal form that ShowDialog builds anew on each call. The
 * form has a file name box and Browse button on top, the control below, and OK and Cancel at the
 * bottom right. Browse opens the open or save dialog chosen by isopen_ and, on OK, reports the
 * folder and then the file to the virtual hooks. An OK close goes through only once the typed name
 * passes its check; the name is then stored in the dialog's FileName and OnClosingDialog is
 * called. A derived control overrides the hooks and sets isopen_ and StartLocation before calling
 * ShowDialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GARDETOR.UI.Component.CustomEx
{
    public enum AddonWindowLocation
    {
        Default,
        CenterParent
    }

    /// <summary>
    /// Base of a file dialog with controls of its own: a derived control adds its controls to
    /// this one, which ShowDialog shows together with the file name and a Browse button that
    /// opens the open (isopen_) or save dialog. The derived control hears of the file and folder
    /// picked and of the closing.
    /// </summary>
    public class FileDialogEx : UserControl
    {
        protected OpenFileDialog dlgOpen;
        protected SaveFileDialog dlgSave;
        protected bool isopen_ = true;

        private AddonWindowLocation startlocation_ = AddonWindowLocation.Default;

        public FileDialogEx()
        {
            this.dlgOpen = new OpenFileDialog();
            this.dlgSave = new SaveFileDialog();
        }

        public virtual void OnFileNameChanged(string filename)
        {
        }

        public virtual void OnFolderNameChanged(string folderName)
        {
        }

        public virtual void OnClosingDialog()
        {
        }

        public AddonWindowLocation StartLocation
        {
            get { return startlocation_; }
            set { startlocation_ = value; }
        }

        /// <summary>
        /// The open or the save dialog, as isopen_ says; FileName holds the file chosen.
        /// </summary>
        public FileDialog Dialog
        {
            get { return isopen_ ? (FileDialog)dlgOpen : (FileDialog)dlgSave; }
        }

        public DialogResult ShowDialog()
        {
            // Read once, so the whole call uses the dialog that isopen_ chose at the start.
            FileDialog dialog = this.Dialog;
            using (Form form = new Form())
            {
                TextBox filename = new TextBox();
                Button browse = new Button();
                Button ok = new Button();
                Button cancel = new Button();

                form.Text = isopen_ ? "Open" : "Save as";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = startlocation_ == AddonWindowLocation.CenterParent ? FormStartPosition.CenterParent : FormStartPosition.WindowsDefaultLocation;
                // Sized around the control and at least 360 wide: a 300x200 control gives a
                // 376x280 client area, with the control at (8,40) ending 8 pixels above the button
                // row at y 248.
                form.ClientSize = new Size(Math.Max(this.Width, 360) + 16, this.Height + 80);

                // The box fills the width left of Browse: 376 - 100 = 276 wide, ending 4 pixels
                // before Browse starts at 288.
                filename.SetBounds(8, 8, form.ClientSize.Width - 100, 22);
                filename.Text = dialog.FileName;
                browse.SetBounds(form.ClientSize.Width - 88, 7, 80, 24);
                browse.Text = "Browse...";
                browse.Click += delegate(object sender, EventArgs e)
                {
                    // Typed text seeds the dialog so it opens on that name; an empty box keeps the
                    // dialog's previous FileName.
                    if (!string.IsNullOrEmpty(filename.Text))
                        dialog.FileName = filename.Text;
                    if (dialog.ShowDialog(form) == DialogResult.OK)
                    {
                        filename.Text = dialog.FileName;
                        // The folder hook runs before the file hook, and neither runs when the
                        // dialog is cancelled.
                        OnFolderNameChanged(Path.GetDirectoryName(dialog.FileName));
                        OnFileNameChanged(dialog.FileName);
                    }
                };

                this.Location = new Point(8, 40);
                form.Controls.Add(this);

                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(form.ClientSize.Width - 176, form.ClientSize.Height - 32, 80, 24);
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(form.ClientSize.Width - 88, form.ClientSize.Height - 32, 80, 24);

                form.Controls.AddRange(new Control[] { filename, browse, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.FormClosing += delegate(object sender, FormClosingEventArgs e)
                {
                    // Only an OK close is checked; Cancel or the window's close button pass
                    // straight through, with no hook called.
                    if (form.DialogResult != DialogResult.OK)
                        return;
                    // an open needs a file that exists, a save a name
                    string name = filename.Text.Trim();
                    if (name.Length == 0 || (isopen_ && !File.Exists(name)))
                    {
                        e.Cancel = true;
                        return;
                    }
                    dialog.FileName = name;
                    // Runs only after an accepted OK, so a hook reading Dialog.FileName sees the
                    // trimmed name.
                    OnClosingDialog();
                };

                // Form.ActiveForm is the owner, so CenterParent centres on whichever form of the
                // application is active.
                DialogResult result = form.ShowDialog(Form.ActiveForm);
                // Taken off the form before the using block disposes it, since disposing a form
                // disposes its child controls; this keeps the control usable for the next call.
                form.Controls.Remove(this);
                return result;
            }
        }
    }
}
