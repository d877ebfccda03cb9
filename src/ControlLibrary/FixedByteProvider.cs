/*
 * Supplies the hex editor with a byte buffer whose length the editor cannot change. Insert and
 * delete do nothing and are reported as unsupported, and single-byte writes outside the array are
 * dropped. Owner code either swaps in a whole new buffer with SetData or copies bytes into the
 * existing one with WriteRange. Both raise Changed with index 0 and length 0. _hasChanges is set
 * by every change and cleared only by ApplyChanges.
 */
using System;
using Be.Windows.Forms;

namespace ControlLibrary
{
    public class FixedByteProvider: IByteProvider
    {
        #region Fields

        byte[] data;
        int length;
        /// <summary>
        /// Starts true, so HasChanges reports pending changes before ApplyChanges is first called.
        /// </summary>
        private bool _hasChanges = true;

        public class BytesChangedEventArgs : EventArgs
        {
            public long index;
            public int length = 1;
            public BytesChangedEventArgs(long index, int length = 1)
            {
                this.index = index;
                this.length = length;
            }
        }
        #endregion

    public FixedByteProvider(int size)
        {
            this.data = new byte[size];
            this.length = size;
        }

        /// <summary>
        /// Keeps a reference to the caller's array and takes len as the reported Length, which may
        /// differ from data.Length. Changed is raised before LengthChanged.
        /// </summary>
        public void SetData(byte[] data, int len)
        {
            this.data = data;
            this.length = len;
            OnChanged(new BytesChangedEventArgs(0, 0));
            OnLengthChanged(EventArgs.Empty);
        }

        public void WriteRange(byte[] data, int len)
        {
            // Example: with Length 16, len 20 copies 16 bytes, while len 4 copies 4 bytes and
            // zeroes the other 12.
            int n = len > Length ? (int)Length : len;
            Array.Copy(data, this.data, n);
            Array.Clear(this.data, n, length-n);
            OnChanged(new BytesChangedEventArgs(0, 0));
        }
        public byte[] CloneData()
        {
            return (byte[])data.Clone();
        }

        #region Events

        void OnChanged(BytesChangedEventArgs e)
        {
            _hasChanges = true;
            if (Changed != null)
                Changed(this, e);
        }

        void OnLengthChanged(EventArgs e)
        {
            if (LengthChanged != null)
                LengthChanged(this, e);
        }

        #endregion

        #region IByteProvider Members

        public byte ReadByte(long index)
        {
            return data[index];
        }

        /// <summary>
        /// Each in-range write raises Changed with that index and a length of 1.
        /// </summary>
        public void WriteByte(long index, byte value)
        {
            if (index < 0 || index >= data.Length)
                return;
            data[index] = value;
            OnChanged(new BytesChangedEventArgs(index));
        }

        public void InsertBytes(long index, byte[] bs)
        {
        }

        public void DeleteBytes(long index, long length)
        {
        }

        public long Length
        {
            get { return length; }
        }

        public event EventHandler LengthChanged;

        public bool HasChanges()
        {
            return _hasChanges;
        }

        public void ApplyChanges()
        {
            _hasChanges = false;
        }

        public event EventHandler Changed;
    #endregion

        /// <summary>
        /// Returns true when a zero byte appears among the first min(len, length) bytes, and false
        /// when len is 0 or no zero is found.
        /// </summary>
        public bool IsBinary(int len)
        {
            for(int i = 0;i<len && i<length;i++)
            {
                if (data[i] == 0)
                    return true;
            }
            return false;
        }

        public bool SupportsWriteByte() { return true; }
        public bool SupportsInsertBytes() { return false; }
        public bool SupportsDeleteBytes() { return false; }
    }
}
