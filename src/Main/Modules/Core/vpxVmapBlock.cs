/*
 * Holds one block header read by ReadVmapBlock and its member variables, keyed by packed
 * reference, filled by ReadVMap.
 */
using System.Collections.Generic;

namespace Main.Modules.Core
{
    public class vpxVmapBlock
    {
        public byte recid;
        public string tname;
        public uint count;

        public Dictionary<uint, VmapVar> variables = new Dictionary<uint, VmapVar>();

        public string Dump() => $"Block: \r\n\tname:'{tname}'\r\n\trecid: {recid:X2}";
    }
}
