/*
 * Help > About: the program's name and version.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Main.Properties
{
    public class AboutForm : Form
    {
        public AboutForm()
        {
            Text = "About " + Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 100);
            // ProductVersion may carry build metadata after a '+'; only the part before the first
            // '+' is shown, so 1.2.3+abc shows 1.2.3, and a version without '+' is shown whole.
            Controls.Add(new Label
            {
                Text = Application.ProductName + "\nVersion " + Application.ProductVersion.Split('+')[0],
                Location = new Point(10, 10),
                Size = new Size(280, 50),
            });
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(215, 65) };
            Controls.Add(ok);
            // One button answers both Enter and Escape, and each closes the form with OK.
            AcceptButton = CancelButton = ok;
        }
    }
}
