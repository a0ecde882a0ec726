// Stand-in for the vendor client SDK (PELMEDEX.IceLib): traces facts about this process and machine.
using System;

namespace PELMEDEX.IceLib.Internal
{
    public static class SystemInfo
    {
        public static void TraceAllInfo()
        {
            Tracing.TraceAlways(string.Format("Machine {0}, OS {1}, CLR {2}, 64-bit process {3}, user {4}",
                Environment.MachineName, Environment.OSVersion, Environment.Version, Environment.Is64BitProcess, Environment.UserName));
        }
    }
}
