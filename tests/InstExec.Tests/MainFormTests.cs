/*
 * Exercises the main window of the running program through reflection into its private fields and
 * methods, the test device, a second MQTT client, the program's named pipe and, for layout saving,
 * separate runs of the built program. App.Field and App.Form reach controls and windows, Call
 * invokes private MainForm methods such as SetSerial, SaveLayout and LoadLayout, and Private reads
 * private fields of any object. The main window is shared across tests, so each test that changes
 * the serial, open windows, flags, layouts or names puts them back in a finally block. Assertions
 * are kept off the UI thread: Ui.Run returns the values and the test checks them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using ControlLibrary;
using Main;
using Main.Controls;
using Main.Controls.Containers;
using Main.Data;
using Main.Modules.Core;
using Main.Properties;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Client.Options;
using MQTTnet.Protocol;
using WrapMiscDLL;
using Xunit;

namespace InstExec.Tests
{
    /// <summary>
    /// The jobs of the main window, through the program's one MainForm and the test device.
    /// </summary>
    public class MainFormTests
    {
        /// <summary>
        /// Not the test device's serial; it shows in the serial box padded to nine digits,
        /// "000654321".
        /// </summary>
        const uint OtherSerial = 654321;

        static DeviceComm Comm => DeviceComm.Instance;

        public MainFormTests()
        {
            // Started for every test instance; BackToTestDevice and the pipe tests expect it to be
            // up.
            Device.Start();
        }

        /// <summary>
        /// Walks the base types because GetField with NonPublic does not return private fields
        /// declared on a base class; throws MissingFieldException naming the runtime type when none
        /// has the field.
        /// </summary>
        static T Private<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>
        /// Runs on App.Main; an exception from the method reaches the caller wrapped in
        /// TargetInvocationException.
        /// </summary>
        static object Call(string method, params object[] args)
        {
            return typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(App.Main, args);
        }

        /// <summary>
        /// Reads the connection LED's text on the UI thread; the tests compare it with states such
        /// as "Connected".
        /// </summary>
        static string Led => Ui.Run(() => App.Field<BiLedWithLabel>("connectionLed").Text);

        static string Box(string name) => Ui.Run(() => App.Field<TextBox>(name).Text);

        /// <summary>
        /// Single throws unless exactly one holder wraps this form.
        /// </summary>
        static FormHolder Holder(BaseForm form) => App.Field<List<FormHolder>>("forms").Single(h => h.Form == form);

        /// <summary>Switches serial as the command line and the pipe do, and waits for the test device.</summary>
        static void BackToTestDevice()
        {
            // SetSerial runs on a thread-pool thread and the test blocks until it returns; then up
            // to 20 s for the device and the LED.
            Task.Run(() => Call("SetSerial", Device.Serial)).Wait();
            Assert.True(Ui.WaitFor(() => Comm.DeviceConnected && Led == "Connected", 20000));
        }

        /// <summary>
        /// Byte 0, target and app as zero-terminated ASCII, the version as two bytes and the
        /// runtime as four, both little-endian from BinaryWriter.
        /// </summary>
        static byte[] Status(string target, string app, ushort version, uint runtime)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write((byte)0);
            w.Write(Encoding.ASCII.GetBytes(target + "\0" + app + "\0"));
            w.Write(version);
            w.Write(runtime);
            return ms.ToArray();
        }

        [Fact]
        public void StatusShowsTheDeviceAndALowRuntimeIsRejected()
        {
            // A second device on another serial, that answers only when the test says so.
            string topic = string.Format("RTCU/{0:D9}", OtherSerial);
            // Set when the program publishes on this serial's attach topic, which shows SetSerial
            // reached the broker.
            var attached = new ManualResetEventSlim();
            IMqttClient other = new MqttFactory().CreateMqttClient();
            other.UseApplicationMessageReceivedHandler(e => { if (e.ApplicationMessage.Topic == topic + "/C2D/attach") attached.Set(); });
            // Uses the same broker settings as the program, so both clients meet on one broker.
            other.ConnectAsync(new MqttClientOptionsBuilder()
                .WithTcpServer(Settings.Default.Host, Settings.Default.Port)
                .WithCredentials(Settings.Default.User, Settings.Default.Pass)
                .WithClientId("other-device").Build(), CancellationToken.None).Wait();
            other.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(topic + "/C2D/#").WithAtLeastOnceQoS().Build()).Wait();
            // Publishes with QoS 1 and blocks until the publish completes.
            Action<string, byte[]> publish = (t, p) => other.PublishAsync(new MqttApplicationMessageBuilder()
                .WithTopic(topic + t).WithPayload(p).WithQualityOfServiceLevel(MqttQualityOfServiceLevel.AtLeastOnce).Build()).Wait();
            try
            {
                // SetSerial is called off the UI thread and waited for, as in BackToTestDevice.
                Task.Run(() => Call("SetSerial", OtherSerial)).Wait();
                Assert.True(attached.Wait(10000));
                // Until a status arrives the LED waits and the device is not connected.
                Assert.Equal("Waiting for device", Led);
                Assert.Equal("000654321", Box("serialNumber"));

                // Runtime 0x022805 shows as "2.40.05" (0x02, 0x28 = 40, 0x05) and version 301 as
                // "v3.01".
                publish("/status", Status("NX-400", "plant", 301, 0x022805));
                Assert.True(Ui.WaitFor(() => Led == "Connected" && Box("rtVerStatus") == "2.40.05"));
                Assert.True(Comm.DeviceConnected);
                Assert.Equal("NX-400", Box("targetName"));
                Assert.Equal("000654321", Box("serialNumber"));
                Assert.Equal("plant v3.01", Box("appStatus"));

                // The device is lost and comes back with runtime 2.31.00.
                publish("/lost", new byte[] { 0 });
                publish("/status", Status("NX-400", "plant", 301, 0x021F00));
                Assert.True(Ui.WaitFor(() => Led == "Invalid Runtime version" && Box("rtVerStatus") == "2.31.00"));
                Assert.False(Comm.DeviceConnected);
            }
            finally
            {
                // Disconnect first so the other client does not answer after the switch back.
                other.DisconnectAsync().Wait();
                BackToTestDevice();
            }
        }

        /// <summary>Group labels and entry names of the module list, in order.</summary>
        static List<string> ModuleList()
        {
            // Each ModuleItem maps to its holder's showName; other controls are group labels and
            // give their Text. Single throws if an item has no holder.
            var holders = App.Field<List<FormHolder>>("forms");
            return App.Field<TableLayoutPanel>("libTable").Controls.Cast<Control>()
                .Select(c => c is ModuleItem ? holders.Single(h => h.Module == c).showName : c.Text).ToList();
        }

        [Fact]
        public void InfoFillsTheModuleListAndEntriesShowTheirWindows()
        {
            // IO (1: counts at 5..11) and GNSS (1: info, flags 1 = present).
            var info = new byte[] { 1, 2 }
                .Concat(Encoding.ASCII.GetBytes("IO\0")).Concat(new byte[] { 12, 1, 0, 0, 0, 0, 0, 0, 2, 2, 0, 0, 0 })
                .Concat(Encoding.ASCII.GetBytes("GNSS\0")).Concat(new byte[] { 5, 1, 1, 0, 0, 0 }).ToArray();
            // Published once; the wait below covers the time until both entries appear.
            Device.Publish("/info", info);
            Assert.True(Ui.WaitFor(() => ModuleList().Contains("IO") && ModuleList().Contains("GNSS")));

            List<string> list = Ui.Run(ModuleList);
            // Fixed groups come first in this order.
            Assert.Equal(new[] { "Core", "Insight!", "Global Log", "IO", "Power supplies", "Communication" }, list.Take(6));
            Assert.True(list.IndexOf("Communication") < list.IndexOf("Sensors"));
            // GNSS is the first entry under the Sensors label.
            Assert.Equal("GNSS", list[list.IndexOf("Sensors") + 1]);
            // RCH was not in the info payload, so it has no entry.
            Assert.DoesNotContain("RCH", list);
            // Entries between Communication and the next group label must be sorted by name.
            List<string> communication = list.Skip(list.IndexOf("Communication") + 1).TakeWhile(s => s != "Network" && s != "Sensors").ToList();
            Assert.Equal(communication.OrderBy(s => s), communication);

            // Asserts stay off the UI thread: there a failure would end in Mono's exception dialog.
            IoForm io = App.Form<IoForm>();
            FormHolder holder = Holder(io);
            // Runs the action and reads the checkbox and visibility in one UI call, so the asserts
            // run on the test thread.
            Func<Action, Tuple<bool, bool>> after = act => Ui.Run(() => { act(); return Tuple.Create(holder.Module.Checked, io.Visible); });
            try
            {
                Assert.Equal(Tuple.Create(true, true), after(() => holder.Module.Checked = true));
                // Closing hides the window and unchecks its entry; the next line checks the form
                // is not disposed.
                Assert.Equal(Tuple.Create(false, false), after(io.Close));
                Assert.False(io.IsDisposed);

                Assert.Equal(Tuple.Create(true, true), after(() => holder.Module.Checked = true));
                // OnKeyDown is protected; Ctrl+W must hide the window and uncheck the entry as
                // Close does.
                Assert.Equal(Tuple.Create(false, false), after(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(io, new object[] { new KeyEventArgs(Keys.Control | Keys.W) })));
            }
            finally
            {
                // Unchecked even on failure, so later tests find the IO window closed.
                Ui.Run(() => holder.Module.Checked = false);
            }
        }

        [Fact]
        public void AWindowShownTheFirstTimeLiesBesideTheMainWindow()
        {
            // a serial port that no other test lists: its window is made and shown here first
            Device.Publish("/D2C/VCOM", Modules.Msg((byte)1, "COM-3", 0x0Du, 1u, 9600u, (byte)8, (byte)0, (byte)1, false));
            SerForm serial = Modules.Open<SerForm>("Serial port 4 ( RS232 )");
            try
            {
                // The first show places the window where FindLocation says, computed now on the UI
                // thread.
                Assert.Equal(Ui.Run(() => (Point)Call("FindLocation", serial)), Ui.Run(() => serial.Location));
            }
            finally
            {
                // Sent even on failure, with first byte 2 and the same port name.
                Device.Publish("/D2C/VCOM", Modules.Msg((byte)2, "COM-3"));
            }
        }

        /// <summary>Presses F1 in the control as its window gets the key, and returns the text of the
        /// message box that answers (the help file is not beside the test runner), which it closes.</summary>
        static string PressF1(Control c)
        {
            // WndProc is protected, so it is fetched by reflection.
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            // BeginInvoke queues the call so Ui.Run returns before the modal message box takes the
            // UI thread; CloseMessageBox then reads and closes it.
            Ui.Run(() => c.BeginInvoke((Action)(() => wndProc.Invoke(c, new object[] { Message.Create(c.Handle, 0x100, (IntPtr)0x70, IntPtr.Zero) }))));
            return Modules.CloseMessageBox();
        }

        [Fact]
        public void F1InTheMainWindowAndInAModuleWindowOpensTheHelp()
        {
            // as MainForm_Load does
            Ui.Run(() => Utils.AddHelpFor(App.Main, "10000"));
            // The text box is in the main window; the help file is missing beside the runner, so
            // the box text ends with this.
            Assert.EndsWith("RTCUIEX.chm is missing.", PressF1(App.Field<TextBox>("serialNumber")));

            LogForm log = App.Form<LogForm>();
            // Opened so the log control's handle exists and takes the key.
            Ui.Run(() => Holder(log).Module.Checked = true);
            try
            {
                // A control inside a module window must lead to the same help message.
                Assert.EndsWith("RTCUIEX.chm is missing.", PressF1(Ui.Run(() => log.Controls.Find("logControl1", true).Single())));
            }
            finally
            {
                // Closed even on failure, so later tests find the log window closed.
                Ui.Run(() => Holder(log).Module.Checked = false);
            }
        }

        [Fact]
        public void SaveAndLoadConfigRestorePositionsAndOpenWindows()
        {
            // A unique name so parallel or repeated runs do not share the file.
            string path = Path.Combine(Path.GetTempPath(), "shell-" + Guid.NewGuid().ToString("N") + ".iexconfig");
            MainForm main = App.Main;
            BatteryForm battery = App.Form<BatteryForm>();
            LogForm log = App.Form<LogForm>();
            Point mainAt = Ui.Run(() => main.DesktopLocation);
            try
            {
                Ui.Run(() =>
                {
                    // Log is opened then closed before saving, so the saved layout has it closed.
                    Holder(log).Module.Checked = true;
                    Holder(log).Module.Checked = false;
                    Holder(battery).Module.Checked = true;
                    battery.Location = new Point(150, 160);
                    main.DesktopLocation = new Point(40, 50);
                    // SaveLayout stores battery at 150,160 open, log closed and main at 40,50.
                    Call("SaveLayout", path);

                    // Everything is changed before loading, so each assert below proves LoadLayout
                    // restored it.
                    battery.Location = new Point(400, 300);
                    Holder(battery).Module.Checked = false;
                    Holder(log).Module.Checked = true;
                    main.DesktopLocation = new Point(60, 70);

                    Call("LoadLayout", path);
                });
                Assert.Equal(new Point(40, 50), Ui.Run(() => main.DesktopLocation));
                Assert.Equal(new Point(150, 160), Ui.Run(() => battery.Location));
                Assert.True(Ui.Run(() => Holder(battery).Module.Checked && battery.Visible));
                Assert.False(Ui.Run(() => Holder(log).Module.Checked || log.Visible));
            }
            finally
            {
                // Puts back the open windows and main position even on failure.
                Ui.Run(() =>
                {
                    Holder(battery).Module.Checked = false;
                    Holder(log).Module.Checked = false;
                    main.DesktopLocation = mainAt;
                });
                // Deleted after the finally work; the file only served this test.
                File.Delete(path);
            }
        }

        [Fact]
        public void ResetLayoutForgetsLayoutsAndPutsWindowsBesideTheMainWindow()
        {
            MainForm main = App.Main;
            BatteryForm battery = App.Form<BatteryForm>();
            RCHForm rch = App.Form<RCHForm>();
            var storage = App.Field<LayoutStorage>("layoutStorage");
            try
            {
                Ui.Run(() =>
                {
                    Holder(battery).Module.Checked = true;
                    battery.Location = new Point(500, 400);
                    rch.Location = new Point(5, 5);
                    // A stored layout to check that the reset removes it.
                    storage.SetLayout(new LayoutData { name = "Power supplies" });
                    App.Field<ToolStripMenuItem>("resetLayoutToolStripMenuItem").PerformClick();
                });
                // The reset drops stored layouts.
                Assert.Null(storage.GetLayout("Power supplies"));
                // The open battery window goes to the main window's right edge, top aligned.
                Assert.Equal(Ui.Run(() => new Point(main.Location.X + main.Width, main.Location.Y)), Ui.Run(() => battery.Location));
                // The RCH window, not opened here, is moved to 0,0.
                Assert.Equal(Point.Empty, Ui.Run(() => rch.Location));
            }
            finally
            {
                Ui.Run(() => Holder(battery).Module.Checked = false);
            }
        }

        /// <summary>Sets a form's flags as its own controls do (KeepMonitor and the virtual mask have protected setters).</summary>
        static void SetFlags(BaseForm f, bool log, bool monitor, bool keep, uint virt)
        {
            // Log and monitor flags have public setters.
            f.LogEnabled = log;
            f.MonitorEnabled = monitor;
            // KeepMonitor's setter is protected, so it is reached by reflection.
            typeof(BaseForm).GetProperty("KeepMonitor").SetValue(f, keep);
            // The uint overload is picked by its parameter list.
            typeof(BaseForm).GetMethod("VirtualEnabledSet", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(uint) }, null)
                .Invoke(f, new object[] { virt });
        }

        [Fact]
        public void DisableMenuClearsTheFlagsOfEveryWindow()
        {
            // Every window the main form holds, including ones not open.
            var forms = App.Field<List<FormHolder>>("forms").Select(h => h.Form).ToList();
            // The flags are saved first, including the private virtual mask, so the finally block
            // can restore them.
            var saved = Ui.Run(() => forms.Select(f => Tuple.Create(f.LogEnabled, f.MonitorEnabled, f.KeepMonitor, Private<uint>(f, "virtualEnabled"))).ToList());
            // With a null item only the flags are read; otherwise the menu item is clicked first.
            Func<string, List<string>> click = item => Ui.Run(() =>
            {
                if (item != null)
                    App.Field<ToolStripMenuItem>(item).PerformClick();
                // the flags each form keeps set afterwards
                return forms.Select(f => (f.LogEnabled ? "L" : "") + (f.MonitorEnabled ? "M" : "") + (f.KeepMonitor ? "K" : "") + (f.VirtualEnabled ? "V" : "")).ToList();
            });
            // Virtual mask 1 is enough for VirtualEnabled to read true.
            Action setAll = () => Ui.Run(() => forms.ForEach(f => SetFlags(f, true, true, true, 1)));
            try
            {
                setAll();
                // Baseline: every form has all four flags.
                Assert.All(click(null), f => Assert.Equal("LMKV", f));
                // The items act one after another: logging clears L, monitor clears M and K,
                // virtual clears V.
                Assert.All(click("allLoggingToolStripMenuItem"), f => Assert.Equal("MKV", f));
                Assert.All(click("allMonitorToolStripMenuItem"), f => Assert.Equal("V", f));
                Assert.All(click("allVirtualToolStripMenuItem"), f => Assert.Equal("", f));

                setAll();
                // "All" clears every flag in one click.
                Assert.All(click("allToolStripMenuItem"), f => Assert.Equal("", f));
            }
            finally
            {
                // Each form gets its saved flags back, in list order.
                Ui.Run(() =>
                {
                    for (int i = 0; i < forms.Count; i++)
                        SetFlags(forms[i], saved[i].Item1, saved[i].Item2, saved[i].Item3, saved[i].Item4);
                });
            }
        }

        /// <summary>
        /// Lazy makes Start run only once however many pipe tests call Pipe; its default mode also
        /// covers threads racing here.
        /// </summary>
        static readonly Lazy<bool> pipeStarted = new Lazy<bool>(() =>
        {
            // as MainForm_Load does
            App.Field<IDEComm>("ideComm").Start();
            return true;
        });

        static NamedPipeClientStream Pipe()
        {
            // Starts the pipe server on first use.
            _ = pipeStarted.Value;
            var pipe = new NamedPipeClientStream(".", "RTCU-instex", PipeDirection.InOut);
            // Throws after 5 s if no server answers.
            pipe.Connect(5000);
            return pipe;
        }

        static void Send(Stream pipe, string line)
        {
            // Commands are lines ended by "\n" in UTF-8.
            byte[] b = Encoding.UTF8.GetBytes(line + "\n");
            pipe.Write(b, 0, b.Length);
            // Flushed so the line goes out before the test reads or disposes the pipe.
            pipe.Flush();
        }

        [Fact]
        public void PipePortAnswersTheBrokerPortAndTheLineStaysOpen()
        {
            // Two queries on one connection show the line stays open after a reply.
            using (var pipe = Pipe())
            {
                var reader = new StreamReader(pipe);
                Send(pipe, "PORT?");
                Assert.Equal("PORT:" + Settings.Default.Port, reader.ReadLine());
                Send(pipe, "PORT?");
                Assert.Equal("PORT:" + Settings.Default.Port, reader.ReadLine());
            }
        }

        [Fact]
        public void PipeVmapHandsTheMapFileToInsight()
        {
            // Restored in finally so later tests keep the map file they had.
            string old = InsightComm.Instance.VmapFile;
            string path = Path.Combine(Path.GetTempPath(), "shell-test.vmp");
            try
            {
                using (var pipe = Pipe())
                    Send(pipe, "VMAP:" + path);
                Assert.True(Ui.WaitFor(() => InsightComm.Instance.VmapFile == path));
            }
            finally
            {
                InsightComm.Instance.SetVmapFile(old);
            }
        }

        [Fact]
        public void PipeSerSwitchesTheSerial()
        {
            try
            {
                using (var pipe = Pipe())
                    Send(pipe, "SER:" + OtherSerial);
                // Until the connect is through: a switch while it is under way is not this job.
                Assert.True(Ui.WaitFor(() => Comm.Serial == OtherSerial && Box("serialNumber") == "000654321"
                    && Led == "Waiting for device" && Comm.Connected && !Private<bool>(Comm, "connecting"), 10000));
                // The other serial has no device, so the device stays disconnected.
                Assert.False(Comm.DeviceConnected);
            }
            finally
            {
                // Back to the test device over the pipe, with a 20 s wait.
                using (var pipe = Pipe())
                    Send(pipe, "SER:" + Device.Serial);
                Assert.True(Ui.WaitFor(() => Comm.Serial == Device.Serial && Comm.DeviceConnected && Led == "Connected", 20000));
            }
        }

        [Fact]
        public void GlobalLogShowsDeviceMessagesWritesThemToFileAndClears()
        {
            LogForm logForm = App.Form<LogForm>();
            // Private fields: the log control and its list of shown lines.
            LogControl control = Private<LogControl>(logForm, "logControl1");
            StringList list = Private<StringList>(control, "stringList1");
            string file = Path.Combine(Path.GetTempPath(), "shell-" + Guid.NewGuid().ToString("N") + ".log");
            // Kept so restoring does not turn logging off if it was on.
            bool logEnabled = Ui.Run(() => control.LogEnabled);
            // A layout with the window's position and size that turns file logging on or off;
            // logging stays on while saving to file.
            Func<bool, LayoutData> fileLayout = on =>
            {
                var ld = new LayoutData { position = logForm.Location, size = logForm.Size };
                ld.config["log.enabled"] = (on || logEnabled).ToString();
                ld.config["log.file"] = file;
                ld.config["log.savetofile"] = on.ToString();
                return ld;
            };
            Ui.Run(() =>
            {
                Holder(logForm).Module.Checked = true;
                // LoadLayout applies the file settings as a loaded layout would.
                logForm.LoadLayout(fileLayout(true));
            });
            try
            {
                // Byte 0, then 3, then the source and text zero-terminated; the 3 comes back as
                // the second field of the file line.
                Device.Publish("/message", new byte[] { 0, 3 }.Concat(Encoding.UTF8.GetBytes("SHELLTEST\0hello from device\0")).ToArray());
                // Shown as "[SHELLTEST] " followed by the text.
                Assert.True(Ui.WaitFor(() => list.GetAllData().Any(s => s.Contains("[SHELLTEST] ") && s.EndsWith("hello from device"))));
                Assert.True(Ui.WaitFor(() => File.Exists(file) && File.ReadAllText(file).Contains("SHELLTEST")));
                string line = File.ReadAllLines(file).Single(l => l.Contains("SHELLTEST"));
                // File lines are time;3;source;text.
                Assert.EndsWith(";3;SHELLTEST;hello from device", line);
                // The first field must parse as a date.
                Assert.True(DateTime.TryParse(line.Substring(0, line.IndexOf(';')), out _));

                Ui.Run(() => Private<Button>(control, "clearButton").PerformClick());
                // Clearing empties the shown list.
                Assert.Empty(Ui.Run(() => list.GetAllData()));
            }
            finally
            {
                Ui.Run(() =>
                {
                    // Turns file saving off before closing, so nothing more is written.
                    logForm.LoadLayout(fileLayout(false));
                    Holder(logForm).Module.Checked = false;
                });
                File.Delete(file);
            }
        }

        /// <summary>
        /// Runs the built program with a fresh home in its own network namespace (its broker takes
        /// the default port) and its own temporary folder (its pipe socket); returns once it exited.
        /// </summary>
        static int RunProgram(string home, Action<string> whileRunning)
        {
            // CodeBase: the test runner may run a shadow copy of the assembly alone.
            string exe = new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath;
            // This folder becomes TMPDIR, where the program creates its pipe socket.
            string tmp = Path.Combine(home, "tmp");
            Directory.CreateDirectory(tmp);
            // unshare -n gives a new network namespace, so its broker can take the default port;
            // lo is brought up for it. The exe is passed as $0 and output goes to out.txt in the
            // home.
            var psi = new ProcessStartInfo("unshare", "-n sh -c 'ip link set lo up; exec mono \"$0\" " + Device.Serial + " >>\"$HOME/out.txt\" 2>&1' \"" + exe + "\"")
            {
                UseShellExecute = false,
            };
            // HOME and the XDG folders point into the fresh home, so the program writes its
            // settings there.
            psi.EnvironmentVariables["HOME"] = home;
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
            psi.EnvironmentVariables["TMPDIR"] = tmp;
            using (Process p = Process.Start(psi))
            {
                try
                {
                    // The file the program creates for the "RTCU-instex" pipe under TMPDIR.
                    string socket = Path.Combine(tmp, "CoreFxPipe_RTCU-instex");
                    // Polls every 100 ms for up to 60 s, stopping early if the program exits.
                    DateTime end = DateTime.Now.AddSeconds(60);
                    while (!File.Exists(socket) && !p.HasExited && DateTime.Now < end)
                        Thread.Sleep(100);
                    // On failure the message carries every .txt under the home, including out.txt.
                    Assert.True(File.Exists(socket), "no pipe: " + string.Concat(Directory.GetFiles(home, "*.txt", SearchOption.AllDirectories).Select(File.ReadAllText)));
                    whileRunning(socket);
                    // The callback must make the program exit within 30 s.
                    Assert.True(p.WaitForExit(30000), "still running");
                    return p.ExitCode;
                }
                finally
                {
                    // Killed if still running, so a failed test does not leave it behind.
                    if (!p.HasExited)
                        p.Kill();
                }
            }
        }

        /// <summary>Once the program answers on its pipe (Load has run), CLOSE ends it.</summary>
        static void Close(string socket)
        {
            // Connects by the socket's full path.
            using (var pipe = new NamedPipeClientStream(".", socket, PipeDirection.InOut))
            {
                pipe.Connect(5000);
                Send(pipe, "PORT?");
                // A reply shows Load has run; the fresh home's broker port is expected here.
                Assert.Equal("PORT:18883", new StreamReader(pipe).ReadLine());
                // Sent only after the reply, as the summary above says.
                Send(pipe, "CLOSE");
            }
        }

        /// <summary>
        /// Selects the position element of the form named mainForm; X and Y are its children.
        /// </summary>
        static XmlNode MainFormPosition(XmlDocument doc) => doc.SelectSingleNode("/Layout/form[name='mainForm']/position");

        [Fact]
        public void ClosingSavesTheDefaultLayoutAndTheNextStartRestoresIt()
        {
            // short: the pipe's socket path must stay within 108 characters
            string home = Path.Combine(Path.GetTempPath(), "iex-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(home);
            try
            {
                // The first close writes default.iexconfig somewhere under the home.
                Assert.Equal(0, RunProgram(home, Close));
                // Single throws unless exactly one such file exists.
                string layout = Directory.GetFiles(home, "default.iexconfig", SearchOption.AllDirectories).Single();
                var doc = new XmlDocument();
                doc.Load(layout);
                // The position is changed so the next start must read it.
                MainFormPosition(doc)["X"].InnerText = "321";
                MainFormPosition(doc)["Y"].InnerText = "123";
                doc.Save(layout);
                // Recorded to prove the second close writes the file again.
                DateTime written = File.GetLastWriteTimeUtc(layout);

                // Restored at start, it is saved again at the next close.
                Assert.Equal(0, RunProgram(home, Close));
                // A later write time shows the second close saved again.
                Assert.True(File.GetLastWriteTimeUtc(layout) > written);
                doc.Load(layout);
                // The edited position was loaded at start and saved back unchanged.
                Assert.Equal("321", MainFormPosition(doc)["X"].InnerText);
                Assert.Equal("123", MainFormPosition(doc)["Y"].InnerText);
            }
            finally
            {
                // Recursive: removes the settings, tmp folder and output file.
                Directory.Delete(home, true);
            }
        }
    }
}
