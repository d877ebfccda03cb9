// Stand-in for the MQTTnet 3 library: application messages, topic filters and their builders.
using System;
using MQTTnet.Protocol;

namespace MQTTnet
{
    public class MqttFactory
    {
        public Client.IMqttClient CreateMqttClient()
        {
            return new Client.MqttClient();
        }
    }

    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; } = new byte[0];
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
    }

    public class MqttApplicationMessageBuilder
    {
        readonly MqttApplicationMessage message = new MqttApplicationMessage();

        public MqttApplicationMessageBuilder WithTopic(string topic)
        {
            message.Topic = topic;
            return this;
        }

        public MqttApplicationMessageBuilder WithPayload(byte[] payload)
        {
            message.Payload = payload ?? new byte[0];
            return this;
        }

        public MqttApplicationMessageBuilder WithQualityOfServiceLevel(MqttQualityOfServiceLevel qos)
        {
            message.QualityOfServiceLevel = qos;
            return this;
        }

        /// <summary>
        /// Build returns the single message that the builder holds, so a later With call also
        /// changes a message that was already built; MQTTnet's builder creates a new message on
        /// each Build.
        /// </summary>
        public MqttApplicationMessage Build()
        {
            if (string.IsNullOrEmpty(message.Topic))
                throw new ArgumentException("Topic is not set.");
            return message;
        }
    }

    public class MqttTopicFilter
    {
        public string Topic { get; set; }
        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }
    }

    public class MqttTopicFilterBuilder
    {
        readonly MqttTopicFilter filter = new MqttTopicFilter();

        public MqttTopicFilterBuilder WithTopic(string topic)
        {
            filter.Topic = topic;
            return this;
        }

        public MqttTopicFilterBuilder WithAtLeastOnceQoS()
        {
            filter.QualityOfServiceLevel = MqttQualityOfServiceLevel.AtLeastOnce;
            return this;
        }

        public MqttTopicFilter Build()
        {
            if (string.IsNullOrEmpty(filter.Topic))
                throw new ArgumentException("Topic is not set.");
            return filter;
        }
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(MqttApplicationMessage message)
        {
            ApplicationMessage = message;
        }

        public MqttApplicationMessage ApplicationMessage { get; }
    }
}

namespace MQTTnet.Protocol
{
    /// <summary>
    /// Only levels 0 and 1 exist in this stub; MQTTnet also defines ExactlyOnce with the value 2.
    /// </summary>
    public enum MqttQualityOfServiceLevel
    {
        AtMostOnce = 0,
        AtLeastOnce = 1,
    }
}

namespace MQTTnet.Exceptions
{
    public class MqttCommunicationException : Exception
    {
        public MqttCommunicationException(string message) : base(message) { }
        public MqttCommunicationException(Exception inner) : base(inner.Message, inner) { }
    }

    public class MqttCommunicationTimedOutException : MqttCommunicationException
    {
        public MqttCommunicationTimedOutException() : base("The operation has timed out.") { }
    }

    public class MqttProtocolViolationException : Exception
    {
        public MqttProtocolViolationException(string message) : base(message) { }
    }
}
