/*
 * Shows one serial port's state and traffic in a WinForms window and lets the user monitor it,
 * drive virtual signals and send packets to it. The constructor builds the controls, subscribes to
 * the port's config, status and log events through Reconfigure, registers the log view with the
 * shared logger and starts a background thread. Status and config events re-post themselves to the
 * UI thread with BeginInvoke. Log events only signal an event that the background thread turns
 * into a UI-thread UpdateLog call. Checkbox handlers turn user choices into SetMode and SetSignal
 * calls on the port, and several of them take portLock around that access.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Main.Data;
using static Main.SerComm;
using Main.Controls;
using System.IO;
using Main.Controls.Containers;
using static Main.Data.Log;
using Main.Modules.CAN;
using Main.Modules.Serial;
using ControlLibrary;

namespace Main
{
    public class SerForm : BaseForm
    {
        /// <summary>
        /// Null when the parameterless constructor is used; Reconfigure and the port-specific setup
        /// in the constructor are then skipped.
        /// </summary>
        SerPort Port;
        /// <summary>
        /// Raised when the user toggles Virtual Control signals. The next updateStatus in INST_CTRL
        /// mode copies CTS/DCD/DSR from the port into the checkboxes once, then clears it so later
        /// status updates leave the user's values alone.
        /// </summary>
        bool sync_ctrl;
        Object portLock = new Object();
        private IContainer components; 
        Log logger;

        /// <summary>
        /// Auto-reset, so several log changes that arrive before the update thread wakes collapse
        /// into a single UpdateLog call.
        /// </summary>
        private AutoResetEvent updateLogEvent = new AutoResetEvent(false);

        FlowLayoutPanel flowLayoutPanel1;
        CheckBox rts;
        CheckBox cts;
        CheckBox dtr;
        CheckBox dcd;
        CheckBox dsr;
        CheckBox monCheck;
        CheckBox virtualCheck;
        Label detailsLabel;
        LedWithLabel rs232;
        LedWithLabel rs485;
        Label handshakeStatus;
        MessageControls.MessageControl messageControl1;
        CheckBox virtTx;
        FlowLayoutPanel flowLayoutPanel2;
        CheckBox virtCtrl;
        Main.Controls.LogControl logControl1;
        TableLayoutPanel tableLayoutPanel1;
        TableCollapseButton sendCollapse;
        TableCollapseButton monitorCollapse;
        CheckBox showText;

        public SerForm()
            : this(null)
        {
        }
        /// <summary>
        /// Reconfigure runs after InitializeComponent because the handlers it calls write to the
        /// controls created there.
        /// </summary>
        internal SerForm(SerPort port)
        {
            InitializeComponent();
            Port = port;
          
            // Forces control creation before port events and the update thread start calling
            // BeginInvoke on this form.
            CreateControl();
            Reconfigure();
            if (port != null)
                port.ParseText = showText.Checked;

            logger = Log.Instance;
            
            if (port != null)
            {
                // Entries logged under the port's name are routed into this form's log view.
                logger.AddLogHandler(port.Name, logControl1.Log);

                // Message templates are stored per port, e.g. a port named COM3 uses COM3.xml in
                // the save folder.
                messageControl1.SaveFile = Path.Combine(StoragePaths.P.SaveFolder, port.Name + ".xml");
            }
            
            // The thread ends once the application stops running or the form is disposed.
            new Thread(updateThread).Start();

        }
        
        /// <summary>
        /// Can be called repeatedly: each handler is removed before being added, so it stays
        /// subscribed exactly once. The three refresh calls then bring the UI in line with the
        /// port's current state.
        /// </summary>
        public void Reconfigure()
        {
            if (Port != null)
            {
                Port.ConfigChanged -= Port_ConfigChanged;
                Port.ConfigChanged += Port_ConfigChanged;

                Port.StatusChanged -= Port_StatusChanged;
                Port.StatusChanged += Port_StatusChanged;

                Port.LogChanged -= Port_LogChanged;
                Port.LogChanged += Port_LogChanged;

                Text = Port.ShowName;
                Port_ConfigChanged();
                Port_StatusChanged();
                Port_FeaturesChanged();
            }                
        }
        
        void updateThread()
        {
            while (Properties.MainForm.Instance.Running && !IsDisposed)
            {            
                // Returns false after 10 seconds with no signal, which skips the update and lets
                // the loop re-check its exit condition.
                if (updateLogEvent.WaitOne(1000 * 10))
                {
                    // Checked again because Shutdown also sets the event and should not trigger
                    // one more update.
                    if (Properties.MainForm.Instance.Running)
                    {
                        try
                        {
                            if (IsDisposed)
                                break;
                            // Posts UpdateLog to the UI thread without waiting for it to run.
                            BeginInvoke(new Action(UpdateLog));
                        }
                        catch (InvalidOperationException)
                        { //race condition might invoke an invalid operation exception ignore it
                        }
                    }
                }
            }
        }
        
        private void Port_LogChanged()
        {
            updateLogEvent.Set();
        }

      
        /// <summary>
        /// Runs on the UI thread. Takes the port's current entries and forwards them to the shared
        /// logger only while logging is enabled. SetPendingData is called only if at least one SER
        /// entry has a direction, meaning actual traffic rather than a status message.
        /// </summary>
        private void UpdateLog()
        {
            bool update_data = false;
            
            logControl1.Log.SetUpdate(true);
            LogEntry[] list = Port.Logger;

            foreach (LogEntry le in list)
            {
                if (le.Type == LogType.SER)
                {
                    if (le.Dir != LogDir.None)
                    {
                        update_data = true;
                    }
                }
            }
            // The scan above runs even with logging off, so pending data is still flagged for
            // traffic that is not logged.
            if(logControl1.LogEnabled)
                logger.AddList(list);

            if (update_data)
            {
                SetPendingData();
            }
            logControl1.Log.SetUpdate(false);
        }
        
        /// <summary>
        /// IsDisposed is checked before BeginInvoke, because a disposed form can no longer post to
        /// its UI thread.
        /// </summary>
        void Port_StatusChanged()
        {
            if (IsDisposed)
                return;
            if(InvokeRequired)
            {
                BeginInvoke(new Action(Port_StatusChanged));
                return;
            }
            lock (portLock)
            {
                if (Port != null)
                {
                    updateStatus();
                }
            }
        }

        
        void Port_ConfigChanged()
        {
            if (IsDisposed)
                return;

            if(InvokeRequired)
            {
                BeginInvoke(new Action(Port_ConfigChanged));
                return;
            }

            lock (portLock)
            {
                if (Port != null)
                {
                    updateStatus();

                    // Passes INST as the mask and the port's whole mode as the value, handing the
                    // port's virtual-mode bits to the base form.
                    VirtualEnabledSet((uint)SerPort.PortMode.INST, (uint)Port.Mode);
                }
            }
        }
        
        void Port_FeaturesChanged()
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Port_FeaturesChanged));
                return;
            }
            // RTSCTS shows the RTS, CTS and Virtual Control checkboxes; CTRL shows DCD, DSR and
            // DTR.
            rts.Visible = (Port.Flags & SerPort.PortFlags.RTSCTS) != 0;
            cts.Visible = (Port.Flags & SerPort.PortFlags.RTSCTS) != 0;
            virtCtrl.Visible = Port.Flags.HasFlag(SerPort.PortFlags.RTSCTS);

            dcd.Visible = (Port.Flags & SerPort.PortFlags.CTRL) != 0;
            dsr.Visible = (Port.Flags & SerPort.PortFlags.CTRL) != 0;
            dtr.Visible = (Port.Flags & SerPort.PortFlags.CTRL) != 0;
            rs485.Visible = Port.Flags.HasFlag(SerPort.PortFlags.RS485);
            rs232.Visible = Port.Flags.HasFlag(SerPort.PortFlags.RS232);
        }
        
        /// <summary>
        /// Callers run it on the UI thread under portLock with Port non-null.
        /// </summary>
        void updateStatus()
        {
            if (Port.Status.HasFlag(SerPort.PortStatus.OPEN))
            {
                string flow = "";
                // For example, baud 9600, 8 bits, parity char 'N' and stop bit 1 give "9600 8N1".
                detailsLabel.Text = string.Format("{0} {1}{2}{3}", Port.Config.Baud, Port.Config.Bits, Port.Config.ParityChar, Port.Config.Stopbit);
                rs232.LedOn = !Port.Config.RS485;
                rs485.LedOn = Port.Config.RS485;

                // With virtual control on, the user drives CTS/DCD/DSR, so they become editable
                // and are synced only once. Otherwise they are read-only copies of the port
                // status.
                if (Port.Mode.HasFlag(SerPort.PortMode.INST_CTRL))
                {
                    cts.Enabled = true;
                    dcd.Enabled = true;
                    dsr.Enabled = true;

                    if (sync_ctrl)
                    {
                        cts.Checked = (Port.Status & SerPort.PortStatus.CTS) != 0;
                        dcd.Checked = (Port.Status & SerPort.PortStatus.DCD) != 0;
                        dsr.Checked = (Port.Status & SerPort.PortStatus.DSR) != 0;
                        sync_ctrl = false;
                    }
                }
                else
                {
                    cts.Enabled = false;
                    dcd.Enabled = false;
                    dsr.Enabled = false;

                    cts.Checked = (Port.Status & SerPort.PortStatus.CTS) != 0;
                    dcd.Checked = (Port.Status & SerPort.PortStatus.DCD) != 0;
                    dsr.Checked = (Port.Status & SerPort.PortStatus.DSR) != 0;
                }

                rts.Checked = (Port.Status & SerPort.PortStatus.RTS) != 0;
                dtr.Checked = (Port.Status & SerPort.PortStatus.DTR) != 0;

                // Both flags give "RTS/CTS+XON/XOFF"; neither gives "None".
                if (Port.Status.HasFlag(SerPort.PortStatus.HWHS))
                {
                    flow = "RTS/CTS";
                }
                if (Port.Status.HasFlag(SerPort.PortStatus.SWHS))
                {
                    if (flow != "")
                        flow += "+";
                    flow += "XON/XOFF";
                }
                if (flow == "")
                {
                    flow = "None";
                }
                handshakeStatus.Text = "Flow control: " + flow;

                // Sending is possible only while the port is open and Virtual Receive is checked.
                messageControl1.EnableSending(virtualCheck.Checked);
                ModuleStatus = ModuleStatusEnum.Green;
            }
            else
            {
                detailsLabel.Text = "Port is closed";
                rs232.LedOn = false;
                rs485.LedOn = false;
                handshakeStatus.Text = "";
                messageControl1.EnableSending(false);
                ModuleStatus = ModuleStatusEnum.None;
            }
        }

        protected override void MonitorUpdate()
        {
            monCheck.Checked = MonitorEnabled;
            UpdateMon();
        }
        
        protected override void LogEnableUpdate()
        {
            logControl1.LogEnabled = LogEnabled;
        }

        /// <summary>
        /// Setting Checked raises each box's CheckedChanged when the value actually changes, which
        /// pushes the mode back to the port.
        /// </summary>
        protected override void VirtualEnabledUpdate()
        {
            SerPort.PortMode virt = (SerPort.PortMode)VirtualEnabledGet();
            virtTx.Checked = virt.HasFlag(SerPort.PortMode.INST_TX);
            virtualCheck.Checked = virt.HasFlag(SerPort.PortMode.INST_RX);
            virtCtrl.Checked = virt.HasFlag(SerPort.PortMode.INST_CTRL);
        }

        /// <summary>
        /// Builds the monitor mask. Hidden without KeepMonitor gives 0, clearing all four MON bits.
        /// Visible with monCheck unchecked gives MON_STATUS only. Checked gives all four. SetMode
        /// then applies that value under the four-bit mask.
        /// </summary>
        void UpdateMon()
        {
            SerPort.PortMode monitor = 0;

            if (KeepMonitor || Visible)
            {
                monitor = SerPort.PortMode.MON_STATUS;
                if (monCheck.Checked)
                {
                    MonitorEnabled = true;
                    monitor |= SerPort.PortMode.MON_RX | SerPort.PortMode.MON_TX | SerPort.PortMode.MON_CTRL;

                }
                else
                {
                    MonitorEnabled = false;
                }
            }
            lock (portLock)
            {
                if (Port != null)
                {
                    Port.SetMode(SerPort.PortMode.MON_RX | SerPort.PortMode.MON_TX | SerPort.PortMode.MON_CTRL | SerPort.PortMode.MON_STATUS,monitor);
                }
            }
        }

        private void monCheck_CheckedChanged(object sender, EventArgs e)
        {
            UpdateMon();
        }

        private void virtualCheck_CheckedChanged(object sender, EventArgs e)
        {
            lock (portLock)
            {
                if (Port != null)
                {
                    Port.SetMode(SerPort.PortMode.INST_RX, virtualCheck.Checked);
                }
            }
            // Refreshes status so that EnableSending follows the new Virtual Receive state.
            Port_ConfigChanged();
        }

        public override void Shutdown()
        {            
            base.Shutdown();
            // Wakes the update thread so it re-checks its loop condition without waiting out the
            // 10-second timeout.
            updateLogEvent.Set();
            messageControl1.AutoSenderEnabled = false;
        }

        private void messageControl1_SendPacket(object sender, MessageControls.PacketData packet)
        {
            // Len is narrowed to ushort; the message control's MaxLength is 4096, which fits.
            Port.SendPacket(packet.Data, (ushort)packet.Len);
        }

        public override bool FormEnabled
        {
            get
            {
                return base.FormEnabled;
            }
            set
            {
                base.FormEnabled = value;
                // The auto sender follows the form's enabled state.
                messageControl1.AutoSenderEnabled = base.FormEnabled;
            }
        }

        private void virtTx_CheckedChanged(object sender, EventArgs e)
        {
            Port.SetMode(SerPort.PortMode.INST_TX, virtTx.Checked);
            // Reports the changed virtual-mode bits to the base form, as Port_ConfigChanged does.
            VirtualEnabledSet((uint)SerPort.PortMode.INST, (uint)Port.Mode);

        }

        private void virtCtrl_CheckedChanged(object sender, EventArgs e)
        {
            Port.SetMode(SerPort.PortMode.INST_CTRL, virtCtrl.Checked);
            // Must be set before Port_ConfigChanged, whose updateStatus then copies the current
            // signals into the boxes once.
            sync_ctrl = true;
            Port_ConfigChanged();
        }

        private void cts_CheckedChanged(object sender, EventArgs e)
        {
            // Outside INST_CTRL mode, Checked changes come from updateStatus mirroring the port,
            // so they are not sent back as signals.
            if (Port.Mode.HasFlag(SerPort.PortMode.INST_CTRL))
            {
                Port.SetSignal(SerPort.PortStatus.CTS, cts.Checked);
            }
        }

        private void dcd_CheckedChanged(object sender, EventArgs e)
        {
            if (Port.Mode.HasFlag(SerPort.PortMode.INST_CTRL))
            {
                Port.SetSignal(SerPort.PortStatus.DCD, dcd.Checked);
            }
        }

        private void dsr_CheckedChanged(object sender, EventArgs e)
        {
            if (Port.Mode.HasFlag(SerPort.PortMode.INST_CTRL))
            {
                Port.SetSignal(SerPort.PortStatus.DSR, dsr.Checked);
            }
        }

        /// <summary>
        /// Errors, and entries without a direction, are shown as text. Raw bytes are appended as
        /// hyphen-separated hex, e.g. "0A-FF". Entries with a direction open the packet dialog.
        /// </summary>
        private void logControl1_ShowEntry(object sender, LogEntry le)
        {
            if (le.Type == LogType.Error)
            {
                MessageBox.Show(string.Format("Time: {0}\n{2}\n", le.Time.ToString(), le.Level, le.Message), "Details");
            }
            else
            {
                if (le.Dir == LogDir.None)
                {
                    string tmp = string.Format("Time: {0}\n{2}\n", le.Time.ToString(), le.Level, le.Message);
                    if (le.RawData != null)
                        tmp += BitConverter.ToString(le.RawData) + "\n";
                    MessageBox.Show(tmp, "Details");
                }
                else
                {
                    SerPacket.ShowDialog(le, this);
                }
            }
        }
        /// <summary>
        /// A hidden form stops monitoring unless KeepMonitor is set.
        /// </summary>
        private void SerForm_VisibleChanged(object sender, EventArgs e)
        {
            UpdateMon();
        }

        private void logControl1_LogEnabledChanged()
        {
            UpdateMon();
        }

        public override void SaveLayout(LayoutData layout)
        {
            base.SaveLayout(layout);
            // Booleans are stored as "True"/"False" strings.
            layout.config["monitor.collapsed"] = monitorCollapse.Collapsed.ToString();
            layout.config["monitor.showtext"] = showText.Checked.ToString();
            layout.config["send.collapsed"] = sendCollapse.Collapsed.ToString();

            logControl1.SaveLayout(layout);

        }

        public override void LoadLayout(LayoutData layout)
        {
            bool value;
            // A missing key leaves the current value unchanged.
            if (layout.GetBool("monitor.collapsed", out value))
                monitorCollapse.Collapsed = value;
            if (layout.GetBool("monitor.showtext", out value))
                showText.Checked = value;
            if (layout.GetBool("send.collapsed", out value))
                sendCollapse.Collapsed = value;
            logControl1.LoadLayout(layout);
            // Runs last, after the form's own settings, while SaveLayout calls the base first.
            base.LoadLayout(layout);
        }

        /// <summary>
        /// Shared by both collapse buttons, so sender tells which one changed.
        /// </summary>
        private void monitorCollapse_FlexibleChanged(object sender, EventArgs e)
        {
            ((TableCollapseButton)sender).UpdateFormHeight(this, tableLayoutPanel1, e);
        }

        private void showText_CheckedChanged(object sender, EventArgs e)
        {
            Port.ParseText = showText.Checked;
        }

        // Cleanup
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Code

        /// <summary>
        /// The table has seven rows: header and status rows for monitoring, the log, monitor
        /// options, the send header, Virtual Receive and the message control. monitorCollapse and
        /// sendCollapse hide 3 and 2 rows respectively. All event handlers above are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.messageControl1 = new MessageControls.MessageControl();
            this.virtualCheck = new System.Windows.Forms.CheckBox();
            this.logControl1 = new Main.Controls.LogControl();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.monCheck = new System.Windows.Forms.CheckBox();
            this.virtCtrl = new System.Windows.Forms.CheckBox();
            this.virtTx = new System.Windows.Forms.CheckBox();
            this.showText = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rs232 = new ControlLibrary.LedWithLabel();
            this.rs485 = new ControlLibrary.LedWithLabel();
            this.rts = new System.Windows.Forms.CheckBox();
            this.cts = new System.Windows.Forms.CheckBox();
            this.dtr = new System.Windows.Forms.CheckBox();
            this.dcd = new System.Windows.Forms.CheckBox();
            this.dsr = new System.Windows.Forms.CheckBox();
            this.handshakeStatus = new System.Windows.Forms.Label();
            this.detailsLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.monitorCollapse = new Main.Controls.Containers.TableCollapseButton();
            this.sendCollapse = new Main.Controls.Containers.TableCollapseButton();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // messageControl1
            // 
            this.messageControl1.AutoSenderEnabled = false;
            this.messageControl1.AutoSize = true;
            this.messageControl1.DefaultBinary = true;
            this.messageControl1.DefaultPhoneNumber = "9999";
            this.messageControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageControl1.FixedLength = false;
            this.messageControl1.Location = new System.Drawing.Point(0, 306);
            this.messageControl1.ManualSendAlwaysEnabled = false;
            this.messageControl1.Margin = new System.Windows.Forms.Padding(0);
            this.messageControl1.MaxLength = 4096;
            this.messageControl1.MinimumSize = new System.Drawing.Size(300, 225);
            this.messageControl1.Name = "messageControl1";
            this.messageControl1.PacketName = "Packet";
            this.messageControl1.PeriodScale = 2;
            this.messageControl1.SaveFile = null;
            this.messageControl1.ShowBroadcast = false;
            this.messageControl1.ShowCanLegacyFiles = false;
            this.messageControl1.ShowFrom = false;
            this.messageControl1.ShowID = false;
            this.messageControl1.ShowPlainSend = true;
            this.messageControl1.ShowReceiver = false;
            this.messageControl1.Size = new System.Drawing.Size(469, 225);
            this.messageControl1.TabIndex = 0;
            this.messageControl1.Text = "To device";
            this.messageControl1.TopicBase = "50000";
            this.messageControl1.SendPacket += new MessageControls.PacketEvent(this.messageControl1_SendPacket);
            // 
            // virtualCheck
            // 
            this.virtualCheck.AutoSize = true;
            this.virtualCheck.Location = new System.Drawing.Point(3, 286);
            this.virtualCheck.Name = "virtualCheck";
            this.virtualCheck.Size = new System.Drawing.Size(98, 17);
            this.virtualCheck.TabIndex = 0;
            this.virtualCheck.Text = "Virtual Receive";
            this.virtualCheck.UseVisualStyleBackColor = true;
            this.virtualCheck.CheckedChanged += new System.EventHandler(this.virtualCheck_CheckedChanged);
            // 
            // logControl1
            // 
            this.logControl1.AutoSize = true;
            this.logControl1.CopyHex = true;
            this.logControl1.CopyText = true;
            this.logControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logControl1.Hysteresis = 100;
            this.logControl1.Location = new System.Drawing.Point(3, 87);
            this.logControl1.MaxEntries = 10000;
            this.logControl1.MinimumSize = new System.Drawing.Size(170, 150);
            this.logControl1.MinLogLevel = 0;
            this.logControl1.Mode = Main.Controls.Logs.LogDataMode.Simple;
            this.logControl1.Name = "logControl1";
            this.logControl1.ShowIcons = true;
            this.logControl1.Size = new System.Drawing.Size(463, 150);
            this.logControl1.TabIndex = 6;
            this.logControl1.ShowEntry += new WrapMiscDLL.StringList.ShowEventHandler(this.logControl1_ShowEntry);
            this.logControl1.LogEnabledChanged += new System.Action(this.logControl1_LogEnabledChanged);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.monCheck);
            this.flowLayoutPanel2.Controls.Add(this.virtCtrl);
            this.flowLayoutPanel2.Controls.Add(this.virtTx);
            this.flowLayoutPanel2.Controls.Add(this.showText);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 228);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(463, 23);
            this.flowLayoutPanel2.TabIndex = 5;
            // 
            // monCheck
            // 
            this.monCheck.AutoSize = true;
            this.monCheck.Location = new System.Drawing.Point(3, 3);
            this.monCheck.Name = "monCheck";
            this.monCheck.Size = new System.Drawing.Size(135, 17);
            this.monCheck.TabIndex = 2;
            this.monCheck.Text = "Monitor communication";
            this.monCheck.UseVisualStyleBackColor = true;
            this.monCheck.CheckedChanged += new System.EventHandler(this.monCheck_CheckedChanged);
            // 
            // virtCtrl
            // 
            this.virtCtrl.AutoSize = true;
            this.virtCtrl.Location = new System.Drawing.Point(144, 3);
            this.virtCtrl.Name = "virtCtrl";
            this.virtCtrl.Size = new System.Drawing.Size(126, 17);
            this.virtCtrl.TabIndex = 4;
            this.virtCtrl.Text = "Virtual Control signals";
            this.virtCtrl.UseVisualStyleBackColor = true;
            this.virtCtrl.CheckedChanged += new System.EventHandler(this.virtCtrl_CheckedChanged);
            // 
            // virtTx
            // 
            this.virtTx.AutoSize = true;
            this.virtTx.Location = new System.Drawing.Point(276, 3);
            this.virtTx.Name = "virtTx";
            this.virtTx.Size = new System.Drawing.Size(98, 17);
            this.virtTx.TabIndex = 3;
            this.virtTx.Text = "Virtual Transmit";
            this.virtTx.UseVisualStyleBackColor = true;
            this.virtTx.CheckedChanged += new System.EventHandler(this.virtTx_CheckedChanged);
            // 
            // showText
            // 
            this.showText.AutoSize = true;
            this.showText.Location = new System.Drawing.Point(380, 3);
            this.showText.Name = "showText";
            this.showText.Size = new System.Drawing.Size(73, 17);
            this.showText.TabIndex = 5;
            this.showText.Text = "Show text";
            this.showText.UseVisualStyleBackColor = true;
            this.showText.CheckedChanged += new System.EventHandler(this.showText_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.rs232);
            this.flowLayoutPanel1.Controls.Add(this.rs485);
            this.flowLayoutPanel1.Controls.Add(this.rts);
            this.flowLayoutPanel1.Controls.Add(this.cts);
            this.flowLayoutPanel1.Controls.Add(this.dtr);
            this.flowLayoutPanel1.Controls.Add(this.dcd);
            this.flowLayoutPanel1.Controls.Add(this.dsr);
            this.flowLayoutPanel1.Controls.Add(this.handshakeStatus);
            this.flowLayoutPanel1.Controls.Add(this.detailsLabel);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 29);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(469, 55);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // rs232
            // 
            this.rs232.AutoSize = true;
            this.rs232.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rs232.LedOn = false;
            this.rs232.Location = new System.Drawing.Point(3, 3);
            this.rs232.Name = "rs232";
            this.rs232.OffColor = System.Drawing.Color.Black;
            this.rs232.OnColor = System.Drawing.Color.DarkGreen;
            this.rs232.Size = new System.Drawing.Size(58, 16);
            this.rs232.TabIndex = 9;
            this.rs232.TabStop = false;
            this.rs232.Text = "RS232";
            // 
            // rs485
            // 
            this.rs485.AutoSize = true;
            this.rs485.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rs485.LedOn = false;
            this.rs485.Location = new System.Drawing.Point(67, 3);
            this.rs485.Name = "rs485";
            this.rs485.OffColor = System.Drawing.Color.Black;
            this.rs485.OnColor = System.Drawing.Color.DarkGreen;
            this.rs485.Size = new System.Drawing.Size(58, 16);
            this.rs485.TabIndex = 10;
            this.rs485.TabStop = false;
            this.rs485.Text = "RS485";
            // 
            // rts
            // 
            this.rts.AutoSize = true;
            this.rts.Enabled = false;
            this.rts.Location = new System.Drawing.Point(131, 3);
            this.rts.Name = "rts";
            this.rts.Size = new System.Drawing.Size(48, 17);
            this.rts.TabIndex = 1;
            this.rts.Text = "RTS";
            this.rts.UseVisualStyleBackColor = true;
            // 
            // cts
            // 
            this.cts.AutoSize = true;
            this.cts.Enabled = false;
            this.cts.Location = new System.Drawing.Point(185, 3);
            this.cts.Name = "cts";
            this.cts.Size = new System.Drawing.Size(47, 17);
            this.cts.TabIndex = 2;
            this.cts.Text = "CTS";
            this.cts.UseVisualStyleBackColor = true;
            this.cts.CheckedChanged += new System.EventHandler(this.cts_CheckedChanged);
            // 
            // dtr
            // 
            this.dtr.AutoSize = true;
            this.dtr.Enabled = false;
            this.dtr.Location = new System.Drawing.Point(238, 3);
            this.dtr.Name = "dtr";
            this.dtr.Size = new System.Drawing.Size(49, 17);
            this.dtr.TabIndex = 3;
            this.dtr.Text = "DTR";
            this.dtr.UseVisualStyleBackColor = true;
            // 
            // dcd
            // 
            this.dcd.AutoSize = true;
            this.dcd.Enabled = false;
            this.dcd.Location = new System.Drawing.Point(293, 3);
            this.dcd.Name = "dcd";
            this.dcd.Size = new System.Drawing.Size(49, 17);
            this.dcd.TabIndex = 4;
            this.dcd.Text = "DCD";
            this.dcd.UseVisualStyleBackColor = true;
            this.dcd.CheckedChanged += new System.EventHandler(this.dcd_CheckedChanged);
            // 
            // dsr
            // 
            this.dsr.AutoSize = true;
            this.dsr.Enabled = false;
            this.dsr.Location = new System.Drawing.Point(348, 3);
            this.dsr.Name = "dsr";
            this.dsr.Size = new System.Drawing.Size(49, 17);
            this.dsr.TabIndex = 5;
            this.dsr.Text = "DSR";
            this.dsr.UseVisualStyleBackColor = true;
            this.dsr.CheckedChanged += new System.EventHandler(this.dsr_CheckedChanged);
            // 
            // handshakeStatus
            // 
            this.handshakeStatus.AutoSize = true;
            this.handshakeStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.SetFlowBreak(this.handshakeStatus, true);
            this.handshakeStatus.Location = new System.Drawing.Point(3, 26);
            this.handshakeStatus.Margin = new System.Windows.Forms.Padding(3);
            this.handshakeStatus.Name = "handshakeStatus";
            this.handshakeStatus.Size = new System.Drawing.Size(79, 13);
            this.handshakeStatus.TabIndex = 6;
            this.handshakeStatus.Text = "No Handshake";
            // 
            // detailsLabel
            // 
            this.detailsLabel.AutoSize = true;
            this.detailsLabel.Location = new System.Drawing.Point(3, 42);
            this.detailsLabel.Name = "detailsLabel";
            this.detailsLabel.Size = new System.Drawing.Size(32, 13);
            this.detailsLabel.TabIndex = 1;
            this.detailsLabel.Text = "Baud";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.monitorCollapse, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.logControl1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.sendCollapse, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.virtualCheck, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.messageControl1, 0, 6);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(469, 448);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // monitorCollapse
            // 
            this.monitorCollapse.Appearance = System.Windows.Forms.Appearance.Button;
            this.monitorCollapse.AutoSize = true;
            this.monitorCollapse.CollapseRows = 3;
            this.monitorCollapse.Location = new System.Drawing.Point(3, 3);
            this.monitorCollapse.Name = "monitorCollapse";
            this.monitorCollapse.Size = new System.Drawing.Size(463, 23);
            this.monitorCollapse.TabIndex = 3;
            this.monitorCollapse.Text = "Monitor";
            this.monitorCollapse.UseVisualStyleBackColor = true;
            this.monitorCollapse.FlexibleChanged += new System.EventHandler(this.monitorCollapse_FlexibleChanged);
            // 
            // sendCollapse
            // 
            this.sendCollapse.Appearance = System.Windows.Forms.Appearance.Button;
            this.sendCollapse.AutoSize = true;
            this.sendCollapse.CollapseRows = 2;
            this.sendCollapse.Location = new System.Drawing.Point(3, 257);
            this.sendCollapse.Name = "sendCollapse";
            this.sendCollapse.Size = new System.Drawing.Size(463, 23);
            this.sendCollapse.TabIndex = 2;
            this.sendCollapse.Text = "Send to device";
            this.sendCollapse.UseVisualStyleBackColor = true;
            this.sendCollapse.FlexibleChanged += new System.EventHandler(this.monitorCollapse_FlexibleChanged);
            // 
            // SerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(469, 471);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SerForm";
            this.Text = "Serial port";
            this.TopicId = "50000";
            this.VisibleChanged += new System.EventHandler(this.SerForm_VisibleChanged);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
