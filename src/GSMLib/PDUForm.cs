/*
 * Dialog for one logged SMS (double-click in the SMS list): direction, time, phone and text.
 * A PDU entry (flag 1) is decoded from the GSM 03.40 format: SMSC address octets as a modem gives
 * them, then SMS-DELIVER when received or SMS-SUBMIT when sent; the user data is shown as text
 * (GSM 7-bit default alphabet, 8-bit data as hex, UCS2) beside the hex of the whole PDU.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Main;

using static Main.Data.Log;


namespace GSMLib
{
    /// <summary>
    /// View of a logged SMS or SMS PDU.
    /// </summary>
    public class PDUForm : Form
    {
        // GSM 03.38 default alphabet; 0x1B escapes to the extension table.
        const string Gsm7 = "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞ\u001bÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?" +
            "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";
        /// <summary>
        /// Gsm7ExtCodes lists the septets that may follow an escape, and the character at the same
        /// position in Gsm7Ext is what Unpack7 shows, so both keep the same order.
        /// </summary>
        const string Gsm7Ext = "\f^{}\\[~]|€";
        static readonly byte[] Gsm7ExtCodes = { 0x0A, 0x14, 0x28, 0x29, 0x2F, 0x3C, 0x3D, 0x3E, 0x40, 0x65 };
        /// <summary>
        /// Indexed by the alphabet number Decode derives: 0 for 7-bit text, 1 for 8-bit data, 2 for
        /// UCS2.
        /// </summary>
        static readonly string[] Alphabets = { "GSM 7-bit", "8-bit data", "UCS2" };


        public PDUForm()
        {
            InitializeComponent();
        }


        public bool ReadOnly
        {
            set
            {
                foreach (TextBox box in new TextBox[] { dirText, timeText, phoneText, textText, pduText, hexText })
                {
                    box.ReadOnly = value;
                }
            }
        }


        /// <summary>
        /// Write-only. Phone and text come from the entry's SmsData and stay empty when CustomData
        /// is anything else; the hex box shows RawData as dash-separated pairs.
        /// </summary>
        public LogEntry PDU
        {
            set
            {
                SmsData sms = value.CustomData as SmsData;

                dirText.Text = value.Dir == LogDir.TX ? "Sent" : "Received";
                timeText.Text = value.Time.ToString();
                phoneText.Text = sms?.Phone ?? "";
                textText.Text = sms?.Text ?? "";
                pduText.Text = "";
                hexText.Text = value.RawData == null ? "" : BitConverter.ToString(value.RawData);

                // Only binary entries with raw bytes are decoded; a TX entry is read as SMS-SUBMIT
                // and any other as SMS-DELIVER, and the decoded user data replaces the stored
                // text.
                if ((value.Flags & LogEntry.FLAG_BINARY) != 0 && value.RawData != null)
                {
                    string text;
                    pduText.Text = Decode(value.RawData, value.Dir == LogDir.TX, out text);
                    textText.Text = text;
                }
            }
        }


        /// <summary>
        /// Returns one line per field. A PDU that ends inside a single-octet field stops with a
        /// note and leaves text empty, since text is set last; ReadBytes returns short arrays
        /// instead of throwing, so cut-off user data is decoded as far as it goes.
        /// </summary>
        static string Decode(byte[] pdu, bool submit, out string text)
        {
            StringBuilder sb = new StringBuilder();
            text = "";

            using (BinaryReader br = new BinaryReader(new MemoryStream(pdu)))
            {
                try
                {
                    // The SMSC length counts octets including the type-of-address octet, so 7
                    // means 12 digits; 0 means the field is absent.
                    int smscLen = br.ReadByte();
                    if (smscLen > 0)
                    {
                        sb.AppendLine("SMSC: " + ReadAddress(br, (smscLen - 1) * 2));
                    }

                    // bits 0-1 type, 3-4 validity format (SUBMIT), 6 user data header present
                    byte first = br.ReadByte();
                    sb.AppendLine(submit ? "SMS-SUBMIT" : "SMS-DELIVER");
                    if (submit)
                    {
                        sb.AppendLine("Message reference: " + br.ReadByte());
                    }
                    sb.AppendLine((submit ? "Destination: " : "Originator: ") + ReadAddress(br, br.ReadByte()));
                    sb.AppendLine("Protocol identifier: 0x" + br.ReadByte().ToString("X2"));

                    byte dcs = br.ReadByte();
                    int alphabet;
                    // Bit 7 clear is the general group, where bits 2-3 pick the alphabet, so 0x08
                    // gives 2 (UCS2); 0xF0-0xFF use bit 2, 0xE0-0xEF are UCS2, 0xC0-0xDF 7-bit and
                    // the rest 8-bit.
                    if ((dcs & 0x80) == 0)
                    {
                        // general coding groups; compressed text is shown as data
                        alphabet = (dcs & 0x20) != 0 ? 1 : (dcs >> 2) & 3;
                    }
                    else if ((dcs & 0xF0) == 0xF0)
                    {
                        alphabet = (dcs >> 2) & 1;
                    }
                    else if ((dcs & 0xF0) == 0xE0)
                    {
                        alphabet = 2;
                    }
                    else
                    {
                        alphabet = (dcs & 0xE0) == 0xC0 ? 0 : 1;
                    }
                    if (alphabet == 3)
                    {
                        alphabet = 1;
                    }
                    sb.AppendLine(string.Format("Data coding: 0x{0:X2} ({1})", dcs, Alphabets[alphabet]));

                    // SMS-DELIVER always has a time stamp; in SMS-SUBMIT bits 3-4 of the first
                    // octet choose a relative (2), absolute (3), enhanced (1) or no (0) validity
                    // field.
                    if (!submit)
                    {
                        sb.AppendLine("Time stamp: " + ReadTime(br));
                    }
                    else if (((first >> 3) & 3) == 2)
                    {
                        int vp = br.ReadByte();
                        // Up to 143 counts 5-minute steps, 144-167 half hours past 12 hours,
                        // 168-196 days and higher values weeks. Example: 167 gives 720 + 24*30 =
                        // 1440 minutes, shown as 1 d 0:00 h.
                        int min = vp <= 143 ? (vp + 1) * 5 : vp <= 167 ? 720 + (vp - 143) * 30 : vp <= 196 ? (vp - 166) * 1440 : (vp - 192) * 10080;
                        sb.AppendLine(string.Format("Validity: {0} d {1}:{2:00} h", min / 1440, min % 1440 / 60, min % 60));
                    }
                    else if (((first >> 3) & 3) == 3)
                    {
                        sb.AppendLine("Validity: until " + ReadTime(br));
                    }
                    else if (((first >> 3) & 3) == 1)
                    {
                        sb.AppendLine("Validity (enhanced): " + BitConverter.ToString(br.ReadBytes(7)));
                    }

                    // length in septets for 7-bit text, else in octets
                    int udl = br.ReadByte();
                    // Packed 7-bit data takes ceil(udl*7/8) octets: udl 160 reads 140 octets, udl
                    // 10 reads 9.
                    byte[] ud = br.ReadBytes(alphabet == 0 ? (udl * 7 + 7) / 8 : udl);
                    int header = 0;
                    if ((first & 0x40) != 0 && ud.Length > 0)
                    {
                        // The first octet is the header length, so the header spans that value
                        // plus one octet, clamped to what was read.
                        header = Math.Min(ud[0] + 1, ud.Length);
                        sb.AppendLine("User data header: " + BitConverter.ToString(ud.Skip(1).Take(header - 1).ToArray()));
                    }

                    // Header octets are rounded up to whole septets and Unpack7 runs to udl, which
                    // counts those septets too: a 6-octet header is 48 bits, so text starts at
                    // septet 7.
                    if (alphabet == 0)
                    {
                        // text starts at the septet boundary after the header
                        text = Unpack7(ud, (header * 8 + 6) / 7, udl);
                    }
                    else if (alphabet == 2)
                    {
                        text = Encoding.BigEndianUnicode.GetString(ud, header, (ud.Length - header) & ~1);
                    }
                    else
                    {
                        text = BitConverter.ToString(ud.Skip(header).ToArray());
                    }
                }
                catch (EndOfStreamException)
                {
                    sb.AppendLine("PDU ends too early");
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// digits is the length in semi-octets: after the type-of-address octet, (digits+1)/2
        /// octets follow, so 11 digits read 6 octets whose last high nibble is filler.
        /// </summary>
        static string ReadAddress(BinaryReader br, int digits)
        {
            byte toa = br.ReadByte();
            byte[] a = new byte[(digits + 1) / 2];
            for (int i = 0; i < a.Length; i++)
            {
                a[i] = br.ReadByte();
            }

            // type of number 5: alphanumeric, packed in 7 bits
            if ((toa & 0x70) == 0x50)
            {
                return Unpack7(a, 0, digits * 4 / 7);
            }

            StringBuilder sb = new StringBuilder((toa & 0x70) == 0x10 ? "+" : "");
            for (int i = 0; i < digits; i++)
            {
                // Digits come low nibble first, so octet 0x21 yields 1 then 2; nibble 0xF is
                // filler and skipped.
                int d = (a[i / 2] >> (i % 2 * 4)) & 0x0F;
                if (d != 0x0F)
                {
                    sb.Append("0123456789*#abc"[d]);
                }
            }
            return sb.ToString();
        }


        // 7 octets of swapped digits: year, month, day, hour, minute, second, zone in quarter hours
        // (bit 3 of its first digit is the sign)
        static string ReadTime(BinaryReader br)
        {
            int[] v = new int[7];
            for (int i = 0; i < 7; i++)
            {
                byte b = br.ReadByte();
                v[i] = (b & 0x0F) * 10 + (b >> 4);
            }
            // After the nibble swap the sign bit lands in the tens, so 80 or more is negative and
            // the rest counts quarter hours: octet 0x4A gives 104, -06:00; octet 0x80 gives 8,
            // +02:00.
            int q = v[6] % 80;
            return string.Format("20{0:00}-{1:00}-{2:00} {3:00}:{4:00}:{5:00} {6}{7:00}:{8:00}",
                v[0], v[1], v[2], v[3], v[4], v[5], v[6] >= 80 ? "-" : "+", q / 4, q % 4 * 15);
        }


        /// <summary>
        /// Septets are packed LSB first; decoding stops early when a septet's first octet is past
        /// the array. An escape adds no character and sends the next septet to the extension table,
        /// or to the base table when it has no extension.
        /// </summary>
        static string Unpack7(byte[] b, int from, int count)
        {
            StringBuilder sb = new StringBuilder();
            bool esc = false;

            for (int i = from; i < count && i * 7 / 8 < b.Length; i++)
            {
                int bit = i * 7;
                int v = b[bit / 8] >> (bit % 8);
                // From bit 2 of an octet on, the septet's high bits come from the next octet:
                // septet 1 starts at bit 7, taking one bit from octet 0 and six from octet 1.
                if (bit % 8 > 1 && bit / 8 + 1 < b.Length)
                {
                    v |= b[bit / 8 + 1] << (8 - bit % 8);
                }
                v &= 0x7F;

                if (esc)
                {
                    int k = Array.IndexOf(Gsm7ExtCodes, (byte)v);
                    sb.Append(k < 0 ? Gsm7[v] : Gsm7Ext[k]);
                    esc = false;
                }
                else if (v == 0x1B)
                {
                    esc = true;
                }
                else
                {
                    sb.Append(Gsm7[v]);
                }
            }
            return sb.ToString();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Uses RowCount before its increment as the row index. Each multi-line row gets a third of
        /// the height, one per multi-line box; minimum height is 7 + 13 per line, 111 pixels for 8
        /// lines.
        /// </summary>
        private void AddRow(string label, TextBox box, string name, int lines)
        {
            box.Name = name;
            int row = tableLayoutPanel1.RowCount++;
            tableLayoutPanel1.RowStyles.Add(lines > 1 ? new RowStyle(SizeType.Percent, 100F / 3) : new RowStyle());
            tableLayoutPanel1.Controls.Add(new Label { AutoSize = true, Margin = new Padding(3), Text = label }, 0, row);
            box.Dock = DockStyle.Fill;
            box.Multiline = lines > 1;
            box.ScrollBars = lines > 1 ? ScrollBars.Vertical : ScrollBars.None;
            box.MinimumSize = new System.Drawing.Size(300, 7 + 13 * lines);
            tableLayoutPanel1.Controls.Add(box, 1, row);
        }

        /// <summary>
        /// AddRow builds the rows from zero in display order, then an auto-size row takes the OK
        /// button, which as both accept and cancel button closes with OK on Enter or Escape.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            dirText = new TextBox();
            timeText = new TextBox();
            phoneText = new TextBox();
            textText = new TextBox();
            pduText = new TextBox();
            hexText = new TextBox();
            okButton = new Button();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 0;
            AddRow("Direction:", dirText, "dirText", 1);
            AddRow("Time:", timeText, "timeText", 1);
            AddRow("Phone:", phoneText, "phoneText", 1);
            AddRow("Text:", textText, "textText", 4);
            AddRow("PDU:", pduText, "pduText", 8);
            AddRow("Hex:", hexText, "hexText", 4);
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Controls.Add(okButton, 1, tableLayoutPanel1.RowCount++);
            // 
            // okButton
            // 
            okButton.DialogResult = DialogResult.OK;
            okButton.Anchor = AnchorStyles.Right;
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(80, 23);
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            // 
            // PDUForm
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = okButton;
            ClientSize = new System.Drawing.Size(420, 420);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "PDUForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "SMS";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox dirText;
        private TextBox timeText;
        private TextBox phoneText;
        private TextBox textText;
        private TextBox pduText;
        private TextBox hexText;
        private Button okButton;
    }
}
