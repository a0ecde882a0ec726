/*
 * Callback shape for SetWindowsHookEx; off Windows it is never installed or called.
 */
using System;

namespace PELMEDEX.Interop.Windows
{
    public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
}
