// Stand-in for PELMEDEX.Cafe.Interface.Navigation.INavItem of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>An item of the shell's navigation (explorer) bar; Tag holds the module's object behind it.</summary>
    public interface INavItem
    {
        string Id { get; }
        string Title { get; set; }
        string Description { get; set; }
        Icon Icon { get; set; }
        object Tag { get; set; }
        bool Selected { get; set; }
        /// <summary>The pane the item is shown in.</summary>
        INavBarGroupPane Pane { get; }
    }
}
