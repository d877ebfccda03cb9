/*
 * Shows one logged serial RX/TX packet in a single shared modal dialog: time, direction, length,
 * and the data both as hex and as text (control characters other than TAB, CR and LF as '.').
 */
using System;
using System.Text;
using System.Windows.Forms;

using static Main.Data.Log;


namespace Main.Modules.Serial
{
    /// <summary>
    /// Read-only view for a logged serial packet.
    /// </summary>
    public class SerPacket : Form
    {
        /// <summary>
        /// Built once when the class is first used and reused for every packet: ShowDialog only
        /// refills the controls, and a modal form is hidden, not disposed, when it closes, so the
        /// same window comes back each time.
        /// </summary>
        private static readonly SerPacket instance = new SerPacket();


        public SerPacket()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Returns the shared form's modal result, which is OK whether the user clicks the button
        /// or presses Enter or Escape, because okButton is both the accept and the cancel button.
        /// </summary>
        public static DialogResult ShowDialog(LogEntry le, IWin32Window owner)
        {
            // A null RawData is shown as an empty packet: length 0 and empty hex and text boxes.
            byte[] data = le.RawData ?? new byte[0];
            string dir = "";

            if (le.Dir == LogDir.TX)
            {
                dir += "Sent data. ";
            }
            else if (le.Dir == LogDir.RX)
            {
                dir += "Received data. ";
            }

            char[] text = Encoding.GetEncoding(0).GetString(data).ToCharArray();
            for (int i = 0; i < text.Length; i++)
            {
                // So bytes 41 00 0D 0A show as "A." followed by a line break: 00 becomes '.',
                // while the kept CR LF pair breaks the line in the multiline box.
                if (text[i] == 0x7f || (text[i] < 0x20 && text[i] != '\t' && text[i] != '\r' && text[i] != '\n'))
                {
                    text[i] = '.';
                }
            }

            instance.timeText.Text = le.Time.ToString();
            instance.dirLabel.Text = dir;
            instance.lengthLabel.Text = data.Length.ToString();
            // BitConverter writes 41-00-0D; the dashes become spaces, giving 41 00 0D, and an
            // empty array gives an empty string.
            instance.hexText.Text = BitConverter.ToString(data).Replace('-', ' ');
            instance.textText.Text = new string(text);

            return instance.ShowDialog(owner);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            timeLabel = new Label();
            timeText = new TextBox();
            dirLabel = new Label();
            label2 = new Label();
            lengthLabel = new Label();
            label1 = new Label();
            hexText = new TextBox();
            label3 = new Label();
            textText = new TextBox();
            okButton = new Button();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(timeLabel, 0, 0);
            tableLayoutPanel1.Controls.Add(timeText, 1, 0);
            tableLayoutPanel1.Controls.Add(dirLabel, 0, 1);
            tableLayoutPanel1.Controls.Add(label2, 0, 2);
            tableLayoutPanel1.Controls.Add(lengthLabel, 1, 2);
            tableLayoutPanel1.Controls.Add(label1, 0, 3);
            tableLayoutPanel1.Controls.Add(hexText, 1, 3);
            tableLayoutPanel1.Controls.Add(label3, 0, 4);
            tableLayoutPanel1.Controls.Add(textText, 1, 4);
            tableLayoutPanel1.Controls.Add(okButton, 1, 5);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 6;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.TabIndex = 0;
            // 
            // timeLabel
            // 
            timeLabel.AutoSize = true;
            timeLabel.Margin = new Padding(3);
            timeLabel.Name = "timeLabel";
            timeLabel.Text = "Time:";
            // 
            // timeText
            // 
            timeText.Dock = DockStyle.Fill;
            timeText.Name = "timeText";
            timeText.ReadOnly = true;
            timeText.TabIndex = 1;
            // 
            // dirLabel
            // 
            dirLabel.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(dirLabel, 2);
            dirLabel.Margin = new Padding(3);
            dirLabel.Name = "dirLabel";
            dirLabel.Text = "direction";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Margin = new Padding(3);
            label2.Name = "label2";
            label2.Text = "Length:";
            // 
            // lengthLabel
            // 
            lengthLabel.AutoSize = true;
            lengthLabel.Dock = DockStyle.Fill;
            lengthLabel.Margin = new Padding(3);
            lengthLabel.Name = "lengthLabel";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Margin = new Padding(3);
            label1.Name = "label1";
            label1.Text = "Hex:";
            // 
            // hexText
            // 
            hexText.Dock = DockStyle.Fill;
            hexText.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 8);
            hexText.Multiline = true;
            hexText.Name = "hexText";
            hexText.ReadOnly = true;
            hexText.ScrollBars = ScrollBars.Vertical;
            hexText.TabIndex = 2;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Margin = new Padding(3);
            label3.Name = "label3";
            label3.Text = "Text:";
            // 
            // textText
            // 
            textText.Dock = DockStyle.Fill;
            textText.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 8);
            textText.Multiline = true;
            textText.Name = "textText";
            textText.ReadOnly = true;
            textText.ScrollBars = ScrollBars.Vertical;
            textText.TabIndex = 3;
            // 
            // okButton
            // 
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Right;
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(80, 23);
            okButton.TabIndex = 0;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            // 
            // SerPacket
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = okButton;
            ClientSize = new System.Drawing.Size(360, 240);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "SerPacket";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Serial packet";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label timeLabel;
        private TextBox timeText;
        private Label dirLabel;
        private Label label2;
        private Label lengthLabel;
        private Label label1;
        private TextBox hexText;
        private Label label3;
        private TextBox textText;
        private Button okButton;
    }
}
