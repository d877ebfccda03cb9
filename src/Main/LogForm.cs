/*
 * Shows device log messages. It subscribes to the shared DeviceComm instance, decodes each
 * received message and adds the result to the shared Log, whose main handler is the log control.
 * Connection events enable the form once the link or the device is connected. Saving and loading
 * the layout is passed on to the log control.
 */
using Main.Data;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using static Main.Data.Log;

namespace Main
{
	public partial class LogForm : Controls.Containers.BaseForm
	{
		private readonly DeviceComm comm;
		private readonly AutoResetEvent sendUpdateEvent = new AutoResetEvent(false);

		Log logger;



		public LogForm()
		{
			InitializeComponent();

			comm = DeviceComm.Instance;
			comm.ConnectedChanged += ConnectionChanged;
			comm.DeviceConnectedChanged += DeviceConnectionChanged;
			comm.MessageReceived += LogMessageReceived;


			logger = Log.Instance;
			logger.SetMainLogHandler(logControl1.Log);
		}

		public override void Shutdown()
		{
			base.Shutdown();

			sendUpdateEvent.Set();
		}


		private void LogMessageReceived(byte[] data)
		{
			using (var reader = new BinaryReader(new MemoryStream(data)))
			{
				// The first byte selects the message kind; only kind 0x00, a log entry, is
				// handled, and any other kind is ignored.
				var type = reader.ReadByte();
				switch (type)
				{
					//Log message
					case 0x00:
						{
							var entry = new LogEntry();

							// A log entry is laid out as a level byte followed by the prefix and
							// message strings read with DeviceComm.ReadString, in that order.
							var level = reader.ReadByte();
							var prefix = DeviceComm.ReadString(reader);
							var message = DeviceComm.ReadString(reader);

							entry.Prefix = prefix;
							entry.Message = message;
							entry.Level = level;
							// The time is the local time of receipt, not a time sent by the
							// device.
							entry.Time = DateTime.Now;

							logger.Add(entry);
						}
						break;
				}
				reader.Close();
			}
		}

		private void ConnectionChanged(object sender, System.EventArgs e)
		{
			if (IsDisposed == true)
				return;

			UpdateConnected();

			if (comm.Connected)
				SetEnabled(true);
		}
		private void DeviceConnectionChanged(object sender, System.EventArgs e)
		{
			if (IsDisposed == true)
				return;

			UpdateConnected();
		}

		private void UpdateConnected()
		{
			if (IsDisposed == true)
				return;

			if (DeviceComm.Instance.DeviceConnected)
				SetEnabled(true);
		}



		private void LogForm_Load(object sender, EventArgs e)
		{

		}

		private void LogForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		}




		#region Layout

		protected override void LogEnableUpdate()
		{
			logControl1.LogEnabled = LogEnabled;
		}

		public override void SaveLayout(LayoutData layout)
		{
			base.SaveLayout(layout);

			logControl1.SaveLayout(layout);
		}
		public override void LoadLayout(LayoutData layout)
		{
			logControl1.LoadLayout(layout);

			base.LoadLayout(layout);
		}
		#endregion
	}
}
