/*
 * Maps a legacy CAN message between its XML form and a PacketData. The numeric ID and raw bytes
 * sit in XmlIgnore properties, and the serializer sees them through string twins. ToPacket then
 * copies the fields into a packet.
 */
using System;
using MessageControls;
using System.Xml.Serialization;
using System.ComponentModel;

namespace MessageControls
{
    public class LegacyCan
    {
        [System.Xml.Serialization.XmlElement(ElementName = "time")]
        public int Time { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "type")]
        public int Type { get; set; }

        uint id;
        [System.Xml.Serialization.XmlIgnore]
        public uint ID { get { return id; } set { id = value; } }

        /// <summary>
        /// Round-trips the ID as hex: 255 is written as "0xFF", and UInt32Converter reads "0xFF"
        /// back to 255. A string that does not parse is swallowed, leaving the previous id
        /// unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "ID")]
        public string IdStr { get { return "0x" + id.ToString("X"); }
            set { try
                {
                    id = (UInt32)new UInt32Converter().ConvertFromString(value); 
                }catch(Exception)
                { } } }

        [System.Xml.Serialization.XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "size")]
        public int Size { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public byte[] Data { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "data")]
        public string DataStr { get { return Main.Utils.ToHex(Data, -1); } set { Data = Main.Utils.HexToBytes(value); } }

        public PacketData ToPacket()
        {
            // Type 1 marks an extended identifier and any other Type a standard one; Time becomes
            // the packet period.
            return new PacketData(Data, Size, true)
            {
                Name = Name,
                ExtId = Type == 1,
                ID = ID,
                Period = Time
            };
        }
    }
}
