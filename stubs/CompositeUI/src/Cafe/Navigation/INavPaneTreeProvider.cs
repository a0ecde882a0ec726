// Stand-in for PELMEDEX.Cafe.Interface.Navigation.INavPaneTreeProvider of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>The tree of a navigation pane: its items, selection, renaming, dragging and context menu.</summary>
    public interface INavPaneTreeProvider
    {
        INavTreeItemCollection Items { get; }
        bool AllowDrag { get; set; }
        void EnableRenaming(bool enable);
        /// <summary>Starts renaming the item with the id in place.</summary>
        void StartRenaming(string id);
        INavTreeItem GetSelectedItem();

        event EventHandler<CafeEventArgs<INavTreeItem>> ItemSelected;
        event EventHandler<NavItemHandledEventArgs<INavTreeItem>> DoubleClickItemSelected;
        event EventHandler<NavContextItemEventArgs<INavTreeItem>> ContextItemSelected;
        event EventHandler ContextMenuClosed;
        event EventHandler<NavItemCancelEventArgs<INavTreeItem>> ItemRenameStarts;
        event EventHandler<NavItemCancelEventArgs<INavTreeItem>> ItemRenameEnds;
        event EventHandler<NavStartDragEventArgs> Dragging;
    }
}
