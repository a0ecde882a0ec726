using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    /// <summary>COM calls for the running object table. There is no COM off Windows: RegisterActiveObject throws
    /// DllNotFoundException, and GetRunningObjectTable returns CO_E_NOTINITIALIZED with no table.</summary>
    public static class Ole32
    {
        [DllImport("oleaut32.dll")]
        public static extern int RegisterActiveObject([MarshalAs(UnmanagedType.IUnknown)] object punk, ref Guid rclsid, uint dwFlags, ref uint pdwRegister);

        [DllImport("ole32.dll", EntryPoint = "GetRunningObjectTable")]
        static extern int NativeGetRunningObjectTable(uint reserved, out IRunningObjectTable pprot);

        public static int GetRunningObjectTable(uint reserved, out IRunningObjectTable pprot)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) return NativeGetRunningObjectTable(reserved, out pprot);
            pprot = null;
            return unchecked((int)0x800401F0);
        }

        [DllImport("ole32.dll")]
        public static extern int CoDisconnectObject(IntPtr pUnk, uint dwReserved);
    }
}
