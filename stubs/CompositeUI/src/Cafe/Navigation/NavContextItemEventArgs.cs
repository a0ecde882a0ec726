// Stand-in for PELMEDEX.Cafe.Interface.Navigation.NavContextItemEventArgs of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>The context menu opens on an item (the module builds the menu in the handler).</summary>
    public class NavContextItemEventArgs<T> : EventArgs
    {
        public NavContextItemEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }

        /// <summary>The id of the context menu the shell shows for the item (the handler names the menu it built).</summary>
        public string ContextMenuId { get; set; }
    }
}
