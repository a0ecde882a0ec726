// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a user's directory entry.
namespace PELMEDEX.IceLib.People
{
    public class UserEntry
    {
        internal UserEntry(string userId, string homeSite) { UserId = userId; HomeSite = homeSite; }

        public string UserId { get; private set; }
        /// <summary>The server the user belongs to.</summary>
        public string HomeSite { get; private set; }
    }
}
