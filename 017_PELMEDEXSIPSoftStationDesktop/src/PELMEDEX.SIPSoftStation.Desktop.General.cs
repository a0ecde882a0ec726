using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.SIPSoftStation.Desktop
{
    /// <summary>
    /// Structure that contains code for flashing a window in the taskbar.
    /// http://msdn2.microsoft.com/en-us/library/ms679348.aspx - Official documentation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct FLASHWINFO
    {
        /// <summary>
        /// This must be set to Marshal.SizeOf(FLASHWINFO) before the structure is passed to
        /// FlashWindowEx.
        /// </summary>
        public uint cbSize;
        public IntPtr hwnd;
        public uint dwFlags;
        public uint uCount;
        public uint dwTimeout;
    }
}
