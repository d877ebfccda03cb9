/*
 * Keeps window layouts keyed by name under one lock and moves them to and from a file through
 * Utils.SaveData and Utils.LoadData. The dictionary is the working set, and List is the
 * XML-serialized form: it is rebuilt from the dictionary on save and read back on load.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Main.Data
{
    [XmlRoot(ElementName = "Layout")]
    public class LayoutStorage
    {
        [XmlElement("version")]
        public string version;

        [XmlElement("form")]
        public List<LayoutData> List = new List<LayoutData>();

        private Dictionary<string, LayoutData> layout = new Dictionary<string, LayoutData>();
        private object layoutLock = new object();

        public void SetLayout(LayoutData ld)
        {
            lock (layoutLock)
            {
                // A layout with the same name replaces the earlier one.
                layout[ld.name] = ld;
            }
        }

        public LayoutData GetLayout(string name)
        {
            lock (layoutLock)
            {
                if (layout.ContainsKey(name))
                    return layout[name];

            }
            return null;
        }

        public void Reset()
        {
            lock (layoutLock)
            {
                Clear();
            }
        }

        private void Clear()
        {
            List.Clear();
            layout.Clear();
        }

        public bool SaveLayout(string path)
        {
            lock (layoutLock)
            {
                // List is cleared and refilled so the saved form holds exactly the current
                // dictionary entries.
                List.Clear();
                foreach (LayoutData ld in layout.Values)
                    List.Add(ld);

                return Utils.SaveData(path, this);
            }
        }

        public bool LoadLayout(string path)
        {
            // The file is loaded into a separate instance, and its entries are merged in without
            // clearing existing ones. A later entry with the same name wins.
            LayoutStorage data = Utils.LoadData<LayoutStorage>(path);
            if (data == null)
                return false;

            lock (layoutLock)
            {
                if (data.version != null)
                {
                    Version ver = new Version(data.version.Split('+')[0]);
                    int val = ver.Major * 100 + ver.Minor;
                }

                foreach (LayoutData ld in data.List)
                {
                    // SetLayout takes layoutLock again; a C# lock is re-entrant on the same
                    // thread, so this does not deadlock.
                    SetLayout(ld);
                }
            }
            return true;
        }
    }
}
