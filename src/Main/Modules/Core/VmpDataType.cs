/*
 * Base of the value holders in core_data.cs and ThreadData. Controller bytes come in through
 * SetReadData (no notification, the change is kept in ChangedSinceLast), user bytes through
 * SetLocalData (UserChanged and ValueChanged when the value differs), and array bytes through
 * SetRawData (silent). CreateData makes the holder that fits a variable type.
 */
using System;
using System.Globalization;

namespace Main.Modules.Core
{
    public abstract class VmpDataType
    {
        public bool Valid { get; set; }
        public bool UserChanged { get; set; }
        public bool ChangedSinceLast { get; private set; }
        public object Tag { get; set; }

        public event EventHandler ValueChanged;

        protected void OnValuechanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected abstract bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags);
        protected abstract string GetSimpleString();
        public abstract byte[] GetData();
        public abstract VmpDataType GetValue();
        public abstract bool SetValue(VmpDataType val);

        public string SimpleString()
        {
            return GetSimpleString();
        }

        public void SetReadData(byte[] data, int src_offset, int dest_offset, uint size, VarFlags flags)
        {
            ChangedSinceLast = SetData(data, src_offset, dest_offset, size, false, flags);
        }

        public void SetLocalData(byte[] data, int offset)
        {
            if (SetData(data, offset, 0, (uint)(data.Length - offset), true, 0))
            {
                UserChanged = true;
                OnValuechanged();
            }
        }

        public void SetRawData(byte[] data, int offset, int size)
        {
            SetData(data, offset, 0, (uint)size, false, 0);
        }

        public void Written()
        {
            UserChanged = false;
        }

        // Accepts both '.' and ',' as the decimal mark of the current culture.
        protected static string FixDecimals(string text)
        {
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return text.Replace(",", sep).Replace(".", sep);
        }

        public static VmpDataType CreateData(VarType type)
        {
            if (type == VarType.BOOL) return new BoolData();
            if (type == VarType.SINT) return new SIntData();
            if (type == VarType.USINT) return new USIntData();
            if (type == VarType.INT) return new IntData();
            if (type == VarType.UINT) return new UIntData();
            if (type == VarType.DINT) return new DIntData();
            if (type == VarType.UDINT) return new UDIntData();
            if (type == VarType.FLOAT) return new FloatData();
            if (type == VarType.DOUBLE) return new DoubleData();
            if (type == VarType.STRING) return new StringData();
            if (type == VarType.PTR) return new PtrData();
            if (type == VarType.THREAD || type == VarType.ASYNC_FUB) return new ThreadData();
            return null;
        }
    }

    // Base of the integer holders: value and range as long, stepping, parsing and hex text
    public abstract class IntegerData : VmpDataType
    {
        public abstract long IntValue { get; }
        public abstract long MaxValue { get; }
        public abstract long MinValue { get; }

        protected abstract bool Incr();
        protected abstract bool Decr();
        protected abstract bool Parse(string text, int radix);
        public abstract string GetString(bool hex);

        public bool Inc()
        {
            return Incr();
        }

        public bool Dec()
        {
            return Decr();
        }

        // Text that is no number of this type gives false.
        public bool Parse(string text, bool hex)
        {
            try
            {
                return Parse(text, hex ? 16 : 10);
            }
            catch
            {
                return false;
            }
        }

        // Character of a byte-sized value, null for the wider types.
        public virtual string GetChar()
        {
            return null;
        }

        protected bool CheckVal(long val)
        {
            return val >= MinValue && val <= MaxValue;
        }
    }

    [Flags]
    public enum ThreadFlags : ushort
    {
        NONE = 0
    }
}
