/*
 * Holds one window's saved layout (name, position, size, open flag) plus a string map of extra
 * settings. Typed getters report whether a key was found and its value parsed.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace Main.Data
{
    public class LayoutData
    {
        [XmlElement("name")]
        public string name;
        [XmlElement("position")]
        public Point position;
        [XmlElement("size")]
        public Size size;
        [XmlElement("open")]
        public bool open;

        public SerializableStringKeyDictionary<string> config = new SerializableStringKeyDictionary<string>();

        /// <summary>
        /// Returns false with val false when the key is missing or its text is not a bool literal.
        /// </summary>
        public bool GetBool(string name, out bool val)
        {
            if (config.ContainsKey(name))
                return bool.TryParse(config[name], out val);
            val = false;
            return false;
        }

        /// <summary>
        /// A missing key, or text that is not a valid unsigned number, gives false and 0.
        /// </summary>
        public bool GetU32(string name, out uint val)
        {
            if (config.ContainsKey(name))
                return uint.TryParse(config[name], out val);
            val = 0;
            return false;
        }

        /// <summary>
        /// A missing key gives false and an empty string.
        /// </summary>
        public bool GetString(string name, out string val)
        {
            if (config.ContainsKey(name))
            {
                val = config[name];
                return true;
            }
            val = "";
            return false;
        }
    }
}
