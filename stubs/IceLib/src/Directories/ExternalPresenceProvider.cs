// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a contact's address in an external presence system (e.g. the IM client's "OCS").
namespace PELMEDEX.IceLib.Directories
{
    public class ExternalPresenceProvider
    {
        internal ExternalPresenceProvider(string name, string presenceId) { Name = name; PresenceId = presenceId; }

        public string Name { get; private set; }

        /// <summary>The contact's sign-in name in that system.</summary>
        public string PresenceId { get; private set; }
    }
}
