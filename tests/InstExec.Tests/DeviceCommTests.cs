/*
 * Exercises the shared DeviceComm.Instance against the in-process test device. Each test either
 * publishes as the device and watches what DeviceComm delivers to registered modules and events,
 * or calls DeviceComm and reads what arrives on the C2D topics. The constructor calls Device.Start
 * for every test, but only the first call builds the link. Handlers registered by a test are
 * removed in finally blocks, because the instance and its registrations outlive each test. One
 * test uses a separate DeviceComm against a local listener that drops every connection, so it can
 * time the retries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Main.Data;
using Main.Properties;
using MQTTnet.Client;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Exceptions;
using Xunit;

namespace InstExec.Tests
{
    public class DeviceCommTests
    {
        /// <summary>
        /// Every test except the retry test shares this one instance, so any state a test changes,
        /// such as a disconnect, has to be back in place when it ends.
        /// </summary>
        static DeviceComm Comm => DeviceComm.Instance;

        public DeviceCommTests()
        {
            Device.Start();
        }

        static bool WaitFor(Func<bool> cond, int ms = 5000) => Ui.WaitFor(cond, ms);

        [Fact]
        public void StatusAnswerToAttachMakesTheDeviceConnected()
        {
            // Device.Start has started the broker through Broker.Start and called Connect(serial);
            // the test device answered the attach with its status.
            Assert.True(Comm.Connected);
            Assert.True(Comm.DeviceConnected);
            Assert.Equal(Device.Serial, Comm.Serial);
        }

        [Fact]
        public void InfoHandsEachListedModuleItsPayload()
        {
            var got = new List<string>();
            var updating = new List<bool>();
            Action<bool> onUpdating = u => { lock (updating) updating.Add(u); };
            // Registers /TESTMOD with user data "ud"; each handler call records the topic, the
            // payload bytes and the user value it was given.
            Comm.RegisterModule("/TESTMOD", (topic, payload, user) => { lock (got) got.Add(topic + " " + BitConverter.ToString(payload) + " " + user); }, "ud");
            Comm.UpdatingModules += onUpdating;
            try
            {
                // status 1, two modules: "OTHER" (not registered) and "TESTMOD" with 3 bytes
                var info = new byte[] { 1, 2 }
                    .Concat(Encoding.ASCII.GetBytes("OTHER\0")).Concat(new byte[] { 1, 9 })
                    .Concat(Encoding.ASCII.GetBytes("TESTMOD\0")).Concat(new byte[] { 3, 0xA1, 0xB2, 0xC3 }).ToArray();
                Device.Publish("/info", info);
                // One info message raises UpdatingModules with true and then false, so two calls
                // mean the whole message has been handled.
                Assert.True(WaitFor(() => { lock (updating) return updating.Count == 2; }));
                // Only the registered module gets a call: OTHER is passed over using its length
                // byte, and TESTMOD receives exactly its three bytes.
                Assert.Equal(new[] { "/TESTMOD A1-B2-C3 ud" }, got);
                Assert.Equal(new[] { true, false }, updating);

                // An empty info (payload byte[0], never null) and a cut one still end the update.
                Device.Publish("/info", new byte[0]);
                // Claims one module but holds only "X" without its terminator, so parsing runs out
                // of bytes. The expected sequence true, false, false, true, false below shows that
                // the empty info raises only false, while this one raises true and then false.
                Device.Publish("/info", new byte[] { 1, 1, (byte)'X' });
                Assert.True(WaitFor(() => { lock (updating) return updating.Count == 5; }));
                Assert.Equal(new[] { true, false, false, true, false }, updating);
            }
            finally
            {
                Comm.UpdatingModules -= onUpdating;
                Comm.UnregisterModule("/TESTMOD");
            }
        }

        [Fact]
        public void D2CTrafficReachesItsModuleAndEmptyPayloadsAreDropped()
        {
            var got = new List<string>();
            Comm.RegisterModule("/TESTD2C", (topic, payload, user) => { lock (got) got.Add(topic + " " + BitConverter.ToString(payload)); }, null);
            try
            {
                Device.Publish("/D2C/TESTD2C", new byte[0]);
                Device.Publish("/D2C/TESTD2C", new byte[] { 1, 2 });
                Assert.True(WaitFor(() => { lock (got) return got.Count > 0; }));
                // Extra pause so that a late call for the empty payload would still land in got
                // before the check.
                Thread.Sleep(200);
                Assert.Equal(new[] { "/TESTD2C 01-02" }, got);
            }
            finally
            {
                Comm.UnregisterModule("/TESTD2C");
            }
        }

        [Fact]
        public void MessagePayloadReachesMessageReceived()
        {
            byte[] got = null;
            DeviceComm.MessageHandler handler = data => got = data;
            Comm.MessageReceived += handler;
            try
            {
                // Whole payload is handed on unchanged, so it is compared byte for byte.
                var message = new byte[] { 0, 2 }.Concat(Encoding.ASCII.GetBytes("APP\0hello\0")).ToArray();
                Device.Publish("/message", message);
                Assert.True(WaitFor(() => got != null));
                Assert.Equal(message, got);
            }
            finally
            {
                Comm.MessageReceived -= handler;
            }
        }

        [Fact]
        public void SendDataPublishesOnC2D()
        {
            Device.ClearSent();
            Comm.SendData("/TEST/X", new byte[] { 5, 6, 7 });
            Assert.Equal(new byte[] { 5, 6, 7 }, Device.WaitSent("/TEST/X"));
        }

        [Fact]
        public void LostDeviceIsAttachedAgain()
        {
            Device.ClearSent();
            Device.Publish("/lost", new byte[] { 0 });
            // After a lost message, DeviceComm publishes attach with a single zero byte; 12 s
            // leaves room for its periodic check.
            Assert.Equal(new byte[] { 0 }, Device.WaitSent("/attach", null, 12000));
            Assert.True(WaitFor(() => Comm.DeviceConnected, 12000));
        }

        [Fact]
        public void FailedConnectIsRetriedAfterAPause()
        {
            // a server that closes each connection at once: every connect fails
            var server = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
            // below.
            server.Start();
            int attempts = 0;
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        // Each accepted connection is closed at once and counted. The loop ends
                        // when server.Stop makes AcceptTcpClient throw, and the empty catch
                        // absorbs that.
                        server.AcceptTcpClient().Close();
                        Interlocked.Increment(ref attempts);
                    }
                }
                catch (Exception)
                {
                }
            });
            // A fresh DeviceComm rather than the shared instance, so the failing server does not
            // disturb the other tests.
            var comm = new DeviceComm { Host = "127.0.0.1", Port = ((IPEndPoint)server.LocalEndpoint).Port, User = "u", Pass = "p" };
            try
            {
                comm.Connect(Device.Serial);
                Thread.Sleep(2000);
                // Exactly one attempt is expected in the first 2 s, showing the retry waits, and a
                // second attempt must follow within a further 8 s.
                Assert.Equal(1, attempts);
                Assert.True(WaitFor(() => attempts == 2, 8000));
            }
            finally
            {
                comm.Disconnect();
                server.Stop();
            }
        }

        [Fact]
        public void DisconnectPublishesDetachAndConnectAttachesAgain()
        {
            Device.ClearSent();
            Comm.Disconnect();
            // Disconnect publishes detach with an empty payload, and DeviceConnected is already
            // false right after the call.
            Assert.Equal(new byte[0], Device.WaitSent("/detach"));
            Assert.False(Comm.DeviceConnected);
            Assert.True(WaitFor(() => !Comm.Connected));

            // as MainForm.SetSerial: connect again once the old connection is gone
            Thread.Sleep(300);
            // Reconnects the shared instance with the same serial, so the device must see attach
            // and answer it again, restoring the state the other tests expect.
            Comm.Connect(Device.Serial);
            // the connection monitor asks every 5 s
            Assert.NotNull(Device.WaitSent("/attach", null, 12000));
            Assert.True(WaitFor(() => Comm.DeviceConnected, 12000));
        }
    }
}
