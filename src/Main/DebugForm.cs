/*
 * Sends raw data to the device in two ways: hex typed into a text box under a typed topic, or
 * packets composed in the message control under its phone number field. Both paths prefix the
 * topic with a slash and call DeviceComm.SendData. The form enables itself when a device connects.
 */
using Main.Controls;
using Main.Data;
using MessageControls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Main
{
	public partial class DebugForm : Controls.Containers.BaseForm
	{
		public DebugForm()
			: base()
		{
			InitializeComponent();

			DeviceComm.Instance.DeviceConnectedChanged += DeviceConnectedChanged;
		}


		private void DeviceConnectedChanged(object sender, System.EventArgs e)
		{
			if (IsDisposed == true)
				return;

			if (DeviceComm.Instance.DeviceConnected)
				SetEnabled(true);
		}

		bool isHex(char c)
		{
			return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
		}

		/// <summary>
		/// Skips characters one at a time until two hex digits follow each other and converts each
		/// such pair. For example, "0A 1F" gives 0x0A, skips the space, then gives 0x1F. A lone
		/// digit, also a trailing one, is dropped.
		/// </summary>
		public byte[] HexStringToByteArray(string hex)
		{
			List<byte> bytes = new List<byte>();
			int i = 0;
			while (i + 1 < hex.Length)
			{
				if (!isHex(hex[i]) || !isHex(hex[i + 1]))
				{
					i++;
					continue;
				}
				byte b = Convert.ToByte(hex.Substring(i, 2), 16);
				bytes.Add(b);
				i += 2;
			}
			return bytes.ToArray();
		}

		private void sendButton_Click(object sender, EventArgs e)
		{
			var data = HexStringToByteArray(valueText.Text);
			DeviceComm.Instance.SendData("/" + topicText.Text, data);
		}

		public override void Shutdown()
		{
			base.Shutdown();

			messageControl1.AutoSenderEnabled = false;
		}

		private void DebugForm_EnabledChanged(object sender, EventArgs e)
		{
			// Automatic sending follows the form's Enabled state, so it runs only while the form
			// is enabled.
			messageControl1.AutoSenderEnabled = Enabled;
			messageControl1.EnableSending(Enabled);
		}

		private void messageControl1_SendPacket(object sender, PacketData packet)
		{
			DeviceComm.Instance.SendData("/" + packet.PhoneNumber, packet.Data);
		}
	}
}
