// Stand-in for PELMEDEX.Cafe.Interface.Navigation.INavBarGroup of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System.Collections.Generic;
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>A group of the navigation bar (one per content group), holding panes.</summary>
    public interface INavBarGroup
    {
        string Id { get; }
        string Title { get; }
        INavBarGroupPane this[string paneId] { get; }
        IEnumerable<INavBarGroupPane> Panes { get; }
        INavBarGroupPane AddNew(string id, string title, string description, Icon icon, NavBarPaneStyle style);
        bool Remove(string paneId);
        INavItem FindNavItem(string id);
    }
}
