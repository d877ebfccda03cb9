/*
 * Drives the send panel and the fixed-length hex editor on plain windows and checks what they emit
 * or show. Each control is built on the UI thread through Ui.Run and docked into its own shown
 * form, which Dispose closes. Send-panel tests capture every SendPacket event with its time in a
 * shared list and assert on the bytes, length, ID and timing. The hex tests move bytes both ways,
 * from typed text into Packet.Data and from Packet.Data back to the text box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MessageControls;
using Xunit;

namespace InstExec.Tests
{
    /// <summary>
    /// The send panel set up as the serial window sets it up, on a plain window (SerForm needs the
    /// whole program), and the fixed hex editor as the Insight window sets it up.
    /// </summary>
    public class MessageControlTests : IDisposable
    {
        /// <summary>
        /// Every form opened by Open, so Dispose can close each one on the UI thread.
        /// </summary>
        readonly List<Form> forms = new List<Form>();
        /// <summary>
        /// The time is kept so the auto-send test can measure the gap between sends, and the Sent
        /// property polls the count under the lock.
        /// </summary>
        readonly List<(DateTime time, PacketData packet)> sent = new List<(DateTime, PacketData)>();
        /// <summary>
        /// A fresh temp file for each test instance keeps saved packet lists from leaking between
        /// tests, and Dispose deletes it.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "msgctl_" + Guid.NewGuid().ToString("N") + ".xml");

        /// <summary>
        /// Hosts the control filling a 500 by 320 form that is shown at once, and returns the same
        /// control so callers can chain on it.
        /// </summary>
        T Open<T>(T control) where T : Control
        {
            return Ui.Run(() =>
            {
                var form = new Form { Width = 500, Height = 320 };
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                form.Show();
                forms.Add(form);
                return control;
            });
        }

        MessageControl OpenSendPanel()
        {
            // DefaultBinary, MaxLength, PeriodScale and TopicBase match the serial window's setup;
            // SaveFile and the handler are set on the UI thread once the panel is shown.
            var mc = Open(Ui.Run(() => new MessageControl
            {
                DefaultBinary = true, MaxLength = 4096, PacketName = "Packet", PeriodScale = 2,
                ShowPlainSend = true, Text = "To device", TopicBase = "50000"
            }));
            Ui.Run(() =>
            {
                mc.SaveFile = file;
                mc.SendPacket += (s, p) => { lock (sent) sent.Add((DateTime.Now, p)); };
            });
            return mc;
        }

        /// <summary>
        /// Searches all nested children, and Single throws when a name matches none or several, so
        /// a renamed child fails the test plainly.
        /// </summary>
        static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();

        /// <summary>
        /// Sets Text directly instead of typing keys, so any change handlers run just as they do
        /// for a whole paste.
        /// </summary>
        static void Type(Control c, string name, string text) => Find<Control>(c, name).Text = text;

        static void Click(Control c, string name) => Find<Button>(c, name).PerformClick();

        int Sent { get { lock (sent) return sent.Count; } }

        /// <summary>
        /// File.Delete does not throw for a missing file, so tests that never save still clean up.
        /// </summary>
        public void Dispose()
        {
            Ui.Run(() => forms.ForEach(f => f.Close()));
            File.Delete(file);
        }

        [Fact]
        public void TypedPacketIsSentWithItsBytes()
        {
            var mc = OpenSendPanel();
            Ui.Run(() =>
            {
                mc.EnableSending(true);
                Type(mc, "dataBox", "01 02 ff");
                Click(mc, "sendButton");
            });
            // Assert.Single fails on zero or several packets, so one click must give exactly one
            // send.
            var p = Assert.Single(sent).packet;
            Assert.Equal(new byte[] { 1, 2, 0xFF }, p.Data);
            Assert.Equal(3, p.Len);
            // Binary follows DefaultBinary set in OpenSendPanel.
            Assert.True(p.Binary);
        }

        [Fact]
        public void FixedLengthPanelSendsTheTypedBytesWithTheirId()
        {
            // Built without SaveFile, so nothing is loaded from or written to the temp file.
            var mc = Open(Ui.Run(() => new MessageControl { DefaultBinary = true, FixedLength = true, MaxLength = 8, ShowID = true }));
            Ui.Run(() =>
            {
                mc.SendPacket += (s, p) => sent.Add((DateTime.Now, p));
                mc.EnableSending(true);
                Find<NumericUpDown>(mc, "idBox").Value = 0x123;
                Type(mc, "dataBox", "11 22 33");
                Click(mc, "sendButton");
            });
            var packet = Assert.Single(sent).packet;
            Assert.Equal(new byte[] { 0x11, 0x22, 0x33 }, packet.Data);
            // The ID comes from idBox, which ShowID puts on the panel.
            Assert.Equal(0x123u, packet.ID);
        }

        [Fact]
        public void SavedPacketListSurvivesReloadFromSaveFile()
        {
            var first = OpenSendPanel();
            Ui.Run(() =>
            {
                Type(first, "packetList", "Ping");
                Type(first, "dataBox", "0A0B");
                Click(first, "saveButton");
            });
            // The second panel shares the same SaveFile, so it can only find Ping if the first
            // panel's save reached the file.
            var second = OpenSendPanel();
            Ui.Run(() =>
            {
                var list = Find<ComboBox>(second, "packetList");
                list.SelectedItem = list.Items.Cast<PacketData>().Single(p => p.Name == "Ping");
                second.EnableSending(true);
                Click(second, "sendButton");
            });
            Assert.Equal(new byte[] { 0x0A, 0x0B }, Assert.Single(sent).packet.Data);
        }

        [Fact]
        public void AutoSendRepeatsAPacketAtItsPeriod()
        {
            var mc = OpenSendPanel();
            Ui.Run(() =>
            {
                Type(mc, "dataBox", "55");
                Find<NumericUpDown>(mc, "periodBox").Value = 50;   // x PeriodScale 2 = 100 ms
                Click(mc, "saveButton");
                Find<CheckBox>(mc, "autoCheck").Checked = true;
                mc.AutoSenderEnabled = true;
                mc.EnableSending(true);
            });
            // Four sends bound the time taken by three periods.
            Assert.True(Ui.WaitFor(() => Sent >= 4));
            Ui.Run(() => mc.AutoSenderEnabled = false);
            lock (sent)
            {
                Assert.All(sent, s => Assert.Equal(new byte[] { 0x55 }, s.packet.Data));
                // Three gaps of 100 ms come to 300 ms, and 270 leaves 30 ms of slack for timer
                // jitter.
                Assert.True((sent[3].time - sent[0].time).TotalMilliseconds >= 270);
            }
        }

        [Fact]
        public void SendingStaysDisabledUntilEnableSending()
        {
            var mc = OpenSendPanel();
            Ui.Run(() =>
            {
                Type(mc, "dataBox", "7E");
                Find<NumericUpDown>(mc, "periodBox").Value = 20;
                Click(mc, "saveButton");
                Find<CheckBox>(mc, "autoCheck").Checked = true;
                mc.AutoSenderEnabled = true;
                Click(mc, "sendButton");
                Click(mc, "plainButton");
            });
            // Manual, plain and timed sends are all tried first, and none may arrive while sending
            // is off.
            Assert.False(Ui.WaitFor(() => Sent > 0, 400));
            Assert.False(Ui.Run(() => Find<Button>(mc, "sendButton").Enabled));

            Ui.Run(() => mc.EnableSending(true));
            // Enabling alone, with no further click, lets the already-armed auto sender start.
            Assert.True(Ui.WaitFor(() => Sent > 0));
            Ui.Run(() => mc.AutoSenderEnabled = false);
        }

        /// <summary>
        /// The 16-byte buffer is cut to MaxLength 4 with its length read-only, so the editor always
        /// works on four bytes.
        /// </summary>
        FixedMixedEdit OpenHexView()
        {
            return Open(Ui.Run(() => new FixedMixedEdit
            {
                AlwaysFullData = true, Data = new byte[16], EditMode = MixedEdit.EditModeType.MODE_HEX,
                GroupSize = 4, MaxLength = 4, ReadOnlyLength = true, ShowLength = true
            }));
        }

        [Fact]
        public void HexEditLandsInPacketDataAtFixedLength()
        {
            var hex = OpenHexView();
            var array = new byte[] { 1, 2, 3, 4 };
            Ui.Run(() => hex.Packet = new PacketData(array, 4, true));
            // Hex is shown without spaces.
            Assert.Equal("01020304", Ui.Run(() => Find<TextBox>(hex, "dataBox").Text));

            Ui.Run(() => Type(hex, "dataBox", "AABBCCDD"));
            Assert.Equal(new byte[] { 0xAA, 0xBB, 0xCC, 0xDD }, hex.Packet.Data);
            Ui.Run(() => Type(hex, "dataBox", "EE"));
            // Typing fewer bytes than the fixed length leaves the rest zero, and Len stays 4.
            Assert.Equal(new byte[] { 0xEE, 0, 0, 0 }, hex.Packet.Data);
            Assert.Equal(4, hex.Packet.Len);
        }

        [Fact]
        public void ArrayPutIntoPacketDataIsShownOnInvalidate()
        {
            var hex = OpenHexView();
            Ui.Run(() =>
            {
                // The array is swapped inside the existing Packet, not through the Packet setter,
                // and Invalidate alone must refresh the text.
                hex.Packet.Data = new byte[] { 9, 8, 7, 6 };
                hex.Invalidate(true);
            });
            Assert.Equal("09080706", Ui.Run(() => Find<TextBox>(hex, "dataBox").Text));
        }
    }
}
