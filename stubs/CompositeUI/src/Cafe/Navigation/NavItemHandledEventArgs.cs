// Stand-in for PELMEDEX.Cafe.Interface.Navigation.NavItemHandledEventArgs of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    public class NavItemHandledEventArgs<T> : EventArgs
    {
        public NavItemHandledEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
        public bool Handled { get; set; }
    }
}
