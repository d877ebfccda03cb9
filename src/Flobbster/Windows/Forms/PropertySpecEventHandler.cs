/*
 * Delegate type for handlers receiving a PropertySpecEventArgs from a sender.
 */
namespace Flobbster.Windows.Forms {
  public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
