/*
 * Checks a CAN port window of the main program end to end against the test device. A port list on
 * /D2C/CAN makes CAN7 and CAN8 available. Baud, status and frame messages on each port's own topic
 * must reach its labels, LED and log. The CAN7 checkboxes and send button must publish the
 * expected /CAN/CAN7 payloads.
 */
using System.Windows.Forms;
using ControlLibrary;
using Main;
using Main.Modules.CAN;
using Xunit;
using static InstExec.Tests.Modules;

namespace InstExec.Tests
{
    /// <summary>
    /// The CAN port windows that CanComm creates from the device's /CAN messages.
    /// </summary>
    public class CanTests
    {
        [Fact]
        public void PortWindowShowsTheBusAndDrivesIt()
        {
            // The device link and main window must exist before the port list is published, or the
            // list would not be received.
            Start();
            // list with flags: CAN7 present, termination on, write enabled; CAN8 present
            Device.Publish("/D2C/CAN", Msg((byte)3, (byte)2, "CAN7", 0x111u, "CAN8", 1u));
            var f = Open<CanForm>("CAN7");
            // The type 6 value grows as checkboxes are ticked: 0x04 when shown, 0x07 with logging
            // and monitoring, 0x17 with virtRx, 0x37 with virtTx.
            Assert.NotNull(Device.WaitSent("/CAN/CAN7", p => Is(p, 6, 0x04)));  // MON_STATUS while shown
            Check(f, "logEnable");
            Check(f, "monCheck");
            Assert.NotNull(Device.WaitSent("/CAN/CAN7", p => Is(p, 6, 0x07)));

            Device.Publish("/D2C/CAN/CAN7", Msg((byte)3, (byte)0, 250000u));
            Device.Publish("/D2C/CAN/CAN7", Msg((byte)2, 0x09u));               // open, bus off
            // extended id 0x123, 3 data bytes
            Device.Publish("/D2C/CAN/CAN7", Msg((byte)4, (byte)11, (ushort)0, 0x80000123u, (byte)3, new byte[] { 0, 0, 0, 1, 2, 3 }));
            Device.Publish("/D2C/CAN/CAN7", Msg((byte)5, (byte)8, (ushort)0, 0x7FFu, new byte[] { 0, 0, 0, 0 }));
            // Waits for at least one log row per published message; on failure the rows seen so
            // far are printed.
            Assert.True(Ui.WaitFor(() => Rows(f).Length >= 4), string.Join("\n", Rows(f)));
            Assert.Equal("250 kbps", Text(f, "detailsLabel"));
            Assert.True(Ui.Run(() => Find<LedWithLabel>(f, "ledBusOff").LedOn));
            Assert.Contains(Rows(f), r => r.Contains("Status: Open, Bus error"));
            Assert.Contains(Rows(f), r => r.Contains("Baud: 250000"));
            Device.Publish("/D2C/CAN/CAN8", Msg((byte)2, 0x01u));                // the other port keeps its own baud
            var other = Open<CanForm>("CAN8");
            // CAN8 received a status but no baud, so it shows 0 bps while CAN7 shows 250 kbps.
            Assert.True(Ui.WaitFor(() => Text(other, "detailsLabel") == "0 bps"));

            Check(f, "virtRx");
            Assert.NotNull(Device.WaitSent("/CAN/CAN7", p => Is(p, 6, 0x17)));
            Ui.Run(() =>
            {
                Find<NumericUpDown>(f, "idBox").Value = 0x1AB;
                Find<CheckBox>(f, "extCheck").Checked = true;
                Find<Control>(f, "dataBox").Text = "41 42";
                Find<Button>(f, "sendButton").PerformClick();
            });
            // Id 0x1AB with extCheck ticked goes out as the little-endian word 0x800001AB, the
            // same top bit as the received extended id 0x80000123. The length 2 and three zero
            // bytes follow, then the bytes 0x41 and 0x42 parsed from the text "41 42".
            Assert.Equal(new byte[] { 4, 10, 0xAB, 0x01, 0, 0x80, 2, 0, 0, 0, 0x41, 0x42 }, Device.WaitSent("/CAN/CAN7", p => p[0] == 4));
            Check(f, "virtTx");
            Assert.NotNull(Device.WaitSent("/CAN/CAN7", p => Is(p, 6, 0x37)));
            Check(f, "chkBusOff");
            Assert.NotNull(Device.WaitSent("/CAN/CAN7", p => Is(p, 2, 0x08)));
            Check(f, "noRsp");
            // The type 2 flags accumulate, going from 0x08 to 0x18 when noRsp is added.
            Assert.NotNull(Device.WaitSent("/CAN/CAN7", p => Is(p, 2, 0x18)));

            // The received frame's id shows without its top bit, as 00000123, and of its six data
            // bytes only the last three, the length sent, are shown.
            Assert.Equal(new[] { "XTD ID", "00000123", "01-02-03" }, ShowRow<CanPacketView>(f, "RX:", "idLabel", "idText", "dataText"));
        }
    }
}
