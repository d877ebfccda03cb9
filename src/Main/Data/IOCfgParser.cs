/*
 * Reads an IO configuration text line by line and builds an IoCfg holding tasks with their IO
 * signals and networks with their devices. A parser comes from LoadParser (a file path) or
 * CreateParser (a byte buffer). Parse then walks the lines as a small state machine, tracking the
 * open task, net and device. It hands each line to one of the private Parse helpers, each of which
 * applies its regexes and fills a plain data object. Parse closes the reader when it finishes, so
 * each parser reads its source in one call.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;

namespace Main.Data
{
    /// <summary>
    /// Parser for IO Configure Data file which was introduced in RTC IDE and it popular use
    /// </summary>
    public class IOCfgParser
    {
        /// <summary>
        /// One IO signal line. IOMap packs the bank and register offset as computed in ParseIOData.
        /// When filled by ParseIOData, Desc is an empty string, not null, if the line has no
        /// description.
        /// </summary>
        public class IOData
        {
            public string Name;
            public uint IOMap;
            public string DataType;
            public string Desc;

            public override string ToString()
            {
                // IOMap is shown in hex: a Q signal at bank 1, offset 5 prints as 100005.
                string str = $"{Name} ({IOMap:X} {DataType})";
                if (!string.IsNullOrWhiteSpace(Desc))
                    str += ": " + Desc;
                return str;
            }
        }
        /// <summary>
        /// One TASK block: name, image and class from its header, plus the signals listed before
        /// END_TASK.
        /// </summary>
        public class IoTask
        {
            public string Name;
            public string Image;
            public int Class;

            public List<IOData> IoSignals = new List<IOData>();

            public override string ToString()
            {
                string str = $"Task {Name}({Image},{Class})\n";
                foreach (var s in IoSignals)
                    str += "\t" + s.ToString() + "\n";
                return str;
            }
        }
        /// <summary>
        /// Values from one AIN/AOUT/DIN/DOUT line. Count has no sign in its pattern, so it is never
        /// negative, while RegIdx and Param may be.
        /// </summary>
        public class IoCount
        {
            public int Count;
            public int RegIdx;
            public int Param;
        }
        /// <summary>
        /// All four counts start as zeroed objects, so a kind with no line in the DEVICE block
        /// reads as zero.
        /// </summary>
        public class IoDevice
        {
            public string Name;
            public int Addr;
            public IoCount AIN = new IoCount();
            public IoCount AOUT = new IoCount();
            public IoCount DIN = new IoCount();
            public IoCount DOUT = new IoCount();
        }
        public class IoNet
        {
            public int ID;
            public int Addr;
            public int Mode;
            public List<IoDevice> Devices = new List<IoDevice>();
        }
        /// <summary>
        /// ToString prints only the tasks; nets are not included.
        /// </summary>
        public class IoCfg
        {
            public List<IoTask> Tasks = new List<IoTask>();
            public List<IoNet> Nets = new List<IoNet>();

            public override string ToString()
            {
                string str = "";
                foreach (var t in Tasks)
                    str += t.ToString() + "\n";
                return str;
            }
        }

        private StreamReader reader;

        /// <summary>
        /// Only IOException is caught; it is written to the console and turned into null, so
        /// callers must check the result.
        /// </summary>
        public static IOCfgParser LoadParser(string path)
        {
            try
            {
                return new IOCfgParser(File.OpenText(path));
            }
            catch (IOException e)
            {
                Console.WriteLine("Load failed: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// The buffer is decoded with Encoding.Default.
        /// </summary>
        public static IOCfgParser CreateParser(byte[] buf)
        {
            try
            {
                return new IOCfgParser(new StreamReader(new MemoryStream(buf), Encoding.Default));
            }
            catch (IOException e)
            {
                Console.WriteLine("Load failed: " + e.Message);
                return null;
            }
        }

        // Let's implement simple matcher to parse source in IO configure file
        // Following is TASK usage instance in RTC IDE, then we need to capture task name, image and task class
        //
        //     TASK AxisCtl_Control (image:="Task_AxisCtl_Control", class:=2)
        //
        // Inside a TASK block it matches IO data lines, each describing one IO signal:
        // the IO symbol name, an optional '<=' or '=>' mark, then the IO map starting with %,
        // followed by I/Q, the I/O bank index and the register offset, then after '//' the
        // data type and optionally '|' with the description
        //
        // $1 :IO symbol name
        // $2 :I (input) or Q (output)
        // $3 :I/O bank index
        // $4 :register offset
        // $5 :I/O data type
        // $7 :I/O Description

        private Regex iodRegex = new Regex(
            @"^\s*(\S+)\s+(?:<?=>? )?%(\w)(\d).(\d+);\s*// (\w+)(\s*\|\s*(.+)$)?",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Needs single spaces and a double-quoted image exactly as in the example above; the case
        /// of the words is ignored.
        /// </summary>
        private Regex taskRegex = new Regex(
            @"TASK (\w+) \(image:=""([^""]+)"", class:=(\d+)\)",
            RegexOptions.IgnoreCase);

        private Regex netRegex = new Regex(@"^\s*NET\s+(-?\d+)\s*$",
            RegexOptions.IgnoreCase);
        private Regex netAddrRegex = new Regex(@"^\s*ADDR\s+(-?\d+)\s*$",
            RegexOptions.IgnoreCase);
        private Regex netModeRegex = new Regex(@"^\s*MODE\s+(-?\d+)\s*$",
            RegexOptions.IgnoreCase);
        private Regex deviceRegex = new Regex(@"^\s*DEVICE\s+(.+?)\s*$",
            RegexOptions.IgnoreCase);
        /// <summary>
        /// Groups: kind, unsigned count, then register index and parameter, which may be negative.
        /// </summary>
        private Regex ioCountRegex = new Regex(
            @"^\s*(AIN|AOUT|DIN|DOUT)\s+(\d+)\s+(-?\d+)\s+(-?\d+)\s*$",
            RegexOptions.IgnoreCase);

        private IOCfgParser(StreamReader reader)
        {
            this.reader = reader;
        }

        private IOData ParseIOData(string line)
        {
            IOData iod = null;

            var match = iodRegex.Match(line);
            if (match.Success)
            {
                iod = new IOData();
                iod.Name = match.Groups[1].Value;
                // Upper-cased so that both i/q and I/Q select the bank encoding below.
                var ioMap = match.Groups[2].Value.ToUpperInvariant();
                var bankIdx = match.Groups[3].Value;
                var offset = match.Groups[4].Value;
                iod.DataType = match.Groups[5].Value;
                // Groups.Count counts every group in the pattern, so this branch runs even without
                // a description, and the unmatched group gives an empty string.
                if (match.Groups.Count >= 7)
                    iod.Desc = match.Groups[7].Value;

                uint ioBankIdx;
                // The bank is a single digit per the pattern. For Q it is shifted 4 bits further,
                // so %I2.3 gives 0x20003 and %Q2.3 gives 0x200003. Any other letter is treated
                // like I. If the offset fails to parse, IOMap stays 0.
                if (uint.TryParse(bankIdx, out ioBankIdx))
                {
                    if (ioMap == "I")
                    { }
                    else if (ioMap == "Q")
                        ioBankIdx = ioBankIdx << 4;

                    uint ioBitOffset;
                    if (uint.TryParse(offset, out ioBitOffset))
                        iod.IOMap = ioBankIdx << 16 | ioBitOffset;
                }
            }
            return iod;
        }

        private IoTask ParseTask(string line)
        {
            IoTask task = null;

            // This prefix test is case-sensitive, so only upper-case TASK lines reach the regex. A
            // header the regex rejects yields null.
            if (line.StartsWith("TASK "))
            {
                var match = taskRegex.Match(line);
                if (match.Success)
                {
                    task = new IoTask();
                    task.Name = match.Groups[1].Value;
                    task.Image = match.Groups[2].Value;
                    // Class stays 0 if the digits overflow an int.
                    int.TryParse(match.Groups[3].Value, out task.Class);
                }
            }

            return task;
        }

        /// <summary>
        /// Only the ID comes from the NET line; Addr and Mode come from later lines through
        /// ParseNetData.
        /// </summary>
        private IoNet ParseNet(string line)
        {
            var match = netRegex.Match(line);
            if (!match.Success)
                return null;
            var net = new IoNet();
            int.TryParse(match.Groups[1].Value, out net.ID);
            return net;
        }

        private IoDevice ParseDevice(string line)
        {
            var match = deviceRegex.Match(line);
            if (!match.Success)
                return null;
            var dev = new IoDevice();
            dev.Name = match.Groups[1].Value.Trim();
            return dev;
        }

        /// <summary>
        /// Returns true when the line was an ADDR or MODE line and its value was stored; a failed
        /// number parse leaves 0.
        /// </summary>
        private bool ParseNetData(IoNet net, string line)
        {
            var match = netAddrRegex.Match(line);
            if (match.Success)
            {
                int.TryParse(match.Groups[1].Value, out net.Addr);
                return true;
            }
            match = netModeRegex.Match(line);
            if (match.Success)
            {
                int.TryParse(match.Groups[1].Value, out net.Mode);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Device ADDR lines use the same pattern as net ADDR lines. A count line replaces the
        /// whole IoCount for its kind, so a repeated kind keeps the last one.
        /// </summary>
        private bool ParseDeviceData(IoDevice dev, string line)
        {
            var match = netAddrRegex.Match(line);
            if (match.Success)
            {
                int.TryParse(match.Groups[1].Value, out dev.Addr);
                return true;
            }
            match = ioCountRegex.Match(line);
            if (match.Success)
            {
                var ioc = new IoCount();
                int.TryParse(match.Groups[2].Value, out ioc.Count);
                int.TryParse(match.Groups[3].Value, out ioc.RegIdx);
                int.TryParse(match.Groups[4].Value, out ioc.Param);
                string type = match.Groups[1].Value.ToUpperInvariant();
                if (type == "AIN")
                    dev.AIN = ioc;
                else if (type == "AOUT")
                    dev.AOUT = ioc;
                else if (type == "DIN")
                    dev.DIN = ioc;
                else if (type == "DOUT")
                    dev.DOUT = ioc;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when there is no reader, and also for empty input, after closing the
        /// reader.
        /// </summary>
        public IoCfg Parse()
        {
            if (reader == null)
                return null;
            if (reader.EndOfStream)
            {
                reader.Close();
                return null;
            }

            var io = new IoCfg();
            IoTask task = null;
            IoNet net = null;
            IoDevice dev = null;

            string line;
            bool inTask = false;

            while ((line = reader.ReadLine()) != null)
            {
                // Keyword tests use the trimmed copy, while the helpers get the raw line; their
                // patterns allow leading whitespace.
                string l = line.TrimStart();
                if (l.StartsWith("//") || l.Length == 0)
                    continue;
                // TASK and END_TASK are checked before any net state, so a task block is
                // recognised anywhere, even inside an open net or device.
                if (l.StartsWith("TASK "))
                {
                    // If the header does not match, task is null but inTask is still set, so the
                    // block's signal lines are dropped up to END_TASK.
                    task = ParseTask(l);
                    inTask = true;
                }
                else if (l.StartsWith("END_TASK"))
                {
                    if (task != null)
                    {
                        // A task is stored only on END_TASK; a task still open at end of input is
                        // not added.
                        io.Tasks.Add(task);
                        task = null;
                    }
                    inTask = false;
                }
                else if (inTask)
                {
                    IOData iod = ParseIOData(line);
                    if (iod != null && task != null)
                        task.IoSignals.Add(iod);
                }
                else if (net == null)
                {
                    // Outside a net, any line that is not a NET header leaves net null and is
                    // ignored.
                    net = ParseNet(line);
                }
                else if (dev != null)
                {
                    // While a device is open, only END_DEVICE closes it; every other line, END_NET
                    // included, goes to ParseDeviceData.
                    if (l.StartsWith("END_DEVICE"))
                    {
                        net.Devices.Add(dev);
                        dev = null;
                    }
                    else
                        ParseDeviceData(dev, line);

                }
                else if (l.StartsWith("END_NET"))
                {
                    // A net is stored only on END_NET; a net or device still open at end of input
                    // is not added.
                    io.Nets.Add(net);
                    net = null;
                }
                else
                {
                    // A line that is not a DEVICE header is tried as the net's ADDR or MODE and
                    // otherwise ignored.
                    dev = ParseDevice(line);
                    if (dev == null)
                        ParseNetData(net, line);
                }
            }

            reader.Close();
            return io;
        }
    }
}
