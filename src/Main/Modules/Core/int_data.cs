/*
 * Value holders for the 8 and 16 bit integer types (SINT, USINT, INT), in the form of the holders
 * in core_data.cs. SINT and USINT also give their byte as a character.
 */
using System;
using System.Text;

namespace Main.Modules.Core
{
    // 8 bit signed integer ("sint")
    public class SIntData : IntegerData
    {
        /// <summary>
        /// Written both by the Value setter, which reports a change, and directly by SetData, which
        /// does not.
        /// </summary>
        private sbyte value;
        private const sbyte maxVal = sbyte.MaxValue;
        private const sbyte minVal = sbyte.MinValue;

        public sbyte Value
        {
            get
            {
                return value;
            }
            set
            {
                // Acts only when the holder was invalid or the value differs; it then marks
                // UserChanged, becomes valid and raises ValueChanged. Setting the same value on a
                // valid holder does nothing.
                if (!Valid || this.value != value)
                {
                    UserChanged = true;
                    this.value = value;
                    Valid = true;
                    OnValuechanged();
                }
            }
        }

        public override long IntValue
        {
            get { return Value; }
        }
        public override long MaxValue
        {
            get { return maxVal; }
        }
        public override long MinValue
        {
            get { return minVal; }
        }

        protected override bool Incr()
        {
            // At 127 Incr returns false and the value stays put instead of wrapping to -128; Decr
            // does the same at -128.
            if (Value == maxVal) return false;
            // Goes through the setter, so stepping counts as a user change and raises
            // ValueChanged.
            Value += 1;
            return true;
        }
        protected override bool Decr()
        {
            if (Value == minVal) return false;
            Value -= 1;
            return true;
        }

        public SIntData()
        { }

        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            // Reads only the byte at offset; for example 0xFF gives -1.
            sbyte value = (sbyte)data[offset];
            // The result feeds ChangedSinceLast in SetReadData and decides UserChanged and
            // ValueChanged in SetLocalData. A fresh holder reading 0 returns false, because the
            // field already holds 0.
            bool result = value != Value;
            // Written to the field, bypassing the setter, so a read alone neither marks
            // UserChanged nor raises the event.
            this.value = value;
            Valid = true;
            return result;
        }

        protected override string GetSimpleString()
        {
            // Decimal right-aligned in 11 characters, then the byte in hex; -1 gives "         -1
            // (0xFF)".
            return String.Format("{0,11:D} (0x{0:X2})", Value);
        }

        public override byte[] GetData()
        {
            return new byte[] { (byte)Value };
        }

        protected override bool Parse(string text, int radix)
        {
            // With radix 16 "FF" converts to -1, since the text is taken as the byte's bit
            // pattern. Text that is out of range or not a number throws, and IntegerData.Parse
            // catches that and returns false.
            sbyte val = Convert.ToSByte(text, radix);
            if (CheckVal(val))
            {
                Value = val;
                return true;
            }
            else return false;
        }

        public override string GetString(bool hex)
        {
            // A negative value prints as its byte pattern, so -1 gives "0xFF".
            if (hex)
                return "0x" + Value.ToString("X2");
            else return Value.ToString("D");
        }

        // The character of the byte, null for control codes
        public override string GetChar()
        {
            // The cast gives the bit pattern, so -1 is looked up as 0xFF.
            byte b = (byte)Value;
            if (b < 0x20 || b == 0x7F) return null;
            // Encoding.Default is the system ANSI code page on .NET Framework but UTF-8 on .NET
            // Core, so the text shown for bytes from 0x80 up depends on the runtime.
            return Encoding.Default.GetString(new byte[] { b });
        }

