/*
 * Argument of FlashWindowEx, passed by reference, with dwFlags taking FlashFlags values; off
 * Windows the call returns false and nothing flashes.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    [StructLayout(LayoutKind.Sequential)]
    public struct FLASHWINFO
    {
        public uint cbSize;
        public IntPtr hwnd;
        public uint dwFlags;
        public uint uCount;
        public uint dwTimeout;
    }
}
