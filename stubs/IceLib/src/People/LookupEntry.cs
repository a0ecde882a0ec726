// Stand-in for the vendor client SDK (PELMEDEX.IceLib): one match of a directory lookup (a user, workgroup or station of the stand-in server).
namespace PELMEDEX.IceLib.People
{
    public class LookupEntry
    {
        internal LookupEntry(LookupEntryType type, string entryId, string displayName, string extension)
        {
            LookupEntryType = type; EntryId = entryId; DisplayName = displayName; Extension = extension ?? string.Empty;
            FirstName = LastName = Department = StatusUri = string.Empty;
        }

        public LookupEntryType LookupEntryType { get; private set; }
        public string EntryId { get; private set; }
        public string DisplayName { get; private set; }
        public string Extension { get; private set; }
        public string FirstName { get; internal set; }
        public string LastName { get; internal set; }
        public string Department { get; internal set; }
        /// <summary>The id whose status a user entry shows (the user id); empty for other entries.</summary>
        public string StatusUri { get; internal set; }

        public override string ToString() { return DisplayName; }
    }
}