        public override VmpDataType GetValue()
        {
            // The copy is filled through SetValue, so the new holder starts UserChanged and has
            // raised ValueChanged to no one.
            SIntData val = new SIntData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            // A holder of any other class, even one of the same width, gives false and nothing
            // changes.
            SIntData sd = val as SIntData;
            if (sd != null)
            {
                Value = sd.Value;
                // Copied after the setter, which always leaves the holder valid, so copying an
                // invalid source gives an invalid copy.
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

    // 8 bit unsigned integer ("usint")
    public class USIntData : IntegerData
    {
        private byte value;
        private const byte maxVal = byte.MaxValue;
        private const byte minVal = byte.MinValue;

        public byte Value
        {
            get
            {
                return value;
            }
            set
            {
                if (!Valid || this.value != value)
                {
                    UserChanged = true;
                    this.value = value;
                    Valid = true;
                    OnValuechanged();
                }
            }
        }

        public override long IntValue
        {
            get { return Value; }
        }
        public override long MaxValue
        {
            get { return maxVal; }
        }
        public override long MinValue
        {
            get { return minVal; }
        }

        protected override bool Incr()
        {
            // At 255 Incr returns false rather than wrapping to 0; Decr stops at 0.
            if (Value == maxVal) return false;
            Value += 1;
            return true;
        }
        protected override bool Decr()
        {
            if (Value == minVal) return false;
            Value -= 1;
            return true;
        }

        public USIntData()
        { }

        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            // The byte is taken as is, so 0xFF gives 255.
            byte value = data[offset];
            bool result = value != Value;
            this.value = value;
            Valid = true;
            return result;
        }

        protected override string GetSimpleString()
        {
            return String.Format("{0,11:D} (0x{0:X2})", Value);
        }

        public override byte[] GetData()
        {
            return new byte[] { Value };
        }

        protected override bool Parse(string text, int radix)
        {
            // "-1" in radix 10 overflows and IntegerData.Parse turns the exception into false;
            // "FF" in radix 16 gives 255.
            byte val = Convert.ToByte(text, radix);
            if (CheckVal(val))
            {
                Value = val;
                return true;
            }
            else return false;
        }

        public override string GetString(bool hex)
        {
            if (hex)
                return "0x" + Value.ToString("X2");
            else return Value.ToString("D");
        }

        // The character of the byte, null for control codes
        public override string GetChar()
        {
            // Here the value already is the byte, so 0x41 gives "A" under any of the usual
            // defaults.
            byte b = Value;
            if (b < 0x20 || b == 0x7F) return null;
            return Encoding.Default.GetString(new byte[] { b });
        }

        public override VmpDataType GetValue()
        {
            USIntData val = new USIntData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            USIntData sd = val as USIntData;
            if (sd != null)
            {
                Value = sd.Value;
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

    // 16 bit signed integer ("int")
    public class IntData : IntegerData
    {
        private short value;
        private const short maxVal = short.MaxValue;
        private const short minVal = short.MinValue;

        public short Value
        {
            get
            {
                return value;
            }
            set
            {
                if (!Valid || this.value != value)
                {
                    UserChanged = true;
                    this.value = value;
                    Valid = true;
                    OnValuechanged();
                }
            }
        }

        public override long IntValue
        {
            get { return Value; }
        }
        public override long MaxValue
        {
            get { return maxVal; }
        }
        public override long MinValue
        {
            get { return minVal; }
        }

        protected override bool Incr()
        {
            // At 32767 Incr returns false and the value stays put; Decr stops at -32768.
            if (Value == maxVal) return false;
            Value += 1;
            return true;
        }
        protected override bool Decr()
        {
            if (Value == minVal) return false;
            Value -= 1;
            return true;
        }

        public IntData()
        { }

        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            // Reads the two bytes from offset in the machine's byte order; on a little-endian
            // machine 0x34, 0x12 gives 0x1234 (4660). Fewer than two bytes from offset makes
            // BitConverter throw.
            short value = BitConverter.ToInt16(data, offset);
            bool result = value != Value;
            this.value = value;
            Valid = true;
            return result;
        }

        protected override string GetSimpleString()
        {
            // Hex uses the 16-bit pattern, so -2 gives "         -2 (0xFFFE)".
            return String.Format("{0,11:D} (0x{0:X4})", Value);
        }

        public override byte[] GetData()
        {
            // Uses the same byte order as ToInt16 in SetData, so GetData followed by SetData gives
            // back the same value.
            return BitConverter.GetBytes(Value);
        }

        protected override bool Parse(string text, int radix)
        {
            // Radix 16 takes the text as a bit pattern: "FFFF" gives -1, while "10000" overflows
            // and IntegerData.Parse returns false.
            short val = Convert.ToInt16(text, radix);
            if (CheckVal(val))
            {
                Value = val;
                return true;
            }
            else return false;
        }

        public override string GetString(bool hex)
        {
            if (hex)
                return "0x" + Value.ToString("X4");
            else return Value.ToString("D");
        }

        public override VmpDataType GetValue()
        {
            IntData val = new IntData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            // A holder of any other class, including the 8-bit ones, gives false and nothing
            // changes.
            IntData sd = val as IntData;
            if (sd != null)
            {
                Value = sd.Value;
                // Copied after the setter so an invalid source yields an invalid copy, as in the
                // 8-bit holders.
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }
}
