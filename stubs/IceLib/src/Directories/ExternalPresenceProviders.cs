// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a contact's addresses in external presence systems, read from
// the contact's fields "<system>PresenceId" (e.g. OCSPresenceId="bob@example.com").
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Directories
{
    public class ExternalPresenceProviders
    {
        private readonly Dictionary<string, string> m_Fields;

        internal ExternalPresenceProviders(Dictionary<string, string> fields) { m_Fields = fields; }

        /// <summary>The contact's address in the named system, or null when the contact has none there.</summary>
        public ExternalPresenceProvider this[string name]
        {
            get
            {
                string id;
                return m_Fields.TryGetValue(name + "PresenceId", out id) && !string.IsNullOrEmpty(id) ? new ExternalPresenceProvider(name, id) : null;
            }
        }
    }
}
