// Stand-in for PELMEDEX.Cafe.Interface.CafeEventArgs<T> of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
using System;

namespace PELMEDEX.Cafe.Interface
{
    /// <summary>Event data carrying one value (a command's target, a navigation item, ...).</summary>
    public class CafeEventArgs<T> : EventArgs
    {
        public CafeEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
