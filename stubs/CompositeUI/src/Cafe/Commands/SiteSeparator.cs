// Stand-in for PELMEDEX.Cafe.Interface.Commands.SiteSeparator of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Commands
{
    /// <summary>Where a menu or tool-bar item gets a separator line.</summary>
    public enum SiteSeparator
    {
        None,
        Before,
        After,
        Both
    }
}
