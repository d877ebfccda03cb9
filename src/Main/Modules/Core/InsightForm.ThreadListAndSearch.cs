/*
 * Owner-draws the thread selector and the variable search results, and handles search input,
 * navigation and double-click editing. SearchForVar filters each task's variables and blocks by a
 * case-insensitive substring match. It stores the query in searchString, which
 * searchResult_DrawItem later uses to bold the matched part of each name. A chosen result is
 * followed by finding its code node in codeTree and selecting it there. The thread list gets its
 * background from the node kind and the thread state, and a selection or focus highlight overrides
 * both.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Aga.Controls.Tree;

namespace Main.Modules.Core
{
    public partial class InsightForm : Main.Controls.Containers.BaseForm
    {
        /// <summary>
        /// Draws either the closed part of the combo box (ComboBoxEdit) or one row of the open
        /// list. An index outside Items, such as -1 when nothing is selected, leaves threadState
        /// null.
        /// </summary>
        private void threadList_DrawItem(object sender, DrawItemEventArgs e)
        {
            ThreadListState threadState = null;

            if (e.Index >= 0 && e.Index < threadList.Items.Count)
            {
                //The thread state that is associated to the current combobox entry
                threadState = (ThreadListState)threadList.Items[e.Index];
            }

            // For list rows the system gives the highlight text color here when the row is
            // selected, so the text stays readable on the highlight background.
            Color highlightTextColor = e.ForeColor;
            if (e.State.HasFlag(DrawItemState.ComboBoxEdit))
            {
                Color foreColor = SystemColors.ControlText;
                Brush backgroundBrush = SystemBrushes.Control;
                // A disabled box keeps the plain control background with gray text; an enabled one
                // is lighter, and lighter still under the mouse.
                if (e.State.HasFlag(DrawItemState.Disabled))
                {
                    foreColor = SystemColors.GrayText;
                    backgroundBrush = SystemBrushes.Control;
                }
                else
                {
                    backgroundBrush = SystemBrushes.ControlLight;
                    if (e.State.HasFlag(DrawItemState.HotLight))
                    {
                        backgroundBrush = SystemBrushes.ControlLightLight;
                    }
                }
                e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                if (threadState != null)
                {
                    TextRenderer.DrawText(e.Graphics, threadState.DisplayText, e.Font, e.Bounds, foreColor, TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                }
                else
                {
                    // Placeholder caption when no entry is selected.
                    TextRenderer.DrawText(e.Graphics, "Threads", e.Font, e.Bounds, foreColor, TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                }
                if (e.State.HasFlag(DrawItemState.Focus))
                {
                    using (Pen focusPen = new Pen(foreColor))
                    {
                        Rectangle focusBox = e.Bounds;
                        // The dotted focus frame is inset by one pixel so it stays inside the item
                        // bounds.
                        focusBox.Inflate(-1, -1);
                        focusPen.DashStyle = DashStyle.Dot;
                        e.Graphics.DrawRectangle(focusPen, focusBox);
                    }
                }
            }
            else
            {
                if (threadState != null)
                {
                    // Icon space falls back to 16 pixels when there is no image. Example: bounds
                    // X=0, width 200, icon 16 gives a text area at X=20 with width 180.
                    int iconSize = (threadState.Image != null) ? threadState.Image.Width : 16;
                    int minIconSize = Math.Min(iconSize, e.Bounds.Height);
                    Rectangle textRect = new Rectangle(e.Bounds.X + iconSize + 4, e.Bounds.Y, e.Bounds.Width - (iconSize + 4), e.Bounds.Height);
                    Brush backgroundBrush = null;
                    if (threadState.Node != null)
                    {
                        // Task rows get the menu background and use the full width for text, so
                        // the text is not indented past the icon slot.
                        if (threadState.Node.type == nodeData.nodeType.TASK)
                        {
                            backgroundBrush = SystemBrushes.Menu;
                            textRect = e.Bounds;
                        }
                        ThreadData data = threadState.Node.Data as ThreadData;
                        if (data != null)
                        {
                            if (data.State.IsRunning)
                            {
                                backgroundBrush = ThreadRunningBrush;
                            }
                            // Checked after IsRunning, so a state that reports both is drawn as
                            // stopped.
                            if (data.State.IsStopped)
                            {
                                backgroundBrush = ThreadStoppedBrush;
                            }
                        }
                        // Selection or focus overrides every brush chosen above.
                        if (e.State.HasFlag(DrawItemState.Focus) || e.State.HasFlag(DrawItemState.Selected))
                        {
                            backgroundBrush = SystemBrushes.Highlight;
                        }
                    }

                    // Rows without a node, or rows whose node set no brush, fall back to the
                    // default background.
                    if (backgroundBrush == null)
                    {
                        e.DrawBackground();
                    }
                    else
                    {
                        e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                    }
                    if (threadState.Image != null)
                    {
                        //Draw the icon !
                        e.Graphics.DrawImage(threadState.Image,
                                                e.Bounds.Location.X,
                                                e.Bounds.Location.Y,
                                                minIconSize,
                                                minIconSize);
                    }

                    TextRenderer.DrawText(e.Graphics, threadState.ThreadText, e.Font, textRect, highlightTextColor, TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                }
                else
                {
                    e.DrawBackground();
                }
            }
        }
        /// <summary>
        /// Sizes each drop-down row from its text. Task rows are exactly as wide as the text, other
        /// rows get 20 extra pixels for the icon. Rows with no state keep the default size.
        /// </summary>
        private void threadList_MeasureItem(object sender, MeasureItemEventArgs e)
        {

            ThreadListState threadState = null;

            if (e.Index >= 0 && e.Index < threadList.Items.Count)
            {
                //The thread state that is associated to the current combobox entry
                threadState = (ThreadListState)threadList.Items[e.Index];
            }
            if (threadState != null)
            {
                if (threadState.Node != null && threadState.Node.type == nodeData.nodeType.TASK)
                {
                    SizeF size = TextRenderer.MeasureText(threadState.ThreadText, threadList.Font, new Size(threadList.DropDownWidth, threadList.ItemHeight), TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                    e.ItemWidth = (int)size.Width;
                    e.ItemHeight = (int)size.Height;
                }
                else
                {
                    SizeF size = TextRenderer.MeasureText(threadState.ThreadText, threadList.Font, new Size(threadList.DropDownWidth, threadList.ItemHeight), TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
                    e.ItemWidth = (int)size.Width + 20;
                    e.ItemHeight = (int)size.Height;
                }
            }
        }
        private void threadList_DropDown(object sender, EventArgs e)
        {
            // Matches the drop-down width to the panel each time it opens, so the list follows
            // panel resizes. MeasureItem also uses this width as its measuring limit.
            threadList.DropDownWidth = threadMenuPanel.Width;
        }
        private void followReferenceTool_Click(object sender, EventArgs e)
        {
            if (currentNode != null)
            {
                ShowAccessRef(currentNode);
            }
        }

        private void threadTree_Enter(object sender, EventArgs e)
        {
            // Re-runs the selection handler after refreshing the active thread, so entering the
            // tree acts as if the current selection had just been made.
            UpdateActiveThread(false, true);
            threadTree_SelectionChanged(this, e);
        }

        private void codeTree_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            if (e.Node != null)
            {
                CodeNode codeNode = e.Node.Tag as CodeNode;
                // The edit dialog opens only for nodes that carry a variable, are not threads, and
                // allow direct editing; other double-clicks do nothing.
                if (codeNode != null && codeNode.Node != null && codeNode.Node.var != null && !codeNode.Node.IsThread && codeNode.Node.CanDirectEdit)
                {
                    showEditDialog(codeNode.Node);
                }
            }
        }

        private void threadTree_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            if (e.Node != null)
            {
                CodeNode codeNode = e.Node.Tag as CodeNode;
                if (codeNode != null && codeNode.Node != null && codeNode.Node.var != null && !codeNode.Node.IsThread && codeNode.Node.CanDirectEdit)
                {
                    showEditDialog(codeNode.Node);
                }
            }
        }

        /// <summary>
        /// Enter runs a search only for non-empty text; Escape hides the search panel.
        /// searchText_KeyDown suppresses the key press itself, but this KeyUp handler still runs.
        /// </summary>
        private void textBox1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && searchText.Text.Length > 0)
            {
                SearchForVar(searchText.Text);
            }
            if (e.KeyCode == Keys.Escape)
            {
                splitMainSearch.Panel2Collapsed = true;
            }
        }

        private void searchButton_Click(object sender, EventArgs e)
        {
            SearchForVar(searchText.Text);
        }

        private void searchText_TextChanged(object sender, EventArgs e)
        {
            // Keeps the button disabled while there is nothing to search for.
            searchButton.Enabled = (searchText.Text.Length > 0);
        }
        private void SearchForVar(String name)
        {
            String longestString = "";
            nodeData longestStringRef = null;
            int longest = 0;
            // The old results are cleared first, so an empty query or a missing task list leaves
            // the list empty.
            searchResult.Items.Clear();
            if (String.IsNullOrEmpty(name))
            {
                searchString = "";
                return;
            }

            // Stored before the tasks check; searchResult_DrawItem relies on it matching the query
            // that filled the list.
            searchString = name;

            if(tasks == null)
            {
                return;
            }

            // Batches the additions into one repaint. Both early returns come before this call, so
            // BeginUpdate and EndUpdate stay paired.
            searchResult.BeginUpdate();
            foreach (vmapTask task in tasks)
            {
                // The extra 4 counts the "." and " : " separators of the width string built below.
                // Example: task "Main", path "a.b", type "INT" give 4+4+3+3 = 14, the length of
                // "Main.a.b : INT".
                int taskLength = task.name.Length + 4;
                //Variables
                foreach (nodeData des in task.Variables.Values)
                {
                    if (des.Name.IndexOf(name, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        searchResult.Items.Add(des);
                        //Keep track of the longest item in the list, used to set the horizontal scroll
                        if ((des.Path.Length + taskLength + des.DataType.Length) > longest)
                        {
                            longest = des.Path.Length + taskLength + des.DataType.Length;
                            longestStringRef = des;
                        }
                    }
                }
                //blocks
                foreach(nodeData des in task.Blocks)
                {
                    if (des.Name.IndexOf(name, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        searchResult.Items.Add(des);
                        //Keep track of the longest item in the list, used to set the horizontal scroll
                        if ((des.Path.Length + taskLength + des.DataType.Length) > longest)
                        {
                            longest = des.Path.Length + taskLength + des.DataType.Length;
                            longestStringRef = des;
                        }
                    }
                }
            }
            if(longestStringRef != null)
            {
                longestString = longestStringRef.task.name + "." + longestStringRef.Path + " : " + longestStringRef.DataType;
                // The scroll extent is the pixel width of the entry with the most characters,
                // measured in the list's regular font.
                searchResult.HorizontalExtent = TextRenderer.MeasureText(longestString, searchResult.Font).Width;
                searchResult.Enabled = true;
            }
            else
            {
                // With no matches the list gets a small fixed extent and is disabled.
                searchResult.HorizontalExtent = 100;
                searchResult.Enabled = false;
            }

            searchResult.EndUpdate();
        }

        private void FollowSearchResult()
        {
            // Does nothing while the code tree is disabled, or when the item has no code node.
            if (codeTree.Enabled)
            {
                //Try to find db node
                nodeData n = searchResult.SelectedItem as nodeData;
                if (n != null)
                {
                    if (n.codeNode != null)
                    {
                        TreeNodeAdv en = codeTree.FindNodeByTag(n.codeNode);
                        if (en != null)
                        {
                            codeTree.SelectedNode = en;
                        }
                        // Focus moves to the tree even when no tree node carries that tag; the
                        // selection is then left unchanged.
                        codeTree.Focus();
                    }
                }
            }
        }
        private void searchResult_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            FollowSearchResult();
        }

        private void searchResult_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index >= 0 && e.Index < searchResult.Items.Count)
            {
                // Each row is drawn as grey "task•parent path•", then the name with the matched
                // text in bold, then a grey " : type". Each piece is measured with NoPadding and
                // placed right after the one before.
                nodeData v = searchResult.Items[e.Index] as nodeData;
                if (v != null)
                {
                    //Figure nice colors
                    Color regularColor = SystemColors.GrayText;
                    Color highlightTextColor = SystemColors.ControlText;
                    // Focus gets the full highlight with highlight text. Selection without focus
                    // gets only a light fill and keeps the normal colors.
                    if (e.State.HasFlag(DrawItemState.Focus))
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                        regularColor = SystemColors.HighlightText;
                        highlightTextColor = SystemColors.HighlightText;
                    }
                    else if (e.State.HasFlag(DrawItemState.Selected))
                    {
                        e.Graphics.FillRectangle(SystemBrushes.GradientInactiveCaption, e.Bounds);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                    }
                    //Start by measuring the task (name • Path • )
                    Size mSize = new Size();
                    string taskStr;
                    if (v.Parent != null)
                    {
                        taskStr = v.task.name + "•" + v.Parent.Path + "•";
                    }
                    else
                    {
                        taskStr = v.task.name + "•";
                    }
                    mSize = TextRenderer.MeasureText(e.Graphics, taskStr, e.Font, e.Bounds.Size, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);

                    TextRenderer.DrawText(e.Graphics, taskStr, e.Font, new Rectangle(e.Bounds.Location, mSize), regularColor, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);

                    Font searchFont = new Font(searchResult.Font, FontStyle.Bold);
                    String str = v.Name;
                    String strBefore = "";
                    String strHighlight = "";
                    String strAfter = "";
                    int len = searchString.Length;
                    // The name is split around the first case-insensitive match of the stored
                    // query, keeping the name's own letter case. Example: query "cnt" on
                    // "MotorCnt1" gives "Motor", then bold "Cnt", then "1".
                    int start = str.IndexOf(searchString, StringComparison.InvariantCultureIgnoreCase);
                    strBefore = str.Substring(0, start);
                    strHighlight = str.Substring(start, len);
                    strAfter = str.Substring(start + len);
                    Point b = new Point(e.Bounds.Location.X + mSize.Width, e.Bounds.Location.Y);
                    Size bSize = TextRenderer.MeasureText(e.Graphics, strBefore, e.Font, e.Bounds.Size, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                    Point h = new Point(b.X + bSize.Width, e.Bounds.Location.Y);
                    Size hSize = TextRenderer.MeasureText(e.Graphics, strHighlight, searchFont, e.Bounds.Size, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                    Point a = new Point(h.X + hSize.Width, e.Bounds.Location.Y);
                    Size aSize = TextRenderer.MeasureText(e.Graphics, strAfter, e.Font, e.Bounds.Size, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                    TextRenderer.DrawText(e.Graphics, strBefore, e.Font, new Rectangle(b, bSize), highlightTextColor, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                    TextRenderer.DrawText(e.Graphics, strHighlight, searchFont, new Rectangle(h, hSize), highlightTextColor, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                    // The bold font is created for each drawn row and disposed right after the
                    // highlighted piece is drawn.
                    searchFont.Dispose();
                    TextRenderer.DrawText(e.Graphics, strAfter, e.Font, new Rectangle(a, aSize), highlightTextColor, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);

                    Point dt = new Point(a.X + aSize.Width, e.Bounds.Location.Y);
                    Size dtSize = TextRenderer.MeasureText(e.Graphics, " : " + v.DataType, e.Font, e.Bounds.Size, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);

                    TextRenderer.DrawText(e.Graphics, " : " + v.DataType, e.Font, new Rectangle(dt, dtSize), regularColor, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                }
            }
        }

        private void findVarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (splitMainSearch.Panel2Collapsed)
            {
                // The panel is reopened, and the minimum size recalculated, only when it was
                // collapsed.
                splitMainSearch.Panel2Collapsed = false;
                updateMinSize();
            }
            searchText.Focus();
            // Selecting the old query lets the next keystrokes replace it.
            searchText.SelectAll();
        }

        private void closeSearch_Click(object sender, EventArgs e)
        {
            splitMainSearch.Panel2Collapsed = true;
            // Collapsing the panel changes the form's layout, so the minimum size is recalculated.
            updateMinSize();
        }

        private void searchText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                //No ping noise.
                e.SuppressKeyPress = true;
            }
        }

        private void searchResult_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                FollowSearchResult();
            }
        }

        private void codeTree_Enter(object sender, EventArgs e)
        {
            // Re-runs the selection handler so that entering the tree refreshes whatever depends
            // on its current selection.
            codeTree_SelectionChanged(this, e);
        }
        //Misc
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are disposed only on an explicit Dispose, not when
            // finalizing, and then the base form cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
