/*
 * Hosts a scrolling log list with a menu panel of check boxes, and routes log entries through the
 * nested ListLogHandler, which filters them by enable flag and level. Kept entries go to the list,
 * to an append-mode file, or to both. The check box handlers copy the menu state into the
 * handler's public flags, so the handler never reads the controls itself. Opening the file and
 * trimming the list happen only at the start and end of an update batch in HandleUpdate.
 * SaveLayout and LoadLayout store the menu state as string pairs in the layout's config.
 */
using Main.Controls.Containers;
using Main.Controls.Logs;
using Main.Data;
using static Main.Data.Log;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using WrapMiscDLL;

namespace Main.Controls
{
    public partial class LogControl : UserControl
    {
        /// <summary>
        /// Backing value for MinLogLevel; the setter copies it into the handler, which does the
        /// actual filtering.
        /// </summary>
        int minLogLevel = 0;

        public LogHandler Log
        {
            get
            {
                return log;
            }
        }

        public LogDataMode Mode
        {
            get
            {
                return stringList1.Mode;
            }
            set
            {
                stringList1.Mode = value;
            }
        }

        public int MinLogLevel
        {
            get
            {
                return minLogLevel;
            }
            set
            {
                minLogLevel = value;
                log.MinLogLevel = minLogLevel;
            }
        }

        // display
        bool hideMenu = false;
        [System.ComponentModel.DefaultValue(false)]
        public bool HideMenu
        {
            get
            {
                return hideMenu;
            }
            set
            {
                hideMenu = value;
                // Hiding the panel also stops the LogEnabled setter from pushing its value to the
                // parent BaseForm.
                logMenuPanel.Visible = !hideMenu;
            }
        }

        ListLogHandler log;

