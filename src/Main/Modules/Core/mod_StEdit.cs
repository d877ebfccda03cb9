/*
 * Reads a compiler listing (.lst) into stackEntry records, one per function, function block,
 * thread block or program, each with its code address range and its variables grouped by
 * declaration section. The private ParseList runs a line-driven state machine: a header line opens
 * an entry, the first bracketed hex address gives its start, ";off=" lines are matched by a regex
 * and passed to stackEntry.AddVar with the current section code, and a form-feed line closes the
 * entry at the last address seen. The public ParseList does this for each task and then prunes the
 * program's variables against the task's map. GetStack then finds the entry whose address range
 * holds a given instruction address.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

// Vessel, FST_Files
using Main.Modules.Core;
using Main.Controls;

namespace Main.Modules.Core
{
    /// <summary>
    /// Address range [start, end] of one code block in the listing, plus its variables split by
    /// section and the bounds of their data-segment offsets.
    /// </summary>
    public class stackEntry
    {
        public string name;
        public StackEntryType type;
        public uint start;
        public uint end;
        public uint VarEnd;
        /// <summary>
        /// Starts at the highest uint value so the first AddVar lowers it; VarEnd starts at 0. With
        /// no variables both keep these starting values.
        /// </summary>
        public uint VarStart = 0xffffffff;
        public uint Flags;

        /// <summary>
        /// Bit in Flags set by the parser when the block declares the hidden thread reference
        /// variable.
        /// </summary>
        public const uint HAS_TB_REF = 0x00000001;

        public List<VarData> Var = new List<VarData>();
        public List<VarData> VarInput = new List<VarData>();
        public List<VarData> VarOutput = new List<VarData>();
        public List<VarData> VarRc = new List<VarData>();
        public List<VarData> VarAccess = new List<VarData>();

        /// <summary>
        /// var_type uses the parser's section codes: 2 VAR, 3 VAR_INPUT, 4 VAR_OUTPUT, 5 return
        /// value, 6 input access. Any other code, or a type token not listed below, adds nothing.
        /// </summary>
        public void AddVar(int var_type, string name, uint offset, uint key, uint size,
            string type, string type_name, bool array, uint a_min, uint a_max, uint a_min2 = 0, uint a_max2 = 0, bool array2d = false)
        {
            bool Access = false;
            List<VarData> vars;

            switch(var_type)
            {
                case 2:
                    vars = Var;
                    break;
                case 3:
                    vars = VarInput;
                    break;
                case 4:
                    vars = VarOutput;
                    break;
                case 5:
                    vars = VarRc;
                    break;
                case 6:
                    vars = VarAccess;
                    break;
                default:
                    return;
            }

            // For example "^int" becomes "int" and the new VarData gets Access set to true.
            if(type.StartsWith("^"))
            {
                type = type.Substring(1, type.Length - 1);

                Access = true;
            }

            VarType vt;

            // Short listing tokens are compared case-sensitively with Equals, so "INT" is treated
            // as unknown even though the parser's regex ignores case.
            if (type.Equals("sint"))
            {
                vt = VarType.SINT;
            }
            else if (type.Equals("usint"))
            {
                vt = VarType.USINT;
            }
            else if (type.Equals("int"))
            {
                vt = VarType.INT;
            }
            else if (type.Equals("uint"))
            {
                vt = VarType.UINT;
            }
            else if (type.Equals("dint"))
            {
                vt = VarType.DINT;
            }
            else if (type.Equals("udint"))
            {
                vt = VarType.UDINT;
            }
            else if (type.Equals("flt"))
            {
                vt = VarType.FLOAT;
            }
            else if (type.Equals("dbl"))
            {
                vt = VarType.DOUBLE;
            }
            else if (type.Equals("bool"))
            {
                vt = VarType.BOOL;
            }
            else if (type.Equals("str"))
            {
                vt = VarType.STRING;
            }
            else if (type.Equals("ptr"))
            {
                vt = VarType.PTR;
            }
            else if (type.Equals("mtx"))
            {
                vt = VarType.MUTEX;
            }
            else if (type.Equals("sem"))
            {
                vt = VarType.SEMAPHORE;
            }
            else if (type.Equals("ch"))
            {
                vt = VarType.CHANNEL;
            }
            else if (type.Equals("sysh"))
            {
                vt = VarType.HANDLE;
            }
            else if (type.Equals("file"))
            {
                vt = VarType.FILE;
            }
            else if (type.Equals("cb"))
            {
                vt = VarType.CALLBACK;
            }
            else if (type.Equals("stb"))
            {
                vt = VarType.STRUCT;
            }
            else if (type.Equals("fub"))
            {
                vt = VarType.FUB;
            }
            else if (type.Equals("thb"))
            {
                vt = VarType.THREAD;
            }
            
            else
            {
                System.Console.WriteLine("unknown type: " + type);
                return;
            }

            // Only recognized types reach here; the new entry keeps a reference to this
            // stackEntry.
            VarData vard = new VarData(this, name, offset, Access, key, size, 
                vt, type_name, array, a_min, a_max, a_min2, a_max2, array2d);

            vars.Add(vard);

            // the variable offsets are just references to where a variable is placed in the dseg,
            // relative to start of the dseg. As such, the variables might "overlap", if sized are ignored.

            if (VarStart > offset)
                VarStart = offset;

            // VarEnd is exclusive: a variable at offset 0x10 of size 4 moves VarEnd to 0x14 if it
            // was lower.
            if (offset + size > VarEnd)
                VarEnd = offset + size;
        }

        #region Etc
        public override string ToString()
        {
            // Non-breaking spaces keep the range on one line, giving for example "FUNCTION AND_F
            // (0x0000 - 0x0040)".
            return string.Format(this.type.ToString() + " " + this.name + " (0x{0:x4}\u00A0-\u00A00x{1:x4})", start, end);
        }

        public string GetDesc()
        {
            return this.type.ToString() + " " + name;
        }

        public bool HasVars()
        {
            // Counts all five section lists, including the return value list.
            if (Var.Count > 0 || VarInput.Count > 0 || VarOutput.Count > 0 || VarAccess.Count > 0 || VarRc.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Builds an indented, multi-line text of the variables in the order return value, VAR,
        /// VAR_INPUT, input access and VAR_OUTPUT; sections with no entries are left out.
        /// </summary>
        public string VarString()
        {
            string s = "";
            if(VarRc.Count>0)
            {
                s += "\tReturn:" + Environment.NewLine;
                // Only the first return entry is printed, even if the list holds more.
                s += "\t\t" + VarRc[0].ToString() + Environment.NewLine;
            }
            if(Var.Count>0)
            {
                s += "\tVAR:" + Environment.NewLine;
                foreach (VarData vd in Var)
                    s += "\t\t" + vd.ToString() + Environment.NewLine;
            }
            if(VarInput.Count>0)
            {
                s += "\tVAR_INPUT:" + Environment.NewLine;
                foreach (VarData vd in VarInput)
                    s += "\t\t" + vd.ToString() + Environment.NewLine;
            }
            if(VarAccess.Count>0)
            {
                s += "\tVAR_INPUT ACCESS:" + Environment.NewLine;
                foreach (VarData vd in VarAccess)
                    s += "\t\t" + vd.ToString() + Environment.NewLine;
            }
            if(VarOutput.Count >0)
            {
                s += "\tVAR_OUTPUT:" + Environment.NewLine;
                foreach (VarData vd in VarOutput)
                    s += "\t\t" + vd.ToString() + Environment.NewLine;
            }
            return s;
        }
        #endregion
    }

    class ListParser
    {
        /// <summary>
        /// Binary search that expects entries sorted by start with no overlapping ranges, as the
        /// parser adds them in file order. With [0x00-0x40] and [0x41-0x80] and eip 0x50: mid 0 has
        /// end 0x40 below eip so min becomes 1; mid 1 covers 0x50 and is returned. An address in a
        /// gap, or an empty list, gives null.
        /// </summary>
        public static stackEntry GetStack(uint eip, List<stackEntry> entries)
        {
            int min = 0;
            int max = entries.Count - 1;

            while (min <= max)
            {
                // Halving is safe here because min and max are list indexes and their sum stays
                // far below int range.
                int mid = (min + max) / 2;

                if (entries[mid].start > eip)
                {
                    max = mid - 1;
                    continue;
                }
                else if (eip > entries[mid].end)
                {
                    min = mid + 1;
                    continue;
                }

                return entries[mid];
            }

            return null;
        }

        /// <summary>
        /// Returns null when the task has no parsed entries instead of searching a null or empty
        /// list.
        /// </summary>
        public static stackEntry GetStack(vmapTask task, uint eip)
        {
            if (task.entries != null && task.entries.Count > 0)
            {
                return GetStack(eip, task.entries);
            }
            
            return null;
        }

        /// <summary>
        /// Fills entries from the listing at path; curStack is added to entries only once a
        /// form-feed line closes it after its start address was recorded.
        /// </summary>
        private static void ParseList(List<stackEntry> entries, string path)
        {
            StreamReader sr = null;
            try
            { 
                // 1 means a header was read and the next bracketed address becomes start; 2 means
                // start is set and the entry can be closed.
                int readingStackEntry = 0;  //< 0 == no, 1 == start, 2 == ...
                int readingVarState = 0; //1 == started, 2 == var, 3 == var_input, 4 == var_output, 5 == var_rc, 6 == access
                // The most recent address seen; it becomes end when the entry closes.
                uint line = 0;

                sr = new StreamReader(path, Encoding.Default);

                /*Encoding.Unicode ensures that the StreamReader identifies the character encoding 
                 * in a Byte Order Mark and automatically switches to the correct encoding to read
                 * the file. This is however not our problem, as the .lst files are always ASCII
                */

                stackEntry curStack = new stackEntry();

                string info = "";
                //           +-----+ [0000] ;*** FUNCTION   AND_F
                //           +-----+ [0041] ;*** FUNCTION_BLOCK TP

                Regex find = new Regex(";off=(?<off>[0-9a-zA-Z]+) key=(?<key>\\d+) sz=(?<sz>[0-9a-zA-Z]+) ival=\\S+\\s+name=\\[(?<name>\\w+)\\](\\[(?<amin>\\d+)\\.\\.(?<amax>\\d+)(,(?<amin2>\\d+)\\.\\.(?<amax2>\\d+))?\\])?\\s+type=\\s*(?<ty>[\\^]?\\w+)(\\((?<ty_name>\\w+)\\))? \\s*(?<hidden>\\(\\w+\\))?",
                    RegexOptions.IgnoreCase | RegexOptions.Compiled);

                while (!sr.EndOfStream)
                {
                    info = sr.ReadLine();

                    // Address lines are "[" followed by six hex digits; every one updates line,
                    // but only the first after a header sets start.
                    if (info.StartsWith("["))
                    {
                        try
                        {
                            line = (uint)Convert.ToInt32(info.Substring(1, 6), 16);

                            if (readingStackEntry == 1)
                            {
                                curStack.start = line;
                                readingStackEntry = 2;
                            }
                        }
                        catch (FormatException) { }
                        // An address line is never also a header or a variable line.
                        continue;
                    }

                    // Each header starts a new entry and discards any earlier one that was not yet
                    // closed. The name is the text after the prefix minus its last four
                    // characters, or five for THREAD_BLOCK, then trimmed.
                    if (info.StartsWith("       ;*"))
                    {
                        if (info.StartsWith("       ;*** FUNCTION   "))
                        {
                            curStack = new stackEntry();
                            curStack.name = info.Substring(23, info.Length - 23 - 4).Trim();
                            curStack.type = StackEntryType.FUNCTION;

                            readingStackEntry = 1;
                            readingVarState = 1;
                        }
                        else if (info.StartsWith("       ;*** FUNCTION_BLOCK "))
                        {
                            curStack = new stackEntry();
                            curStack.name = info.Substring(27, info.Length - 27 - 4).Trim();
                            curStack.type = StackEntryType.FUNCTION_BLOCK;

                            readingStackEntry = 1;
                            readingVarState = 1;
                        }
                        else if (info.StartsWith("       ;*** THREAD_BLOCK "))
                        {
                            curStack = new stackEntry();
                            curStack.name = info.Substring(25, info.Length - 25 - 5).Trim();
                            curStack.type = StackEntryType.THREAD_BLOCK;

                            readingStackEntry = 1;
                            readingVarState = 1;
                        }
                        else if (info.StartsWith("       ;*** PROGRAM "))
                        {
                            curStack = new stackEntry();
                            curStack.name = info.Substring(20, info.Length - 20 - 4).Trim();
                            curStack.type = StackEntryType.PROGRAM;

                            readingStackEntry = 1;
                            readingVarState = 1;
                        }
                        else if(info.Equals("       ;*** var"))
                        {
                            // Section markers only take effect inside an entry whose variables are
                            // still being read.
                            if (readingStackEntry >= 1 && readingVarState > 0)
                                readingVarState = 2;
                        }
                        else if (info.StartsWith("       ;*** var_input (access)"))
                        {
                            if (readingStackEntry >= 1 && readingVarState > 0)
                                readingVarState = 6;
                        }
                        else if (info.StartsWith("       ;*** var_input"))
                        {
                            if (readingStackEntry >= 1 && readingVarState > 0)
                                readingVarState = 3;
                        }
                        else if(info.StartsWith("       ;*** var_output"))
                        {
                            if (readingStackEntry >= 1 && readingVarState > 0)
                                readingVarState = 4;
                        }
                        else if (info.StartsWith("       ;*** var_rc"))
                        {
                            if (readingStackEntry >= 1 && readingVarState > 0)
                                readingVarState = 5;
                        }
                        else if (info.StartsWith("       ;*** global var(init)"))
                        {
                            if (readingStackEntry >= 1 && readingVarState > 0 && curStack.type == StackEntryType.PROGRAM)
                                readingVarState = 2;
                        }
                        else if (info.StartsWith("       ;*** global var(bss)"))
                        {
                            if (readingStackEntry >= 1 && readingVarState > 0 && curStack.type == StackEntryType.PROGRAM)
                                readingVarState = 2;
                        }
                    }
                    else if (info.StartsWith("       ;program data(bss)"))
                    {
                        if (readingStackEntry >= 1 && readingVarState > 0 && curStack.type == StackEntryType.PROGRAM)
                            readingVarState = 2;
                    }
                    else if (info.StartsWith("       ;off="))
                    {
                        // Variable lines outside a section, after a Size= or total line, are
                        // skipped.
                        if (readingVarState > 0)
                        {
                            Match match = find.Match(info);

                            if (match.Success)
                            {
                                try
                                {
                                    bool isArray = false;

                                    // array length if variable is array
                                    uint min = 0;
                                    uint max = 0;
                                    uint min2 = 0;
                                    uint max2 = 0;
                                    bool array2d = false;

                                    string name = match.Groups["name"].Value;

                                    uint offset, key, size;

                                    string type_name = null;

                                    // off and sz are parsed as hex, key and the array bounds as
                                    // decimal.
                                    offset = Convert.ToUInt32(match.Groups["off"].Value, 16);
                                    key = Convert.ToUInt32(match.Groups["key"].Value, 10);
                                    size = Convert.ToUInt32(match.Groups["sz"].Value, 16);
                                    string vt = match.Groups["ty"].Value;
                                    bool hidden = match.Groups["hidden"].Success;
                                    if (match.Groups["amin"].Success && match.Groups["amax"].Success)
                                    {
                                        isArray = true;
                                        min = Convert.ToUInt32(match.Groups["amin"].Value, 10);
                                        max = Convert.ToUInt32(match.Groups["amax"].Value, 10);

                                        // A second range is read only when the first one was
                                        // present.
                                        if(match.Groups["amin2"].Success && match.Groups["amax2"].Success)
                                        {
                                            array2d = true;
                                            min2 = Convert.ToUInt32(match.Groups["amin2"].Value, 10);
                                            max2 = Convert.ToUInt32(match.Groups["amax2"].Value, 10);
                                        }
                                    }
                                    if (match.Groups["ty_name"].Success)
                                    {
                                        type_name = match.Groups["ty_name"].Value;
                                    }


                                    // Hidden variables are not added; one hidden name instead sets
                                    // HAS_TB_REF and turns a FUNCTION_BLOCK into an
                                    // ASYNC_FUNCTION_BLOCK.
                                    if (hidden == false)
                                    {
                                        curStack.AddVar(readingVarState, name, offset, key, size, vt, type_name,
                                            isArray, min, max, min2, max2, array2d);
                                    }
                                    if (hidden == true && name.Equals("_vplc_tb_ref_24"))
                                    {
                                        System.Console.WriteLine("Thread found: " + curStack.name);
                                        curStack.Flags |= stackEntry.HAS_TB_REF;

                                        if (curStack.type == StackEntryType.FUNCTION_BLOCK)
                                            curStack.type = StackEntryType.ASYNC_FUNCTION_BLOCK;
                                    }
                                }
                                catch (FormatException fe)
                                {
                                    System.Console.WriteLine("Format exception: " + fe.Message);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    else if (info.StartsWith("       ;Size="))
                    {
                        // Ends the current variable section; the entry itself stays open until the
                        // form-feed line.
                        readingVarState = 0;
                    }
                    else if (info.StartsWith("       ;Grand total data size="))
                    {
                        readingVarState = 0;
                    }
                    else if (info.StartsWith("       ;\u000C"))
                    {
                        if (readingStackEntry == 2)
                        {
                            curStack.end = line;
                            entries.Add(curStack);
                            curStack = new stackEntry();
                            readingStackEntry = 0;
                        }
                    }
                }

                sr.Close();
                sr.Dispose();
            }
            catch { }
            finally
            {
                if (sr != null)
                    sr.Dispose();
            }
        }

        /// <summary>
        /// For each task the listing sits next to basePath and is named after the task image:
        /// "MAIN.VPX" becomes "main.lst" in basePath's directory. Each task's entries list is
        /// replaced, not extended.
        /// </summary>
        public static void ParseList(vmapTask[] tasks, string basePath)
        {
            foreach (vmapTask task in tasks)
            {
                task.entries = new List<stackEntry>();
                string lstPath = task.img.vpxname.ToLower().Replace(".vpx", ".lst");
                lstPath = Path.Combine(Path.GetDirectoryName(basePath), lstPath);

                ParseList(task.entries, lstPath);

                foreach (stackEntry stack in task.entries)
                {
                    if (stack.type == StackEntryType.PROGRAM)
                    {
                        // for all variables in .lst, remove vars that are no longer in the .map
                        for (int JJ = stack.Var.Count - 1; JJ >= 0; JJ--)
                        {
                            VarData vard = stack.Var[JJ];

                            // A VAR entry is kept only if its dseg_ref is a key in the program's
                            // variables map.
                            if (!task.img.program.variables.ContainsKey(vard.vmapVar.dseg_ref))
                                stack.Var.RemoveAt(JJ);
                        }

                        // If the listing has more than one PROGRAM entry, the last one's name is
                        // kept.
                        task.img.program.tname = stack.name;
                    }
                }
            }
        }
    }
}
