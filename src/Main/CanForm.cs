/*
 * Connects one CAN port backend to this form: port config, status and log events are moved onto
 * the UI thread, where they drive the LEDs, baud label and module status, and user checkboxes
 * write mode or status flags back to the port. Log events only signal updateLogEvent, and a
 * separate thread then posts UpdateLog to the UI thread. Packets from the message control are
 * packed into a byte datagram and sent on the port. Access to Port from handlers is serialized
 * with portLock. The constructor sets Port and creates the window handle before Reconfigure, so
 * the first marshalled calls have a handle to post to.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using static Main.CanComm;
using Main.Data;
using MessageControls;
using Main.Controls;
using WrapMiscDLL;
using ControlLibrary;
using Main.Modules.CAN;

namespace Main
{
  /// <summary>
  /// The CAN GUI. This part provides all of the *basic*
  /// GUI elements. Things like it updating itself based on
  /// the backend, handling buttons, etc.
  /// </summary>
  public partial class CanForm : Controls.Containers.BaseForm
  {
    #region Variable Definitions

    // This is the CAN port this form maps to on the backend
    private CanPort Port;
    // This is the form logger that we can user to store
    // entries into the log
    private Log logger;

    #endregion

    /// <summary>
    /// Builds a form with no port: Reconfigure, the log handler and the save file are skipped, but
    /// the update thread still starts.
    /// </summary>
    public CanForm() : this(null)
    {

    }
    // use this to lock port when using as can be accessed by multiple threads
    private object portLock = new object();

    /// <summary>
    /// Auto-reset, so several Set calls made before the thread wakes lead to a single UpdateLog
    /// call.
    /// </summary>
    private AutoResetEvent updateLogEvent = new AutoResetEvent(false);

    /// <summary>
    /// If we're given a CAN port, create a GUI for that
    /// port. This handles the most basic blocks of CAN communication,
    /// hooking up monitoring/recording it as well as providing
    /// GUI indication of the port being open and the port's
    /// configuration.
    /// </summary>
    /// <param name="port">
    /// Which CAN port this UI should hook up to
    /// </param>
    internal CanForm(CanPort port)
    {
      // This sets up all the internal features
      InitializeComponent();
      this.Port = port;

      // Forces the window handle to exist so the InvokeRequired and BeginInvoke calls made by
      // Reconfigure's handlers work; BeginInvoke with no handle throws.
      this.CreateControl();
      Reconfigure();
      logger = Log.Instance;

      if ( port != null ) {
        // Routes log entries filed under the port's name into this form's log control.
        logger.AddLogHandler(port.Name, logControl1.Log);

        messageControl1.SaveFile = Path.Combine(StoragePaths.P.SaveFolder, port.Name + ".xml");
      }

      // start a thread processing new log entries
      Thread updateThread = new Thread(new ThreadStart(this.updateThread));
      updateThread.Start();
    }

    /// <summary>
    /// Removing each handler before adding it keeps exactly one subscription however often this
    /// runs. The three direct calls then show the port's current state without waiting for an
    /// event.
    /// </summary>
    public void Reconfigure()
    {
      if ( Port != null ) {
        Port.ConfigChanged -= Port_ConfigChanged;
        Port.ConfigChanged += Port_ConfigChanged;

        Port.StatusChanged -= Port_StatusChanged;
        Port.StatusChanged += Port_StatusChanged;

        Port.LogChanged -= Port_LogChanged;
        Port.LogChanged += Port_LogChanged;

        this.Text = Port.Name;

        Port_ConfigChanged();
        Port_StatusChanged();
        Port_FeaturesChanged();
      }
    }

    /// <summary>
    /// Waits at most 10 s per pass so Running and IsDisposed are rechecked even with no log
    /// traffic; Shutdown sets the event to end the wait early. The swallowed
    /// InvalidOperationException covers the handle disappearing between the IsDisposed check and
    /// BeginInvoke.
    /// </summary>
    private void updateThread()
    {
      while ( Main.Properties.MainForm.Instance.Running && !IsDisposed ) {
        if ( updateLogEvent.WaitOne(10000) ) {
          if ( Main.Properties.MainForm.Instance.Running ) {
            try {
              if ( IsDisposed ) {
                return;
              }
              BeginInvoke(new Action(UpdateLog));
            }
            catch ( InvalidOperationException ) {
            }
          }
        }
      }
    }

    /// <summary>
    /// When a new log item appears, process them
    /// (since CanPort runs in a different thread)
    /// </summary>
    private void Port_LogChanged()
    {

      // Raised on the port's thread, so only a signal is given here; the UI work happens in
      // UpdateLog.
      updateLogEvent.Set();
    }

    /// <summary>
    /// This function runs when new log entries are available from the port
    /// </summary>
    private void UpdateLog()
    {
      // Redraw is suspended while the batch is added. Entries are read from Port.Logger even when
      // logging is off; they are then just not added. Any entry of type CAN marks pending data
      // once.
      bool updatePending = false;
      // prevent UI updates in the log
      logControl1.Log.SetUpdate(true);
      Log.LogEntry[] list;
      list = Port.Logger;
      foreach ( Log.LogEntry le in list ) {
        if ( le.Type == Log.LogType.CAN ) {
          updatePending = true;
        }
      }
      if ( logControl1.LogEnabled ) {
        logger.AddList(list);
      }
      if ( updatePending ) {
        SetPendingData();
      }
      logControl1.Log.SetUpdate(false);
    }

    /// <summary>
    /// If the status of the CAN port has updated,
    /// re-generate the displays
    /// </summary>
    private void Port_StatusChanged()
    {

      // The disposed check comes first because posting to a disposed form fails; off the UI thread
      // the method re-posts itself and returns.
      if ( IsDisposed ) {
        return;
      }

      if ( InvokeRequired ) {
        BeginInvoke(new Action(Port_StatusChanged));
        return;
      }

      lock ( portLock ) {
        if ( Port != null ) {
          updateStatus();
        }
      }
    }

    /// <summary>
    /// If the configuration of the port has changed, rebuild
    /// the displays
    /// </summary>
    private void Port_ConfigChanged()
    {
      if ( IsDisposed ) {
        return;
      }
      if ( InvokeRequired ) {
        BeginInvoke(new Action(Port_ConfigChanged));
        return;
      }

      lock ( portLock ) {
        if ( Port != null ) {
          updateStatus();
        }
      }
    }

    /// <summary>
    /// Only moves to the UI thread; there is no further work once there.
    /// </summary>
    private void Port_FeaturesChanged()
    {
      if ( IsDisposed ) {
        return;
      }

      if ( InvokeRequired ) {
        BeginInvoke(new Action(Port_FeaturesChanged));
        return;
      }
    }

    /// <summary>
    /// Picks the largest unit the value reaches: 500000 gives "500 kbps", 1500000 gives "1.5 Mbps",
    /// 999 gives "999 bps".
    /// </summary>
    private string FormatBaud(uint baud)
    {
      if ( baud >= 1000000 ) {
        return string.Format("{0} Mbps", baud / 1000000.0);
      }
      else if ( baud >= 1000 ) {
        return string.Format("{0} kbps", baud / 1000.0);
      }
      else {
        return string.Format("{0} bps", baud);
      }
    }


    /// <summary>
    /// Callers run this on the UI thread under portLock. An open port shows baud and flag LEDs,
    /// enables sending only when virtRx is checked, and turns Red on bus-off, else Green; a closed
    /// port clears everything. The virtual-instance mode bits are passed to the base class in both
    /// cases.
    /// </summary>
    private void updateStatus()
    {
      if ( Port.Status.HasFlag(CanPort.PortStatus.CAN_STAT_OPEN) ) {
        detailsLabel.Text = string.Format("{0}", FormatBaud(Port.Config.Baud));
        open.LedOn = true;
        ledBusOff.LedOn = Port.Status.HasFlag(CanPort.PortStatus.CAN_STAT_BUSOFF);
        ledMonitor.LedOn = Port.Status.HasFlag(CanPort.PortStatus.CAN_STAT_MON);
        ledLoop.LedOn = Port.Status.HasFlag(CanPort.PortStatus.CAN_STAT_LOOP);
        messageControl1.EnableSending(virtRx.Checked);
        if ( ledBusOff.LedOn ) {
          ModuleStatus = ModuleStatusEnum.Red;
        }
        else {
          ModuleStatus = ModuleStatusEnum.Green;
        }
      }
      else {
        // port closed
        detailsLabel.Text = "";
        open.LedOn = false;
        ledBusOff.LedOn = false;
        ledMonitor.LedOn = false;
        ledLoop.LedOn = false;
        messageControl1.EnableSending(false);
        this.ModuleStatus = ModuleStatusEnum.None;
      }
      VirtualEnabledSet((uint)CanPort.PortMode.CAN_ENABLED_INST, (uint)Port.Mode);
    }

    private void CanForm_Load(object sender, EventArgs e)
    {
    }

    private void flowLayoutPanel1_Paint(object sender, PaintEventArgs e)
    {

    }

    protected override void LogEnableUpdate()
    {
      logControl1.LogEnabled = LogEnabled;
    }

    /// <summary>
    /// Setting Checked raises CheckedChanged only on a change, which then writes the mode back to
    /// the port.
    /// </summary>
    protected override void VirtualEnabledUpdate()
    {
      CanPort.PortMode flags = (CanPort.PortMode)VirtualEnabledGet();
      virtRx.Checked = flags.HasFlag(CanPort.PortMode.CAN_ENABLED_INST_RX);
      virtTx.Checked = flags.HasFlag(CanPort.PortMode.CAN_ENABLED_INST_TX);
    }

    protected override void MonitorUpdate()
    {
      monCheck.Checked = MonitorEnabled;
      updateMon();
    }

    /// <summary>
    /// While the form is visible or KeepMonitor holds, status monitoring stays on and
    /// CAN_ENABLED_MON is added only if MonitorEnabled; otherwise all three monitor bits are
    /// cleared. Only the bits in the first SetMode argument are touched.
    /// </summary>
    private void updateMon()
    {

      lock ( portLock ) {
        if ( Port != null ) {
          if ( KeepMonitor || Visible ) {
            CanPort.PortMode mode = CanPort.PortMode.CAN_ENABLED_MON_STATUS;
            if ( MonitorEnabled ) {
              mode |= CanPort.PortMode.CAN_ENABLED_MON;
            }
            Port.SetMode(CanPort.PortMode.CAN_ENABLED_MON_RX | CanPort.PortMode.CAN_ENABLED_MON_TX | CanPort.PortMode.CAN_ENABLED_MON_STATUS, mode);
          }
          else {
            Port.SetMode(CanPort.PortMode.CAN_ENABLED_MON_RX | CanPort.PortMode.CAN_ENABLED_MON_TX | CanPort.PortMode.CAN_ENABLED_MON_STATUS, false);
          }
        }
      }
    }

    private void monCheck_CheckedChanged(object sender, EventArgs e)
    {
      MonitorEnabled = monCheck.Checked;
      updateMon();
    }

    private void logControl1_LogEnabledChanged()
    {
      updateMon();
    }

    private void label1_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Re-running the config handler re-applies updateStatus, so message sending follows the new
    /// virtRx state.
    /// </summary>
    private void virtualCheck_CheckedChanged(object sender, EventArgs e)
    {
      lock ( portLock ) {
        if ( Port != null ) {
          Port.SetMode(CanPort.PortMode.CAN_ENABLED_INST_RX, virtRx.Checked);
        }
      }
      Port_ConfigChanged();
    }

    /// <summary>
    /// Setting the event wakes the update thread now instead of after its 10 s timeout.
    /// </summary>
    public override void Shutdown()
    {
      base.Shutdown();
      updateLogEvent.Set();
      messageControl1.AutoSenderEnabled = false;
    }

    /// <summary>
    /// Layout: bytes 0-3 hold the ID in BitConverter order, with bit 31 set for an extended ID,
    /// byte 4 the DLC, bytes 5-7 zero and data from byte 8. Example: standard ID 0x123 with data AA
    /// BB gives 23 01 00 00 02 00 00 00 AA BB on a little-endian host. pack.Data must hold at least
    /// Len bytes.
    /// </summary>
    private byte[] PacketToCan(PacketData pack)
    {
      byte[] datagram;
      uint CanID;

      byte dlc = (byte)pack.Len;
      if ( pack.ExtId ) {
        CanID = pack.ID | 0x80000000;
      }
      else {
        CanID = pack.ID;
      }
      datagram = new byte[dlc + 8];

      Array.Copy(BitConverter.GetBytes(CanID), datagram, 4);
      datagram[4] = dlc;
      datagram[7] = datagram[6] = datagram[5] = 0;
      Array.Copy(pack.Data, 0, datagram, 8, dlc);

      return datagram;
    }

    private void messageControl1_SendPacket(object sender, PacketData packet)
    {
      byte[] datagram = PacketToCan(packet);
      lock ( portLock ) {
        if ( Port != null ) {
          // Length fits a byte: with MaxLength 8 the datagram is at most 16 bytes.
          Port.SendPacket(datagram, (byte)datagram.Length);
        }
      }
    }

    /// <summary>
    /// Periodic sending is turned on and off with the form itself.
    /// </summary>
    public override bool FormEnabled
    {
      get {
        return base.FormEnabled;
      }
      set {
        base.FormEnabled = value;
        messageControl1.AutoSenderEnabled = FormEnabled;
      }
    }

    /// <summary>
    /// Bus error and no-response simulation only apply with virtual transmit, so their boxes follow
    /// virtTx.
    /// </summary>
    private void virtTx_CheckedChanged(object sender, EventArgs e)
    {
      lock ( portLock ) {
        if ( Port != null ) {
          Port.SetMode(CanPort.PortMode.CAN_ENABLED_INST_TX, virtTx.Checked);
        }
      }
      chkBusOff.Enabled = virtTx.Checked;
      noRsp.Enabled = virtTx.Checked;
    }

    /// <summary>
    /// Entries with raw bytes open the packet view; others show time and text only.
    /// </summary>
    private void logControl1_ShowEntry(object sender, Log.LogEntry le)
    {
      if ( le.RawData != null ) {
        CanPacketView.ShowDialog(le, this);
      }
      else {
        MessageBox.Show(string.Format("Time: {0}\n{1}\n", le.Time.ToString(), le.Message), "Details");
      }
    }

    private void chkBusOff_CheckedChanged(object sender, EventArgs e)
    {
      lock ( portLock ) {
        if ( Port != null ) {
          Port.SetStatus(CanPort.PortStatus.CAN_STAT_BUSOFF, chkBusOff.Checked);
        }
      }
    }

    private void noRsp_CheckedChanged(object sender, EventArgs e)
    {
      Port.SetStatus(CanPort.PortStatus.CAN_STAT_NORSP, noRsp.Checked);
    }

    public override void SaveLayout(LayoutData layout)
    {
      base.SaveLayout(layout);
      layout.config["monitor.collapsed"] = monitorCollapse.Collapsed.ToString();
      layout.config["send.collapsed"] = sendCollapse.Collapsed.ToString();
      logControl1.SaveLayout(layout);
    }

    /// <summary>
    /// A missing key leaves that section's current collapse state; the base layout is applied last.
    /// </summary>
    public override void LoadLayout(LayoutData layout)
    {
      if ( layout.GetBool("monitor.collapsed", out bool collapsed) ) {
        monitorCollapse.Collapsed = collapsed;
      }
      if ( layout.GetBool("send.collapsed", out collapsed) ) {
        sendCollapse.Collapsed = collapsed;
      }
      logControl1.LoadLayout(layout);
      base.LoadLayout(layout);
    }

    /// <summary>
    /// Shared by both collapse buttons; the sender decides which rows fold and the form height is
    /// refitted.
    /// </summary>
    private void monitorCollapse_FlexibleChanged(object sender, EventArgs e)
    {
      ((Controls.Containers.TableCollapseButton)sender).UpdateFormHeight(this, tableLayoutPanel1, e);
    }

    /// <summary>
    /// Hiding the form drops monitoring unless KeepMonitor holds; showing it restores monitoring.
    /// </summary>
    private void CanForm_VisibleChanged(object sender, EventArgs e)
    {
      updateMon();
    }
  }
}
