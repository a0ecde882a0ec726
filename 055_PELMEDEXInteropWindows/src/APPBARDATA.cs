/*
 * Passed by reference to SHAppBarMessage; off Windows only rc is filled, with the right and bottom
 * edges in cx and cy.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    [StructLayout(LayoutKind.Sequential)]
    public struct APPBARDATA
    {
        public uint cbSize;
        public IntPtr hWnd;
        public uint uCallbackMessage;
        public uint uEdge;
        public RECT rc;
        public int lParam;
    }
}
