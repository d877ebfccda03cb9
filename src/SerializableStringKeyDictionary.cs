/*
 * Lets a string-keyed dictionary be written to and read from XML by XmlSerializer. Each entry is
 * stored as an item element with a key attribute, wrapping the value's own serialized element.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("dictionary")]
public class SerializableStringKeyDictionary<TValue> : Dictionary<string, TValue>, IXmlSerializable
{
    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        var valueSerializer = new XmlSerializer(typeof(TValue));
        var wasEmpty = reader.IsEmptyElement;
        reader.Read();

        // An empty dictionary element has no end tag, so returning here skips the final
        // ReadEndElement.
        if (wasEmpty)
            return;

        while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
        {
            reader.IsStartElement("item");

            var key = reader.GetAttribute("key");

            reader.Read();
            if (key != null)
            {
                var value = (TValue)valueSerializer.Deserialize(reader);
                // A key repeated in the XML makes Add throw rather than overwrite.
                Add(key, value);
            }
            reader.ReadEndElement();
            reader.MoveToContent();
        }
        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        var valueSerializer = new XmlSerializer(typeof(TValue));
        // Only items are written, because the caller emits the enclosing element that ReadXml
        // later consumes.
        foreach (string key in this.Keys)
        {
            writer.WriteStartElement("item");
            writer.WriteAttributeString("key", key);

            var value = this[key];
            valueSerializer.Serialize(writer, value);
            writer.WriteEndElement();
        }
    }
}
