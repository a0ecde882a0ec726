// Stand-in for PELMEDEX.Cafe.Interface.Content.IContentGroup of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A group of content (a module's documents) with its sidebars.</summary>
    public interface IContentGroup
    {
        string Id { get; }
        string Title { get; }
        string Description { get; }
        Icon Icon { get; }
        IDefaultSidebarCollection DefaultSidebars { get; }
        ISidebarCollection Sidebars { get; }
        IContentViewCollection Views { get; }
        IContentView ActiveView { get; }
    }
}
