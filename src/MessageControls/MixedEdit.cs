/*
 * Editor of the bytes of a PacketData, as hex (bytes in groups of GroupSize, groups split by a
 * space) or as text, at most MaxLength bytes. Each change of the text is written to Packet.Data
 * and Packet.Len at once, so the owner finds the edit there in Validated. ShowLength shows the
 * byte count below the text.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace MessageControls
{
    public class MixedEdit : UserControl
    {
        public enum EditModeType { MODE_HEX, MODE_TEXT }

        protected readonly TextBox box = new TextBox { Name = "dataBox", Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };
        protected readonly NumericUpDown lenBox = new NumericUpDown { Name = "lenBox", Width = 60, Maximum = 16, Enabled = false };
        readonly FlowLayoutPanel lenRow = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, Visible = false };
        PacketData packet = new PacketData();
        EditModeType mode;
        int maxLength = 16, groupSize = 1;
        bool showLength, readOnly, showing;

        public MixedEdit()
        {
            lenRow.Controls.Add(new Label { Text = "Length", AutoSize = true, Anchor = AnchorStyles.Left });
            lenRow.Controls.Add(lenBox);
            Controls.Add(box);
            Controls.Add(lenRow);
            box.TextChanged += (s, e) => { if (!showing) TextEdited(Parse()); };
            lenBox.ValueChanged += (s, e) => { if (!showing) LengthEdited((int)lenBox.Value); };
        }

        public PacketData Packet
        {
            get { return packet; }
            set { packet = value ?? new PacketData(); ShowPacket(); }
        }

        public byte[] Data
        {
            get { return packet.Data; }
            set { packet.Data = value; packet.Len = value.Length; ShowPacket(); }
        }

        public EditModeType EditMode
        {
            get { return mode; }
            set { mode = value; ShowPacket(); }
        }

        public int GroupSize
        {
            get { return groupSize; }
            set { groupSize = Math.Max(1, value); ShowPacket(); }
        }

        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; lenBox.Maximum = value; ShowPacket(); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = box.ReadOnly = value; lenBox.Enabled = LengthEditable; }
        }

        public bool ShowLength
        {
            get { return showLength; }
            set { showLength = lenRow.Visible = value; }
        }

        public bool ReadOnlyLength { get; set; }

        public bool AlwaysFullData { get; set; }

        /// <summary>The length box follows the text here; FixedMixedEdit lets the user set it.</summary>
        protected virtual bool LengthEditable { get { return false; } }

        protected virtual void ShowPacket()
        {
            ShowBytes(packet.Data, Math.Min(packet.Len, packet.Data.Length), packet.Len);
        }

        protected void ShowBytes(byte[] data, int count, int len)
        {
            showing = true;
            if (mode == EditModeType.MODE_TEXT)
                box.Text = Encoding.Default.GetString(data, 0, count);
            else
            {
                var sb = new StringBuilder();
                for (int i = 0; i < count; i++)
                    sb.Append(i > 0 && i % groupSize == 0 ? " " : "").Append(data[i].ToString("X2"));
                box.Text = sb.ToString();
            }
            lenBox.Value = Math.Min(len, lenBox.Maximum);
            lenBox.Enabled = LengthEditable;
            showing = false;
        }

        protected virtual void TextEdited(byte[] bytes)
        {
            packet.Data = bytes;
            packet.Len = bytes.Length;
            SetLengthBox(bytes.Length);
        }

        protected void SetLengthBox(int len)
        {
            showing = true;
            lenBox.Value = len;
            showing = false;
        }

        protected virtual void LengthEdited(int len) { }

        /// <summary>Hex: the hex digits taken in pairs, anything else skipped, a lone last digit
        /// left out. Text: the characters' bytes. Cut to MaxLength bytes.</summary>
        byte[] Parse()
        {
            byte[] bytes;
            if (mode == EditModeType.MODE_TEXT)
                bytes = Encoding.Default.GetBytes(box.Text);
            else
            {
                var digits = new StringBuilder();
                foreach (char c in box.Text)
                    if (Uri.IsHexDigit(c))
                        digits.Append(c);
                bytes = new byte[digits.Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = Convert.ToByte(digits.ToString(2 * i, 2), 16);
            }
            if (bytes.Length > maxLength)
                Array.Resize(ref bytes, maxLength);
            return bytes;
        }
    }
}