        public LogControl()
        {
            InitializeComponent();
            // The handler adds entries straight into stringList1, so it must be built after
            // InitializeComponent creates that list.
            log = new ListLogHandler(stringList1);
        }

     
        [System.ComponentModel.DefaultValue(true)]
        public bool LogToUIEnabled
        {
            get
            {
                return logToUI.Checked;
            }
            set
            {
                logToUI.Checked = value;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool ShowIcons
        {
            get
            {
                return stringList1.ShowIcons;
            }
            set
            {
                stringList1.ShowIcons = value;
            }
        }

        [Description("Maximum number of entries in this log.")]
        public int MaxEntries
        {
            get
            {
                return log.MaxEntries;
            }
            set
            {
                log.MaxEntries = value;
            }
        }
        /// <summary>
        /// Trimming happens only when a batch ends: with MaxEntries 1000 and Hysteresis 100, a list
        /// of 1101 entries loses its oldest 101 and keeps 1000.
        /// </summary>
        [Description("Number of entries to allow above MaxEntries before removing them all.")]
        public int Hysteresis
        {
            get
            {
                return log.Hysteresis;
            }
            set
            {
                log.Hysteresis = value;
            }
        }

        // log handlers
        private class ListLogHandler : LogHandler
        {
            /// <summary>
            /// Set from the check box handlers and from LoadLayout; AddLog and HandleUpdate read
            /// these instead of the controls.
            /// </summary>
            public bool LogToFile, LogToUI;
            public bool LogEnabled;

            WrapMiscDLL.StringList stringList;
            /// <summary>
            /// Open only between HandleUpdate(true) and HandleUpdate(false); null at all other
            /// times and whenever opening the file failed.
            /// </summary>
            StreamWriter stream;

            private int max_items = 1000;
            private int hysteresis = 100;

            public int MinLogLevel;
            public int MaxEntries
            {
                get
                {
                    return max_items;
                }
                set
                {
                    max_items = value;
                }
            }
            public int Hysteresis
            {
                get
                {
                    return hysteresis;
                }
                set
                {
                    hysteresis = value;
                }
            }
            public ListLogHandler(WrapMiscDLL.StringList list)
            {
                stringList = list;
            }

            private string filename;

            public string FileName
            {
                get
                {
                    return filename;
                }
                set
                {
                    filename = value;
                }
            }

            public override void AddLog(LogEntry le)
            {
                // Entries are dropped first when logging is off, then when their Level is below
                // MinLogLevel, so a level-0 entry passes the default filter.
                if (!LogEnabled)
                    return;
                if (le.Level < MinLogLevel)
                    return;

                if (LogToUI)
                {
                    // CAN, serial and SMS entries are wrapped in typed items built with the list's
                    // current Mode; other types are added as the raw entry.
                    if (le.Type == LogType.CAN)
                    {
                        stringList.Add(new CanLogItem(le, stringList.Mode));
                    }
                    else if (le.Type == LogType.SER)
                    {
                        stringList.Add(new SerLogItem(le, stringList.Mode));
                    }
                    else if (le.Type == LogType.SMS)
                    {
                        stringList.Add(new SmsLogItem(le, stringList.Mode));
                    }
                    else
                    {
                        stringList.Add(le);
                    }
                }
                // Each file line is time;level;prefix;message, with the time formatted by
                // DateTime.ToString in the current culture.
                if (LogToFile && stream != null)
                    stream.WriteLine("{0};{1};{2};{3}", le.Time.ToString(), le.Level, le.Prefix, le.Message);
            }

            protected override void HandleUpdate(bool updating)
            {
                if (updating)
                {
                    // List redraws are held off for the whole batch, so many AddLog calls cost
                    // only one repaint.
                    if (LogToUI)
                        stringList.LockUpdates(true);
                    if (LogToFile && filename != null)
                    {
                        try
                        {
                            // The file is opened in append mode once per batch. On failure the
                            // stream stays null, and AddLog then skips file output for that batch
                            // without reporting an error.
                            stream = new StreamWriter(filename, true);
                        }
                        catch (Exception)
                        {
                            stream = null;
                        }
                    }

                }
                else
                {
                    if (LogToUI)
                    {
                        // cleanup some items
                        if (stringList.Count() > max_items + hysteresis)
                            stringList.RemoveRange(0, stringList.Count() - max_items);
                        stringList.LockUpdates(false);
                    }
                    if (LogToFile && stream != null)
                    {
                        // Flushing and closing after every batch releases the file between
                        // batches, at the cost of reopening it on the next one.
                        stream.Flush();
                        stream.Close();
                        stream = null;

                    }
                }
            }
        }
        private void LogControl_Load(object sender, EventArgs e)
        {
            logToUI.Enabled = logEnable.Checked;
            // The file check box stays disabled until a file name exists and logging is enabled;
            // the designer starts it disabled.
            logtoFile.Enabled = (log.FileName != null && logEnable.Checked);
            log.LogToUI = logToUI.Checked;
            log.LogToFile = logtoFile.Checked;
        }

        private void logFileName_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                log.FileName = saveFileDialog1.FileName;
                // Choosing a file enables the file check box but does not tick it.
                logtoFile.Enabled = true;
            }
        }

        private void logtoFile_CheckedChanged(object sender, EventArgs e)
        {
            log.LogToFile = logtoFile.Checked;
        }

