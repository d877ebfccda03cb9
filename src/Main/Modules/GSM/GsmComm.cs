/*
 * Tracks a device's cellular modem and voice-call state from binary messages on the "/GSM" and
 * "/VOICE" topics, and sends mode and network settings back. The single instance is created by the
 * type's static initializer; it registers its two handlers with DeviceComm and subscribes to
 * DeviceComm's connection events. Each handler reads a command byte, then a fixed little-endian
 * field layout. It stores the values in public fields and raises StatusUpdated, ProvidersUpdated,
 * FeaturesUpdated or VoiceUpdated so listeners can read them. Mode masks set through SetGsmMode
 * and SetVoiceMode are kept locally and resent whenever the device reconnects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Main.Data;

namespace Main.Modules.GSM
{
    public class GsmComm
    {
        /// <summary>
        /// Command bytes for the "/GSM" topic. The first payload byte is matched against these
        /// after a cast to byte, both when receiving and when sending.
        /// </summary>
        public enum GSMCommands : uint
        {
            MSG_INFO = 1,
            MSG_MODE = 2,
            MSG_STAT = 3,
            MSG_DATA_NET = 4,
            MSG_PROFILE = 5,
            MSG_SET_NET = 6,
            MSG_SET_SIG = 7,
        }

        public enum GSMFlags : uint
        {
            GSM_FLAG_MULTI_SIM = 1 << 0,
        }

        /// <summary>
        /// Read from a single payload byte, so declaration order fixes the wire values 0 to 5.
        /// </summary>
        public enum GSMPowerState : byte
        {
            GSM_POWER_OFF, GSM_POWER_LP, GSM_POWER_ON, GSM_POWER_HS, GSM_POWER_UP, GSM_POWER_DOWN
        }

        public enum GSMSimMode : byte
        {
            GSM_SIM_MODE_NONE, GSM_SIM_MODE_PRI, GSM_SIM_MODE_SEC, GSM_SIM_MODE_ESIM
        }

        /// <summary>
        /// NONE is 0 and the other members are pinned to 2, 3 and 4. The handler reads this value
        /// from one byte even though the enum is int-based.
        /// </summary>
        public enum GSMNetType : int
        {
            GSM_NETWORK_TYPE_NONE, GSM_NETWORK_TYPE_2G = 2, GSM_NETWORK_TYPE_3G = 3, GSM_NETWORK_TYPE_4G = 4
        }

        /// <summary>
        /// UTRAN is pinned to 3, so the members after it take 4 to 7. The value 2 has no name and
        /// shows as Unknown.
        /// </summary>
        public enum GsmProviderAct : byte
        {
            GSM_PROVIDER_ACT_UNKNOWN,
            GSM_PROVIDER_ACT_GSM,
            GSM_PROVIDER_ACT_UTRAN = 3,
            GSM_PROVIDER_ACT_EGPRS,
            GSM_PROVIDER_ACT_HSDPA,
            GSM_PROVIDER_ACT_HSUPA,
            GSM_PROVIDER_ACT_HSDPA_HSUPA,
            GSM_PROVIDER_ACT_EUTRAN,
        }

        public enum GsmStatus : byte
        {
            GSM_NETWORK_STATUS_OFF, GSM_NETWORK_STATUS_HOME, GSM_NETWORK_STATUS_SEARCH, GSM_NETWORK_STATUS_DENIED, GSM_NETWORK_STATUS_UNKNOWN, GSM_NETWORK_STATUS_ROAMING
        }

        /// <summary>
        /// Bit mask held in GsmMode. SetGsmMode sets or clears single bits, and the whole mask is
        /// sent as a 32-bit value.
        /// </summary>
        [Flags]
        public enum GSMMode : uint
        {
            GSM_MODE_MON = 1 << 0, GSM_MODE_INST = 1 << 1
        }

        [Flags]
        public enum GsmVoiceMode : uint
        {
            GSM_MODE_MON = 1 << 0,
        }

        public enum GsmNetFlags : uint
        {
            GSM_NETWORK_FLAGS_VIRTUAL = 1 << 0,
        }

        /// <summary>
        /// Command bytes for the "/VOICE" topic. MSG_INFO and MSG_MODE share values with the GSM
        /// commands but travel on a different topic.
        /// </summary>
        public enum VoiceCommands : uint
        {
            MSG_INFO = 1,
            MSG_MODE = 2,
            MSG_VOICE_EVENT = 3,
            MSG_VOICE_PHONE = 4,
        }

        /// <summary>
        /// VoiceHandler raises CALLERID itself when a phone-number message arrives, rather than
        /// reading it from an event message.
        /// </summary>
        public enum VoiceEvent : byte
        {
            GSM_VOICE_EVENT_NONE, GSM_VOICE_EVENT_RING, GSM_VOICE_EVENT_CALL, GSM_VOICE_EVENT_ANSWER, GSM_VOICE_EVENT_HANGUP, GSM_VOICE_EVENT_NOCARRIER, GSM_VOICE_EVENT_BUSY, GSM_VOICE_EVENT_NODIAL, GSM_VOICE_EVENT_TIMEOUT, GSM_VOICE_EVENT_REJECT, GSM_VOICE_EVENT_ACCEPT, GSM_VOICE_EVENT_UNKNOWN, GSM_VOICE_EVENT_DTMF_IN, GSM_VOICE_EVENT_DTMF_OUT, GSM_VOICE_EVENT_CALLERID
        }

        public enum GsmProviderState : byte
        {
            GSM_PROVIDER_STATE_UNKNOWN, GSM_PROVIDER_STATE_AVAILABLE, GSM_PROVIDER_STATE_CURRENT, GSM_PROVIDER_STATE_FORBIDDEN
        }

        readonly string TOPIC_GSM = "/GSM";
        readonly string TOPIC_VOICE = "/VOICE";
        public readonly string NAME = "gsm";
        /// <summary>
        /// Built once by the static initializer, so the constructor's registration with DeviceComm
        /// runs a single time.
        /// </summary>
        private static GsmComm instance = new GsmComm();

        DeviceComm comm;

        private GsmComm()
        {
            // Handler registration and event subscription happen here, so DeviceComm.Instance must
            // be usable before GsmComm is first touched.
            comm = DeviceComm.Instance;

            comm.ConnectedChanged += OnConnectionChanged;
            comm.DeviceConnectedChanged += OnDeviceConnectionChanged;

            comm.RegisterModule(TOPIC_GSM, GSMHandler, null);
            comm.RegisterModule(TOPIC_VOICE, VoiceHandler, null);

            logger = Log.Instance;
        }

        public EventHandler ConnectedChanged;
        public EventHandler DeviceConnectedChanged;
        public Action StatusUpdated;
        public Action ProvidersUpdated;
        public Action FeaturesUpdated;
        public VoideUpdatehandler VoiceUpdated;

        /// <summary>
        /// Last number received in MSG_VOICE_PHONE. It is passed along with every later voice event
        /// until a new number replaces it.
        /// </summary>
        string VoicePhone = "";

        Log logger;

        public bool LogEnabled;

        public GSMPowerState PowerState;
        public GSMSimMode SimMode;
        /// <summary>
        /// In the status log, zero is shown as "Missing" and any other value as "Present".
        /// </summary>
        public byte SimStatus;
        public short AntennaStatus;
        public GSMNetType NetworkType;
        public GsmProviderAct Act;
        public GsmStatus Status = GsmStatus.GSM_NETWORK_STATUS_UNKNOWN;
        public UInt32 LAC;
        public UInt32 CellId;
        public UInt32 Plmn;
        public GsmNetFlags NetFlags;

        GSMMode GsmMode;
        GsmVoiceMode VoiceMode;

        public GSMFlags Flags;

        /// <summary>
        /// Replaced as a whole by each fully read MSG_PROFILE message, and null until the first one
        /// arrives.
        /// </summary>
        GsmProvider[] providers;

        public static GsmComm Instance
        {
            get
            {
                return instance;
            }
        }

        public string GetPowerState()
        {
            switch (PowerState)
            {
                case GSMPowerState.GSM_POWER_OFF:
                    return "Off";
                case GSMPowerState.GSM_POWER_ON:
                    return "On";
                case GSMPowerState.GSM_POWER_LP:
                    return "Low power";
                case GSMPowerState.GSM_POWER_HS:
                    return "High speed";
                case GSMPowerState.GSM_POWER_UP:
                    return "Powering up";
                case GSMPowerState.GSM_POWER_DOWN:
                    return "Powering down";
                default:
                    return "Unknown";
            }
        }

        public string GetSimMode()
        {
            switch (SimMode)
            {
                case GSMSimMode.GSM_SIM_MODE_NONE:
                    return "None";
                case GSMSimMode.GSM_SIM_MODE_PRI:
                    // Depends on Flags from the last MSG_INFO. With the multi-SIM bit set the
                    // primary slot reads "External"; otherwise it reads "Found".
                    return Flags.HasFlag(GSMFlags.GSM_FLAG_MULTI_SIM) ? "External" : "Found";
                case GSMSimMode.GSM_SIM_MODE_SEC:
                    return "Internal";
                case GSMSimMode.GSM_SIM_MODE_ESIM:
                    return "eSIM";
                default:
                    return "Unknown";
            }
        }

        public static string GetNetTypeString(GSMNetType net)
        {
            switch (net)
            {
                case GSMNetType.GSM_NETWORK_TYPE_NONE:
                    return "None";
                case GSMNetType.GSM_NETWORK_TYPE_2G:
                    return "2G";
                case GSMNetType.GSM_NETWORK_TYPE_3G:
                    return "3G";
                case GSMNetType.GSM_NETWORK_TYPE_4G:
                    return "4G";
                default:
                    return "Unknown";
            }
        }

        public static string GsmProviderActStr(GsmProviderAct act)
        {
            switch (act)
            {
                case GsmProviderAct.GSM_PROVIDER_ACT_GSM:
                    return "GSM";
                case GsmProviderAct.GSM_PROVIDER_ACT_UTRAN:
                    return "UTRAN";
                case GsmProviderAct.GSM_PROVIDER_ACT_EGPRS:
                    return "GSM w/EGPRS";
                case GsmProviderAct.GSM_PROVIDER_ACT_HSDPA:
                    return "UTRAN w/HSDPA";
                case GsmProviderAct.GSM_PROVIDER_ACT_HSUPA:
                    return "UTRAN w/HSUPA";
                case GsmProviderAct.GSM_PROVIDER_ACT_HSDPA_HSUPA:
                    return "UTRAN w/HSDPA and HSUPA";
                case GsmProviderAct.GSM_PROVIDER_ACT_EUTRAN:
                    return "E-UTRAN";
                default:
                    return "Unknown";
            }
        }

        public static string GsmStatusStr(GsmStatus st)
        {
            switch (st)
            {
                case GsmStatus.GSM_NETWORK_STATUS_OFF:
                    return "Off";
                case GsmStatus.GSM_NETWORK_STATUS_DENIED:
                    return "Denied";
                case GsmStatus.GSM_NETWORK_STATUS_HOME:
                    return "Home";
                case GsmStatus.GSM_NETWORK_STATUS_ROAMING:
                    return "Roaming";
                case GsmStatus.GSM_NETWORK_STATUS_SEARCH:
                    return "Searching";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// value is shown as a number for RING and as a character for the two DTMF events.
        /// CALLERID, NONE and UNKNOWN all fall to "Unknown".
        /// </summary>
        public static string GetVoiceStatus(VoiceEvent ve, byte value)
        {
            switch (ve)
            {
                case VoiceEvent.GSM_VOICE_EVENT_ACCEPT:
                    return "Accept";
                case VoiceEvent.GSM_VOICE_EVENT_ANSWER:
                    return "Answer";
                case VoiceEvent.GSM_VOICE_EVENT_BUSY:
                    return "Busy";
                case VoiceEvent.GSM_VOICE_EVENT_CALL:
                    return "Calling";
                case VoiceEvent.GSM_VOICE_EVENT_HANGUP:
                    return "Hang up";
                case VoiceEvent.GSM_VOICE_EVENT_NOCARRIER:
                    return "No call";
                case VoiceEvent.GSM_VOICE_EVENT_NODIAL:
                    return "No dial tone";
                case VoiceEvent.GSM_VOICE_EVENT_REJECT:
                    return "Reject";
                case VoiceEvent.GSM_VOICE_EVENT_RING:
                    return $"Ringing ({value})";
                case VoiceEvent.GSM_VOICE_EVENT_TIMEOUT:
                    return "Timeout";
                case VoiceEvent.GSM_VOICE_EVENT_DTMF_IN:
                    return $"DTMF In: [{(char)value}]";
                case VoiceEvent.GSM_VOICE_EVENT_DTMF_OUT:
                    return $"DTMF Out: [{(char)value}]";
                default:
                    return "Unknown";
            }
        }

        public class GsmProvider
        {
            public uint PLMN { get; set; }
            public string Name { get; set; }
            public GsmProviderState State;
            public GsmProviderAct Act;

            /// <summary>
            /// UNKNOWN and any value outside the enum both read "Unknown".
            /// </summary>
            public string StateStr
            {
                get
                {
                    switch (State)
                    {
                        case GsmProviderState.GSM_PROVIDER_STATE_AVAILABLE:
                            return "Available";
                        case GsmProviderState.GSM_PROVIDER_STATE_CURRENT:
                            return "Current";
                        case GsmProviderState.GSM_PROVIDER_STATE_FORBIDDEN:
                            return "Forbidden";
                        case GsmProviderState.GSM_PROVIDER_STATE_UNKNOWN:
                            return "Unknown";
                        default:
                            return "Unknown";
                    }
                }
            }

            public string ActStr
            {
                get
                {
                    return GsmProviderActStr(Act);
                }
            }
        }

        public GsmProvider[] Providers
        {
            get
            {
                return providers;
            }
        }

        /// <summary>
        /// Formatting and the log entry are built only when LogEnabled is set.
        /// </summary>
        void AddLog(string format, params object[] arg)
        {
            if (LogEnabled)
            {
                Log.LogEntry entry = new Log.LogEntry();
                entry.Message = string.Format(format, arg);
                entry.Prefix = NAME;
                entry.Time = DateTime.Now;
                logger.Add(entry);
            }
        }

        /// <summary>
        /// The payload is one command byte followed by that command's fields. Unknown commands are
        /// ignored, and a payload too short for its command ends the call silently because
        /// EndOfStreamException is caught.
        /// </summary>
        void VoiceHandler(string topic, byte[] payload, object userdata)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(payload)))
            {
                try
                {
                    byte command = br.ReadByte();
                    switch (command)
                    {
                        case (byte)VoiceCommands.MSG_INFO:
                            UInt32 features = br.ReadUInt32();
                            AddLog("Voice Info: {0}", features);
                            break;
                        case (byte)VoiceCommands.MSG_VOICE_EVENT:
                            VoiceEvent ve = (VoiceEvent)br.ReadByte();
                            byte value = br.ReadByte();
                            AddLog("Voice event: {0}", GetVoiceStatus(ve, value));
                            // Listeners receive the most recent phone number, which may belong to
                            // an earlier call.
                            VoiceUpdated?.Invoke(ve, value, VoicePhone);
                            break;
                        case (byte)VoiceCommands.MSG_VOICE_PHONE:
                            string phone = DeviceComm.ReadString(br);
                            VoicePhone = phone;
                            AddLog("Voice phone: {0}", phone);
                            VoiceUpdated?.Invoke(VoiceEvent.GSM_VOICE_EVENT_CALLERID, 0, VoicePhone);
                            break;
                    }
                }
                catch (EndOfStreamException)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// A truncated message stops at the first missing field. Fields assigned before that point
        /// keep their new values, and no update event fires for that message.
        /// </summary>
        void GSMHandler(string topic, byte[] payload, object userdata)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(payload)))
            {
                try
                {
                    byte command = br.ReadByte();
                    switch (command)
                    {
                        case (byte)GSMCommands.MSG_INFO:
                            // These feature bits later decide the SIM mode text for the primary
                            // SIM.
                            Flags = (GSMFlags)br.ReadUInt32();
                            AddLog("GSM Info: {0}", (uint)Flags);
                            FeaturesUpdated?.Invoke();
                            break;
                        case (byte)GSMCommands.MSG_STAT:
                            PowerState = (GSMPowerState)br.ReadByte();
                            SimMode = (GSMSimMode)br.ReadByte();
                            SimStatus = br.ReadByte();
                            AntennaStatus = br.ReadInt16();
                            AddLog("GSM status: {0}, SIM: {1} ({2}), Ant: {3}", GetPowerState(), GetSimMode(), SimStatus == 0 ? "Missing" : "Present", AntennaStatus);

                            StatusUpdated?.Invoke();
                            break;
                        case (byte)GSMCommands.MSG_DATA_NET:
                            // Layout after the command byte is 19 bytes: type, act and status as
                            // single bytes, then LAC, cell ID, PLMN and network flags as four
                            // bytes each.
                            NetworkType = (GSMNetType)br.ReadByte();
                            Act = (GsmProviderAct)br.ReadByte();
                            Status = (GsmStatus)br.ReadByte();
                            LAC = br.ReadUInt32();
                            CellId = br.ReadUInt32();
                            Plmn = br.ReadUInt32();
                            NetFlags = (GsmNetFlags)br.ReadUInt32();

                            AddLog("Network status: {0}, LAC: {1}, Cell: {2}", GetNetTypeString(NetworkType), LAC, CellId);

                            StatusUpdated?.Invoke();
                            break;
                        case (byte)GSMCommands.MSG_PROFILE:
                            // A count byte, then per provider a 4-byte PLMN, a state byte, an act
                            // byte and a string read by DeviceComm.ReadString. The list is built
                            // separately and published only after every entry is read, so a
                            // truncated message leaves the previous providers in place.
                            byte amount = br.ReadByte();
                            List<GsmProvider> list = new List<GsmProvider>();
                            for (int i = 0; i < amount; i++)
                            {
                                GsmProvider prov = new GsmProvider()
                                {
                                    PLMN = br.ReadUInt32(),
                                    State = (GsmProviderState)br.ReadByte(),
                                    Act = (GsmProviderAct)br.ReadByte(),
                                    Name = DeviceComm.ReadString(br)
                                };
                                list.Add(prov);
                            }
                            providers = list.ToArray();
                            ProvidersUpdated?.Invoke();
                            break;
                    }
                }
                catch (EndOfStreamException)
                {
                    return;
                }
            }
        }

        internal void SendNetStatus(uint lAC, uint cell, uint plmn, byte act, byte status)
        {
            // MSG_SET_NET layout over 15 bytes: command at 0, LAC at 1-4, cell at 5-8, PLMN at
            // 9-12, act at 13 and status at 14. BitConverter writes in host byte order.
            byte[] data = new byte[15];
            data[0] = (byte)GSMCommands.MSG_SET_NET;
            BitConverter.GetBytes(lAC).CopyTo(data, 1);
            BitConverter.GetBytes(cell).CopyTo(data, 5);
            BitConverter.GetBytes(plmn).CopyTo(data, 9);
            data[13] = act;
            data[14] = status;
            DeviceComm.Instance.SendData(TOPIC_GSM, data);
        }

        // lvl is dBm
        internal void SendSignalStatus(int lvl)
        {
            byte[] data = new byte[2];
            data[0] = (byte)GSMCommands.MSG_SET_SIG;
            // Maps dBm onto 0-31 in 2 dB steps. For example, -73 gives (113 - 73) / 2 = 20, -113
            // gives 0 and -51 gives 31. Integer division truncates toward zero, so -120 gives -3
            // before clamping raises it to 0, and -40 gives 36 before clamping lowers it to 31.
            int val = (113 + lvl) / 2; // convert to 0-31
            if (val < 0) val = 0;
            if (val > 31) val = 31;
            data[1] = (byte)val;
            DeviceComm.Instance.SendData(TOPIC_GSM, data);
        }

        /// <summary>
        /// The mask is updated even while the device is disconnected. SendGsmMode then sends
        /// nothing, and the mask goes out on the next device connection.
        /// </summary>
        public void SetGsmMode(GSMMode mode, bool state)
        {
            if (state)
            {
                GsmMode |= mode;
            }
            else
            {
                GsmMode &= ~mode;
            }
            SendGsmMode();
        }

        void SendGsmMode()
        {
            if (DeviceComm.Instance.DeviceConnected)
            {
                // Five bytes: the command, then the whole mode mask as a 32-bit value rather than
                // only the bit that changed.
                byte[] data = new byte[5];
                data[0] = (byte)GSMCommands.MSG_MODE;
                BitConverter.GetBytes((uint)GsmMode).CopyTo(data, 1);
                Console.WriteLine("GsmMode: {0}", GsmMode);
                DeviceComm.Instance.SendData(TOPIC_GSM, data);
            }
        }

        /// <summary>
        /// Same pattern as SetGsmMode: the mask is kept while disconnected and resent on reconnect.
        /// </summary>
        public void SetVoiceMode(GsmVoiceMode mode, bool state)
        {
            if (state)
            {
                VoiceMode |= mode;
            }
            else
            {
                VoiceMode &= ~mode;
            }
            SendVoiceMode();
        }

        void SendVoiceMode()
        {
            if (DeviceComm.Instance.DeviceConnected)
            {
                byte[] data = new byte[5];
                data[0] = (byte)VoiceCommands.MSG_MODE;
                BitConverter.GetBytes((uint)VoiceMode).CopyTo(data, 1);
                DeviceComm.Instance.SendData(TOPIC_VOICE, data);
            }
        }

        /// <summary>
        /// Listeners are notified before the mode masks are resent, and the masks are sent only if
        /// the device is connected after the change.
        /// </summary>
        void OnDeviceConnectionChanged(object sender, EventArgs e)
        {
            if (DeviceConnectedChanged != null)
            {
                DeviceConnectedChanged(sender, e);
            }
            if (comm.DeviceConnected)
            {
                SendGsmMode();
                SendVoiceMode();
            }
        }

        void OnConnectionChanged(object sender, EventArgs e)
        {
            if (ConnectedChanged != null)
            {
                ConnectedChanged(sender, e);
            }
        }

        /// <summary>
        /// Signature of VoiceUpdated: the event, its byte value, and the last phone number
        /// received.
        /// </summary>
        public delegate void VoideUpdatehandler(VoiceEvent ve, byte value, string phone);
    }
}
