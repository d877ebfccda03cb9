/*
 * Holds one task record read by ReadTask: cookie, name, task and image references, and the image
 * ParseMap links it to.
 */
using System.Collections.Generic;

namespace Main.Modules.Core
{
    public class vmapTask
    {
        public ushort cookie;
        public string name;
        public ushort task_ref;
        public ushort img_ref;

        public nodeData taskNode;
        public vmapImageHeader img;
        public List<stackEntry> entries;
        public Dictionary<uint, nodeData> Variables = new Dictionary<uint, nodeData>();
        public Dictionary<uint, nodeData> Threads = new Dictionary<uint, nodeData>();
        public List<nodeData> Blocks = new List<nodeData>();

        public nodeData Program;

        /// <summary>
        /// Prints the numeric fields in hexadecimal.
        /// </summary>
        public string Dump() => $"Task:\r\n\tname:'{name}'\r\n\tcookie: {cookie:X4}\r\n\ttask_ref: {task_ref:X4}\r\n\timg_ref: {img_ref:X4}";
    }
}
