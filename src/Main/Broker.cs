/*
 * Manages one mosquitto child process, with ProcLock guarding the proc field. Start stops any
 * instance named in the pid file and rewrites the configuration, creating the password file if it
 * is absent. It then launches mosquitto.exe from the mqtt folder and treats an exit within one
 * second as a failed start, reported through OnError. IsRunning polls the held process. Stop
 * detaches it under the lock, then shuts it down by signalling a named event derived from its
 * process id, falling back to Kill.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Main
{
	class Broker
	{
		Process proc = null;
		/// <summary>
		/// Set after each launch; IsRunning clears it so an exit code is logged only once per run.
		/// </summary>
		bool running = false;
		bool stopping = false;
		bool debug = false;
		/// <summary>
		/// When true, Start adds -v and does not set CreateNoWindow.
		/// </summary>
		public bool Debug { set { debug = value; } }
		string mqtt_dir;
		/// <summary>
		/// Serialises access to proc between Start, Stop and IsRunning.
		/// </summary>
		object ProcLock = new object();
		public int Port { get { return Properties.Settings.Default.Port; } }
		string cfg_file;

		public Broker()
		{
			mqtt_dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mqtt");
		}

		~Broker()
		{
			Stop();
		}

		/// <summary>
		/// Raised if something goes wrong.
		/// </summary>
		public event EventHandler<string> OnError;

		/// <summary>
		/// Returns true if a broker is running locally.
		/// </summary>
		/// <returns></returns>
		public bool IsRunning()
		{
			// If Start threw after creating proc but before it ran, HasExited throws
			// InvalidOperationException and this reports false.
			lock (ProcLock)
			{
				try
				{
					if (proc != null)
					{
						// Refresh discards cached process information so HasExited reflects the
						// current state.
						proc.Refresh();
						if (proc.HasExited)
						{
							if( running )
							{
								Console.WriteLine("Broker stopped: {0}", proc.ExitCode);
								running = false;
							}
							return false;
						}
						return true;
					}
				}
				catch(InvalidOperationException)
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Stops a process by shutting down mosquitto nicely
		/// </summary>
		/// <param name="p">Process</param>
		/// <returns></returns>
		bool StopProcess(Process p)
		{
			if (p != null)
			{
				try
				{
					// if it is a file then we know the name of the process. Shut it down nicely
					string stop_file = String.Format("mosq{0}_shutdown", p.Id);
					// For process id 1234 the event name is mosq1234_shutdown; if no such event
					// exists, the catch below kills the process instead.
					EventWaitHandle wh = EventWaitHandle.OpenExisting(stop_file);
					wh.Set();
					wh.Close();
					// now wait for process to exit
					if (p.WaitForExit(5000) == false)
					{
						// After a forced kill, control falls through to the one-second check below
						// instead of returning.
						p.Kill();
					}
					else
					{
						return true;
					}
				}
				catch (WaitHandleCannotBeOpenedException)
				{
					p.Refresh();
					if (p.HasExited == false)
					{
						p.Kill();
					}
				}
				// double check it all worked
				if (p.WaitForExit(1000))
				{
					return true;
				}
			}
			// A null process, or one still alive a second after being killed, yields false.
			return false;
		}

		/// <summary>
		/// Try to stop any broker that has been left running when we exited/crashed
		/// </summary>
		void StopOld()
		{
			string pid_file = System.IO.Path.Combine(Data.StoragePaths.P.MqttConfigFolder, "pid_file");
			int pid;
			// The pid file path matches the pid_file line WriteConfig writes, and only its first
			// line is parsed.
			if (File.Exists(pid_file) && int.TryParse(File.ReadAllLines(pid_file)[0], out pid))
			{
				try
				{
					Process p = Process.GetProcessById(pid);
					// The name check avoids killing an unrelated process that reused the recorded
					// id.
					if (p.HasExited == false && p.ProcessName == "mosquitto")
					{
						StopProcess(p);
					}
				}
				catch (ArgumentException)
				{
				}
			}
		}

		/// <summary>
		/// Quotes a value as a single command line argument.
		/// </summary>
		static string QuoteArgument(string value)
		{
			// Follows the Windows argument convention, where backslashes are doubled only before a
			// quote or the closing quote. For example, a\"b becomes "a\\\"b" and x\ becomes "x\\".
			StringBuilder sb = new StringBuilder("\"");
			int backslashes = 0;
			foreach (char ch in value ?? String.Empty)
			{
				if (ch == '\\')
				{
					backslashes++;
					continue;
				}
				sb.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
				backslashes = 0;
				sb.Append(ch);
			}
			sb.Append('\\', backslashes * 2);
			sb.Append('"');
			return sb.ToString();
		}

		/// <summary>
		/// Write a configuration file for mosquitto.
		/// </summary>
		public void WriteConfig()
		{
			// write a configuration file
			cfg_file = System.IO.Path.Combine(Data.StoragePaths.P.MqttConfigFolder, "mosquitto.conf");
			// cfg_file is assigned before the try block, so a failure while writing can delete the
			// partial file.
			string pwfile = System.IO.Path.Combine(Data.StoragePaths.P.MqttConfigFolder, "password_file");

			try
			{
				// Closed before the password tool runs, so the configuration is complete even if
				// password creation fails.
				using (System.IO.StreamWriter f = new System.IO.StreamWriter(cfg_file))
				{
					f.WriteLine("pid_file " + System.IO.Path.Combine(Data.StoragePaths.P.MqttConfigFolder, "pid_file"));
					f.WriteLine("listener {0} 127.0.0.1", Properties.Settings.Default.Port);
					f.WriteLine("protocol mqtt");
					// if password_file set then we only accept local connections with authentication.
					f.WriteLine("password_file " + pwfile);
				}

				// See if password file exists. If it doesn't, make it using mosquitto_passwd.exe
				if (File.Exists(pwfile) == false)
				{
					try
					{
						Process p = new Process();
						ProcessStartInfo info = new ProcessStartInfo(Path.Combine(mqtt_dir, "mosquitto_passwd.exe"));
						// -c creates the file and -b takes the user and password from the command
						// line.
						info.Arguments = "-c -b \"" + pwfile + "\" " + QuoteArgument(Properties.Settings.Default.User) + " " + QuoteArgument(Properties.Settings.Default.Pass);
						info.WindowStyle = ProcessWindowStyle.Hidden;
						info.UseShellExecute = false;
						info.WorkingDirectory = mqtt_dir;
						info.EnvironmentVariables["MOSQUITTO_DIR"] = mqtt_dir;
						p.StartInfo = info;
						p.Start();
						// Waiting for the tool to finish makes the existence check below reflect
						// its result.
						p.WaitForExit();
						if (File.Exists(pwfile))
						{
							// Password file generated. Now make it so everyone can read it
							try
							{
								FileInfo fi = new FileInfo(pwfile);
								FileSecurity test = fi.GetAccessControl();
								// WorldSid is the Everyone group; only Read is added.
								test.AddAccessRule(
									new System.Security.AccessControl.FileSystemAccessRule(
										new System.Security.Principal.SecurityIdentifier(WellKnownSidType.WorldSid, null),
										FileSystemRights.Read,
										AccessControlType.Allow
									)
								);
								fi.SetAccessControl(test);
							}
							catch
							{
							}
						}
					}
					catch
					{
					}
				}
			}
			catch (Exception e)
			{
				// Clearing cfg_file tells Start not to launch; password errors are swallowed above
				// and never reach here.
				OnError(this, "Failed to write config: " + e.Message);
				if (cfg_file != null)
				{
					File.Delete(cfg_file);
					cfg_file = null;
				}
			}
		}

		/// <summary>
		/// Start the broker if it isn't currently running.
		/// </summary>
		public void Start()
		{
			lock (ProcLock)
			{
				// proc is null before the first start and after a failed start or Stop, so Start
				// can be retried.
				if (proc == null)	// no process running
				{
					StopOld();	// shouldn't need this but make sure we don't have multiple copies running
					WriteConfig(); // write a config file for mosquitto

					if (cfg_file != null)   // only bother if we could create the config file
					{
						try
						{
							proc = new Process();
							ProcessStartInfo info = new ProcessStartInfo(Path.Combine(mqtt_dir, "mosquitto.exe"));
							info.WindowStyle = ProcessWindowStyle.Hidden;
							info.UseShellExecute = false;
							info.WorkingDirectory = mqtt_dir;
							if (debug == false)
							{
								info.CreateNoWindow = true;
								info.Arguments = "-c \"" + cfg_file + "\"";
							}
							else
							{
								info.Arguments = "-v -c \"" + cfg_file + "\"";
							}
							info.EnvironmentVariables["MOSQUITTO_DIR"] = mqtt_dir;
							proc.StartInfo = info;
							proc.Start();
							stopping = false;
							running = true;

							// An exit within one second is treated as a failed start; exit codes 1
							// and 3 get their own messages.
							if (proc.WaitForExit(1000))
							{
								int ec = proc.ExitCode;
								Console.WriteLine("Failed to start broker: {0}", ec);
								proc = null;
								switch (ec)
								{
									case 1:
										OnError(this, "Failed to start broker. Socket might be in use.");
										break;
									case 3:
										OnError(this, "Failed to start broker. Invalid configuration.");
										break;
									default:
										OnError(this, "Failed to start broker, unexpected error " + ec.ToString() + ".");
										break;
								}
							}
						}
						catch (System.ComponentModel.Win32Exception e)
						{
							// Thrown when the executable cannot be started; proc is cleared so
							// Start can be retried.
							Console.WriteLine(e.Message);
							proc = null;
							OnError(this, "Failed to start broker: " + e.Message);
						}
					}
				}
			}
		}

		/// <summary>
		/// Stop the broker if it is running
		/// </summary>
		public void Stop()
		{
			Process p = null;
			lock (ProcLock)
			{
				if (proc != null)
				{
					// Detaching proc under the lock lets the shutdown waits, up to six seconds,
					// run without holding ProcLock.
					p = proc;
					proc = null;
					stopping = true;
				}
			}
			if (p != null)
			{
				StopProcess(p);
			}
		}
	}
}
