// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the SDK's trace entry points; writes to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace PELMEDEX.IceLib
{
    public static class Tracing
    {
        public static void TraceAlways(string message) { Write("always", message); }
        public static void TraceError(string message) { Write("error", message); }
        public static void TraceWarning(string message) { Write("warning", message); }
        public static void TraceStatus(string message) { Write("status", message); }
        public static void TraceNote(string message) { Write("note", message); }
        public static void TraceVerbose(string message) { Write("verbose", message); }
        public static void TraceException(Exception exception, string message) { Write("exception", message + ": " + exception); }

        private static void Write(string level, string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + level + "] " + message, "IceLib");
        }
    }
}
