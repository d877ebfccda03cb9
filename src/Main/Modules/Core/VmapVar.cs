/*
 * Describes one variable entry read from the map: name, scope, packed reference, per-element byte
 * size, array bounds and, for block types, the nested block of members. The flat bounds arr_low
 * and arr_high fix the element count, while arr_dim with arr_low1 to arr_high2 hold the declared
 * shape used to print indices such as "2,1". GetVar descends from this variable through nested
 * blocks, each time following the member whose byte range holds an address, and returns the
 * innermost reference plus the offset gathered from array elements on the way.
 */
namespace Main.Modules.Core
{
    public class VmapVar
    {
        public byte recid;
        public string name;
        public VmapScope scope;
        public uint dseg_ref;
        public ushort size;
        /// <summary>
        /// Flat bounds; for two-dimensional entries the reader sets them to 0 through element count
        /// minus one.
        /// </summary>
        public uint arr_low, arr_high;
        public uint arr_low1, arr_high1;
        public uint arr_low2, arr_high2;
        /// <summary>
        /// Zero when no shape was set; the formatters then fall back to the flat bounds.
        /// </summary>
        public byte arr_dim;
        public bool IsArray;
        public VarType Type;

        /// <summary>
        /// Null for non-block variables, which ends the descent in GetVar.
        /// </summary>
        public vpxVmapBlock block;

        public override string ToString() => $"[{recid}] {name} {dseg_ref:X8} {scope.ToString()}";

        public string Dump() => $"Var:\r\n\tname:'{name}'\r\n\trecid: {recid:X2}\r\n\tscope: {scope.ToString()}\r\n\tref: {dseg_ref:X8}\r\n\tsize: {size}\r\n\tarray: {IsArray} \tarr: [{arr_low} .. {arr_high}] \tshape: [{GetArrayBoundsString()}]\r\n\tarr 2d: {IsArray2D}, [{arr_low1}..{arr_high1}, {arr_low2}..{arr_high2}]";

        /// <summary>
        /// Example: bounds 1..10 give 10 elements; a non-array counts as one.
        /// </summary>
        public uint ArrayElementCount => IsArray ? arr_high - arr_low + 1u : 1u;
        public bool IsArray2D => IsArray && arr_dim == 2;

        public void SetArrayShape(uint low, uint high)
        {
            arr_dim = 1;
            arr_low1 = low;
            arr_high1 = high;
        }

        public void SetArrayShape(uint low1, uint high1, uint low2, uint high2)
        {
            arr_dim = 2;
            arr_low1 = low1;
            arr_high1 = high1;
            arr_low2 = low2;
            arr_high2 = high2;
        }

        /// <summary>
        /// Copies the shape only when both are arrays with the same element count, so the flat
        /// bounds stay valid; otherwise it silently does nothing.
        /// </summary>
        public void CopyArrayShapeFrom(VmapVar source)
        {
            if (source == null || !IsArray || !source.IsArray || ArrayElementCount != source.ArrayElementCount)
            {
                return;
            }

            arr_dim = source.arr_dim;
            arr_low1 = source.arr_low1;
            arr_high1 = source.arr_high1;
            arr_low2 = source.arr_low2;
            arr_high2 = source.arr_high2;
        }

        public string GetArrayBoundsString()
        {
            if (!IsArray)
            {
                return "";
            }

            if (arr_dim == 2)
            {
                return $"{arr_low1}..{arr_high1},{arr_low2}..{arr_high2}";
            }
            if (arr_dim == 1)
            {
                return $"{arr_low1}..{arr_high1}";
            }

            return $"{arr_low}..{arr_high}";
        }