        private void logToUI_CheckedChanged(object sender, EventArgs e)
        {
            log.LogToUI = logToUI.Checked;
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool CopyText { get; set; } = false;

        [System.ComponentModel.DefaultValue(false)]
        public bool CopyHex { get; set; } = false;

        private void stringList1_KeyUp(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+C does not copy.
            if (e.Modifiers == Keys.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    try
                    {
                        // Selected rows are joined with CRLF; any clipboard exception, such as
                        // another process holding the clipboard, is swallowed.
                        System.Windows.Forms.Clipboard.SetText(string.Join("\r\n", stringList1.GetSelectedData()));
                    }
                    catch (Exception )
                    {
                    }
                }
                if (e.KeyCode == Keys.A)
                {
                    stringList1.SelectAll();
                }
            }
        }
        public event StringList.ShowEventHandler ShowEntry;
        /// <summary>
        /// Re-raises the list's event with this control as sender.
        /// </summary>
        private void stringList1_ShowEntry(object sender, LogEntry le)
        {
            if (ShowEntry != null)
                ShowEntry(this, le);
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool LogEnabled
        {
            get
            {
                return logEnable.Checked;
            }
            set
            {
                // Setting Checked raises CheckedChanged only when the value changes, so the round
                // trip through logEnable_CheckedChanged back into this setter ends after one pass.
                logEnable.Checked = value;
                LogEnabledChanged?.Invoke();

                if (!HideMenu)
                {
                    BaseForm f = this.ParentForm as BaseForm;
                    if (f != null)
                        f.LogEnabled = value;
                }
            }
        }

        public event Action LogEnabledChanged;

        private void logEnable_CheckedChanged(object sender, EventArgs e)
        {
            LogEnabled = logEnable.Checked;
            // The handler's flag is set from the check box, so checking or unchecking it and
            // setting the property both reach AddLog's first test.
            log.LogEnabled = LogEnabled;
            // The child check boxes are greyed out while logging is off; the file box also needs a
            // file name.
            logToUI.Enabled = logEnable.Checked;
            logtoFile.Enabled = (log.FileName != null && logEnable.Checked);
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            stringList1.Clear();
        }



        Main.Controls.Logs.LogListItem contextLogEntry = null;
        private void stringList1_ItemRightClick(object sender, LogListItem li, MouseEventArgs e)
        {
            // The menu opens only for entries that have raw data and at least one copy form. The
            // item is kept in contextLogEntry for the menu click handlers.
            if (li.log.RawData != null)
            {
                if (li.CanCopyText || li.CanCopyHex)
                {
                    contextLogEntry = li;
                    contextMenuStrip1.Show(this.PointToScreen(e.Location));
                }
            }
        }

        private void copyDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (contextLogEntry != null)
                contextLogEntry.CopyText();
        }

        private void copyDataAsHexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (contextLogEntry != null)
                contextLogEntry.CopyHex();
        }

        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (copyDataToolStripMenuItem != null)
            {
                // Each menu item is shown only when the remembered entry supports that copy form.
                copyDataToolStripMenuItem.Visible = contextLogEntry.CanCopyText;
                copyDataAsHexToolStripMenuItem.Visible = contextLogEntry.CanCopyHex;
            }
        }
        public void SaveLayout(LayoutData layout)
        {
            // Booleans are stored as "True"/"False" by ToString; the file entry may be null when
            // no file was ever chosen.
            layout.config["log.enabled"] = LogEnabled.ToString();
            layout.config["log.show"] = logToUI.Checked.ToString();
            layout.config["log.savetofile"] = logtoFile.Checked.ToString();
            layout.config["log.file"] = log.FileName;
        }
        public void LoadLayout(LayoutData layout)
        {
            bool b;
            // Each key is applied only when GetBool reports success; missing keys leave the
            // current setting.
            if (layout.GetBool("log.enabled", out b))
            {
                // Applied first, through the property, so the enable state of the child check
                // boxes is updated before they are changed.
                LogEnabled = b;
            }
            if (layout.GetBool("log.show", out b))
            {
                logToUI.Checked = b;
            }
            if (layout.config.ContainsKey("log.file"))
            {
                log.FileName = layout.config["log.file"];
                logtoFile.Enabled = (log.FileName != null && logEnable.Checked);
                // The save-to-file flag is restored only when the stored file name is not blank.
                // It is set on both the handler and the check box.
                if (!String.IsNullOrWhiteSpace(log.FileName) && layout.GetBool("log.savetofile", out b))
                {
                    log.LogToFile = b;
                    logtoFile.Checked = b;
                }
            }
        }
    }
}
