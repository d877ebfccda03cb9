/*
 * Reads a binary variable map through a BinaryReader: a file header, then for each image an image
 * header, a run of variable records, and that image's task records. Each reader consumes a fixed
 * layout in order, takes the ASCII text before the first zero byte of a fixed name buffer, and
 * returns null if a read throws. ParseMap returns null when a header is missing, a cookie does not
 * match or the variable records fail. ReadVMap recurses: a block-typed variable is followed by a
 * block header, its member records and an end marker, and each variable is filed into the image's
 * global or program block or its enclosing block, keyed by reference. Progress and problems are
 * written to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using static Main.Modules.Core.VarType;

namespace Main.Modules.Core
{
    public class VmpParse
    {
        /// <summary>
        /// Name buffers in records are this length plus one byte.
        /// </summary>
        static int VMAP_NAME_LEN = 80;
        /// <summary>
        /// Length in bytes of the image name buffer.
        /// </summary>
        static int PATH_LEN = 260;

        /// <summary>
        /// ParseMap compares these with the cookie at the start of each header and task record.
        /// </summary>
        static uint VMAP_HEADER_COOKIE = 0x5BD165EA;
        static ushort VMAP_IMAGE_COOKIE = 0x3A92;
        static ushort VMAP_TASK_COOKIE = 0x6FA5;
        /// <summary>
        /// Identifier byte that starts each record; the readers peek at it to decide whether the
        /// record is theirs.
        /// </summary>
        public enum VmapRec : byte
        {
            VARIABLE = 0x01,
            BLOCK = 0x02,
            FUB = 0x03,
            ASYNC_FUB = 0x04,
            STRUCT = 0x05,
            THREAD = 0x06,
            BLOCK_END = 0x07,
            VARIABLE_2D = 0x08,
            BLOCK_2D = 0x09,
        }

        public class vmapFileheader
        {
            public uint cookie;
            public string app_name;
            public ushort app_ver;
            public uint image_cnt;
            public uint[] image_key = new uint[2];
        }

        private static uint VmapOffset(uint offset) => offset & 0xffffff;

        /// <summary>
        /// Layout, little-endian as BinaryReader reads: 4 cookie, 2 by 4 keys, 21 name bytes, 1
        /// padding, 2 version, 4 image count, 38 bytes in all.
        /// </summary>
        private static vmapFileheader ReadHeader(BinaryReader rd)
        {
            vmapFileheader res = new vmapFileheader();
            try
            {
                res.cookie = rd.ReadUInt32();
                res.image_key[0] = rd.ReadUInt32();
                res.image_key[1] = rd.ReadUInt32();
                var bytes = rd.ReadBytes(21);
                byte padding = rd.ReadByte();
                res.app_ver = rd.ReadUInt16();
                res.image_cnt = rd.ReadUInt32();

                // With no zero byte in the buffer the name stays empty.
                res.app_name = "";
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i] == 0)
                    {
                        res.app_name = Encoding.ASCII.GetString(bytes, 0, i);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return res;
        }

        /// <summary>
        /// Layout: 2 cookie, 260 name bytes, 2 image reference, 4 size, 2 task count, 270 bytes in
        /// all.
        /// </summary>
        private static vmapImageHeader ReadImageHeader(BinaryReader rd)
        {
            vmapImageHeader res = new vmapImageHeader();
            try
            {
                res.cookie = rd.ReadUInt16();
                var bytes = rd.ReadBytes(PATH_LEN);
                res.img_ref = rd.ReadUInt16();
                res.vmap_size = rd.ReadUInt32();
                res.task_cnt = rd.ReadUInt16();

                res.vpxname = "";
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i] == 0)
                    {
                        res.vpxname = Encoding.ASCII.GetString(bytes, 0, i);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return res;
        }

        /// <summary>
        /// Layout: 2 cookie, 21 name bytes, 1 padding, 2 task reference, 2 image reference, 28
        /// bytes in all.
        /// </summary>
        private static vmapTask ReadTask(BinaryReader rd)
        {
            vmapTask res = new vmapTask();
            try
            {
                res.cookie = rd.ReadUInt16();
                var bytes = rd.ReadBytes(21);
                byte padding = rd.ReadByte();
                res.task_ref = rd.ReadUInt16();
                res.img_ref = rd.ReadUInt16();

                res.name = "";
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i] == 0)
                    {
                        res.name = Encoding.ASCII.GetString(bytes, 0, i);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return res;
        }

        // Some structures
        private class vpxVmapVarBlockEnd
        {
            public byte recid;
        }

        /// <summary>
        /// Returns null without consuming anything when the next record is not a variable record,
        /// which is how ReadVMap finds the end of a list. Layouts: 1 id, 81 name, 1 scope, 1
        /// skipped, 4 reference, 2 size, then 8 bytes of bounds (98 in all) or 16 bytes for the
        /// two-dimensional records (106 in all).
        /// </summary>
        private static VmapVar ReadVmapVar(BinaryReader rd)
        {
            VmapVar res = new VmapVar();
            try
            {
                int rec = rd.PeekChar();
                if (rec == (int)VmapRec.VARIABLE || rec == (int)VmapRec.BLOCK)
                {
                    res.recid = rd.ReadByte();
                    var bytes = rd.ReadBytes(VMAP_NAME_LEN + 1);
                    res.scope = (VmapScope)rd.ReadByte();
                    rd.ReadByte();
                    res.dseg_ref = rd.ReadUInt32();
                    res.size = rd.ReadUInt16();
                    res.arr_low = rd.ReadUInt32();
                    res.arr_high = rd.ReadUInt32();
                    // Bounds 0..0 mean a scalar; any other pair makes an array.
                    res.IsArray = res.arr_low > 0 || res.arr_high != 0;
                    if (res.IsArray)
                    {
                        res.SetArrayShape(res.arr_low, res.arr_high);
                    }
                    res.block = null;

                    res.name = "";
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        if (bytes[i] == 0)
                        {
                            res.name = Encoding.ASCII.GetString(bytes, 0, i);
                            break;
                        }
                    }

                    // Null when bits 24 to 30 hold an unknown code, which stops ReadVMap.
                    res.Type = VarType.FromRef(res.dseg_ref);
                }
                else if (rec == (int)VmapRec.VARIABLE_2D || rec == (int)VmapRec.BLOCK_2D)
                {
                    res.recid = rd.ReadByte();
                    var bytes = rd.ReadBytes(VMAP_NAME_LEN + 1);
                    res.scope = (VmapScope)rd.ReadByte();
                    rd.ReadByte();
                    res.dseg_ref = rd.ReadUInt32();
                    res.size = rd.ReadUInt16();
                    res.arr_low1 = rd.ReadUInt32();
                    res.arr_high1 = rd.ReadUInt32();
                    res.arr_low2 = rd.ReadUInt32();
                    res.arr_high2 = rd.ReadUInt32();
                    // Example: 1..2 and 0..2 give 2 by 3 = 6 elements, stored as flat bounds 0..5.
                    uint dim1Count = res.arr_high1 - res.arr_low1 + 1u;
                    uint dim2Count = res.arr_high2 - res.arr_low2 + 1u;
                    res.arr_low = 0;
                    res.arr_high = dim1Count * dim2Count - 1u;
                    // A 1 by 1 shape gives arr_high 0 and is treated as a scalar.
                    res.IsArray = res.arr_low > 0 || res.arr_high != 0;
                    if (res.IsArray)
                    {
                        res.SetArrayShape(res.arr_low1, res.arr_high1, res.arr_low2, res.arr_high2);
                    }
                    res.block = null;

                    res.name = "";
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        if (bytes[i] == 0)
                        {
                            res.name = Encoding.ASCII.GetString(bytes, 0, i);
                            break;
                        }
                    }

                    res.Type = VarType.FromRef(res.dseg_ref);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return res;
        }

        /// <summary>
        /// Reads the header that follows a block-typed variable: 1 id, 81 name bytes, 4-byte count.
        /// Returns null without consuming anything if the next id is not one of the four block
        /// kinds.
        /// </summary>
        private static vpxVmapBlock ReadVmapBlock(BinaryReader rd)
        {
            vpxVmapBlock hdr = new vpxVmapBlock();
            try
            {
                int rec = rd.PeekChar();
                if (rec != (int)VmapRec.ASYNC_FUB && rec != (int)VmapRec.STRUCT && rec != (int)VmapRec.THREAD && rec != (int)VmapRec.FUB)
                {
                    return null;
                }
                hdr.recid = rd.ReadByte();
                var bytes = rd.ReadBytes(VMAP_NAME_LEN + 1);
                hdr.count = rd.ReadUInt32();

                hdr.tname = "";
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i] == 0)
                    {
                        hdr.tname = Encoding.ASCII.GetString(bytes, 0, i);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return hdr;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate reference; ReadVMap rethrows it and ParseMap then
        /// returns null.
        /// </summary>
        private static void AddVar(vpxVmapBlock block, VmapVar var)
        {
            block.variables.Add(var.dseg_ref, var);
        }

        /// <summary>
        /// Reads variable records until the next byte is not a variable record, leaving that byte
        /// unread for the caller: a block end marker for a nested call, or the first task record at
        /// top level.
        /// </summary>
        private static void ReadVMap(BinaryReader rd, vmapImageHeader image, vpxVmapBlock parent)
        {
            try
            {
                VarType type;
                bool isBlock;
                for (VmapVar var = ReadVmapVar(rd); var != null; var = ReadVmapVar(rd))
                {
                    type = var.Type;
                    // Stops only this level; a nested caller then fails its end-marker check.
                    if (type == null)
                    {
                        Console.WriteLine("Unknown type");
                        return;
                    }
                    // Compared by reference to the shared instances; an asynchronous block reads
                    // as FUB here and is told apart only by the block record below.
                    isBlock = type == FUB || type == STRUCT || type == THREAD;
                    if (isBlock)
                    {
                        var.block = ReadVmapBlock(rd);
                        if (var.block == null)
                        {
                            Console.WriteLine("No block");
                            return;
                        }
                        if (type == FUB && var.block.recid == (byte)VmapRec.ASYNC_FUB)
                            type = ASYNC_FUB;
                        var.Type = type;
                    }

                    if (isBlock)
                    {
                        // Members go into var.block; the record left unread must be BLOCK_END or
                        // parsing stops.
                        ReadVMap(rd, image, var.block);
                        if (rd.PeekChar() != (int)VmapRec.BLOCK_END)
                        {
                            Console.WriteLine("No end");
                            return;
                        }
                        rd.ReadByte(); // End Block
                    }

                    // GLOBAL wins over PROGRAM, then the enclosing block; block variables are
                    // filed after all their members.
                    if (var.scope.HasFlag(VmapScope.GLOBAL))
                    {
                        AddVar(image.global, var);
                    }
                    else if((var.scope & VmapScope.PROGRAM) == VmapScope.PROGRAM)
                    {
                        AddVar(image.program, var);
                    }
                    else if (parent != null)
                    {
                        AddVar(parent, var);
                    }
                    else
                        Console.WriteLine("Unexpected variable with no parent: {0}",var.name);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the result in file order and returns null on the first bad header, cookie or
        /// variable list, discarding anything read so far.
        /// </summary>
        public static VMapFile ParseMap(BinaryReader rd)
        {
            VMapFile ret = new VMapFile();
            var tasks = new List<vmapTask>();

            vmapFileheader hdr = ReadHeader(rd);
            if (hdr == null)
            {
                return null;
            }
            if (hdr.cookie != VMAP_HEADER_COOKIE)
            {
                return null;
            }
            Console.WriteLine("Application name   = {0}", hdr.app_name);
            Console.WriteLine("Application version= {0}", hdr.app_ver);
            Console.WriteLine("Image keys         = {0:X},{1:X}", hdr.image_key[0], hdr.image_key[1]);

            ret.app_name = hdr.app_name;
            ret.app_ver = hdr.app_ver;
            ret.image_key[0] = hdr.image_key[0];
            ret.image_key[1] = hdr.image_key[1];

            // Images follow one another; each image's variable records come directly before its
            // task records.
            for (uint j = 0; j < hdr.image_cnt; j++)
            {
                vmapImageHeader imgHdr = ReadImageHeader(rd);
                if (imgHdr == null || imgHdr.cookie != VMAP_IMAGE_COOKIE)
                {
                    return null;
                }
                Console.WriteLine("IMAGE#{0:D2} [{1}]", imgHdr.img_ref, imgHdr.vpxname);

                // Each image gets fresh global and program blocks but shares the one file header.
                imgHdr.global = new vpxVmapBlock();
                imgHdr.program = new vpxVmapBlock();
                imgHdr.file = hdr;

                try
                {
                    // With no parent, top-level records that are neither global nor program are
                    // only logged and dropped.
                    ReadVMap(rd, imgHdr, null);
                }
                catch (Exception)
                {
                    return null;
                }

                for (uint t = 0; t < imgHdr.task_cnt; t++)
                {
                    var task = ReadTask(rd);
                    if (task == null || task.cookie != VMAP_TASK_COOKIE)
                    {
                        return null;
                    }
                    Console.WriteLine("  TASK#{0:D2} [{1}]", task.task_ref, task.name);
                    task.img = imgHdr;
                    tasks.Add(task);
                }
            }

            // Tasks from every image are joined in read order; each one reaches its variables
            // through task.img.
            ret.tasks = tasks.ToArray();

            return ret;
        }
    }
}
