// Stand-in for PELMEDEX.Cafe.Interface.Content.ISidebarViewCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Windows.Forms;

namespace PELMEDEX.Cafe.Interface.Content
{
    public interface ISidebarViewCollection
    {
        bool TryGetValue(string id, out ISidebarView view);
        bool Contains(string id);
        ISidebarView AddNew(IRegisteredSidebarView registeredView, string id, object tag, Control view);
        bool Remove(string id);
    }
}
