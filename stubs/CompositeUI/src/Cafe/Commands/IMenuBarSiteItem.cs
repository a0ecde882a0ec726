// Stand-in for PELMEDEX.Cafe.Interface.Commands.IMenuBarSiteItem of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>A menu (or a group of items in one): its text and its items.</summary>
    public interface IMenuBarSiteItem : ISiteItem
    {
        string Text { get; }
        bool IsGroup { get; }
        ISiteItemCollection Items { get; }
    }
}
