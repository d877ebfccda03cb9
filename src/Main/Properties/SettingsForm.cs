/*
 * Edits the broker settings (host, port, user, password). OK saves them; BrokerChanged tells the
 * main window whether any of them changed, so that it restarts the broker.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Main.Properties
{
    public class SettingsForm : Form
    {
        private readonly TextBox hostText = new TextBox();
        /// <summary>
        /// Setting Value outside 1..65535 throws ArgumentOutOfRangeException, so a stored Port must
        /// lie in that range when the form is built.
        /// </summary>
        private readonly NumericUpDown portNum = new NumericUpDown { Minimum = 1, Maximum = 65535 };
        private readonly TextBox userText = new TextBox();
        private readonly TextBox passText = new TextBox { UseSystemPasswordChar = true };

        /// <summary>
        /// Only Ok_Click sets this, so it stays false after Cancel or after the form is closed any
        /// other way.
        /// </summary>
        public bool BrokerChanged { get; private set; }

        public SettingsForm()
        {
            Text = "Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 160);

            Settings s = Settings.Default;
            hostText.Text = s.Host;
            portNum.Value = s.Port;
            userText.Text = s.User;
            passText.Text = s.Pass;

            string[] labels = { "Host", "Port", "User", "Password" };
            Control[] fields = { hostText, portNum, userText, passText };
            // labels and fields pair by index. Row i sits 28 pixels lower than row i-1, and its
            // label sits 3 pixels below its field; for example, the Port field is at y 38 and its
            // label at y 41.
            for (int i = 0; i < fields.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(10, 13 + i * 28), AutoSize = true });
                fields[i].Location = new Point(90, 10 + i * 28);
                fields[i].Width = 200;
                Controls.Add(fields[i]);
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(134, 125) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 125) };
            ok.Click += Ok_Click;
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Runs when OK is clicked, before the form closes with DialogResult.OK.
        /// </summary>
        private void Ok_Click(object sender, EventArgs e)
        {
            Settings s = Settings.Default;
            // The comparison must come before the assignments below, or it would always read
            // false; for example, changing only the port from 18883 to 18884 makes it true.
            BrokerChanged = s.Host != hostText.Text || s.Port != (int)portNum.Value || s.User != userText.Text || s.Pass != passText.Text;
            s.Host = hostText.Text;
            s.Port = (int)portNum.Value;
            s.User = userText.Text;
            s.Pass = passText.Text;
            // Save writes all four values, whether or not they changed.
            s.Save();
        }
    }
}
