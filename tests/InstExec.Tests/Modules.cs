using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Main.Controls.Containers;
using WrapMiscDLL;

namespace InstExec.Tests
{
    /// <summary>
    /// The main window's module list and the windows it opens, for the windows that the device's
    /// port and interface lists create.
    /// </summary>
    static class Modules
    {
        /// <summary>The main window (which creates the comm classes) and the device link.</summary>
        public static void Start() => _ = App.Main;

        /// <summary>The module list entry shown under this name, or null.</summary>
        public static ModuleItem Entry(string name) => Ui.Run(() =>
            App.Field<TableLayoutPanel>("libTable").Controls.OfType<ModuleItem>()
                .FirstOrDefault(m => m.Controls.OfType<CheckBox>().Single().Text == name));

        /// <summary>Waits for the entry, ticks it and returns the window it shows.</summary>
        public static T Open<T>(string name) where T : Form
        {
            Assert(Ui.WaitFor(() => Entry(name) != null), "no entry " + name);
            Ui.Run(() => Entry(name).Checked = true);
            return Ui.Run(() => Application.OpenForms.OfType<T>().Single(f => f.Visible && f.Text == name));
        }

        public static T Find<T>(Control c, string name) where T : Control => (T)c.Controls.Find(name, true).Single();

        public static string Text(Control c, string name) => Ui.Run(() => Find<Control>(c, name).Text);

        public static void Check(Control c, string name, bool value = true) => Ui.Run(() => Find<CheckBox>(c, name).Checked = value);

        /// <summary>The rows of the window's log list.</summary>
        public static string[] Rows(Control c) => Ui.Run(() =>
        {
            var list = Find<StringList>(c, "stringList1");
            return Enumerable.Range(0, list.Count()).Select(list.Get).ToArray();
        });

        /// <summary>Double-clicks the first log row that contains text, and returns the named texts
        /// of the modal dialog T that opens, which it then closes.</summary>
        public static string[] ShowRow<T>(Control c, string text, params string[] names) where T : Form
        {
            string[] texts = null;
            var closer = new Thread(() =>
            {
                if (Ui.WaitFor(() => Application.OpenForms.OfType<T>().Any(f => f.Visible)))
                    Ui.Run(() =>
                    {
                        var dialog = Application.OpenForms.OfType<T>().First(f => f.Visible);
                        texts = names.Select(n => Find<Control>(dialog, n).Text).ToArray();
                        dialog.Close();
                    });
            });
            closer.Start();
            int row = Array.FindIndex(Rows(c), r => r.Contains(text));
            Ui.Run(() =>
            {
                var list = Find<StringList>(c, "stringList1");
                var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                int height = (int)typeof(StringList).GetProperty("ItemHeight", flags).GetValue(list);
                typeof(Control).GetMethod("OnMouseDoubleClick", flags).Invoke(list,
                    new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 1 + row * height, 0) });
            });
            closer.Join();
            return texts;
        }

        /// <summary>Waits for the message box that is shown, closes it and returns its text.</summary>
        public static string CloseMessageBox()
        {
            Form box = null;
            Assert(Ui.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null), "no message box");
            // Mono's message box keeps its text in this field
            string text = Ui.Run(() => (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
            Ui.Run(() => box.Close());
            return text;
        }

        public static IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));

        /// <summary>The names of the window's shown groups, buttons and input boxes that are not
        /// wholly inside each of their containers (partly or wholly out of sight). On the UI thread.</summary>
        static string[] OutOfSight(Form f) => Descendants(f)
            .Where(c => c.Visible && (c is GroupBox || c is ButtonBase || c is UpDownBase || c is TrackBar || c is TextBoxBase && !(c.Parent is UpDownBase)))
            .Where(c =>
            {
                Rectangle r = c.Parent.RectangleToScreen(c.Bounds);
                for (Control a = c.Parent; a != null; a = a.Parent)
                    if (!a.RectangleToScreen(a.ClientRectangle).Contains(r))
                        return true;
                return false;
            })
            .Select(c => c.Name).ToArray();

        /// <summary>Waits until the window is ready and shows all its groups, buttons and boxes.</summary>
        public static void AssertAllInSight(Form f, Func<bool> ready)
        {
            if (!Ui.WaitFor(() => ready() && OutOfSight(f).Length == 0))
                throw new Xunit.Sdk.XunitException("out of sight: " + string.Join(", ", Ui.Run(() => OutOfSight(f))));
        }

        /// <summary>A device message: bytes, ushort, uint, int, bool, byte[], and strings with their NUL.</summary>
        public static byte[] Msg(params object[] parts)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            foreach (object p in parts)
            {
                switch (p)
                {
                    case byte b: w.Write(b); break;
                    case ushort u16: w.Write(u16); break;
                    case uint u32: w.Write(u32); break;
                    case int i32: w.Write(i32); break;
                    case bool b: w.Write(b); break;
                    case byte[] a: w.Write(a); break;
                    case string s: w.Write(Encoding.UTF8.GetBytes(s + "\0")); break;
                    default: throw new ArgumentException(p.GetType().Name);
                }
            }
            return ms.ToArray();
        }

        /// <summary>Whether a sent payload is the command cmd with the uint value.</summary>
        public static bool Is(byte[] p, byte cmd, uint value) => p[0] == cmd && p.Length == 5 && BitConverter.ToUInt32(p, 1) == value;

        static void Assert(bool cond, string what)
        {
            if (!cond)
                throw new Xunit.Sdk.XunitException(what);
        }
    }
}
