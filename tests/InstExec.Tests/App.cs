using System;
using System.Collections.Generic;
using System.Reflection;
using Main.Controls.Containers;
using Main.Properties;

namespace InstExec.Tests
{
    /// <summary>
    /// The program as it joins itself: one MainForm for the run (its constructor creates every
    /// module form and comm class, whose topics can be registered only once), with its window
    /// handle made so that device events reach it, then the device link of Device.
    /// </summary>
    static class App
    {
        static MainForm main;

        public static MainForm Main
        {
            get
            {
                lock (typeof(App))
                {
                    if (main == null)
                    {
                        main = Ui.Run(() =>
                        {
                            var f = new MainForm();
                            IntPtr handle = f.Handle;
                            return f;
                        });
                        Device.Start();
                    }
                    return main;
                }
            }
        }

        /// <summary>The module form of type T that the main window created.</summary>
        public static T Form<T>() where T : BaseForm
        {
            foreach (FormHolder fh in Field<List<FormHolder>>("forms"))
                if (fh.Form is T form)
                    return form;
            throw new InvalidOperationException("No " + typeof(T).Name + " in the module list.");
        }

        /// <summary>The SerComm, CanComm or NetComm that the main window created.</summary>
        public static T Comm<T>() where T : class
        {
            foreach (FieldInfo f in typeof(MainForm).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                if (f.FieldType == typeof(T))
                    return (T)f.GetValue(Main);
            throw new InvalidOperationException("MainForm has no " + typeof(T).Name + ".");
        }

        /// <summary>A private member of the main window (its controls, lists and handlers).</summary>
        public static T Field<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main);
        }
    }
}
