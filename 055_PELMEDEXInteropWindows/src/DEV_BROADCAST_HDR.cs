/*
 * Common header of device-change broadcasts; dbch_devicetype holds one of the DBT_DEVTYP_* values
 * declared in Win32.
 */
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    [StructLayout(LayoutKind.Sequential)]
    public struct DEV_BROADCAST_HDR
    {
        public uint dbch_size;
        public uint dbch_devicetype;
        public uint dbch_reserved;
    }
}
