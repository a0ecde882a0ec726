// Stand-in for PELMEDEX.Cafe.Interface.Commands.SiteControlStyle of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>What a tool-bar button shows of its command.</summary>
    public enum SiteControlStyle
    {
        VisibleImageAndText,
        VisibleImageOnly,
        VisibleTextOnly
    }
}
