// Stand-in for PELMEDEX.Cafe.Interface.Content.IRegisteredSidebar of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A registered sidebar (a pane beside the content) and the views registered for it.</summary>
    public interface IRegisteredSidebar : IRegisteredItem
    {
        IRegisteredCategory Category { get; }
        IRegisteredSidebarViewCollection Views { get; }
    }
}
