/*
 * Loads and checks map files, builds the code tree from them, and shows the selected node's
 * details and the selected thread's stack. Map files go through LoadMapFile into nextMapFile;
 * UpdateMaps checks them against the connected device and adopts a matching one, and UpdateTree
 * fills the code tree. A selection then flows through ShowNode to ShowNodeDetails and ShowThread.
 * Device data may arrive on other threads and is passed to the UI thread with BeginInvoke before
 * it touches controls. currentNode, currentStaticNode and currentThread record what each view
 * shows, and MapLock lets one map load or check run at a time, dropping any that overlap.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using Main.Controls.Containers;

namespace Main.Modules.Core
{
    public partial class InsightForm : BaseForm
    {
        /// <summary>
        /// Fills the right panel for one node, choosing panels by node type. The update timer is
        /// stopped first and re-enabled only for variables, large arrays, tasks and programs, so
        /// sectors, stack entries and other types get no periodic refresh; null shows the empty
        /// state.
        /// </summary>
        private void ShowNodeDetails(nodeData nd)
        {
            detailsUpdateTimer.Enabled = false;

            currentNode = nd;
            if (nd == null)
            {
                ShowPanels(false, false, false, true);
                ShowStatusLabels(false, false, false);

                varName.Text = "N/A";
                varType.Text = "";
                UpdateReadWrite(null);

                lblPath.Visible = varPath.Visible = false;
                lblGlobalVal.Visible = varGlobalVal.Visible = btnGlobalValue.Visible = false;

                arrayTabs.Visible = false;

                UpdateStatusPanel();

                return;
            }

            SetNodeError(null);

            // The thread toolbar follows nd only when the thread tree's selected row stands for
            // it: a dynamic node is matched by its own code row, a static one by the selected
            // row's node whose GlobalRef is nd.
            if (threadTree.SelectedNode != null)
            {
                if (nd.DynamicNode)
                {
                    if (threadTree.SelectedNode.Tag == nd.codeNode)
                        UpdateThreadTool(nd);
                }
                else
                {
                    CodeNode cn = threadTree.SelectedNode.Tag as CodeNode;
                    if (cn != null)
                    {
                        if (cn.Node != null)
                        {
                            if (cn.Node.GlobalRef == nd)
                                UpdateThreadTool(cn.Node);
                        }
                    }
                }
            }

            lblPath.Visible = varPath.Visible = !nd.DynamicNode && !String.IsNullOrEmpty(nd.Path);
            // A zero-width space after each separator lets long paths wrap there.
            varPath.Text = nd.Path?.Replace("•", "•\x200B");

            varEditControl.Data = null; // Prevent updates

            lblGlobalVal.Visible = varGlobalVal.Visible = nd.AccessRef != null;
            btnGlobalValue.Visible = nd.AccessRef != null && 
                (nd.DynamicNode || (nd.var != null && nd.var.Type == VarType.PTR));
            if (nd.AccessRef != null)
            {
                // Offset suffix: 8 gives " (+8)", -4 gives " (-4)", 0 gives none.
                string offs_str = "";
                if (nd.AccessOffset > 0)
                    offs_str = " (+" + nd.AccessOffset + ")";
                else if (nd.AccessOffset < 0)
                    offs_str = " (-" + (-nd.AccessOffset) + ")";
                varGlobalVal.Text = nd.AccessRef.Path.Replace("•", "•\x200B") + offs_str;
            }

            if (debug_enabled)
            {
                varTest.Text = NodeDebug(nd);
            }

            switch (nd.type)
            {
                case nodeData.nodeType.VAR:
                    VmapVar v = nd.var;
                    rightPanel.SuspendLayout();
                    // LastUpdate still at DateTime.MinValue means the value has never been read.
                    if (nd.LastUpdate == DateTime.MinValue)
                    {
                        valueStatus.Text = "⚠ Value has not been read";
                        valueStatus.Visible = true;
                    }
                    else
                    {
                        valueStatus.Text = "";
                        valueStatus.Visible = false;
                    }
                    UpdateLastRead();
                    detailsUpdateTimer.Enabled = true;
                    ShowPanels(true, nd.CanReadVal(), true, false);
                    ShowStatusLabels(true, nd.Data is ThreadData, false);

                    varName.Text = nd.Name;
                    varType.Text = nd.DataType;
                    rightPanel.ResumeLayout();

                    // A whole array (index below 0) gets the table and hex tabs only if its type
                    // has both SIMPLE and ARRAY_RW, it has at most 0x400 elements and valid
                    // ArrayData, and a 2D array has at most 64 columns: bounds 0..63 give 64 and
                    // show, 0..64 give 65 and hide. Data not yet valid falls back to the edit
                    // control.
                    if (v.IsArray && nd.index < 0)
                    {
                        if (v.Type.Flags.HasFlag(VarType.VarFlags.SIMPLE | VarType.VarFlags.ARRAY_RW) && nd.Elements.Count <= 0x400)
                        {
                            if (nd.Data is ArrayData && nd.Data.Valid)
                            {
                                if (nd.var.IsArray2D && (1 + nd.var.arr_high2 - nd.var.arr_low2) > 64)
                                {
                                    arrayTabs.Visible = false;
                                }
                                else {
                                    ArrayData arr = (ArrayData)nd.Data;
                                    // The hex view works on arr.Data in groups of one element's
                                    // size.
                                    MessageControls.PacketData packet = new MessageControls.PacketData(arr.Data, arr.Data.Length, true);
                                    hexView.MaxLength = arr.Data.Length;
                                    hexView.Packet = packet;

                                    arrayTable.SuspendLayout();
                                    // Unbinding first lets Rows.Clear run, which DataGridView
                                    // refuses while a data source is set.
                                    arrayTable.DataSource = null;
                                    arrayTable.Rows.Clear();
                                    if (nd.var.IsArray2D)
                                        BuildArrayTable2D(nd, arr);
                                    else
                                        BuildArrayTable1D(nd, arr);
                                    arrayTable.ResumeLayout();

                                    hexView.GroupSize = nd.var.size;

                                    arrayTabs.Visible = true;
                                    hexView.Invalidate(true);
                                    varEditControl.Visible = false;
                                }
                            }
                            else
                            {
                                arrayTabs.Visible = false;
                                varEditControl.Visible = true;
                                varEditControl.Data = nd.Data;
                            }
                        }
                        else
                        {
                            arrayTabs.Visible = false;
                        }
                    }
                    else
                    {
                        // Scalars and pointers get the edit control; other non-array types leave
                        // it without data, since Data was cleared above.
                        if (v.Type.Flags.HasFlag(VarType.VarFlags.SIMPLE))
                        {
                            arrayTabs.Visible = false;
                            varEditControl.Visible = true;
                            varEditControl.Data = nd.Data;
                        }
                        else if (v.Type == VarType.PTR)
                        {
                            arrayTabs.Visible = false;
                            varEditControl.Visible = true;
                            varEditControl.Data = nd.Data;
                        }

                        // Static thread variables also refresh the thread menu, the code toolbar
                        // and the state and EIP labels.
                        if (nd.IsThread && !nd.DynamicNode)
                        {
                            UpdateThreadMenu(nd);
                            UpdateCodeTool(nd);
                            ShowThreadDetails(nd);
                        }
                    }

                    UpdateReadWrite(nd);
                    UpdateStatusPanel();
                    break;
                case nodeData.nodeType.LARGE_ARRAY:
                    rightPanel.SuspendLayout();
                    if (nd.LastUpdate == DateTime.MinValue)
                    {
                        valueStatus.Text = "⚠ Value has not been read";
                        valueStatus.Visible = true;
                    }
                    else
                    {
                        valueStatus.Text = "";
                        valueStatus.Visible = false;
                    }
                    UpdateLastRead();
                    detailsUpdateTimer.Enabled = true;
                    ShowPanels(true, false, true, false);
                    ShowStatusLabels(true, false, false);

                    varName.Text = nd.Name;
                    varType.Text = nd.DataType;
                    UpdateReadWrite(nd);
                    rightPanel.ResumeLayout();
                    UpdateStatusPanel();
                    break;
                case nodeData.nodeType.TASK:
                    UpdateLastRead();
                    detailsUpdateTimer.Enabled = true;
                    ShowPanels(true, false, true, false);
                    ShowStatusLabels(true, false, false);

                    varName.Text = nd.task.name;
                    varType.Text = "Job";
                    UpdateReadWrite(nd);
                    UpdateStatusPanel();
                    break;
                case nodeData.nodeType.PROGRAM:
                    UpdateLastRead();
                    detailsUpdateTimer.Enabled = true;
                    ShowPanels(true, false, true, false);
                    ShowStatusLabels(true, nd.Data is ThreadData, false);

                    varName.Text = "";
                    varType.Text = "PROGRAM";
                    UpdateReadWrite(nd);

                    UpdateStatusPanel();
                    break;
                case nodeData.nodeType.SECTOR:
                    rightPanel.SuspendLayout();
                    ShowPanels(true, false, true, false);
                    ShowStatusLabels(false, false, false);

                    varName.Text = nd.Name;
                    varType.Text = "";
                    UpdateReadWrite(nd);
                    rightPanel.ResumeLayout();
                    UpdateStatusPanel();
                    break;
                case nodeData.nodeType.STACK_ENTRY:
                    rightPanel.SuspendLayout();
                    ShowPanels(true, false, true, false);
                    ShowStatusLabels(false, nd.GlobalRef != null && nd.GlobalRef.IsThread, true);
                    varName.Text = nd.Name;
                    varType.Text = "";
                    if (nd.StackFrame != null) {
                        // The EIP is printed as at least four lowercase hex digits, such as
                        // 0x01a2, with the function entry appended when known.
                        string eip = "EIP @ 0x" + nd.StackFrame.EIP.ToString("x4");
                        if (nd.StackFrame.entry != null)
                            eip += " in " + nd.StackFrame.entry.ToString();
                        varEip.Text = String.Format(eip);
                        if (nd.GlobalRef != null && nd.GlobalRef.IsThread) {
                            var thr_dt = nd.GlobalRef.Data as ThreadData;
                            if (thr_dt != null) {
                                varThread.Text = thr_dt.GetThreadState(true);
                            }
                        }
                    }
                    UpdateReadWrite(nd);
                    UpdateStatusPanel();
                    rightPanel.ResumeLayout();
                    break;
                default:
                    rightPanel.SuspendLayout();
                    ShowPanels(true, false, false, false);
                    ShowStatusLabels(false, false, false);
                    rightPanel.ResumeLayout();
                    UpdateStatusPanel();
                    UpdateReadWrite(null);
                    break;
            }
        }

        /// <summary>
        /// Selecting a node records the previous static node so the back button can return to it;
        /// null clears that history and every thread and detail view.
        /// </summary>
        private void ShowNode(nodeData nd)
        {
            UpdateThreadMenu(nd);
            UpdateCodeTool(nd);

            if (nd == null)
            {
                prevNode = null;
                currentStaticNode = null;

                backButtonTool.Enabled = prevNode != null;

                ShowPanels(false, false, false, true);
                UpdateReadWrite(null);
                ShowThread(null);
                ShowNodeDetails(null);
                UpdateActiveThread(false, false);
            }
            else
            {
                prevNode = currentStaticNode;
                backButtonTool.Enabled = prevNode != null;

                currentStaticNode = nd;

                ShowNodeDetails(nd);
                UpdateActiveThread(currentStaticNode.IsThread, false);
            }
        }

        /// <summary>
        /// Enables the thread menu only for nodes holding ThreadData, with stop and resume
        /// following what the thread state allows; UpdateCodeTool applies the same rule to the code
        /// toolbar.
        /// </summary>
        private void UpdateThreadMenu(nodeData nd)
        {
            if (nd != null && nd.Data as ThreadData != null)
            {
                updateCurrentThreadToolStripMenuItem.Enabled = true;
                stopCurrentThreadToolStripMenuItem.Enabled = (nd.Data as ThreadData).CanStop();
                resumeCurrentThreadToolStripMenuItem.Enabled = (nd.Data as ThreadData).CanStart();
            }
            else
            {
                updateCurrentThreadToolStripMenuItem.Enabled = false;
                stopCurrentThreadToolStripMenuItem.Enabled = false;
                resumeCurrentThreadToolStripMenuItem.Enabled = false;
            }
        }

        private void UpdateCodeTool(nodeData nd)
        {
            if (nd != null && nd.Data as ThreadData != null)
            {
                codeCurrentThreadUpdateTool.Enabled = true;
                codeCurrentThreadStopTool.Enabled = (nd.Data as ThreadData).CanStop();
                codeCurrentThreadResumeTool.Enabled = (nd.Data as ThreadData).CanStart();
            }
            else
            {
                codeCurrentThreadUpdateTool.Enabled = false;
                codeCurrentThreadStopTool.Enabled = false;
                codeCurrentThreadResumeTool.Enabled = false;
            }
        }

        /// <summary>
        /// Find and follow depend on nd's own references, while refresh, stop, resume, go-to and
        /// stack update depend on currentThread, the thread shown in the thread tree; stack update
        /// needs a stopped thread.
        /// </summary>
        private void UpdateThreadTool(nodeData nd)
        {
            if (nd != null)
            {
                threadFindGlobalVarTool.Enabled = nd.GlobalRef != null;
                threadFollowRefTool.Enabled = nd.AccessRef != null;

                if (currentThread == null || !currentThread.IsThread || currentThread.Data as ThreadData == null)
                {
                    threadRefreshTool.Enabled = false;
                    threadStopTool.Enabled = false;
                    threadResumeTool.Enabled = false;
                    threadGoToTool.Enabled = false;
                    threadUpdateStackTool.Enabled = false;
                }
                else
                {
                    ThreadData thr_dat = currentThread.Data as ThreadData;
                    threadRefreshTool.Enabled = true;
                    threadStopTool.Enabled = thr_dat.CanStop();
                    threadResumeTool.Enabled = thr_dat.CanStart();
                    threadGoToTool.Enabled = true;
                    threadUpdateStackTool.Enabled = thr_dat.Stopped;
                    threadSyncVariableTool.Enabled = true;
                }
            }
            else
            {
                threadRefreshTool.Enabled = false;
                threadStopTool.Enabled = false;
                threadResumeTool.Enabled = false;
                threadGoToTool.Enabled = false;
                threadUpdateStackTool.Enabled = false;
                threadSyncVariableTool.Enabled = false;
                threadFindGlobalVarTool.Enabled = false;
                threadFollowRefTool.Enabled = false;
            }
        }

        /// <summary>
        /// A node without ThreadData clears the state and EIP labels.
        /// </summary>
        private void ShowThreadDetails(nodeData nd)
        {
            ThreadData td = nd.Data as ThreadData;
            if (td != null)
            {
                varThread.Text = td.GetStateString();
                varEip.Text = td.GetEipString();

                if (debug_enabled)
                {
                    varTest.Text = td.DebugString() + Environment.NewLine + "Ref: " + nd.Ref.ToString("X");
                }
            }
            else
            {
                varThread.Text = "";
                varEip.Text = "";
            }
        }

        /// <summary>
        /// Shows nd in the thread view. A running thread shows its state text and is read when its
        /// state is unknown; a stopped one shows its stack tree once read, else the stack is
        /// requested, and NodeData_NodeUpdated calls this again when the thread node is reported
        /// updated.
        /// </summary>
        private void ShowThread(nodeData nd)
        {
            bool newThread = false;
            UpdateThreadTool(nd);

            if (nd == null || nd.type == nodeData.nodeType.TASK)
            {
                currentThread = null;
                threadTree.Visible = false;
                threadStatus.Text = "No thread selected";
                threadStatus.Visible = true;
            }
            else if (nd.Data as ThreadData != null)
            {
                ThreadData td = (ThreadData)nd.Data;

                if (nd == currentNode)
                    ShowThreadDetails(nd);

                // In this part currentThread is set only to a node holding ThreadData or to null,
                // which IeData_VarUpdated relies on when it casts currentThread.Data.
                if (currentThread != nd)
                {
                    currentThread = nd;
                    newThread = true;
                }

                if (td.Stopped)
                {
                    if (td.StackRead)
                    {
                        // The tree is rebuilt only for a newly shown thread or when CodeTreeDate
                        // differs from the last one built, so repeated updates of an unchanged
                        // stack do not rebuild it.
                        if (newThread || td.CodeTreeDate != lastCodeTreeData)
                        {
                            lastCodeTreeData = td.CodeTreeDate;
                            threadTree.BeginUpdate();
                            threadTree.Model = null;

                            threadStatus.Text = "";
                            threadStatus.Visible = false;

                            // Adding the CodeNodes to a fresh model re-parents them to its root,
                            // so their UpdateValue calls reach this model from then on.
                            CodeTreeModel model = new CodeTreeModel();
                            if (td.CodeTreeNodes != null)
                            {
                                foreach (CodeNode n in td.CodeTreeNodes)
                                {
                                    model.Nodes.Add(n);
                                }
                            }
                            threadTree.Model = model;
                            // Runs after the model is set, since the tree's root has no rows
                            // before that.
                            nodeData.InitCodeNodes(threadTree.Root);
                            threadTree.Visible = true;

                            // Scrolls the code tree to the thread's own row.
                            var node = codeTree.FindNodeByTag(currentThread.codeNode);
                            if (node != null)
                                codeTree.EnsureVisible(node);

                            threadTree.EndUpdate();
                        }
                    }
                    else
                    {
                        threadStatus.Text = "The stack has not been read";
                        threadTree.Visible = false;
                        threadStatus.Visible = true;
                        // The request goes out each time a stopped thread whose stack is unread is
                        // shown.
                        comm.SendIEThreadGetStack(nd);
                    }
                }
                else
                {
                    threadStatus.Text = td.GetThreadState(true);
                    threadTree.Visible = false;
                    threadStatus.Visible = true;

                    if (td.State == ThreadData.ThreadState.Unknown)
                    {
                        ReadThread(nd);
                    }
                }
            }
            else
            {
                currentThread = null;
            }
        }

        /// <summary>
        /// Marshals to the UI thread, then brackets a burst of node updates: true suspends codeTree
        /// drawing and sets nodeData.BulkUpdate, false clears it and resumes drawing, so each true
        /// needs a later false.
        /// </summary>
        private void IeData_BulkUpdate(bool bulk)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(IeData_BulkUpdate), bulk);
                return;
            }

            if (bulk)
            {
                codeTree.BeginUpdate();
                nodeData.BulkUpdate = true;
            }
            else
            {
                nodeData.BulkUpdate = false;
                codeTree.EndUpdate();
            }
        }

        /// <summary>
        /// Refreshes each view that shows the updated node; the detail panel also refreshes when
        /// the current node's AccessRef is the updated node, since it shows that node's path.
        /// </summary>
        private void NodeData_NodeUpdated(nodeData node)
        {
            if (node == currentNode)
            {
                ShowNodeDetails(node);
            }

            if (node == currentStaticNode)
            {
                UpdateThreadMenu(ActiveThread);
                UpdateCodeTool(currentStaticNode);
            }

            if (currentThread == node)
            {
                ShowThread(node);
            }

            if (node != null && currentNode != null && currentNode.AccessRef == node)
            {
                ShowNodeDetails(currentNode);
            }
        }

        /// <summary>
        /// Returns null for a zero thread reference or no loaded tasks; otherwise the first thread
        /// node of the task whose task_ref equals task_id, whose ThreadRef matches and which holds
        /// ThreadData.
        /// </summary>
        private nodeData FindNodeByThread(ushort task_id, UInt32 thr_ref)
        {
            if (tasks != null)
            {
                if (thr_ref != 0)
                {
                    foreach (vmapTask task in tasks)
                    {
                        if (task.task_ref == task_id)
                        {
                            foreach (nodeData nd in task.Threads.Values)
                            {
                                if (nd.ThreadRef == thr_ref && nd.Data as ThreadData != null)
                                {
                                    return nd;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Dropped while no map is loaded, which is checked before marshalling. Stack data goes to
        /// the thread found by task and thread reference, or to currentThread when thr_ref is 0.
        /// </summary>
        private void IeData_VarUpdated(UInt32 key1, UInt32 key2, ushort task_id, UInt32 thr_ref, UInt32 var_ref, VarFlags flags, int start_idx, uint size, byte[] data)
        {
            if (tasks != null)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new VarUpdatedHandler(IeData_VarUpdated),
                        key1, key2, task_id, thr_ref, var_ref, flags, start_idx, size, data);
                    return;
                }

                if (thr_ref != 0)
                {
                    nodeData nd = FindNodeByThread(task_id, thr_ref);
                    if (nd != null)
                    {
                        ((ThreadData)nd.Data).UpdateStack(var_ref, flags, start_idx, size, data);
                    }
                }
                else if (currentThread != null)
                {
                    ((ThreadData)currentThread.Data).UpdateStack(var_ref, flags, start_idx, size, data);
                }

                // Global variables are also written into the task's nodes, but only when the image
                // key pair matches the task's map; a mismatch is just logged.
                if (VarType.IsGlobal(var_ref))
                {
                    foreach (vmapTask task in tasks)
                    {
                        if (task.task_ref == task_id)
                        {
                            if (task.img.file.image_key[0] == key1 && task.img.file.image_key[1] == key2)
                            {
                                nodeData.UpdateVar(task, var_ref, flags, start_idx, size, data);
                            }
                            else
                            {
                                Console.WriteLine("Key mismatch");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only file drops, as copies.
        /// </summary>
        private void Form_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Each dropped file is loaded and checked in turn, so the last file's result is what stays
        /// in nextMapFile.
        /// </summary>
        private void Form_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            foreach (string file in files)
            {
                LoadMap(file);
            }
        }

        private delegate void UpdateTreeHandler(vmapTask[] tasks, string err);
        /// <summary>
        /// Rebuilds the code tree on the UI thread. With no tasks the current model is cleared down
        /// to one error row; otherwise a new model is filled by nodeData.PopulateTree. Either way
        /// ShowNode(null) resets the selection views.
        /// </summary>
        private void UpdateTree(vmapTask[] tasks, string err)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateTreeHandler(UpdateTree), tasks, err);
                return;
            }

            Console.WriteLine("Update tree: {0} {1}", tasks, err);

            findVarToolStripMenuItem.Enabled = tasks != null;

            // Prevent codeTreeChanged overriding our panel state reset
            codeTree.BeginUpdate();

            codeTree.Enabled = false;
            // Detaching the model first keeps the tree from reacting to the clear and refill.
            codeTree.Model = null;

            if (tasks == null)
            {
                model.Nodes.Clear();
                model.Nodes.Add(new CodeNode(err, null, nodeData.ImgMap.GetImage(nodeData.ImgMap.ERROR), null));
                codeTree.Model = model;

                codeTree.EndUpdate();

                SetNodeError(err);
                ShowNode(null);
            }
            else
            {
                model.Nodes.Clear();

                SetNodeError(err);
                model = new CodeTreeModel();
                codeTree.Model = model;

                nodeData.PopulateTree(codeTree, model, tasks);

                codeTree.EndUpdate();

                UpdateThreadList(tasks);
                SearchForVar(null);

                ShowNode(null);
            }
        }

        /// <summary>
        /// Lists each task followed by its thread nodes that have a var. A ThreadListState is made
        /// once per node and reused, so the F10 handler can select a node's entry by that same
        /// object.
        /// </summary>
        private void UpdateThreadList(vmapTask[] tasks)
        {
            if (tasks == null)
                return;
            threadList.Items.Clear();
            foreach (vmapTask task in tasks)
            {
                threadList.Items.Add(new ThreadListState(task.taskNode));
                foreach (nodeData nd in task.Threads.Values)
                {
                    if (nd.var != null)
                    {
                        if (nd.ThreadListState == null)
                            nd.ThreadListState = new ThreadListState(nd);
                        threadList.Items.Add(nd.ThreadListState);
                    }
                }
            }
        }

        private void UpdateStatusPanel()
        {
        }

        /// <summary>
        /// Null hides the node status label and keeps its old text.
        /// </summary>
        private void SetNodeError(String err)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<String>(SetNodeError), err);
                return;
            }

            nodeStatus.Visible = err != null;
            if (err != null)
            {
                nodeStatus.Text = err;
            }

            UpdateStatusPanel();
        }

        /// <summary>
        /// An error also disables the code tree; null re-enables it.
        /// </summary>
        private void SetError(String err)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<String>(SetError), err);
                return;
            }

            codeTree.Enabled = err == null;
            lblError.Visible = err != null;
            if (err != null)
            {
                lblError.Text = err;
            }

            UpdateStatusPanel();
        }


        /// <summary>
        /// Shares lblError with SetError; null leaves the label as it is, so ClearVmapWarning is
        /// what hides it.
        /// </summary>
        private void SetVmapWarning(String err)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<String>(SetVmapWarning), err);
                return;
            }

            if (err != null)
            {
                lblError.Visible = true;
                lblError.Text = err;
            }

            UpdateStatusPanel();
        }

        private void ClearVmapWarning()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ClearVmapWarning));
                return;
            }

            lblError.Visible = false;
            lblError.Text = "";

            UpdateStatusPanel();
        }

        /// <summary>
        /// Null keeps the current label.
        /// </summary>
        private void SetPrjPath(String path)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<String>(SetPrjPath), path);
                return;
            }

            if (path != null)
            {
                prjName.Text = "Map file: " + path;
            }
        }

        /// <summary>
        /// MAP_BUSY and states not listed, such as MAP_NULL, give an empty string.
        /// </summary>
        private string GetMapStateString(MapState ms) {
            switch (ms) {
            case MapState.MAP_BUSY:         return "";
            case MapState.MAP_NOT_FOUND:    return "No map file found. Please build project with debug enabled.";
            case MapState.MAP_READ_FAIL:    return "Failed to read map file";
            case MapState.MAP_INVALID:      return "Failed to parse map file";
            case MapState.MAP_NO_APP:       return "No application name in device.";
            case MapState.MAP_WRONG_NAME_VER:   return "Map mismatch: Wrong application name or version";
            case MapState.MAP_WRONG_KEY:    return "Map mismatch: Application is from a different build.";
            case MapState.MAP_OK:           return "OK";
            case MapState.MAP_NO_SUPPORT:   return "Device application does not use Insight";
            default:    return "";
            }
        }

        /// <summary>
        /// Checks in order and returns the first failure: no map, no application info from the
        /// device, a different name or version, then different image keys; a map wrong in both
        /// version and key reports MAP_WRONG_NAME_VER.
        /// </summary>
        private MapState CheckMap(VMapFile map) {
            if (map == null)
                return MapState.MAP_NULL;
            var appInfo = Main.Properties.MainForm.Instance.App;
            if (appInfo == null)
                return MapState.MAP_NO_APP;
            if (!map.app_name.Equals(appInfo.Name) || map.app_ver != appInfo.Version)
                return MapState.MAP_WRONG_NAME_VER;
            if (!comm.CheckKeys(map.image_key))
                return MapState.MAP_WRONG_KEY;
            return MapState.MAP_OK;
        }

        /// <summary>
        /// Runs on whatever thread calls it and returns at once when another load or check holds
        /// MapLock; UpdateTree and the warning setters marshal themselves. Nothing happens while no
        /// device is connected.
        /// </summary>
        private void UpdateMaps() {
            if (!Monitor.TryEnter(MapLock)) {
                Console.WriteLine("Map is already being loaded");
                return;
            }
            try {
                if (!Data.DeviceComm.Instance.DeviceConnected)
                    return;

                if (!deviceSupport) {
                    UpdateTree(null, GetMapStateString(MapState.MAP_NO_SUPPORT));
                    ClearVmapWarning();
                    return;
                }

                // Both maps are re-checked against the device as it is now; states below 0 are
                // kept as they are.
                if (oldMapState >= 0)
                    oldMapState = CheckMap(oldMapFile);
                if (nextMapState >= 0)
                    nextMapState = CheckMap(nextMapFile);

                // With no matching map loaded, a matching next map becomes the loaded one: its
                // tasks feed the tree, and a non-empty map is also passed with its path to
                // ListParser.ParseList and followed by OpenImage. A non-matching one gives a
                // warning and an error tree.
                if (oldMapState != MapState.MAP_OK) {
                    if (nextMapState == MapState.MAP_OK) {
                        if (nextMapFile.tasks.Length == 0) {
                            tasks = nextMapFile.tasks;
                            UpdateTree(tasks, "Empty map");
                        }
                        else {
                            tasks = nextMapFile.tasks;
                            ListParser.ParseList(tasks, nextMapFile.path);
                            UpdateTree(tasks, "No node selected");
                            OpenImage();
                        }
                        oldMapFile = nextMapFile;
                        oldMapState = nextMapState;
                        map_changed = false;
                    }
                    else {
                        SetVmapWarning(GetMapStateString(nextMapState));
                        UpdateTree(null, "No valid map found");
                    }
                }
                else {
                    // With a matching map loaded, a valid next map clears the warning, and any
                    // other state but busy shows its message and file name.
                    if (nextMapState == MapState.MAP_OK) {
                        ClearVmapWarning();
                    }
                    else if (nextMapState != MapState.MAP_BUSY) {
                        if (map_changed) {
                            if (nextMapState == MapState.MAP_WRONG_KEY ||
                                nextMapState == MapState.MAP_WRONG_NAME_VER) {
                                SetVmapWarning(GetMapStateString(nextMapState));
                            }
                            else {
                                SetVmapWarning(GetMapStateString(nextMapState));
                            }
                        }
                        else {
                            SetVmapWarning(GetMapStateString(nextMapState));
                        }
                        if (nextMapFile != null)
                            SetPrjPath(Path.GetFileName(nextMapFile.path));
                    }
                }
            } finally {
                Monitor.Exit(MapLock);
            }
        }

        /// <summary>
        /// MAP_BUSY means another load holds the lock; every other result, failures included, goes
        /// through UpdateMaps so its state is shown.
        /// </summary>
        private void LoadMap(string path) {
            if (LoadMapFile(path) != MapState.MAP_BUSY)
                UpdateMaps();
        }

        /// <summary>
        /// Stores the load result as the next map under MapLock; UpdateMaps decides whether it
        /// replaces the loaded map. The name is shown before parsing, so a file that fails still
        /// appears in the label.
        /// </summary>
        private MapState LoadMapFile(string path)
        {
            if (!Monitor.TryEnter(MapLock)) {
                Console.WriteLine("Map is already being loaded");
                return MapState.MAP_BUSY;
            }

            if (path != null)
                SetPrjPath(Path.GetFileName(path));

            try {
                MapState res = LoadMapFile(path, out var newMap);
                nextMapFile = newMap;
                nextMapState = res;
                return res;
            } finally {
                Monitor.Exit(MapLock);
            }
        }

        /// <summary>
        /// Never returns MAP_BUSY: a null path or missing file gives MAP_NOT_FOUND, an IOException
        /// MAP_READ_FAIL, and a null parser result MAP_INVALID.
        /// </summary>
        private MapState LoadMapFile(string path, out VMapFile newMap)
        {
            newMap = null;

            if (path != null)
            {
                Console.WriteLine("Load map from " + path);
                if (!File.Exists(path))
                {
                    return MapState.MAP_NOT_FOUND;
                }
                else
                {
                    try
                    {
                        // Opened read-only with read sharing, so other readers of the file are not
                        // blocked.
                        BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding.Default);
                        newMap = VmpParse.ParseMap(reader);
                        reader.Close();

                        if (newMap != null) {
                            newMap.path = path;
                        }

                        if (newMap == null)
                            return MapState.MAP_INVALID;
                        else
                            return MapState.MAP_OK;
                    }
                    catch (IOException e)
                    {
                        Console.WriteLine("Load failed: " + e.Message);
                        return MapState.MAP_READ_FAIL;
                    }
                }
            }

            return MapState.MAP_NOT_FOUND;
        }


        /// <summary>
        /// Sizes the right panel to the wider of the hex view and array table plus 24 pixels, loads
        /// comm.VmapFile, then sets the minimum size and starts thread auto update.
        /// </summary>
        private void InsightForm_Load(object sender, EventArgs e)
        {
            Utils.EnableDoubleBuffering(codeTree);
            Utils.EnableDoubleBuffering(threadTree);
            Utils.EnableDoubleBuffering(arrayTable);
            Utils.EnableDoubleBuffering(statusGroup);
            Bitmap bmp = btnGlobalValue.BackgroundImage as Bitmap;
            if (bmp != null)
            {
                bmp.MakeTransparent();
            }

            SetError(null);
            SetNodeError(null);

            if (hexView.GetPreferredSize(rightPanel.Size).Width > arrayTable.GetPreferredSize(rightPanel.Size).Width)
                rightPanel.Width = hexView.GetPreferredSize(rightPanel.Size).Width + 24;
            else
                rightPanel.Width = arrayTable.GetPreferredSize(rightPanel.Size).Width + 24;

            varPanel.MaximumSize = new Size(statusGroup.Width - statusGroup.Margin.Horizontal, 0);
            LoadMap(comm.VmapFile);

            updateMinSize();
            ThreadAutoUpdateSet(true);
        }

        void updateMinSize() {
            // Minimum width fits both split areas side by side; minimum height fits both panels of
            // the main split below its top edge.
            MinimumSize = new System.Drawing.Size(
                splitCodeThreads.MinimumSize.Width + rightPanel.MinimumSize.Width,
                splitMainSearch.Panel1MinSize + splitMainSearch.Panel2MinSize + splitMainSearch.Top);
        }

        /// <summary>
        /// Only a string sender is handled, taken as the map file path: the old watcher is disposed
        /// before a new one watches size and write changes of that one file, then the file is
        /// loaded.
        /// </summary>
        void VmapFileChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;

            if (sender is string) {
                string file = (string)sender;
                if (vmpWatcher != null) {
                    vmpWatcher.EnableRaisingEvents = false;
                    vmpWatcher.Dispose();
                    vmpWatcher = null;
                }
                vmpWatcher = new System.IO.FileSystemWatcher(System.IO.Path.GetDirectoryName(file), System.IO.Path.GetFileName(file));
                vmpWatcher.NotifyFilter = NotifyFilters.Size | NotifyFilters.LastWrite;
                vmpWatcher.Changed += VmpWatcher_Changed;
                vmpWatcher.EnableRaisingEvents = true;
                LoadMap(file);
            }
        }

        /// <summary>
        /// FileSystemWatcher raises this on a worker thread and may raise it several times for one
        /// save; loads that overlap a running one are dropped by MapLock, and the UI calls marshal
        /// themselves.
        /// </summary>
        private void VmpWatcher_Changed(object sender, System.IO.FileSystemEventArgs e) {
            SetVmapWarning("Map file has changed");
            map_changed = true;
            LoadMap(e.FullPath);
        }

        /// <summary>
        /// A row with a CodeNode shows its node, except the error row, which has none; a selection
        /// without a CodeNode disables the variable panel.
        /// </summary>
        private void codeTree_SelectionChanged(object sender, EventArgs e)
        {
            var nd = codeTree.SelectedNode;
            if (nd != null)
            {
                var cn = nd.Tag as CodeNode;
                if (cn != null)
                {
                    if (cn.Node != null)
                        ShowNode(cn.Node);
                    codeTree.EnsureVisible(nd);
                    return;
                }
            }
            varPanel.Enabled = false;
            varName.Text = "";
            varType.Text = "";
        }

        private void codeTree_KeyUp(object sender, KeyEventArgs e)
        {
            // F10 opens the selected static thread in the thread view; it needs the
            // ThreadListState that UpdateThreadList made for it.
            if (e.KeyCode == Keys.F10 && codeThreadActive && currentStaticNode != null && currentStaticNode.IsThread &&
                currentStaticNode.ThreadListState != null)
            {
                threadList.SelectedItem = currentStaticNode.ThreadListState;
                ShowThread(currentStaticNode);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only writable variables that are not whole arrays can be edited. After OK the value is
        /// written, LastUpdate is stamped when the data is valid, and the details refresh when this
        /// is the current node.
        /// </summary>
        private void showEditDialog(nodeData nd)
        {
            if (nd.type != nodeData.nodeType.VAR || !nd.var.Type.Flags.HasFlag(VarType.VarFlags.WRITEABLE)) return;
            if (nd.var.IsArray && nd.index < 0) return;
            if (VarEditDialog.Dlg.Show(nd.GetCompactTitle() ?? "", nd.Data, this) == DialogResult.OK)
            {
                Console.WriteLine("Save data: {0}", nd.Data.SimpleString());
                if (nd != null)
                {
                    nd.WriteNode();
                    if (nd.Data.Valid)
                        nd.LastUpdate = DateTime.Now;
                    if (nd == currentNode)
                    {
                        ShowNodeDetails(nd);
                    }
                    nd.Refresh();
                }
            }
        }

        private void varRead_Click(object sender, EventArgs e)
        {
            if (currentNode != null)
            {
                currentNode.ReadNode();
            }
        }

        private void varWrite_Click(object sender, EventArgs e)
        {
            if (currentNode != null)
            {
                currentNode.WriteNode();
            }
        }

        /// <summary>
        /// Copies the edited hex bytes into the array data from offset 0.
        /// </summary>
        private void hexView_Validated(object sender, EventArgs e)
        {
            Console.WriteLine("validated");
            if (currentNode != null && currentNode.Data as ArrayData != null)
            {
                ((ArrayData)currentNode.Data).SetLocalData(hexView.Packet.Data, 0);
            }
        }
    }
}
