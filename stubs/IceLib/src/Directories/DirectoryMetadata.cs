// Stand-in for the vendor client SDK (PELMEDEX.IceLib): DirectoryMetadata.
namespace PELMEDEX.IceLib.Directories
{
    public class DirectoryMetadata
    {
        public DirectoryMetadata(string id, string displayName, DirectoryMetadataCategory category) { Id = id; DisplayName = displayName; Category = category; }
        public string Id { get; private set; }
        public string DisplayName { get; private set; }
        public DirectoryMetadataCategory Category { get; private set; }
        /// <summary>Tracker for a tracker directory (data-file attribute displayType="Tracker").</summary>
        public DirectoryMetadataDisplayType DisplayType { get; set; }
        /// <summary>The user whose directory this is (data-file attribute owner); empty for directories of everyone.</summary>
        public string Owner { get; set; }
        public bool IsOwner(string userId) { return !string.IsNullOrEmpty(Owner) && string.Equals(Owner, userId, System.StringComparison.OrdinalIgnoreCase); }
        public bool IsPrivate { get { return Category == DirectoryMetadataCategory.Private; } }
        /// <summary>Whether the directory's contacts can be read again from the server (not the client-kept favorites).</summary>
        public bool CanRefresh { get { return Category != DirectoryMetadataCategory.Favorites; } }
        public override string ToString() { return DisplayName; }
    }
}
