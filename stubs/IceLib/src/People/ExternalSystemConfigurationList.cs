// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the external systems a user is set up for, by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELMEDEX.IceLib.People
{
    public class ExternalSystemConfigurationList
    {
        private readonly List<ExternalSystemConfiguration> m_Items;

        internal ExternalSystemConfigurationList(IEnumerable<string> names) { m_Items = names.Select(n => new ExternalSystemConfiguration(n)).ToList(); }

        public int Count { get { return m_Items.Count; } }

        /// <summary>The set-up for the named system (names ignore case), or null when the user has none.</summary>
        public ExternalSystemConfiguration this[string name]
        {
            get { return m_Items.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }
    }
}
