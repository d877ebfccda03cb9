/*
 * Implements the GNSS window, which exchanges binary messages with a connected device on the
 * "/GNSS" topic, shows the receiver's reported position, fix and satellites, and in virtual mode
 * builds NMEA sentences from user-entered values and sends them to the device. GnssHandler reads
 * each incoming message by its first command byte and either updates shared state (Flags,
 * GnssTypes, power, frequency, antenna) or passes decoded position data to UpdateData. Every
 * outgoing message also starts with a GNSSCommands byte and is sent only while the device is
 * connected. In virtual mode a timer, whose period GetUpdateSpeed derives from Freq, calls
 * SendNmea, which reads cached control values and the satellite grids to emit RMC, GSA, GSV, VTG
 * and GGA sentences. Methods reachable from non-UI threads marshal themselves onto the UI thread
 * with Invoke or BeginInvoke before they touch controls.
 */
using Main.Modules.GNSS;
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Main;
using GPS;
using Main.Data;
using Main.Controls.Logs;
using static Main.Controls.Containers.BaseForm;

namespace Main
{
    public class GnssForm : Main.Controls.Containers.BaseForm
    {
        /// <summary>
        /// Capability bits received in MSG_INFO; the 0x0100–0x0800 group marks supported
        /// constellations, GNSS_FLAGS_TYPE masks that group, and UpdateFeatures enables tabs and
        /// panels from these bits.
        /// </summary>
        [Flags]
        private enum GNSSFlags : uint
        {
            GNSS_FLAGS_PRESENT  = 0x01,         // GNSS module present
            GNSS_FLAGS_EXTERN   = 0x02,         // External GNSS module

            GNSS_FLAGS_GPS      = 0x0100,       // Yes, for GPS
            GNSS_FLAGS_GLONAS   = 0x0200,       // Yes, for GLONASS
            GNSS_FLAGS_GALILEO  = 0x0400,       // Yes, for GALILEO
            GNSS_FLAGS_BEIDOU   = 0x0800,       // Yes, for BEIDOU
            GNSS_FLAGS_TYPE     = 0x0F00,

            GNSS_FLAGS_ANT      = 0x00010000,   // Antenna status available
            GNSS_FLAGS_DR       = 0x00020000,   // DR-only
            GNSS_FLAGS_JAMING   = 0x00040000    // Jamming detection
        }

        /// <summary>
        /// Constellations currently enabled, as reported in MSG_CONFIG; the bits follow the order
        /// of the GNSS_FLAGS_TYPE group eight bits lower, and SendNmea treats any bit above GPS as
        /// a multi-constellation setup.
        /// </summary>
        [Flags]
        private enum GnssType : byte
        {
            GNSS_TYPE_GPS = 0x01,
            GNSS_TYPE_GLONASS = 0x02,
            GNSS_TYPE_GALILEO = 0x04,
            GNSS_TYPE_BEIDOU = 0x08,
            GNSS_TYPE_MASK = 0x0F
        }

        private enum GnssThreshold
        {
            GNSS_THRESHOLD_NONE = 0,
            GNSS_THRESHOLD_LOW = 1,
            GNSS_THRESHOLD_MEDIUM = 2,
            GNSS_THRESHOLD_HIGH = 3
        }

        /// <summary>
        /// Update rate from MSG_CONFIG; GetUpdateSpeed turns it into a timer period of 1000, 500 or
        /// 250 ms.
        /// </summary>
        private enum GnssFreq : byte
        {
            GNSS_FREQ_STANDARD = 0,
            GNSS_FREQ_FAST = 1,
            GNSS_FREQ_FASTEST = 2,
        }

        private enum GNSS_FixType : byte
        {
            GPS_NO_FIX = 1,
            GPS_2D_FIX = 2,
            GPS_3D_FIX = 3
        }

        /// <summary>
        /// First byte of every message on the GNSS topic; GnssHandler acts on INFO, CONFIG, STATUS,
        /// DATA_NMEA and DATA_POS, while this form sends MODE, DATA_ANT, DATA_VERB and DATA_NMEA.
        /// </summary>
        private enum GNSSCommands : uint
        {
            MSG_INFO = 1,
            MSG_MODE = 2,
            MSG_CONFIG = 3,
            MSG_STATUS = 4,
            MSG_DATA_ANT = 5,
            MSG_DATA_NMEA = 6,
            MSG_DATA_VERB = 7,
            MSG_DATA_POS = 8,
        }

        /// <summary>
        /// Antenna condition carried as a single byte, both in received MSG_STATUS and in the
        /// MSG_DATA_ANT messages SendAntenna builds.
        /// </summary>
        private enum GnssAntennaState
        {
            GNSS_ANT_UNKNOWN = 0,
            GNSS_ANT_PRESENT = 1,
            GNSS_ANT_SHORT = 2,
            GNSS_ANT_MISSING = 3
        }

        /// <summary>
        /// Bits of the 32-bit mask sent in MSG_MODE; SetMode sets or clears one bit and then
        /// resends the whole mask, so every bit set elsewhere is preserved.
        /// </summary>
        [Flags]
        private enum GnssModeEnum : uint
        {
            GNSS_MODE_MON = 0x01,
            GNSS_MODE_INST = 0x02,
            GNSS_MODE_LOG = 0x04
        }

        /// <summary>
        /// First byte of MSG_CONFIG; any value other than OFF makes GnssPower true, and LP also
        /// sets GnssPowerLp, which makes SendNmea skip the GSV sentences.
        /// </summary>
        private enum GnssPowerState : byte
        {
            GNSS_POWER_OFF = 0,
            GNSS_POWER_LP = 1,
            GNSS_POWER_ON = 2
        }

        /// <summary>
        /// Sentence indices sent as a start/stop pair in MSG_DATA_VERB; this form always requests
        /// the range from RMC to GGA.
        /// </summary>
        private enum enumNMEA : byte
        {
            NMEA_GGA = 0,
            NMEA_GLL = 1,
            NMEA_GSA = 2,
            NMEA_GSV = 3,
            NMEA_RMC = 4,
            NMEA_VTG = 5,
            NMEA_GLGSV = 6,
            NMEA_GAGSV = 7,
            NMEA_GBGSV = 8
        }

        /// <summary>
        /// Zero until MSG_CONFIG arrives, so until then updateTotals counts no satellites and
        /// SendNmea emits no GSA or GSV sentences.
        /// </summary>
        private GnssType GnssTypes = 0;
        private GnssFreq Freq = GnssFreq.GNSS_FREQ_STANDARD;
        private GnssThreshold Threshold = GnssThreshold.GNSS_THRESHOLD_NONE;

        /// <summary>
        /// Zero until MSG_INFO arrives, so a device that connects before sending its info leaves
        /// the form disabled through SetEnabled(false).
        /// </summary>
        private GNSSFlags Flags { get; set; } = 0;
        /// <summary>
        /// Passed to GnssGenConfig.GetConfig to pick how sentences are formatted; it is 0 when
        /// MSG_INFO ends after the flags.
        /// </summary>
        private uint ModuleType { get; set; } = 0;
        /// <summary>
        /// AntennaState holds the last MSG_STATUS value; OldAntennaState lets UpdateAntenna detect
        /// a change and call SetPendingData once per change.
        /// </summary>
        private GnssAntennaState AntennaState = GnssAntennaState.GNSS_ANT_UNKNOWN, OldAntennaState = GnssAntennaState.GNSS_ANT_UNKNOWN;

        private readonly DeviceComm comm;
        private Log logger;

        private readonly string TOPIC_GNSS = "/GNSS";
        private readonly string NAME = "gnss";
        private readonly char[] split_vals = new char[] { '/', '.' };

        private bool GnssPower { get; set; } = false;
        /// <summary>
        /// Mask last sent to the device in MSG_MODE; starts empty and is changed only through
        /// SetMode.
        /// </summary>
        private GnssModeEnum GnssMode = 0;
        /// <summary>
        /// Signalled in Shutdown so that anything waiting on this event is released when the form
        /// shuts down.
        /// </summary>
        private System.Threading.AutoResetEvent sendUpdateEvent = new System.Threading.AutoResetEvent(false);

        /// <summary>
        /// Drives SendNmea and updateTotals in virtual mode; the constructor sets its
        /// SynchronizingObject so Elapsed is raised on the UI thread.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer(1000);

        /// <summary>
        /// Fix levels stored in fix; they match the mode byte of MSG_DATA_POS, where UpdateData
        /// also maps the value 4 to the 3D + SBAS button.
        /// </summary>
        private const int GPS_NO_FIX = 1;
        private const int GPS_2D_FIX = 2;
        private const int GPS_3D_FIX = 3;
        private const int GPS_DR_FIX = 5;
        /// <summary>
        /// Current fix level from the radio buttons; a 3D fix with SBAS is stored as 3 with sbasFix
        /// true rather than as its own level.
        /// </summary>
        private int fix = GPS_2D_FIX;
        private bool sbasFix = false;
        /// <summary>
        /// Written from the SBAS byte of MSG_CONFIG and from the GPS capability flag in
        /// UpdateFeatures, so whichever of those runs last decides the value.
        /// </summary>
        private bool sbasEnabled = false;

        /// <summary>
        /// Copies of the up-down box values kept current by the ValueChanged handlers; SendNmea
        /// reads these instead of the controls.
        /// </summary>
        private double cacheAlt=0, cacheSpeed=0, cacheCourse=0, cachePDoP=0, cacheVDoP=0, cacheHDoP=0;

        /// <summary>
        /// True only when MSG_CONFIG reports the low-power state; SendNmea then leaves out the GSV
        /// sentences.
        /// </summary>
        private bool GnssPowerLp = false;

        #region Constructor
        /// <summary>
        /// Wires the form to the device link and logger, applies Mono layout workarounds, and seeds
        /// fix, caches and enabled state from the designer defaults before the first message
        /// arrives.
        /// </summary>
        public GnssForm()
        {
            // Must run first, since every following line reads or changes designer-created
            // controls.
            InitializeComponent();
            // Under Mono a table keeps a fixed row's height when the font scales its controls,
            // ignores a span that ends in its last column, sizes an AutoSize up-down box a few
            // pixels wide and gives a table first in a flow column the whole width (this one takes
            // the column's instead); an up-down box's arrows cover the right end of its text.
            if (Utils.IsMono)
            {
                layoutTable.RowStyles[0].SizeType = SizeType.AutoSize;
                foreach (NumericUpDown num in new[] { pdopNum, vdopNum, hdopNum, altitudeNum, speedNum, courseNum })
                    num.TextAlign = HorizontalAlignment.Left;
                altitudeNum.Dock = DockStyle.Fill;
                latCoord.AutoSize = lonCoord.AutoSize = false;
                tableLayoutPanel1.SetColumnSpan(latCoord, 1);
                tableLayoutPanel1.SetColumnSpan(lonCoord, 1);
                MonoUndockFill(this);
                tableLayoutPanel4.AutoSize = false;
                tableLayoutPanel4.Dock = DockStyle.Fill;
            }

            RestoreLayoutSize = false;
            comm = DeviceComm.Instance;
            // Both the link-level and the device-level connection events end in UpdateConnected,
            // which acts only when the device itself is connected.
            comm.ConnectedChanged += ConnectionChanged;
            comm.DeviceConnectedChanged += DeviceConnectionChanged;

            // Every message on the GNSS topic from now on goes to GnssHandler; the third argument
            // is the user data, here null.
            comm.RegisterModule(TOPIC_GNSS, GnssHandler, null);

            logger = Log.Instance;
            // Log entries with the "gnss" prefix created by AddLog are shown in logControl1.
            logger.AddLogHandler(NAME, logControl1.Log);

            logCollapse.Collapsed = true;

            timer.Elapsed += Timer_Tick;
            // Makes the System.Timers.Timer raise Elapsed through this form, so Timer_Tick may
            // touch controls directly.
            timer.SynchronizingObject = this;

            // Default position in degrees, minutes and ten-thousandths of a minute;
            // restoreButton_Click writes the same values back.
            latCoord.Value = new CoordinateBox.DecimalMinutesData(55, 51, 3075, true);
            lonCoord.Value = new CoordinateBox.DecimalMinutesData( 9, 51, 547, true);

            // GnssTypes is still 0 and GnssPower false here, so this only writes zero totals and
            // sets ModuleStatus to None.
            updateTotals();
            gpsSats.Type = SatelliteData.SatelliteType.GPS;
            sbasSatellites.Type = SatelliteData.SatelliteType.SBAS;
            glonassSats.Type = SatelliteData.SatelliteType.GLONASS;
            galileoSats.Type = SatelliteData.SatelliteType.GALILEO;
            beidouSats.Type = SatelliteData.SatelliteType.BEIDOU;

            // Owner drawing lets tabControl1_DrawItem paint disabled constellation tabs in grey
            // text.
            tabControl1.DrawMode = TabDrawMode.OwnerDrawFixed;

            // The list is reduced to the single decimal-minutes system, which is also the system
            // both coordinate boxes use.
            formatList.Items.Clear();
            formatList.Items.Add(CoordinateBox.CoordinateSystem.DegreeDecimalMinutes);
            formatList.SelectedItem = lonCoord.System;

            // Derives fix and sbasFix from the designer's checked radio button (3D), since
            // CheckedChanged does not fire for that initial state.
            fix_CheckedChanged(null, EventArgs.Empty);

            // The ValueChanged handlers are attached after the designer sets the initial values,
            // so the caches must be filled here by hand.
            cachePDoP = (double)pdopNum.Value;
            cacheVDoP = (double)vdopNum.Value;
            cacheHDoP = (double)hdopNum.Value;
            cacheCourse = (double)courseNum.Value;
            cacheSpeed = (double)speedNum.Value;
            cacheAlt = (double)altitudeNum.Value;

            // gnssVirt starts unchecked, so this makes the inputs read-only or disabled and stops
            // the timer.
            UpdateEnabled();
            SetUpdatePeriod(1000);
        }
        #endregion

