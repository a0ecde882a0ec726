// Stand-in for PELMEDEX.Cafe.Interface.Content.SidebarChildStyle of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>How a sidebar layout places its children: one above the other, or as tabs.</summary>
    public enum SidebarChildStyle
    {
        Vertical,
        Horizontal,
        Tabbed
    }
}
