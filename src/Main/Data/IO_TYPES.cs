/*
 * Bit flags for I/O extension module status, and a one-byte code for I/O channel types.
 */
using System;

namespace Main.Data {
  [Flags]
  public enum IO_MODE : uint {
    VIRT_IO_OFF = 0,
    IOEXT_STAT_DEV_BAD = 0x00000008,
    IOEXT_STAT_DEV_LOST = 0x00000010,
    IOEXT_STAT_AIN_BAD = 0x00010000,
    IOEXT_STAT_AIN_LOST = 0x00020000,
    IOEXT_STAT_AOUT_BAD = 0x00040000,
    IOEXT_STAT_AOUT_LOST = 0x00080000,
    IOEXT_STAT_DIN_BAD = 0x00100000,
    IOEXT_STAT_DIN_LOST = 0x00200000,
    IOEXT_STAT_DOUT_BAD = 0x00400000,
    IOEXT_STAT_DOUT_LOST = 0x00800000,
    /// <summary>
    /// The five BAD bits combine to 0x00550008; the LOST bits below likewise give 0x00AA0010.
    /// </summary>
    IOEXT_STAT_ALL_BAD = (IOEXT_STAT_DEV_BAD | IOEXT_STAT_AIN_BAD | IOEXT_STAT_AOUT_BAD | IOEXT_STAT_DIN_BAD | IOEXT_STAT_DOUT_BAD),
    IOEXT_STAT_ALL_LOST = (IOEXT_STAT_DEV_LOST | IOEXT_STAT_AIN_LOST | IOEXT_STAT_AOUT_LOST | IOEXT_STAT_DIN_LOST | IOEXT_STAT_DOUT_LOST),
  }
  /// <summary>
  /// Input codes use the low nibble and output codes the high nibble, so TYPE_DOUT &amp;
  /// TYPE_IN_MASK is 0; TYPE_INT (0x44) sets bits in both.
  /// </summary>
  public enum IO_TYPES : byte {
    TYPE_UNKOWN = 0x00,
    TYPE_IN_MASK = 0x0f,
    TYPE_DIN = 0x01,
    TYPE_AIN = 0x02,
    TYPE_DIP = 0x03,
    TYPE_OUT_MASK = 0xf0,
    TYPE_DOUT = 0x10,
    TYPE_AOUT = 0x20,
    TYPE_LED = 0x30,
    TYPE_INT = 0x44,
  }
}
