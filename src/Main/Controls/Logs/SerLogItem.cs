/*
 * A log list row for serial traffic that shows a timestamp, direction and message, and draws its
 * trimmed text with a cached width.
 */
using static Main.Data.Log;
using System.Drawing;

namespace Main.Controls.Logs
{
    public class SerLogItem : LogListItem
    {
        private string toString;
        public SerLogItem(LogEntry le, LogDataMode mode) : base(le, mode)
        {
            // Entries with neither RX nor TX get two spaces so messages stay aligned.
            this.toString = $"{le.Time.ToLongTimeString()}: {(le.Dir == LogDir.RX ? "RX" : le.Dir == LogDir.TX ? "TX" : "  ")} {le.Message}";
        }
        public override int Draw(Graphics g, Font font, Brush brush, Rectangle itemRect, int offsetX)
        {
            if (this.width < 0)
            {
                // Measured once, rounded to nearest, plus the draw offset; drawing shifts left by
                // offsetX for horizontal scrolling.
                this.width = (int)(g.MeasureString(this.trimmed_str, font).Width + 0.5) + DRAW_OFFSET;
            }
            g.DrawString(this.trimmed_str, font, brush, itemRect.Left + DRAW_OFFSET - offsetX, itemRect.Top);
            return this.width;
        }
        public override string ToString()
        {
            return this.toString;
        }
    }
}
