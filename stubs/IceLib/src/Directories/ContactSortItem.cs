// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactSortItem.
using System.ComponentModel;

namespace PELMEDEX.IceLib.Directories
{
    public class ContactSortItem
    {
        public ContactSortItem(ContactProperty property, ListSortDirection direction) { Property = property; Direction = direction; }
        public ContactProperty Property { get; private set; }
        public ListSortDirection Direction { get; private set; }
    }
}
