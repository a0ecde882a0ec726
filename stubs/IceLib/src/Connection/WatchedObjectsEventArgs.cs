// Stand-in for the vendor client SDK (PELMEDEX.IceLib): what changed in a watched list: ids added or removed, and the properties changed per id.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PELMEDEX.IceLib.Connection
{
    public class WatchedObjectsEventArgs<TProperty> : EventArgs
    {
        public WatchedObjectsEventArgs(IList<string> added, IDictionary<string, IList<TProperty>> changed, IList<string> removed)
        {
            Added = new ReadOnlyCollection<string>(added ?? new string[0]);
            Changed = new ReadOnlyDictionary<string, ReadOnlyCollection<TProperty>>((changed ?? new Dictionary<string, IList<TProperty>>()).ToDictionary(p => p.Key, p => new ReadOnlyCollection<TProperty>(p.Value)));
            Removed = new ReadOnlyCollection<string>(removed ?? new string[0]);
        }

        public ReadOnlyCollection<string> Added { get; private set; }
        public ReadOnlyDictionary<string, ReadOnlyCollection<TProperty>> Changed { get; private set; }
        public ReadOnlyCollection<string> Removed { get; private set; }
    }
}
