// Stand-in for the MQTTnet 3 library: the MQTT 3.1.1 client over TCP (CONNECT with will and
// credentials, SUBSCRIBE, PUBLISH QoS 0/1 both ways with PUBACK, PINGREQ keep-alive, DISCONNECT).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Publishing;
using MQTTnet.Exceptions;
using MQTTnet.Protocol;

namespace MQTTnet.Client
{
    public interface IMqttClient
    {
        bool IsConnected { get; }
        Func<MqttClientConnectedEventArgs, Task> ConnectedHandler { get; set; }
        Action<MqttClientDisconnectedEventArgs> DisconnectedHandler { get; set; }
        Action<MqttApplicationMessageReceivedEventArgs> ApplicationMessageReceivedHandler { get; set; }
        Task<MqttClientAuthenticateResult> ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken);
        /// <summary>
        /// A refused subscription surfaces in this stub as a thrown MqttCommunicationException when
        /// the SUBACK code is 0x80, whereas MQTTnet 3 reports per-filter result codes in the
        /// MqttClientSubscribeResult it returns instead of throwing.
        /// </summary>
        Task SubscribeAsync(MqttTopicFilter filter);
        Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage message);
        Task DisconnectAsync();
    }

    public static class MqttClientExtensions
    {
        public static IMqttClient UseConnectedHandler(this IMqttClient client, Func<MqttClientConnectedEventArgs, Task> handler)
        {
            client.ConnectedHandler = handler;
            return client;
        }

        public static IMqttClient UseDisconnectedHandler(this IMqttClient client, Action<MqttClientDisconnectedEventArgs> handler)
        {
            client.DisconnectedHandler = handler;
            return client;
        }

        public static IMqttClient UseApplicationMessageReceivedHandler(this IMqttClient client, Action<MqttApplicationMessageReceivedEventArgs> handler)
        {
            client.ApplicationMessageReceivedHandler = handler;
            return client;
        }
    }

    class MqttClient : IMqttClient
    {
        const byte CONNECT = 1, CONNACK = 2, PUBLISH = 3, PUBACK = 4, SUBSCRIBE = 8, SUBACK = 9,
            PINGREQ = 12, PINGRESP = 13, DISCONNECT = 14;

        // One TCP connection; a new one is made by each ConnectAsync.
        class Session
        {
            public TcpClient Tcp;
            public NetworkStream Stream;
            public readonly object WriteLock = new object();
            public readonly Dictionary<ushort, TaskCompletionSource<byte[]>> Pending = new Dictionary<ushort, TaskCompletionSource<byte[]>>();
            public DateTime LastSent = DateTime.UtcNow;
            public volatile bool Closed;
            public bool WasConnected;
        }

        Session session;
        IMqttClientOptions options;
        ushort nextPacketId;
        readonly BlockingCollection<MqttApplicationMessage> received = new BlockingCollection<MqttApplicationMessage>();

        public Func<MqttClientConnectedEventArgs, Task> ConnectedHandler { get; set; }
        public Action<MqttClientDisconnectedEventArgs> DisconnectedHandler { get; set; }
        public Action<MqttApplicationMessageReceivedEventArgs> ApplicationMessageReceivedHandler { get; set; }

        public bool IsConnected
        {
            get { Session s = session; return s != null && s.WasConnected && !s.Closed; }
        }

        public MqttClient()
        {
            // Received messages are handed on from their own thread, so a handler may publish
            // and wait for the PUBACK that the receive thread reads.
            Thread dispatcher = new Thread(Dispatch) { IsBackground = true, Name = "MQTT dispatch" };
            dispatcher.Start();
        }

        public Task<MqttClientAuthenticateResult> ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken)
        {
            return Task.Run(async () =>
            {
                Session s = new Session();
                lock (this)
                {
                    // One connection at a time: also while a connect is still under way.
                    if (session != null && !session.Closed)
                        throw new InvalidOperationException("The client is already connected.");
                    session = s;
                }
                this.options = options;
                try
                {
                    s.Tcp = new TcpClient();
                    Task connect = s.Tcp.ConnectAsync(options.Server, options.Port);
                    if (await Task.WhenAny(connect, Task.Delay(options.CommunicationTimeout, cancellationToken)) != connect)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        throw new MqttCommunicationTimedOutException();
                    }
                    Rethrow(connect);
                    s.Stream = s.Tcp.GetStream();
                    Send(s, CONNECT, 0, ConnectBody(options));

                    s.Tcp.ReceiveTimeout = (int)options.CommunicationTimeout.TotalMilliseconds;
                    byte[] body;
                    byte type = ReadPacket(s.Stream, out body);
                    s.Tcp.ReceiveTimeout = 0;
                    if (type >> 4 != CONNACK || body.Length != 2)
                        throw new MqttProtocolViolationException("Expected CONNACK, got packet type " + (type >> 4) + ".");
                    // A non-zero CONNACK code raises a plain MqttCommunicationException naming the
                    // code here; MQTTnet 3 raises MqttConnectingFailedException, a subclass of it
                    // that also carries the authenticate result.
                    if (body[1] != 0)
                        throw new MqttCommunicationException("Connecting with MQTT server failed (" + ConnackReason(body[1]) + ").");
                }
                catch (Exception e)
                {
                    Close(s, e);
                    throw Wrap(e);
                }

                s.WasConnected = true;
                new Thread(() => ReceiveLoop(s)) { IsBackground = true, Name = "MQTT receive" }.Start();
                new Thread(() => KeepAlive(s)) { IsBackground = true, Name = "MQTT keep-alive" }.Start();

                MqttClientAuthenticateResult result = new MqttClientAuthenticateResult();
                Func<MqttClientConnectedEventArgs, Task> handler = ConnectedHandler;
                if (handler != null)
                {
                    try
                    {
                        await handler(new MqttClientConnectedEventArgs(result));
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("MQTT connected handler failed: {0}", e.Message);
                    }
                }
                return result;
            });
        }

        public async Task SubscribeAsync(MqttTopicFilter filter)
        {
            MemoryStream filters = new MemoryStream();
            WriteString(filters, filter.Topic);
            filters.WriteByte((byte)filter.QualityOfServiceLevel);
            byte[] suback = await Request(SUBSCRIBE, 2, new MemoryStream(), filters.ToArray()).ConfigureAwait(false);
            if (suback.Length < 1 || suback[0] == 0x80)
                throw new MqttCommunicationException("Subscribing to " + filter.Topic + " failed.");
        }

        public async Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage message)
        {
            MemoryStream body = new MemoryStream();
            WriteString(body, message.Topic);
            if (message.QualityOfServiceLevel == MqttQualityOfServiceLevel.AtMostOnce)
            {
                body.Write(message.Payload, 0, message.Payload.Length);
                Send(Current(), PUBLISH, 0, body.ToArray());
            }
            else
            {
                // Every level other than AtMostOnce goes out with flags 2, which encodes QoS 1,
                // and completes on PUBACK; MQTTnet runs the full QoS 2 exchange of PUBREC, PUBREL
                // and PUBCOMP for ExactlyOnce, which this stub neither sends nor reads.
                await Request(PUBLISH, 2, body, message.Payload).ConfigureAwait(false);
            }
            return new MqttClientPublishResult();
        }

        public Task DisconnectAsync()
        {
            return Task.Run(() =>
            {
                Session s = session;
                if (s == null || s.Closed)
                    return;
                try
                {
                    Send(s, DISCONNECT, 0, new byte[0]);
                }
                catch (MqttCommunicationException)
                {
                }
                Close(s, null);
            });
        }

        Session Current()
        {
            Session s = session;
            if (s == null || s.Closed || !s.WasConnected)
                throw new MqttCommunicationException("The client is not connected.");
            return s;
        }

        // Sends a packet that carries a packet id after the variable header written so far and
        // waits for the acknowledgement with the same id. No await resumes on the caller's
        // context: the program waits for publishes on its UI thread (DeviceComm.SendData).
        async Task<byte[]> Request(byte type, byte flags, MemoryStream header, byte[] payload = null)
        {
            Session s = Current();
            TaskCompletionSource<byte[]> ack = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            ushort id;
            lock (s.Pending)
            {
                do
                {
                    id = ++nextPacketId;
                } while (id == 0 || s.Pending.ContainsKey(id));
                s.Pending[id] = ack;
            }
            header.WriteByte((byte)(id >> 8));
            header.WriteByte((byte)id);
            if (payload != null)
                header.Write(payload, 0, payload.Length);
            Send(s, type, flags, header.ToArray());

            if (await Task.WhenAny(ack.Task, Task.Delay(options.CommunicationTimeout)).ConfigureAwait(false) != ack.Task)
            {
                lock (s.Pending)
                    s.Pending.Remove(id);
                throw new MqttCommunicationTimedOutException();
            }
            return await ack.Task.ConfigureAwait(false);
        }

        void Send(Session s, byte type, byte flags, byte[] body)
        {
            MemoryStream packet = new MemoryStream();
            packet.WriteByte((byte)(type << 4 | flags));
            int len = body.Length;
            do
            {
                byte b = (byte)(len % 128);
                len /= 128;
                packet.WriteByte(len > 0 ? (byte)(b | 0x80) : b);
            } while (len > 0);
            packet.Write(body, 0, body.Length);
            try
            {
                lock (s.WriteLock)
                {
                    if (s.Closed)
                        throw new MqttCommunicationException("The connection is closed.");
                    s.Stream.Write(packet.GetBuffer(), 0, (int)packet.Length);
                    s.LastSent = DateTime.UtcNow;
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Close(s, e);
                throw Wrap(e);
            }
        }

        static byte[] ConnectBody(IMqttClientOptions o)
        {
            MemoryStream body = new MemoryStream();
            WriteString(body, "MQTT");
            // The level is always 4 (MQTT 3.1.1) in this stub, while MQTTnet can also connect with
            // 3.1.0 or 5.0 when its options ask for them.
            body.WriteByte(4); // protocol level 3.1.1
            // Clean session is always requested here; MQTTnet takes this flag from its
            // CleanSession option.
            byte flags = 0x02; // clean session
            if (o.WillMessage != null)
                flags |= (byte)(0x04 | (int)o.WillMessage.QualityOfServiceLevel << 3);
            if (o.Password != null)
                flags |= 0x40;
            if (o.UserName != null)
                flags |= 0x80;
            body.WriteByte(flags);
            int keepAlive = (int)o.KeepAlivePeriod.TotalSeconds;
            body.WriteByte((byte)(keepAlive >> 8));
            body.WriteByte((byte)keepAlive);
            WriteString(body, o.ClientId);
            if (o.WillMessage != null)
            {
                WriteString(body, o.WillMessage.Topic);
                WriteBytes(body, o.WillMessage.Payload);
            }
            if (o.UserName != null)
                WriteString(body, o.UserName);
            if (o.Password != null)
                WriteString(body, o.Password);
            return body.ToArray();
        }

        static string ConnackReason(byte code)
        {
            switch (code)
            {
                case 1: return "UnacceptableProtocolVersion";
                case 2: return "IdentifierRejected";
                case 3: return "ServerUnavailable";
                case 4: return "BadUserNameOrPassword";
                case 5: return "NotAuthorized";
                default: return "code " + code;
            }
        }

        static void WriteString(Stream s, string value)
        {
            WriteBytes(s, Encoding.UTF8.GetBytes(value ?? ""));
        }

        static void WriteBytes(Stream s, byte[] value)
        {
            s.WriteByte((byte)(value.Length >> 8));
            s.WriteByte((byte)value.Length);
            s.Write(value, 0, value.Length);
        }

        static byte ReadPacket(Stream s, out byte[] body)
        {
            byte type = ReadExactly(s, 1)[0];
            int len = 0, shift = 0;
            byte b;
            do
            {
                if (shift > 21)
                    throw new MqttProtocolViolationException("Remaining length is too long.");
                b = ReadExactly(s, 1)[0];
                len |= (b & 0x7f) << shift;
                shift += 7;
            } while ((b & 0x80) != 0);
            body = ReadExactly(s, len);
            return type;
        }

        static byte[] ReadExactly(Stream s, int count)
        {
            byte[] buf = new byte[count];
            int got = 0;
            while (got < count)
            {
                int n = s.Read(buf, got, count - got);
                if (n <= 0)
                    throw new MqttCommunicationException("The connection was closed by the server.");
                got += n;
            }
            return buf;
        }

        void ReceiveLoop(Session s)
        {
            try
            {
                while (!s.Closed)
                {
                    byte[] body;
                    byte header = ReadPacket(s.Stream, out body);
                    switch (header >> 4)
                    {
                        case PUBLISH:
                            int qos = (header >> 1) & 3;
                            int topicLen = body[0] << 8 | body[1];
                            string topic = Encoding.UTF8.GetString(body, 2, topicLen);
                            int pos = 2 + topicLen;
                            // An incoming QoS 2 message ends the connection in this stub, while
                            // MQTTnet accepts it and answers with the QoS 2 handshake.
                            if (qos > 1)
                                throw new MqttProtocolViolationException("QoS " + qos + " is not supported.");
                            byte[] id = null;
                            if (qos == 1)
                            {
                                id = new byte[] { body[pos], body[pos + 1] };
                                pos += 2;
                            }
                            byte[] payload = new byte[body.Length - pos];
                            Array.Copy(body, pos, payload, 0, payload.Length);
                            received.Add(new MqttApplicationMessage { Topic = topic, Payload = payload, QualityOfServiceLevel = (MqttQualityOfServiceLevel)qos });
                            if (id != null)
                                Send(s, PUBACK, 0, id);
                            break;
                        case PUBACK:
                        case SUBACK:
                            TaskCompletionSource<byte[]> ack;
                            ushort packetId = (ushort)(body[0] << 8 | body[1]);
                            lock (s.Pending)
                            {
                                if (s.Pending.TryGetValue(packetId, out ack))
                                    s.Pending.Remove(packetId);
                            }
                            byte[] rest = new byte[body.Length - 2];
                            Array.Copy(body, 2, rest, 0, rest.Length);
                            ack?.TrySetResult(rest);
                            break;
                        case PINGRESP:
                            break;
                        default:
                            throw new MqttProtocolViolationException("Unexpected packet type " + (header >> 4) + ".");
                    }
                }
            }
            catch (Exception e)
            {
                Close(s, e);
            }
        }

        /// <summary>
        /// A PINGREQ is sent once nothing has gone out for a whole keep-alive period, but the stub
        /// never waits for PINGRESP, so a silent server is noticed only when a read or write fails;
        /// MQTTnet's keep-alive waits for the response and disconnects when it times out.
        /// </summary>
        void KeepAlive(Session s)
        {
            TimeSpan period = options.KeepAlivePeriod;
            while (!s.Closed && period > TimeSpan.Zero)
            {
                Thread.Sleep(200);
                if (!s.Closed && DateTime.UtcNow - s.LastSent >= period)
                {
                    try
                    {
                        Send(s, PINGREQ, 0, new byte[0]);
                    }
                    catch (MqttCommunicationException)
                    {
                    }
                }
            }
        }

        void Dispatch()
        {
            foreach (MqttApplicationMessage message in received.GetConsumingEnumerable())
            {
                try
                {
                    ApplicationMessageReceivedHandler?.Invoke(new MqttApplicationMessageReceivedEventArgs(message));
                }
                catch (Exception e)
                {
                    Console.WriteLine("MQTT message handler failed: {0}", e);
                }
            }
        }

        // Ends the session once: fails what waits for an acknowledgement and raises the
        // disconnected handler (also after a connect that failed).
        void Close(Session s, Exception reason)
        {
            lock (s.WriteLock)
            {
                if (s.Closed)
                    return;
                s.Closed = true;
            }
            try
            {
                s.Tcp?.Close();
            }
            catch
            {
            }
            List<TaskCompletionSource<byte[]>> waiting;
            lock (s.Pending)
            {
                waiting = new List<TaskCompletionSource<byte[]>>(s.Pending.Values);
                s.Pending.Clear();
            }
            foreach (TaskCompletionSource<byte[]> w in waiting)
                w.TrySetException(new MqttCommunicationException("The connection was closed."));
            // A connection that a newer one has replaced no longer speaks for the client.
            if (s == session)
                DisconnectedHandler?.Invoke(new MqttClientDisconnectedEventArgs(s.WasConnected));
        }

        static void Rethrow(Task t)
        {
            if (t.IsFaulted)
                throw t.Exception.InnerException;
        }

        static Exception Wrap(Exception e)
        {
            if (e is MqttCommunicationException || e is MqttProtocolViolationException || e is OperationCanceledException)
                return e;
            SocketException se = e as SocketException ?? e.InnerException as SocketException;
            if (se != null && se.SocketErrorCode == SocketError.TimedOut)
                return new MqttCommunicationTimedOutException();
            return new MqttCommunicationException(e);
        }
    }
}

namespace MQTTnet.Client.Connecting
{
    /// <summary>
    /// Always empty in this stub; MQTTnet's result carries the CONNACK outcome, such as ResultCode
    /// and IsSessionPresent.
    /// </summary>
    public class MqttClientAuthenticateResult
    {
    }

    public class MqttClientConnectedEventArgs : EventArgs
    {
        public MqttClientConnectedEventArgs(MqttClientAuthenticateResult result)
        {
            AuthenticateResult = result;
        }

        public MqttClientAuthenticateResult AuthenticateResult { get; }
    }
}

namespace MQTTnet.Client.Disconnecting
{
    public class MqttClientDisconnectedEventArgs : EventArgs
    {
        public MqttClientDisconnectedEventArgs(bool clientWasConnected)
        {
            ClientWasConnected = clientWasConnected;
        }

        public bool ClientWasConnected { get; }
    }
}

namespace MQTTnet.Client.Publishing
{
    /// <summary>
    /// Always empty in this stub; MQTTnet's publish result reports a ReasonCode and the packet
    /// identifier.
    /// </summary>
    public class MqttClientPublishResult
    {
    }
}
