using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace PELMEDEX.Integrations.Windows.Base
{
    /// <summary>The COM persistence interface the shell asks of a desk band.</summary>
    [ComImport]
    [Guid("00000109-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPersistStream
    {
        void GetClassID(ref Guid pClassID);
        void IsDirty();
        void Load(IStream pstm);
        void Save(IStream pstm, int fClearDirty);
        void GetSizeMax(ref ulong pcbSize);
    }
}
