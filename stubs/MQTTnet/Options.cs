// Stand-in for the MQTTnet 3 library: client options (server, credentials, client id, will).
using System;

namespace MQTTnet.Client.Options
{
    /// <summary>
    /// Server, port, user name and password are flat members in this stub; MQTTnet's options keep
    /// them in ChannelOptions and in a Credentials object.
    /// </summary>
    public interface IMqttClientOptions
    {
        string ClientId { get; }
        string Server { get; }
        int Port { get; }
        string UserName { get; }
        string Password { get; }
        MqttApplicationMessage WillMessage { get; }
        TimeSpan KeepAlivePeriod { get; }
        TimeSpan CommunicationTimeout { get; }
    }

    public class MqttClientOptions : IMqttClientOptions
    {
        public string ClientId { get; set; } = Guid.NewGuid().ToString("N");
        public string Server { get; set; }
        public int Port { get; set; } = 1883;
        public string UserName { get; set; }
        public string Password { get; set; }
        public MqttApplicationMessage WillMessage { get; set; }
        public TimeSpan KeepAlivePeriod { get; set; } = TimeSpan.FromSeconds(15);
        public TimeSpan CommunicationTimeout { get; set; } = TimeSpan.FromSeconds(10);
    }

    public class MqttClientOptionsBuilder
    {
        readonly MqttClientOptions options = new MqttClientOptions();

        public MqttClientOptionsBuilder WithTcpServer(string server, int port)
        {
            options.Server = server;
            options.Port = port;
            return this;
        }

        public MqttClientOptionsBuilder WithCredentials(string user, string password)
        {
            options.UserName = user;
            options.Password = password;
            return this;
        }

        public MqttClientOptionsBuilder WithClientId(string clientId)
        {
            options.ClientId = clientId;
            return this;
        }

        public MqttClientOptionsBuilder WithWillMessage(MqttApplicationMessage will)
        {
            options.WillMessage = will;
            return this;
        }

        // MQTT 3.1.1 has no will delay; the value is accepted and not sent.
        public MqttClientOptionsBuilder WithWillDelayInterval(uint seconds)
        {
            return this;
        }

        public MqttClientOptionsBuilder WithKeepAlivePeriod(TimeSpan period)
        {
            options.KeepAlivePeriod = period;
            return this;
        }

        public IMqttClientOptions Build()
        {
            if (string.IsNullOrEmpty(options.Server))
                throw new ArgumentException("Server is not set.");
            return options;
        }
    }
}
