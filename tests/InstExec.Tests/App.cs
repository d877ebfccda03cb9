using System;
using System.Collections.Generic;
using Main.Controls.Containers;

namespace InstExec.Tests
{
    /// <summary>
    /// The program's own module forms and comm classes, each created once as the program creates
    /// them (their constructors register device topics, which can be done only once).
    /// </summary>
    static class App
    {
        static readonly Dictionary<Type, object> made = new Dictionary<Type, object>();

        public static T Form<T>() where T : BaseForm, new() => Get<T>();

        public static T Comm<T>() where T : class, new() => Get<T>();

        static T Get<T>() where T : class, new()
        {
            lock (made)
            {
                if (!made.TryGetValue(typeof(T), out object o))
                    made[typeof(T)] = o = Ui.Run(() => new T());
                return (T)o;
            }
        }
    }
}
