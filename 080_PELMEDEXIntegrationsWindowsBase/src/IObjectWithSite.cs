using System;
using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>How the browser hands a helper object its window (the site) and takes it back (null).</summary>
    [ComVisible(true)]
    [Guid("FC4801A3-2BA9-11CF-A229-00AA003D7352")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectWithSite
    {
        void SetSite([MarshalAs(UnmanagedType.IUnknown)] object pUnkSite);
        void GetSite(ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvSite);
    }
}
