// Stand-in for PELMEDEX.Cafe.Interface.Content.IRegisteredItem of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
using System.Drawing;
using PELMEDEX.Cafe.Interface.Application;

namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>Something a module registered with the shell: id, texts, icon, the module and a tag of its own.</summary>
    public interface IRegisteredItem
    {
        string Id { get; }
        string Title { get; }
        string Description { get; }
        Icon Icon { get; }
        ICafeModule Module { get; }
        object Tag { get; }
    }
}
