// Stand-in for the vendor client SDK (PELMEDEX.IceLib): users whose selectable status messages changed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.IceLib.People
{
    public class FilteredStatusMessageChangedEventArgs : EventArgs
    {
        public FilteredStatusMessageChangedEventArgs(IDictionary<string, ReadOnlyCollection<StatusMessageDetails>> changed)
        {
            Changed = new ReadOnlyDictionary<string, ReadOnlyCollection<StatusMessageDetails>>(changed);
        }

        /// <summary>The new list of each user whose list changed.</summary>
        public ReadOnlyDictionary<string, ReadOnlyCollection<StatusMessageDetails>> Changed { get; private set; }
    }
}
