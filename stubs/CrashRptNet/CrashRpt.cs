/*
 * Stand-in for the CrashRpt crash-report service, which is not rebuilt: Init remembers the
 * application, GenerateErrorReport writes the report to a local file and tells where. No report
 * is sent anywhere; the addresses given to Init are kept only to be named in the report.
 */
using System;
using System.IO;
using System.Reflection;

namespace CrashRptNet
{
    public static class CrashRpt
    {
        private static string appName = "app";
        private static string crashUrl;

        public static void Init(Assembly app, int flags, string crashUrl, string privacyUrl, bool install)
        {
            appName = app.GetName().Name + " " + app.GetName().Version;
            CrashRpt.crashUrl = crashUrl;
        }

        public static void GenerateErrorReport(Exception exception)
        {
            string path = Path.Combine(Path.GetTempPath(), "crashrpt-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".txt");
            File.WriteAllText(path, appName + "\n" + DateTime.Now.ToString("o") + "\nnot sent to " + crashUrl + "\n\n" + exception + "\n");
            Console.Error.WriteLine("Crash report written to " + path);
        }
    }
}
