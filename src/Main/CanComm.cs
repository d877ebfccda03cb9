/*
 * Tracks the CAN bus ports that a connected device announces on the "/CAN" topic and gives each
 * one a management window. The outer handler reads port lists and removals from the device; it
 * creates, reconfigures or deletes CanPort objects and registers their forms with the main window.
 * Each CanPort then listens on its own sub-topic, where it turns status, configuration and data
 * frames into log entries for its form and detects gaps in packet sequence numbers. Mode and local
 * status set from the form are sent back to the device, and sent again whenever the device
 * reconnects.
 */
using Main.Controls.Containers;
using Main.Data;
using static Main.Data.Log;
using Main.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Main
{
    class CanComm
    {
        /// <summary>
        /// Root topic for port-list messages; each port's own topic is this value plus "/" and the
        /// port name.
        /// </summary>
        static readonly string TOPIC_CAN = "/CAN";
        readonly DeviceComm comm;
        /// <summary>
        /// Known ports keyed by the name the device sends; a name is added once and only removed by
        /// a command 2 message.
        /// </summary>
        Dictionary<string, CanPort> ports = new Dictionary<string, CanPort>();

        /// <summary>
        /// Subscribes CanHandler to the root topic at construction, so port announcements are only
        /// seen once an instance exists.
        /// </summary>
        public CanComm()
        {
            comm = DeviceComm.Instance;
            comm.RegisterModule(TOPIC_CAN, CanHandler, null);
        }

        /// <summary>
        /// Decodes one root-topic message: its first byte selects the command, and any other
        /// command value is ignored.
        /// </summary>
        void CanHandler(string topic, byte[] data, object userdata)
        {
            // Reading past the end of a short message throws EndOfStreamException, caught below;
            // ports handled before the cut-off stay created or reconfigured.
            using (BinaryReader br = new BinaryReader(new MemoryStream(data)))
            {
                try
                {
                    string name;
                    CanPort port;
                    int Length;
                    byte cmd = br.ReadByte();

                    switch (cmd)
                    {
                        // Port list: a count byte followed by that many names; a count of zero
                        // changes nothing.
                        case 1:
                            {
                                Length = br.ReadByte();

                                for (int i = 0; i < Length; i++)
                                {
                                    // Every announced port gets a fresh PortConfig with zero Baud
                                    // and Mode; its real values arrive later as a MSG_CONFIG on
                                    // the port's own topic.
                                    CanPort.PortConfig cfg = new CanPort.PortConfig();
                                    name = DeviceComm.ReadString(br);

                                    // A name that is already known is reconfigured in place, so a
                                    // repeated announcement never adds a second form for that
                                    // port.
                                    if (ports.ContainsKey(name))
                                    {
                                        port = ports[name];
                                        port.Reconfigure(cfg);
                                    }
                                    else
                                    {
                                        port = new CanPort(name, cfg);
                                        ports.Add(name, port);
                                        MainForm.Instance.AddModule(GroupType.Communication, name, null, string.Format("Manage CAN bus interface {0}", name), port.Form);
                                    }
                                }
                            }
                            break;
                        // Port removal: the entry leaves the dictionary before Unload and the form
                        // deletion, and an unknown name is ignored.
                        case 2:
                            name = DeviceComm.ReadString(br);
                            if (ports.ContainsKey(name))
                            {
                                port = ports[name];
                                ports.Remove(name);
                                port.Unload();
                                MainForm.Instance.DeleteModule(name, port.Form);
                            }
                            break;
                        // Same as command 1, but each name is followed by a 32-bit flags word,
                        // decoded by SetFlags into an info log line.
                        case 3:
                            {
                                Length = br.ReadByte();

                                for (int i = 0; i < Length; i++)
                                {
                                    CanPort.PortConfig cfg = new CanPort.PortConfig();
                                    name = DeviceComm.ReadString(br);
                                    // The flags are read before the lookup so that the stream
                                    // stays in step even when the port already exists.
                                    uint flags = br.ReadUInt32();
                                    if (ports.ContainsKey(name))
                                    {
                                        port = ports[name];
                                        port.Reconfigure(cfg);
                                    }
                                    else
                                    {
                                        port = new CanPort(name, cfg);
                                        ports.Add(name, port);
                                        MainForm.Instance.AddModule(GroupType.Communication, name, null, string.Format("Manage CAN bus interface {0}", name), port.Form);
                                    }
                                    port.SetFlags(flags);
                                }
                            }
                            break;
                    }
                }
                catch (EndOfStreamException)
                {
                    // A truncated message is dropped without logging anything.
                    return;
                }
            }
        }

        /// <summary>
        /// One device CAN port: holds its config, the mode and status bits sent to the device, the
        /// status the device reports, and a bounded log that its form reads.
        /// </summary>
        public class CanPort
        {
            string name;
            CanForm form;
            string topic;
            /// <summary>
            /// Status bits set locally through SetStatus and sent to the device; separate from
            /// Status, which only changes when the device reports MSG_STAT.
            /// </summary>
            PortStatus LocalStatus;

            public string Name
            {
                get { return name; }
            }

            public CanForm Form
            {
                get { return form; }
            }

            public PortMode Mode { get; private set; }

            public PortStatus Status { get; private set; }

            public event Action StatusChanged;

            public PortConfig Config { get; private set; }

            public event Action ConfigChanged;

            public event Action LogChanged;

            /// <summary>
            /// Reading this property drains the log: it returns the buffered entries and clears
            /// them, so two readers would each get only part of the entries.
            /// </summary>
            public LogEntry[] Logger
            {
                get
                {
                    lock (logLock)
                    {
                        LogEntry[] entries = logger.ToArray();
                        logger.Clear();
                        return entries;
                    }
                }
            }

            public PortFlags Flags { get; private set; }

            /// <summary>
            /// Holds at most 100 entries between reads of Logger; access is guarded by logLock
            /// because entries are added from the device handler while the form reads them.
            /// </summary>
            List<LogEntry> logger = new List<LogEntry>();
            object logLock = new object();
            /// <summary>
            /// Last sequence number seen for received and sent data; -1 means none yet, so the
            /// first packet after construction or reconnect is never flagged as a loss.
            /// </summary>
            int rx_seq_no = -1;
            int tx_seq_no = -1;

            /// <summary>
            /// Builds the form on the UI thread through MainForm.Invoke before subscribing, so the
            /// handlers can rely on the form existing.
            /// </summary>
            public CanPort(string name, PortConfig cfg)
            {
                this.name = name;
                topic = TOPIC_CAN + "/" + name;
                Config = cfg;
                MainForm.Instance.Invoke(new Action(InitForm));
                DeviceComm.Instance.RegisterModule(topic, PortHandler, this);
                DeviceComm.Instance.DeviceConnectedChanged += DeviceConnectionChanged;
            }

            void InitForm()
            {
                form = new CanForm(this);
                form.FormEnabled = false;
                form.SetEnabled(true);
                LocalStatus = PortStatus.None;
            }

            /// <summary>
            /// Replaces the whole Config object, then tells the form to refresh from it.
            /// </summary>
            public void Reconfigure(PortConfig cfg)
            {
                Config = cfg;
                form.SetEnabled(true);
                form.Reconfigure();
            }

            /// <summary>
            /// On connect, clears both sequence counters and resends the current Mode and
            /// LocalStatus, since the device does not keep them across a disconnect; on disconnect
            /// nothing happens.
            /// </summary>
            void DeviceConnectionChanged(object sender, EventArgs e)
            {
                if (DeviceComm.Instance.DeviceConnected)
                {
                    rx_seq_no = -1;
                    tx_seq_no = -1;
                    SendMode();
                    SendStatus();
                }
            }

            /// <summary>
            /// Detaches from the port topic and the connection event; removing the form is left to
            /// the caller.
            /// </summary>
            public void Unload()
            {
                DeviceComm.Instance.UnregisterModule(TOPIC_CAN + "/" + name);
                DeviceComm.Instance.DeviceConnectedChanged -= DeviceConnectionChanged;
            }

            /// <summary>
            /// Appends one entry and trims the oldest ones down to 100; LogChanged is raised after
            /// the lock is released, so listeners can read Logger without blocking.
            /// </summary>
            void AddToLog(LogEntry le)
            {
                lock (logLock)
                {
                    logger.Add(le);
                    while (logger.Count > 100)
                        logger.RemoveAt(0);
                }
                LogChanged?.Invoke();
            }

            /// <summary>
            /// Turns a flags word into text. Example: 0x231 has the present bit, termination field
            /// 0x30 (System switch) and write field 0x200 (HW jumper).
            /// </summary>
            string FormatPortFlags(PortFlags flags)
            {
                PortFlags value;
                string term = "";
                string write = "";

                if (!flags.HasFlag(PortFlags.CAN_FLAG_PRESENT))
                    return "Not present";

                // The termination field is bits 4 to 7; an all-zero field equals
                // CAN_FLAG_TERM_OFF, so a present port without termination bits reads "Not
                // available".
                value = flags & PortFlags.CAN_FLAG_TERM_MASK;
                switch (value)
                {
                    case PortFlags.CAN_FLAG_TERM_HW:
                        term = "HW jumper";
                        break;
                    case PortFlags.CAN_FLAG_TERM_SW:
                        term = "System switch";
                        break;
                    case PortFlags.CAN_FLAG_TERM_ON:
                        term = "Always connected";
                        break;
                    case PortFlags.CAN_FLAG_TERM_OFF:
                        term = "Not available";
                        break;
                    default:
                        term = "Unknown";
                        break;
                }

                // The write-enable field is bits 8 to 11; a value outside the four listed cases
                // leaves the text empty rather than "Unknown".
                value = flags & PortFlags.CAN_FLAG_WRITE_MASK;
                switch (value)
                {
                    case PortFlags.CAN_FLAG_WRITE_HW:
                        write = "HW jumper";
                        break;
                    case PortFlags.CAN_FLAG_WRITE_SW:
                        write = "System switch";
                        break;
                    case PortFlags.CAN_FLAG_WRITE_ON:
                        write = "Always enabled";
                        break;
                    case PortFlags.CAN_FLAG_WRITE_OFF:
                        write = "Always disabled";
                        break;
                }

                return "Termination: " + term + ", Write Enable: " + write;
            }

            /// <summary>
            /// Stores the raw word as PortFlags and logs it; called both from the root-topic
            /// command 3 and from MSG_INFO on the port topic.
            /// </summary>
            internal void SetFlags(uint flags)
            {
                Flags = (PortFlags)flags;
                LogEntry le = new LogEntry();
                le.Message = "Info: " + FormatPortFlags(Flags);
                le.Prefix = name;
                le.Time = DateTime.Now;
                AddToLog(le);
            }

            /// <summary>
            /// Without the open bit the other bits are not described; otherwise each set bit adds a
            /// suffix, e.g. 0x09 gives "Open, Bus error".
            /// </summary>
            string FormatPortStatus(PortStatus status)
            {
                if (!status.HasFlag(PortStatus.CAN_STAT_OPEN))
                    return "Closed";

                string text = "Open";
                if (status.HasFlag(PortStatus.CAN_STAT_LOOP))
                    text += ", Loopback";
                if (status.HasFlag(PortStatus.CAN_STAT_MON))
                    text += ", Monitor";
                if (status.HasFlag(PortStatus.CAN_STAT_NORSP))
                    text += ", No response";
                if (status.HasFlag(PortStatus.CAN_STAT_BUSOFF))
                    text += ", Bus error";
                return text;
            }

            /// <summary>
            /// Decodes one message on this port's topic: a command byte, then a payload that
            /// depends on it.
            /// </summary>
            void PortHandler(string topic, byte[] data, object userdata)
            {
                using (BinaryReader br = new BinaryReader(new MemoryStream(data)))
                {
                    CanCommands cmd = (CanCommands)br.ReadByte();

                    switch (cmd)
                    {
                        case CanCommands.MSG_INFO:
                            SetFlags(br.ReadUInt32());
                            break;
                        case CanCommands.MSG_STAT:
                            {
                                // The device's status replaces Status entirely; LocalStatus is not
                                // touched.
                                Status = (PortStatus)br.ReadUInt32();
                                LogEntry le = new LogEntry();
                                le.Message = "Status: " + FormatPortStatus(Status);
                                le.Prefix = name;
                                le.Time = DateTime.Now;
                                AddToLog(le);
                                StatusChanged?.Invoke();
                            }
                            break;
                        case CanCommands.MSG_CONFIG:
                            {
                                // Writes into the current Config object rather than replacing it,
                                // so a later Reconfigure discards these values until the next
                                // MSG_CONFIG.
                                Config.Mode = br.ReadByte();
                                Config.Baud = br.ReadUInt32();
                                LogEntry le = new LogEntry();
                                le.Message = string.Format("Baud: {0}", Config.Baud);
                                le.Prefix = name;
                                le.Time = DateTime.Now;
                                AddToLog(le);
                                ConfigChanged?.Invoke();
                            }
                            break;
                        case CanCommands.MSG_DATA_RX:
                            {
                                // Received frame: length byte, 16-bit sequence number, then the
                                // payload; the logged length is capped at 16 bytes.
                                int len = br.ReadByte();
                                int seq = br.ReadUInt16();
                                if (len > 16)
                                    len = 16;
                                byte[] payload = br.ReadBytes(len);

                                LogEntry le = new LogEntry();
                                le.Message = string.Format("RX: {0} bytes: ", len) + BitConverter.ToString(payload);
                                le.Prefix = name;
                                le.Time = DateTime.Now;
                                le.Type = LogType.CAN;
                                le.Dir = LogDir.RX;
                                le.SetRawData(payload);

                                // Each frame must carry the previous number plus one, wrapping at
                                // 65536, so 65535 followed by 0 is accepted while 3 followed by 5
                                // logs a loss entry ahead of the frame itself.
                                if (rx_seq_no >= 0 && (rx_seq_no + 1) % 65536 != seq)
                                {
                                    LogEntry err = new LogEntry();
                                    err.Dir = LogDir.RX;
                                    err.Prefix = name;
                                    err.Type = LogType.Error;
                                    err.Time = DateTime.Now;
                                    err.Message = "Lost received packets";
                                    AddToLog(err);
                                }
                                // The counter follows the number just received even after a gap,
                                // so one gap yields only one loss entry.
                                rx_seq_no = seq;
                                AddToLog(le);
                            }
                            break;
                        case CanCommands.MSG_DATA_TX:
                            {
                                int len = br.ReadByte();
                                int seq = br.ReadUInt16();
                                // Sent frames use the same layout as received ones, but their
                                // length is not capped before reading.
                                byte[] payload = br.ReadBytes(len);

                                LogEntry le = new LogEntry();
                                le.Message = string.Format("TX: {0} bytes: ", len) + BitConverter.ToString(payload);
                                le.Prefix = name;
                                le.Time = DateTime.Now;
                                le.Type = LogType.CAN;
                                le.Dir = LogDir.TX;
                                le.SetRawData(payload);

                                if (tx_seq_no >= 0 && (tx_seq_no + 1) % 65536 != seq)
                                {
                                    LogEntry err = new LogEntry();
                                    err.Dir = LogDir.TX;
                                    err.Prefix = name;
                                    err.Type = LogType.Error;
                                    err.Time = DateTime.Now;
                                    err.Message = "Lost sent packets";
                                    AddToLog(err);
                                }
                                tx_seq_no = seq;
                                AddToLog(le);
                            }
                            break;
                        // Device error codes are only written to the console, not to the port log.
                        case CanCommands.MSG_ERROR:
                            Console.WriteLine("Error: {0}", br.ReadByte());
                            break;
                        // Mode messages from the device are ignored; Mode changes only through
                        // SetMode.
                        case CanCommands.MSG_MODE:
                            break;
                    }
                }
            }

            /// <summary>
            /// Sets or clears the given bits and sends the new Mode at once.
            /// </summary>
            public void SetMode(PortMode mode, bool state)
            {
                if (state)
                    Mode |= mode;
                else
                    Mode &= ~mode;
                SendMode();
            }

            /// <summary>
            /// Replaces only the bits inside the mask: with Mode 0x21, mask 0x30 and state 0x10,
            /// the result is 0x11; state bits outside the mask are dropped.
            /// </summary>
            public void SetMode(PortMode mask, PortMode state)
            {
                Mode &= ~mask;
                Mode |= state & mask;
                SendMode();
            }

            /// <summary>
            /// Sends a 5-byte frame: the MSG_MODE command, then Mode as a 32-bit value in
            /// BitConverter's byte order; while disconnected nothing is sent and the value is sent
            /// on reconnect.
            /// </summary>
            void SendMode()
            {
                if (DeviceComm.Instance.DeviceConnected)
                {
                    byte[] msg = new byte[5];
                    msg[0] = (byte)CanCommands.MSG_MODE;
                    BitConverter.GetBytes((uint)Mode).CopyTo(msg, 1);
                    DeviceComm.Instance.SendData(topic, msg);
                }
            }

            /// <summary>
            /// Changes LocalStatus bits and sends them; the form sees the device's answer through
            /// Status and StatusChanged.
            /// </summary>
            public void SetStatus(PortStatus status, bool state)
            {
                if (state)
                    LocalStatus |= status;
                else
                    LocalStatus &= ~status;
                SendStatus();
            }

            void SendStatus()
            {
                if (DeviceComm.Instance.DeviceConnected)
                {
                    byte[] msg = new byte[5];
                    msg[0] = (byte)CanCommands.MSG_STAT;
                    BitConverter.GetBytes((uint)LocalStatus).CopyTo(msg, 1);
                    DeviceComm.Instance.SendData(topic, msg);
                }
            }

            /// <summary>
            /// Sends a frame for the device to inject only while the CAN_ENABLED_INST_RX mode bit
            /// is set; otherwise the call does nothing.
            /// </summary>
            public void SendPacket(byte[] data, byte len)
            {
                if (Mode.HasFlag(PortMode.CAN_ENABLED_INST_RX))
                {
                    // Frame layout: MSG_DATA_RX command, a length byte, then the payload, with no
                    // sequence number.
                    byte[] msg = new byte[2 + len];
                    msg[0] = (byte)CanCommands.MSG_DATA_RX;
                    msg[1] = len;
                    // data must be no longer than len, or CopyTo throws; a shorter array leaves
                    // the remaining bytes zero.
                    data.CopyTo(msg, 2);
                    DeviceComm.Instance.SendData(topic, msg);
                }
            }

            /// <summary>
            /// Mode and baud rate as reported by the device in MSG_CONFIG.
            /// </summary>
            public class PortConfig
            {
                public uint Baud;
                public byte Mode;
            }

            /// <summary>
            /// Command byte values used on the port topic in both directions.
            /// </summary>
            public enum CanCommands : byte
            {
                MSG_INFO = 1,
                MSG_STAT = 2,
                MSG_CONFIG = 3,
                MSG_DATA_RX = 4,
                MSG_DATA_TX = 5,
                MSG_MODE = 6,
                MSG_ERROR = 255,
            }

            /// <summary>
            /// Mode bits sent to the device; the MON and INST entries are combinations of the RX
            /// and TX bits.
            /// </summary>
            [Flags]
            public enum PortMode : uint
            {
                CAN_ENABLED_MON_RX = 1,
                CAN_ENABLED_MON_TX = 2,
                CAN_ENABLED_MON_STATUS = 4,
                CAN_ENABLED_MON = (CAN_ENABLED_MON_RX | CAN_ENABLED_MON_TX),
                CAN_ENABLED_INST_RX = 0x10,
                CAN_ENABLED_INST_TX = 0x20,
                CAN_ENABLED_INST = (CAN_ENABLED_INST_RX | CAN_ENABLED_INST_TX),
            }

            /// <summary>
            /// Status bits, shared by the device's MSG_STAT reports and LocalStatus.
            /// </summary>
            [Flags]
            public enum PortStatus : uint
            {
                None = 0,
                CAN_STAT_OPEN = 1 << 0,
                CAN_STAT_MON = 1 << 1,
                CAN_STAT_LOOP = 1 << 2,
                CAN_STAT_BUSOFF = 1 << 3,
                CAN_STAT_NORSP = 1 << 4,
            }

            /// <summary>
            /// Capability word: bit 0 marks the port present, and two 4-bit fields give termination
            /// and write-enable control.
            /// </summary>
            [Flags]
            public enum PortFlags : uint
            {
                CAN_FLAG_PRESENT = (1 << 0),
                /// <summary>
                /// The mask entries pick a field out of the word; the values inside a field are
                /// compared for equality, not tested with HasFlag.
                /// </summary>
                CAN_FLAG_TERM_MASK = (15 << 4),
                CAN_FLAG_TERM_OFF = (0 << 4),
                CAN_FLAG_TERM_ON = (1 << 4),
                CAN_FLAG_TERM_HW = (2 << 4),
                CAN_FLAG_TERM_SW = (3 << 4),
                CAN_FLAG_WRITE_MASK = (15 << 8),
                CAN_FLAG_WRITE_OFF = (0 << 8),
                CAN_FLAG_WRITE_ON = (1 << 8),
                CAN_FLAG_WRITE_HW = (2 << 8),
                CAN_FLAG_WRITE_SW = (3 << 8),
            }
        }
    }
}
