/*
 * Each wrapper calls user32 when IsWindows is true; otherwise it maps the handle to a Control of
 * this process and answers from it, returning 0 or false for any handle it does not own.
 * GetWindowText and RealGetWindowClass both write through Copy, which keeps the native truncation
 * and returned count. For top-level forms, GetWindowRect and MoveWindow both work in screen
 * coordinates. A rectangle read by one can go to the other once its right and bottom edges are
 * turned back into width and height.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PELMEDEX.Interop.Windows
{
    /// <summary>Finding, reading and moving other top-level windows (the IM client's toasts). Off Windows (no user32)
    /// the windows are this process's open forms, read and moved over Windows Forms.</summary>
    public static partial class Win32
    {
        [DllImport("user32.dll", EntryPoint = "EnumDesktopWindows")] static extern bool NativeEnumDesktopWindows(IntPtr hDesktop, EnumDesktopWindowsDelegate lpfn, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "RealGetWindowClassW", CharSet = CharSet.Unicode)] static extern uint NativeRealGetWindowClass(IntPtr hwnd, StringBuilder pszType, int cchType);
        [DllImport("user32.dll", EntryPoint = "GetWindowTextW", CharSet = CharSet.Unicode)] static extern int NativeGetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")] static extern bool NativeGetWindowRect(IntPtr hWnd, ref RECT lpRect);
        [DllImport("user32.dll", EntryPoint = "MoveWindow")] static extern bool NativeMoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        public static bool EnumDesktopWindows(IntPtr hDesktop, EnumDesktopWindowsDelegate lpfn, IntPtr lParam)
        {
            if (IsWindows) return NativeEnumDesktopWindows(hDesktop, lpfn, lParam);
            // A copy is walked because the callback may open or close forms, and changing
            // OpenForms during a foreach over it throws.
            foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                if (form.IsHandleCreated && !lpfn(form.Handle, lParam.ToInt32())) break;
            // True is returned whether or not the callback stopped the walk.
            return true;
        }

        /// <summary>The window's class name (off Windows: the class its form asks for in CreateParams).</summary>
        public static uint RealGetWindowClass(IntPtr hwnd, StringBuilder pszType, int cchType)
        {
            if (IsWindows) return NativeRealGetWindowClass(hwnd, pszType, cchType);
            Control control = Control.FromHandle(hwnd);
            if (control == null) return 0;
            // CreateParams is protected, so reflection reads it; ClassName may be null, which Copy
            // treats as empty, giving 0.
            CreateParams cp = (CreateParams)typeof(Control).GetProperty("CreateParams", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control, null);
            return (uint)Copy(cp.ClassName, pszType, cchType);
        }

        public static int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount)
        {
            if (IsWindows) return NativeGetWindowText(hWnd, lpString, nMaxCount);
            Control control = Control.FromHandle(hWnd);
            // Off Windows the control's Text serves as the window text.
            return control == null ? 0 : Copy(control.Text, lpString, nMaxCount);
        }

        // Copies at most max - 1 characters (room for the terminating null) and gives the count copied.
        private static int Copy(string text, StringBuilder buffer, int max)
        {
            text = text ?? string.Empty;
            // Example: max 5 with text Hello world keeps Hell and returns 4; max 0 or 1 keeps
            // nothing, and Math.Max prevents a negative length.
            if (text.Length > max - 1) text = text.Substring(0, Math.Max(0, max - 1));
            buffer.Length = 0;
            buffer.Append(text);
            return text.Length;
        }

        /// <summary>The window's screen rectangle: x, y the top left corner, cx, cy the right and bottom edges.</summary>
        public static bool GetWindowRect(IntPtr hWnd, ref RECT lpRect)
        {
            if (IsWindows) return NativeGetWindowRect(hWnd, ref lpRect);
            Control control = Control.FromHandle(hWnd);
            if (control == null) return false;
            // A top-level form uses Bounds, its outer frame in screen coordinates; a child uses
            // its client area mapped to the screen.
            System.Drawing.Rectangle r = control.Parent == null ? control.Bounds : control.RectangleToScreen(control.ClientRectangle);
            lpRect.x = r.Left; lpRect.y = r.Top; lpRect.cx = r.Right; lpRect.cy = r.Bottom;
            return true;
        }

        public static bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint)
        {
            if (IsWindows) return NativeMoveWindow(hWnd, X, Y, nWidth, nHeight, bRepaint);
            Control control = Control.FromHandle(hWnd);
            if (control == null) return false;
            // Bounds is relative to the parent for a child control and to the screen for a form.
            control.Bounds = new System.Drawing.Rectangle(X, Y, nWidth, nHeight);
            // Invalidate only schedules a repaint; with bRepaint false the control repaints when
            // it next needs to.
            if (bRepaint) control.Invalidate();
            return true;
        }
    }
}
