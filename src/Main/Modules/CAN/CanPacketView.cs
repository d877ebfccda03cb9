/*
 * Decodes one logged CAN message from its raw bytes and shows it in a single shared modal dialog.
 * The static ShowDialog reads a header word, a length byte and the data bytes from RawData, writes
 * the results into the controls of the one static instance, then shows that instance, so every
 * call overwrites all displayed fields first.
 */
using System;
using System.Windows.Forms;

using static Main.Data.Log;


namespace Main.Modules.CAN
{
    /// <summary>
    /// Read-only view for a logged CAN message.
    /// Shows time, direction and flags, identifier, length and data bytes.
    /// </summary>
    public class CanPacketView : Form
    {
        private static readonly CanPacketView instance = new CanPacketView();


        public CanPacketView()
        {
            InitializeComponent();
        }


        public static DialogResult ShowDialog(LogEntry le, IWin32Window owner)
        {
            string dir = "";

            // BitConverter uses machine byte order, little-endian on Windows; bytes 23 01 00 80
            // give header 0x80000123, so the extended flag is set and the identifier is 0x123.
            uint header = BitConverter.ToUInt32(le.RawData, 0);

            uint id;

            bool xtd;

            byte len;

            // Low 29 bits carry the identifier, while bits 29, 30 and 31 are the bus-error,
            // remote-request and extended flags tested below.
            id = header & 0x1FFFFFFF;
            xtd = (header & 0x80000000) != 0;
            len = le.RawData[4];

            // Any other direction value adds no direction text.
            if (le.Dir == LogDir.TX)
            {
                dir += "Sent data. ";
            }
            else if (le.Dir == LogDir.RX)
            {
                dir += "Received data. ";
            }

            if ((header & 0x20000000) != 0)
            {
                dir += "Bus error. ";
            }

            if ((header & 0x40000000) != 0)
            {
                dir += "Remote Transmission Request. ";
            }

            string idStr;

            if (xtd)
            {
                idStr = string.Format("{0:X8}", id);
                instance.idLabel.Text = "XTD ID";
            }
            else
            {
                // X3 pads to at least three hex digits, so 0x7FF shows as "7FF".
                idStr = string.Format("{0:X3}", id);
                instance.idLabel.Text = "STD ID";
            }

            instance.idText.Text = idStr;
            instance.lengthLabel.Text = len.ToString();
            // Data starts at offset 8, skipping bytes 5 to 7; RawData must hold 8 + len bytes or
            // BitConverter throws.
            instance.dataText.Text = len > 0 ? BitConverter.ToString(le.RawData, 8, len) : "";
            instance.timeText.Text = le.Time.ToString();
            instance.dirLabel.Text = dir;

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
            dirLabel = new Label();
            timeLabel = new Label();
            okButton = new Button();
            timeText = new TextBox();
            idLabel = new Label();
            idText = new TextBox();
            dataText = new TextBox();
            label1 = new Label();
            label2 = new Label();
            lengthLabel = new Label();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(dirLabel, 0, 1);
            tableLayoutPanel1.Controls.Add(timeLabel, 0, 0);
            tableLayoutPanel1.Controls.Add(okButton, 1, 5);
            tableLayoutPanel1.Controls.Add(timeText, 1, 0);
            tableLayoutPanel1.Controls.Add(idLabel, 0, 2);
            tableLayoutPanel1.Controls.Add(idText, 1, 2);
            tableLayoutPanel1.Controls.Add(dataText, 1, 4);
            tableLayoutPanel1.Controls.Add(label1, 0, 4);
            tableLayoutPanel1.Controls.Add(label2, 0, 3);
            tableLayoutPanel1.Controls.Add(lengthLabel, 1, 3);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 6;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(225, 162);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // dirLabel
            // 
            dirLabel.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(dirLabel, 2);
            dirLabel.Location = new System.Drawing.Point(3, 29);
            dirLabel.Margin = new Padding(3);
            dirLabel.Name = "dirLabel";
            dirLabel.Size = new System.Drawing.Size(47, 13);
            dirLabel.TabIndex = 5;
            dirLabel.Text = "direction";
            // 
            // timeLabel
            // 
            timeLabel.AutoSize = true;
            timeLabel.Location = new System.Drawing.Point(3, 3);
            timeLabel.Margin = new Padding(3);
            timeLabel.Name = "timeLabel";
            timeLabel.Size = new System.Drawing.Size(33, 13);
            timeLabel.TabIndex = 4;
            timeLabel.Text = "Time:";
            // 
            // okButton
            // 
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Right;
            okButton.Location = new System.Drawing.Point(142, 136);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(80, 23);
            okButton.TabIndex = 6;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            // 
            // timeText
            // 
            timeText.Dock = DockStyle.Fill;
            timeText.Location = new System.Drawing.Point(52, 3);
            timeText.Name = "timeText";
            timeText.ReadOnly = true;
            timeText.Size = new System.Drawing.Size(170, 20);
            timeText.TabIndex = 7;
            // 
            // idLabel
            // 
            idLabel.AutoSize = true;
            idLabel.Location = new System.Drawing.Point(3, 48);
            idLabel.Margin = new Padding(3);
            idLabel.Name = "idLabel";
            idLabel.Size = new System.Drawing.Size(21, 13);
            idLabel.TabIndex = 8;
            idLabel.Text = "ID:";
            // 
            // idText
            // 
            idText.Dock = DockStyle.Fill;
            idText.Location = new System.Drawing.Point(52, 48);
            idText.Name = "idText";
            idText.ReadOnly = true;
            idText.Size = new System.Drawing.Size(170, 20);
            idText.TabIndex = 9;
            // 
            // dataText
            // 
            dataText.Dock = DockStyle.Fill;
            dataText.Location = new System.Drawing.Point(52, 93);
            dataText.Name = "dataText";
            dataText.ReadOnly = true;
            dataText.Size = new System.Drawing.Size(170, 20);
            dataText.TabIndex = 10;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 93);
            label1.Margin = new Padding(3);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(33, 13);
            label1.TabIndex = 11;
            label1.Text = "Data:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 74);
            label2.Margin = new Padding(3);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(43, 13);
            label2.TabIndex = 12;
            label2.Text = "Length:";
            // 
            // lengthLabel
            // 
            lengthLabel.AutoSize = true;
            lengthLabel.Dock = DockStyle.Fill;
            lengthLabel.Location = new System.Drawing.Point(52, 74);
            lengthLabel.Margin = new Padding(3);
            lengthLabel.Name = "lengthLabel";
            lengthLabel.Size = new System.Drawing.Size(170, 13);
            lengthLabel.TabIndex = 13;
            // 
            // CanPacketView
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = okButton;
            ClientSize = new System.Drawing.Size(225, 162);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "CanPacketView";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "CAN message";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label timeLabel;
        private Label dirLabel;
        private Button okButton;
        private TextBox timeText;
        private Label idLabel;
        private TextBox idText;
        private TextBox dataText;
        private Label label1;
        private Label label2;
        private Label lengthLabel;
    }
}
