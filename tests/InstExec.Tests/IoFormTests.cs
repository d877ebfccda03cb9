/*
 * Drives the IO window with messages published by the test device and checks what the window shows
 * and what it sends back. The constructor starts the device and empties its record of sent
 * messages. Dispose turns off every virtual type, hides the window and selects the first device
 * entry, so the next test starts from the onboard IO. Helpers build device payloads (config, bit
 * masks, analog arrays, module lists), find controls by name and raise clicks through the
 * protected OnClick. OnboardConfig and ShowModules put the window into a known state and wait
 * until the UI shows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Main;
using virtIO;
using Xunit;

namespace InstExec.Tests
{
    /// <summary>
    /// The IO window as the program creates it, driven by device messages; what it sends back is
    /// read from the test device.
    /// </summary>
    public class IoFormTests : IDisposable
    {
        /// <summary>
        /// The window comes from App.Form rather than being built here, so state left by one test
        /// is still there in the next; Dispose and the waits in OnboardConfig and ShowModules are
        /// there to deal with that.
        /// </summary>
        readonly IoForm form = App.Form<IoForm>();

        public IoFormTests()
        {
            // Started for every test instance; tests rely on it being up before the first Publish
            // or WaitSent.
            Device.Start();
            // Emptied so that WaitSent in a test only matches messages sent after this point, not
            // ones left by an earlier test.
            Device.ClearSent();
        }

        public void Dispose()
        {
            // Index 0 is the "Onboard" entry (see the list assert in the module test), so the
            // panels go back to the onboard counts before the next test.
            Ui.Run(() => { form.VirtualEnabledClear(); form.Hide(); Get<ListBox>("deviceList").SelectedIndex = 0; });
        }

        /// <summary>
        /// Searches nested controls too; First throws when no control has that name, so a renamed
        /// control fails the test at the lookup.
        /// </summary>
        T Get<T>(string name) where T : Control => (T)form.Controls.Find(name, true).First();

        /// <summary>
        /// Channel rows live in the panel's child named "listPanel"; sorting by ID makes index n
        /// the nth channel whatever the control order is. The [0] throws when the panel has no such
        /// child.
        /// </summary>
        static List<T> Rows<T>(IOPanel p) where T : IOControl =>
            p.Controls.Find("listPanel", true)[0].Controls.OfType<T>().OrderBy(c => c.ID).ToList();

        /// <summary>
        /// OnClick is protected, so it is invoked by reflection; this raises Click as a user click
        /// would, without a shown control or mouse input.
        /// </summary>
        static void Click(Control c) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });

        /// <summary>
        /// Ticks the panel's "instEna" box; the tests then expect a mode-1 message on that type's
        /// topic.
        /// </summary>
        void Virtual(string panel, bool on) => Ui.Run(() => ((CheckBox)Get<IOPanel>(panel).Controls.Find("instEna", true)[0]).Checked = on);

        /// <summary>/IO config 0x03: counts in wire order, resolutions, then the ignition input if any.</summary>
        static byte[] Config(byte ain, byte aout, byte din, byte dout, byte dip, byte led, byte flex, byte? ign = null) =>
            new byte[] { 3, 1, 0, 0, 0, ain, aout, din, dout, dip, led, flex, 12, 10 }.Concat(ign.HasValue ? new[] { ign.Value } : new byte[0]).ToArray();

        /// <summary>
        /// Type byte 1, then the 16-bit mask low byte first; e.g. Bits(0x24) gives {1, 0x24, 0x00},
        /// which sets DIN 2 and 5 as the first test checks.
        /// </summary>
        static byte[] Bits(ushort v) => new byte[] { 1, (byte)v, (byte)(v >> 8) };

        /// <summary>
        /// Type byte 1, channel count, then each value as two bytes from BitConverter in machine
        /// order; on a little-endian machine Analog(0, 100 &lt;&lt; 4) is {1, 2, 0, 0, 0x40, 0x06}.
        /// </summary>
        static byte[] Analog(params ushort[] v) =>
            new byte[] { 1, (byte)v.Length }.Concat(v.SelectMany(BitConverter.GetBytes)).ToArray();

        /// <summary>
        /// Matches a 5-byte payload starting with 2 followed by the mode; the tests expect mode 1
        /// after a virtual box is ticked and mode 0 after VirtualEnabledClear.
        /// </summary>
        static bool Mode(byte[] p, byte mode) => p.Length == 5 && p[0] == 2 && p[1] == mode;

        /// <summary>
        /// Flipped on each OnboardConfig call, so the LED state waited for always differs from the
        /// one the previous call left; waiting for a fixed state could pass on stale display.
        /// </summary>
        static bool led;

        /// <summary>Onboard config and cleared inputs; waits until an LED state sent last is shown.</summary>
        void OnboardConfig(byte? ign = null)
        {
            // Counts 2 AIN, 2 AOUT, 6 DIN, 5 DOUT, 2 DIP, 3 LED, 2 FLEX; the other tests index
            // rows within these sizes.
            Device.Publish("/D2C/IO", Config(2, 2, 6, 5, 2, 3, 2, ign));
            // Inputs are zeroed so that values shown by an earlier test cannot satisfy later
            // checks.
            Device.Publish("/D2C/IO/DIN", Bits(0));
            Device.Publish("/D2C/IO/DIP", Bits(0));
            Device.Publish("/D2C/IO/AIN", Analog(0, 0));
            led = !led;
            // true sends Bits(1) (LED 0 on, LED 1 off), false sends Bits(2) (the reverse); the
            // wait below checks both LEDs, so it passes only once this message has been shown.
            Device.Publish("/D2C/IO/LED", Bits((ushort)(led ? 1 : 2)));
            Assert.True(Ui.WaitFor(() => Get<LEDPanel>("ledPanel").GetValue(0) == led && Get<LEDPanel>("ledPanel").GetValue(1) != led));
        }

        [Fact]
        public void DeviceConfigSizesThePanelsAndStatesAreShown()
        {
            // The config inside /info: [1][count]{name, len, payload}.
            var cfg = Config(2, 1, 6, 5, 2, 3, 2);
            // Here the payload is {1, 1, 'I', 'O', 0, 14} followed by the 14 config bytes.
            Device.Publish("/info", new byte[] { 1, 1, (byte)'I', (byte)'O', 0, (byte)cfg.Length }.Concat(cfg).ToArray());
            // One AOUT here against two in OnboardConfig, so the wait cannot pass on the config an
            // earlier test left.
            Assert.True(Ui.WaitFor(() => form.FormEnabled && Get<AOPanel>("aOutputPanel").CountUsed == 1));
            Ui.Run(() =>
            {
                Assert.Equal(6, Get<DIPanel>("inputPanel").CountUsed);
                Assert.Equal(5, Get<DOPanel>("outputPanel").CountUsed);
                Assert.Equal(2, Get<IOPanel>("swPanel").CountUsed);
                Assert.Equal(3, Get<LEDPanel>("ledPanel").CountUsed);
                Assert.Equal(2, Get<AIPanel>("aInputPanel").CountUsed);
                Assert.Equal(2, Get<AIPanel>("flexPanel").CountUsed);
                // The 12 is the first resolution byte that Config appends after the counts.
                Assert.Equal("Analog Input (12 bit resolution)", Get<AIPanel>("aInputPanel").Text);
            });

            // 0x24 sets DIN 2 and 5; below, DOUT 0x11 sets 0 and 4, DIP 0x02 sets switch 1 and LED
            // 0x04 sets LED 2, matching the wait that follows.
            Device.Publish("/D2C/IO/DIN", Bits(0x24));
            Device.Publish("/D2C/IO/DOUT", Bits(0x11));
            Device.Publish("/D2C/IO/DIP", Bits(0x02));
            Device.Publish("/D2C/IO/LED", Bits(0x04));
            Device.Publish("/D2C/IO/AIN", Analog(0x1230, 0x0450));
            // Analog values are expected back unchanged in GetValue, including 0xFFF0 on FLEX
            // channel 1.
            Device.Publish("/D2C/IO/AOUT", Analog(0x8000));
            Device.Publish("/D2C/IO/FLEX", Analog(0x0010, 0xFFF0));
            Assert.True(Ui.WaitFor(() =>
                Get<DIPanel>("inputPanel").GetValue(2) && Get<DIPanel>("inputPanel").GetValue(5) && !Get<DIPanel>("inputPanel").GetValue(0) &&
                Get<DOPanel>("outputPanel").GetValue(0) && Get<DOPanel>("outputPanel").GetValue(4) &&
                ((SWPanel)Get<IOPanel>("swPanel")).GetValue(1) && !((SWPanel)Get<IOPanel>("swPanel")).GetValue(0) &&
                Get<LEDPanel>("ledPanel").GetValue(2) &&
                Get<AIPanel>("aInputPanel").GetValue(0) == 0x1230 && Get<AIPanel>("aInputPanel").GetValue(1) == 0x0450 &&
                Get<AOPanel>("aOutputPanel").GetValue(0) == 0x8000 &&
                Get<AIPanel>("flexPanel").GetValue(1) == 0xFFF0));

            // Bits below the shown resolution are kept.
            Device.Publish("/D2C/IO/AIN", Analog(0x2345, 0x0567));
            Assert.True(Ui.WaitFor(() => Get<AIPanel>("aInputPanel").GetValue(0) == 0x2345 && Get<AIPanel>("aInputPanel").GetValue(1) == 0x0567));
        }

        [Fact]
        public void EveryPanelAndBoxLiesInsideTheWindow()
        {
            // Sets a known onboard config first, so the panels have their sizes before the layout
            // is checked.
            OnboardConfig();
            Ui.Run(() => form.Show());
            Modules.AssertAllInSight(form, () => Get<AOPanel>("aOutputPanel").Visible);
        }

        [Fact]
        public void ShowingAndVirtualInputsAreSentToTheDevice()
        {
            OnboardConfig();
            Ui.Run(() => form.Show());
            // Showing the window alone sends mode 1 on /IO and a 5-byte /IOEXT message starting
            // with 3, 1.
            Assert.NotNull(Device.WaitSent("/IO", p => Mode(p, 1)));
            Assert.NotNull(Device.WaitSent("/IOEXT", p => p.Length == 5 && p[0] == 3 && p[1] == 1));

            Virtual("inputPanel", true);
            Assert.NotNull(Device.WaitSent("/IO/DIN", p => Mode(p, 1)));
            // Row index 3 is DIN 4; the state goes out as type 1 and a 32-bit mask, here 1 << 3 =
            // 0x08.
            Ui.Run(() => Click(Rows<DigControl>(Get<DIPanel>("inputPanel"))[3]));
            Assert.NotNull(Device.WaitSent("/IO/DIN", p => p.Length == 5 && p[0] == 1 && BitConverter.ToUInt32(p, 1) == 0x08));

            Virtual("swPanel", true);
            Assert.NotNull(Device.WaitSent("/IO/DIP", p => Mode(p, 1)));
            // The click goes to the Switch inside row 1, not the row itself; the mask sent is 1 <<
            // 1 = 0x02.
            Ui.Run(() => Click(Rows<IOControl>(Get<IOPanel>("swPanel"))[1].Controls.OfType<ControlLibrary.Switch>().Single()));
            Assert.NotNull(Device.WaitSent("/IO/DIP", p => p.Length == 5 && p[0] == 1 && BitConverter.ToUInt32(p, 1) == 0x02));

            Virtual("aInputPanel", true);
            Assert.NotNull(Device.WaitSent("/IO/AIN", p => Mode(p, 1)));
            // Setting 100 on AIN row 1 sends both channels with that value shifted left by four:
            // Analog(0, 1600).
            Ui.Run(() => Rows<IOControl>(Get<AIPanel>("aInputPanel"))[1].Controls.OfType<NumericUpDown>().Single().Value = 100);
            Assert.NotNull(Device.WaitSent("/IO/AIN", p => p.SequenceEqual(Analog(0, 100 << 4))));

            Virtual("flexPanel", true);
            Assert.NotNull(Device.WaitSent("/IO/FLEX", p => Mode(p, 1)));
            Ui.Run(() => Rows<IOControl>(Get<AIPanel>("flexPanel"))[0].Controls.OfType<NumericUpDown>().Single().Value = 7);
            // Six bytes are two FLEX channels after type 1 and count 2; only channel 0 is checked,
            // 7 << 4 = 112.
            Assert.NotNull(Device.WaitSent("/IO/FLEX", p => p.Length == 6 && p[0] == 1 && p[1] == 2 && BitConverter.ToUInt16(p, 2) == 7 << 4));

            Virtual("outputPanel", true);
            Assert.NotNull(Device.WaitSent("/IO/DOUT", p => Mode(p, 1)));

            // Background monitoring keeps the monitor on when the window is hidden.
            Ui.Run(() => { Get<CheckBox>("keepMonitorCheck").Checked = true; form.Hide(); });
            // With keepMonitorCheck ticked, hiding the window still leaves a mode-1 message on
            // /IO.
            Assert.NotNull(Device.WaitSent("/IO", p => Mode(p, 1)));
            // Unticked so that later tests hiding the window do not keep monitoring.
            Ui.Run(() => Get<CheckBox>("keepMonitorCheck").Checked = false);
        }

        [Fact]
        public void NamesFromTheDeviceLabelTheChannels()
        {
            // Config gets the ignition byte 1, which gives the "Ign" variable a DIN row below.
            OnboardConfig(ign: 1);
            Device.Publish("/D2C/IO/NAMES", Encoding.ASCII.GetBytes(
                "TASK Main (image:=\"Task_Main\", class:=1)\n" +
                "  Start_Btn <= %I1.0; // BOOL | Start push button\n" +
                "  Ign <= %I1.9999; // BOOL | Ignition\n" +
                "  Lamp => %Q1.0; // BOOL | Status lamp\n" +
                "  Temp <= %I2.1; // INT | Temperature\n" +
                "END_TASK\n" +
                "TASK Other (image:=\"Task_Other\", class:=2)\n" +
                "  Lamp2 => %Q1.0; // BOOL\n" +
                "END_TASK\n"));
            // Waits on the first label, as all names come from the one message.
            Assert.True(Ui.WaitFor(() => Rows<DigControl>(Get<DIPanel>("inputPanel"))[0].Text == "Start_Btn"));
            Ui.Run(() =>
            {
                var din = Rows<DigControl>(Get<DIPanel>("inputPanel"));
                // The tooltip holds the task, the variable and the text after the pipe sign on a
                // tabbed line; "\r" is removed so either line ending matches.
                Assert.Equal("Task Main\nStart_Btn\n\tStart push button\n", din[0].ToolTip.Replace("\r", ""));
                // With ignition set to 1, the variable at %I1.9999 labels the second DIN row.
                Assert.Equal("Ign", din[1].Text);
                // Rows without a name keep the default label, numbered from 1.
                Assert.Equal("DIN 3", din[2].Text);
                // Both tasks map %Q1.0; the row shows the first task's name with a trailing star.
                Assert.Equal("Lamp*", Rows<DigControl>(Get<DOPanel>("outputPanel"))[0].Text);
                // %I2.1 labels the second analog input row.
                Assert.Equal("Temp", Rows<IOControl>(Get<AIPanel>("aInputPanel"))[1].Text);
            });

            // One byte clears the names.
            Device.Publish("/D2C/IO/NAMES", new byte[] { 0 });
            // Clearing returns the first row to its default label.
            Assert.True(Ui.WaitFor(() => Rows<DigControl>(Get<DIPanel>("inputPanel"))[0].Text == "DIN 1"));
        }

        /// <summary>/IOEXT 0x04: the list with each module's counts (AIN, AOUT, DIN, DOUT) and status.</summary>
        static byte[] ExtList(params (sbyte net, byte addr, byte ain, byte aout, byte din, byte dout)[] devs)
        {
            // Header: type 4, four zero bytes, module count, one zero byte.
            var b = new List<byte> { 4, 0, 0, 0, 0, (byte)devs.Length, 0 };
            // Each module is 18 bytes: net (so -1 goes out as 255), address, 1, four zeros, the
            // AIN, AOUT, DIN and DOUT counts, then seven zeros.
            foreach (var d in devs)
                b.AddRange(new byte[] { (byte)d.net, d.addr, 1, 0, 0, 0, 0, d.ain, d.aout, d.din, d.dout, 0, 0, 0, 0, 0, 0, 0 });
            // ExtList() with no modules gives the 7-byte header with count 0.
            return b.ToArray();
        }

        /// <summary>Modules are picked in the shown window (rows made visible then get their windows).</summary>
        void ShowModules()
        {
            // Shown before the modules arrive, as the summary above requires.
            Ui.Run(() => form.Show());
            OnboardConfig();
            // The list may still hold the modules of an earlier test: wait for the new ones.
            var old = Ui.Run(() => Get<ListBox>("deviceList").Items.Cast<object>().ToList());
            // Module net 0 address 3 has 2 AIN, 1 AOUT, 8 DIN and 4 DOUT; module net -1 address 5
            // has 16 DIN and 16 DOUT.
            Device.Publish("/D2C/IOEXT", ExtList((0, 3, 2, 1, 8, 4), (-1, 5, 0, 0, 16, 16)));
            // Three items are Onboard plus the two modules; item 1 not being in the old list shows
            // the list was rebuilt by this message.
            Assert.True(Ui.WaitFor(() => Get<ListBox>("deviceList").Items.Count == 3 && !old.Contains(Get<ListBox>("deviceList").Items[1])));
        }

        [Fact]
        public void ExpansionModulesAreListedShownAndSimulateErrors()
        {
            ShowModules();
            // Onboard LED virtual is on before the module is picked, so the null check below shows
            // that picking a module does not carry it over.
            Virtual("ledPanel", true);
            Assert.NotNull(Device.WaitSent("/IO/LED", p => Mode(p, 1)));
            Ui.Run(() =>
            {
                var list = Get<ListBox>("deviceList");
                // The net value -1 shows as "NET--1".
                Assert.Equal(new[] { "Onboard", "NET-0 - [3]", "NET--1 - [5]" }, list.Items.Cast<object>().Select(list.GetItemText));
                // Selecting a module resizes the panels to that module's counts from ExtList.
                list.SelectedIndex = 1;
                Assert.Equal(8, Get<DIPanel>("inputPanel").CountUsed);
                Assert.Equal(4, Get<DOPanel>("outputPanel").CountUsed);
                Assert.Equal(2, Get<AIPanel>("aInputPanel").CountUsed);
                Assert.Equal(1, Get<AOPanel>("aOutputPanel").CountUsed);
            });
            // Picking a module shows its modes and sends none.
            Assert.Null(Device.WaitSent("/IOEXT/0-3/LED", null, 1000));
            // Module DIN topics use "net-address"; bit 7 is the eighth of the module's 8 DIN rows.
            Device.Publish("/D2C/IOEXT/0-3/DIN", Bits(0x80));
            Assert.True(Ui.WaitFor(() => Get<DIPanel>("inputPanel").GetValue(7)));

            Ui.Run(() => Get<CheckBox>("extMissing").Checked = true);
            // Each error box sends a 5-byte type-3 message to the module topic with a 32-bit
            // value.
            Assert.NotNull(Device.WaitSent("/IOEXT/0-3", p => p.Length == 5 && p[0] == 3 && BitConverter.ToUInt32(p, 1) == 0x00AA0010));
            Ui.Run(() => Get<CheckBox>("extBadCfg").Checked = true);
            Assert.NotNull(Device.WaitSent("/IOEXT/0-3", p => p.Length == 5 && p[0] == 3 && BitConverter.ToUInt32(p, 1) == 0x00FF0018));
            Ui.Run(() => { Get<CheckBox>("extMissing").Checked = false; Get<CheckBox>("extBadCfg").Checked = false; });
            // With both boxes unticked the value sent is zero.
            Assert.NotNull(Device.WaitSent("/IOEXT/0-3", p => p.Length == 5 && p[0] == 3 && BitConverter.ToUInt32(p, 1) == 0));

            // A list of no modules leaves the onboard IO alone.
            Device.Publish("/D2C/IOEXT", ExtList());
            // Only the "Onboard" entry stays.
            Assert.True(Ui.WaitFor(() => Get<ListBox>("deviceList").Items.Count == 1));
        }

        [Fact]
        public void ModuleAndItsChannelsAreNamedFromTheNetConfig()
        {
            ShowModules();
            try
            {
                // The NET block names module net 0 address 3 and gives it 8 DIN; %I1.64 is
                // expected to label that module's first DIN row.
                Device.Publish("/D2C/IO/NAMES", Encoding.ASCII.GetBytes(
                    "TASK Main (image:=\"Task_Main\", class:=1)\n" +
                    "  Pump_Run <= %I1.64; // BOOL | Pump running\n" +
                    "END_TASK\n" +
                    "NET 0\n  MODE 0\n  DEVICE Pump module\n    ADDR 3\n    DIN 8 0 0\n  END_DEVICE\nEND_NET\n"));
                // The module entry's text becomes the device name from the NET block.
                Assert.True(Ui.WaitFor(() => Get<ListBox>("deviceList").Items[1].ToString() == "Pump module"));
                Ui.Run(() => Get<ListBox>("deviceList").SelectedIndex = 1);
                Assert.Equal("Pump_Run", Ui.Run(() => Rows<DigControl>(Get<DIPanel>("inputPanel"))[0].Text));
            }
            finally
            {
                // Names are cleared even on failure, so later tests see default labels.
                Device.Publish("/D2C/IO/NAMES", new byte[] { 0 });
            }
        }

        [Fact]
        public void OnboardFlexAndModuleResolutionGoToTheirOwnDevice()
        {
            ShowModules();
            // Module 0-3 is shown, so the messages below test that updates go to the right device
            // whatever is shown.
            Ui.Run(() => Get<ListBox>("deviceList").SelectedIndex = 1);
            // A type-3 message with 14 changes the module's AIN title only.
            Device.Publish("/D2C/IOEXT/0-3/AIN", new byte[] { 3, 14 });
            Assert.True(Ui.WaitFor(() => Get<AIPanel>("aInputPanel").Text == "Analog Input (14 bit resolution)"));
            Device.Publish("/D2C/IO/FLEX", Analog(0x0120, 0x0340));
            // Waiting on this module DIN bit shows the earlier messages of this test were handled.
            Device.Publish("/D2C/IOEXT/0-3/DIN", Bits(0x40));
            Assert.True(Ui.WaitFor(() => Get<DIPanel>("inputPanel").GetValue(6)));

            // Back to onboard: the FLEX value sent while the module was shown must be there.
            Ui.Run(() => Get<ListBox>("deviceList").SelectedIndex = 0);
            Device.Publish("/D2C/IO/DIN", Bits(0));
            Assert.True(Ui.WaitFor(() => Get<AIPanel>("flexPanel").GetValue(1) == 0x0340));
            // The onboard AIN title keeps its 12 bit from OnboardConfig.
            Assert.Equal("Analog Input (12 bit resolution)", Ui.Run(() => Get<AIPanel>("aInputPanel").Text));
        }

        [Fact]
        public void DisableVirtualTurnsEveryTypeOff()
        {
            OnboardConfig();
            Virtual("inputPanel", true);
            Virtual("aInputPanel", true);
            // Waits for AIN only; DIN was switched on just before.
            Assert.NotNull(Device.WaitSent("/IO/AIN", p => Mode(p, 1)));
            Assert.True(Ui.Run(() => form.VirtualEnabled));
            // Cleared so the waits below see only messages sent by VirtualEnabledClear.
            Device.ClearSent();

            Ui.Run(() => form.VirtualEnabledClear());
            // Every one of the seven types gets mode 0, including those never switched on in this
            // test.
            foreach (var t in new[] { "DIN", "DOUT", "AIN", "AOUT", "DIP", "LED", "FLEX" })
                Assert.NotNull(Device.WaitSent("/IO/" + t, p => Mode(p, 0)));
            Ui.Run(() =>
            {
                // The panels' Override flags must drop along with the form flag.
                Assert.False(Get<DIPanel>("inputPanel").Override);
                Assert.False(Get<AIPanel>("aInputPanel").Override);
                Assert.False(form.VirtualEnabled);
            });
        }
    }
}
