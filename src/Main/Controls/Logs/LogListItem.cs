/*
 * Base row model for an owner-drawn log list: it wraps one log entry, precomputes its time and
 * message strings, and draws the icon, time and message columns on request. Each Draw method
 * returns the pixel width it used and caches its measurement until ResetWidth clears it. Items
 * sort by entry time. When the entry has raw bytes, they can be copied to the clipboard as text or
 * hex.
 */
using Main.Data;
using Main.Properties;
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Main.Controls.Logs
{
    public class LogListItem : IComparable
    {
        protected const int DRAW_OFFSET = 5;
        public string str;
        public string trimmed_str;
        public string time_str;
        public bool selected;
        public int width;
        public int time_width;
        public Log.LogEntry log;

        /// <summary>
        /// These are shared by all items and loaded from resources the first time any item is
        /// constructed.
        /// </summary>
        private static Icon rx_icon;
        private static Icon tx_icon;
        private static Image note_icon;

        string FormatSimple(Log.LogEntry le)
        {
            // Strips CR, LF and tab so the message stays on one drawn line.
            return string.Format("{0}", le.Message).Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\t", string.Empty);
        }

        string FormatFull(Log.LogEntry le)
        {
            return string.Format("[{0}] {1}", le.Prefix, le.Message).Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\t", string.Empty);
        }

        public LogListItem(Log.LogEntry le, LogDataMode mode)
        {
            log = le;

            if (rx_icon == null) rx_icon = Resources._112_RightArrowShort_Green;
            if (tx_icon == null) tx_icon = Resources._112_LeftArrowShort_Blue;
            if (note_icon == null) note_icon = Resources.dot;

            time_str = le.Time.ToLongTimeString() + ": ";
            // In Full mode the entry's prefix is appended in brackets after the time.
            if (mode == LogDataMode.Full)
                time_str += "[" + le.Prefix + "] ";

            // str keeps the unstripped message and is what ToString returns, while trimmed_str is
            // what Draw paints.
            this.str = time_str + " " + le.Message;
            trimmed_str = FormatSimple(le);
            selected = false;
            // -1 means the width has not been measured yet; Draw and DrawTime fill these values in
            // on first use.
            width = -1;
            time_width = -1;
        }

        public void ResetWidth()
        {
            // Forces the next Draw and DrawTime calls to measure again with whatever Graphics and
            // font they receive.
            width = -1;
            time_width = -1;
        }

        public override string ToString()
        {
            return str;
        }
        public virtual int DrawIcons(Graphics g, Rectangle itemRect)
        {
            if (log.Dir == Log.LogDir.RX)
                g.DrawIcon(rx_icon, new Rectangle(1, itemRect.Top, 14, 14));
            else if (log.Dir == Log.LogDir.TX)
                g.DrawIcon(tx_icon, new Rectangle(1, itemRect.Top, 14, 14));
            else
                g.DrawImage(note_icon, new Rectangle(1, itemRect.Top, 14, 14));
            // Fixed 16-pixel icon column: the 14x14 icon drawn at x=1 plus a margin.
            return 16;
        }
        public virtual int DrawTime(Graphics g, Font font, Brush brush, Rectangle itemRect, int offsetX)
        {
            if (time_width <= 0)
                time_width = (int)(g.MeasureString(time_str, font).Width + 0.5) + DRAW_OFFSET;
            g.DrawString(time_str, font, brush, itemRect.Left + DRAW_OFFSET - offsetX, itemRect.Top);
            return time_width;
        }

        public virtual int Draw(Graphics g, Font font, Brush brush, Rectangle itemRect, int offsetX)
        {
            if (width < 0)
                width = (int)(g.MeasureString(trimmed_str, font).Width + 0.5) + DRAW_OFFSET;
            // Error entries ignore the caller's brush and always draw in red.
            if (log.Type == Log.LogType.Error)
                brush = Brushes.Red;
            g.DrawString(trimmed_str, font, brush, itemRect.Left + DRAW_OFFSET - offsetX, itemRect.Top);

            return width;
        }
        public virtual bool CanCopyText
        {
            get { return log.RawData!=null; }
        }

        public virtual void CopyText()
        {
            DataObject dob = new DataObject();
            // Encoding.GetEncoding(0) returns the platform default encoding, so each raw byte is
            // decoded as text in that encoding.
            string stext = Encoding.GetEncoding(0).GetString(log.RawData, 0, log.RawData.Length);
            dob.SetData(typeof(string), stext);
            // The true argument keeps the text on the clipboard after the application exits.
            Clipboard.SetDataObject(dob, true);
        }

        public virtual bool CanCopyHex
        {
            get { return log.RawData != null; }
        }

        public virtual void CopyHex()
        {
            DataObject dob = new DataObject();
            string stext = BitConverter.ToString(log.RawData);
            dob.SetData(typeof(string), stext);
            Clipboard.SetDataObject(dob, true);
        }
        public int CompareTo(object obj)
        {
            // A null comparand sorts before this item; comparing with an object that is not a
            // LogListItem throws.
            if (obj == null) return 1;

            LogListItem other = obj as LogListItem;
            if (other != null)
                return log.Time.CompareTo(other.log.Time);
            else
                throw new ArgumentException("Object is not a LogListItem");
        }
    }
}
