// Stand-in for PELMEDEX.Cafe.Interface.Content.ContentAssociation of the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the
// process-automation modules 013 and 047: called members only.
namespace PELMEDEX.Cafe.Interface.Content
{
    /// <summary>Which content groups a registered view can be made in: all of its module's, or the one named.</summary>
    public sealed class ContentAssociation
    {
        private ContentAssociation(string contentGroupId)
        {
            ContentGroupId = contentGroupId;
        }

        /// <summary>The content group, or null for every group of the module.</summary>
        public string ContentGroupId { get; private set; }

        public static ContentAssociation AllInModule()
        {
            return new ContentAssociation(null);
        }
    }
}
