// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the result of a directory lookup.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.People
{
    public class LookupEntriesDetails
    {
        internal LookupEntriesDetails(IList<LookupEntry> entries, bool moreEntriesMatched)
        {
            LookupEntries = new ReadOnlyCollection<LookupEntry>(entries);
            MoreEntriesMatched = moreEntriesMatched;
        }

        public ReadOnlyCollection<LookupEntry> LookupEntries { get; private set; }
        /// <summary>More entries matched than the lookup asked for at most.</summary>
        public bool MoreEntriesMatched { get; private set; }
    }
}
