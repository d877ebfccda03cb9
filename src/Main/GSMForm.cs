/*
 * Links a device's virtual SMS service to this form. Packets on the "/GSM/VSMS" topic go to
 * VSMSHandler, which decodes info, reply and message reports into log entries. Outgoing text or
 * PDU messages and mode changes are encoded as byte packets and sent through DeviceComm. The
 * GsmMode bit set is the shared state: SetMode edits it, SendMode pushes it to the device, and
 * UpdateStatus turns manual sending on only while the virtual-receive bit is set. The mode is
 * pushed again whenever the device connects, and the monitor bits follow the form's visibility and
 * the log switch.
 */
using GSMLib;
using Main.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Main {
	public partial class GsmForm : Main.Controls.Containers.BaseForm {
		/// <summary>
		/// Bits combine, so monitor and virtual-send/receive can be on together; bits 0–1 and 4–5
		/// are used, and the whole value travels as a UInt32 in a MSG_MODE packet.
		/// </summary>
		[Flags]
		enum GSMModeEnum : UInt32 {
			GSM_VSMS_MODE_MON_RX = (1 << 0),
			GSM_VSMS_MODE_MON_TX = (1 << 1),
			GSM_VSMS_MODE_INST_RX = (1 << 4),
			GSM_VSMS_MODE_INST_TX = (1 << 5),
		};

		/// <summary>
		/// First byte of every packet on the topic, in both directions; VSMSHandler ignores any
		/// other value.
		/// </summary>
		enum SMSCommands : UInt32 {
			MSG_INFO = 0x001,
			MSG_MODE = 0x002,
			MSG_DATA_RX = 0x003,
			MSG_DATA_TX = 0x004,
			MSG_REPLY = 0x005,
		}

		enum VSMSReplyStatus : byte {
			GSM_VSMS_REPLY_DATA_OK = 0,
			GSM_VSMS_REPLY_DATA_FULL = 1
		}

		/// <summary>
		/// Sent in byte 1 of a MSG_DATA_RX packet and read back from reports; it decides whether
		/// AddMessage decodes text or dumps hex.
		/// </summary>
		enum VSMSType : byte {
			GSM_VSMS_TYPE_SMS = 0,
			GSM_VSMS_TYPE_PDU = 1
		}

		readonly DeviceComm comm;
		Main.Data.Log logger;
		GSMModeEnum GsmMode = 0;
		private const string TOPIC_GSM = "/GSM/VSMS";
		private const string NAME = "sms";
		AutoResetEvent sendUpdateEvent = new AutoResetEvent(false);
		private PDUForm showPduForm;

		public GsmForm() {
			InitializeComponent();
			comm = DeviceComm.Instance;
			comm.ConnectedChanged += ConnectionChanged;
			comm.DeviceConnectedChanged += DeviceConnectionChanged;
			comm.RegisterModule(TOPIC_GSM, this.VSMSHandler, null);

			logger = Main.Data.Log.Instance;
			this.logger.AddLogHandler(NAME, this.logControl1.Log);
			this.logCollapse.Collapsed = true;
			this.showPduForm = new PDUForm();
			this.showPduForm.ReadOnly = true;
			this.messageControl1.SaveFile = Path.Combine(Main.Data.StoragePaths.P.SaveFolder, "gsm.xml");
		}

		public override void Shutdown() {
			base.Shutdown();
			this.sendUpdateEvent.Set();
			this.messageControl1.AutoSenderEnabled = false;
		}

		public override bool FormEnabled {
			get { return base.FormEnabled; }
			set {
				base.FormEnabled = value;
				// Enabling while the main form is not running leaves the auto-sender as it was;
				// disabling always turns it off.
				if (value && !Properties.MainForm.Instance.Running) return;
				this.messageControl1.AutoSenderEnabled = this.FormEnabled;
			}
		}

		private void LogMessageReceived(byte[] data) {
			using (var ms = new BinaryReader(new MemoryStream(data))) {
				byte cmd = ms.ReadByte();
				// Only command 0 is decoded as a level/prefix/message log entry; other commands
				// are read and dropped.
				if (cmd == 0) {
					var le = new Main.Data.Log.LogEntry();
					byte level = ms.ReadByte();
					string prefix = DeviceComm.ReadString(ms);
					string message = DeviceComm.ReadString(ms);
					le.Prefix = prefix;
					le.Message = message;
					le.Level = level;
					le.Time = DateTime.Now;
					this.logger.Add(le);
				}
				ms.Close();
			}
		}

		void ConnectionChanged(object sender, EventArgs e) {
			if (IsDisposed) return;
			UpdateConnected();
		}

		private void DeviceConnectionChanged(object sender, EventArgs e) {
			if (IsDisposed) return;
			UpdateConnected();
		}

		private void UpdateConnected() {
			if (this.IsDisposed) return;
			// Only a connect does anything: it re-enables the form and re-sends the current mode
			// so the device matches the checkboxes and monitor state. A disconnect changes nothing
			// here.
			if (DeviceComm.Instance.DeviceConnected) {
				this.SetEnabled(true);
				this.SendMode();
				this.UpdateStatus();
			}
		}

		void UpdateFeatures() {

		}

		/// <summary>
		/// Example: the mode is INST_RX (0x10) and MON_RX|MON_TX is set to true, giving 0x13;
		/// clearing INST_RX then leaves 0x03.
		/// </summary>
		private void SetMode(GSMModeEnum mode, bool state) {
			if (state) GsmMode |= mode;
			else GsmMode &= ~mode;
			SendMode();
			this.UpdateStatus();
		}

		private void SendMode() {
			if (DeviceComm.Instance.DeviceConnected) {

				// The layout is [MSG_MODE][mode as 4 bytes in BitConverter's byte order].
				byte[] pack = new byte[5];
				pack[0] = (byte)SMSCommands.MSG_MODE;
				BitConverter.GetBytes((UInt32)GsmMode).CopyTo(pack, 1);
				DeviceComm.Instance.SendData(TOPIC_GSM, pack);
			}
		}

		void UpdateStatus() {
			if (this.InvokeRequired) {
				// This can be reached from comm callbacks, so it reposts itself to the UI thread
				// before touching the control.
				this.BeginInvoke(new Action(UpdateStatus));
				return;
			}

			this.messageControl1.EnableSending(GsmMode.HasFlag(GSMModeEnum.GSM_VSMS_MODE_INST_RX));
		}

		private void smsVirtSend_CheckedChanged(object sender, EventArgs e) {
			// While disconnected, ticking the box leaves GsmMode unchanged, so the next SendMode
			// on connect does not include it.
			if (comm.DeviceConnected) {
				SetMode(GSMModeEnum.GSM_VSMS_MODE_INST_TX, smsVirtSend.Checked);
			}
		}

		void SendSms(string number, VSMSType type, byte[] msgData, UInt16 len) {
			if (Main.Data.DeviceComm.Instance.DeviceConnected) {
				// The layout is [cmd][type][len, 2 bytes][len data bytes][20-byte number
				// field][zero byte], with trailing bytes zero. Example: len 5 gives a 31-byte
				// array, number at 9–28 and pack[29] = 0.
				byte[] pack = new byte[5 + len + 21];
				pack[0] = (byte)SMSCommands.MSG_DATA_RX;
				pack[1] = (byte)type;
				byte[] numberBytes = System.Text.Encoding.ASCII.GetBytes(number);
				// A number longer than 20 ASCII bytes is dropped silently, with nothing sent.
				if (numberBytes.Length > 20) return;
				BitConverter.GetBytes(len).CopyTo(pack, 2);
				msgData.CopyTo(pack, 4);
				numberBytes.CopyTo(pack, 4 + len); //Copy the number
				pack[4 + len + 20] = (byte)0; //Make sure number is null-terminated
				DeviceComm.Instance.SendData(TOPIC_GSM, pack);
			}
		}

		private void AddMessage(bool rec, byte msgType, UInt16 size, byte[] msgData, string phone) {
			var le = new Main.Data.Log.LogEntry();
			var we = new SmsData();
			le.Type = Main.Data.Log.LogType.SMS;

			if (rec) {
				le.Message = string.Format("Received from {1}: ", rec ? "Received" : "Sent", phone);
				le.Dir = Main.Data.Log.LogDir.RX;
			} else {
				le.Message = string.Format("Sent to {1}: ", rec ? "Received" : "Sent", phone);
				le.Dir = Main.Data.Log.LogDir.TX;
			}

			if (msgType == (byte)VSMSType.GSM_VSMS_TYPE_SMS) {
				int ctr;
				// Text stops at the first zero byte or at size. Example: "HI\0\0" with size 4
				// gives ctr 2 and text "HI".
				for (ctr = 0; ctr < size; ++ctr) {
					if (msgData[ctr] == 0) break;
				}
				le.SetRawData(msgData, ctr);
				we.Text = System.Text.Encoding.Default.GetString(msgData, 0, ctr);
				le.Message += "SMS: \"" + we.Text + "\"";
			} else {
				// Bit 0 of Flags marks the entry as a PDU; the whole payload is kept as raw data.
				le.Flags |= 1u;
				le.Message += string.Format("PDU: {0} bytes: [{1}]", size, BitConverter.ToString(msgData, 0, size));
				le.SetRawData(msgData);
			}
			le.Prefix = NAME;
			le.Time = DateTime.Now;
			we.Phone = phone;
			le.CustomData = we;
			// The shared logger gets the entry only while the log is enabled, but the SMS list
			// always gets it.
			if (this.logControl1.LogEnabled) {
				logger.Add(le);
			}

			this.smsLogList.Log.AddLog(le);
		}

		private void VSMSHandler(string topic, byte[] data, Object userdata) {
			using (var ms = new BinaryReader(new MemoryStream(data))) {
				// A truncated packet throws EndOfStreamException, and the catch below drops it
				// without logging.
				try {
					byte cmd = ms.ReadByte();
					switch ((SMSCommands)cmd) {
						case SMSCommands.MSG_INFO:
							UInt32 flags = ms.ReadUInt32();
							// UpdateFeatures is marshalled to the UI thread; the flags value is
							// used only in the log text.
							this.BeginInvoke(new Action(() => {
								this.UpdateFeatures();
							}));
							if (this.logControl1.LogEnabled) {
								var le = new Main.Data.Log.LogEntry();
								le.Message = string.Format("GSM VSMS Info: {0}", flags);
								le.Prefix = NAME;
								le.Time = DateTime.Now;
								logger.Add(le);
							}
							break;
						// Same layout as SendSms, except that the sender is read with
						// DeviceComm.ReadString instead of as a fixed field.
						case SMSCommands.MSG_DATA_RX:
							//[8bit type][16bit len][data][20 byte sender]
							byte msgType = ms.ReadByte();
							UInt16 size = ms.ReadUInt16();
							byte[] msgData = ms.ReadBytes(size);
							string phone = Data.DeviceComm.ReadString(ms);
							this.AddMessage(true, msgType, size, msgData, phone);
							break;
						case SMSCommands.MSG_DATA_TX:
							msgType = ms.ReadByte();
							size = ms.ReadUInt16();
							msgData = ms.ReadBytes(size);
							phone = Data.DeviceComm.ReadString(ms);
							this.AddMessage(false, msgType, size, msgData, phone);
							break;
						case SMSCommands.MSG_REPLY:
							byte status = ms.ReadByte();
							uint success = ms.ReadUInt32();
							if (this.logControl1.LogEnabled) {
								var le = new Main.Data.Log.LogEntry();
								// Only the success word is shown, with 0 as the check mark; status
								// is read but not formatted.
								le.Message = string.Format("SMS Handled: {1}", status, success == 0 ? "✔" : "❌");
								le.Prefix = NAME;
								le.Time = DateTime.Now;
								logger.Add(le);
							}
							break;
					}
				} catch (EndOfStreamException) { }
			}
		}

		private void smsVirtRec_CheckedChanged(object sender, EventArgs e) {
			if (comm.DeviceConnected) {
				SetMode(GSMModeEnum.GSM_VSMS_MODE_INST_RX, smsVirtRec.Checked);
			}
		}

		private void messageControl1_SendPacket(object sender, MessageControls.PacketData packet) {
			// The control's default number is used when the packet has none.
			var number = packet.PhoneNumber ?? this.messageControl1.DefaultPhoneNumber;
			if (packet.Binary) {
				this.SendSms(number, VSMSType.GSM_VSMS_TYPE_PDU, packet.Data, (ushort)packet.Len);
			} else {
				// For text, the length passed is one more than packet.Len; both casts truncate
				// values above 65535.
				this.SendSms(number, VSMSType.GSM_VSMS_TYPE_SMS, packet.Data, (ushort)(packet.Len + 1));
			}
		}

		private void logControl1_ShowEntry(object sender, Main.Data.Log.LogEntry le) {
			string message = string.Format("Time: {0}\nLevel: {1}\nMsg: {2}\n", le.Time.ToString(), le.Level, le.Message);
			if (le.RawData != null) message += BitConverter.ToString(le.RawData) + "\n";
			MessageBox.Show(message, "Details");
		}

		private void GsmForm_VisibleChanged(object sender, EventArgs e) {
			// The monitor bits stay on while the form is visible or the log is enabled;
			// LogEnabledChanged below applies the same rule.
			SetMode(GSMModeEnum.GSM_VSMS_MODE_MON_RX | GSMModeEnum.GSM_VSMS_MODE_MON_TX, this.Visible || this.logControl1.LogEnabled);
		}

		private void logControl1_LogEnabledChanged() {
			SetMode(GSMModeEnum.GSM_VSMS_MODE_MON_RX | GSMModeEnum.GSM_VSMS_MODE_MON_TX, this.Visible || this.logControl1.LogEnabled);
		}

		public override void SaveLayout(Data.LayoutData layout) {
			base.SaveLayout(layout);
			layout.config["log.collapsed"] = this.logCollapse.Collapsed.ToString();
			layout.config["send.collapsed"] = this.sendCollapse.Collapsed.ToString();
			layout.config["monitor.collapsed"] = this.monitorCollapse.Collapsed.ToString();
		}

		public override void LoadLayout(Data.LayoutData layout) {
			// Keys match SaveLayout. A missing or unparsable key leaves that section as it was,
			// and the states are applied before the base layout is loaded.
			if (layout.GetBool("log.collapsed", out bool b))
				this.logCollapse.Collapsed = b;
			if (layout.GetBool("send.collapsed", out b))
				this.sendCollapse.Collapsed = b;
			if (layout.GetBool("monitor.collapsed", out b))
				this.monitorCollapse.Collapsed = b;
			base.LoadLayout(layout);
		}

		private void sendCollapse_FlexibleChanged(object sender, EventArgs e) {
			// All three collapse buttons share this handler. The form fits itself to the table's
			// preferred height and can be resized only while some row is flexible.
			if (((Controls.Containers.TableCollapseButton)sender).FlexibleTable(this.tableLayoutPanel1)) {
				this.Height = tableLayoutPanel1.PreferredSize.Height;
				this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			} else {
				this.Height = tableLayoutPanel1.PreferredSize.Height;
				this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			}
		}

		private void smsLogList_ShowEntry(object sender, Data.Log.LogEntry le) {
			// A single read-only PDUForm is reused and shown modally for each entry opened.
			this.showPduForm.PDU = le;
			this.showPduForm.ShowDialog(this);
		}
	}
}
