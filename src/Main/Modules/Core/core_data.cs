/*
 * Holds the values of controller variables and converts them between raw bytes, display text and
 * user input. Each class keeps one decoded value next to the Valid and UserChanged flags inherited
 * from VmpDataType. Bytes read from the controller come in through SetData, which stores the value
 * without notifying anyone and returns whether it differed. User edits go through the Value
 * setters, Parse or SetString, which mark UserChanged and mostly raise OnValuechanged. GetData
 * turns the value back into bytes, GetSimpleString and GetString format it for display, and
 * GetValue and SetValue make and fill detached copies of the same class.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Main.Modules.Core
{
    // Data types

    // 16 bit unsigned integer ("word")
    public class UIntData : IntegerData
    {
        private ushort value;
        /// <summary>
        /// These bounds are reported through MaxValue and MinValue and stop Incr and Decr at the
        /// ends of the range.
        /// </summary>
        private const ushort maxVal = ushort.MaxValue;
        private const ushort minVal = 0;

        /// <summary>
        /// Setting marks UserChanged and raises OnValuechanged only when the holder is not yet
        /// Valid or the number differs. Writing the same number twice therefore notifies once, and
        /// the very first assignment always notifies, even when it assigns 0.
        /// </summary>
        public ushort Value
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

        /// <summary>
        /// A long holds every ushort, int and uint value, so these three properties give
        /// IntegerData the value and range of any of the integer classes without loss.
        /// </summary>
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

        /// <summary>
        /// Returns false when already at the upper bound, so the caller can tell that no step was
        /// taken. Otherwise the step goes through the Value setter, which raises the change
        /// notification.
        /// </summary>
        protected override bool Incr()
        {
            if (Value == UInt16.MaxValue) return false;
            if (Value + 1 > maxVal) Value = maxVal;
            else Value += 1;
            return true;
        }
        /// <summary>
        /// Same as Incr, but stops at 0 and returns false there.
        /// </summary>
        protected override bool Decr()
        {
            if (Value == 0) return false;
            if (Value - 1 < 0) Value = 0;
            else Value -= 1;
            return true;
        }

        public UIntData()
        { }

        /// <summary>
        /// Decodes two bytes at offset in host byte order; size, dest_offset, user and flags are
        /// not used. It writes the field directly, so it neither sets UserChanged nor raises
        /// OnValuechanged. For example, a fresh holder fed bytes 00 00 becomes Valid but returns
        /// false, because 0 equals the default.
        /// </summary>
        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            ushort value = BitConverter.ToUInt16(data, offset);
            bool result = value != Value;
            this.value = value;
            Valid = true;
            return result;
        }

        /// <summary>
        /// Right-aligns the decimal value to 11 characters and appends four hex digits, so 255
        /// becomes "        255 (0x00FF)".
        /// </summary>
        protected override string GetSimpleString()
        {
            return String.Format("{0,11:D} (0x{0:X4})", Value);
        }

        public override byte[] GetData()
        {
            return BitConverter.GetBytes(Value);
        }

        /// <summary>
        /// Convert.ToUInt16 throws FormatException or OverflowException on bad text, such as
        /// "70000" in radix 10, and those exceptions reach the caller. The method returns false
        /// only when CheckVal rejects the number.
        /// </summary>
        protected override bool Parse(string text, int radix)
        {
            ushort val = Convert.ToUInt16(text, radix);
            if (CheckVal(val))
            {
                Value = val;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Get value in string format.
        /// </summary>
        /// <param name="hex">Present value in hex format if true</param>
        /// <returns>String presentation of value</returns>
        public override string GetString(bool hex)
        {
            // For example, 10 yields "0x000A" with hex set and "10" without it.
            if (hex)
                return "0x" + Value.ToString("X4");
            else return Value.ToString("D");
        }

        /// <summary>
        /// Copies this value into a new, not yet Valid holder. On the copy, the setter therefore
        /// always fires, and SetValue then overwrites Valid with this object's flag.
        /// </summary>
        public override VmpDataType GetValue()
        {
            UIntData val = new UIntData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        /// <summary>
        /// Returns false for null or for any other class. Valid is copied after Value because the
        /// setter forces Valid to true; without this step, a copy of an invalid source would look
        /// valid.
        /// </summary>
        public override bool SetValue(VmpDataType val)
        {
            UIntData sd = val as UIntData;
            if (sd != null)
            {
                Value = sd.Value;
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

    // 32 bit signed integer ("dint")
    public class DIntData : IntegerData
    {
        private int value;
        private const int maxVal = int.MaxValue;
        private const int minVal = int.MinValue;

        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                // Same notification rule as the other setters: notify when the holder is invalid
                // or the number differs.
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
            if (Value == maxVal) return false;
            if (Value + 1 > maxVal) Value = maxVal;
            else Value += 1;
            return true;
        }
        protected override bool Decr()
        {
            if (Value == minVal) return false;
            if (Value - 1 < minVal) Value = minVal;
            else Value -= 1;
            return true;
        }

        public DIntData()
        { }

        /// <summary>
        /// Decodes four bytes at offset as a signed 32-bit number in host byte order; notification
        /// is left to the caller, which gets the change as the return value.
        /// </summary>
        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            int value = BitConverter.ToInt32(data, offset);
            bool result = value != Value;
            this.value = value;
            Valid = true;
            return result;
        }

        protected override string GetSimpleString()
        {
            // The width of 11 fits int.MinValue, "-2147483648". Negative numbers show their two's
            // complement in hex, so -1 becomes "         -1 (0xFFFFFFFF)".
            return String.Format("{0,11:D} (0x{0:X8})", Value);
        }

        public override byte[] GetData()
        {
            return BitConverter.GetBytes(Value);
        }

        protected override bool Parse(string text, int radix)
        {
            // When the radix is not 10, Convert.ToInt32 reads the text as two's complement, so
            // "FFFFFFFF" in radix 16 gives -1 rather than an overflow.
            int val = Convert.ToInt32(text, radix);
            if (CheckVal(val))
            {
                Value = val;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Get value in string format.
        /// </summary>
        /// <param name="hex">Present value in hex format if true</param>
        /// <returns>String presentation of value</returns>
        public override string GetString(bool hex)
        {
            // Negative numbers come out as eight hex digits of two's complement, so -2 gives
            // "0xFFFFFFFE".
            if (hex)
                return "0x" + Value.ToString("X8");
            else return Value.ToString("D");
        }

        public override VmpDataType GetValue()
        {
            DIntData val = new DIntData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            // Only another DIntData is accepted; a UIntData or UDIntData makes this return false
            // even though all three are integers.
            DIntData sd = val as DIntData;
            if (sd != null)
            {
                Value = sd.Value;
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

    // 32 bit unsigned integer ("udint")
    public class UDIntData : IntegerData
    {
        private uint value;
        private const uint maxVal = uint.MaxValue;
        private const uint minVal = uint.MinValue;

        public uint Value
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
            if (Value == maxVal) return false;
            if (Value + 1 > maxVal) Value = maxVal;
            else Value += 1;
            return true;
        }
        protected override bool Decr()
        {
            if (Value == 0) return false;
            if (Value - 1 < 0) Value = 0;
            else Value -= 1;
            return true;
        }

        public UDIntData()
        { }

        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            // Decodes four bytes at offset as an unsigned number in host byte order; no
            // notification is raised here.
            uint value = BitConverter.ToUInt32(data, offset);
            bool result = value != Value;
            this.value = value;
            Valid = true;
            return result;
        }

        protected override string GetSimpleString()
        {
            // Width 10 is enough for uint.MaxValue, 4294967295.
            return String.Format("{0,10:D} (0x{0:X8})", Value);
        }

        public override byte[] GetData()
        {
            return BitConverter.GetBytes(Value);
        }

        protected override bool Parse(string text, int radix)
        {
            // A leading minus sign or a number above uint.MaxValue makes Convert throw an
            // exception, which reaches the caller.
            uint val = Convert.ToUInt32(text, radix);
            if (CheckVal(val))
            {
                Value = val;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Get value in string format.
        /// </summary>
        /// <param name="hex">Present value in hex format if true</param>
        /// <returns>String presentation of value</returns>
        public override string GetString(bool hex)
        {
            if (hex)
                return "0x" + Value.ToString("X8");
            else return Value.ToString("D");
        }

        public override VmpDataType GetValue()
        {
            UDIntData val = new UDIntData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            UDIntData sd = val as UDIntData;
            if (sd != null)
            {
                Value = sd.Value;
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

    // Floating point number ("real")
    public class FloatData : VmpDataType
    {
        private float value;

        /// <summary>
        /// NaN never compares equal to itself, so without this check every read of a NaN would
        /// count as a change. Positive and negative zero still compare equal, so a sign flip of
        /// zero is not reported.
        /// </summary>
        private bool isEqual(float a, float b)
        {
            if (float.IsNaN(a) && float.IsNaN(b)) return true;
            return a == b;
        }

        public float Value
        {
            get
            {
                return value;
            }
            set
            {
                // Uses isEqual, so assigning NaN over NaN stays silent once the holder is Valid.
                if (!Valid || !isEqual(this.value, value))
                {
                    UserChanged = true;
                    this.value = value;
                    Valid = true;
                    OnValuechanged();
                }
            }
        }

        public override byte[] GetData()
        {
            return BitConverter.GetBytes(Value);
        }

        /// <summary>
        /// Recognises infinity and NaN spellings after trimming and lowercasing, and returns 0 to
        /// mean that the text is not a special value. Only the three letters after an optional sign
        /// are checked, so "-Infinity" becomes "-infinity", ofs is 1, the chunk is "inf", and the
        /// result is negative infinity.
        /// </summary>
        private float CheckInf(string text)
        {
            string s = text.Trim().ToLower();
            bool positive = true;
            int ofs = 0;
            if (s.Length < 1) return 0;
            if (s[0] == '+')
            {
                positive = true;
                ofs++;
            }
            if (s[0] == '-')
            {
                positive = false;
                ofs++;
            }
            // Text too short to hold three letters after the sign, such as "-1", is left to the
            // normal conversion.
            if (s.Length < (ofs + 3)) return 0;
            string chunk = s.Substring(ofs, 3);
            if (chunk == "inf")
            {
                if (positive) return Single.PositiveInfinity;
                else return Single.NegativeInfinity;
            }
            // A sign in front of "nan" is accepted but ignored.
            if (chunk == "nan")
            {
                return Single.NaN;
            }
            return 0;
        }

        /// <summary>
        /// Decodes four bytes as an IEEE single in host byte order; the change test uses isEqual,
        /// so NaN read after NaN returns false.
        /// </summary>
        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            float value = BitConverter.ToSingle(data, offset);
            bool result = !isEqual( value, Value );
            this.value = value;
            Valid = true;
            return result;
        }

        protected override string GetSimpleString()
        {
            return String.Format("{0:G}", Value);
        }

        public bool Parse(string text)
        {
            float val;
            // Because 0 is CheckInf's "not special" result, the text "0" and ordinary numbers fall
            // through to Convert. NaN passes the check below because NaN != 0 is true.
            val = CheckInf(text);
            if (val != 0)
            {
                Value = val;
                Valid = true;
                return true;
            }
            try
            {
                // CheckInf runs before the try, so only failures in FixDecimals or in the
                // conversion turn into false. Convert.ToSingle parses with the current culture.
                val = Convert.ToSingle(FixDecimals(text));
                Value = val;
                Valid = true;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The "G" format gives the shortest round-trip text, for example "1.5" or "Infinity" in
        /// the current culture.
        /// </summary>
        public string GetString()
        {
            return Value.ToString("G");
        }

        public override VmpDataType GetValue()
        {
            FloatData val = new FloatData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        /// <summary>
        /// Reads the private field of the source directly; Valid is copied last for the same reason
        /// as in the integer classes.
        /// </summary>
        public override bool SetValue(VmpDataType val)
        {
            FloatData sd = val as FloatData;
            if (sd != null)
            {
                Value = sd.value;
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

    // 64 bit floating point number ("lreal")
    public class DoubleData : VmpDataType
    {
        private double value;

        /// <summary>
        /// Same NaN rule as FloatData, for doubles.
        /// </summary>
        private bool isEqual(double a, double b)
        {
            if (double.IsNaN(a) && double.IsNaN(b)) return true;
            return a == b;
        }

        public double Value
        {
            get
            {
                return value;
            }
            set
            {
                if (!Valid || !isEqual(this.value, value))
                {
                    UserChanged = true;
                    this.value = value;
                    Valid = true;
                    OnValuechanged();
                }
            }
        }

        public override byte[] GetData()
        {
            return BitConverter.GetBytes(Value);
        }

        /// <summary>
        /// Same recognition of infinity and NaN as FloatData, for doubles, with 0 again meaning
        /// that the text is not special.
        /// </summary>
        private double CheckInf(string text)
        {
            string s = text.Trim().ToLower();
            bool positive = true;
            int ofs = 0;
            if (s.Length < 1) return 0;
            if (s[0] == '+')
            {
                positive = true;
                ofs++;
            }
            if (s[0] == '-')
            {
                positive = false;
                ofs++;
            }
            if (s.Length < (ofs + 3)) return 0;
            string chunk = s.Substring(ofs, 3);
            if (chunk == "inf")
            {
                if (positive) return Double.PositiveInfinity;
                else return Double.NegativeInfinity;
            }
            if (chunk == "nan")
            {
                return Double.NaN;
            }
            return 0;
        }

        /// <summary>
        /// Decodes eight bytes at offset as an IEEE double in host byte order.
        /// </summary>
        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            double value = BitConverter.ToDouble(data, offset);
            bool result = !isEqual(value, Value);
            this.value = value;
            Valid = true;
            return result;
        }

        protected override string GetSimpleString()
        {
            return String.Format("{0:G}", Value);
        }

        public bool Parse(string text)
        {
            double val;
            // A zero result from CheckInf means the text is parsed normally, as in FloatData.
            val = CheckInf(text);
            if (val != 0)
            {
                Value = val;
                Valid = true;
                return true;
            }
            try
            {
                val = Convert.ToDouble(FixDecimals(text));
                Value = val;
                Valid = true;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public string GetString()
        {
            return Value.ToString("G");
        }

        public override VmpDataType GetValue()
        {
            DoubleData val = new DoubleData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            DoubleData sd = val as DoubleData;
            if (sd != null)
            {
                Value = sd.value;
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

    // Boolean type (true or false) ("bool")
    public class BoolData : VmpDataType
    {
        private bool value;

        public bool Value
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

        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            // BitConverter.ToBoolean treats any nonzero byte as true, so 0x02 reads as true. It is
            // written back as 0x01 by GetData.
            bool value = BitConverter.ToBoolean(data, offset);
            bool result = value != Value;
            this.value = value;
            Valid = true;
            return result;
        }

        protected override string GetSimpleString()
        {
            if (Value == false) return "False";
            else return "True";
        }

        public override byte[] GetData()
        {
            // Always a single byte, 0x01 or 0x00, whatever byte was read.
            return new byte[] { (byte)(Value == true ? 0x01 : 0x00) };
        }

        public bool Parse(string text)
        {
            bool val;
            try
            {
                // Convert.ToBoolean accepts only "True" or "False" in any letter case, with
                // surrounding white space. Text such as "1" or "yes" throws, and the method
                // returns false.
                val = Convert.ToBoolean(text);
                Value = val;
                Valid = true;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public string GetString()
        {
            // Gives "True" or "False", the same text GetSimpleString shows.
            return Value.ToString();
        }

        public override VmpDataType GetValue()
        {
            BoolData val = new BoolData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            BoolData sd = val as BoolData;
            if (sd != null)
            {
                Value = sd.value;
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

    // Raw array data (element size multiplied by element count)
    public class ArrayData : VmpDataType
    {
        /// <summary>
        /// Len is the intended byte size; Data holds the bytes and normally has exactly Len bytes.
        /// </summary>
        public UInt32 Len;
        public byte[] Data;

        /// <summary>
        /// Start and end are inclusive element indices, so an element size of 4 with start 0 and
        /// end 9 gives 40 bytes. The array starts invalid, so the first write counts as a change.
        /// </summary>
        public ArrayData(UInt32 elem_size, UInt32 start, UInt32 end)
        {
            Len = elem_size * (end - start + 1);
            Data = new byte[Len];
            Valid = false;
        }
        /// <summary>
        /// Used only by GetValue; it leaves Len at 0 and Data null until SetValue fills them.
        /// </summary>
        private ArrayData()
        { }

        /// <summary>
        /// Scans the overlap of source and destination for the first differing byte, and copies
        /// only when one is found. For example, with size 4, source 1 2 3 4 and stored 1 2 3 5, the
        /// loop stops at i = 3 and copies 4 bytes. No notification is raised; the caller gets the
        /// change flag.
        /// </summary>
        protected override bool SetData(byte[] data, int src_offset, int dest_offset, UInt32 size, bool user, VarFlags flags)
        {
            bool changed = false;
            // When this guard fails, for example on a null buffer or a dest_offset past the end of
            // Data, the data is treated as changed and copied only as far as it fits.
            if (data != null &&
                Data != null &&
                size <= data.Length &&
                dest_offset < Data.Length)
            {
                for (int i = 0; (((i + src_offset) < data.Length) &&
                    (i < size) &&
                    ((i + dest_offset) < Data.Length)); i++)
                {
                    if (data[i + src_offset] != Data[i + dest_offset])
                    {
                        changed = true;
                        break;
                    }
                }
            }
            else changed = true;
            // The copy length is the smallest of size and the room left in the source and in Data
            // after their offsets.
            if (changed && data != null && Data != null)
            {
                long count = Math.Min((long)size, Math.Min(data.Length - (long)src_offset, Data.Length - (long)dest_offset));
                if (count > 0) Array.Copy(data, src_offset, Data, dest_offset, count);
            }
            Valid = true;
            return changed;
        }

        /// <summary>
        /// Writes len bytes into Data at start_pos, for edits of part of the array, and raises
        /// OnValuechanged once if any byte differed. If the range does not fit the guard below,
        /// nothing is copied, but Valid is still set to true.
        /// </summary>
        public void SetData(byte[] data, int data_offset, Int64 start_pos, int len, bool user_change)
        {
            bool changed = false;
            // Covers a holder made by the private constructor, whose Data is still null.
            if (Data == null) Data = new byte[Len];
            if (data != null &&
                Data != null &&
                ((data_offset + len) <= data.Length) &&
                ((start_pos + len) <= Data.Length))
            {
                for (int i = 0; i < len && ((i + data_offset) < data.Length); i++)
                {
                    // While the holder is not Valid, every byte is copied and counted as a change,
                    // so the first write notifies even when the bytes are equal. After that, only
                    // differing bytes are copied.
                    if ((!Valid) || ( Data[start_pos + i] != data[data_offset + i]))
                    {
                        Data[start_pos + i] = data[data_offset + i];
                        changed = true;
                    }
                }
            }
            // UserChanged is only ever set here, never cleared, so a later write from the
            // controller does not undo an earlier user edit.
            if (changed && user_change) UserChanged = changed;
            Valid = true;
            if (changed) OnValuechanged();
        }

        protected override string GetSimpleString()
        {
            // Array contents have no one-line display form, so the simple string is empty.
            return "";
        }

        public override byte[] GetData()
        {
            // Returns the stored buffer itself, not a copy, so changes made to the result change
            // this holder's value.
            return Data;
        }

        public override VmpDataType GetValue()
        {
            ArrayData val = new ArrayData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            ArrayData sd = val as ArrayData;
            if (sd != null)
            {
                Len = sd.Len;
                // Clones the buffer so the copy and the source never share storage.
                Data = (byte[]) sd.Data.Clone();
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

    // String that is limited to VPL String size
    public class StringData : VmpDataType
    {
        /// <summary>
        /// Upper limit on the length that SetString accepts.
        /// </summary>
        private const int MAX_STR_LEN = 16385;
        public string Value { get; protected set; }
        /// <summary>
        /// Set from the INVALID flag on the last controller read; it makes the display show a
        /// warning instead of the text.
        /// </summary>
        private bool invalid = false;

        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags)
        {
            try
            {
                // Decodes everything from offset to the end of the buffer with Encoding.Default,
                // the system ANSI code page on .NET Framework, and strips trailing NUL characters.
                // The size and dest_offset arguments are not used.
                string s = Encoding.Default.GetString(data, offset, data.Length - offset).TrimEnd('\0');
                bool result = s != Value;
                Value = s;
                // The flag is re-evaluated on every read, so a later valid read clears the
                // warning.
                if (flags.HasFlag(VarFlags.INVALID))
                {
                    invalid = true;
                }
                else invalid = false;
                Valid = true;
                return result;
            }
            catch
            {
                // An offset outside the buffer or a decoding failure ends here: it returns false
                // and leaves the previous value in place.
                return false;
            }
        }

        protected override string GetSimpleString()
        {
            if (invalid) return "⚠ Invalid string ID";
            // Long strings are cut to their first 256 characters before quoting. Short ones are
            // quoted and right-aligned to 18 characters, so "ab" gets 14 leading spaces.
            if (Value.Length > 256)
                return String.Format("\"{0}...\"", Value.Substring(0, 256));
            else
                return String.Format("{0,18}", "\"" + Value + "\"");
        }

        public override byte[] GetData()
        {
            // Appends the NUL terminator that SetData strips. In an ASCII-compatible code page,
            // "AB" becomes the three bytes 41 42 00.
            return Encoding.Default.GetBytes(Value + "\0");
        }

        /// <summary>
        /// Rejects a string longer than MAX_STR_LEN by returning false. Unlike the numeric setters,
        /// it never raises OnValuechanged, and it leaves the invalid marker untouched.
        /// </summary>
        public bool SetString(string str)
        {
            if (str.Length > MAX_STR_LEN) return false;
            if (!Valid || Value != str)
            {
                Value = str;
                UserChanged = true;
                Valid = true;
                return true;
            }
            // Returns true for an unchanged string too, so true means "accepted", not "changed".
            return true;
        }

        public override VmpDataType GetValue()
        {
            StringData val = new StringData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            StringData sd = val as StringData;
            if (sd != null)
            {
                Value = sd.Value;
                Valid = sd.Valid;
                // Copying the marker keeps a snapshot's display the same as the source's.
                invalid = sd.invalid;
                return true;
            }
            else return false;
        }
    }

    // Variable that contains pointer to variable data.
    // Addresses below 0x80000000 point to global data, the rest to stack data.
    public class PtrData : VmpDataType
    {
        /// <summary>
        /// Value holds the 32-bit address; Reference, Stack and Invalid are derived from it and
        /// from the second word on each controller read.
        /// </summary>
        public UInt32 Value { get; protected set; }
        public bool Reference { get; protected set; }
        public bool Stack { get; protected set; }
        public bool Invalid { get; protected set; }

        protected override bool SetData(byte[] data, int offset, int dest_offset, UInt32 size, bool user, VarFlags flags)
        {
            try
            {
                // Reads two 32-bit words. The first is the address; the second must be zero for a
                // valid pointer. Both are read before anything is assigned, so a buffer shorter
                // than offset + 8 throws into the catch and leaves every property unchanged.
                UInt32 value = BitConverter.ToUInt32(data, offset);
                UInt32 zero = BitConverter.ToUInt32(data, offset + 4);
                bool result = value != Value;
                Value = value;
                if (zero == 0)
                {
                    Invalid = false;
                    // Only bit 31 of the address matters here. For example, 0x00001000 gives a
                    // global reference, and 0x80000010 gives stack data.
                    if ((Value & 0xFFFFFFFF80000000) == 0)
                    {
                        Stack = false;
                        Reference = true;
                    }
                    else
                    {
                        Stack = true;
                        Reference = false;
                    }
                }
                else
                {
                    // A nonzero second word marks the pointer invalid and clears both kinds,
                    // whatever the address.
                    Invalid = true;
                    Reference = false;
                    Stack = false;
                }
                Valid = true;
                return result;
            }
            catch
            {
                return false;
            }
        }

        protected override string GetSimpleString()
        {
            if (Invalid)
            {
                // An invalid pointer with address 0 is shown as unset; any other address is shown
                // in eight hex digits.
                if (Value == 0) return "Pointer is not set";
                else return "Not a VPL pointer( 0x" + (Value).ToString("X8") + " )";
            }
            // Tests bit 31 of Value again rather than reading the Stack property.
            if ((Value & 0xFFFFFFFF80000000) != 0) return "Pointer to stack data";
            else return "Pointer to global data";
        }

        public override byte[] GetData()
        {
            // Writes back only the 32-bit address, not the second word that SetData reads.
            return BitConverter.GetBytes(Value);
        }

        public override VmpDataType GetValue()
        {
            PtrData val = new PtrData();
            if (val.SetValue(this))
                return val;
            else return null;
        }

        public override bool SetValue(VmpDataType val)
        {
            PtrData sd = val as PtrData;
            if (sd != null)
            {
                // Copies Value, the pointer kind flags and Valid; the setters are protected, so
                // these assignments raise no change notification.
                Value = sd.Value;
                Reference = sd.Reference;
                Stack = sd.Stack;
                Invalid = sd.Invalid;
                Valid = sd.Valid;
                return true;
            }
            else return false;
        }
    }

}
