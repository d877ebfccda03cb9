/*
 * Builds a small binary map and its list file in a temp folder, parses them into tasks and a
 * variable tree, then drives InsightComm against a simulated device. Requests are checked byte for
 * byte on /IE, and replies published on /D2C/IE are checked to reach the nodes as values, thread
 * states and call stacks. Join subscribes the comm events once, for the whole class. Status and
 * start/stop results go straight into static fields, while variable, thread and stack events are
 * posted to a UI-thread control and routed through nodeData. Those handlers search the static
 * tasks array, so Load must run before Open and before any reply is published.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Main.Modules.Core;
using Xunit;

namespace InstExec.Tests
{
    /// <summary>
    /// Insight data side: a small map (.vmp + .lst) built here, parsed and turned into the variable
    /// tree, then read, written and debugged over /IE through InsightComm and nodeData, with the
    /// comm events handed to nodeData the way the Insight window does (BeginInvoke on the UI thread).
    /// </summary>
    public class InsightDataTests
    {
        /// <summary>
        /// The two image key words: written into the map header, sent in the open order and echoed
        /// in the device's status and read replies.
        /// </summary>
        internal const uint Key1 = 0x1234ABCD, Key2 = 0x0BADF00D;
        /// <summary>
        /// References used by several tests, matching the dseg_ref values in WriteMap; CELL1_THR is
        /// the thr of cells[1], since cells elements are 8 bytes apart: 0x22000050 + 8 =
        /// 0x22000058.
        /// </summary>
        internal const uint COUNTER = 0x04000010, WORKER = 0x22000020, CELL1_THR = 0x22000058, PT = 0x06000034, PROGRAM = 0x22000000;
        /// <summary>
        /// Thread reference the device returns in stack replies; later reads of a frame's variables
        /// must carry it.
        /// </summary>
        internal const uint THR_REF = 0x5000;

        /// <summary>
        /// Set by Load; every posted event handler filters it by task_ref, so it must hold the
        /// current map's tasks before replies arrive.
        /// </summary>
        static vmapTask[] tasks;
        /// <summary>
        /// Last status from StatusUpdate; Open resets it to -100 so that waiting for 1 only passes
        /// on a fresh reply.
        /// </summary>
        static sbyte status = -100;
        /// <summary>
        /// Last StartStopStatus event as a tuple, null until one arrives; the pause test clears it
        /// before waiting.
        /// </summary>
        static (ushort task, uint dseg, int start, int res, int state, bool starting, bool stopped)? startStop;
        /// <summary>
        /// A control whose handle is created on the UI thread, so BeginInvoke works and posted
        /// handlers touch nodeData on the thread that owns the tree.
        /// </summary>
        static readonly Control ui = Ui.Run(() => { var c = new Control(); c.CreateControl(); return c; });
        /// <summary>
        /// Static initializers run in textual order, so ui already exists when Join runs; the
        /// singleton is subscribed once for all tests in the class.
        /// </summary>
        static readonly InsightComm comm = Join();

        /// <summary>
        /// Joins the singleton comm to nodeData the way the Insight window does, so ReadNode,
        /// WriteNode and the thread calls send through it.
        /// </summary>
        static InsightComm Join()
        {
            var c = InsightComm.Instance;
            nodeData.ieData = c;
            // Runs on the comm's thread with no posting, because Open only polls the field.
            c.StatusUpdate += (k1, k2, st, fl) => status = st;
            c.VarUpdated += (k1, k2, task_id, thr_ref, var_ref, flags, start, size, data) => ui.BeginInvoke((Action)(() =>
            {
                foreach (var t in tasks.Where(t => t.task_ref == task_id))
                {
                    // A nonzero thread reference marks a stack variable, so the data goes to the
                    // ThreadData whose ThreadRef matches. The call stack test relies on this when
                    // it reads pt with THR_REF.
                    if (thr_ref != 0)
                        foreach (var th in t.Threads.Values.Where(th => th.ThreadRef == thr_ref && th.Data is ThreadData))
                            ((ThreadData)th.Data).UpdateStack(var_ref, flags, start, size, data);
                    // Globals are updated through the tree as well. For one event both branches
                    // can run when it carries a thread reference and a global var_ref.
                    if (VarType.IsGlobal(var_ref))
                        nodeData.UpdateVar(t, var_ref, flags, start, size, data);
                }
            }));
            // Thread status replies (0x13) become state updates of the matching task's thread
            // nodes.
            c.ThreadUpdated += (k1, k2, task_id, thr_ref, var_ref, flags, start, data) => ui.BeginInvoke((Action)(() =>
            {
                foreach (var t in tasks.Where(t => t.task_ref == task_id))
                    nodeData.UpdateThreadStatus(t, var_ref, flags, start, data);
            }));
            // Call stack replies (0x12) rebuild the frames of the thread named by dseg_ref and
            // start.
            c.StackUpdate += (task_id, dseg_ref, start, thr_ref, stack) => ui.BeginInvoke((Action)(() =>
            {
                foreach (var t in tasks.Where(t => t.task_ref == task_id))
                    nodeData.UpdateCallStack(t, dseg_ref, start, thr_ref, stack);
            }));
            // Recorded on the comm's thread as is; the pause test waits for it to become non-null.
            c.StartStopStatus += (task_id, dseg_ref, start, res, st, starting, stopped) =>
                startStop = (task_id, dseg_ref, start, res, st, starting, stopped);
            // Tree images are loaded once, on the UI thread.
            Ui.Run(() => nodeData.ImgMap.LoadImages(96));
            return c;
        }

        /// <summary>
        /// Writes s as a fixed-width ASCII field padded with zero bytes; "Main" in 21 bytes is 4
        /// characters and 17 zeros, and a string longer than len makes CopyTo throw.
        /// </summary>
        static void Name(BinaryWriter w, string s, int len)
        {
            var b = new byte[len];
            Encoding.ASCII.GetBytes(s).CopyTo(b, 0);
            w.Write(b);
        }

        /// <summary>
        /// One variable record of 98 bytes: record byte, 81-byte name, scope, a zero byte,
        /// dseg_ref, size and the low/high array bounds. The tests use record 1 for scalars and
        /// record 2 for structured variables, which are followed by a Block.
        /// </summary>
        static void Var(BinaryWriter w, byte rec, string name, byte scope, uint dseg_ref, ushort size, uint low = 0, uint high = 0)
        {
            w.Write(rec); Name(w, name, 81); w.Write(scope); w.Write((byte)0);
            w.Write(dseg_ref); w.Write(size); w.Write(low); w.Write(high);
        }

        /// <summary>
        /// Type record after a record-2 Var: record byte, 81-byte type name, a zero word; the
        /// members that follow belong to it.
        /// </summary>
        static void Block(BinaryWriter w, byte rec, string tname)
        {
            w.Write(rec); Name(w, tname, 81); w.Write(0u);
        }

        /// <summary>Writes App.vmp (of the given application) and app.lst into a new temp folder and returns the map's path.</summary>
        internal static string WriteMap(string app = "TestApp", ushort version = 102)
        {
            // A fresh folder per call, so maps never collide between tests and the form test can
            // rename or delete files in it.
            string dir = Path.Combine(Path.GetTempPath(), "insight-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "App.vmp");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // Header: a fixed leading word, the two key words, then the 21-byte application
                // name and a zero byte; map.app_name and map.image_key are read back from here.
                w.Write(0x5BD165EAu); w.Write(Key1); w.Write(Key2); Name(w, app, 21); w.Write((byte)0);
                w.Write(version); w.Write(1u);
                // Task record: the 260-byte name comes back as task.img.vpxname.
                w.Write((ushort)0x3A92); Name(w, "App.vpx", 260); w.Write((ushort)1); w.Write(0u); w.Write((ushort)1);
                // Scope 0x81 puts a variable in the task's global VAR list and scope 4 in the
                // program's. In the tests the high byte of the reference goes with the value
                // holder: 0x04 gives IntData, 0x02 SIntData, 0x03 USIntData and 0x06 DIntData.
                Var(w, 1, "counter", 0x81, COUNTER, 2);
                Var(w, 1, "level", 0x81, 0x02000012, 1);
                // Bounds 1 and 4 give the array "1..4", with four one-byte elements.
                Var(w, 1, "buf", 0x81, 0x03000014, 1, 1, 4);
                Var(w, 2, "worker", 0x81, WORKER, 4); Block(w, 6, "WORKER");
                // Each 7 byte ends the member list of the innermost open block, so n is worker's
                // only member.
                Var(w, 1, "n", 1, 0x04000024, 2); w.Write((byte)7);
                Var(w, 2, "cells", 0x81, 0x20000050, 8, 0, 1); Block(w, 3, "CELL");
                // thr is the only member of CELL, and its own block T has none, so the two 7s
                // close T and then CELL; the following total is back at program scope.
                Var(w, 2, "thr", 1, 0x22000050, 4); Block(w, 6, "T"); w.Write((byte)7); w.Write((byte)7);
                Var(w, 1, "total", 4, 0x06000040, 4);
                Var(w, 2, "tmr", 4, 0x20000030, 8); Block(w, 3, "TON_T");
                // pt (scope 2) and q (scope 3) are the members of TON_T, which tmr's block names;
                // the 7 closes it.
                Var(w, 1, "pt", 2, PT, 4); Var(w, 1, "q", 3, 0x01000038, 1); w.Write((byte)7);
                // Closing task record; "Main" becomes task.name.
                w.Write((ushort)0x6FA5); Name(w, "Main", 21); w.Write((byte)0); w.Write((ushort)1); w.Write((ushort)1);
            }
            // The list gives TON_T code from 0x100 to 0x140 and MainProg from 0x200 to 0x300, with
            // the frame offsets of pt, src, q and total. gone has no record in the map and is
            // dropped. The form-feed lines end each section.
            File.WriteAllText(Path.Combine(dir, "app.lst"), string.Join("\n",
                "       ;*** FUNCTION_BLOCK TON_T ***",
                "       ;*** var_input",
                "       ;off=4 key=1 sz=4 ival=0 name=[pt] type=dint ",
                "       ;*** var_input (access)",
                "       ;off=c key=5 sz=4 ival=0 name=[src] type=^int ",
                "       ;*** var_output",
                "       ;off=8 key=2 sz=1 ival=0 name=[q] type=bool ",
                "       ;Size=9",
                "[000100] 10 00",
                "[000140] 11 00",
                "       ;\f",
                "       ;*** PROGRAM MainProg ***",
                "       ;program data(bss)",
                "       ;off=40 key=3 sz=4 ival=0 name=[total] type=dint ",
                "       ;off=44 key=4 sz=4 ival=0 name=[gone] type=dint ",
                "       ;Grand total data size=48",
                "[000200] 12 00",
                "[000300] 13 00",
                "       ;\f",
                ""));
            return path;
        }

        /// <summary>Parses the map and its list and builds the tree, as the window's LoadMap does.</summary>
        static VMapFile Load()
        {
            string path = WriteMap();
            VMapFile map;
            // ListParser fills entries on the parsed tasks, so it has to run after ParseMap; it is
            // given the map's path to locate app.lst beside it.
            using (var rd = new BinaryReader(File.Open(path, FileMode.Open), Encoding.Default))
                map = VmpParse.ParseMap(rd);
            ListParser.ParseList(map.tasks, path);
            // Published before the tree is built, so posted event handlers find the tasks as soon
            // as replies come in.
            tasks = map.tasks;
            Ui.Run(() =>
            {
                // The tree only has to exist for PopulateTree; the tests assert on what it fills
                // in task.Variables, Threads, Blocks and Program.
                var tree = new TreeViewAdv();
                var model = new CodeTreeModel();
                tree.Model = model;
                nodeData.PopulateTree(tree, model, map.tasks);
            });
            return map;
        }

        /// <summary>
        /// Frames a message little-endian through BinaryWriter. Disposing the writer closes the
        /// stream, but MemoryStream.ToArray still works after close.
        /// </summary>
        internal static byte[] Msg(Action<BinaryWriter> body)
        {
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms)) body(w);
            return ms.ToArray();
        }

        /// <summary>Opens the image and answers MSG_OPEN with status 1.</summary>
        static void Open()
        {
            Device.Start();
            // Clears earlier traffic so WaitSent matches this test's open order and not one left
            // from another test.
            Device.ClearSent();
            status = -100;
            comm.Open(Key1, Key2);
            Assert.Equal(Msg(w => { w.Write((byte)2); w.Write(Key1); w.Write(Key2); }), Device.WaitSent("/IE", p => p[0] == 2));
            // Open reply: type 4, status 1, the keys and a trailing word; the form tests set
            // breakpoints on by sending 1 in that word.
            Device.Publish("/D2C/IE", Msg(w => { w.Write((byte)4); w.Write((sbyte)1); w.Write(Key1); w.Write(Key2); w.Write(0u); }));
            Assert.True(Ui.WaitFor(() => status == 1));
        }

        /// <summary>A 0x05/0x13 request with one entry.</summary>
        internal static byte[] Request(byte cmd, uint thr_ref, uint var_ref, int start, uint count, uint size) => Msg(w =>
        {
            // Request layout: command, a zero byte, entry count 1, then a 24-byte entry: two
            // ushorts, thr_ref, var_ref, start, count and element size. Reading counter gives
            // count 0 and size 2, and the array buf gives count 4 and size 1.
            w.Write(cmd); w.Write((byte)0); w.Write((ushort)1);
            w.Write((ushort)1); w.Write((ushort)0); w.Write(thr_ref); w.Write(var_ref); w.Write(start); w.Write(count); w.Write(size);
        });

        /// <summary>A 0x06/0x13 reply with one entry.</summary>
        internal static byte[] Reply(byte cmd, uint thr_ref, uint var_ref, int start, byte[] data) => Msg(w =>
        {
            // A reply adds the key words after the header, and its entry carries the data length
            // and the bytes; the tests' variable replies use start -1.
            w.Write(cmd); w.Write((byte)0); w.Write((ushort)1); w.Write(Key1); w.Write(Key2);
            w.Write((ushort)1); w.Write((ushort)0); w.Write(thr_ref); w.Write(var_ref); w.Write(start); w.Write((uint)data.Length); w.Write(data);
        });

        [Fact]
        public void MapParsesIntoTasksVariablesBlocksAndThreadsWithListNames()
        {
            // Loads the map and asserts the header fields, the task, the global and program
            // variables, the list entries and the threads built from it.
            VMapFile map = Load();
            Assert.Equal("TestApp", map.app_name);
            Assert.Equal(102, map.app_ver);
            Assert.Equal(new[] { Key1, Key2 }, map.image_key);
            vmapTask task = Assert.Single(map.tasks);
            Assert.Equal("Main", task.name);
            Assert.Equal("App.vpx", task.img.vpxname);

            // Declaration order is kept, and members of blocks (n, thr, pt, q) never appear among
            // the globals or program variables.
            Assert.Equal(new[] { "counter", "level", "buf", "worker", "cells" }, task.img.global.variables.Values.Select(v => v.name));
            Assert.Equal(new[] { "total", "tmr" }, task.img.program.variables.Values.Select(v => v.name));
            Assert.Equal("1..4", task.img.global.variables[0x03000014].GetArrayBoundsString());
            Assert.Equal("n", task.img.global.variables[WORKER].block.variables.Values.Single().name);

            // .lst: entries in address order, the PROGRAM drops what the map lacks and names the program
            Assert.Equal(new[] { "TON_T", "MainProg" }, task.entries.Select(e => e.name));
            Assert.Equal(StackEntryType.FUNCTION_BLOCK, task.entries[0].type);
            // Start and end are the first and last code addresses of the TON_T section, 0x100 and
            // 0x140.
            Assert.Equal((0x100u, 0x140u), (task.entries[0].start, task.entries[0].end));
            Assert.Equal("pt", task.entries[0].VarInput.Single().name);
            // Only total is left in MainProg's Var, because gone has no map record.
            Assert.Equal("total", task.entries[1].Var.Single().name);
            Assert.Equal("MainProg", task.Program.Name);

            // tree: variables by Ref with value holders, blocks, threads (program, worker, both cells' thr)
            Assert.IsType<IntData>(task.Variables[COUNTER].Data);
            Assert.IsType<SIntData>(task.Variables[0x02000012].Data);
            Assert.IsType<USIntData>(task.Variables[0x03000014].Elements[3].Data);
            Assert.True(task.Variables.ContainsKey(0x06000040));
            Assert.True(task.Variables.ContainsKey(PT));
            // Threads keyed by reference, sorted: the program, worker and both cells' thr, 8
            // apart.
            Assert.Equal(new uint[] { PROGRAM, WORKER, 0x22000050, CELL1_THR }, task.Threads.Keys.OrderBy(k => k));
            Assert.All(task.Threads.Values, t => Assert.True(t.IsThread));
            Assert.Contains(task.Blocks, b => b.Name == "tmr");
            Assert.Contains(task.Program.Blocks, b => b.Name == "tmr");
        }

        [Fact]
        public void ReadSendsOrderAndReplySetsValueWriteSendsNewValue()
        {
            // Reads counter over /IE, checks the reply reaches its IntData and the text value,
            // then writes 0x7FFF back.
            vmapTask task = Load().tasks[0];
            Open();
            nodeData counter = task.Variables[COUNTER];

            Device.ClearSent();
            Ui.Run(() => counter.ReadNode());
            Assert.Equal(Request(5, 0, COUNTER, 0, 0, 2), Device.WaitSent("/IE", p => p[0] == 5));

            // The reply's two little-endian bytes of -1234 land in counter's IntData through the
            // posted VarUpdated handler.
            Device.Publish("/D2C/IE", Reply(6, 0, COUNTER, -1, BitConverter.GetBytes((short)-1234)));
            Assert.True(Ui.WaitFor(() => counter.Data.Valid && ((IntData)counter.Data).Value == -1234));
            // Only the first token is compared, so any suffix GetValue adds after the number is
            // ignored.
            Assert.Equal("-1234", Ui.Run(() => counter.GetValue()).Trim().Split(' ')[0]);

            Device.ClearSent();
            // Parse accepts a hex literal; its true flag marks the value as the user's, and
            // WriteNode sends it and clears UserChanged.
            Assert.True(Ui.Run(() => ((IntegerData)counter.Data).Parse("0x7FFF", true)));
            Ui.Run(() => counter.WriteNode());
            byte[] sent = Device.WaitSent("/IE", p => p[0] == 7);
            Assert.Equal(Msg(w =>
            {
                w.Write((byte)7); w.Write((byte)0); w.Write((ushort)1);
                // Unlike a reply, the write order carries no key words; the entry's size 2 is
                // followed by the new value's bytes.
                w.Write((ushort)1); w.Write((ushort)0); w.Write(0u); w.Write(COUNTER); w.Write(0); w.Write(0u); w.Write(2u);
                w.Write((short)0x7FFF);
            }), sent);
            Assert.False(counter.Data.UserChanged);
        }

        [Fact]
        public void ThreadStatusAndPauseResumeRequestsAndReplies()
        {
            // Reads worker's status, then pauses and resumes cells[1]'s thr, checking the bytes
            // sent and the start/stop result.
            vmapTask task = Load().tasks[0];
            Open();
            nodeData worker = task.Threads[WORKER];

            Device.ClearSent();
            Ui.Run(() => comm.ReadThread(worker, 0, 0, worker.var.size));
            Assert.Equal(Request(0x13, 0, WORKER, 0, 0, 4), Device.WaitSent("/IE", p => p[0] == 0x13));
            // Running at EIP 0x110 (inside TON_T), not paused
            Device.Publish("/D2C/IE", Reply(0x13, 0, WORKER, 0, Msg(w => { w.Write(3); w.Write(0x110u); w.Write(0u); w.Write(0u); })));
            var td = (ThreadData)worker.Data;
            Assert.True(Ui.WaitFor(() => td.State == ThreadData.ThreadState.Running));
            Assert.Equal("Running", td.GetStateString());
            Assert.Contains("TON_T", td.GetEipString());

            // pause the thread of cells[1]: the request and the reply name that instance, not cells[0]'s
            nodeData thr1 = task.Threads[CELL1_THR];
            Device.ClearSent();
            startStop = null;
            Ui.Run(() => comm.SendIEStartStopThread(thr1, false));
            // Pause order: 0x10, start flag 0, count 1, the instance's own reference, start 0, a
            // zero word and size 4.
            Assert.Equal(Msg(w => { w.Write((byte)0x10); w.Write((byte)0); w.Write((ushort)1); w.Write(CELL1_THR); w.Write(0); w.Write(0u); w.Write(4u); }),
                Device.WaitSent("/IE", p => p[0] == 0x10));
            Device.Publish("/D2C/IE", Msg(w => { w.Write((byte)0x10); w.Write((byte)2); w.Write((ushort)1); w.Write(CELL1_THR); w.Write(0); w.Write(1); w.Write(8); }));
            Assert.True(Ui.WaitFor(() => startStop != null));
            // The device's res 1 and state 8 come through as is, with starting false and stopped
            // true.
            Assert.Equal(((ushort)1, CELL1_THR, 0, 1, 8, false, true), startStop.Value);
            // GetThread maps the reply's reference and start back to the cells[1] node, not to
            // cells[0]'s thr.
            Assert.Same(thr1, nodeData.GetThread(task, startStop.Value.dseg, startStop.Value.start));

            Device.ClearSent();
            Ui.Run(() => comm.SendIEStartStopThread(thr1, true));
            // Resume differs only in the second byte, the start flag, which is now 1.
            Assert.Equal(1, Device.WaitSent("/IE", p => p[0] == 0x10)[1]);
        }

        [Fact]
        public void CallStackOfPausedProgramShowsFramesAndReadsTheirVariables()
        {
            // Asks for the program's call stack, checks its two frames and reads pt through the
            // inner frame, then shows a frame with an EIP outside the list.
            vmapTask task = Load().tasks[0];
            Open();
            nodeData prog = task.Program;

            Device.ClearSent();
            Ui.Run(() => comm.SendIEThreadGetStack(prog));
            Assert.Equal(Msg(w => { w.Write((byte)0x12); w.Write((byte)0); w.Write((ushort)1); w.Write(PROGRAM); w.Write(0); w.Write(0u); w.Write(0u); }),
                Device.WaitSent("/IE", p => p[0] == 0x12));

            // paused inside tmr (TON_T, data at 0x30), called from the program
            Device.Publish("/D2C/IE", Msg(w =>
            {
                // Stack reply: the thread's reference, then 2 frames as pairs of data offset and
                // EIP. Frame 0 has data 0x30 (tmr) and EIP 0x110 in TON_T, and frame 1 has data 0
                // and EIP 0x210 in MainProg's 0x200 to 0x300.
                w.Write((byte)0x12); w.Write((byte)0); w.Write((ushort)1); w.Write(PROGRAM); w.Write(0); w.Write(THR_REF);
                w.Write((ushort)2); w.Write(0x30u); w.Write(0x110u); w.Write(0u); w.Write(0x210u);
            }));
            var td = (ThreadData)prog.Data;
            Assert.True(Ui.WaitFor(() => td.CodeTreeNodes != null));
            // The thread reference from the reply is kept on the program node and used by reads of
            // its frame variables.
            Assert.Equal(THR_REF, prog.ThreadRef);
            Assert.Equal(new[] { "tmr", "MainProg" }, td.CodeTreeNodes.Select(c => c.Node.Name));

            Assert.True(td.GetVar(PT, out nodeData pt));
            Assert.Equal("pt", pt.Name);
            Device.ClearSent();
            Ui.Run(() => pt.ReadNode());
            // pt is a frame variable, so the read carries THR_REF, and the reply is routed through
            // UpdateStack, not UpdateVar.
            Assert.Equal(Request(5, THR_REF, PT, 0, 0, 4), Device.WaitSent("/IE", p => p[0] == 5));
            Device.Publish("/D2C/IE", Reply(6, THR_REF, PT, -1, BitConverter.GetBytes(2500)));
            Assert.True(Ui.WaitFor(() => pt.Data.Valid && ((DIntData)pt.Data).Value == 2500));

            // a frame in code the list does not cover is shown unknown
            Device.Publish("/D2C/IE", Msg(w =>
            {
                w.Write((byte)0x12); w.Write((byte)0); w.Write((ushort)1); w.Write(PROGRAM); w.Write(0); w.Write(THR_REF);
                // EIP 0xFFFF0 falls in neither list section, so frame 0 gets the name "<Unknown>".
                w.Write((ushort)2); w.Write(0x30u); w.Write(0xFFFF0u); w.Write(0u); w.Write(0x210u);
            }));
            Assert.True(Ui.WaitFor(() => td.CodeTreeNodes[0].Node.Name == "<Unknown>"));
        }

        [Fact]
        public void BreakpointsEnableDisableSendOrder()
        {
            // The breakpoint order is two bytes, command 0x20 and the flag, and needs no open
            // image.
            Device.Start();
            Device.ClearSent();
            comm.SendIEBreakpointsEnable(true);
            Assert.Equal(new byte[] { 0x20, 1 }, Device.WaitSent("/IE", p => p[0] == 0x20));
            Device.ClearSent();
            comm.SendIEBreakpointsEnable(false);
            Assert.Equal(new byte[] { 0x20, 0 }, Device.WaitSent("/IE", p => p[0] == 0x20));
        }
    }
}
