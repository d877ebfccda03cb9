/*
 * MixedEdit over a buffer of MaxLength bytes kept in a FixedByteProvider: edits overwrite bytes
 * and never change the buffer's size. Packet.Len is the count of bytes typed or set in the length
 * box, or is the whole buffer where ReadOnlyLength; Packet.Data gets the whole buffer where AlwaysFullData, else the first Len
 * bytes, always as a new array. An array that the owner puts into Packet.Data itself is taken in
 * on the next Invalidate, show or focus.
 */
using ControlLibrary;
using System;
using System.Windows.Forms;

namespace MessageControls
{
    public class FixedMixedEdit : MixedEdit
    {
        readonly FixedByteProvider store = new FixedByteProvider(0);
        byte[] handed;
        int len;

        protected override bool LengthEditable { get { return !ReadOnlyLength && !ReadOnly; } }

        protected override void ShowPacket()
        {
            var buf = new byte[Math.Max(0, MaxLength)];
            Array.Copy(Packet.Data, buf, Math.Min(Packet.Data.Length, buf.Length));
            store.SetData(buf, buf.Length);
            len = ReadOnlyLength ? buf.Length : Math.Min(Packet.Len, buf.Length);
            HandOut();
            ShowBytes(buf, buf.Length, len);
        }

        protected override void TextEdited(byte[] bytes)
        {
            store.WriteRange(bytes, bytes.Length);
            if (LengthEditable)
                SetLengthBox(len = bytes.Length);
            HandOut();
        }

        protected override void LengthEdited(int len)
        {
            this.len = len;
            HandOut();
        }

        void HandOut()
        {
            byte[] data = store.CloneData();
            if (!AlwaysFullData)
                Array.Resize(ref data, len);
            Packet.Data = handed = data;
            Packet.Len = len;
        }

        void TakeOwnersData()
        {
            if (Packet.Data != handed)
                ShowPacket();
        }

        protected override void OnInvalidated(InvalidateEventArgs e) { base.OnInvalidated(e); TakeOwnersData(); }

        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); TakeOwnersData(); }

        protected override void OnEnter(EventArgs e) { base.OnEnter(e); TakeOwnersData(); }

        /// <summary>Shows the whole buffer again once the user is done typing.</summary>
        protected override void OnLeave(EventArgs e) { ShowBytes(store.CloneData(), (int)store.Length, len); base.OnLeave(e); }
    }
}
