/*
 * Keeps a local SerPort object for each serial port the connected device reports, and turns the
 * device's messages on the /VCOM topic into UI modules and log entries. SerComm registers one
 * handler on the base topic. Its create, remove and dump commands add, update or drop entries in
 * the ports dictionary, along with the matching module in MainForm. Each SerPort registers its own
 * handler on the base topic plus its name, receives status, configuration and RX/TX data frames
 * there, and sends mode, signal and packet frames back on the same topic. Port mode is resent and
 * the packet sequence counters are reset whenever the device reconnects.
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

namespace Main {
    /// <summary>
    /// Dispatches port-level commands from the device. The constructor reads DeviceComm.Instance
    /// and registers SerHandler for TOPIC_SER.
    /// </summary>
    class SerComm {
        private static readonly string TOPIC_SER = "/VCOM";
        private readonly DeviceComm comm;
        /// <summary>
        /// Ports keyed by the name the device sends. A name is held at most once, so a repeated
        /// create or dump record reconfigures the existing port instead of adding a second one.
        /// </summary>
        private Dictionary<string, SerPort> ports = new Dictionary<string, SerPort>();
        public SerComm() {
            comm = DeviceComm.Instance;

            comm.RegisterModule(TOPIC_SER, SerHandler, null);
        }
        /// <summary>
        /// Each message starts with a one-byte command, and unknown commands are ignored. A message
        /// that ends early throws EndOfStreamException, which is caught below. The rest of that
        /// message is then dropped without any log entry, while ports already handled earlier in a
        /// dump keep their changes.
        /// </summary>
        private void SerHandler(string topic, byte[] data, object userdata) {
            using (var ms = new MemoryStream(data))
            using (var reader = new BinaryReader(ms)) {
                try {
                    byte cmd = reader.ReadByte();
                    switch (cmd) {
                        case 0x01: {    // PortCreate
                            string name;
                            uint flags, status;
                            SerPort.PortConfig cfg = new SerPort.PortConfig();

                            // Record layout after the command byte: a string name, then uint32
                            // flags, uint32 status and uint32 baud. After those come one byte each
                            // for data bits, parity and stop bits, and a boolean RS485 flag.
                            // BinaryReader reads the integers little-endian.
                            name = DeviceComm.ReadString(reader);
                            flags = reader.ReadUInt32();
                            status = reader.ReadUInt32();
                            cfg.Baud = reader.ReadUInt32();
                            cfg.Bits = reader.ReadByte();
                            cfg.Parity = reader.ReadByte();
                            cfg.Stopbit = reader.ReadByte();
                            cfg.RS485 = reader.ReadBoolean();

                            // A known name updates config, flags and status in place. A new name
                            // creates the port and adds a Communication module for it to the main
                            // form.
                            if (ports.ContainsKey(name)) {
                                var p = ports[name];
                                p.Reconfigure(cfg, (SerPort.PortFlags)flags, (SerPort.PortStatus)status);
                            } else {
                                var p = new SerPort(name, cfg, (SerPort.PortFlags)flags, (SerPort.PortStatus)status);
                                ports.Add(name, p);

                                MainForm.Instance.AddModule(GroupType.Communication, name, p.ShowName, "Manage serial port " + name, p.Form);
                            }
                        }
                        break;
                        case 0x02: {    // PortRemove
                            string name;

                            name = DeviceComm.ReadString(reader);

                            // Removing an unknown name does nothing. The entry leaves the
                            // dictionary before Unload drops its topic handler and connection
                            // subscription, and the form module is deleted last.
                            if (ports.ContainsKey(name)) {
                                var p = ports[name];
                                ports.Remove(name);
                                p.Unload();
                                MainForm.Instance.DeleteModule(name, p.Form);
                            }
                        }
                        break;
                        case 0x03: {    // Config dump
                            int i;
                            // The count is a single byte, so one dump carries at most 255 port
                            // records, each in the same layout as command 0x01.
                            byte ports_cnt = reader.ReadByte();

                            for (i = 0; i < ports_cnt; i++) {
                                string name;
                                uint flags, status;
                                SerPort.PortConfig cfg = new SerPort.PortConfig();

                                name = DeviceComm.ReadString(reader);
                                flags = reader.ReadUInt32();
                                status = reader.ReadUInt32();
                                cfg.Baud = reader.ReadUInt32();
                                cfg.Bits = reader.ReadByte();
                                cfg.Parity = reader.ReadByte();
                                cfg.Stopbit = reader.ReadByte();
                                cfg.RS485 = reader.ReadBoolean();

                                if (ports.ContainsKey(name)) {
                                    var p = ports[name];
                                    p.Reconfigure(cfg, (SerPort.PortFlags)flags, (SerPort.PortStatus)status);
                                } else {
                                    var p = new SerPort(name, cfg, (SerPort.PortFlags)flags, (SerPort.PortStatus)status);
                                    ports.Add(name, p);

                                    MainForm.Instance.AddModule(GroupType.Communication, name, p.ShowName, "Manage serial port " + name, p.Form);
                                }
                            }
                        }
                        break;
                    }
                } catch (EndOfStreamException) { }
            }
        }
        /// <summary>
        /// Mirrors one device serial port: it holds the port's mode, status, config and flags,
        /// feeds a bounded log, and exchanges frames on its own topic.
        /// </summary>
        public class SerPort {
            /// <summary>
            /// Only INST_RX and INST_CTRL are tested in this class. INST_RX gates SendPacket, and
            /// INST_CTRL switches SetSignal and status tracking over to LocalStatus. MON combines
            /// only MON_RX and MON_TX, while INST combines all three INST bits.
            /// </summary>
            [Flags]
            public enum PortMode : uint {
                MON_RX = 1,
                MON_TX = 2,
                MON_CTRL = 4,
                MON_STATUS = 8,
                MON = MON_RX | MON_TX,
                INST_RX = 0x10,
                INST_TX = 0x20,
                INST_CTRL = 0x40,
                INST = INST_RX | INST_TX | INST_CTRL,
            }
            /// <summary>
            /// HS_MASK covers both handshake bits, HWHS and SWHS. StatusToString reads it together
            /// with OPEN and the line bits.
            /// </summary>
            [Flags]
            public enum PortStatus : uint {
                None = 0,
                OPEN = 0x01,
                HWHS = 0x02,
                SWHS = 0x04,
                HS_MASK = 0x06,
                CTS = 0x08,
                DCD = 0x10,
                DSR = 0x20,
                DTR = 0x40,
                RTS = 0x80,
            }
            /// <summary>
            /// RS232 and RS485 feed the display name. RTSCTS and CTRL decide which line bits
            /// StatusToString prints.
            /// </summary>
            [Flags]
            public enum PortFlags : uint {
                RS232 = 0x01,
                RS485 = 0x02,
                RTSCTS = 0x04,
                CTRL = 0x08,
            }

            private string name;
            private string showName;
            private SerForm form;
            private string topic;
            /// <summary>
            /// Status this side presents while INST_CTRL is set. While that bit is clear, it copies
            /// every status the device reports, so turning INST_CTRL on starts from the last
            /// reported lines.
            /// </summary>
            private PortStatus LocalStatus;

            public string Name => name;
            public string ShowName => showName;
            public SerForm Form => form;

            /// <summary>
            /// Port mode
            /// </summary>
            public PortMode Mode { get; private set; }
            /// <summary>
            /// Port status
            /// </summary>
            public PortStatus Status { get; private set; }
            /// <summary>
            /// Port status changed event
            /// </summary>
            public event Action StatusChanged;
            /// <summary>
            /// Last port status
            /// </summary>
            protected PortStatus OldStatus { get; private set; }
            /// <summary>
            /// Parse text
            /// </summary>
            public bool ParseText { get; set; }
            /// <summary>
            /// Port configuration
            /// </summary>
            public PortConfig Config { get; private set; }
            /// <summary>
            /// Port configuration changed event
            /// </summary>
            public event Action ConfigChanged;
            /// <summary>
            /// Last port config
            /// </summary>
            protected PortConfig OldConfig { get; private set; }
            /// <summary>
            /// At most 100 entries are kept, and every access goes through logLock.
            /// </summary>
            private List<LogEntry> logger = new List<LogEntry>();
            private object logLock = new object();
            /// <summary>
            /// Port log entries collected since the last read
            /// </summary>
            public LogEntry[] Logger {
                // Reading drains the buffer, so each entry is returned once and an immediate
                // second read gets an empty array.
                get {
                    lock (logLock) {
                        var ret = logger.ToArray();
                        logger.Clear();
                        return ret;
                    }
                }
            }
            /// <summary>
            /// Port log changed event
            /// </summary>
            public event Action LogChanged;
            /// <summary>
            /// Port flags
            /// </summary>
            public PortFlags Flags { get; private set; }

            public SerPort(string name, PortConfig cfg, PortFlags flags, PortStatus status) {
                this.name = name;
                this.topic = TOPIC_SER + "/" + name;
                this.Config = cfg;
                this.Status = status;
                this.Flags = flags;
                this.showName = name;

                // Names of the form COM-n get a one-based display name. COM-0 with only the RS485
                // flag becomes "Serial port 1 ( RS485 )", and with neither flag the bracket part
                // is left out. A name whose suffix is not an integer keeps the raw name.
                if (name.StartsWith("COM-")) {
                    var n = -1;
                    if (int.TryParse(name.Substring(4), out n)) {
                        var t = "";
                        if (flags.HasFlag(PortFlags.RS485)) {
                            t += " RS485 ";
                        }
                        if (flags.HasFlag(PortFlags.RS232)) {
                            t += " RS232 ";
                        }
                        if (t.Length > 0) {
                            t = "(" + t + ")";
                        }
                        this.showName = string.Format("Serial port {0} {1}", n + 1, t);
                    }
                }

                // InitForm runs through the main form's Invoke, so the form is built on the UI
                // thread. It finishes before the topic handler is registered, so form is already
                // set when Reconfigure is first reached.
                MainForm.Instance.Invoke(new Action(InitForm));
                DeviceComm.Instance.RegisterModule(topic, PortHandler, this);
                DeviceComm.Instance.DeviceConnectedChanged += DeviceConnectionChanged;
            }
            private void InitForm() {
                form = new SerForm(this);
                form.FormEnabled = false;
                form.SetEnabled(true);
            }
            /// <summary>
            /// Reconfigure port
            /// </summary>
            /// <param name="cfg">Config</param>
            /// <param name="flags">Flags</param>
            /// <param name="status">Status</param>
            public void Reconfigure(PortConfig cfg, PortFlags flags, PortStatus status) {
                // Replaces config, flags and status directly without raising ConfigChanged or
                // StatusChanged and without touching OldConfig or OldStatus. The next status or
                // config frame is therefore still compared against the older values.
                Config = cfg;
                Status = status;
                Flags = flags;
                form.SetEnabled(true);
                form.Reconfigure();
            }
            private void DeviceConnectionChanged(object sender, EventArgs e) {
                // On every reconnect the sequence counters go back to -1, so the first packet in
                // each direction is not compared with one from the previous session. Mode is also
                // resent, because SendMode sends nothing while the device is disconnected.
                if (DeviceComm.Instance.DeviceConnected) {
                    rx_seq_no = -1;
                    tx_seq_no = -1;
                    SendMode();
                }
            }
            public void Unload() {
                // Same topic string the constructor built and registered.
                DeviceComm.Instance.UnregisterModule(TOPIC_SER + "/" + name);
                DeviceComm.Instance.DeviceConnectedChanged -= DeviceConnectionChanged;
            }
            private void AddToLog(LogEntry le) {
                // When the list grows past 100, entries are dropped oldest first. LogChanged is
                // raised only after the lock is released.
                lock (logLock) {
                    logger.Add(le);
                    while (logger.Count > 100) {
                        logger.RemoveAt(0);
                    }
                }
                LogChanged?.Invoke();
            }
            private bool IsText(byte[] arr) {
                if (!ParseText) return false;
                foreach (var c in arr) {
                    // Text means no DEL (0x7f) and no control byte below 0x20 except tab, LF and
                    // CR. For example, "OK\r\n" counts as text, while a payload containing 0x00 is
                    // shown as hex. An empty payload counts as text when ParseText is on.
                    if (c == 0x7f || (c < 0x20 && c != 0x0a && c != 0x0d && c != 0x09)) {
                        return false;
                    }
                }
                return true;
            }
            /// <summary>
            /// Example: status OPEN|HWHS|CTS with the RTSCTS flag gives "Open, Flow control:
            /// RTS/CTS, CTS: True, RTS: False". When both HWHS and SWHS are set, the flow part
            /// reads "RTS/CTS+XON/XOFF". DCD, DSR and DTR are printed only when CTRL is set as
            /// well.
            /// </summary>
            private string StatusToString(PortStatus status) {
                if (status.HasFlag(PortStatus.OPEN)) {
                    var ret = "Open";
                    var flow = "";
                    if ((status & PortStatus.HS_MASK) != 0) {
                        if (status.HasFlag(PortStatus.HWHS)) {
                            flow = "RTS/CTS";
                        }
                        if (status.HasFlag(PortStatus.SWHS)) {
                            if (flow != "") {
                                flow += "+";
                            }
                            flow += "XON/XOFF";
                        }
                    }
                    if (flow == "") {
                        flow = "None";
                    }
                    ret += ", Flow control: " + flow;
                    if (Flags.HasFlag(PortFlags.RTSCTS)) {
                        ret += ", CTS: " + status.HasFlag(PortStatus.CTS) + ", RTS: " + status.HasFlag(PortStatus.RTS);
                        if (Flags.HasFlag(PortFlags.CTRL)) {
                            ret += ", DCD: " + status.HasFlag(PortStatus.DCD) + ", DSR: " + status.HasFlag(PortStatus.DSR) + ", DTR: " + status.HasFlag(PortStatus.DTR);
                        }
                    }
                    return ret;
                } else {
                    return "Closed";
                }
            }
            /// <summary>
            /// Raises StatusChanged before logging the readable status, with this port's name as
            /// the prefix.
            /// </summary>
            private void OnStatusChanged(PortStatus status) {
                StatusChanged();
                LogEntry le = new LogEntry();
                le.Type = LogType.SER;
                le.Message = le.Message = "Status: " + StatusToString(status);
                le.Prefix = name;
                le.Time = DateTime.Now;
                AddToLog(le);
            }
            private void OnConfigChanged(PortConfig config) {
                ConfigChanged?.Invoke();
                LogEntry le = new LogEntry();
                le.Type = LogType.SER;
                // Example: baud 115200, Bits 8, Parity 0, Stopbit 1, RS485 false gives "Config:
                // 115200 8N1 RS232".
                le.Message = le.Message = string.Format("Config: {0} {1}{2}{3} {4}", config.Baud, config.Bits, config.ParityChar, config.Stopbit, config.RS485 ? "RS485 " : "RS232");
                le.Prefix = name;
                le.Time = DateTime.Now;
                AddToLog(le);
            }
            /// <summary>
            /// A value of -1 means no packet has been seen yet in that direction, so the first one
            /// skips the loss check. Otherwise the field holds the last 16-bit sequence number.
            /// </summary>
            private int rx_seq_no = -1;
            private int tx_seq_no = -1;
            /// <summary>
            /// Frames on this port's topic: 0x02 carries a uint32 status. 0x03 carries the config
            /// fields in the same order SerComm reads them. 0x04 and 0x05 carry RX and TX data as a
            /// uint16 length, a uint16 sequence and then the payload. 0xFF carries an error byte
            /// that is written to the console.
            /// </summary>
            private void PortHandler(string topic, byte[] data, object userdata) {
                using (var ms = new MemoryStream(data))
                using (var reader = new BinaryReader(ms)) {
                    byte cmd = reader.ReadByte();
                    switch (cmd) {
                        case 0x02: {    // Port Status
                            Status = (PortStatus)reader.ReadUInt32();

                            if (!Mode.HasFlag(PortMode.INST_CTRL)) {
                                LocalStatus = Status;
                            }

                            // OldStatus starts at None, so the first frame with any bit set is
                            // logged. A frame that repeats the current status logs nothing.
                            if (OldStatus != Status) {
                                OnStatusChanged(Status);
                                // Port config is reported again when the port opens
                                if (!OldStatus.HasFlag(PortStatus.OPEN) && Status.HasFlag(PortStatus.OPEN)) {
                                    // Logs the Config currently held, that is, the settings last
                                    // received or set, rather than a new frame.
                                    OnConfigChanged(Config);
                                }
                                OldStatus = Status;
                            }
                        }
                        break;
                        case 0x03: {    // Port Config
                            // Overwrites the current Config object in place, so the comparison
                            // below depends on OldConfig being a separate copy.
                            Config.Baud = reader.ReadUInt32();
                            Config.Bits = reader.ReadByte();
                            Config.Parity = reader.ReadByte();
                            Config.Stopbit = reader.ReadByte();
                            Config.RS485 = reader.ReadBoolean();

                            // OldConfig starts out null and Equals(null) is false, so the first
                            // config frame is always logged. After that, only a change in one of
                            // the five fields is logged.
                            if (!Config.Equals(OldConfig)) {
                                OnConfigChanged(Config);
                                // A fresh copy, because the next config frame overwrites Config
                                // itself.
                                OldConfig = new PortConfig {
                                    Baud = Config.Baud,
                                    Bits = Config.Bits,
                                    Parity = Config.Parity,
                                    Stopbit = Config.Stopbit,
                                    RS485 = Config.RS485
                                };
                            }
                        }
                        break;
                        case 0x04:      // RX packet
                        case 0x05: {      // TX packet
                            var len = reader.ReadUInt16();
                            var seq = reader.ReadUInt16();
                            var data_ = reader.ReadBytes(len);
                                
                            string message;
                            var le = new LogEntry();
                            if (IsText(data_)) {
                                // Code page 0 selects the system default encoding. Non-text
                                // payloads appear as hyphen-separated hex, for example [01-02-FF].
                                // Flags is 0 for quoted text and 0x01 for hex.
                                message = "\"" + Encoding.GetEncoding(0).GetString(data_) + "\"";
                                le.Flags = 0;
                            } else {
                                message = "[" + BitConverter.ToString(data_) + "]";
                                le.Flags = 0x01;
                            }

                            le.Type = LogType.SER;
                            // The length is right-aligned to four characters, so a 5-byte payload
                            // starts with "   5 B: ".
                            le.Message = string.Format("{0,4} B: ", len) + message;

                            if (cmd == 0x04) {
                                le.Dir = LogDir.RX;
                                // Sequence numbers are 16-bit and wrap, so after 65535 the
                                // expected next value is 0. A jump such as 10 then 13 adds an
                                // error entry before the packet's own entry. The counter then
                                // takes the received value, so each gap is reported once.
                                if (rx_seq_no >= 0 && (rx_seq_no + 1) % 65536 != seq) {
                                    LogEntry le2 = new LogEntry();

                                    le2.Dir = LogDir.RX;
                                    le2.Prefix = name;
                                    le2.Type = LogType.Error;
                                    le2.Time = DateTime.Now;
                                    le2.Message = "Lost received packets";
                                    AddToLog(le2);
                                }
                                rx_seq_no = seq;
                            } else {
                                le.Dir = LogDir.TX;
                                // Same wrap-aware check, using the separate TX counter.
                                if (tx_seq_no >= 0 && (tx_seq_no + 1) % 65536 != seq) {
                                    LogEntry le2 = new LogEntry();

                                    le2.Dir = LogDir.TX;
                                    le2.Prefix = name;
                                    le2.Type = LogType.Error;
                                    le2.Time = DateTime.Now;
                                    le2.Message = "Lost sent packets";
                                    AddToLog(le2);
                                }
                                tx_seq_no = seq;
                            }

                            le.Prefix = name;
                            le.Time = DateTime.Now;
                            le.SetRawData(data_);
                            AddToLog(le);
                        }
                        break;
                        case 0xFF: {    // Error
                            Console.WriteLine("Error: {0}", reader.ReadByte());
                        }
                        break;
                    }
                }
            }
            /// <summary>
            /// Set Port Mode (true = set, false = clear)
            /// </summary>
            /// <param name="mode">Mode</param>
            /// <param name="state">State</param>
            public void SetMode(PortMode mode, bool state) {
                // Every call sends the full mode if the device is connected, even when no bit
                // changed.
                if (state) {
                    Mode |= mode;
                } else {
                    Mode = (PortMode)((uint)Mode & ~(uint)mode);
                }
                SendMode();
            }
            /// <summary>
            /// Set Port Mode based on mask (Mode &= ~mask; Mode |= state & mask)
            /// </summary>
            /// <param name="mask">Mask</param>
            /// <param name="state">State</param>
            public void SetMode(PortMode mask, PortMode state) {
                // Example: Mode MON_RX|INST_RX (0x11), mask INST (0x70) and state INST_TX give
                // 0x11 & ~0x70 = 0x01, then 0x01 | (0x20 & 0x70) = 0x21. Bits outside the mask are
                // kept.
                Mode &= ~mask;
                Mode |= state & mask;
                SendMode();
            }
            /// <summary>
            /// Set port signal (true = set, false = clear)
            /// </summary>
            /// <param name="signal">Port signal (CTS, DCD, DSR only)</param>
            /// <param name="state">State</param>
            public void SetSignal(PortStatus signal, bool state) {
                // Use local status
                if (Mode.HasFlag(PortMode.INST_CTRL)) {
                    // Only CTS, DCD and DSR can be driven. Other bits are masked out, and a
                    // request with none of them sends nothing, as does any call while INST_CTRL is
                    // clear.
                    signal &= PortStatus.CTS | PortStatus.DCD | PortStatus.DSR;
                    if (signal != 0) {
                        if (state) {
                            LocalStatus |= signal;
                        } else {
                            LocalStatus &= ~signal;
                        }
                        // The whole LocalStatus word is sent, not only the bit that changed.
                        SendStatus(LocalStatus);
                    }
                }
            }
            private void SendMode() {
                if (DeviceComm.Instance.DeviceConnected) {
                    // Five bytes: the command byte, then the uint32 in BitConverter's machine byte
                    // order. While disconnected, nothing is sent or queued, and
                    // DeviceConnectionChanged resends the mode later.
                    var buffer = new byte[5];
                    buffer[0] = 0x01;   // Port Mode
                    BitConverter.GetBytes((uint)Mode).CopyTo(buffer, 1);
                    DeviceComm.Instance.SendData(topic, buffer);
                }
            }
            private void SendStatus(PortStatus status) {
                if (DeviceComm.Instance.DeviceConnected) {
                    // Same five-byte layout as the mode frame, with command 0x02. A status skipped
                    // while disconnected is not resent.
                    var buffer = new byte[5];
                    buffer[0] = 0x02;   // Port Status
                    BitConverter.GetBytes((uint)status).CopyTo(buffer, 1);
                    DeviceComm.Instance.SendData(topic, buffer);
                }
            }
            /// <summary>
            /// Send serial packet
            /// </summary>
            public void SendPacket(byte[] data, ushort len) {
                // Nothing is sent unless INST_RX is set. The frame is 0x04, a uint16 length, then
                // len bytes copied from the start of data. data must hold at least len bytes, or
                // Array.Copy throws.
                if (Mode.HasFlag(PortMode.INST_RX)) {
                    var buffer = new byte[3 + len];
                    buffer[0] = 0x04;   // RX packet
                    BitConverter.GetBytes(len).CopyTo(buffer, 1);
                    Array.Copy(data, 0, buffer, 3, len);
                    DeviceComm.Instance.SendData(topic, buffer);
                }
            }
            /// <summary>
            /// Mutable settings holder that is written field by field by the message readers.
            /// Equals compares all five fields by value.
            /// </summary>
            public class PortConfig {
                public uint Baud;
                public byte Bits;
                public byte Parity;
                public byte Stopbit;
                public bool RS485;
                public char ParityChar {
                    get {
                        // Parity values 0, 1 and 2 map to N, E and O. Any other value prints as a
                        // space, so the config line reads, for example, "8 1".
                        switch (Parity) {
                            case 0:
                                return 'N';
                            case 1:
                                return 'E';
                            case 2:
                                return 'O';
                            default:
                                return ' ';
                        }
                    }
                }
                public override bool Equals(object obj) {
                    // Any object that is not a PortConfig, including null, compares unequal.
                    if (obj is PortConfig cfg) {
                        if (Baud != cfg.Baud) return false;
                        if (Bits != cfg.Bits) return false;
                        if (Parity != cfg.Parity) return false;
                        if (Stopbit != cfg.Stopbit) return false;
                        if (RS485 != cfg.RS485) return false;

                        return true;
                    }

                    return false;
                }
                public override int GetHashCode() {
                    return base.GetHashCode();
                }
            }
        }
    }
}
