/*
 * A custom-drawn WinForms control that shows log items as a scrollable list with one row per item,
 * supporting selection by mouse and keyboard. Items arrive through Add; calls from other threads
 * are passed to the UI thread with Invoke. ResizeItems works out the vertical scroll range, the
 * number of visible rows and the off-screen bitmap, and OnPaint draws rows from the vertical
 * scroll value into that bitmap before copying it to the screen. Selection is stored twice, as a
 * flag on each item and in the selectedItems list, and the two are changed together under
 * selectedItemsLock. While autoScroll is on, each new or resized layout keeps the last item
 * selected and in view.
 */
using Main.Controls.Logs;
using static Main.Data.Log;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WrapMiscDLL
{
    public class StringList : Control
    {
        /// <summary>
        /// Holds two renderings of one log entry: str always uses the simple time-then-message
        /// layout with line breaks kept, and trimmed_str is a single-line form chosen by the mode.
        /// </summary>
        private class StringData
        {
            public string str;
            public string trimmed_str;
            public bool selected;
            public int width;
            public LogEntry log;
            private string FormatSimple(LogEntry le)
            {
                // Format places argument 1, the time, before the message. For example, a time of
                // 10:15:30 and the message "a\r\nb" give "10:15:30: ab", because the CR, LF and
                // tab characters are stripped.
                return string.Format("{1}: {0}", le.Message, le.Time.ToLongTimeString()).Replace("\r", string.Empty)
                                                                                        .Replace("\n", string.Empty)
                                                                                        .Replace("\t", string.Empty);
            }

            private string FormatFull(LogEntry le)
            {
                // Like FormatSimple, but puts the entry's prefix in brackets between the time and
                // the message, for example "10:15:30: [Net] ab".
                return string.Format("{1}: [{2}] {0}", le.Message, le.Time.ToLongTimeString(), le.Prefix).Replace("\r", string.Empty)
                                                                                                         .Replace("\n", string.Empty)
                                                                                                         .Replace("\t", string.Empty);
            }

            public StringData(LogEntry le, StringDataMode mode)
            {
                this.log = le;

                // Keeps the raw message, line breaks included, which ToString returns. Only
                // trimmed_str is flattened.
                this.str = string.Format("{1}: {0}", le.Message, le.Time.ToLongTimeString());

                // Only the two declared modes are handled. Each picks its own formatter for
                // trimmed_str.
                if (mode == StringDataMode.Simple)
                {
                    trimmed_str = FormatSimple(le);
                }
                else if (mode == StringDataMode.Full)
                {
                    trimmed_str = FormatFull(le);
                }

                this.selected = false;
                this.width = -1;
            }

            public override string ToString()
            {
                return this.str;
            }
        }

        public enum StringDataMode
        {
            Simple,
            Full
        }

        private const int DRAW_OFFSET = 5;

        /// <summary>
        /// Passed to each LogListItem that Add(LogEntry) builds. Changing it later leaves existing
        /// items as they are.
        /// </summary>
        public LogDataMode Mode { get; set; }

        /// <summary>
        /// Returns s unchanged if it fits. Otherwise it estimates a prefix length from the ratio of
        /// widths and then shortens the prefix until it fits with "...". Example: a 100-character
        /// string measuring 400px with width 200 gives (int)(100 * 0.5) = 50, and the loop then
        /// drops characters while the first 50 plus "..." is still wider than 200. If dlen reaches
        /// 0, the result is "..." even if that alone is too wide.
        /// </summary>
        public static String GetTrimmedString(String s, int width, Graphics g, Font font)
        {
            if (g.MeasureString(s, font).Width > width)
            {
                // width is an int and MeasureString returns a float, so this is floating-point
                // division and does not truncate to 0.
                int dlen = Math.Max(0, (int)(s.Length * (width / g.MeasureString(s, font).Width)));
                while (dlen > 0 && g.MeasureString(s.Substring(0, dlen) + "...", font).Width > width)
                {
                    dlen--;
                }
                return (s.Substring(0, dlen) + "...");
            }

            return s;
        }

        /// <summary>
        /// ResizeItems replaces and disposes this bitmap whenever the client size changes.
        /// </summary>
        private Bitmap offScreen;  // scrollable region of drawing
        private VScrollBar vs;     // vertical scroll bar
        private HScrollBar hs;     // horizontal scroll bar

        /// <summary>
        /// Items in display order, where the list index is the row number. Add and RemoveRange
        /// switch to the UI thread before changing it.
        /// </summary>
        private List<LogListItem> items;

        /// <summary>
        /// Reset at the start of every paint and raised by DrawItem to the widest row drawn. It
        /// feeds the horizontal scroll range.
        /// </summary>
        private int maxItemWidth;
        private bool multiSelect;

        /// <summary>
        /// When false, a click always replaces the single selection and the Ctrl and Shift
        /// modifiers are ignored.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                return multiSelect;
            }
            set
            {
                multiSelect = value;
            }
        }

        /// <summary>
        /// Mirrors the items whose selected flag is true. Every change to it happens inside
        /// selectedItemsLock.
        /// </summary>
        private List<LogListItem> selectedItems;
        /// <summary>
        /// Guards ResizeItems against being re-entered while it is still running. A nested call
        /// returns at once.
        /// </summary>
        private bool resizing;

        private Form parentform;
        /// <summary>
        /// Set once the containing form starts closing. After that, calls from other threads return
        /// instead of blocking in Invoke.
        /// </summary>
        private bool isClosing;

        /// <summary>
        /// When true, DrawItem lets each item draw icons first and moves the text right by the
        /// width those icons return.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowIcons { get; set; }

        // A control for displaying a scrollable list of strings.

        private int itemHeight = 20;
        /// <summary>
        /// The current row, or -1 for none. It is also the anchor for a Shift-click range.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// The horizontal pixel offset passed to the item drawing calls, taken from hs.Value during
        /// each paint.
        /// </summary>
        private int offsetX = 0;
        /// <summary>
        /// The top row to restore. It is -1 until the first Add, and updateScroll writes it back
        /// into vs.Value on every layout.
        /// </summary>
        private int scrollIndex = -1;

        private object msgLock = new object();
        /// <summary>
        /// Incremented atomically once per entry passed to Add(LogEntry).
        /// </summary>
        private long nextMsgId = 1;
        private object selectedItemsLock = new object();


        /// <summary>
        /// True when the last ResizeItems ran while the control was hidden or had no size, so
        /// OnPaint redoes the layout first.
        /// </summary>
        private bool dirtyItems = true;

        public StringList()
        {
            vs = new VScrollBar();
            vs.Parent = this;
            vs.Visible = true;
            // ResizeItems enables the vertical bar only when there are more items than visible
            // rows.
            vs.Enabled = false;

            // These are placeholders. ResizeItems sets LargeChange to the visible row count and
            // Maximum to the last item index.
            vs.SmallChange = 1;
            vs.LargeChange = 1;
            vs.Minimum = 0;
            vs.Maximum = 1;
            vs.Value = 0;
            vs.ValueChanged += new EventHandler(ScrollValueChanged);

            hs = new HScrollBar();
            hs.Parent = this;
            hs.Visible = true; // default visible
            hs.Enabled = false;
            hs.SmallChange = 1;
            // A LargeChange of 10 lasts only until the first paint that needs horizontal
            // scrolling, which sets it to the visible width.
            hs.LargeChange = 10;
            hs.Minimum = 0;
            hs.Maximum = 0;
            hs.Value = 0;
            hs.ValueChanged += new EventHandler(ScrollValueChanged);

            // Row height is the font line height plus 1.5, truncated. For example, 15.6 + 1.5 =
            // 17.1 gives 17.
            itemHeight = (int)(Font.GetHeight() + 1.5);

            BackColor = SystemColors.Window;

            // All drawing happens in OnPaint with no separate background erase, and the system
            // double-buffers the result.
            SetStyle(
               ControlStyles.UserPaint |
               ControlStyles.AllPaintingInWmPaint |
               ControlStyles.OptimizedDoubleBuffer, true);


            items = new List<LogListItem>();
            selectedItems = new List<LogListItem>();

            // If the control is not yet visible or has no size, this only marks the layout dirty
            // and creates a small placeholder bitmap.
            ResizeItems();
        }

        /// <summary>
        /// True while the newest item should stay selected and scrolled into view. Selecting the
        /// last row turns it on and selecting any other row turns it off.
        /// </summary>
        private bool autoScroll = true;
        /// <summary>
        /// False between LockUpdates(true) and LockUpdates(false). While false, Add skips the
        /// layout pass.
        /// </summary>
        private bool updating = true;

        // true if new messages should scroll automatically

        public override Font Font
        {
            get
            {
                return base.Font;
            }

            set
            {
                base.Font = value;
                // Row height follows the new font. ResetWidth is called on every item, as Add does
                // for each new one.
                itemHeight = (int)(Font.GetHeight() + 1.5);

                foreach (LogListItem sd in items)
                {
                    sd.ResetWidth();
                }
            }
        }

        /// <summary>
        /// Appends one item on the UI thread. It moves the selection to the item when autoScroll is
        /// on, redoes the layout unless updates are locked, and repaints only when the new row is
        /// within the visible window.
        /// </summary>
        public void Add(LogListItem sd)
        {
            if (IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                if (isClosing)
                {
                    return;
                }

                // Invoke is synchronous, so the calling thread waits while this method runs again
                // on the UI thread.
                Invoke(new Action<LogListItem>(Add), sd);
                return;
            }

            sd.ResetWidth();

            items.Add(sd);

            int changedIdx = items.Count - 1;

            // Only the row at the old selectedIndex is deselected. Other rows picked with Ctrl or
            // Shift stay selected.
            if (autoScroll)
            {
                setSelected(selectedIndex, false);
                selectedIndex = changedIdx;
                setSelected(selectedIndex, true);
            }

            // With updates locked, the scroll range and bitmap stay stale until LockUpdates(false)
            // calls ResizeItems.
            if (updating)
            {
                ResizeItems();
            }

            if (scrollIndex == -1)
            {
                // The first item starts the remembered top row at 0, so later layouts have a
                // position to restore.
                scrollIndex = 0;
            }

            // ensure the new item scrolls onto the screen
            if (IdxVisible(changedIdx))
            {
                // IdxVisible reads vs.Value after ResizeItems, which has already moved to the
                // bottom when autoScroll is on.
                Invalidate();
            }
        }

        public void Add(LogEntry le)
        {
            System.Threading.Interlocked.Increment(ref nextMsgId);
            // Builds the item with the current Mode and then takes the same path as
            // Add(LogListItem).
            LogListItem sd = new LogListItem(le, Mode);
            this.Add(sd);
        }

        /// <summary>
        /// Removes count items starting at start. An invalid range throws from GetRange before any
        /// item is removed. When called from another thread, the exception comes back through
        /// Invoke.
        /// </summary>
        public void RemoveRange(int start, int count)
        {
            if (InvokeRequired)
            {
                if (isClosing)
                {
                    return;
                }

                Invoke(new Action<int, int>(RemoveRange), start, count);
                return;
            }

            // Removed items are deselected first so that selectedItems never holds an item that is
            // no longer listed.
            lock (selectedItemsLock)
            {
                foreach (LogListItem sd in items.GetRange(start, count))
                {
                    sd.selected = false;
                    selectedItems.Remove(sd);
                }
            }

            items.RemoveRange(start, count);

            // Indices are fixed up only when autoScroll is off, because otherwise the layout pass
            // reselects the last row. Example with start 10 and count 5: selectedIndex 20 becomes
            // 15 and scrollIndex 18 becomes 13, while selectedIndex 12 becomes -1 and scrollIndex
            // 12 becomes 10. A selectedIndex below 10 leaves both values unchanged.
            if (!autoScroll)
            {
                if (selectedIndex == -1 || selectedIndex >= start)
                {
                    if (selectedIndex >= start + count)
                    {
                        selectedIndex -= count;
                    }
                    else
                    {
                        selectedIndex = -1;
                    }

                    if (scrollIndex >= start + count)
                    {
                        scrollIndex -= count;
                    }
                    else
                    {
                        scrollIndex = Math.Max(0, Math.Min(scrollIndex, start));
                    }
                }
            }

            ResizeItems();
            Invalidate();
        }

        /// <summary>
        /// Locking stores the current top row in scrollIndex so that updateScroll restores it
        /// later. Unlocking redoes the layout and repaints.
        /// </summary>
        public void LockUpdates(bool locked)
        {
            updating = !locked;

            if (locked)
            {
                scrollIndex = vs.Value;
            }
            else
            {
                ResizeItems();
                Invalidate();
            }
        }

        /// <summary>
        /// Called from ResizeItems before vs.Maximum is updated, so the clamp uses the previous
        /// maximum. Setting Value outside Minimum..Maximum throws, and that exception is swallowed.
        /// </summary>
        private void updateScroll()
        {
            if (scrollIndex >= 0)
            {
                if (scrollIndex > vs.Maximum)
                {
                    scrollIndex = vs.Maximum;
                }

                try
                {
                    vs.Value = scrollIndex;
                }
                catch (ArgumentOutOfRangeException) { }
            }

            if (autoScroll)
            {
                // With an empty list this passes -1, which clears the selection. SetSelectedIndex
                // also raises SelectedIndexChanged and scrolls the row into view.
                SetSelectedIndex(items.Count - 1);
            }
        }

        public void Clear()
        {
            items.Clear();

            lock (selectedItemsLock)
            {
                selectedItems.Clear();
                // Goes through SetSelectedIndex(-1). With the list now empty, Count - 1 is -1, so
                // autoScroll becomes true again and the view scrolls to the top.
                SelectedIndex = -1;
            }

            ResizeItems();
            // Refresh paints synchronously rather than queueing an invalidation.
            Refresh();
        }

        public int Count()
        {
            return items.Count;
        }

        /// <summary>
        /// Returns the item's str text, or null for an index outside 0..Count-1.
        /// </summary>
        public string Get(int idx)
        {
            if (idx < 0 || idx >= items.Count)
            {
                return null;
            }

            return items[idx].str;
        }

        /// <summary>
        /// Expose the drawing bitmap and the vertical bar to derived classes. OnPaint draws through
        /// these.
        /// </summary>
        protected Bitmap OffScreen { get { return offScreen; } }
        protected VScrollBar VScrollBar { get { return vs; } }

        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Raised by a left double-click on an item, with that item's log entry.
        /// </summary>
        public delegate void ShowEventHandler(object sender, LogEntry le);

        public event ShowEventHandler ShowEntry;

        /// <summary>
        /// Raised by a right click, but only when exactly one item ends up selected.
        /// </summary>
        public delegate void ItemRightClickHandler(object sender, LogListItem li, MouseEventArgs e);

        public event ItemRightClickHandler ItemRightClick;

        /// <summary>
        /// SetSelectedIndex raises SelectedIndexChanged directly, not through this method.
        /// </summary>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The clicked row is the top visible row plus the whole rows above the pointer.
            // Example: vs.Value 40, ItemHeight 17 and e.Y 60 give 40 + 3 = 43.
            int clickedIndex = vs.Value + (e.Y / ItemHeight);

            if (clickedIndex >= items.Count)
            {
                return;
            }

            if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)
            {
                return;
            }

            if (multiSelect)
            {
                // The modifiers are compared for equality, so Ctrl+Shift matches neither branch
                // and acts as a plain click.
                if (ModifierKeys == Keys.Control)
                {
                    toggleSelected(clickedIndex);
                }
                else if (ModifierKeys == Keys.Shift)
                {
                    // Selects every row from the anchor to the clicked row, inclusive, and keeps
                    // any earlier selection. Example: anchor 5 and click 2 give direction -1,
                    // selecting rows 5, 4, 3 and then 2.
                    int startIndex = selectedIndex;

                    // With no anchor, Shift-click changes no selection, but selectedIndex still
                    // moves to the clicked row below.
                    if (startIndex >= 0 && startIndex < items.Count)
                    {
                        // check direction
                        int direction = startIndex > clickedIndex ? -1 : 1;

                        int idx = startIndex;
                        while (idx != clickedIndex)
                        {
                            setSelected(idx, true);
                            idx += direction;
                        }
                        setSelected(clickedIndex, true);
                    }
                }
                else
                {
                    ClearSelection();
                    setSelected(clickedIndex, true);
                }
            }
            else
            {
                setSelected(selectedIndex, false); // turn off current selection
                setSelected(clickedIndex, true); // set new selection
            }

            // The field is set directly, so mouse selection does not raise SelectedIndexChanged.
            // The clicked row becomes the next Shift anchor.
            selectedIndex = clickedIndex;

            // Clicking the last row resumes following new items. Any other row stops it.
            autoScroll = clickedIndex == items.Count - 1;

            Refresh();

            // A right click that leaves several rows selected raises no ItemRightClick.
            if (e.Button == MouseButtons.Right && (selectedItems.Count == 1))
            {
                if (ItemRightClick != null)
                {
                    ItemRightClick(this, items[selectedIndex], e);
                }
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Uses the same row arithmetic as OnMouseDown. Clicks below the last item are ignored.
            int clickedIndex = vs.Value + (e.Y / ItemHeight);
            if (e.Button == MouseButtons.Left && clickedIndex < items.Count)
            {
                if (ShowEntry != null)
                {
                    ShowEntry(this, items[clickedIndex].log);
                }
            }
        }

        /// <summary>
        /// Scrolls the view without changing the selection.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            int i;
            // A value of -1 is the system setting for scrolling one screen per wheel notch.
            if (SystemInformation.MouseWheelScrollLines == -1)
            {
                // one screenful at a time
                if (e.Delta < 0)
                {
                    // Scrolling down a page moves the top row by DrawCount, capped at the last
                    // item index.
                    i = Math.Min(items.Count - 1, vs.Value + DrawCount);
                    i = Math.Max(0, i);
                    try
                    {
                        vs.Value = i;
                    }
                    catch (ArgumentOutOfRangeException) { }
                }
                else if (e.Delta > 0)
                {
                    i = Math.Max(vs.Minimum, vs.Value - DrawCount);
                    try
                    {
                        vs.Value = i;
                    }
                    catch (ArgumentOutOfRangeException) { }
                }
            }
            else
            {
                // scroll by specified # of lines
                int wheelClicks = (e.Delta / SystemInformation.MouseWheelScrollDelta) * SystemInformation.MouseWheelScrollLines;
                // wheelClicks will be positive for up, and negative for down
                if (wheelClicks != 0)
                {
                    i = Math.Max(vs.Minimum, vs.Value - wheelClicks);
                    // Caps the top row where the last item sits on the bottom row. Example:
                    // Maximum 99 and LargeChange 20 give at most 80.
                    i = Math.Min(vs.Maximum - vs.LargeChange + 1, i);
                    i = Math.Max(0, i);
                    try
                    {
                        vs.Value = i;
                    }
                    catch (ArgumentOutOfRangeException) { }
                }
            }

            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Keeps an item's flag and its place in selectedItems in step. An out-of-range index,
        /// including -1, does nothing, and Contains prevents duplicates.
        /// </summary>
        private void setSelected(int idx, bool selected)
        {
            if (idx < 0 || idx >= items.Count)
            {
                return;
            }

            LogListItem sd = items[idx];

            lock (selectedItemsLock)
            {

                sd.selected = selected;
                if (selected)
                {
                    if (!selectedItems.Contains(sd))
                    {
                        selectedItems.Add(sd);
                    }
                }
                else
                {
                    selectedItems.Remove(sd);
                }
            }
        }

        private void toggleSelected(int idx)
        {
            if (idx < 0 || idx >= items.Count)
            {
                return;
            }

            setSelected(idx, !(items[idx].selected));
        }

        /// <summary>
        /// Clears only the selection state, without repainting or changing selectedIndex.
        /// </summary>
        public void ClearSelection()
        {
            lock (selectedItemsLock)
            {
                foreach (LogListItem sd in selectedItems)
                {
                    sd.selected = false;
                }
                selectedItems.Clear();
            }
        }

        /// <summary>
        /// Public counterpart of setSelected that also repaints. It leaves selectedIndex and
        /// autoScroll unchanged and raises no event.
        /// </summary>
        public void Select(int idx, bool selected)
        {
            if (idx < 0 || idx >= items.Count)
            {
                return;
            }

            items[idx].selected = selected;

            LogListItem sd = items[idx];
            lock (selectedItemsLock)
            {
                if (selected)
                {
                    if (!selectedItems.Contains(sd))
                    {
                        selectedItems.Add(items[idx]);
                    }
                }
                else
                {
                    selectedItems.Remove(items[idx]);
                }
            }

            this.Refresh();
        }

        /// <summary>
        /// Replaces selectedItems with every item and sets each flag. selectedIndex is left
        /// unchanged.
        /// </summary>
        public void SelectAll()
        {
            lock (selectedItemsLock)
            {
                selectedItems.Clear();
                selectedItems.AddRange(items);

                foreach (LogListItem sd in selectedItems)
                {
                    sd.selected = true;
                }
            }

            this.Refresh();
        }

        /// <summary>
        /// Sorts selectedItems in place with the default comparer for LogListItem, so the result
        /// does not follow the order of selection and the list stays sorted afterwards.
        /// </summary>
        public string[] GetSelectedData()
        {
            lock (selectedItemsLock)
            {
                selectedItems.Sort();
                return selectedItems.Select(a => { return a.ToString(); }).ToArray();
            }
        }

        /// <summary>
        /// Returns each item's ToString text in list order.
        /// </summary>
        public string[] GetAllData()
        {
            return items.Select(a => { return a.ToString(); }).ToArray();
        }

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                SetSelectedIndex(value);
            }
        }

        /// <summary>
        /// Accepts -1 through Count - 1 and silently ignores any other value. It always reduces the
        /// selection to that one row, even in multi-select mode, and raises SelectedIndexChanged
        /// even when the index has not changed.
        /// </summary>
        private void SetSelectedIndex(int index)
        {
            if (index < -1 || index >= items.Count)
            {
                return;
            }

            ClearSelection();

            setSelected(index, true);
            selectedIndex = index;
            // Selecting the last row turns following on. Any other row turns it off.
            autoScroll = index == items.Count - 1;

            EnsureVisible(selectedIndex);

            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// Returns the selected item's str text, not the item itself, or null when nothing is
        /// selected.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                if (selectedIndex < 0 || selectedIndex >= items.Count)
                {
                    return null;
                }
                return items[selectedIndex].str;
            }
        }

        /// <summary>
        /// Only the vertical bar updates scrollIndex, so later layouts restore that top row. The
        /// horizontal bar only triggers a repaint, and OnPaint reads hs.Value.
        /// </summary>
        protected void ScrollValueChanged(object o, EventArgs e)
        {
            if (o == vs)
            {
                scrollIndex = vs.Value;
            }

            Invalidate();
        }

        protected virtual int ItemHeight
        {
            get
            {
                return itemHeight;
            }
            set
            {
                itemHeight = value;
            }
        }

        /// <summary>
        /// A row is visible when it lies in [vs.Value, vs.Value + DrawCount). Example: vs.Value 10
        /// and DrawCount 20 cover rows 10 through 29.
        /// </summary>
        public bool IdxVisible(int idx)
        {
            if (idx >= vs.Value && idx < (vs.Value + DrawCount))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Scrolls as little as needed. A row above the view becomes the top row, and a row below
        /// it becomes the bottom row. Example: 20 rows, vs.Value 0 and index 25 give vs.Value = 25
        /// - 20 + 1 = 6. A negative index scrolls to the top.
        /// </summary>
        public void EnsureVisible(int index)
        {
            try
            {
                if (index < 0)
                {
                    vs.Value = 0;
                    return;
                }

                if (index < vs.Value)
                {
                    vs.Value = index;
                    Invalidate();
                }
                else if (index >= vs.Value + ViewableItemCount)
                {
                    if (index - DrawCount + 1 > vs.Maximum)
                    {
                        vs.Value = vs.Maximum;
                    }
                    else
                    {
                        vs.Value = index - DrawCount + 1;
                    }

                    Invalidate();
                }
            }
            catch (ArgumentOutOfRangeException) { }
        }

        protected override void OnClick(EventArgs e)
        {
            // Taking focus on click lets ProcessCmdKey receive the arrow and paging keys.
            Focus();
            base.OnClick(e);
        }

        /// <summary>
        /// Returning true marks a key as handled, so the listed keys never reach the base class or
        /// move focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Down:
                    {
                        // Down with no selection selects the first row. Up with no selection
                        // selects the last row.
                        if (SelectedIndex == -1 && items.Count > 0)
                        {
                            SelectedIndex = 0;
                            Refresh();
                            return true;
                        }

                        // On the last row, Down does nothing.
                        if (SelectedIndex >= vs.Minimum && SelectedIndex < items.Count - 1)
                        {
                            int val = SelectedIndex + 1;

                            this.SelectedIndex = val;
                            EnsureVisible(val);
                            Refresh();
                        }
                    }
                    return true;

                case Keys.Up:
                    {
                        if (SelectedIndex == -1 && items.Count > 0)
                        {
                            SelectedIndex = items.Count - 1;
                            Refresh();
                            return true;
                        }

                        if (SelectedIndex > vs.Minimum && SelectedIndex < items.Count)
                        {
                            int val = SelectedIndex - 1;

                            this.SelectedIndex = val;
                            EnsureVisible(val);
                            Refresh();
                        }
                    }
                    return true;

                case Keys.Left:
                    {
                        if (hs.Enabled)
                        {
                            try
                            {
                                // Steps left by SmallChange and stops at 0.
                                if (hs.Value > hs.SmallChange)
                                {
                                    hs.Value -= hs.SmallChange;
                                }
                                else
                                {
                                    hs.Value = 0;
                                }
                            }
                            catch (ArgumentOutOfRangeException) { }
                        }
                    }
                    return true;

                case Keys.Right:
                    {
                        if (hs.Enabled)
                        {
                            try
                            {
                                // Stops at Maximum - LargeChange, the offset where the right edge
                                // of the widest row is in view. Example: Maximum 652 and
                                // LargeChange 398 give 254.
                                if (hs.Value + hs.SmallChange < hs.Maximum - hs.LargeChange)
                                {
                                    hs.Value += hs.SmallChange;
                                }
                                else
                                {
                                    hs.Value = hs.Maximum - hs.LargeChange;
                                }
                            }
                            catch (ArgumentOutOfRangeException) { }
                        }
                    }
                    return true;

                case Keys.PageDown:
                    // Moves the selection down by one screen, capped at the last row. With no
                    // selection this starts from -1.
                    this.SelectedIndex = Math.Min(items.Count - 1, this.SelectedIndex + DrawCount);
                    EnsureVisible(SelectedIndex);
                    Refresh();
                    return true;

                case Keys.PageUp:
                    // Moves the selection up by one screen, stopping at row 0.
                    this.SelectedIndex = Math.Max(vs.Minimum, this.SelectedIndex - DrawCount);
                    EnsureVisible(this.SelectedIndex);
                    Refresh();
                    return true;

                case Keys.Home:
                    // With an empty list, index 0 is out of range and SetSelectedIndex ignores it.
                    this.SelectedIndex = 0;
                    EnsureVisible(SelectedIndex);
                    Refresh();
                    return true;

                case Keys.End:
                    this.SelectedIndex = items.Count - 1;
                    EnsureVisible(SelectedIndex);
                    Refresh();
                    return true;

                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Draws one row: a highlight when selected, then icons, then time and message, each
        /// positioned after the width returned by the previous step. An index outside the list
        /// draws nothing, which covers the extra row that OnPaint requests.
        /// </summary>
        protected void DrawItem(Graphics g, Rectangle itemRect, int offsetX, int idx)
        {
            int w = 0;
            if (idx >= 0 && idx < items.Count)
            {
                Rectangle r;
                Brush b;

                LogListItem sd = items[idx];

                // A disabled control draws every row in gray and shows no selection highlight.
                if (Enabled)
                {
                    if (items[idx].selected)
                    {
                        g.FillRectangle(SystemBrushes.Highlight, itemRect);
                        b = SystemBrushes.HighlightText;
                    }
                    else
                    {
                        b = SystemBrushes.ControlText;
                    }
                }
                else
                {
                    b = SystemBrushes.GrayText;
                }

                if (ShowIcons)
                {
                    w += sd.DrawIcons(g, itemRect);
                }

                // calculate the rectangle that the string should be drawn within

                r = new Rectangle(w, itemRect.Top, itemRect.Width - w, itemRect.Height);

                // draw within a clipping rectangle
                g.SetClip(r);

                // The time and message draw calls return their widths. Adding them to w places the
                // message after the time, and w ends as the row's full width.
                w += sd.DrawTime(g, this.Font, b, r, offsetX);
                r = new Rectangle(w, itemRect.Top, itemRect.Width - w, itemRect.Height);

                w += sd.Draw(g, this.Font, b, r, offsetX);
                g.ResetClip();

                // update the maximum width, for setting horiz scroll max
                if (w > maxItemWidth)
                {
                    maxItemWidth = w;
                }
            }
        }

        /// <summary>
        /// Draws rows from vs.Value into the off-screen bitmap and copies it to the screen. The
        /// horizontal bar is then set from the widest row drawn, so a new range takes effect on the
        /// next paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (dirtyItems)
            {
                ResizeItems();
            }

            Graphics g2 = Graphics.FromImage(OffScreen);
            int y = 0;
            // The usable width leaves room for the vertical bar, or 2 pixels when it is hidden.
            int width = ClientSize.Width - (VScrollBar.Visible ? VScrollBar.Width : 2);

            Rectangle DisplayRectangle = new Rectangle(
                ClientRectangle.X,
                ClientRectangle.Y,
                width,
                ClientRectangle.Height - hs.Height);

            g2.FillRectangle(SystemBrushes.Control, ClientRectangle);

            using (SolidBrush b = new SolidBrush(BackColor))
            {
                g2.FillRectangle(b, e.ClipRectangle);
            }

            // Only rows on screen are measured, so the horizontal range reflects the currently
            // visible rows.
            maxItemWidth = 0;

            offsetX = hs.Value;

            // Draws DrawCount + 1 rows. Rows past the end of the list are skipped by DrawItem.
            for (int i = VScrollBar.Value; i < VScrollBar.Value + DrawCount + 1; i++)
            {
                Rectangle ir = new Rectangle(
                    1,
                    y + 1,
                    width,
                    ItemHeight);

                DrawItem(g2, ir, offsetX, i);
                y += ItemHeight;
            }

            e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);

            e.Graphics.DrawImage(OffScreen, 0, 0);
            g2.Dispose();

            // Horizontal scrolling is enabled when the widest visible row exceeds the width.
            // Example: width 400 and widest row 650 give LargeChange 398 and Maximum 652.
            if (maxItemWidth > (width - 2))
            {
                hs.LargeChange = width - 2;
                hs.Maximum = maxItemWidth + 2;
                hs.Enabled = true;
                offsetX = hs.Value;
            }
            else
            {
                hs.Enabled = false;
                // Setting the value back to 0 raises ValueChanged if it moved, which queues
                // another repaint.
                hs.Value = 0;
                offsetX = 0;
            }
        }

        /// <summary>
        /// Number of rows from the top row to the end of the list, capped at a page. Example:
        /// Maximum 99 and LargeChange 20 give 10 at Value 90 (99 - 90 + 1) and 20 at Value 50.
        /// </summary>
        protected int DrawCount
        {
            get
            {
                if (vs.Value + vs.LargeChange > vs.Maximum)
                {
                    return vs.Maximum - vs.Value + 1;
                }
                else
                {
                    return vs.LargeChange;
                }
            }
        }

        /// <summary>
        /// Whole rows that fit above the horizontal bar, as computed by ResizeItems.
        /// </summary>
        protected int ViewableItemCount
        {
            get { return viewableItemCount; }
        }

        /// <summary>
        /// Recomputes the layout on the UI thread: visible rows, scroll bar bounds and ranges, the
        /// autoScroll position and the bitmap size. When the control is hidden or has no size, it
        /// only marks the layout dirty.
        /// </summary>
        private void ResizeItems()
        {
            if (InvokeRequired)
            {
                if (isClosing)
                {
                    return;
                }

                Invoke(new Action(ResizeItems));
                return;
            }

            if (resizing)
            {
                return;
            }

            resizing = true;

            int vsWidth = vs.Visible ? vs.Width : 0;
            int hsHeight = hs.Visible ? hs.Height : 0;

            int height = ClientSize.Height;
            int width = ClientSize.Width;

            // Example: a client height of 300, a bar height of 17 and ItemHeight 17 give 283 / 17
            // = 16 rows.
            viewableItemCount = (height - hsHeight) / ItemHeight;

            updateScroll();

            if (Visible && Height > 0 && Width > 0 && viewableItemCount > 0)
            {
                bool doInvalidate = false;

                dirtyItems = false;

                // Places the vertical bar along the right edge and the horizontal bar along the
                // bottom, leaving the corner free.
                vs.Bounds = new Rectangle(width - vsWidth, 1, vs.Width, height - hsHeight - 1);
                hs.Bounds = new Rectangle(1, height - hsHeight, width - vsWidth - 1, hs.Height);

                // Maximum is the last item index, so one scroll unit is one row.
                vs.Maximum = (items.Count > 0 ? items.Count - 1 : 0);

                if (items.Count > viewableItemCount)
                {
                    vs.Enabled = true;
                    vs.LargeChange = viewableItemCount;

                    if (autoScroll)
                    {
                        try
                        {
                            // Scrolls to the bottom page. Example: 100 items and 16 rows give 99 -
                            // 16 + 1 = 84, showing rows 84 through 99.
                            vs.Value = vs.Maximum - vs.LargeChange + 1;
                        }
                        catch (ArgumentOutOfRangeException) { }
                    }

                    // Only this branch invalidates after replacing the bitmap.
                    if (width > 0 && height > 0 && (offScreen == null || offScreen.Width != width || offScreen.Height != height))
                    {
                        if (offScreen != null)
                        {
                            offScreen.Dispose();
                        }

                        offScreen = new Bitmap(width, height);
                        doInvalidate = true;
                    }
                }
                else
                {
                    vs.Enabled = false;
                    // When everything fits, LargeChange equals the item count, so DrawCount covers
                    // every item.
                    vs.LargeChange = items.Count;

                    if (width > 0 && height > 0)
                    {
                        if ((offScreen == null || offScreen.Width != width || offScreen.Height != height))
                        {
                            if (offScreen != null)
                            {
                                offScreen.Dispose();
                            }

                            offScreen = new Bitmap(width, height);
                        }
                    }
                }

                if (doInvalidate)
                {
                    Invalidate();
                }
            }
            else
            {
                dirtyItems = true;

                // A placeholder bitmap gives OnPaint something to draw into before the first real
                // layout.
                if (offScreen == null)
                {
                    offScreen = new Bitmap(2, 2);
                }
            }

            resizing = false;
        }

        protected override void OnResize(EventArgs e)
        {
            ResizeItems();

            base.OnResize(e);
        }

        /// <summary>
        /// Starts at one row until the first layout replaces it.
        /// </summary>
        private int viewableItemCount = 1;

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // FindForm returns null while the control is not yet on a form, in which case no
            // handler is attached.
            parentform = FindForm();
            if (parentform != null)
            {
                parentform.FormClosing += Parentform_FormClosing;
            }
        }

        /// <summary>
        /// The flag is never cleared, so calls from other threads keep being dropped after the
        /// close begins.
        /// </summary>
        private void Parentform_FormClosing(object sender, FormClosingEventArgs e)
        {
            isClosing = true;
        }

        /// <summary>
        /// Passes straight through to the base class. OnPaint fills the paint area with this color.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }
    }
}
