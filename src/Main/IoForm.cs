/*
 * Simulates and monitors a device's digital, analog, switch, LED and flex I/O through topic
 * messages on the shared DeviceComm connection. Handlers registered per topic decode incoming byte
 * messages into Data.IODevice objects (the onboard device, plus extension devices discovered under
 * /IOEXT) and then ask the UI thread to redraw the panels for the selected device. When a user
 * puts a panel into override, its values are stored on the device, marked pending, and a
 * background update thread sends them; the same thread resends every overridden input roughly
 * every 10 seconds. The device list is shared between the UI, the handlers and that thread, so
 * reads and writes of deviceList.Items go through a reader/writer lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Main.Controls.Containers;

namespace Main
{
  public partial class IoForm : BaseForm
  {
    /// <summary>
    /// Base topic of the onboard I/O; type-specific topics below it are registered in the
    /// constructor with null userdata, which every handler reads as "the onboard device".
    /// </summary>
    private readonly String TOPIC_IO = "/IO";
    private readonly String TOPIC_DIN = "/IO/DIN";
    private readonly String TOPIC_DOUT = "/IO/DOUT";
    private readonly String TOPIC_DIP = "/IO/DIP";
    private readonly String TOPIC_LED = "/IO/LED";
    private readonly String TOPIC_AOUT = "/IO/AOUT";
    private readonly String TOPIC_AIN = "/IO/AIN";
    private readonly String TOPIC_FLEX = "/IO/FLEX";
    private readonly String TOPIC_IO_NAMES = "/IO/NAMES";
    /// <summary>
    /// Root topic for extension devices; each discovered device gets its own topic
    /// "/IOEXT/{netid}-{addr}" with its own handler registrations.
    /// </summary>
    private readonly String TOPIC_EXT = "/IOEXT";

    /// <summary>
    /// Device whose values the panels show right now; handlers compare against it to decide whether
    /// a change needs a redraw.
    /// </summary>
    private Main.Data.IODevice currentDev;
    private Main.Data.IODevice onboardIO;
    readonly Data.DeviceComm comm;
    bool onboardS0Supported;

    /// <summary>
    /// Onboard analog resolutions in bits, kept apart from onboardIO so ShowIO can restore them
    /// whenever the onboard device is shown again.
    /// </summary>
    int onboardAInRes = 10;
    int onboardAOutRes = 10;

    /// <summary>
    /// Set when ConnectionChanged starts the thread and cleared by UpdateThread when its loop ends,
    /// so at most one sender runs per connection.
    /// </summary>
    private Thread updateThread;

    /// <summary>
    /// Wakes UpdateThread early; auto-reset, so many Set calls before the thread waits are absorbed
    /// into one wake-up.
    /// </summary>
    AutoResetEvent sendUpdateEvent = new AutoResetEvent(false);

    private Data.IOCfgParser.IoCfg IoConfig;
    /// <summary>
    /// Device array built from the latest /IOEXT list message, with onboardIO always at index 0; it
    /// is only shown in deviceList once SetDevices is called with it.
    /// </summary>
    Data.IODevice[] newDevices;

    /// <summary>
    /// Guards deviceList.Items: SetDevices and ResetDeviceList take the writer lock, while the
    /// update thread and the mode helpers iterate under the reader lock.
    /// </summary>
    private ReaderWriterLock deviceListModLock = new ReaderWriterLock();

    /// <summary>
    /// True after a (re)connect; the next pass of UpdateThread then resends each extension device's
    /// simulated-error mode once and clears it.
    /// </summary>
    private bool SendState = true;

    /// <summary>
    /// Signal names keyed by the int value of an IOMap entry from the parsed configuration, filled
    /// by GenNames.
    /// </summary>
    Dictionary<int, Data.IODevice.IOSignalNames> IoNames = new Dictionary<int, Data.IODevice.IOSignalNames>();

    /// <summary>
    /// Onboard ignition input index taken from the 0x03 IO message; -1 means none, and it is
    /// applied to inputPanel only while the onboard device is shown.
    /// </summary>
    int ign = -1;

    public IoForm()
    {
      // Under Mono the filled docking is undone for this form before the rest of the setup runs.
      InitializeComponent();
      if (Utils.IsMono)
        MonoUndockFill(this);

      // The onboard device starts with fixed counts and 10-bit resolutions until the device
      // reports real values through IoHandler.
      onboardIO = new Data.IODevice(TOPIC_IO, 12, 12, 4, 4, 4, 4);
      onboardIO.IsOnboard = true;
      onboardIO.Name = "Onboard";
      onboardIO.SetRes(10, 10);
      currentDev = onboardIO;

      comm = Data.DeviceComm.Instance;
      comm.ConnectedChanged += new System.EventHandler(ConnectionChanged);
      comm.DeviceConnectedChanged += new System.EventHandler(DeviceConnectionChanged);

      // Handlers are registered with null userdata; DinHandler, DoutHandler, AinHandler and
      // AOutHandler fall back to onboardIO in that case, while extension devices pass themselves
      // as userdata.
      comm.RegisterModule(TOPIC_IO, IoHandler, null);
      comm.RegisterModule(TOPIC_DIN, DinHandler, null);
      comm.RegisterModule(TOPIC_DOUT, DoutHandler, null);
      comm.RegisterModule(TOPIC_DIP, DipHandler, null);
      comm.RegisterModule(TOPIC_LED, LedHandler, null);
      comm.RegisterModule(TOPIC_AIN, AinHandler, null);
      comm.RegisterModule(TOPIC_AOUT, AOutHandler, null);
      comm.RegisterModule(TOPIC_FLEX, FlexHandler, null);
      comm.RegisterModule(TOPIC_IO_NAMES, IONameHandler, null);
      comm.RegisterModule(TOPIC_EXT, IoExtHandler, null);

      // With null the list holds only the onboard device, which is then selected and shown.
      SetDevices(null);
    }

    public override void Shutdown()
    {
      base.Shutdown();

      // Wakes UpdateThread from its 10-second wait so the loop can re-check MainForm.Running and
      // exit.
      sendUpdateEvent.Set();
    }

    private void ConnectionChanged(object sender, EventArgs e)
    {
      if (IsDisposed)
        return;

      // Starts the sender only when connected and none is running; a previous thread leaves its
      // loop once comm.Connected is false and then clears updateThread.
      if (comm.Connected && updateThread == null)
      {
        updateThread = new Thread(UpdateThread);
        updateThread.Start();
      }
    }

    private void DeviceConnectionChanged(object sender, EventArgs e)
    {
      if (IsDisposed)
        return;

      if (comm.DeviceConnected)
      {
        // After the device (re)connects, the onboard mode of every non-empty I/O type is resent,
        // then SendState makes the update thread resend extension modes and values on its next
        // pass.
        SendMode(onboardIO);
        UpdateConnected();
      }
    }

    private void UpdateConnected()
    {
      SendState = true;
      updateMon();
    }

    /// <summary>
    /// Suspends layout and redraw from the form inward; LayoutResume undoes the same steps in
    /// reverse order so each redraw is enabled only after its layout has resumed.
    /// </summary>
    void LayoutSuspend()
    {
      this.SuspendLayout();
      splitContainer1.SuspendLayout();
      Utils.SetRedraw(tableLayoutPanel1, false); 
      tableLayoutPanel1.SuspendLayout();
      Utils.SetRedraw(splitContainer1.Panel2, false);
      splitContainer1.Panel2.SuspendLayout();
    }

    void LayoutResume()
    {
      splitContainer1.Panel2.ResumeLayout();
      Utils.SetRedraw(splitContainer1.Panel2, true);
      tableLayoutPanel1.ResumeLayout();
      Utils.SetRedraw(tableLayoutPanel1, true);
      splitContainer1.ResumeLayout();
      this.ResumeLayout();
    }

    /// <summary>
    /// Pushes configured signal names to each panel for currentDev; slots beyond the device's count
    /// get null so old names from a previously shown device don't remain.
    /// </summary>
    void UpdateNames()
    {
      var dev = currentDev;

      int inCount;
      int outCount;
      int ainCount;
      int aoutCount;
      int swCount;
      int ledCount;

      // For the onboard device every slot up to the panel maximum is named, since the
      // configuration can name onboard signals the current counts don't cover; extension devices
      // use their own counts.
      if (dev == onboardIO)
      {
        inCount = inputPanel.CountMax;
        outCount = outputPanel.CountMax;
        ainCount = aInputPanel.CountMax;
        aoutCount = aOutputPanel.CountMax;
        swCount = swPanel.CountMax;
        ledCount = ledPanel.CountMax;
      }
      else
      {
        inCount = dev.DIN.Count;
        outCount = dev.DOUT.Count;
        ainCount = dev.AIN.Count;
        aoutCount = dev.AOUT.Count;
        swCount = dev.SW.Count;
        ledCount = dev.LED.Count;
      }

      int i;
      Data.IODevice.IOSignalNames sn;
      for (i = 0; i < inCount; i++)
      {
        sn = Data.IODevice.GetName(dev, IoNames, Data.IO_TYPES.TYPE_DIN, i);
        // The ignition input gets a combined name: the name stored under the special index 9999
        // first, then the input's own name if it has one. If nothing is stored under 9999, the
        // plain name is used.
        if (i == inputPanel.Ignition)
        {
          Data.IODevice.IOSignalNames ign = Data.IODevice.GetName(dev, IoNames, Data.IO_TYPES.TYPE_DIN, 9999);
          if (ign != null)
          {
            Data.IODevice.IOSignalNames sign = new Data.IODevice.IOSignalNames();
            sign.Add(ign);
            if (sn != null)
              sign.Add(sn);
            sn = sign;
          }
        }
        inputPanel.SetName(i, sn);
      }
      for (i = inCount; i < inputPanel.CountMax; i++)
        inputPanel.SetName(i, null);
      inputPanel.updateName();

      for (i = 0; i < outCount; i++)
        outputPanel.SetName(i, Data.IODevice.GetName(dev, IoNames, Data.IO_TYPES.TYPE_DOUT, i));
      for (i = outCount; i < outputPanel.CountMax; i++)
        outputPanel.SetName(i, null);
      outputPanel.updateName();

      for (i = 0; i < swCount; i++)
        swPanel.SetName(i, Data.IODevice.GetName(dev, IoNames, Data.IO_TYPES.TYPE_DIP, i));
      for (i = swCount; i < swPanel.CountMax; i++)
        swPanel.SetName(i, null);
      swPanel.updateName();

      for (i = 0; i < ledCount; i++)
        ledPanel.SetName(i, Data.IODevice.GetName(dev, IoNames, Data.IO_TYPES.TYPE_LED, i));
      for (i = ledCount; i < ledPanel.CountMax; i++)
        ledPanel.SetName(i, null);
      ledPanel.updateName();

      for (i = 0; i < ainCount; i++)
        aInputPanel.SetName(i, Data.IODevice.GetName(dev, IoNames, Data.IO_TYPES.TYPE_AIN, i));
      for (i = ainCount; i < aInputPanel.CountMax; i++)
        aInputPanel.SetName(i, null);
      aInputPanel.updateName();

      for (i = 0; i < aoutCount; i++)
        aOutputPanel.SetName(i, Data.IODevice.GetName(dev, IoNames, Data.IO_TYPES.TYPE_AOUT, i));
      for (i = aoutCount; i < aOutputPanel.CountMax; i++)
        aOutputPanel.SetName(i, null);
      aOutputPanel.updateName();
    }
    
    object showIOLock = new object();

    /// <summary>
    /// Reconfigures every panel for dev and fills in its values and status; called on the UI thread
    /// from the list selection, SetDevices and the BeginInvoke in IoHandler.
    /// </summary>
    void ShowIO(Data.IODevice dev)
    {
      if (dev == null)
        return;

      lock(showIOLock)
      {
        bool isOnboard = dev == onboardIO;

        currentDev = dev;

        // The update thread is paused while currentDev and the panels change, so it does not send
        // from half-updated state; ResumeUpdTh also wakes it to send anything queued meanwhile.
        SuspendUpdTh();
        LayoutSuspend();

        if (isOnboard)
        {
          SetAinRes(onboardAInRes);
          SetAoutRes(onboardAOutRes);
          inputPanel.Ignition = ign;
          s0Panel.Visible = onboardS0Supported;
          errorGroup.Visible = false;
        }
        else
        {
          // Extension devices use their own reported resolutions, have no ignition or S0, and show
          // the simulated-error checkboxes.
          SetAinRes(dev.AIN.Res);
          SetAoutRes(dev.AOUT.Res);
          inputPanel.Ignition = -1;
          s0Panel.Visible = false;
          errorGroup.Visible = true;
        }

        // The LED and switch panels are interactive only for the onboard device; their state flag
        // is true when the device's mode is non-zero, i.e. overridden.
        ledPanel.SetState(isOnboard, -1, dev.LED.Count, dev.LED.Mode != 0);

        // The switch panel has at most three slots, so a device reporting 4 or more switches is
        // shown as 3.
        swPanel.SetState(isOnboard, -1, dev.SW.Count < 4 ? dev.SW.Count : 3, dev.SW.Mode != 0);

        // Onboard devices show 8 digital and 4 analog slots by default, extension devices 16 and
        // 8; the flex panel appears only for an onboard device that reports flex inputs.
        inputPanel.SetState(true, isOnboard ? 8 : 16, dev.DIN.Count, dev.DIN.Mode != 0);
        outputPanel.SetState(true, isOnboard ? 8 : 16, dev.DOUT.Count, dev.DOUT.Mode != 0);
        aInputPanel.SetState(true, isOnboard ? 4 : 8, dev.AIN.Count, dev.AIN.Mode != 0);
        flexPanel.SetState(isOnboard && dev.Flex.Count > 0, 4, dev.Flex.Count, dev.Flex.Mode != 0);
        aOutputPanel.SetState(!isOnboard || dev.AOUT.Count > 0, isOnboard ? 4 : 8, dev.AOUT.Count, dev.AOUT.Mode != 0);

        // A device with netid 100 is shown with its digital and analog panels disabled.
        inputPanel.Enabled = dev.netid != 100;
        outputPanel.Enabled = dev.netid != 100;
        aInputPanel.Enabled = dev.netid != 100;
        aOutputPanel.Enabled = dev.netid != 100;

        // Setting Checked here raises CheckedChanged, which calls SetExtMode with the same state;
        // for the onboard device that call returns at once.
        extBadCfg.Checked = dev.VirtExtmode.HasFlag(Data.IO_MODE.IOEXT_STAT_DEV_BAD);
        extMissing.Checked = dev.VirtExtmode.HasFlag(Data.IO_MODE.IOEXT_STAT_DEV_LOST);

        UpdateNames();

        if (IsDisposed)
          return;

        ShowValues(dev);
        ShowStatus(dev);

        ResumeUpdTh();
        LayoutResume();
      }

      this.Refresh();
    }

    /// <summary>
    /// Maps a per-type status field to a panel status code and text. The field is (status &gt;&gt;
    /// offset) masked with IO_STAT_IO_MASK and indexes both arrays; e.g. a field of 1 gives code 3
    /// with "Bad config". Code 4 is used for an empty panel (no text) and for a module switched off
    /// ("Disabled"), and the empty-panel check wins.
    /// </summary>
    void SetStatus(UInt32 status, int offset, virtIO.IOPanel panel)
    {
      string[] strs = {"OK", "Bad config", "Not found", "Not found"};
      int[] st = {2, 3, 1, 1};
      byte s = (byte)((status >> offset) & Data.IO_STAT.IO_STAT_IO_MASK);
      
      if(panel.CountUsed == 0)
      {
        panel.SetStatus(4, "");
        return;
      }

      if((status & Data.IO_STAT.IO_STAT_DEVOFF) != 0)
      {
        panel.SetStatus(4, "Disabled");
        return;
      }
      panel.SetStatus(st[s], strs[s]);
    }

    void ShowStatus(Data.IODevice dev)
    {
      // Handlers can call this from the comm thread, so it re-posts itself to the UI thread.
      if(InvokeRequired)
      {
        BeginInvoke(new Action<Data.IODevice>(ShowStatus), dev);
        return;
      }

      // The onboard device shows no status label and resets the four panels to status 0 with no
      // text.
      if(dev == onboardIO)
      {
        ioStatusLabel.Visible = false;
        inputPanel.SetStatus(0, "");
        outputPanel.SetStatus(0, "");
        aInputPanel.SetStatus(0, "");
        aOutputPanel.SetStatus(0, "");
        return;
      } 
      
      // Flags are appended with trailing spaces, so a device both net-off and module-off shows
      // "Net off Module off ".
      string txt = "";
      if ((dev.ExtStatus & Data.IO_STAT.IO_STAT_NETDEL) != 0)
        txt += "Net deleted ";

      if ((dev.ExtStatus & Data.IO_STAT.IO_STAT_NETOFF) != 0)
        txt += "Net off ";

      if ((dev.ExtStatus & Data.IO_STAT.IO_STAT_DEVOFF) != 0)
        txt += "Module off ";

      ioStatusLabel.Text = txt;
      ioStatusLabel.Visible = true;

      SetStatus(dev.ExtStatus, Data.IO_STAT.IO_STAT_DIN_OFFSET, inputPanel);
      SetStatus(dev.ExtStatus, Data.IO_STAT.IO_STAT_DOUT_OFFSET, outputPanel);
      SetStatus(dev.ExtStatus, Data.IO_STAT.IO_STAT_AIN_OFFSET, aInputPanel);
      SetStatus(dev.ExtStatus, Data.IO_STAT.IO_STAT_AOUT_OFFSET, aOutputPanel);
    }

    /// <summary>
    /// Copies every value of dev into the panels: bit i of a digital Val drives slot i, so
    /// DIN.Count 4 with Val 0b0101 turns on slots 0 and 2. Slots past the count are reset to off or
    /// 0.
    /// </summary>
    void ShowValues(Data.IODevice dev)
    {
      for (int i = 0; i < dev.DIN.Count; i++)
        inputPanel.SetValue(i, (dev.DIN.Val & (1 << i)) != 0);
      for (int i = dev.DIN.Count; i < inputPanel.CountMax; i++)
        inputPanel.SetValue(i, false);

      for (int i = 0; i < dev.DOUT.Count; i++)
        outputPanel.SetValue(i, (dev.DOUT.Val & (1 << i)) != 0);
      for (int i = dev.DOUT.Count; i < outputPanel.CountMax; i++)
        outputPanel.SetValue(i, false);

      for (int i = 0; i < dev.SW.Count; i++)
        swPanel.SetValue(i, (dev.SW.Val & (1 << i)) != 0);
      for (int i = dev.SW.Count; i < swPanel.CountMax; i++)
        swPanel.SetValue(i, false);

      for (int i = 0; i < dev.LED.Count; i++)
        ledPanel.SetValue(i, (dev.LED.Val & (1 << i)) != 0);
      for (int i = dev.LED.Count; i < ledPanel.CountMax; i++)
        ledPanel.SetValue(i, false);

      for (int i = 0; i < dev.AIN.Count; i++)
        aInputPanel.SetValue(i, dev.AIN.Value[i]);
      for (int i = dev.AIN.Count; i < aInputPanel.CountMax; i++)
        aInputPanel.SetValue(i, 0);

      for (int i = 0; i < dev.AOUT.Count; i++)
        aOutputPanel.SetValue(i, dev.AOUT.Value[i]);
      for (int i = dev.AOUT.Count; i < aOutputPanel.CountMax; i++)
        aOutputPanel.SetValue(i, 0);
   }

    /// <summary>
    /// Onboard description message. Bytes 1-4 are a flag word whose bit 0 tells whether S0 is
    /// supported, and bytes 5-11 are counts passed to SetCounts in the order 7, 8, 5, 6, 9, 10, 11.
    /// </summary>
    void IoHandler(string topic, byte[] data, object userdata)
    {
      if (data.Length >= 8)
      {
        if (data[0] == 0x01)
        {
          Int32 flags = BitConverter.ToInt32(data, 1);

          onboardIO.SetCounts(data[7], data[8], data[5], data[6], data[9],data[10], data[11]);
          onboardS0Supported = (flags & 1) != 0;

          BeginInvoke(new Action(() =>
            {
              ShowIO(onboardIO);
            }));
          SetEnabled(true);
        }
        // Type 0x03 carries the same layout plus the analog input and output resolutions in bytes
        // 12 and 13 and an optional ignition input index in byte 14; without byte 14 the ignition
        // is cleared to -1.
        if (data[0] == 0x03)
        {
          Int32 flags = BitConverter.ToInt32(data, 1);

          onboardIO.SetCounts(data[7], data[8], data[5], data[6], data[9], data[10], data[11]);
          onboardAInRes = data[12];
          onboardAOutRes = data[13];
          onboardS0Supported = (flags & 1) != 0;
          if(data.Length > 14)
            ign = data[14];
          else
            ign = -1;

          // ShowIO touches controls, so it is posted to the UI thread; the counts and flags above
          // are already stored when it runs.
          BeginInvoke(new Action(() =>
            {
              ShowIO(onboardIO);
            }));
          SetEnabled(true);
        }
      }
    }

    /// <summary>
    /// Builds the name dictionary from a parsed configuration: each signal's IOMap value becomes
    /// the key, and signals of several tasks mapped to the same key collect under one entry, tagged
    /// with the task's position in cfg.Tasks and its name.
    /// </summary>
    private Dictionary<int, Data.IODevice.IOSignalNames> GenNames(Data.IOCfgParser.IoCfg cfg)
    {
      int task = 0;
      Dictionary<int, Data.IODevice.IOSignalNames> ret = new Dictionary<int, Data.IODevice.IOSignalNames>();
      foreach(Data.IOCfgParser.IoTask t in cfg.Tasks)
      {
        foreach (Data.IOCfgParser.IOData iodata in t.IoSignals)
        {
          if(ret.ContainsKey((int)iodata.IOMap))
            ret[(int)iodata.IOMap].AddName(task, t.Name, new Data.IODevice.IOName(iodata.Name, iodata.Desc));
          else
          {
            Data.IODevice.IOSignalNames names = new Data.IODevice.IOSignalNames();
            names.AddName(task, t.Name, new Data.IODevice.IOName(iodata.Name, iodata.Desc));
            ret.Add((int)iodata.IOMap, names);
          }
        }
        task++;
      }
      return ret;
    }

    /// <summary>
    /// Gives an extension device its configured name and start indices. Only nets with Mode 0 are
    /// scanned; each index starts at 64 and grows by the counts of every device passed before the
    /// match, across nets as well. For example, if the first device has 8 DIN, the second starts
    /// its DIN at 72. A device not found in the configuration keeps its previous values.
    /// </summary>
    private void ApplyIoMapDeviceDetails(Data.IODevice dev)
    {
      if (IoConfig == null || dev == null || dev.IsOnboard)
        return;

      int din = 64;
      int dout = 64;
      int ain = 64;
      int aout = 64;

      foreach (Data.IOCfgParser.IoNet net in IoConfig.Nets)
      {
        if (net.Mode != 0)
          continue;

        foreach (Data.IOCfgParser.IoDevice dv in net.Devices)
        {
          if (net.ID == dev.netid && dv.Addr == dev.address)
          {
            // A blank configured name keeps the device's current name.
            if (!string.IsNullOrWhiteSpace(dv.Name))
              dev.Name = dv.Name;

            dev.SetStart(din, dout, ain, aout);
            return;
          }

          din += dv.DIN.Count;
          dout += dv.DOUT.Count;
          ain += dv.AIN.Count;
          aout += dv.AOUT.Count;
        }
      }
    }

    private void ApplyIoMapDetailsToDevices()
    {
      // Devices still waiting in newDevices are updated as well as those already listed, so names
      // and starts are right whichever array ends up shown.
      if (newDevices != null)
      {
        foreach (Data.IODevice dev in newDevices)
          ApplyIoMapDeviceDetails(dev);
      }

      deviceListModLock.AcquireReaderLock(-1);
      try
      {
        foreach (Data.IODevice dev in deviceList.Items)
          ApplyIoMapDeviceDetails(dev);
      }
      finally
      {
        deviceListModLock.ReleaseReaderLock();
      }
    }

    /// <summary>
    /// Repaints the device list on the UI thread so it is redrawn after ApplyIoMapDetailsToDevices
    /// may have renamed devices; does nothing once the form is disposed.
    /// </summary>
    private void RefreshDeviceList()
    {
      if (IsDisposed)
        return;

      if (InvokeRequired)
      {
        BeginInvoke(new Action(RefreshDeviceList));
        return;
      }

      deviceList.Refresh();
    }

    /// <summary>
    /// Receives the signal-name configuration. A payload of one byte or less, an unknown format or
    /// a failed parse all leave an empty name dictionary and a null IoConfig, which clears
    /// configured names and start details.
    /// </summary>
    void IONameHandler(string topic, byte[] data, object userdata)
    {
      Dictionary<int, Data.IODevice.IOSignalNames> new_names = new Dictionary<int, Data.IODevice.IOSignalNames>();
      Data.IOCfgParser.IoCfg parsed = null;

      if (data.Length > 1)
      {
        var parser = Data.IOCfgParser.CreateParser(data);
        if (parser != null)
        {
          parsed = parser.Parse();
          if (parsed != null)
          {
            new_names = GenNames(parsed);
          }
        }
      }

      // Both fields are replaced with new objects rather than edited in place.
      IoNames = new_names;
      IoConfig = parsed;

      // The follow-up steps touch controls, so off the UI thread they are posted as one unit in
      // the same order.
      if (InvokeRequired)
      {
        BeginInvoke(new Action(() =>
        {
          ApplyIoMapDetailsToDevices();
          UpdateNames();
          RefreshDeviceList();
        }));
        return;
      }

      ApplyIoMapDetailsToDevices();
      UpdateNames();
      RefreshDeviceList();
    }

    void DinHandler(string topic, byte[] data, object userdata)
    {
      // Type 0x01 carries a 16-bit input bitmask in bytes 1-2, read by BitConverter in host byte
      // order; type 0x03 carries the S0 state in byte 1.
      switch (data[0])
      {
        case 0x01:
          if (data.Length >= 3)
          {
            Data.IODevice dev;
            if (userdata == null)
              dev = onboardIO;
            else
              dev = (Data.IODevice)userdata;
            dev.DIN.Val = BitConverter.ToUInt16(data, 1);
            // Only the stored value is updated here; the panels are refreshed on the UI thread for
            // currentDev, which may be another device.
            BeginInvoke(new Action(UpdateOutputVals));
          }
          break;
        case 0x03:
          if (data.Length > 1)
          {
            bool state = data[1] != 0;
            BeginInvoke(new Action(() =>
            {
              s0Status.LedOn = state;
            }));
          }
          break;
      }
    }

    void DoutHandler(string topic, byte[] data, object userdata)
    {
      if ((data.Length >= 3) && (data[0] == 0x01))
      {
        Data.IODevice dev;
        if (userdata == null)
          dev = onboardIO;
        else
          dev = (Data.IODevice)userdata;
        dev.DOUT.Val = BitConverter.ToUInt16(data, 1);
        BeginInvoke(new Action(UpdateOutputVals));
      }
    }

    /// <summary>
    /// Switch and LED messages are registered only for the onboard topics, so these two handlers
    /// always write to onboardIO.
    /// </summary>
    void DipHandler(string topic, byte[] data, object userdata)
    {
      if ((data.Length >= 3) && (data[0] == 0x01))
      {
        onboardIO.SW.Val = BitConverter.ToUInt16(data, 1);
        BeginInvoke(new Action(UpdateOutputVals));
      }
    }
    void LedHandler(string topic, byte[] data, object userdata)
    {
      if ((data.Length >= 3) && (data[0] == 0x01))
      {
        onboardIO.LED.Val = BitConverter.ToUInt16(data, 1);
        BeginInvoke(new Action(UpdateOutputVals));
      }
    }

    void AinHandler(string topic, byte[] data, object userdata)
    {
      if (data.Length >= 2)
      {
        if (data[0] == 0x01)
        {
          // Byte 1 is the number of values; it is clamped first to the device's AIN.Count and then
          // to what the payload holds. For example, a 7-byte message claiming 4 values gives 4*2+2
          // = 10 > 7, so only (7-2)/2 = 2 values are read.
          int i = data[1];

          Data.IODevice dev;
          if (userdata == null)
            dev = onboardIO;
          else
            dev = (Data.IODevice)userdata;

          if (i > dev.AIN.Count)
            i = dev.AIN.Count;

          if (i * 2 + 2 > data.Length)
            i = (data.Length - 2) / 2;

          for (int j = 0; j < i; j++)
            dev.AIN.Value[j] = BitConverter.ToUInt16(data, 2 + j * 2);

          BeginInvoke(new Action(UpdateOutputVals));
        }
        // Type 0x03 reports the input resolution in bits; the onboard device keeps it in
        // onboardAInRes, an extension device in AIN.Res, and the panel title changes only if that
        // device is shown.
        if(data[0] == 0x03)
        {
          if (userdata == null)
            SetAnalogInResolution(data[1]);
          else
          {
            Data.IODevice dev = (Data.IODevice)userdata;
            dev.AIN.Res = data[1];
            if (dev == currentDev)
              BeginInvoke(new Action(() => SetAinRes(dev.AIN.Res)));
          }
        }
      }
    }

    void FlexHandler(string topic, byte[] data, object userdata)
    {
      if ((data.Length >= 2) && (data[0] == 0x01))
      {
        // Byte 1 is the number of 16-bit flex values that follow, capped at the onboard flex
        // count.
        int i = data[1];
        if (i > onboardIO.Flex.Count)
          i = onboardIO.Flex.Count;

        for (int j = 0; j < i; j++)
          onboardIO.Flex.Value[j] = BitConverter.ToUInt16(data, 2 + j * 2);

        BeginInvoke(new Action(UpdateOutputVals));
      }
    }

    void AOutHandler(string topic, byte[] data, object userdata)
    {
      if (data.Length >= 2)
      {
        if (data[0] == 0x01)
        {
          Data.IODevice dev;
          if (userdata == null)
            dev = onboardIO;
          else
            dev = (Data.IODevice)userdata;

          // Byte 1 is the value count, capped at AOUT.Count; each value is two bytes from offset
          // 2.
          int i = data[1];
          if (i > dev.AOUT.Count)
            i = dev.AOUT.Count;

          for (int j = 0; j < i; j++)
            dev.AOUT.Value[j] = BitConverter.ToUInt16(data, 2 + j * 2);

          BeginInvoke(new Action(UpdateOutputVals));
        }

        // Resolution report for analog outputs, handled like the input case in AinHandler.
        if (data[0] == 0x03)
        {
          if (userdata == null)
            SetAnalogOutResolution(data[1]);
          else
          {
            Data.IODevice dev = (Data.IODevice)userdata;
            dev.AOUT.Res = data[1];
            if (dev == currentDev)
              BeginInvoke(new Action(() => SetAoutRes(dev.AOUT.Res)));
          }
        }
      }
    }

    /// <summary>
    /// Extension device list. Types 0x01 and 0x04 both start with a 32-bit flag word and a 16-bit
    /// count, then for each device a signed netid byte and an address byte; for example netid 2 and
    /// address 5 give the topic "/IOEXT/2-5".
    /// </summary>
    void IoExtHandler(string topic, byte[] data, object userdata)
    {
      if(data.Length >= 2)
      {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        switch (reader.ReadByte())
        {
        default:
          break;
        case 0x01:    
          {
            UInt32 flags = reader.ReadUInt32();
            int count = reader.ReadUInt16();

            // Topics of the previous extension devices are unregistered before the array is
            // rebuilt, so their handlers stop writing into objects that are about to be dropped.
            if (newDevices != null)
            {
              foreach(Data.IODevice dev in newDevices)
              {
                if(dev != onboardIO)
                {
                  comm.UnregisterModule(dev.BaseTopic);
                  comm.UnregisterModule(dev.BaseTopic + "/" + dev.AIN.Topic);
                  comm.UnregisterModule(dev.BaseTopic + "/" + dev.AOUT.Topic);
                  comm.UnregisterModule(dev.BaseTopic + "/" + dev.DIN.Topic);
                  comm.UnregisterModule(dev.BaseTopic + "/" + dev.DOUT.Topic);
                }
              }
              newDevices = null;
            }

            // count comes from a 16-bit unsigned read, so this branch always runs and index 0
            // always holds onboardIO.
            if (count >= 0)
            {
              newDevices = new Data.IODevice[count + 1];
              newDevices[0] = onboardIO;
            }

            for (int i = 0; i < count; i++)
            {
              sbyte netid = reader.ReadSByte();
              byte addr = reader.ReadByte();
              Data.IODevice newdev = new Data.IODevice(String.Format(TOPIC_EXT + "/{0}-{1}", netid, addr), 0, 0, 0, 0, 0, 0);
              newdev.netid = netid;
              newdev.address = addr;
              ApplyIoMapDeviceDetails(newdev);
              // Each device registers its own base, AIN, AOUT, DIN and DOUT topics with itself as
              // userdata; switch, LED and flex topics are not registered for extension devices.
              comm.RegisterModule(newdev.BaseTopic, ExtHandler, newdev);
              comm.RegisterModule(newdev.BaseTopic + "/" + newdev.AIN.Topic, AinHandler, newdev);
              comm.RegisterModule(newdev.BaseTopic + "/" + newdev.AOUT.Topic, AOutHandler, newdev);
              comm.RegisterModule(newdev.BaseTopic + "/" + newdev.DIN.Topic, DinHandler, newdev);
              comm.RegisterModule(newdev.BaseTopic + "/" + newdev.DOUT.Topic, DoutHandler, newdev);
              newDevices[i + 1] = newdev;
            }
            // With no extension devices the list is shown at once; otherwise it is shown when
            // ExtHandler receives the description of the last device.
            if (count == 0)
              SetDevices(newDevices);
          }
          break;
        // Type 0x04 carries each device's details inline: after netid and address come 12 bytes
        // handed to ExtHandler as if they were a separate message, then a 32-bit status word.
        case 0x04:
          {
            // Start indices are computed from a running sum starting at 64, in list order;
            // ApplyIoMapDeviceDetails can then override them from the configuration.
            int din = 64;
            int dout = 64;
            int ain = 64;
            int aout = 64;
            UInt32 flags = reader.ReadUInt32();
            int count = reader.ReadUInt16();

            if (newDevices != null)
            {
              foreach(Data.IODevice dev in newDevices)
              {
                if (dev != onboardIO)
                {
                  comm.UnregisterModule(dev.BaseTopic);
                  comm.UnregisterModule(dev.BaseTopic + "/" + dev.AIN.Topic);
                  comm.UnregisterModule(dev.BaseTopic + "/" + dev.AOUT.Topic);
                  comm.UnregisterModule(dev.BaseTopic + "/" + dev.DIN.Topic);
                  comm.UnregisterModule(dev.BaseTopic + "/" + dev.DOUT.Topic);
                }
              }
              newDevices = null;
            }

            if (count >= 0)
            {
              newDevices = new Data.IODevice[count + 1];
              newDevices[0] = onboardIO;
            }

            for(int i=0; i<count; i++)
            {
              sbyte netid = reader.ReadSByte();
              byte addr = reader.ReadByte();
              Data.IODevice newdev = new Data.IODevice(String.Format(TOPIC_EXT + "/{0}-{1}", netid, addr), 0, 0, 0, 0, 0, 0);
              newdev.netid = netid;
              newdev.address = addr;
              newdev.SetStart(din, dout, ain, aout);
              ApplyIoMapDeviceDetails(newdev);
              comm.RegisterModule(newdev.BaseTopic, ExtHandler, newdev);
              comm.RegisterModule(newdev.BaseTopic + "/" + newdev.AIN.Topic, AinHandler, newdev);
              comm.RegisterModule(newdev.BaseTopic + "/" + newdev.AOUT.Topic, AOutHandler, newdev);
              comm.RegisterModule(newdev.BaseTopic + "/" + newdev.DIN.Topic, DinHandler, newdev);
              comm.RegisterModule(newdev.BaseTopic + "/" + newdev.DOUT.Topic, DoutHandler, newdev);
              newDevices[i + 1] = newdev;

              byte[] bdata = reader.ReadBytes(12);
              ExtHandler(newdev.BaseTopic, bdata, newdev);
              newdev.ExtStatus = reader.ReadUInt32();

              // The sums use the counts just set by ExtHandler from the 12 inline bytes, so each
              // device starts where the previous one ended.
              din += newdev.DIN.Count;
              dout += newdev.DOUT.Count;
              ain += newdev.AIN.Count;
              aout += newdev.AOUT.Count;
            }
            if (count == 0)
              SetDevices(newDevices);
          }
          break;
        }
      }
    }

    /// <summary>
    /// Per-device messages, dispatched on the first byte: 0x01 reports the four I/O counts (read as
    /// DIN, DOUT, AIN, AOUT and passed to SetCounts as ain, aout, din, dout), 0x02 a 32-bit status
    /// word.
    /// </summary>
    void ExtHandler(string topic, byte[] data, object userdata)
    {
      if (userdata == null || (!(userdata is Data.IODevice)))
        return;

      if(data.Length >= 1)
      {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
        Data.IODevice dev = (Data.IODevice)userdata;

        switch(reader.ReadByte())
        {
        default:
          break;
        case 0x01:    
          {
            UInt32 flags = reader.ReadUInt32();
            int din = reader.ReadByte();
            int dout = reader.ReadByte();
            int ain = reader.ReadByte();
            int aout = reader.ReadByte();
            dev.SetCounts(ain, aout, din, dout);

            // This is the last device ... update the display
            if(dev == newDevices[newDevices.Length-1])
              SetDevices(newDevices);
          }
          break;
        case 0x02:
          {
            UInt32 status = reader.ReadUInt32();
            dev.ExtStatus = status;
            // The status is always stored, but only redrawn if this device is the one on screen.
            if(dev == currentDev)
              ShowStatus(currentDev);
          }
          break;
        }
      }
    }

    /// <summary>
    /// Sets or clears the simulated-error bits in mask on an extension device and sends the
    /// resulting mode word; the onboard device is ignored.
    /// </summary>
    void SetExtMode(Data.IODevice dev, Data.IO_MODE mask, bool state)
    {
      if (dev.IsOnboard)
        return;

      if (state)
      {
        dev.VirtExtmode |= mask;
      }
      else
      {
        dev.VirtExtmode = (Data.IO_MODE)(((UInt32)dev.VirtExtmode) & ~((UInt32)(mask)));
      }

      SendExtMode(dev);
    }

    /// <summary>
    /// Message 0x03 followed by the 32-bit VirtExtmode word, 5 bytes in all, sent to the device's
    /// base topic.
    /// </summary>
    void SendExtMode(Data.IODevice dev)
    {
      byte[] data = new byte[5];

      data[0] = 0x03;
      BitConverter.GetBytes((UInt32)dev.VirtExtmode).CopyTo(data, 1);
      comm.SendData(dev.BaseTopic , data);
    }

    /// <summary>
    /// Turns extension monitoring on or off with message 0x03 and a one-byte flag on /IOEXT; the
    /// last three bytes are zero padding.
    /// </summary>
    void SendExtMon(bool ena)
    {
      byte[] data = new byte[5];

      data[0] = 0x03;
      data[1] = (byte)(ena ? 0x01 : 0x00);
      data[2] = 0;
      data[3] = 0;
      data[4] = 0;
      comm.SendData(TOPIC_EXT, data);
    }

    /// <summary>
    /// Runs on the UI thread after a handler stored new values. Outputs always follow the device,
    /// while input-type panels in override are left as the user set them. Unlike ShowValues, slots
    /// past the counts are left alone.
    /// </summary>
    void UpdateOutputVals()
    {
      for (int i = 0; i < currentDev.DOUT.Count; i++)
        outputPanel.SetValue(i, (currentDev.DOUT.Val & (1 << i)) != 0);

      if (!inputPanel.Override)
      {
        for (int i = 0; i < currentDev.DIN.Count; i++)
          inputPanel.SetValue(i, (currentDev.DIN.Val & (1 << i)) != 0);
      }

      for (int i = 0; i < currentDev.LED.Count; i++)
        ledPanel.SetValue(i, (currentDev.LED.Val & (1 << i)) != 0);

      if (!swPanel.Override)
      {
        for (int i = 0; i < currentDev.SW.Count; i++)
          swPanel.SetValue(i, (currentDev.SW.Val & (1 << i)) != 0);
      }

      for (int i = 0; i < currentDev.AOUT.Count; i++)
        aOutputPanel.SetValue(i, currentDev.AOUT.Value[i]);

      if (!aInputPanel.Override)
      {
        for (int i = 0; i < currentDev.AIN.Count; i++)
          aInputPanel.SetValue(i, currentDev.AIN.Value[i]);
      }

      if (!flexPanel.Override)
      {
        for (int i = 0; i < currentDev.Flex.Count; i++)
          flexPanel.SetValue(i, currentDev.Flex.Value[i]);
      }

      outputPanel.UpdateIO();
      ledPanel.UpdateIO();
      aOutputPanel.UpdateIO();
    }

    /// <summary>
    /// Message 0x01 followed by the bytes BitConverter produces for type.Val, sent to the type's
    /// topic under the device's base topic.
    /// </summary>
    void SendDigitalBits(Data.IODevice dev, Data.IODevice.DigType type)
    {
      byte[] data = new byte[5];

      data[0] = 0x01;
      BitConverter.GetBytes(type.Val).CopyTo(data, 1);

      comm.SendData(dev.BaseTopic + "/" + type.Topic, data);
    }

    /// <summary>
    /// Sends nothing unless the count is between 1 and 16. The message is 0x01, the count byte,
    /// then each value as written by BinaryWriter, in little-endian order; with two 16-bit values
    /// that is 6 bytes.
    /// </summary>
    void SendAnalog(Data.IODevice dev, Data.IODevice.AnaType type)
    {
      if (type.Count <= 0 || type.Count > 16)
        return;

      System.IO.Stream stream = new System.IO.MemoryStream(type.Count*2 + 2);
      System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);

      writer.Write((byte)0x01);
      writer.Write((byte)type.Count);
      for (int i = 0; i < type.Count; i++)
        writer.Write(type.Value[i]);

      byte[] data = (stream as System.IO.MemoryStream).ToArray();

      comm.SendData(dev.BaseTopic + "/" + type.Topic, data);

      writer.Dispose();
    }

    /// <summary>
    /// Keeps the stored bitmask in step with the checkbox: id 3 set turns on bit 3 (value 8),
    /// cleared turns it off.
    /// </summary>
    private void diPanel1_ValueChanged(int id, bool value)
    {
      if (value)
        currentDev.DIN.Val |= (UInt32)(1 << id);
      else
        currentDev.DIN.Val &= (UInt32)~(1 << id);

      SendVals(inputPanel, currentDev.DIN);
    }

    private void swPanel_ValueChanged(int id, bool value)
    {
      if (value)
        currentDev.SW.Val |= (UInt16)(1 << id);
      else
        currentDev.SW.Val &= (UInt16)~(1 << id);

      SendVals(swPanel, currentDev.SW);
    }

    /// <summary>
    /// Out-of-range ids are ignored for the store, but SendVals still runs.
    /// </summary>
    private void aInputPanel_ValueChanged(int id, int value)
    {
      if (id >= 0 && id < currentDev.AIN.Value.Length)
        currentDev.AIN.Value[id] = (UInt16)value;

      SendVals(aInputPanel, currentDev.AIN);
    }

    private void flexPanel_ValueChanged(int id, int value)
    {
      if (id >= 0 && id < currentDev.Flex.Value.Length)
        currentDev.Flex.Value[id] = (UInt16)value;
      SendVals(flexPanel, currentDev.Flex);
    }

    /// <summary>
    /// Only panels in override queue a send: the type is marked pending and the update thread is
    /// woken, which then sends it if the type's mode is non-zero.
    /// </summary>
    private void SendVals(virtIO.IOPanel panel, Data.IODevice.IOType type)
    {
      if (panel.Override)
      {
        type.UpdatePending = true;
        sendUpdateEvent.Set();
      }
    }

    private void connectButton_Click(object sender, EventArgs e)
    {
    }

 
    /// <summary>
    /// The split panel minimums and the form's minimum size are scaled for the current DPI at load
    /// time.
    /// </summary>
    private void IoForm_Load(object sender, EventArgs e)
    {
      splitContainer1.Panel1MinSize = Utils.DpiScale(this, splitContainer1.Panel1MinSize);
      splitContainer1.Panel2MinSize = Utils.DpiScale(this, splitContainer1.Panel2MinSize);

      MinimumSize = new Size(Utils.DpiScale(this, 585), Utils.DpiScale(this, 610));
    }



    private void aInputPanel_OverrideChanged(object sender, EventArgs e)
    {
      SwitchMode(currentDev, Data.IODevice.IOTypes.AIN, aInputPanel.Override);
    }

    private void aOutputPanel_OverrideChanged(object sender, EventArgs e)
    {
      SwitchMode(currentDev, Data.IODevice.IOTypes.AOUT, aOutputPanel.Override);
    }

    private void ledPanel_OverrideChanged(object sender, EventArgs e)
    {
      SwitchMode(currentDev, Data.IODevice.IOTypes.LED, ledPanel.Override);
    }

    private void outputPanel_OverrideChanged(object sender, EventArgs e)
    {
      SwitchMode(currentDev, Data.IODevice.IOTypes.DOUT, outputPanel.Override);
    }

    private void swPanel_OverrideChanged(object sender, EventArgs e)
    {
      SwitchMode(currentDev, Data.IODevice.IOTypes.DIP, swPanel.Override);
    }

    private void diPanel1_OverrideChanged(object sender, EventArgs e)
    {
      SwitchMode(currentDev, Data.IODevice.IOTypes.DIN, inputPanel.Override);
    }

    private void flexPanel_OverrideChanged(object sender, EventArgs e)
    {
      SwitchMode(currentDev, Data.IODevice.IOTypes.FLEX, flexPanel.Override);
    }

    /// <summary>
    /// Switches one I/O type of dev in or out of override: the stored Mode becomes -1 or 0 and
    /// message 0x02 with flag 1 or 0 goes to that type's topic. Extension devices also resend their
    /// simulated-error mode.
    /// </summary>
    void SwitchMode(Data.IODevice dev, Data.IODevice.IOTypes type, bool instrumented)
    {
      byte[] data = new byte[5];
      Data.IODevice.IOType t = dev.GetIOType(type);
      t.Mode = instrumented ? -1 : 0;
      data[0] = 0x02;
      data[1] = instrumented ? (byte)0x01 : (byte)0x00;
      data[2] = 0;
      data[3] = 0;
      data[4] = 0;
      comm.SendData(dev.BaseTopic + "/" + t.Topic, data);
      if (!dev.IsOnboard)
        SendExtMode(dev);

      if (instrumented)
      {
        // Any override turns on VirtualEnabled; turning one off only clears it when no listed
        // device is still virtual.
        VirtualEnabled = true;
      }
      else
      {
        // Check to see if we need to disable the virtualEnabled
        bool vtEnabled = false;
        deviceListModLock.AcquireReaderLock(-1);
        foreach (object x in deviceList.Items)
        {
          if (((Data.IODevice)x).IsVirtual())
          {
            vtEnabled = true;
            break;
          }
        }
        deviceListModLock.ReleaseReaderLock();

        VirtualEnabled = vtEnabled;
      }
    }

    /// <summary>
    /// Like SwitchMode, but for every I/O type of dev, including types with a count of zero.
    /// </summary>
    void SwitchAllModes(Data.IODevice dev, bool instrumented)
    {
      foreach (Data.IODevice.IOTypes t in Enum.GetValues(typeof(Data.IODevice.IOTypes)))
      {
        byte[] data = new byte[5];
        Data.IODevice.IOType x = dev.GetIOType(t);
        x.Mode = instrumented ? -1 : 0;
        data[0] = 0x02;
        data[1] = instrumented ? (byte)0x01 : (byte)0x00;
        data[2] = 0;
        data[3] = 0;
        data[4] = 0;
        comm.SendData(dev.BaseTopic + "/" + x.Topic, data);
      }
      if (!dev.IsOnboard)
        SendExtMode(dev);
    }

    /// <summary>
    /// Monitoring stays on while the form is visible or KeepMonitor is set, both for onboard I/O
    /// and for extension devices.
    /// </summary>
    void updateMon()
    {
      SendMon(this.KeepMonitor | this.Visible);
      SendExtMon(this.KeepMonitor | this.Visible);
    }

    protected override void MonitorUpdate()
    {
      updateMon();
    }

    /// <summary>
    /// Returning false means virtual mode is not kept; VirtualEnabledUpdate handles it being
    /// switched off.
    /// </summary>
    protected override bool VirtualEnableIsPersistent()
    {
      return false;
    }

    /// <summary>
    /// When virtual mode is switched off, every virtual device in the list is taken out of
    /// override, and the displayed device is redrawn so its panels leave override as well.
    /// </summary>
    protected override void VirtualEnabledUpdate()
    {
      if (VirtualEnabled)
        return;

      deviceListModLock.AcquireReaderLock(-1);
      foreach (Data.IODevice x in deviceList.Items)
      {
        if(x.IsVirtual())
        { 
          SwitchAllModes(x, false);
        }

        // Also refresh the ui if this is the currently displayed device ...
        if (x == currentDev)
        {
          ShowIO(currentDev);
        }
      }
      deviceListModLock.ReleaseReaderLock();
    }

    /// <summary>
    /// Monitor enable for the onboard I/O: message 0x02 with a one-byte flag on /IO.
    /// </summary>
    void SendMon(bool ena)
    {
      byte[] data = new byte[5];

      data[0] = 0x02;
      data[1] = (byte)(ena ? 0x01 : 0x00);
      data[2] = 0;
      data[3] = 0;
      data[4] = 0;
      comm.SendData(TOPIC_IO, data);
    }

    /// <summary>
    /// Resends the stored override state of each I/O type that exists and has a count above zero,
    /// using 0xFF as the override flag; called for the onboard device after a reconnect.
    /// </summary>
    void SendMode(Data.IODevice dev)
    {
      foreach (Data.IODevice.IOTypes t in Enum.GetValues(typeof(Data.IODevice.IOTypes)))
      {
        Data.IODevice.IOType x = dev.GetIOType(t);
        if (x != null && x.Count > 0)
        {
          byte[] data = new byte[5];
          bool instrumented = x.Mode != 0;
          data[0] = 0x02;
          data[1] = instrumented ? (byte)0xFF : (byte)0x00;
          data[2] = 0;
          data[3] = 0;
          data[4] = 0;
          comm.SendData(dev.BaseTopic + "/" + x.Topic, data);
          if (!dev.IsOnboard)
            SendExtMode(dev);
        }
      }
    }

    private void serialValue_ValueChanged(object sender, EventArgs e)
    {

    }

    void ThSender()
    {
    }

    void Enqueue(string topic, byte[] data)
    {
    }

    /// <summary>
    /// Stores the onboard input resolution and updates the panel title only if the onboard device
    /// is on screen; the title update is posted to the UI thread.
    /// </summary>
    public void SetAnalogInResolution(int res)
    {
      onboardAInRes = res;
      if (currentDev == onboardIO)
      {
        // Update display
        BeginInvoke(new Action(() =>
        {
          SetAinRes(onboardAInRes);
        }));
      }
    }

    public void SetAnalogOutResolution(int res)
    {
      onboardAOutRes = res;
      if (currentDev == onboardIO)
      {
        // Update display
        BeginInvoke(new Action(() =>
        {
          SetAoutRes(onboardAOutRes);
        }));
      }
    }

    /// <summary>
    /// Sets the panel's bit resolution and puts it in the title, e.g. "Analog Input (12 bit
    /// resolution)".
    /// </summary>
    void SetAinRes(int res)
    {
      aInputPanel.AnalogResolution = res;
      aInputPanel.Text = string.Format("Analog Input ({0} bit resolution)", aInputPanel.AnalogResolution);
    }

    void SetAoutRes(int res)
    {
      aOutputPanel.AnalogResolution = res;
      aOutputPanel.Text = string.Format("Analog Output ({0} bit resolution)", aOutputPanel.AnalogResolution);
    }

    private void deviceList_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The selected item may be null while the list is being rebuilt; that case is ignored.
      Data.IODevice sel = (Data.IODevice)deviceList.SelectedItem;
      if(sel != null)
      {
        ShowIO(sel);
      }
    }

    private delegate void SetDeviceHandler(Data.IODevice[] devices);

    /// <summary>
    /// Replaces the list contents; with null only the onboard device is listed. Clearing the items
    /// drops the selection, so the onboard device is selected after every call; that selection
    /// change can already run ShowIO through the list handler, before the final ShowIO below.
    /// </summary>
    public void SetDevices(Data.IODevice[] devices)
    {
      if(InvokeRequired)
      {
        BeginInvoke(new SetDeviceHandler(SetDevices), new object[] { devices });
        return;
      }

      deviceListModLock.AcquireWriterLock(-1);

      deviceList.Items.Clear();

      if (devices != null)
        deviceList.Items.AddRange(devices);
      else
        deviceList.Items.Add(onboardIO);

      if (deviceList.SelectedItem == null)
        deviceList.SelectedItem = onboardIO;

      deviceListModLock.ReleaseWriterLock();

      // ShowIO runs after the writer lock is released.
      ShowIO((Data.IODevice)deviceList.SelectedItem);
    }

    /// <summary>
    /// Resets the list to the onboard device alone under the writer lock, without showing it again.
    /// </summary>
    void ResetDeviceList()
    {
      deviceListModLock.AcquireWriterLock(-1);

      deviceList.Items.Clear();
      deviceList.Items.Add(onboardIO);

      deviceListModLock.ReleaseWriterLock();
    }


    private void IoForm_FormClosing(object sender, FormClosingEventArgs e)
    {
    }

    /// <summary>
    /// Read by UpdateThread before each pass; while true the thread keeps waiting and sends
    /// nothing.
    /// </summary>
    bool suspendUpdatethread = false;

    void SuspendUpdTh()
    {
      suspendUpdatethread = true;
    }

    void ResumeUpdTh()
    {
      suspendUpdatethread = false;
      sendUpdateEvent.Set();
    }

    /// <summary>
    /// Background sender. The first pass and each pass after a 10-second timeout send all
    /// overridden inputs (update is true); a pass woken by sendUpdateEvent sends only types marked
    /// pending. Pending flags are cleared even when nothing is sent because the type is not in
    /// override.
    /// </summary>
    void UpdateThread()
    {
      // At start we must revert to default
      bool update = true;
      bool forceModeUpdate = false;

      while(Main.Properties.MainForm.Instance.Running && comm.Connected)
      {
        if(comm.DeviceConnected && !suspendUpdatethread)
        {
          // SendState is read once per pass and cleared only after the pass, so every listed
          // extension device gets its mode resent before the flag drops.
          forceModeUpdate = SendState;
          deviceListModLock.AcquireReaderLock(-1);
          foreach (Data.IODevice dev in deviceList.Items)
          {
            if(forceModeUpdate && !dev.IsOnboard)
              SendExtMode(dev);

            if (update || dev.DIN.UpdatePending)
            { 
              if (dev.DIN.Mode != 0)
                SendDigitalBits(dev, dev.DIN);
              dev.DIN.UpdatePending = false;
            }

            if (update || dev.SW.UpdatePending)
            {
              if (dev.SW.Count > 0 && dev.SW.Mode != 0)
                SendDigitalBits(dev, dev.SW);
              dev.SW.UpdatePending = false;
            }

            if (update || dev.AIN.UpdatePending)
            { 
              if (dev.AIN.Mode != 0)
                SendAnalog(dev, dev.AIN);
              dev.AIN.UpdatePending = false;
            }

            if(update || dev.Flex.UpdatePending)
            {
              if(dev.Flex.Mode != 0)
                SendAnalog(dev, dev.Flex);
              dev.Flex.UpdatePending = false;
            }

          }
          deviceListModLock.ReleaseReaderLock();

          Thread.Sleep(1);
          if (forceModeUpdate)
            SendState = false;
        }

        // WaitOne returns true when signalled, which makes the next pass send pending changes
        // only; a timeout returns false and forces a full resend.
        update = !sendUpdateEvent.WaitOne(10000);
      }
      System.Console.WriteLine("stopping connection monitor");
      // Cleared on exit so ConnectionChanged can start a new thread after a reconnect.
      updateThread = null;

    }

    private void extMissing_CheckedChanged(object sender, EventArgs e)
    {
      // Applies the "all lost" mask to the displayed device; the onboard device ignores it in
      // SetExtMode.
      SetExtMode(currentDev, Data.IO_MODE.IOEXT_STAT_ALL_LOST, extMissing.Checked);
    }

    private void extBadCfg_CheckedChanged(object sender, EventArgs e)
    {
      SetExtMode(currentDev, Data.IO_MODE.IOEXT_STAT_ALL_BAD, extBadCfg.Checked);
    }

    /// <summary>
    /// Showing or hiding the form turns monitoring on or off, unless KeepMonitor keeps it on.
    /// </summary>
    private void IoForm_VisibleChanged(object sender, EventArgs e)
    {
      updateMon();
    }

    private void IoForm_ResizeBegin(object sender, EventArgs e)
    {
      // Layout is held during a drag-resize and done once in ResizeEnd.
      this.SuspendLayout();
    }

    private void IoForm_ResizeEnd(object sender, EventArgs e)
    {
      this.ResumeLayout();
    }
  }
}
