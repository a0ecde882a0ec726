// Stand-in for PELMEDEX.Cafe.Interface.Content.IContentSpaceService of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host
// of the process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>The shell's content space: registered kinds, the live content groups, and the active one.</summary>
    public interface IContentSpaceService
    {
        IRegisteredCategoryCollection RegisteredCategories { get; }
        IRegisteredContentGroupCollection RegisteredContentGroups { get; }
        IRegisteredSidebarCollection RegisteredSidebars { get; }
        IRegisteredViewCollection RegisteredViews { get; }
        IContentGroupCollection ContentGroups { get; }
        IContentGroup ActiveContentGroup { get; }
        /// <summary>Raised when a content group becomes the active one (Data: the group).</summary>
        event System.EventHandler<CafeEventArgs<IContentGroup>> ContentGroupActivated;
    }
}
