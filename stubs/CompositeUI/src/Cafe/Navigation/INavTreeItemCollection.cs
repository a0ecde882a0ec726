// Stand-in for PELMEDEX.Cafe.Interface.Navigation.INavTreeItemCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>The child items of a navigation tree (or tree item), kept in the Sorter's order when one is set.</summary>
    public interface INavTreeItemCollection
    {
        ReadOnlyCollection<INavTreeItem> Items { get; }
        IComparer<INavTreeItem> Sorter { get; set; }
        int Count { get; }
        INavTreeItem AddNew(string id, string title, string description, Icon icon);
        INavTreeItem AddNew(string id, string title, string description, Icon icon, object tag);
        bool Remove(string id);
        /// <summary>The item with the id, here or below.</summary>
        INavTreeItem FindNavItem(string id);
    }
}
