// Stand-in for PELMEDEX.Cafe.Interface.Content.IContentGroupCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Content
{
    public interface IContentGroupCollection
    {
        IContentGroup this[string id] { get; }
        IContentGroup AddNew(IRegisteredContentGroup registeredGroup, ContentGroupType type, string id, string title, string description, Icon icon, object tag);
    }
}
