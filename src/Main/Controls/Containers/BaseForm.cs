/*
 * Base form for tool panels that tracks several status flags and raises StatusChanged after any of
 * them actually changes. The virtual-enabled state is a bit mask kept under a lock, so it can be
 * changed from any thread, while the other flags are plain fields meant for the UI thread. A
 * static activeForm shared by all instances decides which panel counts as active, and the
 * pending-data flag is suppressed for it. SaveLayout and LoadLayout send the flags and geometry
 * through LayoutData's string config, and each virtual hook lets a subclass react after its flag
 * changes.
 */
using Main.Data;
using Main.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Main.Controls.Containers
{
    public partial class BaseForm : Form
    {
        /// <summary>
        /// Shared by every BaseForm. It is set on activation and never cleared here, so a hidden
        /// form can still be the active one.
        /// </summary>
        private static BaseForm activeForm;
        private object virtualEnabledLock = new object();
        /// <summary>
        /// Bit mask read and written under virtualEnabledLock. Any non-zero value reads as enabled.
        /// </summary>
        private uint virtualEnabled;
        private bool formEnabled = true;
        private bool logEnabled = false;
        private bool monEnabled = false;
        private bool keepMonitor = false;
        private bool pendingData = false;
        private bool showMonitor = true;
        private bool restoreLayoutSize = true;
        private ModuleStatusEnum moduleStatus = ModuleStatusEnum.None;
        private bool present;

        public BaseForm()
        {
            InitializeComponent();
            // Creates the window handle early so that BeginInvoke in SetEnabled works before the
            // form is first shown.
            CreateHandle();
            FormRunning = true;
        }

        public bool VirtualEnabled
        {
            get
            {
                lock (virtualEnabledLock)
                {
                    return virtualEnabled != 0;
                }
            }
            // Turns the mask into 0 or 1, which drops any other bits. Unlike the mask setters, it
            // does not call VirtualEnabledUpdate.
            protected set
            {
                lock (virtualEnabledLock)
                {
                    if (virtualEnabled == (value ? 1 : 0)) return;
                    virtualEnabled = (uint)(value ? 1 : 0);
                }
                // Raised outside the lock so that handlers can read VirtualEnabled without
                // deadlocking.
                StatusChanged?.Invoke();
            }
        }

        protected void VirtualEnabledSet(uint state)
        {
            lock (virtualEnabledLock)
            {
                if (state == virtualEnabled) return;
                virtualEnabled = state;
            }
            VirtualEnabledUpdate();
            StatusChanged?.Invoke();
        }

        public void VirtualEnabledClear()
        {
            VirtualEnabledSet(0);
        }

        protected virtual bool VirtualEnableIsPersistent()
        {
            return true;
        }


        /// <summary>
        /// Sets or clears only the bits in mask. For example, with 0b0100 set and mask 0b0011 with
        /// state true, the result is 0b0111.
        /// </summary>
        protected void VirtualEnabledSet(uint mask, bool state)
        {
            lock (virtualEnabledLock)
            {
                uint updated = state ? (virtualEnabled | mask) : (virtualEnabled & ~mask);
                if (updated == virtualEnabled) return;
                virtualEnabled = updated;
            }
            VirtualEnabledUpdate();
            StatusChanged?.Invoke();
        }

        protected void VirtualEnabledSet(uint mask, uint state)
        {
            lock (virtualEnabledLock)
            {
                // Clears the masked bits, then copies the masked bits of state into them. For
                // example, current 0b0101 with mask 0b0110 and state 0b0010 gives 0b0001, then
                // 0b0011.
                uint updated = virtualEnabled & ~mask;
                updated |= state & mask;
                if (updated == virtualEnabled) return;
                virtualEnabled = updated;
            }
            VirtualEnabledUpdate();
            StatusChanged?.Invoke();
        }

        /// <summary>
        /// Reads without the lock. A single uint read is atomic, but it may not include a change
        /// still in progress on another thread.
        /// </summary>
        protected uint VirtualEnabledGet()
        {
            return virtualEnabled;
        }

        /// <summary>
        /// Hook run after the mask setters change the value and before StatusChanged.
        /// </summary>
        protected virtual void VirtualEnabledUpdate()
        {

        }

        public bool LogEnabled
        {
            get
            {
                return logEnabled;
            }
            set
            {
                if (logEnabled != value)
                {
                    logEnabled = value;
                    LogEnableUpdate();
                    StatusChanged?.Invoke();
                }
            }
        }

        protected virtual void LogEnableUpdate()
        {
        }

        public bool MonitorEnabled
        {
            get
            {
                return monEnabled;
            }
            set
            {
                if (monEnabled != value)
                {
                    monEnabled = value;
                    MonitorUpdate();
                    StatusChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Clears KeepMonitor first, so that MonitorUpdate sees both flags off when MonitorEnabled
        /// drops.
        /// </summary>
        public void MonitorEnabledClear()
        {
            KeepMonitor = false;
            MonitorEnabled = false;
        }

        protected virtual void MonitorUpdate()
        {
        }

        public event Action FormEnabledChanged;

        public event Action StatusChanged;

        public bool KeepMonitor
        {
            get
            {
                return keepMonitor;
            }
            protected set
            {
                if (keepMonitor != value)
                {
                    keepMonitor = value;
                    // Setting Checked fires keepMonitorCheck_CheckedChanged, which writes back the
                    // same value, so the field stays consistent.
                    keepMonitorCheck.Checked = value;
                    MonitorUpdate();
                    StatusChanged?.Invoke();
                }
            }
        }

        public bool PendingData
        {
            get
            {
                return pendingData;
            }
            private set
            {
                // Setting the flag to true is dropped for the visible active form, because that
                // form already shows its data. Clearing it always goes through.
                if (pendingData != value)
                {
                    // Ignore 'pending' when visible and active
                    if (value && Visible && activeForm == this) return;
                    pendingData = value;
                    StatusChanged?.Invoke();
                }
            }
        }

        public void SetPendingData()
        {
            PendingData = true;
        }

        public enum ModuleStatusEnum
        {
            None,
            Green,
            Yellow,
            Orange,
            Red,
            Blue
        }

        public ModuleStatusEnum ModuleStatus
        {
            get
            {
                return moduleStatus;
            }
            set
            {
                if (moduleStatus != value)
                {
                    moduleStatus = value;
                    StatusChanged?.Invoke();
                }
            }
        }

        public string TopicId { get; set; }

        /// <summary>
        /// Present changes at once. FormEnabled is set later on the UI thread and also needs the
        /// device to be connected at the moment the delegate runs.
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            try
            {
                Present = enabled;
                BeginInvoke(new Action(() =>
                  FormEnabled = enabled && DeviceComm.Instance.DeviceConnected
                  ));
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public bool Present
        {
            get
            {
                return present;
            }
            set
            {
                present = value;
            }
        }

        public virtual bool FormEnabled
        {
            get
            {
                return formEnabled;
            }
            set
            {
                if (formEnabled != value)
                {
                    formEnabled = value;
                    // Only top-level controls are toggled. Nested controls follow their parent's
                    // Enabled state in Windows Forms.
                    foreach (Control ctrl in Controls)
                    {
                        ctrl.Enabled = formEnabled;
                    }
                    FormEnabledChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// True from construction until Shutdown. Overrides of Shutdown must call the base version,
        /// or the flag stays true.
        /// </summary>
        public bool FormRunning
        {
            get;
            private set;
        }

        public virtual void Shutdown()
        {
            FormRunning = false;
        }


        /// <summary>
        /// A close by the user is cancelled and passed to MainForm.CloseForm. Other close reasons,
        /// such as application exit, close the form normally.
        /// </summary>
        private void BaseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                MainForm.Instance.CloseForm(this);
            }
        }

        /// <summary>
        /// Activating a form makes it the shared active form and clears its pending data. Its
        /// setter always accepts false.
        /// </summary>
        private void BaseForm_Activated(object sender, EventArgs e)
        {
            activeForm = this;
            PendingData = false;
        }

        public bool IsActive()
        {
            return this == activeForm;
        }

        [DefaultValue(true)]
        public bool ShowMonitor
        {
            get
            {
                return showMonitor;
            }
            set
            {
                showMonitor = value;
                keepMonitorCheck.Visible = showMonitor;
                baseTopPanel.Visible = showMonitor;
            }
        }

        [DefaultValue(true)]
        public bool RestoreLayoutSize
        {
            get
            {
                return restoreLayoutSize;
            }
            set
            {
                restoreLayoutSize = value;
            }
        }

        public virtual void SaveLayout(LayoutData layout)
        {
            layout.position = Location;
            layout.size = Size;
            layout.open = Visible;
            // Booleans are stored as "True" or "False", and the mask as a decimal uint, so that
            // LoadLayout's GetBool and GetU32 can read them back.
            layout.config["monitor.enabled"] = MonitorEnabled ? "True" : "False";
            if (VirtualEnableIsPersistent())
            {
                layout.config["virtual.enabled"] = VirtualEnabledGet().ToString();
            }
            // The keep flag is saved only while its checkbox is shown. LoadLayout uses the same
            // condition.
            if (ShowMonitor)
            {
                layout.config["monitor.keep"] = KeepMonitor ? "True" : "False";
            }
        }

        /// <summary>
        /// A missing or unreadable key leaves the current value as it is. MonitorEnabled is
        /// restored before KeepMonitor, so MonitorUpdate runs once for each flag that changes.
        /// </summary>
        public virtual void LoadLayout(LayoutData layout)
        {
            if (layout.GetBool("monitor.enabled", out bool b))
            {
                MonitorEnabled = b;
            }
            if (VirtualEnableIsPersistent() && layout.GetU32("virtual.enabled", out uint u))
            {
                VirtualEnabledSet(u);
            }
            if (ShowMonitor && layout.GetBool("monitor.keep", out b))
            {
                KeepMonitor = b;
            }

            // Position is always restored. Size is restored only when RestoreLayoutSize allows it.
            Location = layout.position;
            if (RestoreLayoutSize)
            {
                Size = layout.size;
            }
        }

        /// <summary>
        /// Mono sizes an AutoSize group box from the bounds of a child that is docked to fill it,
        /// so each layout makes both larger. Called under Mono only: such a child keeps its own
        /// size instead, and each AutoSize control goes back to its preferred size.
        /// </summary>
        protected static void MonoUndockFill(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                MonoUndockFill(c);
                if (c.Dock == DockStyle.Fill && parent.AutoSize && parent is GroupBox)
                    c.Dock = DockStyle.None;
                if (c.AutoSize)
                    c.Size = c.PreferredSize;
            }
        }

        private void BaseForm_Load(object sender, EventArgs e)
        {
            // TopicId has to be set before the form loads, or no help is registered.
            if (!string.IsNullOrWhiteSpace(TopicId))
            {
                Utils.AddHelpFor(this, TopicId);
            }
        }

        private delegate void BoolDelegate(bool b);

        /// <summary>
        /// Clicking a child control of a form that lacks focus activates the form, which would not
        /// happen on its own for a tool window.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_PARENTNOTIFY = 0x0210;
            const int WM_CREATE = 0x0001;
            const int WM_DESTROY = 0x0002;
            const int WM_LBUTTONDOWN = 0x201;
            const int WM_RBUTTONDOWN = 0x204;
            const int WM_MBUTTONDOWN = 0x207;
            const int WM_XBUTTONDOWN = 0x20B;
            const int WM_POINTERDOWN = 0x246;

            if (!Focused)
            {
                if (m.Msg == WM_PARENTNOTIFY)
                {
                    // For WM_PARENTNOTIFY, the low word of wParam holds the child event. Create
                    // and destroy events are ignored, and only button and pointer presses activate
                    // the form.
                    switch (m.WParam.ToInt64() & 0xffff)
                    {
                        case WM_CREATE:
                        case WM_DESTROY:
                            break;
                        case WM_LBUTTONDOWN:
                        case WM_RBUTTONDOWN:
                        case WM_MBUTTONDOWN:
                        case WM_XBUTTONDOWN:
                        case WM_POINTERDOWN:
                            Activate();
                            break;
                        default:
                            break;
                    }
                }
            }
            // Every message still reaches the base handler, including the ones that caused
            // Activate.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Updates only the field, so ticking the box by hand does not run MonitorUpdate or raise
        /// StatusChanged.
        /// </summary>
        private void keepMonitorCheck_CheckedChanged(object sender, EventArgs e)
        {
            keepMonitor = keepMonitorCheck.Checked;
        }

        /// <summary>
        /// KeyPreview is set in the designer, so Ctrl+W reaches the form even while a child control
        /// has focus.
        /// </summary>
        private void BaseForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.W)
                {
                    MainForm.Instance.CloseForm(this);
                }
            }
        }
    }
}
