// Stand-in for PELMEDEX.Cafe.Interface.Content.ISidebarCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    public interface ISidebarCollection
    {
        ISidebar this[string id] { get; }
    }
}
