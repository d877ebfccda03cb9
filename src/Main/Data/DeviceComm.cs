/*
 * Connects the program to one remote unit through an MQTT broker and exposes a single shared
 * instance. Connect builds client options from Host, Port, User, Pass and the serial, then
 * DoConnect runs on a background thread. Once the broker accepts, the connected handler subscribes
 * to the unit's device-to-client, lost, status, info and message topics and starts
 * ConnectionMonitor, which keeps publishing attach requests until a status message marks the
 * device connected. Incoming messages are routed by topic: lost, status and info drive device
 * state and ParseInfo, general messages go to MessageReceived, and the rest go to modules
 * registered by topic suffix. SendData publishes under the client-to-device prefix, client calls
 * are serialised through clientLock, and a broker disconnect while running schedules a reconnect
 * after five seconds.
 */
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Client.Options;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Main.Data
{
    class DeviceComm
    {
        public static DeviceComm Instance { get { return instance; } }

        /// <summary>
        /// Static initializers run in textual order, so the factory exists before the instance
        /// below calls the constructor, which uses it.
        /// </summary>
        private static MqttFactory factory = new MqttFactory();
        /// <summary>
        /// The one shared instance is created during type initialization and is reached through
        /// Instance.
        /// </summary>
        private static DeviceComm instance = new DeviceComm();

        // Mqtt stuff
        private IMqttClient client;
        /// <summary>
        /// Stays null until Connect builds it, and DoConnect reads options.ClientId. DoConnect is
        /// only reached with running set, and running is only set after Connect has built the
        /// options.
        /// </summary>
        private IMqttClientOptions options; 
        private string clientid;
        /// <summary>
        /// The constructor's value uses the MQTT single-level wildcard. Connect replaces it with
        /// RTCU/ plus the serial padded to nine digits, so serial 42 gives RTCU/000000042. Every
        /// subscription, publish topic and prefix check is built on it.
        /// </summary>
        private string base_topic;
        private Thread conMonitorThread;
        /// <summary>
        /// Set by Connect and cleared by Disconnect. It gates the reconnect in the disconnected
        /// handler, the early return in DoConnect and the ConnectionMonitor loop.
        /// </summary>
        private bool running;

        /// <summary>
        /// Raises ConnectedChanged only on a real change. It is set from the MQTT client's
        /// handlers, so subscribers run on those threads.
        /// </summary>
        public bool Connected
        {
            get { return connected; }
            set
            {
                if (connected != value)
                {
                    connected = value;
                    OnConnectedChanged();
                }
            }
        }
        private bool connected;
        /// <summary>
        /// True while DoConnect waits on ConnectAsync. It is read and written under clientLock, so
        /// Connect and reconnect threads do not start a second attempt.
        /// </summary>
        private bool connecting;
        public EventHandler ConnectedChanged;


        protected void OnConnectedChanged()
        {
            if (ConnectedChanged != null)
            {
                ConnectedChanged(this, EventArgs.Empty);
            }
        }

        public uint Serial { get; private set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public string User { get; set; }
        public string Pass { get; set; }

        /// <summary>
        /// The trailing # subscribes to every device-to-client subtopic, and the message handler
        /// routes each one to a module by its last segment.
        /// </summary>
        private readonly string d2c_topic = "/D2C/#";
        private readonly string c2d_topic = "/C2D";
        private readonly string lost_topic = "/lost";
        private readonly string status_topic = "/status";
        private readonly string info_topic = "/info";
        private readonly string attach_topic = "/attach";
        /// <summary>
        /// Used both as the will message the broker sends when the session drops and as the message
        /// Disconnect publishes explicitly.
        /// </summary>
        private readonly string detach_topic = "/C2D/detach";
        private readonly string message_topic = "/message";

        private class CommModule
        {
            public string Name;
            public HandleMessage HandleMessage;
            public object Userdata;
        }

        /// <summary>
        /// Keyed by the registered name, which must equal the normalised suffix that the handlers
        /// build: "/" plus the part after the third slash. RegisterModule stores the same string in
        /// CommModule.Name.
        /// </summary>
        private readonly Dictionary<string, CommModule> modules = new Dictionary<string, CommModule>();

        public static class ERRORS
        {
            public const int WAITING_FOR_DEVICE = 0;
            public const int INVALID_RT_VERSION = 1;
        }

        /// <summary>
        /// Zero (ERRORS.WAITING_FOR_DEVICE) is the only value under which DeviceConnected can read
        /// true and ConnectionMonitor sends attach requests. Setting it does not signal
        /// deviceConnectionEvent.
        /// </summary>
        public int DeviceConnectError
        {
            get { return deviceConnectError; }
            set { deviceConnectError = value; }
        }

        public bool DeviceConnected
        {
            // With the raw flag set and the error at INVALID_RT_VERSION (1), this reads false.
            get { return deviceConnected && deviceConnectError==0; }
            // On a change, clearing the flag also resets the error to 0 so the next attach cycle
            // can begin. The event is set so a waiting ConnectionMonitor re-checks at once instead
            // of after its timeout.
            protected set
            {
                if (deviceConnected != value)
                {
                    deviceConnected = value;
                    if (!deviceConnected)
                    {
                        DeviceConnectError = 0;
                        
                    }
                    deviceConnectionEvent.Set();
                    OnDeviceConnectedChanged();
                }
            }
        }

        private int deviceConnectError;
        private bool deviceConnected;


        public EventHandler DeviceConnectedChanged;

        protected void OnDeviceConnectedChanged()
        {
            if (DeviceConnectedChanged != null)
            {
                DeviceConnectedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Auto-reset, so each Set releases one wait. ConnectionMonitor waits on it, and the
        /// DeviceConnected setter and Disconnect set it.
        /// </summary>
        private EventWaitHandle deviceConnectionEvent = new EventWaitHandle(false, EventResetMode.AutoReset);

        /// <summary>
        /// Only registers the connected, disconnected and message handlers. No connection starts
        /// until Connect is called.
        /// </summary>
        public DeviceComm()
        {
            client = factory.CreateMqttClient();
            options = null;
            clientid = "InstExecGui";
            base_topic = "RTCU/+";

            client.UseConnectedHandler(
                async e2 =>
            {
                Console.WriteLine("### CONNECTED WITH SERVER ###");
                // Connected is raised before the subscriptions complete, so ConnectedChanged
                // listeners can run before topics are subscribed.
                Connected = true;
                await client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(base_topic + d2c_topic).WithAtLeastOnceQoS().Build());
                Console.WriteLine("### Subscribed {0} ###", d2c_topic);
                await client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(base_topic + lost_topic).WithAtLeastOnceQoS().Build());
                Console.WriteLine("### Subscribed {0} ###", lost_topic);
                await client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(base_topic + status_topic).WithAtLeastOnceQoS().Build());
                Console.WriteLine("### Subscribed {0} ###", status_topic);
                await client.SubscribeAsync( new MqttTopicFilterBuilder().WithTopic(base_topic + info_topic).WithAtLeastOnceQoS().Build());
                Console.WriteLine("### Subscribed {0} ###", info_topic);
                await client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(base_topic + message_topic).WithAtLeastOnceQoS().Build());
                Console.WriteLine("### Subscribed {0} ###", message_topic);
                
                Console.WriteLine("### SUBSCRIBED ###");
                // Starts the monitor only if none is running. ConnectionMonitor clears this field
                // when it exits, so a later reconnect starts a fresh one.
                if (conMonitorThread == null)
                {
                    conMonitorThread = new Thread(ConnectionMonitor);
                    conMonitorThread.Start();
                }
            });

            client.UseDisconnectedHandler(
                e2 =>
                {
                    Console.WriteLine("### DISCONNECTED FROM SERVER ###");
                    Connected = false;
                    // Disconnect clears running before it disconnects, so an intentional
                    // disconnect does not schedule a reconnect.
                    if (running)
                    {
                        Console.WriteLine("Async start connect");
                        new Thread(() =>
                        {
                            // After five seconds, DoConnect re-checks running, connecting and the
                            // client state under clientLock before it tries.
                            Thread.Sleep(5000);
                            DoConnect();
                        }).Start();
                    }
                }
                );

            // The order matters: lost, status and info are handled before the empty-payload check,
            // so they may arrive without a payload, while general and module messages need at
            // least one byte.
            client.UseApplicationMessageReceivedHandler((arg) =>
            {
                MqttApplicationMessage appmessage = arg.ApplicationMessage;
                if (appmessage.Topic.StartsWith(base_topic + lost_topic))
                {
                    DeviceConnected = false;
                    return;
                }
                else if(appmessage.Topic.StartsWith(base_topic + status_topic))
                {
                    if (DeviceAttached != null)
                    {
                        // DeviceAttached gets the raw status payload before DeviceConnected turns
                        // true, so its subscribers run before DeviceConnectedChanged.
                        DeviceAttached(appmessage.Payload);
                    }
                    DeviceConnected = true;
                    return;
                }
                else if (appmessage.Topic.StartsWith(base_topic + info_topic))
                {
                    ParseInfo(appmessage.Payload);
                    return;
                }

                if (appmessage.Payload == null || appmessage.Payload.Length < 1)
                {
                    Console.WriteLine("no payload");
                    return;
                }

                // check if this is a general message
                if (appmessage.Topic.StartsWith(base_topic + message_topic))
                {
                    if (MessageReceived != null)
                    {
                        MessageReceived(appmessage.Payload);
                    }
                    return;
                }

                // With a limit of four parts, "RTCU/000000042/D2C/foo" splits into RTCU,
                // 000000042, D2C and foo. Topics with fewer than three slashes are dropped.
                string[] topics = appmessage.Topic.Split("/".ToCharArray(), 4);
                if (topics.Length < 4)
                {
                    return;
                }

                // Trimming spaces and slashes normalises "foo/" to the key "/foo". Deeper topics
                // keep their inner slashes, so "a/b" becomes "/a/b".
                string topic = "/" + topics[3].Trim(' ', '/');
                if (modules.ContainsKey(topic))
                {
                    CommModule m = modules[topic];
                    if (m != null)
                    {
                        m.HandleMessage?.Invoke(topic, appmessage.Payload, m.Userdata);
                    }
                }else
                {
                    Console.WriteLine("unhandled topic: {0}", topic);
                }

            });

        }


        /// <summary>
        /// Dictionary.Add throws ArgumentException for a name that is already registered. The name
        /// has to match the "/"-prefixed suffix that the handlers compute.
        /// </summary>
        public void RegisterModule(string name, HandleMessage msgHandler, object userdata)
        {
            CommModule m = new CommModule();
            m.HandleMessage = msgHandler;
            m.Name = name;
            m.Userdata = userdata;
            modules.Add(name, m);
        }

        /// <summary>
        /// Does nothing for an unknown name.
        /// </summary>
        public void UnregisterModule(string name)
        {
            if (modules.ContainsKey(name)) { 
                modules.Remove(name);
            }
        }

        /// <summary>
        /// Reads characters in the reader's encoding up to a NUL, which is not included. With no
        /// terminator, ReadChar throws EndOfStreamException, which ParseInfo catches.
        /// </summary>
        public static string ReadString(BinaryReader br)
        {
            string res = "";
            char value;
            while ((value = br.ReadChar()) != 0)
            {
                res = res + value;
            }

            return res;
        }

        public delegate void MessageHandler(byte[] data);
        public MessageHandler DeviceAttached;
        public MessageHandler MessageReceived;

        // Parse module BOM information
        private void ParseInfo(byte[] data)
        {
            // Layout: status byte (only 1 is processed), module count byte, then for each module a
            // NUL-terminated name, a length byte and that many version bytes. For example 01 01
            // 'a' 00 02 x y calls the handler for "/a" with the two bytes x y.
            using (BinaryReader br = new BinaryReader(new MemoryStream(data)))
            {
                try { 
                    byte status = br.ReadByte();
                    if (status == 1)
                    {
                        int count = br.ReadByte();

                        if (count > 0)
                        {
                            // UpdatingModules brackets the per-module callbacks with true and
                            // false. A truncated stream still ends with false through the catch.
                            UpdatingModules?.Invoke(true);
                            for (int module = 0; module < count; module++)
                            {
                                string topic = "/" + ReadString(br);
                                byte ver_len = br.ReadByte();

                                // A zero length skips that module's callback. Unregistered names
                                // are read past and ignored.
                                if (ver_len > 0)
                                {
                                    byte[] payload = br.ReadBytes(ver_len);

                                    // call the module callback
                                    if (modules.ContainsKey(topic))
                                    {
                                        modules[topic].HandleMessage?.Invoke(topic, payload, modules[topic].Userdata);
                                    }
                                }
                            }

                            UpdatingModules?.Invoke(false);
                        }
                    }
                }catch(EndOfStreamException)
                {
                    UpdatingModules?.Invoke(false);
                }
                br.Close();
            }
        }

        /// <summary>
        /// While the device is not attached and no error is set, it publishes an attach request and
        /// waits up to 5 s, so it repeats about every five seconds until a status message arrives.
        /// Otherwise it blocks until signalled. It exits once Connected or running is false.
        /// </summary>
        private void ConnectionMonitor()
        {
            
            while (Connected && running)
            {
                if (!deviceConnected && deviceConnectError == 0)
                {
                    // A single zero byte, published to base_topic + "/C2D/attach".
                    SendData(attach_topic, new byte[1]);
                    deviceConnectionEvent.WaitOne(5000);
                }else
                {
                    deviceConnectionEvent.WaitOne();
                }
            }
            Console.WriteLine("stopping connection monitor");
            conMonitorThread = null;
        }

        /// <summary>
        /// Sets Serial and base_topic first, then returns early if a connection exists or is in
        /// progress. Otherwise it builds options with a will message on the detach topic and a will
        /// delay of 20, and hands the attempt to a new thread so the caller is not blocked.
        /// </summary>
        internal void Connect(uint serial)
        {
            Serial = serial;
            base_topic = string.Format("RTCU/{0:D9}", serial);

            lock (clientLock)
            {
                if (client.IsConnected || connecting)
                {
                    return;
                }
                Console.WriteLine("Connect async to {0}", serial);
                options = new MqttClientOptionsBuilder()
                                .WithTcpServer(Host, Port)
                                .WithCredentials(User, Pass)
                                .WithClientId(clientid)
                                .WithWillMessage(
                                    new MqttApplicationMessageBuilder()
                                        .WithTopic(base_topic + detach_topic)
                                        .Build()
                                    )
                                .WithWillDelayInterval(20)
                                .Build();


                Console.WriteLine("Async start connect");
                running = true;
                new Thread(DoConnect).Start();
            }
        }

        /// <summary>
        /// Returns early under clientLock if stopped, already connecting or connected. It then
        /// waits up to 20 s on ConnectAsync. A timeout only logs false, and exceptions from the
        /// wait are logged. connecting is cleared afterwards, so the next attempt can proceed.
        /// </summary>
        private void DoConnect()
        {
            Console.WriteLine("Connecting to {0}", options.ClientId);

            Task<MQTTnet.Client.Connecting.MqttClientAuthenticateResult> t;
            lock(clientLock)
            {
                if (!running || connecting || client.IsConnected)
                    return;
                connecting = true;
                t = client.ConnectAsync(options, CancellationToken.None);
                t.ConfigureAwait(false);
            }

            try
            {
                // A timed-out Wait returns false and does not cancel the connect task.
                bool result = t.Wait(20000);
                Console.WriteLine("Connection: {0}", result);
            }
            catch(OperationCanceledException)
            {
                
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            lock (clientLock)
            {
                connecting = false;
            }

        }

        /// <summary>
        /// First it publishes the detach message and waits, while connected. Then it clears the
        /// device state and running, so no reconnect is scheduled. Then it disconnects and waits.
        /// The final Set wakes ConnectionMonitor so it sees running false and exits.
        /// </summary>
        public void Disconnect()
        {
            Task<MQTTnet.Client.Publishing.MqttClientPublishResult> resT = null;
            Task resDisc = null;
            lock (clientLock)
            {
                if (client.IsConnected)
                {
                    resT = client.PublishAsync(
                    (new MqttApplicationMessageBuilder().WithTopic(base_topic + detach_topic).Build()));
                    resT.ConfigureAwait(false);
                }
            }

            if (resT != null)
            {
                try
                {
                    resT.Wait();
                }
                catch (AggregateException ag)
                {
                    Console.WriteLine(ag.Message);
                }
            }

            // Also resets DeviceConnectError and signals the monitor if the flag was set.
            DeviceConnected = false;
            running = false;
            lock (clientLock)
                {
                    if (client.IsConnected)
                    {
                        resDisc = client.DisconnectAsync();
                    }
                }

                // The wait is skipped when the disconnect task has already completed or been
                // cancelled.
                if (resDisc != null &&
                    !resDisc.IsCanceled &&
                    !resDisc.IsCompleted)
                {
                    try
                    {
                        resDisc.Wait();
                    }
                    catch (OperationCanceledException)
                    {
                        
                    }
                    catch (AggregateException ag)
                    {
                        // Timeout, communication and cancellation errors are logged and return at
                        // once, which skips the final Set. Any other inner exception is rethrown.
                        foreach (var e in ag.InnerExceptions)
                        {
                            if (e is MQTTnet.Exceptions.MqttCommunicationTimedOutException)
                            {
                                Console.WriteLine(e.Message);
                                return;
                            }                             
                            if (e is MQTTnet.Exceptions.MqttCommunicationException)
                            {
                                Console.WriteLine(e.Message);
                                return;
                            }
                            if (e is System.Threading.Tasks.TaskCanceledException)
                            {
                                Console.WriteLine(e.Message);
                                return;
                            }

                            throw e;
                        }
                    }
                }

            

            deviceConnectionEvent.Set();
        }

        /// <summary>
        /// Guards client connect, publish and disconnect calls and the connecting flag. Waiting on
        /// the tasks happens outside the lock, so other threads are not held up.
        /// </summary>
        private readonly object clientLock = new object();
        /// <summary>
        /// Counters for the send-rate log line in SendData.
        /// </summary>
        private int sentPackages;
        private DateTime last_show = DateTime.Now;        

        /// <summary>
        /// Returns silently when the client is not connected. Otherwise it publishes with
        /// at-least-once QoS and blocks until the publish finishes. The topic is base_topic +
        /// "/C2D" + sub_topic, for example RTCU/000000042/C2D/attach.
        /// </summary>
        public void SendData(string sub_topic, byte[] data)
        {
            Task<MQTTnet.Client.Publishing.MqttClientPublishResult> res;
            lock (clientLock)
            {                
                if (!client.IsConnected)
                {
                    return;
                }

                string topic = base_topic + c2d_topic + sub_topic;
                MqttApplicationMessageBuilder builder = new MqttApplicationMessageBuilder();
                builder.WithPayload(data).WithQualityOfServiceLevel(MQTTnet.Protocol.MqttQualityOfServiceLevel.AtLeastOnce);
                builder.WithTopic(topic);
                res = client.PublishAsync(builder.Build());               
            }
            
            try
            {
                res.Wait();
            }
            catch (OperationCanceledException)
            {

            }
            catch (AggregateException ag)
            {
                // Timeout, communication and cancellation errors are logged and return without
                // counting the send. Protocol violations are logged and the loop moves to the next
                // inner exception, so a send that only had those is still counted. Anything else
                // is rethrown.
                foreach (var e in ag.InnerExceptions)
                {
                    if (e is MQTTnet.Exceptions.MqttCommunicationTimedOutException)
                    {
                        Console.WriteLine(e.Message);
                        return;
                    }
                    
                    if (e is MQTTnet.Exceptions.MqttCommunicationException)
                    {
                        Console.WriteLine(e.Message);
                        return;
                    }
                    if (e is System.Threading.Tasks.TaskCanceledException)
                    {
                        Console.WriteLine(e.Message);
                        return;
                    }
                    if (e is MQTTnet.Exceptions.MqttProtocolViolationException)
                    {
                        Console.WriteLine(e.Message);
                        continue;
                    }
                    throw e;
                }
            }

            sentPackages++;
            // Once more than 5 s have passed, it logs count, seconds and rate, then resets. For
            // example, 50 sends over 5.2 s logs about 9.6 per second, labelled with the latest
            // sub_topic.
            double ts = (DateTime.Now - last_show).TotalSeconds;
            if (ts > 5)
            {
                Console.WriteLine("Sent messages {3}: {0}/{1}: {2}", sentPackages, ts, sentPackages / ts, sub_topic);
                last_show = DateTime.Now;
                sentPackages = 0;
            }
        }

        /// <summary>
        /// Receives the normalised topic suffix, the payload and the userdata given at
        /// registration.
        /// </summary>
        public delegate void HandleMessage(string topic, byte[] payload, object userdata);

        /// <summary>
        /// Raised with true before ParseInfo dispatches module versions and with false afterwards.
        /// </summary>
        public Action<bool> UpdatingModules;
    }
}
