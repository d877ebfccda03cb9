/*
 * Shows an SMS log entry as one line of text in a log list. An entry with SmsData shows the phone,
 * then either the quoted text with control characters collapsed or, when flag bit 1 is set, its
 * byte count and hex; other entries show their ToString. Draw measures the text once and caches
 * the width.
 */
using System;
using System.Drawing;
using System.Text;
using Main.Data;
using Main.Controls.Logs;

#nullable disable
namespace Main
{
  /// <summary>
  /// Payload attached as CustomData by the SMS form.
  /// </summary>
  internal class SmsData
  {
    public string Phone;
    public string Text;
  }

  public class SmsLogItem : LogListItem
  {
    private SmsData sms;
    private string viewString;

    /// <summary>
    /// Each run of control characters becomes one space, and none if the previous character was
    /// whitespace, e.g. "a\r\nb" gives "a b" and "a \nb" also gives "a b".
    /// </summary>
    private static string FormatSingleLine(string value)
    {
      if (string.IsNullOrEmpty(value))
        return value;
      StringBuilder stringBuilder = new StringBuilder(value.Length);
      bool flag = false;
      foreach (char ch in value)
      {
        if (char.IsControl(ch))
        {
          if (!flag)
          {
            stringBuilder.Append(' ');
            flag = true;
          }
        }
        else
        {
          stringBuilder.Append(ch);
          flag = char.IsWhiteSpace(ch);
        }
      }
      return stringBuilder.ToString();
    }

    public SmsLogItem(Log.LogEntry le, LogDataMode mode) : base(le, mode)
    {
      this.viewString = "";
      if (le.CustomData is SmsData)
      {
        this.sms = (SmsData) le.CustomData;
        this.viewString = this.viewString + this.sms.Phone + ": ";
        // Flag bit 1 marks a binary PDU entry.
        if ((le.Flags & 1U) == 0U)
          this.viewString = this.viewString + "\"" + SmsLogItem.FormatSingleLine(this.sms.Text) + "\"";
        else
          this.viewString += string.Format("{0} bytes: [{1}]", le.RawData.Length, BitConverter.ToString(le.RawData));
      }
      else
        this.viewString = le.ToString();
    }

    public override int Draw(
      Graphics g,
      Font font,
      Brush brush,
      Rectangle itemRect,
      int offsetX)
    {
      // A negative width means not yet measured; DRAW_OFFSET adds the left padding.
      if (this.width < 0)
        this.width = (int) (g.MeasureString(this.viewString, font).Width + 0.5) + DRAW_OFFSET;
      g.DrawString(this.viewString, font, brush, itemRect.Left + DRAW_OFFSET - offsetX, itemRect.Top);
      return this.width;
    }
  }
}
