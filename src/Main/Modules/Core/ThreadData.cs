/*
 * Tracks one thread's execution state read from raw status bytes, together with its call stack
 * turned into a tree of CodeNode entries whose variables can be found by reference.
 * SetThreadStatus(task, data, offset) decodes a status record into a ThreadState, a paused bit,
 * EIP, xcall code or module-call name and the current stack entry. SetCallStack builds StackFrame
 * objects, clears the variable map and then calls PopulateThread, which builds one node per frame
 * through CreateStackCodeNode and registers each variable node with AddVars. GetVar, GetArrayVar
 * and UpdateStack later look up variables in that map by reference, and the string methods format
 * the state for display.
 */
using Main;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Main.Modules.Core
{
    public class ThreadData : VmpDataType
    {
        /// <summary>
        /// Fixed set of shared instances, one per state id, each pairing a display name with
        /// capability flags; the constructor is private, so code elsewhere compares states by
        /// reference (==) against these fields.
        /// </summary>
        public class ThreadState
        {
            [Flags]
            private enum ThreadStateFlags : int {
                None = 0,
                Error = (1 << 0),
                Stopped = (1 << 1),
                Running = (1 << 2),
                CanStart = (1 << 3),
                CanStop = (1 << 4),
            }

            /// <summary>
            /// Illegal and Unknown carry the Error flag, so HasError is true for them alone.
            /// </summary>
            public static ThreadState Illegal = new ThreadState(
                ThreadStateEnum.Illegal, "Invalid", ThreadStateFlags.Error);

            public static ThreadState Terminated = new ThreadState(
                ThreadStateEnum.Terminated, "Terminated", ThreadStateFlags.None);

            public static ThreadState NotStarted = new ThreadState(
                ThreadStateEnum.NotStarted, "Not started", ThreadStateFlags.None);

            /// <summary>
            /// Running, Blocked, Xcall and Mcall all carry Running|CanStop, so IsRunning is true
            /// for each of them and callers that need to tell them apart must compare the instance
            /// itself.
            /// </summary>
            public static ThreadState Running = new ThreadState(
                ThreadStateEnum.Running, "Running", ThreadStateFlags.Running | ThreadStateFlags.CanStop);

            public static ThreadState Blocked = new ThreadState(
                ThreadStateEnum.BLocked, "Blocked", ThreadStateFlags.Running | ThreadStateFlags.CanStop);

            public static ThreadState Xcall = new ThreadState(
                ThreadStateEnum.Xcall, "Xcall", ThreadStateFlags.Running | ThreadStateFlags.CanStop);

            public static ThreadState Mcall = new ThreadState(
                ThreadStateEnum.Mcall, "Mcall", ThreadStateFlags.Running | ThreadStateFlags.CanStop);

            /// <summary>
            /// Faulted has Stopped but not CanStart, so IsStopped is true while CanStart stays
            /// false.
            /// </summary>
            public static ThreadState Faulted = new ThreadState(
                ThreadStateEnum.Fault, "Faulted", ThreadStateFlags.Stopped);

            /// <summary>
            /// Shown as "Paused"; this is the only state with CanStart.
            /// </summary>
            public static ThreadState Stopped = new ThreadState(
                ThreadStateEnum.Stopped, "Paused", ThreadStateFlags.Stopped | ThreadStateFlags.CanStart);

            public static ThreadState Unknown = new ThreadState(
                ThreadStateEnum.Unknown, "Unknown", ThreadStateFlags.Error);

            public readonly int Id;
            public readonly string Name;
            readonly ThreadStateFlags Flags;
            public bool CanStart { get { return Flags.HasFlag(ThreadStateFlags.CanStart); } }
            public bool CanStop { get { return Flags.HasFlag(ThreadStateFlags.CanStop); } }
            public bool IsRunning { get { return Flags.HasFlag(ThreadStateFlags.Running); } }
            public bool IsStopped { get { return Flags.HasFlag(ThreadStateFlags.Stopped); } }
            public bool HasError { get { return Flags.HasFlag(ThreadStateFlags.Error); } }

            ThreadState(ThreadStateEnum id, string name, ThreadStateFlags flags)
            {
                Id = (int)id; Name = name; Flags = flags;
            }

            public override string ToString() {
                return Name;
            }

            /// <summary>
            /// Maps a raw status id to its shared instance, e.g. 5 returns Xcall; any id outside
            /// 0..8, such as -1 or 9, returns Unknown.
            /// </summary>
            public static ThreadState FromId(int id)
            {
                switch (id) {
                    case (int)ThreadStateEnum.Illegal: return Illegal;
                    case (int)ThreadStateEnum.Terminated: return Terminated;
                    case (int)ThreadStateEnum.NotStarted: return NotStarted;
                    case (int)ThreadStateEnum.Running: return Running;
                    case (int)ThreadStateEnum.BLocked: return Blocked;
                    case (int)ThreadStateEnum.Xcall: return Xcall;
                    case (int)ThreadStateEnum.Mcall: return Mcall;
                    case (int)ThreadStateEnum.Fault: return Faulted;
                    case (int)ThreadStateEnum.Stopped: return Stopped;
                    default: return Unknown;
                }
            }
        }

        /// <summary>
        /// Numeric ids of the status field decoded from the thread status record;
        /// ThreadState.FromId switches on these values.
        /// </summary>
        private enum ThreadStateEnum : int {
            Unknown = -1,
            Illegal = 0,
            Terminated = 1,
            NotStarted = 2,
            Running = 3,
            BLocked = 4,
            Xcall = 5,
            Mcall = 6,
            Fault = 7,
            Stopped = 8,
        }

        /// <summary>
        /// The setter fires a change when the value differs or when the data is not yet Valid, so
        /// the first assignment fires even if it equals the current -1; it also marks the change as
        /// user-made.
        /// </summary>
        public int Status {
            get {
                return status;
            }

            set {
                if (!Valid || status != value) {
                    UserChanged = true;
                    status = value;
                    Valid = true;
                    OnValuechanged();
                }
            }
        }

        /// <summary>
        /// -1 matches the Unknown id, the value before any status has been read.
        /// </summary>
        private int status = -1;

        private ThreadState state = ThreadState.Unknown;

        public ThreadState State {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        private bool stopPending;

        public bool StopPending {
            get {
                return stopPending;
            }

            set {
                this.stopPending = value;
            }
        }

        private bool stopped;

        public bool Stopped {
            get {
                return stopped;
            }
        }

        private uint xcall;

        private stackEntry stack_entry;
        private String mcall_name = ""; // The trailing zero must be stripped!

        /// <summary>
        /// Keyed by variable reference (or access-pointer reference for large arrays); rebuilt by
        /// SetCallStack, which clears it before repopulating.
        /// </summary>
        private Dictionary<uint, nodeData> Vars = new Dictionary<uint, nodeData>();
        public nodeData.VarRefList varRefList = new nodeData.VarRefList();

        /// <summary>
        /// Type instances of FUB or THREAD are skipped unless they are the access node. Large
        /// arrays register only their access node under AccessPointerRef; their other nodes recurse
        /// into children instead. Every other node goes in under Ref. Dictionary.Add throws on a
        /// duplicate key, which is why the map is cleared before each rebuild.
        /// </summary>
        public void AddVars(nodeData var) {
            if(var.var.Type == VarType.FUB || var.var.Type == VarType.THREAD) {
                if(!var.Access ) {
                    // Skip adding node for type instance - use the one in the global group instead.
                    return;
                }
            }

            if(var.var.IsArray && var.type == nodeData.nodeType.LARGE_ARRAY) {
                // Large arrays should only be added with their access node
                if(var.Access) {
                    Vars.Add(var.AccessPointerRef, var);
                } else {
                    // add children
                    foreach(CodeNode sub in var.codeNode.Nodes) {
                        if(sub.Node != null) AddVars(sub.Node);    
                    }   
                }
            } else {
                Vars.Add(var.Ref, var);
            }
        }

        /// <summary>
        /// FindVar returns the containing node and a byte offset into it; a nonzero offset is
        /// turned into an element index by dividing by the element size, e.g. offset 8 with size 4
        /// yields Elements[2], while offset 0 returns the found node itself.
        /// </summary>
        public bool GetVar(uint key, out nodeData var) {
            // If its an array, seach for base ref instead (then calculate offset to element) 
            if(nodeData.FindVar(Vars, key, out var, out uint offset)) {
                if(offset > 0) {
                    var = var.Elements[(int)offset / var.var.size];
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike GetVar, returns the containing node and the raw byte offset without resolving an
        /// element.
        /// </summary>
        public bool GetArrayVar(uint key, out nodeData var, out uint offset) {
            return nodeData.FindVar(Vars, key, out var, out offset);
        }

        /// <summary>
        /// UInt32.MaxValue marks an EIP that was not read from a status record; the manual
        /// SetThreadStatus puts it back.
        /// </summary>
        uint EIP = UInt32.MaxValue;
        CodeNode[] codeTreeNodes;

        public CodeNode[] CodeTreeNodes {
            get {
                return codeTreeNodes;
            }
        }

        public DateTime CodeTreeDate {
            get {
                return codeTreeDate;
            }
        }

        private DateTime codeTreeDate = DateTime.MinValue;

        /// <summary>
        /// Stopping needs a state with CanStop and the thread not already paused, e.g. Running with
        /// the paused bit set returns false.
        /// </summary>
        public bool CanStop() {
            return State.CanStop && !Stopped;
        }

        /// <summary>
        /// Starting is allowed by a CanStart state or by the paused bit alone, so a Running thread
        /// that is paused can be started again.
        /// </summary>
        public bool CanStart() {
            return State.CanStart || Stopped;
        }


        /// <summary>
        /// Sets state and paused bit directly and clears EIP, xcall, module-call name and stack
        /// entry whatever the state is; the numeric status is left unchanged.
        /// </summary>
        public void SetThreadStatus(ThreadState state, bool stopped) {
            EIP = UInt32.MaxValue;

            this.state = state;
            this.stopped = stopped;

            // A pending stop request is done once the thread reports the Stopped state.
            if(StopPending && state == ThreadState.Stopped) {
                StopPending = false;
            }

            if(state == ThreadState.Xcall) {
                xcall = 0;
            } else {
                xcall = 0;
            }

            if(state == ThreadState.Mcall) {
                mcall_name = "";
            } else {
                mcall_name = "";
            }

            stack_entry = null;

            Console.WriteLine("Manual status");
            
            Valid = true;
        }

        //Returns true if changed
        public bool SetThreadStatus(vmapTask task, byte[] data, int offset) {
            // Record layout: int32 status at +0, EIP at +4, raw state at +8 (bit 0 is the paused
            // bit), a uint at +0xC that is the xcall code, or for Mcall the byte length of the
            // name starting at +16; BitConverter reads in machine byte order.
            int status = BitConverter.ToInt32(data, offset);
            EIP = BitConverter.ToUInt32(data, offset + 0x4);
            uint raw_state = BitConverter.ToUInt32(data, offset + 0x8);
            uint xcall = BitConverter.ToUInt32(data, offset + 0xc);

            // The state comes from the status id, while stopped comes separately from bit 0 of the
            // raw state, so a thread can be Running and paused at once.
            state = ThreadState.FromId(status);
            stopped = (raw_state & 1) != 0;

            if (StopPending && state == ThreadState.Stopped) {
                StopPending = false;
            }

            if (state == ThreadState.Xcall) {
                this.xcall = xcall;
            } else {
                this.xcall = 0;
            }

            if (state == ThreadState.Mcall) {
                // The name bytes are decoded with the system default encoding and trailing NUL
                // characters are trimmed off.
                mcall_name = Encoding.Default.GetString(data, offset + 16, (int)xcall).TrimEnd('\0');
            } else {
                mcall_name = "";
            }

            // The stack entry is looked up from the new EIP so descriptions can name the current
            // function.
            stack_entry = ListParser.GetStack(task, EIP);

            Console.WriteLine("Thread: {0} => {1}: {2}", this.status, status, state.ToString());

            // Compared before the field is overwritten; the field is written directly rather than
            // through Status, so this path fires no change event and does not set UserChanged,
            // leaving the caller to act on the returned flag.
            bool changed = status != Status;

            this.status = status;
            Valid = true;

            Console.WriteLine("Auto status");

            return changed;
        }

        /// <summary>
        /// Returns the thread to Unknown, unpaused, with an empty stack and no code tree, and marks
        /// it not Valid; the numeric status is kept.
        /// </summary>
        public void ClearThreadStatus(vmapTask task) {
            this.state = ThreadState.Unknown;
            this.stopped = false;
            ResetStack();
            
            codeTreeNodes = null;
            Valid = false;
        }

        /// <summary>
        /// Always returns false, so raw data writes into this value are refused.
        /// </summary>
        protected override bool SetData(byte[] data, int offset, int dest_offset, uint size, bool user, VarFlags flags) {
            return false;
        }

        /// <summary>
        /// Check order matters: Unknown is tested before HasError because Unknown also has the
        /// Error flag, and Blocked before IsRunning because Blocked also has the Running flag.
        /// Example: Blocked with the paused bit set and a known stack entry gives "⌛ Blocked: \t"
        /// plus the entry description.
        /// </summary>
        public String GetThreadState(bool inclFunc) {
            string funcName = "";

            if(state == ThreadState.Unknown) {
                return "⚠ Unknown";
            }

            if (state.HasError) {
                return "⚠ Error";
            }

            if(stack_entry != null && inclFunc) {
                funcName = ": \t" + stack_entry.GetDesc();
            }

            if(state == ThreadState.Blocked) {
                if(Stopped) {
                    return "⌛ " + state.ToString() + funcName;
                } else {
                    return "🔒 " + state.ToString() + funcName;
                }
            }

            if(state.IsRunning) {
                if(Stopped) {
                    return "⌛ Running" + funcName;
                } else {
                    return "▶ Running" + funcName;
                }
            }

            if(state.IsStopped) {
                return "⏸ Paused" + funcName;
            }

            // NotStarted and Terminated have no flags and reach this point without the function
            // name appended.
            if(state == ThreadState.NotStarted) {
                return "🚫 " + state.Name;
            } 

            if(state == ThreadState.Terminated) {
                return "⏹ " + state.Name;
            }

            return state.Name;
        }

        protected override string GetSimpleString() {
            return GetThreadState(true);
        }

        /// <summary>
        /// EIP is only meaningful for states carrying Running or Stopped; it is printed in hex
        /// padded to at least four digits.
        /// </summary>
        public String GetEipString() {
            if(!state.IsRunning && !state.IsStopped) {
                return "N/A";
            }

            string eip = "EIP @ 0x" + EIP.ToString("x4");

            if(stack_entry != null) {
                eip += " in " + stack_entry.ToString();
            }

            return eip;
        }

        /// <summary>
        /// Xcall and Mcall are checked before the generic cases so their code or name is shown;
        /// Running with the paused bit gives "Pausing". A state that reaches the final flag check,
        /// such as Faulted, gives runlabel plus ": " plus its name, e.g. "Paused in : Faulted".
        /// </summary>
        public String GetStateString() {
            string runlabel = "Running: ";

            if (stopped) {
                runlabel = "Paused in ";
            }

            if (state == ThreadState.Xcall) {
                return runlabel + "XCALL(" + xcall.ToString("x4") + ")";
            }

            if(state == ThreadState.Mcall) {
                return runlabel + "MODCALL(" + mcall_name + ")";
            }

            if(state == ThreadState.Blocked) {
                if(stopped) {
                    return "Paused in blocking call";
                } else {
                    return "Running: Blocked";
                }
            }

            if(state == ThreadState.Stopped) {
                return "Paused";
            }

            if(state == ThreadState.Running) {
                if(stopped) {
                    return "Pausing";
                } else {
                    return "Running";
                }
            }

            if(state.IsRunning | state.IsStopped) {
                return runlabel + ": " + state.Name;
            }

            return state.Name;
        }

        /// <summary>
        /// Compact form for logging: EIP in upper-case hex plus the stack entry when known, with
        /// the xcall code or module name for those states.
        /// </summary>
        public string DebugString()
        {
            string eip = " (EIP:" + EIP.ToString("X") + ")";

            if(stack_entry != null) {
                eip += " " + stack_entry.ToString();
            }

            if (state == ThreadState.Xcall) {
                return state.Name + ": " + xcall.ToString("X4") + eip;
            }

            if(state == ThreadState.Mcall) {
                return state.Name + ": " + mcall_name + eip;
            }

            if(state.IsRunning | state.IsStopped) {
                return state.Name + eip;
            }

            return state.Name;
        }

        /// <summary>
        /// Four bytes of Status in machine byte order.
        /// </summary>
        public override byte[] GetData() {
            return BitConverter.GetBytes(Status);
        }

        public string GetString() {
            return Status.ToString();
        }

        /// <summary>
        /// Index 0 is the top of the call stack and the last index is the thread's bottom frame.
        /// </summary>
        List<StackFrame> stack = new List<StackFrame>();

        /// <summary>
        /// Each tuple holds (stack_ref, eip); the frame's level counts down from the top, so index
        /// 0 gets Count - 1 and the bottom frame gets 0. The new list replaces the old one before
        /// Vars is cleared and PopulateThread rebuilds the nodes, since AddVars would throw on keys
        /// left from the previous stack.
        /// </summary>
        public void SetCallStack(nodeData thr_node, uint thr_ref, List<(uint, uint)> stack, List<stackEntry> entries) {
            List<StackFrame> stack_l = new List<StackFrame>(stack.Count);

            for(int i = 0;i < stack.Count;i++)
            {
                StackFrame frame = new StackFrame(thr_ref, stack[i].Item1, stack[i].Item2, stack.Count - i - 1);
                frame.entry = ListParser.GetStack(stack[i].Item2, entries);
                stack_l.Add(frame); 
            }

            this.stack = stack_l;
            this.thr_ref = thr_ref;

            Vars.Clear();

            PopulateThread(thr_node, this);
        }

        /// <summary>
        /// One line per frame, followed by the entry's variable text when the entry has variables.
        /// </summary>
        public string GetStack() {
            string s = "";

            for(int i = 0;i < stack.Count;i++)
            {
                s += stack[i].ToString() + Environment.NewLine;
                if(stack[i].entry != null && stack[i].entry.HasVars()) {
                    s += stack[i].entry.VarString();
                }
            }

            return s;
        }

        public void ResetStack() {
            stack = new List<StackFrame>();
        }

        public bool StackRead => stack.Count > 0;

        uint thr_ref;

         /// <summary>
         /// Writes fresh data into whichever registered node covers var_ref, passing the offset
         /// inside it; does nothing if no node matches.
         /// </summary>
         public void UpdateStack(uint var_ref, VarFlags flags,  int start_idx, uint size, byte[] data) {
             if(nodeData.FindVar(Vars, var_ref, out nodeData var, out uint offset)) {
                nodeData.UpdateNode(var, flags, start_idx, size, offset, data);
             }
         }

        /// <summary>
        /// Builds the tree node for one frame: a frame without a stack entry becomes a childless
        /// "&lt;Unknown&gt;" node with the error icon. Thread, function block, async function block
        /// and program frames are marked as having a global reference, so a resolved NodeRef
        /// supplies both the node's GlobalRef and its displayed name. Below it come optional
        /// VAR_INPUT, VAR_OUTPUT and VAR sections, each left out when empty, and every variable
        /// node is registered with td.AddVars.
        /// </summary>
        CodeNode CreateStackCodeNode(int level, vmapTask task, ThreadData td, 
            StackFrame fr) {
            Font font = new Font("Consolas", 9, FontStyle.Regular);

            if(fr.entry == null) {
                // Either invalid stack entry or optimized code.
                nodeData unk = new nodeData(nodeData.nodeType.STACK_ENTRY, true);
                nodeData.CreateNode(null, "<Unknown>", null, nodeData.ImgMap.ERROR, unk, font);
                unk.codeNode.Level = level;
                return unk.codeNode;
            }
                
            // Use stack entry for name
            bool hasGlobalRef = false;

            string name = fr.entry.name;
            string tag = "";
            int icon = nodeData.ImgMap.VAL;

            if (fr.entry.type == StackEntryType.THREAD_BLOCK) {
                icon = nodeData.ImgMap.THREAD;
                hasGlobalRef = true;
                tag = "THREAD_BLOCK (" + fr.entry.name + ")";
            } else if (fr.entry.type == StackEntryType.FUNCTION) {
                icon = nodeData.ImgMap.FUNCTION;
                tag = "FUNCTION";
            } else if (fr.entry.type == StackEntryType.FUNCTION_BLOCK) {
                icon = nodeData.ImgMap.FB;
                hasGlobalRef = true;
                tag = "FUNCTION_BLOCK (" + fr.entry.name + ")";
            } else if (fr.entry.type == StackEntryType.ASYNC_FUNCTION_BLOCK) {
                icon = nodeData.ImgMap.FB;
                hasGlobalRef = true;
                tag = "FUNCTION_BLOCK ASYNC (" + fr.entry.name + ")";
            } else if(fr.entry.type == StackEntryType.PROGRAM) {
                icon = nodeData.ImgMap.PROGRAM;
                hasGlobalRef = true;
                tag = "PROGRAM";
            }

            nodeData node = new nodeData(nodeData.nodeType.STACK_ENTRY, true);
            node.StackFrame = fr;

            // NodeRef is set by PopulateThread for the bottom thread frame and for function blocks
            // found inside the frame below.
            if(hasGlobalRef && fr.NodeRef != null) {
                node.GlobalRef = fr.NodeRef;
                name = fr.NodeRef.Name;    
            }

            nodeData.CreateNode(null, name, tag, icon, node, font);
            node.codeNode.Level = level;

            // Create VAR tynnel
            if(fr.entry.VarRc.Count > 0) {
                // Should be no more than one VarRC (only one instance on the stack)
                var nodeVar = nodeData.CreateDynVarNode(null, task, fr, fr.entry.VarRc[0], font);

                // Only VarRc[0] is used; it sits directly under the frame node rather than in a
                // section.
                node.codeNode.Nodes.Add(nodeVar.codeNode);
                td.AddVars(nodeVar);
            }

            // Access variables are placed in the same VAR_INPUT section as the inputs.
            if (fr.entry.VarInput.Count > 0 || fr.entry.VarAccess.Count > 0) {
                nodeData input_sec = nodeData.CreateNode(null, "VAR_INPUT", null, nodeData.ImgMap.VAR_INPUT,
                    new nodeData(nodeData.nodeType.SECTOR, true), font);

                foreach (var v in fr.entry.VarInput) {
                    var nodeVar = nodeData.CreateDynVarNode(input_sec, task, fr, v, font);

                    input_sec.codeNode.Nodes.Add(nodeVar.codeNode);
                    td.AddVars(nodeVar);
                }

                foreach (var v in fr.entry.VarAccess) {
                    var nodeVar = nodeData.CreateDynVarNode(input_sec, task, fr, v, font);

                    input_sec.codeNode.Nodes.Add(nodeVar.codeNode);
                    td.AddVars(nodeVar);
                }

                node.codeNode.Nodes.Add(input_sec.codeNode);
            }

            if (fr.entry.VarOutput.Count > 0) {
                nodeData output_sec = nodeData.CreateNode(null, "VAR_OUTPUT", null, nodeData.ImgMap.VAR_OUTPUT,
                    new nodeData(nodeData.nodeType.SECTOR, true), font);

                foreach (var v in fr.entry.VarOutput) {
                    var nodeVar = nodeData.CreateDynVarNode(output_sec, task, fr, v, font);

                    output_sec.codeNode.Nodes.Add(nodeVar.codeNode);
                    td.AddVars(nodeVar);
                }

                node.codeNode.Nodes.Add(output_sec.codeNode);
            }

            if (fr.entry.Var.Count > 0) {
                nodeData var_sec = nodeData.CreateNode(null, "VAR", null, nodeData.ImgMap.VAR,
                    new nodeData(nodeData.nodeType.SECTOR, true), font);

                foreach (var v in fr.entry.Var) {
                    var nodeVar = nodeData.CreateDynVarNode(var_sec, task, fr, v, font);

                    var_sec.codeNode.Nodes.Add(nodeVar.codeNode);
                    td.AddVars(nodeVar);
                }

                node.codeNode.Nodes.Add(var_sec.codeNode);
            }

            return node.codeNode;
        }

        /// <summary>
        /// Walks from the bottom frame upward so each frame's NodeRef is known before the frame
        /// above it is built. The bottom frame gets thr_node; when the frame above is a
        /// FUNCTION_BLOCK, its instance is looked up inside the current frame's NodeRef by a
        /// reference made from its stack_ref. Example: stack [FB, THREAD] builds the thread node at
        /// i=1, sets stack[0].NodeRef to the FB block found in thr_node, then builds the FB node at
        /// i=0 under that block's name.
        /// </summary>
        public void PopulateThread(nodeData thr_node, ThreadData td) {
            CodeNode[] nodes = new CodeNode[stack.Count];

            if(stack.Count > 0) {
                // Bottom stack is THREAD - set NodeRef to correct one.
                stack[stack.Count - 1].NodeRef = thr_node;
            }

            for (int i = stack.Count - 1; i >= 0; i--) {
                nodes[i] = CreateStackCodeNode(i, thr_node.task, td, stack[i]);

                if (i > 0) {
                    if (stack[i].NodeRef != null && stack[i-1].entry != null && stack[i-1].entry.type == StackEntryType.FUNCTION_BLOCK) {
                        nodeData block = stack[i].NodeRef.GetBlock(VarType.MakeRef(stack[i-1].stack_ref, VarType.FUB));

                        if(block != null) {
                            stack[i-1].NodeRef = block;
                        }
                    }
                }
            }

            // UTC timestamp of the rebuild, so consumers can tell from CodeTreeDate whether
            // CodeTreeNodes has changed.
            codeTreeDate = DateTime.UtcNow;
            codeTreeNodes = nodes;
        }

        /// <summary>
        /// This type has no comparable value: GetValue returns null and SetValue refuses every
        /// value.
        /// </summary>
        public override VmpDataType GetValue() {
            return null;
        }

        public override bool SetValue(VmpDataType val) {
            return false;
        }
    }

    /// <summary>
    /// Holds one call-stack level: its stack reference, return address, depth, resolved stack entry
    /// and, once PopulateThread has run, the node of the instance it runs in.
    /// </summary>
    public class StackFrame {
        public uint EIP;
        public uint stack_ref;
        public uint thr_ref; //Thread referenced
        public int level;
        public stackEntry entry;
        public nodeData NodeRef;

        public StackFrame(uint thr_ref, uint stack_ref, uint eip, int level) {
            
            this.thr_ref = thr_ref;
            this.stack_ref = stack_ref;
            this.EIP = eip;
            this.level = level;
        }

        public override string ToString() {
            // Prints "#level", stack_ref and EIP in lower-case hex, tab-separated, then the entry
            // when one was resolved.
            string rv = String.Format("#{0} \t{1:x}: \t{2:x}", level, stack_ref, EIP);

            if (entry != null) {
                rv += " \t" + entry.ToString();
            }

            return rv;
        }
    }
}
