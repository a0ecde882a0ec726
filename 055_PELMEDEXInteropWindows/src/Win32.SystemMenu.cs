using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    /// <summary>Adding items to a window's system menu. Off Windows there is no system menu (GetSystemMenu gives zero) and nothing is added.</summary>
    public static partial class Win32
    {
        public const int WM_SYSCOMMAND = 0x0112, MF_STRING = 0x0000;

        [DllImport("user32.dll", EntryPoint = "AppendMenuW", CharSet = CharSet.Unicode)] static extern bool NativeAppendMenu(IntPtr hMenu, int uFlags, int uIDNewItem, string lpNewItem);

        public static bool AppendMenu(int hMenu, int uFlags, int uIDNewItem, string lpNewItem) { return IsWindows && hMenu != 0 && NativeAppendMenu(new IntPtr(hMenu), uFlags, uIDNewItem, lpNewItem); }
    }
}
