/*
 * Runs a single-client, asynchronous named-pipe server that reads newline-terminated lines and
 * raises OnReceive for each non-empty one. Start is called once. When the client disconnects or a
 * read fails while still running, the pipe is disconnected and a new wait begins. The server keeps
 * accepting clients this way until Close clears the running flag.
 */
using System;
using System.IO;
using System.IO.Pipes;

namespace Main
{
	class IDEComm
	{
		NamedPipeServerStream namedPipeServer;
		StreamReader streamReader;
		StreamWriter streamWriter;
		public event EventHandler<string> OnReceive;
		bool running = true;

		public IDEComm()
		{
			namedPipeServer = new NamedPipeServerStream("RTCU-instex", PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
			streamReader = new StreamReader(namedPipeServer);
			streamWriter = new StreamWriter(namedPipeServer);
		}
		~IDEComm()
		{
			running = false;
			namedPipeServer.Close();
		}

		public void Start()
		{
			namedPipeServer.BeginWaitForConnection(new AsyncCallback(WaitForConnectionCallback), null);
		}
		public void Close()
		{
			running = false;
			namedPipeServer.Close();
		}

		private void WaitForConnectionCallback(IAsyncResult iar)
		{
			try
			{
				//wait for a connection to happen, and then read lines while running
				namedPipeServer.EndWaitForConnection(iar);

				while (running == true)
				{
					var reply = Read();

					// ReadLine returns null at end of stream, which ends the loop and triggers the
					// reconnect in the finally block.
					if (reply == null)
						break;

					if (reply.Length > 0)
						OnReceive(this, reply);
				}
			}
			catch { }
			finally
			{
				//Clean up if we exited the loop
				if (running == true)
				{
					try
					{
						namedPipeServer.Disconnect();
						namedPipeServer.BeginWaitForConnection(new AsyncCallback(WaitForConnectionCallback), null);
					}
					catch (ObjectDisposedException) { }
				}
			}
		}

		public void Write(string str)
		{
			streamWriter.WriteLine(str);
			streamWriter.Flush();
			// Blocks until the client has read everything written, so Write returns only after the
			// line was taken. Pipes on Unix are sockets without that wait; the flushed line is sent.
			if (Environment.OSVersion.Platform != PlatformID.Unix)
				namedPipeServer.WaitForPipeDrain();
		}
		public string Read()
		{
			if (namedPipeServer.IsConnected == true)
				return streamReader.ReadLine();

			return null;
		}
	}
}
