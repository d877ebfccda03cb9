/*
 * Holds one variable read from a listing file and, at construction, builds the VmapVar descriptor
 * that carries the same name, type, size, data-segment reference, block type name and array
 * bounds. ChangeType later keeps both objects' types and the reference in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Main.Modules.Core;
using System.Collections;
using System.Net.Sockets;
using Main.Controls;

namespace Main.Modules.Core
{
    public class VarData
    {
        public string name;
        public uint offset;
        public uint key;
        public uint size;
        public VarType Type;
        public string TypeName;
        /// <summary>
        /// Set by stackEntry.AddVar when the listing's type text starts with "^"; the prefix is
        /// removed before the type is looked up.
        /// </summary>
        public bool Access;     // only used for input variables. This is because ST_FBT needs to monitor the original variable once,
                                // as the client changes it to link to the key, to write to it later

        public VmapVar vmapVar;

        public readonly stackEntry Stack;

        public VarData(stackEntry entry, string name, uint offset, bool access, uint key, uint size, 
            VarType type, string type_name, bool array, 
            uint arr_min, uint arr_max, uint arr_min2 = 0, uint arr_max2 = 0, bool array2d = false)
        {
            this.name = name;
            this.offset = offset;
            this.key = key;
            this.size = size;
            this.Type = type;
            this.Stack = entry;
            this.Access = access;
            this.TypeName = type_name;

            // The descriptor starts as a scalar in the VAR scope with no record id; the steps
            // below add block and array details.
            vmapVar = new VmapVar();
            vmapVar.name = name;
            vmapVar.recid = 0;
            // Narrowed to ushort, so sizes above 65535 keep only their low 16 bits here, while the
            // size field keeps the full value.
            vmapVar.size = (ushort)size;
            vmapVar.Type = type;
            vmapVar.scope = VmapScope.VAR;
            vmapVar.block = null;
            vmapVar.arr_low = 0;

            // The reference is built from the data-segment offset together with the type, so it
            // changes whenever the type changes.
            vmapVar.dseg_ref = VarType.MakeRef(offset, type);
            

            if (type.Flags.HasFlag(VarType.VarFlags.BLOCK))
            {
                vmapVar.block = new vpxVmapBlock();
                vmapVar.block.tname = type_name;
            }

            // Array details are set only when the type reports a nonzero size; zero-size types
            // such as the pointer and struct cases below stay scalar even when array is true.
            if (type.Size > 0)
            {
                if (array)
                {
                    vmapVar.IsArray = true;

                    if (array2d)
                    {
                        // A 2D array is stored flattened and zero-based: for [1..4, 0..2], len is
                        // 4 and len2 is 3, so arr_high is 11, and SetArrayShape keeps the original
                        // bounds.
                        uint len = arr_max - arr_min + 1;
                        uint len2 = arr_max2 - arr_min2 + 1;

                        vmapVar.arr_low = 0;
                        vmapVar.arr_high = len * len2 - 1;

                        vmapVar.SetArrayShape(arr_min, arr_max, arr_min2, arr_max2);
                    }
                    else
                    {
                        vmapVar.arr_low = arr_min;
                        vmapVar.arr_high = arr_max;

                        vmapVar.SetArrayShape(arr_min, arr_max);
                    }

                    // Only reached when type.Size is above zero, so this sets the element size
                    // from the type rather than the total size.
                    vmapVar.size = type.Size > 0 ? type.Size : (ushort)size;
                }
                else
                {
                    vmapVar.IsArray = false;
                }
            }
            else
            {
                // pointers, structs, 
                vmapVar.IsArray = false;
            }
        }
        #region Etc
        public override string ToString()
        {
            return string.Format("{0} : {1}, {2} @ {3:X4}, key: {4}", name, this.Type, size, offset, key);
        }
        #endregion

        internal void ChangeType(VarType typ)
        {
            Type = typ;
            vmapVar.Type = typ;
            // Builds the new reference from the current one instead of the offset, so the position
            // is kept and only the type part follows typ.
            vmapVar.dseg_ref = VarType.MakeRef(vmapVar.dseg_ref, typ);
        }
    }
}
