/*
 * One shared modal form is created on first use of Dlg, and again once it has been disposed. Show
 * edits a copy from GetValue, so Cancel leaves the caller's holder untouched. On OK the button
 * commits the integer box first, and after the form closes Show puts the copy's value into the
 * holder with SetValue.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Main.Modules.Core
{
    /// <summary>
    /// Modal editor of one value (Insight "Edit value"): edits a copy of the holder and on OK puts
    /// the copy's value into the holder, ready to be written.
    /// </summary>
    public class VarEditDialog : Form
    {
        /// <summary>
        /// The single instance handed out by Dlg.
        /// </summary>
        static VarEditDialog dlg;

        readonly VarEditControl editControl = new VarEditControl { Dock = DockStyle.Top, TextMinSize = new Size(45, 100) };
        readonly Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
        readonly Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public static VarEditDialog Dlg
        {
            get
            {
                if (dlg == null || dlg.IsDisposed)
                    dlg = new VarEditDialog();
                return dlg;
            }
        }

        VarEditDialog()
        {
            var buttons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                FlowDirection = FlowDirection.RightToLeft,
                AutoSize = true,
            };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(editControl);
            Controls.Add(buttons);
            Padding = new Padding(8);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // Runs before the form closes with DialogResult.OK, so text typed into the integer box
            // but not yet confirmed is in the copy.
            okButton.Click += (s, e) => editControl.Commit();
        }

        public DialogResult Show(string title, VmpDataType data, IWin32Window owner)
        {
            Text = title;
            // Null when data is null or GetValue returns null; then no editor is shown and nothing
            // is written back.
            VmpDataType copy = data?.GetValue();
            editControl.Data = copy;
            // Width is fixed at 320; height is the editor plus one button row plus 32 for padding
            // and spacing.
            ClientSize = new Size(320, editControl.Height + okButton.Height + 32);
            DialogResult res = ShowDialog(owner);
            // Detaching runs Commit once more and hides the editors, so the shared form keeps no
            // hold on the copy between uses.
            editControl.Data = null;
            // Through SetValue the holder turns UserChanged and raises ValueChanged only if the
            // copy's value differs or the holder was invalid.
            if (res == DialogResult.OK && copy != null)
                data.SetValue(copy);
            return res;
        }
    }
}
