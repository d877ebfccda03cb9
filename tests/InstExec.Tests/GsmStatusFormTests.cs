/*
 * Drives the cellular window with messages on /D2C/GSM and /D2C/VOICE built with the Msg helper.
 * It checks the labels and grid the window fills and the commands it publishes on /GSM and /VOICE.
 * The form is taken from the main window for each test instance, and Tick shows or hides it
 * through its module entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Main;
using Main.Controls.Containers;
using Xunit;
using static InstExec.Tests.Modules;

namespace InstExec.Tests
{
    /// <summary>
    /// The Cellular window with GsmComm as the program creates them, driven by /GSM and /VOICE
    /// messages of the device.
    /// </summary>
    public class GsmStatusFormTests
    {
        readonly GsmStatusForm form = App.Form<GsmStatusForm>();

        void Tick(bool on)
        {
            var entry = App.Field<List<FormHolder>>("forms").Single(h => h.Form == form).Module;
            Ui.Run(() => entry.Checked = on);
            Assert.True(Ui.WaitFor(() => form.Visible == on));
        }

        [Fact]
        public void ModemAndNetworkStatusAreShown()
        {
            // Modem status id 3; the short -73 is sent in its unsigned form and comes back as -73
            // dBm (64 %).
            Device.Publish("/D2C/GSM", Msg((byte)3, (byte)2, (byte)1, (byte)1, unchecked((ushort)-73)));
            // Network status id 4 with LAC 0x1234, cell 0xABCDE and PLMN 23801, which are shown
            // below in decimal and hex and as MCC 238, MNC 01.
            Device.Publish("/D2C/GSM", Msg((byte)4, (byte)4, (byte)8, (byte)5, 0x1234u, 0xABCDEu, 23801u, 1u));

            Assert.True(Ui.WaitFor(() => Find<Label>(form, "lblPlmn").Text == "23801 (MCC: 238, MNC: 01)"));
            Assert.Equal(new[] { "On", "Present", "4G", "E-UTRAN", "Roaming (Virtual)", "4660 (0x1234)", "703710 (0xABCDE)", "-73 dBm (64 %)" },
                new[] { "lblPower", "lblSimStatus", "lblNetStatus", "lblAct", "lblStatus", "lblLac", "lblCell", "lblAnt" }.Select(n => Text(form, n)));
            // With these values the module status is blue.
            Assert.Equal(BaseForm.ModuleStatusEnum.Blue, form.ModuleStatus);
        }

        [Fact]
        public void ProvidersAreListed()
        {
            // Provider list id 5 with count 2, each entry being a PLMN, two bytes and a name; the
            // second entry reads back as Forbidden and GSM.
            Device.Publish("/D2C/GSM", Msg((byte)5, (byte)2, 23801u, (byte)2, (byte)8, "TDC", 23820u, (byte)3, (byte)1, "Telia"));

            var grid = Ui.Run(() => Find<DataGridView>(form, "providerGrid"));
            Assert.True(Ui.WaitFor(() => grid.Rows.Count == 2));
            Assert.Equal(new[] { "23820", "Telia", "Forbidden", "GSM" },
                Ui.Run(() => grid.Rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue.ToString()).ToArray()));
        }

        [Fact]
        public void CallerAndCallStatusAreShown()
        {
            Device.Publish("/D2C/VOICE", Msg((byte)4, "+4512345678"));
            Device.Publish("/D2C/VOICE", Msg((byte)3, (byte)1, (byte)2));

            Assert.True(Ui.WaitFor(() => Find<Label>(form, "lblVoiceStatus").Text == "Ringing (2)"));
            Assert.Equal("+4512345678", Text(form, "voicePhone"));
        }

        [Fact]
        public void ShowingSendsMonitorMode()
        {
            Device.ClearSent();
            Tick(true);
            try
            {
                // Showing the window sets bit 1 of the GSM mode byte and sends a /VOICE message
                // that passes Is(p, 2, 1).
                Assert.NotNull(Device.WaitSent("/GSM", p => p[0] == 2 && (p[1] & 1) != 0));
                Assert.NotNull(Device.WaitSent("/VOICE", p => Is(p, 2, 1)));
            }
            finally
            {
                Tick(false);
            }
        }

        [Fact]
        public void VirtualSendsModeNetworkAndSignal()
        {
            Device.ClearSent();
            Check(form, "virtCheck");
            try
            {
                // Virtual mode sets bit 2 of the mode byte, and then the window sends its network
                // (id 6) and signal (id 7) values.
                Assert.NotNull(Device.WaitSent("/GSM", p => p[0] == 2 && (p[1] & 2) != 0));
                Assert.NotNull(Device.WaitSent("/GSM", p => p[0] == 6));
                Assert.NotNull(Device.WaitSent("/GSM", p => p[0] == 7));

                Ui.Run(() =>
                {
                    Find<ComboBox>(form, "netTypeVal").SelectedValue = (byte)3;
                    Find<ComboBox>(form, "statusVal").SelectedValue = (byte)5;
                    Find<NumericUpDown>(form, "plmnVal").Value = 23802;
                    Find<NumericUpDown>(form, "cellVal").Value = 300;
                    Find<NumericUpDown>(form, "lacVal").Value = 200;
                });
                // Fields in id 6 go LAC, cell, PLMN and then the two selected bytes, whatever
                // order they were set in.
                Assert.NotNull(Device.WaitSent("/GSM", p => p.SequenceEqual(Msg((byte)6, 200u, 300u, 23802u, (byte)3, (byte)5))));

                Ui.Run(() => { Find<NumericUpDown>(form, "sigVal").Value = -81; });
                // A signal of -81 dBm is sent as the single byte 16 after id 7.
                Assert.NotNull(Device.WaitSent("/GSM", p => p.SequenceEqual(new byte[] { 7, 16 })));
            }
            finally
            {
                Check(form, "virtCheck", false);
            }
        }
    }
}
