/*
 * Device entry filled by SetupDiEnumDeviceInfo and SetupDiOpenDeviceInfoW; DevInst is the node
 * handle that CM_Get_Child and CM_Get_Sibling take.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    [StructLayout(LayoutKind.Sequential)]
    public struct SP_DEVINFO_DATA
    {
        public uint cbSize;
        public Guid ClassGuid;
        public uint DevInst;
        public IntPtr Reserved;
    }
}
