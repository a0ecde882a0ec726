/*
 * COM interop view of the running object table, bound to its interface ID. The runtime calls each
 * member by its slot, so inserting or moving a member shifts every later call. Monikers travel as
 * raw IntPtr values, and every member except IsRunning turns a failing HRESULT into an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Interop.Windows
{
    /// <summary>The COM running object table (IRunningObjectTable), methods in vtable order.</summary>
    [ComImport, Guid("00000010-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRunningObjectTable
    {
        uint Register(uint grfFlags, [MarshalAs(UnmanagedType.IUnknown)] object punkObject, IntPtr pmkObjectName);
        void Revoke(uint dwRegister);
        /// <summary>
        /// Returns the raw HRESULT, so a call for an object that is not running gives a value
        /// instead of an exception.
        /// </summary>
        [PreserveSig] int IsRunning(IntPtr pmkObjectName);
        [return: MarshalAs(UnmanagedType.IUnknown)] object GetObject(IntPtr pmkObjectName);
        void NoteChangeTime(uint dwRegister, ref System.Runtime.InteropServices.ComTypes.FILETIME pfiletime);
        System.Runtime.InteropServices.ComTypes.FILETIME GetTimeOfLastChange(IntPtr pmkObjectName);
        IntPtr EnumRunning();
    }
}
