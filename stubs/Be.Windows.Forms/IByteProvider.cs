/*
 * Stand-in for the IByteProvider interface of the Be.Windows.Forms HexBox library, which no package
 * registry serves. It holds only the members that ControlLibrary.FixedByteProvider implements.
 */
using System;

namespace Be.Windows.Forms
{
    /// <summary>A byte store that a hex editor reads and writes.</summary>
    public interface IByteProvider
    {
        byte ReadByte(long index);
        void WriteByte(long index, byte value);
        void InsertBytes(long index, byte[] bs);
        void DeleteBytes(long index, long length);
        long Length { get; }
        event EventHandler LengthChanged;
        bool HasChanges();
        void ApplyChanges();
        event EventHandler Changed;
        bool SupportsWriteByte();
        bool SupportsInsertBytes();
        bool SupportsDeleteBytes();
    }
}
