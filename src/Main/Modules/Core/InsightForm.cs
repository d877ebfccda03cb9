/*
 * Implements the debugger-style monitor window that shows a target device's program variables,
 * threads and call stacks in two trees and a detail panel. The constructor subscribes to the
 * shared InsightComm singleton, which also becomes the static nodeData.ieData used by every node.
 * Device events can arrive on non-UI threads, so each handler first re-posts itself to the UI
 * thread with BeginInvoke. Handlers then match the event's task id against the loaded vmapTask
 * list and hand the payload to nodeData. The array region fills the value grid, either bound to
 * rowData for one dimension or filled cell by cell for two.
 */
using Aga.Controls.Tree.NodeControls;
using Main.Controls.Containers;
using Main.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Main.Modules.Core
{
    public partial class InsightForm : BaseForm
    {
        InsightComm comm;
        /// <summary>
        /// Auto-reset, so each Set releases a single waiter; Shutdown sets it so a waiter is not
        /// left blocked.
        /// </summary>
        AutoResetEvent sendUpdateEvent = new AutoResetEvent(false);
        /// <summary>
        /// Reused as the grid's DataSource for one-dimensional arrays; BuildArrayTable1D clears and
        /// refills it rather than replacing it.
        /// </summary>
        readonly BindingList<RowData> rowData = new BindingList<RowData>();
        Log logger;
        bool debug_enabled;
        bool deviceSupport;
        DateTime lastCodeTreeData = DateTime.MinValue;
        InsightData ieData;
        CodeTreeModel model;
        /// <summary>
        /// Set by ConfigureArrayTable1D and ConfigureArrayTable2D to record which grid layout is
        /// currently in place.
        /// </summary>
        bool arrayTable2D;

        nodeData currentNode;
        nodeData currentThread;
        nodeData currentStaticNode;

        bool codeThreadActive;
        bool threadTreeActive;

        nodeData mouseNode;

        vmapTask[] tasks;

        VMapFile oldMapFile;
        VMapFile nextMapFile;

        object MapLock = new object();
        MapState oldMapState = MapState.MAP_NULL;
        MapState nextMapState = MapState.MAP_NULL;

        bool map_changed;
        FileSystemWatcher vmpWatcher;

        System.Threading.Thread autoUpdateThread;
        /// <summary>
        /// Manual-reset, so once Shutdown sets it, it stays signalled for every later wait.
        /// </summary>
        readonly System.Threading.ManualResetEvent autoUpdateStopEvent = new System.Threading.ManualResetEvent(false);

        nodeData prevNode;

        /// <summary>
        /// NoPrefix makes '&amp;' in names draw literally instead of as a mnemonic underline.
        /// </summary>
        const TextFormatFlags threadListFormat = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
        /// <summary>
        /// Same as threadListFormat, plus NoPadding so text draws without the extra side padding.
        /// </summary>
        const TextFormatFlags searchListFormat = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;

        string searchString = "";

        private IContainer components;
        private Panel rightPanel;
        private GroupBox valueGroup;
        private TabControl arrayTabs;
        private TabPage tablePage;
        private DataGridView arrayTable;
        private TabPage binPage;
        private MessageControls.FixedMixedEdit hexView;
        private VarEditControl varEditControl;
        private Panel largeValPanel;
        private FlowLayoutPanel rwPanel;
        private Button varRead;
        private Button varWrite;
        private GroupBox statusGroup;
        private TableLayoutPanel varPanel;
        private Label lblName;
        private Label varName;
        private Label lblType;
        private Label varType;
        private Label lblLastRead;
        private Label lastReadLabel;
        private Label lblThread;
        private Label varThread;
        private Label lblTest;
        private Label varTest;
        private Label lblError;
        private MenuStrip menuStrip1;
        private ContextMenuStrip threadMenu;
        private ToolStripMenuItem stopThreadToolStripMenuItem;
        private ToolStripMenuItem startThreadToolStripMenuItem;
        private ToolStripMenuItem getStackToolStripMenuItem;
        private SplitContainer splitCodeThreads;
        private Label threadStatus;
        private ToolStripMenuItem breakpointsToolStripMenuItem;
        private ToolStripMenuItem enableBreakpointsToolStripMenuItem;
        private ToolStripMenuItem threadsToolStripMenuItem;
        private ToolStripMenuItem autoUpdateToolStripMenuItem;
        private ToolStripMenuItem updateToolStripMenuItem;
        private GroupBox callStackGroup;
        private Label varPath;
        private Label nodeStatus;
        private Label valueStatus;
        private ToolStripMenuItem debugToolStripMenuItem;
        private ToolStripMenuItem showDebugValuesToolStripMenuItem;
        private Label lblEip;
        private Label varEip;
        private Label lblPath;
        private ToolStripMenuItem stopAllToolStripMenuItem;
        private ToolStripMenuItem updateCurrentThreadToolStripMenuItem;
        private ToolStripMenuItem getThreadStatusToolStripMenuItem;
        private ContextMenuStrip varMenu;
        private ToolStripMenuItem readValueToolStripMenuItem;
        private ToolStripMenuItem editValueToolStripMenuItem;
        private ToolStripMenuItem findGlobalValueToolStripMenuItem;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colValDec;
        private DataGridViewTextBoxColumn colValHex;
        private DataGridViewTextBoxColumn colValChar;
        private DataGridViewTextBoxColumn colValBool;
        private DataGridViewTextBoxColumn colValFloat;
        private ToolStripMenuItem mapToolStripMenuItem;
        private ToolStripMenuItem reloadMapToolStripMenuItem;
        private ToolStripMenuItem resumeAllToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ToolStripMenuItem collapseAllToolStripMenuItem1;
        private ToolStripMenuItem collapseAllToolStripMenuItem;
        private ToolStripButton reloadVarsTool;
        private System.Windows.Forms.Timer detailsUpdateTimer;
        private ToolStripButton enableBreakpointsTool;
        private ToolStripButton updateThreadsTool;
        private ToolStripButton stopAllThreadsTool;
        private ToolStripButton startAllThreadsTool;
        private ToolStripMenuItem readToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem stopCurrentThreadToolStripMenuItem;
        private ToolStripMenuItem resumeCurrentThreadToolStripMenuItem;
        private ToolStripButton codeCurrentThreadUpdateTool;
        private ToolStripButton codeCurrentThreadStopTool;
        private ToolStripButton codeCurrentThreadResumeTool;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton autoUpdateThreadsTool;
        private Aga.Controls.Tree.TreeViewAdv codeTree;
        private NodeStateIcon nodeIcon;
        private NodeTextBox nodeName;
        private NodeTextBox nodeType;
        private NodeTextBox nodeValue;
        private NodeTextBox nodeSeparator;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton backButtonTool;
        private NodeTextBox nodeThreadSta;
        private Aga.Controls.Tree.TreeViewAdv threadTree;
        private NodeTextBox stackLevelText;
        private NodeTextBox stackNameText;
        private NodeTextBox stackRefText;
        private NodeTextBox stackType;
        private NodeTextBox stackValueText;
        private NodeIcon stackIcon;
        private NodeTextBox stackSeparatorText;
        private Label lblGlobalVal;
        private Button btnGlobalValue;
        private Label varGlobalVal;
        private NodeTextBox nodeNodeRef;
        private ToolStripMenuItem testToolStripMenuItem;
        private ComboBox threadList;
        private FlowLayoutPanel threadMenuPanel;
        private ToolStrip threadToolStrip;
        private ToolStripButton threadRefreshTool;
        private ToolStripButton threadStopTool;
        private ToolStripButton threadResumeTool;
        private ToolStripButton threadUpdateStackTool;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton threadGoToTool;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton threadSyncVariableTool;
        private ToolStripMenuItem showThreadToolStripMenuItem;
        private ToolStripButton threadFindGlobalVarTool;
        private ToolStripMenuItem findGlobalVariableToolStripMenuItem;
        private ToolStripButton threadFollowRefTool;
        private Panel searchPanel;
        private ListBox searchResult;
        private FlowLayoutPanel searchMenuPanel;
        private TextBox searchText;
        private Button searchButton;
        private SplitContainer splitMainSearch;
        private ToolStripMenuItem findVarToolStripMenuItem;
        private ToolStrip searchToolStrip;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton closeSearchTool;
        private GroupBox prjGroup;
        private Label prjName;

        public InsightForm()
        {
            InitializeComponent();

            // The model must exist before codeTree.Model is assigned below.
            model = new CodeTreeModel();
            comm = InsightComm.Instance;
            comm.ConnectedChanged += ConnectionChanged;
            comm.DeviceConnectedChanged += DeviceConnectionChanged;
            comm.VmapFileChanged += VmapFileChanged;
            comm.InsightInfoUpdated += Comm_InsightInfoUpdated;
            logger = Log.Instance;

            codeTree.Model = model;
            // Designer row heights and indents are scaled to the form's DPI so rows stay legible
            // on high-DPI screens.
            codeTree.RowHeight = Utils.DpiScale(this, codeTree.RowHeight);
            codeTree.Indent = Utils.DpiScale(this, codeTree.Indent);
            threadTree.RowHeight = Utils.DpiScale(this, threadTree.RowHeight);
            threadTree.Indent = Utils.DpiScale(this, threadTree.Indent);

            // The comm singleton is also the data source, and nodeData.ieData is static, so every
            // node shares this one connection and the subscriptions below are made on the same
            // object as comm.
            ieData = comm;
            nodeData.ieData = ieData;
            nodeData.ieData.VarUpdated += IeData_VarUpdated;
            nodeData.ieData.BulkUpdate += IeData_BulkUpdate;
            nodeData.ieData.StatusUpdate += IeData_StatusUpdate;
            nodeData.ieData.StartStopStatus += IeData_StartStopStatus;
            nodeData.ieData.StackUpdate += IeData_StackUpdate;
            nodeData.ieData.ThreadUpdated += IeData_ThreadUpdated;
            nodeData.NodeUpdated += NodeData_NodeUpdated;

            // Columns come from the designer (colName, colValDec and so on), so the grid must not
            // generate its own columns from RowData properties.
            arrayTable.AutoGenerateColumns = false;
            // Starts with only the name and path visible until a node is selected.
            ShowStatusLabels(false, false, false);
            nodeData.ImgMap.LoadImages(Utils.Dpi(this));
        }

        private void Comm_InsightInfoUpdated(bool ena)
        {
            // Records the flag reported by the device before UpdateMaps runs, so UpdateMaps sees
            // the new value.
            deviceSupport = ena;
            UpdateMaps();
        }

        private void IeData_ThreadUpdated(uint key1, uint key2,
            ushort task_id, uint thr_ref, uint dseg_ref,
            ThreadFlags flags, int start_idx, byte[] data)
        {
            // Events arriving before any map is loaded are dropped, even before marshalling to the
            // UI thread.
            if (tasks != null)
            {
                if (InvokeRequired)
                {
                    // Re-posts the same arguments to the UI thread; the return keeps the body from
                    // also running on the calling thread.
                    BeginInvoke(new ThreadUpdatedHandler(IeData_ThreadUpdated),
                        key1, key2, task_id, thr_ref, dseg_ref, flags, start_idx, data);
                    return;
                }

                foreach (vmapTask t in tasks)
                {
                    if (t.task_ref == task_id)
                    {
                        // Updates the thread only when the key pair in the event equals the map
                        // file's image_key pair for this task, so data from a different image is
                        // not applied.
                        if (t.img.file.image_key[0] == key1 && t.img.file.image_key[1] == key2)
                        {
                            nodeData.UpdateThreadStatus(t, dseg_ref, flags, start_idx, data);
                        }
                        else
                        {
                            Console.WriteLine("Key mismatch");
                        }
                    }
                }
            }
        }

        private void IeData_StackUpdate(ushort task_id, uint dseg_ref, int start_idx, uint thr_ref, List<(uint, uint)> stack)
        {
            if (InvokeRequired)
            {
                // Marshals to the UI thread because UpdateCallStack changes tree nodes.
                BeginInvoke(new StackUpdateHandler(IeData_StackUpdate),
                    task_id, dseg_ref, start_idx, thr_ref, stack);
                return;
            }
            DateTime start = DateTime.Now;
            // Does not stop at the first match, so every task with this task_ref gets the stack.
            foreach (vmapTask t in tasks)
            {
                if (t.task_ref == task_id)
                {
                    nodeData.UpdateCallStack(t, dseg_ref, start_idx, thr_ref, stack);
                }
            }
            DateTime end = DateTime.Now;
            // Logs how long the tree update took, measured with wall-clock DateTime.Now.
            Console.WriteLine("Stack update: {0} ms", (end - start).TotalMilliseconds);
        }

        /// <summary>
        /// Returns the thread node from the first task whose task_ref matches, or null when no task
        /// matches.
        /// </summary>
        private nodeData FindThreadByRef(ushort task_id, uint dseg_ref, int start)
        {
            foreach (vmapTask t in tasks)
            {
                if (t.task_ref == task_id)
                {
                    return nodeData.GetThread(t, dseg_ref, start);
                }
            }
            return null;
        }

        private void IeData_StartStopStatus(ushort task_id, uint dseg_ref, int start, int res, int status, bool starting, bool stopped)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new StartStopStatusHandler(IeData_StartStopStatus),
                            task_id, dseg_ref, start, res, status, starting, stopped);
                return;
            }
            string err_str = null;
            Console.WriteLine("{0} thread: {1}, new state: {2}, stopped: {3}",
                starting ? "Start" : "Stop", res, status, stopped);
            // res reports the outcome: 1 is success, the negative values map to the messages
            // below, and any other value does nothing.
            switch (res)
            {
                case 1:
                {
                    nodeData t = FindThreadByRef(task_id, dseg_ref, start);
                    if (t != null)
                    {
                        ThreadData td = (ThreadData)t.Data;
                        ThreadData.ThreadState state = ThreadData.ThreadState.FromId(status);
                        // StopPending is set from the event even when the state id is unknown,
                        // before the status is applied.
                        td.StopPending = stopped;
                        Console.WriteLine("\tStatus: {0}", state);
                        // FromId can return null; the status is then left as it was, but the
                        // thread is still re-read and redrawn.
                        if (state != null)
                        {
                            td.SetThreadStatus(state, stopped);
                        }
                        ReadThread(t);
                        t.Refresh();
                        // The detail panel is refreshed only for the selected node.
                        if (t == currentNode)
                        {
                            ShowNodeDetails(t);
                            // After a stop (starting false) the selected thread's stack is
                            // requested so it can be shown; after a start no stack is fetched.
                            if (!starting)
                            {
                                comm.SendIEThreadGetStack(t);
                            }
                        }
                    }
                    break;
                }
                case -1:
                    err_str = "Failed to resume thread";
                    break;
                case -2:
                    err_str = "Failed to pause thread";
                    break;
                case -3:
                    err_str = "Thread is in wrong state";
                    break;
                case -4:
                    err_str = "Can not find thread";
                    break;
            }
            // Only the failure codes set err_str, so success shows no message box.
            if (err_str != null)
            {
                MessageBox.Show(this, err_str, "Thread", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Keeps the menu item and the toolbar button checked in step so both show the same
        /// breakpoint state.
        /// </summary>
        private void SetBreakpointStatus(bool enabled)
        {
            enableBreakpointsToolStripMenuItem.Checked = enabled;
            enableBreakpointsTool.Checked = enabled;
        }

        private void IeData_StatusUpdate(uint key1, uint key2, sbyte status, uint flags)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new StatusHandler(IeData_StatusUpdate), key1, key2, status, flags);
                return;
            }
            Console.WriteLine("Status: {0}", status);
            // Status 1 clears any error, -1 and -2 set one, and 0 or any other value leaves the
            // display unchanged.
            switch (status)
            {
                case 1:
                    SetError(null);
                    // Bit 0 of flags carries the breakpoint state; for example flags 3 gives 3 & 1
                    // = 1, so breakpoints show as enabled, while flags 2 gives 0 and shows them
                    // disabled.
                    SetBreakpointStatus((flags & 1u) == 1);
                    break;
                case -1:
                    SetError("Error");
                    break;
                case -2:
                    {
                        string add = "";
                        // Adds the loaded map's application name and version to the wrong-key
                        // message. app_ver is split as hundreds and remainder: 123 gives "V1.23",
                        // and D2 pads 105 to "V1.05".
                        if (tasks != null && tasks.Length > 0)
                        {
                            add += String.Format("\r\nApplication: {0} V{1}.{2:D2}",
                                    tasks[0].img.file.app_name,
                                    tasks[0].img.file.app_ver / 100,
                                    tasks[0].img.file.app_ver % 100);
                        }
                        Console.WriteLine("Key: {0:X} {1:X}: {2}", key1, key2, add);
                        SetError(GetMapStateString(MapState.MAP_WRONG_KEY) + add);
                        return;
                    }
                case 0:
                    break;
            }
        }

        public override void Shutdown()
        {
            // The connection is closed before the events are signalled, so a thread woken by them
            // finds comm already closed.
            base.Shutdown();
            ieData.Close();
            // Wakes any thread waiting on either event so it can observe shutdown and exit.
            autoUpdateStopEvent.Set();
            sendUpdateEvent.Set();
        }

        /// <summary>
        /// Passes straight through to the base form in both directions.
        /// </summary>
        public override bool FormEnabled
        {
            get
            {
                return base.FormEnabled;
            }
            set
            {
                base.FormEnabled = value;
            }
        }

        private void ConnectionChanged(object sender, EventArgs e)
        {
            // Events come from a singleton that outlives the form, so a handler can run after the
            // form is disposed and must not touch its controls.
            if (IsDisposed)
            {
                return;
            }
            UpdateConnected();
        }

        private void DeviceConnectionChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            UpdateConnected();
        }

        private void UpdateConnected()
        {
            if (IsDisposed)
            {
                return;
            }
            // Connection state is read from the DeviceComm singleton, not from the event
            // arguments, so both connection events lead to the same check.
            if (Main.Data.DeviceComm.Instance.DeviceConnected)
            {
                Console.WriteLine("Device connected");
                SetEnabled(true);
                // On connect the image is reopened with the current map's key before the status is
                // refreshed.
                OpenImage();
                UpdateStatus();
            }
            else
            {
                UpdateStatus();
            }
        }

        private void UpdateStatus()
        {
            // Nothing to clear when no map is loaded; this check runs before marshalling, on the
            // calling thread.
            if (tasks == null)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(UpdateStatus));
                return;
            }
            // Clears only when the device has gone away while MainForm reports Running. It then
            // empties the detail and thread views, resets every thread's status in every task and
            // clears the selection, so stale state is not shown.
            if (!Main.Data.DeviceComm.Instance.DeviceConnected && Main.Properties.MainForm.Instance.Running)
            {
                ShowNodeDetails(null);
                ShowThread(null);
                foreach (vmapTask task in tasks)
                {
                    foreach (nodeData node in task.Threads.Values)
                    {
                        if (node.Data is ThreadData td)
                        {
                            td.ClearThreadStatus(task);
                            node.Refresh();
                        }
                    }
                }
                codeTree.SelectedNode = null;
            }
        }

        private void OpenImage()
        {
            // Does nothing without a loaded map. Otherwise the connection is closed first, then
            // reopened with the first task's image key pair.
            if (tasks != null && tasks.Length > 0)
            {
                nodeData.ieData.Close();
                nodeData.ieData.Open(tasks[0].img.file.image_key[0], tasks[0].img.file.image_key[1]);
            }
        }

        private void InsightForm_VisibleChanged(object sender, EventArgs e)
        {
            // Monitor mode is switched on while the form is visible and off when it is hidden, so
            // the device is only polled while someone can see the data.
            comm.SetIEMode(InsightComm.IEMode.IE_MODE_MON, Visible);
        }

        /// <summary>
        /// Adds nothing to the base layout handling; LoadLayout below is the same.
        /// </summary>
        public override void SaveLayout(LayoutData layout)
        {
            base.SaveLayout(layout);
        }

        public override void LoadLayout(LayoutData layout)
        {
            base.LoadLayout(layout);
        }

        #region ArrayTables
        private void ConfigureArrayTable1D()
        {
            arrayTable2D = false;
            // The DataSource is cleared before removing columns, because a bound grid is not safe
            // to restructure. The designer columns are then re-added in a fixed order.
            arrayTable.DataSource = null;
            arrayTable.Columns.Clear();
            arrayTable.RowHeadersVisible = false;
            arrayTable.Columns.AddRange(colName, colValDec, colValHex, colValChar, colValBool, colValFloat);
        }

        /// <summary>
        /// Builds one column per index of the second dimension, bounds inclusive; arr_low2 0 and
        /// arr_high2 3 give four columns headed "0" to "3". Rows are added later by
        /// BuildArrayTable2D.
        /// </summary>
        private void ConfigureArrayTable2D(VmapVar var)
        {
            arrayTable2D = true;
            arrayTable.DataSource = null;
            arrayTable.Columns.Clear();
            arrayTable.RowHeadersVisible = true;
            // Row headers carry the first-dimension index, so they are shown with a fixed width.
            arrayTable.RowHeadersWidth = 64;
            for (uint i = var.arr_low2; i <= var.arr_high2; i++)
            {
                var col = new DataGridViewTextBoxColumn
                {
                    HeaderText = i.ToString(),
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    Width = 72
                };
                arrayTable.Columns.Add(col);
            }
        }

        /// <summary>
        /// Checks the types in a fixed order: integer, bool, float, double, then any other type
        /// through SimpleString. A null value gives an empty string.
        /// </summary>
        private string FormatArrayCell(VmpDataType data)
        {
            var id = data as IntegerData;
            var bd = data as BoolData;
            var fd = data as FloatData;
            var dd = data as DoubleData;
            if (id != null)
            {
                // false is passed to GetString for integers here; Parse in ParseArrayCell is
                // called with the same false.
                return id.GetString(false);
            }
            if (bd != null)
            {
                return bd.Value ? "True" : "False";
            }
            if (fd != null)
            {
                return fd.GetString();
            }
            if (dd != null)
            {
                return dd.GetString();
            }
            else if (data != null)
            {
                return data.SimpleString();
            }
            return "";
        }

        /// <summary>
        /// Writes the parsed text into data and returns true on success. Types other than integer,
        /// bool, float and double return false and are left unchanged.
        /// </summary>
        private bool ParseArrayCell(VmpDataType data, string value)
        {
            var id = data as IntegerData;
            var bd = data as BoolData;
            var fd = data as FloatData;
            var dd = data as DoubleData;
            if (id != null)
            {
                return id.Parse(value, false);
            }
            else if (bd != null)
            {
                // bool.TryParse accepts "True" or "false" without regard to case, so the text
                // FormatArrayCell produces parses back.
                if (bool.TryParse(value, out bool result))
                {
                    bd.Value = result;
                    return true;
                }
                return false;
            }
            else if (fd != null)
            {
                return fd.Parse(value);
            }
            else if (dd != null)
            {
                return dd.Parse(value);
            }
            return false;
        }

        private void BuildArrayTable1D(nodeData nd, ArrayData ad)
        {
            ConfigureArrayTable1D();
            rowData.Clear();
            // Columns are shown by element type: char only for USINT and SINT, decimal and hex for
            // integer types, bool for BOOL and float for float types.
            colValChar.Visible = nd.var.Type == VarType.USINT || nd.var.Type == VarType.SINT;
            colValHex.Visible = nd.var.Type.Flags.HasFlag(VarType.VarFlags.INTEGER);
            colValDec.Visible = nd.var.Type.Flags.HasFlag(VarType.VarFlags.INTEGER);
            colValBool.Visible = nd.var.Type == VarType.BOOL;
            colValFloat.Visible = nd.var.Type.Flags.HasFlag(VarType.VarFlags.FLOAT);
            // Walks the node's own elements in order, positions 0 to Count - 1.
            for (int i = 0; i < nd.Elements.Count; i++)
            {
                // Converts the position within this node into an offset from the start of the
                // declared array. With var.arr_low 1 and nd.arr_low 5, position 0 gives index 4.
                uint index = nd.arr_low + (uint)i - nd.var.arr_low;
                if (nd.Elements[i].Data is IntegerData idat)
                {
                    // The byte offset uses the position i within this node, not the array index,
                    // so ad.Data is read from the node's first element. Element 2 of a 4-byte type
                    // starts at byte 8.
                    idat.SetRawData(ad.Data, i * nd.var.size, nd.var.size);
                    rowData.Add(new IntRowData(nd.var.GetArrayElementName(nd.Name, index), idat));
                }
                else
                {
                    if (nd.Elements[i].Data is BoolData bdat)
                    {
                        bdat.SetRawData(ad.Data, i * nd.var.size, nd.var.size);
                        rowData.Add(new BoolRowData(nd.var.GetArrayElementName(nd.Name, index), bdat));
                    }
                    else
                    {
                        if (nd.Elements[i].Data is FloatData fdat)
                        {
                            fdat.SetRawData(ad.Data, i * nd.var.size, nd.var.size);
                            rowData.Add(new FloatRowData(nd.var.GetArrayElementName(nd.Name, index), fdat));
                        }
                        else
                        {
                            if (nd.Elements[i].Data is DoubleData ddat)
                            {
                                ddat.SetRawData(ad.Data, i * nd.var.size, nd.var.size);
                                rowData.Add(new DoubleRowData(nd.var.GetArrayElementName(nd.Name, index), ddat));
                            }
                        }
                    }
                }
            }
            // Binding happens after the list is filled, so the grid builds all rows in a single
            // pass.
            arrayTable.DataSource = rowData;
        }

        /// <summary>
        /// Lays the node's slice of a two-dimensional array out as rows (first dimension) and
        /// columns (second dimension), filling cells directly instead of binding rowData.
        /// </summary>
        private void BuildArrayTable2D(nodeData nd, ArrayData ad)
        {
            ConfigureArrayTable2D(nd.var);
            rowData.Clear();
            // repeat1 is the row length, the number of elements in the second dimension; bounds 0
            // to 3 give 4.
            uint repeat1 = nd.var.arr_high2 - nd.var.arr_low2 + 1;
            // start and end are flattened element numbers counted from the array's first element,
            // covering only this node's slice.
            uint start = nd.arr_low - nd.var.arr_low;
            uint end = start + (uint)nd.Elements.Count - 1;
            // Only the rows the slice touches are created. With repeat1 4, start 6 and 8 elements,
            // end is 13, so rows from arr_low1 + 1 to arr_low1 + 3 are built.
            uint rs1 = nd.var.arr_low1 + start / repeat1;
            uint re1 = nd.var.arr_low1 + end / repeat1;
            for (uint i1 = rs1; i1 <= re1; i1++)
            {
                int row = arrayTable.Rows.Add();
                var dgvRow = arrayTable.Rows[row];
                dgvRow.HeaderCell.Value = i1.ToString();
                for (uint i2 = nd.var.arr_low2; i2 <= nd.var.arr_high2; i2++)
                {
                    // Flattens the row and column back to an element number, row-major: row offset
                    // 1 and column offset 2 with repeat1 4 give 6.
                    uint ev = ((i1 - nd.var.arr_low1) * repeat1) + (i2 - nd.var.arr_low2);
                    var cell = dgvRow.Cells[(int)(i2 - nd.var.arr_low2)];
                    // Cells outside the slice still exist because rows are complete, so they are
                    // blanked and made read-only. In the example, elements 4 and 5 of the first
                    // row stay empty.
                    if (ev < start || ev > end)
                    {
                        cell.ReadOnly = true;
                        cell.Value = "";
                    }
                    else
                    {
                        // index is the position within the node; a position with no element is
                        // also left blank and read-only.
                        int index = (int)(ev - start);
                        if (!nd.Elements.ContainsKey(index))
                        {
                            cell.ReadOnly = true;
                            cell.Value = "";
                            continue;
                        }
                        nodeData n = nd.Elements[index];
                        // The raw bytes are taken at index * size, the same node-relative offset
                        // as in the one-dimensional table.
                        n.Data.SetRawData(ad.Data, index * nd.var.size, nd.var.size);
                        // The cell's Tag holds the data object, so later code can reach the
                        // element behind an edited cell.
                        cell.Tag = n.Data;
                        cell.Value = FormatArrayCell(n.Data);
                    }
                }
            }
        }
        #endregion

        private void ShowPanels(bool status = false, bool value = false, bool rw = false, bool error = false)
        {
            // The error flag does not control a panel of its own; it only keeps the status group
            // visible.
            statusGroup.Visible = status || error;
            valueGroup.Visible = value;
            rwPanel.Visible = rw;
        }

        private void ShowStatusLabels(bool show, bool thread = false, bool stack = false)
        {
            // Layout is suspended so the many visibility changes cause one layout pass instead of
            // one per label.
            statusGroup.SuspendLayout();
            varPanel.SuspendLayout();
            lblType.Visible = show;
            varType.Visible = show;
            lblLastRead.Visible = show;
            lastReadLabel.Visible = show;
            lblThread.Visible = thread;
            varThread.Visible = thread;
            // The EIP row is shown for threads and for stack entries.
            lblEip.Visible = thread || stack;
            varEip.Visible = thread || stack;
            // The test row follows debug_enabled regardless of the other arguments.
            varTest.Visible = debug_enabled;
            lblTest.Visible = debug_enabled;
            varPanel.Enabled = true;
            varPanel.ResumeLayout();
            statusGroup.ResumeLayout();
        }

        private void UpdateLastRead()
        {
            // The field is copied to a local so the checks and the reads below all use the same
            // node.
            nodeData n = currentNode;
            if (n != null)
            {
                // Marks a value that differs from the previous read, for example "<time> (New
                // Value)".
                if (n.ChangedSinceLast)
                {
                    lastReadLabel.Text = n.LastUpdStr() + " (New Value)";
                    return;
                }
                lastReadLabel.Text = n.LastUpdStr();
            }
        }

        private void UpdateReadWrite(nodeData nd)
        {
            // With no node selected, both buttons and both menu items are disabled.
            if (nd == null)
            {
                varWrite.Enabled = false;
                varRead.Enabled = false;
                readToolStripMenuItem.Enabled = false;
                editToolStripMenuItem.Enabled = false;
                return;
            }
            varWrite.Enabled = nd.CanWrite;
            varRead.Enabled = nd.CanRead;
            readToolStripMenuItem.Enabled = nd.CanRead;
            // The edit menu item follows CanDirectEdit rather than CanWrite, so it can differ from
            // the Write button.
            editToolStripMenuItem.Enabled = nd.CanDirectEdit;
        }

        /// <summary>
        /// Builds a multi-line text of a node's internal fields for the debug view. Nodes of type
        /// VAR also get their last update time, value, variable dump and data validity.
        /// </summary>
        private string NodeDebug(nodeData nd)
        {
            string add = "Ref: " + nd.Ref.ToString("X") + Environment.NewLine;
            add += "Type: " + nd.type.ToString() + ", Var: " + (nd.var == null ? "null" : nd.var.Type.ToString()) + Environment.NewLine;
            add += "Dynamic: " + nd.DynamicNode.ToString() + Environment.NewLine;
            add += "Global ref: " + (nd.GlobalRef == null ? "null" : nd.GlobalRef.Path + "  " + nd.GlobalRef.Title) + Environment.NewLine;
            add += "Access ref: " + (nd.AccessRef == null ? "null" : nd.AccessRef.Path + "  " + nd.AccessRef.Title) + ", Offset: " + nd.AccessOffset + Environment.NewLine;
            add += "Arr type: " + nd.arr_type + ", low: " + nd.arr_low + ", high: " + nd.arr_high + Environment.NewLine;
            if (nd.type == nodeData.nodeType.VAR)
            {
                add += "Val upd: " + nd.LastUpdStr() + Environment.NewLine;
                add += "Val: " + nd.GetValue() + Environment.NewLine;
                add += "var: " + nd.var.Dump() + Environment.NewLine;
                if (nd.Data != null)
                {
                    add += "Data valid: " + nd.Data.Valid + Environment.NewLine;
                }
            }
            return add;
        }
    }
}
