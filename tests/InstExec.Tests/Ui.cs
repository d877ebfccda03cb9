using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InstExec.Tests
{
    /// <summary>
    /// One UI thread with a message loop for the whole test run, as the program has:
    /// forms are created and touched on it through Run, so their BeginInvoke calls are served.
    /// </summary>
    static class Ui
    {
        static readonly Control marshal;

        static Ui()
        {
            var ready = new ManualResetEvent(false);
            Control c = null;
            Exception error = null;
            var t = new Thread(() =>
            {
                try
                {
                    c = new Control();
                    c.CreateControl();
                }
                catch (Exception e)
                {
                    // The test host keeps running when a thread dies: hand the error on.
                    error = e;
                    return;
                }
                finally
                {
                    ready.Set();
                }
                Application.Run();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            ready.WaitOne();
            if (error != null)
                throw new InvalidOperationException("The UI thread did not start: " + error);
            marshal = c;
        }

        public static void Run(Action a) => marshal.Invoke(a);

        public static T Run<T>(Func<T> f) => (T)marshal.Invoke(f);

        /// <summary>Waits until the condition holds on the UI thread, letting queued BeginInvokes run.</summary>
        public static bool WaitFor(Func<bool> cond, int ms = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                if (Run(cond)) return true;
                Thread.Sleep(20);
            }
            return Run(cond);
        }
    }
}
