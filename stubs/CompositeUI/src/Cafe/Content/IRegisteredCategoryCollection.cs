// Stand-in for PELMEDEX.Cafe.Interface.Content.IRegisteredCategoryCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Drawing;
using PELMEDEX.Cafe.Interface.Application;

namespace PELMEDEX.Cafe.Interface.Content
{
    public interface IRegisteredCategoryCollection
    {
        IRegisteredCategory this[string id] { get; }
        IRegisteredCategory Register(ICafeModule module, string id, string title, string description, Icon icon, object tag);
    }
}
