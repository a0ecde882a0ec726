using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    /// <summary>
    /// The Win32 RECT. Despite their names, cx and cy hold the right and bottom edges.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int x;
        public int y;
        public int cx;
        public int cy;
    }
}
