// Stand-in for PELMEDEX.Cafe.Interface.Application.ICafeModule of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation
// modules 013 and 047: called members only.
using System.Drawing;

namespace PELMEDEX.Cafe.Interface.Application
{
    /// <summary>A module registered with the shell: its id, title, description and icon.</summary>
    public interface ICafeModule
    {
        string Id { get; }
        string Title { get; }
        string Description { get; }
        Icon Icon { get; }
    }
}