        /// <summary>
        /// Formats the first and last flat index of the range; e.g. one-dimensional shape starting
        /// at 1, flatStart 2, count 3 gives "[3..5]".
        /// </summary>
        public string GetArrayRangeString(uint flatStart, uint count)
        {
            if (count == 0u)
            {
                return "[]";
            }

            if (IsArray2D)
            {
                return $"[{GetArrayIndexString(flatStart)}..{GetArrayIndexString(flatStart + count - 1u)}]";
            }

            return $"[{GetArrayIndexString(flatStart)}..{GetArrayIndexString(flatStart + count - 1u)}]";
        }

        public string GetArrayElementName(string baseName, uint flatIndex)
        {
            return baseName + "[" + GetArrayIndexString(flatIndex) + "]";
        }

        /// <summary>
        /// Row-major split: shape 1..2 by 0..2 has 3 columns, so flat index 4 gives row 1+4/3 = 2
        /// and column 0+4%3 = 1, printed "2,1".
        /// </summary>
        public string GetArrayIndexString(uint flatIndex)
        {
            if (IsArray2D)
            {
                uint cols = arr_high2 - arr_low2 + 1u;
                uint row = arr_low1 + (flatIndex / cols);
                uint col = arr_low2 + (flatIndex % cols);
                return $"{row},{col}";
            }
            if (IsArray && arr_dim == 1)
            {
                return (arr_low1 + flatIndex).ToString();
            }

            return (arr_low + flatIndex).ToString();
        }

        /// <summary>
        /// Half-open byte range starting at the address plus offset; e.g. address 0x100, size 4 and
        /// 3 elements cover 0x100 to 0x10B.
        /// </summary>
        public bool ContainsAddr(uint addr, uint offset = 0)
        {
            uint addr_low = VarType.GetAddr(dseg_ref) + offset;
            uint addr_high = addr_low + size;
            if (IsArray)
                addr_high = addr_low + ArrayElementCount * size;
            if (addr_low <= addr && addr_high > addr)
                return true;

            return false;
        }
        // Returns a reference, which might not be in this block at all. (if there is no lower scope block containing the address)
        public uint GetVar(uint addr)
        {
            // addr_off sums the byte offsets of the array elements chosen at each level; arr_off
            // is the element index within the current variable.
            uint addr_off = 0;
            VmapVar current_var = this;
            uint arr_off = 0;
            if (current_var.IsArray)
            {
                // Picks the element holding addr; a negative delta or an index past the end leaves
                // element 0.
                int byteDelta = (int)(addr - (VarType.GetAddr(dseg_ref) + addr_off));
                if (byteDelta >= 0)
                {
                    int elementIndex = byteDelta / current_var.size;
                    if (elementIndex >= 0 && elementIndex < current_var.ArrayElementCount)
                    {
                        arr_off = (uint)elementIndex;
                    }
                }
            }

            // Each pass moves into the first member of the current block whose range, shifted by
            // the chosen element's offset, holds addr. Example: 3 elements of size 8 at 0x100 and
            // addr 0x112 give element 2, and a member at 0x100 of size 4 then covers 0x110 to
            // 0x113, so the result is that member's reference plus 16.
            while (current_var.block != null)
            {
                bool found = false;
                foreach (var variable in current_var.block.variables.Values)
                {
                    if (variable.ContainsAddr(addr, addr_off + arr_off * current_var.size))
                    {
                        addr_off += arr_off * current_var.size;
                        arr_off = 0;
                        current_var = variable;
                        if (current_var.IsArray)
                        {
                            int byteDelta = (int)(addr - (VarType.GetAddr(current_var.dseg_ref) + addr_off));
                            if (byteDelta >= 0)
                            {
                                int elementIndex = byteDelta / current_var.size;
                                if (elementIndex >= 0 && elementIndex < current_var.ArrayElementCount)
                                {
                                    arr_off = (uint)elementIndex;
                                }
                            }
                        }
                        found = true;
                        break;
                    }
                }
                // No member matches, so the deepest match so far is returned with its offset.
                if (!found)
                    return current_var.dseg_ref + addr_off;
            }
            // Reached a variable with no block.
            return current_var.dseg_ref + addr_off;
        }
    }
}