        #region DeviceMessage
        /// <summary>
        /// Runs on the UI thread through SynchronizingObject; each tick sends one full set of NMEA
        /// sentences and refreshes the satellite totals.
        /// </summary>
        private void Timer_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            SendNmea();
            updateTotals();
        }

        /// <summary>
        /// Set update period
        /// </summary>
        /// <param name="ms">Milliseconds</param>
        public void SetUpdatePeriod(int ms)
        {
            // System.Timers.Timer rejects an interval of zero or less; callers here pass 1000, 500
            // or 250.
            timer.Interval = ms;
        }

        /// <summary>
        /// Calls the base shutdown first, then releases any thread waiting on sendUpdateEvent.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
            sendUpdateEvent.Set();
        }

        #endregion

        #region Form methods

        /// <summary>
        /// Sums in-view and used satellites over the enabled constellations and sets ModuleStatus
        /// from the fix level; used satellites count only when fix is above no-fix, and SBAS adds
        /// to used but never to in view.
        /// </summary>
        private void updateTotals()
        {
            // Can be reached from non-UI threads, so it re-queues itself with BeginInvoke and
            // returns.
            if(InvokeRequired)
            {
                BeginInvoke(new Action(updateTotals));
                return;
            }

            int inView = 0, used = 0;
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GPS))
            {
                inView += gpsSats.Type.InView;
                if (fix > GPS_NO_FIX) used += gpsSats.Type.InUse;
            }
            // SBAS satellites count as used only when SBAS is enabled and the 3D + SBAS fix is
            // chosen.
            if (sbasEnabled && sbasFix)
            {
                used += sbasSatellites.Type.InUse;
            }
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GLONASS))
            { 
                inView += glonassSats.Type.InView;
                if (fix > GPS_NO_FIX) used += glonassSats.Type.InUse;
            }
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GALILEO))
            {
                inView += galileoSats.Type.InView;
                if (fix > GPS_NO_FIX) used += galileoSats.Type.InUse;
            }
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_BEIDOU)) {
                inView += beidouSats.Type.InView;
                if (fix > GPS_NO_FIX) used += beidouSats.Type.InUse;
            }

            inViewLabel.Text = inView.ToString();
            usedLabel.Text = used.ToString();

            // Example: fix 3 with sbasFix gives 4 and a blue status, fix 3 alone gives green, 2D
            // yellow, no fix red; the DR level 5 is also at least 4 and shows blue.
            int curFix = fix;
            if (curFix == 3 && sbasFix)
                curFix = 4;

            // With the receiver powered off the status is None whatever the fix.
            if (GnssPower)
            {
                if (curFix >= 4)
                    ModuleStatus = ModuleStatusEnum.Blue;
                else if (curFix >= 3)
                    ModuleStatus = ModuleStatusEnum.Green;
                else if (curFix >= 2)
                    ModuleStatus = ModuleStatusEnum.Yellow;
                else
                    ModuleStatus = ModuleStatusEnum.Red;
            }
            else ModuleStatus = ModuleStatusEnum.None;
        }

        private void ConnectionChanged(object sender, EventArgs e)
        {
            // Connection events can still arrive after the form is closed; disposed forms ignore
            // them.
            if (IsDisposed) return;
            UpdateConnected();
        }

        private void DeviceConnectionChanged(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            UpdateConnected();
        }

        /// <summary>
        /// On device connect, enables the form according to the PRESENT flag, resends the current
        /// mode mask and refreshes status and timer state.
        /// </summary>
        private void UpdateConnected()
        {
            if (IsDisposed) return;
            if (DeviceComm.Instance.DeviceConnected)
            {
                SetEnabled(Flags.HasFlag(GNSSFlags.GNSS_FLAGS_PRESENT));
                SendMode();
                UpdateStatus();
            }
        }

        /// <summary>
        /// Applies MSG_INFO capabilities to the UI; it runs on the UI thread via the BeginInvoke in
        /// GnssHandler.
        /// </summary>
        private void UpdateFeatures()
        {
            SuspendLayout();
            gpsTab.Enabled = Flags.HasFlag(GNSSFlags.GNSS_FLAGS_GPS);
            // The SBAS tab follows the GPS capability bit, because SBAS satellites are only used
            // together with GPS.
            sbasTab.Enabled = Flags.HasFlag(GNSSFlags.GNSS_FLAGS_GPS);
            glonassTab.Enabled = Flags.HasFlag(GNSSFlags.GNSS_FLAGS_GLONAS);
            galileoTab.Enabled = Flags.HasFlag(GNSSFlags.GNSS_FLAGS_GALILEO);
            beiDouTab.Enabled = Flags.HasFlag(GNSSFlags.GNSS_FLAGS_BEIDOU);
            // If the shown tab has just been disabled, selection moves to index 0, the Position
            // tab, which is never disabled here.
            if (!tabControl1.SelectedTab.Enabled)
                tabControl1.SelectedIndex = 0;
            // Forces a repaint so tabControl1_DrawItem redraws tab captions with their new enabled
            // colours.
            tabControl1.Invalidate();

            sbasEnabled = Flags.HasFlag(GNSSFlags.GNSS_FLAGS_GPS);
            fixDR.Visible = Flags.HasFlag(GNSSFlags.GNSS_FLAGS_DR);

            antennaGroup.Visible = Flags.HasFlag(GNSSFlags.GNSS_FLAGS_ANT);
            ResumeLayout();
        }

        /// <summary>
        /// Runs the timer only when virtual mode is on and the receiver is powered, and lets each
        /// satellite grid show data only for powered, enabled constellations.
        /// </summary>
        private void updateNmeaProviders()
        {
            timer.Enabled = gnssVirt.Checked && GnssPower;
            gpsSats.TypeEnabled = GnssPower && GnssTypes.HasFlag(GnssType.GNSS_TYPE_GPS);
            sbasSatellites.TypeEnabled = GnssPower && sbasEnabled;
            glonassSats.TypeEnabled = GnssPower && GnssTypes.HasFlag(GnssType.GNSS_TYPE_GLONASS);
            galileoSats.TypeEnabled = GnssPower && GnssTypes.HasFlag(GnssType.GNSS_TYPE_GALILEO);
            beidouSats.TypeEnabled = GnssPower && GnssTypes.HasFlag(GnssType.GNSS_TYPE_BEIDOU);
        }

        /// <summary>
        /// Example: with GnssMode 0x01 (MON), SetMode(INST, true) makes it 0x03 and SetMode(MON,
        /// false) then makes it 0x02; each call resends the mask and refreshes status.
        /// </summary>
        private void SetMode(GnssModeEnum mode, bool state)
        {
            if(state)
                GnssMode |= mode;
            else
                GnssMode = GnssMode & ~mode;

            SendMode();
            UpdateStatus();
        }

        /// <summary>
        /// Sends the mode mask as a 5-byte message, the command byte followed by the 32-bit mask;
        /// nothing is sent while the device is disconnected.
        /// </summary>
        private void SendMode()
        {
            if (DeviceComm.Instance.DeviceConnected)
            {
                byte[] msgBytes = new byte[5];
                msgBytes[0] = (byte)GNSSCommands.MSG_MODE;
                // BitConverter writes the mask in the machine's byte order, little-endian on
                // common hosts, so mask 0x03 becomes bytes 03 00 00 00.
                BitConverter.GetBytes((uint)GnssMode).CopyTo(msgBytes, 1);
                DeviceComm.Instance.SendData(TOPIC_GNSS, msgBytes);

                // When virtual input is active the device is also told which sentence range to
                // expect.
                if(GnssMode.HasFlag(GnssModeEnum.GNSS_MODE_INST))
                    SendVerbs(enumNMEA.NMEA_RMC, enumNMEA.NMEA_GGA);
            }
        }

        /// <summary>
        /// Sends the virtual antenna state in byte 1 of a 5-byte message; a checked short-circuit
        /// box wins over the present box, and with neither checked the state sent is missing.
        /// </summary>
        private void SendAntenna()
        {
            if (DeviceComm.Instance.DeviceConnected)
            {
                byte[] msgBytes = new byte[5];
                msgBytes[0] = (byte)GNSSCommands.MSG_DATA_ANT;

                GnssAntennaState ant = GnssAntennaState.GNSS_ANT_UNKNOWN;

                if (antShorted.Checked) ant = GnssAntennaState.GNSS_ANT_SHORT;
                else if (antPresent.Checked) ant = GnssAntennaState.GNSS_ANT_PRESENT;
                else ant = GnssAntennaState.GNSS_ANT_MISSING;

                msgBytes[1] = (byte)ant;

                DeviceComm.Instance.SendData(TOPIC_GNSS, msgBytes);
            }
        }

        /// <summary>
        /// Maps the update rate to a timer period in milliseconds; unknown values fall back to the
        /// standard 1000 ms.
        /// </summary>
        private int GetUpdateSpeed(GnssFreq f)
        {
            switch (f)
            {
                case GnssFreq.GNSS_FREQ_STANDARD: return 1000;
                case GnssFreq.GNSS_FREQ_FAST: return 500;
                case GnssFreq.GNSS_FREQ_FASTEST: return 250;
                default: return 1000;
            }
        }

        /// <summary>
        /// Reflects power on the LED and reconciles the timer, virtual flag, timer period and grid
        /// states with the current settings; re-queues itself on the UI thread when needed.
        /// </summary>
        private void UpdateStatus()
        {
            if(InvokeRequired)
            {
                BeginInvoke(new Action(UpdateStatus));
                return;
            }

            gnssPower.LedOn = GnssPower;

            // start transmit data
            if (!timer.Enabled && gnssVirt.Checked) 
            {
                // send update message
                SendVerbs(enumNMEA.NMEA_RMC, enumNMEA.NMEA_GGA);
            }

            // This assignment is overwritten at the end by updateNmeaProviders, which makes the
            // timer's final state depend on virtual mode and GnssPower.
            timer.Enabled = gnssVirt.Checked && DeviceComm.Instance.DeviceConnected;
            VirtualEnabled = gnssVirt.Checked;

            // Applies the receiver's reported rate, so the timer sends sentences every 1000, 500
            // or 250 ms.
            SetUpdatePeriod(GetUpdateSpeed(Freq));

            updateNmeaProviders();
        }

        /// <summary>
        /// Toggling virtual input sets or clears the INST bit on the device, then switches the
        /// input controls between editable and read-only.
        /// </summary>
        private void gnssVirt_CheckedChanged(object sender, EventArgs e)
        {
            SetMode(GnssModeEnum.GNSS_MODE_INST, gnssVirt.Checked);
            UpdateEnabled();
        }

        /// <summary>
        /// Makes every input control editable only in virtual mode, so in live mode the controls
        /// just display data from UpdateData.
        /// </summary>
        private void UpdateEnabled()
        {
            restoreButton.Enabled = gnssVirt.Checked;
            hdopNum.Enabled = gnssVirt.Checked;
            vdopNum.Enabled = gnssVirt.Checked;
            pdopNum.Enabled = gnssVirt.Checked;
            speedNum.Enabled = gnssVirt.Checked;
            courseNum.Enabled = gnssVirt.Checked;
            latCoord.ReadOnly = !gnssVirt.Checked;
            lonCoord.ReadOnly = !gnssVirt.Checked;
            altitudeNum.Enabled = gnssVirt.Checked;
            fixPanel.Enabled = gnssVirt.Checked;
            gpsSats.ReadOnly = !gnssVirt.Checked;
            sbasSatellites.ReadOnly = !gnssVirt.Checked;
            glonassSats.ReadOnly = !gnssVirt.Checked;
            galileoSats.ReadOnly = !gnssVirt.Checked;
            beidouSats.ReadOnly = !gnssVirt.Checked;
            antennaPanel.Enabled = gnssVirt.Checked;
            // An indeterminate check box still counts as Checked, so without resetting it
            // SendAntenna would read a display-only state as short or present once the user edits
            // in virtual mode.
            if(gnssVirt.Checked)
            {
                if (antPresent.CheckState == CheckState.Indeterminate) antPresent.Checked = false;
                if (antShorted.CheckState == CheckState.Indeterminate) antShorted.Checked = false;
            }
            // Last writer of timer.Enabled on a virtual toggle; it runs after SetMode, so it
            // overrides what UpdateStatus set.
            timer.Enabled = gnssVirt.Checked;
        }

        /// <summary>
        /// Sends one NMEA sentence as command byte plus ASCII text; ASCII encoding produces one
        /// byte per character, so the buffer of 1 + length always fits.
        /// </summary>
        private void SendData(string nmea)
        {
            if (DeviceComm.Instance.DeviceConnected)
            {
                byte[] msgBytes = new byte[1 + nmea.Length];
                msgBytes[0] = (byte)GNSSCommands.MSG_DATA_NMEA;
                Encoding.ASCII.GetBytes(nmea).CopyTo(msgBytes, 1);
                DeviceComm.Instance.SendData(TOPIC_GNSS, msgBytes);
            }
        }

        /// <summary>
        /// Sends a 3-byte message naming the first and last sentence indices the device should
        /// handle.
        /// </summary>
        private void SendVerbs(enumNMEA start, enumNMEA stop)
        {
            if (DeviceComm.Instance.DeviceConnected)
            {
                byte[] msgBytes = new byte[3];
                msgBytes[0] = (byte)GNSSCommands.MSG_DATA_VERB;
                msgBytes[1] = (byte)start;
                msgBytes[2] = (byte)stop;
                DeviceComm.Instance.SendData(TOPIC_GNSS, msgBytes);
            }
        }

        /// <summary>
        /// Returns value cast to TEnum when it is a defined member, else the fallback; value must
        /// be boxed with the enum's underlying type, as the byte read in GnssHandler is for
        /// SatGroupType.
        /// </summary>
        private TEnum EnumTryParse<TEnum>(object value, TEnum fallback)
        {
            TEnum result = fallback;
            if(Enum.IsDefined(typeof(TEnum), value))
                result = (TEnum)value;
            return result;
        }

        /// <summary>
        /// Splits a packed coordinate into degrees, minutes and ten-thousandths of a minute;
        /// example: 55513075 gives 55°, 51 and 3075, positive; any value of zero or below is marked
        /// as the negative direction.
        /// </summary>
        private CoordinateBox.DecimalMinutesData GetCoord(int val)
        {
            return new CoordinateBox.DecimalMinutesData
            {
                degree = Math.Abs(val) / 1000000,
                min = Math.Abs(val) / 10000 % 100,
                decMin = Math.Abs(val) % 10000,
                posDir = val > 0,
            };
        }

        private delegate void UpdateDataHandler(PosData pd);
        /// <summary>
        /// Copies decoded position data into the controls, fix buttons and satellite grids; it does
        /// nothing in virtual mode so live data never overwrites what the user is entering.
        /// </summary>
        private void UpdateData(PosData pd)
        {
            if (gnssVirt.Checked) return;
            if(InvokeRequired)
            {
                try
                {
                    // Invoke runs synchronously on the UI thread; if the form is closed meanwhile
                    // the ObjectDisposedException is ignored and the data dropped.
                    Invoke(new UpdateDataHandler(UpdateData), new object[] { pd });
                }
                catch (ObjectDisposedException) { }
                return;
            }
            // A value outside an up-down box's range throws ArgumentOutOfRangeException, which
            // skips the remaining control updates but still lets fix and satellites be applied.
            try
            {
                // Fixed-point scaling: DOP values are hundredths (118 gives 1.18), speed
                // thousandths (12345 gives 12.345) and course hundredths; altitude is used
                // unscaled.
                hdopNum.Value = (decimal)(pd.hdop / 100.0);
                vdopNum.Value = (decimal)(pd.vdop / 100.0);
                pdopNum.Value = (decimal)(pd.pdop / 100.0);
                speedNum.Value = (decimal)(pd.sog / 1000.0);
                courseNum.Value = (decimal)(pd.cog / 100.0);
                latCoord.Value = GetCoord(pd.lat);
                lonCoord.Value = GetCoord(pd.lon);
                altitudeNum.Value = pd.height;
            }
            catch (ArgumentOutOfRangeException) { } // just stop updating UI then
            // Checking a radio button raises fix_CheckedChanged, which updates fix and sbasFix
            // from the new selection; mode 4 selects 3D + SBAS and unknown values select no fix.
            switch(pd.mode)
            {
                case GPS_2D_FIX: fix2d.Checked = true; break;
                case GPS_3D_FIX: fix3d.Checked = true; break;
                case 4: fixSBAS.Checked = true; break;
                case GPS_DR_FIX: fixDR.Checked = true; break;
                default: fixNo.Checked = true; break;
            }

            // Groups with an unknown type have no grid and are skipped.
            foreach(var group in pd.sat_groups)
            {
                SatelliteGrid grid;
                switch(group.Type)
                {
                    case SatGroupType.SAT_GROUP_GPS: grid = gpsSats; break;
                    case SatGroupType.SAT_GROUP_SBAS: grid = sbasSatellites; break;
                    case SatGroupType.SAT_GROUP_GLONASS: grid = glonassSats; break;
                    case SatGroupType.SAT_GROUP_GALILEO: grid = galileoSats; break;
                    case SatGroupType.SAT_GROUP_BEIDOU: grid = beidouSats; break;
                    default: grid = null; break;
                }
                if(grid != null)
                {
                    int i;
                    grid.SuspendLayout();
                    // A grid shows at most 16 satellites; any beyond that in a group are ignored.
                    for (i = 0; i < group.SatCount && i < 16; i++)
                    {
                        var s = group.Sats[i];
                        grid.SetSat(i, s.SVID, s.El, s.Az, s.SNR, true, s.track.HasFlag(SatTrack.GNSS_SATELLITE_TRACKED), 
                            s.track.HasFlag(SatTrack.GNSS_SATELLITE_USED));
                    }
                    // Clears the remaining rows with SVID -1 so satellites from the previous
                    // update do not linger.
                    for(; i < 16; i++)
                        grid.SetSat(i, -1, 0, 0, 0, false, false, false);
                    grid.ResumeLayout();
                }
            }

            // Totals and status are refreshed after the fix buttons and grids have changed.
            updateTotals();
        }

        /// <summary>
        /// Shows the received antenna state in live mode: unknown makes both boxes indeterminate,
        /// otherwise each box shows whether its state matches; changing CheckState can raise
        /// CheckedChanged, which calls SendAntenna.
        /// </summary>
        private void UpdateAntenna()
        {
            if (InvokeRequired) { BeginInvoke(new Action(UpdateAntenna)); return; }
            if (!gnssVirt.Checked)
            {
                if (AntennaState == GnssAntennaState.GNSS_ANT_UNKNOWN)
                {
                    antPresent.CheckState = CheckState.Indeterminate;
                    antShorted.CheckState = CheckState.Indeterminate;
                }
                else
                {
                    antPresent.CheckState = AntennaState == GnssAntennaState.GNSS_ANT_PRESENT ? CheckState.Checked : CheckState.Unchecked;
                    antShorted.CheckState = AntennaState == GnssAntennaState.GNSS_ANT_SHORT ? CheckState.Checked : CheckState.Unchecked;
                }

                // SetPendingData is called once per actual change in antenna state, not for
                // repeated identical reports.
                if (OldAntennaState != AntennaState)
                {
                    OldAntennaState = AntennaState;
                    SetPendingData();
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds a timestamped entry with the "gnss" prefix to the shared logger, but only while
        /// logging is switched on in logControl1.
        /// </summary>
        private void AddLog(string message)
        {
            if (logControl1.LogEnabled)
            {
                Log.LogEntry entry = new Log.LogEntry();
                entry.Message = message;
                entry.Prefix = NAME;
                entry.Time = DateTime.Now;
                logger.Add(entry);
            }
        }

        #region Receive Message
        /// <summary>
        /// Parses one binary message, little-endian as BinaryReader reads it; the first byte
        /// selects the layout, command values with no case here are ignored, and a message too
        /// short for its layout ends in EndOfStreamException, which drops the rest of that message.
        /// </summary>
        private void GnssHandler(string topic, byte[] data, object userdata)
        {
            using (BinaryReader r = new BinaryReader(new MemoryStream(data)))
            {
                try
                {
                    // first get cmd
                    GNSSCommands cmd = (GNSSCommands)r.ReadByte();
                    switch (cmd)
                    {
                        case GNSSCommands.MSG_INFO:
                            // Flags are stored before the optional module type is read, so a
                            // 5-byte info message still updates capabilities with ModuleType 0.
                            Flags = (GNSSFlags)r.ReadUInt32();
                            try
                            {
                                ModuleType = r.ReadUInt32();
                            }
                            catch(EndOfStreamException)
                            {
                                ModuleType = 0;
                            }
                            // SetEnabled runs directly on this thread, whereas UpdateFeatures
                            // touches tab pages and is queued on the UI thread.
                            SetEnabled(Flags.HasFlag(GNSSFlags.GNSS_FLAGS_PRESENT));
                            BeginInvoke(new Action(() => { UpdateFeatures(); }));
                            AddLog($"GNSS Info: {GNSSFlagsToString(Flags)}, Module type {ModuleType}");
                            break;
                        case GNSSCommands.MSG_CONFIG:
                            // Five bytes in order: power state, constellation mask, update rate,
                            // SBAS on/off, threshold; all are read before any state is changed, so
                            // a short message changes nothing.
                            var powerMode = (GnssPowerState)r.ReadByte();
                            var types = (GnssType)r.ReadByte();
                            var freq = (GnssFreq)r.ReadByte();
                            var sbasByte = r.ReadByte();
                            var threshold = (GnssThreshold)r.ReadByte();
                            GnssPower = powerMode != GnssPowerState.GNSS_POWER_OFF;
                            GnssPowerLp = powerMode == GnssPowerState.GNSS_POWER_LP;
                            Freq = freq;
                            GnssTypes = types;
                            Threshold = threshold;
                            sbasEnabled = sbasByte != 0;
                            // UpdateStatus applies the new power and rate to the LED, timer and
                            // grids.
                            UpdateStatus();
                            break;
                        case GNSSCommands.MSG_STATUS:
                            // One byte of antenna state; UpdateAntenna shows it only when not in
                            // virtual mode.
                            var antState = r.ReadByte();
                            AntennaState = (GnssAntennaState)antState;
                            AddLog($"GNSS antenna state: {AntennaStateToString(AntennaState)}");
                            UpdateAntenna();
                            break;

                        case GNSSCommands.MSG_DATA_NMEA:
                            // The text is everything after the command byte, decoded as ASCII, and
                            // is only logged.
                            string nmea = Encoding.ASCII.GetString(data, 1, data.Length - 1);
                            AddLog($"NMEA: {nmea}");
                            break;
                        case GNSSCommands.MSG_DATA_POS:
                            PosData pd;
                            // Fixed part of 40 bytes after the command: mode, date, time,
                            // milliseconds, latitude, longitude, height, speed, course, three DOP
                            // values, satellites in view and used, and the group count.
                            pd = new PosData
                            {
                                mode = r.ReadByte(),
                                date = r.ReadUInt32(),
                                time = r.ReadUInt32(),
                                msTime = r.ReadUInt16(),

                                lat = r.ReadInt32(),
                                lon = r.ReadInt32(),
                                height = r.ReadInt32(),

                                sog = r.ReadUInt32(),
                                cog = r.ReadUInt32(),

                                pdop = r.ReadUInt16(),
                                hdop = r.ReadUInt16(),
                                vdop = r.ReadUInt16(),

                                sat_view = r.ReadByte(),
                                sat_used = r.ReadByte(),
                                sat_group_count = r.ReadByte(),
                            };
                            // Each group is a type byte and a count byte followed by 7 bytes per
                            // satellite: track flags, SVID, azimuth, signed elevation and SNR.
                            pd.sat_groups = new SatGroup[pd.sat_group_count];
                            for (int g = 0; g < pd.sat_group_count; g++)
                            {
                                SatGroup grp = new SatGroup();
                                // A type byte that is not a defined group becomes
                                // SAT_GROUP_UNKNOWN, which UpdateData then skips.
                                grp.Type = EnumTryParse(r.ReadByte(), SatGroupType.SAT_GROUP_UNKNOWN);
                                grp.SatCount = r.ReadByte();
                                grp.Sats = new SatInfo[grp.SatCount];
                                for(int s = 0; s < grp.SatCount; s++)
                                {
                                    var sat = new SatInfo
                                    {
                                        track = (SatTrack)r.ReadByte(),
                                        SVID = r.ReadUInt16(),
                                        Az = r.ReadUInt16(),
                                        El = r.ReadSByte(),
                                        SNR = r.ReadByte(),
                                    };
                                    grp.Sats[s] = sat;
                                }
                                pd.sat_groups[g] = grp;
                            }

                            // Only reached once the whole message has been read, so a truncated
                            // position message never updates the UI.
                            UpdateData(pd);
                            break;
                    }
                }
                catch (EndOfStreamException) { }
            }
        }
        #endregion

        #region Form control changed
        /// <summary>
        /// Runs for every button that changes, both the one unchecked and the one checked, and
        /// recomputes fix from whichever is checked; 3D + SBAS gives fix 3 with sbasFix true.
        /// </summary>
        private void fix_CheckedChanged(object sender, EventArgs e)
        {
            if (fixSBAS.Checked)
            {
                sbasFix = true;
                fix = GPS_3D_FIX;
            }
            else
            {
                sbasFix = false;
                if (fixNo.Checked) fix = GPS_NO_FIX;
                if (fix2d.Checked) fix = GPS_2D_FIX;
                if (fix3d.Checked) fix = GPS_3D_FIX;
                if (fixDR.Checked) fix = GPS_DR_FIX;
            }

            updateTotals();
        }

        /// <summary>
        /// Lets the list write the IDs of its used satellites into svId from index start and
        /// returns how many it wrote.
        /// </summary>
        private int GetSatsUsed(int[] svId, int start, ISatelliteList list)
        {
            return list.GetSatsUsed(svId, start);
        }

        /// <summary>
        /// Lets the list append its in-view satellites to data and returns the count it reports.
        /// </summary>
        private int FindSats(List<SatData> data, ISatelliteList list)
        {
            return list.GetSatsInView(data);
        }

        /// <summary>
        /// Appends GSV sentences to the sample: one series for GPS with SBAS satellites appended
        /// when the SBAS fix is active, then one series per other enabled constellation, each with
        /// its own talker ID.
        /// </summary>
        private void AddSendGSV(GnssSample g, GnssGenConfig cfg)
        {
            int numSv = 0;
            List<SatData> sats = new List<SatData>();
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GPS))
            {
                numSv = FindSats(sats, gpsSats);
            }
            // SBAS satellites are listed inside the GPS series, so they appear only when GPS is
            // enabled as well.
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GPS) && sbasEnabled && sbasFix)
            {
                numSv += FindSats(sats, sbasSatellites);
            }

            // lines
            int lines = (sats.Count + 3) / 4;
            // Four satellites fit in each sentence, so the count is rounded up: 10 satellites give
            // 3 sentences, the last holding 2; with no satellites no sentence is added.
            for (int i = 0; i < lines; i++)
            {
                GSV gsv = new GSV();
                gsv.NumMsg = lines;
                gsv.MsgNum = i + 1;
                gsv.NumSv = numSv;
                for (int j = 0; j < 4; j++)
                {
                    int idx = i * 4 + j;
                    if (idx < sats.Count)
                        gsv.Sats[j] = sats[idx];
                }
                // Signal ID 0 stands for all signals of the constellation.
                gsv.SignalId = 0; // All signal
                gsv.TalkerId = "GP"; // GP - GPS
                g.Entries.Add(gsv);
            }
            // Each constellation restarts the list and count, so sentence numbers and totals are
            // per series.
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GLONASS))
            {
                numSv = 0;
                sats = new List<SatData>();
                numSv = FindSats(sats, glonassSats);
                // lines
                lines = (sats.Count + 3) / 4;
                for (int i = 0; i < lines; i++)
                {
                    GSV gsv = new GSV();
                    gsv.NumMsg = lines;
                    gsv.MsgNum = i + 1;
                    gsv.NumSv = numSv;
                    for (int j = 0; j < 4; j++)
                    {
                        int idx = i * 4 + j;
                        if (idx < sats.Count)
                            gsv.Sats[j] = sats[idx];
                    }
                    gsv.SignalId = 0; // All signal
                    gsv.TalkerId = "GL"; // GL = GLONAS
                    g.Entries.Add(gsv);
                }
            }
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GALILEO))
            {
                numSv = 0;
                sats = new List<SatData>();
                numSv = FindSats(sats, galileoSats);
                // lines
                lines = (sats.Count + 3) / 4;
                for (int i = 0; i < lines; i++)
                {
                    GSV gsv = new GSV();
                    gsv.NumMsg = lines;
                    gsv.MsgNum = i + 1;
                    gsv.NumSv = numSv;
                    for (int j = 0; j < 4; j++)
                    {
                        int idx = i * 4 + j;
                        if (idx < sats.Count)
                            gsv.Sats[j] = sats[idx];
                    }
                    gsv.SignalId = 0; // All signal
                    gsv.TalkerId = "GA"; // GA - GALILEO
                    g.Entries.Add(gsv);
                }
            }
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_BEIDOU))
            {
                numSv = 0;
                sats = new List<SatData>();
                numSv = FindSats(sats, beidouSats);
                // lines
                lines = (sats.Count + 3) / 4;
                for (int i = 0; i < lines; i++)
                {
                    GSV gsv = new GSV();
                    gsv.NumMsg = lines;
                    gsv.MsgNum = i + 1;
                    gsv.NumSv = numSv;
                    for (int j = 0; j < 4; j++)
                    {
                        int idx = i * 4 + j;
                        if (idx < sats.Count)
                            gsv.Sats[j] = sats[idx];
                    }
                    gsv.SignalId = 0; // All signal
                    gsv.TalkerId = "GB"; // GB - BEIDOU
                    g.Entries.Add(gsv);
                }
            }
        }

        /// <summary>
        /// Builds one sample from the current UTC time, cached values, coordinate boxes and grids,
        /// then sends each sentence wrapped with its talker ID; sentence order is RMC, GSA per
        /// constellation, GSV unless low power, VTG, GGA.
        /// </summary>
        private void SendNmea()
        {
            DateTime time = DateTime.UtcNow;

            GnssGenConfig cfg = GnssGenConfig.GetConfig(ModuleType);
            GnssSample gns = new GnssSample();

            int numSv = 0;
            gns.Time = new GnssTime(time);

            // Example: no fix gives status V and quality 0; 2D or 3D gives A and 1; 3D + SBAS
            // gives 2; the DR level gives 6.
            string status = fix > GPS_NO_FIX ? "A" : "V";
            int quality = fix > GPS_NO_FIX ? (sbasFix ? 2 : 1) : 0;
            if (fix == GPS_DR_FIX) quality = 6;

            double sog = cacheSpeed;
            // Speed is entered in km/h; knots follow from 1 knot = 1852 m/h, so 18.52 km/h gives
            // 10 knots.
            double sog_kts = sog * 1000.0 / 1852.0;

            double cog = cacheCourse;

            string talkerId = "GP";
            // Any enabled bit other than GPS switches the shared talker ID to GN: mask 0x01 keeps
            // GP, 0x03 gives GN, and 0 also keeps GP.
            if(((byte)GnssTypes & 0xFE) > 0)
                talkerId = "GN";
            RMC rmc = new RMC
            {
                Lat = new GnssCoord(false, latCoord.Value),
                Lon = new GnssCoord(true, lonCoord.Value),
                Status = status,
                Speed = sog_kts,
                CoG = cog,
                Time = new GnssTime(time),
                Date = time,
                Mv = 0.0,
                mvEW = "W",
                TalkerId = talkerId
            };
            gns.Entries.Add(rmc);


            // The GPS GSA lists used GPS satellites first and then used SBAS satellites in the
            // slots after them.
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GPS))
            {
                GSA gsa = new GSA();
                gsa.OpMode = "A";
                gsa.navMode = fix;
                gsa.PDoP = this.cachePDoP;
                gsa.HDoP = this.cacheHDoP;
                gsa.VDoP = this.cacheVDoP;
                gsa.TalkerId = talkerId;
                int usedSat = GetSatsUsed(gsa.SvId, 0, gpsSats);
                usedSat += GetSatsUsed(gsa.SvId, usedSat, sbasSatellites);
                gns.Entries.Add(gsa);
                numSv += usedSat;
            }
            // GLONASS, Galileo and BeiDou each get their own GSA with talker GN; their used counts
            // add to numSv for the GGA.
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GLONASS))
            {
                GSA gsa = new GSA();
                gsa.OpMode = "A";
                gsa.navMode = fix;
                gsa.PDoP = this.cachePDoP;
                gsa.HDoP = this.cacheHDoP;
                gsa.VDoP = this.cacheVDoP;
                gsa.TalkerId = "GN";
                int usedSat = GetSatsUsed(gsa.SvId, 0, glonassSats);
                gns.Entries.Add(gsa);
                numSv += usedSat;
            }
            if (GnssTypes.HasFlag(GnssType.GNSS_TYPE_GALILEO))
            {
                GSA gsa = new GSA();
                gsa.OpMode = "A";
                gsa.navMode = fix;
                gsa.PDoP = this.cachePDoP;
                gsa.HDoP = this.cacheHDoP;
                gsa.VDoP = this.cacheVDoP;
                gsa.TalkerId = "GN";
                int usedSat = GetSatsUsed(gsa.SvId, 0, galileoSats);
                gns.Entries.Add(gsa);
                numSv += usedSat;
            }
            if(GnssTypes.HasFlag(GnssType.GNSS_TYPE_BEIDOU))
            {
                GSA gsa = new GSA();
                gsa.OpMode = "A";
                gsa.navMode = fix;
                gsa.PDoP = this.cachePDoP;
                gsa.HDoP = this.cacheHDoP;
                gsa.VDoP = this.cacheVDoP;
                gsa.TalkerId = "GN";
                int usedSat = GetSatsUsed(gsa.SvId, 0, beidouSats);
                gns.Entries.Add(gsa);
                numSv += usedSat;
            }
            // In low-power mode no satellite view sentences are generated.
            if (!GnssPowerLp)
                AddSendGSV(gns, cfg);

            VTG vtg = new VTG
            {
                CoGT = cog,
                SoGN = sog_kts,
                SoGk = sog,
                TalkerId = talkerId,
            };
            gns.Entries.Add(vtg);

            // The number of satellites used is capped at 12 in the GGA, and altitude comes from
            // the cached value in metres.
            GGA gga = new GGA()
            {
                Time = new GnssTime(time),
                Lat = rmc.Lat,
                Lon = rmc.Lon,
                Quality = quality,
                NumSv = numSv > 12 ? 12 : numSv,
                HDOP = cacheHDoP,
                Alt = cacheAlt,
                AltUnit = "M",
                Sep = 0.0,
                SepUnit = "M",
                TalkerId = talkerId,
            };
            gns.Entries.Add(gga);

            foreach (GnssData d in gns.Entries)
            {
                // Wrap finishes each sentence string; the talker ID is prefixed to the body
                // GetNmea produces for the module's config.
                SendData(GnssData.Wrap(d.TalkerId + d.GetNmea(cfg)));
            }
        }

        /// <summary>
        /// Builds ten fixed samples two seconds apart, then sends them after announcing the RMC–GGA
        /// range; also prints each RMC to the console while building.
        /// </summary>
        private void testSend_Click(object sender, EventArgs e)
        {
            List<GnssSample> g = new List<GnssSample>();

            DateTime time = DateTime.Now;
            GnssGenConfig cfg = GnssGenConfig.GetConfig(ModuleType);
            for (int i = 0; i < 10; i++)
            {
                GnssSample gns = new GnssSample();
                gns.Time = new GnssTime(time);
                RMC rmc = new RMC();
                rmc.Lat = new GnssCoord(false, "1112.123", "N");
                rmc.Lon = new GnssCoord(true, "00912.123", "E");
                rmc.Status = "A";
                rmc.Speed = 0.3;
                rmc.CoG = 45.0;
                rmc.Time = new GnssTime(time);
                rmc.Date = time;
                rmc.Mv = 5.0;
                rmc.mvEW = "E";
                Console.WriteLine(GnssData.Wrap("GP"+rmc.GetNmea(cfg)));
                gns.Entries.Add(rmc);
                GSA gsa = new GSA();
                gsa.OpMode = "A";
                gsa.navMode = 3;
                gsa.SvId[0] = 1;
                gsa.SvId[1] = 5;
                gsa.PDoP = 1.94;
                gsa.HDoP = 1.18;
                gsa.VDoP = 1.54;
                gsa.SystemId = 1;
                gns.Entries.Add(gsa);
                GGA gga = new GGA();
                gga.Time = new GnssTime(time);
                gga.Lat = rmc.Lat;
                gga.Lon = rmc.Lon;
                gga.Quality = 1;
                gga.NumSv = 5;
                gga.Alt = 5.0;
                gga.AltUnit = "M";
                gga.Sep = 1.23;
                gga.SepUnit = "M";
                gns.Entries.Add(gga);

                g.Add(gns);

                time = time.AddSeconds(2.0);
            }
            SendVerbs(enumNMEA.NMEA_RMC, enumNMEA.NMEA_GGA);
            foreach(var gns in g)
            {
                foreach(var d in gns.Entries)
                {
                    SendData(GnssData.Wrap("GP"+d.GetNmea(cfg)));
                }
                // Pauses one second between samples on the calling thread, so the click handler
                // blocks for about ten seconds.
                System.Threading.Thread.Sleep(1000);
            }
        }
        
        /// <summary>
        /// Any change to either antenna box sends the combined state; SendAntenna itself checks the
        /// connection.
        /// </summary>
        private void antPresent_CheckedChanged(object sender, EventArgs e)
        {
            SendAntenna();
        }

        private void antShorted_CheckedChanged(object sender, EventArgs e)
        {
            SendAntenna();
        }
        
        /// <summary>
        /// Resets position, movement, DOP, fix and satellite grids to their defaults; the
        /// ValueChanged and CheckedChanged handlers then update the caches and fix.
        /// </summary>
        private void restoreButton_Click(object sender, EventArgs e)
        {
            altitudeNum.Value = 0;
            speedNum.Value = 0;
            courseNum.Value = 0;
            latCoord.Value = new CoordinateBox.DecimalMinutesData(55, 51, 3075, true);
            lonCoord.Value = new CoordinateBox.DecimalMinutesData(9, 51, 547, true);
            hdopNum.Value = 1;
            vdopNum.Value = 1;
            pdopNum.Value = 1;
            
            fix3d.Checked = true;

            gpsSats.Restore();
            sbasSatellites.Restore();
            glonassSats.Restore();
            galileoSats.Restore();
            beidouSats.Restore();
        }

        #endregion

        #region Ctrl form events
        /// <summary>
        /// The device streams monitoring data while the window is visible or the base form asks to
        /// keep monitoring.
        /// </summary>
        private void updateMon()
        {
            SetMode(GnssModeEnum.GNSS_MODE_MON, Visible || KeepMonitor);
        }

        private void GnssForm_VisibleChanged(object sender, EventArgs e)
        {
            updateMon();
        }

        /// <summary>
        /// Called by the base form when its monitoring setting changes.
        /// </summary>
        protected override void MonitorUpdate()
        {
            updateMon();
        }

        protected override void LogEnableUpdate()
        {
            logControl1.LogEnabled = LogEnabled;
        }

        /// <summary>
        /// Setting Checked raises gnssVirt_CheckedChanged only when the value actually changes.
        /// </summary>
        protected override void VirtualEnabledUpdate()
        {
            gnssVirt.Checked = VirtualEnabled;
        }
        #endregion

        /// <summary>
        /// Here monitoring follows log enablement instead of KeepMonitor, so turning logging on
        /// keeps data flowing while the window is hidden.
        /// </summary>
        private void logControl1_LogEnabledChanged()
        {
            SetMode(GnssModeEnum.GNSS_MODE_MON, Visible || logControl1.LogEnabled);
        }

        /// <summary>
        /// Cancelling the selection keeps the user from opening a tab for a constellation the
        /// module lacks.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (!e.TabPage.Enabled)
                e.Cancel = true;
        }

        /// <summary>
        /// Paints each tab caption centred in its bounds, grey when the page is disabled; the brush
        /// is created per call and disposed at the end.
        /// </summary>
        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabPage currentTabPage = tabControl1.TabPages[e.Index];
            SizeF size = e.Graphics.MeasureString(currentTabPage.Text, e.Font);

            Brush b;
            if (!currentTabPage.Enabled) b = new SolidBrush(SystemColors.GrayText);
            else b = new SolidBrush(currentTabPage.ForeColor);

            // The extra pixel moves the text down by one from the exact vertical centre.
            e.Graphics.DrawString(currentTabPage.Text, e.Font, b, (e.Bounds.Left + (e.Bounds.Width - size.Width) / 2), (e.Bounds.Top + (e.Bounds.Height - size.Height) / 2) + 1);
            b.Dispose();
        }

        #region Layout
        /// <summary>
        /// Stores whether the log area is collapsed under "log.collapsed" alongside the log
        /// control's own layout.
        /// </summary>
        public override void SaveLayout(LayoutData layout)
        {
            base.SaveLayout(layout);
            layout.config["log.collapsed"] = logCollapse.Collapsed.ToString();

            logControl1.SaveLayout(layout);
        }

        /// <summary>
        /// The collapsed state is applied only when GetBool returns true; the log control's layout
        /// is loaded before the base form's.
        /// </summary>
        public override void LoadLayout(LayoutData layout)
        {
            if (layout.GetBool("log.collapsed", out bool ok1))
                logCollapse.Collapsed = ok1;

            logControl1.LoadLayout(layout);

            base.LoadLayout(layout);
        }

        /// <summary>
        /// Resizes the form's height around layoutTable when the log area collapses or expands.
        /// </summary>
        private void logCollapse_FlexibleChanged(object sender, EventArgs e)
        {
            ((Main.Controls.Containers.TableCollapseButton)sender).UpdateFormHeight(this, layoutTable, e);
        }

        #endregion

        /// <summary>
        /// Only shows the chosen file name; nothing is read from the file here.
        /// </summary>
        private void openLog_Click(object sender, EventArgs e)
        {
            if(openNmea.ShowDialog() == DialogResult.OK)
            {
                logFilePath.Text = openNmea.FileName;
            }
        }

        /// <summary>
        /// The log bit is sent only while the device is connected; toggling while disconnected
        /// changes the box but not GnssMode.
        /// </summary>
        private void logNmea_CheckedChanged(object sender, EventArgs e)
        {
            if (comm.DeviceConnected)
                SetMode(GnssModeEnum.GNSS_MODE_LOG, logNmea.Checked);
        }

        /// <summary>
        /// Keeps cacheAlt current for the next SendNmea call.
        /// </summary>
        private void altitudeNum_ValueChanged(object sender, EventArgs e)
        {
            cacheAlt = (double)altitudeNum.Value;
        }

        private void pdopNum_ValueChanged(object sender, EventArgs e)
        {
            cachePDoP = (double)pdopNum.Value;
        }

        /// <summary>
        /// Enter moves focus to the next control and the key press is suppressed instead of
        /// reaching the box.
        /// </summary>
        private void SilenceEnter_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Return)
            {
                e.Handled = e.SuppressKeyPress = true;
                SelectNextControl(ActiveControl, true, true, true, true);
            }
        }

        /// <summary>
        /// Either '.' or ',' becomes the current culture's decimal separator, so both keys work in
        /// the number boxes.
        /// </summary>
        private void DecimalConv_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.Equals('.') || e.KeyChar.Equals(','))
            {
                e.KeyChar = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            }
        }

        private void vdopNum_ValueChanged(object sender, EventArgs e)
        {
            cacheVDoP = (double)vdopNum.Value;
        }
        private void hdopNum_ValueChanged(object sender, EventArgs e)
        {
            cacheHDoP = (double)hdopNum.Value;
        }
        private void speedNum_ValueChanged(object sender, EventArgs e)
        {
            cacheSpeed = (double)speedNum.Value;
        }
        private void courseNum_ValueChanged(object sender, EventArgs e)
        {
            cacheCourse = (double)courseNum.Value;
        }

        /// <summary>
        /// Renders the capability bits for the log; example: 0x00010301 gives "Present: GPS+GLONAS,
        /// antenna status".
        /// </summary>
        private string GNSSFlagsToString(GNSSFlags flags)
        {
            string flag;
            if(flags.HasFlag(GNSSFlags.GNSS_FLAGS_PRESENT))
                flag = "Present: ";
            else
                flag = "Not present: ";

            if (flags.HasFlag(GNSSFlags.GNSS_FLAGS_EXTERN))
                flag += "External, ";

            if(flags.HasFlag(GNSSFlags.GNSS_FLAGS_GPS))
                flag += "GPS";

            if(flags.HasFlag(GNSSFlags.GNSS_FLAGS_GLONAS))
                flag += "+GLONAS";

            if(flags.HasFlag(GNSSFlags.GNSS_FLAGS_GALILEO))
                flag += "+GALILEO";

            if (flags.HasFlag(GNSSFlags.GNSS_FLAGS_BEIDOU))
                flag += "+BEIDOU";

            if(flags.HasFlag(GNSSFlags.GNSS_FLAGS_ANT))
                flag += ", antenna status";

            if(flags.HasFlag(GNSSFlags.GNSS_FLAGS_DR))
                flag += ", DR";

            return flag;
        }

        /// <summary>
        /// Values outside the four known states are shown as "Unknown".
        /// </summary>
        private string AntennaStateToString(GnssAntennaState ant)
        {
            switch (ant)
            {
                case GnssAntennaState.GNSS_ANT_UNKNOWN: return "Unknown";
                case GnssAntennaState.GNSS_ANT_PRESENT: return "Present";
                case GnssAntennaState.GNSS_ANT_SHORT  : return "Short-circuited";
                case GnssAntennaState.GNSS_ANT_MISSING: return "Missing";
                default: return "Unknown";
            }
        }

        #region Auto generated
        /// <summary>
        /// Tracking flags from the first byte of each satellite record; UpdateData passes TRACKED
        /// and USED to the grid.
        /// </summary>
        [Flags]
        public enum SatTrack : byte
        {
            GNSS_SATELLITE_TRACKED = 0x01,
            GNSS_SATELLITE_UNTRACKED = 0x02,
            GNSS_SATELLITE_USED = 0x04,
        }

        /// <summary>
        /// Group type byte of MSG_DATA_POS, selecting the grid in UpdateData; 255 is the fallback
        /// used for undefined bytes.
        /// </summary>
        public enum SatGroupType : byte
        {
            SAT_GROUP_GPS = 0,
            SAT_GROUP_SBAS = 1,
            SAT_GROUP_GLONASS = 2,
            SAT_GROUP_GALILEO = 3,
            SAT_GROUP_BEIDOU = 4,
            SAT_GROUP_UNKNOWN = 255,
        }

        /// <summary>
        /// One satellite record from MSG_DATA_POS, filled in wire order by GnssHandler.
        /// </summary>
        public class SatInfo
        {
            public SatTrack track { get; set; }

            public UInt16 SVID { get; set; }

            public UInt16 Az { get; set; }

            public sbyte El { get; set; }

            public byte SNR { get; set; }

            public override string ToString()
            {
                return $"{SVID}: t={track}, az={Az}, el={El}, SNR={SNR}";
            }
        }

        /// <summary>
        /// One constellation's satellites; SatCount is the count read from the message and Sats has
        /// exactly that length.
        /// </summary>
        public class SatGroup
        {
            public SatGroupType Type;
            public byte SatCount;
            public SatInfo[] Sats;
            public override string ToString()
            {
                return $"{Type} {SatCount}";
            }
        }

        /// <summary>
        /// Decoded MSG_DATA_POS payload in fixed-point units; UpdateData scales DOP by 1/100, speed
        /// by 1/1000 and course by 1/100, and GetCoord unpacks lat and lon.
        /// </summary>
        private struct PosData
        {
            public byte mode;

            public uint date;
            public uint time;
            public ushort msTime;

            public int lat;
            public int lon;
            public int height;

            public UInt32 sog;
            public UInt32 cog;

            public UInt16 pdop;
            public UInt16 hdop;
            public UInt16 vdop;

            public byte sat_view;
            public byte sat_used;

            public byte sat_group_count;
            public SatGroup[] sat_groups;
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer-created controls; constellation grids and tabs are enabled at run time by
        /// UpdateFeatures and updateNmeaProviders.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Main.Controls.LogControl logControl1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.FlowLayoutPanel manualPosPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.NumericUpDown pdopNum;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label inViewLabel;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label usedLabel;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.NumericUpDown vdopNum;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.NumericUpDown hdopNum;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private GPS.CoordinateBox latCoord;
        private System.Windows.Forms.Label label2;
        private GPS.CoordinateBox lonCoord;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown altitudeNum;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Panel formatPanel;
        private System.Windows.Forms.Label formatLabel;
        private System.Windows.Forms.ComboBox formatList;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown courseNum;
        private System.Windows.Forms.NumericUpDown speedNum;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox fixGroup;
        private System.Windows.Forms.FlowLayoutPanel fixPanel;
        private System.Windows.Forms.RadioButton fixNo;
        private System.Windows.Forms.RadioButton fix2d;
        private System.Windows.Forms.RadioButton fix3d;
        private System.Windows.Forms.RadioButton fixSBAS;
        private System.Windows.Forms.GroupBox antennaGroup;
        private System.Windows.Forms.FlowLayoutPanel antennaPanel;
        private System.Windows.Forms.CheckBox antPresent;
        private System.Windows.Forms.CheckBox antShorted;
        private System.Windows.Forms.GroupBox playbackPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.CheckBox autoStart;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.TextBox logFilePath;
        private System.Windows.Forms.Button openLog;
        private System.Windows.Forms.Button PlaybackButton;
        private System.Windows.Forms.TabPage gpsTab;
        private System.Windows.Forms.TabPage sbasTab;
        private System.Windows.Forms.TabPage glonassTab;
        private System.Windows.Forms.TabPage galileoTab;
        private ControlLibrary.LedWithLabel gnssPower;
        private System.Windows.Forms.FlowLayoutPanel statusPanel;
        private System.Windows.Forms.CheckBox gnssVirt;
        private System.Windows.Forms.Button restoreButton;
        private System.Windows.Forms.RadioButton fixDR;
        private System.Windows.Forms.TableLayoutPanel layoutTable;
        private Main.Controls.Containers.TableCollapseButton logCollapse;
        private System.Windows.Forms.OpenFileDialog openNmea;
        private System.Windows.Forms.TabPage beiDouTab;
        private System.Windows.Forms.CheckBox logNmea;
        private GPS.SatelliteGrid gpsSats;
        private GPS.SatelliteGrid sbasSatellites;
        private GPS.SatelliteGrid glonassSats;
        private GPS.SatelliteGrid galileoSats;
        private GPS.SatelliteGrid beidouSats;

        /// <summary>
        /// Disposes designer components before letting the base form dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: status bar with power LED and virtual switch, a tab control with the
        /// position page and one satellite grid per constellation, then the collapsible log area.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GnssForm));
            this.logControl1 = new Main.Controls.LogControl();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.manualPosPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.pdopNum = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.inViewLabel = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.usedLabel = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.vdopNum = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.hdopNum = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.latCoord = new GPS.CoordinateBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lonCoord = new GPS.CoordinateBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.altitudeNum = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.formatPanel = new System.Windows.Forms.Panel();
            this.formatLabel = new System.Windows.Forms.Label();
            this.formatList = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.courseNum = new System.Windows.Forms.NumericUpDown();
            this.speedNum = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.fixGroup = new System.Windows.Forms.GroupBox();
            this.fixPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.fixNo = new System.Windows.Forms.RadioButton();
            this.fix2d = new System.Windows.Forms.RadioButton();
            this.fix3d = new System.Windows.Forms.RadioButton();
            this.fixSBAS = new System.Windows.Forms.RadioButton();
            this.fixDR = new System.Windows.Forms.RadioButton();
            this.antennaGroup = new System.Windows.Forms.GroupBox();
            this.antennaPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.antPresent = new System.Windows.Forms.CheckBox();
            this.antShorted = new System.Windows.Forms.CheckBox();
            this.playbackPanel = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label21 = new System.Windows.Forms.Label();
            this.autoStart = new System.Windows.Forms.CheckBox();
            this.stopButton = new System.Windows.Forms.Button();
            this.logFilePath = new System.Windows.Forms.TextBox();
            this.openLog = new System.Windows.Forms.Button();
            this.PlaybackButton = new System.Windows.Forms.Button();
            this.gpsTab = new System.Windows.Forms.TabPage();
            this.gpsSats = new GPS.SatelliteGrid();
            this.sbasTab = new System.Windows.Forms.TabPage();
            this.sbasSatellites = new GPS.SatelliteGrid();
            this.glonassTab = new System.Windows.Forms.TabPage();
            this.glonassSats = new GPS.SatelliteGrid();
            this.galileoTab = new System.Windows.Forms.TabPage();
            this.galileoSats = new GPS.SatelliteGrid();
            this.beiDouTab = new System.Windows.Forms.TabPage();
            this.beidouSats = new GPS.SatelliteGrid();
            this.gnssPower = new ControlLibrary.LedWithLabel();
            this.statusPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.gnssVirt = new System.Windows.Forms.CheckBox();
            this.restoreButton = new System.Windows.Forms.Button();
            this.layoutTable = new System.Windows.Forms.TableLayoutPanel();
            this.logCollapse = new Main.Controls.Containers.TableCollapseButton();
            this.logNmea = new System.Windows.Forms.CheckBox();
            this.openNmea = new System.Windows.Forms.OpenFileDialog();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.manualPosPanel.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pdopNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vdopNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hdopNum)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.altitudeNum)).BeginInit();
            this.formatPanel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courseNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.speedNum)).BeginInit();
            this.fixGroup.SuspendLayout();
            this.fixPanel.SuspendLayout();
            this.antennaGroup.SuspendLayout();
            this.antennaPanel.SuspendLayout();
            this.playbackPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.gpsTab.SuspendLayout();
            this.sbasTab.SuspendLayout();
            this.glonassTab.SuspendLayout();
            this.galileoTab.SuspendLayout();
            this.beiDouTab.SuspendLayout();
            this.statusPanel.SuspendLayout();
            this.layoutTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // logControl1
            // 
            this.logControl1.AutoSize = true;
            this.logControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.logControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logControl1.Hysteresis = 100;
            this.logControl1.Location = new System.Drawing.Point(4, 491);
            this.logControl1.Margin = new System.Windows.Forms.Padding(4);
            this.logControl1.MaxEntries = 10000;
            this.logControl1.MinimumSize = new System.Drawing.Size(240, 100);
            this.logControl1.MinLogLevel = 0;
            this.logControl1.Mode = LogDataMode.Simple;
            this.logControl1.Name = "logControl1";
            this.logControl1.Size = new System.Drawing.Size(402, 110);
            this.logControl1.TabIndex = 0;
            this.logControl1.LogEnabledChanged += new System.Action(this.logControl1_LogEnabledChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.gpsTab);
            this.tabControl1.Controls.Add(this.sbasTab);
            this.tabControl1.Controls.Add(this.glonassTab);
            this.tabControl1.Controls.Add(this.galileoTab);
            this.tabControl1.Controls.Add(this.beiDouTab);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 32);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(404, 400);
            this.tabControl1.TabIndex = 22;
            this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl1_DrawItem);
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.manualPosPanel);
            this.tabPage1.Controls.Add(this.playbackPanel);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(396, 374);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Position";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // manualPosPanel
            // 
            this.manualPosPanel.AutoSize = true;
            this.manualPosPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.manualPosPanel.Controls.Add(this.tableLayoutPanel4);
            this.manualPosPanel.Controls.Add(this.groupBox1);
            this.manualPosPanel.Controls.Add(this.groupBox3);
            this.manualPosPanel.Controls.Add(this.fixGroup);
            this.manualPosPanel.Controls.Add(this.antennaGroup);
            this.manualPosPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.manualPosPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.manualPosPanel.Location = new System.Drawing.Point(3, 3);
            this.manualPosPanel.Name = "manualPosPanel";
            this.manualPosPanel.Size = new System.Drawing.Size(390, 297);
            this.manualPosPanel.TabIndex = 0;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 4;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.pdopNum, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.label25, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.inViewLabel, 3, 0);
            this.tableLayoutPanel4.Controls.Add(this.label27, 2, 1);
            this.tableLayoutPanel4.Controls.Add(this.usedLabel, 3, 1);
            this.tableLayoutPanel4.Controls.Add(this.label23, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.label22, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.vdopNum, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.label24, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.hdopNum, 1, 2);
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.Size = new System.Drawing.Size(163, 60);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // pdopNum
            // 
            this.pdopNum.DecimalPlaces = 2;
            this.pdopNum.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.pdopNum.Location = new System.Drawing.Point(44, 0);
            this.pdopNum.Margin = new System.Windows.Forms.Padding(0);
            this.pdopNum.Name = "pdopNum";
            this.pdopNum.Size = new System.Drawing.Size(50, 20);
            this.pdopNum.TabIndex = 1;
            this.pdopNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.pdopNum.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.pdopNum.ValueChanged += new System.EventHandler(this.pdopNum_ValueChanged);
            this.pdopNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            this.pdopNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalConv_KeyPress);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(97, 3);
            this.label25.Margin = new System.Windows.Forms.Padding(3);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(44, 13);
            this.label25.TabIndex = 3;
            this.label25.Text = "In view:";
            // 
            // inViewLabel
            // 
            this.inViewLabel.AutoSize = true;
            this.inViewLabel.Location = new System.Drawing.Point(147, 3);
            this.inViewLabel.Margin = new System.Windows.Forms.Padding(3);
            this.inViewLabel.Name = "inViewLabel";
            this.inViewLabel.Size = new System.Drawing.Size(13, 13);
            this.inViewLabel.TabIndex = 4;
            this.inViewLabel.Text = "0";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(97, 23);
            this.label27.Margin = new System.Windows.Forms.Padding(3);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(35, 13);
            this.label27.TabIndex = 7;
            this.label27.Text = "Used:";
            // 
            // usedLabel
            // 
            this.usedLabel.AutoSize = true;
            this.usedLabel.Location = new System.Drawing.Point(147, 23);
            this.usedLabel.Margin = new System.Windows.Forms.Padding(3);
            this.usedLabel.Name = "usedLabel";
            this.usedLabel.Size = new System.Drawing.Size(13, 13);
            this.usedLabel.TabIndex = 8;
            this.usedLabel.Text = "0";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(3, 3);
            this.label23.Margin = new System.Windows.Forms.Padding(3);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(37, 13);
            this.label23.TabIndex = 0;
            this.label23.Text = "PDOP";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(3, 23);
            this.label22.Margin = new System.Windows.Forms.Padding(3);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(37, 13);
            this.label22.TabIndex = 5;
            this.label22.Text = "VDOP";
            // 
            // vdopNum
            // 
            this.vdopNum.DecimalPlaces = 2;
            this.vdopNum.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.vdopNum.Location = new System.Drawing.Point(44, 20);
            this.vdopNum.Margin = new System.Windows.Forms.Padding(0);
            this.vdopNum.Name = "vdopNum";
            this.vdopNum.Size = new System.Drawing.Size(50, 20);
            this.vdopNum.TabIndex = 6;
            this.vdopNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.vdopNum.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.vdopNum.ValueChanged += new System.EventHandler(this.vdopNum_ValueChanged);
            this.vdopNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            this.vdopNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalConv_KeyPress);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(3, 43);
            this.label24.Margin = new System.Windows.Forms.Padding(3);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(38, 13);
            this.label24.TabIndex = 9;
            this.label24.Text = "HDOP";
            // 
            // hdopNum
            // 
            this.hdopNum.DecimalPlaces = 2;
            this.hdopNum.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.hdopNum.Location = new System.Drawing.Point(44, 40);
            this.hdopNum.Margin = new System.Windows.Forms.Padding(0);
            this.hdopNum.Name = "hdopNum";
            this.hdopNum.Size = new System.Drawing.Size(50, 20);
            this.hdopNum.TabIndex = 10;
            this.hdopNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.hdopNum.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.hdopNum.ValueChanged += new System.EventHandler(this.hdopNum_ValueChanged);
            this.hdopNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            this.hdopNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalConv_KeyPress);
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Controls.Add(this.formatPanel);
            this.groupBox1.Location = new System.Drawing.Point(3, 69);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(173, 101);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Position";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.latCoord, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lonCoord, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.altitudeNum, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label20, 2, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 26);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(167, 72);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // latCoord
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.latCoord, 2);
            this.latCoord.Location = new System.Drawing.Point(60, 3);
            this.latCoord.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.latCoord.Name = "latCoord";
            this.latCoord.Size = new System.Drawing.Size(104, 20);
            this.latCoord.System = GPS.CoordinateBox.CoordinateSystem.DegreeDecimalMinutes;
            this.latCoord.TabIndex = 1;
            this.latCoord.Text = "0° 0,0000'S";
            this.latCoord.Type = GPS.CoordinateBox.CoordinateType.LATITUDE;
            this.latCoord.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 29);
            this.label2.Margin = new System.Windows.Forms.Padding(3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Longitude";
            // 
            // lonCoord
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lonCoord, 2);
            this.lonCoord.Location = new System.Drawing.Point(60, 29);
            this.lonCoord.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.lonCoord.Name = "lonCoord";
            this.lonCoord.Size = new System.Drawing.Size(103, 20);
            this.lonCoord.System = GPS.CoordinateBox.CoordinateSystem.DegreeDecimalMinutes;
            this.lonCoord.TabIndex = 3;
            this.lonCoord.Text = "0° 0,0000'W";
            this.lonCoord.Type = GPS.CoordinateBox.CoordinateType.LONGITUDE;
            this.lonCoord.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Margin = new System.Windows.Forms.Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Latitude";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 55);
            this.label3.Margin = new System.Windows.Forms.Padding(3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Altitude";
            // 
            // altitudeNum
            // 
            this.altitudeNum.AutoSize = true;
            this.altitudeNum.DecimalPlaces = 1;
            this.altitudeNum.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.altitudeNum.Location = new System.Drawing.Point(60, 52);
            this.altitudeNum.Margin = new System.Windows.Forms.Padding(0);
            this.altitudeNum.Maximum = new decimal(new int[] { 18000, 0, 0, 0 });
            this.altitudeNum.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.altitudeNum.Name = "altitudeNum";
            this.altitudeNum.Size = new System.Drawing.Size(62, 20);
            this.altitudeNum.TabIndex = 5;
            this.altitudeNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.altitudeNum.ValueChanged += new System.EventHandler(this.altitudeNum_ValueChanged);
            this.altitudeNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            this.altitudeNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalConv_KeyPress);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(125, 55);
            this.label20.Margin = new System.Windows.Forms.Padding(3);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(15, 13);
            this.label20.TabIndex = 6;
            this.label20.Text = "m";
            // 
            // formatPanel
            // 
            this.formatPanel.Controls.Add(this.formatLabel);
            this.formatPanel.Controls.Add(this.formatList);
            this.formatPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.formatPanel.Location = new System.Drawing.Point(3, 16);
            this.formatPanel.Name = "formatPanel";
            this.formatPanel.Size = new System.Drawing.Size(167, 10);
            this.formatPanel.TabIndex = 0;
            this.formatPanel.Visible = false;
            // 
            // formatLabel
            // 
            this.formatLabel.AutoSize = true;
            this.formatLabel.Location = new System.Drawing.Point(7, 6);
            this.formatLabel.Name = "formatLabel";
            this.formatLabel.Size = new System.Drawing.Size(39, 13);
            this.formatLabel.TabIndex = 0;
            this.formatLabel.Text = "Format";
            // 
            // formatList
            // 
            this.formatList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formatList.FormattingEnabled = true;
            this.formatList.Items.AddRange(new object[] {
            "Degrees, minutes, decimal minutes",
            "Degrees, minutes, seconds",
            "Decimal degrees"});
            this.formatList.Location = new System.Drawing.Point(61, 3);
            this.formatList.Name = "formatList";
            this.formatList.Size = new System.Drawing.Size(98, 21);
            this.formatList.TabIndex = 1;
            // 
            // groupBox3
            // 
            this.groupBox3.AutoSize = true;
            this.groupBox3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox3.Controls.Add(this.tableLayoutPanel2);
            this.manualPosPanel.SetFlowBreak(this.groupBox3, true);
            this.groupBox3.Location = new System.Drawing.Point(3, 176);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(166, 76);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Movement";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.label6, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label5, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.courseNum, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.speedNum, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label7, 2, 1);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(6, 17);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(154, 40);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(134, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(32, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "km/h";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Speed";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Course";
            // 
            // courseNum
            // 
            this.courseNum.DecimalPlaces = 2;
            this.courseNum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courseNum.Location = new System.Drawing.Point(46, 20);
            this.courseNum.Margin = new System.Windows.Forms.Padding(0);
            this.courseNum.Maximum = new decimal(new int[] { 35999, 0, 0, 131072 });
            this.courseNum.Name = "courseNum";
            this.courseNum.Size = new System.Drawing.Size(70, 20);
            this.courseNum.TabIndex = 4;
            this.courseNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.courseNum.ValueChanged += new System.EventHandler(this.courseNum_ValueChanged);
            this.courseNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            this.courseNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalConv_KeyPress);
            // 
            // speedNum
            // 
            this.speedNum.DecimalPlaces = 2;
            this.speedNum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.speedNum.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.speedNum.Location = new System.Drawing.Point(46, 0);
            this.speedNum.Margin = new System.Windows.Forms.Padding(0);
            this.speedNum.Maximum = new decimal(new int[] { 1854, 0, 0, 0 });
            this.speedNum.Name = "speedNum";
            this.speedNum.Size = new System.Drawing.Size(70, 20);
            this.speedNum.TabIndex = 1;
            this.speedNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.speedNum.ValueChanged += new System.EventHandler(this.speedNum_ValueChanged);
            this.speedNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            this.speedNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalConv_KeyPress);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(134, 20);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(11, 13);
            this.label7.TabIndex = 5;
            this.label7.Text = "°";
            // 
            // fixGroup
            // 
            this.fixGroup.AutoSize = true;
            this.fixGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fixGroup.Controls.Add(this.fixPanel);
            this.fixGroup.Location = new System.Drawing.Point(182, 3);
            this.fixGroup.Name = "fixGroup";
            this.fixGroup.Size = new System.Drawing.Size(91, 134);
            this.fixGroup.TabIndex = 3;
            this.fixGroup.TabStop = false;
            this.fixGroup.Text = "Mode";
            // 
            // fixPanel
            // 
            this.fixPanel.AutoSize = true;
            this.fixPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fixPanel.Controls.Add(this.fixNo);
            this.fixPanel.Controls.Add(this.fix2d);
            this.fixPanel.Controls.Add(this.fix3d);
            this.fixPanel.Controls.Add(this.fixSBAS);
            this.fixPanel.Controls.Add(this.fixDR);
            this.fixPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fixPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.fixPanel.Location = new System.Drawing.Point(3, 16);
            this.fixPanel.Name = "fixPanel";
            this.fixPanel.Size = new System.Drawing.Size(85, 115);
            this.fixPanel.TabIndex = 0;
            // 
            // fixNo
            // 
            this.fixNo.AutoSize = true;
            this.fixNo.Location = new System.Drawing.Point(3, 3);
            this.fixNo.Name = "fixNo";
            this.fixNo.Size = new System.Drawing.Size(55, 17);
            this.fixNo.TabIndex = 0;
            this.fixNo.Text = "No Fix";
            this.fixNo.UseVisualStyleBackColor = true;
            this.fixNo.CheckedChanged += new System.EventHandler(this.fix_CheckedChanged);
            // 
            // fix2d
            // 
            this.fix2d.AutoSize = true;
            this.fix2d.Location = new System.Drawing.Point(3, 26);
            this.fix2d.Name = "fix2d";
            this.fix2d.Size = new System.Drawing.Size(39, 17);
            this.fix2d.TabIndex = 1;
            this.fix2d.Text = "2D";
            this.fix2d.UseVisualStyleBackColor = true;
            this.fix2d.CheckedChanged += new System.EventHandler(this.fix_CheckedChanged);
            // 
            // fix3d
            // 
            this.fix3d.AutoSize = true;
            this.fix3d.Checked = true;
            this.fix3d.Location = new System.Drawing.Point(3, 49);
            this.fix3d.Name = "fix3d";
            this.fix3d.Size = new System.Drawing.Size(39, 17);
            this.fix3d.TabIndex = 2;
            this.fix3d.TabStop = true;
            this.fix3d.Text = "3D";
            this.fix3d.UseVisualStyleBackColor = true;
            this.fix3d.CheckedChanged += new System.EventHandler(this.fix_CheckedChanged);
            // 
            // fixSBAS
            // 
            this.fixSBAS.AutoSize = true;
            this.fixSBAS.Location = new System.Drawing.Point(3, 72);
            this.fixSBAS.Name = "fixSBAS";
            this.fixSBAS.Size = new System.Drawing.Size(79, 17);
            this.fixSBAS.TabIndex = 3;
            this.fixSBAS.Text = "3D + SBAS";
            this.fixSBAS.UseVisualStyleBackColor = true;
            this.fixSBAS.CheckedChanged += new System.EventHandler(this.fix_CheckedChanged);
            // 
            // fixDR
            // 
            this.fixDR.AutoSize = true;
            this.fixDR.Location = new System.Drawing.Point(3, 95);
            this.fixDR.Name = "fixDR";
            this.fixDR.Size = new System.Drawing.Size(63, 17);
            this.fixDR.TabIndex = 4;
            this.fixDR.Text = "DR only";
            this.fixDR.UseVisualStyleBackColor = true;
            // 
            // antennaGroup
            // 
            this.antennaGroup.AutoSize = true;
            this.antennaGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.antennaGroup.Controls.Add(this.antennaPanel);
            this.antennaGroup.Location = new System.Drawing.Point(182, 143);
            this.antennaGroup.Name = "antennaGroup";
            this.antennaGroup.Size = new System.Drawing.Size(94, 65);
            this.antennaGroup.TabIndex = 4;
            this.antennaGroup.TabStop = false;
            this.antennaGroup.Text = "Antenna";
            // 
            // antennaPanel
            // 
            this.antennaPanel.AutoSize = true;
            this.antennaPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.antennaPanel.Controls.Add(this.antPresent);
            this.antennaPanel.Controls.Add(this.antShorted);
            this.antennaPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.antennaPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.antennaPanel.Location = new System.Drawing.Point(3, 16);
            this.antennaPanel.Name = "antennaPanel";
            this.antennaPanel.Size = new System.Drawing.Size(88, 46);
            this.antennaPanel.TabIndex = 0;
            // 
            // antPresent
            // 
            this.antPresent.AutoSize = true;
            this.antPresent.Checked = true;
            this.antPresent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.antPresent.Location = new System.Drawing.Point(3, 3);
            this.antPresent.Name = "antPresent";
            this.antPresent.Size = new System.Drawing.Size(62, 17);
            this.antPresent.TabIndex = 0;
            this.antPresent.Text = "Present";
            this.antPresent.UseVisualStyleBackColor = true;
            this.antPresent.CheckedChanged += new System.EventHandler(this.antPresent_CheckedChanged);
            // 
            // antShorted
            // 
            this.antShorted.AutoSize = true;
            this.antShorted.Location = new System.Drawing.Point(3, 26);
            this.antShorted.Name = "antShorted";
            this.antShorted.Size = new System.Drawing.Size(82, 17);
            this.antShorted.TabIndex = 1;
            this.antShorted.Text = "Short-circuit";
            this.antShorted.UseVisualStyleBackColor = true;
            this.antShorted.CheckedChanged += new System.EventHandler(this.antShorted_CheckedChanged);
            // 
            // playbackPanel
            // 
            this.playbackPanel.AutoSize = true;
            this.playbackPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.playbackPanel.Controls.Add(this.tableLayoutPanel3);
            this.playbackPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.playbackPanel.Location = new System.Drawing.Point(3, 300);
            this.playbackPanel.Name = "playbackPanel";
            this.playbackPanel.Padding = new System.Windows.Forms.Padding(0);
            this.playbackPanel.Size = new System.Drawing.Size(390, 71);
            this.playbackPanel.TabIndex = 1;
            this.playbackPanel.TabStop = false;
            this.playbackPanel.Text = "Playback";
            this.playbackPanel.Visible = false;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this.label21, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.autoStart, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.stopButton, 3, 1);
            this.tableLayoutPanel3.Controls.Add(this.logFilePath, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.openLog, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.PlaybackButton, 2, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 13);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(390, 58);
            this.tableLayoutPanel3.TabIndex = 0;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(3, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(65, 13);
            this.label21.TabIndex = 0;
            this.label21.Text = "GPS log file:";
            // 
            // autoStart
            // 
            this.autoStart.AutoSize = true;
            this.tableLayoutPanel3.SetColumnSpan(this.autoStart, 2);
            this.autoStart.Location = new System.Drawing.Point(3, 32);
            this.autoStart.Name = "autoStart";
            this.autoStart.Size = new System.Drawing.Size(128, 17);
            this.autoStart.TabIndex = 3;
            this.autoStart.Text = "Start with GPS Power";
            this.autoStart.UseVisualStyleBackColor = true;
            // 
            // stopButton
            // 
            this.stopButton.Enabled = false;
            this.stopButton.Location = new System.Drawing.Point(316, 32);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 5;
            this.stopButton.Text = "Stop";
            this.stopButton.UseVisualStyleBackColor = true;
            // 
            // logFilePath
            // 
            this.logFilePath.Location = new System.Drawing.Point(74, 3);
            this.logFilePath.Name = "logFilePath";
            this.logFilePath.ReadOnly = true;
            this.logFilePath.Size = new System.Drawing.Size(155, 20);
            this.logFilePath.TabIndex = 1;
            // 
            // openLog
            // 
            this.openLog.Location = new System.Drawing.Point(235, 3);
            this.openLog.Name = "openLog";
            this.openLog.Size = new System.Drawing.Size(75, 23);
            this.openLog.TabIndex = 2;
            this.openLog.Text = "Open";
            this.openLog.UseVisualStyleBackColor = true;
            this.openLog.Click += new System.EventHandler(this.openLog_Click);
            // 
            // PlaybackButton
            // 
            this.PlaybackButton.Enabled = false;
            this.PlaybackButton.Location = new System.Drawing.Point(235, 32);
            this.PlaybackButton.Name = "PlaybackButton";
            this.PlaybackButton.Size = new System.Drawing.Size(75, 23);
            this.PlaybackButton.TabIndex = 4;
            this.PlaybackButton.Text = "Play";
            this.PlaybackButton.UseVisualStyleBackColor = true;
            // 
            // gpsTab
            // 
            this.gpsTab.Controls.Add(this.gpsSats);
            this.gpsTab.Location = new System.Drawing.Point(4, 22);
            this.gpsTab.Name = "gpsTab";
            this.gpsTab.Size = new System.Drawing.Size(396, 374);
            this.gpsTab.TabIndex = 5;
            this.gpsTab.Text = "GPS";
            this.gpsTab.UseVisualStyleBackColor = true;
            // 
            // gpsSats
            // 
            this.gpsSats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpsSats.Location = new System.Drawing.Point(0, 0);
            this.gpsSats.Name = "gpsSats";
            this.gpsSats.ReadOnly = false;
            this.gpsSats.Size = new System.Drawing.Size(396, 374);
            this.gpsSats.TabIndex = 0;
            this.gpsSats.TypeEnabled = false;
            this.gpsSats.TypeName = "GPS";
            // 
            // sbasTab
            // 
            this.sbasTab.Controls.Add(this.sbasSatellites);
            this.sbasTab.Location = new System.Drawing.Point(4, 22);
            this.sbasTab.Name = "sbasTab";
            this.sbasTab.Size = new System.Drawing.Size(396, 374);
            this.sbasTab.TabIndex = 3;
            this.sbasTab.Text = "SBAS";
            this.sbasTab.UseVisualStyleBackColor = true;
            // 
            // sbasSatellites
            // 
            this.sbasSatellites.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sbasSatellites.Location = new System.Drawing.Point(0, 0);
            this.sbasSatellites.Name = "sbasSatellites";
            this.sbasSatellites.ReadOnly = false;
            this.sbasSatellites.Size = new System.Drawing.Size(396, 374);
            this.sbasSatellites.TabIndex = 0;
            this.sbasSatellites.TypeEnabled = false;
            this.sbasSatellites.TypeName = "SBAS";
            // 
            // glonassTab
            // 
            this.glonassTab.Controls.Add(this.glonassSats);
            this.glonassTab.Location = new System.Drawing.Point(4, 22);
            this.glonassTab.Name = "glonassTab";
            this.glonassTab.Size = new System.Drawing.Size(396, 374);
            this.glonassTab.TabIndex = 4;
            this.glonassTab.Text = "GLONASS";
            this.glonassTab.UseVisualStyleBackColor = true;
            // 
            // glonassSats
            // 
            this.glonassSats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.glonassSats.Location = new System.Drawing.Point(0, 0);
            this.glonassSats.Name = "glonassSats";
            this.glonassSats.ReadOnly = false;
            this.glonassSats.Size = new System.Drawing.Size(396, 374);
            this.glonassSats.TabIndex = 0;
            this.glonassSats.TypeEnabled = false;
            this.glonassSats.TypeName = "GLONASS";
            // 
            // galileoTab
            // 
            this.galileoTab.Controls.Add(this.galileoSats);
            this.galileoTab.Location = new System.Drawing.Point(4, 22);
            this.galileoTab.Name = "galileoTab";
            this.galileoTab.Size = new System.Drawing.Size(396, 374);
            this.galileoTab.TabIndex = 6;
            this.galileoTab.Text = "GALILEO";
            this.galileoTab.UseVisualStyleBackColor = true;
            // 
            // galileoSats
            // 
            this.galileoSats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galileoSats.Location = new System.Drawing.Point(0, 0);
            this.galileoSats.Name = "galileoSats";
            this.galileoSats.ReadOnly = false;
            this.galileoSats.Size = new System.Drawing.Size(396, 374);
            this.galileoSats.TabIndex = 0;
            this.galileoSats.TypeEnabled = false;
            this.galileoSats.TypeName = "Galileo";
            // 
            // beiDouTab
            // 
            this.beiDouTab.Controls.Add(this.beidouSats);
            this.beiDouTab.Location = new System.Drawing.Point(4, 22);
            this.beiDouTab.Name = "beiDouTab";
            this.beiDouTab.Padding = new System.Windows.Forms.Padding(3);
            this.beiDouTab.Size = new System.Drawing.Size(396, 374);
            this.beiDouTab.TabIndex = 7;
            this.beiDouTab.Text = "BeiDou";
            this.beiDouTab.UseVisualStyleBackColor = true;
            // 
            // beidouSats
            // 
            this.beidouSats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.beidouSats.Location = new System.Drawing.Point(3, 3);
            this.beidouSats.Name = "beidouSats";
            this.beidouSats.ReadOnly = false;
            this.beidouSats.Size = new System.Drawing.Size(390, 368);
            this.beidouSats.TabIndex = 0;
            this.beidouSats.TypeEnabled = false;
            this.beidouSats.TypeName = "BeiDou";
            // 
            // gnssPower
            // 
            this.gnssPower.AutoSize = true;
            this.gnssPower.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gnssPower.LedOn = false;
            this.gnssPower.Location = new System.Drawing.Point(3, 3);
            this.gnssPower.Name = "gnssPower";
            this.gnssPower.OffColor = System.Drawing.Color.Black;
            this.gnssPower.OnColor = System.Drawing.Color.DarkGreen;
            this.gnssPower.Size = new System.Drawing.Size(55, 16);
            this.gnssPower.TabIndex = 23;
            this.gnssPower.TabStop = false;
            this.gnssPower.Text = "Power";
            // 
            // statusPanel
            // 
            this.statusPanel.AutoSize = true;
            this.statusPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.statusPanel.Controls.Add(this.gnssPower);
            this.statusPanel.Controls.Add(this.gnssVirt);
            this.statusPanel.Controls.Add(this.restoreButton);
            this.statusPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusPanel.Location = new System.Drawing.Point(2, 2);
            this.statusPanel.Margin = new System.Windows.Forms.Padding(2);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new System.Drawing.Size(406, 25);
            this.statusPanel.TabIndex = 24;
            // 
            // gnssVirt
            // 
            this.gnssVirt.AutoSize = true;
            this.gnssVirt.Location = new System.Drawing.Point(65, 4);
            this.gnssVirt.Margin = new System.Windows.Forms.Padding(4);
            this.gnssVirt.Name = "gnssVirt";
            this.gnssVirt.Size = new System.Drawing.Size(55, 17);
            this.gnssVirt.TabIndex = 24;
            this.gnssVirt.Text = "Virtual";
            this.gnssVirt.UseVisualStyleBackColor = true;
            this.gnssVirt.CheckedChanged += new System.EventHandler(this.gnssVirt_CheckedChanged);
            // 
            // restoreButton
            // 
            this.restoreButton.Location = new System.Drawing.Point(127, 3);
            this.restoreButton.Name = "restoreButton";
            this.restoreButton.Size = new System.Drawing.Size(75, 23);
            this.restoreButton.TabIndex = 25;
            this.restoreButton.Text = "Restore default";
            this.restoreButton.UseVisualStyleBackColor = true;
            this.restoreButton.Click += new System.EventHandler(this.restoreButton_Click);
            // 
            // layoutTable
            // 
            this.layoutTable.AutoSize = true;
            this.layoutTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutTable.ColumnCount = 1;
            this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutTable.Controls.Add(this.statusPanel, 0, 0);
            this.layoutTable.Controls.Add(this.tabControl1, 0, 1);
            this.layoutTable.Controls.Add(this.logCollapse, 0, 2);
            this.layoutTable.Controls.Add(this.logControl1, 0, 4);
            this.layoutTable.Controls.Add(this.logNmea, 0, 3);
            this.layoutTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutTable.Location = new System.Drawing.Point(0, 23);
            this.layoutTable.Name = "layoutTable";
            this.layoutTable.RowCount = 5;
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutTable.Size = new System.Drawing.Size(410, 605);
            this.layoutTable.TabIndex = 25;
            // 
            // logCollapse
            // 
            this.logCollapse.Appearance = System.Windows.Forms.Appearance.Button;
            this.logCollapse.AutoSize = true;
            this.logCollapse.CollapseRows = 2;
            this.logCollapse.Location = new System.Drawing.Point(3, 438);
            this.logCollapse.Name = "logCollapse";
            this.logCollapse.Size = new System.Drawing.Size(404, 23);
            this.logCollapse.TabIndex = 25;
            this.logCollapse.Text = "Logs";
            this.logCollapse.UseVisualStyleBackColor = true;
            this.logCollapse.FlexibleChanged += new System.EventHandler(this.logCollapse_FlexibleChanged);
            // 
            // logNmea
            // 
            this.logNmea.AutoSize = true;
            this.logNmea.Location = new System.Drawing.Point(3, 467);
            this.logNmea.Name = "logNmea";
            this.logNmea.Size = new System.Drawing.Size(130, 17);
            this.logNmea.TabIndex = 26;
            this.logNmea.Text = "Log NMEA sentences";
            this.logNmea.UseVisualStyleBackColor = true;
            this.logNmea.CheckedChanged += new System.EventHandler(this.logNmea_CheckedChanged);
            // 
            // openNmea
            // 
            this.openNmea.Filter = "NMEA log|*.nmea|All files|*.*";
            // 
            // GnssForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(410, 628);
            this.Controls.Add(this.layoutTable);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MinimumSize = new System.Drawing.Size(420, 45);
            this.Name = "GnssForm";
            this.Text = "GNSS";
            this.TopicId = "70000";
            this.VisibleChanged += new System.EventHandler(this.GnssForm_VisibleChanged);
            this.Controls.SetChildIndex(this.layoutTable, 0);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.manualPosPanel.ResumeLayout(false);
            this.manualPosPanel.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pdopNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vdopNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hdopNum)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.altitudeNum)).EndInit();
            this.formatPanel.ResumeLayout(false);
            this.formatPanel.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courseNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.speedNum)).EndInit();
            this.fixGroup.ResumeLayout(false);
            this.fixGroup.PerformLayout();
            this.fixPanel.ResumeLayout(false);
            this.fixPanel.PerformLayout();
            this.antennaGroup.ResumeLayout(false);
            this.antennaGroup.PerformLayout();
            this.antennaPanel.ResumeLayout(false);
            this.antennaPanel.PerformLayout();
            this.playbackPanel.ResumeLayout(false);
            this.playbackPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.gpsTab.ResumeLayout(false);
            this.sbasTab.ResumeLayout(false);
            this.glonassTab.ResumeLayout(false);
            this.galileoTab.ResumeLayout(false);
            this.beiDouTab.ResumeLayout(false);
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            this.layoutTable.ResumeLayout(false);
            this.layoutTable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
