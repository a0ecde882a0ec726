using System;

namespace PELMEDEX.Interop.Windows
{
    /// <summary>Called by EnumDesktopWindows for each top-level window; return false to stop the enumeration.</summary>
    public delegate bool EnumDesktopWindowsDelegate(IntPtr hWnd, int lParam);
}
