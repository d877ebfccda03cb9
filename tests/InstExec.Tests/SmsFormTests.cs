/*
 * Exercises the SMS window through its module-list entry. Messages published on /D2C/VSMS must
 * appear in its log lists, the virtual-receive and virtual-send boxes must change the mode value
 * sent on /VSMS, and the send buttons must produce exact outgoing messages. Other tests feed raw
 * PDUs into PDUForm, either by double-clicking a logged row or by building a log entry directly,
 * and compare the header, text and hex fields it shows. Each test that shows the form hides it
 * again in a finally block, so the next test starts with it hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GSMLib;
using Main;
using Main.Controls.Containers;
using Main.Data;
using Xunit;
using static InstExec.Tests.Modules;

namespace InstExec.Tests
{
    /// <summary>
    /// The SMS window as the program creates it, driven by /VSMS messages of the device, and the
    /// PDU dialog it opens.
    /// </summary>
    public class SmsFormTests
    {
        /// <summary>
        /// Hello is a hex-encoded PDU whose 72 characters become 36 bytes, the count the
        /// double-click test looks for in the log row.
        /// </summary>
        const string Hello = "07917283010010F5040BC87238880900F10000425030201035800AE8329BFD4697D9EC37";

        readonly SMSForm form = App.Form<SMSForm>();

        /// <summary>
        /// Shows or hides the form by setting Checked on its module entry, found by reference in
        /// the main window's "forms" list. It then waits until Visible matches, so later steps act
        /// on a settled window.
        /// </summary>
        void Tick(bool on)
        {
            var entry = App.Field<List<FormHolder>>("forms").Single(h => h.Form == form).Module;
            Ui.Run(() => entry.Checked = on);
            Assert.True(Ui.WaitFor(() => form.Visible == on));
        }

        Control List(string name) => Ui.Run(() => Find<Control>(form, name));

        [Fact]
        public void MonitorListsDeviceSmsAndLogsReply()
        {
            Device.ClearSent();
            // Logging is switched on before showing, and the log section is expanded, so that
            // logControl1 rows can be read; the finally block undoes both.
            Ui.Run(() => form.LogEnabled = true);
            Tick(true);
            Ui.Run(() => Find<TableCollapseButton>(form, "logCollapse").Collapsed = false);
            try
            {
                // Showing the form with logging on must send a mode message whose two low bits are
                // set.
                Assert.NotNull(Device.WaitSent("/VSMS", p => p[0] == 2 && (p[1] & 3) == 3));
                Device.Publish("/D2C/VSMS", Msg((byte)3, (byte)0, (ushort)6, "Hello", "12345"));
                Device.Publish("/D2C/VSMS", Msg((byte)4, (byte)1, (ushort)3, new byte[] { 1, 2, 3 }, "777"));
                Device.Publish("/D2C/VSMS", Msg((byte)5, (byte)0, 0u));

                // The handled message is the last of the three, so once its reply row is logged
                // the earlier two are expected in smsLogList as well.
                Assert.True(Ui.WaitFor(() => Rows(List("logControl1")).Any(r => r.EndsWith("SMS Handled: ✔"))));
                var rows = Rows(List("smsLogList"));
                Assert.Contains(rows, r => r.EndsWith("Received from 12345: SMS: \"Hello\""));
                Assert.Contains(rows, r => r.EndsWith("Sent to 777: PDU: 3 bytes: [01-02-03]"));
            }
            finally
            {
                Tick(false);
                Ui.Run(() => form.LogEnabled = false);
            }
        }

        [Fact]
        public void VirtualReceiveSendsTextAndPduAndVirtualSendItsMode()
        {
            var send = Ui.Run(() => Find<Button>(form, "sendButton"));
            Device.ClearSent();
            Tick(true);
            Check(form, "smsVirtRec");
            try
            {
                // Ticking smsVirtRec adds bit 0x10 to the mode, and the send button is only
                // expected to be enabled after that.
                Assert.NotNull(Device.WaitSent("/VSMS", p => p[0] == 2 && (p[1] & 0x10) != 0));
                Assert.True(Ui.WaitFor(() => send.Enabled));

                Ui.Run(() =>
                {
                    Find<Control>(form, "phoneBox").Text = "555";
                    Find<Control>(form, "plainBox").Text = "Hi";
                    Find<Button>(form, "plainButton").PerformClick();
                });
                Assert.NotNull(Device.WaitSent("/VSMS", p => p.SequenceEqual(Msg((byte)3, (byte)0, (ushort)3, "Hi", "555", new byte[18]))));

                Ui.Run(() =>
                {
                    // With binaryCheck ticked, dataBox is sent as bytes instead of the plainBox
                    // text, and the flag byte becomes 1 instead of 0.
                    Find<CheckBox>(form, "binaryCheck").Checked = true;
                    Find<Control>(form, "dataBox").Text = "01 02 ff";
                    send.PerformClick();
                });
                Assert.NotNull(Device.WaitSent("/VSMS", p => p.SequenceEqual(Msg((byte)3, (byte)1, (ushort)3, new byte[] { 1, 2, 0xFF }, "555", new byte[18]))));

                Check(form, "smsVirtSend");
                // Ticking smsVirtSend adds 0x20, so both virtual bits are set together as 0x30.
                Assert.NotNull(Device.WaitSent("/VSMS", p => p[0] == 2 && (p[1] & 0x30) == 0x30));
            }
            finally
            {
                Check(form, "smsVirtRec", false);
                Check(form, "smsVirtSend", false);
                Tick(false);
            }
        }

        [Fact]
        public void DoubleClickShowsSmsInPduForm()
        {
            // The PDU is published as bytes together with its byte count, 72 hex characters / 2 =
            // 36.
            Device.Publish("/D2C/VSMS", Msg((byte)3, (byte)1, (ushort)(Hello.Length / 2), Hex(Hello), "4512"));
            Assert.True(Ui.WaitFor(() => Rows(List("smsLogList")).Any(r => r.Contains("PDU: 36 bytes"))));

            Assert.Equal(new[] { "Received", "4512", "hellohello" },
                ShowRow<PDUForm>(List("smsLogList"), "PDU: 36 bytes", "dirText", "phoneText", "textText"));
        }

        /// <summary>
        /// Converts each pair of hex characters to one byte; with an odd length the last character
        /// is dropped, and a non-hex pair makes Convert.ToByte throw.
        /// </summary>
        static byte[] Hex(string s) => Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(i * 2, 2), 16)).ToArray();

        // Shows a PDU entry in the dialog and returns its decoded fields and text.
        static string[] ShowPdu(Log.LogDir dir, string pdu) => Ui.Run(() =>
        {
            // Builds the log entry directly, without any device message. The using block disposes
            // the dialog once its three text fields are read, all on the UI thread.
            var le = new Log.LogEntry { Dir = dir, Flags = 1, CustomData = new SmsData { Phone = "1234" } };
            le.SetRawData(Hex(pdu));
            using (var f = new PDUForm { ReadOnly = true })
            {
                f.PDU = le;
                return new[] { "pduText", "textText", "hexText" }.Select(n => Find<Control>(f, n).Text).ToArray();
            }
        });

        [Fact]
        public void PduDeliverGsm7()
        {
            var r = ShowPdu(Log.LogDir.RX, Hello);
            Assert.Contains("SMSC: +27381000015", r[0]);
            Assert.Contains("SMS-DELIVER", r[0]);
            Assert.Contains("Originator: 27838890001", r[0]);
            Assert.Contains("Time stamp: 2024-05-03 02:01:53 +02:00", r[0]);
            Assert.Contains("GSM 7-bit", r[0]);
            Assert.Equal("hellohello", r[1]);
            Assert.StartsWith("07-91-72-83", r[2]);
        }

        [Fact]
        public void PduSubmitUcs2()
        {
            var r = ShowPdu(Log.LogDir.TX, "0011050A9154183254760008AA04041F0440");
            Assert.Contains("SMS-SUBMIT", r[0]);
            Assert.Contains("Message reference: 5", r[0]);
            Assert.Contains("Destination: +4581234567", r[0]);
            Assert.Contains("UCS2", r[0]);
            Assert.Contains("Validity: 4 d 0:00 h", r[0]);
            // UCS2 user data is expected to decode to these two characters.
            Assert.Equal("\u041F\u0440", r[1]);
        }

        [Fact]
        public void PduHeaderAndEscapes()
        {
            // The expected text uses GSM 7-bit escapes for the euro sign and the brackets, and the
            // header bytes appear as their own field.
            var r = ShowPdu(Log.LogDir.RX, "004404812143000042103221430009170500032A0201A0F2F4B80CAA6DCAA00DEFBDDEF800");
            Assert.Contains("User data header: 00-03-2A-02-01", r[0]);
            Assert.Contains("Time stamp: 2024-01-23 12:34:00 -02:30", r[0]);
            Assert.Equal("Price 5€ [ok]", r[1]);
        }
    }
}
