/*
 * Exchanges virtual SMS traffic with the connected device over the "/VSMS" topic of the shared
 * DeviceComm. The checkboxes and the form's visibility set or clear bits in the GsmMode flag word,
 * and each change is sent whole to the device as a MSG_MODE packet. Incoming packets are parsed by
 * VSMSHandler into log entries that carry an SmsData payload; these always go to the monitor list
 * and go to the general log only when logging is on. Messages from the message control are packed
 * by SendSms, and manual sending is allowed only while the virtual receive bit is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Main.Controls.Containers;
using Main.Controls.Logs;
using Main.Data;
using Main.Properties;
using GSMLib;
using MessageControls;
using WrapMiscDLL;
using System.Linq;

#nullable disable
namespace Main
{
  public class SMSForm : BaseForm
  {
    private readonly string TOPIC_VSMS = "/VSMS";
    private readonly string NAME = "sms";
    private AutoResetEvent sendUpdateEvent = new AutoResetEvent(false);
    private readonly DeviceComm comm;
    private Log logger;
    /// <summary>
    /// Bit set of GSMModeEnum values; SendMode always transmits the whole word, never a single bit.
    /// </summary>
    private SMSForm.GSMModeEnum GsmMode;
    /// <summary>
    /// Monitor state last applied, so UpdateMon acts only when that state changes.
    /// </summary>
    private bool mon_active;
    private PDUForm showPduForm;
    private IContainer components;
    private Controls.LogControl logControl1;
    private MessageControl messageControl1;
    private FlowLayoutPanel statusPanel;
    private CheckBox smsVirtSend;
    private CheckBox smsVirtRec;
    private TableLayoutPanel tableLayoutPanel1;
    private Controls.Containers.TableCollapseButton sendCollapse;
    private Controls.Containers.TableCollapseButton monitorCollapse;
    private Controls.Containers.TableCollapseButton logCollapse;
    private Panel panel1;
    private Controls.LogControl smsLogList;

    public SMSForm()
    {
      this.InitializeComponent();
      this.comm = DeviceComm.Instance;
      this.comm.ConnectedChanged += new EventHandler(this.ConnectionChanged);
      this.comm.DeviceConnectedChanged += new EventHandler(this.DeviceConnectionChanged);
      // Packets arriving on the topic are routed to VSMSHandler.
      this.comm.RegisterModule(this.TOPIC_VSMS, new DeviceComm.HandleMessage(this.VSMSHandler), null);
      this.logger = Log.Instance;
      this.logger.AddLogHandler(this.NAME, this.logControl1.Log);
      // The log section starts collapsed; LoadLayout may override this.
      this.logCollapse.Collapsed = true;
      this.showPduForm = new PDUForm();
      this.showPduForm.ReadOnly = true;
      this.messageControl1.SaveFile = Path.Combine(StoragePaths.P.SaveFolder, "gsm.xml");
    }

    public override void Shutdown()
    {
      base.Shutdown();
      this.sendUpdateEvent.Set();
      this.messageControl1.AutoSenderEnabled = false;
    }

    public override bool FormEnabled
    {
      get => base.FormEnabled;
      set
      {
        base.FormEnabled = value;
        // Enabling while the main form is not running leaves the auto sender as it is, but
        // disabling always switches it off.
        if (value && !MainForm.Instance.Running)
          return;
        this.messageControl1.AutoSenderEnabled = this.FormEnabled;
      }
    }

    private void ConnectionChanged(object sender, EventArgs e)
    {
      if (this.IsDisposed)
        return;
      this.UpdateConnected();
    }

    private void DeviceConnectionChanged(object sender, EventArgs e)
    {
      if (this.IsDisposed)
        return;
      this.UpdateConnected();
    }

    private void UpdateConnected()
    {
      // Nothing happens on disconnect; after a reconnect the current mode is sent again so the
      // device gets the flags back.
      if (this.IsDisposed || !DeviceComm.Instance.DeviceConnected)
        return;
      this.SetEnabled(true);
      this.SendMode();
      this.UpdateStatus();
    }

    private void UpdateFeatures()
    {
    }

    /// <summary>
    /// Sets or clears the given bits and pushes the result, e.g. GsmMode 0x01 with SetMode(INST_RX,
    /// true) gives 0x11.
    /// </summary>
    private void SetMode(SMSForm.GSMModeEnum mode, bool state)
    {
      if (state)
        this.GsmMode |= mode;
      else
        this.GsmMode &= ~mode;
      this.SendMode();
      // Only the INST bits are stored through VirtualEnabledSet; a call with just the monitor bits
      // (0x03) skips this.
      if ((mode & SMSForm.GSMModeEnum.GSM_VSMS_MODE_INST) != 0)
        this.VirtualEnabledSet((uint) mode & (uint) SMSForm.GSMModeEnum.GSM_VSMS_MODE_INST, state);
      this.UpdateStatus();
    }

    private void SendMode()
    {
      if (!DeviceComm.Instance.DeviceConnected)
        return;
      // Layout is one command byte followed by the four mode bytes in BitConverter's byte order.
      byte[] pack = new byte[5];
      pack[0] = (byte) SMSForm.SMSCommands.MSG_MODE;
      BitConverter.GetBytes((uint) this.GsmMode).CopyTo(pack, 1);
      DeviceComm.Instance.SendData(this.TOPIC_VSMS, pack);
    }

    private void UpdateStatus()
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke((Action) (() => this.UpdateStatus()));
      }
      else
      {
        // Sending is enabled only while the INST_RX bit (0x10) is set.
        bool enable = (this.GsmMode & SMSForm.GSMModeEnum.GSM_VSMS_MODE_INST_RX) != 0;
        this.messageControl1.EnableSending(enable);
      }
    }

    private void smsVirtSend_CheckedChanged(object sender, EventArgs e)
    {
      this.SetMode(SMSForm.GSMModeEnum.GSM_VSMS_MODE_INST_TX, this.smsVirtSend.Checked);
    }

    private void SendSms(string number, SMSForm.VSMSType type, byte[] msgData, ushort len)
    {
      if (!DeviceComm.Instance.DeviceConnected)
        return;
      byte[] bytes = Encoding.ASCII.GetBytes(number);
      // Numbers longer than 20 ASCII bytes are dropped without any message.
      if (bytes.Length > 20)
        return;
      // Layout: command, type, two length bytes, len data bytes, a 20-byte number field and a zero
      // terminator; e.g. len 3 gives 29 bytes, with the number at offset 7. Unused number bytes
      // stay zero from the new array.
      byte[] pack = new byte[5 + len + 21];
      pack[0] = (byte) SMSForm.SMSCommands.MSG_DATA_RX;
      pack[1] = (byte) type;
      BitConverter.GetBytes(len).CopyTo(pack, 2);
      msgData.CopyTo(pack, 4);
      bytes.CopyTo(pack, 4 + len);
      pack[4 + len + 20] = 0;
      DeviceComm.Instance.SendData(this.TOPIC_VSMS, pack);
    }

    private void AddMessage(bool rec, byte msgType, ushort size, byte[] msgData, string phone)
    {
      Log.LogEntry le = new Log.LogEntry();
      SmsData smsData = new SmsData();
      le.Type = Log.LogType.SMS;
      if (rec)
      {
        le.Message = $"Received from {phone}: ";
        le.Dir = Log.LogDir.RX;
      }
      else
      {
        le.Message = $"Sent to {phone}: ";
        le.Dir = Log.LogDir.TX;
      }
      if (msgType == (byte) SMSForm.VSMSType.GSM_VSMS_TYPE_SMS)
      {
        int length;
        // Text stops at the first zero byte within size, e.g. size 6 holding "Hi" and four zeros
        // yields length 2.
        for (length = 0; length < size && msgData[length] != 0; ++length)
          ;
        le.SetRawData(msgData, length);
        smsData.Text = Encoding.Default.GetString(msgData, 0, length);
        le.Message = $"{le.Message}SMS: \"{smsData.Text}\"";
      }
      else
      {
        // Flag bit 1 marks a binary PDU entry, so SmsLogItem shows it as hex and not as text.
        le.Flags |= 1U /*0x01*/;
        le.Message += $"PDU: {size} bytes: [{BitConverter.ToString(msgData, 0, size)}]";
        le.SetRawData(msgData);
      }
      le.Prefix = this.NAME;
      le.Time = DateTime.Now;
      smsData.Phone = phone;
      le.CustomData = smsData;
      // The general log takes the entry only when enabled, while the monitor list always gets it.
      if (this.logControl1.LogEnabled)
        this.logger.Add(le);
      this.smsLogList.Log.AddLog(le);
      this.SetPendingData();
    }

    private void VSMSHandler(string topic, byte[] data, object userdata)
    {
      // The first byte selects the command; a packet too short for its fields raises
      // EndOfStreamException and is dropped.
      using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
      {
        try
        {
          switch (reader.ReadByte())
          {
            case (byte) SMSForm.SMSCommands.MSG_INFO:
              // The feature flags are only written to the log.
              uint flags = reader.ReadUInt32();
              this.BeginInvoke((Action) (() => this.UpdateFeatures()));
              if (this.logControl1.LogEnabled)
              {
                Log.LogEntry le = new Log.LogEntry();
                le.Message = $"GSM VSMS Info: {flags}";
                le.Prefix = this.NAME;
                le.Time = DateTime.Now;
                this.logger.Add(le);
                return;
              }
              break;
            case (byte) SMSForm.SMSCommands.MSG_DATA_RX:
              byte msgType1 = reader.ReadByte();
              ushort size1 = reader.ReadUInt16();
              byte[] msgData1 = reader.ReadBytes(size1);
              string phone1 = DeviceComm.ReadString(reader);
              this.AddMessage(true, msgType1, size1, msgData1, phone1);
              break;
            // Same layout as MSG_DATA_RX, but logged as a sent message.
            case (byte) SMSForm.SMSCommands.MSG_DATA_TX:
              byte msgType2 = reader.ReadByte();
              ushort size2 = reader.ReadUInt16();
              byte[] msgData2 = reader.ReadBytes(size2);
              string phone2 = DeviceComm.ReadString(reader);
              this.AddMessage(false, msgType2, size2, msgData2, phone2);
              break;
            case (byte) SMSForm.SMSCommands.MSG_REPLY:
              byte status = reader.ReadByte();
              // Only this value decides the mark: zero shows a check, any other value a cross.
              uint success = reader.ReadUInt32();
              if (this.logControl1.LogEnabled)
              {
                Log.LogEntry le = new Log.LogEntry();
                le.Message = $"SMS Handled: {(success == 0U ? "✔" : "❌")}";
                le.Prefix = this.NAME;
                le.Time = DateTime.Now;
                this.logger.Add(le);
                break;
              }
              break;
          }
        }
        catch (EndOfStreamException)
        {
        }
      }
    }

    private void smsVirtRec_CheckedChanged(object sender, EventArgs e)
    {
      this.SetMode(SMSForm.GSMModeEnum.GSM_VSMS_MODE_INST_RX, this.smsVirtRec.Checked);
    }

    private void messageControl1_SendPacket(object sender, PacketData packet)
    {
      string phoneNumber = packet.PhoneNumber;
      // A packet without its own number goes to the control's default number.
      if (phoneNumber == null)
        phoneNumber = this.messageControl1.DefaultPhoneNumber;
      if (packet.Binary)
        this.SendSms(phoneNumber, SMSForm.VSMSType.GSM_VSMS_TYPE_PDU, packet.Data, (ushort) packet.Len);
      else
        this.SendSms(phoneNumber, SMSForm.VSMSType.GSM_VSMS_TYPE_SMS, packet.Data, (ushort) (packet.Len + 1));
    }

    private void logControl1_ShowEntry(object sender, Log.LogEntry le)
    {
      string format = $"Time: {le.Time.ToString()}\nLevel: {le.Level}\nMsg: {le.Message}\n";
      // Raw bytes are appended as hex when present.
      if (le.RawData != null)
        format = $"{format}{BitConverter.ToString(le.RawData)}\n";
      MessageBox.Show(format, "Details");
    }

    protected override void LogEnableUpdate()
    {
      this.logControl1.LogEnabled = this.LogEnabled;
    }

    protected override void MonitorUpdate() => this.UpdateMon();

    protected override void VirtualEnabledUpdate()
    {
      // Restoring the checkboxes fires their CheckedChanged handlers, which call SetMode and send
      // the mode again.
      SMSForm.GSMModeEnum gsmModeEnum = (SMSForm.GSMModeEnum) this.VirtualEnabledGet();
      this.smsVirtRec.Checked = gsmModeEnum.HasFlag(SMSForm.GSMModeEnum.GSM_VSMS_MODE_INST_RX);
      this.smsVirtSend.Checked = gsmModeEnum.HasFlag(SMSForm.GSMModeEnum.GSM_VSMS_MODE_INST_TX);
    }

    private void UpdateMon()
    {
      // Monitoring runs while the form is visible or KeepMonitor is set; only a change sends the
      // MON bits (0x03).
      bool flag = this.KeepMonitor || this.Visible;
      if (flag == this.mon_active)
        return;
      this.SetMode(SMSForm.GSMModeEnum.GSM_VSMS_MODE_MON_RX | SMSForm.GSMModeEnum.GSM_VSMS_MODE_MON_TX, flag);
      this.mon_active = flag;
    }

    private void SMSForm_VisibleChanged(object sender, EventArgs e) => this.UpdateMon();

    private void logControl1_LogEnabledChanged() => this.UpdateMon();

    private void monCheck_CheckedChanged(object sender, EventArgs e) => this.UpdateMon();

    public override void SaveLayout(LayoutData layout)
    {
      base.SaveLayout(layout);
      // These keys are read back by LoadLayout.
      layout.config["log.collapsed"] = this.logCollapse.Collapsed.ToString();
      layout.config["send.collapsed"] = this.sendCollapse.Collapsed.ToString();
      layout.config["monitor.collapsed"] = this.monitorCollapse.Collapsed.ToString();
      layout.config["send.phone"] = this.messageControl1.DefaultPhoneNumber;
      this.logControl1.SaveLayout(layout);
    }

    public override void LoadLayout(LayoutData layout)
    {
      bool boolean;
      if (layout.GetBool("log.collapsed", out boolean))
        this.logCollapse.Collapsed = boolean;
      if (layout.GetBool("send.collapsed", out boolean))
        this.sendCollapse.Collapsed = boolean;
      if (layout.GetBool("monitor.collapsed", out boolean))
        this.monitorCollapse.Collapsed = boolean;
      string text;
      if (layout.GetString("send.phone", out text))
        this.messageControl1.DefaultPhoneNumber = text;
      this.logControl1.LoadLayout(layout);
      // The form's own keys are applied before the base layout.
      base.LoadLayout(layout);
    }

    /// <summary>
    /// Shared by all three collapse buttons to resize the form when a section opens or closes.
    /// </summary>
    private void sendCollapse_FlexibleChanged(object sender, EventArgs e)
    {
      ((TableCollapseButton) sender).UpdateFormHeight(this, this.tableLayoutPanel1, e);
    }

    private void smsLogList_ShowEntry(object sender, Log.LogEntry le)
    {
      // Opens the chosen monitor entry in the read-only PDU dialog, modal to this form.
      this.showPduForm.PDU = le;
      this.showPduForm.ShowDialog(this);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Table rows from top to bottom: send header, virtual receive, message control, monitor
    /// header, status panel, monitor list, log header, log.
    /// </summary>
    private void InitializeComponent()
    {
      this.messageControl1 = new MessageControl();
      this.smsVirtRec = new CheckBox();
      this.logControl1 = new Controls.LogControl();
      this.statusPanel = new FlowLayoutPanel();
      this.smsVirtSend = new CheckBox();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.sendCollapse = new Controls.Containers.TableCollapseButton();
      this.monitorCollapse = new Controls.Containers.TableCollapseButton();
      this.panel1 = new Panel();
      this.smsLogList = new Controls.LogControl();
      this.logCollapse = new Controls.Containers.TableCollapseButton();
      this.statusPanel.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      this.messageControl1.AutoSenderEnabled = false;
      this.messageControl1.AutoSize = true;
      this.messageControl1.DefaultBinary = false;
      this.messageControl1.DefaultPhoneNumber = "10203040";
      this.messageControl1.Dock = DockStyle.Fill;
      this.messageControl1.FixedLength = false;
      this.messageControl1.Location = new Point(3, 55);
      this.messageControl1.ManualSendAlwaysEnabled = false;
      this.messageControl1.MaxLength = 160 /*0xA0*/;
      this.messageControl1.MinimumSize = new Size(311, 251);
      this.messageControl1.Name = "messageControl1";
      this.messageControl1.PacketName = "Message";
      this.messageControl1.PeriodScale = 4;
      this.messageControl1.SaveFile = null;
      this.messageControl1.ShowBroadcast = false;
      this.messageControl1.ShowCanLegacyFiles = false;
      this.messageControl1.ShowFrom = false;
      this.messageControl1.ShowID = false;
      this.messageControl1.ShowPhoneNumber = true;
      this.messageControl1.ShowPlainSend = true;
      this.messageControl1.ShowReceiver = false;
      this.messageControl1.Size = new Size(403, 251);
      this.messageControl1.TabIndex = 0;
      this.messageControl1.Text = "To device";
      this.messageControl1.TopicBase = "110000";
      this.messageControl1.UsePDU = true;
      this.messageControl1.SendPacket += new PacketEvent(this.messageControl1_SendPacket);
      this.smsVirtRec.AutoSize = true;
      this.smsVirtRec.Location = new Point(3, 32 /*0x20*/);
      this.smsVirtRec.Name = "smsVirtRec";
      this.smsVirtRec.Size = new Size(98, 17);
      this.smsVirtRec.TabIndex = 0;
      this.smsVirtRec.Text = "Virtual Receive";
      this.smsVirtRec.UseVisualStyleBackColor = true;
      this.smsVirtRec.CheckedChanged += new EventHandler(this.smsVirtRec_CheckedChanged);
      this.logControl1.AutoSize = true;
      this.logControl1.Dock = DockStyle.Fill;
      this.logControl1.Hysteresis = 100;
      this.logControl1.Location = new Point(4, 416);
      this.logControl1.Margin = new Padding(4);
      this.logControl1.MaxEntries = 100;
      this.logControl1.MinimumSize = new Size(240, 100);
      this.logControl1.MinLogLevel = 0;
      this.logControl1.Mode = LogDataMode.Simple;
      this.logControl1.Name = "logControl1";
      this.logControl1.ShowIcons = true;
      this.logControl1.Size = new Size(401, 111);
      this.logControl1.TabIndex = 0;
      this.logControl1.ShowEntry += new StringList.ShowEventHandler(this.logControl1_ShowEntry);
      this.logControl1.LogEnabledChanged += new Action(this.logControl1_LogEnabledChanged);
      this.statusPanel.AutoSize = true;
      this.statusPanel.Controls.Add(this.smsVirtSend);
      this.statusPanel.Dock = DockStyle.Fill;
      this.statusPanel.Location = new Point(2, 239);
      this.statusPanel.Margin = new Padding(2);
      this.statusPanel.Name = "statusPanel";
      this.statusPanel.Size = new Size(405, 25);
      this.statusPanel.TabIndex = 24;
      this.smsVirtSend.AutoSize = true;
      this.smsVirtSend.Dock = DockStyle.Top;
      this.smsVirtSend.Location = new Point(4, 4);
      this.smsVirtSend.Margin = new Padding(4);
      this.smsVirtSend.Name = "smsVirtSend";
      this.smsVirtSend.Size = new Size(81, 17);
      this.smsVirtSend.TabIndex = 24;
      this.smsVirtSend.Text = "Virtual send";
      this.smsVirtSend.UseVisualStyleBackColor = true;
      this.smsVirtSend.CheckedChanged += new EventHandler(this.smsVirtSend_CheckedChanged);
      this.tableLayoutPanel1.AutoSize = true;
      this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel1.ColumnCount = 1;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
      this.tableLayoutPanel1.Controls.Add(this.sendCollapse, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.smsVirtRec, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.messageControl1, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.monitorCollapse, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.statusPanel, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 5);
      this.tableLayoutPanel1.Controls.Add(this.logCollapse, 0, 6);
      this.tableLayoutPanel1.Controls.Add(this.logControl1, 0, 7);
      this.tableLayoutPanel1.Dock = DockStyle.Fill;
      this.tableLayoutPanel1.Location = new Point(0, 23);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 8;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 29f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 40f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 29f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 30f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 29f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 30f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
      this.tableLayoutPanel1.Size = new Size(409, 531);
      this.tableLayoutPanel1.TabIndex = 27;
      this.sendCollapse.Appearance = Appearance.Button;
      this.sendCollapse.AutoSize = true;
      this.sendCollapse.CollapseRows = 2;
      this.sendCollapse.Location = new Point(3, 3);
      this.sendCollapse.Name = "sendCollapse";
      this.sendCollapse.Size = new Size(403, 23);
      this.sendCollapse.TabIndex = 0;
      this.sendCollapse.Text = "Send to device";
      this.sendCollapse.UseVisualStyleBackColor = true;
      this.sendCollapse.FlexibleChanged += new EventHandler(this.sendCollapse_FlexibleChanged);
      this.monitorCollapse.Appearance = Appearance.Button;
      this.monitorCollapse.AutoSize = true;
      this.monitorCollapse.CollapseRows = 2;
      this.monitorCollapse.Location = new Point(3, 211);
      this.monitorCollapse.Name = "monitorCollapse";
      this.monitorCollapse.Size = new Size(403, 23);
      this.monitorCollapse.TabIndex = 1;
      this.monitorCollapse.Text = "Monitor";
      this.monitorCollapse.UseVisualStyleBackColor = true;
      this.monitorCollapse.FlexibleChanged += new EventHandler(this.sendCollapse_FlexibleChanged);
      this.panel1.AutoSize = true;
      this.panel1.Controls.Add(this.smsLogList);
      this.panel1.Dock = DockStyle.Fill;
      this.panel1.Location = new Point(3, 269);
      this.panel1.MinimumSize = new Size(40, 40);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(403, 111);
      this.panel1.TabIndex = 28;
      this.smsLogList.Dock = DockStyle.Fill;
      this.smsLogList.HideMenu = true;
      this.smsLogList.Hysteresis = 100;
      this.smsLogList.Location = new Point(0, 0);
      this.smsLogList.LogEnabled = true;
      this.smsLogList.MaxEntries = 1000;
      this.smsLogList.MinimumSize = new Size(240, 100);
      this.smsLogList.MinLogLevel = 0;
      this.smsLogList.Mode = LogDataMode.Simple;
      this.smsLogList.Name = "smsLogList";
      this.smsLogList.ShowIcons = true;
      this.smsLogList.Size = new Size(403, 111);
      this.smsLogList.TabIndex = 26;
      this.smsLogList.ShowEntry += new StringList.ShowEventHandler(this.smsLogList_ShowEntry);
      this.logCollapse.Appearance = Appearance.Button;
      this.logCollapse.AutoSize = true;
      this.logCollapse.Location = new Point(3, 386);
      this.logCollapse.Name = "logCollapse";
      this.logCollapse.Size = new Size(403, 23);
      this.logCollapse.TabIndex = 26;
      this.logCollapse.Text = "Log";
      this.logCollapse.UseVisualStyleBackColor = true;
      this.logCollapse.FlexibleChanged += new EventHandler(this.sendCollapse_FlexibleChanged);
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoSize = true;
      this.ClientSize = new Size(409, 554);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Location = new Point(0, 0);
      this.Margin = new Padding(5);
      this.Name = nameof (SMSForm);
      this.Text = "SMS";
      this.TopicId = "110000";
      this.VisibleChanged += new EventHandler(this.SMSForm_VisibleChanged);
      this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
      this.statusPanel.ResumeLayout(false);
      this.statusPanel.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Type byte placed in data packets: 0 is plain text, 1 is a PDU.
    /// </summary>
    private enum VSMSType : byte
    {
      GSM_VSMS_TYPE_SMS,
      GSM_VSMS_TYPE_PDU,
    }

    /// <summary>
    /// Low bits switch monitoring of received and sent traffic; 0x10 and 0x20 are the virtual bits,
    /// and INST masks both.
    /// </summary>
    [Flags]
    private enum GSMModeEnum : uint
    {
      GSM_VSMS_MODE_MON_RX = 1,
      GSM_VSMS_MODE_MON_TX = 2,
      GSM_VSMS_MODE_INST_RX = 16, // 0x00000010
      GSM_VSMS_MODE_INST_TX = 32, // 0x00000020
      GSM_VSMS_MODE_INST = GSM_VSMS_MODE_INST_TX | GSM_VSMS_MODE_INST_RX, // 0x00000030
    }

    /// <summary>
    /// Command byte at the start of every packet on the topic.
    /// </summary>
    private enum SMSCommands : uint
    {
      MSG_INFO = 1,
      MSG_MODE = 2,
      MSG_DATA_RX = 3,
      MSG_DATA_TX = 4,
      MSG_REPLY = 5,
    }

    private enum VSMSReplyStatus : byte
    {
      GSM_VSMS_REPLY_DATA_OK,
      GSM_VSMS_REPLY_DATA_FULL,
    }
  }
}
