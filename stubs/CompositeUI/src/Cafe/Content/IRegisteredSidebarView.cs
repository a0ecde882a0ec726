// Stand-in for PELMEDEX.Cafe.Interface.Content.IRegisteredSidebarView of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>A registered view that a sidebar can show.</summary>
    public interface IRegisteredSidebarView : IRegisteredItem
    {
    }
}
