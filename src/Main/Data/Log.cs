/*
 * Collects log entries from any thread and hands them in batches to display handlers on a single
 * background thread. Producers append to one of two buffers under a lock and signal an event. The
 * logger thread swaps buffers, feeds each entry to the main handler and to the handler registered
 * for the entry's prefix, and wraps each batch in SetUpdate(true)/SetUpdate(false). The in-memory
 * handler trims old entries and raises ListChanged, marshalled to its creating thread's
 * SynchronizationContext when one exists. Close stops the thread while pumping Windows messages so
 * those marshalled calls can complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Main.Data
{
    public class Log
    {
        public enum LogDir { None, RX, TX, Both }
        public enum LogType { Normal, CAN, SER, SMS, Error };
        readonly int MAX_ENTRIES = 10000;
        readonly int HYSTERESIS = 100;
        private List<LogEntry> logs = new List<LogEntry>();
        public class LogEntry
        {
            public LogType Type;
            public LogDir Dir;
            public DateTime Time { get; set; }
            public int Level { get; set; }
            public string Message { get; set; }
            public string Prefix { get; set; }
            public uint Flags;
            public const uint FLAG_BINARY = 0x00000001;

            byte[] raw_data;
            public byte[] RawData	// do not free it, might be used by the other thread
            { 
                get { return raw_data; }
            }
            public string ShowData
            {
                get { return Time.ToLongTimeString() + " [" + Prefix + "] " + Message; }
            }
            public object CustomData { get; set; }

            public override string ToString()
            {
                return ShowData;
            }

            /// <summary>
            /// Stores the caller's array itself, so later changes to that array show through
            /// RawData.
            /// </summary>
            public void SetRawData(byte[] data)
            {
                raw_data = data;
            }

            /// <summary>
            /// Copies the first length bytes into a new array; Array.Copy throws if length exceeds
            /// data.Length.
            /// </summary>
            public void SetRawData(byte[] data, int length)
            {
                raw_data = new byte[length];
                Array.Copy(data, raw_data, length);
            }
        }

        // handler to display, collect log
        public abstract class LogHandler
        {
            protected bool updating = false;
            public event System.Action BeginUpdate;
            public event System.Action EndUpdate;

            public abstract void AddLog(LogEntry le);

            public bool Updating
            {
                get { return updating; }
            }

            /// <summary>
            /// On begin, BeginUpdate is raised before HandleUpdate. On end, HandleUpdate (trimming
            /// and change notification) runs before EndUpdate is raised, so EndUpdate listeners see
            /// the final list.
            /// </summary>
            public void SetUpdate(bool updating)
            {
                this.updating = updating;
                if (!updating)
                {
                    HandleUpdate(updating);
                    EndUpdate?.Invoke();
                }
                else
                {
                    BeginUpdate?.Invoke();
                    HandleUpdate(updating);
                }
            }

            protected virtual void HandleUpdate(bool updating) { }

        }
        public class MemLogHandler : LogHandler
        {
            public string Prefix { get; private set; }
            int max_size;
            int hysteresis;
            List<LogEntry> list;

            public event ListChangedEventHandler ListChanged;

            /// <summary>
            /// The context is captured when the handler is constructed, so notifications go to the
            /// constructing thread's context. If that thread has no context, the event fires
            /// directly on the logger thread.
            /// </summary>
            System.Threading.SynchronizationContext ctx = System.Threading.SynchronizationContext.Current;
            public MemLogHandler(string prefix, int max_size)
            {
                this.list = new List<LogEntry>();
                this.max_size = max_size;
                this.hysteresis = 100;
                this.Prefix = prefix;
            }
            public Log.LogHandler List { get { return this; } }

            protected override void HandleUpdate(bool updating)
            {
                int count = 0;
                if (!updating)
                {
                    // if over the limit + hysteresis, then remove until we are back at max_size
                    if (list.Count > max_size + hysteresis)
                    {
                        // With max_size 10000 and hysteresis 100, nothing is removed until the
                        // list reaches 10101 entries. At that point the 101 oldest are dropped, so
                        // trimming happens in batches rather than on every entry.
                        while (list.Count > max_size)
                        {
                            list.RemoveAt(0);
                            count++;
                        }
                    }
                }

                try
                {
                    if (ctx == null)
                    {
                        // no thread sync
                        ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
                    }
                    else
                    {
                        // we need to sync to the correct thread
                        ctx.Send(delegate (object a)
                        {
                            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
                        }, null);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from listeners or from marshalling are only written to the
                    // console, so they do not end the logger thread.
                    Console.WriteLine(e);
                }
            }

            public override void AddLog(LogEntry le)
            {
                this.list.Add(le);
            }


        }



        /// <summary>
        /// The instance is created by the type's static initialization, and its constructor starts
        /// the logger thread.
        /// </summary>
        private static Log instance = new Log();
        public static Log Instance { get { return instance; } }
        /// <summary>
        /// Index (0 or 1) of the buffer that producers currently append to; it is read and flipped
        /// only under bufferLock.
        /// </summary>
        private int activeBuffer;
        private List<LogEntry>[] buffers = new List<LogEntry>[2];
        object bufferLock = new object();
        Thread loggerThread;
        AutoResetEvent bufferEvent = new AutoResetEvent(false);
        LogHandler mainLog;
        Dictionary<string, LogHandler> loghandlers = new Dictionary<string, LogHandler>();
        bool running = true;


        public event ListChangedEventHandler ListChanged;
        protected void OnListChanged(ListChangedEventArgs ev) { ListChanged(this, ev); }


        private Log()
        {
            buffers[0] = new List<LogEntry>();
            buffers[1] = new List<LogEntry>();
            // The main handler has no prefix and keeps up to MAX_ENTRIES entries;
            // SetMainLogHandler can replace it.
            mainLog = new MemLogHandler(null, MAX_ENTRIES);
            loggerThread = new Thread(LoggerThread);
            // Runs as a background thread, so it does not keep the process alive if Close is never
            // called.
            loggerThread.IsBackground = true;
            loggerThread.Start();
        }

        public void Close()
        {
            bool wait;
            // running is cleared before the wake-up, so the logger thread returns instead of
            // draining another batch.
            running = false;
            do
            {
                wait = false;
                bufferEvent.Set();
                foreach (LogHandler lh in loghandlers.Values)
                {
                    // A handler still in an update may be blocked in SynchronizationContext.Send
                    // waiting for this thread, so messages are pumped instead of blocking.
                    if (lh.Updating)
                    {
                        wait = true;
                        Application.DoEvents();
                    }
                }
            } while (wait);

            // Polls Join(0) with DoEvents rather than calling a blocking Join, for the same
            // reason.
            while (!loggerThread.Join(0))
            {
                Application.DoEvents();
            }
        }

        public LogHandler CreateLog(string prefix, int max_entries)
        {
            LogHandler lh = new MemLogHandler(prefix, max_entries);
            // Dictionary.Add throws if the prefix is already registered, whereas AddLogHandler
            // replaces an existing handler.
            loghandlers.Add(prefix, lh);
            return lh;
        }

        public void AddLogHandler(string prefix, LogHandler lh)
        {
            this.loghandlers[prefix] = lh;
        }

        public void SetMainLogHandler(LogHandler lh)
        {
            this.mainLog = lh;
        }

        void LoggerThread()
        {
            while (running)
            {
                // Wakes on a signal or every 10 seconds; a timeout skips processing and just
                // loops.
                if (bufferEvent.WaitOne(10000))
                {
                    List<LogHandler> modified = new List<LogHandler>();

                    if (!running)
                        return;
                    List<LogEntry> active;
                    lock (bufferLock)
                    {
                        // Buffers are swapped under the lock, so producers fill the other buffer
                        // while this one is read without locking. Only this thread swaps, and it
                        // clears the list before the next swap brings it back, so producers never
                        // write to a list that is being read.
                        active = buffers[activeBuffer];
                        activeBuffer = 1 - activeBuffer;
                    }
                    mainLog.SetUpdate(true);
                    foreach (LogEntry le in active)
                    {
                        mainLog.AddLog(le);
                        if (loghandlers.ContainsKey(le.Prefix))
                        {
                            LogHandler lh = loghandlers[le.Prefix];
                            // Each handler is put into update mode once per batch and remembered,
                            // so it is taken out of update mode exactly once after the batch.
                            if (!lh.Updating)
                            {
                                lh.SetUpdate(true);
                                modified.Add(lh);
                            }
                            lh.AddLog(le);
                        }
                    }
                    // Ending the update trims and notifies, so each handler refreshes its
                    // listeners once per batch.
                    mainLog.SetUpdate(false);
                    foreach (LogHandler lh in modified)
                        lh.SetUpdate(false);
                    active.Clear();
                }
                Thread.Sleep(100);  // max every 10th of sec we dump the logs into the GUI
            }
        }
        public void Add(LogEntry e)
        {
            lock (bufferLock)
            {
                buffers[activeBuffer].Add(e);
                // Signalling inside the lock pairs every append with a wake-up; several adds
                // before the thread runs collapse into one AutoResetEvent signal and one batch.
                bufferEvent.Set();
            }
        }
        public void AddList(LogEntry[] list)
        {
            lock (bufferLock)
            {
                foreach (LogEntry e in list)
                {
                    buffers[activeBuffer].Add(e);
                }
                bufferEvent.Set();
            }
        }


    }
}
