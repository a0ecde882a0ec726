// Stand-in for PELMEDEX.Cafe.Interface.Content.IRegisteredSidebarViewCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using PELMEDEX.Cafe.Interface.Application;

namespace PELMEDEX.Cafe.Interface.Content
{
    public interface IRegisteredSidebarViewCollection
    {
        IRegisteredSidebarView this[string id] { get; }
        bool TryGetValue(string id, out IRegisteredSidebarView view);
        IRegisteredSidebarView Register(ICafeModule module, string id);
        IRegisteredSidebarView Register(ICafeModule module, string id, object tag);
    }
}
