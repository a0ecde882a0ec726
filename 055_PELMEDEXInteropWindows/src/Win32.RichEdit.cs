/*
 * Every public SendMessage overload fixes one way of marshaling wParam and lParam (int, string,
 * int array or a struct by reference) and calls SendMessageW when IsWindows is true. The ref
 * overloads copy the struct back after the native call, so values the control writes into
 * TEXTRANGE, POINTL or HDITEM reach the caller. GetKeyState switches on IsWindows the same way.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    /// <summary>Rich-edit, list-view header and keyboard calls of the interaction windows. Off Windows the messages do nothing (0).</summary>
    public static partial class Win32
    {
        /// <summary>
        /// EM_SETEVENTMASK returns the previous mask, which a caller can send back later to restore
        /// it.
        /// </summary>
        public const uint EM_GETEVENTMASK = 0x43B, EM_SETEVENTMASK = 0x445, EM_GETTEXTRANGE = 0x44B, EM_SETTEXTMODE = 0x459;
        public const int WM_PAINT = 0x000F, WM_KEYUP = 0x0101, WM_NOTIFY = 0x004E, WM_RBUTTONDOWN = 0x0204, VK_SHIFT = 0x10, VK_INSERT = 0x2D;
        public enum WindowsMessages { WM_SETTEXT = 0x000C }
        public enum RichTextBoxConstants { TM_PLAINTEXT = 1, TM_RICHTEXT = 2 }
        /// <summary>
        /// LVM_GETHEADER and GETHEADER carry the same value, so either name sends the same message.
        /// </summary>
        public enum LVM : uint { LVM_GETHEADER = 0x101F, GETHEADER = 0x101F, GETCOLUMNORDERARRAY = 0x103B }
        public enum HDM : uint { HDM_SETITEMW = 0x120C }
        [Flags] public enum HDI { HDI_FORMAT = 0x4, HDI_IMAGE = 0x20 }
        /// <summary>
        /// HDF_LEFT is zero: a format without HDF_RIGHT or HDF_CENTER is left-aligned, and the
        /// other flags combine with |.
        /// </summary>
        [Flags] public enum HDF { HDF_LEFT = 0, HDF_RIGHT = 1, HDF_CENTER = 2, HDF_IMAGE = 0x800, HDF_BITMAP_ON_RIGHT = 0x1000, HDF_STRING = 0x4000 }
        [StructLayout(LayoutKind.Sequential)] public struct CHARRANGE { public int cpMin, cpMax; public CHARRANGE(int min, int max) { cpMin = min; cpMax = max; } }
        [StructLayout(LayoutKind.Sequential)] public struct POINTL { public int x, y; }
        /// <summary>
        /// lpstrText must point at a buffer the caller allocates, big enough for cpMax - cpMin
        /// characters plus a terminating null; EM_GETTEXTRANGE fills it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)] public struct TEXTRANGE { public CHARRANGE chrg; public IntPtr lpstrText; }
        [StructLayout(LayoutKind.Sequential)] public struct NMHDR { public IntPtr hwndFrom; public IntPtr idFrom; public int code; }
        [StructLayout(LayoutKind.Sequential)] public struct HDITEM
        {
            /// <summary>
            /// mask holds HDI bits naming the fields the header control reads; with only HDI_FORMAT
            /// set, fmt is used and the rest are ignored.
            /// </summary>
            public HDI mask; public int cxy; public IntPtr pszText; public IntPtr hbm; public int cchTextMax; public int fmt;
            public IntPtr lParam; public int iImage; public int iOrder;
        }

        /// <summary>
        /// The Unicode char set marshals the string as UTF-16, matching the W entry point.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageW", CharSet = CharSet.Unicode)] static extern int NativeSendMessage(IntPtr h, uint m, int w, string l);
        [DllImport("user32.dll", EntryPoint = "SendMessageW")] static extern int NativeSendMessage(IntPtr h, uint m, int w, int l);
        [DllImport("user32.dll", EntryPoint = "SendMessageW")] static extern int NativeSendMessage(IntPtr h, uint m, int w, ref TEXTRANGE l);
        [DllImport("user32.dll", EntryPoint = "SendMessageW")] static extern int NativeSendMessage(IntPtr h, uint m, ref POINTL w, int l);
        [DllImport("user32.dll", EntryPoint = "SendMessageW")] static extern int NativeSendMessage(IntPtr h, uint m, int w, ref POINTL l);
        /// <summary>
        /// An int array is passed as a pointer to its pinned first element, so values the control
        /// writes, such as a column order, appear in the array; it must be at least as long as the
        /// message needs.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageW")] static extern int NativeSendMessage(IntPtr h, uint m, int w, int[] l);
        [DllImport("user32.dll", EntryPoint = "SendMessageW")] static extern IntPtr NativeSendMessage(IntPtr h, uint m, int w, ref HDITEM l);
        [DllImport("user32.dll", EntryPoint = "GetKeyState")] static extern short NativeGetKeyState(int vKey);

        public static int SendMessage(IntPtr hWnd, uint msg, int wParam, string lParam) { return IsWindows ? NativeSendMessage(hWnd, msg, wParam, lParam) : 0; }
        public static int SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam) { return IsWindows ? NativeSendMessage(hWnd, msg, wParam, lParam) : 0; }
        public static int SendMessage(IntPtr hWnd, uint msg, int wParam, ref TEXTRANGE lParam) { return IsWindows ? NativeSendMessage(hWnd, msg, wParam, ref lParam) : 0; }
        public static int SendMessage(IntPtr hWnd, uint msg, ref POINTL wParam, int lParam) { return IsWindows ? NativeSendMessage(hWnd, msg, ref wParam, lParam) : 0; }
        public static int SendMessage(IntPtr hWnd, uint msg, int wParam, ref POINTL lParam) { return IsWindows ? NativeSendMessage(hWnd, msg, wParam, ref lParam) : 0; }
        public static int SendMessage(IntPtr hWnd, uint msg, int wParam, int[] lParam) { return IsWindows ? NativeSendMessage(hWnd, msg, wParam, lParam) : 0; }
        /// <summary>
        /// Goes through the int overload, so off Windows it also yields zero.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, LVM msg, int wParam, int lParam) { return (IntPtr)SendMessage(hWnd, (uint)msg, wParam, lParam); }
        public static IntPtr SendMessage(IntPtr hWnd, HDM msg, int wParam, ref HDITEM lParam) { return IsWindows ? NativeSendMessage(hWnd, (uint)msg, wParam, ref lParam) : IntPtr.Zero; }
        /// <summary>
        /// The high bit of the result is set while the key is down, so GetKeyState(VK_SHIFT) &lt; 0
        /// tests Shift; off Windows 0 reads as up and not toggled.
        /// </summary>
        public static short GetKeyState(int vKey) { return IsWindows ? NativeGetKeyState(vKey) : (short)0; }
    }
}
