/*
 * Builds and maintains the tree of variable nodes shown for each task: task, program,
 * VAR/VAR_INPUT/VAR_OUTPUT sectors, variables, arrays and chunked large arrays, plus matching
 * nodes built from stack frames. PopulateTree starts the build through CreateNode, AddNodes,
 * CreateVarNode and AddArray, which register nodes in the task's Variables, Blocks and Threads
 * tables. Reads are requested through the shared static ieData. Incoming bytes arrive through
 * UpdateVar/UpdateNode and flow through UpdateNodeData and SetReadData into each node's Data, with
 * change flags propagating up the parent chain. Pointer and ACCESS nodes are tied to their targets
 * through a per-thread VarRefList, so target updates are copied into referencing nodes while the
 * thread is stopped.
 */
using Aga.Controls.Tree;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Main.Modules.Core
{
    public class nodeData
    {

        /// <summary>
        /// Static icon cache indexed by the constants below. Each slot has a plain image and a
        /// "global" variant that is the same image with an overlay drawn on top.
        /// </summary>
        public static class ImgMap
        {
            public const int VAR = 7;
            public const int VAR_INPUT = 5;
            public const int VAR_OUTPUT = 6;
            public const int PROGRAM = 9;
            public const int TASK = 0;
            public const int FB = 2;
            public const int SB = 4;
            public const int THREAD = 8;
            public const int VAL = 1;
            public const int ARRAY = 3;
            /// <summary>
            /// FUNCTION and FB share slot 2, so the Function icon loaded in LoadImages is also what
            /// any request for FB returns.
            /// </summary>
            public const int FUNCTION = 2;
            public const int ERROR = 10;

            /// <summary>
            /// Both arrays are allocated by LoadImages; GetImage reads them, so LoadImages has to
            /// run first.
            /// </summary>
            private static Image[] Images;
            private static Bitmap[] GlobalImages;

            /// <summary>
            /// Picks the source bitmap for one slot, scales it to the dpi and stores a copy with
            /// the overlay. With dpi 144 and both bitmaps, dpi is below 192, so the small bitmap is
            /// used with scale 1.5. With dpi 192 the 32 bitmap is used with scale 1.0, so no
            /// resize. With dpi 288 the 32 bitmap is scaled by 1.5. At 96 dpi the scale is 1 and
            /// the bitmap is stored as is.
            /// </summary>
            private static void LoadImage(int id, int dpi, Bitmap overlay, Bitmap img, Bitmap img32 = null)
            {
                float scale = ((float)dpi) / 96.0f;
                Images[id] = img;
                if (img32 != null)
                {
                    if (dpi >= 192)
                    {
                        Images[id] = img32;
                        scale = ((float)dpi) / 192.0f;
                    }
                }
                ((Bitmap)Images[id]).MakeTransparent();
                // Only upscaling is done. A scale of 1 or less keeps the original pixel size.
                if (scale > 1)
                {
                    // The Bitmap(Image, Size) constructor resamples into a new bitmap. Setting its
                    // resolution to the dpi keeps its logical size consistent with the overlay,
                    // which gets the same resolution.
                    Images[id] = new Bitmap(Images[id], new Size((int)(Images[id].Width * scale), (int)(Images[id].Height * scale)));
                    ((Bitmap)Images[id]).SetResolution(dpi, dpi);
                }
                // The overlay is drawn on a clone, so the plain image in Images stays untouched
                // while GlobalImages gets the overlay at the top-left corner.
                GlobalImages[id] = ((Bitmap)Images[id]).Clone() as Bitmap;
                using (Graphics g = Graphics.FromImage(GlobalImages[id]))
                {
                    g.DrawImage(overlay, Point.Empty);
                }
            }



            /// <summary>
            /// Must be called before GetImage. The overlay is chosen by dpi band rather than
            /// resized: below 144 uses the base overlay, 144–191 the 24 variant, 192–287 the 32
            /// variant, 288 and above the 48 variant.
            /// </summary>
            public static void LoadImages(int dpi)
            {
                Bitmap global_overlay;
                if (dpi < 144)
                {
                    global_overlay = Main.Properties.Resources.GlobalOverlay;
                }
                else if (dpi < 192)
                {
                    global_overlay = Main.Properties.Resources.GlobalOverlay_24;
                }
                else if (dpi < 288)
                {
                    global_overlay = Main.Properties.Resources.GlobalOverlay_32;
                }
                else
                {
                    global_overlay = Main.Properties.Resources.GlobalOverlay_48;
                }
                // DrawImage with a point sizes the image from its resolution, so the overlay is
                // given the same resolution as the scaled icons.
                global_overlay.SetResolution(dpi, dpi);
                // Eleven slots cover indices 0 through ERROR (10).
                GlobalImages = new Bitmap[11];
                Images = new Image[11];


                LoadImage(TASK, dpi, global_overlay, Main.Properties.Resources.Task, Main.Properties.Resources.Task_32);
                LoadImage(VAL, dpi, global_overlay, Main.Properties.Resources.Field, Main.Properties.Resources.Field_32);
                LoadImage(FUNCTION, dpi, global_overlay, Main.Properties.Resources.Function, Main.Properties.Resources.Function_32);
                LoadImage(ARRAY, dpi, global_overlay, Main.Properties.Resources.Array, Main.Properties.Resources.Array_32);
                LoadImage(SB, dpi, global_overlay, Main.Properties.Resources.StructBlock, Main.Properties.Resources.StructBlock_32);
                LoadImage(VAR_INPUT, dpi, global_overlay, Main.Properties.Resources.VarInput, Main.Properties.Resources.VarInput_32);
                LoadImage(VAR_OUTPUT, dpi, global_overlay, Main.Properties.Resources.VarOutput, Main.Properties.Resources.VarOutput_32);
                LoadImage(VAR, dpi, global_overlay, Main.Properties.Resources.Var, Main.Properties.Resources.Var_32);
                LoadImage(THREAD, dpi, global_overlay, Main.Properties.Resources.Thread, Main.Properties.Resources.Thread_32);
                LoadImage(PROGRAM, dpi, global_overlay, Main.Properties.Resources.Program, Main.Properties.Resources.Program_32);
                LoadImage(ERROR, dpi, global_overlay, Main.Properties.Resources.Error, Main.Properties.Resources.Error_32);
                // The overlay is only needed while the global variants are drawn, which all happen
                // in the calls above.
                global_overlay.Dispose();
            }

            /// <summary>
            /// Returns the plain or overlay icon for a slot, or null for any index outside
            /// 0..ERROR.
            /// </summary>
            public static Image GetImage(int idx, bool global = false)
            {
                if (idx >= 0 && idx <= ERROR)
                {
                    if (global)
                    {
                        return GlobalImages[idx];
                    }
                    else
                    {
                        return ((Bitmap)Images[idx]);
                    }
                }

                return null;
            }

        }

        /// <summary>
        /// Per-thread registry of which nodes reference which variable, so fresh bytes for a target
        /// can be pushed into every node pointing at it. All access is serialised on Lock.
        /// </summary>
        public class VarRefList
        { // Mapping original refence to reference list with node references
            /// <summary>
            /// Keyed by the Ref of the referenced variable; for array elements the key is the Ref
            /// of the array node, since elements share their array's Ref.
            /// </summary>
            private Dictionary<uint, List<nodeData>> refList = new Dictionary<uint, List<nodeData>>();
            private Dictionary<uint, List<nodeData>> elementRefList = new Dictionary<uint, List<nodeData>>(); // for array element v_refs not used in v_Refs
            private object Lock = new object();

            public void AddVarRef(nodeData varRef, nodeData node)
            {
                if (varRef == null || node == null || varRef.var == null || node.var == null)
                {
                    return;
                }
                lock (Lock)
                {
                    // An element counts as an array element only when it has an index and an Owner
                    // array node. Only when both sides are such elements does the reference go
                    // into the per-element table.
                    bool varRefArrayElement = varRef.var.IsArray && varRef.index >= 0 && varRef.Owner != null;
                    List<nodeData> list;
                    bool nodeVarArrayElement = node.var.IsArray && node.index >= 0 && node.Owner != null;
                    if (varRefArrayElement && nodeVarArrayElement)
                    {
                        // Elements share their array's Ref, so index times element size gives a
                        // distinct key per element. With Ref 0x100, index 3 and size 4 the key is
                        // 0x10C.
                        uint v_ref = (uint)(varRef.Ref + varRef.index * varRef.var.size);
                        if (!elementRefList.TryGetValue(v_ref, out list))
                        {
                            elementRefList.Add(v_ref, list = new List<nodeData>());
                        }

                        // Contains keeps a node from being listed twice when the same pair is
                        // added again.
                        if (!list.Contains(node))
                        {
                            list.Add(node);
                        }
                    }
                    else
                    {
                        // For all other pairings, element nodes are replaced by their parent array
                        // so the link is stored once per whole variable.
                        nodeData rnd = varRef;
                        if (varRef.var.IsArray && varRef.index >= 0)
                        {
                            rnd = varRef.Parent;
                        }
                        nodeData nd = node;
                        if (nd.var.IsArray && nd.index >= 0)
                        {
                            nd = nd.Parent;
                        }

                        if (!refList.TryGetValue(rnd.Ref, out list))
                        {
                            refList.Add(rnd.Ref, list = new List<nodeData>());
                        }
                        if (!list.Contains(nd))
                        {
                            list.Add(nd);
                        }
                    }
                }
            }

            /// <summary>
            /// Mirror of AddVarRef using the same key rules. A list that becomes empty is removed
            /// from its table, so later lookups miss instead of finding an empty list.
            /// </summary>
            public void RemoveVarRef(nodeData varRef, nodeData node)
            {
                if (varRef == null || node == null || varRef.var == null || node.var == null)
                {
                    return;
                }
                lock (Lock)
                {
                    bool varRefArrayElement = varRef.var.IsArray && varRef.index >= 0 && varRef.Owner != null;
                    List<nodeData> list;
                    bool nodeVarArrayElement = node.var.IsArray && node.index >= 0 && node.Owner != null;
                    if (varRefArrayElement && nodeVarArrayElement)
                    {
                        uint v_ref = (uint)(varRef.Ref + varRef.index * varRef.var.size);
                        if (elementRefList.TryGetValue(v_ref, out list))
                        {
                            list.Remove(node);
                            if (list.Count == 0)
                            {
                                elementRefList.Remove(v_ref);
                            }
                        }
                    }
                    else
                    {
                        // The same parent substitution as in AddVarRef, so a pair removes the
                        // entry it created.
                        nodeData rnd = varRef;
                        if (rnd.var.IsArray && rnd.index >= 0)
                        {
                            rnd = rnd.Parent;
                        }
                        nodeData nd = node;
                        if (nd.var.IsArray && nd.index >= 0)
                        {
                            nd = nd.Parent;
                        }

                        if (rnd != null && nd != null && refList.TryGetValue(rnd.Ref, out list))
                        {
                            list.Remove(nd);
                            if (list.Count == 0)
                            {
                                refList.Remove(rnd.Ref);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Drops every reference in both tables, used when the thread starts running.
            /// </summary>
            public void RemoveVarRef()
            {
                lock (Lock)
                {
                    refList.Clear();
                    elementRefList.Clear();
                }
            }

            /// <summary>
            /// Pushes bytes just read for var into every node that references it. Per-element
            /// listeners are served first. Then var is replaced by its parent array, with arrayIdx
            /// remembering the element, so the whole-variable listeners can be matched.
            /// </summary>
            public void UpdateVarRef(nodeData var, byte[] data, int offset, int dest_offset, uint size, VarFlags flags)
            {
                lock (Lock)
                {
                    int arrayIdx = -1;
                    List<nodeData> list;
                    if (var.var.IsArray && var.index >= 0 && var.Owner != null)
                    {
                        uint v_ref = (uint)(var.Ref + var.index * var.var.size);
                        if (elementRefList.TryGetValue(v_ref, out list))
                        {
                            // The list is copied because SetReadData can change a node's
                            // AccessRef, which re-enters this registry (the lock is reentrant on
                            // the same thread) and edits the list being walked.
                            foreach (nodeData item in new List<nodeData>(list))
                            {
                                // offset minus dest_offset is the position of this variable's
                                // bytes in the read buffer; the target node takes them from its
                                // own start.
                                item.SetReadData(data, offset - dest_offset, 0, size, flags);
                                RefreshNode(item);
                            }
                        }
                        arrayIdx = (int)var.index;
                        var = var.Parent;
                    }

                    if (!refList.TryGetValue(var.Ref, out list))
                    {
                        return;
                    }
                    foreach (nodeData item in new List<nodeData>(list))
                    {
                        nodeData fnd = item;
                        if (fnd.var.IsArray)
                        {
                            if (arrayIdx >= 0)
                            {
                                // Converts the target's element index to the referencing array's
                                // own index. With arrayIdx 5, an AccessOffset of 8 and element
                                // size 4, the referencing array starts two elements in, so element
                                // 3 receives the data. Results outside its Elements are skipped.
                                int arrayidx2 = arrayIdx - (item.AccessOffset / item.var.size);
                                if (item.Elements == null || arrayidx2 < 0 || arrayidx2 >= item.Elements.Count)
                                {
                                    continue;
                                }
                                fnd = item.Elements[arrayidx2];
                                fnd.SetReadData(data, offset - dest_offset, 0, size, flags);
                            }
                            else
                            {
                                // A whole-variable read is shifted by the referencing array's
                                // AccessOffset and shortened by it. With offset 0, dest_offset 0,
                                // accessOffset 8 and size 40, the copy starts at byte 8 with 32
                                // bytes.
                                fnd.SetReadData(data, (int)(offset + item.accessOffset - dest_offset), 0, (uint)((long)size - item.accessOffset + dest_offset), flags);
                            }
                        }
                        else
                        {
                            if (arrayIdx >= 0)
                            {
                                // A scalar reference to one array element only takes data for the
                                // element it points at.
                                if (arrayIdx == item.AccessRef.index)
                                {
                                    fnd.SetReadData(data, offset - dest_offset, 0, size, flags);
                                }
                            }
                            else
                            {
                                // For a whole-array read, a scalar reference to element n reads
                                // from n times the element size. With index 2 and size 4 it starts
                                // 8 bytes further in.
                                int offs = (int)(offset - dest_offset);
                                if (item.AccessRef.index > 0)
                                {
                                    offs += (int)(item.AccessRef.index * item.accessRef.var.size);
                                }
                                fnd.SetReadData(data, offs, 0, size, flags);
                            }
                        }
                        // fnd is the element node when the data went to an element, so that node
                        // is the one redrawn.
                        RefreshNode(fnd);
                    }
                }
            }
        }

        public delegate void NodeUpdatedHandler(nodeData node);

        public enum nodeType
        {
            VAR,
            BLOCK,
            SECTOR,
            TASK,
            PROGRAM,
            LARGE_ARRAY,
            STACK_ENTRY,
        };

        /// <summary>
        /// NORMAL marks an array node holding the whole array; SUBARRAY marks one chunk under a
        /// LARGE_ARRAY node.
        /// </summary>
        public enum arrayType
        {
            NONE,
            NORMAL,
            SUBARRAY
        }

        public nodeType type;
        public VmapVar var;
        public vmapTask task;

        /// <summary>
        /// -1 for nodes that are not array elements, which is the constructor default. Elements use
        /// their 0-based position in the owning array or chunk. LARGE_ARRAY nodes store arr_low
        /// here.
        /// </summary>
        public long index;
        public CodeNode codeNode;
        /// <summary>
        /// Keyed by 0-based element position, filled by AddArray; null for nodes that are not array
        /// containers.
        /// </summary>
        public Dictionary<int, nodeData> Elements;
        private bool access = false;
        /// <summary>
        /// Marks ACCESS (reference) nodes; changing it recomputes the cached capability flags.
        /// </summary>
        public bool Access
        {
            get
            {
                return access;
            }
            set
            {
                access = value;
                UpdateFeatures(this);
            }
        }
        private nodeData accessRef = null;
        /// <summary>
        /// Target node of a pointer or ACCESS node. The setter moves the registration in the
        /// thread's VarRefList from the old target to the new one only when the target changes, and
        /// recomputes the capability flags in every case.
        /// </summary>
        public nodeData AccessRef
        {
            get
            {
                return accessRef;
            }
            set
            {
                if (accessRef != value)
                {
                    RemoveVarRef(accessRef, this);
                    accessRef = value;
                    AddVarRef(value, this);
                }
                UpdateFeatures(this);
            }
        }

        private nodeData globalRef = null;

        public nodeData GlobalRef
        {
            get
            {
                return globalRef;
            }
            set
            {
                globalRef = value;
                UpdateFeatures(this);
            }
        }


        /// <summary>
        /// Byte distance from the start of AccessRef to the referenced position. It can be
        /// negative, which GetTitle shows as a signed suffix.
        /// </summary>
        private int accessOffset = 0;
        public int AccessOffset
        {
            get
            {
                return accessOffset;
            }
            protected set
            {
                accessOffset = value;
            }
        }

        /// <summary>
        /// True for nodes built from a stack frame. Child nodes copy it from their parent in the
        /// constructor.
        /// </summary>
        private bool dynamicNode = false;

        public bool DynamicNode
        {
            get
            {
                return dynamicNode;
            }
            set
            {
                dynamicNode = value;
                UpdateFeatures(this);
            }
        }

        /// <summary>
        /// For ACCESS arrays, AccessPointerRef is the address of the pointer variable itself.
        /// AccessElementOffset is the byte offset of a chunk's first element, start times element
        /// size, so each chunk can locate its part of the target.
        /// </summary>
        public uint AccessPointerRef = 0;
        public uint AccessElementOffset = 0;
        public string Path;
        public uint Ref = 0;      // Variable reference address
        public uint ThreadRef = 0;
        public uint arr_low;
        public uint arr_high;
        public arrayType arr_type;
        public StackFrame StackFrame;
        public nodeData Owner;
        public nodeData Parent;
        public string Title;
        public string DataType;
        public string Name;
        public List<nodeData> Blocks = new List<nodeData>();
        /// <summary>
        /// Arrays with more elements than this become a LARGE_ARRAY node split into chunks of at
        /// most this many elements.
        /// </summary>
        private const int MAX_ARR_SIZE = 256;

        /// <summary>
        /// Shared data channel used by every read and write in this class; it must be assigned
        /// before ReadNode, WriteNode or PopulateTree run.
        /// </summary>
        public static InsightData ieData;

        /// <summary>
        /// Value holder for the node. Assigning it through Data recomputes capability flags.
        /// </summary>
        private VmpDataType vData;
        public VmpDataType Data
        {
            get
            {
                return vData;
            }
            set
            {
                vData = value;
                UpdateFeatures(this);
            }
        }

        /// <summary>
        /// Raised after a node's data, reference or thread state has been applied.
        /// </summary>
        public static event NodeUpdatedHandler NodeUpdated;
        public DateTime LastUpdate = DateTime.MinValue;
        public ThreadListState ThreadListState;

        /// <summary>
        /// Finds the element node whose address equals v_ref. The range check uses this node's own
        /// bounds: with Ref 0x200, bounds 1..10 and size 2, only addresses 0x200 to 0x213 pass.
        /// Elements share this node's Ref and use 0-based indexes, so each element's address is Ref
        /// plus index times size.
        /// </summary>
        public nodeData GetElementData(uint v_ref)
        {
            if (!var.IsArray)
            {
                return null;
            }
            if (v_ref < Ref || v_ref >= Ref + (1 + arr_high - arr_low) * var.size)
            {
                return null;
            }
            foreach (nodeData nd in Elements.Values)
            {
                if (nd.Ref + (nd.index * var.size) == v_ref)
                {
                    return nd;
                }
            }
            return null;
        }

        /// <summary>
        /// Only writable, non-LARGE_ARRAY nodes with a task are registered, and only with a thread
        /// that has ThreadData. Nodes whose ThreadRef is 0 resolve to no thread and are not
        /// registered.
        /// </summary>
        private static void AddVarRef(nodeData varRef, nodeData node)
        {
            if (node == null || node.task == null)
            {
                return;
            }
            if (node.type == nodeType.LARGE_ARRAY || !node.CanWrite)
            {
                return;
            }
            nodeData th = GetThread(node);
            if (th != null && th.Data is ThreadData)
            {
                ((ThreadData)th.Data).varRefList.AddVarRef(varRef, node);
            }
        }

        /// <summary>
        /// Unlike AddVarRef this does not test CanWrite, so an existing registration is still
        /// removed after the node's flags have changed.
        /// </summary>
        private static void RemoveVarRef(nodeData varRef, nodeData node)
        {
            if (node == null || node.task == null)
            {
                return;
            }
            if (node.type == nodeType.LARGE_ARRAY)
            {
                return;
            }
            nodeData th = GetThread(node);
            if (th != null && th.Data is ThreadData)
            {
                ((ThreadData)th.Data).varRefList.RemoveVarRef(varRef, node);
            }
        }

        /// <summary>
        /// Propagation goes only to threads in the Stopped state; running threads have their
        /// reference tables cleared in UpdateThreadStatus.
        /// </summary>
        private static void UpdateVarRef(nodeData var, byte[] data, int offset, int dest_offset, uint size, VarFlags flags)
        {
            foreach (nodeData th_nd in var.task.Threads.Values)
            {
                if (th_nd.Data is ThreadData)
                {
                    ThreadData td = (ThreadData)th_nd.Data;
                    if (td != null && td.State == ThreadData.ThreadState.Stopped)
                    {
                        td.varRefList.UpdateVarRef(var, data, offset, dest_offset, size, flags);
                    }
                }
            }
        }

        private static void RemoveVarRef(nodeData th_nd)
        {
            if (th_nd.Data is ThreadData)
            {
                ThreadData td = (ThreadData)th_nd.Data;
                if (td != null)
                {
                    td.varRefList.RemoveVarRef();
                }

            }
        }

        /// <summary>
        /// A node counts as a thread only when its Data is ThreadData and it is the program node or
        /// a THREAD or ASYNC_FUB variable.
        /// </summary>
        public bool IsThread
        {
            get
            {
                if (Data is ThreadData)
                {
                    if (type == nodeType.PROGRAM)
                    {
                        return true;
                    }
                    else if (type == nodeType.VAR && var != null)
                    {
                        if (var.Type == Core.VarType.THREAD)
                        {
                            return true;
                        }
                        if (var.Type == Core.VarType.ASYNC_FUB)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        protected static void OnNodeUpdated(nodeData node)
        {
            if (NodeUpdated != null)
            {
                NodeUpdated(node);
            }
        }

        /// <summary>
        /// Aggregated change marker. Setting it true marks this node and walks up through parents.
        /// Setting it false recomputes it from the children, so a parent stays marked while any
        /// element or tree child is still marked.
        /// </summary>
        private bool changedSinceLast = false;

        public bool ChangedSinceLast
        {
            get { return changedSinceLast; }
            set
            {
                if (value != changedSinceLast)
                {
                    if (value == true)
                    {
                        changedSinceLast = true;
                        RefreshNode(this);
                        if (Parent != null && !Parent.ChangedSinceLast)
                        {
                            Parent.ChangedSinceLast = true;
                        }
                    }
                    else
                    {
                        // Array elements are checked first, then tree children. The first changed
                        // child found stops the search.
                        bool childChanged = false;
                        if (Elements != null)
                        {
                            foreach (nodeData node in Elements.Values)
                            {
                                if (node.ChangedSinceLast)
                                {
                                    childChanged = true;
                                    break;
                                }
                            }
                        }
                        // codeNode is dereferenced here, so clearing the flag assumes the node has
                        // already gone through CreateNode.
                        if (codeNode.Nodes != null && !childChanged)
                        {
                            foreach (CodeNode node in codeNode.Nodes)
                            {
                                if (node.Node.ChangedSinceLast)
                                {
                                    childChanged = true;
                                    break;
                                }
                            }
                        }
                        // Only a real change is stored and passed up. The parent then recomputes
                        // from its own children, so clearing one child does not clear a parent
                        // that has other changed children.
                        if (childChanged != changedSinceLast)
                        {
                            changedSinceLast = childChanged;
                            RefreshNode(this);
                            if (Parent != null && Parent.ChangedSinceLast != childChanged)
                            {
                                Parent.ChangedSinceLast = childChanged;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Data.UserChanged after local edits, reads and writes; UpdateNodeData resets it
        /// when fresh values arrive.
        /// </summary>
        private bool localChanges = false;
        public bool LocalChanges
        {
            get
            {
                return localChanges;
            }
            set
            {
                localChanges = value;
            }
        }

        /// <summary>
        /// Set by the recursive ReadNode when a read was not issued, shown as "Skipped" by
        /// LastUpdStr.
        /// </summary>
        private bool readSkipped = false;
        public bool ReadSkipped
        {
            get
            {
                return readSkipped;
            }
        }

        /// <summary>
        /// Returns the nearest ancestor, or the node itself, that owns blocks: a task, the program,
        /// or a FUB or THREAD variable. LARGE_ARRAY nodes defer to their parent. null means the top
        /// was reached without a match, and AddArray then uses the task's list.
        /// </summary>
        private nodeData ParentBlock()
        {
            if (type == nodeData.nodeType.TASK || type == nodeData.nodeType.PROGRAM)
            {
                return this;
            }
            else if (type == nodeType.LARGE_ARRAY)
            {
                return Parent.ParentBlock();
            }
            else if (Parent == null)
            {
                return null;
            }
            else if (var != null)
            {
                if (var.Type == VarType.FUB || var.Type == VarType.THREAD)
                {
                    return this;
                }
            }
            return Parent.ParentBlock();
        }

        /// <summary>
        /// These cached capability flags are only written by UpdateFeatures.
        /// </summary>
        private bool showRead = false;
        public bool ShowRead
        {
            get { return showRead; }
        }
        private bool showWrite = false;
        public bool ShowWrite
        {
            get { return showWrite; }
        }
        private bool canDirectEdit = false;
        public bool CanDirectEdit
        {
            get { return canDirectEdit; }
        }
        private bool canRead = false;
        public bool CanRead
        {
            get { return canRead; }
        }
        private bool canWrite = false;
        public bool CanWrite
        {
            get { return canWrite; }
        }
        private bool hasRef = false;
        public bool HasReference
        {
            get { return hasRef; }
        }

        /// <summary>
        /// Resets every capability flag and derives them again from type, DynamicNode, Access,
        /// AccessRef and Data. It runs from the constructors and from each setter of those
        /// properties, so the flags follow the latest values.
        /// </summary>
        private static void UpdateFeatures(nodeData nd)
        {
            nd.canRead = false;
            nd.canWrite = false;
            nd.showRead = false;
            nd.showWrite = false;
            nd.canDirectEdit = false;
            nd.hasRef = false;
            if (nd.var != null)
            {
                if (nd.type == nodeType.VAR)
                {
                    // A stack-frame node with no Data but a target is a pure reference; it is only
                    // shown as readable when it is an ACCESS node.
                    if (nd.DynamicNode)
                    {
                        if (nd.Data == null && nd.AccessRef != null)
                        {
                            nd.hasRef = true;
                            if (nd.Access)
                            {
                                nd.showRead = true;
                                nd.canRead = nd.var.Type.Flags.HasFlag(VarType.VarFlags.READABLE) || nd.var.block != null || nd.var.Type == VarType.STRUCT;
                            }
                        }
                        else
                        {
                            // Block-typed stack-frame variables get read and write features only
                            // when they are ACCESS nodes; other types always do.
                            if (!nd.var.Type.Flags.HasFlag(VarType.VarFlags.BLOCK) || nd.Access)
                            {
                                nd.showRead = true;
                                nd.canRead = nd.var.Type.Flags.HasFlag(VarType.VarFlags.READABLE) || nd.var.block != null || nd.Access;

                                if (nd.AccessRef != null)
                                {
                                    nd.hasRef = true;
                                }
                                nd.showWrite = nd.var.Type.Flags.HasFlag(VarType.VarFlags.WRITEABLE);
                                // Direct editing is limited to scalars and single elements,
                                // because a whole-array node has index -1.
                                nd.canDirectEdit = nd.var.Type.Flags.HasFlag(VarType.VarFlags.WRITEABLE) && (!nd.var.IsArray || nd.index >= 0);
                                nd.canWrite = nd.var.Type.Flags.HasFlag(VarType.VarFlags.WRITEABLE);
                            }
                        }
                    }
                    else
                    {

                        // Static nodes always show read and write controls; whether they work is
                        // decided by the type flags. Only PTR variables report a reference.
                        nd.showRead = true;
                        nd.canRead = nd.var.Type.Flags.HasFlag(VarType.VarFlags.READABLE) || nd.var.block != null;
                        if (nd.var.Type == VarType.PTR && nd.AccessRef != null)
                        {
                            nd.hasRef = true;
                        }
                        nd.showWrite = true;
                        nd.canDirectEdit = nd.var.Type.Flags.HasFlag(VarType.VarFlags.WRITEABLE) && (!nd.var.IsArray || nd.index >= 0);
                        nd.canWrite = nd.var.Type.Flags.HasFlag(VarType.VarFlags.WRITEABLE);
                    }
                }
                else if (nd.type == nodeType.LARGE_ARRAY)
                {
                    // A stack-frame large array with a reference but no data reports the reference
                    // without read features.
                    if (nd.DynamicNode)
                    {
                        if (nd.Data == null && nd.var != null && nd.var.Type.Flags.HasFlag(VarType.VarFlags.READABLE))
                        {
                            nd.showRead = true;
                            nd.canRead = true;
                            nd.showWrite = false;
                        }
                        nd.hasRef = nd.AccessRef != null;
                    }
                    else
                    {
                        if (nd.var != null && nd.var.Type.Flags.HasFlag(VarType.VarFlags.READABLE))
                        {
                            nd.showRead = true;
                            nd.canRead = true;
                        }
                        nd.hasRef = false;
                        nd.showWrite = true;
                        // Static large arrays show a write control but are not writable as a
                        // whole.
                        nd.canWrite = false;
                    }
                }
                else if (nd.type == nodeType.PROGRAM)
                {
                    nd.showRead = true;
                    nd.canRead = true;
                }
            }
            else
            {
                // Nodes without a variable are containers: sectors, tasks and stack entries are
                // readable by reading their children.
                if (nd.type == nodeType.SECTOR || nd.type == nodeType.TASK || nd.type == nodeType.STACK_ENTRY)
                {
                    if (nd.DynamicNode && nd.type == nodeType.STACK_ENTRY)
                    {
                        if (nd.AccessRef != null)
                        {
                            nd.hasRef = true;
                        }
                    }
                    nd.showRead = true;
                    nd.canRead = true;
                }
            }
        }

        /// <summary>
        /// Builds a variable node. var must not be null because its address and bounds are taken
        /// from it.
        /// </summary>
        public nodeData(nodeData parent, nodeType type, vmapTask task, StackFrame fr, VmapVar var, long index = -1, uint offset = 0)
        {
            this.var = var;
            this.type = type;
            this.task = task;
            this.index = index;
            this.Parent = parent;

            // Address is stack base plus the variable's segment reference plus offset. With
            // stack_ref 0x1000, dseg_ref 0x20 and offset 8 it is 0x1028. Static nodes have no
            // frame, so their base is 0.
            Ref = (fr == null ? 0 : fr.stack_ref) + var.dseg_ref + offset;

            this.arr_low = var.arr_low;
            this.arr_high = var.arr_high;
            this.arr_type = arrayType.NONE;

            this.ThreadRef = fr == null ? 0 : fr.thr_ref;
            if (parent == null)
            {
                this.Path = "";
            }
            else
            {
                // Going through the property also runs UpdateFeatures, which the last line repeats
                // with all fields set.
                DynamicNode = parent.DynamicNode;
            }

            UpdateFeatures(this);
        }

        /// <summary>
        /// Container nodes with no variable, used for sectors, tasks and the program.
        /// </summary>
        public nodeData(nodeType type) : this(type, false)
        {
        }
        public nodeData(nodeType type, bool dynamic)
        {
            this.var = null;
            this.type = type;
            this.task = null;
            this.arr_type = arrayType.NONE;
            DynamicNode = dynamic;
            UpdateFeatures(this);
        }

        public nodeData(nodeType type, vmapTask task)
        {
            this.var = null;
            this.type = type;
            this.task = task;
            this.arr_type = arrayType.NONE;
            UpdateFeatures(this);
        }

        /// <summary>
        /// For a whole array, HasFlag with the combined mask requires both READABLE and ARRAY_RW;
        /// elements and scalars need only READABLE.
        /// </summary>
        public bool CanReadVal()
        {
            if (var != null)
            {
                if (var.IsArray && index < 0)
                {
                    return var.Type.Flags.HasFlag(VarType.VarFlags.READABLE | VarType.VarFlags.ARRAY_RW);
                }
                else
                {
                    return var.Type.Flags.HasFlag(VarType.VarFlags.READABLE);
                }

            }
            return false;
        }

        /// <summary>
        /// Debug text: type, hex Ref and, for variables, the index and the variable and block
        /// dumps.
        /// </summary>
        public string Dump()
        {
            string ret = string.Format("Type: {0}\r\n", type.ToString());
            ret += string.Format("Ref: {0:X}\r\n", Ref);
            switch (type)
            {
                case nodeType.VAR:
                    {
                        if (var.IsArray)
                        {
                            ret += string.Format("\tindex: {0}\r\n", index);
                        }
                        ret += var.Dump();
                        if (var.block != null)
                        {
                            ret += "\r\n" + var.block.Dump();
                        }
                    }
                    break;
                case nodeType.TASK:
                    {
                        ret += task.Dump();
                    }
                    break;
            }
            return ret;
        }

        public override string ToString()
        {
            return type.ToString() + " " + Name;
        }

        /// <summary>
        /// While BulkUpdate is true, SetReadData queues parent nodes instead of redrawing them.
        /// Setting it false redraws each queued node once and empties the queue.
        /// </summary>
        private static bool bulkUpdate = false;

        private static List<nodeData> bulkRefreshList = new List<nodeData>();

        public static bool BulkUpdate
        {
            get
            {
                return bulkUpdate;
            }

            set
            {
                bulkUpdate = value;
                if (!value)
                {
                    foreach (nodeData nd in bulkRefreshList)
                    {
                        nd.Refresh();
                    }
                    bulkRefreshList.Clear();
                }
            }
        }

        /// <summary>
        /// Applies bytes from an edited array buffer and takes over the data's user-changed state.
        /// </summary>
        private void SetLocalData(byte[] data, int offset)
        {
            if (this.Data != null)
            {
                this.Data.SetLocalData(data, offset);
                LocalChanges = this.Data.UserChanged;
            }
        }

        /// <summary>
        /// Tells the data a write went out and takes over its user-changed state.
        /// </summary>
        private void Written()
        {
            if (this.Data != null)
            {
                this.Data.Written();
                LocalChanges = this.Data.UserChanged;
            }
        }

        /// <summary>
        /// Resolves a pointer value to a node. Program variables are searched first, then global
        /// ones, for a variable containing the address. That variable's node is looked up in the
        /// task table and becomes AccessRef, with the distance from its start as AccessOffset.
        /// Returns false for non-reference pointers or when nothing matches.
        /// </summary>
        private bool UpdatePtrRef(PtrData pd)
        {
            if (!pd.Reference)
            {
                return false;
            }
            bool IsValid = false;
            VmapVar v = null;

            foreach (VmapVar vv in task.img.program.variables.Values)
            {
                if (vv.ContainsAddr(pd.Value, 0))
                {
                    v = vv;
                    break;
                }
            }
            if (v == null)
            {
                foreach (VmapVar vv in task.img.global.variables.Values)
                {
                    if (vv.ContainsAddr(pd.Value, 0))
                    {
                        v = vv;
                        break;
                    }
                }
            }
            if (v != null)
            {
                uint v_ref = v.GetVar(pd.Value);
                if (task.Variables.ContainsKey(v_ref))
                {
                    AccessRef = task.Variables[v_ref];
                    // VarType.GetAddr takes the address part of the target's Ref, so the offset is
                    // in bytes from the start of the target.
                    AccessOffset = (int)(pd.Value - VarType.GetAddr(accessRef.Ref));
                    IsValid = true;
                    // For an array target the reference moves to the element. With element size 4
                    // and an offset of 12, arr_idx is 3, so AccessRef becomes element 3 with
                    // offset 0. An offset inside element 0 leaves the whole array as target.
                    if (accessRef.var != null && accessRef.var.IsArray)
                    {
                        nodeData ar = accessRef;
                        int arr_idx = AccessOffset / ar.var.size;
                        if (arr_idx > 0 && ar.Elements != null && ar.Elements.ContainsKey(arr_idx))
                        {
                            AccessRef = ar.Elements[arr_idx];
                            AccessOffset -= arr_idx * ar.var.size;
                            IsValid = true;
                        }
                    }
                }
            }
            return IsValid;
        }

        /// <summary>
        /// Applies read bytes to this node. The data is stored, a pointer is re-resolved (cleared
        /// when it no longer resolves), and the change and local-edit states are copied. The change
        /// state is then pushed into the parent, and the parent is redrawn or queued during a bulk
        /// update.
        /// </summary>
        private void SetReadData(byte[] data, int src_offset, int dest_offset, uint size, VarFlags flags)
        {
            if (this.Data != null)
            {
                this.Data.SetReadData(data, src_offset, dest_offset, size, flags);
                PtrData ptr = this.Data as PtrData;
                if (ptr != null)
                {
                    if (!UpdatePtrRef(ptr))
                    {
                        AccessRef = null;
                        AccessOffset = 0;
                    }
                }
                ChangedSinceLast = this.Data.ChangedSinceLast;
                LocalChanges = this.Data.UserChanged;

                // The parent is set false only through its recomputing setter, so it stays marked
                // while any other child is still changed.
                if (Parent != null)
                {
                    if (ChangedSinceLast && !Parent.ChangedSinceLast)
                    {
                        Parent.ChangedSinceLast = true;
                    }
                    if (!ChangedSinceLast && Parent.ChangedSinceLast)
                    {
                        Parent.ChangedSinceLast = false;
                    }

                    if (bulkUpdate)
                    {
                        if (!bulkRefreshList.Contains(Parent))
                        {
                            bulkRefreshList.Add(Parent);
                        }
                    }
                    else
                    {
                        RefreshNode(Parent);
                    }
                }
                // Invalid data leaves LastUpdate unchanged, so LastUpdStr keeps the last good
                // time.
                if (this.Data.Valid)
                {
                    LastUpdate = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Status text for the node. Skipped reads and local edits take priority over the time.
        /// Otherwise the time is shown with an age: 0.8 s gives "1 second", 90 s "90 seconds", 300
        /// s "5 minutes", 3 hours "3 hours". Under half a second falls in the seconds branch as "0
        /// seconds".
        /// </summary>
        public string LastUpdStr()
        {
            if (ReadSkipped)
            {
                return "Skipped";
            }
            if (this.Data != null && this.Data.UserChanged)
            {
                return "Value has local changes";
            }

            if (LastUpdate == DateTime.MinValue)
            {
                return "Not read yet";
            }
            TimeSpan duration = DateTime.Now - LastUpdate;
            string timeAgo;
            if (duration.TotalSeconds >= 0.5 && duration.TotalSeconds < 1.5)
            {
                timeAgo = duration.TotalSeconds.ToString("F0") + " second";
            }
            else if (duration.TotalSeconds < 120)
            {
                timeAgo = duration.TotalSeconds.ToString("F0") + " seconds";
            }
            else if (duration.TotalMinutes < 120)
            {
                timeAgo = duration.TotalMinutes.ToString("F0") + " minutes";
            }
            else
            {
                timeAgo = duration.TotalHours.ToString("F0") + " hours";
            }
            return LastUpdate.ToLongTimeString() + " (" + timeAgo + " ago)";
        }

        /// <summary>
        /// Builds a dotted prefix from the ancestors. Sectors add nothing, the program adds
        /// "Program." and other ancestors add their Name. For variable x inside fb1 in the
        /// program's VAR sector this gives the task node's name, then "Program.fb1.".
        /// </summary>
        public string GetPath()
        {
            if (Parent == null)
            {
                return "";
            }

            if (Parent.type == nodeType.SECTOR)
            {
                return Parent.GetPath();
            }
            if (Parent.type == nodeType.PROGRAM)
            {
                return Parent.GetPath() + "Program.";
            }
            return Parent.GetPath() + Parent.Name + ".";
        }

        /// <summary>
        /// Short title: readable scalars and elements append the value, and pure reference nodes
        /// show their target's compact title after "=&gt;". The program node assumes Data is set,
        /// as PopulateTree does.
        /// </summary>
        public string GetCompactTitle()
        {
            if (type == nodeType.VAR)
            {
                if (!var.IsArray || index >= 0)
                {
                    if (Data != null && Data.Valid)
                    {
                        return Title + " " + Data.SimpleString();
                    }
                    else if (Data == null)
                    {
                        if (AccessRef != null)
                        {
                            return Title + " => " + AccessRef.GetCompactTitle();
                        }
                    }
                }
            }
            else if (type == nodeData.nodeType.PROGRAM)
            {
                return Title + "   " + Data.SimpleString();
            }
            return Title;
        }

        /// <summary>
        /// Long title. The reference suffix is the target's parent path, a dot and the target
        /// title, followed by a signed offset when it is not zero, such as "(+4)" or "(-2)". A
        /// value is shown after the title padded to 15 characters.
        /// </summary>
        public string GetTitle()
        {
            if (type == nodeType.VAR)
            {
                if (!var.IsArray || index >= 0)
                {
                    string acc = "";
                    if (AccessRef != null)
                    {
                        acc = " => " + AccessRef.Parent.Path + "." + AccessRef.Title;
                        if(AccessOffset > 0)
                        {
                            acc += "(+" + AccessOffset+")";
                        }else if(AccessOffset < 0)
                        {
                            acc += "(" + AccessOffset + ")";
                        }
                    }
                    if (Data != null && Data.Valid)
                    {
                        return Title.PadRight(15) + " " + Data.SimpleString() + acc;
                    }
                    else if (Data == null || Access)
                    {
                        if (AccessRef != null)
                        {
                            return Title + acc;
                        }
                    }
                }
            }
            else if (type == nodeData.nodeType.PROGRAM)
            {
                return Title + "   " + Data.SimpleString();
            }
            return Title;
        }

        /// <summary>
        /// Returns the value text only for readable scalars, elements and the program; whole arrays
        /// and invalid data give null.
        /// </summary>
        public string GetValue()
        {
            if (type == nodeType.VAR)
            {
                if (!var.IsArray || index >= 0)
                {
                    if (Data != null && Data.Valid)
                    {
                        return Data.SimpleString();
                    }
                }
            }
            else if (type == nodeData.nodeType.PROGRAM)
            {
                return Data.SimpleString();
            }
            return null;
        }

        /// <summary>
        /// Builds an array node, or one chunk of a large array, with an element node for each
        /// position. start is the first element of the chunk, and max_len 0 means the whole array.
        /// With 1000 elements, start 512 and max_len 256, the chunk holds 256 elements with bounds
        /// arr_low+512 to arr_low+767.
        /// </summary>
        private static nodeData AddArray(nodeData parent, vmapTask task, StackFrame fr, VmapVar var, int imgVal, string data_type, uint offset, uint start, uint max_len, Font baseFont, nodeData nodeRef = null, bool access = false)
        {

            uint len = var.ArrayElementCount;

            if (max_len > 0)
            {
                if (len > max_len)
                {
                    len = max_len;
                }
            }

            // Despite its name, newVarRef is the chunk's byte offset, which the constructor adds
            // to the variable address to give the chunk's Ref.
            uint newVarRef = offset + start * var.size;
            uint new_low = var.arr_low + start;
            uint new_high = new_low + len - 1;

            nodeData subArray = new nodeData(parent, nodeType.VAR, task, fr, var, -1, newVarRef);
            subArray.Elements = new Dictionary<int, nodeData>();
            subArray.Access = access;

            if (access)
            {
                // Uses offset rather than newVarRef, so every chunk points at the same pointer
                // variable, while AccessElementOffset tells each chunk where its part of the
                // target begins.
                subArray.AccessPointerRef = (fr == null ? 0 : fr.stack_ref) + var.dseg_ref + offset;
                subArray.AccessElementOffset = start * var.size;
            }

            // The chunk keeps its raw bytes in ArrayData; its ValueChanged handler spreads edits
            // into the element nodes.
            subArray.Data = new ArrayData(var.size, new_low, new_high);
            subArray.Data.ValueChanged += ArrayData_ValueChanged;
            subArray.Data.Tag = subArray;

            if (max_len == 0)
            {
                subArray.arr_type = arrayType.NORMAL;
            }
            else
            {
                subArray.arr_type = arrayType.SUBARRAY;
            }
            subArray.arr_low = new_low;
            subArray.arr_high = new_high;
            // Width of the widest index text, used to pad element titles so the values line up.
            int maxIndex = var.GetArrayIndexString(var.ArrayElementCount - 1).Length;
            string nodeTitle;
            if (subArray.arr_type == arrayType.SUBARRAY)
            {
                CreateNode(parent, var.name, var.GetArrayRangeString(start, len), ImgMap.ARRAY, subArray, baseFont);
            }
            else
            {
                CreateNode(parent, var.name, string.Format("{0} [{1}] OF {2}", access ? "ACCESS ARRAY" : "ARRAY", var.GetArrayBoundsString(), data_type), ImgMap.ARRAY, subArray, baseFont);
            }
            // Global stack-frame arrays are linked to the static node at the same address. A chunk
            // whose address has its own entry is linked to that node.
            if (VarType.IsGlobal(var.dseg_ref))
            {
                if (subArray.DynamicNode)
                {
                    if (GetVar(task.Variables, var.dseg_ref, true, out nodeData nd))
                    {
                        subArray.GlobalRef = nd;
                    }
                    if (subArray.type == nodeType.LARGE_ARRAY)
                    {
                        if (subArray.GlobalRef != null && subArray.GlobalRef.type != subArray.type && subArray.GlobalRef.Parent != null && subArray.GlobalRef.Parent.type == subArray.type)
                        {
                            subArray.GlobalRef = subArray.GlobalRef.Parent;
                        }
                    }
                    else if (subArray.arr_type == arrayType.SUBARRAY && GetVar(task.Variables, subArray.Ref, true, out nd))
                    {
                        subArray.GlobalRef = nd;
                    }
                }
            }

            for (int i = 0; i < len; i++)
            {
                // Pads each element name to name length plus index width plus 2 characters.
                nodeTitle = string.Format("{0,-" + (var.name.Length + maxIndex + 2) + "}", var.GetArrayElementName(var.name, start + (uint)i));
                nodeData newNode = new nodeData(subArray, nodeType.VAR, task, fr, var, i, newVarRef);
                newNode.Access = access;
                // Block elements of stack-frame arrays get no Data; they link to the element at
                // the same position in nodeRef instead. All others get a value holder whose edits
                // are copied back into the chunk.
                if (newNode.DynamicNode && var.Type.Flags.HasFlag(VarType.VarFlags.BLOCK) && nodeRef != null)
                {
                    nodeData gr;
                    if (nodeRef.Elements != null && nodeRef.Elements.TryGetValue(i, out gr))
                    {
                        newNode.GlobalRef = gr;
                    }
                }
                else
                {
                    newNode.Data = VmpDataType.CreateData(var.Type);
                    if (newNode.Data != null)
                    {
                        newNode.Data.ValueChanged += ArrayElement_ValueChanged;
                        newNode.Data.Tag = newNode;
                    }
                }
                // The lookup by the shared array Ref finds the global array; when that array has
                // an element with the same index, the link is narrowed to it.
                if (newNode.DynamicNode && VarType.IsGlobal(var.dseg_ref))
                {
                    if (GetVar(task.Variables, newNode.Ref, true, out nodeData gr))
                    {
                        newNode.GlobalRef = gr;
                    }
                    if (newNode.GlobalRef != null && newNode.var.IsArray)
                    {
                        if (newNode.GlobalRef.Elements != null && newNode.GlobalRef.Elements.ContainsKey((int)newNode.index))
                        {
                            newNode.GlobalRef = newNode.GlobalRef.Elements[(int)newNode.index];
                        }
                    }
                }

                CreateNode(subArray, nodeTitle, data_type, imgVal, newNode, baseFont);
                // Owner is what VarRefList and the element edit handler use to tell element nodes
                // from other nodes.
                newNode.Owner = subArray;
                subArray.Elements.Add(i, newNode);
                if (!newNode.DynamicNode && var.Type.Flags.HasFlag(VarType.VarFlags.THREAD))
                {
                    // Thread elements are keyed by Ref plus twice the index, the same key
                    // GetThread(task, dseg_ref, start_idx) builds.
                    task.Threads.Add(newNode.Ref + (uint)newNode.index * 2, newNode);
                }

                if (var.block != null)
                {
                    // Each element's block members are created at the element's own offset, chunk
                    // offset plus index times element size.
                    AddNodes(newNode, task, var.block, (int)(newVarRef + ((long)i * var.size)), baseFont);
                }
                subArray.codeNode.Nodes.Add(newNode.codeNode);
            }
            // Non-ACCESS block arrays are listed under the nearest block-owning ancestor, or in
            // the task when there is none, so GetBlock can find them by address.
            if (var.Type.Flags.HasFlag(VarType.VarFlags.BLOCK))
            {
                if (!subArray.Access && parent != null)
                {
                    nodeData nd = parent.ParentBlock();
                    if (nd != null)
                    {
                        nd.Blocks.Add(subArray);
                    }
                    else
                    {
                        task.Blocks.Add(subArray);
                    }
                }
            }
            return subArray;
        }


        /// <summary>
        /// Builds the node for a static variable. An array of up to 256 elements becomes one array
        /// node. A longer array becomes a LARGE_ARRAY node with chunks. Anything else becomes a
        /// scalar node whose block members, if any, are added beneath it.
        /// </summary>
        public static nodeData CreateVarNode(nodeData parent, vmapTask task, VmapVar var, uint offset, Font baseFont)
        {
            int imgVal = ImgMap.VAL;

            if (var.Type == VarType.FUB)
            {
                imgVal = ImgMap.FB;
            }
            if (var.Type == VarType.ASYNC_FUB)
            {
                imgVal = ImgMap.FB;
            }
            if (var.Type == VarType.STRUCT)
            {
                imgVal = ImgMap.SB;
            }
            if (var.Type == VarType.THREAD)
            {
                imgVal = ImgMap.THREAD;
            }

            string dtype;

            // Block types show their block type name in brackets after the type.
            if (var.Type.Flags.HasFlag(VarType.VarFlags.BLOCK) && var.block != null)
            {
                dtype = string.Format("{0} ({1})", var.Type.ToString(), var.block.tname);
            }
            else
            {
                dtype = string.Format("{0}", var.Type.ToString());
            }




            if (var.IsArray)
            {
                uint len = var.ArrayElementCount;

                if (len <= MAX_ARR_SIZE)
                {
                    return AddArray(parent, task, null, var, imgVal, dtype, offset, 0, 0, baseFont);
                }
                else
                {
                    nodeData largeArray = new nodeData(parent, nodeType.LARGE_ARRAY, task, null, var, var.arr_low, offset);

                    CreateNode(parent, var.name, string.Format("ARRAY [{0}] OF {1}", var.GetArrayBoundsString(), dtype), ImgMap.ARRAY, largeArray, baseFont);
                    uint max_size = MAX_ARR_SIZE;
                    // For 2D arrays the chunk size is rounded down to whole rows: rows of 10 give
                    // 250 elements per chunk. Rows of 256 or more keep 256.
                    if(var.IsArray2D)
                    {
                        uint width = var.arr_high2 - var.arr_low2 + 1;
                        if(width<MAX_ARR_SIZE)
                        {
                            max_size = MAX_ARR_SIZE / width*width;
                        }
                    }
                    // With 600 elements and chunks of 256, chunks start at 0, 256 and 512 with
                    // 256, 256 and 88 elements.
                    for (uint start = 0; start < len; start+=max_size)
                    {
                        nodeData sub_node = AddArray(largeArray, task, null, var, imgVal, dtype, offset, start, (start+ max_size > len ? len - start : max_size), baseFont);
                        largeArray.codeNode.Nodes.Add(sub_node.codeNode);
                        // Each chunk is registered by its own Ref. Dictionary.Add throws on a key
                        // already present, so chunk addresses must not collide with other entries.
                        task.Variables.Add(sub_node.Ref, sub_node);
                    }
                    return largeArray;
                }
                
            }
            else
            {
                nodeData newNode = new nodeData(parent, nodeType.VAR, task, null, var, -1, offset);
                newNode.Data = VmpDataType.CreateData(var.Type);

                if (var.Type.Flags.HasFlag(VarType.VarFlags.THREAD))
                {

                    // Scalar thread variables are keyed by their plain Ref.
                    task.Threads.Add(newNode.Ref, newNode);
                }

                CreateNode(parent, var.name, dtype, imgVal, newNode, baseFont);

                if (var.block != null)
                {
                    AddNodes(newNode, task, var.block, (int)offset, baseFont);
                }
                return newNode;
            }
        }

        /// <summary>
        /// Spreads an edited array buffer into its element nodes. Element i takes the bytes at i
        /// times the element size, so element 3 of a 4-byte type starts at byte 12.
        /// </summary>
        private static void ArrayData_ValueChanged(object sender, EventArgs e)
        {
            if (sender is ArrayData)
            {
                ArrayData ad = (ArrayData)sender;
                nodeData nd = (nodeData)ad.Tag;
                for (int i = 0; i < nd.Elements.Count; i++)
                {
                    if (nd.Elements.TryGetValue(i, out nodeData subNd))
                    {
                        subNd.SetLocalData(ad.Data, i * nd.var.size);
                    }
                }
            }
        }

        /// <summary>
        /// The reverse direction: an edited element is copied into its owner's ArrayData at index
        /// times size, but only for ARRAY_RW types. The owner is marked as locally changed when its
        /// data reports a user change.
        /// </summary>
        private static void ArrayElement_ValueChanged(object sender, EventArgs e)
        {
            if (sender is VmpDataType)
            {
                VmpDataType vt = (VmpDataType)sender;
                nodeData nd = (nodeData)vt.Tag;
                if (nd != null)
                {
                    if (nd.var.IsArray && nd.index >= 0)
                    {
                        if (nd.Owner != null)
                        {
                            if (nd.Owner != null)
                            {
                                if (nd.var.Type.Flags.HasFlag(VarType.VarFlags.ARRAY_RW))
                                {
                                    nodeData owner = nd.Owner;
                                    if (owner.Data is ArrayData)
                                    {
                                        ArrayData od = (ArrayData)owner.Data;
                                        byte[] data = vt.GetData();
                                        od.SetData(data, 0, nd.index * nd.var.size, (int)nd.var.size, true);
                                        if (od.UserChanged)
                                        {
                                            owner.LocalChanges = true;
                                        }
                                    }
                                }
                            }

                        }


                    }
                }
            }
        }

        /// <summary>
        /// Joins path parts with a bullet; an empty first part yields just the second.
        /// </summary>
        private static string PathCombine(string p1, string p2)
        {
            if (string.IsNullOrEmpty(p1))
            {
                return p2;
            }
            else
            {
                return p1 + "•" + p2;
            }
        }

        /// <summary>
        /// Gives nd its tree node, title, type text, name and Path, then sets Parent. The title is
        /// "name : type" except for chunks, which show only the range text. The global icon is used
        /// for variable and large-array nodes whose Ref is global.
        /// </summary>
        public static nodeData CreateNode(nodeData parent, string name, string data_type, int img, nodeData nd, Font baseFont)
        {
            string data;
            if (data_type != null)
            {
                if (nd.arr_type == arrayType.SUBARRAY)
                {
                    data = data_type;
                }
                else
                {
                    data = name + " : " + data_type;
                }

            }
            else
            {
                data = name;
            }
            if (nd.DynamicNode)
            {
                if (nd.AccessRef != null)
                {
                    data += " => " + nd.AccessRef.Path;
                }
            }
            // The icon flag reads nd.Ref, so Ref has to be set before this call, as PopulateTree
            // does for the program node.
            nd.codeNode = new CodeNode(name, data_type, ImgMap.GetImage(img, (nd.type == nodeType.VAR || nd.type == nodeType.LARGE_ARRAY) && VarType.IsGlobal(nd.Ref)), nd);
            nd.Title = data;
            nd.DataType = data_type;
            nd.Name = name;

            if (parent != null)
            {
                if (nd.type == nodeType.LARGE_ARRAY)
                {
                    nd.Path = PathCombine(parent.Path, name.Trim());
                }
                else if (nd.var != null && nd.var.IsArray && nd.index >= 0)
                {
                    // Element paths skip the array node itself. A chunk element goes three levels
                    // up (element, chunk, large array, then its parent); a normal element uses the
                    // array's parent path.
                    if (nd.Parent.arr_type == arrayType.SUBARRAY)
                    {
                        if(parent!=null && parent.Parent!=null && parent.Parent.Parent != null)
                        {
                            nd.Path = PathCombine(parent.Parent.Parent.Path, name.Trim());
                        }
                    }
                    else
                    {
                        nd.Path = PathCombine(parent.Parent.Path, name.Trim());
                    }
                }
                else if (parent.type == nodeType.LARGE_ARRAY)
                {
                    // A chunk placed under a large array uses the large array's parent path.
                    nd.Path = PathCombine(parent.Parent.Path, name.Trim());
                }
                else
                {
                    nd.Path = PathCombine(parent.Path, name);
                }
            }
            else if (nd.task != null)
            {
                nd.Path = "";
            }
            else
            {
                nd.Path = "";
            }
            // Parent is set here even if the constructor already set it, so nodes built with the
            // parameterless constructors are linked too.
            nd.Parent = parent;
            return nd;
        }

        /// <summary>
        /// Creates the nodes for a block's variables. They are grouped into VAR_INPUT, VAR_OUTPUT
        /// and VAR sectors that are created on first use; struct inputs go directly under parent.
        /// Sectors are attached after the loop, inputs first, then outputs, then locals, regardless
        /// of declaration order.
        /// </summary>
        public static void AddNodes(nodeData parent, vmapTask task, vpxVmapBlock block, int offset, Font baseFont)
        {
            nodeData var_node = null;
            nodeData var_input_node = null;
            nodeData var_output_node = null;
            if (block == null)
            {
                return;
            }
            foreach (VmapVar var in block.variables.Values)
            {
                nodeData parentNode;
                if ((var.scope & VmapScope.BITMASK) == VmapScope.INPUT)
                {
                    if (block.recid == (byte)VmpParse.VmapRec.STRUCT)
                    {
                        parentNode = parent;
                    }
                    else
                    {
                        if (var_input_node == null)
                        {
                            var_input_node = CreateNode(parent, "VAR_INPUT", null, ImgMap.VAR_INPUT, new nodeData(nodeType.SECTOR), baseFont);
                        }
                        parentNode = var_input_node;
                    }


                }
                else if ((var.scope & VmapScope.BITMASK) == VmapScope.OUTPUT)
                {
                    if (var_output_node == null)
                    {
                        var_output_node = CreateNode(parent, "VAR_OUTPUT", null, ImgMap.VAR_OUTPUT, new nodeData(nodeType.SECTOR), baseFont);
                    }
                    parentNode = var_output_node;
                }
                else
                {
                    if (var_node == null)
                    {
                        var_node = CreateNode(parent, "VAR", null, ImgMap.VAR, new nodeData(nodeType.SECTOR), baseFont);
                    }
                    parentNode = var_node;
                }

                // All members of the block are created relative to the same base offset.
                nodeData node = CreateVarNode(parentNode, task, var, (uint)offset, baseFont);

                if (node != null)
                {
                    if (node.type == nodeType.VAR)
                    {

                        // Non-ACCESS block variables are registered both task-wide and with their
                        // parent, so GetBlock can find them from either.
                        if (node.var.Type.Flags.HasFlag(VarType.VarFlags.BLOCK) && !node.Access)
                        {
                            task.Blocks.Add(node);
                            if (parent != null)
                            {
                                parent.Blocks.Add(node);
                            }
                        }
                        // EMPTY_BLOCK variables are not put in the address table; other
                        // variable-type nodes are, and Dictionary.Add throws on a duplicate
                        // address.
                        if (!node.var.Type.Flags.HasFlag(VarType.VarFlags.EMPTY_BLOCK))
                        {
                            task.Variables.Add(node.Ref, node);
                        }
                    }
                    parentNode.codeNode.Nodes.Add(node.codeNode);
                }
            }
            if (var_input_node != null)
            {
                NodeDataAddNode(parent, var_input_node);
            }
            if (var_output_node != null)
            {
                NodeDataAddNode(parent, var_output_node);
            }
            if (var_node != null)
            {
                NodeDataAddNode(parent, var_node);
            }
        }

        /// <summary>
        /// Stack-frame counterpart of AddNodes. fr must not be null because each variable is
        /// described by a VarData built from the frame's entry. Unlike AddNodes, inputs of structs
        /// also get a sector, and blocks go only into parent.Blocks, not into the task tables.
        /// </summary>
        public static void AddDynNodes(nodeData parent, vmapTask task, StackFrame fr, vpxVmapBlock block, int offset, Font baseFont)
        {
            nodeData var_node = null;
            nodeData var_input_node = null;
            nodeData var_output_node = null;
            if (block == null)
            {
                return;
            }
            foreach (VmapVar var in block.variables.Values)
            {
                nodeData parentNode;
                if ((var.scope & VmapScope.BITMASK) == VmapScope.INPUT)
                {
                    if (var_input_node == null)
                    {
                        var_input_node = CreateNode(parent, "VAR_INPUT", null, ImgMap.VAR_INPUT, new nodeData(nodeType.SECTOR), baseFont);
                    }
                    parentNode = var_input_node;
                }
                else if ((var.scope & VmapScope.BITMASK) == VmapScope.OUTPUT)
                {
                    if (var_output_node == null)
                    {
                        var_output_node = CreateNode(parent, "VAR_OUTPUT", null, ImgMap.VAR_OUTPUT, new nodeData(nodeData.nodeType.SECTOR), baseFont);
                    }
                    parentNode = var_output_node;
                }
                else
                {
                    if (var_node == null)
                    {
                        var_node = CreateNode(parent, "VAR", null, ImgMap.VAR, new nodeData(nodeData.nodeType.SECTOR), baseFont);
                    }
                    parentNode = var_node;
                }

                nodeData node = CreateDynVarNode(parentNode, task, fr, new VarData(fr.entry, var.name, (uint)offset, false, 0, var.size, var.Type, null, var.IsArray, var.arr_low, var.arr_high), baseFont);

                if (node != null)
                {
                    if (node.type == nodeType.VAR)
                    {

                        if (node.var.Type.Flags.HasFlag(VarType.VarFlags.BLOCK) && !node.Access)
                        {
                            if (parent != null)
                            {
                                parent.Blocks.Add(node);
                            }
                        }
                    }
                    parentNode.codeNode.Nodes.Add(node.codeNode);
                }
            }
            if (var_input_node != null)
            {
                NodeDataAddNode(parent, var_input_node);
            }
            if (var_output_node != null)
            {
                NodeDataAddNode(parent, var_output_node);
            }
            if (var_node != null)
            {
                NodeDataAddNode(parent, var_node);
            }
        }

        /// <summary>
        /// Applies read bytes to a node. Zero-length reads are ignored. The bytes are stored, local
        /// edits are discarded, the same bytes are passed to references in stopped threads, and the
        /// node is redrawn.
        /// </summary>
        private static void UpdateNodeData(nodeData nd, byte[] data, int offset, int dest_offset, uint size, VarFlags flags)
        {
            if (size == 0)
            {
                return;
            }
            nd.SetReadData(data, offset, dest_offset, size, flags);
            nd.LocalChanges = false;
            UpdateVarRef(nd, data, offset, dest_offset, size, flags);
            RefreshNode(nd);
        }

        /// <summary>
        /// Refreshes one element from its parent's array buffer. Element 5 of a 2-byte type reads 2
        /// bytes at offset 10, and those bytes are also passed to referencing nodes.
        /// </summary>
        private static void UpdateDerivedArrayNode(nodeData nd, VarFlags flags)
        {
            if (nd.Parent == null)
            {
                return;
            }

            if (nd.Parent.Data is ArrayData)
            {
                ArrayData ad = (ArrayData)nd.Parent.Data;
                int offset = (int)nd.index * (int)nd.Parent.var.size;
                nd.SetReadData(ad.Data, offset, 0, (uint)nd.Parent.var.size, flags);
                nd.LocalChanges = false;
                UpdateVarRef(nd, ad.Data, offset, 0, nd.Parent.var.size, flags);
                RefreshNode(nd);
            }
        }

        private static void RefreshNode(nodeData nd)
        {
            if (nd.codeNode != null)
            {
                nd.codeNode.UpdateValue();
            }
        }

        public void Refresh()
        {
            RefreshNode(this);
        }

        /// <summary>
        /// Applies thread status bytes. When the status changed and the thread is now running, all
        /// its reference links are dropped, because propagation only happens for stopped threads.
        /// </summary>
        private static void UpdateThreadStatus(nodeData nd, ThreadFlags flags, byte[] data, int offset)
        {
            if (nd.Data is ThreadData)
            {
                ThreadData td = (ThreadData)nd.Data;
                if (td.SetThreadStatus(nd.task, data, offset))
                {
                    if (td.State == ThreadData.ThreadState.Running)
                    { // remove all var refs to thread registers
                        RemoveVarRef(nd);
                    }

                }
                nd.LocalChanges = false;

            }
            RefreshNode(nd);
        }

        /// <summary>
        /// Requests a read for this node and its children inside one transaction, then raises
        /// NodeUpdated. Stack-frame block variables that only refer to another node return false
        /// without reading.
        /// </summary>
        public bool ReadNode()
        {
            if (DynamicNode && type == nodeType.VAR)
            {
                if (var.Type.Flags.HasFlag(VarType.VarFlags.BLOCK))
                {
                    if (AccessRef != null)
                    {
                        return false;
                    }
                }
            }
            ieData.StartTransaction();
            bool ret = ReadNode(this, false);
            Refresh();
            ieData.PerformTransaction();
            OnNodeUpdated(this);
            return ret;
        }

        /// <summary>
        /// Applies data received for a node, or for element start_idx of it; an unknown element
        /// index drops the data. Reference data is taken as a 4-byte pointer: ACCESS arrays are
        /// resolved and re-read, while ACCESS scalars are looked up and linked. Readable value
        /// types are stored as values.
        /// </summary>
        public static void UpdateNode(nodeData nd, VarFlags flags, int start_idx, uint elem_size, uint offset, byte[] data)
        {
            if (start_idx >= 0)
            {
                nodeData snd;
                if (nd.Elements != null && nd.Elements.TryGetValue(start_idx, out snd))
                {
                    nd = snd;
                }
                else
                {
                    return;
                }
            }
            if ((flags & VarFlags.REFERENCE) == VarFlags.REFERENCE)
            {
                if ((nd.type == nodeType.VAR || nd.type == nodeType.LARGE_ARRAY) && nd.Access)
                {
                    if (data == null || data.Length < 4)
                    {
                        return;
                    }
                    uint accessRef = BitConverter.ToUInt32(data, 0);
                    Console.WriteLine("ACCESS reference: {0:X4}", accessRef);
                    // A whole ACCESS array or large array is resolved element by element, then
                    // read through its targets. The node is redrawn whether or not resolution
                    // succeeded.
                    if (nd.var.IsArray)
                    {
                        if (nd.type == nodeType.LARGE_ARRAY || nd.index < 0)
                        {
                            if (ResolveAccessArrayReference(nd, accessRef))
                            {
                                nd.LastUpdate = DateTime.Now;
                                nd.ReadNode();
                            }
                            RefreshNode(nd);
                            OnNodeUpdated(nd);
                            return;
                        }
                    }
                    // FUB pointers are looked up as STRUCT references.
                    VarType dt = nd.var.Type;
                    if (dt == Core.VarType.FUB)
                    {
                        dt = Core.VarType.STRUCT;
                    }
                    accessRef = VarType.MakeRef(accessRef, dt);
                    // Lookup order is the task's address table with element search, then this
                    // node's blocks, then the program's blocks, then the owning thread. When
                    // nothing matches, AccessRef keeps its previous value.
                    if (nd.task != null)
                    {
                        nodeData nr = null;
                        if (GetVar(nd.task.Variables, accessRef, true, out nr))
                        {
                            nd.AccessRef = nr;
                        }
                        else
                        {
                            nr = nd.GetBlock(accessRef);
                            if (nr == null)
                            {
                                nr = nd.task.Program.GetBlock(accessRef);
                            }
                            if (nr == null)
                            {
                                nodeData th = GetThread(nd);
                                if (th != null && th.Data is ThreadData)
                                {
                                    ((ThreadData)th.Data).GetVar(accessRef, out nr);
                                }
                            }
                            if (nr != null)
                            {
                                nd.AccessRef = nr;
                            }
                        }
                        Console.WriteLine("\tReference found: ");
                        nd.LastUpdate = DateTime.Now;
                        RefreshNode(nd);
                        OnNodeUpdated(nd);
                        return;
                    }
                }
            }
            else if (nd.var.Type.Flags.HasFlag(VarType.VarFlags.INTEGER)
               || nd.var.Type.Flags.HasFlag(VarType.VarFlags.FLOAT)
               || nd.var.Type == VarType.BOOL
               || nd.var.Type == VarType.STRING
               || nd.var.Type == VarType.PTR)
            {
                // For a whole ARRAY_RW array, the bytes go into its ArrayData and each covered
                // element is refreshed from that buffer. With offset 8 and size 4 the first
                // element is 2, and the loop stops at the array end or the end of the data.
                if (nd.var.IsArray && nd.index < 0)
                {
                    if (nd.var.Type.Flags.HasFlag(VarType.VarFlags.ARRAY_RW))
                    {
                        UpdateNodeData(nd, data, 0, (int)offset, elem_size, flags);
                        int arr_start = (int)(offset / nd.var.size);
                        for (int i = 0; i + arr_start <= (nd.var.arr_high - nd.var.arr_low) && i < (data.Length / nd.var.size); i++)
                        {
                            if (nd.Elements != null && nd.Elements.TryGetValue(i + arr_start, out nodeData snd))
                            {
                                UpdateDerivedArrayNode(snd, flags);
                            }
                        }
                        OnNodeUpdated(nd);
                    }
                    else
                    {
                        // A whole array without ARRAY_RW only gets a timestamp; its elements carry
                        // their own data.
                        nd.LastUpdate = DateTime.Now;
                        OnNodeUpdated(nd);
                    }
                }
                else
                {
                    // A scalar or element is stored directly. An ARRAY_RW element is also copied
                    // into its owner's buffer with the user-change flag false, so it is not seen
                    // as a local edit.
                    UpdateNodeData(nd, data, 0, (int)offset, elem_size, flags);
                    OnNodeUpdated(nd);
                    if (nd.var.IsArray)
                    {
                        if (nd.var.Type.Flags.HasFlag(VarType.VarFlags.ARRAY_RW))
                        {
                            if (nd.Owner != null && nd.Owner.Data is ArrayData)
                            {
                                ((ArrayData)nd.Owner.Data).SetData(data, 0, nd.index * nd.var.size, (int)nd.var.size, false);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// FindVar turns an address inside an array into the array node plus a byte offset, which
        /// UpdateNode uses to pick elements.
        /// </summary>
        public static void UpdateVar(vmapTask task, uint dseg_ref, VarFlags flags, int start_idx, uint size, byte[] data)
        {
            if (!FindVar(task.Variables, dseg_ref, out nodeData nd, out uint offset))
            {
                return;
            }
            UpdateNode(nd, flags, start_idx, size, offset, data);
        }

        /// <summary>
        /// Thread lookup by address: element start_idx of a thread array uses dseg_ref plus twice
        /// the index, the key AddArray registers.
        /// </summary>
        public static nodeData GetThread(vmapTask task, uint dseg_ref, int start_idx)
        {
            uint thrRef = dseg_ref;
            if (start_idx >= 0)
            {
                thrRef += (uint)(start_idx * 2);
            }
            if (task.Threads.ContainsKey(thrRef))
            {
                return task.Threads[thrRef];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the thread node whose ThreadRef matches and holds ThreadData. Nodes with ThreadRef
        /// 0 have no thread, and the search is linear.
        /// </summary>
        public static nodeData GetThread(nodeData nd)
        {
            if (nd.ThreadRef != 0)
            {
                foreach (nodeData th in nd.task.Threads.Values)
                {
                    if (th.ThreadRef == nd.ThreadRef)
                    {
                        if (th.Data is ThreadData)
                        {
                            return th;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only FUB and THREAD references are handled, and the thread node found must have exactly
        /// this Ref and pass IsThread before the status is applied.
        /// </summary>
        public static void UpdateThreadStatus(vmapTask task, uint dseg_ref, ThreadFlags flags, int start_idx, byte[] data)
        {
            VarType.Types type = VarType.GetType(dseg_ref);
            switch (type)
            {
                case Core.VarType.Types.FUB:
                case Core.VarType.Types.THREAD:
                    {
                        Console.WriteLine("Update thread: {0:X}", dseg_ref);
                        nodeData nd = GetThread(task, dseg_ref, start_idx);
                        if (nd != null && nd.Ref == dseg_ref)
                        {

                            if (nd.IsThread)
                            {
                                Console.WriteLine("Update thread");
                                UpdateThreadStatus(nd, flags, data, 0);
                                OnNodeUpdated(nd);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Recursive read request. ACCESS arrays read either their pointer or their resolved
        /// targets. Readable value variables issue a read sized for a whole array, one element or a
        /// scalar. Containers recurse with skip_large true, so a large array is only read when
        /// requested directly; nested ones are marked skipped.
        /// </summary>
        private static bool ReadNode(nodeData nd, bool skip_large)
        {
            nd.readSkipped = false;
            // Without a target the pointer is read first. Once resolved, the target arrays are
            // read instead.
            if (nd.type == nodeType.LARGE_ARRAY && nd.Access && nd.var != null && nd.var.IsArray)
            {
                if (nd.AccessRef == null)
                {
                    return ReadAccessArrayPointer(nd);
                }
                if (!ResolveAccessArrayElements(nd))
                {
                    nd.readSkipped = true;
                    return false;
                }
                return ReadResolvedAccessArrayTargets(nd, skip_large);
            }
            else if (nd.type == nodeType.VAR && nd.Access && nd.var != null && nd.var.IsArray)
            {
                if (nd.index < 0)
                {
                    if (nd.AccessRef != null)
                    {
                        if (!ResolveAccessArrayElements(nd))
                        {
                            nd.readSkipped = true;
                            return false;
                        }
                        return ReadResolvedAccessArrayTargets(nd, skip_large);
                    }
                    else
                    {
                        return ReadAccessArrayPointer(nd);
                    }
                }

                // An ACCESS element reads its target. If it has none, the owner's resolution is
                // retried, and failing that the owner's pointer is read.
                if (nd.AccessRef != null)
                {
                    return ReadNode(nd.AccessRef, skip_large);
                }
                else if (nd.Owner != null)
                {
                    if (nd.Owner.AccessRef != null)
                    {
                        ResolveAccessArrayElements(nd.Owner);
                        if (nd.AccessRef != null)
                        {
                            return ReadNode(nd.AccessRef, skip_large);
                        }
                    }
                    return ReadAccessArrayPointer(nd.Owner);
                }
                else
                {
                    nd.readSkipped = true;
                    return false;
                }
            }
            else if (nd.type == nodeType.VAR && nd.var.Type.Flags.HasFlag(VarType.VarFlags.READABLE))
            {
                if (nd.var.Type.Flags.HasFlag(VarType.VarFlags.INTEGER)
                    || nd.var.Type.Flags.HasFlag(VarType.VarFlags.FLOAT)
                    || nd.var.Type == VarType.BOOL
                    || nd.var.Type == VarType.STRING
                    || nd.var.Type == VarType.PTR)
                {
                    if (nd.var.IsArray && nd.index < 0)
                    {
                        // A whole array asks for all its elements: a chunk with bounds 257..512
                        // requests 256 elements from position 0.
                        ieData.ReadVar(nd, 0, nd.arr_high - nd.arr_low + 1, nd.var.size);
                    }
                    else if (nd.var.IsArray)
                    {
                        ieData.ReadVar(nd, (int)(nd.index), 1, nd.var.size);
                    }
                    else
                    {
                        ieData.ReadVar(nd, 0, 0, nd.var.size);
                    }
                }
            }
            else if (nd.type == nodeType.VAR && nd.Access)
            {
                // Non-readable ACCESS scalars and elements are read with the extra true argument;
                // whole arrays are handled by the branch above.
                if (!nd.var.IsArray || nd.index >= 0)
                {
                    if (nd.var.IsArray)
                    {
                        ieData.ReadVar(nd, (int)(nd.index), 1, nd.var.size, true);
                    }
                    else
                    {
                        ieData.ReadVar(nd, 0, 0, nd.var.size, true);
                    }
                }
            }
            else if (nd.type == nodeType.LARGE_ARRAY)
            {
                if (skip_large)
                {
                    // The field is cleared directly instead of through the property, so the skip
                    // does not recompute parents.
                    nd.changedSinceLast = false;
                    nd.readSkipped = true;
                    nd.Refresh();
                }
                else
                {
                    if (nd.codeNode != null)
                    {
                        foreach (CodeNode node in nd.codeNode.Nodes)
                        {
                            if (node.Node != null)
                            {
                                ReadNode(node.Node, true);
                            }
                        }
                    }
                    nd.LastUpdate = DateTime.Now;
                }
            }
            else
            {
                if (nd.codeNode != null)
                {
                    foreach (CodeNode node in nd.codeNode.Nodes)
                    {
                        if (node.Node != null)
                        {
                            ReadNode(node.Node, true);
                        }
                    }

                }
                // Containers take the read time once their children's reads have been requested.
                nd.LastUpdate = DateTime.Now;
            }
            return true;
        }

        public void WriteNode()
        {
            WriteNode(this);
        }

        /// <summary>
        /// Sends a variable's value to the target. ACCESS arrays write into the node they point at.
        /// Other writable nodes write a whole ARRAY_RW array in one request, a whole plain array
        /// element by element inside one write batch, or a single element or scalar.
        /// </summary>
        private static void WriteNode(nodeData nd)
        {
            if (nd == null)
            {
                return;
            }
            if (nd.type != nodeType.VAR)
            {
                return;
            }
            if (nd.Access && nd.var != null && nd.var.IsArray)
            {
                nodeData ar = nd.AccessRef;
                if (ar == null || nd.Data == null)
                {
                    return;
                }
                byte[] data = nd.Data.GetData();

                if (nd.index < 0)
                {
                    if (ar.var != null && ar.var.IsArray)
                    {
                        if (ar.var.Type.Flags.HasFlag(VarType.VarFlags.ARRAY_RW))
                        {
                            // A whole ACCESS array writes at its AccessOffset into the target,
                            // only when the target is an ARRAY_RW array. This path returns without
                            // a redraw.
                            ieData.WriteVar(ar, nd.AccessOffset, 0, nd.arr_high - nd.arr_low + 1, ar.var.size, data);
                            nd.Written();
                        }
                    }
                    return;
                }
                else if (ar.var != null && ar.var.IsArray && ar.index >= 0)
                {
                    ieData.WriteVar(ar, 0, (int)ar.index, 1, ar.var.size, data);
                }
                else
                {
                    ieData.WriteVar(ar, 0, 0, 0, (uint)data.Length, data);
                }
                nd.Written();
                nd.Refresh();
            }
            else
            {
                if (nd.var.Type.Flags.HasFlag(VarType.VarFlags.WRITEABLE) && nd.Data != null)
                {
                    if (nd.var.IsArray)
                    {
                        if (nd.index < 0)
                        {
                            if (nd.var.Type.Flags.HasFlag(VarType.VarFlags.ARRAY_RW))
                            {
                                byte[] data = nd.Data.GetData();
                                ieData.WriteVar(nd, 0, 0, nd.arr_high - nd.arr_low + 1, nd.var.size, data);
                                nd.Written();
                            }
                            else
                            {
                                // Elements are fetched by keys 0 to Count-1, which relies on
                                // AddArray filling contiguous keys.
                                ieData.StartWrite();
                                for (int i = 0; i < nd.Elements.Count; i++)
                                {
                                    byte[] data = nd.Elements[i].Data.GetData();
                                    ieData.WriteVar(nd, 0, i, 1, (uint)data.Length, data);
                                    nd.Elements[i].Written();
                                    nd.Elements[i].Refresh();
                                }
                                ieData.PerformWrite();
                            }
                        }
                        else
                        {
                            if (nd.var.Type.Flags.HasFlag(VarType.VarFlags.ARRAY_RW))
                            {
                                ieData.WriteVar(nd, 0, (int)nd.index, 1, nd.var.size, nd.Data.GetData());
                                nd.Written();
                            }
                            else
                            {
                                byte[] data = nd.Data.GetData();
                                ieData.WriteVar(nd, 0, (int)nd.index, 1, (uint)data.Length, data);
                                nd.Written();
                            }
                        }
                    }
                    else
                    {
                        byte[] data = nd.Data.GetData();
                        ieData.WriteVar(nd, 0, 0, 0, (uint)data.Length, data);
                        nd.Written();
                    }
                    nd.Refresh();
                }

            }
        }


        /// <summary>
        /// Applies a thread's call stack. When no thread is registered at the address, the program
        /// node is used if its Ref matches. The thread reference is stored after SetCallStack has
        /// run.
        /// </summary>
        public static void UpdateCallStack(vmapTask task, uint dseg_ref, int start_idx, uint thr_ref, List<(uint, uint)> stack)
        {
            nodeData nd = GetThread(task, dseg_ref, start_idx);
            if (nd == null)
            {
                if (task.Program != null)
                {
                    if (task.Program.Ref == dseg_ref)
                    {
                        nd = task.Program;
                    }
                }
            }
            if (nd == null)
            {
                return;
            }
            if (nd.IsThread)
            {
                if (nd.Data != null)
                {
                    if (nd.Data is ThreadData)
                    {
                        ThreadData td = (ThreadData)nd.Data;
                        DateTime dt0 = DateTime.Now;
                        td.SetCallStack(nd, thr_ref, stack, task.entries);
                        DateTime dt1 = DateTime.Now;
                        nd.ThreadRef = thr_ref;
                        OnNodeUpdated(nd);
                        Console.WriteLine("setCallStack: {0} ms", (dt1 - dt0).TotalMilliseconds);
                    }
                }
            }
        }

        /// <summary>
        /// Searches this node's registered blocks by address.
        /// </summary>
        public nodeData GetBlock(uint v_ref)
        {
            if (Blocks != null)
            {
                return GetBlock(Blocks, v_ref);
            }
            return null;
        }

        /// <summary>
        /// Returns the first match in list order. For array blocks the element at that address is
        /// returned before the array itself is compared.
        /// </summary>
        private static nodeData GetBlock(List<nodeData> blocks, uint v_ref)
        {


            foreach (nodeData nd in blocks)
            {
                if (nd.var != null)
                {
                    if (nd.var.IsArray)
                    {
                        nodeData ar_nd = nd.GetElementData(v_ref);
                        if (ar_nd != null)
                        {
                            return ar_nd;
                        }
                    }
                }
                if (nd.Ref == v_ref)
                {
                    return nd;
                }

            }
            return null;
        }

        /// <summary>
        /// Exact address lookup first. With deep set, the table is scanned for an array containing
        /// the address, returning the element, or for a node with that Ref.
        /// </summary>
        private static bool GetVar(Dictionary<uint, nodeData> vars, uint v_ref, bool deep, out nodeData node)
        {

            if (vars.ContainsKey(v_ref))
            {
                node = vars[v_ref];
                return true;
            }

            if (!deep)
            {
                node = null;
                return false;
            }

            foreach (nodeData nd in vars.Values)
            {
                if (nd.var != null)
                {
                    if (nd.var.IsArray)
                    {
                        nodeData ar_nd = nd.GetElementData(v_ref);
                        if (ar_nd != null)
                        {
                            node = ar_nd;
                            return true;
                        }
                    }
                }
                if (nd.Ref == v_ref)
                {
                    node = nd;
                    return true;
                }

            }

            node = null;
            return false;
        }

        /// <summary>
        /// Climbs from an element through Owner to the node holding the whole array. For a chunk
        /// element this stops at the chunk, which has index -1. null and non-array nodes give
        /// false.
        /// </summary>
        private static bool GetArrayContainer(nodeData candidate, out nodeData arrayNode)
        {
            while (candidate != null && candidate.var != null && candidate.var.IsArray && candidate.index >= 0 && candidate.Owner != null)
            {
                candidate = candidate.Owner;
            }
            if (candidate != null && candidate.var != null && candidate.var.IsArray && candidate.index < 0)
            {
                arrayNode = candidate;
                return true;
            }
            arrayNode = null;
            return false;
        }

        /// <summary>
        /// Finds the array node holding an address, either through an exact entry or by scanning
        /// for a range that contains it.
        /// </summary>
        private static bool GetArrayVar(Dictionary<uint, nodeData> vars, uint v_ref, out nodeData node)
        {
            node = null;
            if (vars == null)
            {
                return false;
            }

            if (vars.TryGetValue(v_ref, out nodeData nd) && GetArrayContainer(nd, out node))
            {
                return true;
            }

            foreach (nodeData candidate in vars.Values)
            {
                if (GetArrayContainer(candidate, out nodeData arrayNode) && v_ref >= arrayNode.Ref && v_ref < arrayNode.Ref + (1 + arrayNode.arr_high - arrayNode.arr_low) * arrayNode.var.size)
                {
                    node = arrayNode;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A large ACCESS array is handled through its chunk nodes; any other array is its own
        /// single segment.
        /// </summary>
        private static List<nodeData> GetAccessArraySegments(nodeData accessArray)
        {
            List<nodeData> segments = new List<nodeData>();
            if (accessArray == null)
            {
                return segments;
            }

            if (accessArray.type == nodeType.LARGE_ARRAY)
            {
                if (accessArray.codeNode != null)
                {
                    foreach (CodeNode child in accessArray.codeNode.Nodes)
                    {
                        if (child.Node != null && child.Node.type == nodeType.VAR)
                        {
                            segments.Add(child.Node);
                        }
                    }
                }
            }
            else
            {
                segments.Add(accessArray);
            }

            return segments;
        }

        /// <summary>
        /// Looks up the array holding an address, typed as the context variable. The task's table
        /// is searched first, then the owning thread. offset is the distance from the array's
        /// start.
        /// </summary>
        private static bool TryGetArrayAtAddress(nodeData context, uint address, out nodeData arrayRef, out uint offset)
        {
            arrayRef = null;
            offset = 0;
            if (context == null || context.task == null || context.var == null)
            {
                return false;
            }

            uint lookupRef = VarType.MakeRef(address, context.var.Type);
            if (GetArrayVar(context.task.Variables, lookupRef, out arrayRef))
            {
                offset = address - VarType.GetAddr(arrayRef.Ref);
                return true;
            }

            nodeData th_nd = GetThread(context);
            if (th_nd != null && th_nd.Data is ThreadData)
            {
                return ((ThreadData)th_nd.Data).GetArrayVar(lookupRef, out arrayRef, out offset);
            }

            return false;
        }

        /// <summary>
        /// Clears the reference of a segment and of every element in it.
        /// </summary>
        private static void ClearAccessArraySegment(nodeData accessArray)
        {
            if (accessArray == null)
            {
                return;
            }

            accessArray.AccessRef = null;
            accessArray.AccessOffset = 0;
            if (accessArray.Elements != null)
            {
                foreach (nodeData child in accessArray.Elements.Values)
                {
                    child.AccessRef = null;
                    child.AccessOffset = 0;
                }
            }
        }

        /// <summary>
        /// Links each element of an ACCESS segment to the target element at its address. With a
        /// first address of 0x500 and size 4, element 2 maps to 0x508. The segment keeps its own
        /// target even when some elements do not resolve; false then reports the partial result.
        /// </summary>
        private static bool ResolveAccessArraySegment(nodeData accessArray, uint firstElementAddress)
        {
            if (accessArray == null || accessArray.var == null || accessArray.var.size == 0 || accessArray.Elements == null)
            {
                return false;
            }

            if (!TryGetArrayAtAddress(accessArray, firstElementAddress, out nodeData targetArray, out uint targetOffset))
            {
                ClearAccessArraySegment(accessArray);
                return false;
            }

            accessArray.AccessRef = targetArray;
            accessArray.AccessOffset = (int)targetOffset;
            bool allResolved = true;

            foreach (KeyValuePair<int, nodeData> element in accessArray.Elements)
            {
                uint elementAddress = firstElementAddress + (uint)(element.Key * accessArray.var.size);
                nodeData startArray = null;
                uint startOffset = 0;
                nodeData elementData = null;

                if (TryGetArrayAtAddress(accessArray, elementAddress, out startArray, out startOffset) && startArray.Elements != null)
                {
                    uint elementRef = VarType.MakeRef(elementAddress, accessArray.var.Type);
                    elementData = startArray.GetElementData(elementRef);
                }

                element.Value.AccessRef = elementData;
                element.Value.AccessOffset = 0;
                if (elementData == null)
                {
                    allResolved = false;
                }
            }

            return allResolved;
        }

        /// <summary>
        /// Re-resolves from the current target plus offset. A chunk of a large ACCESS array
        /// resolves through its large array so all chunks stay consistent. A missing target or
        /// negative offset gives false.
        /// </summary>
        private static bool ResolveAccessArrayElements(nodeData accessArray)
        {
            if (accessArray == null)
            {
                return false;
            }

            nodeData resolveRoot = accessArray;
            if (accessArray.Parent != null && accessArray.Parent.type == nodeType.LARGE_ARRAY && accessArray.Parent.Access)
            {
                resolveRoot = accessArray.Parent;
            }
            if (resolveRoot.AccessRef == null || resolveRoot.AccessOffset < 0)
            {
                return false;
            }

            // The high bit of the target's Ref, which the code names globalBit, is kept and added
            // back onto the computed address.
            uint globalBit = resolveRoot.AccessRef.Ref & 0x80000000;
            uint accessRef = VarType.GetAddr(resolveRoot.AccessRef.Ref) + (uint)resolveRoot.AccessOffset + globalBit;

            return ResolveAccessArrayReference(resolveRoot, accessRef);
        }

        /// <summary>
        /// Collects the distinct target arrays of all segments, so each is read once. Returns false
        /// when there are none or when any read fails.
        /// </summary>
        private static bool ReadResolvedAccessArrayTargets(nodeData accessArray, bool skipLarge)
        {
            HashSet<nodeData> targets = new HashSet<nodeData>();
            foreach (nodeData segment in GetAccessArraySegments(accessArray))
            {
                if (segment.Elements != null)
                {
                    foreach (nodeData child in segment.Elements.Values)
                    {
                        if (GetArrayContainer(child.AccessRef, out nodeData target))
                        {
                            targets.Add(target);
                        }
                    }
                }
                if (GetArrayContainer(segment.AccessRef, out nodeData directTarget))
                {
                    targets.Add(directTarget);
                }
            }

            bool hasTargets = false;
            bool allRead = true;
            foreach (nodeData target in targets)
            {
                hasTargets = true;
                allRead &= ReadNode(target, skipLarge);
            }
            return hasTargets && allRead;
        }

        /// <summary>
        /// Requests the pointer value of an ACCESS array from its AccessPointerRef; a chunk under a
        /// large ACCESS array reads through the large array. Reference results of that kind are
        /// resolved in UpdateNode's REFERENCE branch.
        /// </summary>
        private static bool ReadAccessArrayPointer(nodeData nd)
        {
            if (nd == null || nd.var == null || !nd.var.IsArray)
            {
                return false;
            }

            nodeData readRoot = nd;
            if (nd.Parent != null && nd.Parent.type == nodeType.LARGE_ARRAY && nd.Parent.Access)
            {
                readRoot = nd.Parent;
            }

            return ieData.ReadVarRef(readRoot.task, readRoot.ThreadRef, readRoot.AccessPointerRef, true, 0, 0, 0, false);
        }

        /// <summary>
        /// Resolves an ACCESS array from a pointer value. A large array first takes the target
        /// array at that address, then each segment resolves from the pointer plus its
        /// AccessElementOffset. With pointer 0x1000, a chunk starting at 256 and size 4 resolves
        /// from 0x1400.
        /// </summary>
        private static bool ResolveAccessArrayReference(nodeData nd, uint accessRef)
        {
            if (nd == null || nd.task == null || nd.var == null || !nd.var.IsArray)
            {
                return false;
            }

            bool allResolved = true;
            if (nd.type == nodeType.LARGE_ARRAY)
            {
                if (TryGetArrayAtAddress(nd, accessRef, out nodeData startArray, out uint startOffset))
                {
                    nd.AccessRef = startArray;
                    nd.AccessOffset = (int)startOffset;
                }
                else
                {
                    nd.AccessRef = null;
                    nd.AccessOffset = 0;
                    allResolved = false;
                }
            }

            List<nodeData> segments = GetAccessArraySegments(nd);
            if (segments.Count == 0)
            {
                return false;
            }

            foreach (nodeData segment in segments)
            {
                uint segmentFirstElementAddress = accessRef + segment.AccessElementOffset;
                if (!ResolveAccessArraySegment(segment, segmentFirstElementAddress))
                {
                    allResolved = false;
                }
            }

            return allResolved;
        }

        /// <summary>
        /// Maps an address to a registered node and byte offset. An exact match gives offset 0.
        /// Otherwise a non-ACCESS array whose span contains it is used: Ref 0x100 with 10 elements
        /// of 4 bytes covers up to 0x127, so 0x10C yields offset 12.
        /// </summary>
        public static bool FindVar(Dictionary<uint, nodeData> list, uint vref, out nodeData node, out uint offset)
        {
            if (list.ContainsKey(vref))
            {
                node = list[vref];
                offset = 0;
                return true;
            }
            foreach (nodeData nd in list.Values)
            {
                if (nd.var.IsArray)
                {
                    if (!nd.Access && nd.Ref < vref && vref < nd.Ref + ((1 + nd.arr_high - nd.arr_low) * nd.var.size))
                    {
                        offset = vref - nd.Ref;
                        node = nd;
                        return true;
                    }
                }
            }
            node = null;
            offset = 0;
            return false;
        }

        /// <summary>
        /// Builds a node for a stack-frame variable. Block types first look up the matching static
        /// block in the frame's or the task's block list and take its ASYNC_FUB type and array
        /// shape. The variable then becomes an array, large array or scalar node linked to its
        /// static counterpart through GlobalRef.
        /// </summary>
        public static nodeData CreateDynVarNode(nodeData parent, vmapTask task, StackFrame fr, VarData vd, Font baseFont)
        {
            nodeData nd = null;
            if (!vd.Access)
            {
                if (vd.Type == VarType.FUB || vd.Type == VarType.ASYNC_FUB || vd.Type == VarType.STRUCT || vd.Type == VarType.THREAD)
                {
                    List<nodeData> searchList = task.Blocks;
                    if (fr.NodeRef != null)
                        searchList = fr.NodeRef.Blocks;
                    // The static block is found by frame base plus the variable's segment
                    // reference.
                    nd = GetBlock(searchList, vd.vmapVar.dseg_ref + fr.stack_ref);
                    if (nd != null)
                    {
                        if (vd.Type == VarType.FUB)
                        {
                            if (nd.var != null)
                            { // ACCESS call
                                if (nd.var.Type == VarType.ASYNC_FUB)
                                {
                                    vd.ChangeType(VarType.ASYNC_FUB);
                                }
                            }
                        }
                        if (nd.var != null)
                        {
                            if (nd.var.IsArray && nd.var.Type.Flags.HasFlag(VarType.VarFlags.BLOCK))
                            {
                                vd.vmapVar.IsArray = true;
                                vd.vmapVar.arr_high = nd.var.arr_high;
                                vd.vmapVar.arr_low = nd.var.arr_low;
                                vd.vmapVar.size = nd.var.size;
                                // When the match is an element, the link moves to its array, or to
                                // the large array when the element sits in a chunk.
                                if (nd.Elements == null)
                                {
                                    if (nd.Parent.arr_type == arrayType.SUBARRAY)
                                    {
                                        nd = nd.Parent.Parent;
                                    }
                                    else
                                    {
                                        nd = nd.Parent;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            VmapVar var = vd.vmapVar;

            int imgVal = ImgMap.VAL;
            if (var.Type == VarType.FUB)
            {
                imgVal = ImgMap.FB;
            }
            if (var.Type == VarType.ASYNC_FUB)
            {
                imgVal = ImgMap.FB;
            }
            if (var.Type == VarType.STRUCT)
            {
                imgVal = ImgMap.SB;
            }
            if (var.Type == VarType.THREAD)
            {
                imgVal = ImgMap.THREAD;
            }

            string dtype;

            if (var.Type.Flags.HasFlag(VarType.VarFlags.BLOCK) && var.block != null)
            {
                dtype = string.Format("{0} ({1})", var.Type.ToString(), var.block.tname);
            }
            else
            {
                dtype = string.Format("{0}", var.Type.ToString());
            }

            if (vd.Access)
            {
                // ACCESS variables are sized by their type instead of the frame's variable size.
                var.size = var.Type.Size;
            }

            nodeData block_nd;
            // EMPTY_BLOCK variables reuse the block found above; others get the node at the same
            // address in the task table, or null.
            if (var.Type.Flags.HasFlag(VarType.VarFlags.EMPTY_BLOCK))
            {
                block_nd = nd;
            }
            else
            {
                GetVar(task.Variables, vd.vmapVar.dseg_ref + fr.stack_ref, true, out block_nd);

            }
            if (vd.Access)
            {
                if (!var.IsArray)
                {
                    dtype = "ACCESS " + dtype;
                }
            }
            if (var.IsArray)
            {
                uint len = var.ArrayElementCount;
                if (len <= MAX_ARR_SIZE)
                {
                    // nd is passed so each block element can link to the matching element of the
                    // static array.
                    nodeData ar_nd = AddArray(parent, task, fr, var, imgVal, dtype, 0, 0, 0, baseFont, nd, vd.Access);

                    ar_nd.GlobalRef = block_nd;

                    return ar_nd;
                }
                else
                {
                    nodeData largeArray = new nodeData(parent, nodeType.LARGE_ARRAY, task, fr, var, var.arr_low, 0);
                    largeArray.DynamicNode = true;
                    largeArray.Access = vd.Access;
                    if (vd.Access)
                    {
                        // The pointer address is the frame base plus the variable's segment
                        // reference; chunks start from element 0.
                        largeArray.AccessPointerRef = fr.stack_ref + var.dseg_ref;
                        largeArray.AccessElementOffset = 0;
                    }

                    if (nd == null)
                    {
                        if (GetVar(task.Variables, var.dseg_ref + fr.stack_ref, true, out nodeData gr))
                        {
                            if (gr.arr_type == arrayType.SUBARRAY)
                            {
                                gr = gr.Parent;
                            }
                            largeArray.GlobalRef = gr;
                        }
                    }
                    else
                    {
                        largeArray.GlobalRef = block_nd;
                    }

                    CreateNode(parent, var.name, string.Format("{0} [{1}] OF {2}", vd.Access ? "ACCESS ARRAY" : "ARRAY", var.GetArrayBoundsString(), dtype), ImgMap.ARRAY, largeArray, baseFont);
                    // Chunks are only built when the type is readable; otherwise the large array
                    // stays without children.
                    if (var.Type.Flags.HasFlag(VarType.VarFlags.READABLE))
                    {
                        uint max_size = MAX_ARR_SIZE;
                        if (var.IsArray2D)
                        {
                            uint width = var.arr_high2 - var.arr_low2 + 1;
                            if (width < MAX_ARR_SIZE)
                            {
                                max_size = MAX_ARR_SIZE / width * width;
                            }
                        }
                        for (uint start = 0; start < len; start += max_size)
                        {
                            nodeData sub_node = AddArray(largeArray, task, fr, var, imgVal, dtype, 0, start, (start + max_size > len ? len - start : max_size), baseFont, null, vd.Access);

                            Console.WriteLine("Create Add {0:X8}: {1} {2} {3}..{4} {5}", sub_node.Ref, sub_node.GetCompactTitle(), var.name, var.arr_low, var.arr_high, 0);
                            largeArray.codeNode.Nodes.Add(sub_node.codeNode);
                        }
                    }
                    return largeArray;
                }
            }
            else
            {
                // Scalars get a fresh value holder and are linked to the node found at the same
                // address.
                nodeData newNode = new nodeData(parent, nodeType.VAR, task, fr, var, -1, 0);
                newNode.Data = VmpDataType.CreateData(var.Type);
                newNode.GlobalRef = block_nd;
                if (vd.Access)
                {
                    newNode.Access = true;
                }

                CreateNode(parent, var.name, dtype, imgVal, newNode, baseFont);

                return newNode;
            }
        }

        /// <summary>
        /// Attaches a finished sector or program node to the parent's tree node.
        /// </summary>
        private static void NodeDataAddNode(nodeData parent, nodeData nd)
        {
            parent.codeNode.Nodes.Add(nd.codeNode);
        }

        /// <summary>
        /// Builds one root per task: the task node, its global variables, and a program node set up
        /// as a thread with its own variables. The data channel is prepared and the root added to
        /// the model. Once all tasks are done, the visible tree is walked to expand the default
        /// nodes.
        /// </summary>
        public static void PopulateTree(TreeViewAdv codeTree, CodeTreeModel model, vmapTask[] tasks)
        {
            foreach (vmapTask task in tasks)
            {
                task.taskNode = CreateNode(null, string.Format("{0} ({1})", task.name, task.img.vpxname), null, ImgMap.TASK, new nodeData(nodeType.TASK, task), codeTree.Font);
                Console.WriteLine("Task node: {0}", task.name);
                if (task.img.global != null)
                {
                    AddNodes(task.taskNode, task, task.img.global, 0, codeTree.Font);
                }


                if (task.img.program != null)
                {
                    nodeData nd = new nodeData(nodeType.PROGRAM);
                    nd.task = task;
                    // The program gets a thread-typed address at 0 and a synthetic variable so
                    // thread lookups and IsThread treat it like a thread.
                    nd.Ref = VarType.MakeRef(0, VarType.THREAD);
                    nd.Data = new ThreadData();
                    nd.var = new VmapVar();
                    nd.var.Type = VarType.THREAD;
                    nd.var.dseg_ref = nd.Ref;
                    nd.Name = task.img.program.tname;

                    CreateNode(task.taskNode, nd.Name, "PROGRAM", ImgMap.PROGRAM, nd, codeTree.Font);

                    nd.Data = new ThreadData();

                    task.Program = nd;
                    // Registered by its Ref, which UpdateCallStack and UpdateThreadStatus use as
                    // the program's thread key.
                    task.Threads.Add(nd.Ref, nd);
                    AddNodes(nd, task, task.img.program, 0, codeTree.Font);

                    NodeDataAddNode(task.taskNode, nd);
                }
                ieData.PrepareData(task);
                if (task.taskNode.codeNode != null)
                {
                    model.Nodes.Add(task.taskNode.codeNode);
                }
            }

            InitCodeNodes(codeTree.Root);
        }

        /// <summary>
        /// Stores each visible tree node on its CodeNode. Tasks, programs, sectors, top-level nodes
        /// and nodes marked expanded are expanded, then the walk continues through all children.
        /// </summary>
        public static void InitCodeNodes(Aga.Controls.Tree.TreeNodeAdv node)
        {
            if (node == null)
            {
                return;
            }

            if (node.Tag is CodeNode)
            {
                CodeNode cn = (CodeNode)node.Tag;
                cn.Tna = node;
                nodeData nd = cn.Node;
                if (nd.type == nodeType.TASK || nd.type == nodeType.PROGRAM || nd.type == nodeType.SECTOR || cn.Level == 0 || cn.Expanded)
                {
                    node.Expand();
                }
            }
            foreach (TreeNodeAdv child in node.Children)
            {
                InitCodeNodes(child);
            }
        }

        /// <summary>
        /// Walks the CodeNode hierarchy and expands tasks, programs and sectors through their
        /// stored tree node; nodes without one are skipped.
        /// </summary>
        private static void InitCodeNodes(TreeViewAdv tree, System.Collections.ObjectModel.Collection<CodeNode> nodes)
        {
            if (nodes == null || nodes.Count == 0)
            {
                return;
            }

            foreach (CodeNode cn in nodes)
            {
                if (cn != null)
                {
                    CodeNode child = cn;
                    nodeData nd = child.Node;
                    if (nd.type == nodeType.TASK || nd.type == nodeType.PROGRAM || nd.type == nodeType.SECTOR)
                    {
                        if (child.Tna != null)
                        {
                            child.Tna.Expand();
                        }
                    }
                }
                InitCodeNodes(tree, cn.Nodes);
            }
        }
    }
}
