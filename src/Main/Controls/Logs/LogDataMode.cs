/*
 * Names the two log data modes, Simple and Full, as plain enum values.
 */
namespace Main.Controls.Logs {
  public enum LogDataMode {
    Simple,
    Full
  }
}
