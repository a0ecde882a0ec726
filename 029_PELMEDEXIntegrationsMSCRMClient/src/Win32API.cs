using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.MSCRMClient
{
    /// <summary>The Windows shell calls the integration makes (opening a URL in the browser).</summary>
    internal static class Win32API
    {
        public const int SHOW_NORMAL = 1;

        /// <summary>Runs p_File with p_Parameters; above 32 on success, else the shell's error code.</summary>
        [DllImport("shell32.dll", CharSet = CharSet.Ansi)]
        public static extern IntPtr ShellExecuteA(IntPtr hwnd, string p_Operation, string p_File, string p_Parameters, string p_Directory, int p_ShowCmd);
    }
}
