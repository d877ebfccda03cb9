using System;
using System.Linq;
using System.Windows.Forms;
using GSMLib;
using Main;
using Main.Data;
using Xunit;

namespace InstExec.Tests
{
    public class SmsFormTests
    {
        static byte[] Hex(string s) => Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(i * 2, 2), 16)).ToArray();

        static string Box(Control f, string name) => f.Controls.Find(name, true)[0].Text;

        // Shows a PDU entry in the dialog and returns its decoded fields and text.
        static string[] ShowPdu(Log.LogDir dir, string pdu) => Ui.Run(() =>
        {
            var le = new Log.LogEntry { Dir = dir, Flags = 1, CustomData = new SmsData { Phone = "1234" } };
            le.SetRawData(Hex(pdu));
            using (var f = new PDUForm { ReadOnly = true })
            {
                f.PDU = le;
                return new[] { Box(f, "pduText"), Box(f, "textText"), Box(f, "hexText") };
            }
        });

        [Fact]
        public void PduDeliverGsm7()
        {
            var r = ShowPdu(Log.LogDir.RX, "07917283010010F5040BC87238880900F10000425030201035800AE8329BFD4697D9EC37");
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
            Assert.Equal("\u041F\u0440", r[1]);
        }

        [Fact]
        public void PduHeaderAndEscapes()
        {
            var r = ShowPdu(Log.LogDir.RX, "004404812143000042103221430009170500032A0201A0F2F4B80CAA6DCAA00DEFBDDEF800");
            Assert.Contains("User data header: 00-03-2A-02-01", r[0]);
            Assert.Contains("Time stamp: 2024-01-23 12:34:00 -02:30", r[0]);
            Assert.Equal("Price 5€ [ok]", r[1]);
        }
    }
}
