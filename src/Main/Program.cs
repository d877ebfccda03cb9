/*
 * Starts the application: CrashRpt is initialised first, then both UI-thread exceptions and
 * app-domain unhandled exceptions are routed to one reporter that builds a crash report and ends
 * the process with exit code -1, and finally MainForm runs the message loop.
 */
using System;
using System.Windows.Forms;
using Main.Data;
using Main.Properties;
using CrashRptNet;
using System.Reflection;

namespace Main {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            CrashRpt.Init(Assembly.GetExecutingAssembly(), 0, "https://crash.example/crashrpt.php", "https://crash.example/privacy.html", true);

            // Both handlers are attached before MainForm is created, so exceptions from its
            // construction onward reach one of them.
            Application.ThreadException += ApplicationThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            MainForm mf = new MainForm();

            Application.Run(mf);
        }
        
        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs) {
            Console.WriteLine("CurrentDomainOnUnhandledException");
            // ExceptionObject is typed object; the cast expects the thrown object to be an
            // Exception.
            ReportCrash((Exception)unhandledExceptionEventArgs.ExceptionObject);
            Environment.Exit(-1);
        }

        private static void ApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) {
            Console.WriteLine("ApplicationThreadException");
            ReportCrash(e.Exception);
            Environment.Exit(-1);
        }

        public static void ReportCrash(Exception exception) {
            CrashRpt.GenerateErrorReport(exception);
        }
    }
}
