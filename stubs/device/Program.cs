// Stand-in for the device, which is a host that is not rebuilt here. It connects to the broker with
// the program's settings, subscribes RTCU/<serial>/C2D/#, prints each message as
// "<topic after the serial> <hex payload>", answers C2D/attach with the lines of an answer file and
// publishes each such line read from standard input. It computes nothing of its own.
//
//   mono device.exe <serial> [answer file] [-h host] [-p port] [-u user] [-P password]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Client.Options;
using MQTTnet.Protocol;

static class Program
{
    static IMqttClient client;
    static string baseTopic;
    static string[] answers = new string[0];

    static int Main(string[] args)
    {
        string host = "127.0.0.1", user = "instexec", pass = "instexec", answerFile = null;
        int port = 18883;
        uint serial = 0;
        bool haveSerial = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "-h": host = args[++i]; break;
                case "-p": port = int.Parse(args[++i]); break;
                case "-u": user = args[++i]; break;
                case "-P": pass = args[++i]; break;
                default:
                    if (!haveSerial)
                        haveSerial = uint.TryParse(args[i], out serial);
                    else
                        answerFile = args[i];
                    break;
            }
        }
        if (!haveSerial)
        {
            Console.Error.WriteLine("usage: device.exe <serial> [answer file] [-h host] [-p port] [-u user] [-P password]");
            return 2;
        }
        answerFile = answerFile ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "answers.txt");
        answers = File.ReadAllLines(answerFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).ToArray();
        baseTopic = string.Format("RTCU/{0:D9}", serial);

        IMqttClientOptions options = new MqttClientOptionsBuilder()
            .WithTcpServer(host, port)
            .WithCredentials(user, pass)
            .WithClientId("device-" + serial)
            .Build();
        client = new MqttFactory().CreateMqttClient();
        client.UseConnectedHandler(async e =>
        {
            await client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(baseTopic + "/C2D/#").WithAtLeastOnceQoS().Build());
            Console.Error.WriteLine("connected, subscribed {0}/C2D/#", baseTopic);
        });
        client.UseApplicationMessageReceivedHandler(e =>
        {
            string topic = e.ApplicationMessage.Topic.Substring(baseTopic.Length);
            Console.WriteLine("{0} {1}", topic, BitConverter.ToString(e.ApplicationMessage.Payload).Replace("-", ""));
            if (topic == "/C2D/attach")
            {
                foreach (string line in answers)
                    Publish(line);
            }
        });

        // Connect, and again whenever the connection is lost.
        new Thread(() =>
        {
            while (true)
            {
                if (!client.IsConnected)
                {
                    try
                    {
                        client.ConnectAsync(options, CancellationToken.None).Wait();
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("connect failed: {0}", e.GetBaseException().Message);
                    }
                }
                Thread.Sleep(2000);
            }
        }) { IsBackground = true }.Start();

        string input;
        while ((input = Console.ReadLine()) != null)
        {
            if (input.Trim().Length > 0)
                Publish(input);
        }
        if (client.IsConnected)
            client.DisconnectAsync().Wait();
        return 0;
    }

    // Publishes one "<topic after the serial> <hex payload>" line.
    static void Publish(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 2);
        string hex = parts.Length > 1 ? string.Concat(parts[1].Where(c => !char.IsWhiteSpace(c))) : "";
        try
        {
            byte[] payload = new byte[hex.Length / 2];
            for (int i = 0; i < payload.Length; i++)
                payload[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            client.PublishAsync(new MqttApplicationMessageBuilder()
                .WithTopic(baseTopic + parts[0])
                .WithPayload(payload)
                .WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce)
                .Build()).Wait();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("cannot publish '{0}': {1}", line, e.GetBaseException().Message);
        }
    }
}
