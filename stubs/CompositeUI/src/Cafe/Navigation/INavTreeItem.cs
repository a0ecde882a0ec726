// Stand-in for PELMEDEX.Cafe.Interface.Navigation.INavTreeItem of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the
// host of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Navigation
{
    /// <summary>A navigation item in a tree: it has a parent and child items.</summary>
    public interface INavTreeItem : INavItem
    {
        INavTreeItem Parent { get; }
        INavTreeItemCollection Items { get; }
        /// <summary>Whether the item shows its children now.</summary>
        bool IsExpanded();
        void Expand();
        /// <summary>Whether the item opens by itself when children are added.</summary>
        bool AutoExpand { get; set; }
    }
}
