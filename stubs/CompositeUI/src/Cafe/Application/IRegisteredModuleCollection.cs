// Stand-in for PELMEDEX.Cafe.Interface.Application.IRegisteredModuleCollection of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Application
{
    /// <summary>The modules registered with the shell, by id.</summary>
    public interface IRegisteredModuleCollection
    {
        ICafeModule this[string id] { get; }
        ICafeModule Register(string id, string title, string description, Icon icon);
    }
}
