// Stand-in for PELMEDEX.Cafe.Interface.Commands.ISiteItemHost of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>The top of a menu tree: the menu bar, or the set of context menus.</summary>
    public interface ISiteItemHost
    {
        ISiteItemCollection SiteItems { get; }
    }
}
