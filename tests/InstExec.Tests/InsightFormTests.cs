/*
 * Drives the real Insight window shown from the main window, with a simulated device. A class
 * fixture shows the window once, before any test runs, and calls Shutdown on it at the end. Each
 * test first loads a freshly written map at a new version and waits for the close and reopen of
 * the image. It then clicks menu items and tool buttons, reached through private fields by
 * reflection, checks the bytes sent on /IE and feeds replies on /D2C/IE. Labels, tree rows, the
 * thread list and the array views are checked after each step. The static version rises with every
 * load, so the device's reported version and the map's always match.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Main.Modules.Core;
using Main.Properties;
using Xunit;
using static InstExec.Tests.InsightDataTests;

namespace InstExec.Tests
{
    /// <summary>
    /// The Insight window as the program joins it: the main window's "Insight!" module, shown, with
    /// a map built by InsightDataTests.WriteMap and the device's replies fed in over /IE.
    /// </summary>
    public class InsightFormTests : IClassFixture<InsightFormTests.Window>
    {
        /// <summary>
        /// Reference of the buf array as written by WriteMap.
        /// </summary>
        const uint BUF = 0x03000014;

        /// <summary>Shows the window once (the user ticks "Insight!") with the device attached and
        /// reporting Insight; stops the window's thread poll at the end as the program's exit does.</summary>
        public class Window : IDisposable
        {
            /// <summary>
            /// Type 1 on /D2C/IE with the word 1 and the keys reports an application that uses
            /// Insight; with no map loaded yet the tree shows only "No valid map found".
            /// </summary>
            public Window()
            {
                InsightForm f = App.Form<InsightForm>();
                Device.Start();
                Ui.Run(() => App.Main.ShowForm(f));
                Assert.True(Ui.WaitFor(() => f.Visible));
                Device.Publish("/D2C/IE", Msg(w => { w.Write((byte)1); w.Write(1u); w.Write(Key1); w.Write(Key2); }));
                Assert.True(Ui.WaitFor(() => RowTexts(F<TreeViewAdv>("codeTree").Root).SequenceEqual(new[] { "No valid map found" })));
            }

            public void Dispose() => Ui.Run(() => App.Form<InsightForm>().Shutdown());
        }

        /// <summary>
        /// Start version; each Load increments it before use, so the first map and device version
        /// are 301.
        /// </summary>
        static ushort version = 300;

        static InsightForm Form => App.Form<InsightForm>();

        /// <summary>A private member of the window (controls and state).</summary>
        static T F<T>(string name) =>
            (T)typeof(InsightForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);

        static void Click(string item) => Ui.Run(() => F<ToolStripItem>(item).PerformClick());

        /// <summary>
        /// Texts of the direct children only, not of deeper rows.
        /// </summary>
        static string[] RowTexts(TreeNodeAdv node) => node.Children.Select(c => ((CodeNode)c.Tag).Text).ToArray();

        /// <summary>
        /// First row in depth-first order with that text and, if given, that data type; a null text
        /// matches rows without a name, as the unnamed program. First throws when nothing matches.
        /// </summary>
        static TreeNodeAdv Row(string tree, string text, string type = null) => Ui.Run(() =>
            All(F<TreeViewAdv>(tree).Root).First(n => ((CodeNode)n.Tag).Text == text && (type == null || ((CodeNode)n.Tag).DataType == type)));

        /// <summary>
        /// Each child followed by all its descendants, recursively.
        /// </summary>
        static System.Collections.Generic.IEnumerable<TreeNodeAdv> All(TreeNodeAdv node) =>
            node.Children.SelectMany(c => new[] { c }.Concat(All(c)));

        static void Select(string tree, string text, string type = null)
        {
            TreeNodeAdv row = Row(tree, text, type);
            Ui.Run(() => F<TreeViewAdv>(tree).SelectedNode = row);
        }

        /// <summary>The device reports application "demo" at the version (/status).</summary>
        static void DeviceApp(ushort ver)
        {
            // /status layout: a zero byte, "SIM", "demo" as zero-ended chars, the version and a
            // word; the wait ensures the main window has taken the version before a map is
            // compared with it.
            Device.Publish("/status", Msg(w =>
            {
                w.Write((byte)0); w.Write("SIM\0".ToCharArray()); w.Write("demo\0".ToCharArray()); w.Write(ver); w.Write(0x00022000u);
            }));
            Assert.True(Ui.WaitFor(() => MainForm.Instance.App?.Version == ver));
        }

        /// <summary>Checks that the window closed and opened the image, and answers with status 1.</summary>
        static void Opened()
        {
            // Both waits accept 3 or 2, so the first of them must be 3 (close) and the next 2
            // (open), which checks their order.
            Assert.Equal(new byte[] { 3 }, Device.WaitSent("/IE", p => p[0] == 3 || p[0] == 2));
            Assert.Equal(Msg(w => { w.Write((byte)2); w.Write(Key1); w.Write(Key2); }), Device.WaitSent("/IE", p => p[0] == 3 || p[0] == 2));
            Device.Publish("/D2C/IE", Msg(w => { w.Write((byte)4); w.Write((sbyte)1); w.Write(Key1); w.Write(Key2); w.Write(0u); }));
            // The code tree is enabled only once the open reply with status 1 has been handled.
            Assert.True(Ui.WaitFor(() => F<TreeViewAdv>("codeTree").Enabled));
        }

        /// <summary>The device runs "demo" at a new version and the IDE sends the map of it (VMAP:).</summary>
        static string Load(bool list = true)
        {
            // The device reports the version first, so the map written next matches it and is not
            // shown as a mismatch.
            DeviceApp(++version);
            string path = WriteMap("demo", version);
            if (!list)
                File.Delete(Path.Combine(Path.GetDirectoryName(path), "app.lst"));
            // Cleared before the map is handed over, so Opened sees only this load's close and
            // open.
            Device.ClearSent();
            InsightComm.Instance.SetVmapFile(path);   // what the main window does with the IDE's "VMAP:<path>"
            Opened();
            return path;
        }

        [Fact]
        public void MapFromIdeDropReloadAndDiskShowsTreeThreadsAndOpensImage()
        {
            // Loads a map, checks the tree, thread list and label, then drops a map of another
            // application, reloads, and rewrites the map on disk for the next version.
            string path = Load();
            Ui.Run(() =>
            {
                TreeNodeAdv task = F<TreeViewAdv>("codeTree").Root.Children.Single();
                Assert.Equal("Main (App.vpx)", ((CodeNode)task.Tag).Text);
                Assert.Equal(new[] { "VAR", "MainProg" }, RowTexts(task));
                Assert.Equal(new[] { "counter", "level", "buf", "worker", "cells" }, RowTexts(task.Children[0]));
                Assert.Equal("Map file: App.vmp", F<Label>("prjName").Text);
                var threads = F<ComboBox>("threadList").Items.Cast<ThreadListState>().ToArray();
                // Thread entries are the task itself, which is not selectable, then each thread by
                // its path joined with •.
                Assert.Equal(new[] { "Main", "Main: VAR•worker", "Main: VAR•cells[0]•VAR•thr", "Main: VAR•cells[1]•VAR•thr", "Main: MainProg" },
                    threads.Select(t => t.DisplayText));
                Assert.False(threads[0].Selectable);
            });

            // a dropped map of another application shows why it is not used
            string other = Path.Combine(Path.GetDirectoryName(WriteMap()), "Other.vmp");
            File.Move(Path.Combine(Path.GetDirectoryName(other), "App.vmp"), other);
            // OnDragDrop is protected, so it is invoked by reflection with a file drop of the one
            // path.
            Ui.Run(() => typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form,
                new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { other }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) }));
            Assert.True(Ui.WaitFor(() => F<Label>("prjName").Text == "Map file: Other.vmp" && F<Label>("lblError").Visible &&
                F<Label>("lblError").Text == "Map mismatch: Wrong application name or version"));

            // Reload goes back to the IDE's map
            Click("reloadMapToolStripMenuItem");
            Assert.True(Ui.WaitFor(() => F<Label>("prjName").Text == "Map file: App.vmp" && !F<Label>("lblError").Visible));

            // the map is rebuilt on disk for the next version: a warning until the device runs that version
            File.Copy(WriteMap("demo", (ushort)(version + 1)), path, true);
            Assert.True(Ui.WaitFor(() => F<Label>("lblError").Visible && F<Label>("lblError").Text == "Map mismatch: Wrong application name or version"));
            System.Threading.Thread.Sleep(500);
            // ++version now equals the version written above.
            DeviceApp(++version);
            Device.ClearSent();
            // A new Insight report makes the window close and reopen the image, which Opened
            // checks.
            Device.Publish("/D2C/IE", Msg(w => { w.Write((byte)1); w.Write(1u); w.Write(Key1); w.Write(Key2); }));
            Opened();
            Assert.True(Ui.WaitFor(() => !F<Label>("lblError").Visible));
        }
        /// <summary>A 0x07 write order of one scalar.</summary>
        static byte[] Write(uint var_ref, byte[] data) => Msg(w =>
        {
            w.Write((byte)7); w.Write((byte)0); w.Write((ushort)1);
            w.Write((ushort)1); w.Write((ushort)0); w.Write(0u); w.Write(var_ref); w.Write(0); w.Write(0u); w.Write((uint)data.Length); w.Write(data);
        });

        [Fact]
        public void SelectedVariableShowsReadsEditsWritesAndArraysShowInTableAndHex()
        {
            // Selects counter, reads it, edits it through the dialog, types a value and writes it,
            // then reads the array buf and checks its table and hex view.
            Load();
            Select("codeTree", "counter");
            Ui.Run(() =>
            {
                Assert.Equal("counter", F<Label>("varName").Text);
                Assert.Equal("INT", F<Label>("varType").Text);
                // Zero-width spaces in the path label are removed before comparing.
                Assert.Equal("VAR•counter", F<Label>("varPath").Text.Replace("\u200B", ""));
                Assert.Equal("⚠ Value has not been read", F<Label>("valueStatus").Text);
            });

            Device.ClearSent();
            Click("readToolStripMenuItem");   // Variables → Read (F5)
            Assert.Equal(Request(5, 0, COUNTER, 0, 0, 2), Device.WaitSent("/IE", p => p[0] == 5));
            Device.Publish("/D2C/IE", Reply(6, 0, COUNTER, -1, BitConverter.GetBytes((short)-1234)));
            // For an INT the edit control holds exactly one IntDataUpDown; Single throws
            // otherwise.
            IntDataUpDown field = Ui.Run(() => F<VarEditControl>("varEditControl").Controls.OfType<IntDataUpDown>().Single());
            Assert.True(Ui.WaitFor(() => !F<Label>("valueStatus").Visible && field.Visible && field.Text == "-1234"));
            Assert.Contains("-1234", Ui.Run(() => ((CodeNode)Row("codeTree", "counter").Tag).Value));

            // Edit (F2): the dialog's value is written at once
            Device.ClearSent();
            Ui.Run(() =>
            {
                // Queued before the click: the Edit item opens the dialog modally and blocks, and
                // the dialog's message loop then runs this action, which types 77 and accepts.
                Form.BeginInvoke((Action)(() =>
                {
                    VarEditDialog dlg = VarEditDialog.Dlg;
                    dlg.Controls.OfType<VarEditControl>().Single().Controls.OfType<IntDataUpDown>().Single().Text = "77";
                    dlg.AcceptButton.PerformClick();
                }));
                F<ToolStripItem>("editToolStripMenuItem").PerformClick();
            });
            Assert.Equal(Write(COUNTER, BitConverter.GetBytes((short)77)), Device.WaitSent("/IE", p => p[0] == 7));
            Assert.True(Ui.WaitFor(() => field.Text == "77"));

            // typed into the value field, then Write
            Device.ClearSent();
            // Focus is moved to the Write button before clicking, as a user would, in separate UI
            // calls so focus events are handled between them.
            Ui.Run(() => { field.Focus(); field.Text = "-5"; });
            Ui.Run(() => F<Button>("varWrite").Focus());
            Ui.Run(() => F<Button>("varWrite").PerformClick());
            Assert.Equal(Write(COUNTER, BitConverter.GetBytes((short)-5)), Device.WaitSent("/IE", p => p[0] == 7));

            // an array: table and hex view
            Select("codeTree", "buf");
            Device.ClearSent();
            Click("readToolStripMenuItem");
            // An array read asks for count 4 elements of size 1.
            Assert.Equal(Request(5, 0, BUF, 0, 4, 1), Device.WaitSent("/IE", p => p[0] == 5));
            // The last byte is 0x41: decimal 65 in the table and the character "A".
            Device.Publish("/D2C/IE", Reply(6, 0, BUF, -1, new byte[] { 1, 2, 3, 0x41 }));
            Assert.True(Ui.WaitFor(() => F<TabControl>("arrayTabs").Visible));
            Ui.Run(() =>
            {
                var rows = F<DataGridView>("arrayTable").Rows.Cast<DataGridViewRow>().ToArray();
                // Row names use the declared bounds 1..4, not zero-based indexes.
                Assert.Equal(new[] { "buf[1]", "buf[2]", "buf[3]", "buf[4]" }, rows.Select(r => r.Cells["colName"].Value));
                Assert.Equal(new[] { "1", "2", "3", "65" }, rows.Select(r => r.Cells["colValDec"].Value));
                Assert.Equal("A", rows[3].Cells["colValChar"].Value);
                Assert.Equal(new byte[] { 1, 2, 3, 0x41 }, F<MessageControls.FixedMixedEdit>("hexView").Packet.Data);
            });
        }
        /// <summary>A 20-byte 0x10 pause/resume order.</summary>
        static byte[] StartStop(bool start, uint dseg_ref, uint size) => Msg(w =>
        {
            w.Write((byte)0x10); w.Write(start); w.Write((ushort)(dseg_ref == 0 ? 0 : 1)); w.Write(dseg_ref); w.Write(0); w.Write(0u); w.Write(size);
        });

        /// <summary>A thread status (0x13 data): state, EIP, paused bit.</summary>
        static byte[] ThreadState(int state, uint eip, bool paused) =>
            Msg(w => { w.Write(state); w.Write(eip); w.Write(paused ? 1u : 0u); w.Write(0u); });

        /// <summary>
        /// Calls a protected handler of a control by reflection with EventArgs.Empty.
        /// </summary>
        static void Invoke(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { EventArgs.Empty });

        [Fact]
        public void ThreadsUpdatePauseResumeAndPausedStackShowsAndReads()
        {
            // Checks the thread poll and the update, pause and resume buttons for one thread and
            // for all, then reads a variable of the paused program's stack frame.
            Load();
            // auto update: the poll asks for every thread's state; off and on again polls at once
            Device.ClearSent();
            // The automatic poll asks for all four threads at once, the count at offset 2; the
            // first poll is given up to 7 seconds.
            Assert.Equal(4, BitConverter.ToUInt16(Device.WaitSent("/IE", p => p[0] == 0x13, 7000), 2));
            // The tool button and the menu item share one setting, so clicking the tool unchecks
            // the item.
            Click("autoUpdateThreadsTool");
            Assert.False(Ui.Run(() => F<ToolStripMenuItem>("autoUpdateToolStripMenuItem").Checked));
            Device.ClearSent();
            // Turning auto update back on polls at once, within a second.
            Click("autoUpdateToolStripMenuItem");
            Assert.Equal(4, BitConverter.ToUInt16(Device.WaitSent("/IE", p => p[0] == 0x13, 1000), 2));
            // update all
            Device.ClearSent();
            Click("updateThreadsTool");
            Assert.Equal(4, BitConverter.ToUInt16(Device.WaitSent("/IE", p => p[0] == 0x13), 2));

            // one thread: its state shows; update, pause (then status and stack are asked for) and resume it
            Device.Publish("/D2C/IE", Reply(0x13, 0, WORKER, 0, ThreadState(3, 0x110, false)));
            Select("codeTree", "worker");
            Assert.True(Ui.WaitFor(() => F<Label>("varThread").Text == "Running" && ((CodeNode)Row("codeTree", "worker").Tag).ThreadState.StartsWith("▶ Running")));
            Device.ClearSent();
            Click("codeCurrentThreadUpdateTool");
            Assert.Equal(Request(0x13, 0, WORKER, 0, 0, 4), Device.WaitSent("/IE", p => p[0] == 0x13));
            Click("codeCurrentThreadStopTool");
            Assert.Equal(StartStop(false, WORKER, 4), Device.WaitSent("/IE", p => p[0] == 0x10));
            // The device confirms the pause; the window then asks for worker's status and its
            // stack.
            Device.Publish("/D2C/IE", Msg(w => { w.Write((byte)0x10); w.Write((byte)2); w.Write((ushort)1); w.Write(WORKER); w.Write(0); w.Write(1); w.Write(8); }));
            Assert.Equal(Request(0x13, 0, WORKER, 0, 0, 4), Device.WaitSent("/IE", p => p[0] == 0x13));
            Assert.Equal(0x12, Device.WaitSent("/IE", p => p[0] == 0x12)[0]);
            Assert.True(Ui.WaitFor(() => F<Label>("varThread").Text == "Paused"));
            Click("codeCurrentThreadResumeTool");
            Assert.Equal(StartStop(true, WORKER, 4), Device.WaitSent("/IE", p => p[0] == 0x10));

            // pause all; the program reports paused inside tmr; its stack is asked for when it is chosen
            Device.ClearSent();
            Click("stopAllThreadsTool");
            // Pause all: reference 0, count 0 and size 0.
            Assert.Equal(StartStop(false, 0, 0), Device.WaitSent("/IE", p => p[0] == 0x10));
            // State 8 with the paused word set marks the program Stopped.
            Device.Publish("/D2C/IE", Reply(0x13, 0, PROGRAM, 0, ThreadState(8, 0x110, true)));
            ComboBox threads = Ui.Run(() => F<ComboBox>("threadList"));
            ThreadListState prog = Ui.Run(() => threads.Items.Cast<ThreadListState>().Single(t => t.ThreadText == "MainProg"));
            Assert.True(Ui.WaitFor(() => ((ThreadData)prog.Node.Data).Stopped));
            // Setting SelectedItem in code does not raise SelectionChangeCommitted, so the handler
            // is invoked directly to act as a user's choice.
            Ui.Run(() => { threads.SelectedItem = prog; Invoke(threads, "OnSelectionChangeCommitted"); });
            Assert.Equal(Msg(w => { w.Write((byte)0x12); w.Write((byte)0); w.Write((ushort)1); w.Write(PROGRAM); w.Write(0); w.Write(0u); w.Write(0u); }),
                Device.WaitSent("/IE", p => p[0] == 0x12));
            // Same two frames as the data tests: tmr's data at 0x30 with EIP 0x110, then MainProg.
            Device.Publish("/D2C/IE", Msg(w =>
            {
                w.Write((byte)0x12); w.Write((byte)0); w.Write((ushort)1); w.Write(PROGRAM); w.Write(0); w.Write(THR_REF);
                w.Write((ushort)2); w.Write(0x30u); w.Write(0x110u); w.Write(0u); w.Write(0x210u);
            }));
            Assert.True(Ui.WaitFor(() => F<TreeViewAdv>("threadTree").Visible));
            Ui.Run(() =>
            {
                TreeNodeAdv[] frames = F<TreeViewAdv>("threadTree").Root.Children.ToArray();
                Assert.Equal(new[] { "tmr", "MainProg" }, frames.Select(f => ((CodeNode)f.Tag).Text));
                Assert.Equal(new[] { "#0", "#1" }, frames.Select(f => ((CodeNode)f.Tag).LevelStr));
                Assert.True(frames[0].IsExpanded);
            });

            // a variable of the paused frame is read with the thread's reference
            Select("threadTree", "pt");
            Device.ClearSent();
            Click("readToolStripMenuItem");
            // Read from the thread tree, the request carries the thread reference.
            Assert.Equal(Request(5, THR_REF, PT, 0, 0, 4), Device.WaitSent("/IE", p => p[0] == 5));
            Device.Publish("/D2C/IE", Reply(6, THR_REF, PT, -1, BitConverter.GetBytes(2500)));
            Assert.True(Ui.WaitFor(() => ((CodeNode)Row("threadTree", "pt").Tag).Value?.Contains("2500") == true));

            // resume the shown thread, then all
            Click("threadResumeTool");
            // Resuming the shown program thread sends its reference with size 0.
            Assert.Equal(StartStop(true, PROGRAM, 0), Device.WaitSent("/IE", p => p[0] == 0x10));
            Click("startAllThreadsTool");
            Assert.Equal(StartStop(true, 0, 0), Device.WaitSent("/IE", p => p[0] == 0x10));
        }
        static TreeNodeAdv Selected(string tree) => Ui.Run(() => F<TreeViewAdv>(tree).SelectedNode);

        [Fact]
        public void BreakpointsFindFollowReferenceGlobalOfStackVariableAndBack()
        {
            // Checks the breakpoint tool and menu item, find by name, the jump from a stack
            // variable to its global, following an access input's reference to counter, and Back.
            Load();
            // breakpoints: the tool and the menu send the order and keep each other's check; the device's status sets it
            Device.ClearSent();
            // The tool and the menu item send the order and mirror each other's check.
            Click("enableBreakpointsTool");
            Assert.Equal(new byte[] { 0x20, 1 }, Device.WaitSent("/IE", p => p[0] == 0x20));
            Assert.True(Ui.Run(() => F<ToolStripMenuItem>("enableBreakpointsToolStripMenuItem").Checked));
            Click("enableBreakpointsToolStripMenuItem");
            Assert.Equal(new byte[] { 0x20, 0 }, Device.WaitSent("/IE", p => p[0] == 0x20));
            Assert.False(Ui.Run(() => F<ToolStripButton>("enableBreakpointsTool").Checked));
            // The last word of a status reply set to 1 checks the breakpoint tool.
            Device.Publish("/D2C/IE", Msg(w => { w.Write((byte)4); w.Write((sbyte)1); w.Write(Key1); w.Write(Key2); w.Write(1u); }));
            Assert.True(Ui.WaitFor(() => F<ToolStripButton>("enableBreakpointsTool").Checked));

            // find (Ctrl+F) by part of the name, Enter on the result goes to it
            Click("findVarToolStripMenuItem");
            ListBox results = Ui.Run(() => F<ListBox>("searchResult"));
            Ui.Run(() =>
            {
                Assert.False(F<SplitContainer>("splitMainSearch").Panel2Collapsed);
                // Lowercase "counter" is found by "COUNT".
                F<TextBox>("searchText").Text = "COUNT";
                F<Button>("searchButton").PerformClick();
                Assert.Equal("counter", ((nodeData)results.Items.Cast<object>().Single()).Name);
                results.SelectedIndex = 0;
                // OnKeyUp is protected, so Enter on the result is invoked by reflection.
                typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(results, new object[] { new KeyEventArgs(Keys.Enter) });
            });
            Assert.True(Ui.WaitFor(() => F<Label>("varName").Text == "counter"));
            Assert.Same(Row("codeTree", "counter"), Selected("codeTree"));

            // the program paused inside tmr, its stack shown
            Device.Publish("/D2C/IE", Reply(0x13, 0, PROGRAM, 0, ThreadState(8, 0x110, true)));
            ComboBox threads = Ui.Run(() => F<ComboBox>("threadList"));
            ThreadListState prog = Ui.Run(() => threads.Items.Cast<ThreadListState>().Single(t => t.ThreadText == "MainProg"));
            Assert.True(Ui.WaitFor(() => ((ThreadData)prog.Node.Data).Stopped));
            Device.ClearSent();
            Ui.Run(() => { threads.SelectedItem = prog; Invoke(threads, "OnSelectionChangeCommitted"); });
            Assert.NotNull(Device.WaitSent("/IE", p => p[0] == 0x12));
            Device.Publish("/D2C/IE", Msg(w =>
            {
                w.Write((byte)0x12); w.Write((byte)0); w.Write((ushort)1); w.Write(PROGRAM); w.Write(0); w.Write(THR_REF);
                w.Write((ushort)2); w.Write(0x30u); w.Write(0x110u); w.Write(0u); w.Write(0x210u);
            }));
            Assert.True(Ui.WaitFor(() => F<TreeViewAdv>("threadTree").Visible));

            // the global of a stack variable
            Select("threadTree", "pt");
            Click("threadFindGlobalVarTool");
            nodeData pt = ((CodeNode)Selected("codeTree").Tag).Node;
            // The code tree selects the static pt of the map, not the dynamic frame node.
            Assert.True(pt.Ref == PT && !pt.DynamicNode);

            // follow the reference of an ACCESS input: the device gives the address of counter
            Select("threadTree", "src");
            Device.ClearSent();
            Click("readToolStripMenuItem");
            // The var_ref of the src request sits at offset 12: the 4-byte header, two ushorts and
            // thr_ref before it.
            byte[] read = Device.WaitSent("/IE", p => p[0] == 5);
            Device.Publish("/D2C/IE", Msg(w =>
            {
                w.Write((byte)6); w.Write((byte)0); w.Write((ushort)1); w.Write(Key1); w.Write(Key2);
                // Answered with the request's own var_ref; the 4-byte data 0x10 is counter's
                // offset in 0x04000010, so the window resolves it to VAR•counter.
                w.Write((ushort)1); w.Write((ushort)1); w.Write(THR_REF); w.Write(BitConverter.ToUInt32(read, 12)); w.Write(-1); w.Write(4u); w.Write(0x10u);
            }));
            Assert.True(Ui.WaitFor(() => F<Button>("btnGlobalValue").Visible));
            Assert.Equal(" => VAR•counter", Ui.Run(() => ((CodeNode)Row("threadTree", "src").Tag).NodeRef));
            Ui.Run(() => F<Button>("btnGlobalValue").PerformClick());
            Assert.Same(Row("codeTree", "counter"), Selected("codeTree"));

            // back to the node shown before
            Click("backButtonTool");
            Assert.Same(pt, ((CodeNode)Selected("codeTree").Tag).Node);
        }
        [Fact]
        public void ValueFieldKeepsEachVariablesOwnValue()
        {
            // Types 5 into level's field, then selects counter and moves focus, and checks the
            // value stayed with level while counter still shows 0, unread.
            Load();
            Select("codeTree", "level");
            IntDataUpDown field = Ui.Run(() => F<VarEditControl>("varEditControl").Controls.OfType<IntDataUpDown>().Single());
            Ui.Run(() => field.Text = "5");
            Select("codeTree", "counter");
            Ui.Run(() => field.Focus());
            Ui.Run(() => F<Button>("varWrite").Focus());
            Ui.Run(() =>
            {
                // the typed value went to level; counter, never read, shows 0 and stays unread
                Assert.Equal("0", field.Text);
                Assert.False(((CodeNode)Row("codeTree", "counter").Tag).Node.Data.Valid);
                Assert.Equal("5", ((CodeNode)Row("codeTree", "level").Tag).Value.Trim().Split(' ')[0]);
            });
        }

        [Fact]
        public void MapsThatCannotBeUsedShowWhyAndProgramWithoutListShows()
        {
            // without the .lst the program has no name: it still shows
            Load(list: false);
            // Without the list the program has no name, so it is found by its PROGRAM type and a
            // null text.
            Select("codeTree", null, "PROGRAM");
            Ui.Run(() =>
            {
                Assert.Equal("PROGRAM", F<Label>("varType").Text);
                Assert.False(F<Label>("varPath").Visible);
            });

            string dir = Path.GetDirectoryName(WriteMap());
            // A map path with no file shows the build hint.
            InsightComm.Instance.SetVmapFile(Path.Combine(dir, "Missing.vmp"));
            Assert.True(Ui.WaitFor(() => F<Label>("lblError").Text == "No map file found. Please build project with debug enabled."));
            // Eight arbitrary bytes cannot be parsed as a map.
            File.WriteAllBytes(Path.Combine(dir, "Bad.vmp"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            InsightComm.Instance.SetVmapFile(Path.Combine(dir, "Bad.vmp"));
            Assert.True(Ui.WaitFor(() => F<Label>("lblError").Text == "Failed to parse map file"));

            // an application without Insight
            Device.Publish("/D2C/IE", new byte[] { 1, 0, 0, 0, 0 });
            Assert.True(Ui.WaitFor(() => RowTexts(F<TreeViewAdv>("codeTree").Root).SequenceEqual(new[] { "Device application does not use Insight" })));
            // Reports Insight again, so the shared window is back in that state for later tests.
            Device.Publish("/D2C/IE", Msg(w => { w.Write((byte)1); w.Write(1u); w.Write(Key1); w.Write(Key2); }));
        }
    }
}
