/*
 * Runs the main window: it builds the list of monitoring windows, shows the connected unit's
 * details, and relays connection state to the LED. The constructor files every module form into a
 * FormGroup and the shared forms list, which formLock guards when modules are added or removed
 * from other threads. UpdateModules then rebuilds libTable from those groups, and the one-shot
 * UpdateModulesTimer folds bursts of additions into one rebuild. DeviceComm callbacks fill AppInfo
 * and the status fields, and IDE strings and command-line serials choose the unit through
 * SetSerial. Load restores the default layout before any serial is applied, and FormClosing saves
 * it before the module forms are closed.
 */
using Main.Controls.Containers;
using Main.Data;
using Main.Modules.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace Main.Properties
{
    public partial class MainForm : Form
    {
        private SerComm ser;
        private CanComm can;
        private NetComm net;
        /// <summary>
        /// Started in MainForm_Load and restarted from the settings dialog; its Port is the value
        /// sent back for the IDE's PORT? request.
        /// </summary>
        private Broker broker;
        private IDEComm ideComm;
		/// <summary>
		/// Assigned in the constructor before any module form is created, so Instance returns the
		/// most recently constructed MainForm.
		/// </summary>
		private static MainForm instance;

		public static MainForm Instance
		{
			get { return instance; }
		}

        /// <summary>
        /// Raised near the end of FormClosing, after every module form has been shut down and
        /// closed but before the IDE channel and the log are closed.
        /// </summary>
        public event Action Shutdown;

		

        /// <summary>
        /// Debounce delay in milliseconds between the last AddModuleDelayed call and the rebuild of
        /// the module list.
        /// </summary>
        const int UPDATE_MODULE_TIMER_TIMEOUT = 700;
        /// <summary>
        /// Longer delay used while DeviceComm reports that modules are being updated;
        /// ModulesUpdating switches between the two values.
        /// </summary>
        const int UPDATE_MODULE_TIMER_STOPPED_TIMEOUT = 7000;

        /// <summary>
        /// Holds what DeviceAttached reads from a device-found packet, plus the serial taken from
        /// DeviceComm.
        /// </summary>
        public class AppInfo
        {
            public string Name;
            /// <summary>
            /// Stored in hundredths: 215 is shown by AppString as v2.15.
            /// </summary>
            public ushort Version;

            public string target;

            /// <summary>
            /// Packs three version bytes into the low 24 bits; 0 means the packet carried no
            /// runtime version.
            /// </summary>
            public uint RT_ver;

            public uint serial;
            public string RT_String
            {
                get
                {
                    // Example: 0x020A05 gives "2.10.05". Bits above the third byte are masked off
                    // and never shown.
                    if (RT_ver == 0)
                        return "Unknown";
                    return string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "{0}.{1:D2}.{2:D2}", 
                        RT_ver >> 16 & 0xff,
                        RT_ver >> 8 & 0xff,
                        RT_ver & 0xff);
                }
            }
            public string AppString
            {
                get
                {
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                "{0} v{1:F2}", Name, Version / 100.0);
                }
            }
        }

        /// <summary>
        /// Replaced with a new object on every device-found packet; the UI callback in
        /// DeviceAttached reads whatever App holds when that callback runs.
        /// </summary>
        public AppInfo App;


        /// <summary>
        /// Every registered module form. Each holder also appears in its group's list, so removal
        /// has to update both.
        /// </summary>
        private List<FormHolder> forms = new List<FormHolder>();
        /// <summary>
        /// Held by AddModuleDelayed, DeleteModule, CloseForm, ShowForm and UpdateModules while they
        /// walk or change forms.
        /// </summary>
        private object formLock = new object();
        private DeviceComm comm = DeviceComm.Instance;

        //Global variables
        uint deviceSer = uint.MaxValue;

        /// <summary>
        /// Named layouts from the last loaded file. UpdateModules also reads them for module
        /// controls created after LoadLayout ran.
        /// </summary>
        LayoutStorage layoutStorage = new LayoutStorage();

        /// <summary>
        /// Cleared as the first step of closing.
        /// </summary>
        public Boolean Running = true;

        /// <summary>
        /// Made one-shot in the constructor, so each Start yields a single UpdateModules call once
        /// the interval has elapsed.
        /// </summary>
        System.Timers.Timer UpdateModulesTimer = new System.Timers.Timer(UPDATE_MODULE_TIMER_TIMEOUT);

        public MainForm()
        {
            
            InitializeComponent();
			// Published before the module forms below are created.
			instance = this;

            //Restore settings form upgrade from earlier version
            if (Settings.Default.UpgradeRequired)
            {
                // Copies values kept by the earlier settings version; the flag is then cleared and
                // saved, so the copy runs only while the stored flag is true.
                Settings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
                Settings.Default.Save();
            }

            // Groups must exist before any CreateForm call, because each form is filed under a
            // GroupType.
            FormGroup.CreateGroups();

            ser = new SerComm();
            can = new CanComm();
            net = new NetComm();

            // Each call adds a FormHolder to forms and to its group, with Module_OnCheckedChanged
            // as the callback for its list entry.
            FormGroup.CreateForm(forms, GroupType.Core, "IO", null,
                    "Input/Output signals.", new IoForm(),
                    Module_OnCheckedChanged);

            FormGroup.CreateForm(forms, GroupType.Core, "Insight!", null,
                    "Insight.", new Main.Modules.Core.InsightForm(),
                    Module_OnCheckedChanged);

            FormGroup.CreateForm(forms, GroupType.Core, "Power supplies", null,
                "Monitor and control the external supply, the battery and board temperature", new BatteryForm(),
                                    Module_OnCheckedChanged);

            FormGroup.CreateForm(forms, GroupType.Core, "Global Log", null,
                    "Log containing data from all the other logs.", new LogForm(),
                                    Module_OnCheckedChanged);

            FormGroup.CreateForm(forms, GroupType.Communication, "Cellular", null,
                    "Status of the cellular modem.", new GsmStatusForm(),
                                    Module_OnCheckedChanged);

            FormGroup.CreateForm(forms, GroupType.Communication, "SMS", null,
                "Manage real and virtual SMS messages", new SMSForm(),
                                    Module_OnCheckedChanged);

            FormGroup.CreateForm(forms, GroupType.Network, "RCH", null,
                "RTCU communication Hub", new RCHForm(),
                                    Module_OnCheckedChanged);

            FormGroup.CreateForm(forms, GroupType.Sensors, "GNSS", null,
                "GNSS/GPS monitoring and control", new GnssForm(),
                                    Module_OnCheckedChanged);


            FormGroup.CreateForm(forms, GroupType.Communication, "USB host", null,
                "Monitor devices connected to the USB Host interface.", new UsbForm(),
                                    Module_OnCheckedChanged);

            // All module forms start with FormEnabled false.
            foreach (FormHolder fh in forms)
            {
                fh.Form.FormEnabled = false;
            }

            

            comm.ConnectedChanged += ConnectionChanged;
            comm.DeviceConnectedChanged += DeviceConnectionChanged;
            // Assigned rather than added, so DeviceComm keeps a single handler for each of these
            // two callbacks.
            comm.DeviceAttached = DeviceAttached;
            comm.UpdatingModules = ModulesUpdating;

            comm.Host = Settings.Default.Host;
            comm.Port = Settings.Default.Port;
            comm.User = Settings.Default.User;
            comm.Pass = Settings.Default.Pass;

            // Because the timer is one-shot, Stop followed by Start in AddModuleDelayed pushes the
            // rebuild back, so several additions in a row lead to one rebuild.
            UpdateModulesTimer.AutoReset = false;
            UpdateModulesTimer.Elapsed += UpdateModulesTimer_Elapsed;


            broker = new Broker();
            broker.OnError += Broker_OnError;

            // Hides the border of the plain ToolStrip used as a title bar; see DummySystemRender.
            titleToolBar.Renderer = new DummySystemRender();

            // Builds the first module list from the forms registered above.
            UpdateModules();

            // Created last; it starts listening only in MainForm_Load, after the layout has been
            // restored.
            ideComm = new IDEComm();
            ideComm.OnReceive += IdeComm_OnReceive;
        }

        /// <summary>
        /// Dispatches one text command from the IDE. Strings that match none of the prefixes are
        /// ignored.
        /// </summary>
        private void IdeComm_OnReceive(object sender, string e)
        {
            // We need to receive:
            // PORT?
            // SER:
            // CLOSE
            if (e.StartsWith("SER:"))
            {
                uint ser;
                // "SER:1234" selects serial 1234. Text that does not parse as a uint is dropped
                // without a reply.
                if (UInt32.TryParse(e.Substring(4), out ser))
                {
                    SetSerial(ser);
                }
            }
            else if (e.Equals("CLOSE"))
            {
                // Close is queued to the UI thread, because this handler may run on another
                // thread.
                this.BeginInvoke(new Action(() =>
                { Close(); }));
            }
            else if (e.Equals("PORT?"))
            {
                // Reply example: with the broker on port 1883 the IDE receives "PORT:1883".
                ideComm.Write("PORT:" + broker.Port);
            }
            else if (e.StartsWith("VMAP:"))
            {
                // Everything after "VMAP:" is passed to InsightComm as a file path, unchecked.
                String path = e.Substring(5);
                Console.WriteLine("Vmap file: " + path);
                InsightComm.Instance.SetVmapFile(path);
            }
        }



        
        /// <summary>
        /// Switches to another serial: disconnects, resets the status fields, then connects to the
        /// new serial. A serial equal to the current one does nothing.
        /// </summary>
        private void SetSerial(uint ser)
        {
            if (ser == deviceSer)
            {
                return;
            }
            deviceSer = ser;
            if (comm.Connected)
            {
                comm.Disconnect();
            }
            // Blocks the calling thread, polling every 100 ms, until Connected is false. When
            // called from MainForm_Load this is the UI thread.
            while (comm.Connected)
            {
                Thread.Sleep(100);
            }
            if (!comm.Connected)
            {
                this.BeginInvoke(new Action(() =>
                {
                    // uint.MaxValue marks the case with no serial; the display shows "No local
                    // device" instead of a number.
                    if (deviceSer != UInt32.MaxValue)
                    {
                        targetName.Text = " - ";
                        // D9 pads with zeros: serial 1234 is shown as "000001234".
                        serialNumber.Text = String.Format("{0:D9}", deviceSer);
                    }
                    else
                    {
                        serialNumber.Text = "No local device";
                        targetName.Text = " - ";
                    }
                    appStatus.Text = "";
                }));
                Console.WriteLine("Try connect");
                comm.Connect(deviceSer);
                Console.WriteLine("Try connect returned");
            }
        }

        private void Broker_OnError(object sender, string e)
        {
            if (this.InvokeRequired)
            {
                // Called again on the UI thread so the message box is owned by it.
                this.BeginInvoke(new EventHandler<string>(Broker_OnError), sender, e);
                return;
            }
            MessageBox.Show(e, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        /// <summary>
        /// Runs on a thread-pool thread; UpdateModules passes itself to the UI thread.
        /// </summary>
        private void UpdateModulesTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            UpdateModules();
        }


        /// <summary>
        /// Tries to place the form to the right of the main window, aligned with its top. If that
        /// corner or the top-right corner of the form falls outside the current screen, the form
        /// goes to the left instead. Example: main window at X 100, width 220, on a screen 1920
        /// wide; a 400-wide form gets X 320 and ends at 720, so it stays on the right.
        /// </summary>
        private Point FindLocation(BaseForm form)
        {
            Point pos = new Point(Location.X + Size.Width, Location.Y);
            Rectangle scrBounds = Screen.GetBounds(this);
            if (!scrBounds.Contains(pos) || !scrBounds.Contains(pos.X + form.Width, pos.Y))
            { //try to the left
                pos.X = Location.X - form.Width;
            }

            return pos;
        }

        /// <summary>
        /// Shows or hides a module window when its list entry is checked or cleared. Clearing only
        /// hides the window, so its state survives until it is shown again.
        /// </summary>
        private void Module_OnCheckedChanged(FormHolder menu, object lib, bool check)
        {
            if (check)
            {
                if (!menu.Form.Visible)
                {
                    // A disabled form cannot be opened; the check is cleared again so the entry
                    // matches the hidden window.
                    if (menu.Form.Enabled == false)
                    {
                        menu.Module.Checked = false;
                        return;
                    }
                    if (!menu.Form.Created)
                    {
                        // An empty Location means no saved or reset position, so the window is
                        // placed beside the main form the first time it is shown.
                        if (menu.Form.Location.IsEmpty)
                        {
                            //Find possible location save new position
                            menu.Form.Location = FindLocation(menu.Form);
                        }
                        
                    }
                    // Shown as owned by the main form. Mono centres a CenterParent window
                    // over its owner even when it is not modal, so the place above is kept.
                    if (Utils.IsMono)
                        menu.Form.StartPosition = FormStartPosition.Manual;
                    menu.Form.Show(this);
                }
            }
            else
            {
                if (menu.Form.Visible)
                    menu.Form.Hide();

            }
        }

        /// <summary>
        /// Finds the holder by reference and clears its entry's check rather than hiding the form
        /// directly. A form that is not registered only moves focus back to the main window.
        /// </summary>
        public void CloseForm(Main.Controls.Containers.BaseForm form)
        {
            FormHolder module = null;
            lock (this.formLock)
            {
                foreach (FormHolder fh in forms)
                {
                    if (fh.Form == form)
                    {
                        module = fh;
                        break;
                    }
                }
            }
            if (module != null)
            {
                module.Module.Checked = false;
            }

            this.Focus();
        }

        /// <summary>
        /// Counterpart of CloseForm: sets the entry's check for a registered form. Forms that are
        /// not found are ignored.
        /// </summary>
        public void ShowForm(Main.Controls.Containers.BaseForm form)
        {
            FormHolder module = null;
            lock (this.formLock)
            {
                foreach (FormHolder fh in forms)
                {
                    if (fh.Form == form)
                    {
                        module = fh;
                        break;
                    }
                }
            }
            if (module != null)
            {
                module.Module.Checked = true;
                
            }
        }


        /// <summary>
        /// true stops any pending rebuild and lengthens the debounce to 7000 ms for additions made
        /// during the update. false restores 700 ms and rebuilds at once.
        /// </summary>
        private void ModulesUpdating(bool upd)
        {
            if (upd)
            {
                UpdateModulesTimer.Stop();
                UpdateModulesTimer.Interval = UPDATE_MODULE_TIMER_STOPPED_TIMEOUT;
            }
            else
            {
                UpdateModulesTimer.Stop();
                UpdateModulesTimer.Interval = UPDATE_MODULE_TIMER_TIMEOUT;
                UpdateModules();
            }
        }


        /// <summary>
        /// Rebuilds libTable on the UI thread. For each group that has forms it adds a bold header,
        /// then the entries of forms whose Present is true. The header is removed again when none
        /// of the group's forms is present.
        /// </summary>
        private void UpdateModules()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(this.UpdateModules));
                return;
            }
            UpdateModulesTimer.Stop();
            lock (this.formLock)
            {
                libTable.SuspendLayout();
                libTable.Controls.Clear();
                foreach (FormGroup fg in FormGroup.Groups)
                {
                    if (fg.forms.Count <= 0)
                        continue;
                    int count = 0;
                    Label namelabel = new Label();
                    namelabel.Text = fg.name;
                    namelabel.Margin = new Padding(3);
                    namelabel.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
                    namelabel.AutoSize = true;
                    libTable.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    libTable.Controls.Add(namelabel);
                    foreach (FormHolder form in fg.forms)
                    {
                        if (form.Form.Present)
                        {
                            libTable.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                            libTable.Controls.Add(form.Module);
                            count++;
                            form.Module.Dock = DockStyle.Fill;
                            // Applies a saved layout once, for entries whose control already
                            // exists and that are marked New. Clearing New stops later rebuilds
                            // from applying it again.
                            if (form.Module.Created && form.New)
                            {
                                LayoutData layout = layoutStorage.GetLayout(form.name);
                                if (layout != null)
                                {
                                    form.Form.LoadLayout(layout);
                                    if (layout.open)
                                        form.Module.Checked = true;
                                }
                                form.New = false;
                            }
                        }
                        else
                        {
                            // A form that is no longer present has its entry cleared, so its
                            // window does not stay open.
                            if (form.Module.Created && form.Module.Checked)
                                form.Module.Checked = false;
                        }
                    }
                    if (count == 0)
                    {
                        libTable.Controls.Remove(namelabel);
                    }
                }
                libTable.ResumeLayout();
                // Mono does not size the auto-sized window to the list: it is sized here.
                if (Utils.IsMono)
                {
                    AutoSize = false;
                    Height += flowLayoutPanel2.PreferredSize.Height - flowLayoutPanel2.Height;
                }
            }
        }

        public void AddModule(GroupType group,
            string name, string showName, string desc,
            BaseForm form)
        {

            AddModuleDelayed(group, name, showName, desc, form);
        }
        /// <summary>
        /// Registers a module under formLock and restarts the debounce timer. The list is rebuilt
        /// after 700 ms, or 7000 ms while modules are updating.
        /// </summary>
        public void AddModuleDelayed(GroupType group,
            string name, string showName, string desc,
            BaseForm form)
        {
            UpdateModulesTimer.Stop();
            lock (formLock)
            {
                FormGroup.CreateForm(this.forms, group,
                    name, showName, desc,
                    form, this.Module_OnCheckedChanged);
            }
            UpdateModulesTimer.Start();
        }

        /// <summary>
        /// Removes the holder that matches both the name and the form reference from forms and from
        /// its group.
        /// </summary>
        public void DeleteModule(String name, Form form)
        {
            Boolean deleted = false;
            lock (formLock)
            {
                foreach (FormHolder holder in forms)
                {
                    if (holder.name == name && holder.Form == form)
                    {
                        deleted = true;
                        forms.Remove(holder);
                        holder.group.forms.Remove(holder);
                        // Leaving the loop right after Remove is required: continuing a foreach
                        // over a List that has changed throws InvalidOperationException.
                        break;
                    }
                }
            }
            if (deleted)
            {
                // Hidden, not closed: a close would count as the user's and wait for the entry
                // that is gone.
                if (form.Visible)
                    this.Invoke(new Action(form.Hide));
                UpdateModules();
            }
        }

        private void ConnectionChanged(object sender, EventArgs e)
        {
            // Skips the update once the form is disposed, because UpdateConnected calls
            // BeginInvoke.
            if (this.IsDisposed)
                return;
            UpdateConnected();
        }

        private void DeviceConnectionChanged(object sender, EventArgs e)
        {
            if (this.IsDisposed)
                return;
            UpdateConnected();
        }

        /// <summary>
        /// Sets the LED and its text on the UI thread. Priority: no connection, then device
        /// connected, then the device error code. Every module form is disabled whenever no device
        /// is connected.
        /// </summary>
        private void UpdateConnected()
        {
            this.BeginInvoke(new Action(() =>
            {
                // LED 1 is lit while no device is connected and LED 2 while the connection is up,
                // so "waiting for a device" lights both.
                connectionLed.LedOn1 = !comm.DeviceConnected;
                connectionLed.LedOn2 = comm.Connected;
                if (!comm.Connected)
                    connectionLed.Text = "Not connected";
                else if (comm.DeviceConnected)
                    connectionLed.Text = "Connected";
                else switch (comm.DeviceConnectError)
                    {
                        case DeviceComm.ERRORS.WAITING_FOR_DEVICE:
                            connectionLed.Text = "Waiting for device";
                            break;
                        case DeviceComm.ERRORS.INVALID_RT_VERSION:
                            connectionLed.Text = "Invalid Runtime version";
                            break;
                        default:
                            connectionLed.Text = "Device error";
                            break;
                    }
                if (!comm.DeviceConnected)
                {
                    lock (this.formLock)
                    {
                        foreach (FormHolder menu in forms)
                        {
                            menu.Form.SetEnabled(false);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Reads a device-found packet: byte 0 is 0, then the target string, the application name
        /// string, a little-endian UInt16 version and an optional UInt32 runtime version. Packets
        /// shorter than 2 bytes, or with another first byte, are ignored.
        /// </summary>
        private void DeviceAttached(byte[] data)
        {
            if (data.Length < 2) return;
            if (data[0] == 0)// Device found event
            {
                AppInfo info = new AppInfo();
                BinaryReader br = new BinaryReader(new MemoryStream(data));
                Console.WriteLine("Client found: {0}", data.Length);
                br.ReadByte(); //Event type
                info.target = DeviceComm.ReadString(br); //Target string
                info.Name = DeviceComm.ReadString(br); //App name
                info.Version = br.ReadUInt16(); //App version
                Console.WriteLine("Target {0}, App {1} V{2}", 
                    info.target, info.Name, info.Version / 100.0);
                // The serial comes from DeviceComm, not from the packet.
                info.serial = comm.Serial;
                try
                {
                    info.RT_ver = br.ReadUInt32();
                }
                catch (EndOfStreamException)
                {
                    //Previous version. No runtime version received
                    info.RT_ver = 0;
                }
                // A missing runtime version reads as 0, so it too is flagged here. The details are
                // still stored and shown.
                if (info.RT_ver <= 0x021F00)
                {
                    comm.DeviceConnectError = DeviceComm.ERRORS.INVALID_RT_VERSION;
                }

                App = info;
                this.BeginInvoke((Action)(() =>
                {
                    AppInfo inf = App;
                    serialNumber.Text = String.Format("{0:D9}", inf.serial);
                    targetName.Text = inf.target;
                    appStatus.Text = inf.AppString;
                    rtVerStatus.Text = inf.RT_String;
                }));
            }


        }

        /// <summary>
        /// The order matters. The layout is saved before the module forms are closed, so SaveLayout
        /// still finds them created with their current state. The log is closed last, after every
        /// other step that might write to it.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Running = false;
            comm.Disconnect();
            SaveLayout(StoragePaths.P.DefaultLayoutFile);
            foreach (FormHolder fh in forms)
            {
                fh.Form.Shutdown();
                fh.Form.Close();
            }
            Shutdown?.Invoke();
            ideComm.Close();
            Log.Instance.Close();
        }

        private void connectionLed_Load(object sender, EventArgs e)
        {

        }

        private void flowLayoutPanel2_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Leaves the form alone if it lies fully inside any screen. Otherwise it is clamped into
        /// the working area of the last screen it overlaps, or moved to the top-left of the primary
        /// working area if it overlaps none. Example: working area 0 to 1920, form at X 1800 and
        /// 220 wide: its right edge 2020 is past 1920, so X becomes 1700.
        /// </summary>
        private void EnsureOnScreen(Form f)
        {
            Screen[] allscr = Screen.AllScreens;
            Screen bestside = null;
            foreach (Screen s in allscr)
            {
                if (s.Bounds.Contains(f.Bounds))
                    return;
                if (s.Bounds.IntersectsWith(f.Bounds))
                    bestside = s;
            }
            if (bestside == null)
            {
                f.Location = Screen.PrimaryScreen.WorkingArea.Location;
                return;
            }
            Point newloc = f.Location;

            if (f.Location.X < bestside.WorkingArea.X)
                newloc.X = bestside.WorkingArea.X;
            else if (f.Bounds.Right > bestside.WorkingArea.Right)
                newloc.X = bestside.WorkingArea.Right - f.Width;

            if (f.Location.Y < bestside.WorkingArea.Y)
                newloc.Y = bestside.WorkingArea.Y;
            else if (f.Bounds.Bottom > bestside.WorkingArea.Bottom)
                newloc.Y = bestside.WorkingArea.Bottom - f.Height;

            f.Location = newloc;
        }


        /// <summary>
        /// The default layout is loaded before command-line serials are applied, and EnsureOnScreen
        /// runs last so a restored position is clamped.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            broker.Start();
            Utils.AddHelpFor(this, "10000");
            //Load default config file
            LoadLayout(StoragePaths.P.DefaultLayoutFile);
            ideComm.Start();
            //Process command line args
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                String[] args = System.Environment.GetCommandLineArgs();



                // "/debug" reveals the Debug menu. Each argument that parses as a uint is passed
                // to SetSerial in turn, so the last one wins. Other arguments are ignored.
                for (int i = 1; i < args.Length; i++)
                {
                    if ("/debug".Equals(args[i]))
                    {
                        this.debugToolStripMenuItem.Visible = true;
                    }
                    else
                    {
                        UInt32 ser;
                        if (UInt32.TryParse(args[i], out ser))
                        {
                            SetSerial(ser);
                        }
                    }
                }
            }

            layoutSaveDlg.InitialDirectory = Environment.GetFolderPath(
                Environment.SpecialFolder.Personal);

            EnsureOnScreen(this);
        }



        /// <summary>
        /// For message 528 arriving while the form is not focused, the low 16 bits of WParam are
        /// compared with the pointer-down codes listed, and any match activates the form. Every
        /// message still goes on to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (!this.Focused && m.Msg == 528)
            {
                // Going through long avoids the OverflowException that a direct IntPtr-to-int cast
                // can throw in a 64-bit process.
                int x = (int)(long)m.WParam;
                switch (x & 0xFFFF)
                {

                    case 513: // Left button down
                    case 516: // Right button down
                    case 519: // Middle button down
                    case 523: // XButton down
                    case 582: // Pointer down
                        this.Activate();
                        break;
                    case 1:
                    case 2:
                        break;
                    default:
                        break;
                };
            }
            base.WndProc(ref m);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Without the caption, titleToolBar serves as the title bar, using the move and
                // system-menu handlers below.
                cp.Style &= ~0xc00000;//WS_CAPTION
                cp.Style |= 0x880000;//WS_BORDER | WS_SYSMENU
                return cp;
            }
        }


        /// <summary>
        /// Clears the stored layouts. Windows that exist are moved beside the main form, and the
        /// others get Point.Empty so their first showing calls FindLocation. Nothing is written to
        /// disk.
        /// </summary>
        private void resetLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            layoutStorage.Reset();
            foreach (FormHolder fh in forms)
            {
                if (fh.Form.Created)
                {
                    fh.Form.Location = this.FindLocation(fh.Form);
                }
                else
                {
                    fh.Form.Location = Point.Empty;
                }
            }
        }

		/// <summary>
		/// Stores the main window under the name "mainForm", together with each module form that
		/// has been created, then writes the file with the application version.
		/// </summary>
		private void SaveLayout(string path)
        {
            LayoutData mainlayout = new LayoutData();
            mainlayout.position = DesktopLocation;
            mainlayout.size = Size;
            mainlayout.name = "mainForm";
            layoutStorage.SetLayout(mainlayout);
            layoutStorage.version = Application.ProductVersion;
            foreach (FormHolder fh in forms)
            {
                if (fh.Form.Created)
                {
                    LayoutData layoutData = new LayoutData();
                    layoutData.name = fh.name;
                    fh.Form.SaveLayout(layoutData);
                    layoutStorage.SetLayout(layoutData);
                }
            };
            layoutStorage.SaveLayout(path);
        }

        private void LoadLayout(string path)
        {


            // Nothing changes if the file cannot be loaded. Modules with no entry keep their
            // current position and open state.
            if (layoutStorage.LoadLayout(path))
            {

                LayoutData mainlayout;
                mainlayout = layoutStorage.GetLayout("mainForm");
                if (mainlayout != null)
                {
                    DesktopLocation = mainlayout.position;
                    Size = mainlayout.size;
                }

                foreach (FormHolder fh in forms)
                {
                    mainlayout = layoutStorage.GetLayout(fh.name);
                    if (mainlayout != null)
                    {
                        fh.Form.LoadLayout(mainlayout);
                        // Opening or closing follows the saved open flag through the entry's
                        // check.
                        fh.Module.Checked = mainlayout.open;
                    }
                }

            }
        }


        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SettingsForm sf = new SettingsForm();
            if (sf.ShowDialog(this) == DialogResult.OK)
            {
                // The broker restarts only when the dialog reports a change to its settings.
                if (sf.BrokerChanged)
                {
                    broker.Stop();
                    broker.Start();
                }
            }
        }

        private void saveLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (layoutSaveDlg.ShowDialog() == DialogResult.OK)
            {
                SaveLayout(layoutSaveDlg.FileName);
            }
        }

        private void loadLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (layoutLoadDlg.ShowDialog() == DialogResult.OK)
            {
                LoadLayout(layoutLoadDlg.FileName);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm aboutBox = new AboutForm();
            aboutBox.ShowDialog(this);
            // ShowDialog does not dispose the form, so it is disposed here.
            aboutBox.Dispose();
        }

        private void viewHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Utils.ShowHelp(null);
        }

        private void allLoggingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (FormHolder fh in forms)
            {
                fh.Form.LogEnabled = false;
            }
        }

        private void allVirtualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (FormHolder fh in forms)
            {
                fh.Form.VirtualEnabledClear();
            }
        }

        private void allMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (FormHolder fh in forms)
            {
                fh.Form.MonitorEnabledClear();
            }
        }

        /// <summary>
        /// Applies all three disable actions above to every module form.
        /// </summary>
        private void allToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (FormHolder fh in forms)
            {
                fh.Form.LogEnabled = false;
                fh.Form.VirtualEnabledClear();
                fh.Form.MonitorEnabledClear();
            }
        }


        private void crashToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Throws on purpose; the item is reachable only through the Debug menu, which "/debug"
            // reveals.
            throw new Exception("Crash");
        }

        private void toolMinimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void toolClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            // Shows the inactive caption colours, matching the caption that CreateParams removes.
            titleToolBar.BackColor = SystemColors.InactiveCaption;
            titleToolBar.ForeColor = SystemColors.InactiveCaptionText;
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            titleToolBar.BackColor = SystemColors.ActiveCaption;
            titleToolBar.ForeColor = SystemColors.ActiveCaptionText;
        }



        /// <summary>
        /// Also wired to toolLabel. A left press starts a window move through Utils.
        /// </summary>
        private void titleToolBar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Utils.WindowStartMove(this.Handle);
            }
        }

        private void titleToolBar_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right release opens the system menu at the pointer position, converted to
                // screen coordinates.
                Utils.ShowSystemMenu(this.Handle, titleToolBar.PointToScreen(e.Location));
            }
        }



        /// <summary>
        /// Skips the border only when the strip's exact type is ToolStrip. Subclasses such as
        /// MenuStrip fail the exact type match and keep the normal border.
        /// </summary>
        class DummySystemRender : ToolStripSystemRenderer
        {
            public DummySystemRender() { }
            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
                if (e.ToolStrip.GetType() == typeof(ToolStrip)) return;
                base.OnRenderToolStripBorder(e);
            }
        }

    }


}
