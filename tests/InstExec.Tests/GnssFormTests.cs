/*
 * Drives the GNSS window held by the main window, acting as the device on /D2C/GNSS and checking
 * both what the window shows and the /GNSS commands it publishes back. Helpers build the binary
 * device messages: info with a 32-bit flag word, config, antenna status, and position with fix
 * values and satellite groups. Each test instance reports a present receiver with all
 * constellations and an antenna, waits for the form to enable, ticks its module entry and turns
 * virtual mode off. Tests that switch virtual mode on turn it off in a finally block, so later
 * tests see device data again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GPS;
using Main;
using Main.Controls.Containers;
using Xunit;

namespace InstExec.Tests
{
    /// <summary>
    /// The GNSS window as the program creates it, driven by device messages on /GNSS.
    /// </summary>
    public class GnssFormTests
    {
        /// <summary>
        /// Bits of the info flag word, named as the window tests them.
        /// </summary>
        const uint PRESENT = 0x01, GPS = 0x100, GLONASS = 0x200, GALILEO = 0x400, ANT = 0x10000;

        readonly GnssForm form;

        /// <summary>Opens the window through its entry in the main window's module list.</summary>
        public GnssFormTests()
        {
            form = App.Form<GnssForm>();
            Publish(Info(PRESENT | GPS | GLONASS | GALILEO | ANT));
            Assert.True(Ui.WaitFor(() => form.FormEnabled));
            Tick(true);
            Ui.Run(() => Get<CheckBox>("gnssVirt").Checked = false);
        }

        void Tick(bool on)
        {
            // Finds this form's holder in the main window's forms list and takes its Module
            // control, whose Checked state shows or hides the window.
            var entry = App.Field<List<FormHolder>>("forms").Single(h => h.Form == form).Module;
            Ui.Run(() => entry.Checked = on);
            Assert.True(Ui.WaitFor(() => form.Visible == on));
        }

        T Get<T>(string name) where T : Control => Modules.Find<T>(form, name);

        static void Publish(params byte[] msg) => Device.Publish("/D2C/GNSS", msg);

        /// <summary>
        /// On a little-endian machine, Info(PRESENT | GPS) gives 1, 0x01, 0x01, 0, 0: message id 1
        /// followed by the flags in BitConverter's byte order.
        /// </summary>
        static byte[] Info(uint flags) => new byte[] { 1 }.Concat(BitConverter.GetBytes(flags)).ToArray();

        /// <summary>MSG_CONFIG: power (2 on), constellation bits, rate (2 = 250 ms), SBAS.</summary>
        static void Config(byte power, byte types, byte freq = 0, byte sbas = 0) => Publish(3, power, types, freq, sbas, 0);

        /// <summary>
        /// BinaryWriter writes every multi-byte field little-endian. The message is id 8, mode, two
        /// zero uints and a zero ushort, then lat, lon, height, speed, course and three DOPs. After
        /// two zero bytes come the group count and, for each group, its type, its satellite count
        /// and the satellites.
        /// </summary>
        static void Position(byte mode, int lat, int lon, int height, uint sog, uint cog, ushort pdop, ushort hdop, ushort vdop,
                             params (byte type, (byte track, ushort id, ushort az, sbyte el, byte snr)[] sats)[] groups)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write((byte)8); w.Write(mode); w.Write(0u); w.Write(0u); w.Write((ushort)0);
            w.Write(lat); w.Write(lon); w.Write(height); w.Write(sog); w.Write(cog);
            w.Write(pdop); w.Write(hdop); w.Write(vdop); w.Write((byte)0); w.Write((byte)0);
            w.Write((byte)groups.Length);
            foreach (var g in groups)
            {
                w.Write(g.type); w.Write((byte)g.sats.Length);
                foreach (var s in g.sats) { w.Write(s.track); w.Write(s.id); w.Write(s.az); w.Write(s.el); w.Write(s.snr); }
            }
            Publish(ms.ToArray());
        }

        /// <summary>
        /// Matches a mode command: five bytes, id 2, and a 32-bit mask from byte 1 in which bit is
        /// set or clear as asked.
        /// </summary>
        static bool Mode(byte[] p, uint bit, bool set) => p.Length == 5 && p[0] == 2 && ((BitConverter.ToUInt32(p, 1) & bit) != 0) == set;

        object Cell(string grid, int row, string col) => Modules.Find<DataGridView>(Get<Control>(grid), "satGrid").Rows[row].Cells[col].Value;

        /// <summary>
        /// Drops the leading message id byte and reads the rest as ASCII.
        /// </summary>
        string Nmea(byte[] p) => Encoding.ASCII.GetString(p, 1, p.Length - 1);

        /// <summary>The NMEA sentences of one burst, from the first RMC on to the GGA.</summary>
        List<string> Burst()
        {
            var got = new List<string>();
            while (!got.Any(s => s.Contains("GGA,")))
            {
                // Waits for NMEA messages (id 6), leaving any sentence before the first RMC in the
                // list so the burst begins at its start. Each call has WaitSent's default 5 s.
                var p = Device.WaitSent("/GNSS", x => x[0] == 6 && (got.Count > 0 || Nmea(x).Contains("RMC,")));
                Assert.NotNull(p);
                got.Add(Nmea(p));
            }
            return got;
        }

        void Virtual(bool on) => Ui.Run(() => Get<CheckBox>("gnssVirt").Checked = on);

        [Fact]
        public void Info_EnablesConstellationTabsAndAntennaGroup()
        {
            Publish(Info(PRESENT | GPS | GALILEO | ANT));
            // GPS also enables the SBAS tab, GLONASS and BeiDou stay disabled, and ANT shows the
            // antenna group.
            Assert.True(Ui.WaitFor(() => form.Present && Get<TabPage>("gpsTab").Enabled && Get<TabPage>("sbasTab").Enabled
                && Get<TabPage>("galileoTab").Enabled && !Get<TabPage>("glonassTab").Enabled && !Get<TabPage>("beiDouTab").Enabled
                && Get<GroupBox>("antennaGroup").Visible));

            Publish(Info(PRESENT | GLONASS));
            // Without GPS and ANT, the GPS tab is disabled and the antenna group is hidden.
            Assert.True(Ui.WaitFor(() => Get<TabPage>("glonassTab").Enabled && !Get<TabPage>("gpsTab").Enabled && !Get<GroupBox>("antennaGroup").Visible));
        }

        [Fact]
        public void Config_ShowsPowerConstellationsAndRate()
        {
            // Power 2 turns the LED on. By the assertions below, types 0x05 mean GPS and Galileo
            // enabled and GLONASS disabled, and SBAS 1 enables SBAS.
            Config(2, 0x05, 2, 1);
            Assert.True(Ui.WaitFor(() => Get<ControlLibrary.LedWithLabel>("gnssPower").LedOn
                && Modules.Find<Label>(Get<Control>("gpsSats"), "enabledLabel").Text == "GPS is enabled"
                && Modules.Find<Label>(Get<Control>("sbasSatellites"), "enabledLabel").Text == "SBAS is enabled"
                && Modules.Find<Label>(Get<Control>("glonassSats"), "enabledLabel").Text == "GLONASS is disabled"
                && Modules.Find<Label>(Get<Control>("galileoSats"), "enabledLabel").Text == "Galileo is enabled"));
            // The refresh timer is read by reflection; rate 2 gives 250 ms and rate 0 gives 1000
            // ms.
            var timer = (System.Timers.Timer)typeof(GnssForm).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            Assert.Equal(250, timer.Interval);

            Config(0, 0x05);
            Assert.True(Ui.WaitFor(() => !Get<ControlLibrary.LedWithLabel>("gnssPower").LedOn
                && Modules.Find<Label>(Get<Control>("gpsSats"), "enabledLabel").Text == "GPS is disabled"));
            Assert.Equal(1000, timer.Interval);
        }

        [Fact]
        public void Status_ShowsAntennaState()
        {
            // Antenna status id 4: state 2 shows shorted checked and present unchecked, and state
            // 0 leaves both boxes indeterminate.
            Publish(4, 2);
            Assert.True(Ui.WaitFor(() => Get<CheckBox>("antShorted").CheckState == CheckState.Checked
                && Get<CheckBox>("antPresent").CheckState == CheckState.Unchecked));
            Publish(4, 0);
            Assert.True(Ui.WaitFor(() => Get<CheckBox>("antShorted").CheckState == CheckState.Indeterminate
                && Get<CheckBox>("antPresent").CheckState == CheckState.Indeterminate));
        }

        [Fact]
        public void Position_ShowsFixValuesAndSatellites()
        {
            Config(2, 0x03);
            // The lat 55513075 is shown as 55° 51.3075' north and the lon 9510547 as 9° 51.0547'.
            // Speed 5400 is shown as 5.4, course 4500 as 45, and DOPs 150/120/90 as 1.5/1.2/0.9.
            // Group types 0 and 2 fill the GPS and GLONASS grids, where track 0x05 comes out used
            // and 0x01 comes out tracked but not used.
            Position(3, 55513075, 9510547, 123, 5400, 4500, 150, 120, 90,
                (0, new (byte, ushort, ushort, sbyte, byte)[] { (0x05, 12, 180, 45, 40), (0x01, 15, 90, 30, 35) }),
                (2, new (byte, ushort, ushort, sbyte, byte)[] { (0x05, 70, 270, 10, 25) }));
            Assert.True(Ui.WaitFor(() => Get<RadioButton>("fix3d").Checked && (int)Cell("glonassSats", 0, "satId") == 70));
            Ui.Run(() =>
            {
                var lat = Get<CoordinateBox>("latCoord").Value;
                Assert.Equal((55, 51, 3075, true), (lat.degree, lat.min, lat.decMin, lat.posDir));
                var lon = Get<CoordinateBox>("lonCoord").Value;
                Assert.Equal((9, 51, 547, true), (lon.degree, lon.min, lon.decMin, lon.posDir));
                Assert.Equal(123m, Get<NumericUpDown>("altitudeNum").Value);
                Assert.Equal(5.4m, Get<NumericUpDown>("speedNum").Value);
                Assert.Equal(45m, Get<NumericUpDown>("courseNum").Value);
                Assert.Equal(new[] { 1.5m, 1.2m, 0.9m }, new[] { "pdopNum", "hdopNum", "vdopNum" }.Select(n => Get<NumericUpDown>(n).Value));
                Assert.Equal(new object[] { 12, 45, 180, 40, true, true, true },
                    new[] { "satId", "satElev", "satAz", "satSnr", "satInView", "satTracked", "satUsed" }.Select(c => Cell("gpsSats", 0, c)));
                Assert.Equal(new object[] { 15, true, true, false }, new[] { "satId", "satInView", "satTracked", "satUsed" }.Select(c => Cell("gpsSats", 1, c)));
                // Rows past the reported satellites are shown as not in view.
                Assert.False((bool)Cell("gpsSats", 2, "satInView"));
                Assert.True((bool)Cell("glonassSats", 0, "satUsed"));
                // A 3D fix gives green, while the 2D fix sent next gives yellow.
                Assert.Equal(BaseForm.ModuleStatusEnum.Green, form.ModuleStatus);
            });

            Position(2, 55513075, 9510547, 123, 5400, 4500, 150, 120, 90);
            Assert.True(Ui.WaitFor(() => Get<RadioButton>("fix2d").Checked && form.ModuleStatus == BaseForm.ModuleStatusEnum.Yellow));
        }

        [Fact]
        public void Position_SouthAndWestPast90AreShownAndSentBack()
        {
            Config(2, 0x01);
            // Negative values mean south and west, so -33512345 is 33° 51.2345' S. The longitude
            // 98 keeps all its degree digits.
            Position(3, -33512345, -98123456, 0, 0, 0, 100, 100, 100);
            Assert.True(Ui.WaitFor(() => Get<CoordinateBox>("latCoord").Text.StartsWith("33° 51") && Get<CoordinateBox>("latCoord").Text.EndsWith("S")
                && Get<CoordinateBox>("lonCoord").Text.StartsWith("98° 12") && Get<CoordinateBox>("lonCoord").Text.EndsWith("W")));
            Ui.Run(() =>
            {
                var lat = Get<CoordinateBox>("latCoord").Value;
                Assert.Equal((33, 51, 2345, false), (lat.degree, lat.min, lat.decMin, lat.posDir));
            });
            Virtual(true);
            try
            {
                Device.ClearSent();
                // In the RMC the latitude gets two degree digits and the longitude three, as
                // 09812.3456.
                Assert.Contains(",3351.2345,S,09812.3456,W,", Burst()[0]);

                // Typed minutes with fewer than four decimals keep their value; the GGA sent parses.
                Ui.Run(() => { Get<CoordinateBox>("lonCoord").Text = "98 12.5W"; form.ValidateChildren(); });
                Device.ClearSent();
                var burst = Burst();
                // The typed 12.5 minutes is sent as 12.5000, not as 12.0005.
                Assert.Contains(",09812.5000,W,", burst[0]);
                // The burst ends with the GGA, and the program's own GGA parser must accept it.
                Assert.True(new Main.Modules.GNSS.GGA().Parse(burst.Last()));
            }
            finally
            {
                Virtual(false);
            }
        }

        [Fact]
        public void PositionTab_ShowsEveryGroupAndBoxInsideTheWindow()
        {
            Ui.Run(() => Get<TabControl>("tabControl1").SelectedIndex = 0);
            Modules.AssertAllInSight(form, () => Get<GroupBox>("antennaGroup").Visible);
        }

        [Fact]
        public void Showing_SendsMonitorMode()
        {
            // Unticks first so that the tick below is what sends the mode; ClearSent in between
            // drops older mode commands.
            Tick(false);
            Device.ClearSent();
            Tick(true);
            Assert.NotNull(Device.WaitSent("/GNSS", p => Mode(p, 1, true)));
            Tick(false);
            Assert.NotNull(Device.WaitSent("/GNSS", p => Mode(p, 1, false)));
            // Leaves the window shown, as the constructor set it.
            Tick(true);
        }

        [Fact]
        public void LogNmea_SetsLogBitAndLogsDeviceSentences()
        {
            Device.ClearSent();
            Ui.Run(() =>
            {
                // Opens the log section and enables logging before logNmea is checked; mode bit 4
                // is then expected on /GNSS.
                Get<TableCollapseButton>("logCollapse").Collapsed = false;
                form.LogEnabled = true;
                Get<CheckBox>("logNmea").Checked = true;
            });
            try
            {
                Assert.NotNull(Device.WaitSent("/GNSS", p => Mode(p, 4, true)));
                // An NMEA message as the device sends it: id 6, then the sentence in ASCII.
                Publish(new byte[] { 6 }.Concat(Encoding.ASCII.GetBytes("$GPGLL,5551.3075,N,00951.0547,E,100215.00,A*2C")).ToArray());
                // The log's string list is found once on the UI thread, and its entries are then
                // polled.
                var list = Ui.Run(() => Modules.Descendants(Get<Control>("logControl1")).OfType<WrapMiscDLL.StringList>().First());
                Assert.True(Ui.WaitFor(() => Enumerable.Range(0, list.Count()).Any(i => list.Get(i).Contains("NMEA: $GPGLL,5551.3075"))));
            }
            finally
            {
                Ui.Run(() => { Get<CheckBox>("logNmea").Checked = false; Get<TableCollapseButton>("logCollapse").Collapsed = true; });
            }
        }

        [Fact]
        public void Virtual_SendsSimulateModeThenNmeaFromTheWindow()
        {
            Config(2, 0x03);
            // Gives the config time to apply before values are typed; the result is not checked.
            Ui.WaitFor(() => Get<ControlLibrary.LedWithLabel>("gnssPower").LedOn);
            Ui.Run(() =>
            {
                // 12° 34.5678', with posDir false for south.
                Get<CoordinateBox>("latCoord").Value = new CoordinateBox.DecimalMinutesData(12, 34, 5678, false);
                Get<NumericUpDown>("speedNum").Value = 10;
            });
            Device.ClearSent();
            Virtual(true);
            try
            {
                Assert.NotNull(Device.WaitSent("/GNSS", p => Mode(p, 2, true)));
                // After the simulate mode (bit 2), the window sends 7, 4, 0 before the NMEA
                // starts.
                Assert.NotNull(Device.WaitSent("/GNSS", p => p.SequenceEqual(new byte[] { 7, 4, 0 })));
                var burst = Burst();
                foreach (var s in burst)
                {
                    int star = s.IndexOf('*');
                    // Each sentence's checksum is the XOR of all characters between $ and *,
                    // written as two upper-case hex digits.
                    Assert.Equal(s.Substring(1, star - 1).Aggregate(0, (c, ch) => c ^ ch).ToString("X2"), s.Substring(star + 1, 2));
                }
                // Characters 3 to 5 hold the sentence type after $ and the two-letter talker; the
                // distinct types must come in this order.
                Assert.Equal(new[] { "RMC", "GSA", "GSV", "VTG", "GGA" }, burst.Select(s => s.Substring(3, 3)).Distinct());
                Assert.Contains(",1234.5678,S,", burst[0]);
                // The speed of 10 appears in the VTG as 10.00 in the field before K.
                Assert.Contains(",10.00,K", burst.Single(s => s.Contains("VTG,")));
                // Types 0x03 include GLONASS, whose satellites get their own GSV sentences with
                // the GL talker.
                Assert.Contains(burst, s => s.StartsWith("$GLGSV,"));
            }
            finally
            {
                Virtual(false);
            }
        }

        [Fact]
        public void Virtual_GgaCarriesHdopAndAltitudeWithoutThousandsSeparator()
        {
            Config(2, 0x01);
            Ui.Run(() => { Get<NumericUpDown>("altitudeNum").Value = 1234.5m; Get<NumericUpDown>("hdopNum").Value = 1.2m; });
            Virtual(true);
            try
            {
                Device.ClearSent();
                // 1234.5 is written as 1234.50 with no thousands separator, right after HDOP 1.20.
                Assert.Contains(",1.20,1234.50,M,", Burst().Single(s => s.Contains("GGA,")));
            }
            finally
            {
                Virtual(false);
            }
        }

        [Fact]
        public void RestoreDefault_ResetsTheWindowValues()
        {
            Virtual(true);
            try
            {
                Ui.Run(() =>
                {
                    Get<NumericUpDown>("altitudeNum").Value = 500;
                    Get<NumericUpDown>("speedNum").Value = 20;
                    Get<NumericUpDown>("hdopNum").Value = 3;
                    Get<CoordinateBox>("lonCoord").Value = new CoordinateBox.DecimalMinutesData(1, 2, 3, false);
                    Get<RadioButton>("fix2d").Checked = true;
                    // Gives the first GPS row other values, so that its reset can be seen.
                    Get<SatelliteGrid>("gpsSats").SetSat(0, 20, 5, 5, 5, false, false, false);
                    // The click runs inside the same Ui.Run, so the values are checked right after
                    // it on the UI thread.
                    Get<Button>("restoreButton").PerformClick();

                    Assert.Equal(new[] { 0m, 0m, 1m }, new[] { "altitudeNum", "speedNum", "hdopNum" }.Select(n => Get<NumericUpDown>(n).Value));
                    var lon = Get<CoordinateBox>("lonCoord").Value;
                    // The defaults are 9° 51.0547' east, a 3D fix, first GPS satellite id 1 in
                    // view, and altitude 0, speed 0 and HDOP 1.
                    Assert.Equal((9, 51, 547, true), (lon.degree, lon.min, lon.decMin, lon.posDir));
                    Assert.True(Get<RadioButton>("fix3d").Checked);
                    Assert.Equal(new object[] { 1, true }, new[] { "satId", "satInView" }.Select(c => Cell("gpsSats", 0, c)));
                });
            }
            finally
            {
                Virtual(false);
            }
        }

        [Fact]
        public void Virtual_AntennaBoxesSendAntennaState()
        {
            Virtual(true);
            try
            {
                Device.ClearSent();
                Ui.Run(() => Get<CheckBox>("antPresent").Checked = true);
                // Message id 5 with a 32-bit value: 1 after present is checked, 2 once shorted is
                // also checked, and 3 after both are cleared.
                Assert.NotNull(Device.WaitSent("/GNSS", p => p.SequenceEqual(new byte[] { 5, 1, 0, 0, 0 })));
                Ui.Run(() => Get<CheckBox>("antShorted").Checked = true);
                Assert.NotNull(Device.WaitSent("/GNSS", p => p.SequenceEqual(new byte[] { 5, 2, 0, 0, 0 })));
                Ui.Run(() => { Get<CheckBox>("antShorted").Checked = false; Get<CheckBox>("antPresent").Checked = false; });
                Assert.NotNull(Device.WaitSent("/GNSS", p => p.SequenceEqual(new byte[] { 5, 3, 0, 0, 0 })));
            }
            finally
            {
                Virtual(false);
            }
        }
    }
}
