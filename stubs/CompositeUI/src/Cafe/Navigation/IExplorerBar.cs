// Stand-in for PELMEDEX.Cafe.Interface.Navigation.IExplorerBar of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System.Collections.ObjectModel;
using System.Drawing;
using PELMEDEX.Cafe.Interface.Content;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>The shell's navigation bar: a group per content group.</summary>
    public interface IExplorerBar
    {
        ReadOnlyCollection<INavBarGroup> Groups { get; }
        INavBarGroup AddNew(IContentGroup contentGroup, string id, string title, string description, Icon icon);
        INavItem FindNavItem(string id);
    }
}
