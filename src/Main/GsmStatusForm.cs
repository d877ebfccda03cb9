/*
 * Shows the cellular state reported by the shared GsmComm instance and lets the user push a
 * virtual network state back to it. Events from comm may arrive on other threads, so each handler
 * first re-posts itself to the UI thread, then refreshes the labels, the provider grid and the
 * virtual editors. While Virtual is checked, edits in those editors are sent through SendNetStatus
 * and SendSignalStatus. The updatingStatus flag keeps the copying of live values into the editors
 * from being echoed back. Monitoring is kept on while the form is visible or KeepMonitor is set,
 * and the collapsed state of the four sections is saved in the layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Main.Controls.Containers;
using Main.Data;
using Main.Modules.GSM;
using static Main.Modules.GSM.GsmComm;

namespace Main
{
    public partial class GsmStatusForm : BaseForm
    {

        Data.Log logger;
		Modules.GSM.GsmComm comm;
		AutoResetEvent sendUpdateEvent = new AutoResetEvent(false);
		/// <summary>
		/// Bound to providerGrid, so the Clear and Add calls in UpdateProviders refresh the rows;
		/// the columns read PLMN, Name, StateStr and ActStr from each provider.
		/// </summary>
		BindingList<GsmComm.GsmProvider> providerList = new BindingList<GsmProvider>();

		/// <summary>
		/// Combo item whose Name is displayed and whose Ord is the byte enum value used as
		/// ValueMember, so SelectedValue can be set straight from a cast enum.
		/// </summary>
		class ComboData
		{
			public string Name { get; private set; }
			public byte Ord { get; private set; }

			public ComboData(byte ord, string name)
			{
				this.Ord = ord;
				this.Name = name;
			}

			public override string ToString()
			{
				return Name;
			}
		}

		/// <summary>
		/// NetworkTypes gets every GSMNetType except NONE; StatusTypes gets the five fixed statuses
		/// listed in the constructor.
		/// </summary>
		List<ComboData> NetworkTypes = new List<ComboData>();
		List<ComboData> StatusTypes = new List<ComboData>();

		public GsmStatusForm()
        {
            InitializeComponent();

			RestoreLayoutSize = false;

            comm = Modules.GSM.GsmComm.Instance;

            comm.ConnectedChanged += Comm_ConnectedChanged;
			comm.DeviceConnectedChanged += Comm_DeviceConnectedChanged;
			comm.StatusUpdated += UpdateStatus;
			comm.ProvidersUpdated += UpdateProviders;
			comm.VoiceUpdated += UpdateVoice;
			comm.FeaturesUpdated += UpdateFeatures;
			

            logger = Data.Log.Instance;

            // Entries logged under comm.NAME go to this form's log view.
            logger.AddLogHandler(comm.NAME, logControl1.Log);

            // The log section starts collapsed; LoadLayout can override this from saved layout.
            logCollapse.Collapsed = true;

			// Providers
			providerGrid.AutoGenerateColumns = false;
			providerGrid.DataSource = providerList;

			// NONE is left out so the virtual editor can never select it.
			foreach (Modules.GSM.GsmComm.GSMNetType gnetType in Enum.GetValues(typeof(Modules.GSM.GsmComm.GSMNetType)))
			{
				if (gnetType == GSMNetType.GSM_NETWORK_TYPE_NONE)
					continue;

				ComboData c = new ComboData((byte)gnetType, Modules.GSM.GsmComm.GetNetTypeString(gnetType));
				NetworkTypes.Add(c);
			}

			netTypeVal.DataSource = NetworkTypes;

			foreach (Modules.GSM.GsmComm.GsmStatus s in new Modules.GSM.GsmComm.GsmStatus[] {
					GsmStatus.GSM_NETWORK_STATUS_OFF,
					GsmStatus.GSM_NETWORK_STATUS_HOME,
					GsmStatus.GSM_NETWORK_STATUS_ROAMING,
					GsmStatus.GSM_NETWORK_STATUS_SEARCH,
					GsmStatus.GSM_NETWORK_STATUS_DENIED,
				}
			)
			{

				if (s == Modules.GSM.GsmComm.GsmStatus.GSM_NETWORK_STATUS_UNKNOWN)
					continue;
				ComboData c = new ComboData((byte)s, Modules.GSM.GsmComm.GsmStatusStr(s));
				StatusTypes.Add(c);
			}

			statusVal.DataSource = StatusTypes;

		}

		/// <summary>
		/// BeginInvoke re-posts without blocking the caller. A caller-ID event only fills the phone
		/// box (a null phone leaves it as is) and does not change the status label; hangup and
		/// no-carrier clear the phone before the label is updated.
		/// </summary>
		private void UpdateVoice(Modules.GSM.GsmComm.VoiceEvent ve, byte value, string phone)
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new Modules.GSM.GsmComm.VoideUpdatehandler(UpdateVoice), ve, value, phone);
				return;
			}

			if(ve == Modules.GSM.GsmComm.VoiceEvent.GSM_VOICE_EVENT_CALLERID)
			{
				if (phone != null)
					voicePhone.Text = phone;
				return;
			}

			if(ve == VoiceEvent.GSM_VOICE_EVENT_HANGUP || ve == VoiceEvent.GSM_VOICE_EVENT_NOCARRIER)
			{
				voicePhone.Text = "";
			}

			// Invoke must have happened
			lblVoiceStatus.Text = Modules.GSM.GsmComm.GetVoiceStatus(ve, value);
		}

		private void UpdateProviders()
		{
			if (InvokeRequired)
			{
				// Invoke blocks the calling thread until the grid has been refilled.
				this.Invoke(new Action(UpdateProviders));
				return;
			}

			var p = comm.Providers;

			// A null list leaves the previous rows in place.
			if (p == null)
				return;

			providerList.Clear();

			foreach (var e in p)
			{
				providerList.Add(e);
			}
		}

		public override void Shutdown()
		{
			base.Shutdown();
			sendUpdateEvent.Set();
		}
		#region Properties

		public override bool FormEnabled
		{
			get => base.FormEnabled;
			set
			{
				base.FormEnabled = value;
			}
		}
		#endregion

		#region Update

		private void Comm_ConnectedChanged(object sender, EventArgs e)
		{
			if (this.Disposing || this.IsDisposed)
			{
				return;
			}
			UpdateConnected();
		}

		private void Comm_DeviceConnectedChanged(object sender, EventArgs e)
		{
			if(!FormRunning)
			{
				return;
			}
			UpdateConnected();
		}

		/// <summary>
		/// With the device connected, the form is enabled, monitor modes are re-sent and all fields
		/// are refreshed. Otherwise a no-carrier event is faked so the caller box is cleared and
		/// the call label updated.
		/// </summary>
		private void UpdateConnected()
		{
			if (!FormRunning)
				return;

			if (Data.DeviceComm.Instance.DeviceConnected)
			{
				SetEnabled(true);
				updateMon();

				UpdateStatus();
			}
			else
			{
				UpdateVoice(VoiceEvent.GSM_VOICE_EVENT_NOCARRIER, 0, "");
			}
		}

		private string GetNetType()
		{
			return Modules.GSM.GsmComm.GetNetTypeString(comm.NetworkType);
		}

		/// <summary>
		/// Converts the editor's network type to the access technology sent to comm, e.g. 3G
		/// becomes UTRAN; NONE and any other value give UNKNOWN.
		/// </summary>
		private GsmProviderAct MapNetToAct(GSMNetType net)
		{
			switch (net)
			{
				case GSMNetType.GSM_NETWORK_TYPE_NONE: // don't know
					return GsmProviderAct.GSM_PROVIDER_ACT_UNKNOWN;
				case GSMNetType.GSM_NETWORK_TYPE_2G:
					return GsmProviderAct.GSM_PROVIDER_ACT_GSM;
				case GSMNetType.GSM_NETWORK_TYPE_3G:
					return GsmProviderAct.GSM_PROVIDER_ACT_UTRAN;
				case GSMNetType.GSM_NETWORK_TYPE_4G:
					return GsmProviderAct.GSM_PROVIDER_ACT_EUTRAN;

				default:
					return GsmProviderAct.GSM_PROVIDER_ACT_UNKNOWN;
			}
		}

		protected override void LogEnableUpdate()
		{
			logControl1.LogEnabled = LogEnabled;
		}

		protected override void VirtualEnabledUpdate()
		{
			virtCheck.Checked = VirtualEnabled;
		}

		private void UpdateStatus()
		{

			if(this.InvokeRequired)
			{
				this.BeginInvoke(new Action(UpdateStatus));
				return;
			}

			lblPower.Text = comm.GetPowerState();
			lblSim.Text = comm.GetSimMode();
			lblSimStatus.Text = comm.SimStatus == 0 ? "Missing" : "Present";

			if (comm.AntennaStatus != 0)
			{
				// Maps dBm to a rough percentage: for -51, 113 - 51 = 62 and 62 * 1.623 = 100.6,
				// floored to 100; for -113 the result is 0.
				double sir = Math.Floor(((113 - -comm.AntennaStatus) * 1.623));

				lblAnt.Text = comm.AntennaStatus.ToString() + " dBm (" + sir.ToString() + " %)";
			}
			else
			{
				lblAnt.Text = "";
			}

			lblNetStatus.Text = GetNetType();
			string netText = Modules.GSM.GsmComm.GsmStatusStr(comm.Status);
			if((comm.NetFlags & GsmComm.GsmNetFlags.GSM_NETWORK_FLAGS_VIRTUAL) != 0)
			{
				netText += " (Virtual)";
			}

			lblStatus.Text = netText;
			lblAct.Text = Modules.GSM.GsmComm.GsmProviderActStr(comm.Act);
			// Shows decimal and hex, e.g. 4660 becomes "4660 (0x1234)".
			lblLac.Text = string.Format("{0} (0x{0:X})", comm.LAC);
			lblCell.Text = string.Format("{0} (0x{0:X})", comm.CellId);

			string plmnS = string.Format("{0}", comm.Plmn);
			// Splits the first three digits as MCC and the rest as MNC, e.g. 26201 gives MCC 262
			// and MNC 01; fewer than five digits shows "-".
			if (plmnS.Length >= 5)
			{
				lblPlmn.Text = plmnS + " (MCC: " + plmnS.Substring(0, 3) + ", MNC: " + plmnS.Substring(3) + ")";
			}
			else
				lblPlmn.Text = "-";

			// Live values are copied into the editors only while not in virtual mode, so user
			// edits are not overwritten. updatingStatus stops the ValueChanged handlers from
			// sending these values back.
			if (!virtCheck.Checked)
			{
				updatingStatus = true;
				try
				{
					// A value outside the editor's range leaves the old value shown.
					lacVal.Value = comm.LAC;
				}
				catch(ArgumentOutOfRangeException)
				{ }
				try
				{
					cellVal.Value = comm.CellId;
				}
				catch(ArgumentOutOfRangeException)
				{ }
				plmnVal.Value = comm.Plmn;

				netTypeVal.SelectedValue = (byte)comm.NetworkType;
				statusVal.SelectedValue = (byte)comm.Status;

				// Zero means no reading, shown as the editor minimum of -113.
				if (comm.AntennaStatus == 0)
				{
					sigVal.Value = -113;
				}
				else
				{
					try
					{
						sigVal.Value = comm.AntennaStatus;
					}
					catch (ArgumentOutOfRangeException)
					{ }
				}

				updatingStatus = false;
			}

			UpdateMode();

			// With power off the module indicator is cleared whatever the network status.
			if (comm.PowerState == 0)
			{
				ModuleStatus = ModuleStatusEnum.None;
				return;
			}

			switch (comm.Status)
			{
				case GsmStatus.GSM_NETWORK_STATUS_HOME:
					ModuleStatus = ModuleStatusEnum.Green;
					break;

				case GsmStatus.GSM_NETWORK_STATUS_ROAMING:
					ModuleStatus = ModuleStatusEnum.Blue;
					break;

				case GsmStatus.GSM_NETWORK_STATUS_SEARCH:
					ModuleStatus = ModuleStatusEnum.Yellow;
					break;

				case GsmStatus.GSM_NETWORK_STATUS_DENIED:
					ModuleStatus = ModuleStatusEnum.Red;
					break;

				case GsmStatus.GSM_NETWORK_STATUS_OFF:
					ModuleStatus = ModuleStatusEnum.Yellow;
					break;

				default:
					ModuleStatus = ModuleStatusEnum.Yellow;
					break;
			}
		}

		/// <summary>
		/// The SIM card row is shown only when comm reports the multi-SIM flag.
		/// </summary>
		private void UpdateFeatures()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(UpdateFeatures));
				return;
			}

			if(comm.Flags.HasFlag(GsmComm.GSMFlags.GSM_FLAG_MULTI_SIM))
			{
				lblSim.Visible = true;
				simCardLbl.Visible = true;
				return;
			}

			lblSim.Visible = false;
			simCardLbl.Visible = false;
		}


		#endregion
		#region Events

		private void logControl1_ShowEntry(object sender, Data.Log.LogEntry le)
		{
			string msg = string.Format("Time: {0}\nLevel: {1}\nMsg: {2}\n", le.Time.ToString(), le.Level, le.Message);

			if (le.RawData != null)
			{
				// BitConverter renders the bytes as hyphen-separated hex pairs, e.g. "01-A2".
				msg += BitConverter.ToString(le.RawData) + "\n";
			}

			MessageBox.Show(msg, "Details");
		}

		#endregion

		void updateMon()
		{
			// The same flag drives both GSM and voice monitoring: on while the form is visible or
			// KeepMonitor is set.
			comm.SetGsmMode(GsmComm.GSMMode.GSM_MODE_MON, Visible | KeepMonitor);
			comm.SetVoiceMode(GsmComm.GsmVoiceMode.GSM_MODE_MON, Visible | KeepMonitor);
		}

		private void GsmStatusForm_VisibleChanged(object sender, EventArgs e)
		{
			updateMon();
		}

		protected override void MonitorUpdate()
		{
			updateMon();
		}

		private void logControl1_LogEnabledChanged()
		{
			comm.LogEnabled = logControl1.LogEnabled;
		}

		bool updatingStatus = false;

		/// <summary>
		/// Switches comm in or out of the virtual mode and then sends the current editor values at
		/// once, so the device gets a full status and signal right after the switch, in either
		/// direction.
		/// </summary>
		private void virtCheck_CheckedChanged(object sender, EventArgs e)
		{
			comm.SetGsmMode(GsmComm.GSMMode.GSM_MODE_INST, virtCheck.Checked);
			VirtualEnabled = virtCheck.Checked;

			UpdateMode();
			SendStatus();
			SendSignal();
		}

		/// <summary>
		/// The editors are enabled only in virtual mode.
		/// </summary>
		void UpdateMode()
		{
			bool virt = VirtualEnabled;
			lacVal.Enabled = virt;
			lacHex.Enabled = virt;
			cellVal.Enabled = virt;
			cellHex.Enabled = virt;
			plmnVal.Enabled = virt;
			netTypeVal.Enabled = virt;
			statusVal.Enabled = virt;
			sigVal.Enabled = virt;
		}

		private void SendStatus()
		{
			// The decimal editor values are cast to uint; lacVal and cellVal allow up to
			// uint.MaxValue and plmnVal up to 999999.
			uint lac = (uint)lacVal.Value;
			uint cell = (uint)cellVal.Value;
			uint plmn = (uint)plmnVal.Value;

			// With nothing selected, act and status are sent as zero.
			byte act = 0;

			if (netTypeVal.SelectedItem != null)
			{
				ComboData cm = (ComboData)netTypeVal.SelectedItem;
				act = (byte)MapNetToAct((GSMNetType)cm.Ord); 
			}

			byte status = 0;
			if(statusVal.SelectedItem != null)
			{
				status = ((ComboData)statusVal.SelectedItem).Ord;
			}

			comm.SendNetStatus(lac, cell, plmn, act, status);
		}

		void SendSignal()
		{
			int sig = (int)sigVal.Value;
			comm.SendSignalStatus(sig);
		}

		/// <summary>
		/// Each change sets the flag; one background task sleeps in 100 ms steps until a step
		/// passes with no new change, then sends once on the UI thread. Holding a spinner for a
		/// second therefore gives a single send roughly 100 to 200 ms after the last change.
		/// </summary>
		volatile bool status_throttle = false;
		Task waitForStatusupdate = null;
		void ThrottleSendStatus()
		{
			status_throttle = true;
			if (waitForStatusupdate == null || waitForStatusupdate.IsCanceled || waitForStatusupdate.IsCompleted || waitForStatusupdate.IsFaulted)
			{
				waitForStatusupdate = Task.Run(() =>
				{
					while (status_throttle)
					{
						status_throttle = false;
						System.Threading.Thread.Sleep(100);
					}
					this.Invoke(new Action(SendStatus));
				});
			}
		}

		/// <summary>
		/// SelectionChangeCommitted fires only on a user choice, so setting SelectedValue in
		/// UpdateStatus does not send anything.
		/// </summary>
		private void actVal_SelectionChangeCommitted(object sender, EventArgs e)
		{
			SendStatus();
		}

		private void statusVal_SelectionChangeCommitted(object sender, EventArgs e)
		{
			SendStatus();
		}

		private void plmnVal_ValueChanged(object sender, EventArgs e)
		{
			if (updatingStatus)
				return;
			ThrottleSendStatus();
		}

		private void cellVal_ValueChanged(object sender, EventArgs e)
		{
			if (updatingStatus)
				return;
			ThrottleSendStatus();
		}

		private void lacVal_ValueChanged(object sender, EventArgs e)
		{
			if (updatingStatus)
				return;
			ThrottleSendStatus();
		}

		/// <summary>
		/// Signal changes are sent at once, without the throttle.
		/// </summary>
		private void sigVal_ValueChanged(object sender, EventArgs e)
		{
			if (updatingStatus)
				return;
			SendSignal();

		}

		private void GsmStatusForm_Resize(object sender, EventArgs e)
		{
		}

		private void lacHex_CheckedChanged(object sender, EventArgs e)
		{
			// Only the display base changes; the stored value stays the same.
			lacVal.Hexadecimal = lacHex.Checked;
		}

		private void cellHex_CheckedChanged(object sender, EventArgs e)
		{
			cellVal.Hexadecimal = cellHex.Checked;
		}

		public override void SaveLayout(LayoutData layout)
		{
			base.SaveLayout(layout);

			// Stored as the bool's string form, e.g. "True", and read back with GetBool in
			// LoadLayout.
			layout.config["status.collapsed"] = statusCollapse.Collapsed.ToString();
			layout.config["providers.collapsed"] = providerCollapse.Collapsed.ToString();
			layout.config["virtual.collapsed"] = virtualCollapse.Collapsed.ToString();
			layout.config["log.collapsed"] = logCollapse.Collapsed.ToString();

			logControl1.SaveLayout(layout);
		}

		public override void LoadLayout(LayoutData layout)
		{
			bool tmpBool;

			// A missing key leaves that section's current collapsed state.
			if (layout.GetBool("log.collapsed", out tmpBool))
			{
				logCollapse.Collapsed = tmpBool;
			}

			if (layout.GetBool("virtual.collapsed", out tmpBool))
			{
				virtualCollapse.Collapsed = tmpBool;
			}

			if (layout.GetBool("providers.collapsed", out tmpBool))
			{
				providerCollapse.Collapsed = tmpBool;
			}

			if (layout.GetBool("status.collapsed", out tmpBool))
			{
				statusCollapse.Collapsed = tmpBool;
			}

			logControl1.LoadLayout(layout);

			base.LoadLayout(layout); // Last
		}

		/// <summary>
		/// Shared by all four collapse buttons; the sender tells which section changed.
		/// </summary>
		private void statusCollapse_FlexibleChanged(object sender, EventArgs e)
		{
			TableCollapseButton collapse = (TableCollapseButton)sender;
			collapse.UpdateFormHeight(this, layoutTable, e);
		}

		private void voicePhone_MouseClick(object sender, MouseEventArgs e)
		{
			// Writes each status control and its preferred width to the console.
			foreach(var con in statusTable.Controls)
			{
				Console.WriteLine("{0}: {1}", con, ((Control)con).PreferredSize.Width);
			}
		}

		private void providerGrid_EnabledChanged(object sender, EventArgs e)
		{
			Utils.DataGridViewUpdateEnabled(providerGrid);
		}

		/// <summary>
		/// Hooked to the numeric editors so Enter is consumed there and goes no further.
		/// </summary>
		private void SilenceEnter_KeyDown(object sender, KeyEventArgs e)
		{

			if (e.KeyCode == Keys.Return)
            {
				e.Handled = e.SuppressKeyPress = true; // Swallow
            }
		}
	}
}
