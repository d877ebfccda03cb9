/*
 * Describes one I/O unit on the device: counts, start offsets, modes and values for each I/O
 * class, plus mappings between numbers local to the unit and global numbers. IODevice holds one
 * IOType per class: the digital classes as DigType, and analog and flex as AnaType with a value
 * array that resizes with Count. SetCounts and SetStart fill in the layout, GetLocalId and
 * GetGlobalId translate through Start and Count, and the static GetName overloads build a
 * dictionary key from type and id to find signal names. IOSignalNames groups names by task for
 * display text, and devices sort by netid, then address.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Main.Data
{
    /// <summary>
    /// Holds flag values 1, 2 and 4, offsets spaced two apart, a two-bit mask of 3, and the field
    /// values 0, 1 and 2.
    /// </summary>
    public class IO_STAT
    {
        public static readonly uint IO_STAT_NETDEL = 1;
        public static readonly uint IO_STAT_NETOFF = 2;
        public static readonly uint IO_STAT_DEVOFF = 4;
        public static readonly byte IO_STAT_AIN_OFFSET = 16;
        public static readonly byte IO_STAT_AOUT_OFFSET = 18;
        public static readonly byte IO_STAT_DIN_OFFSET = 20;
        public static readonly byte IO_STAT_DOUT_OFFSET = 22;
        public static readonly byte IO_STAT_IO_MASK = 3;
        public static readonly byte IO_STAT_IO_OK = 0;
        public static readonly byte IO_STAT_IO_BAD = 1;
        public static readonly byte IO_STAT_IO_LOST = 2;
    };

    public class IODevice : IComparable<IODevice>
    {
        /// <summary>
        /// ToString reports a device with this netid as an invalid net. netid itself starts at -1.
        /// </summary>
        public const sbyte INVAL_NETID = 100;
        public sbyte netid = -1;
        /// <summary>
        /// 4 when more than two DIP switches are given, otherwise 2. It bounds DIP ids in
        /// GetLocalId and GetGlobalId.
        /// </summary>
        public int DipCount;

        public string Name;

        public byte address;
        public bool inUse = true;
        public bool IsOnboard;

        public string BaseTopic;

        public enum IOTypes
        {
            DIN = 1,
            DOUT = 2,
            AIN = 3,
            AOUT = 4,
            DIP = 5,
            LED = 6,
            FLEX = 7,
        };

        public IO_MODE VirtExtmode { get; set; }

        private uint extStatus;
        public EventHandler StatusChanged;

        /// <summary>
        /// StatusChanged fires only when the value actually changes.
        /// </summary>
        public uint ExtStatus { 
            get { return extStatus; }
            set {
                if (extStatus != value)
                {
                    extStatus = value;
                    StatusChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Field initializers run before this body, so every IOType already exists. Flex.Count
        /// stays 0, and every Start stays 0 until SetStart.
        /// </summary>
        public IODevice(string base_topic, int digIn, int digOut, int aIn, int aOut, int dipsw, int led)
        {
            DIN.Count = digIn;
            DOUT.Count = digOut;
            AIN.Count = aIn;
            AOUT.Count = aOut;
            SW.Count = dipsw;
            DipCount = dipsw > 2 ? 4 : 2;
            LED.Count = led;
            BaseTopic = base_topic;
            VirtExtmode = IO_MODE.VIRT_IO_OFF;
       
        }


        /// <summary>
        /// Start is the first global number of the class and Count is how many it has. A nonzero
        /// Mode makes IsVirtual true, and UpdatePending starts true.
        /// </summary>
        public class IOType
        {
            public int Start;
            public int Mode;
            public virtual int Count { get; set; }
            public readonly string Topic;
            public bool UpdatePending = true;

            public IOType(string topic)
            {
                Topic = topic;
            }
        };

        /// <summary>
        /// Values outside the seven listed throw ArgumentOutOfRangeException.
        /// </summary>
        public IOType GetIOType(IOTypes t)
        {
            switch (t)
            {
                case IOTypes.AIN:
                    return AIN;
                case IOTypes.AOUT:
                    return AOUT;
                case IOTypes.DIN:
                    return DIN;
                case IOTypes.DOUT:
                    return DOUT;
                case IOTypes.DIP:
                    return SW;
                case IOTypes.LED:
                    return LED;
                case IOTypes.FLEX:
                    return Flex;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Adds the seven Mode values, so a device with only AIN.Mode set to 1 reports true.
        /// </summary>
        public bool IsVirtual()
        {
            if (AIN.Mode        +
                AOUT.Mode      +
                DIN.Mode        +
                DOUT.Mode      +
                SW.Mode +
                LED.Mode +
                Flex.Mode != 0)
            {
                return true;
            }
            return false;
        }

        public class DigType : IOType
        {
            public uint Val;

            public DigType(string topic) : base(topic){}
        }

        public class AnaType : IOType
        {
            /// <summary>
            /// Array.Resize keeps the existing entries and zero-fills new ones, so going from 4 to
            /// 6 keeps four values and adds two zeros.
            /// </summary>
            public override int Count { get
                {
                    return count;
                }
                set {
                    if (value != count)
                    {
                        Array.Resize(ref Value, value);
                        count = value;
                    }
                }
            }
            /// <summary>
            /// Defaults to 16. SetRes changes it only for AIN and AOUT.
            /// </summary>
            public int Res = 16;
            private int count;

            public ushort[] Value = new ushort[0];

            public AnaType(string topic) : base(topic) { }
            
        };

        public class IOName
        {
            public string Name;
            public string Desc;

            public IOName(string name, string desc = null)
            {
                Name = name;
                Desc = desc;
            }
        }

        public class TaskNames
        {
            public string TaskName;
            public int idx;
            public List<IOName> Names = new List<IOName>();
        }

        public class IOSignalNames
        {
            /// <summary>
            /// Counts every name added across all tasks. GetName uses it to append "*" when there
            /// is more than one.
            /// </summary>
            private int count = 0;

            public Dictionary<int, TaskNames> Tasks =
                new Dictionary<int, TaskNames>();


            /// <summary>
            /// The first call for a task id creates its group. Later calls for that id keep the
            /// original task name.
            /// </summary>
            public void AddName(int taskId, string taskName, IOName name)
            {
                if (Tasks.ContainsKey(taskId))
                {
                    Tasks[taskId].Names.Add(name);

                }
                else
                {
                    TaskNames tn = new TaskNames();
                    tn.TaskName = taskName;
                    tn.idx = taskId;
                    tn.Names.Add(name);
                    Tasks.Add(taskId, tn);
                }
                count++;
            }

            /// <summary>
            /// Merges another set name by name through AddName, so the count grows too. Null is
            /// ignored.
            /// </summary>
            public void Add(IOSignalNames names)
            {
                if (names == null)
                {
                    return;
                }
                foreach (TaskNames tn in names.Tasks.Values)
                {
                    foreach (IOName name in tn.Names)
                    {
                        AddName(tn.idx, tn.TaskName, name);
                    }
                }
            }

            /// <summary>
            /// Returns the first name of the first task the dictionary enumerates, with "*" added
            /// if there are two or more names in total, e.g. "Pump*". Returns "" when empty.
            /// </summary>
            public string GetName()
            {
                foreach (TaskNames tn in Tasks.Values)
                {
                    if (count > 1)
                    {
                        return tn.Names[0].Name + "*";
                    }
                    return tn.Names[0].Name;
                }
                return "";
            }

            /// <summary>
            /// For each task it writes a "Task &lt;name&gt;" header, then each name on its own line
            /// and, if present, its description on the next line indented by a tab.
            /// </summary>
            public string GetToolTip()
            {
                StringBuilder sb = new StringBuilder();
                foreach (TaskNames tn in Tasks.Values)
                {
                    sb.Append("Task " + tn.TaskName + "\n");
                    foreach (IOName name in tn.Names)
                    {
                        sb.AppendLine(name.Name);
                        if (name.Desc != null)
                        {
                            sb.AppendLine("\t" + name.Desc);
                        }
                    }
                }


                return sb.ToString();
            }
        }
        public DigType DIN  = new DigType("DIN");
        public DigType DOUT = new DigType("DOUT");
        public DigType SW   = new DigType("DIP");
        public DigType LED = new DigType("LED");
        public AnaType AIN = new AnaType("AIN");
        public AnaType AOUT = new AnaType("AOUT");
        public AnaType Flex = new AnaType("FLEX");

        /// <summary>
        /// DipCount is recomputed from dipsw, just as in the constructor.
        /// </summary>
        public void SetCounts(int digIn, int digOut, int aIn, int aOut, int dipsw, int led, int flex)
        {
            DIN.Count = digIn;
            DOUT.Count = digOut;
            AIN.Count = aIn;
            AOUT.Count = aOut;
            Flex.Count = flex;
            SW.Count = dipsw;
            DipCount = dipsw > 2 ? 4 : 2;

            LED.Count = led;
        }

        /// <summary>
        /// Sets the DIP, LED and flex counts to zero.
        /// </summary>
        public void SetCounts(int digIn, int digOut, int aIn, int aOut)
        {
            SetCounts(digIn, digOut, aIn, aOut, 0, 0, 0);
        }

        public void SetRes(int aInRes, int aOutRes)
        {
            AIN.Res = aInRes;
            AOUT.Res = aOutRes;
        }

        public void SetStart(int dinStart, int doutStart, int ainStart, int aoutStart)
        {
            DIN.Start   = dinStart;
            DOUT.Start  = doutStart;
            AIN.Start   = ainStart;
            AOUT.Start  = aoutStart;
        }

        /// <summary>
        /// With Start 8 and Count 4, ids 8 to 11 map to 0 to 3, and 12 gives -1.
        /// </summary>
        private int getLID(int id, IOType io)
        {
            if (id >= io.Start && id < (io.Start + io.Count))
            {
                return id - io.Start;
            }
            return -1;
        }

        /// <summary>
        /// DIP ids are returned unchanged while below DipCount. LED ids are returned unchanged if
        /// below LED.Count or in 4 to 6. Any type not listed gives -1.
        /// </summary>
        public int GetLocalId(IO_TYPES type, int id)
        {
            switch (type)
            {
                case IO_TYPES.TYPE_AIN:
                    return getLID(id, AIN);                    
                case IO_TYPES.TYPE_AOUT:
                    return getLID(id, AOUT);                    
                case IO_TYPES.TYPE_DIN:
                    return getLID(id, DIN);                   
                case IO_TYPES.TYPE_DOUT:
                    return getLID(id, DOUT);              
                case IO_TYPES.TYPE_DIP:
                    if (id >= 0 && id < this.DipCount)
                    {
                        return id;
                    }
                    break;
                case IO_TYPES.TYPE_LED:
                    if ((id >= 0) && ((id < LED.Count) || ( (id >= 4) && (id <= 6))))
                    {
                        return id;
                    }
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Only the upper bound is checked. With Start 8 and Count 4, id 3 gives 11 and id 4 gives
        /// -1.
        /// </summary>
        private int getGID(int id, IOType io)
        {
            if (id < io.Count)
            {
                return id + io.Start;
            }
            return -1;
        }

        public int GetGlobalId(IO_TYPES type, int id)
        {
            switch (type)
            {
                case IO_TYPES.TYPE_AIN:
                    return getGID(id, AIN);

                case IO_TYPES.TYPE_AOUT:
                    return getGID(id, AOUT);

                case IO_TYPES.TYPE_DIN:
                    return getGID(id, DIN);

                case IO_TYPES.TYPE_DOUT:
                    return getGID(id, DOUT);

                case IO_TYPES.TYPE_DIP:
                    if (id < DipCount)
                    {
                        return id;
                    }
                    break;
                case IO_TYPES.TYPE_LED:
                    // Accepts LED ids below LED.Count plus 3.
                    if (id < LED.Count + 3)
                        return id;
                    break;
            }

            return -1;
        }

        /// <summary>
        /// For a device with LEDs the id is used as given, otherwise it is mapped to a global id.
        /// The key puts the type byte above bit 16, so type 3 with id 5 gives 0x30005. An absent
        /// key or an empty list returns null.
        /// </summary>
        public static List<IODevice.IOName> GetName(IODevice dev, Dictionary<int, List<IODevice.IOName>> names, IO_TYPES type, int id)
        {
            
            int id2;
            if (dev.LED.Count > 0)
            {
                id2 = id;
            }else
            {
                id2 = dev.GetGlobalId(type, id);
            }
            
            if (id < 0)
            {
                return null;
                }

                int key = ((byte)type << 16) | id2;
            if (names.ContainsKey(key) && names[key].Count > 0)
            {
                return names[key];
            }
            return null;
        }

        /// <summary>
        /// Builds the key the same way as the list overload, but returns a stored entry even when
        /// it holds no names.
        /// </summary>
        public static IODevice.IOSignalNames GetName(IODevice dev, Dictionary<int, IODevice.IOSignalNames> names, IO_TYPES type, int id)
        {

            int id2;
            if (dev.LED.Count > 0)
            {
                id2 = id;
            }
            else
            {
                id2 = dev.GetGlobalId(type, id);
            }

            if (id < 0)
            {
                return null;
            }

            int key = ((byte)type << 16) | id2;
            if (names.ContainsKey(key))
            {
                return names[key];
            }
            return null;
        }

        /// <summary>
        /// Priority order: the invalid-net text, then NET-netid - [address] when Name is empty,
        /// then Name.
        /// </summary>
        public override string ToString()
        {
            if (netid == INVAL_NETID)
            {
                return "<Invalid Net> - " + address.ToString();
            }
            if (string.IsNullOrEmpty(Name))
            {
                return string.Format("NET-{0} - [{1}]", netid, address);
            }
            return Name;
        }

        /// <summary>
        /// Sorts by netid first, then by address, so (1, 5) sorts before (2, 0).
        /// </summary>
        public int CompareTo(IODevice other)
        {
            if (netid == other.netid)
            {
                return address.CompareTo(other.address);
            }
            return netid.CompareTo(other.netid);
        }
    }
}
