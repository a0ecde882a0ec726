// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactFilterGroup.
using System.Collections.Generic;
using System.Linq;

namespace PELMEDEX.IceLib.Directories
{
    /// <summary>Filters joined by OR (isOr) or AND.</summary>
    public class ContactFilterGroup : ContactFilterItem
    {
        public ContactFilterGroup(IEnumerable<ContactFilterItem> items, bool isOr) { Items = items.ToList(); IsOr = isOr; }
        public List<ContactFilterItem> Items { get; private set; }
        public bool IsOr { get; private set; }
        internal override bool Matches(ContactEntry e) { return IsOr ? Items.Any(i => i.Matches(e)) : Items.All(i => i.Matches(e)); }
    }
}
