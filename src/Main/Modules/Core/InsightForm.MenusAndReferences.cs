/*
 * Handles the inspection form's menus, toolbar buttons and tree events. Right-clicks on the code
 * tree and thread tree store the clicked node in mouseNode, which the context-menu handlers act on
 * later. Menu and toolbar commands read values, edit them, or start, stop and query threads
 * through comm and ieData. Other handlers move the selection to referenced or global nodes, or
 * back to prevNode. A background worker refreshes all threads every five seconds, building one
 * shared request under a lock on ieData. The DrawText handlers set per-column text colours, fonts
 * and backgrounds from each node's state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Microsoft.Win32;
using Main.Controls.Containers;
using MessageControls;
using System.Drawing.Imaging;
using System.Security.Policy;
using System.Linq;
using System.Globalization;
using Main.Data;
using System.Threading;
using Aga.Controls.Tree.NodeControls;

namespace Main.Modules.Core
{
	public partial class InsightForm : BaseForm
	{
		/// <summary>
		/// In 2D mode the typed text is parsed against the element type kept in the cell's Tag, and
		/// replaced by its formatted form when ParseArrayCell returns true. Otherwise rowData is
		/// told the row changed so bound views redraw it.
		/// </summary>
		void arrayTable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			if (arrayTable2D)
			{
				// Negative indexes come from header cells, which hold no element.
				if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

				DataGridViewCell cell = arrayTable.Rows[e.RowIndex].Cells[e.ColumnIndex];
				// Cells with no VmpDataType in their Tag keep the text as typed.
				VmpDataType arrType = cell.Tag as VmpDataType;

				if (arrType != null)
				{
					string bufferValue =
						Convert.ToString(cell.Value, CultureInfo.CurrentCulture);
					if (ParseArrayCell(arrType, bufferValue))
						cell.Value = FormatArrayCell(arrType);
				}
			}
			else
			{
				// Keeps the index inside rowData before asking it to reset that item.
				if (e.RowIndex < 0 || e.RowIndex >= rowData.Count) return;
				rowData.ResetItem(e.RowIndex);
			}
		}

		/// <summary>
		/// The hex view is loaded with the array's raw data only when the binary tab becomes the
		/// selected one; other tab changes leave it untouched.
		/// </summary>
		void arrayTabs_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (currentNode != null && currentNode.Data is ArrayData)
			{
				ArrayData a = (ArrayData)currentNode.Data;

				TabPage selected = arrayTabs.SelectedTab;
				if (selected == binPage)
				{
					hexView.Packet.Data = a.Data;
				}
			}
		}

		/// <summary>
		/// Copies the data's UserChanged flag onto the node only while the data is valid, so
		/// invalid data never sets LocalChanges.
		/// </summary>
		void varEditControl_ValueChanged(object sender, EventArgs e)
		{
			if ((currentNode != null) && (currentNode.Data != null) && currentNode.Data.Valid)
				currentNode.LocalChanges = currentNode.Data.UserChanged;
		}

		/// <summary>
		/// Getting the stack is offered only for a stopped thread; start and stop follow the
		/// thread's own CanStart and CanStop checks.
		/// </summary>
		private void UpdateThreadCtxMenu(ThreadData td)
		{
			getStackToolStripMenuItem.Enabled = td.Stopped;
			startThreadToolStripMenuItem.Enabled = td.CanStart();
			stopThreadToolStripMenuItem.Enabled = td.CanStop();
		}

		/// <summary>
		/// mouseNode is cleared first, so a click on empty space or on a node with no usable menu
		/// leaves no stale target for the menu handlers. Thread nodes get the thread menu; other
		/// nodes get the variable menu only when at least one of its items applies.
		/// </summary>
		private void codeTree_NodeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				mouseNode = null;

				if (e.Node != null)
				{
					CodeNode n = e.Node.Tag as CodeNode;
					if (n != null && n.Node != null)
					{
						nodeData nd = n.Node;
						ThreadData td = nd.Data as ThreadData;

						// A node counts as a thread here only if it has a variable and its data is
						// ThreadData; anything else goes to the variable menu.
						if (nd.var != null && td != null)
						{
							collapseAllToolStripMenuItem.Enabled = CanCollapse(nd);
							UpdateThreadCtxMenu(td);

							mouseNode = nd;
							threadMenu.Show(codeTree, e.Location);
						}
						else if (VarMenuUpdate(nd))
						{
							mouseNode = nd;
							varMenu.Show(codeTree, e.Location);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets visibility and enablement of each variable-menu item from the node's flags, then
		/// returns whether any item is worth showing. For example, a node with ShowRead and
		/// ShowWrite false, no reference, no expandable children and no GlobalRef returns false,
		/// and no menu appears.
		/// </summary>
		private bool VarMenuUpdate(nodeData nd)
		{
			collapseAllToolStripMenuItem.Enabled = CanCollapse(nd);
			readValueToolStripMenuItem.Visible = nd.ShowRead;
			readValueToolStripMenuItem.Enabled = nd.CanRead;

			editValueToolStripMenuItem.Visible = nd.ShowWrite;
			editValueToolStripMenuItem.Enabled = nd.CanDirectEdit;

			// Nodes with Access set show the find-value item even without a resolved reference,
			// but it is clickable only when HasReference is true.
			findGlobalValueToolStripMenuItem.Visible = nd.HasReference || nd.Access;
			findGlobalValueToolStripMenuItem.Enabled = nd.HasReference;
			findGlobalVariableToolStripMenuItem.Enabled = nd.DynamicNode && nd.GlobalRef != null;
			findGlobalVariableToolStripMenuItem.Visible = nd.DynamicNode && nd.GlobalRef != null;

			return nd.ShowRead || nd.ShowWrite || nd.HasReference || collapseAllToolStripMenuItem.Enabled || findGlobalVariableToolStripMenuItem.Enabled;
		}

		/// <summary>
		/// Same flow as the code tree's right-click, but thread-tree nodes always get the variable
		/// menu, never the thread menu.
		/// </summary>
		private void threadTree_NodeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				mouseNode = null;

				if (e.Node != null)
				{
					CodeNode n = e.Node.Tag as CodeNode;
					if (n != null && n.Node != null)
					{
						nodeData nd = n.Node;
						if (VarMenuUpdate(nd))
						{
							mouseNode = nd;
							varMenu.Show(threadTree, e.Location);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each thread-menu handler checks mouseNode again, because it may have been set by the
		/// variable menu for a node that is not a thread.
		/// </summary>
		private void getThreadStatusToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null && mouseNode.var != null && mouseNode.IsThread)
			{
				ReadThread(mouseNode);
			}
		}

		private void startThreadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null && mouseNode.var != null && mouseNode.IsThread)
			{
				comm.SendIEStartStopThread(mouseNode, true);
			}
		}

		private void stopThreadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null && mouseNode.var != null && mouseNode.IsThread)
			{
				comm.SendIEStartStopThread(mouseNode, false);
			}
		}

		private void getStackToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null && mouseNode.var != null && mouseNode.IsThread)
			{
				comm.SendIEThreadGetStack(mouseNode);
			}
		}

		/// <summary>
		/// Also points the thread combo at the node's list entry, so the combo and the thread view
		/// agree.
		/// </summary>
		private void showThreadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null && mouseNode.var != null && mouseNode.IsThread && mouseNode.ThreadListState != null)
			{
				this.threadList.SelectedItem = mouseNode.ThreadListState;
				ShowThread(mouseNode);
			}
		}

		/// <summary>
		/// Acts on the right-clicked node; readToolStripMenuItem_Click below acts on currentNode
		/// instead.
		/// </summary>
		private void readValueToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null && mouseNode.CanRead)
			{
				mouseNode.ReadNode();
			}
		}

		/// <summary>
		/// Thread nodes are never edited from here, even when the menu item is enabled.
		/// </summary>
		private void editValueToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null && mouseNode.var != null && !mouseNode.IsThread && mouseNode.CanDirectEdit)
			{
				showEditDialog(mouseNode);
			}
		}

		private void findGlobalValueToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null)
			{
				ShowAccessRef(mouseNode);
			}
		}

		private void findGlobalVariableToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null)
			{
				ShowGlobalRef(mouseNode);
			}
		}

		/// <summary>
		/// Collapse-all is offered only when at least one direct child has children of its own; a
		/// node whose children are all leaves returns false.
		/// </summary>
		private bool CanCollapse(nodeData nd)
		{
			if (nd.codeNode.Nodes == null)
				return false;
			foreach (CodeNode cn in nd.codeNode.Nodes)
			{
				if (cn.Nodes.Count > 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Only direct children are collapsed; children whose tree-view node (Tna) is null are
		/// skipped.
		/// </summary>
		private void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (mouseNode != null && mouseNode.codeNode.Nodes != null)
			{
				foreach (CodeNode cn in mouseNode.codeNode.Nodes)
				{
					if (cn.Tna != null)
						cn.Tna.Collapse();
				}
			}
		}

		/// <summary>
		/// Reloads the variable map from the file named by comm.VmapFile.
		/// </summary>
		private void reloadMapToolStripMenuItem_Click(object sender, EventArgs e)
		{
			LoadMap(comm.VmapFile);
		}

		private void readToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (currentNode != null && currentNode.CanRead)
			{
				currentNode.ReadNode();
			}
		}

		/// <summary>
		/// Main-menu edit needs a writable VAR node. For an array, only a single element (index
		/// &gt;= 0) opens the dialog; the whole-array node does not.
		/// </summary>
		private void editToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (currentNode != null && currentNode.CanDirectEdit && currentNode.type == nodeData.nodeType.VAR && currentNode.var.Type.Flags.HasFlag(VarType.VarFlags.WRITEABLE))
			{
				if (currentNode.var.IsArray && currentNode.index < 0) return;

				showEditDialog(currentNode);
			}
		}

		private void showDebugValuesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			debug_enabled = showDebugValuesToolStripMenuItem.Checked;
		}

		/// <summary>
		/// Sends the checked state to the device, then updates the local breakpoint display to
		/// match.
		/// </summary>
		private void enableBreakpointsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			comm.SendIEBreakpointsEnable(enableBreakpointsToolStripMenuItem.Checked);
			SetBreakpointStatus(enableBreakpointsToolStripMenuItem.Checked);
		}

		private void disableBreakpointsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			comm.SendIEBreakpointsEnable(false);
		}

		/// <summary>
		/// A null node stands for every thread: false stops them all, and the resume handlers pass
		/// true.
		/// </summary>
		private void stopAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			comm.SendIEStartStopThread(null, false);
		}

		private void resumeAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			comm.SendIEStartStopThread(null, true);
		}

		private void updateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RefreshThreads();
		}

		private void autoUpdateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ThreadAutoUpdateSet(autoUpdateToolStripMenuItem.Checked);
		}

		/// <summary>
		/// Gives the thread that the "current thread" commands target. It is the thread selected in
		/// the code tree when that tree was last activated, or the thread shown in the thread view
		/// when that view was. It is null when neither flag is set or the chosen node is not a
		/// thread.
		/// </summary>
		nodeData ActiveThread
		{
			get
			{
				if (codeThreadActive)
				{
					if (currentStaticNode != null && currentStaticNode.IsThread)
					{
						return currentStaticNode;
					}
				}
				else if (threadTreeActive)
				{
					if (currentThread != null && currentThread.IsThread)
					{
						return currentThread;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Keeps the two flags exclusive: activating the code tree clears the thread-tree flag.
		/// Otherwise the code-tree flag is cleared, and the thread-tree flag is set only when
		/// asked, so (false, false) keeps the earlier thread-tree state. The thread menu is then
		/// refreshed for the resulting active thread.
		/// </summary>
		private void UpdateActiveThread(bool codeTree, bool threadTree)
		{
			if (codeTree)
			{
				threadTreeActive = false;
				codeThreadActive = codeTree;
			}
			else
			{
				codeThreadActive = false;
				if (threadTree)
					threadTreeActive = threadTree;
			}


			UpdateThreadMenu(ActiveThread);
		}

		private void updateCurrentThreadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			nodeData t = ActiveThread;
			if (t != null)
			{
				ReadThread(t);
			}
		}

		private void stopCurrentThreadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			nodeData t = ActiveThread;
			if (t != null)
			{
				comm.SendIEStartStopThread(t, false);
			}
		}

		private void resumeCurrentThreadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			nodeData t = ActiveThread;
			if (t != null)
			{
				comm.SendIEStartStopThread(t, true);
			}
		}

		/// <summary>
		/// Keeps the CodeNode's Expanded flag in step with the view.
		/// </summary>
		private void threadTree_Expanded(object sender, TreeViewAdvEventArgs e)
		{
			if (e.Node != null)
			{
				CodeNode n = e.Node.Tag as CodeNode;
				if (n != null)
				{
					n.Expanded = true;
				}
			}
		}

		private void threadTree_Collapsed(object sender, TreeViewAdvEventArgs e)
		{
			if (e.Node != null)
			{
				CodeNode n = e.Node.Tag as CodeNode;
				if (n != null)
				{
					n.Expanded = false;
				}
			}
		}

		/// <summary>
		/// With sync on, a row bound to a global variable jumps the code tree to that global and
		/// the details pane is not updated. Rows without a Tag clear the detail panel instead.
		/// </summary>
		private void threadTree_SelectionChanged(object sender, EventArgs e)
		{
			TreeNodeAdv tna = threadTree.SelectedNode;
			if (tna != null)
			{
				if (tna.Tag != null)
				{
					CodeNode n = tna.Tag as CodeNode;
					if (n != null)
					{
						nodeData nd = n.Node;

						if (threadSyncVariableTool.Checked && SyncNode(n))
							return;

						if (nd == null)
						{
							UpdateThreadTool(nd);
						}
						ShowNodeDetails(nd);
					}
				}
				else
				{
					varPanel.Enabled = false;
					varName.Text = "";
					varType.Text = "";
				}
			}
		}

		/// <summary>
		/// Runs on the worker thread: it refreshes at once, then every 5 seconds. WaitOne returns
		/// true when autoUpdateStopEvent is signalled, which ends the loop.
		/// </summary>
		private void AutoUpdateThr()
		{
			do
			{
				RefreshThreads();
			} while (!autoUpdateStopEvent.WaitOne(5000));
		}

		/// <summary>
		/// Keeps the menu and toolbar check marks in step. Enabling resets the stop event before
		/// starting a new worker, so the worker does not exit at once. Disabling signals the event
		/// and blocks until the worker finishes its current refresh.
		/// </summary>
		private void ThreadAutoUpdateSet(bool enable)
		{
			autoUpdateToolStripMenuItem.Checked = enable;
			autoUpdateThreadsTool.Checked = enable;
			if (enable)
			{
				autoUpdateStopEvent.Reset();
				autoUpdateThread = new Thread(AutoUpdateThr);
				autoUpdateThread.Start();
			}
			else
			{
				autoUpdateStopEvent.Set();
				autoUpdateThread.Join();
			}
		}

		/// <summary>
		/// Queues reads through ieData. A PROGRAM node without a variable reads with index, count
		/// and size all 0; other variable-less nodes are skipped. An array node with no index reads
		/// every element with count 1 and the element size; for example, arr_low 1 and arr_high 4
		/// give four requests with indexes 0 to 3. A single element reads its own index, and a
		/// scalar reads its full size at index 0.
		/// </summary>
		void ReadThread(nodeData nd)
		{
			Console.WriteLine("Read thread {0}", nd.ToString());

			if (nd.var == null)
			{
				if (nd.type == nodeData.nodeType.PROGRAM)
				{
					ieData.ReadThread(nd, 0, 0, 0);
				}
			}
			else
			{
				if (nd.var.IsArray && nd.index < 0)
				{
					for (int i = 0; i < (nd.var.arr_high - nd.var.arr_low + 1); i++)
					{
						ieData.ReadThread(nd, i, 1, nd.var.size);
					}
				}
				else if (nd.var.IsArray)
				{
					Console.WriteLine("Read thread arr {2}: {0}: {1}", (int)nd.index, nd.var.size, nd.Ref);
					ieData.ReadThread(nd, (int)nd.index, 1, nd.var.size);
				}
				else
				{
					ieData.ReadThread(nd, 0, 0, nd.var.size);
				}
			}
		}

		/// <summary>
		/// Does nothing while disconnected, before tasks are loaded, or while the form is hidden.
		/// Otherwise it queues a read for every thread of every task between the start and the
		/// perform of one thread transaction.
		/// </summary>
		void RefreshThreads()
		{
			if (!DeviceComm.Instance.DeviceConnected || this.tasks == null || (this.Visible == false))
				return;

			lock (ieData)	// the auto update thread and the UI build one shared request
			{
				ieData.StartThreadTransaction();

				foreach (vmapTask tv in tasks)
				{
					foreach (nodeData nd in tv.Threads.Values)
					{
						ReadThread(nd);
					}
				}

				// send all thread requests together
				ieData.PerformThreadTransaction();
			}
		}

		/// <summary>
		/// Moves the selection to the node that nd's access reference points at. When the offset is
		/// positive and the target has elements, offset / element size picks the element: offset 12
		/// with size 4 gives element 3. If no such element exists, the target itself is used.
		/// Dynamic targets are selected in the thread tree, others in the code tree.
		/// </summary>
		private void ShowAccessRef(nodeData nd)
		{
			if(nd != null && nd.AccessRef != null)
			{
				nodeData rn = nd.AccessRef;

				if (nd.var != null && nd.var.size > 0 && nd.AccessOffset > 0 && rn.Elements != null)
				{
					int arrayElem = nd.AccessOffset / nd.var.size;
					nodeData elem;
					if (rn.Elements.TryGetValue(arrayElem, out elem))
						rn = elem;
				}

				if (rn.codeNode != null)
				{
					if (rn.DynamicNode)
					{
						TreeNodeAdv tna = threadTree.FindNodeByTag(rn.codeNode);
						if (tna != null)
						{
							threadTree.SelectedNode = tna;
							threadTree.ScrollTo(tna);
						}
						threadTree.Focus();
					}
					else
					{
						TreeNodeAdv tna = codeTree.FindNodeByTag(rn.codeNode);
						if (tna != null)
						{
							codeTree.SelectedNode = tna;
							codeTree.ScrollTo(tna);
						}
						codeTree.Focus();
					}
				}
			}
		}

		/// <summary>
		/// Selects nd's global counterpart in the code tree; unlike ShowAccessRef, it does not
		/// scroll to it.
		/// </summary>
		private void ShowGlobalRef(nodeData nd)
		{
			if (nd != null && nd.GlobalRef != null)
			{
				if (nd.GlobalRef.codeNode != null)
				{
					TreeNodeAdv tna = codeTree.FindNodeByTag(nd.GlobalRef.codeNode);
					if (tna != null)
					{
						codeTree.SelectedNode = tna;
					}
					codeTree.Focus();
				}
			}
		}

		/// <summary>
		/// Side-button presses on the form itself are only logged.
		/// </summary>
		private void InsightForm_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.XButton1)
				Console.WriteLine("Xb1");

			if (e.Button == MouseButtons.XButton2)
				Console.WriteLine("Xb2");
		}

		/// <summary>
		/// Looks up prevNode's CodeNode in the code tree and selects it; nothing changes if it is
		/// not found.
		/// </summary>
		void BackNode()
		{
			if (prevNode != null)
			{
				TreeNodeAdv tna = codeTree.FindNodeByTag(prevNode.codeNode);
				if (tna != null)
				{
					codeTree.SelectedNode = tna;
				}
			}
		}

		/// <summary>
		/// The first side mouse button on either tree steps back to prevNode.
		/// </summary>
		private void codeTree_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.XButton1)
			{
				BackNode();
			}
		}

		private void threadTree_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.XButton1)
			{
				BackNode();
			}
		}

		private void reloadVarsTool_Click(object sender, EventArgs e)
		{
			LoadMap(comm.VmapFile);
		}

		private void enableBreakpointTool_Click(object sender, EventArgs e)
		{
			comm.SendIEBreakpointsEnable(enableBreakpointsTool.Checked);
			SetBreakpointStatus(enableBreakpointsTool.Checked);
		}

		private void autoUpdateThreadsTool_Click(object sender, EventArgs e)
		{
			ThreadAutoUpdateSet(autoUpdateThreadsTool.Checked);
		}

		private void updateThreadsTool_Click(object sender, EventArgs e)
		{
			RefreshThreads();
		}

		private void stopAllThreadsTool_Click(object sender, EventArgs e)
		{
			comm.SendIEStartStopThread(null, false);
		}

		private void startAllThreadsTool_Click(object sender, EventArgs e)
		{
			comm.SendIEStartStopThread(null, true);
		}

		/// <summary>
		/// These toolbar commands act on currentStaticNode, the thread selected in the code tree,
		/// rather than on ActiveThread.
		/// </summary>
		private void codeCurrentThreadUpdateTool_Click(object sender, EventArgs e)
		{
			if (currentStaticNode != null && currentStaticNode.IsThread)
				ReadThread(currentStaticNode);
		}

		private void codeCurrentThreadStopTool_Click(object sender, EventArgs e)
		{
			if (currentStaticNode != null && currentStaticNode.IsThread)
				comm.SendIEStartStopThread(currentStaticNode, false);
		}

		private void codeCurrentThreadResumeTool_Click(object sender, EventArgs e)
		{
			if (currentStaticNode != null && currentStaticNode.IsThread)
				comm.SendIEStartStopThread(currentStaticNode, true);
		}

		private void detailsUpdateTimer_Tick(object sender, EventArgs e)
		{
			UpdateLastRead();
		}

		private void backButtonTool_Click(object sender, EventArgs e)
		{
			BackNode();
		}

		/// <summary>
		/// The column draw handlers share one pattern: white text on selected rows. Otherwise the
		/// colour depends on whether the control is enabled, and unselected rows get the node's own
		/// background brush.
		/// </summary>
		private void stackType_DrawText(object sender, DrawEventArgs e)
		{
			CodeNode n = e.Node.Tag as CodeNode;
			if(n != null)
			{
				if (e.Context.DrawSelection == DrawSelectionMode.Active || e.Context.DrawSelection == DrawSelectionMode.FullRowSelect)
				{
					e.TextColor = Color.White;
				}
				else
				{
					if (e.Context.Enabled)
					{
						e.TextColor = Color.Blue;
					}
					else
						e.TextColor = Color.SlateGray;

					if (!e.Node.IsSelected)
					{
						e.BackgroundBrush = n.BackBrush;
					}
				}
				e.Font = nodeType.Font;

			}
		}

		/// <summary>
		/// In the stack name column, SECTOR nodes are drawn blue in the type column's font; the
		/// other stack columns stay black.
		/// </summary>
		private void stackCommon_DrawText(object sender, DrawEventArgs e)
		{
			CodeNode n = e.Node.Tag as CodeNode;
			if (n != null)
			{
				e.Font = threadTree.Font;

				if (e.Context.DrawSelection == DrawSelectionMode.Active || e.Context.DrawSelection == DrawSelectionMode.FullRowSelect)
				{
					e.TextColor = Color.White;
				}
				else
				{
					if (e.Context.Enabled)
					{
						e.TextColor = Color.Black;
						if(sender == stackNameText && n.Node != null)
						{
							if (n.Node.type == nodeData.nodeType.SECTOR)
							{
								e.TextColor = Color.Blue;
								e.Font = stackType.Font;
							}
						}
					}
					else
						e.TextColor = Color.Gray;

					if (!e.Node.IsSelected)
					{
						e.BackgroundBrush = n.BackBrush;
					}
				}
			}
		}

		private void NodeSeparator_DrawText(object sender, DrawEventArgs e)
		{
			CodeNode n = e.Node.Tag as CodeNode;
			if (n != null)
			{
				if (e.Context.DrawSelection == DrawSelectionMode.Active || e.Context.DrawSelection == DrawSelectionMode.FullRowSelect)
				{
					e.TextColor = Color.White;
				}
				else
				{
					if (e.Context.Enabled)
					{
						e.TextColor = Color.Blue;
					}
					else
						e.TextColor = Color.SlateGray;

					if (!e.Node.IsSelected)
					{
						e.BackgroundBrush = n.BackBrush;
					}
				}
				e.Font = codeTree.Font;
			}
		}

		private void NodeType_DrawText(object sender, DrawEventArgs e)
		{
			CodeNode n = e.Node.Tag as CodeNode;
			if (n != null)
			{
				if (e.Context.DrawSelection == DrawSelectionMode.Active || e.Context.DrawSelection == DrawSelectionMode.FullRowSelect)
				{
					e.TextColor = Color.White;
				}
				else
				{
					if (e.Context.Enabled)
					{
						e.TextColor = Color.Blue;
					}
					else
						e.TextColor = Color.SlateGray;

					if (!e.Node.IsSelected)
					{
						e.BackgroundBrush = n.BackBrush;
					}
				}
				e.Font = nodeType.Font;
			}
		}

		/// <summary>
		/// Name column: sectors and tasks are drawn blue in the type font. Static variables turn
		/// dim grey when their read was skipped, and dynamic nodes stay black.
		/// </summary>
		private void NodeName_DrawText(object sender, DrawEventArgs e)
		{
			e.Font = codeTree.Font;
			CodeNode n = e.Node.Tag as CodeNode;
			if (n != null)
			{
				if (e.Context.DrawSelection == DrawSelectionMode.Active || e.Context.DrawSelection == DrawSelectionMode.FullRowSelect)
				{
					e.TextColor = Color.White;
				}
				else if (!e.Context.Enabled)
				{
					e.TextColor = Color.Gray;
				}
				else
				{ 
					if (!e.Node.IsSelected)
					{
						e.BackgroundBrush = n.BackBrush;
					}
					e.TextColor = Color.Black;

					if (n.Node != null)
					{
						if (n.Node.type == nodeData.nodeType.SECTOR)
						{
							e.TextColor = Color.Blue;
							e.Font = nodeType.Font;
						}
						else if (n.Node.type == nodeData.nodeType.TASK)
						{
							e.TextColor = Color.Blue;
							e.Font = nodeType.Font;
						}
						else if (!n.Node.DynamicNode)
						{
							if (n.Node.ReadSkipped)
							{
								e.TextColor = Color.DimGray;
							}
							else
								e.TextColor = Color.Black;
						}
					}
					
				}
			}
		}

		private void nodeCommon_DrawText(object sender, DrawEventArgs e)
		{
			e.Font = codeTree.Font;
			CodeNode n = e.Node.Tag as CodeNode;
			if (n != null)
			{
				if (e.Context.DrawSelection == DrawSelectionMode.Active || e.Context.DrawSelection == DrawSelectionMode.FullRowSelect)
				{
					e.TextColor = Color.White;
				}
				else if (!e.Context.Enabled)
				{
					e.TextColor = Color.Gray;
				}
				else
				{
					if (!e.Node.IsSelected)
					{
						e.BackgroundBrush = n.BackBrush;
					}
					e.TextColor = Color.Black;
				}
			}
		}

		private void btnGlobalValue_Click(object sender, EventArgs e)
		{
			if (currentNode != null)
			{
				ShowAccessRef(currentNode);
			}
		}

		/// <summary>
		/// Registers the labels that the layout test below walks over.
		/// </summary>
		void dbgInit()
		{
			labels.Add(varPath);
			labels.Add(varGlobalVal);
		}

		/// <summary>
		/// Layout diagnostic. It caps the panel's width at the group's width minus its horizontal
		/// margin, with 0 leaving the height unlimited, and docks the panel at the top. It then
		/// lets each label size itself, logs each label's bottom edge, and re-lays-out the group.
		/// </summary>
		private void testToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TableLayoutPanel panel = varPanel;
			GroupBox grp = statusGroup;

			Console.WriteLine("test: group: {0}, panel: {1}", grp.Height, panel.Height);

			panel.MaximumSize = new Size(grp.Width - grp.Margin.Horizontal, 0);
			panel.Dock = DockStyle.Top;

			foreach (Label l in labels)
			{
				l.AutoSize = true;
				l.Dock = DockStyle.None;
				Console.WriteLine("\t{0}({2}): {1}", l.Name, l.Top + l.Height, l.Height);
			}

			grp.PerformLayout();
		}

		/// <summary>
		/// Selectable entries show their thread and make the thread view the active source; other
		/// entries clear the thread view.
		/// </summary>
		private void threadList_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ThreadListState i = threadList.SelectedItem as ThreadListState;
			if (i != null)
			{
				if (i.Selectable)
				{
					ShowThread(i.Node);
					UpdateActiveThread(false, true);
					threadList.Text = i.DisplayText;
				}
				else
				{
					ShowThread(null);
				}
			}
		}

		/// <summary>
		/// These toolbar commands act on currentThread, the thread shown in the thread view.
		/// </summary>
		private void threadRefreshTool_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsThread)
				ReadThread(currentThread);
		}

		private void threadStopTool_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsThread)
				comm.SendIEStartStopThread(currentThread, false);
		}

		private void threadResumeTool_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsThread)
				comm.SendIEStartStopThread(currentThread, true);
		}

		/// <summary>
		/// Jumps from the thread shown in the thread view to its node in the code tree.
		/// </summary>
		private void threadGoToTool_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsThread)
			{
				TreeNodeAdv tna = codeTree.FindNodeByTag(currentThread.codeNode);
				if (tna != null)
				{
					codeTree.SelectedNode = tna;
				}
				codeTree.Focus();
			}
		}

		private void threadFindGlobalVarTool_Click(object sender, EventArgs e)
		{
			TreeNodeAdv tna = threadTree.SelectedNode;
			if(tna != null && tna.Tag != null)
			{
				CodeNode n = tna.Tag as CodeNode;
				if (n != null)
				{
					ShowGlobalRef(n.Node);
				}
			}
		}

		private void threadFollowRefTool_Click(object sender, EventArgs e)
		{
			TreeNodeAdv tna = threadTree.SelectedNode;
			if (tna != null && tna.Tag != null)
			{
				CodeNode n = tna.Tag as CodeNode;
				if (n != null)
				{
					ShowAccessRef(n.Node);
				}
			}
		}

		private void threadUpdateStackTool_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsThread)
				comm.SendIEThreadGetStack(currentThread);
		}

		/// <summary>
		/// Selects the global variable behind a thread-tree node in the code tree and scrolls to
		/// it. It returns true only when the node refers to a global, has a GlobalRef, and that
		/// global's tree-view node exists; false lets callers continue with normal handling.
		/// </summary>
		bool SyncNode(CodeNode node)
		{
			if(node.Node != null && VarType.IsGlobal(node.Node.Ref) && node.Node.GlobalRef != null && node.Node.GlobalRef.codeNode.Tna != null)
			{
				codeTree.SelectedNode = node.Node.GlobalRef.codeNode.Tna;
				codeTree.EnsureVisible(node.Node.GlobalRef.codeNode.Tna);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Turning sync on syncs the selected thread-tree row at once, or the current thread's own
		/// node when no row with a CodeNode is selected.
		/// </summary>
		private void threadSyncVariableTool_Click(object sender, EventArgs e)
		{
			if(threadSyncVariableTool.Checked)
			{
				if(currentThread != null && currentThread.codeNode != null)
				{
					TreeNodeAdv tna = threadTree.SelectedNode;
					if (tna != null && tna.Tag != null)
					{
						CodeNode n = tna.Tag as CodeNode;
						if (n != null)
						{
							SyncNode(n);
							return;
						}
					}
					SyncNode(currentThread.codeNode);
				}
			}
		}
	}
}
