/*
 * Plays the device's side of the /NET messages and checks the interface windows that NetComm opens
 * from them. Each test calls Start for the main window, publishes messages on /D2C/NET or on an
 * interface's own topic, and opens the window through the module list entry. It then checks the
 * texts, LED and scan grid the messages fill in, that the entry leaves when the interface is
 * removed, and the payloads sent back on /NET/<name> when boxes are ticked.
 */
using System.Linq;
using System.Windows.Forms;
using Main;
using Xunit;
using static InstExec.Tests.Modules;

namespace InstExec.Tests
{
    /// <summary>
    /// The network interface windows that NetComm creates from the device's /NET messages.
    /// </summary>
    public class NetworkTests
    {
        /// <summary>
        /// Written in byte order into the data message and expected back as dotted text.
        /// </summary>
        static readonly byte[] Ip1 = { 192, 168, 7, 10 }, Mask = { 255, 255, 255, 0 }, Gw = { 192, 168, 7, 1 };

        [Fact]
        public void InterfaceEntryShowsItsStatusAndScanAndLeavesOnRemove()
        {
            Start();
            // The name WLAN-AP is also the suffix of the interface's own topic, and the entry
            // appears as Access Point.
            Device.Publish("/D2C/NET", Msg((byte)1, (byte)1, "WLAN-AP"));
            // features: onboard, NAT gateway, DHCP server, MAC, SSID
            Device.Publish("/D2C/NET", Msg((byte)3, (byte)1, "WLAN-AP", (byte)1, 0x1D01u));
            var f = Open<NetForm>("Access Point");

            // data: open, link, address; MAC; NAT gateway; DHCP server .100-.200; static IP; SSID
            Device.Publish("/D2C/NET/WLAN-AP", Msg((byte)3, 0u, 0x0Du, 0u, new byte[] { 0, 1, 2, 3, 4, 5 }, false, true,
                true, (byte)1, (ushort)60, new byte[] { 192, 168, 7, 100 }, new byte[] { 192, 168, 7, 200 }, new byte[16],
                (ushort)0, Ip1, Mask, Gw, new byte[4], Gw, new byte[4], "home"));
            // Messages are handled asynchronously, so the first field is polled and the rest are
            // read once it has arrived.
            Assert.True(Ui.WaitFor(() => Text(f, "ipText") == "192.168.7.10"));
            Assert.Equal("255.255.255.0", Text(f, "subnetText"));
            Assert.Equal("192.168.7.1", Text(f, "gatewayText"));
            Assert.Equal("Static", Text(f, "dhcpText"));
            Assert.Equal("00-01-02-03-04-05", Text(f, "macText"));
            Assert.Equal("home", Text(f, "ssidText"));
            Assert.Equal("Gateway", Text(f, "natText"));
            Assert.Equal("192.168.7.100 - 192.168.7.200", Text(f, "dhcpServerText"));
            Assert.True(Ui.Run(() => Find<ControlLibrary.LedWithLabel>(f, "link").LedOn));

            Device.Publish("/D2C/NET/WLAN-AP", Msg((byte)4, (byte)2,
                new byte[] { 1, 1, 1, 1, 1, 1 }, 2437u, -40, "first",
                new byte[] { 2, 2, 2, 2, 2, 2 }, 5180u, -70, "second"));
            // Row 0 shows the first network, with 2437 turned into 2.437 GHz (Ch 6) and -40 into
            // -40 dB.
            Assert.True(Ui.WaitFor(() => Ui.Run(() => Find<DataGridView>(f, "wlanGrid").Rows.Count) == 2));
            Assert.Equal(new object[] { "first", "01-01-01-01-01-01", "2.437 GHz (Ch 6)", "-40 dB" },
                Ui.Run(() => Find<DataGridView>(f, "wlanGrid").Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()));

            // Entry returns null once the list no longer holds the name.
            Device.Publish("/D2C/NET", Msg((byte)2, "WLAN-AP"));
            Assert.True(Ui.WaitFor(() => Entry("Access Point") == null));
        }

        [Fact]
        public void MonitorVirtualAndDisconnectAreSentToTheDevice()
        {
            Start();
            Device.Publish("/D2C/NET", Msg((byte)3, (byte)1, "LAN7", (byte)1, 0x1u));
            var f = Open<NetForm>("LAN 7");
            Check(f, "monCheck");
            // Is expects a five-byte payload: the command byte followed by a uint. Ticking the
            // monitor box gives command 2 with 1, and ticking the virtual box as well gives 2 with
            // 3.
            Assert.NotNull(Device.WaitSent("/NET/LAN7", p => Is(p, 2, 1)));
            Check(f, "virtCheck");
            Assert.NotNull(Device.WaitSent("/NET/LAN7", p => Is(p, 2, 3)));
            Check(f, "disconnectCheck");
            Assert.Equal(new byte[] { 5, 1 }, Device.WaitSent("/NET/LAN7", p => p[0] == 5));
        }
    }
}
