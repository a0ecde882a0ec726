// Stand-in for PELMEDEX.Cafe.Interface.Content.IDefaultSidebarCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>The sidebars a content group shows by default, each in a group of a sidebar layout.</summary>
    public interface IDefaultSidebarCollection
    {
        void Add(IRegisteredSidebar sidebar, SidebarGroup group);
    }
}
