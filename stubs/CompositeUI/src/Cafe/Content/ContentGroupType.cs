// Stand-in for PELMEDEX.Cafe.Interface.Content.ContentGroupType of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>How a content group shows its views: as a list of tabs, or one at a time.</summary>
    public enum ContentGroupType
    {
        List,
        Single
    }
}
