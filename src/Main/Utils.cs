using System;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Main
{
    class Utils
    {
        #region WINDOWS API ITEMS

        [DllImport("hhctrl.ocx", CharSet = CharSet.Auto)]
        public static extern int HtmlHelp(
            HandleRef hwndCaller,
            [MarshalAs(UnmanagedType.LPTStr)] string pszFile,
            int uCommand,
            int dwData);

        [DllImport("hhctrl.ocx", CharSet = CharSet.Auto)]
        public static extern int HtmlHelp(
            HandleRef hwndCaller,
            [MarshalAs(UnmanagedType.LPTStr)] string pszFile,
            int uCommand,
            [MarshalAs(UnmanagedType.LPTStr)] string dwData);

        const int HH_DISPLAY_TOPIC = 0x0000;
        const int HH_DISPLAY_TOC = 0x0001;
        const int HH_HELP_CONTEXT = 15;
        const int HH_DISPLAY_INDEX = 0x0002;


        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

        [DllImport("user32.dll")]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        static extern int TrackPopupMenu(IntPtr hMenu, uint uFlags, int x, int y, int nReserved, IntPtr hWnd, IntPtr prcRect);

        [DllImport("user32.dll")]
        static extern bool ReleaseCapture();

        const int TVM_SETEXTENDEDSTYLE = 0x1132;// Sets extended styles for the tree-view control.This message is sent by the TreeView_SetExtendedStyle macro.Windows XP and Windows Vista : This message is supported by version 6 of Comctl32.dll.
        const int TVM_GETEXTENDEDSTYLE = 0x1133;// Gets extended styles for the tree-view control.This message is sent by the TreeView_GetExtendedStyle macro.Windows XP: This message is supported by version 6 of Comctl32.dll.
        const int TVS_EX_DOUBLEBUFFER = 0x0004;
        const int WM_SETREDRAW = 0x000B;
        const int WM_NCLBUTTONDOWN = 0x00A1;
        const int HT_CAPTION = 0x0002;

        #endregion WINDOWS API ITEMS

        public static bool SaveData<T>
                                    (string filename,
                                        T data)
        {
            XmlSerializer ser;
            FileStream fileStream;

            ser = new XmlSerializer(typeof(T));

            try
            {
                // save the object to our file
                using (fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    ser.Serialize(fileStream, data);
                }
                return true;
            }
            catch
            {
                // failed to save the file
                return false;
            }
        }

        public static T LoadData<T>
                                    (string filename)
            where T : class
        {
            T ret;
            XmlSerializer ser;
            FileStream fileStream;

            ser = new XmlSerializer(typeof(T));

            try
            {
                // deserialize our object from file
                fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                ret = null;
                try
                {
                    ret = (T)ser.Deserialize(fileStream);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Failed to load settings:" + ex.Message);
                }
                finally
                {
                    fileStream.Close();
                }
                return ret;
            }
            catch
            {
                // failed to open the file
                return null;
            }
        }

        /// <summary>
        /// True under Mono, where the user32 and hhctrl.ocx calls below do not exist.
        /// </summary>
        public static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        static string HelpFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "RTCUIEX.chm");
        static Hashtable boundHelpControls = new Hashtable();
        static Control parentControl = new Control();

        /// <summary>
        /// Read one of our registry values.
        /// </summary>
        public static object RegistryGetSetting(string app_name, string name, object default_value)
        {
            using (RegistryKey software = Registry.CurrentUser.OpenSubKey("Software", true))
            using (RegistryKey key = software.CreateSubKey(app_name))
                return key.GetValue(name, default_value);
        }

        /// <summary>
        /// Save a value to our registry key.
        /// </summary>
        public static void RegistrySaveSetting(string app_name, string name, object value, RegistryValueKind kind)
        {
            using (RegistryKey software = Registry.CurrentUser.OpenSubKey("Software", true))
            using (RegistryKey key = software.CreateSubKey(app_name))
                key.SetValue(name, value, kind);
        }

        /// <summary>
        /// Convert a byte array to a hex string
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="len">-1 for all, or actual bytes to include</param>
        /// <returns></returns>
        public static string ToHex(byte[] bytes, int len = -1)
        {
            int size = (len >= 0) ? len : bytes.Length;
            
            char[] hex = new char[size * 2];
            byte c;
            int pos = 0; // position in hex[]
            int pos2 = 0; // position in bytes[]

            while (pos2 < size)
            {
                c = (byte)(bytes[pos2] >> 4);
                hex[pos] = (char)((c > 9) ? (c + 55 + 32) : (c + 48));
                c = (byte)(bytes[pos2] & 0x0F);
                ++pos;
                hex[pos] = (char)((c > 9) ? (c + 55 + 32) : (c + 48));
                ++pos2;
                ++pos;
            }
            return new string(hex);
        }

        /// <summary>
        /// Convert a hex string back to binary bytes
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] HexToBytes(string str)
        {
            if ((str.Length == 0) || (str.Length % 2 != 0))
                return new byte[0];

            byte[] buffer = new byte[str.Length / 2];
            char c;

            int i = 0;
            int idx = 0;
            while (i < buffer.Length)
            {
                c = str[idx];
                buffer[i] = (byte)(((c > '9') ? (c > 'Z' ? (c - 'a' + 10) : (c - 'A' + 10)) : (c - '0')) << 4);

                c = str[++idx];
                buffer[i] |= (byte)((c > '9') ? (c > 'Z' ? (c - 'a' + 10) : (c - 'A' + 10)) : (c - '0'));
                ++i;
                ++idx;
            }
            return buffer;
        }

        public static void InitHelp()
        {
        }

        public static void AddHelpFor(Control ctl, string topicID)
        {
            // Note: This method overrides the default F1 handler.
            ctl.HelpRequested += new HelpEventHandler(ctl_HelpRequested);
            boundHelpControls[ctl] = topicID;
            // Mono never raises HelpRequested: F1 comes as a key, to a form from all its controls.
            if (IsMono)
            {
                if (ctl is Form)
                    ((Form)ctl).KeyPreview = true;
                ctl.KeyDown += ctl_KeyDown;
            }
        }

        static void ctl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F1)
            {
                e.Handled = true;
                ctl_HelpRequested(sender, new HelpEventArgs(Control.MousePosition));
            }
        }

        static void ctl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = (Control)sender;

            if (boundHelpControls.ContainsKey(sender))
            {
                string topicID = (string)boundHelpControls[sender];
                if (topicID != null)
                {
                    // show the help
                    if (IsMono)
                        OpenHelpFile();
                    else
                        HtmlHelp(new HandleRef(parentControl, IntPtr.Zero), HelpFile, HH_HELP_CONTEXT, int.Parse(topicID));
                }
            }
        }

        public static void ShowHelp(Control ctl)
        {
            // show the help
            if (IsMono)
                OpenHelpFile();
            else
                HtmlHelp(new HandleRef(parentControl, IntPtr.Zero), HelpFile, HH_DISPLAY_TOC, (string)null);
        }

        /// <summary>
        /// Without HTML Help the help file goes to the desktop's viewer for it.
        /// </summary>
        static void OpenHelpFile()
        {
            if (!File.Exists(HelpFile))
            {
                MessageBox.Show("The help file " + HelpFile + " is missing.", "Help", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                System.Diagnostics.Process.Start("xdg-open", "\"" + HelpFile + "\"");
            }
            catch (Exception ex)
            {
                MessageBox.Show("No viewer for " + HelpFile + ": " + ex.Message, "Help", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public static void DataGridViewUpdateEnabled(DataGridView dgv)
        {
            if (!dgv.Enabled)
            {
                dgv.DefaultCellStyle.BackColor = SystemColors.Control;
                dgv.DefaultCellStyle.ForeColor = SystemColors.GrayText;

                dgv.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
                dgv.ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.GrayText;

                dgv.EnableHeadersVisualStyles = false;
            }
            else
            {
                dgv.DefaultCellStyle.BackColor = SystemColors.Window;
                dgv.DefaultCellStyle.ForeColor = SystemColors.ControlText;

                dgv.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Window;
                dgv.ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.ControlText;

                dgv.EnableHeadersVisualStyles = true;
            }
        }

        /// <summary>
        /// Enable double buffering
        /// </summary>
        /// <param name="control"></param>
        public static void EnableDoubleBuffering(System.Windows.Forms.Control control)
        {
            SendMessage(control.Handle, TVM_SETEXTENDEDSTYLE, (IntPtr)TVS_EX_DOUBLEBUFFER, (IntPtr)(TVS_EX_DOUBLEBUFFER));
        }

        public static void SetRedraw(System.Windows.Forms.Control control, bool enable)
        {
            SendMessage(control.Handle, WM_SETREDRAW, (IntPtr)(enable ? 1 : 0), (IntPtr)(0));
        }

        public static void ShowSystemMenu(IntPtr hWnd, Point pos)
        {
            // Mono has no system menu.
            if (IsMono)
                return;
            IntPtr hMenu = (IntPtr)TrackPopupMenu(GetSystemMenu(hWnd, false), 0x00000100, pos.X, pos.Y, 0, hWnd, IntPtr.Zero);

            if ((int)hMenu > 0)
                SendMessage(hWnd, 0x112, hMenu, IntPtr.Zero);
        }

        public static void WindowStartMove(IntPtr hWnd)
        {
            if (IsMono)
            {
                // Without the caption hit test the window follows the mouse until the button is up.
                Control win = Control.FromHandle(hWnd);
                Point start = Cursor.Position, origin = win.Location;
                Timer follow = new Timer { Interval = 15 };
                follow.Tick += (s, e) =>
                {
                    if ((Control.MouseButtons & MouseButtons.Left) == 0)
                        follow.Dispose();
                    else
                        win.Location = new Point(origin.X + Cursor.Position.X - start.X, origin.Y + Cursor.Position.Y - start.Y);
                };
                follow.Start();
                return;
            }
            ReleaseCapture();
            SendMessage(hWnd, WM_NCLBUTTONDOWN, (IntPtr)HT_CAPTION, (IntPtr)(0));
        }

        public static int DpiScale(Control c, int v)
        {
            return v * Dpi(c) / 96;
        }

        /// <summary>
        /// The control's DPI, read from its Graphics (Control.DeviceDpi does not exist under Mono);
        /// the screen's while the control has no window yet.
        /// </summary>
        public static int Dpi(Control c)
        {
            using (Graphics g = c.IsHandleCreated ? c.CreateGraphics() : Graphics.FromHwnd(IntPtr.Zero))
                return (int)g.DpiX;
        }
    }
}
