/*
 * Keeps the desktop side of the device's network interfaces in step with the device. NetComm
 * listens on the "/NET" topic for port lists, port removals and batched port status. It creates
 * one NetIface per new port name and adds that interface's form to the main window's Network
 * group. Each NetIface then handles its own "/NET/<name>" topic, where it decodes features,
 * interface data and WLAN scan results, raises change events and optionally logs. It sends its
 * mode and state flags back to the device whenever the device is connected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Text;
using System.Windows.Forms;

namespace Main {
    class NetComm {
        private static readonly string TOPIC_NET = "/NET";
        private readonly Data.DeviceComm comm;

        /// <summary>
        /// Keyed by the raw device port name, not by the display name. Entries are added by message
        /// types 1 and 3 and removed only by type 2.
        /// </summary>
        private Dictionary<string, NetIface> ports = new Dictionary<string, NetIface>();
        public NetComm() {
            comm = Data.DeviceComm.Instance;
            // Registered with null userdata; NetHandler never reads its userdata argument.
            comm.RegisterModule(TOPIC_NET, NetHandler, null);
        }
        /// <summary>
        /// The first byte selects the message type, and unknown types are ignored. A port list
        /// (type 1) only adds names it has not seen. Ports missing from a later list are kept until
        /// a type 2 removal arrives for them.
        /// </summary>
        private void NetHandler(string topic, byte[] data, object userdata) {
            using (BinaryReader br = new BinaryReader(new MemoryStream(data))) {
                try {
                    switch (br.ReadByte()) {
                        case 1: // List of ports
                            // The count is a single byte, so one message can carry at most 255
                            // ports.
                            int count = br.ReadByte();
                            List<NetIface> added = new List<NetIface>();
                            for (int i = 0; i < count; i++) {
                                string name = Data.DeviceComm.ReadString(br);
                                NetIface nif;
                                if (ports.ContainsKey(name)) {
                                    nif = ports[name];
                                } else {
                                    nif = new NetIface(name);
                                    ports.Add(name, nif);
                                    added.Add(nif);
                                    // The NetIface constructor has already built Form on the UI
                                    // thread, so ShowName, Description and Form are all set when
                                    // the module is added.
                                    Properties.MainForm.Instance.AddModule(Controls.Containers.GroupType.Network,
                                        nif.ShowName, null, nif.Description, nif.Form);
                                }
                            }
                            break;
                        case 2: // Port removed
                            // A removal for an unknown name is ignored. Unload detaches the port
                            // from DeviceComm before its form is taken out of the main window.
                            string delName = Data.DeviceComm.ReadString(br);
                            if (ports.ContainsKey(delName)) {
                                NetIface nifd = ports[delName];
                                ports.Remove(delName);
                                nifd.Unload();
                                Properties.MainForm.Instance.DeleteModule(nifd.ShowName, nifd.Form);
                            }
                            break;
                        // Each entry is a name followed by a fixed 5-byte chunk, which is passed
                        // to the port's own handler as if it had arrived on "/NET/<name>". Five
                        // bytes fit a MSG_INFO payload exactly: one command byte plus a 32-bit
                        // feature word.
                        case 3: // PortStatus
                            int count2 = br.ReadByte();
                            List<NetIface> added2 = new List<NetIface>();
                            for (int i = 0; i < count2; i++) {
                                string name = Data.DeviceComm.ReadString(br);
                                NetIface nif;
                                if (ports.ContainsKey(name)) {
                                    nif = ports[name];
                                } else {
                                    nif = new NetIface(name);
                                    ports.Add(name, nif);
                                    added2.Add(nif);
                                    Properties.MainForm.Instance.AddModule(Controls.Containers.GroupType.Network,
                                        nif.ShowName, null, nif.Description, nif.Form);
                                }
                                // BinaryReader.ReadBytes returns fewer than 5 bytes, without
                                // throwing, if the stream ends early.
                                byte[] itemData = br.ReadBytes(5);
                                nif.PortHandler(topic + "/" + name, itemData, nif);
                            }
                            break;
                        default:
                            break;
                    }
                } catch (EndOfStreamException) {
                    return;
                }
            }
        }

        #region flag definitions
        /// <summary>
        /// Device status bits; StatusToStr lists them as Present, Open, Link and Address.
        /// </summary>
        [Flags]
        public enum IfaceStatus : uint {
            NET_STAT_OPEN = 0x00000001,
            NET_STAT_IFACE = 0x00000002,
            NET_STAT_LINK = 0x00000004,
            NET_STAT_ADDR = 0x00000008,
        }
        [Flags]
        public enum IfaceMode : uint {
            IFACE_MODE_MONITOR = 0x00000001,
            IFACE_MODE_VIRTUAL = 0x00000002,
        }
        [Flags]
        public enum IfaceFeatures : uint {
            IFACE_FLAG_ONBOARD = 0x00000001,
            IFACE_FLAG_EXTERNAL = 0x00000002,
            /// <summary>
            /// Combined mask: an interface counts as available when it is either onboard or
            /// external.
            /// </summary>
            IFACE_FLAG_AWAILABLE = (IFACE_FLAG_ONBOARD | IFACE_FLAG_EXTERNAL),
            IFACE_FLAG_NAT_GW = 0x00000100,
            IFACE_FLAG_NAT_FWD = 0x00000200,
            /// <summary>
            /// Mask covering both NAT roles.
            /// </summary>
            IFACE_FLAG_NAT_MASK = IFACE_FLAG_NAT_GW | IFACE_FLAG_NAT_FWD,
            IFACE_FLAG_DHCP = 0x00000400,
            /// <summary>
            /// These feature bits decide which optional parts NetInfo.ToString(IfaceFeatures)
            /// prints.
            /// </summary>
            IFACE_FLAG_MAC = 0x00000800,
            IFACE_FLAG_SSID = 0x00001000,
        }
        [Flags]
        public enum IfaceState : byte {
            IFACE_FLAG_NONE = 0,
            IFACE_STATE_DISCONNECT = 0x01,
        }
        [Flags]
        public enum IPFlags : ushort {
            IFACE_IP_DHCP = 0x0001, // Configure IP by DHCP protocol
            IFACE_IP_DNS = 0x0002, // Configure DNS by DHCP protocol
        }
        public enum DhcpType : byte {
            IFACE_DHCP_DYNAMIC = 1, // Allow only PC as client
            IFACE_DHCP_STATIC = 2, // Send static IP by DHCP server
        }
        #endregion

        /// <summary>
        /// Returns "Not available" when neither the onboard nor the external bit is set. Otherwise
        /// it lists NAT and DHCP roles in a fixed order. For example, 0x0501 (onboard, NAT gateway,
        /// DHCP) gives "NAT Gateway, DHCP server". An available interface with no such role gives
        /// an empty string. The MAC and SSID bits are never listed.
        /// </summary>
        private static string IfaceFeaturesToString(IfaceFeatures feat) {
            string str = "";
            if ((feat & IfaceFeatures.IFACE_FLAG_AWAILABLE) == 0) {
                return "Not available";
            }
            if (feat.HasFlag(IfaceFeatures.IFACE_FLAG_NAT_GW)) {
                if (str.Length > 0) {
                    str += ", ";
                }
                str += "NAT Gateway";
            }
            if (feat.HasFlag(IfaceFeatures.IFACE_FLAG_NAT_FWD)) {
                if (str.Length > 0) {
                    str += ", ";
                }
                str += "NAT Forward";
            }
            if (feat.HasFlag(IfaceFeatures.IFACE_FLAG_DHCP)) {
                if (str.Length > 0) {
                    str += ", ";
                }
                str += "DHCP server";
            }
            return str;
        }

        /// <summary>
        /// Joins the set bits in a fixed order, whatever their bit order. For example, 0x06 gives
        /// "Present, Link", and 0 gives "Off".
        /// </summary>
        private static string StatusToStr(IfaceStatus st) {
            string str = "";
            if (st.HasFlag(IfaceStatus.NET_STAT_IFACE)) {
                if (str.Length > 0) {
                    str += ", ";
                }
                str += "Present";
            }
            if (st.HasFlag(IfaceStatus.NET_STAT_OPEN)) {
                if (str.Length > 0) {
                    str += ", ";
                }
                str += "Open";
            }
            if (st.HasFlag(IfaceStatus.NET_STAT_LINK)) {
                if (str.Length > 0) {
                    str += ", ";
                }
                str += "Link";
            }
            if (st.HasFlag(IfaceStatus.NET_STAT_ADDR)) {
                if (str.Length > 0) {
                    str += ", ";
                }
                str += "Address";
            }
            if (str.Length == 0) {
                str = "Off";
            }
            return str;
        }

        /// <summary>
        /// Settings of the device's DHCP server for an interface, filled by ReadDhcp from an
        /// MSG_DATA message.
        /// </summary>
        public class DhcpInfo {
            public bool Enable;
            public byte Type;
            public ushort Time;
            public IPAddress First;
            public IPAddress Last;
            public IPAddress Subnet;
            public IPAddress Gateway;
            public IPAddress[] DNS = new IPAddress[2];

            /// <summary>
            /// Consumes 28 bytes: a boolean byte, a type byte, a 16-bit time, then six 4-byte IPv4
            /// addresses in the order first, last, subnet, gateway and two DNS servers.
            /// </summary>
            public void ReadDhcp(BinaryReader br) {
                Enable = br.ReadBoolean();
                Type = br.ReadByte();
                Time = br.ReadUInt16();
                First = new IPAddress(br.ReadBytes(4));
                Last = new IPAddress(br.ReadBytes(4));
                Subnet = new IPAddress(br.ReadBytes(4));
                Gateway = new IPAddress(br.ReadBytes(4));
                DNS[0] = new IPAddress(br.ReadBytes(4));
                DNS[1] = new IPAddress(br.ReadBytes(4));
            }
            /// <summary>
            /// Shows only whether the server is enabled.
            /// </summary>
            public override string ToString() {
                return Enable ? "Enabled" : "Disabled";
            }
        }

        /// <summary>
        /// IP configuration of an interface, filled by ReadIp from an MSG_DATA message.
        /// </summary>
        public class IpInfo {
            public IPFlags Flags;
            public IPAddress Address;
            public IPAddress Subnet;
            public IPAddress Gateway;
            public IPAddress Dhcp;
            public IPAddress[] DNS = new IPAddress[2];
            /// <summary>
            /// Consumes 26 bytes: 16-bit flags, then six 4-byte IPv4 addresses.
            /// </summary>
            public void ReadIp(BinaryReader br) {
                Flags = (IPFlags)br.ReadUInt16();
                Address = new IPAddress(br.ReadBytes(4));
                Subnet = new IPAddress(br.ReadBytes(4));
                Gateway = new IPAddress(br.ReadBytes(4));
                Dhcp = new IPAddress(br.ReadBytes(4));
                DNS[0] = new IPAddress(br.ReadBytes(4));
                DNS[1] = new IPAddress(br.ReadBytes(4));
            }
            public override string ToString() {
                return string.Format("{0}", Address.ToString());
            }
            /// <summary>
            /// With Flags = 1 (DHCP only), the result looks like "IP(DHCP): a, Sub: s, GW: g,
            /// DNS(static): d1, d2". DNS is marked static whenever the IFACE_IP_DNS bit is clear.
            /// </summary>
            public string ToLongString() {
                string s = "IP";
                if (Flags.HasFlag(IPFlags.IFACE_IP_DHCP)) {
                    s += "(DHCP)";
                } else {
                    s += "(static)";
                }
                s += ": " + Address.ToString();
                s += string.Format(", Sub: {0}, GW: {1}", Subnet.ToString(), Gateway.ToString());
                s += ", DNS";
                if (!Flags.HasFlag(IPFlags.IFACE_IP_DNS)) {
                    s += "(static)";
                }
                s += ": " + DNS[0].ToString() + ", " + DNS[1].ToString();
                return s;
            }
        }

        /// <summary>
        /// Latest decoded MSG_DATA contents for an interface. The same instance is overwritten
        /// field by field on each message. Valid stays false until the first MSG_DATA is decoded.
        /// </summary>
        public class NetInfo {
            public bool Valid;
            public uint Flags;
            public IfaceStatus Status;
            public uint Value;
            public byte[] Mac;
            public bool NatFwd;
            public bool NatGw;
            public DhcpInfo DhcpServer { get; private set; }
            public IpInfo Ip { get; private set; }
            public string SSID;

            public NetInfo() {
                Ip = new IpInfo();
                DhcpServer = new DhcpInfo();
            }
            public override string ToString() {
                // The format uses only indices 1, 3, 4 and 5, so Flags (index 0) and Value (index
                // 2) are passed but never printed.
                return string.Format("{1}, MAC: {3}, DHCP: {4}, IP: {5}",
                    Flags, StatusToStr(Status), Value, BitConverter.ToString(Mac), DhcpServer.ToString(), Ip.ToString());
            }
            /// <summary>
            /// Status and IP are always printed. MAC and the DHCP server are added only when the
            /// matching feature bit is set.
            /// </summary>
            public string ToString(IfaceFeatures features) {
                string str = StatusToStr(Status);
                str += ", " + Ip.ToLongString();
                if (features.HasFlag(IfaceFeatures.IFACE_FLAG_MAC)) {
                    str += ", MAC: " + BitConverter.ToString(Mac);
                }
                if (features.HasFlag(IfaceFeatures.IFACE_FLAG_DHCP)) {
                    str += ", DHCP Server: " + DhcpServer.ToString();
                }
                return str;
            }
        }

        /// <summary>
        /// One access point from a WLAN scan. Freq is in MHz, as FreqString divides it by 1000 to
        /// show GHz.
        /// </summary>
        public class WLanData {
            public byte[] Mac;
            public uint Freq { get; set; }
            public int Signal { get; set; }
            public string SSID { get; set; }
            public int Channel { get; private set; }

            public string FreqString {
                get {
                    if (Channel < 1) {
                        // Division by 1000.0 gives a fraction, formatted with the current culture.
                        // For example, 5180 MHz gives "5.18 GHz" and no channel.
                        return string.Format("{0} GHz", Freq / 1000.0);
                    } else {
                        return string.Format("{0} GHz (Ch {1})", Freq / 1000.0, Channel);
                    }
                }
            }
            public string SignalString {
                get {
                    return string.Format("{0} dB", Signal);
                }
            }
            public string MacString {
                get {
                    return BitConverter.ToString(Mac);
                }
            }
            public string ChannelStr {
                get {
                    return Channel > 0 ? string.Format("{0}", Channel) : "";
                }
            }
            /// <summary>
            /// Reads a 6-byte MAC, a 32-bit frequency, a signed 32-bit signal value and a
            /// length-prefixed SSID. It then derives the channel from the frequency.
            /// </summary>
            public WLanData(BinaryReader br) {
                Mac = br.ReadBytes(6);
                Freq = br.ReadUInt32();
                Signal = br.ReadInt32();
                SSID = Data.DeviceComm.ReadString(br);
                switch (Freq) {
                    // The 2.4 GHz band: channels 1 to 13 sit at 2412 + 5 × (n − 1) MHz, so 2437
                    // MHz is channel 6. Channel 14 is the lone 2484 MHz case. Every other
                    // frequency gives −1, so ChannelStr is empty.
                    case 2412: Channel = 1; break;
                    case 2417: Channel = 2; break;
                    case 2422: Channel = 3; break;
                    case 2427: Channel = 4; break;
                    case 2432: Channel = 5; break;
                    case 2437: Channel = 6; break;
                    case 2442: Channel = 7; break;
                    case 2447: Channel = 8; break;
                    case 2452: Channel = 9; break;
                    case 2457: Channel = 10; break;
                    case 2462: Channel = 11; break;
                    case 2467: Channel = 12; break;
                    case 2472: Channel = 13; break;
                    case 2484: Channel = 14; break;
                    default: Channel = -1; break;
                }
            }
        }

        /// <summary>
        /// Client side of one device network port. It receives on "/NET/&lt;name&gt;", raises
        /// events for its form and sends mode and state changes back.
        /// </summary>
        public class NetIface {
            /// <summary>
            /// MSG_INFO, MSG_DATA and MSG_SCAN are decoded in PortHandler. MSG_MODE and MSG_STATE
            /// are only ever sent.
            /// </summary>
            public enum NetCommands : byte {
                MSG_INFO = 1,
                MSG_MODE = 2,
                MSG_DATA = 3,
                MSG_SCAN = 4,
                MSG_STATE = 5
            }

            public class PortConfig {

            }

            #region Parameters
            private string name;
            private string showName;
            private string desc;
            private NetForm form;
            private string topic;
            private string HelpTopicId;

            public string Name { get { return name; } }
            public string ShowName { get { return showName; } }
            public string Description { get { return desc; } }
            public NetForm Form { get { return form; } }
            public IfaceMode Mode { get; private set; }
            public IfaceState VirtState { get; private set; }
            public IfaceStatus Status { get; private set; }
            public NetInfo GetNetInfo { get; private set; }
            public WLanData[] WlanNetworks { get; private set; }
            public IfaceFeatures Features { get; private set; }
            #endregion

            #region Events
            public event Action StatusChanged;
            public event Action WlanChanged;
            public event Action FeaturesChanged;
            #endregion
            /// <summary>
            /// Sets display name, description and help topic from the raw port name. It returns the
            /// LAN index, or −1 for other ports; the constructor ignores this return value. "LAN2"
            /// gives "LAN 2". Since int.TryParse writes 0 on failure, "LANx" gives "LAN 0".
            /// Unmatched names keep the raw name for both texts and leave HelpTopicId unset.
            /// </summary>
            private int ParseName(string mName, out string name, out string desc) {
                if (mName.Equals("CELL")) {
                    name = "Cellular network";
                    desc = "Manage cellular network";
                    HelpTopicId = "210000";
                    return -1;
                } else if (mName.StartsWith("LAN")) {
                    int index = -1;
                    int.TryParse(mName.Substring(3), out index);
                    name = "LAN " + index.ToString();
                    desc = "Manage LAN interface " + index.ToString();
                    HelpTopicId = "220000";
                    return index;
                } else if (mName.Equals("WLAN")) {
                    name = "WLAN";
                    desc = "Manage Wireless LAN interface.";
                    HelpTopicId = "240000";
                    return -1;
                } else if (mName.Equals("WLAN-AP")) {
                    name = "Access Point";
                    desc = "Manage Wireless Access point";
                    HelpTopicId = "250000";
                    return -1;
                }
                name = mName;
                desc = mName;
                return -1;
            }
            /// <summary>
            /// The order matters. Control.Invoke runs InitForm synchronously on the UI thread, so
            /// Form exists before the topic is registered and before NetComm adds it to the main
            /// window.
            /// </summary>
            public NetIface(string name) {
                this.name = name;
                topic = NetComm.TOPIC_NET + "/" + name;
                showName = name;
                ParseName(name, out showName, out desc);
                GetNetInfo = new NetInfo();
                Properties.MainForm.Instance.Invoke(new Action(InitForm));
                Data.DeviceComm.Instance.RegisterModule(topic, PortHandler, this);
                Data.DeviceComm.Instance.DeviceConnectedChanged += DeviceConnectionChanged;
            }
            /// <summary>
            /// The form starts disabled. PortHandler enables it once an MSG_INFO reports the
            /// interface as available.
            /// </summary>
            private void InitForm() {
                form = new NetForm(this);
                form.TopicId = HelpTopicId;
                form.FormEnabled = false;
            }

            /// <summary>
            /// After every reconnect, the current local mode and state are pushed to the device.
            /// This happens even if nothing changed while disconnected.
            /// </summary>
            private void DeviceConnectionChanged(object sender, EventArgs e) {
                if (Data.DeviceComm.Instance.DeviceConnected) {
                    SendMode();
                    SendState();
                }
            }

            /// <summary>
            /// Rebuilds the same topic string the constructor registered. It also drops the
            /// connection handler, so a removed port no longer sends on reconnect.
            /// </summary>
            public void Unload() {
                Data.DeviceComm.Instance.UnregisterModule(NetComm.TOPIC_NET + "/" + name);
                Data.DeviceComm.Instance.DeviceConnectedChanged -= DeviceConnectionChanged;
            }

            #region Log
            public bool LogEnabled { get; set; }
            /// <summary>
            /// Entries are discarded unless LogEnabled has been set; it starts false.
            /// </summary>
            private void AddToLog(Data.Log.LogEntry le) {
                if (LogEnabled) {
                    Data.Log.Instance.Add(le);
                }
            }
            #endregion

            /// <summary>
            /// Called by DeviceComm for this port's topic, and by NetComm with 5-byte chunks from
            /// batched status messages. The topic and userdata arguments are not read.
            /// </summary>
            internal void PortHandler(string topic, byte[] data, object userdata) {
                using (BinaryReader br = new BinaryReader(new MemoryStream(data))) {
                    switch (br.ReadByte()) {
                        case (byte)NetCommands.MSG_INFO: // Port Features
                            Features = (IfaceFeatures)br.ReadUInt32();
                            // The form is only ever enabled here, never disabled, so a later
                            // report without the available bits leaves it enabled.
                            if ((Features & IfaceFeatures.IFACE_FLAG_AWAILABLE) != 0) {
                                form.SetEnabled(true);
                            }
                            FeaturesChanged?.Invoke();
                            Data.Log.LogEntry le = new Data.Log.LogEntry();
                            le.Message = "Interface features: " + IfaceFeaturesToString(Features);
                            le.Prefix = name;
                            le.Time = DateTime.Now;
                            AddToLog(le);
                            break;
                        case (byte)NetCommands.MSG_DATA:
                            // Layout after the command byte: flags, status and value as 32-bit
                            // words, a 6-byte MAC, two boolean bytes, 28 bytes of DHCP server data
                            // and 26 bytes of IP data. That makes 74 bytes, followed by the SSID
                            // string.
                            GetNetInfo.Flags = br.ReadUInt32();
                            GetNetInfo.Status = (IfaceStatus)br.ReadUInt32();
                            GetNetInfo.Value = br.ReadUInt32();
                            GetNetInfo.Mac = br.ReadBytes(6);
                            GetNetInfo.NatFwd = br.ReadBoolean();
                            GetNetInfo.NatGw = br.ReadBoolean();
                            GetNetInfo.DhcpServer.ReadDhcp(br);
                            GetNetInfo.Ip.ReadIp(br);
                            GetNetInfo.SSID = Data.DeviceComm.ReadString(br);
                            // Set only after every field has been read. StatusChanged then fires,
                            // and subscribers see the whole update.
                            GetNetInfo.Valid = true;
                            StatusChanged?.Invoke();
                            Data.Log.LogEntry le2 = new Data.Log.LogEntry();
                            le2.Message = "Status: " + GetNetInfo.ToString(Features);
                            le2.Prefix = name;
                            le2.Time = DateTime.Now;
                            AddToLog(le2);
                            break;
                        case (byte)NetCommands.MSG_SCAN:
                            // The scan count is a single byte, so at most 255 networks are read
                            // from one message.
                            int count = br.ReadByte();
                            WLanData[] scan = new WLanData[count];
                            for (int i = 0; i < count; i++) {
                                scan[i] = new WLanData(br);
                            }
                            // The array is replaced only after all entries are parsed. Subscribers
                            // to WlanChanged never see a partly filled list.
                            WlanNetworks = scan;
                            WlanChanged?.Invoke();
                            break;
                        default:
                            break;
                    }
                }
            }
            /// <summary>
            /// Sets or clears only the given bits, then sends the whole mode word at once. For
            /// example, with Mode = 2, SetMode(IFACE_MODE_MONITOR, true) makes it 3. On a
            /// little-endian machine, it is sent as bytes 02 03 00 00 00.
            /// </summary>
            public void SetMode(IfaceMode mode, bool state) {
                if (state) {
                    Mode |= mode;
                } else {
                    Mode &= ~mode;
                }
                SendMode();
            }
            private void SendMode() {
                // The message is skipped while the device is disconnected. DeviceConnectionChanged
                // resends the mode on the next connect.
                if (Data.DeviceComm.Instance.DeviceConnected) {
                    byte[] data = new byte[5];
                    data[0] = (byte)NetCommands.MSG_MODE;
                    BitConverter.GetBytes((uint)Mode).CopyTo(data, 1);
                    Data.DeviceComm.Instance.SendData(topic, data);
                }
            }
            /// <summary>
            /// Changes only the local flags. Unlike SetMode it sends nothing, so a caller must call
            /// SendState for the device to see the change.
            /// </summary>
            public void SetState(IfaceState flag, bool state) {
                if (state) {
                    VirtState |= flag;
                } else {
                    VirtState &= ~flag;
                }
            }
            /// <summary>
            /// Sends two bytes: the MSG_STATE command and the state flags. Nothing is sent while
            /// the device is disconnected.
            /// </summary>
            public void SendState() {
                if (Data.DeviceComm.Instance.DeviceConnected) {
                    byte[] data = new byte[2];
                    data[0] = (byte)NetCommands.MSG_STATE;
                    data[1] = (byte)VirtState;
                    Data.DeviceComm.Instance.SendData(topic, data);
                }
            }
        }
    }
}
