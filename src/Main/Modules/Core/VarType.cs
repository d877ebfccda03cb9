/*
 * Defines a fixed set of variable types, each pairing a numeric type code with a display name,
 * capability flags and a size. Static helpers unpack a 32-bit data segment reference: bits 24 to
 * 30 hold the type code, bits 0 to 23 the address, and a set bit 31 marks the reference as not
 * global. FromRef turns the code into one of the shared static instances, so callers such as
 * ReadVMap can compare types with ==. MakeRef writes a type code back into a reference and keeps
 * its address and bit 31.
 */
using System;

namespace Main.Modules.Core
{
    public class VarType
    {
        /// <summary>
        /// Values combine bitwise; RW and EMPTY_BLOCK are shorthand for common combinations.
        /// </summary>
        [Flags]
        public enum VarFlags
        {
            NONE,
            INTEGER = 1 << 0,
            FLOAT = 1 << 1,
            BLOCK = 1 << 2,
            WRITEABLE = 1 << 3,
            READABLE = 1 << 4,
            SIMPLE = 1 << 5,
            ARRAY_RW = 1 << 6,
            THREAD = 1 << 7,
            MIGHT_BE_EMPTY = 1 << 8,

            RW = WRITEABLE | READABLE,

            EMPTY_BLOCK = MIGHT_BE_EMPTY | BLOCK,
        }

        /// <summary>
        /// Codes up to 0x11 are scalar and handle kinds, 0x20 to 0x22 block kinds; a reference
        /// stores the code in 7 bits, so codes above 0x7F cannot be encoded.
        /// </summary>
        public enum Types : byte
        {
            RAW,
            BOOL,
            SINT,
            USINT,
            INT,
            UINT,
            DINT,
            UDINT,
            FLOAT,
            DOUBLE,
            STRING,
            HANDLE,
            PTR,
            CHANNEL,
            SEMAPHORE,
            MUTEX,
            FILE,
            CALLBACK,

            FUB = 32,
            STRUCT,
            THREAD,
        }

        public readonly string name;
        /// <summary>
        /// Same number as Type, kept as a byte so MakeRef can shift it into a reference.
        /// </summary>
        public readonly byte val;
        public readonly VarFlags Flags;
        public readonly Types Type;
        /// <summary>
        /// Zero for RAW and every block kind.
        /// </summary>
        public readonly byte Size;
        private VarType(Types id, string name, VarFlags flags, byte size) {
            Type = id;
            val = (byte)id;
            this.name = name;
            Flags = flags;
            Size = size;
        }
        /// <summary>
        /// Builds an instance from a raw code and always gives it size 0.
        /// </summary>
        private VarType(byte id, string name, VarFlags flags) : this((Types)id, name, flags, 0) { }

        public override string ToString() => name;

