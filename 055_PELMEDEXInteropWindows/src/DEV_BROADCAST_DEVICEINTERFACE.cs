/*
 * Device-interface record of a device-change broadcast, laid out in order with Unicode strings;
 * dbcc_name is marshaled as a fixed inline buffer of 255 characters, so longer names are cut.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DEV_BROADCAST_DEVICEINTERFACE
    {
        public uint dbcc_size;
        public uint dbcc_devicetype;
        public uint dbcc_reserved;
        public Guid dbcc_classguid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string dbcc_name;
    }
}
