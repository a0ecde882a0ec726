using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    public static partial class Win32
    {
        [DllImport("user32.dll", EntryPoint = "GetSystemMetrics")] static extern int NativeGetSystemMetrics(int nIndex);

        /// <summary>Off Windows there is no remote-desktop or other metric to report, so every index answers 0.</summary>
        public static int GetSystemMetrics(int nIndex) { return IsWindows ? NativeGetSystemMetrics(nIndex) : 0; }
    }
}
