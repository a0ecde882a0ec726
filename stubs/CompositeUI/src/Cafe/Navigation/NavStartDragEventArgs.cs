// Stand-in for PELMEDEX.Cafe.Interface.Navigation.NavStartDragEventArgs of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System.ComponentModel;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>The user starts dragging an item; a handler may cancel the drag.</summary>
    public class NavStartDragEventArgs : CancelEventArgs
    {
        public NavStartDragEventArgs(INavTreeItem dragSource)
        {
            DragSource = dragSource;
        }

        public INavTreeItem DragSource { get; private set; }
    }
}
