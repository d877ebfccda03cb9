/*
 * Shows the USB tree of a connected device. UsbHandler decodes binary messages on the /USB topic
 * and turns them into root port nodes, device nodes and port power icons in usbTree. MSG_INFO
 * rebuilds RootNodes, MSG_PORT_PWR recolours the root icons and sets ModuleStatus, and device
 * update or removal messages walk a path such as 'usb2/1.3' down from the matching root port. Tree
 * changes are moved to the UI thread with Invoke or BeginInvoke. Monitoring is switched on or off
 * through SendMode when visibility, KeepMonitor or the connection changes.
 */
using Main.Controls.Containers;
using Main.Controls.Logs;
using Main.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Main {
    public partial class UsbForm : BaseForm {
        /// <summary>
        /// First byte of every /USB message in both directions. UsbHandler switches on it and
        /// SendMode writes MSG_MODE; unlisted values reach the handler's default branch and are
        /// ignored.
        /// </summary>
        private enum UsbCommands : uint {
            MSG_INFO =          1,
            MSG_MODE =          2,
            MSG_DATA_DEL =      3,
            MSG_DATA_UPD =      4,
            MSG_PORT_PWR =      0x10
        }

        /// <summary>
        /// Selects how AddDevice labels a node: KNOWN shows the type name plus IDs, UNKNOWN shows
        /// the type name with VID:PID, and DUMMY gets empty text.
        /// </summary>
        private enum UsbType {
            KNOWN = 0,
            UNKNOWN,
            DUMMY
        }

        private readonly DeviceComm comm;

        private readonly string TOPIC_USB = "/USB";
        private readonly string NAME = "usb";

        /// <summary>
        /// Separators of a device path; both '/' and '.' start a new tree level.
        /// </summary>
        private readonly char[] split_vals = new char[] { '/', '.' };

        private AutoResetEvent sendUpdateEvent = new AutoResetEvent(false);
        
        /// <summary>
        /// Root port nodes keyed by zero-based port index. The whole map is replaced on MSG_INFO
        /// and on disconnect.
        /// </summary>
        private Dictionary<int, TreeNode> RootNodes = new Dictionary<int, TreeNode>();

        /// <summary>
        /// Display info for one device type code: label, image index into the active image list,
        /// labelling kind, and whether the ID value is left out of the text (hubs).
        /// </summary>
        private struct UsbTypeData {
            public int ImageId;
            public UsbType Type;
            public string Name;
            public bool IsHub;

            public UsbTypeData(string name, int imageId, UsbType type, bool ishub) {
                Name = name;
                ImageId = imageId;
                Type = type;
                IsHub = ishub;
            }

            public UsbTypeData(string name, int imageId, UsbType type) : this(name, imageId, type, false) {

            }
        }

        /// <summary>
        /// Static, so only the first UsbForm constructed fills it. Its image indices come from that
        /// instance's list, which matches the other sizes because all four designer lists use the
        /// same key order.
        /// </summary>
        private static Dictionary<byte, UsbTypeData> UsbTypes = new Dictionary<byte, UsbTypeData>();

        private Log logger;

        /// <summary>
        /// Root port count from the last MSG_INFO; zero disables the form through SetEnabled.
        /// </summary>
        private byte Ports;

        /// <summary>
        /// Rootnode helper class
        /// </summary>
        private class UsbRootnode {
            /// <summary>
            /// Power holds the last state from MSG_PORT_PWR, and TreeNode links back so the icon
            /// can be changed from the tag.
            /// </summary>
            public bool Power;
            public int id;

            public TreeNode TreeNode;

            public UsbRootnode(int id) {
                this.id = id;
            }
        }

        /// <summary>
        /// Resolved once per instance from the DPI-selected image list.
        /// </summary>
        private readonly int IMG_IDX_ROOT_ON;
        private readonly int IMG_IDX_ROOT_OFF;
        private readonly int IMG_IDX_UNKNOWN;

        /// <summary>
        /// USB device container class
        /// </summary>
        private class UsbDevice {
            /// <summary>
            /// Instances are used as TreeNode.Tag for device and placeholder nodes; DevType is the
            /// wire type code that indexes UsbTypes.
            /// </summary>
            public byte DevType;
            public UsbTypeData UsbType { get; private set; }

            public byte Value;
            public string Name;

            public ushort Vid;
            public ushort Pid;

            public string Serial;
            public string Man;
            public string Prod;
            public string Ver;

            /// <summary>
            /// Fields are read in wire order: type byte, value byte, name, VID and PID as
            /// little-endian 16-bit values, then serial, manufacturer, product and version strings.
            /// A short buffer throws EndOfStreamException, which UsbHandler catches. An unlisted
            /// type code falls back to entry 0.
            /// </summary>
            public void ReadData(BinaryReader br) {
                DevType = br.ReadByte();
                Value = br.ReadByte();
                Name = DeviceComm.ReadString(br);

                Vid = br.ReadUInt16();
                Pid = br.ReadUInt16();

                Serial = DeviceComm.ReadString(br);
                Man = DeviceComm.ReadString(br);
                Prod = DeviceComm.ReadString(br);
                Ver = DeviceComm.ReadString(br);

                if (UsbTypes.ContainsKey(DevType)) {
                    UsbType = UsbTypes[DevType];
                } else {
                    UsbType = UsbTypes[0];
                }
            }

            /// <summary>
            /// Builds a placeholder for an intermediate path level that has not been reported. Code
            /// 9 maps to the Dummy entry, so AddDevice gives it empty text and double-click shows
            /// only its path.
            /// </summary>
            public static UsbDevice CreateDummy(string name) {
                UsbDevice dummy = new UsbDevice();
                dummy.DevType = 9;
                dummy.Name = name;

                if(UsbTypes.ContainsKey(dummy.DevType)) {
                    dummy.UsbType = UsbTypes[dummy.DevType];
                } else {
                    dummy.UsbType = UsbTypes[0];
                }

                return dummy;
            }
        }

        /// <summary>
        /// Delegate representation of UsbForm.UpdateDevice()
        /// </summary>
        /// <param name="dev"></param>
        private delegate void UpdateDeviceDelegate(UsbDevice dev);
        /// <summary>
        /// Delegate representation of UsbForm.RemoveDevice()
        /// </summary>
        /// <param name="name"></param>
        private delegate void RemoveDeviceDelegate(string name);

        /// <summary>
        /// Constructor initialises DeviceComm and adds MQTT handler for USB data
        /// </summary>
        public UsbForm() {
            InitializeComponent();

            ImageList il;

            // Picks the image list by DPI: below 144 uses 16 px, below 192 uses 24 px, below 288
            // uses 32 px, otherwise 48 px. At 120 DPI the 16 px list is chosen, and at 168 the 24
            // px one.
            if (Utils.Dpi(this) < 144) {
                il = usbImages_16;
            } else if (Utils.Dpi(this) < 192) {
                il = usbImages_24;
            } else if (Utils.Dpi(this) < 288) {
                il = usbImages_32;
            } else {
                il = usbImages_48;
            }

            usbTree.ImageList = il;
            
            // Key 0 is the fallback entry for any type code not in the table.
            if(UsbTypes.Count == 0) {
                // create instance list
                UsbTypes.Add((byte)UsbType.KNOWN, new UsbTypeData("Unknown", il.Images.IndexOfKey("Unknown"), UsbType.UNKNOWN));
                UsbTypes.Add((byte)1, new UsbTypeData("Hub", il.Images.IndexOfKey("Hub"), UsbType.KNOWN, true));
                UsbTypes.Add((byte)2, new UsbTypeData("Serial Adapter", il.Images.IndexOfKey("Serial"), UsbType.KNOWN));
                UsbTypes.Add((byte)3, new UsbTypeData("Mass Storage Device", il.Images.IndexOfKey("Storage device"), UsbType.KNOWN));
                UsbTypes.Add((byte)4, new UsbTypeData("Ethernet Adapter", il.Images.IndexOfKey("Ethernet"), UsbType.KNOWN));
                UsbTypes.Add((byte)5, new UsbTypeData("WLAN", il.Images.IndexOfKey("WLAN"), UsbType.KNOWN));
                UsbTypes.Add((byte)6, new UsbTypeData("Bluetooth", il.Images.IndexOfKey("BT"), UsbType.KNOWN));
                UsbTypes.Add((byte)7, new UsbTypeData("Camera", il.Images.IndexOfKey("Camera"), UsbType.KNOWN));
                UsbTypes.Add((byte)8, new UsbTypeData("Display", il.Images.IndexOfKey("Display"), UsbType.KNOWN));
                UsbTypes.Add((byte)9, new UsbTypeData("", il.Images.IndexOfKey("Dummy"), UsbType.DUMMY));
            }

            IMG_IDX_ROOT_ON = il.Images.IndexOfKey("Root");
            IMG_IDX_ROOT_OFF = il.Images.IndexOfKey("RootOff");
            IMG_IDX_UNKNOWN = il.Images.IndexOfKey("Unknown");

            comm = DeviceComm.Instance;
            comm.ConnectedChanged += ConnectionChanged;
            comm.DeviceConnectedChanged += DeviceConnectionChanged;

            // Routes every message on the /USB topic to UsbHandler.
            comm.RegisterModule(TOPIC_USB, UsbHandler, null);

            logger = Log.Instance;
            // Registered under the same name that AddLog uses as the entry prefix.
            logger.AddLogHandler(NAME, logControl1.Log);
            logCollapse.Collapsed = true;
        }

        public override void Shutdown() {
            base.Shutdown();

            sendUpdateEvent.Set();
        }

        /// <summary>
        /// Updates the connected status control when status changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConnectionChanged(object sender, EventArgs e) {
            // Events can still arrive after the form is disposed, and touching the form then would
            // throw.
            if (IsDisposed) {
                return;
            }

            UpdateConnected();
        }
        
        /// <summary>
        /// Updates the connected status control when status changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceConnectionChanged(object sender, EventArgs e) {
            if (IsDisposed) {
                return;
            }

            UpdateConnected();
        }
        
        /// <summary>
        /// Handle connected state of manipulation
        /// </summary>
        private void UpdateConnected() {
            if (IsDisposed) {
                return;
            }

            // While connected, monitoring mode is requested again. On disconnect the port data is
            // dropped, and UpdateInfo, queued to the UI thread, shows the 'No USB ports available'
            // node.
            if (DeviceComm.Instance.DeviceConnected) {
                SetEnabled(Ports > 0);
                UpdateMon();
            } else {
                Ports = 0;
                RootNodes = new Dictionary<int, TreeNode>();

                /* Make tree GUI calls from GUI thread */
                this.BeginInvoke((Action)(() => {
                    UpdateInfo();
                }));
            }
        }

        protected override void LogEnableUpdate() {
            logControl1.LogEnabled = LogEnabled;
        }

        /// <summary>
        /// Fills the tree with the root port nodes
        /// </summary>
        private void UpdateInfo() {
            // Touches tree controls, so callers queue it on the UI thread with BeginInvoke.
            usbTree.Nodes.Clear();

            foreach (TreeNode n in RootNodes.Values) {
                usbTree.Nodes.Add(n);
            }

            if (Ports == 0) {
                usbTree.Nodes.Add(new TreeNode("No USB ports available", IMG_IDX_UNKNOWN, IMG_IDX_UNKNOWN));
            }

            SetEnabled(Ports > 0);
        }

        /// <summary>
        /// Send the request to enable or disable monitoring
        /// </summary>
        /// <param name="enable"></param>
        private void SendMode(bool enable) {
            // The message is MSG_MODE followed by 1 to enable or 0 to disable monitoring; nothing
            // is sent while no device is connected.
            if (DeviceComm.Instance.DeviceConnected) {
                byte[] buffer = new byte[3];
                buffer[0] = (byte)UsbCommands.MSG_MODE;
                buffer[1] = (byte)(enable ? 1 : 0);

                DeviceComm.Instance.SendData(TOPIC_USB, buffer);
            }
        }

        /// <summary>
        /// Adds a UsbDevice to the virtual path starting at parent with the name at the node level
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <param name="dev"></param>
        private void AddDevice(TreeNode parent, string name, UsbDevice dev) {
            TreeNode tn;
            UsbTypeData td;

            // set unknown devices to unknown type
            td = UsbTypes[0];

            if (UsbTypes.ContainsKey(dev.DevType)) {
                td = UsbTypes[dev.DevType];
            }

            // The node key is the path segment, so the ContainsKey lookups in UpdateDevice and
            // RemoveDevice find it. The display text is set separately below.
            tn = new TreeNode(name, td.ImageId, td.ImageId);
            tn.Name = name;
            tn.Tag = dev;

            // For VID 0x1234, PID 0x0001 and product 'Receiver' this gives '[1234:0001] Receiver'.
            string defTxt = string.Format("[{0:X4}:{1:X4}] {2}", dev.Vid, dev.Pid, dev.Prod);

            // Hubs leave out the ID value; other known types show it, as in 'Camera, ID: 2
            // [1234:0001] ...'.
            if (td.Type == UsbType.KNOWN) {
                if (td.IsHub) {
                    tn.Text = string.Format("{0} ", td.Name) + defTxt;
                } else {
                    tn.Text = string.Format("{0}, ID: {1} ", td.Name, dev.Value) + defTxt;
                }
            } else if (td.Type == UsbType.DUMMY) {
                tn.Text = "";
            } else {
                tn.Text = string.Format("{0} ", td.Name) + defTxt;
            }

            // An existing node with the same key, such as a placeholder made earlier for this
            // level, is updated in place so its child devices stay attached.
            if (parent.Nodes.ContainsKey(name)) {
                /* update previous entry, keep its children */
                TreeNode old = parent.Nodes[name];
                old.Text = tn.Text;
                old.ImageIndex = tn.ImageIndex;
                old.SelectedImageIndex = tn.SelectedImageIndex;
                old.Tag = tn.Tag;
                old.EnsureVisible();
                return;
            }

            parent.Nodes.Add(tn);
            // EnsureVisible expands the ancestors and scrolls, so the new or updated device is
            // shown.
            tn.EnsureVisible();
        }

        private void UpdateDevice(UsbDevice dev) {
            // Called from UsbHandler, possibly off the UI thread. Invoke blocks until the tree
            // change has run on the UI thread.
            if (InvokeRequired) {
                Invoke(new UpdateDeviceDelegate(UpdateDevice), dev);
                return;
            }

            string name;
            name = dev.Name;

            if(!name.StartsWith("usb")) {
                return;
            }

            int port;
            // Only the one character after 'usb' is parsed as the one-based port number, which is
            // then made zero-based: 'usb2/1.3' gives index 1, i.e. Port-2. A path for a port not
            // in RootNodes is dropped.
            if(!int.TryParse(name.Substring(3, 1), out port)) {
                return;
            }
            port--;

            if (RootNodes.ContainsKey(port)) {
                // Every segment but the last is an intermediate level under the root node. For
                // 'usb2/1.3' the segments are usb2, 1 and 3. Missing levels get placeholders with
                // paths 'usb2' and 'usb2/1', then the device itself is added as node '3'.
                string[] names = name.Split(split_vals);
                TreeNode n = RootNodes[port];

                for (int i = 0; i < names.Length - 1; i++) { // names are the nodes in the path so add the node names as many times as needed
                    if (!n.Nodes.ContainsKey(names[i])) {
                        string path;

                        // Finds the end of segment i by stepping over i+1 separators. For i = 1 in
                        // 'usb2/1.3' it finds '/' at index 4, then '.' at index 6, giving
                        // 'usb2/1'.
                        int idx = 0;
                        for (int j = 0; j <= i; j++) {
                            idx = name.IndexOfAny(split_vals, idx + 1);
                        }
                        path = name.Substring(0, idx);
                        AddDevice(n, names[i], UsbDevice.CreateDummy(path));
                    }
                    n = n.Nodes[names[i]];
                }

                AddDevice(n, names[names.Length - 1], dev);
            }
        }

        private void RemoveDevice(string name) {
            // Moved to the UI thread the same way as UpdateDevice.
            if (InvokeRequired) {
                Invoke(new RemoveDeviceDelegate(RemoveDevice), name);
                return;
            }

            if(!name.StartsWith("usb")) {
                return;
            }

            int port;
            if (!int.TryParse(name.Substring(3, 1), out port)) {
                return;
            }
            port--;

            if (RootNodes.ContainsKey(port)) {
                string[] names = name.Split(split_vals);
                TreeNode n = RootNodes[port];

                // Unlike UpdateDevice, the walk includes the last segment. Removing the found node
                // also removes every device below it.
                for (int i = 0; i < names.Length; i++) {
                    if (!n.Nodes.ContainsKey(names[i])) {
                        // device wanted to be removed does not exist
                        return;
                    }
                    n = n.Nodes[names[i]];
                }

                n.Remove();
            }
        }

        /// <summary>
        /// Sets a green status when at least one root port is powered and none otherwise.
        /// UsbHandler queues it on the UI thread.
        /// </summary>
        private void updatePowerStatus() {
            for (int i = 0; i < Ports; i++) {
                if (RootNodes.ContainsKey(i)) {
                    UsbRootnode rn = RootNodes[i].Tag as UsbRootnode;
                    if(rn != null && rn.Power) {
                        ModuleStatus = ModuleStatusEnum.Green;
                        return;
                    }
                }
            }

            ModuleStatus = ModuleStatusEnum.None;
        }

        private void AddLog(string msg) {
            // Entries are built only while logging is enabled for the control.
            if (logControl1.LogEnabled) {
                Log.LogEntry le = new Log.LogEntry();
                le.Message = msg;
                le.Prefix = NAME;
                le.Time = DateTime.Now;
                logger.Add(le);
            }
        }

        /// <summary>
        /// MQTT handler. Processes port information, port power state and device add and remove messages.
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="data"></param>
        /// <param name="userdata"></param>
        private void UsbHandler(string topic, byte[] data, object userdata) {
            // Layout is one command byte followed by a command-specific payload. A truncated
            // payload ends in EndOfStreamException and the rest of the message is dropped;
            // anything applied before the failed read stays in effect.
            using (BinaryReader br = new BinaryReader(new MemoryStream(data))) {
                try {
                    byte type = br.ReadByte();
                    switch ((UsbCommands)type) {
                    case UsbCommands.MSG_PORT_PWR: {
                        byte bf;
                        // Bit i of the mask is the power state of port index i. For example, 0x05
                        // turns Port-1 and Port-3 on and all other ports off; the byte holds at
                        // most eight ports.
                        bf = br.ReadByte();
                        for (int i = 0; i < Ports; i++) {
                            if(RootNodes.ContainsKey(i)) {
                                object o;
                                o = RootNodes[i].Tag;

                                // rn is declared inside the loop, so each queued lambda updates
                                // its own root node's icon.
                                if(o is UsbRootnode) {
                                    UsbRootnode rn = o as UsbRootnode;

                                    rn.Power = (bf & (1 << i)) != 0;
                                    this.BeginInvoke((Action)(() => {
                                        int ii = rn.Power ? IMG_IDX_ROOT_ON : IMG_IDX_ROOT_OFF;
                                        rn.TreeNode.ImageIndex = ii;
                                        rn.TreeNode.SelectedImageIndex = ii;
                                    }));
                                }
                            }
                        }

                        // Queued after the per-port icon updates, so it runs on the UI thread
                        // after them.
                        this.BeginInvoke((Action)(() => {
                            updatePowerStatus();
                        }));

                        break;
                    }
                    case UsbCommands.MSG_INFO: {
                        byte bf;
                        // bf stays 0, so every new root port starts unpowered with the RootOff
                        // icon until a MSG_PORT_PWR message arrives.
                        bf = 0;
                        // Nodes are built in a new map and assigned to RootNodes in one step. The
                        // old device subtrees are discarded when UpdateInfo clears the tree.
                        Dictionary<int, TreeNode> nodes = new Dictionary<int, TreeNode>();
                        Ports = br.ReadByte();
                        for (int i = 0; i < Ports; i++) {
                            UsbRootnode rn = new UsbRootnode(i);
                            rn.Power = (bf & (1 << i)) != 0;

                            // Labels are one-based: port index 0 shows as 'Port-1'.
                            TreeNode n = new TreeNode("Port-" + (i + 1), IMG_IDX_ROOT_OFF, IMG_IDX_ROOT_OFF);

                            n.Tag = rn;
                            rn.TreeNode = n;

                            nodes.Add(i, n);
                        }
                        RootNodes = nodes;

                        /* Make tree GUI calls from GUI thread */
                        this.BeginInvoke((Action)(() => {
                            UpdateInfo();
                            updatePowerStatus();
                        }));

                        break;
                    }
                    case UsbCommands.MSG_DATA_UPD: {
                        UsbDevice device = new UsbDevice();

                        device.ReadData(br);
                        
                        // Logged on the handler's thread; UpdateDevice moves the tree work to the
                        // UI thread itself.
                        AddLog(string.Format("Device found: {0} type {1}, ID {2}", device.Name, device.DevType, device.Value));

                        UpdateDevice(device);

                        break;
                    }
                    case UsbCommands.MSG_DATA_DEL: {
                        string path;

                        // The payload is one path string in the same form as device names.
                        path = DeviceComm.ReadString(br);
                        
                        AddLog(string.Format("Device removed: {0}", path));

                        RemoveDevice(path);

                        break;
                    }
                    default:
                        break;
                    }
                } catch (EndOfStreamException) {
                    /* incomplete message, ignore */
                }
            }
        }
        

        private void usbTree_DoubleClick(object sender, EventArgs e) {
            TreeNode tn;
            tn = usbTree.SelectedNode;

            // Root port nodes carry a UsbRootnode tag and the 'no ports' node has none, so only
            // device and placeholder nodes show details.
            if (tn != null && tn.Tag is UsbDevice) {
                UsbDevice dev = (UsbDevice)tn.Tag;
                string msg;

                if(dev.UsbType.Type == UsbType.DUMMY) {
                    msg = string.Format("Path: {0}", dev.Name);
                } else {
                    msg = string.Format("Path: {0}\nType: {1}\nID: {2:X4}:{3:X4}\n", dev.Name, dev.UsbType.Name, dev.Vid, dev.Pid);
                    msg += string.Format("Manufacturer: {0}\nProduct: {1}\nSerial number: {2}\nVersion: {3}", dev.Man, dev.Prod, dev.Serial, dev.Ver);
                }

                MessageBox.Show(msg);
            }
        }

        private void usbTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e) {
            // Collapsing is always cancelled so the whole tree stays expanded; the designer also
            // hides the plus/minus buttons.
            e.Cancel = true;
        }

        private void UpdateMon() {
            if (comm.DeviceConnected) {
                // Monitoring is requested while the form is visible or KeepMonitor is set, and
                // switched off otherwise.
                SendMode(Visible || KeepMonitor);
            }
        }

        private void UsbForm_VisibleChanged(object sender, EventArgs e) {
            UpdateMon();
        }

        protected override void MonitorUpdate() {
            UpdateMon();
        }

        public override void SaveLayout(LayoutData layout) {
            base.SaveLayout(layout);

            // Stored as 'True' or 'False' and read back by LoadLayout through GetBool.
            layout.config["log.collapsed"] = logCollapse.Collapsed.ToString();
            logControl1.SaveLayout(layout);
        }

        public override void LoadLayout(LayoutData layout) {
            // If the key is missing or not a bool, the collapsed default set in the constructor is
            // kept.
            if (layout.GetBool("log.collapsed", out bool bb)) {
                logCollapse.Collapsed = bb;
            }
            logControl1.LoadLayout(layout);

            base.LoadLayout(layout);
        }

        private void logCollapse_FlexibleChanged(object sender, EventArgs e) {
            TableCollapseButton tb = (TableCollapseButton)sender;
            // Resizes the form when the log section is collapsed or expanded.
            tb.UpdateFormHeight(this, tableLayoutPanel1, e);
        }
    }
}
