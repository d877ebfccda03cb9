/*
 * Tests the power supplies window against the test device in both directions. Messages published
 * on /D2C/PWR must show up in its controls, and showing the window or changing its virtual
 * checkboxes and values must send /PWR messages back. Every test works on the one BatteryForm that
 * the main window built, so the constructor clears its virtual settings and the sent log, and
 * Dispose clears them again and hides the window. Results are checked through Ui.WaitFor or
 * Device.WaitSent rather than read straight after a publish or a UI change.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ControlLibrary;
using Main;
using Main.Data;
using Xunit;

namespace InstExec.Tests
{
    /// <summary>
    /// The power supplies window as the program creates it, driven by /PWR messages from the test
    /// device.
    /// </summary>
    public class BatteryFormTests : IDisposable
    {
        /// <summary>
        /// App.Form returns the same form to every test instance, so state left by one test is
        /// still there in the next one unless it is reset.
        /// </summary>
        readonly BatteryForm form = App.Form<BatteryForm>();

        public BatteryFormTests()
        {
            Device.Start();
            // The sent log is cleared after VirtualEnabledClear, so the messages caused by that
            // reset cannot satisfy a later WaitSent in this test.
            Ui.Run(() => form.VirtualEnabledClear());
            Device.ClearSent();
        }

        public void Dispose()
        {
            Ui.Run(() => { form.VirtualEnabledClear(); form.Hide(); });
        }

        /// <summary>
        /// Searches nested containers too; First throws if no control has that name, so a renamed
        /// control fails the test here.
        /// </summary>
        T Get<T>(string name) where T : Control => (T)form.Controls.Find(name, true).First();

        /// <summary>MSG_INFO: AC and DC supplies and DC Out 1 (12/24 V), temperature -20..70 °C.</summary>
        static readonly byte[] Info = { 1, 0x98, 0, 0, 0, 0x30, 0xF8, 0x58, 0x1B, 120, 240, 0, 0 };

        /// <summary>
        /// True for a 5-byte type 2 payload whose little-endian word at offset 1 has every bit of
        /// the mask set; extra bits are allowed, so 0x75 also matches a word of 0x7F.
        /// </summary>
        static bool Mode(byte[] p, uint bits) => p.Length == 5 && p[0] == 2 && (BitConverter.ToUInt32(p, 1) & bits) == bits;

        [Fact]
        public void EveryGroupAndBoxLiesInsideTheWindow()
        {
            Ui.Run(() => form.Show());
            // Info is published so that the AC box and the other groups exist and are visible
            // before their positions are checked.
            Device.Publish("/D2C/PWR", Info);
            Modules.AssertAllInSight(form, () => Get<Control>("extAcBox").Visible);
        }

        [Fact]
        public void InfoAndDataFromTheDeviceAreShown()
        {
            Ui.Run(() => form.Show());
            // DC supply and DC Out 1 only, -20..60 °C.
            Device.Publish("/D2C/PWR", new byte[] { 1, 0x90, 0, 0, 0, 0x30, 0xF8, 0x70, 0x17, 120, 240, 0, 0 });
            // The maximum of 60 is set only by this info message, so once it appears the other
            // controls can be read.
            Assert.True(Ui.WaitFor(() => Get<NumericUpDown>("boardTemperature").Maximum == 60));
            Ui.Run(() =>
            {
                Assert.Equal(-20, Get<NumericUpDown>("boardTemperature").Minimum);
                Assert.False(Get<Control>("extAcBox").Visible);
                Assert.True(Get<Control>("extDcBox").Visible);
                Assert.True(Get<Control>("DcOut1").Visible);
                Assert.False(Get<Control>("DcOut2").Visible);
                Assert.Equal("DC Out: 12/24 V", Get<Control>("DcOut1").Text);
            });

            // The voltage bytes 125, 0 show as 12.5 V, so the value is in tenths.
            Device.Publish("/D2C/PWR", new byte[] { 6, 0x03, 0x01, 125, 0 });
            Device.Publish("/D2C/PWR", new byte[] { 3, 77 });
            Device.Publish("/D2C/PWR", new byte[] { 4, 1, 0, 0, 0, 1, 0, 0, 0 });
            // 0x2E, 0x09 is 2350 little-endian and shows as 23.5 °C, so the temperature is in
            // hundredths.
            Device.Publish("/D2C/PWR", new byte[] { 5, 0x2E, 0x09 });
            Device.Publish("/D2C/PWR", new byte[] { 7, 1, 0 });
            // Waits on the effect of the last message published before the earlier ones are read.
            Assert.True(Ui.WaitFor(() => Get<LedWithLabel>("DcOut1").LedOn));
            Ui.Run(() =>
            {
                Assert.Equal("Supply type: AC + DC", Get<Label>("lblSupplyType").Text);
                Assert.False(Get<LedWithLabel>("extDcEnabled").LedOn);
                Assert.Equal(12.5m, Get<NumericUpDown>("dcVoltage").Value);
                Assert.Equal("77 %", Get<Label>("batLevelStatus").Text);
                Assert.True(Get<LedWithLabel>("ledChgEna").LedOn);
                Assert.True(Get<LedWithLabel>("batCharging").LedOn);
                Assert.Equal(23.5m, Get<NumericUpDown>("boardTemperature").Value);
                Assert.False(Get<LedWithLabel>("DcOut2").LedOn);
            });
        }

        [Fact]
        public void ShowingAndVirtualValuesAreSentToTheDevice()
        {
            Device.Publish("/D2C/PWR", Info);
            Assert.True(Ui.WaitFor(() => Get<NumericUpDown>("boardTemperature").Maximum == 70));
            Ui.Run(() => form.Show());
            // Showing the window alone sends mode 0x55; each virtual checkbox below adds bits to
            // it (0x75, 0x7D, 0x7F) while the earlier ones stay set.
            Assert.NotNull(Device.WaitSent("/PWR", p => Mode(p, 0x55)));

            Ui.Run(() => { Get<CheckBox>("suppVirt").Checked = true; Get<CheckBox>("extDC").Checked = true; Get<CheckBox>("extAc").Checked = true; });
            Assert.NotNull(Device.WaitSent("/PWR", p => Mode(p, 0x75)));
            Ui.Run(() => Get<NumericUpDown>("dcVoltage").Value = 24.5m);
            // 24.5 V goes out as 245, 0, with both supplies flagged as 0x03; after extAc is
            // cleared only 0x02 is left.
            Assert.NotNull(Device.WaitSent("/PWR", p => p.SequenceEqual(new byte[] { 6, 0x03, 0, 245, 0 })));
            Ui.Run(() => Get<CheckBox>("extAc").Checked = false);
            Assert.NotNull(Device.WaitSent("/PWR", p => p.SequenceEqual(new byte[] { 6, 0x02, 0, 245, 0 })));

            Ui.Run(() => Get<CheckBox>("tempVirt").Checked = true);
            Assert.NotNull(Device.WaitSent("/PWR", p => Mode(p, 0x7D)));
            Ui.Run(() => Get<NumericUpDown>("boardTemperature").Value = -12.5m);
            // -12.5 °C is -1250, which as a 16-bit little-endian value is 0x1E, 0xFB.
            Assert.NotNull(Device.WaitSent("/PWR", p => p.SequenceEqual(new byte[] { 5, 0x1E, 0xFB })));

            Ui.Run(() => Get<CheckBox>("batVirt").Checked = true);
            Assert.NotNull(Device.WaitSent("/PWR", p => Mode(p, 0x7F)));
            Ui.Run(() => Get<TrackBar>("batteryLevel").Value = 40);
            Assert.NotNull(Device.WaitSent("/PWR", p => p.SequenceEqual(new byte[] { 3, 40 })));
        }

        /// <summary>
        /// The device values published after the save (12.0 V, 0x07D0 = 2000, so 20.0 °C, and 90 %)
        /// overwrite the controls first, so the asserts show that LoadLayout restores the saved
        /// virtual values rather than merely keeping them.
        /// </summary>
        [Fact]
        public void LayoutKeepsTheVirtualValues()
        {
            Device.Publish("/D2C/PWR", Info);
            Assert.True(Ui.WaitFor(() => Get<NumericUpDown>("boardTemperature").Maximum == 70));
            var layout = new LayoutData();
            Ui.Run(() =>
            {
                Get<CheckBox>("suppVirt").Checked = true;
                Get<CheckBox>("tempVirt").Checked = true;
                Get<CheckBox>("batVirt").Checked = true;
                Get<CheckBox>("extDC").Checked = false;
                Get<NumericUpDown>("dcVoltage").Value = 27.3m;
                Get<NumericUpDown>("boardTemperature").Value = 41.5m;
                Get<TrackBar>("batteryLevel").Value = 35;
                form.SaveLayout(layout);
                form.VirtualEnabledClear();
            });
            Device.Publish("/D2C/PWR", new byte[] { 6, 0x02, 0, 120, 0 });
            Device.Publish("/D2C/PWR", new byte[] { 5, 0xD0, 0x07 });
            Device.Publish("/D2C/PWR", new byte[] { 3, 90 });
            Assert.True(Ui.WaitFor(() => Get<TrackBar>("batteryLevel").Value == 90 && Get<NumericUpDown>("boardTemperature").Value == 20));

            Ui.Run(() =>
            {
                form.LoadLayout(layout);
                Assert.True(Get<CheckBox>("suppVirt").Checked);
                Assert.True(Get<CheckBox>("tempVirt").Checked);
                Assert.True(Get<CheckBox>("batVirt").Checked);
                Assert.False(Get<CheckBox>("extDC").Checked);
                Assert.Equal(27.3m, Get<NumericUpDown>("dcVoltage").Value);
                Assert.Equal(41.5m, Get<NumericUpDown>("boardTemperature").Value);
                Assert.Equal(35, Get<TrackBar>("batteryLevel").Value);
            });
        }
    }
}
