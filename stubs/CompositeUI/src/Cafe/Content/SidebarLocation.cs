// Stand-in for PELMEDEX.Cafe.Interface.Content.SidebarLocation of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    public enum SidebarLocation
    {
        Left,
        Right,
        Bottom
    }
}
