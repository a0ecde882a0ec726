// Stand-in for PELMEDEX.Cafe.Interface.Content.ISidebar of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A sidebar of a content group and the views in it.</summary>
    public interface ISidebar
    {
        string Id { get; }
        IRegisteredSidebar RegisteredSidebar { get; }
        ISidebarViewCollection Views { get; }
    }
}
