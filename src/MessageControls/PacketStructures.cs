/*
 * PacketData keeps a private copy of a byte payload along with its used length, a binary/text
 * flag, addressing fields and a repeat interval, and turns it into readable text. PacketSerializer
 * wraps lists of these under an XML root named saved_packets. The parameterless constructors let
 * XmlSerializer create instances and then fill in the public properties and fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace MessageControls
{
    public class PacketData
    {
        private byte[] data;
        private int len;
        private bool binary;
        private uint id;
        private int period;

        /// <summary>
        /// A negative len, or one longer than the array, falls back to the whole array. For an
        /// 8-byte array, len 5 copies the first 5 bytes and len 12 copies all 8.
        /// </summary>
        public PacketData(byte[] data, int len = -1, bool binary = false)
        {
            if (len < 0 || data.Length < len)
                this.len = data.Length;
            else
                this.len = len;

            this.binary = binary;

            this.data = new byte[this.len];
            Array.Copy(data, this.data, this.len);
        }

        public PacketData()
        {
            data = new byte[0];
            len = 0;
            // An empty packet counts as binary, so it is shown as bytes rather than decoded as
            // text.
            binary = true;
        }

        [XmlElement(ElementName = "data")]
        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        [XmlAttribute(AttributeName = "length")]
        public int Len
        {
            get { return len; }
            set { len = value; }
        }

        [XmlAttribute(AttributeName = "binary")]
        public bool Binary
        {
            get { return binary; }
            set { binary = value; }
        }

        [System.ComponentModel.DefaultValue(0)]
        [XmlAttribute(AttributeName = "ID")]
        public uint ID
        {
            get { return id; }
            set { id = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        [XmlAttribute(AttributeName = "extID")]
        public bool ExtId { get; set; }

        [System.ComponentModel.DefaultValue(0)]
        [XmlAttribute(AttributeName = "sender")]
        public byte Sender { get; set; }

        [System.ComponentModel.DefaultValue(0)]
        [XmlAttribute(AttributeName = "receiver")]
        public byte Receiver { get; set; }

        [XmlAttribute(AttributeName = "interval")]
        public int Period
        {
            get { return period; }
            set
            {
                // Values outside 0 to 120000 are ignored without error, so the previous interval
                // stays (0 if none was ever set).
                if (value < 0 || value > 120000)
                    return;
                period = value;
            }
        }

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "phonenumber")]
        public string PhoneNumber { get; set; }

        public override string ToString()
        {
            if(binary)
            {
                string dat;
                // Under 20 bytes, every byte is printed in decimal and joined with colons, such as
                // "1:2:255". Otherwise only the first three bytes are printed, followed by "...".
                if (len < 20)
                    dat = string.Join(":", data);
                else
                    dat = data[0].ToString() +  ":" + data[1].ToString() +  ":" + data[2].ToString() + "...";

                return string.Format("{0}: Len: {1}, data: {2}", Name, len, dat);
            }
            else
            {
                // Decodes the first len bytes with the platform default encoding, so Len must not
                // be larger than the length of Data.
                string str = Encoding.Default.GetString(data, 0, len);

                return string.Format("{0}: {1}", Name, str);
            }
        }

        public string DataString
        {
            get
            {
                if (binary)
                {
                    // Gives dash-separated hex such as "0A-FF" for up to 9 bytes. Longer payloads
                    // show their first 9 bytes and then "...".
                    if (len < 10)
                        return BitConverter.ToString(data, 0, len);
                    else
                        return BitConverter.ToString(data, 0, 9) + "...";
                }
                else
                {
                    return Encoding.Default.GetString(data, 0, len);
                }
            }
        }
    }

    [XmlRoot("saved_packets")]
    public class PacketSerializer
    {
        [XmlAttribute(AttributeName = "version")]
        public int Version { get; set; }

        [XmlArray("packets")]
        [XmlArrayItem("packet")]
        public List<PacketData> Packets;

        /// <summary>
        /// Neither constructor creates this list, so it stays null unless the XML being read
        /// contains a plain element.
        /// </summary>
        [XmlArray("plain")]
        [XmlArrayItem("packet")]
        public List<PacketData> PlainPackets;

        public PacketSerializer()
        {
            Packets = new List<PacketData>();
        }

        public PacketSerializer(IEnumerable<PacketData> list)
        {
            // Copies the references into a new list, so later changes to the source sequence don't
            // affect Packets. The PacketData objects themselves are shared, and Version is left at
            // 0.
            Packets = new List<PacketData>();
            foreach(PacketData pd in list)
            {
                Packets.Add(pd);
            }
        }
    }
}
