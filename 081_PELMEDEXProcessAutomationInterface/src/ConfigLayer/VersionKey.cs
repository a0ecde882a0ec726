/*
 * Identifies one version of one flow item by category, id and version. Value equality lets keys be
 * compared and used in hashed collections, and a FlowItem converts implicitly to its latest key.
 */
namespace PELMEDEX.ProcessAutomation.ConfigLayer
{
    /// <summary>One version of one flow item.</summary>
    public class VersionKey
    {
        public VersionKey(FlowItemCategory category, string id, string version)
        {
            Category = category;
            Id = id;
            Version = version;
        }

        /// <summary>The latest version of the flow item: checked in, else published, else saved.</summary>
        public static implicit operator VersionKey(FlowItem item)
        {
            // A null item converts to a null key, not to a key of nulls.
            if (item == null)
            {
                return null;
            }
            // An empty string counts as missing. For example, CheckedInVersion "" and
            // PublishedVersion "2" give "2". If the first two are both empty, SavedVersion is used
            // as it is.
            string version = !string.IsNullOrEmpty(item.CheckedInVersion) ? item.CheckedInVersion
                : !string.IsNullOrEmpty(item.PublishedVersion) ? item.PublishedVersion : item.SavedVersion;
            return new VersionKey(item.Category, item.Id, version);
        }

        public FlowItemCategory Category { get; private set; }
        public string Id { get; private set; }
        public string Version { get; private set; }

        public override bool Equals(object obj)
        {
            VersionKey other = obj as VersionKey;
            return other != null && other.Category == Category && other.Id == Id && other.Version == Version;
        }

        public override int GetHashCode()
        {
            // Category is left out of the hash, which is allowed because equal keys still hash
            // equally; a null part hashes as an empty string.
            return (Id ?? string.Empty).GetHashCode() ^ (Version ?? string.Empty).GetHashCode();
        }
    }
}
