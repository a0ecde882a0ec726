using System;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Specifies a delegate for a hook callback function.
    /// </summary>
    /// <param name="nCode">Hook code passed to the current hook procedure.</param>
    /// <param name="wParam">Wparam value passed to the current hook procedure.</param>
    /// <param name="lParam">Lparam value passed to the current hook procedure.</param>
    public delegate int HookProc(int nCode, nint wParam, nint lParam);
}