        /// <summary>
        /// Shared instances; ToString returns the name given here, which differs from the enum name
        /// for HANDLE and the block kinds.
        /// </summary>
        public static readonly VarType RAW = new VarType(/* 0*/Types.RAW, "RAW", VarFlags.NONE, 0);
        public static readonly VarType BOOL = new VarType(/* 01*/Types.BOOL, "BOOL", VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE | VarFlags.ARRAY_RW, 1);
        public static readonly VarType SINT = new VarType(/* 02*/Types.SINT, "SINT", VarFlags.INTEGER | VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE | VarFlags.ARRAY_RW, 1);
        public static readonly VarType USINT = new VarType(/* 03*/Types.USINT, "USINT", VarFlags.INTEGER | VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE | VarFlags.ARRAY_RW, 1);
        public static readonly VarType INT = new VarType(/* 04*/Types.INT, "INT", VarFlags.INTEGER | VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE | VarFlags.ARRAY_RW, 2);
        public static readonly VarType UINT = new VarType(/* 05*/Types.UINT, "UINT", VarFlags.INTEGER | VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE | VarFlags.ARRAY_RW, 2);
        public static readonly VarType DINT = new VarType(/* 06*/Types.DINT, "DINT", VarFlags.INTEGER | VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE | VarFlags.ARRAY_RW, 4);
        public static readonly VarType UDINT = new VarType(/* 07*/Types.UDINT, "UDINT", VarFlags.INTEGER | VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE | VarFlags.ARRAY_RW, 4);
        public static readonly VarType FLOAT = new VarType(/* 08*/Types.FLOAT, "FLOAT", VarFlags.FLOAT | VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE | VarFlags.ARRAY_RW, 4);
        public static readonly VarType DOUBLE = new VarType(/* 09*/Types.DOUBLE, "DOUBLE", VarFlags.FLOAT | VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE | VarFlags.ARRAY_RW, 8);
        public static readonly VarType STRING = new VarType(/* 0x0A*/Types.STRING, "STRING", VarFlags.WRITEABLE | VarFlags.READABLE | VarFlags.SIMPLE, 2);
        public static readonly VarType HANDLE = new VarType(/* 0x0B*/Types.HANDLE, "SYSHANDLE", VarFlags.NONE, 4);
        public static readonly VarType PTR = new VarType(/* 0x0C*/Types.PTR, "PTR", VarFlags.READABLE, 4);
        public static readonly VarType CHANNEL = new VarType(/* 0x0D*/Types.CHANNEL, "CHANNEL", VarFlags.NONE, 2);
        public static readonly VarType SEMAPHORE = new VarType(/* 0x0E*/Types.SEMAPHORE, "SEMAPHORE", VarFlags.NONE, 2);
        public static readonly VarType MUTEX = new VarType(/* 0F*/Types.MUTEX, "MUTEX", VarFlags.NONE, 2);
        public static readonly VarType FILE = new VarType(/* 10*/Types.FILE, "FILE", VarFlags.NONE, 2);
        public static readonly VarType CALLBACK = new VarType(/* 11*/Types.CALLBACK, "CALLBACK", VarFlags.NONE, 4);
        public static readonly VarType FUB = new VarType(/* 0x20*/Types.FUB, "FUNCTION_BLOCK", VarFlags.EMPTY_BLOCK, 0);
        /// <summary>
        /// Uses the same code 0x20 as FUB, so FromRef never returns this instance; ReadVMap
        /// switches to it only when the block record after the variable says ASYNC_FUB.
        /// </summary>
        public static readonly VarType ASYNC_FUB = new VarType(/* 0x20*/Types.FUB, "FUNCTION_BLOCK ASYNC", VarFlags.BLOCK | VarFlags.THREAD | VarFlags.MIGHT_BE_EMPTY, 0);
        public static readonly VarType STRUCT = new VarType(/* 0x21*/Types.STRUCT, "STRUCT_BLOCK", VarFlags.BLOCK, 0);
        public static readonly VarType THREAD = new VarType(/* 0x22*/Types.THREAD, "THREAD_BLOCK", VarFlags.BLOCK | VarFlags.THREAD | VarFlags.MIGHT_BE_EMPTY, 0);

        /// <summary>
        /// Returns null for codes with no case, such as 0x12 to 0x1F or 0x23 and above.
        /// </summary>
        public static VarType FromRef(uint dseg_ref)
        {
            var type = GetType(dseg_ref);
            switch (type)
            {
                case Types.RAW: return RAW;
                case Types.BOOL: return BOOL;
                case Types.SINT: return SINT;
                case Types.USINT: return USINT;
                case Types.INT: return INT;
                case Types.UINT: return UINT;
                case Types.DINT: return DINT;
                case Types.UDINT: return UDINT;
                case Types.FLOAT: return FLOAT;
                case Types.DOUBLE: return DOUBLE;
                case Types.STRING: return STRING;
                case Types.HANDLE: return HANDLE;
                case Types.PTR: return PTR;
                case Types.CHANNEL: return CHANNEL;
                case Types.SEMAPHORE: return SEMAPHORE;
                case Types.MUTEX: return MUTEX;
                case Types.FILE: return FILE;
                case Types.CALLBACK: return CALLBACK;
                case Types.FUB: return FUB;
                case Types.STRUCT: return STRUCT;
                case Types.THREAD: return THREAD;
                default: return null;
            }
        }

        /// <summary>
        /// Example: old_ref 0x80123456 and INT (code 4) keep 0x80123456 after the mask, then OR
        /// 0x04000000 to give 0x84123456.
        /// </summary>
        public static uint MakeRef(uint old_ref, VarType type)
        {
            return (old_ref & 0x80FFFFFF) | ((type.val & 0x7Fu) << 24);
        }

        public static Types GetType(uint dseg_ref)
        {
            // Example: 0x84123456 shifted right 24 gives 0x84, masked to 0x04, which is INT.
            return (Types)((dseg_ref >> 24) & 0x7F);
        }
        public static uint GetAddr(uint dseg_ref)
        {
            // Example: 0x84123456 gives address 0x123456.
            return (dseg_ref & 0x00FFFFFF);
        }

        public static bool IsGlobal(uint dseg_ref)
        {
            // Example: 0x84123456 has bit 31 set, so it is not global.
            return (dseg_ref & 0x80000000) == 0;
        }
    }
}
