// Stand-in for PELMEDEX.Cafe.Interface.Navigation.NavItemCancelEventArgs of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System.ComponentModel;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>A rename of an item starts or ends (Title is the new text); a handler may cancel it.</summary>
    public class NavItemCancelEventArgs<T> : CancelEventArgs
    {
        public NavItemCancelEventArgs(T data, string title)
        {
            Data = data;
            Title = title;
        }

        public T Data { get; private set; }
        public string Title { get; private set; }
    }
}
