/*
 * Delegate type for handlers notified of a received PacketData from a sender.
 */
namespace MessageControls {
  public delegate void PacketEvent(object sender, PacketData packet);
}
