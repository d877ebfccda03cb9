/*
 * Starts one shared MQTT broker, connects DeviceComm.Instance to it, and runs an MQTT client that
 * acts as the device on RTCU/<Serial>. Start holds a lock and checks broker for null, so only the
 * first caller builds the link and later callers return at once. Every message the program
 * publishes under the device's C2D topics is stored with its sub-topic. WaitSent takes these
 * messages out one at a time, woken by the receive handler's PulseAll. An attach message is
 * answered with the status payload, which is what DeviceComm waits for before reporting the device
 * connected.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Main;
using Main.Data;
using Main.Properties;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Client.Options;
using MQTTnet.Protocol;

namespace InstExec.Tests
{
    /// <summary>
    /// The device link for tests: the broker started through Broker.Start, DeviceComm.Instance
    /// connected to it, and an in-process test device on RTCU/&lt;Serial&gt; that records what the
    /// program publishes and answers attach with a status message (runtime 2.32.00).
    /// </summary>
    static class Device
    {
        public const uint Serial = 123456;

        // found (00), target "SIM", app "demo", version 2.15, runtime 0x00022000 (2.32.00)
        static readonly byte[] Status = { 0x00, 0x53, 0x49, 0x4D, 0x00, 0x64, 0x65, 0x6D, 0x6F, 0x00, 0xD7, 0x00, 0x00, 0x20, 0x02, 0x00 };
        /// <summary>
        /// Serial as nine digits with leading zeros, so 123456 gives RTCU/000123456; only topics
        /// under this prefix reach the test device.
        /// </summary>
        static readonly string BaseTopic = string.Format("RTCU/{0:D9}", Serial);
        static readonly object startLock = new object();
        /// <summary>
        /// Messages from the program as (sub-topic after /C2D, payload) in arrival order. The list
        /// is also the monitor object for WaitSent's wait and the handler's PulseAll.
        /// </summary>
        static readonly List<KeyValuePair<string, byte[]>> sent = new List<KeyValuePair<string, byte[]>>();
        static Broker broker;
        static IMqttClient client;

        public static void Start()
        {
            // The main window is made first, so that it follows the device from the start.
            _ = App.Main;
            lock (startLock)
            {
                // The broker field doubles as the started flag, since every test class constructor
                // calls Start.
                if (broker != null)
                    return;
                string error = null;
                broker = new Broker();
                // Keeps the last error reported during Start so the exception below can include
                // it.
                broker.OnError += (s, e) => error = e;
                broker.Start();
                // Stops the broker when the test process exits.
                AppDomain.CurrentDomain.ProcessExit += (s, e) => broker.Stop();
                if (!broker.IsRunning())
                    throw new InvalidOperationException("Broker did not start: " + error);

                client = new MqttFactory().CreateMqttClient();
                client.UseApplicationMessageReceivedHandler(e =>
                {
                    // Strips the base topic and /C2D, so RTCU/000123456/C2D/attach is stored as
                    // /attach, the form that WaitSent and the tests compare against.
                    string topic = e.ApplicationMessage.Topic.Substring(BaseTopic.Length + "/C2D".Length);
                    lock (sent)
                    {
                        sent.Add(new KeyValuePair<string, byte[]>(topic, e.ApplicationMessage.Payload));
                        // Wakes every WaitSent caller blocked on the list so that each one
                        // rechecks for its topic.
                        Monitor.PulseAll(sent);
                    }
                    // The answer is published outside the lock, so the list is not held while the
                    // publish is awaited.
                    if (topic == "/attach")
                        Publish("/status", Status);
                });
                client.ConnectAsync(new MqttClientOptionsBuilder()
                    .WithTcpServer(Settings.Default.Host, Settings.Default.Port)
                    .WithCredentials(Settings.Default.User, Settings.Default.Pass)
                    .WithClientId("test-device")
                    .Build(), CancellationToken.None).Wait();
                // Subscribes with QoS 1 to every sub-topic under C2D, before DeviceComm connects
                // below, so that its first attach is already seen.
                client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(BaseTopic + "/C2D/#").WithAtLeastOnceQoS().Build()).Wait();

                DeviceComm comm = DeviceComm.Instance;
                comm.Host = Settings.Default.Host;
                comm.Port = Settings.Default.Port;
                comm.User = Settings.Default.User;
                comm.Pass = Settings.Default.Pass;
                // DeviceComm is given the same broker settings and the test serial; its
                // DeviceConnected flag is then polled for up to 20 s.
                comm.Connect(Serial);
                if (!WaitUntil(() => comm.DeviceConnected, 20000))
                    throw new TimeoutException("DeviceComm did not connect to the test device.");
            }
        }

        /// <summary>Publishes as the device on RTCU/&lt;serial&gt; + topic (QoS 1).</summary>
        public static void Publish(string topic, byte[] payload)
        {
            client.PublishAsync(new MqttApplicationMessageBuilder()
                .WithTopic(BaseTopic + topic)
                .WithPayload(payload)
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce)
                .Build()).Wait();
        }

        /// <summary>Takes the first payload the program published on RTCU/&lt;serial&gt;/C2D + topic
        /// that matches; null on time-out.</summary>
        public static byte[] WaitSent(string topic, Func<byte[], bool> match = null, int ms = 5000)
        {
            // The deadline is fixed once, so wake-ups for other topics do not stretch the total
            // wait beyond ms.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            lock (sent)
            {
                while (true)
                {
                    // Takes the oldest message on the topic that passes match; a null match
                    // accepts any payload. Messages that do not match stay in the list for later
                    // calls.
                    int i = sent.FindIndex(m => m.Key == topic && (match == null || match(m.Value)));
                    if (i >= 0)
                    {
                        byte[] payload = sent[i].Value;
                        // Removed so that the same message cannot satisfy a second WaitSent.
                        sent.RemoveAt(i);
                        return payload;
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero)
                        return null;
                    // Releases the lock while waiting and returns on a PulseAll or when the time
                    // left runs out; the loop then checks the list and the deadline again.
                    Monitor.Wait(sent, left);
                }
            }
        }

        /// <summary>
        /// Tests call this before the action they check, so messages from earlier steps or tests
        /// cannot be taken as the answer.
        /// </summary>
        public static void ClearSent()
        {
            lock (sent)
                sent.Clear();
        }

        /// <summary>
        /// Polls cond every 20 ms and returns false once ms have passed without it holding; cond is
        /// checked before each deadline test.
        /// </summary>
        static bool WaitUntil(Func<bool> cond, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!cond())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
