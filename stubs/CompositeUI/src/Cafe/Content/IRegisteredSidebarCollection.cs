// Stand-in for PELMEDEX.Cafe.Interface.Content.IRegisteredSidebarCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Drawing;
using PELMEDEX.Cafe.Interface.Application;

namespace PELMEDEX.Cafe.Interface.Content
{
    public interface IRegisteredSidebarCollection
    {
        IRegisteredSidebar this[string id] { get; }
        IRegisteredSidebar Register(ICafeModule module, IRegisteredCategory category, string id, string title, string description, Icon icon, object tag);
    }
}
