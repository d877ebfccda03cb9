/*
 * A check-box styled as a button that, placed in a TableLayoutPanel, collapses or restores the
 * rows beneath its own row and then re-fits the table's height. Clicking flips Collapsed, which
 * runs UpdateTable: it rewrites the row styles of the button's row and the next CollapseRows rows,
 * restoring them from a per-row cache built on first layout. UpdateTableSize then sums cell
 * heights into the table's minimum and maximum size. A static per-table record of whether any
 * percent-sized row exists is shared by every button in the same table. FlexibleChanged is raised
 * with the computed size after each update, and UpdateFormHeight can use it to resize the host
 * form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Main.Controls.Containers
{
    [DefaultEvent("FlexibleChanged")]
    public class TableCollapseButton : CheckBox
    {
        private bool collapsed = false;
        private bool hide = false;
        private int rows = 1;
        /// <summary>
        /// Cached original style and last measured height of each row below the button, keyed by
        /// table row index; it stays null until the first layout, and UpdateTable does nothing
        /// while it is null.
        /// </summary>
        private Dictionary<int, RowData> rowStyles;
        /// <summary>
        /// Set only while the direct parent is a TableLayoutPanel.
        /// </summary>
        private TableLayoutPanel table;
        [DefaultValue(false)]
        public bool Collapsed { get { return collapsed; } set { if (value != collapsed) { collapsed = value; UpdateTable(); } } }
        [DefaultValue(false)]
        public bool Hidden { get { return hide; } set { hide = value; UpdateTable(); } }
        [DefaultValue(1)]
        public int CollapseRows { get { return rows; } set { if (value > 0) { rows = value; if (rowStyles != null) { UpdateRowCache(); } } } }
        public bool FlexibleTable(TableLayoutPanel t)
        {
            // False for tables that have not been through UpdateTable yet.
            return (tableFlex.ContainsKey(t) && tableFlex[t].Flexible);
        }

        private class TableState
        {
            public bool Flexible;
            public Size minSize;
        }
        
        /// <summary>
        /// Static, so one entry per table is shared by all buttons in that table and lives until a
        /// button in it is disposed.
        /// </summary>
        private static Dictionary<TableLayoutPanel, TableState> tableFlex =
            new Dictionary<TableLayoutPanel, TableState>();
        

        public event EventHandler FlexibleChanged;

        protected void OnFlexibleChanged(Size newSize)
        {
            // NewSize is Size.Empty when the table has no percent-sized row.
            FlexibleChanged?.Invoke(this, new FlexibleChangedEvent(newSize));
        }

        public static int GetRowHeight(TableLayoutPanel tlp, int row)
        {
            // Returns -1 when row is beyond the measured rows, so callers comparing it against a
            // minimum treat it as smaller.
            int[] heights = tlp.GetRowHeights();
            if (heights.Length > row)
            {
                return heights[row];
            }
            return -1;
        }
        [DefaultValue(DockStyle.Fill)]
        public override DockStyle Dock { get => base.Dock; set => base.Dock = value; }

        public TableCollapseButton()
        {
            Appearance = Appearance.Button;
            Dock = DockStyle.Fill;
            Text = "Collapse";
        }
        /// <summary>
        /// Height a cell control needs, margin included: preferred size for auto-sizing panels
        /// (wrapped to the table width), auto-sizing buttons and labels, grids and tab controls;
        /// otherwise MinimumSize when min is true, or the current Size when it is false.
        /// </summary>
        private Size MinSize(Control c, bool min = true)
        {
            if (c is Panel && ((Panel)c).AutoSize)
            {
                return c.GetPreferredSize(new Size(table.Width, 0)) + c.Margin.Size;
            }
            if (c is ButtonBase && ((ButtonBase)c).AutoSize)
            {
                return c.PreferredSize + c.Margin.Size;
            }
            if (c is DataGridView)
            {
                return c.PreferredSize + c.Margin.Size;
            }
            if (c is Label && ((Label)c).AutoSize)
            {
                return c.PreferredSize + c.Margin.Size;
            }
            if (c is TabControl)
            {
                return c.PreferredSize + c.Margin.Size;
            }
            if (min)
            {
                return c.MinimumSize + c.Margin.Size;
            }
            return c.Size + c.Margin.Size;
        }
        public void ReCalc()
        {
            UpdateTable();
        }
        /// <summary>
        /// Measures each row as its tallest control and sums two totals, the height the rows need
        /// and the height the grid would like, then pins the table's minimum height and returns a
        /// non-empty size only when a percent row exists.
        /// </summary>
        private Size UpdateTableSize()
        {
            float minHeight = 0;
            float gridHeight = 0;
            bool Flex = false;
            Size retVal = Size.Empty;
            for (int row = 0; row < table.RowCount; row++)
            {
                float rowMax = 0;
                float rowMaxBigger = 0;
                for (int col = 0; col < table.ColumnCount; col++)
                {
                    Control c = table.GetControlFromPosition(col, row);
                    if (c != null)
                    {
                        float minCellHeight = 0;
                        float gridCellHeight = 0;
                        switch (table.RowStyles[row].SizeType)
                        {
                            case SizeType.Absolute:
                                // Fixed rows count at their declared height for both totals, which
                                // is 0 for collapsed rows.
                                minCellHeight = gridCellHeight = table.RowStyles[row].Height;
                                break;
                            case SizeType.AutoSize:
                                // A control whose Tag is the boolean false is left out of the sum;
                                // any other Tag, or none, counts.
                                if ((!(c.Tag is bool)) || ((bool)c.Tag))
                                {
                                    Size minSize = MinSize(c, false);
                                    minCellHeight = minSize.Height;
                                    gridCellHeight = GetRowHeight(table, row);
                                }
                                break;
                            // Any percent row makes the table flexible.
                            case SizeType.Percent:
                                Flex = true;
                                Size minPSize = MinSize(c);
                                minCellHeight = minPSize.Height;
                                gridCellHeight = GetRowHeight(table, row);
                                if (gridCellHeight < minCellHeight)
                                {
                                    gridCellHeight = minCellHeight;
                                    // When the measured height is below the need, a cached height
                                    // for that row wins over the computed minimum; for example
                                    // need 40, measured 10 and cached 120 gives 120.
                                    if (rowStyles.ContainsKey(row)) { gridCellHeight = rowStyles[row].Height; }
                                }
                                break;
                        }
                        if (rowMax < minCellHeight) { rowMax = minCellHeight; }
                        if (rowMaxBigger < gridCellHeight) { rowMaxBigger = gridCellHeight; }
                    }
                }
                minHeight += rowMax;
                gridHeight += rowMaxBigger;
            }
            switch (table.CellBorderStyle)
            {
                case TableLayoutPanelCellBorderStyle.Single:
                case TableLayoutPanelCellBorderStyle.Inset:
                case TableLayoutPanelCellBorderStyle.Outset:
                    // Each interior border adds 2 pixels, so 3 rows with a Single border add 4;
                    // the double styles add 4 per border.
                    minHeight += (table.RowCount - 1) * 2;
                    gridHeight += (table.RowCount - 1) * 2;
                    break;
                case TableLayoutPanelCellBorderStyle.InsetDouble:
                case TableLayoutPanelCellBorderStyle.OutsetDouble:
                case TableLayoutPanelCellBorderStyle.OutsetPartial:
                    minHeight += (table.RowCount - 1) * 2 * 2;
                    gridHeight += (table.RowCount - 1) * 2 * 2;
                    break;
            }
            table.MinimumSize = new Size(table.MinimumSize.Width, (int)minHeight);
            // A table with no percent row is pinned to exactly its minimum height; a flexible one
            // gets no maximum and reports its width and grid height.
            if (!Flex)
            {
                table.MaximumSize = new Size(0, (int)minHeight);
            }
            else
            {
                table.MaximumSize = new Size(0, 0);
                retVal = new Size(table.Width, (int)gridHeight);
            }
            return retVal;
        }
        private void UpdateTable()
        {
            if (rowStyles == null) { return; }
            // Row styles and visibility are changed on the UI thread, so calls from other threads
            // are re-run there synchronously.
            if (InvokeRequired)
            {
                Invoke(new Action(UpdateTable));
                return;
            }
            // Keeps the pressed look in line with the state even when Collapsed was set in code.
            Checked = collapsed;
            if(table != null)
            {
                int row = table.GetRow(this);
                int endrow = row + rows;
                // Clamped to the last row index, and the loop then touches rows row+1 through
                // endrow; a button in row 0 with CollapseRows 1 and RowCount 3 gives endrow 1, so
                // only row 1 changes.
                if (endrow > table.RowCount - 1) { endrow = table.RowCount - 1; }
                table.SuspendLayout();
                Control c = table.GetControlFromPosition(0, row);
                // Hidden shrinks the button's own row to zero; otherwise it returns to auto-size.
                if (hide)
                {
                    table.RowStyles[row].Height = 0;
                    table.RowStyles[row].SizeType = SizeType.Absolute;
                }
                else
                {
                    table.RowStyles[row].Height = 29;
                    table.RowStyles[row].SizeType = SizeType.AutoSize;
                }
                {
                    for (int i = 0; i + row < endrow; i++)
                    {
                        c = table.GetControlFromPosition(0, (row + 1) + i);
                        if (hide || Collapsed)
                        {
                            // The current rendered height is saved before zeroing so
                            // UpdateTableSize can use it for percent rows; the saved Style stays
                            // as captured at first layout.
                            rowStyles[row + i + 1].Height = GetRowHeight(table, (row + 1) + i);
                            table.RowStyles[(row + 1) + i].Height = 0;
                            table.RowStyles[(row + 1) + i].SizeType = SizeType.Absolute;
                            // Only the control in the first column is hidden or shown.
                            if (c != null) { c.Visible = false; }
                        }
                        else
                        {
                            // Restores a fresh copy of the captured style rather than the cached
                            // instance.
                            table.RowStyles[(row + 1) + i] = new RowStyle(rowStyles[(row + 1) + i].Style.SizeType, rowStyles[(row + 1) + i].Style.Height);
                            if (c != null) { c.Visible = true; }
                        }
                    }
                }
                // Measured while layout is suspended, before ResumeLayout re-lays the table.
                Size retSize = UpdateTableSize();
                table.ResumeLayout();
                bool Flexible = !(retSize.IsEmpty);
                // The shared record is created on the table's first update and refreshed when
                // flexibility changes or a fixed table's minimum size moves; the event fires in
                // every branch.
                if (!tableFlex.ContainsKey(table))
                {
                    tableFlex[table] = new TableState();
                    tableFlex[table].Flexible = Flexible;
                    tableFlex[table].minSize = table.MinimumSize;
                    OnFlexibleChanged(retSize);
                }
                else if (tableFlex[table].Flexible != Flexible || (!Flexible && tableFlex[table].minSize != table.MinimumSize))
                {
                    tableFlex[table].Flexible = Flexible;
                    tableFlex[table].minSize = table.MinimumSize;
                    OnFlexibleChanged(retSize);
                }
                else
                {
                    OnFlexibleChanged(retSize);
                }
            }
        }

        /// <summary>
        /// Snapshot of one row: a copy of its RowStyle and its rendered height at capture time.
        /// </summary>
        private class RowData
        {
            public RowStyle Style;
            public float Height;
            public RowData(TableLayoutPanel table, int row) {
                table.GetRowHeights();
                Style = new RowStyle(table.RowStyles[row].SizeType, table.RowStyles[row].Height);
                Height = GetRowHeight(table, row);
            }
        }
        /// <summary>
        /// Builds cache entries for the rows the button controls; entries already present are not
        /// overwritten, so captured styles survive later calls.
        /// </summary>
        private void UpdateRowCache()
        {
            if (table != null)
            {
                int row = table.GetRow(this);
                int endrow = row + rows;
                if (endrow > table.RowCount - 1) { endrow = table.RowCount - 1; }
                if (rowStyles == null) { rowStyles = new Dictionary<int, RowData>(); }
                for (int i = 0; i + row < endrow; i++)
                {
                    if (!rowStyles.ContainsKey(row + 1 + i)) { rowStyles[row + 1 + i] = new RowData(table, row + 1 + i); }
                }
            }
        }
        /// <summary>
        /// The first layout once the button sits in a table builds the cache and applies any
        /// Collapsed or Hidden state set before that point.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (rowStyles == null)
            {
                UpdateRowCache();
                if (rowStyles != null && (collapsed || hide)) { UpdateTable(); }
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Drops this table's shared record, which also clears it for other buttons in the same
            // table.
            if (disposing && table != null) { tableFlex.Remove(table); }
            base.Dispose(disposing);
        }
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Only a direct TableLayoutPanel parent is tracked; any other parent disables table
            // updates.
            if (Parent != null && Parent is TableLayoutPanel)
            {
                table = (TableLayoutPanel)Parent;
            }
            else
            {
                table = null;
            }
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Each click flips the collapse state, which in turn updates the table.
            Collapsed = !Collapsed;
        }
        public class FlexibleChangedEvent : EventArgs
        {
            public Size NewSize { get; private set; }
            internal FlexibleChangedEvent(Size newSize) { NewSize = newSize; }
        }
        /// <summary>
        /// Fits the form's client height to the table: a flexible table uses the event's height and
        /// a sizable frame, otherwise the table's preferred height and a fixed frame; both add the
        /// table's top offset.
        /// </summary>
        public void UpdateFormHeight(BaseForm form, TableLayoutPanel tlp, EventArgs e)
        {
            if (FlexibleTable(tlp))
            {
                // The cast requires e to be the event argument this class raises.
                FlexibleChangedEvent c = (FlexibleChangedEvent)e;
                form.ClientSize = new Size(form.ClientSize.Width, c.NewSize.Height + tlp.Top);
                form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            }
            else
            {
                form.ClientSize = new Size(form.ClientSize.Width, tlp.PreferredSize.Height + tlp.Top);
                form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            }
                

        }
    }
}
