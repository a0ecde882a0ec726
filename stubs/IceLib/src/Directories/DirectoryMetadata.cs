// Stand-in for the vendor client SDK (PELMEDEX.IceLib): DirectoryMetadata.
namespace PELMEDEX.IceLib.Directories
{
    public class DirectoryMetadata
    {
        public DirectoryMetadata(string id, string displayName, DirectoryMetadataCategory category) { Id = id; DisplayName = displayName; Category = category; }
        public string Id { get; private set; }
        public string DisplayName { get; private set; }
        public DirectoryMetadataCategory Category { get; private set; }
        public override string ToString() { return DisplayName; }
    }
}
