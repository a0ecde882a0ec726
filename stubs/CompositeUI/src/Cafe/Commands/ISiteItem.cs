// Stand-in for PELMEDEX.Cafe.Interface.Commands.ISiteItem of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>An item placed on a menu, a context menu or a tool bar: a command (or a menu or group of items).</summary>
    public interface ISiteItem
    {
        string Id { get; }
        ICommandItem Command { get; }
        SiteSeparator Separator { get; }
    }
}
