/*
 * Drives one virtual serial port end to end. A port-create message on /D2C/VCOM makes the program
 * list a window, and the test opens it and ticks its boxes while watching the mode value it sends
 * on /VCOM/COM-7. It then feeds status, config and data messages, reads the rows and labels they
 * produce, sends hex data from the window, and finally removes and re-creates the port. The steps
 * run in a fixed order because each expected mode value assumes the boxes ticked before it.
 */
using System.Windows.Forms;
using Main;
using Main.Modules.Serial;
using Xunit;
using static InstExec.Tests.Modules;

namespace InstExec.Tests
{
    /// <summary>
    /// The serial port windows that SerComm creates from the device's /VCOM messages.
    /// </summary>
    public class SerialTests
    {
        /// <summary>
        /// Port is the topic the window sends on, and its /D2C copy feeds the window; Name is the
        /// list entry and window title made for COM-7.
        /// </summary>
        const string Port = "/VCOM/COM-7", Name = "Serial port 8 ( RS232 )";

        // PortCreate: flags RS232|RTSCTS|CTRL, status OPEN, 9600 8N1, RS232
        static byte[] Create => Msg((byte)1, "COM-7", 0x0Du, 1u, 9600u, (byte)8, (byte)0, (byte)1, false);

        [Fact]
        public void PortWindowShowsTheDevicePortAndDrivesIt()
        {
            Start();
            Device.Publish("/D2C/VCOM", Create);
            var f = Open<SerForm>(Name);
            Assert.NotNull(Device.WaitSent(Port, p => Is(p, 1, 0x08)));       // MON_STATUS while shown
            Check(f, "logEnable");
            Check(f, "showText");
            Check(f, "monCheck");
            // Ticking the three boxes turns the mode value from 0x08 into 0x0F; each later box
            // adds one more bit, giving 0x1F, 0x3F and 0x7F.
            Assert.NotNull(Device.WaitSent(Port, p => Is(p, 1, 0x0F)));

            Device.Publish("/D2C" + Port, Msg((byte)2, 0x13u));                // OPEN, HWHS, DCD
            Device.Publish("/D2C" + Port, Msg((byte)3, 19200u, (byte)8, (byte)1, (byte)1, false));
            Device.Publish("/D2C" + Port, Msg((byte)4, (ushort)2, (ushort)0, new byte[] { 0x68, 0x69 }));
            Device.Publish("/D2C" + Port, Msg((byte)5, (ushort)2, (ushort)0, new byte[] { 0, 1 }));
            // The four messages are handled asynchronously, so the test waits for the rows; on
            // timeout the failure message lists the rows it saw.
            Assert.True(Ui.WaitFor(() => Rows(f).Length >= 5), string.Join("\n", Rows(f)));
            // The config message with 19200 and parity value 1 is expected to show as 8E1 both in
            // the label and in the log row.
            Assert.Equal("19200 8E1", Text(f, "detailsLabel"));
            Assert.Equal("Flow control: RTS/CTS", Text(f, "handshakeStatus"));
            Assert.Contains(Rows(f), r => r.Contains("Status: Open, Flow control: RTS/CTS, CTS: False"));
            Assert.Contains(Rows(f), r => r.Contains("Config: 19200 8E1 RS232"));
            Assert.Contains(Rows(f), r => r.EndsWith("2 B: \"hi\""));
            Assert.Contains(Rows(f), r => r.EndsWith("2 B: [00-01]"));

            Check(f, "virtualCheck");
            Assert.NotNull(Device.WaitSent(Port, p => Is(p, 1, 0x1F)));
            Ui.Run(() =>
            {
                Find<Control>(f, "dataBox").Text = "41 42";
                Find<Button>(f, "sendButton").PerformClick();
            });
            // The text "41 42" is read as hex, so the sent data message is type 4, a two-byte
            // length of 2, 0, and then 0x41 0x42.
            Assert.Equal(new byte[] { 4, 2, 0, 0x41, 0x42 }, Device.WaitSent(Port, p => p[0] == 4));
            Check(f, "virtTx");
            Assert.NotNull(Device.WaitSent(Port, p => Is(p, 1, 0x3F)));
            Check(f, "virtCtrl");
            Assert.NotNull(Device.WaitSent(Port, p => Is(p, 1, 0x7F)));
            // The CTS box is waited for because it only becomes usable once virtCtrl is on.
            Assert.True(Ui.WaitFor(() => Find<CheckBox>(f, "cts").Enabled));
            Check(f, "cts");
            Assert.NotNull(Device.WaitSent(Port, p => Is(p, 2, 0x1B)));         // device status + CTS

            Assert.Equal(new[] { "68 69", "hi" }, ShowRow<SerPacket>(f, "\"hi\"", "hexText", "textText"));

            Device.Publish("/D2C/VCOM", Msg((byte)2, "COM-7"));
            // A type-2 message naming COM-7 removes the port's list entry and closes its window;
            // the create message brings the entry back.
            Assert.True(Ui.WaitFor(() => Entry(Name) == null));
            Assert.False(Ui.Run(() => f.Visible));                               // its window goes too
            Device.Publish("/D2C/VCOM", Create);                                 // listed again
            Assert.True(Ui.WaitFor(() => Entry(Name) != null));
        }
    }
}
