/*
 * IsWindows, read once when the type loads, decides for every wrapper in the partial Win32 class
 * whether the native import or a managed path runs. Off Windows a brush is not a GDI object but a
 * system-color index plus one. GetSysColorBrush makes it, BrushColor turns it back through
 * SysColors, and FillRect and FrameRect draw with that color on a Graphics made from the caller's
 * device context.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELMEDEX.Interop.Windows
{
    /// <summary>
    /// User32 and GDI calls. On Windows they go to user32/gdi32; elsewhere (Mono) those DLLs do not
    /// exist, so the same calls are done over System.Drawing on the device context's Graphics.
    /// </summary>
    public static partial class Win32
    {
        /// <summary>
        /// Win32NT covers every NT-based Windows; Mono on Linux or macOS reports another platform
        /// and takes the managed paths.
        /// </summary>
        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("user32.dll", EntryPoint = "GetSysColorBrush")]
        private static extern IntPtr NativeGetSysColorBrush(int nIndex);

        [DllImport("gdi32.dll", EntryPoint = "SetBkMode")]
        private static extern int NativeSetBkMode(IntPtr hdc, int iBkMode);

        [DllImport("user32.dll", EntryPoint = "FillRect")]
        private static extern int NativeFillRect(IntPtr hDC, ref RECT lprc, IntPtr hbr);

        [DllImport("user32.dll", EntryPoint = "FrameRect")]
        private static extern int NativeFrameRect(IntPtr hDC, ref RECT lprc, IntPtr hbr);

        [DllImport("user32.dll", EntryPoint = "DrawFrameControl")]
        private static extern bool NativeDrawFrameControl(IntPtr hdc, ref RECT lprc, uint uType, uint uState);

        // Win32 COLOR_* indexes 0..24 in order.
        private static readonly KnownColor[] SysColors =
        {
            KnownColor.ScrollBar, KnownColor.Desktop, KnownColor.ActiveCaption, KnownColor.InactiveCaption, KnownColor.Menu,
            KnownColor.Window, KnownColor.WindowFrame, KnownColor.MenuText, KnownColor.WindowText, KnownColor.ActiveCaptionText,
            KnownColor.ActiveBorder, KnownColor.InactiveBorder, KnownColor.AppWorkspace, KnownColor.Highlight, KnownColor.HighlightText,
            KnownColor.Control, KnownColor.ControlDark, KnownColor.GrayText, KnownColor.ControlText, KnownColor.InactiveCaptionText,
            KnownColor.ControlLightLight, KnownColor.ControlDarkDark, KnownColor.ControlLight, KnownColor.InfoText, KnownColor.Info
        };

        /// <summary>
        /// One process-wide value, not one per device context; SetBkMode returns it as the previous
        /// mode, as the native call does.
        /// </summary>
        private static int _BkMode = 2; // OPAQUE

        /// <summary>Brush of a system color; off Windows the brush is the color index plus one, as FillRect accepts.</summary>
        public static IntPtr GetSysColorBrush(int nIndex)
        {
            // Example: index 5 gives brush 6, and BrushColor maps 6 back to SysColors[5],
            // KnownColor.Window.
            return IsWindows ? NativeGetSysColorBrush(nIndex) : (IntPtr)(nIndex + 1);
        }

        public static int SetBkMode(IntPtr hdc, int iBkMode)
        {
            if (IsWindows)
                return NativeSetBkMode(hdc, iBkMode);
            int old = _BkMode;
            _BkMode = iBkMode;
            return old;
        }

        public static int FillRect(IntPtr hDC, ref RECT lprc, IntPtr hbr)
        {
            if (IsWindows)
                return NativeFillRect(hDC, ref lprc, hbr);
            using (Graphics g = Graphics.FromHdc(hDC))
            using (SolidBrush b = new SolidBrush(BrushColor(hbr)))
                g.FillRectangle(b, ToRectangle(lprc));
            return 1;
        }

        public static int FrameRect(IntPtr hDC, ref RECT lprc, IntPtr hbr)
        {
            if (IsWindows)
                return NativeFrameRect(hDC, ref lprc, hbr);
            Rectangle r = ToRectangle(lprc);
            using (Graphics g = Graphics.FromHdc(hDC))
            using (Pen p = new Pen(BrushColor(hbr)))
                g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
            return 1;
        }

        /// <summary>Off Windows only DFC_BUTTON with DFCS_BUTTONPUSH is drawn; the DFCS state bits equal ButtonState's.</summary>
        public static bool DrawFrameControl(IntPtr hdc, ref RECT lprc, uint uType, uint uState)
        {
            if (IsWindows)
                return NativeDrawFrameControl(hdc, ref lprc, uType, uState);
            // Any other type or state returns false without drawing.
            if (uType != 4 || (uState & 0x0010) == 0)
                return false;
            using (Graphics g = Graphics.FromHdc(hdc))
                ControlPaint.DrawButton(g, ToRectangle(lprc), (ButtonState)(uState & (uint)ButtonState.All));
            return true;
        }

        private static Rectangle ToRectangle(RECT r)
        {
            // Here RECT's x, y, cx and cy hold left, top, right and bottom, not a size.
            return Rectangle.FromLTRB(r.x, r.y, r.cx, r.cy);
        }

        private static Color BrushColor(IntPtr hbr)
        {
            int i = (int)hbr - 1;
            // Handles outside 1 to 25, such as IntPtr.Zero, draw in black.
            return i >= 0 && i < SysColors.Length ? Color.FromKnownColor(SysColors[i]) : Color.Black;
        }
    }
}
