// Stand-in for the vendor client SDK (PELMEDEX.IceLib): ContactDirectoryWatchSettings.
using System;
using System.Collections.Generic;

namespace PELMEDEX.IceLib.Directories
{
    /// <summary>Which page of a directory is watched: from Index, Count contacts, filtered (all items must match) and sorted.</summary>
    public class ContactDirectoryWatchSettings
    {
        public ContactDirectoryWatchSettings(int index, int count, List<ContactFilterItem> filters, List<ContactSortItem> sorts)
        {
            Index = Math.Max(0, index); Count = count; Filters = filters ?? new List<ContactFilterItem>(); Sorts = sorts ?? new List<ContactSortItem>();
        }
        public int Index { get; private set; }
        public int Count { get; private set; }
        public List<ContactFilterItem> Filters { get; private set; }
        public List<ContactSortItem> Sorts { get; private set; }
        public ContactDirectoryWatchSettings Next() { return new ContactDirectoryWatchSettings(Index + Count, Count, Filters, Sorts); }
        public ContactDirectoryWatchSettings Previous() { return new ContactDirectoryWatchSettings(Index - Count, Count, Filters, Sorts); }
    }
}
