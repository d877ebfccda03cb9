/*
 * Renders a CAN frame log entry as one list row, decoding a raw buffer that holds a 32-bit
 * identifier word at offset 0, the payload length at offset 4 and the payload bytes from offset 8.
 * The constructor builds every display string once, and Draw, CopyHex and ToString only reuse
 * them.
 */
using Main.Data;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Main.Controls.Logs
{
    public class CanLogItem : LogListItem
    {
        public uint id;
        public byte data_len;
        string data_string;
        string id_string;
        string toString;

        public CanLogItem(Log.LogEntry le, LogDataMode mode)
            : base(le, mode)
        {
            string s = "";
            string dir = "  ";
            id = BitConverter.ToUInt32(le.RawData, 0);
            data_len = le.RawData[4];
            // The low 29 bits are the identifier and the top three bits are flags: bit 31 marks an
            // extended frame, bit 30 RTR and bit 29 ERR. For id 0x80000123 the ID prints as
            // 00000123, and for 0x000007FF it prints as 7FF.
            uint m_id = (id & 0x1FFFFFFF);
            bool ext = (id & 0x80000000) != 0;
            if (le.Dir == Log.LogDir.TX)
                dir = "TX";
            else if (le.Dir == Log.LogDir.RX)
                dir = "RX";

            if ((id & 0x20000000) != 0) s += "ERR ";
            if ((id & 0x40000000) != 0) s += "RTR ";
            if (ext)
                id_string = string.Format("{0:X8}", m_id);
            else
                id_string = string.Format("{0:X3}", m_id);
            // With data_len 3 and payload 01 02 03 this gives "Len 3:  01-02-03"; a zero length
            // prints only the prefix.
            data_string = string.Format("Len {0}:  ", data_len) + (data_len > 0 ? BitConverter.ToString(le.RawData, 8, data_len) : "");

            toString = string.Format("{0}: {4} {1} {2}, {3}", le.Time.ToLongTimeString(), s, id_string, data_string, dir);

            // Replaces the message text set by the base constructor, so the first drawn column
            // shows only the ERR/RTR flags.
            trimmed_str = s;
        }
       public override int Draw(Graphics g, Font font, Brush brush, Rectangle itemRect, int offsetX)
        {
            if (width < 0)
                width = (int)(g.MeasureString(data_string, font).Width + 160 + 0.5) + DRAW_OFFSET;
            g.DrawString(trimmed_str, font, brush, itemRect.Left + DRAW_OFFSET - offsetX, itemRect.Top);
            g.DrawString(id_string, font, brush, itemRect.Left + DRAW_OFFSET - offsetX + 50, itemRect.Top);
            g.DrawString(data_string, font, brush, itemRect.Left + DRAW_OFFSET - offsetX + 120, itemRect.Top);

            return width;
        }

       public override bool CanCopyText
        {
            get { return false; }
        }

        public override void CopyHex()
        {
            DataObject dob = new DataObject();
            // Copies only the payload bytes, not the identifier and length header.
            string stext = data_len > 0 ? BitConverter.ToString(log.RawData, 8, data_len) : "";
            dob.SetData(typeof(string), stext);
            Clipboard.SetDataObject(dob, true);
        }
        public override string ToString()
        {
            return toString;
        }
    }
}
