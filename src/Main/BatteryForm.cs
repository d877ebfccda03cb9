/*
 * Mirrors a device's power module over the "/PWR" topic and lets the user simulate its supply,
 * temperature and battery inputs. PwrHandler decodes each incoming binary message by its first
 * byte, stores the values in fields and queues UpdateInfo or UpdateStatus on the UI thread with
 * BeginInvoke. User edits to the simulated controls are encoded by SendSupply, SendTemperature and
 * SendBattery, and PwrMode goes out through SendMode. PwrMode, guarded by PwrModeLock, joins
 * monitor bits (set while the form is visible or KeepMonitor is set) with the bits chosen by the
 * three Virtual checkboxes. When the device connects, the mode and all simulated values are
 * resent, and the layout methods persist the simulated values.
 */
using Main.Controls.Logs;
using Main.Data;
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace Main
{
    public partial class BatteryForm : Main.Controls.Containers.BaseForm
    {
        /// <summary>
        /// Shared communication singleton; its connection events and the topic handler are hooked
        /// up in the constructor.
        /// </summary>
        private readonly Data.DeviceComm comm;
        private Data.Log logger;

        /// <summary>
        /// Temperature limits in hundredths of a degree from MSG_INFO; UpdateInfo divides them by
        /// 100 to set the range of boardTemperature.
        /// </summary>
        private int temp_min;
        private int temp_max;
        /// <summary>
        /// Capability bits from MSG_INFO; they decide which groups are shown and whether SendSupply
        /// may report AC.
        /// </summary>
        private PwrFlags Flags;

        private System.Threading.AutoResetEvent sendUpdateEvent = new System.Threading.AutoResetEvent(false);

        /// <summary>
        /// Guards the read-modify-write of PwrMode in updateMon and UpdateMode.
        /// </summary>
        private object PwrModeLock = new object();
        private PwrModeEnum PwrMode;
        private PwrSupType SupplyType;
        /// <summary>
        /// Starts as UNKNOWN, so the first reported supply type always counts as a change, which
        /// gives a level 0 log and a SetPendingData call.
        /// </summary>
        private PwrSupType OldSupplyType = PwrSupType.PWR_FLAG_SUP_UNKNOWN;
        private PwrSupStatus SupplyStatus;
        /// <summary>
        /// Volts, decoded from tenths of a volt; Temperature below is degrees decoded from
        /// hundredths.
        /// </summary>
        private decimal Voltage;
        private decimal Temperature;
        private PwrBatFlags BatFlags;
        private PwrBatState BatState;
        /// <summary>
        /// Battery percent, shared by device reports and the trackbar; the comparisons against it
        /// keep a synced value from being sent back.
        /// </summary>
        private byte batLevel;
        private readonly string TOPIC_PWR = "/PWR";
        private readonly string NAME = "pwr";

        /// <summary>
        /// Per-output data: both voltages are single bytes in tenths of a volt from MSG_INFO, and
        /// State comes from MSG_DATA_DCOUT.
        /// </summary>
        private class DcOutState
        {
            public int PriVoltage = 0;
            public int AltVoltage = 0;
            public bool State = false;
            public bool Enabled = false;

            /// <summary>
            /// Example: PriVoltage 50 and AltVoltage 120 give "5/12 V"; PriVoltage 120 alone gives
            /// "12 V"; both zero give an empty string.
            /// </summary>
            public string GetName()
            {
                if (this.AltVoltage > 0)
                    return $"{(this.PriVoltage / 10.0)}/{(this.AltVoltage / 10.0)} V";
                else
                    return (this.PriVoltage > 0) ? $"{(this.PriVoltage / 10.0)} V" : "";
            }
        }
        /// <summary>
        /// Index 0 feeds the DcOut1 LED and index 1 feeds DcOut2; both elements are created in the
        /// constructor.
        /// </summary>
        private DcOutState[] DcOut = new DcOutState[2];

        #region Enums

        /// <summary>
        /// Capability bits the device sends in MSG_INFO.
        /// </summary>
        [Flags]
        private enum PwrFlags : uint
        {
            PWR_FLAGS_BAT = 0x01,
            PWR_FLAGS_BAT_TEMP = 0x02,
            PWR_FLAGS_BAT_CHG = 0x04,
            PWR_FLAGS_SUP_AC = 0x08,
            PWR_FLAGS_SUP_DC = 0x10,
            PWR_FLAGS_SUP_USB = 0x20,
            PWR_FLAGS_TEMP = 0x40,
            PWR_FLAGS_DCOUT1 = 0x80,
            PWR_FLAGS_DCOUT2 = 0x100,
        }

        /// <summary>
        /// Mode word sent in MSG_MODE; the composite MON and INST masks let each family be set or
        /// cleared in one step.
        /// </summary>
        [Flags]
        private enum PwrModeEnum : uint
        {
            PWR_ENABLED_BAT_MON = 0x01,
            PWR_ENABLED_BAT_INST = 0x02,
            PWR_ENABLED_TEMP_MON = 0x04,
            PWR_ENABLED_TEMP_INST = 0x08,
            PWR_ENABLED_SUPP_MON = 0x10,
            PWR_ENABLED_SUPP_INST = 0x20,
            PWR_ENABLED_DCOUT_MON = 0x40,
            PWR_ENABLED_MON = PWR_ENABLED_BAT_MON | PWR_ENABLED_TEMP_MON | PWR_ENABLED_SUPP_MON | PWR_ENABLED_DCOUT_MON,
            PWR_ENABLED_INST = PWR_ENABLED_BAT_INST | PWR_ENABLED_TEMP_INST | PWR_ENABLED_SUPP_INST,
        }


        /// <summary>
        /// BAT is zero, so it is the value when no supply bit is set; UNKNOWN serves only as the
        /// initial OldSupplyType.
        /// </summary>
        [Flags]
        private enum PwrSupType : byte
        {
            PWR_FLAG_SUP_BAT = 0x00,
            PWR_FLAG_SUP_AC = 0x01,
            PWR_FLAG_SUP_DC = 0x02,
            PWR_FLAG_SUP_USB = 0x04,
            PWR_FLAG_SUP_UNKNOWN = 0x80,
        }

        /// <summary>
        /// A set DCOFF bit turns the extDcEnabled LED off.
        /// </summary>
        [Flags]
        private enum PwrSupStatus : byte
        {
            PWR_FLAG_SUP_DCOFF = 0x01,
        }


        [Flags]
        private enum PwrBatFlags : uint
        {
            BATCHG_FLAG_ENABLE = 0x01,
            BATCHG_FLAG_SUSPEND = 0x02,
            BATCHG_FLAG_HALF = 0x04,
        }

        /// <summary>
        /// Signed, because it is read with ReadInt32 and can be -1.
        /// </summary>
        private enum PwrBatState : int
        {
            BATCHG_STAT_DIS = -1,
            BATCHG_STAT_OFF = 0,
            BATCHG_STAT_ON = 0x01,
        }

        /// <summary>
        /// First byte of every message in both directions; this form sends MODE, DATA_SUPP,
        /// DATA_BAT and DATA_TEMP, and handles every other value except MODE.
        /// </summary>
        private enum PwrCommands : uint
        {
            MSG_INFO = 1,
            MSG_MODE = 2,
            MSG_DATA_BAT = 3,
            MSG_DATA_CHG = 4,
            MSG_DATA_TEMP = 5,
            MSG_DATA_SUPP = 6,
            MSG_DATA_DCOUT = 7,
        }

        /// <summary>
        /// Example: ENABLE together with HALF gives "Enabled, slow charge"; with no bits it gives
        /// "Disabled".
        /// </summary>
        private string PwrBatFlagsToString(PwrBatFlags flags)
        {
            string text;

            if (flags.HasFlag(PwrBatFlags.BATCHG_FLAG_ENABLE))
                text = "Enabled";
            else
                text = "Disabled";

            if (flags.HasFlag(PwrBatFlags.BATCHG_FLAG_HALF))
                text += ", slow charge";
            if (flags.HasFlag(PwrBatFlags.BATCHG_FLAG_SUSPEND))
                text += ", suspended";

            return text;
        }

        /// <summary>
        /// Any value outside the three named states yields "Unknown".
        /// </summary>
        private string PwrBatStateToString(PwrBatState state)
        {
            switch (state)
            {
                case PwrBatState.BATCHG_STAT_DIS:
                    return "Disabled";
                case PwrBatState.BATCHG_STAT_ON:
                    return "Charging";
                case PwrBatState.BATCHG_STAT_OFF:
                    return "Not charging";
                default:
                    return "Unknown";
            }
        }

        #endregion

        /// <summary>
        /// Controls are created before any handler is registered, and UpdateMode at the end builds
        /// the first PwrMode from the checkbox states.
        /// </summary>
        public BatteryForm() : base()
        {
            InitializeComponent();
            if (Utils.IsMono)
                MonoUndockFill(this);

            this.RestoreLayoutSize = false;

            comm = Data.DeviceComm.Instance;
            comm.ConnectedChanged += ConnectionChanged;
            comm.DeviceConnectedChanged += DeviceConnectionChanged;

            // PwrHandler receives every message on TOPIC_PWR and marshals its UI work with
            // BeginInvoke.
            comm.RegisterModule(TOPIC_PWR, PwrHandler, null);

            logger = Data.Log.Instance;
            // Log entries with the prefix NAME are routed to logControl1.
            logger.AddLogHandler(NAME, logControl1.Log);

            DcOut[0] = new DcOutState();
            DcOut[1] = new DcOutState();

            logCollapse.Collapsed = true;

            UpdateMode();
        }

        /// <summary>
        /// Runs the base shutdown first, then signals sendUpdateEvent.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
            sendUpdateEvent.Set();
        }

        /// <summary>
        /// Both connection events end in UpdateConnected, which first rechecks disposal.
        /// </summary>
        private void ConnectionChanged(object sender, EventArgs e)
        {
            if (this.IsDisposed) return;
            UpdateConnected();
        }

        private void DeviceConnectionChanged(object sender, EventArgs e)
        {
            if (this.IsDisposed) return;
            UpdateConnected();
        }

        /// <summary>
        /// On connect, the mode and every simulated value are resent so the device matches the
        /// form. A disconnect does nothing here, and the Send methods drop their data while no
        /// device is connected.
        /// </summary>
        private void UpdateConnected()
        {
            if (this.IsDisposed)
                return;

            if (Data.DeviceComm.Instance.DeviceConnected)
            {
                SetEnabled(true);
                SendMode();
                SendSupply();
                SendTemperature();
                SendBattery();
            }
        }

        /// <summary>
        /// Any voltage change, from the user or from UpdateStatus, sends a new supply message.
        /// </summary>
        private void dcVoltage_ValueChanged(object sender, EventArgs e)
        {
            SendSupply();
        }

        /// <summary>
        /// Runs on the UI thread after MSG_INFO. Example: temp_min -4000 gives a minimum of -40.0.
        /// NumericUpDown clamps Value into a new range, which can fire ValueChanged and so
        /// SendTemperature.
        /// </summary>
        private void UpdateInfo()
        {
            extAcBox.Visible = Flags.HasFlag(PwrFlags.PWR_FLAGS_SUP_AC);
            extDcBox.Visible = Flags.HasFlag(PwrFlags.PWR_FLAGS_SUP_DC);
            boardTemperature.Minimum = (decimal)(temp_min / 100.0);
            boardTemperature.Maximum = (decimal)(temp_max / 100.0);
            dcOutGroup.Visible = (Flags & (PwrFlags.PWR_FLAGS_DCOUT1|PwrFlags.PWR_FLAGS_DCOUT2)) != 0;
            DcOut1.Visible = Flags.HasFlag(PwrFlags.PWR_FLAGS_DCOUT1);
            DcOut2.Visible = Flags.HasFlag(PwrFlags.PWR_FLAGS_DCOUT2);
            DcOut1.Text = "DC Out: " + DcOut[0].GetName();
            DcOut2.Text = "DC Out2: " + DcOut[1].GetName();
            logCollapse.ReCalc();
        }

        private void flowLayoutPanel2_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Passes the base class's LogEnabled on to the log control.
        /// </summary>
        protected override void LogEnableUpdate()
        {
            logControl1.LogEnabled = LogEnabled;
        }

        /// <summary>
        /// Monitoring is wanted while the form is visible or KeepMonitor is set; all four monitor
        /// bits change together and the new mode is sent.
        /// </summary>
        private void updateMon()
        {
            bool enable = Visible || KeepMonitor;

            lock(PwrModeLock)
            {
                if(enable)
                    PwrMode |= PwrModeEnum.PWR_ENABLED_MON;
                else
                    PwrMode &= ~(PwrModeEnum.PWR_ENABLED_MON);

            }
            SendMode();
        }

        /// <summary>
        /// Rebuilds only the INST bits and keeps the monitor bits. Example: PwrMode 0x55 (all MON)
        /// with only batVirt checked gives 0x57. The input controls are then enabled only for
        /// simulated groups, and the INST bits are reported to the base class under the INST mask.
        /// </summary>
        private void UpdateMode()
        {
            lock (PwrModeLock)
            {
                PwrModeEnum m = PwrMode & ~(PwrModeEnum.PWR_ENABLED_INST);
                if (suppVirt.Checked)
                    m |= PwrModeEnum.PWR_ENABLED_SUPP_INST;
                if (batVirt.Checked)
                    m |= PwrModeEnum.PWR_ENABLED_BAT_INST;
                if (tempVirt.Checked)
                    m |= PwrModeEnum.PWR_ENABLED_TEMP_INST;
                this.PwrMode = m;
            }

            extDC.Enabled = suppVirt.Checked;
            dcVoltage.Enabled = suppVirt.Checked;
            extAc.Enabled = suppVirt.Checked;

            batteryLevel.Enabled = batVirt.Checked;

            boardTemperature.Enabled = tempVirt.Checked;

            SendMode();
            UpdateStatus();

            VirtualEnabledSet((uint)(PwrModeEnum.PWR_ENABLED_INST), (uint)(PwrMode));
        }

        protected override void MonitorUpdate()
        {
            updateMon();
        }

        /// <summary>
        /// Reverse of UpdateMode: sets the checkboxes from the base class's stored bits, and each
        /// change of a checkbox reruns UpdateMode through its CheckedChanged handler.
        /// </summary>
        protected override void VirtualEnabledUpdate()
        {
            PwrModeEnum m = (PwrModeEnum)VirtualEnabledGet();

            suppVirt.Checked = m.HasFlag(PwrModeEnum.PWR_ENABLED_SUPP_INST);
            batVirt.Checked = m.HasFlag(PwrModeEnum.PWR_ENABLED_BAT_INST);
            tempVirt.Checked = m.HasFlag(PwrModeEnum.PWR_ENABLED_TEMP_INST);
            
        }
        private string SupplyTypeToString(PwrSupType t)
        {
            // HasFlag with the combined mask is true only when both AC and DC are set, with or
            // without USB; the order of the label then depends on Voltage. Example: AC|DC at 12 V
            // gives "AC + DC".
            if (t.HasFlag(PwrSupType.PWR_FLAG_SUP_AC | PwrSupType.PWR_FLAG_SUP_DC))
            {
                if (Voltage < 24.8m)
                    return "AC + DC";
                else
                    return "DC + AC";
            }
            // Needs an exact match, so any other combination, such as DC|USB, gives "Unknown".
            switch (t)
            {
                case PwrSupType.PWR_FLAG_SUP_AC:
                    return "AC";
                case PwrSupType.PWR_FLAG_SUP_DC:
                    return "DC";
                case PwrSupType.PWR_FLAG_SUP_USB:
                    return "USB";
                case PwrSupType.PWR_FLAG_SUP_BAT:
                    return "Battery";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Runs on the UI thread and copies the decoded fields into the controls.
        /// </summary>
        private void UpdateStatus()
        {
            extDcEnabled.LedOn = !SupplyStatus.HasFlag(PwrSupStatus.PWR_FLAG_SUP_DCOFF);
            lblSupplyType.Text = "Supply type: " + SupplyTypeToString(SupplyType);
            // The base class's SetPendingData is called only when the supply type actually
            // changes.
            if(OldSupplyType != SupplyType)
            {
                OldSupplyType = SupplyType;
                SetPendingData();
            }

            ledChgEna.LedOn = BatFlags.HasFlag(PwrBatFlags.BATCHG_FLAG_ENABLE);
            batCharging.LedOn = BatState == PwrBatState.BATCHG_STAT_ON;

            // Device values overwrite an input only while that group is not simulated; the
            // assignment fires ValueChanged, which sends the value back to the device.
            if (!suppVirt.Checked)
                dcVoltage.Value = this.Voltage;

            if (!tempVirt.Checked)
                boardTemperature.Value = this.Temperature;

            // Setting the trackbar only when it differs avoids a needless ValueChanged; since
            // batLevel already matches, batteryLevel_ValueChanged then only updates the label.
            if(batLevel != batteryLevel.Value)
            {
                batteryLevel.Value = batLevel;
            }

            DcOut1.LedOn = DcOut[0].State;
            DcOut2.LedOn = DcOut[1].State;
        }


        private void suppVirt_CheckedChanged(object sender, EventArgs e)
        {
            UpdateMode();
        }

        /// <summary>
        /// Five bytes: the command, then the four PwrMode bytes from BitConverter. Nothing is
        /// queued while disconnected; UpdateConnected resends the mode.
        /// </summary>
        private void SendMode()
        {

            if (Data.DeviceComm.Instance.DeviceConnected)
            {
                byte[] data = new byte[5];

                data[0] = (byte)PwrCommands.MSG_MODE;

                System.BitConverter.GetBytes((uint)PwrMode).CopyTo(data, 1);
                Data.DeviceComm.Instance.SendData(TOPIC_PWR, data);
            }
        }

        /// <summary>
        /// The type starts as BAT (zero). AC is added only if it is checked and the device reports
        /// AC capability, and with DC unchecked the voltage goes out as 0. Example: 12.3 V becomes
        /// 123 tenths; the layout is the command, the type, a zero byte, then the two voltage
        /// bytes.
        /// </summary>
        private void SendSupply()
        {
            PwrSupType t = PwrSupType.PWR_FLAG_SUP_BAT;

            short dc_v = (short)(dcVoltage.Value * 10);
            if (extAc.Checked && Flags.HasFlag(PwrFlags.PWR_FLAGS_SUP_AC))
                t |= PwrSupType.PWR_FLAG_SUP_AC;

            if (extDC.Checked)
               t |= PwrSupType.PWR_FLAG_SUP_DC;
            else
                dc_v = 0;
            if (Data.DeviceComm.Instance.DeviceConnected)
            {
                byte[] data = new byte[5];

                data[0] = (byte)PwrCommands.MSG_DATA_SUPP;
                data[1] = (byte)t;
                data[2] = 0;                                // Reserved

                System.BitConverter.GetBytes(dc_v).CopyTo(data, 3);
                Data.DeviceComm.Instance.SendData(TOPIC_PWR, data);
            }
         }

        /// <summary>
        /// Two bytes: the command and the percent.
        /// </summary>
        private void SendBattery()
        {
            if (Data.DeviceComm.Instance.DeviceConnected)
            {
                byte[] data = new byte[2];

                data[0] = (byte)PwrCommands.MSG_DATA_BAT;
                data[1] = batLevel;

                Data.DeviceComm.Instance.SendData(TOPIC_PWR, data);
            }
        }

        /// <summary>
        /// Hundredths of a degree in 16 bits. Example: 20.5 becomes 2050 and -40.0 becomes -4000.
        /// </summary>
        private void SendTemperature()
        {
            short temp = (short)(boardTemperature.Value * 100);
            if (Data.DeviceComm.Instance.DeviceConnected)
            {
                byte[] data = new byte[3];

                data[0] = (byte)PwrCommands.MSG_DATA_TEMP;
                System.BitConverter.GetBytes(temp).CopyTo(data, 1);

                Data.DeviceComm.Instance.SendData(TOPIC_PWR, data);
            }
        }
        private void extDC_CheckedChanged(object sender, EventArgs e)
        {
            SendSupply();
        }

        private void extAc_CheckedChanged(object sender, EventArgs e)
        {
            SendSupply();
        }

        private void tempVirt_CheckedChanged(object sender, EventArgs e)
        {
            UpdateMode();
        }

        /// <summary>
        /// The label always follows the slider, but a message is sent only when the value differs
        /// from batLevel, which is true for user moves and not for syncs from UpdateStatus.
        /// </summary>
        private void batteryLevel_ValueChanged(object sender, EventArgs e)
        {
            batLevelStatus.Text = String.Format("{0} %", (byte)batteryLevel.Value);

            if (batteryLevel.Value != batLevel)
            {
                batLevel = (byte)batteryLevel.Value;
                SendBattery();
            }
        }

        private void batVirt_CheckedChanged(object sender, EventArgs e)
        {
            UpdateMode();
        }

        /// <summary>
        /// Showing or hiding the form switches device monitoring on or off.
        /// </summary>
        private void BatteryForm_VisibleChanged(object sender, EventArgs e)
        {
            updateMon();
        }

        private void logControl1_LogEnabledChanged()
        {
            UpdateMode();
        }

        private void boardTemperature_ValueChanged(object sender, EventArgs e)
        {
            SendTemperature();
        }

        /// <summary>
        /// Entries are dropped while the control's logging is off. Level -1 marks routine readings;
        /// level 0 marks supply type changes and charger reports.
        /// </summary>
        private void AddLog(string msg, int level)
        {
            if (logControl1.LogEnabled)
            {
                Log.LogEntry entry = new Log.LogEntry();

                entry.Message = msg;
                entry.Prefix = NAME;
                entry.Time = DateTime.Now;
                entry.Level = level;

                logger.Add(entry);
            }
        }


        /// <summary>
        /// BinaryReader reads little-endian. A message that is too short ends in
        /// EndOfStreamException and is ignored, but fields read before that point stay updated.
        /// Unknown command bytes are ignored too.
        /// </summary>
        private void PwrHandler(string topic, byte[] data, object userdata)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(data)))
            {
                try
                {
                    byte msg = br.ReadByte();
                    switch (msg)
                    {
       
                        case (byte)PwrCommands.MSG_INFO:
                            Flags = (PwrFlags)br.ReadUInt32();
                            temp_min = br.ReadInt16();
                            temp_max = br.ReadInt16();

                            // The four DC output voltage bytes follow only when either DC output
                            // flag is set.
                            if ((((uint)Flags) & (((uint)PwrFlags.PWR_FLAGS_DCOUT2)
                                               | ((uint)PwrFlags.PWR_FLAGS_DCOUT1))) > 0)
                            {
                                DcOut[0].PriVoltage = br.ReadByte();
                                DcOut[0].AltVoltage = br.ReadByte();
                                DcOut[1].PriVoltage = br.ReadByte();
                                DcOut[1].AltVoltage = br.ReadByte();
                            }
                            this.BeginInvoke(new Action(() =>
                            {
                                UpdateInfo();
                            }));
                            break;
                        case (byte)PwrCommands.MSG_DATA_SUPP:
                      
                            SupplyType = (PwrSupType)br.ReadByte();
                            SupplyStatus = (PwrSupStatus)br.ReadByte();

                            // Example: a raw value of 125 gives 12.5 V.
                            Voltage = (decimal)(br.ReadInt16() / 10.0);
                            // Compared against OldSupplyType before UpdateStatus updates it on the
                            // UI thread, so a new type logs at level 0.
                            AddLog(String.Format("Supply type: {0}, voltage: {1}V", SupplyTypeToString(SupplyType), Voltage), SupplyType == OldSupplyType ? -1 : 0);
                            this.BeginInvoke(new Action(() =>
                            {
                                UpdateStatus();
                            }));
                            break;
                        case (byte)PwrCommands.MSG_DATA_TEMP:
                            Temperature = (decimal)(br.ReadInt16() / 100.0);
                            AddLog(String.Format("Temperature: {0}", Temperature), -1);
                            this.BeginInvoke(new Action(() =>
                            {
                                UpdateStatus();
                            }));
                            break;
                        case (byte)PwrCommands.MSG_DATA_BAT:
                            // Clamped to the trackbar's maximum of 100. Example: 150 becomes 100.
                            byte bl = br.ReadByte();
                            if (bl > 100)
                                bl = 100;
                            if (bl < 0)
                                bl = 0;

                            // Logs only on change, but the display is refreshed on every message.
                            if (batLevel != bl)
                            {
                                batLevel = bl;
                                AddLog(String.Format("Battery: {0}%", batLevel), -1);
                            }
                            this.BeginInvoke(new Action(() =>
                            {
                                UpdateStatus();
                            }));
                            break;
                        case (byte)PwrCommands.MSG_DATA_CHG:
                            // Four bytes of flags followed by a four-byte signed state.
                            BatFlags = (PwrBatFlags)br.ReadUInt32();
                            BatState = (PwrBatState)br.ReadInt32();

                            AddLog(String.Format("Charger: {0}, {1}", PwrBatFlagsToString(BatFlags), PwrBatStateToString(BatState)), 0);

                            this.BeginInvoke(new Action(() =>
                            {
                                UpdateStatus();
                            }));
                            break;
                        case (byte)PwrCommands.MSG_DATA_DCOUT:
                            // One byte per output; any nonzero byte reads as true.
                            DcOut[0].State = br.ReadBoolean();
                            DcOut[1].State = br.ReadBoolean();

                            this.BeginInvoke(new Action(() =>
                            {
                                UpdateStatus();
                            }));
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
        /// Decimals are written with the invariant culture so LoadLayout can parse them under any
        /// locale.
        /// </summary>
        public override void SaveLayout(LayoutData layout)
        {
            base.SaveLayout(layout);

            layout.config["log.collapsed"] = logCollapse.Collapsed.ToString();

            layout.config["dc.present"] = extDC.Checked.ToString();
            layout.config["dc.voltage"] = dcVoltage.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
            layout.config["ac.present"] = extAc.Checked.ToString();
            layout.config["battery.level"] = batLevel.ToString();
            layout.config["temperature"] = boardTemperature.Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
            logControl1.SaveLayout(layout);
        }

        public override void LoadLayout(LayoutData layout)
        {
            bool bval;
            decimal dec;

            // Both update the mode and show the device's values where not virtual, so the saved
            // values are restored after them.
            logControl1.LoadLayout(layout);

            base.LoadLayout(layout);

            // Each value is applied only if its key exists and parses. Restoring a value fires
            // that control's change handler, which sends it when a device is connected.
            if (layout.GetBool("log.collapsed", out bval))
                logCollapse.Collapsed = bval;

            if (layout.GetBool("dc.present", out bval))
                extDC.Checked = bval;

            if (layout.GetBool("ac.present", out bval))
                extAc.Checked = bval;

            // Parsed with the invariant culture, matching SaveLayout.
            if (layout.config.ContainsKey("dc.voltage") && Decimal.TryParse(layout.config["dc.voltage"], NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out dec))
                dcVoltage.Value = dec;

            byte bat;

            // The saved battery level is applied through the trackbar, whose ValueChanged updates
            // batLevel and sends it.
            if (layout.config.ContainsKey("battery.level") && Byte.TryParse(layout.config["battery.level"], out bat))
                batteryLevel.Value = bat;

            if (layout.config.ContainsKey("temperature") && Decimal.TryParse(layout.config["temperature"], NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out dec))
                boardTemperature.Value = dec;
        }

        /// <summary>
        /// Resizes the form height to match the expanded or collapsed log area.
        /// </summary>
        private void logCollapse_FlexibleChanged(object sender, EventArgs e)
        {
            (sender as Controls.Containers.TableCollapseButton).UpdateFormHeight(this, layoutTable, e);
        }
        /// <summary>
        /// Marks Enter as handled and suppresses its key press in the numeric boxes.
        /// </summary>
        private void SilenceEnter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                e.Handled = e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Turns a typed '.' or ',' into the first character of the current culture's decimal
        /// separator. Example: with a comma-decimal culture, '.' becomes ','.
        /// </summary>
        private void DecimalConv_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.Equals('.') || e.KeyChar.Equals(','))
            {
                e.KeyChar = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
            }
        }
    }
}
